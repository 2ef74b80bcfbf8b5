using System;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial;

namespace BrireLix.QubeXL.Objects
{
    /// <summary>
    /// Helper functions for scripts
    /// </summary>
    public class ScriptHelperFunctions
    {
        private static CoordinateTransformation.CoordinateSystemData
            latLongWGS84 = CoordinateTransformation.GetInfo(CoordinateTransformation.LatLongWKT);

        public ScriptHelperFunctions()
        {
        }

        /// <summary>
        /// Turns a row set or a sequence of values into a sequence of doubles
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static IEnumerable<double> MakeEnumerable(object val)
        {
            if (val is RowSet)
            {
                foreach (var row in ((RowSet) val).Rows)
                    yield return Convert.ToDouble(row.GetValue(((RowSet) val).Column));
            }

            IEnumerable<object> enumerable = val as IEnumerable<object>;

            if (enumerable != null)
            {
                foreach (double dbl in enumerable.Select(o => Convert.ToDouble(o)))
                    yield return dbl;
            }
        }

        /// <summary>
        /// Computes the distance to longTo, latTo from longFrom, latFrom in metres
        /// </summary>
        /// <param name="longFrom"></param>
        /// <param name="latFrom"></param>
        /// <param name="longTo"></param>
        /// <param name="latTo"></param>
        /// <returns></returns>
        public static double DistanceMetres(double longFrom, double latFrom, double longTo, double latTo)
        {
            return latLongWGS84.DistVincenty(longFrom, latFrom, longTo, latTo);
        }


        public static double DistanceMetres(object longFrom, object latFrom, object longTo, object latTo)
        {
            return latLongWGS84.DistVincenty(Convert.ToDouble(longFrom), Convert.ToDouble(latFrom), Convert.ToDouble(longTo), Convert.ToDouble(latTo));
        }

        /// <summary>
        /// Division by zero returns 0 rather than infinity or NaN, so ratios over empty groups read
        /// as zero.
        /// </summary>
        public static double Divide(double a, double b)
        {
            if (b == 0)
                return 0;

            return a / b;
        }

        public static double Divide(object a, object b)
        {
            return Divide(Convert.ToDouble(a), Convert.ToDouble(b));
        }

        /// <summary>
        /// The check is on the ToString text. DBNull counts as empty because its text is empty.
        /// </summary>
        public static bool IsNullOrEmpty(object a)
        {
            return (a == null || a.ToString() == string.Empty);
        }

        public static bool IsNullOrWhiteSpace(object a)
        {
            return (a == null || string.IsNullOrWhiteSpace(a.ToString()));
        }        

        /// <summary>
        /// If obj is null, returns valueIfNull, otherwise returns obj
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="valueIfNull"></param>
        /// <returns></returns>
        public static object NVL(object obj, object valueIfNull)
        {
            if (obj == null)
                return valueIfNull;

            return obj;
        }

        /// <summary>
        /// Day numbers run Monday = 1 to Sunday = 7. A new case-insensitive dictionary is built on
        /// every call.
        /// </summary>
        static IDictionary<string, int> DayToOffset()
        {
            return new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
                        {
                            { "mon", 1 },
                            { "tue", 2 },
                            { "wed", 3 },
                            { "thu", 4 },
                            { "fri", 5 },
                            { "sat", 6 },
                            { "sun", 7 },
                            { "monday", 1 },
                            { "tuesday", 2 },
                            { "wednesday", 3 },
                            { "thursday", 4 },
                            { "friday", 5 },
                            { "saturday", 6 },
                            { "sunday", 7 }
                        };
        }

        /// <summary>
        /// Computes the 4-4-5 week of a date, specifying the start day of the week
        /// Example: Monday
        /// </summary>
        /// <param name="date"></param>
        /// <param name="startDayName"></param>
        /// <returns></returns>
        public static int Week445(DateTime date, string startDayName)
        {
            int startDayOffset;
            if (!DayToOffset().TryGetValue(startDayName, out startDayOffset))
                throw new ArgumentException("Invalid day name '" + startDayName + "'");

            // What day-of-week is day 1 in the year? Numbered Monday = 1 to Sunday = 7, as DayToOffset.
            int dayOfWeek = 1 + ((int)(new DateTime(date.Year, 1, 1).DayOfWeek) + 6) % 7;

            int fwdOffset;
            // fwdOffset is the number of days from the week's start day back to January 1, in the
            // range 0 to 6. Equal day numbers give 0.
            if (startDayOffset <= dayOfWeek)
                fwdOffset = dayOfWeek - startDayOffset;
            else
                fwdOffset = 7 + dayOfWeek - startDayOffset;

            // Weeks count from 1. For example, DayOfYear 10 with fwdOffset 3 gives (13 + 6) / 7 = 2.
            return (date.DayOfYear + fwdOffset + 6) / 7;
        }
        /// <summary>
        /// Cumulative day totals at the end of each 4-4-5 period: 28 = 4 weeks, 56 = 8 weeks, 91 =
        /// 13 weeks, and so on for 11 period ends. The list must stay sorted for BinarySearch.
        /// </summary>
        readonly static List<int> Week445YearMonthOffsets = new List<int>(new int[] { 28, 56, 91, 119, 147, 182, 210, 238, 273, 301, 329 });

        /// <summary>
        /// Computes the 4-4-5 month of a date, specifying the start day of the week
        /// Example: Monday
        /// 
        /// Always starts the first month of the year to start either on or before January 1
        /// 
        /// </summary>
        /// <param name="date"></param>
        /// <param name="startDayName"></param>
        /// <returns></returns>
        public static int Month445(DateTime date, string startDayName)
        {
            int startDayOffset;
            if (!DayToOffset().TryGetValue(startDayName, out startDayOffset))
                throw new ArgumentException("Invalid day name '" + startDayName + "'");

            // What day-of-week is day 1 in the year? Numbered Monday = 1 to Sunday = 7, as DayToOffset.
            int dayOfWeek = 1 + ((int)(new DateTime(date.Year, 1, 1).DayOfWeek) + 6) % 7;

            int fwdOffset;
            if (startDayOffset <= dayOfWeek)
                fwdOffset = dayOfWeek - startDayOffset;
            else
                fwdOffset = 7 + dayOfWeek - startDayOffset;

            // An exact hit returns that index, so a shifted day equal to an offset, such as 28,
            // lands in the earlier month's index. A miss returns the complement of the insertion
            // point. Values past 329 give index 11, which is month 12.
            int monthIndex = Week445YearMonthOffsets.BinarySearch(date.DayOfYear + fwdOffset);
            if (monthIndex < 0)
                monthIndex = ~monthIndex;

            return monthIndex + 1;
        }
    }
}
