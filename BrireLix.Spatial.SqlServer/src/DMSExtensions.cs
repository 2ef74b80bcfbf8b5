/*
 * Converts between decimal degrees and degrees, minutes and seconds (DMS). It splits a double into
 * its degree, minute and second parts, replaces one part while keeping the others, and formats or
 * parses DMS text. Negative values are worked on as their absolute value and the sign is put back
 * afterwards, so minutes and seconds come out non-negative and only the degree part carries the
 * sign. SecondsDecimals sets how GetSeconds rounds, and WriteDMS inherits that rounding. The
 * separators array decides whether ReadDMS treats its input as delimited DMS or as the packed
 * DDD.MMSS form.
 */
using System;
using System.Globalization;

namespace BrireLix.Spatial.SqlServer
{
    public static class DMSExtensions
    {
        /// <summary>
        /// Sets the number of decimal places to use when reading and writing
        /// Degrees Minutes Seconds type coordinates
        /// </summary>
        public static int SecondsDecimals = 6;
        /// <summary>
        /// If any of these characters is present, ReadDMS parses the text as delimited DMS. The
        /// same characters are the split points, so WriteDMS output such as 12º30'36'' splits back
        /// into 12, 30 and 36.
        /// </summary>
        static char[] separators = new char[] { ':', ',', ';', ' ', '\'', '"', 'º' };

        /// <summary>
        /// Truncates toward zero, so -12.51 gives -12 rather than -13.
        /// </summary>
        public static int GetDegrees(this double val)
        {
            if (val >= 0)
            {
                return (int)Math.Truncate(val);
            }
            else
            {
                return -(int)Math.Truncate(-val);
            }
        }
        public static int? GetDegrees(this double? val)
        {
            if (!val.HasValue)
                return null;
            if (val.Value >= 0)
            {
                return (int)Math.Truncate(val.Value);
            }
            else
            {
                return -(int)Math.Truncate(-val.Value);
            }
        }

        /// <summary>
        /// Uses the magnitude, so 12.51 and -12.51 both give 30: the fraction 0.51 times 60 is
        /// 30.6, truncated to 30.
        /// </summary>
        public static int GetMinutes(this double val)
        {
            if (val < 0)
                val = -val;
            val = val - Math.Truncate(val);
            return (int)Math.Truncate(val * 60.0);
        }

        /// <summary>
        /// A null input gives null. Otherwise it follows the same steps as the non-nullable
        /// overload.
        /// </summary>
        public static int? GetMinutes(this double? val)
        {
            if (!val.HasValue)
                return null;
            if (val.Value < 0)
                val = -val;
            val = val - Math.Truncate(val.Value);
            return (int)Math.Truncate(val.Value * 60.0);
        }
        /// <summary>
        /// Multiplying the whole value by 60 leaves the minute fraction after the point. For 12.51
        /// that is 750.6, so 0.6 times 60 gives 36. Rounding to SecondsDecimals can produce 60.0,
        /// which WriteDMS carries into the minutes.
        /// </summary>
        public static double GetSeconds(this double val)
        {
            if (val < 0)
                val = -val;
            val *= 60.0;
            return Math.Round((val - Math.Truncate(val)) * 60.0, SecondsDecimals);
        }

        public static double? GetSeconds(this double? val)
        {
            if (val == null)
                return null;
            if (val.Value < 0)
                val = -val;
            val *= 60.0;
            return Math.Round((val.Value - Math.Truncate(val.Value)) * 60.0, SecondsDecimals);
        }

        /// <summary>
        /// changes the degrees element of the passed value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="degrees"></param>
        public static double SetDegrees(this double value, int degrees)
        {
            double frac;
            // Keeps only the fractional part of the magnitude. The sign of the result comes from
            // degrees alone, so SetDegrees(12.51, -5) gives -5.51.
            if (value >= 0)
            {
                frac = value - Math.Truncate(value);
            }
            else
            {
                frac = -value - Math.Truncate(-value);
            }
            if (degrees >= 0)
            {
                return degrees + frac;
            }
            else
            {
                return -(-degrees + frac);
            }
        }

        /// <summary>
        /// changes the degrees element of the passed value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="degrees"></param>
        public static double? SetDegrees(this double? value, int? degrees)
        {
            if (!degrees.HasValue)
                return null;
            // A null value counts as 0, so the result is just the degrees. A null degrees gives
            // null even when value is set.
            if (!value.HasValue)
                value = 0;
            return SetDegrees(value.Value, degrees.Value);
        }

        /// <summary>
        /// changes the minutes element of the passed value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minutes"></param>
        public static double SetMinutes(this double value, int minutes)
        {
            double frac;
            double whole;
            if (value >= 0)
            {
                whole = Math.Truncate(value);
                frac = value - whole;
            }
            else
            {
                whole = Math.Truncate(-value);
                frac = -value - whole;
            }
            // Keeps the seconds, which are the leftover fraction after scaling to minutes, and
            // replaces the whole minutes. For 12.51 with minutes 45: 0.51 times 60 is 30.6, keep
            // 0.6, then (45 + 0.6) / 60 = 0.76, giving 12.76.
            frac = frac * 60.0;
            frac = frac - Math.Truncate(frac);
            frac = (minutes + frac) / 60.0;
            double res = whole + frac;
            // Unlike SetDegrees, the sign here comes from the original value.
            if (value < 0)
                res = -res;
            return res;
        }

        /// <summary>
        /// changes the minutes element of the passed value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minutes"></param>
        public static double? SetMinutes(this double? value, int? minutes)
        {
            if (!minutes.HasValue)
                return null;
            if (!value.HasValue)
                value = 0;
            return SetMinutes(value.Value, minutes.Value);
        }

