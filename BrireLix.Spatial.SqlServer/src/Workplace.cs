/*
 * Holds one mining workplace: its dimensions, left and right boundary lines and a split script. It
 * can be written and read as binary, XML or text, and can be loaded from a SQL string. Setters for
 * the numeric values and the split script call Notify, which raises an ItemChanged event on the
 * owning WorkplaceSet. Calculate builds the closed outline from the two boundaries and splits it
 * into panels, either as plain polygons or as script-driven dynamic geometries. Every
 * serialisation path uses the same width, panelLengths, startoffset, height and depth values, so
 * adding a value means changing all of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BrireLix.Spatial.SqlServer
{
	[Serializable]
	[XmlSchemaProvider("MySchema")]
	[TypeConverter(typeof(GeometryConverter))]
	[Description("Workplace object")]
	[SpatialType(IsMining = true)]
	public class Workplace : IBinarySerialize, IXmlSerializable, INullable
	{
		/// <summary>
		/// Set by the owning set; needed by Number and by Notify.
		/// </summary>
		WorkplaceSet				owner;
		double						startOffset;
		double						width;
		double						height;
		double						depth;
		double						panelLengths;
		Geometry					leftBoundary;
		Geometry					rightBoundary;
		Scriptlet					splitScript = new Scriptlet();

        /// <summary>
        /// Results of Calculate. They are not serialised and stay empty until Calculate runs.
        /// </summary>
        Geometry                    boundary;
        List<Geometry>              panels = new List<Geometry>();
        double                      actualOffsetFromStart;

		public Workplace()
		{
		}

		public WorkplaceSet Owner { get { return owner; } set { this.owner = value; } }

		/// <summary>
		/// Position in the owning set. A workplace with no owner also reports 0.
		/// </summary>
		public int Number
		{
			get
			{
				if (owner != null)
					return owner.IndexOf(this);
				return 0;
			}
		}

		public double StartOffset
		{
			get
			{
				return this.startOffset;
			}
			set
			{
				startOffset = value;
				Notify();
			}
		}

		public double Width
		{
			get
			{
				return this.width;
			}
			set
			{
				width = value;
				Notify();
			}
		}

		public double Height
		{
			get
			{
				return this.height;
			}
			set
			{
				height = value;
				Notify();
			}
		}

		public double Depth
		{
			get
			{
				return this.depth;
			}
			set
			{
				depth = value;
				Notify();
			}
		}

		public double PanelLengths
		{
			get
			{
				return this.panelLengths;
			}
			set
			{
				panelLengths = value;
				Notify();
			}
		}

		/// <summary>
		/// Returns the geometry's base object as a 3D line. A 2D line is projected to 3D. Null
		/// input or any other geometry type gives null.
		/// </summary>
		private LineStringZ ParseLine(Geometry geometry)
		{
			if (geometry == null)
				return null;
			LineStringZ ring = geometry.BaseObject() as LineStringZ;
			if (ring == null)
			{
				LineString lineString = geometry.BaseObject() as LineString;
				if (lineString != null)
					ring = lineString.Project3D() as LineStringZ;
			}
			return ring;
		}

		/// <summary>
		/// The setter stores only a 3D line or null. Boundary setters do not call Notify.
		/// </summary>
		public Geometry LeftBoundary
		{
			get
			{
				return this.leftBoundary;
			}
			set
			{
				leftBoundary = ParseLine(value);
			}
		}

		public Geometry RightBoundary
		{
			get
			{
				return this.rightBoundary;
			}
			set
			{
				rightBoundary = ParseLine(value);
			}
		}

		public Scriptlet SplitScript
		{
			get
			{
				return this.splitScript;
			}
			set
			{
				this.splitScript = value;
				Notify();
			}
		}

		public string SplitScriptText
		{
			get
			{
				return this.splitScript.ToString();
			}
			set
			{
				Scriptlet s = Scriptlet.FromStringParser(new StringParser(value));
				this.SplitScript = s;
			}
		}

		public Geometry Boundary { get { return boundary; } }

		public List<Geometry> Panels { get { return panels; } }

		public double ActualOffsetFromStart { get { return actualOffsetFromStart; } set { actualOffsetFromStart = value; } }

		/// <summary>
		/// Loads the workplace schema from an embedded resource in the Geometry assembly and adds
		/// it to the caller's schema set. It returns the Workplace type name for XmlSchemaProvider.
		/// </summary>
		public static XmlQualifiedName MySchema(XmlSchemaSet xs)
		{
			XmlSerializer ser = new XmlSerializer(typeof(XmlSchema));
			XmlTextReader reader = new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Underground.Workplace.xsd"));
			XmlSchema s = (XmlSchema)ser.Deserialize(reader);
			xs.XmlResolver = new XmlUrlResolver();
			xs.Add(s);
			return new XmlQualifiedName("Workplace");
		}

		/// <summary>
		/// Returns null because XmlSchemaProvider supplies the schema through MySchema.
		/// </summary>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			XmlDocument d = new XmlDocument();
			d.Load(reader);
			XmlElement e = d.DocumentElement;
			ReadXml(e);
		}

		/// <summary>
		/// Attribute names are case-sensitive and must match those written by WriteXml. A missing
		/// attribute reads as 0, and a missing boundary element reads as null.
		/// </summary>
		public void ReadXml(XmlNode elt)
		{
			if (elt.Name != "Workplace")
				throw new SpatialVUException("Invalid workplace XML node");
			width = XmlHelper.AttributeDouble(elt, "width", 0);
			panelLengths = XmlHelper.AttributeDouble(elt, "panelLengths", 0);
			startOffset = XmlHelper.AttributeDouble(elt, "startoffset", 0);
			height = XmlHelper.AttributeDouble(elt, "height", 0);
			depth = XmlHelper.AttributeDouble(elt, "depth", 0);
			leftBoundary = ParseLine(elt, "leftboundary");
			rightBoundary = ParseLine(elt, "rightboundary");

			XmlNode scriptlet = elt.SelectSingleNode("Scriptlet");
			splitScript.ReadXml(scriptlet);
		}

		/// <summary>
		/// Treats the element's text as WKT. An absent element gives null.
		/// </summary>
		static Geometry ParseLine(XmlNode elt, string name)
		{
			XmlNode lbElt = elt.SelectSingleNode(name);
			if (lbElt == null)
				return null;
			return Geometry.FromWKT(lbElt.InnerText);
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Workplace");
			writer.WriteAttributeString("width", this.width.ToString());
			writer.WriteAttributeString("panelLengths", this.panelLengths.ToString());
			writer.WriteAttributeString("startoffset", this.startOffset.ToString());
			writer.WriteAttributeString("height", this.height.ToString());
			writer.WriteAttributeString("depth", this.depth.ToString());
			if(this.leftBoundary != null)
			{
				writer.WriteStartElement("leftboundary");
				writer.WriteString(this.leftBoundary.ToString());
				writer.WriteEndElement();
			}
			if(this.rightBoundary != null)
			{
				writer.WriteStartElement("rightboundary");
				writer.WriteString(this.rightBoundary.ToString());
				writer.WriteEndElement();
			}
			this.splitScript.WriteXml(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// The leading Int32 is read and discarded, matching the 0 written first by Write. The
		/// order of fields must match Write exactly.
		/// </summary>
		public void Read(BinaryReader r)
		{
			r.ReadInt32();
			this.width = r.ReadDouble();
			this.panelLengths = r.ReadDouble();
			this.startOffset = r.ReadDouble();
			this.height = r.ReadDouble();
			this.depth = r.ReadDouble();
			this.leftBoundary = ReadGeometry(r);
			this.rightBoundary = ReadGeometry(r);

			this.splitScript.Read(r);
		}

		/// <summary>
		/// A boolean flag comes before each geometry, so a null boundary takes one byte and
		/// ReadGeometry knows whether to read a geometry.
		/// </summary>
		void WriteGeometry(BinaryWriter w, Geometry g)
		{
			if(g == null)
			{
				w.Write(false);
				return;
			}
			w.Write(true);
			g.Write(w);
		}

		Geometry ReadGeometry(BinaryReader r)
		{
			if(r.ReadBoolean())
				return Geometry.FromBinary(r);
			return null;
		}

		public void Write(BinaryWriter w)
		{
			w.Write(0);
			w.Write(this.width);
			w.Write(this.panelLengths);
			w.Write(this.startOffset);
			w.Write(this.height);
			w.Write(this.depth);
			WriteGeometry(w, this.leftBoundary);
			WriteGeometry(w, this.rightBoundary);

			this.splitScript.Write(w);
		}
		#region INullable Members

		/// <summary>
		/// A workplace counts as null when both width and height are zero, which is true of the
		/// shared Null instance.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return width==0 && height==0;
			}
		}

		[Browsable(false)]
		public static Workplace Null
		{
			get
			{
				return _Null;
			}
		}

		static readonly private Workplace _Null = new Workplace();
		#endregion

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			this.ToStringBuilder(sb);
			return sb.ToString();
		}

		public SqlChars AsText()
		{
			return new SqlChars(ToString());
		}

		/// <summary>
		/// Produces text such as Workplace(width=5,panelLengths=10,...). Numbers use invariant
		/// culture so FromStringParser can read them back. Boundaries are written only when
		/// present.
		/// </summary>
		public void ToStringBuilder(StringBuilder sb)
		{
			sb.Append("Workplace(");
			sb.Append("width=");
			sb.Append(this.width.ToString(CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("panelLengths=");
			sb.Append(this.panelLengths.ToString(CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("startoffset=");
			sb.Append(this.startOffset.ToString(CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("height=");
			sb.Append(this.height.ToString(CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append("splitScript=");
			this.splitScript.ToStringBuilder(sb);
			sb.Append(',');
			sb.Append("depth=");
			sb.Append(this.depth.ToString(CultureInfo.InvariantCulture));
			if (this.leftBoundary != null)
			{
				sb.Append(',');
				sb.Append("leftboundary=");
				this.leftBoundary.ToStringBuilder(sb);
			}
			if (this.rightBoundary != null)
			{
				sb.Append(',');
				sb.Append("rightboundary=");
				this.rightBoundary.ToStringBuilder(sb);
			}

			sb.Append(')');
		}

		public static Workplace Parse(SqlString s)
		{
			if (s.IsNull)
				return Null;
			return FromStringParser(new StringParser(s.Value));
		}

		/// <summary>
		/// Accepts name=value items in any order, with names matched case-insensitively. Passing an
		/// optional comma before each item lets the list end in ")" with or without a trailing
		/// comma. An unknown name throws. Omitted items stay at their default values.
		/// </summary>
		public static Workplace FromStringParser(StringParser sp)
		{
			string name;
			if (!sp.Pass("Workplace"))
				throw new SpatialVUException("Expected 'Workplace'");
			if(!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after 'Workplace'");

			Workplace tbp = new Workplace();

			while (true)
			{
				sp.Pass(",");
				if(sp.Pass(")"))
					break;
				name = "";
				if(!sp.PassVariableName(ref name))
					throw new SpatialVUException("Expected an item name in 'Workplace'");
				if(!sp.Pass("="))
					throw new SpatialVUException("Expected '=' after item name in 'Workplace'");

				switch(name.ToLower())
				{
					case "width":
						if(!sp.PassDouble(ref tbp.width))
							throw new SpatialVUException("Invalid width in 'Workplace'");
						break;
					case "panellengths":
						if (!sp.PassDouble(ref tbp.panelLengths))
							throw new SpatialVUException("Invalid splitLength in 'Workplace'");
						break;
					case "startoffset":
						if (!sp.PassDouble(ref tbp.startOffset))
							throw new SpatialVUException("Invalid startoffset in 'Workplace'");
						break;
					case "height":
						if (!sp.PassDouble(ref tbp.height))
							throw new SpatialVUException("Invalid height in 'Workplace'");
						break;
					case "depth":
						if (!sp.PassDouble(ref tbp.depth))
							throw new SpatialVUException("Invalid depth in 'Workplace'");
						break;
					case "splitscript":
						tbp.splitScript = Scriptlet.FromStringParser(sp);
						break;
					case "leftboundary":
						tbp.leftBoundary = Geometry.CreateFromParser(sp).BaseObject();
						break;
					case "rightboundary":
						tbp.rightBoundary = Geometry.CreateFromParser(sp).BaseObject();
						break;
					default:
						throw new SpatialVUException("Unknown item name in 'Workplace': " + name);

				}
			}
			return tbp;
		}

        /// <summary>
        /// The outline runs forward along the right boundary, then backward along the left, and is
        /// closed into one ring. A missing side contributes no vertices. Panels are cut only when
        /// both boundaries exist and panelLengths is positive.
        /// </summary>
        public void Calculate()
        {
            PolygonZ ring = new PolygonZ();
            LineStringZ line = ring.ExteriorRing() as LineStringZ;

            LineStringZ rightLine = ParseLine(rightBoundary);
            LineStringZ leftLine = ParseLine(leftBoundary);
            if (rightLine != null)
                line.LineVertices.AddRange(rightLine.LineVertices);
            if (leftLine != null)
                line.LineVertices.AddRange(Enumerable.Reverse(leftLine.LineVertices));

            line.CloseInPlace();
            this.boundary = ring;

            panels.Clear();
            int maxNumPanels;
            int numPanels;
            int i;
            LineStringZ seg;
            LineStringZ nextSeg;

            if (splitScript.IsNull)
            {
                if (leftBoundary != null && rightBoundary != null && panelLengths > 0.0)
                {
                    LineStringZ left = leftBoundary.BaseObject() as LineStringZ;
                    LineStringZ right = rightBoundary.BaseObject() as LineStringZ;
                    // The longer side sets the count, capped at 1000. For example, lengths of 95
                    // and 102 with a panel length of 10 give Ceiling(10.2) = 11 panels.
                    maxNumPanels = (int)Math.Ceiling(Math.Max(leftBoundary.Length(), rightBoundary.Length()) / panelLengths);
                    numPanels = Math.Min(maxNumPanels, 1000);
                    for (i = 0; i < numPanels; ++i)
                    {
                        // Panel i takes the stretch from i * panelLengths to (i + 1) *
                        // panelLengths on each side.
                        seg = left.SegmentAtLocation(i * panelLengths, ((i + 1) * panelLengths)) as LineStringZ;
                        nextSeg = right.SegmentAtLocation(i * panelLengths, ((i + 1) * panelLengths)) as LineStringZ;

                        line = new LineStringZ();

                        // Reversing the left piece makes the ring go forward along the right piece
                        // and back along the left, as the outline does.
                        seg.Reverse();
                        line.LineVertices.AddRange(nextSeg.LineVertices);
                        line.LineVertices.AddRange(seg.LineVertices);
                        line.CloseInPlace();
                        panels.Add(new PolygonZ(new LineStringZ[] { line }));
                    }
                }
            }
            else
            {
                // The script must declare both parameters, because each panel sets them to its own
                // pair of boundary pieces.
                if(!splitScript.Parameters.ContainsName("leftBoundary") || !splitScript.Parameters.ContainsName("rightBoundary"))
                    throw new SpatialVUException("SplitScript must define leftBoundary and rightBoundary parameters");
                if (leftBoundary != null && rightBoundary != null && panelLengths > 0.0)
                {
                    LineStringZ left = leftBoundary.BaseObject() as LineStringZ;
                    LineStringZ right = rightBoundary.BaseObject() as LineStringZ;
                    maxNumPanels = (int)Math.Ceiling(Math.Max(leftBoundary.Length(), rightBoundary.Length()) / panelLengths);
                    numPanels = Math.Min(maxNumPanels, 1000);
                    string script = splitScript.ToString();
                    for (i = 0; i < numPanels; ++i)
                    {
                        seg = left.SegmentAtLocation(i * panelLengths, ((i + 1) * panelLengths)) as LineStringZ;
                        nextSeg = right.SegmentAtLocation(i * panelLengths, ((i + 1) * panelLengths)) as LineStringZ;

                        splitScript.Parameters.SetValue("leftBoundary", seg);
                        splitScript.Parameters.SetValue("rightBoundary", nextSeg);

                        // Each panel stores the script text and the parameter values current for
                        // that panel, rather than a computed polygon.
                        DynamicGeometry g = new DynamicGeometry();
                        g.ScriptName = script;
                        g.ScriptParameters = splitScript.Parameters.GetValues();

                        panels.Add(g);
                    }
                }
            }
        }

		/// <summary>
		/// Reports this item's index to the owner so bound lists refresh. A workplace with no owner
		/// raises nothing.
		/// </summary>
		private void Notify()
		{
			if (this.owner != null)
				this.owner.RaiseListChanged(ListChangedType.ItemChanged, this.Number);
		}
	}
}
