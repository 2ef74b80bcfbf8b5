namespace BrireLix.Schedule.Core
{
	using System;
	using System.IO;
	using System.Xml;

	/// <summary>
	/// A collection of time-varying values.
	/// </summary>
	public class CalendarValuesSet : OwnedIDList<CalendarValues, Project>
	{
		/// <summary>
		/// Used to identify this XML node when reading and writing.
		/// </summary>
		public const string XmlNodeName = "CalendarValues";

		/// <summary>
		/// Create a new CalendarValuesSet.
		/// </summary>
		/// <param name="owner">The project that owns this set.</param>
		public CalendarValuesSet(Project owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Read a binary format.
		/// </summary>
		/// <param name="r">The reader.</param>
		public void Read(BinaryReader r)
		{
			// The count is read before Clear, so a truncated stream fails before the existing
			// entries are discarded.
			var count = r.ReadInt32();
			Clear();

			for (var i = 0; i < count; i++)
			{
				// Each entry is built against the owner's project calendar, so its array is sized
				// to that calendar before Read replaces it.
				var newCalendarValues = new CalendarValues(Owner.ProjectCalendar);
				newCalendarValues.Read(r);
				Add(newCalendarValues);
			}
		}

		/// <summary>
		/// Write a binary format.
		/// </summary>
		/// <param name="w">The writer.</param>
		public void Write(BinaryWriter w)
		{
			w.Write(Count);

			for (var i = 0; i < Count; i++)
			{
				this[i].Write(w);
			}
		}

		/// <summary>
		/// Write an XML format.
		/// </summary>
		/// <param name="xw">The writer.</param>
		public void WriteXml(XmlWriter xw)
		{
			xw.WriteStartElement(StringTable.Get(-1376176381));
			xw.WriteAttributeString(StringTable.Get(-1376176280), Owner.ID);

			foreach (var cv in this)
			{
				cv.WriteXml(xw);
			}

			xw.WriteEndElement();
		}

		/// <summary>
		/// Read an XML format.
		/// </summary>
		/// <param name="elt">The XML element.</param>
		/// <param name="pjt">The project to read into.</param>
		public void ReadXml(XmlElement elt, Project pjt)
		{
			if (elt.Name != StringTable.Get(-1376176381))
			{
				throw new Exception(StringTable.Get(-1376176284));
			}

			foreach (XmlElement cvElt in elt.SelectNodes(StringTable.Get(-1376176427)))
			{
				// Values read from XML are first sized against the owner's calendar, then the
				// calendar is switched to the given project's calendar, which resizes them to that
				// calendar's Count.
				var newCalendarValues = new CalendarValues(Owner.ProjectCalendar);
				newCalendarValues.ReadXml(cvElt);
				newCalendarValues.Calendar = pjt.ProjectCalendar;
				Add(newCalendarValues);
			}
		}
	}
}
