using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Files tags under octree-style path strings computed from each item's box within the fixed
    /// index bounds. Sorted string keys let every key sharing a prefix be found by one binary
    /// search plus a forward scan.
    /// </summary>
    public class BoundsKeyIndexer<T> : IBinarySerialize
       where T : IBinarySerialize, new()
    {
        // This Dictionary's keys are index Strings and the values are List<T> 
        // of tags.  There can 
        // be hundreds of thousands, or millions, of Keys but fewer values.  
        // The default depth is 8, unless specified at construction.
        // 
        // The index will occupy the bounds of the indexed shape, subdivided
        // to the number of levels specified.

        private SortedList<string, IList<T>> SortedKeyIndex = new SortedList<string, IList<T>>(); 
        private BoundingBox _Bounds;		                        // The current bounds of this index
        private BoundingBox _ActualBounds;					// The Union of all bounds that are stored
        private int _Depth = 8;							        // The max depth of each index string
        /// <summary>
        /// Cached copy of the sorted keys for BinarySearch; every mutation that can add a key sets
        /// it to null so it is rebuilt on the next query.
        /// </summary>
        private List<string> ValueKey;						        // This is simply an alternate-indexed array of the sorted Keys.
        private int _Count = 0;
        private bool maxPerAreaExceeded = false;

        public BoundsKeyIndexer(BoundingBox bounds, int depth)
        {
            _ActualBounds.Empty = true;
            _Bounds = bounds;
            _Depth = depth;
        }
        public BoundsKeyIndexer(BoundingBox bounds)
        {
            _ActualBounds.Empty = true;
            _Bounds = bounds;
        }

        public BoundingBox Bounds => _Bounds;
        public int Depth { get { return _Depth; } set { _Depth = value; } }
        public BoundingBox ActualBounds => _ActualBounds;

        internal void SetActualBounds(BoundingBox b)
        {
            _ActualBounds = b;
        }
        public IList<string> Keys => SortedKeyIndex.Keys;

        public IList<T> this[string key] => SortedKeyIndex[key];

        public int Count => _Count;

        public int ComputeCount()
        {
            int count = 0;
            foreach (List<T> e in SortedKeyIndex.Values)
            {
                count += e.Count;
            }
            return count;
        }

        public void Add(BoundingBox b, T tag)
        {
            // The count is raised even when the tag is already present; duplicates are stored
            // twice.
            _Count++;
            ValueKey = null;
            // ActualBounds grows with every add and is never shrunk by Remove; queries use it to
            // reject misses early.
            _ActualBounds.UnionWithBox(b);
            IList<T> v;
            // Get the index.
            string key = b.ComputeIndexOfBounds(_Depth, _Bounds);

            if (!SortedKeyIndex.TryGetValue(key, out v))
            {
                v = new List<T>();
                SortedKeyIndex.Add(key, v);
            }
            // Now we have a List and the SortedList handles the sorting.
            v.Add(tag);
        }

        public void Remove(BoundingBox b, T tag)
        {
            IList<T> v;
            string n = b.ComputeIndexOfBounds(_Depth, _Bounds);

            // An unknown key returns without touching the count, so Count stays in step only when
            // the box maps to a stored key.
            if (!SortedKeyIndex.TryGetValue(n, out v))
            {
                return;
            }
            // Count is lowered only when the tag was in the list.
            if (v.Remove(tag))
            {
                _Count--;
            }
        }

        public void AddEntry(string key, T indexEntry)
        {
            // This variation of add does not check object indexing. It's been computed elsewhere.
            // As a result, nodes that are are not leaf nodes can be indexed, which is a very specialized need.

            ValueKey = null;
            IList<T> theList;
            if (!SortedKeyIndex.TryGetValue(key, out theList))
            {
                theList = new List<T>();
                theList.Add(indexEntry);
                SortedKeyIndex.Add(key, theList);
                return;
            }
            theList.Add(indexEntry);
        }

        public IEnumerable<T> AllEntries
        {
            get
            {

                foreach (IList<T> e in SortedKeyIndex.Values)
                {
                    foreach (T t in e)
                    {
                        yield return t;
                    }
                }
            }
        }


        public IEnumerable<T> TouchingBounds(BoundingBox bounds)
        {
            //  Find all keys at and below the target cells, plus the
            //  enclosing upper-level keys.

            if (!bounds.Intersects(_ActualBounds))
            {
                // stop early, this region misses this tree.
                yield break;
            }
            // Results are gathered in a dictionary keyed by index string, so a key found both as a
            // candidate and by prefix is yielded once.
            var p = ExactMatches(ref bounds);
            foreach (IList<T> l in p.Values)
            {
                foreach (T tg in l)
                {
                    yield return tg;
                }
            }
        }

        public bool MaxPerAreaExceeded { get { return maxPerAreaExceeded; } }
        /// <summary>
        /// Caps each cell's list, not the total. The tag that crosses the cap is still yielded, so
        /// up to maxPerArea + 1 tags come from one cell.
        /// </summary>
        public IEnumerable<T> TouchingBounds(BoundingBox bounds, int maxPerArea)
        {
            // The flag is reset only when enumeration starts and is meaningful only after the
            // sequence is fully consumed.
            maxPerAreaExceeded = false;
            //  Find all keys at and below the target cells, plus the
            //  enclosing upper-level keys.

            if (!bounds.Intersects(_ActualBounds))
            {
                // stop early, this region misses this tree.
                yield break;
            }
            var p = ExactMatches(ref bounds);
            foreach (IList<T> l in p.Values)
            {
                int count = 0;
                foreach (T tg in l)
                {
                    yield return tg;
                    if (++count > maxPerArea)
                    {
                        maxPerAreaExceeded = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Do an exact match of a given grid box. All overlapping keys in the index will be returned,
        /// along with overlapping keys.
        /// </summary>
        /// <param name="bounds">The bounds of the fixed grid</param>
        /// <returns></returns>
        private Dictionary<string, IList<T>> ExactMatches(ref BoundingBox bounds)
        {
            string n;
            Dictionary<string, IList<T>> found = new Dictionary<string, IList<T>>();
            // Find all upper level ranges.
            List<string> ranges = new List<string>();
            List<string> candidates = new List<string>();
            // Candidates are exact keys (the roots "X", "U", "L", the query's own key and every
            // prefix) whose tags enclose the query; ranges are prefixes whose descendants all lie
            // inside it.
            ComputeIndexes(_Bounds, bounds, _Depth, true, ranges, candidates);

            IList<T> val;
            foreach (string s in candidates)
            {
                if (SortedKeyIndex.TryGetValue(s, out val))
                {
                    found[s] = val;
                }
            }
            // This is a list of sorted Keys that we can use to search partial
            // sections.
            if (ValueKey == null)
            {
                ValueKey = new List<string>(SortedKeyIndex.Keys);
            }

            // ValueKey is sorted, of course, and we can find values
            // either equal or greater than the string we are searching for.
            //
            // Look for every key that starts with our search key.
            // With sorted keys, we can do that with a binary search.
            int hit;
            int count = ValueKey.Count;
            foreach (string r in ranges)
            {
                // An exact hit starts the scan at the range key itself; otherwise the complement
                // gives the first larger key, which is where any key with that prefix would begin.
                hit = ValueKey.BinarySearch(r);
                if (hit >= 0)
                {
                    // We have found the range key.
                    // so all sorted keys that follow may start with
                    // this key.
                    while (hit < count)
                    {
                        n = ValueKey[hit];
                        if (n.StartsWith(r))
                        {
                            found[n] = SortedKeyIndex[n];
                            ++hit;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    hit = ~hit;
                    // An insertion point at the end means every key sorts lower, so nothing can
                    // match.
                    if (hit != count)
                    {
                        // when the result is too high, all keys are bigger
                        // and cannot match the prefix.
                        while (hit < count)
                        {
                            n = ValueKey[hit];
                            if (n.StartsWith(r))
                            {
                                found[n] = SortedKeyIndex[n];
                                ++hit;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return found;
        }
        /// <summary>
        /// Returns true when fewer than 8 octants overlap, meaning further splitting narrows the
        /// search; with all 8 overlapping, the box is as fine as is useful.
        /// </summary>
        internal static bool SubdivideOctants(BoundingBox bSmall, BoundingBox bLarge, List<BoundingBox> boxList, List<BoundingBox> largeBoxList)
        {
            // We must copy the bounds to other boxes to strip out overlaps.
            // This is important because we search for regions and then recursively
            // search inside.
            largeBoxList.Clear();
            boxList.Clear();
            for (int i = 0; i < 8; i++)
            {
                var box = bLarge.Octant(i);
                var overLap = box.Intersect(bSmall);
                if (!overLap.Empty)
                {
                    // We limit our search to this box.
                    boxList.Add(overLap);
                    // Reduce the bounds that we search in.
                    largeBoxList.Add(box);
                }
            }
            return (boxList.Count != 8);
        }

        /// <summary>
        /// This method uses fixed grid theory to examine an index.
        /// </summary>
        /// <param name="bLarge"></param>
        /// <param name="bSmall"></param>
        /// <param name="maxDepth"></param>
        /// <param name="buildFullRecursion">This parameter tells the method to include all upper branches in the prefix results.</param>
        /// <param name="resultRanges"></param>
        /// <param name="candidates"></param>
        internal static void ComputeIndexes(BoundingBox bLarge, BoundingBox bSmall, int maxDepth, bool buildFullRecursion
            , List<string> resultRanges, List<string> candidates)
        {
            if (buildFullRecursion)
            {
                // The three root keys are always checked, so entries stored under them appear in
                // every query.
                candidates.Add("X");
                candidates.Add("U");
                candidates.Add("L");
            }
            List<BoundingBox> largeBoxList = new List<BoundingBox>();
            int loop;		// Loop variable
            int f;			// Another loop variable
            int oLoop;		// ANother loop variable
            int ichecks;	// The octant loop variable
            string index;

            // find intersection of the big and the combined bounds of the
            // small bounds.
            bSmall.IntersectWith(bLarge);

            // The index of the whole search region is a candidate too.
            index = bSmall.ComputeIndex(maxDepth, bLarge.Lower.X, bLarge.Lower.Y, bLarge.Lower.Z
                , bLarge.Upper.X, bLarge.Upper.Y, bLarge.Upper.Z);
            candidates.Add(index);
            if (buildFullRecursion)
            {
                for (f = 1; f < index.Length; f++)
                {
                    candidates.Add(index.Substring(0, f));
                }
            }

            // Get all the paths that intersect with our bounds.
            int pos = 0;
            List<BoundingBox> largestBoundsSequence = new List<BoundingBox>();
            BoundingBox searchBox = bLarge;

            // Descend while only one octant overlaps the search region.
            for (loop = 0; loop < maxDepth; loop++)
            {
                largeBoxList.Clear();
                largestBoundsSequence.Clear();
                for (ichecks = 0; ichecks < 8; ichecks++)
                {
                    var box = searchBox.Octant(ichecks);
                    var overLap = box.Intersect(bSmall);
                    if (!overLap.Empty)
                    {
                        // We limit our search to this box.
                        largestBoundsSequence.Add(overLap);
                        // Reduce the bounds that we search in.
                        largeBoxList.Add(box);
                    }
                }
                if (largestBoundsSequence.Count > 1)
                {
                    break;
                }
                else if (largestBoundsSequence.Count == 1)
                {
                    // Reduce search in this path down to a smaller subset.
                    searchBox = largeBoxList[0];
                }
            }
            // We now have our main boundary, but we have to subdivide it. Since sometimes parts of the
            // subdivided sectors no longer intersect the source, we leave some locations out.
            List<BoundingBox> endingBoxes = new List<BoundingBox>();	// Accumulate all the ending boxes here
            List<BoundingBox> boundingBoxes;
            List<BoundingBox> lboundingBoxes;
            // Subdivision stops once the pending and finished boxes together reach 16, which
            // bounds the number of prefix scans per query.
            while (largestBoundsSequence.Count < 16 - endingBoxes.Count && largestBoundsSequence.Count > 0)
            {
                boundingBoxes = new List<BoundingBox>();	// Overlapping parts of the octants
                lboundingBoxes = new List<BoundingBox>();	// The matching octants
                pos = 0;
                while (pos < largestBoundsSequence.Count)
                {
                    if (SubdivideOctants(largestBoundsSequence[pos], largeBoxList[pos], boundingBoxes, lboundingBoxes))
                    {
                        largestBoundsSequence.RemoveAt(pos);
                        largeBoxList.RemoveAt(pos);
                        // NOTE: This subdivision reduces our search when subdividing the box, because
                        // we know that overlaps don't matter. They will be filtered down to the same region below.
                        largestBoundsSequence.InsertRange(pos, boundingBoxes);
                        largeBoxList.InsertRange(pos, lboundingBoxes);
                        // Skips the inserted children so they are examined in the next pass, not
                        // this one.
                        pos += boundingBoxes.Count;
                    }
                    else
                    {
                        // All 8 octants overlap this box, so
                        // we stop subdividing this one.
                        endingBoxes.Add(largestBoundsSequence[pos]);
                        largestBoundsSequence.RemoveAt(pos);
                        largeBoxList.RemoveAt(pos);
                    }
                    boundingBoxes.Clear();
                    lboundingBoxes.Clear();
                }
            }
            // Add all our ending boxes to the other ones.
            largestBoundsSequence.AddRange(endingBoxes);
            // Now get the index out of these bounds. 
            int count = largestBoundsSequence.Count;

            for (oLoop = 0; oLoop < count; oLoop++)
            {
                index = largestBoundsSequence[oLoop].ComputeIndex(maxDepth, bLarge.Lower.X, bLarge.Lower.Y, bLarge.Lower.Z
                    , bLarge.Upper.X, bLarge.Upper.Y, bLarge.Upper.Z);
                resultRanges.Add(index);
                if (buildFullRecursion)
                {
                    for (f = 1; f < index.Length; f++)
                    {
                        candidates.Add(index.Substring(0, f));
                    }
                }
            }
        }

        #region IBinarySerialize Members

        public void Read(BinaryReader r)
        {
            SortedKeyIndex.Clear();
            ValueKey = null;
            _Bounds.Read(r);
            _ActualBounds.Read(r);
            // Only the Empty flag is restored from the stream, and only when Upper.X is nonzero; a
            // box that truly ends at X = 0 loads as empty.
            if (_ActualBounds.Upper.X != 0)
            {
                _ActualBounds.Empty = false;
            }
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string n = r.ReadString();
                int tc = r.ReadInt32();
                List<T> items = new List<T>();
                for (int x = 0; x < tc; x++)
                {
                    T t = new T();
                    t.Read(r);
                    items.Add(t);
                }
                SortedKeyIndex.Add(n, items);
            }
            _Count = ComputeCount();
        }
        public void Write(BinaryWriter w)
        {
            // Reset Z extents with a large exponent to zero.
            string lowestZ = _Bounds.Lowest.Z.ToString();
            int lowestExponentAt = lowestZ.IndexOf("E");
            if (lowestExponentAt >= 0 && Convert.ToInt16(lowestZ.Substring(lowestExponentAt + 1)) > 4)
            {
                SPoint3D val = _Bounds.Lower;
                val.Z = 0;
                _Bounds.Lower = val;
            }
            string highestZ = _Bounds.Highest.Z.ToString();
            int highestExponentAt = highestZ.IndexOf("E");
            if (highestExponentAt >= 0 && Convert.ToInt16(highestZ.Substring(highestExponentAt + 1)) > 4)
            {
                SPoint3D val = _Bounds.Upper;
                val.Z = 0;
                _Bounds.Upper = val;
            }
            // ActualBounds is overwritten with the whole index bounds before saving, so a loaded
            // index always passes the early intersection test.
            SetActualBounds(_Bounds);

            _Bounds.Write(w);
            _ActualBounds.Write(w);
            w.Write(SortedKeyIndex.Count);
            for (int i = 0; i < SortedKeyIndex.Count; i++)
            {
                w.Write(SortedKeyIndex.Keys[i]);
                IList<T> items = SortedKeyIndex.Values[i];
                w.Write(items.Count);
                for (int x = 0; x < items.Count; x++)
                {
                    items[x].Write(w);
                }
            }
        }

        #endregion


        #region Utilities
        /// <summary>
        /// Return a table of the SortedKeyIndex.
        ///
        /// The table columns are:
        /// Geometry Geometry - the bounding surface of the composed index
        /// String Key - the full index.
        /// int Count - the count of tags at this index.
        /// </summary>
        /// <returns></returns>
        public DataTable BuildTable()
        {
            DataTable tbl = new DataTable();
            tbl.TableName = "BoundsKeyIndexer";
            tbl.Columns.Add("Geometry", typeof(Geometry));
            tbl.Columns.Add("Key", typeof(string));
            tbl.Columns.Add("Count", typeof(int));

            foreach (string key in SortedKeyIndex.Keys)
            {
                tbl.Rows.Add(BoundingBox.BoundingBoxFromIndex(key, _Bounds.Lower.X, _Bounds.Lower.Y, _Bounds.Lower.Z, _Bounds.Upper.X, _Bounds.Upper.Y, _Bounds.Upper.Z)
                    .BoundingSurface(), key, SortedKeyIndex[key].Count);
            }
            return tbl;
        }
        
        /// <summary>
        /// Returns an array of tag counts by key depth.
        /// </summary>
        /// <returns></returns>
        public int[] CountAtDepths()
        {
            // Index 0 counts root keys; a key of length n counts at index n. The array has _Depth
            // + 1 slots, so a key longer than _Depth would overflow it.
            int[] counts = new int[_Depth + 1];
            int theDepth;

            for (int z = 0; z < _Depth; z++)
            {
                counts[z] = 0;
            }

            foreach (string key in SortedKeyIndex.Keys)
            {
                theDepth = key.Length;
                if (key == "L" || key == "X" || key == "U")
                {
                    theDepth = 0;
                }
                IList<T> items = SortedKeyIndex[key];
                if (items != null)
                {
                    counts[theDepth] += items.Count;
                }
            }
            return counts;
        }
        #endregion
    }
}
