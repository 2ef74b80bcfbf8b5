/*
 * Holds one survey station's header data (name, code, instrument height, coordinates and
 * field-book details) together with a bindable list of Measurement sightings, and moves it to and
 * from XML and CSV. ToXml and FromXml write and read an ExchangeStation element whose attributes
 * and child elements mirror the fields. ToString and FromString wrap them so the IEditableObject
 * methods can snapshot and restore the whole object as XML text. Sight queries group the
 * measurements by point name in a dictionary that is built on first use and dropped on any
 * ListChanged event. CSV export appends to a shared StringBuilder, so the header and the rows can
 * be written in separate calls.
 */
#region Using Directives

using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

#endregion

namespace BrireLix.Instruments
{
	#region Class StationMeasurements

	public class StationMeasurements : IEditableObject
	{
		/// <summary>
		/// Subscribing here ties the lookup cache to the list: every add, remove or clear,
		/// including the Clear in FromXml, makes PointDictionary rebuild on its next use.
		/// </summary>
		public StationMeasurements()
		{
			_measurements.ListChanged += _measurements_ListChanged;
		}

		/// <summary>
		/// Dot-decimal format used for writing numbers in XML elements and CSV, and as the first
		/// parse attempt in TryParse.
		/// </summary>
		static readonly System.Globalization.NumberFormatInfo _invariantCulture = new System.Globalization.NumberFormatInfo { NegativeSign = @"-", NumberDecimalSeparator = @".", PositiveSign = @"+" };
		/// <summary>
		/// Comma-decimal format, tried second in TryParse so that values written with a comma
		/// decimal still load.
		/// </summary>
		static readonly System.Globalization.NumberFormatInfo _currentCulture = new System.Globalization.NumberFormatInfo { NegativeSign = @"-", NumberDecimalSeparator = @",", PositiveSign = @"+" };

		private void _measurements_ListChanged(object sender, ListChangedEventArgs e)
		{
			lookup = null;
		}

		/// <summary>
		/// Index from point name to sightings; it is null until PointDictionary builds it, and
		/// _measurements_ListChanged sets it back to null.
		/// </summary>
		private Dictionary<string, List<Measurement>> lookup;

		/// <summary>
		/// Returns the BindingList itself, so adds and removes made through it raise ListChanged
		/// and clear the lookup cache.
		/// </summary>
		public IList<Measurement> MeasureMents
		{
			get { return _measurements; }
		} private BindingList<Measurement> _measurements = new BindingList<Measurement>();

		public string Key { get { return _key; } set { _key = value; } }
		public string StationCode { get { return _stationCode; } set { _stationCode = value; } }
		public string StationName { get { return _stationName; } set { _stationName = value; } }
		public double InstrumentHeight { get { return _instrumentHeight; } set { _instrumentHeight = value; } }
		public string Surveyor { get { return _surveyor; } set { _surveyor = value; } }
		public string Location { get { return _location; } set { _location = value; } }
		public double? X { get { return _x; } set { _x = value; } }
		public double? Y { get { return _y; } set { _y = value; } }
		public double? Z { get { return _z; } set { _z = value; } }
		public string FieldBook { get { return _fieldBook; } set { _fieldBook = value; } }
		public string FieldBookPage { get { return _fieldBookPage; } set { _fieldBookPage = value; } }
		public DateTime Date { get { return _date; } set { _date = value; } }
		public double? PrismConstant { get { return _prismConstant; } set { _prismConstant = value; } }
		public double? PPM { get { return _ppm; } set { _ppm = value; } }
		public double? ReflectorHeight { get { return _reflectorHeight; } set { _reflectorHeight = value; } }

		private string _key = string.Empty;
		private string _stationCode = string.Empty;
		private string _stationName = string.Empty;
		private double _instrumentHeight;
		private string _surveyor;
		private string _location;
		private double? _x, _y, _z;
		private string _fieldBook, _fieldBookPage;
		private DateTime _date = DateTime.Now;
		private double? _prismConstant;
		private double? _ppm;
		private double? _reflectorHeight;

		/// <summary>
		/// Returns the ToXml output as text; BeginEdit stores this as its snapshot, and FromString
		/// can read it back.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder();
			var w = XmlWriter.Create(sb);
			ToXml(w);
			w.Close();
			return sb.ToString();
		}

		/// <summary>
		/// Parses the text as an XML document and loads from its root element; malformed XML throws
		/// from LoadXml before any field changes.
		/// </summary>
		public void FromString(string st)
		{
			var xd = new XmlDocument();
			xd.LoadXml(st);
			FromXml(xd.DocumentElement);
		}

