namespace BrireLix.Schedule.Core
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Format a double or DateTime.
	/// </summary>
	public static class NumberFormatter
	{
		/// <summary>
		/// A number formatter with fixed signs and decimal separator.
		/// </summary>
		public static readonly NumberFormatInfo FormatInfo = new NumberFormatInfo
		{
			NegativeSign = StringTable.Get(-1376177093),
			NumberDecimalSeparator = StringTable.Get(-1376177101),
			PositiveSign = StringTable.Get(-1376177109)
		};

		/// <summary>
		/// Separators for date strings: six numeric fields split on slash, space or colon.
		/// </summary>
		private static char[] ct = { '/', ' ', ':' };

		/// <summary>
		/// Convert a double to a string;
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="num">The double.</param>
		public static string ToString(double num)
		{
			// Uses fixed signs and decimal separator so output does not depend on the current
			// culture.
			return num.ToString(FormatInfo);
		}

		/// <summary>
		/// Convert a DateTime to a string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="date">The date.</param>
		public static string ToString(DateTime date)
		{
			// Dates use a fixed format string instead of the current culture's default.
			return date.ToString(StringTable.Get(-1376177117));
		}

		/// <summary>
		/// Convert a double, float, or datetime to a string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="obj">The object.</param>
		public static string ToString(object obj)
		{
			if (obj == null)
			{
				return string.Empty;
			}

			if (obj is double)
			{
				return ((double)obj).ToString(FormatInfo);
			}

			if (obj is float)
			{
				return ((float)obj).ToString(FormatInfo);
			}

			if (obj is DateTime)
			{
				return ((DateTime)obj).ToString(StringTable.Get(-1376177117));
			}

			return obj.ToString();
		}

		/// <summary>
		/// Try to parse a string.
		/// </summary>
		/// <returns><c>true</c>, if parse was succesful, <c>false</c> otherwise.</returns>
		/// <param name="st">The string.</param>
		/// <param name="result">The result.</param>
		public static bool TryParse(string st, out double result)
		{
			return double.TryParse(st, NumberStyles.Float, FormatInfo, out result);
		}

		/// <summary>
		/// Try to parse a string.
		/// </summary>
		/// <returns><c>true</c>, if parse was succesful, <c>false</c> otherwise.</returns>
		/// <param name="st">The string.</param>
		/// <param name="result">The result.</param>
		public static bool TryParse(string st, out float result)
		{
			return float.TryParse(st, NumberStyles.Float, FormatInfo, out result);
		}

		/// <summary>
		/// Try to parse a string.
		/// </summary>
		/// <returns><c>true</c>, if parse was succesful, <c>false</c> otherwise.</returns>
		/// <param name="st">The string.</param>
		/// <param name="result">The result.</param>
		public static bool TryParse(string st, out DateTime result)
		{
			result = default(DateTime);
			var ss = st.Split(ct, StringSplitOptions.RemoveEmptyEntries);

			// Exactly six fields are required, taken in the order year, month, day, hour, minute,
			// second.
			if (ss.Length != 6)
			{
				return false;
			}

			int n0;
			if (!int.TryParse(ss[0], out n0))
			{
				return false;
			}

			int n1;
			if (!int.TryParse(ss[1], out n1))
			{
				return false;
			}

			int n2;
			if (!int.TryParse(ss[2], out n2))
			{
				return false;
			}

			int n3;
			if (!int.TryParse(ss[3], out n3))
			{
				return false;
			}

			int n4;
			if (!int.TryParse(ss[4], out n4))
			{
				return false;
			}

			int n5;
			if (!int.TryParse(ss[5], out n5))
			{
				return false;
			}

			// A field that parses but is out of range, such as month 13, returns false.
			try
			{
				result = new DateTime(n0, n1, n2, n3, n4, n5);
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Convert a string to a date time.
		/// </summary>
		/// <returns>The to date.</returns>
		/// <param name="st">The string.</param>
		public static DateTime StringToDate(string st)
		{
			DateTime result;

			if (TryParse(st, out result))
			{
				return result;
			}

			throw new Exception(StringTable.Get(-1376177139));
		}

		/// <summary>
		/// Convert a string to a double.
		/// </summary>
		/// <returns>The to double.</returns>
		/// <param name="st">The string.</param>
		public static double StringToDouble(string st)
		{
			// Throws on unparsable input rather than returning a default.
			return Convert.ToDouble(st, FormatInfo);
		}

		/// <summary>
		/// Convert a string to a double.
		/// </summary>
		/// <returns>The to double.</returns>
		/// <param name="st">The string.</param>
		public static double StringToFloat(string st)
		{
			return Convert.ToSingle(st, FormatInfo);
		}

		/// <summary>
		/// Convert an object to a double.
		/// </summary>
		/// <returns>The double.</returns>
		/// <param name="obj">The object.</param>
		public static double ObjectToDouble(object obj)
		{
			return Convert.ToDouble(obj, FormatInfo);
		}

		/// <summary>
		/// Convert an object to a floatt.
		/// </summary>
		/// <returns>The double.</returns>
		/// <param name="obj">The object.</param>
		public static double ObjectToSingle(object obj)
		{
			return Convert.ToSingle(obj, FormatInfo);
		}
	}
}
