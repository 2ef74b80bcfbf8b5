/*
 * Formats and parses numbers with a fixed dot decimal separator and a minus sign, independent of
 * the current culture. Parsing tries the dot format first and then a comma decimal format, so both
 * 12.5 and 12,5 read as 12.5. ToJsonString builds JSON-style text from strings, numbers, booleans,
 * null and arrays, using the number formatting here for numeric values. The conversion helpers
 * pass the same fixed format to Convert.
 */
using System;
using System.Globalization;
using System.Text;

namespace BrireLix.Instruments
{
	public static class NumberFormatter
	{
		public static readonly NumberFormatInfo FormatInfo = new NumberFormatInfo
		{
			NegativeSign = "-",
			NumberDecimalSeparator = ".",
			PositiveSign = "",
		};

		private static readonly NumberFormatInfo AlternativeFormatInfo = new NumberFormatInfo
		{
			NegativeSign = "-",
			NumberDecimalSeparator = ",",
			PositiveSign = "",
		};

		public static String ToString(double num)
		{
			return num.ToString(FormatInfo);
		}

		public static String ToString(double? num)
		{
			if (num.HasValue)
			{
				return num.Value.ToString(FormatInfo);
			}
			return String.Empty;
		}

		/// <summary>
		/// Null, DBNull and booleans come out as quoted strings, for example "null" and "true".
		/// Embedded double quotes become the literal text &amp;qu; instead of a backslash escape.
		/// Arrays recurse item by item, so new object[] { 1, "a", null } gives [1,"a","null"].
		/// </summary>
		public static String ToJsonString(object obj)
		{
			if (obj == null || obj == DBNull.Value)
			{
				return "\"null\"";
			}
			Type t = obj.GetType();
			if (t == typeof(String))
			{
				return "\"" + obj.ToString().Replace("\\", "\\\\").Replace("\"", "&qu;").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\"";
			}
			else if (t == typeof(int) || t == typeof(long) || t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(byte))
			{
				return ToString(obj);
			}
			else if (t.IsArray)
			{
				Array arr = obj as Array;
				StringBuilder sb = new StringBuilder();
				sb.Append('[');
				int c = 0;
				foreach (Object item in arr)
				{
					if (c > 0)
					{
						sb.Append(",");
					}
					sb.Append(ToJsonString(item));
					c++;
				}
				sb.Append(']');
				return sb.ToString();
			}
			else if (t == typeof(Boolean))
			{
				if (Convert.ToBoolean(obj))
				{
					return "\"true\"";
				}
				return "\"false\"";
			}
			return ToString(obj);
		}

		/// <summary>
		/// Only double, float and decimal get the fixed format; any other type uses its own
		/// ToString, which for int or long involves no decimal separator.
		/// </summary>
		public static String ToString(Object obj)
		{
			if (obj == null)
			{
				return String.Empty;
			}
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
			return obj.ToString();
		}

		/// <summary>
		/// All spaces are removed first, so "1 234,5" becomes "1234,5". The dot format then fails,
		/// because Float styles do not allow group separators, and the comma format gives 1234.5.
		/// </summary>
		public static Boolean TryParse(String st, out Double result)
		{
			st = st.Replace(" ", String.Empty);
			if (Double.TryParse(st, NumberStyles.Float, FormatInfo, out result))
			{
				return true;
			}
			if (Double.TryParse(st, NumberStyles.Float, AlternativeFormatInfo, out result))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unlike the double overload, inner spaces are not removed; Float styles only accept
		/// spaces at the start and end.
		/// </summary>
		public static Boolean TryParse(String st, out Single result)
		{
			if (Single.TryParse(st, NumberStyles.Float, FormatInfo, out result))
			{
				return true;
			}
			if (Single.TryParse(st, NumberStyles.Float, AlternativeFormatInfo, out result))
			{
				return true;
			}
			return false;
		}

		public static double StringToDouble(String st)
		{
			return Convert.ToDouble(st, FormatInfo);
		}

		/// <summary>
		/// Null or empty text gives null; any other text that is not a number throws
		/// FormatException.
		/// </summary>
		public static double? StringToNullableDouble(String st)
		{
			if (String.IsNullOrEmpty(st))
			{
				return null;
			}

			return Convert.ToDouble(st, FormatInfo);
		}

		public static Single StringToFloat(String st)
		{
			return Convert.ToSingle(st, FormatInfo);
		}

		public static Double ObjectToDouble(Object obj)
		{
			return Convert.ToDouble(obj, FormatInfo);
		}

		/// <summary>
		/// The float result is widened to double, so 0.1 comes back as about 0.100000001490116.
		/// </summary>
		public static Double ObjectToSingle(Object obj)
		{
			return Convert.ToSingle(obj, FormatInfo);
		}
	}
}
