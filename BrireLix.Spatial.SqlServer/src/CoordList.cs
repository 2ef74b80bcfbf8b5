/*
 * Formats and parses numbers with a fixed '.' decimal separator whatever the current culture is,
 * and stores lists of doubles as a SQL Server CLR value. NumberFormatter turns values into plain
 * or JSON text, and parses text with a '.' separator, falling back to a ',' separator. NumberList
 * wraps a List<double>, prints itself as a parenthesised, space-separated list using
 * NumberFormatter, and parses that text back through StringParser. It serializes to binary as an
 * Int32 count followed by the doubles, and an empty list is treated as SQL NULL.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using Microsoft.SqlServer.Server;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    public static class NumberFormatter
    {
        /// <summary>
        /// Shared fixed format used by the ToString and parse methods here, so a negative number
        /// prints as -1.5 whatever the server culture is.
        /// </summary>
        public static readonly NumberFormatInfo FormatInfo = new NumberFormatInfo()
        {
            NegativeSign = "-",
            NumberDecimalSeparator = ".",
            PositiveSign = "+"
        };

        /// <summary>
        /// Fallback parsing format that accepts ',' as the decimal separator; only the TryParse
        /// methods use it.
        /// </summary>
        static readonly NumberFormatInfo ens = new NumberFormatInfo()
        {
            NegativeSign = "-",
            NumberDecimalSeparator = ",",
            PositiveSign = "+"
        };

        public static string ToString(double num)
        {
            return num.ToString(FormatInfo);
        }

        public static string ToString(double? num)
        {
            if (num != null) return num.Value.ToString(FormatInfo);
            else return "";
        }

        /// <summary>
        /// Builds JSON text recursively: null and DBNull give null, strings are quoted and escaped,
        /// arrays recurse element by element, booleans give true or false, and numbers and any
        /// other type are written unquoted via ToString(object); for example new object[] { 1.5,
        /// "a", null } yields [1.5, "a", null].
        /// </summary>
        public static string ToJsonString(object obj)
        {
            if (obj == null || obj == DBNull.Value) return "null";
            Type t = obj.GetType();
            if (t == typeof(string))
            {
                // Backslashes, quotes, line breaks and tabs inside the string are escaped.
                return "\"" + obj.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\"";
            }
            else if (t == typeof(int) ||
                t == typeof(long) ||
                t == typeof(decimal) ||
                t == typeof(double) ||
                t == typeof(float) ||
                t == typeof(byte))
            {
                // Only double, float and decimal get the fixed format in ToString(object); int,
                // long and byte use their own ToString.
                return ToString(obj);
            }
            else if (t.IsArray)
            {
                var arr = obj as Array;
                StringBuilder sb = new StringBuilder();
                sb.Append('[');
                int i = 0;
                foreach (var it in arr)
                {
                    // The separator goes before every element but the first, so an empty array
                    // gives [].
                    if (i > 0) sb.Append(", ");
                    sb.Append(ToJsonString(it));
                    i++;
                }
                sb.Append(']');
                return sb.ToString();
            }
            else if (t == typeof(bool))
            {
                if (Convert.ToBoolean(obj)) return "true";
                else return "false";
            }
            else return ToString(obj);
        }

        /// <summary>
        /// Returns an empty string for null; the value arrives boxed, so its exact runtime type is
        /// tested, double, float and decimal are formatted with FormatInfo, and every other type
        /// uses its own ToString.
        /// </summary>
        public static string ToString(object obj)
        {
            if (obj == null) return "";
            if (obj.GetType() == typeof(double))
            {
                return Convert.ToDouble(obj).ToString(FormatInfo);
            }
            else if (obj.GetType() == typeof(float))
            {
                return Convert.ToSingle(obj).ToString(FormatInfo);
            }
            else if (obj.GetType() == typeof(decimal))
            {
                return Convert.ToDecimal(obj).ToString(FormatInfo);
            }
            else return obj.ToString();
        }

        public static bool TryParse(string st, out double result)
        {
            // Spaces are removed first, so "1 234.5" parses as 1234.5.
            st = st.Replace(" ", "");
            if (double.TryParse(st, NumberStyles.Float, FormatInfo, out result)) return true;
            // Falls back to ',' as the decimal separator, so "12,5" fails the first attempt and
            // gives 12.5 here; when both fail, result holds 0 from the last TryParse.
            if (double.TryParse(st, NumberStyles.Float, ens, out result)) return true;
            return false;
        }

        /// <summary>
        /// Unlike the double overload, spaces are not stripped here, so "1 234.5" fails both
        /// attempts.
        /// </summary>
        public static bool TryParse(string st, out float result)
        {
            if (float.TryParse(st, NumberStyles.Float, FormatInfo, out result)) return true;
            if (float.TryParse(st, NumberStyles.Float, ens, out result)) return true;
            return false;

        }

        public static double StringToDouble(string st)
        {
            // Throws FormatException when st is not in the '.' format; there is no ',' fallback
            // here.
            return Convert.ToDouble(st, FormatInfo);
        }

        public static double? StringToNullableDouble(string st)
        {
            // Null or empty text maps to null instead of throwing.
            if (string.IsNullOrEmpty(st)) return null;
            else return Convert.ToDouble(st, FormatInfo);
        }

        public static float StringToFloat(string st)
        {
            return Convert.ToSingle(st, FormatInfo);
        }

        public static double ObjectToDouble(object obj)
        {
            // DBNull becomes NaN, so callers get a double rather than an exception.
            if (obj == DBNull.Value) return double.NaN;
            else return Convert.ToDouble(obj, FormatInfo);
        }

        public static double ObjectToSingle(object obj)
        {
            return Convert.ToSingle(obj, FormatInfo);
        }
    }

    /// <summary>
    /// Keeps doubles in insertion order; the IList&lt;double&gt; members pass straight through to
    /// the inner list.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class NumberList : INullable, IBinarySerialize, IList<double>
    {
        List<double> _Items = new List<double>();

        public NumberList()
        {
        }
        
        /// <summary>
        /// Compares adjacent pairs only, so the result is the smallest spacing across all values
        /// only once the list is sorted. It starts from the first pair's difference and then keeps
        /// any later positive difference that is smaller; for (1 4 6) it starts at 3 and returns 2.
        /// Fewer than two items return 0.
        /// </summary>
        public double MinGap()
        {
            if (_Items.Count < 2) return 0;
            else
            {
                var result = Math.Abs(_Items[1] - _Items[0]);
                for (int i = 1; i < _Items.Count - 1; i++)
                {
                    var dist = Math.Abs(_Items[i] - _Items[i + 1]);
                    if (dist < result && dist > 0)
                    {
                        result = dist;
                    }
                }
                return result;
            }
        }

        public void Sort()
        {
             _Items.Sort();
        }

        public void Reverse()
        {
            _Items.Reverse();
        }

        public void Append(NumberList lst)
        {
            _Items.AddRange(lst);
        }

        /// <summary>
        /// Copies count items starting at startIndex; the range must lie inside the list, or the
        /// inner indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public NumberList SubList(int startIndex, int count)
        {
            NumberList result = new NumberList();
            for (int i = startIndex; i < startIndex + count; i++)
            {
                result.Add(_Items[i]);
            }
            return result;
        }

        /// <summary>
        /// Produces text such as (1.5 -2 3); an empty list gives ().
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('(');
            for (int i = 0; i < _Items.Count; i++)
            {
                if (i > 0) sb.Append(' ');
                // Appends each item in the fixed number format, so the output parses back with
                // Parse whatever the current culture is.
                sb.Append(NumberFormatter.ToString(_Items[i]));
            }
            sb.Append(')');
            return sb.ToString();
        }

        public bool IsNull
        {
            get
            {
                // A list with no items counts as SQL NULL, so an empty list and NULL cannot be
                // told apart.
                return _Items.Count == 0;
            }
        }

        public static NumberList Null
        {
            get
            {
                // Returns a fresh empty list each time, so a caller may modify it without
                // affecting other callers.
                return new NumberList();
            }
        }

        /// <summary>
        /// Expects '(' followed by numbers up to ')'; a SQL NULL input returns an empty list, and
        /// malformed text throws SpatialVUException.
        /// </summary>
        public static NumberList Parse(SqlString s)
        {
            if (s.IsNull) return Null;
            StringParser sp = new StringParser(s.Value);
            NumberList result = new NumberList();
            if (!sp.Pass("("))
            {
                throw new SpatialVUException("Expected '(' in numberlist");
            }
            // Each pass of the loop must read one number, or the parse throws.
            while (sp.Pass(")") == false)
            {
                double d = 0;
                if (!sp.PassDouble(ref d))
                {
                    throw new SpatialVUException("Expected a valid number in number list");
                }
                result._Items.Add(d);
            }
            return result;
        }

        public void Read(System.IO.BinaryReader r)
        {
            // Clears first, so reading into a reused instance replaces its contents; the layout is
            // an Int32 count followed by that many doubles, mirroring Write.
            Clear();
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                _Items.Add(r.ReadDouble());
            }
        }

        public void Write(System.IO.BinaryWriter w)
        {
            // An empty list writes a count of 0, which reads back as an empty list and so as
            // IsNull.
            w.Write(_Items.Count);
            foreach (double num in _Items)
            {
                w.Write(num);
            }
        }


        #region IList<double> Members

        public int IndexOf(double item)
        {
            return _Items.IndexOf(item);
        }

        public void Insert(int index, double item)
        {
            _Items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _Items.RemoveAt(index);
        }

        public double this[int index]
        {
            get
            {
                return _Items[index];
            }
            set
            {
                _Items[index] = value;
            }
        }

        #endregion

        #region ICollection<double> Members

        public void Add(double item)
        {
            _Items.Add(item);
        }

        public void Clear()
        {
            _Items.Clear();
        }

        public bool Contains(double item)
        {
            return _Items.Contains(item);
        }

        public void CopyTo(double[] array, int arrayIndex)
        {
            _Items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(double item)
        {
            return _Items.Remove(item);
        }

        #endregion

        #region IEnumerable<double> Members

        public IEnumerator<double> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        #endregion
    }
}
