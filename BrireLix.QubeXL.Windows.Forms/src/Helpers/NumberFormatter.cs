/*
 * Converts numbers to and from text with a decimal point that does not depend on the machine's
 * culture, and renders values as JSON literals. All formatting uses FormatInfo, which uses a
 * point. The TryParse overloads try the point first and fall back to FormatInfo2, which uses a
 * comma. ToJsonString recurses into arrays and hands numbers and unknown types to
 * ToString(object). That method uses FormatInfo for double, float and decimal, and the value's own
 * ToString for everything else. The StringTo and ObjectTo helpers accept only the point and throw
 * on text that does not parse.
 */
using System.Text;

namespace BrireLix.QubeXL.Windows.Forms.Helpers
{
    public static class NumberFormatter
    {
        /// <summary>
        /// A new NumberFormatInfo starts from culture-independent defaults, so formatting and
        /// parsing with it give the same result on every machine.
        /// </summary>
        public static readonly System.Globalization.NumberFormatInfo FormatInfo = new System.Globalization.NumberFormatInfo()
        {
            NegativeSign = "-",
            NumberDecimalSeparator = ".",
            PositiveSign = "+"
        };

        /// <summary>
        /// Used only as the comma-decimal fallback in TryParse.
        /// </summary>
        static readonly System.Globalization.NumberFormatInfo FormatInfo2 = new System.Globalization.NumberFormatInfo()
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
            if (num.HasValue)
            {
                return num.Value.ToString(FormatInfo);
            }
            // A missing value gives an empty string here, while ToJsonString writes null.
            return string.Empty;
        }

        public static string ToJsonString(object obj)
        {
            // DBNull.Value, such as an empty database cell, is also written as JSON null.
            if (obj == null || obj == System.DBNull.Value)
            {
                return "null";
            }

            var type = obj.GetType();

            if (type == typeof(string))
            {
                // Backslashes are escaped first, so the backslashes added for quotes and newlines
                // are not doubled again. For example, a"b becomes "a\"b".
                return "\"" + (obj.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t")) + "\"";
            }
            else if (type == typeof(int) || type == typeof(long) || type == typeof(decimal) || type == typeof(double) || type == typeof(float) || type == typeof(byte))
            {
                // double, float and decimal get the point separator. int, long and byte fall
                // through to their own ToString.
                return ToString(obj);
            }
            else if (type.IsArray)
            {
                var ar = obj as System.Array;

                var sb = new System.Text.StringBuilder();
                sb.Append('[');

                var j = 0;

                // Each element is converted recursively, so new object[]{"x", null, 2.5} becomes
                // ["x",null,2.5]. Nested arrays become nested JSON arrays.
                foreach (var o in ar)
                {
                    // A comma goes before every element except the first, and an empty array gives
                    // [].
                    if (j > 0)
                    {
                        sb.Append(",");
                    }
                    sb.Append(ToJsonString(o));
                    j++;
                }

                sb.Append(']');

                return sb.ToString();
            }
            else if (type == typeof(bool))
            {
                // JSON needs lowercase literals, and bool.ToString would give True.
                return System.Convert.ToBoolean(obj)? "true" : "false";
            }
            else
            {
                // Any other type, such as char or an enum, is written as its ToString text without
                // quotes.
                return ToString(obj);
            }

        }

        public static string ToString(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }

            if (obj.GetType() == typeof(double))
            {
                return System.Convert.ToDouble(obj).ToString(FormatInfo);
            }
            else 
            if (obj.GetType() == typeof(float))
            {
                return System.Convert.ToSingle(obj).ToString(FormatInfo);
            }
            else
            if (obj.GetType() == typeof(decimal))
            {
                return System.Convert.ToDecimal(obj).ToString(FormatInfo);
            }

            // int and other types use their own ToString, which follows the current culture.
            return obj.ToString();
        }

        public static bool TryParse(string  st, out double result)
        {
            // Spaces are removed first, so "1 234.5" parses as 1234.5. st must not be null.
            st = st.Replace(" ", "");

            if (double.TryParse(st, System.Globalization.NumberStyles.Float, FormatInfo, out result))
            {
                return true;
            }
            // "1,5" fails under FormatInfo because NumberStyles.Float does not allow group
            // separators. It then parses here as 1.5.
            if (double.TryParse(st, System.Globalization.NumberStyles.Float, FormatInfo2, out result))
            {
                return true;
            }

            // When both attempts fail, result is left at 0.
            return false;
        }

        public static bool TryParse(string st, out float result)
        {
            // Unlike the double overload, inner spaces are not removed here, so "1 234" fails.
            if (float.TryParse(st, System.Globalization.NumberStyles.Float, FormatInfo, out result))
            {
                return true;
            }
            if (float.TryParse(st, System.Globalization.NumberStyles.Float, FormatInfo2, out result))
            {
                return true;
            }

            return false;
        }

        public static double StringToDouble(string st)
        {
            return System.Convert.ToDouble(st, FormatInfo);
        }

        public static double? StringToNullableDouble(string st)
        {
            // Only null or empty text gives null. Whitespace-only text still reaches Convert and
            // throws.
            if (string.IsNullOrEmpty(st))
            {
                return null;
            }

            return System.Convert.ToDouble(st, FormatInfo);
        }

        public static float StringToFloat(string st)
        {
            return System.Convert.ToSingle(st, FormatInfo);
        }

        public static double ObjectToDouble(object obj)
        {
            return System.Convert.ToDouble(obj, FormatInfo);
        }

        /// <summary>
        /// The value is rounded to float precision before it widens to double, so 0.1 comes back as
        /// about 0.100000001.
        /// </summary>
        public static double ObjectToSingle(object obj)
        {
            return System.Convert.ToSingle(obj, FormatInfo);
        }
    }
}
