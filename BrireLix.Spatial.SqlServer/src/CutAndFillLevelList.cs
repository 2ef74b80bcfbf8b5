/*
 * Keeps an ordered list of cut-and-fill bands and sums how much of a vertical span falls into each
 * band, as Fill when the span rises and as Cut when it falls. Bands are built with
 * CreateFixedWidth or CreateList, or added one by one, and Add, Insert, RemoveAt and Remove
 * renumber them from 1. For SQL use, an empty list counts as null. The text form is parsed from
 * "(" followed by comma-separated bands, and the binary form is a count followed by four doubles
 * per band.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data.SqlTypes;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// List of cut and fill levels.
    /// </summary>
    [Serializable()]
    [SpatialType(IsMining = true)]
    public class CutAndFillLevelList : IList<CutAndFillLevel>, INullable, IBinarySerialize
	{
        private List<CutAndFillLevel> items = new List<CutAndFillLevel>();
        public CutAndFillLevelList()
        {
        }

        /// <summary>
        /// One shared empty instance, returned by Null and by Parse for a null string, so adding
        /// items to it changes what every one of those callers sees.
        /// </summary>
        private static readonly CutAndFillLevelList _Null = new CutAndFillLevelList();

        /// <summary>
        /// Keeps the bands and their bounds and resets only the sums.
        /// </summary>
        public void Zero()
        {
            foreach (CutAndFillLevel c in items)
            {
                c.Cut = 0;
                c.Fill = 0;
            }
        }

        public void Scale(double value)
        {
            foreach (CutAndFillLevel c in items)
            {
                c.Cut *= value;
                c.Fill *= value;
            }
        }

        public double TotalCut
        {
            get
            {
                double cut = 0;
                foreach (CutAndFillLevel c in items)
                {
                    cut += c.Cut;
                }
                return cut;
            }
        }
        public double TotalFill
        {
            get
            {
                double fill = 0;
                foreach (CutAndFillLevel c in items)
                {
                    fill += c.Fill;
                }
                return fill;
            }
        }

        /// <summary>
        /// Returns the level boundaries: each band's From except an open lower end, then the last
        /// band's To unless it is open. For example, CreateList(5, 10) gives bands (MinValue,5),
        /// (5,10), (10,MaxValue), and this returns [5, 10]. Only the last band's To is read, so the
        /// result matches the bands only when they are contiguous.
        /// </summary>
        public double[] GetLevelValues()
        {
            List<double> levels = new List<double>();
            foreach (CutAndFillLevel c in items)
            {
                if (c.From != double.MinValue)
                    levels.Add(c.From);
            }
            if (items.Count > 0)
            {
                if ( items[items.Count - 1].To != double.MaxValue)
                    levels.Add(items[items.Count - 1].To);
            }
            return levels.ToArray();
        }

        void SetIndices()
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].SetIndex(i+1);
            }
        }

        /// <summary>
        /// Builds numLevels adjacent bands of equal width. For example, from 0, interval 2,
        /// numLevels 3 gives [0,2], [2,4], [4,6]; numLevels 0 leaves the list empty, so IsNull is
        /// true.
        /// </summary>
        public void CreateFixedWidth(double from, double interval, int numLevels)
        {
            items.Clear();
            for (int i = 0; i < numLevels; i++)
            {
                CutAndFillLevel c = new CutAndFillLevel();
                c.From = from + i * interval;
                c.To = from + (i + 1) * interval;
                items.Add(c);
            }
            SetIndices();
        }
        /// <summary>
        /// Sorts a copy of the levels and makes n+1 bands, open at both ends with MinValue and
        /// MaxValue. No levels gives one band covering everything. A repeated level gives a band of
        /// zero width, which Add never adds to.
        /// </summary>
        public void CreateList(params double[] levels)
        {
            items.Clear();
            List<double> lev = new List<double>(levels);
            lev.Sort();
            for (int i = 0; i < lev.Count; i++)
            {
                if (i == 0)
                {
                    items.Add(new CutAndFillLevel { From = double.MinValue, To = lev[i] });
                }
                else
                {
                    items.Add(new CutAndFillLevel { From = lev[i - 1], To = lev[i] });
                }
            }
            if (lev.Count > 0)
            {
                items.Add(new CutAndFillLevel { From = lev[lev.Count - 1], To = double.MaxValue });
            }
            else
            {
                items.Add(new CutAndFillLevel { From = double.MinValue, To = double.MaxValue });
            }
            SetIndices();
        }
        /// <summary>
        /// Add swath thickness, that has surface profile adjusted by one value to have base value added
        /// 
        /// If in first case, then when a region is removed the cut values will be updated.
        /// If in second case, then when a region is added the fill values will be updated
        /// </summary>
        public void Add(double newVal, double baseVal)
        {
            // When the values are equal this is false, but after the swap the span has zero
            // length, so no band changes.
            bool isAdded = newVal > baseVal;
            if (!isAdded)
            {
                // Swap values so newVal is always greater than baseVal
                double t = newVal;
                newVal = baseVal;
                baseVal = t;
            }
            // The break relies on the bands being sorted by From in ascending order.
            foreach (CutAndFillLevel c in items)
            {

                // Find intersection between two ranges
                if (c.From >= newVal)
                    break;      //  All further bands are too big
                if (c.To <= baseVal)
                    continue;   // Band too small

                // Length of overlap between the span and the band. For example, band [5,10] with
                // newVal 12 and baseVal 7 gives min(12,10) - max(7,5) = 3, added to Fill. With the
                // two values reversed, the swap gives the same span, and 3 is added to Cut
                // instead.
                double dif = (Math.Min(newVal, c.To) - Math.Max(baseVal, c.From));

                if (dif > 0)
                {
                    if ( isAdded )
                        c.Fill += (Math.Min(newVal, c.To) - Math.Max(baseVal, c.From));
                    else
                        c.Cut += (Math.Min(newVal, c.To) - Math.Max(baseVal, c.From));
                }

                
            }
        }
        
        #region IList<CutAndFillLevel> Members

        public int IndexOf(CutAndFillLevel item)
        {
            return items.IndexOf(item);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            SetIndices();
        }

        #endregion

        #region ICollection<CutAndFillLevel> Members

        public void Add(CutAndFillLevel item)
        {
            items.Add(item);
            SetIndices();
        }

        public void Clear()
        {
            items.Clear();
        }

        public bool Contains(CutAndFillLevel item)
        {
            return items.Contains(item);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool Remove(CutAndFillLevel item)
        {
            bool res = items.Remove(item);
            SetIndices();
            return res;
        }

        #endregion

        #region IEnumerable<CutAndFillLevel> Members

        public IEnumerator<CutAndFillLevel> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        public void Insert(int index, CutAndFillLevel item)
        {
            items.Insert(index, item);
            SetIndices();
        }

        public CutAndFillLevel this[int index]
        {
            get
            {
                return items[index];
            }
            set
            {
                // Setting through the indexer does not renumber, so the stored item keeps the
                // Index it already had.
                items[index] = value;
            }
        }

        public void CopyTo(CutAndFillLevel[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Sorts by From through CompareTo, then sets each band's To to the next band's From so the
        /// bands touch with no gaps or overlaps. The last band keeps its own To.
        /// </summary>
        public void Sort()
        {
            items.Sort();
            for (int i = 0; i < items.Count - 1; i++)
            {
                items[i].To = items[i+1].From;
            }
            SetIndices();
        }

        /// <summary>
        /// Joins the bands' own text forms with commas, giving no enclosing parentheses.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < this.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                sb.Append(this[i].ToString());
            }
            return sb.ToString();
        }

        public bool IsNull
        {
            get { return this.Count == 0; }
        }

        public static CutAndFillLevelList Null
        {
            get { return _Null; }
        }

        /// <summary>
        /// Requires a leading "(" and then reads bands as long as a comma follows each one. Each
        /// Add renumbers, and a malformed band throws from FromStringParser.
        /// </summary>
        public static CutAndFillLevelList Parse(SqlString s)
        {
            if (s.IsNull)
            {
                return _Null;
            }
            CutAndFillLevelList c = new CutAndFillLevelList();
            StringParser sp = new StringParser(s.Value);
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected ( in CutAndFillLevelList");
            do
            {
                CutAndFillLevel e = new CutAndFillLevel();
                e.FromStringParser(sp);
                c.Add(e);
            } while (sp.Pass(","));
            return c;
        }

        /// <summary>
        /// Reads the layout written by Write: an Int32 count, then From, To, Cut and Fill for each
        /// band. Any earlier contents are cleared first.
        /// </summary>
        public void Read(BinaryReader r)
        {
            int num = r.ReadInt32();
            Clear();
            for (int i = 0; i < num; i++)
            {
                CutAndFillLevel c = new CutAndFillLevel();
                c.From = r.ReadDouble();
                c.To = r.ReadDouble();
                c.Cut = r.ReadDouble();
                c.Fill = r.ReadDouble();
                Add(c);
            }
        }

        public void Write(BinaryWriter w)
        {
            w.Write(this.Count);
            foreach (CutAndFillLevel c in this)
            {
                w.Write(c.From);
                w.Write(c.To);
                w.Write(c.Cut);
                w.Write(c.Fill);
            }
        }
    }
}
