/*
 * Keeps an ordered, editable list of StationMeasurements alongside a separate snapshot list, a
 * current index and a source text. SnapshotOriginal and RevertToOriginal copy between the two
 * lists by a ToString/FromString round trip, so each list holds its own objects and editing one
 * never touches the other. CurrentSetChanged compares the entry at the current index with the
 * snapshot entry at the same position. ToXml writes both lists into one MeasurementSet element,
 * and FromXml rebuilds both. The CSV methods write a 15-column table, one station row followed by
 * one row per target, into one shared builder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace BrireLix.Instruments
{
	public class MeasurementSet : IList<StationMeasurements>
	{
		private List<StationMeasurements> _items = new List<StationMeasurements>();
		/// <summary>
		/// Changed only by SnapshotOriginal and FromXml; the IList members and Clear work on _items
		/// alone.
		/// </summary>
		private List<StationMeasurements> _original = new List<StationMeasurements>();
		/// <summary>
		/// -1 means no current station; it is also what FromXml sets when the attribute is missing.
		/// </summary>
		private int _currentIndex = -1;

		public MeasurementSet()
		{
		}

		public IList<StationMeasurements> OriginalList
		{
			get
			{
				return _original;
			}
		}

		/// <summary>
		/// Replaces any earlier snapshot. The copies are independent, so later edits to the live
		/// stations leave the snapshot as it was when this ran.
		/// </summary>
		public void SnapshotOriginal()
		{
			_original.Clear();
			foreach (StationMeasurements sm in _items)
			{
				StationMeasurements s = new StationMeasurements();
				s.FromString(sm.ToString());
				_original.Add(s);
			}
		}

		/// <summary>
		/// The live list gets fresh copies, so the snapshot still holds after the revert, and
		/// editing the reverted items does not change it. CurrentIndex is left unchanged.
		/// </summary>
		public void RevertToOriginal()
		{
			_items.Clear();
			foreach (StationMeasurements sm in _original)
			{
				StationMeasurements s = new StationMeasurements();
				s.FromString(sm.ToString());
				_items.Add(s);
			}
		}

		public Boolean CurrentSetChanged()
		{
			// Compares serialized text by position; an entry with no counterpart in the snapshot
			// counts as changed.
			return _currentIndex > -1 && _currentIndex < _items.Count && (_currentIndex >= _original.Count || this[_currentIndex].ToString() != _original[_currentIndex].ToString());
		}

		private string _source;
		public String Source
		{
			get
			{
				return _source;
			}
			set
			{
				_source = value;
			}
		}

		public int CurrentIndex
		{
			get
			{
				return _currentIndex;
			}
			set
			{
				_currentIndex = value;
			}
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriter xw = XmlWriter.Create(sb);
			ToXml(xw);
			xw.Close();
			return sb.ToString();
		}

		public void ToXml(XmlWriter xw)
		{
			xw.WriteStartElement("MeasurementSet");
			xw.WriteAttributeString("CurrentIndex", _currentIndex.ToString());
			// A Source equal to the empty string writes no element; FromXml reads a missing
			// element back as an empty string.
			if (_source != String.Empty)
			{
				xw.WriteStartElement("Source");
				xw.WriteString(_source);
				xw.WriteEndElement();
			}
			foreach (StationMeasurements sm in _items)
			{
				sm.ToXml(xw);
			}
			// The snapshot is nested in its own element so that FromXml's plain ExchangeStation
			// query, which only looks at direct children, does not pick up snapshot stations as
			// live ones.
			xw.WriteStartElement("OriginalMeasurementSet");
			foreach (StationMeasurements sm in _original)
			{
				sm.ToXml(xw);
			}
			xw.WriteEndElement();
			xw.WriteEndElement();
		}

		/// <summary>
		/// Missing gives -1; text that is not an integer makes Int32.Parse throw.
		/// </summary>
		private int GetIntAttribute(XmlNode xn, String s)
		{
			XmlNode x = xn.Attributes.GetNamedItem(s);
			if (x == null)
			{
				return -1;
			}
			return Int32.Parse(x.Value);
		}

		private Int64 GetLongAttribute(XmlNode xn, String s)
		{
			XmlNode x = xn.Attributes.GetNamedItem(s);
			if (x == null)
			{
				return -1;
			}
			return Int64.Parse(x.Value);
		}

		private String GetStringAttribute(XmlNode xn, String s)
		{
			XmlNode x = xn.Attributes.GetNamedItem(s);
			if (x == null)
			{
				return String.Empty;
			}
			return x.Value;
		}

		private String GetElementText(XmlNode xn, String s)
		{
			XmlNode x = xn.SelectSingleNode(s);
			if (x == null)
			{
				return String.Empty;
			}
			return x.InnerText;
		}

		/// <summary>
		/// Both lists are cleared and refilled in document order, so any earlier content of this
		/// set is replaced.
		/// </summary>
		public void FromXml(XmlNode xn)
		{
			_currentIndex = GetIntAttribute(xn, "CurrentIndex");
			_source = GetElementText(xn, "Source");
			_items.Clear();
			// Items are read from the ExchangeStation elements that StationMeasurements.ToXml writes.
			foreach (XmlNode node in xn.SelectNodes("ExchangeStation"))
			{
				StationMeasurements sm = new StationMeasurements();
				sm.FromXml(node);
				_items.Add(sm);
			}
			_original.Clear();
			foreach (XmlNode node in xn.SelectNodes("OriginalMeasurementSet/ExchangeStation"))
			{
				StationMeasurements sm = new StationMeasurements();
				sm.FromXml(node);
				_original.Add(sm);
			}
		}

		/// <summary>
		/// Parses the whole text first; malformed XML throws from LoadXml before any field is
		/// changed.
		/// </summary>
		public void FromString(String st)
		{
			XmlDocument xd = new XmlDocument();
			xd.LoadXml(st);
			FromXml(xd.DocumentElement);
		}

		public int IndexOf(StationMeasurements item)
		{
			return _items.IndexOf(item);
		}

		/// <summary>
		/// None of the list members move CurrentIndex, so after an insert or removal it can point
		/// at another station or past the end.
		/// </summary>
		public void Insert(int index, StationMeasurements item)
		{
			_items.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			_items.RemoveAt(index);
		}

		public StationMeasurements this[int index]
		{
			get
			{
				return _items[index];
			}
			set
			{
				_items[index] = value;
			}
		}

		public void Add(StationMeasurements item)
		{
			_items.Add(item);
		}

		/// <summary>
		/// Leaves the snapshot and CurrentIndex as they are.
		/// </summary>
		public void Clear()
		{
			_items.Clear();
		}

		public bool Contains(StationMeasurements item)
		{
			return _items.Contains(item);
		}

		public void CopyTo(StationMeasurements[] array, int arrayIndex)
		{
			_items.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public bool Remove(StationMeasurements item)
		{
			return _items.Remove(item);
		}

		public IEnumerator<StationMeasurements> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		/// <summary>
		/// One builder is shared by all CSV helpers, so the export methods must not run at the
		/// same time on one set.
		/// </summary>
		StringBuilder _csv = new StringBuilder();
		/// <summary>
		/// Null writes an empty quoted field; for example say "hi" becomes "say ""hi""" including
		/// the outer quotes.
		/// </summary>
		private void AppendQuoted(String s)
		{
			_csv.Append('"');
			if (s != null)
			{
				// Embedded quotes are doubled.
				_csv.Append(s.Replace("\"", "\"\""));
			}
			_csv.Append('"');
		}

		/// <summary>
		/// Null leaves the field empty between separators; other values go through NumberFormatter,
		/// so doubles use a dot as decimal separator whatever the culture.
		/// </summary>
		private void AppendValue(object s)
		{
			if (s != null)
			{
				_csv.Append(NumberFormatter.ToString(s));
			}
		}

		private void AppendSeparator()
		{
			_csv.Append(',');
		}

		private void AppendNewLine()
		{
			_csv.Append("\r\n");
		}

		/// <summary>
		/// Lets a caller supply the builder that the append-only methods below write into; the
		/// ...ToCsv methods replace it with a new one.
		/// </summary>
		public StringBuilder CSVStringBuilder
		{
			get
			{
				return _csv;
			}
			set
			{
				_csv = value;
			}
		}

		/// <summary>
		/// Starts a new builder, so text from any earlier export is dropped before the header and
		/// rows are written.
		/// </summary>
		public String MeasurementSetToCSV()
		{
			_csv = new StringBuilder();
			MeasurementSetToStringBuilder();
			return _csv.ToString();
		}

		/// <summary>
		/// Appends to the current builder without clearing it, so a caller can collect several sets
		/// in one builder.
		/// </summary>
		public void MeasurementSetToStringBuilder()
		{
			AddCsvHeader();
			foreach (StationMeasurements sm in this)
			{
				StationMeasurementsToStringBuilder(sm);
			}
		}

		public String StationMeasurementsToCsv(StationMeasurements sm)
		{
			_csv = new StringBuilder();
			AddCsvHeader();
			AddStationRow(sm);
			// The station's target rows follow its own row.
			foreach (Measurement m in sm.MeasureMents) AddTargetRow(m);
			return _csv.ToString();
		}

		/// <summary>
		/// Appends rows only, with no header and no reset.
		/// </summary>
		public void StationMeasurementsToStringBuilder(StationMeasurements sm)
		{
			AddStationRow(sm);
			foreach (Measurement m in sm.MeasureMents) AddTargetRow(m);
		}

		/// <summary>
		/// Fifteen fields: name, code and height in columns 1 to 3, five empty target columns, X, Y
		/// and Z under Easting, Northing and Height, then location, surveyor, field book and page.
		/// </summary>
		private void AddStationRow(StationMeasurements sm)
		{
			AppendQuoted(sm.StationName); AppendSeparator();
			AppendQuoted(sm.StationCode); AppendSeparator();
			AppendValue(sm.InstrumentHeight); AppendSeparator();
			AppendSeparator(); AppendSeparator();
			AppendSeparator(); AppendSeparator();
			AppendSeparator();

			AppendValue(sm.X); AppendSeparator();
			AppendValue(sm.Y); AppendSeparator();
			AppendValue(sm.Z); AppendSeparator();
			AppendQuoted(sm.Location); AppendSeparator();

			AppendQuoted(sm.Surveyor); AppendSeparator();
			AppendQuoted(sm.FieldBook); AppendSeparator();
			AppendQuoted(sm.FieldBookPage);

			AppendNewLine();
		}

		// Target rows leave the station columns blank and fill the target and coordinate columns.
		private void AddTargetRow(Measurement m)
		{
			// Three empty station columns, target columns 4 to 8, coordinates in 9 to 11, and
			// three empty trailing columns, for 15 fields as in the header.
			AppendSeparator(); AppendSeparator(); AppendSeparator();
			AppendQuoted(m.PointName); AppendSeparator();
			AppendQuoted(m.PointCode); AppendSeparator();
			AppendValue(m.ReflectorHeight); AppendSeparator();
			AppendValue(m.VA); AppendSeparator();
			AppendValue(m.HA); AppendSeparator();
			AppendValue(m.X); AppendSeparator();
			AppendValue(m.Y); AppendSeparator();
			AppendValue(m.Z); AppendSeparator();
			AppendSeparator(); AppendSeparator(); AppendSeparator();
			AppendNewLine();
		}

		/// <summary>
		/// Every header field is quoted, and the order here defines the column positions the two
		/// row writers rely on.
		/// </summary>
		public void AddCsvHeader()
		{
			AppendQuoted("Station Name"); AppendSeparator();
			AppendQuoted("Station Code"); AppendSeparator();
			AppendQuoted("Station Height"); AppendSeparator();
			AppendQuoted("Target Name"); AppendSeparator();
			AppendQuoted("Target Code"); AppendSeparator();
			AppendQuoted("Target Height"); AppendSeparator();
			AppendQuoted("Vertical Angle"); AppendSeparator();
			AppendQuoted("Horizontal Angle"); AppendSeparator();

			AppendQuoted("Easting"); AppendSeparator();
			AppendQuoted("Northing"); AppendSeparator();
			AppendQuoted("Height"); AppendSeparator();
			AppendQuoted("Location"); AppendSeparator();

			AppendQuoted("Surveyor"); AppendSeparator();
			AppendQuoted("Field Book"); AppendSeparator();
			AppendQuoted("Field Book Page");

			AppendNewLine();
		}
	}
}