		/// <summary>
		/// A null value writes nothing, and GetSubValueDbl reads an absent element back as null.
		/// </summary>
		private void AddDefElement(string name, XmlWriter xw, double? val)
		{
			if (val != null)
			{
				xw.WriteStartElement(name);
				xw.WriteString(val.Value.ToString(_invariantCulture));
				xw.WriteEndElement();
			}
		}

		/// <summary>
		/// Skips only the empty string; the text written for Date is never empty, so Date is always
		/// emitted.
		/// </summary>
		private void AddDefElement(string name, XmlWriter xw, string val)
		{
			if (val != string.Empty)
			{
				xw.WriteStartElement(name);
				xw.WriteString(val);
				xw.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes this instance as XML
		/// </summary>
		/// <param name="xw">The xw.</param>
		public void ToXml(XmlWriter xw)
		{
			// The three attributes are always written; InstrHeight is formatted with the current
			// thread culture and read back through TryParse, which accepts either a dot or a comma
			// decimal.
			xw.WriteStartElement("ExchangeStation");
			xw.WriteAttributeString("Station", _stationName);
			xw.WriteAttributeString("Code", _stationCode);
			xw.WriteAttributeString("InstrHeight", _instrumentHeight.ToString());

			AddDefElement("Surveyor", xw, _surveyor);
			AddDefElement("Location", xw, _location);
			AddDefElement("FieldBook", xw, _fieldBook);
			AddDefElement("Page", xw, _fieldBookPage);
			AddDefElement("Date", xw, _date.ToString("yyyy-MM-dd"));

			AddDefElement("ReflectorHeight", xw, _reflectorHeight);
			AddDefElement("Easting", xw, _x);
			AddDefElement("Northing", xw, _y);
			AddDefElement("Height", xw, _z);

			//Now serialize the measurements
			foreach (Measurement pl in _measurements)
			{
				// Each Measurement writes its own output inside ExchangeStation; FromXml reads
				// back only the child elements named Measurement.
				pl.ToXml(xw);
			}
			xw.WriteEndElement();
		}

		/// <summary>
		/// A missing attribute yields an empty string, not null.
		/// </summary>
		private string GetAttrValue(XmlNode xn, string name)
		{
			XmlNode nd = xn.Attributes.GetNamedItem(name);
			if (nd == null)
			{
				return string.Empty;
			}
			return nd.Value;
		}

		/// <summary>
		/// A missing attribute yields deflt; a value that is present but cannot be parsed throws
		/// FormatException instead of falling back.
		/// </summary>
		private double GetAttrValue(XmlNode xn, string name, double deflt)
		{
			XmlNode nd = xn.Attributes.GetNamedItem(name);
			if (nd == null)
			{
				return deflt;
			}

			double d;
			if (TryParse(nd.Value, out d))
			{
				return d;
			}
			throw new FormatException("Value invalid");
		}

		/// <summary>
		/// The selector is an XPath relative to xn, so a plain name picks the first child element
		/// with that name; its InnerText is returned, or an empty string when there is no such
		/// element.
		/// </summary>
		private string GetSubValue(XmlNode xn, string selector)
		{
			XmlNode nd = xn.SelectSingleNode(selector);
			if (nd == null)
			{
				return string.Empty;
			}
			return nd.InnerText;
		}

		/// <summary>
		/// NumberStyles.Float allows a sign, an exponent and surrounding white space, but no
		/// thousands separator. So "1.5" succeeds at once, while "1,5" fails the dot pass and
		/// parses as 1.5 in the comma pass.
		/// </summary>
		public static bool TryParse(string st, out double result)
		{
			if (double.TryParse(st, System.Globalization.NumberStyles.Float, _invariantCulture, out result))
				return true;
			if (double.TryParse(st, System.Globalization.NumberStyles.Float, _currentCulture, out result))
				return true;
			return false;
		}

		/// <summary>
		/// Returns null only when the element is missing; an empty or non-numeric element throws
		/// FormatException.
		/// </summary>
		private double? GetSubValueDbl(XmlNode xn, string selector)
		{
			XmlNode nd = xn.SelectSingleNode(selector);
			if (nd == null)
			{
				return null;
			}

			double val;
			if (TryParse(nd.InnerText, out val))
			{
				return val;
			}

			throw new System.FormatException("Value invalid");
		}

		/// <summary>
		/// Loads the station measurements from an XML node
		/// </summary>
		/// <param name="xn">The xn.</param>
		public void FromXml(XmlNode xn)
		{
			// Fields are assigned one at a time, so a FormatException from a numeric value leaves
			// the earlier fields already overwritten and the measurement list unchanged.
			_stationName = GetAttrValue(xn, "Station");
			_stationCode = GetAttrValue(xn, "Code");
			_instrumentHeight = GetAttrValue(xn, "InstrHeight", 0.0);
			_fieldBook = GetSubValue(xn, "FieldBook");
			_fieldBookPage = GetSubValue(xn, "Page");
			_surveyor = GetSubValue(xn, "Surveyor");
			_location = GetSubValue(xn, "Location");
			// When the Date element is missing or not in yyyy-MM-dd form, TryParseExact sets _date
			// to DateTime.MinValue instead of keeping the previous date.
			DateTime.TryParseExact(GetSubValue(xn, "Date"), "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out _date);
			_reflectorHeight = GetSubValueDbl(xn, "ReflectorHeight");
			_x = GetSubValueDbl(xn, "Easting");
			_y = GetSubValueDbl(xn, "Northing");
			_z = GetSubValueDbl(xn, "Height");

			// Clearing raises ListChanged, which drops the lookup cache; the list is then refilled
			// with new Measurement instances, and the old ones are removed from it.
			_measurements.Clear();

			foreach (XmlNode xn1 in xn.SelectNodes("Measurement"))
			{
				var p = new Measurement();
				p.FromXml(xn1);
				_measurements.Add(p);
			}
		}

		/// <summary>
		/// Bearing from sm to this station in degrees, clockwise from the Northing (Y) axis,
		/// computed as 90 minus the atan2 angle. With sm at (0,0), this station at (10,0) gives 90
		/// - 0 = 90, at (0,10) gives 0, and at (-10,0) gives 90 - 180 = -90, so results lie in
		/// [-90, 270). Both stations need X and Y set, or .Value throws InvalidOperationException.
		/// </summary>
		public double BearingFrom(StationMeasurements sm)
		{
			return -(Math.Atan2(Y.Value - sm.Y.Value, X.Value - sm.X.Value) / Math.PI * 180 - 90);
		}

		StringBuilder _sb = new StringBuilder();

		/// <summary>
		/// Target of every CSV Add call. Callers may put in their own builder and call AddCsvHeader
		/// and AddCsvRows to collect several stations, but MeasurementsToCSV replaces it with a new
		/// one.
		/// </summary>
		public StringBuilder CSVStringBuilder { get { return _sb; } set { _sb = value; } }

		/// <summary>
		/// Add a string to the current stringbuilder
		/// </summary>
		/// <param name="s">The s.</param>
		private void Add(string s)
		{
			// Text is always quoted and embedded quotes are doubled, so a"b becomes "a""b"; null
			// gives an empty quoted field.
			_sb.Append('"');
			if (s != null)
			{
				_sb.Append(s.Replace("\"", "\"\""));
			}
			_sb.Append('"');
		}

		/// <summary>
		/// Add a basic type to the current stringbuilder
		/// </summary>
		/// <param name="o">The o.</param>
		private void Add(object o)
		{
			// Numbers are written with the dot format; a null value leaves the field empty
			// between commas.
			if (o != null)
				_sb.Append(o is IFormattable f ? f.ToString(null, _invariantCulture) : o.ToString());
		}

		private void AddSep()
		{
			_sb.Append(',');
		}
		private void AddNewLine()
		{
			_sb.Append("\r\n");
		}

		public string MeasurementsToCSV()
		{
			// Starts a new builder so that repeated calls don't pile up output.
			_sb = new StringBuilder();
			AddCsvHeader();
			AddCsvRows();
			return _sb.ToString();
		}

		public void AddCsvRows()
		{
			foreach (Measurement m in _measurements)
			{
				// Resolves to the private Add(Measurement) overload, which writes one CSV row.
				Add(m);
			}
		}

		private void Add(Measurement m)
		{
			Add(m.PointName);
			AddSep();
			Add(m.PointCode);
			AddSep();
			// The casts to object select the unquoted overload, so numbers are written with a dot
			// decimal and any null value leaves an empty field.
			Add((object)m.ReflectorHeight);
			AddSep();
			Add((object)m.SD);
			AddSep();
			Add((object)m.VA);
			AddSep();
			Add((object)m.HA);
			AddSep();
			Add((object)m.VD);
			AddSep();
			Add((object)m.HD);
			AddSep();
			Add((object)m.X);
			AddSep();
			Add((object)m.Y);
			AddSep();
			Add((object)m.Z);
			AddNewLine();
		}
		/// <summary>
		/// Appends the standard header for comma seperated records
		/// </summary>
		public void AddCsvHeader()
		{
			// Column order and count, eleven fields, must match Add(Measurement), where the name
			// and code are the only quoted fields.
			Add("Name");
			AddSep();
			Add("Code");
			AddSep();
			Add("Instr. Height");
			AddSep();
			Add("Slope Dist.");
			AddSep();
			Add("Vert. Ang.");
			AddSep();
			Add("Horiz. Ang.");
			AddSep();
			Add("Level Diff.");
			AddSep();
			Add("Horiz. Dist.");
			AddSep();
			Add("Easting");
			AddSep();
			Add("Northing");
			AddSep();
			Add("Height");
			AddNewLine();
		}

		/// <summary>
		/// XML snapshot taken by BeginEdit; null means no edit is in progress.
		/// </summary>
		private string m_state;

		public void BeginEdit()
		{
			// The snapshot is the XML from ToString; calling CancelEdit without BeginEdit does
			// nothing.
			if (m_state == null)
				m_state = this.ToString();
		}

		public void CancelEdit()
		{
			// Reloads through FromString, which replaces the measurement list with new instances,
			// and then clears the snapshot.
			if (m_state != null)
			{
				FromString(m_state);
				m_state = null;
			}
		}

		public void EndEdit()
		{
			// Keeps the current values and drops the snapshot.
			m_state = null;
		}

		public string FirstSight()
		{
			// Looks at the first measurement whether or not it has a horizontal angle; returns
			// null for an empty list.
			return _measurements.FirstOrDefault()?.PointName;
		}

		public string SecondSight()
		{
			var first = FirstSight();
			if (first == null)
				return null;
			// Names are compared with string inequality, which is case-sensitive; returns null
			// when every measurement carries the first name.
			return _measurements.FirstOrDefault(d => d.PointName != first)?.PointName;
		}

		public string[] GetSights()
		{
			// Lists only indexed names, so a point whose sightings all lack a horizontal angle is
			// left out.
			return PointDictionary().Keys.ToArray();
		}

		public string GetDoubleButtonSight()
		{
			// Returns the first name met in the dictionary whose sightings use exactly two
			// distinct reflector heights; one or three heights don't qualify, and null means none
			// was found.
			foreach (var v in PointDictionary())
			{
				if (CountDoubleReflectors(v.Value) == 2)
					return v.Key;
			}
			return null;
		}

		public double[] ReflectorHeights(string name)
		{
			// Distinct reflector heights among the indexed sightings of that point; an unknown
			// name gives an empty array.
			var al = new HashSet<double>();
			if (PointDictionary().TryGetValue(name, out var l))
			{
				foreach (Measurement m in l)
				{
					if (!al.Contains(m.ReflectorHeight))
					{
						al.Add(m.ReflectorHeight);
					}
				}
			}
			return al.ToArray();
		}

		public Measurement[] MeasurementsFor(string name, bool direct)
		{
			// Filters the point's indexed sightings by IsDirect; an unknown name gives an empty
			// array.
			var al = new List<Measurement>();
			if (PointDictionary().TryGetValue(name, out var l))
			{
				foreach (Measurement m in l)
				{
					if (m.IsDirect == direct)
					{
						al.Add(m);
					}
				}
			}
			return al.ToArray();
		}

		public Measurement[] MeasurementsFor(string name, bool direct, double reflectorHeight)
		{
			// Reflector heights are matched by exact double equality, so passing a value taken
			// from ReflectorHeights finds its sightings, while a recomputed value may not.
			var al = new List<Measurement>();
			if (PointDictionary().TryGetValue(name, out var l))
			{
				foreach (Measurement m in l)
				{
					if (m.IsDirect == direct && m.ReflectorHeight == reflectorHeight)
					{
						al.Add(m);
					}
				}
			}
			return al.ToArray();
		}

		public int MeasurementCount(string name)
		{
			// Counts only sightings that have a horizontal angle; 0 for an unknown name.
			if (PointDictionary().TryGetValue(name, out var list))
				return list.Count;
			return 0;
		}

		private Dictionary<string, List<Measurement>> PointDictionary()
		{
			if (lookup == null)
			{
				// Built once for each state of the list; a change to a Measurement's PointName or
				// HA reaches the index only if it raises ListChanged.
				lookup = new Dictionary<string, List<Measurement>>(new CaseInsensitiveStringComparer());
				// Only sightings with a horizontal angle are indexed; one with none is left out of
				// every by-name query.
				foreach (var m in _measurements.Where(i => i.HA.HasValue))
				{
					// The first sighting of a name creates its list, and later ones with the same
					// key under the dictionary's comparer are appended.
					if (lookup.TryGetValue(m.PointName, out var ml))
						ml.Add(m);
					else
						lookup[m.PointName] = new List<Measurement>(new Measurement[] { m });
				}
			}
			return lookup;
		}

		private int CountDoubleReflectors(IEnumerable<Measurement> ms)
		{
			// Counts distinct reflector heights; for example heights 1.5, 1.5 and 2.0 give 2.
			var set = new HashSet<double>();
			foreach (Measurement m in ms)
			{
				if (!set.Contains(m.ReflectorHeight))
				{
					set.Add(m.ReflectorHeight);
				}
			}
			return set.Count;
		}
	}
	#endregion
}
