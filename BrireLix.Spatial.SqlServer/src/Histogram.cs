/*
 * Builds a histogram of double values over contiguous, half-open buckets kept in ascending order
 * of lower bound, and derives counts, extremes, moments, percentiles and even cut points from the
 * per-bucket totals. Boundaries come from AddBucket, the range constructor or CreateList: the
 * first boundary makes two outer buckets reaching to double.MinValue and double.MaxValue, and each
 * later boundary splits the bucket that holds it. Add finds a value's bucket with the binary
 * search in FindIndex, so every lookup and statistic depends on that ordering. Text and binary
 * forms rebuild the bucket list through StringParser and BinaryReader/BinaryWriter.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Sorted list of buckets plus a set of every distinct value passed to Add; the buckets carry
    /// all statistics, the set only feeds UniqueValues and UniqueCount.
    /// </summary>
    [Serializable()]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]

    public class Histogram : INullable, IBinarySerialize
    {
        /// <summary>
        /// Buckets ordered by From, each bucket's To equal to the next one's From; FindIndex and
        /// AddBucket both rely on this.
        /// </summary>
        private List<HistogramBucket> _Items = new List<HistogramBucket>();

        /// <summary>
        /// Distinct values seen by Add, including values that fell in no bucket; Clear and
        /// ClearValues leave it untouched, and Read and Write do not carry it.
        /// </summary>
        private HashSet<double> unique = new HashSet<double>();


        public Histogram()
        {
            
        }

        /// <summary>
        /// Adds numSplits boundaries spaced (to - from) / (numSplits + 1) apart starting at from,
        /// then to itself; e.g. from 0, to 10, numSplits 4 gives w 2, boundaries 0, 2, 4, 6 and 10,
        /// so buckets [MinValue,0) [0,2) [2,4) [4,6) [6,10) [10,MaxValue). With numSplits 0 or less
        /// the buckets are [MinValue,from) [from,to) [to,MaxValue).
        /// </summary>
        public Histogram( double from, double to, int numSplits)
        {
            double w = to - from;
            if (numSplits > 0)
            {
                w /= (double)(numSplits + 1);
                for (int i = 0; i < numSplits; i++)
                {
                    AddBucket(from + w * i);
                }
                AddBucket(to);
            }
            else
            {
                AddBucket(from);
                AddBucket(to);
            }
        }

        public int BucketCount
        {
            get { return _Items.Count; }
        }
        public HistogramBucket Bucket( int index)
        {
            return _Items[index];
        }

        public IEnumerable<HistogramBucket> Buckets
        {
            get { return _Items;  }
        }

        /// <summary>
        /// Binary search for the bucket whose half-open range [From, To) holds value, returning -1
        /// when none matches; with buckets [MinValue,0) [0,2) [2,4) [4,6) [6,10) [10,MaxValue) and
        /// value 5, middle 2 misses, From 2 is not above 5 so start becomes 2, then middle 3
        /// ([4,6)) matches.
        /// </summary>
        public int FindIndex(double value)
        {
            if (_Items.Count == 0) return -1;

            int start = 0;
            int end = _Items.Count - 1;
            while (true)
            {
                // Once the range narrows to one bucket its index is returned without an InRange
                // check, so a single-bucket list yields 0 for any value.
                if (start == end) return end;

                int middle = (start + end) / 2;
                HistogramBucket hb = _Items[middle];
                if (hb.InRange(value)) return middle;
                // When middle and end coincide, or middle and start, halving can make no more
                // progress, so the two remaining candidates are checked directly.
                if (middle == end)
                {
                    hb = _Items[start];
                    if (hb.InRange(value)) return start;
                    return -1;

                }
                if (middle == start)
                {
                    hb = _Items[end];
                    if (hb.InRange(value)) return end;
                    return -1;
                }

                if (hb.From > value)
                {
                    end = middle;
                }
                else
                {
                    start = middle;
                }
            }


        }


        public HistogramBucket Find(double value)
        {
            int index = FindIndex(value);
            if (index >= 0)
                return _Items[index];
            return null;
        }

        public IEnumerable<double> UniqueValues { get { return unique; } }

        /// <summary>
        /// The value is recorded as distinct even when no bucket holds it; only a containing
        /// bucket's totals change.
        /// </summary>
        public void Add( double value)
        {
            unique.Add(value);

            var phb = Find(value);
            if (phb != null)
                phb.Add(value);

        }

        public int UniqueCount
        {
            get
            {
                return unique.Count;
            }
        }

        public int Count
        {
            get
            {
                int cnt = 0;
                foreach (HistogramBucket hb in _Items)
                {
                    cnt += hb.Count;
                }
                return cnt;
            }
        }

        /// <summary>
        /// Scans from the lowest bucket, so the first non-empty bucket's minimum is the overall
        /// minimum; with no values the result is double.MaxValue, and Maximum mirrors this from the
        /// top with double.MinValue.
        /// </summary>
        public double Minimum
        {
            get
            {
                int len = _Items.Count;
                for (int i = 0; i < len; i++)
                {
                    var count = _Items[i];
                    if (count.Count > 0)
                    {
                        return count.Minimum;
                    }
                }
                return double.MaxValue;
            }
        }

        public double Maximum
        {
            get
            {
                for (int i = _Items.Count - 1; i >= 0; i--)
                {
                    HistogramBucket hb = _Items[i];
                    if (hb.Count > 0)
                    {
                        return hb.Maximum;
                    }
                }
                return double.MinValue;
            }
        }

        public double StdDev
        {
            get
            {
                return Math.Sqrt(Variance);
            }
        }

        /// <summary>
        /// Population variance from pooled totals as mean of squares minus squared mean; e.g.
        /// values 1 and 3 give sum 4, sum of squares 10, count 2, mean 2, and 10 / 2 - 4 = 1.
        /// </summary>
        public double Variance
        {
            get
            {
                int cnt = 0;
                double sum = 0;
                double ss = 0;
                foreach (HistogramBucket hb in _Items)
                {
                    int c = hb.Count;
                    if (c > 0)
                    {
                        sum += hb.Sum;
                        ss += hb.SumSquares;
                        cnt += c;
                    }
                }
                if (cnt > 0)
                {
                    var avg = sum / cnt;
                    return ss / cnt - avg * avg;
                }
                return 0;
            }
        }

        public double Average
        {
            get
            {
                int cnt = 0;
                double sum = 0;
                foreach (HistogramBucket hb in _Items)
                {
                    int c = hb.Count;
                    if (c > 0)
                    {
                        sum += hb.Sum;
                        cnt += c;
                    }
                }
                if (cnt > 0)
                {
                    return sum / cnt;
                }
                return 0;
            }
        }

        public double Sum
        {
            get
            {
                double sum = 0;
                foreach (HistogramBucket hb in _Items)
                {
                    if (hb.Count > 0)
                    {
                        sum += hb.Sum;
                    }
                }
                return sum;
            }
        }
        /// <summary>
        /// Splits the bucket holding boundary into [From, boundary) and [boundary, To); the new
        /// upper bucket starts empty, so values already counted stay in the lower one. A boundary
        /// equal to an existing From is ignored, as is one that FindIndex places in no bucket.
        /// </summary>
        public void AddBucket(double boundary)
        {
            if (_Items.Count == 0)
            {
                _Items.Add(new HistogramBucket(double.MinValue, boundary));
                _Items.Add(new HistogramBucket(boundary, double.MaxValue));

                return;
            }
            int index = FindIndex(boundary);
            if (index == -1)
                return;

            HistogramBucket hb = _Items[index];
            if (hb.From == boundary) return;
            // The new bucket goes right after the split one and the old bucket's upper bound is
            // lowered, keeping the list sorted and contiguous.
            _Items.Insert(index + 1, new HistogramBucket(boundary, hb.To));
            hb.SetUpperBound(boundary);


        }

        /// <summary>
        /// Keeps the bucket boundaries and zeroes each bucket's totals, whereas Clear drops the
        /// buckets themselves.
        /// </summary>
        public void ClearValues()
        {
            foreach (HistogramBucket hb in _Items)
            {
                hb.Clear();
            }
        }

        public void Clear()
        {
            _Items.Clear();
        }

        public static Histogram CreateRange(double from, double to, int numSplits)
        {
            return new Histogram(from, to, numSplits );
        }

        /// <summary>
        /// GetEvenIntervals(2) gives minimum, one cut and maximum, so the odd-length branch returns
        /// the cut; a two-entry list yields the mean of its entries.
        /// </summary>
        public double Median
        {
            get
            {
                var list = GetEvenIntervals(2);
                if (list.Count == 0)
                    return 0;
                if ((list.Count % 2) == 0)
                {
                    return (list[(list.Count - 1) / 2] +
                        list[list.Count / 2]) / 2;
                }
                return list[(list.Count - 1) / 2];
            }
        }

        /// <summary>
        /// Converts percent to a whole target count, floored, then walks the buckets until the
        /// running count reaches it and interpolates linearly inside that bucket, treating its
        /// values as spread evenly between From and To; e.g. counts 4 in [0,2) and 6 in [2,4) with
        /// percent 50 give target 5, need 1 of 6 in the second bucket, and 2 + 1/6 * 2 ≈ 2.33.
        /// </summary>
        public double GetPercentile(double percent)
        {
            int cnt = Count;
            if (cnt == 0)
                return 0;
            var targetCount = (int)((double)cnt * percent / 100.0);
            int sofar = 0;
            foreach (HistogramBucket hb in _Items)
            {
                int here = hb.Count;
                if (here == 0) continue;

                var newSofar = sofar + here;
                if (newSofar < targetCount)
                {
                    sofar = newSofar;
                    continue;
                }
                double ret = hb.From;
                var needed = targetCount - sofar;
                ret += (double)needed / (double)here * (hb.To - hb.From);
                return ret;
            }
            // Reached only when the target exceeds the total, i.e. percent above 100.
            return Maximum;
        }

        /// <summary>
        /// Returns Minimum, then up to count - 1 interpolated cut points spaced ceil(total / count)
        /// values apart, then Maximum; e.g. total 10 and count 2 give needed 5, and with counts 4
        /// in [0,2) and 6 in [2,4) the cut falls 1 of 6 into the second bucket at about 2.33,
        /// giving [min, 2.33, max].
        /// </summary>
        public NumberList GetEvenIntervals(int count)
        {
            NumberList ret = new NumberList();
            var cnt = Count;
            if (cnt == 0 || count == 0) return ret;

            int sofar;

            double targetInterval;
            int needed;
            int local;
            int localCount;

            ret.Add(Minimum);
            needed = (int)Math.Ceiling((double)cnt / (double)count);
            sofar = 0;

            foreach (HistogramBucket hb in _Items)
            {
                localCount = hb.Count;
                if (localCount == 0) continue;
                local = sofar + localCount;
                // Once count - 1 cuts are made only Maximum is left to add.
                if (local < needed || ret.Count == count)
                {
                    sofar = local;
                    continue;
                }

                targetInterval = hb.From;
                // For the open-ended top bucket interpolation would run toward double.MaxValue, so
                // its From is added and the scan stops.
                if (hb.To == double.MaxValue)
                {
                    ret.Add(targetInterval);
                    break;
                }

                // Several cuts can fall in one wide bucket: each step moves targetInterval further
                // into it, and sofar is reset because the leftover from earlier buckets was used
                // by the first cut.
                while (local >= needed && ret.Count < count)
                {
                    int seg = needed - sofar;
                    targetInterval += (double)seg / (double)localCount * (hb.To - hb.From);
                    ret.Add(targetInterval);
                    sofar = 0;
                    local -= needed;
                }
                sofar = local;
            }
            ret.Add(Maximum);
            return ret;
        }

        /// <summary>
        /// Each number becomes a boundary through AddBucket, so the order of items does not matter
        /// and repeated numbers add nothing.
        /// </summary>
        public static Histogram CreateList(NumberList items)
        {
            Histogram ret = new Histogram();
            foreach (double d in items)
            {
                ret.AddBucket(d);
            }
            return ret;
        }
        
        

        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            ToStringBuilder(b);
            return b.ToString();
        }

        /// <summary>
        /// Never null; the Null property and a SQL NULL in Parse both give an empty histogram.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Writes "(" followed by each bucket's own parenthesised fields and ")", the form
        /// FromStringParser reads back.
        /// </summary>
        public void ToStringBuilder(StringBuilder sb)
        {
            sb.Append('(');


            foreach (HistogramBucket hb in _Items)
            {
                hb.ToStringBuilder(sb);
            }
            sb.Append(')');
        }

        public static Histogram Null
        {
            get
            {
                return new Histogram();
            }
        }

        /// <summary>
        /// Replaces the buckets with those parsed from "null" or a parenthesised bucket list;
        /// sorting by From afterwards restores the order FindIndex needs when the text lists
        /// buckets out of order.
        /// </summary>
        public void FromStringParser(StringParser sp)
        {
            this.Clear();
            if (sp.Pass("null"))
                return;
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' in histogram");

            while (!sp.Pass(")"))
            {
                HistogramBucket hb = new HistogramBucket();
                hb.FromStringParser(sp);
                _Items.Add(hb);
            }
            _Items.Sort(new BucketFromComparer());
        }

        public static Histogram Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;

            Histogram ret = new Histogram();
            ret.FromStringParser(new StringParser(s.Value));
            return ret;
        }
        /// <summary>
        /// Reads an Int32 bucket count and then each bucket in Write's layout; no sort follows, so
        /// the stream order is taken as is.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            this.Clear();
            int len = r.ReadInt32();
            for (int i = 0; i < len; i++)
            {
                HistogramBucket hb = new HistogramBucket();
                hb.Read(r);
                _Items.Add(hb);
            }
        }
        public void Write(System.IO.BinaryWriter w)
        {
            w.Write(_Items.Count);
            foreach (HistogramBucket hb in _Items)
            {
                hb.Write(w);
            }
        }

        /// <summary>
        /// Orders buckets by lower bound only, which is what FindIndex and AddBucket depend on.
        /// </summary>
        private sealed class BucketFromComparer : IComparer<HistogramBucket>
        {
            public int Compare(HistogramBucket x, HistogramBucket y)
            {
                return x.From.CompareTo(y.From);
            }
        }

    }

    /// <summary>
    /// One half-open range [From, To) with running count, minimum, maximum, sum and sum of squares
    /// of the values added to it; From equal to To marks it as null.
    /// </summary>
    [Serializable()]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class HistogramBucket : INullable, IBinarySerialize
    {
        double _From;
        double _To;
        int _Count;
        double _Minimum;
        double _Maximum;
        double _Sum;
        double _SumSquares;

        public HistogramBucket()
        {
            // Both bounds zero makes IsNull true, so a default-constructed bucket is the null
            // bucket.
            _From = _To = 0;
        }
        public HistogramBucket(double from, double to)
        {
            _From = from;
            _To = to;
        }

        /// <summary>
        /// Emits "(from to count min max sum sumSquares)" in the order FromStringParser expects.
        /// </summary>
        public void ToStringBuilder(StringBuilder sb)
        {
            sb.Append('(');
            sb.Append(NumberFormatter.ToString(_From));
            sb.Append(' ');

            sb.Append(NumberFormatter.ToString(_To));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString((double)_Count));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(_Minimum));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(_Maximum));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(_Sum));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(_SumSquares));
            sb.Append(')');
        }
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            ToStringBuilder(b);
            return b.ToString();
        }

        public bool IsNull
        {
            get
            {
                return _From == _To;
            }
        }

        public static HistogramBucket Null
        {
            get
            {
                return new HistogramBucket();
            }
        }

        public static HistogramBucket Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;

            HistogramBucket ret = new HistogramBucket();
            ret.FromStringParser(new StringParser(s.Value));
            return ret;
        }

        /// <summary>
        /// Accepts "null" or "(from to" followed by any leading run of count, minimum, maximum, sum
        /// and sum of squares, then ")"; fields left out keep their values after Clear, so count,
        /// sum and sum of squares are zero.
        /// </summary>
        public void FromStringParser(StringParser sp)
        {
            Clear();
            if (sp.Pass("null"))
                return;
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' in histogram bucket");
            if (!sp.PassDouble(ref _From))
                throw new SpatialVUException("Expected valid number for 'from' in histogram bucket");

            if (!sp.PassDouble(ref _To))
                throw new SpatialVUException("Expected valid number for 'to' in histogram bucket");

            if (sp.Pass(")"))
                return;

            if (!sp.PassInt(ref _Count))
                throw new SpatialVUException("Expected valid number for 'count' in histogram bucket");

            if (sp.Pass(")"))
                return;

            if (!sp.PassDouble(ref _Minimum))
                throw new SpatialVUException("Expected valid number for 'Minimum' in histogram bucket");
            if (sp.Pass(")"))
                return;

            if (!sp.PassDouble(ref _Maximum))
                throw new SpatialVUException("Expected valid number for 'Maximum' in histogram bucket");
            if (sp.Pass(")"))
                return;

            if (!sp.PassDouble(ref _Sum))
                throw new SpatialVUException("Expected valid number for 'Sum' in histogram bucket");

            if (sp.Pass(")"))
                return;

            if (!sp.PassDouble(ref _SumSquares))
                throw new SpatialVUException("Expected valid number for 'Sum Squares' in histogram bucket");

            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' at end of histogram bucket specification");

        }
        public double From
        {
            get
            {
                return _From;
            }
        }

        public double To
        {
            get
            {
                return _To;
            }
        }

        /// <summary>
        /// Used by Histogram.AddBucket when splitting; totals are left unchanged.
        /// </summary>
        internal void SetUpperBound(double to)
        {
            _To = to;
        }
        public int Count
        {
            get
            {
                return _Count;
            }
        }

        /// <summary>
        /// Overwrites only the count; sum, sum of squares and extremes keep their values.
        /// </summary>
        public void SetCount(int cnt)
        {
            _Count = cnt;
        }

        public double Minimum
        {
            get
            {
                return _Minimum;
            }
        }

        public double Maximum
        {
            get
            {
                return _Maximum;
            }
        }

        public double Sum
        {
            get
            {
                return _Sum;
            }
        }

        public double SumSquares
        {
            get
            {
                return _SumSquares;
            }
        }

        /// <summary>
        /// The first value sets all totals at once; later values widen either the minimum or the
        /// maximum, never both, since a value below the minimum cannot also be above a maximum that
        /// is at least the minimum.
        /// </summary>
        public void Add(double value)
        {
            if (_Count == 0)
            {
                _Minimum = value;
                _Maximum = value;
                _Sum = value;
                _SumSquares = value * value;
                _Count = 1;
                return;
            }
            if (value < _Minimum)
                _Minimum = value;
            else
                if (value > _Maximum)
                _Maximum = value;

            _Sum += value;
            _SumSquares += value * value;
            _Count++;
        }

        public double Average
        {
            get
            {
                if (_Count == 0)
                    return 0;
                return _Sum / _Count;
            }
        }
        /// <summary>
        /// Population variance: mean of squares minus squared mean, 0 for an empty bucket.
        /// </summary>
        public double Variance
        {
            get
            {
                if (_Count == 0)
                    return 0;
                return _SumSquares / _Count - Average * Average;
            }
        }

        /// <summary>
        /// Lower bound inclusive, upper exclusive, so a value equal to a boundary belongs to the
        /// bucket above it.
        /// </summary>
        public bool InRange(double value)
        {
            return (value >= _From && value < _To);

        }

        /// <summary>
        /// Bounds and the stored minimum and maximum stay; the next Add resets the extremes because
        /// the count is zero.
        /// </summary>
        public void Clear()
        {
            _Count = 0;
            _Sum = 0.0;
            _SumSquares = 0.0;
        }

        /// <summary>
        /// Adds rhs's totals and widens the minimum and maximum; an empty bucket on either side
        /// brings no minimum or maximum of its own. The bucket bounds are left unchanged.
        /// </summary>
        public void MergeWith(HistogramBucket rhs)
        {
            if (rhs._Count == 0)
                return;
            _Minimum = _Count == 0 ? rhs._Minimum : Math.Min(_Minimum, rhs._Minimum);
            _Maximum = _Count == 0 ? rhs._Maximum : Math.Max(_Maximum, rhs._Maximum);
            _Count += rhs._Count;
            _Sum += rhs._Sum;
            _SumSquares += rhs.SumSquares;
        }



        /// <summary>
        /// Reads six doubles and one Int32, 52 bytes, in exactly the order Write emits them.
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            _From = r.ReadDouble();
            _To = r.ReadDouble();
            _Count = r.ReadInt32();
            _Minimum = r.ReadDouble();
            _Maximum = r.ReadDouble();
            _Sum = r.ReadDouble();
            _SumSquares = r.ReadDouble();
        }

        public void Write(System.IO.BinaryWriter w)
        {
            w.Write(_From);
            w.Write(_To);
            w.Write(_Count);
            w.Write(_Minimum);
            w.Write(_Maximum);
            w.Write(_Sum);
            w.Write(_SumSquares);
        }

    }


}
