/*
 * Holds one target observation: a point name and code, a reflector height, a comment, and nullable
 * angles, distances and X, Y, Z coordinates, where null means the value was not recorded. Its XML
 * form is a Measurement element with name, code and reflector height as attributes and one child
 * element per recorded value. FromXml reads the same names back, and ToString produces the same
 * XML as text. The DMS properties read and write the same angle fields as HA and VA through
 * AngleConversion.
 */
using System;
using System.Text;
using System.Xml;

namespace BrireLix.Instruments
{
	public class Measurement
	{
		public Measurement()
		{
		}

		private String _pointCode = String.Empty;

		public String PointCode
		{
			get
			{
				return _pointCode;
			}
			set
			{
				_pointCode = value;
			}
		}

		private String _pointName = String.Empty;

		public String PointName
		{
			get
			{
				return _pointName;
			}
			set
			{
				_pointName = value;
			}
		}

		private double _reflectorHeight;

		public double ReflectorHeight
		{
			get
			{
				return _reflectorHeight;
			}
			set
			{
				_reflectorHeight = value;
			}
		}

		private double? _ha;

		public double? HA
		{
			get
			{
				return _ha;
			}
			set
			{
				_ha = value;
			}
		}

		/// <summary>
		/// Setting HADMS replaces HA, and reading HADMS formats whatever HA currently holds,
		/// including null.
		/// </summary>
		public String HADMS
		{
			get
			{
				return AngleConversion.FormatDms(_ha);
			}
			set
			{
				_ha = AngleConversion.ParseDms(value);
			}
		}

		private double? _va;

		public double? VA
		{
			get
			{
				return _va;
			}
			set
			{
				_va = value;
			}
		}

		/// <summary>
		/// Face is judged only from VA: 95 gives true, 265 gives false, exactly 180 gives false,
		/// and a missing VA gives null.
		/// </summary>
		public Boolean? IsDirect
		{
			get
			{
				if (!_va.HasValue)
				{
					return null;
				}
				return _va.Value < 180.0;
			}
		}

		public String VADMS
		{
			get
			{
				return AngleConversion.FormatDms(_va);
			}
			set
			{
				_va = AngleConversion.ParseDms(value);
			}
		}

		private double? _sd;

		public double? SD
		{
			get
			{
				return _sd;
			}
			set
			{
				_sd = value;
			}
		}

		private double? _vd;

		public double? VD
		{
			get
			{
				return _vd;
			}
			set
			{
				_vd = value;
			}
		}

		private double? _hd;

		public double? HD
		{
			get
			{
				return _hd;
			}
			set
			{
				_hd = value;
			}
		}

		private double? _x;
		public double? X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		private double? _y;
		public double? Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		private double? _z;
		public double? Z
		{
			get
			{
				return _z;
			}
			set
			{
				_z = value;
			}
		}

		/// <summary>
		/// True only when all three coordinates are present; any one null makes it false.
		/// </summary>
		public Boolean IsLocated
		{
			get
			{
				return _x.HasValue && _y.HasValue && _z.HasValue;
			}
		}

		private String _comment = String.Empty;

		public String Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				_comment = value;
			}
		}

		/// <summary>
		/// Null values write no element, which GetNullableDouble reads back as null.
		/// </summary>
		private void WriteOptional(String name, XmlWriter s, double? dat)
		{
			if (dat.HasValue)
			{
				s.WriteStartElement(name);
				s.WriteString(dat.Value.ToString());
				s.WriteEndElement();
			}
		}

		/// <summary>
		/// Close flushes the writer into the builder, so the builder is read only after it.
		/// </summary>
		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriter xw = XmlWriter.Create(sb);
			ToXml(xw);
			xw.Close();
			return sb.ToString();
		}

		/// <summary>
		/// Child elements are written in a fixed order, but FromXml finds each one by name, so that
		/// order is not needed for reading.
		/// </summary>
		public void ToXml(XmlWriter xw)
		{
			xw.WriteStartElement("Measurement");
			xw.WriteAttributeString("Name", _pointName);
			xw.WriteAttributeString("Code", _pointCode);
			xw.WriteAttributeString("ReflectorHeight", _reflectorHeight.ToString());
			// An empty comment writes no element, which FromXml reads back as an empty string.
			if (_comment != String.Empty)
			{
				xw.WriteStartElement("Comment");
				xw.WriteString(_comment);
				xw.WriteEndElement();
			}
			WriteOptional("SlopeDistance", xw, _sd);
			WriteOptional("VerticalDistance", xw, _vd);
			WriteOptional("HorizontalDistance", xw, _hd);
			WriteOptional("VerticalAngle", xw, _va);
			WriteOptional("HorizontalAngle", xw, _ha);
			WriteOptional("X", xw, _x);
			WriteOptional("Y", xw, _y);
			WriteOptional("Z", xw, _z);
			xw.WriteEndElement();
		}

		private String GetAttribute(XmlNode xn, String s)
		{
			XmlNode x = xn.Attributes.GetNamedItem(s);
			if (x == null)
			{
				return String.Empty;
			}
			return x.Value;
		}

		/// <summary>
		/// A missing attribute gives the default, but one that is present and does not parse throws
		/// FormatException rather than falling back.
		/// </summary>
		private double GetDoubleAttribute(XmlNode xn, String s, double def)
		{
			XmlNode x = xn.Attributes.GetNamedItem(s);
			if (x == null)
			{
				return def;
			}
			Double d;
			if (StationMeasurements.TryParse(x.Value, out d))
			{
				return d;
			}
			throw new FormatException("Failed to extract valid numeric measurement value");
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
		/// Missing element gives null; present but unparseable text throws FormatException.
		/// </summary>
		private double? GetNullableDouble(XmlNode xn, String s)
		{
			XmlNode x = xn.SelectSingleNode(s);
			if (x == null)
			{
				return null;
			}
			Double d;
			if (StationMeasurements.TryParse(x.InnerText, out d))
			{
				return d;
			}
			throw new FormatException("Failed to extract valid numeric measuremen value");
		}

		/// <summary>
		/// Every field is overwritten, so a value missing from the XML clears what this instance
		/// held before: null for the numbers, an empty string for the text, and 0 for the reflector
		/// height.
		/// </summary>
		public void FromXml(XmlNode xn)
		{
			_pointName = GetAttribute(xn, "Name");
			_pointCode = GetAttribute(xn, "Code");
			_reflectorHeight = GetDoubleAttribute(xn, "ReflectorHeight", 0);
			_comment = GetElementText(xn, "Comment");
			_sd = GetNullableDouble(xn, "SlopeDistance");
			_vd = GetNullableDouble(xn, "VerticalDistance");
			_hd = GetNullableDouble(xn, "HorizontalDistance");
			_va = GetNullableDouble(xn, "VerticalAngle");
			_ha = GetNullableDouble(xn, "HorizontalAngle");
			_x = GetNullableDouble(xn, "X");
			_y = GetNullableDouble(xn, "Y");
			_z = GetNullableDouble(xn, "Z");
		}
	}
}
