namespace BrireLix.Schedule.Core
{
	using System;

	/// <summary>
	/// Extensions to .NET DateTime. Assuming that you have a
	/// <code>using BrireLix.Schedule.Core;</code>
	/// included in your source file, you can use:
	/// <code>d = new DateTime(2000, 4, 1).AddMonths(1.2));</code>
	/// </summary>
	public static class DateTimeExtensions
	{
		/// <summary>
		/// Add a fractional number of years to a .NET DateTime.
		/// </summary>
		/// <param name="startDate">The starting date.</param>
		/// <param name="years">The years to add to the start date.</param>
		/// <returns>The date plus the fractional number of years.</returns>
		public static DateTime AddYears(this DateTime startDate, double years)
		{
			// Fractional years: the whole part uses calendar years and the rest uses the length of
			// the landing year, e.g. 1.5 years from 1 Jan 2019 adds 1 year then 0.5 × 366 = 183
			// days in 2020.
			var wholeYears = (long)years;
			var result = startDate.AddYears((int)wholeYears);
			var days = 0.0;

			if (IsLeapYear(result))
			{
				days = 366.0 * (years - wholeYears);
			}
			else
			{
				days = 365.0 * (years - wholeYears);
			}

			return result.AddDays(days);
		}

		/// <summary>
		/// Add a fractional number of months to a .NET DateTime.
		/// </summary>
		/// <param name="startDate">The starting date.</param>
		/// <param name="months">The months to add to the start date.</param>
		/// <returns>The date plus the fractional number of months.</returns>
		public static DateTime AddMonths(this DateTime startDate, double months)
		{
			var wholeMonths = (long)months;
			var result = startDate.AddMonths((int)wholeMonths);
			// The fraction is scaled by the length of the month reached after the whole months,
			// e.g. 1.5 months from 1 Jan gives 1 Feb plus 0.5 × 28 = 14 days in a non-leap year.
			var days = DaysInMonth(result) * (months - wholeMonths);
			return result.AddDays(days);
		}

		/// <summary>
		/// Tells you if a date falls in a leap year.
		/// </summary>
		/// <param name="date">The date (year).</param>
		/// <returns>true if the year is a leap year.</returns>
		public static bool IsLeapYear(this DateTime date)
		{
			return DateTime.IsLeapYear(date.Year);
		}

		/// <summary>
		/// Gets the days in the month for this date.
		/// </summary>
		/// <param name="date">The date (year).</param>
		/// <returns>The number of days in this month.</returns>
		public static int DaysInMonth(this DateTime date)
		{
			return DateTime.DaysInMonth(date.Year, date.Month);
		}

		/// <summary>
		/// Gets the days in the year.
		/// </summary>
		/// <param name="date">The date (year).</param>
		/// <returns>The number of days in a year for this year.</returns>
		public static int DaysInYear(this DateTime date)
		{
			if (IsLeapYear(date))
			{
				return 366;
			}

			return 365;
		}

		/// <summary>
		/// Gets the duration between two dates given various units.
		/// </summary>
		/// <param name="startDate">Start date.</param>
		/// <param name="endDate">End date.</param>
		/// <param name="unit">Unit.</param>
		/// <returns>The duration in the given units.</returns>
		public static double GetDuration(this DateTime startDate, DateTime endDate, Calendar.UnitType unit)
		{
			var ts = endDate - startDate;

			var duration = 0.0;
			if (unit == Calendar.UnitType.Day)
			{
				// Seconds and smaller parts of the span are dropped.
				duration = Convert.ToDouble(ts.Days)
					+ Convert.ToDouble(ts.Hours) / 24.0
					+ Convert.ToDouble(ts.Minutes) / 24.0 / 60.0;
			}
			else if (unit == Calendar.UnitType.Hour)
			{
				duration = Convert.ToDouble(ts.Days * 24 + ts.Hours)
					+ Convert.ToDouble(ts.Minutes) / 60.0;
			}
			else if (unit == Calendar.UnitType.Month)
			{
				if (ts.Days > startDate.DaysInYear())
				{
					duration = (endDate.Year - startDate.Year) * 12
						+ endDate.Month - startDate.Month
						+ (endDate.Day - startDate.Day) / (double)endDate.DaysInMonth();
				}
				else if (ts.Days > DaysInMonth(startDate))
				{
					duration = (endDate.Year - startDate.Year) * 12 + endDate.Month - startDate.Month
						+ (endDate.Day - startDate.Day) / (double)endDate.DaysInMonth();
				}
				else
				{
					duration = ts.Days / (double)startDate.DaysInMonth();
				}
			}
			else if (unit == Calendar.UnitType.Year)
			{
				if (ts.Days > startDate.DaysInYear())
				{
					duration = endDate.Year - startDate.Year
					+ (endDate.DayOfYear - startDate.DayOfYear) / (double)endDate.DaysInYear();
				}
				else
				{
					duration = ts.Days / (double)startDate.DaysInYear();
				}
			}

			return duration;
		}

		/// <summary>
		/// Add a certain number of units to a date and return the result.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <param name="unit">The units.</param>
		/// <param name="duration">The number of units to add.</param>
		/// <returns>The date after adding.</returns>
		public static DateTime AddUnits(this DateTime date, Calendar.UnitType unit, double duration)
		{
			// Fractional amounts are supported for every unit; an unknown unit returns the date
			// unchanged.
			if (unit == Calendar.UnitType.Day)
			{
				return date.AddDays(duration);
			}

			if (unit == Calendar.UnitType.Hour)
			{
				return date.AddHours(duration);
			}

			if (unit == Calendar.UnitType.Month)
			{
				return date.AddMonths(duration);
			}

			if (unit == Calendar.UnitType.Year)
			{
				return date.AddYears(duration);
			}

			return date;
		}
	}
}
