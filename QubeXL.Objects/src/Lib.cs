using System;
using System.Collections.Generic;

namespace QubeXL.Objects
{
    /// <summary>
    /// Provides supporting system functions
    /// </summary>
    public class Lib
    {
        /// <summary>
        /// Returns the numeric values contained in an object as an enumerable list of doubles
        /// </summary>
        /// <param name="val">An object containing numeric information. Any type is acceptable even if it doesn't
        /// contain any numeric values </param>
        /// <returns>The numeric values found in the object</returns>
        public IEnumerable<double> MakeEnumerable(object val)
        {
            // Documented to accept any input, including input with no numbers, so an empty
            // sequence is the expected result for non-numeric input.
            return null;
        }

        /// <summary>
        /// Calculates the distance in metres between two geographic locations
        /// </summary>
        /// <param name="longFrom">The longitude of the first location</param>
        /// <param name="latFrom">The latitude of the first location</param>
        /// <param name="longTo">The longitude of the second location</param>
        /// <param name="latTo">The latitude of the second location</param>
        /// <returns>The distance in metres</returns>
        public double DistanceMetres(double longFrom, double latFrom, double longTo, double latTo)
        {
            // Arguments take longitude before latitude, the reverse of the common latitude-first
            // order, so swapping them gives a wrong distance without any error.
            return 0;
        }

        /// <summary>
        /// Performs a protected divide of a given value by another, limited to doubles only
        /// </summary>
        /// <param name="a">Dividend</param>
        /// <param name="b">Divisor</param>
        /// <returns></returns>
        public double Divide(double a, double b)
        {
            // The result of a zero divisor is given by this method rather than by IEEE rules, so
            // it need not be infinity or NaN.
            return 0;
        }

        /// <summary>
        /// Determines if an object is null/DBNull or an empty string
        /// </summary>
        /// <param name="value">The value to test</param>
        /// <returns>True is the string is not null or empty, otherwise False</returns>
        public bool IsNullOrEmpty(object value)
        {
            // The result tests for null, DBNull or an empty string. A string of spaces counts as
            // non-empty here but empty in IsNullOrWhiteSpace.
            return false;
        }

        /// <summary>
        /// Determines if an object is null/DBNull or an empty/whitespace string
        /// </summary>
        /// <param name="value">The value to test</param>
        /// <returns>True is the string is not null, empty or consists of whitespace, otherwise False</returns>
        public bool IsNullOrWhiteSpace(object value)
        {
            return false;
        }

        /// <summary>
        /// Return the second value is the first is null or DBnull
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="valueIfNull"></param>
        /// <returns></returns>
        public object NVL(object obj, object valueIfNull)
        {
            // Only null and DBNull trigger the fallback. An empty string is returned as it is.
            return null;
        }

        /// <summary>
        /// Get the 445 week for the given date
        /// </summary>
        /// <param name="date">The date to find the week for</param>
        /// <param name="startDayName">The start day of the 445 year</param>
        /// <returns></returns>
        public static int Week445(DateTime date, string startDayName)
        {
            // This method is static while Month445 is an instance method, so the two are called
            // differently despite their shared parameters.
            return 0;
        }

        /// <summary>
        /// Returns the month of the year for a given date using the Partial 4-4-5 week ordering method.
        /// </summary>
        /// <param name="date">The date to find the 445 month for</param>
        /// <param name="startDayName">The start day of the 445 year</param>
        /// <returns>The month of the given data as a value from 1 to 12</returns>
        public int Month445(DateTime date, string startDayName)
        {
            // Documented to return 1 to 12, so 0 is outside the valid month range.
            return 0;
        }
    }
}
