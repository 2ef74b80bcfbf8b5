/*
 * Packs integer sizes into bins by best-fit decreasing. Item indices are sorted largest first, and
 * each item then goes into the fullest existing bin that still has room, or into a new bin. Items
 * must be set before Solve, which clears earlier results. Each Bin keeps its running total and the
 * indices of its items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Algorithms
{
    public class BinPackingAlgorithm
    {
        List<Bin> mBins = new List<Bin>();

        int[] mItems;

        public BinPackingAlgorithm()
        {
        }

        public IList<Bin> Bins { get { return mBins; } }

        public int[] Items { get { return mItems; } set { mItems = value; } }

        public void Solve(int maxBinSize)
        {
            mBins.Clear();

            List<int> indices = new List<int>(Enumerable.Range(0, Items.Count()));
            indices.Sort(CompareItems);

            foreach (int itemIndex in indices)
            {
                int item = Items[itemIndex];

                Bin targetBin = null;              

                //find bin to put the item into
                foreach (Bin bin in Bins)
                {
                    // With maxBinSize 10 and items [4,7,3,6]: 7 opens bin A, 6 opens bin B, 4
                    // fills B to 10, and 3 fills A to 10, giving two bins. When two bins are
                    // equally full, the earlier one is kept.
                    if (item + bin.Value <= maxBinSize)
                    {
                        if (targetBin == null)
                        {
                            targetBin = bin;
                        }
                        else if (bin.Value > targetBin.Value)
                        {
                            targetBin = bin;
                        }
                    }
                }

                // An item larger than maxBinSize fits no bin, so it gets its own bin whose Value
                // is above the limit.
                if (targetBin == null)
                {
                    targetBin = new Bin();
                    Bins.Add(targetBin);
                }

                targetBin.Value += item;
                targetBin.ItemIndices.Add(itemIndex);
            }
        }

        /// <summary>
        /// Sorts in reverse order.
        /// </summary>
        int CompareItems(int x, int y)
        {
            return -Items[x].CompareTo(Items[y]);
        }

        public class Bin
        {
            int mValue;

            List<int> mItemIndices = new List<int>();

            public Bin() { }

            public int Value { get { return mValue; } set { mValue = value; } }

            public IList<int> ItemIndices { get { return mItemIndices; } }
        }
    }
}