        /// <summary>
        /// changes the seconds element of the passed value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="seconds"></param>
        public static double SetSeconds(this double value, double seconds)
        {
            double frac;
            double whole;
            if (value >= 0)
            {
                whole = Math.Truncate(value);
                frac = value - whole;
            }
            else
            {
                whole = Math.Truncate(-value);
                frac = -value - whole;
            }
            // Keeps the whole minutes and replaces the seconds. For 12.51 with seconds 15: 30
            // minutes gives 0.5, plus 15/3600, so the result is about 12.504167.
            frac = frac * 60.0;
            frac = Math.Truncate(frac);
            frac = frac / 60.0 + seconds / 3600.0;
            double res = whole + frac;
            if (value < 0)
                res = -res;
            return res;
        }

        /// <summary>
        /// changes the seconds element of the passed value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="seconds"></param>
        public static double? SetSeconds(this double? value, double? seconds)
        {
            if (!seconds.HasValue)
                return null;
            if (!value.HasValue)
                value = 0;
            return SetSeconds(value.Value, seconds.Value);
        }

        public static string WriteDMS(this double? val)
        {
            if (!val.HasValue)
            {
                return "";
            }
            double Val = val.Value;
            double sec = Val.GetSeconds();
            int deg = Val.GetDegrees();
            int min = Val.GetMinutes();
            // Carries a rounded 60 seconds into the minutes, and 60 minutes into the degrees. The
            // degree step moves away from zero, so negative values become more negative.
            if (sec >= 60.0)
            {
                sec -= 60.0;
                min++;
                if (min >= 60)
                {
                    min -= 60;
                    deg += Val < 0 ? -1 : 1;
                }
            }
            string secStr;
            // Whole seconds print as two digits. Otherwise one decimal is shown, for example 36.5.
            // A negative value between 0 and -1 degree keeps its minus sign before the 0 degrees.
            if (Math.Truncate(sec) == sec)
            {
                secStr = sec.ToString("00", CultureInfo.InvariantCulture);
            }
            else
            {
                secStr = sec.ToString("00.0", CultureInfo.InvariantCulture);
            }
            string degStr = (Val < 0 && deg == 0 ? "-" : "") + deg.ToString();
            return degStr + "º" + min.ToString("00") + "'" + secStr + "''";
        }

        public static double? ReadDMS(this string st)
        {
            if (st == null)
            {
                return null;
            }
            st = st.Trim();
            if (st == "")
                return null;
            // A trailing S or W (any case) flips the sign through south. A trailing N or E is only
            // stripped.
            if (st.IndexOfAny(separators) >= 0)
            {
                // should not want the separators if it is decimal degrees
                double south = 1;
                if (st.EndsWith("S", StringComparison.CurrentCultureIgnoreCase))
                {
                    st = st.Substring(0, st.Length - 1);
                    south = -1;
                }
                else if (st.EndsWith("N", StringComparison.CurrentCultureIgnoreCase))
                {
                    st = st.Substring(0, st.Length - 1);
                }
                else if (st.EndsWith("W", StringComparison.CurrentCultureIgnoreCase))
                {
                    st = st.Substring(0, st.Length - 1);
                    south = -1;
                }
                else if (st.EndsWith("E", StringComparison.CurrentCultureIgnoreCase))
                {
                    st = st.Substring(0, st.Length - 1);
                }
                st = st.Trim();
                string[] splits = st.Split(separators, StringSplitOptions.RemoveEmptyEntries);

                int deg = 0;
                int min = 0;
                double sec = 0;
                // When a part is missing or fails to parse, TryParse leaves it at 0. Seconds are
                // parsed with the invariant culture, so decimals need a point.
                if (splits.Length >= 1)
                {
                    int.TryParse(splits[0], out deg);
                }
                if (splits.Length >= 2)
                {
                    int.TryParse(splits[1], out min);

                }
                if (splits.Length >= 3)
                {
                    double.TryParse(splits[2], NumberStyles.Float, CultureInfo.InvariantCulture, out sec);
                }

                // The text is checked for a leading '-' because "-0" parses to 0 and would lose
                // its sign. For example, "-0:30:00" gives -0.5.
                if (deg < 0 || (splits.Length >= 1 && splits[0].StartsWith("-", StringComparison.Ordinal)))
                {
                    return -((-deg) + ((double)min) / 60.0 + sec / (60.0 * 60.0)) * south;
                }
                else
                {
                    return (deg + ((double)min) / 60.0 + sec / (60.0 * 60.0)) * south;
                }
            }
            else
            {
                // Packed form DDD.MMSS: the first two digits after the point are minutes and any
                // remaining digits are whole seconds. For example, "12.3036" gives 12 + 30/60 +
                // 36/3600 = 12.51. A single digit after the point leaves minutes at 0.
                string[] splits = st.Split(new char[] { '.' });

                int deg = 0;
                int min = 0;
                int sec = 0;
                if (splits.Length >= 1)
                {
                    int.TryParse(splits[0], out deg);
                }
                if (splits.Length >= 2)
                {
                    if (splits[1].Length >= 2)
                        int.TryParse(splits[1].Substring(0, 2), out min);
                    if (splits[1].Length >= 3)
                        int.TryParse(splits[1].Substring(2), out sec);
                }

                // splits[0] always exists, because Split returns at least one element.
                if (deg < 0 || splits[0].StartsWith("-", StringComparison.Ordinal))
                {
                    return -((-deg) + ((double)min) / 60.0 + ((double)sec) / (60.0 * 60.0));
                }
                else
                {
                    return deg + ((double)min) / 60.0 + ((double)sec) / (60.0 * 60.0);
                }
            }
        }
    }
}
