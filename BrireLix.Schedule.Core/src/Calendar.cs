namespace BrireLix.Schedule.Core
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Xml;
	
	/// <summary>
	/// A collection of values, each associated with a unit of time.
	/// </summary>
	public class Calendar : IIdentified, INotifyPropertyChanged
	{
		// Fields -------------------------------------------------------------
		private string bt = string.Empty;

		private ChangeIDDelegate bu;

		private string bv = string.Empty;

		private UnitType bw = UnitType.Day;

		private DateTime bx;

		private DateTime bz;

		private PropertyChangedEventHandler ca;

		// Constructors -------------------------------------------------------
		/// <summary>
		/// The different types of scheduling units: hour, day, month,
		/// and year.
		/// </summary>
		public enum UnitType { Hour, Day, Month, Year }

		/// <summary>
		/// Create a new calendar.
		/// </summary>
		public Calendar()
		{
		}

		// Interface: IIdentified ---------------------------------------------
		/// <summary>
		/// An ID assigned to this calendar.
		/// </summary>
		public string ID
		{
			get
			{
				return bt;
			}

			set
			{
				bt = value;
				// Raises the change notification only; unlike CalendarValues, this setter never
				// consults ChangeID, so a rejecting callback has no effect here.
				cb(StringTable.Get(-1376176580));
			}
		}

		/// <summary>
		/// An optional callback function to be run before the <see cref="ID"/> is assigned. If this
		/// function returns false, the ID is rejected and the old ID remains.
		/// </summary>
		public ChangeIDDelegate ChangeID
		{
			get
			{
				return bu;
			}

			set
			{
				bu = value;
			}
		}

		// Members ------------------------------------------------------------
		/// <summary>
		/// A short description of this calendar.
		/// </summary>
		public string Description
		{
			get
			{
				return bv;
			}

			set
			{
				bv = value;
				cb(StringTable.Get(-1376176587));
			}
		}

		/// <summary>
		/// Get number of hours in a scheduling unit.
		/// </summary>
		/// <param name="unit">The scheduling unit.</param>
		/// <returns>The number of hours in the unit.</returns>
		public static int GetScheduleUnitHours(UnitType unit)
		{
			switch (unit)
			{
				case UnitType.Hour:
					return 1;
				case UnitType.Day:
					return 24;
				case UnitType.Month:
					return 24 * 30;
				case UnitType.Year:
					return 24 * 30 * 12;
			}

			return 0;
		}

		/// <summary>
		/// The date range for this calendar is made up of a number of individual
		/// units, usually hours, days, months, or years.
		/// </summary>
		/// <value>The unit.</value>
		public UnitType ScheduleUnit
		{
			get
			{
				return bw;
			}

			set
			{
				bw = value;
				// Re-assigning both dates re-snaps them to the new unit: the start is truncated
				// down and the end rounded up, so switching Day to Month moves a 15 March start to
				// 1 March.
				StartDate = bx;
				EndDate = bz;
				cb(StringTable.Get(-1376176601));
			}
		}

		/// <summary>
		/// The start date of this calendar. All calendar values are to be referenced relative
		/// to this date.
		/// </summary>
		/// <value>The start date.</value>
		public DateTime StartDate
		{
			get
			{
				return bx;
			}

			set
			{
				// The start is truncated to the unit boundary, dropping minutes and seconds for
				// Hour and the time of day for Day.
				bx = cb(value, bw);
				cb(StringTable.Get(-1376176630));
			}
		}

		/// <summary>
		/// The end date of this calendar. The number of calendar values will be limited
		/// by the start date and the scheduling unit.
		/// </summary>
		/// <value>The end date.</value>
		public DateTime EndDate
		{
			get
			{
				return bz;
			}

			set
			{
				// The end is rounded up to the next unit boundary unless it already lies on one,
				// so the range always covers the given date.
				bz = cc(value, bw);
				cb(StringTable.Get(-1376176518));
			}
		}

		/// <summary>
		/// Set the number of units. Will increase or decrease the end time to
		/// acheive the number.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get
			{
				return cb();
			}

			set
			{
				// Only the end date moves; the start stays fixed and the count becomes the number
				// of units from it.
				cb(value);
				cb(StringTable.Get(-1376176536));
			}
		}

		/// <summary>
		/// Does this calendar conform to another calendar.
		/// </summary>
		/// <returns><c>true</c>, if with was conformed, <c>false</c> otherwise.</returns>
		/// <param name="rhs">The right hand side calendar.</param>
		public bool ConformsWith(Calendar rhs)
		{
			return StartDate == rhs.StartDate
				&& EndDate == rhs.EndDate
				&& ScheduleUnit == rhs.ScheduleUnit;
		}

		/// <summary>
		/// Gets the date for a particular unit number.
		/// </summary>
		/// <value>The date for the unit.</value>
		public DateTime this[int unitNumber]
		{
			get
			{
				// Out-of-range unit numbers yield DateTime.MinValue instead of throwing, so
				// callers must check for that sentinel.
				if ((unitNumber < 0) || (unitNumber >= Count))
				{
					return DateTime.MinValue;
				}

				switch (bw)
				{
					case UnitType.Hour:
						return bx.AddHours(unitNumber);
					case UnitType.Day:
						return bx.AddDays(unitNumber);
					case UnitType.Month:
						return bx.AddMonths(unitNumber);
					case UnitType.Year:
						return bx.AddYears(unitNumber);
				}

				return bx;
			}
		}

		/// <summary>
		/// Given a date, return the unit that it falls in.
		/// </summary>
		/// <returns>The unit.</returns>
		/// <param name="date">Date.</param>
		public int GetUnit(DateTime date)
		{
			var result = -1;
			switch (bw)
			{
				case UnitType.Hour:
					result = (int)(date - StartDate).TotalHours;
					break;
				case UnitType.Day:
					result = (int)(date - StartDate).TotalDays;
					break;
				case UnitType.Month:
					result = (date.Year - StartDate.Year) * 12 + date.Month - StartDate.Month;
					break;
				case UnitType.Year:
					result = date.Year - StartDate.Year;
					break;
			}

			// Dates before the start and at or past Count both map to -1.
			if (result < 0)
			{
				result = -1;
			}

			if (result >= Count)
			{
				result = -1;
			}

			return result;
		}

		/// <summary>
		/// Gets a date as a string. Formatted for this calendar's unit type.
		/// </summary>
		/// <returns>The date as a string.</returns>
		/// <param name="dt">The date to format.</param>
		public string GetAsString(DateTime dt)
		{
			switch (bw)
			{
				case UnitType.Hour: return dt.ToString(StringTable.Get(-1376176540));
				case UnitType.Day: return dt.ToString(StringTable.Get(-1376176567));
				case UnitType.Month: return dt.ToString(StringTable.Get(-1376176453));
				case UnitType.Year: return dt.ToString(StringTable.Get(-1376176470));
			}

			return dt.ToString();
		}

		/// <summary>
		/// Gets the unit as a string..
		/// </summary>
		/// <returns>The date as a string.</returns>
		/// <param name="unit">The unit to format.</param>
		public string GetAsString(int unit)
		{
			var dt = GetDateTime(unit);
			return GetAsString(dt);
		}

		/// <summary>
		/// Get the date time given a unit number, starting at 0.
		/// </summary>
		/// <returns>The date.</returns>
		/// <param name="unit">The unit.</param>
		public DateTime GetDateTime(int unit)
		{
			// Unlike the indexer, there is no upper bound here, so units past Count still give a
			// date.
			if (unit < 0)
			{
				return DateTime.MinValue;
			}

			switch (bw)
			{
				case UnitType.Hour:
					return bx.AddHours(unit);
				case UnitType.Day:
					return bx.AddDays(unit);
				case UnitType.Month:
					return bx.AddMonths(unit);
				case UnitType.Year:
					return bx.AddYears(unit);
			}

			return bx;
		}

		/// <summary>
		/// Number of whole units between start and end. Day and Hour truncate the span; Month and
		/// Year count both end units, e.g. Jan 2020 to Mar 2021 gives 12 + 3 + 0 = 15 months.
		/// </summary>
		private int cb()
		{
			var count = 0;

			var ts = bz - bx;
			switch (bw)
			{
				case UnitType.Day:
					count = (int)ts.TotalDays;
					break;
				case UnitType.Hour:
					count = (int)ts.TotalHours;
					break;
				case UnitType.Month:
					count = (12 - bx.Month + 1) + bz.Month + 12
						* (bz.Year - bx.Year - 1);
					break;
				case UnitType.Year:
					count = (bz.Year - bx.Year) + 1;
					break;
			}

			// An end before the start would give a negative count, which is reported as zero.
			if (count < 0)
			{
				return 0;
			}
			else
			{
				return count;
			}
		}

		/// <summary>
		/// Sets the end so that the count getter gives i: for Day and Hour the end is the start of
		/// the unit after the last, for Month and Year the start of the last unit. The field is
		/// written directly, so no end date change is raised.
		/// </summary>
		private void cb(int i)
		{
			switch (bw)
			{
				case UnitType.Day:
					bz = StartDate.AddDays(i);
					break;
				case UnitType.Hour:
					bz = StartDate.AddHours(i);
					break;
				case UnitType.Month:
					bz = StartDate.AddMonths(i - 1);
					break;
				case UnitType.Year:
					bz = StartDate.AddYears(i - 1);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Truncates a date to the start of its unit; the returned value always has zero minutes,
		/// seconds and milliseconds.
		/// </summary>
		private DateTime cb(DateTime i, UnitType j)
		{
			var result = i;
			switch (j)
			{
				// Write over minutes, seconds.
				case UnitType.Hour:
					result = new DateTime(result.Year, result.Month, result.Day, result.Hour, 0, 0, 0);
					break;
				case UnitType.Day:
					result = new DateTime(result.Year, result.Month, result.Day, 0, 0, 0, 0);
					break;
				case UnitType.Month:
					result = new DateTime(result.Year, result.Month, 1, 0, 0, 0, 0);
					break;
				case UnitType.Year:
					result = new DateTime(result.Year, 1, 1, 0, 0, 0, 0);
					break;
			}

			return result;
		}

		private DateTime cc(DateTime i, UnitType j)
		{
			// Truncates using the calendar's current unit, while the step added below uses the
			// given unit; both are the same for the only shown caller.
			var result = cb(i, bw);

			// A date already on a unit boundary is kept as is, so only partial units are rounded
			// up.
			if (result == i)
			{
				return result;
			}

			switch (j)
			{
				case UnitType.Hour:
					result = result.AddHours(1);
					break;
				case UnitType.Day:
					result = result.AddDays(1);
					break;
				case UnitType.Month:
					result = result.AddMonths(1);
					break;
				case UnitType.Year:
					result = result.AddYears(1);
					break;
			}

			return result;
		}

		/// <summary>
		/// Read a binary format.
		/// </summary>
		/// <param name="r">The reader.</param>
		public void Read(BinaryReader r)
		{
			// Fields are read in exactly the order Write emits them; the dates are restored from
			// raw ticks without re-snapping, and no change events are raised.
			bt = r.ReadString();
			bv = r.ReadString();
			bw = (UnitType)r.ReadByte();
			bx = new DateTime(r.ReadInt64());
			bz = new DateTime(r.ReadInt64());
		}

		/// <summary>
		/// Write a binary format.
		/// </summary>
		/// <param name="w">The writer.</param>
		public void Write(BinaryWriter w)
		{
			w.Write(bt);
			w.Write(bv);
			w.Write((byte)bw);
			w.Write(bx.Ticks);
			w.Write(bz.Ticks);
		}

		/// <summary>
		/// Write an XML format.
		/// </summary>
		/// <param name="xw">The writer.</param>
		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement(StringTable.Get(-1376176475));
			xw.WriteAttributeString(StringTable.Get(-1376176580), bt);
			xw.WriteAttributeString(StringTable.Get(-1376176492), bw.ToString());
			xw.WriteAttributeString(StringTable.Get(-1376176630), NumberFormatter.ToString(bx));
			xw.WriteAttributeString(StringTable.Get(-1376176518), NumberFormatter.ToString(bz));
			xw.WriteStartElement(StringTable.Get(-1376176587));
			xw.WriteValue(bv);
			xw.WriteEndElement();
			xw.WriteEndElement();
		}

		/// <summary>
		/// Read an XML format.
		/// </summary>
		/// <param name="elt">The XML element.</param>
		public void ReadXml(XmlNode elt)
		{
			if (elt.Name != StringTable.Get(-1376176475))
			{
				throw new Exception(StringTable.Get(-1376176509));
			}

			bt = XmlHelper.Attribute(elt, StringTable.Get(-1376176580), string.Empty);
			var unitType = XmlHelper.Attribute(elt, StringTable.Get(-1376176492), UnitType.Day.ToString());
			// Enum.Parse throws for a name that is not a UnitType member.
			bw = (UnitType)Enum.Parse(typeof(UnitType), unitType);
			bx = XmlHelper.AttributeDate(elt, StringTable.Get(-1376176630), DateTime.MinValue);
			bz = XmlHelper.AttributeDate(elt, StringTable.Get(-1376176518), DateTime.MinValue);
			bv = XmlHelper.InnerText(elt, StringTable.Get(-1376176587), string.Empty);
		}

		private void cb(string propertyName)
		{
			// Copying the handler first keeps a concurrent unsubscribe from leaving a null
			// delegate between the check and the call.
			var handler = ca;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when property changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Lock-free add: the combined delegate is stored only if no other thread changed
				// the field meanwhile, otherwise it retries with the newer value.
				var obj = ca;
				PropertyChangedEventHandler prc;
				do
				{
					prc = obj;
					PropertyChangedEventHandler h2
						= (PropertyChangedEventHandler)Delegate.Combine(prc, value);
					obj = System.Threading.Interlocked.CompareExchange(
						ref ca, h2, prc);
				}
				while (obj != prc);
			}
			remove
			{
				var obj = ca;
				PropertyChangedEventHandler prc;
				do
				{
					prc = obj;
					PropertyChangedEventHandler h2
						= (PropertyChangedEventHandler)Delegate.Remove(prc, value);
					obj = System.Threading.Interlocked.CompareExchange(
						ref ca, h2, prc);
				}
				while (obj != prc);
			}
		}
	}
}
