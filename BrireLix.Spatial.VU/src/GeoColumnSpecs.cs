/*
 * Maps the columns of a table to one of several geometry kinds and builds a Geometry for each row.
 * The chosen GeoTypeEnum, the column names and the borehole settings are loaded from and saved to
 * a "geo" XML element by ReadXML and WriteXML, or through a string by ToString and FromString.
 * Setup must run against the table before any ExtractGeometry call. It resolves column names to
 * indexes, falls back to known name lists for points, looks up a linked layer or prepares a script
 * where the type needs one, and records failures in ErrorMessage. ExtractGeometry then sends each
 * row to a per-type builder, with a parallel set of methods for DataRow and IRow. Grouped types
 * keep state between calls and return null until the last row of a run of equal object IDs, so
 * rows must be passed in table order.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using BrireLix.Spatial.VU;
using System.Threading;
using Jint;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// Setup writes column indexes, accumulators and linked-table references into instance fields
	/// that the Extract methods then read. One instance therefore serves one table pass at a time,
	/// and a second Setup call replaces whatever state the first one built.
	/// </summary>
	public class GeoColumnSpecs : IXmlPersistable
	{
		/// <summary>
		/// Jint engine created by the Script case of Setup when there is no engine or no prepared
		/// script yet; later Setup calls reuse it while a prepared script exists.
		/// </summary>
		Engine scriptEngine;
		/// <summary>
		/// Parsed form of Script. It is refreshed on every Setup for the Script type, and
		/// ExtractScriptGeometry evaluates it through scriptEngine once for each row.
		/// </summary>
		Prepared<Acornima.Ast.Script>? scriptValue;
		/// <summary>
		/// Wrapper that the DataTable Setup registers in the engine; its Row is pointed at the
		/// current row before each evaluation so the script reads that row's values.
		/// </summary>
		Layer.DataRowWrapper scriptDataRow;
		/// <summary>
		/// ITable counterpart of scriptDataRow, registered under the same engine name, so one
		/// script text works against both kinds of table.
		/// </summary>
		Layer.TableRowWrapper scriptTableRow;

		public GeoColumnSpecs()
		{
		}

		/// <summary>
		/// Default column names. ReadXML uses the same strings as fallbacks for absent attributes,
		/// so a spec read from a bare element matches a newly constructed one for those columns.
		/// </summary>
		private string pointXColumn = "X";
		private string pointYColumn = "Y";
		private string pointZColumn = "Z";
		private string sizeXColumn = "SizeX";
        private string sizeYColumn = "SizeY";
        private string sizeZColumn = "SizeZ";
		private string linesXColumn = "X.Start";
		private string linesYColumn = "Y.Start";
		private string linesZColumn = "Z.Start";
		private string lines2XColumn = "X.End";
		private string lines2YColumn = "Y.End";
		private string lines2ZColumn = "Z.End";
		/// <summary>
		/// The first and second triangle points default to the same column names as the line start
		/// and end; only the third point has names of its own, X2, Y2 and Z2.
		/// </summary>
		private string tri1XColumn = "X.Start";
        private string tri1YColumn = "Y.Start";
        private string tri1ZColumn = "Z.Start";
        private string tri2XColumn = "X.End";
        private string tri2YColumn = "Y.End";
        private string tri2ZColumn = "Z.End";
        private string tri3XColumn = "X2";
        private string tri3YColumn = "Y2";
        private string tri3ZColumn = "Z2";
		private string radiusColumn = "Radius";
		/// <summary>
		/// Column holding WKT text or geodatabase byte arrays, depending on GeoType; Setup resolves
		/// it into wktColumnIndex for both types.
		/// </summary>
		private string customColumn = "Geometry";
		private string objectIDColumn = "OBJECTID";
		/// <summary>
		/// Column in the linked layer's table whose value must equal this table's object ID for the
		/// linked types to find a match.
		/// </summary>
		private string linkedObjectIDColumn = "OBJECTID";
		/// <summary>
		/// JavaScript source for the Script type; Setup refuses an empty or whitespace-only value
		/// before touching the engine.
		/// </summary>
		private string script = string.Empty;

		/// <summary>
		/// Known X/Y column pairs that Setup tries in this order when the configured point columns
		/// do not verify. The first pair whose two columns both verify overwrites pointXColumn and
		/// pointYColumn, so the found names are also what WriteXML saves later.
		/// </summary>
		private static Tuple<string, string>[] pointColumnNames = new Tuple<string, string>[]
			{
				new Tuple<string,string>("X", "Y"),
				new Tuple<string,string>("Easting", "Northing"),
				new Tuple<string,string>("Longitude", "Latitude"),
				new Tuple<string,string>("X_MIDPOINT", "Y_MIDPOINT"),
				new Tuple<string,string>("TRIANGULATED_SURFACE_EASTING", "TRIANGULATED_SURFACE_NORTHING"),
				new Tuple<string,string>("CIRCLE_CENTER_EASTING", "CIRCLE_CENTER_NORTHING"),
				new Tuple<string,string>("EASTING_DEFINITION_POINT", "NORTHING_DEFINITION_POINT"),
				new Tuple<string,string>("EASTING1_TMP_MPTGIS", "NORTHING1_TMP_MPTGIS")
			};

		/// <summary>
		/// Known Z column names tried in order when the configured Z column does not verify. Unlike
		/// the X/Y search, failing every name here still lets Setup succeed, and the points are
		/// then built without a usable Z.
		/// </summary>
		private static string[] zColumnNames = new string[] 
			{
				"Z",
				"Z_MIDPOINT",
				"TRIANGULATED_SURFACE_LEVEL",
				"CIRCLE_CENTER_LEVEL",
				"LEVEL_DEFINITION_POINT",
				"LEVEL1_TMP_MPTGIS"
			};

		/// <summary>
		/// The setters only store names; nothing is checked against a table until Setup resolves
		/// them, and square brackets around a name are stripped at that point.
		/// </summary>
		public string PointXColumn { get { return this.pointXColumn; } set { this.pointXColumn = value; } }
		public string PointYColumn { get { return this.pointYColumn; } set { this.pointYColumn = value; } }
		public string PointZColumn { get { return this.pointZColumn; } set { this.pointZColumn = value; } }
        public string SizeXColumn { get { return this.sizeXColumn; } set { this.sizeXColumn = value; } }
        public string SizeYColumn { get { return this.sizeYColumn; } set { this.sizeYColumn = value; } }
        public string SizeZColumn { get { return this.sizeZColumn; } set { this.sizeZColumn = value; } }

		public string LinePoint1XColumn { get { return this.linesXColumn; } set { this.linesXColumn = value; } }
		public string LinePoint1YColumn { get { return this.linesYColumn; } set { this.linesYColumn = value; } }
		public string LinePoint1ZColumn { get { return this.linesZColumn; } set { this.linesZColumn = value; } }
        public string LinePoint2XColumn { get { return this.lines2XColumn; } set { this.lines2XColumn = value; } }
        public string LinePoint2YColumn { get { return this.lines2YColumn; } set { this.lines2YColumn = value; } }
        public string LinePoint2ZColumn { get { return this.lines2ZColumn; } set { this.lines2ZColumn = value; } }

        public string TrianglePoint1XColumn { get { return this.tri1XColumn; } set { this.tri1XColumn = value; } }
        public string TrianglePoint1YColumn { get { return this.tri1YColumn; } set { this.tri1YColumn = value; } }
        public string TrianglePoint1ZColumn { get { return this.tri1ZColumn; } set { this.tri1ZColumn = value; } }
        public string TrianglePoint2XColumn { get { return this.tri2XColumn; } set { this.tri2XColumn = value; } }
        public string TrianglePoint2YColumn { get { return this.tri2YColumn; } set { this.tri2YColumn = value; } }
        public string TrianglePoint2ZColumn { get { return this.tri2ZColumn; } set { this.tri2ZColumn = value; } }
        public string TrianglePoint3XColumn { get { return this.tri3XColumn; } set { this.tri3XColumn = value; } }
        public string TrianglePoint3YColumn { get { return this.tri3YColumn; } set { this.tri3YColumn = value; } }
        public string TrianglePoint3ZColumn { get { return this.tri3ZColumn; } set { this.tri3ZColumn = value; } }

        public string RadiusColumn { get { return this.radiusColumn; } set { this.radiusColumn = value; } }
        public string CustomColumn { get { return this.customColumn; } set { this.customColumn = value; } }
		public string ObjectIDColumn { get { return this.objectIDColumn; } set { this.objectIDColumn = value; } }
		public string LinkedObjectIDColumn { get { return this.linkedObjectIDColumn; } set { this.linkedObjectIDColumn = value; } }
		public string Script { get { return this.script; } set { this.script = value; } }

		/// <summary>
		/// Borehole desurvey and segment settings. ReadXML loads them only when the element's type
		/// uses them, so for other types they keep the values the instance already holds.
		/// </summary>
		public string DepthColumn { get { return this.depthColumn; } set { this.depthColumn = value; } }
		public string DipColumn { get { return this.dipColumn; } set { this.dipColumn = value; } }
		public string DirectionColumn { get { return this.directionColumn; } set { this.directionColumn = value; } }
		/// <summary>
		/// HorDipValue and EastDirValue are offsets subtracted from the raw dip and direction
		/// before the sign flip and unit change in ExtractDip and ExtractDirection.
		/// </summary>
		public double HorDipValue { get { return this.horDipValue; } set { this.horDipValue = value; } }
		public double EastDirValue { get { return this.eastDirValue; } set { this.eastDirValue = value; } }
		public bool DipIncreasesUp { get { return this.dipIncreasesUp; } set { this.dipIncreasesUp = value; } }
		public bool DirectionClockwise { get { return this.directionClockwise; } set { this.directionClockwise = value; } }
		/// <summary>
		/// ReadXML never reads useDegrees and WriteXML never writes it, so after loading a spec it
		/// keeps whatever value the instance held, true by default.
		/// </summary>
		public bool UseDegrees { get { return this.useDegrees; } set { this.useDegrees = value; } }

		/// <summary>
		/// Name of the layer looked up in the top-level layer set for the BoreholeDesurvey,
		/// SegmentExtraction and RadialLines types.
		/// </summary>
		public string LinkedLayer { get { return this.linkedLayer; } set { this.linkedLayer = value; } }

		public string DepthToColumn { get { return this.depthToColumn; } set { this.depthToColumn = value; } }
		/// <summary>
		/// When true, the to-depth column holds a length added to the start depth instead of an
		/// absolute end depth.
		/// </summary>
		public bool DepthToCalculated { get { return this.depthIsCalculated; } set { this.depthIsCalculated = value; } }

		/// <summary>
		/// The selected member decides which validation branch Setup runs, which builder
		/// ExtractGeometry calls, which attributes WriteXML emits and what GetDimension returns.
		/// </summary>
		public enum GeoTypeEnum { Default, Point, Line, Triangle,
								  TrianglePolygon, TriangleLineString, WKT, 
								  GeoDatabase, TriangulatedSurfacePoints,
                                  LineString, Polygon, BoreholeDesurvey, SegmentExtraction,
                                  Block, Circle, RadialLines, Script };
		private GeoTypeEnum geoType = GeoTypeEnum.Default;
		public GeoTypeEnum GeoType { get { return this.geoType; } set { this.geoType = value; } }

		private string depthColumn = "DEPTH_M";
		private string dipColumn = "DIP_D";
		private string directionColumn = "AZIMUTH";
		private double horDipValue = 0;
		private double eastDirValue = 0;
		private bool dipIncreasesUp = true;
		private bool directionClockwise = false;
		private bool useDegrees = true;
		private string linkedLayer = string.Empty;
		private string depthToColumn = "TO_DEPTH_M";
		private bool depthIsCalculated = false;

		/// <summary>
		/// Loads a spec from a "geo" element. Column attributes are read for every type, each with
		/// its default, while depth, dip, direction, offsets, flags and radius are read only under
		/// the type that uses them.
		/// </summary>
		public void ReadXML(XmlNode xn)
		{
			// Any other element name is refused before a single field changes.
			if (xn.Name != "geo") throw new SpatialVUException("Cannot load geographic column specifications from XML - not correctly formatted");

			// Enum.Parse with ignoreCase true accepts "point" as well as "Point". A name outside
			// GeoTypeEnum makes Enum.Parse throw, and since this is the first assignment the
			// instance is left unchanged.
			this.geoType = (GeoTypeEnum)Enum.Parse(typeof(GeoTypeEnum), XmlHelper.Attribute(xn, "type", "Default"), true);

			this.pointXColumn = XmlHelper.Attribute(xn, "x", "X");
			this.pointYColumn = XmlHelper.Attribute(xn, "y", "Y");
			this.pointZColumn = XmlHelper.Attribute(xn, "z", "Z");
			this.sizeXColumn = XmlHelper.Attribute(xn, "sizex", "SizeX");
            this.sizeYColumn = XmlHelper.Attribute(xn, "sizey", "SizeY");
            this.sizeZColumn = XmlHelper.Attribute(xn, "sizez", "SizeZ");
			this.linesXColumn = XmlHelper.Attribute(xn, "x1", "X.Start");
			this.linesYColumn = XmlHelper.Attribute(xn, "y1", "Y.Start");
			this.linesZColumn = XmlHelper.Attribute(xn, "z1", "Z.Start");
			this.lines2XColumn = XmlHelper.Attribute(xn, "x2", "X.End");
			this.lines2YColumn = XmlHelper.Attribute(xn, "y2", "Y.End");
			this.lines2ZColumn = XmlHelper.Attribute(xn, "z2", "Z.End");

			this.tri1XColumn = XmlHelper.Attribute(xn, "tri1x", "X.Start");
			this.tri1YColumn = XmlHelper.Attribute(xn, "tri1y", "Y.Start");
			this.tri1ZColumn = XmlHelper.Attribute(xn, "tri1z", "Z.Start");
			this.tri2XColumn = XmlHelper.Attribute(xn, "tri2x", "X.End");
			this.tri2YColumn = XmlHelper.Attribute(xn, "tri2y", "Y.End");
			this.tri2ZColumn = XmlHelper.Attribute(xn, "tri2z", "Z.End");
			this.tri3XColumn = XmlHelper.Attribute(xn, "tri3x", "X2");
			this.tri3YColumn = XmlHelper.Attribute(xn, "tri3y", "Y2");
			this.tri3ZColumn = XmlHelper.Attribute(xn, "tri3z", "Z2");

            this.customColumn = XmlHelper.Attribute(xn, "custom", "Geometry");

			this.objectIDColumn = XmlHelper.Attribute(xn, "objectid", "OBJECTID");
			this.linkedObjectIDColumn = XmlHelper.Attribute(xn, "linkobjectid", "OBJECTID");

			// Read for every type, although WriteXML writes it only for the three linked types.
			this.linkedLayer = XmlHelper.Attribute(xn, "linkedlayer", string.Empty);

			// Defaults here match the field initializers: dipup true and clock false.
			if(this.geoType == GeoTypeEnum.BoreholeDesurvey)
			{
				this.depthColumn = XmlHelper.Attribute(xn, "depth", "DEPTH_M");
				this.dipColumn = XmlHelper.Attribute(xn, "dip", "DIP_D");
				this.directionColumn = XmlHelper.Attribute(xn, "dir", "AZIMUTH");
				this.horDipValue = XmlHelper.AttributeDouble(xn, "hordip", 0);
				this.eastDirValue = XmlHelper.AttributeDouble(xn, "eastdir", 0);
				this.dipIncreasesUp = XmlHelper.AttributeBool(xn, "dipup", true);
				this.directionClockwise = XmlHelper.AttributeBool(xn, "clock", false);
			}

			if (this.geoType == GeoTypeEnum.SegmentExtraction)
			{
				this.depthColumn = XmlHelper.Attribute(xn, "depth", "DEPTH_M");
				this.depthToColumn = XmlHelper.Attribute(xn, "depthto", "TO_DEPTH_M");
				// depthiscalc switches ExtractEnd between reading an absolute to-depth and adding
				// the value to the from-depth as a length.
				this.depthIsCalculated = XmlHelper.AttributeBool(xn, "depthiscalc", false);
			}

            if (this.geoType == GeoTypeEnum.Circle)
            {
                this.radiusColumn = XmlHelper.Attribute(xn, "radius", "Radius");
            }

			// Assigned through the Script property for every type, empty when no script text is
			// found.
			this.Script = XmlHelper.InnerText(xn, "script", string.Empty);
		}

		/// <summary>
		/// Writes one "geo" element with the type and objectid attributes, then only the attributes
		/// the current type uses. Types outside every branch, such as Default and
		/// TriangleLineString, get just those two attributes, so reading them back gives defaults
		/// for every other column.
		/// </summary>
		public void WriteXML(XmlWriter xw, bool serializeData = true)
		{
			xw.WriteStartElement("geo");

			xw.WriteAttributeString("type", geoType.ToString());
			xw.WriteAttributeString("objectid", this.objectIDColumn);

			// These four point-based types share the single x/y/z column set; ReadXML reads the
			// same three attribute names back.
			if (geoType == GeoTypeEnum.Point ||
				geoType == GeoTypeEnum.TriangulatedSurfacePoints ||
				geoType == GeoTypeEnum.LineString ||
				geoType == GeoTypeEnum.Polygon)
			{
				xw.WriteAttributeString("x", this.pointXColumn);
				xw.WriteAttributeString("y", this.pointYColumn);
				xw.WriteAttributeString("z", this.pointZColumn);
			}
			else if(geoType == GeoTypeEnum.Block)
			{
                xw.WriteAttributeString("x", pointXColumn);
                xw.WriteAttributeString("y", pointYColumn);
                xw.WriteAttributeString("z", pointZColumn);
				xw.WriteAttributeString("sizex", sizeXColumn);
				xw.WriteAttributeString("sizey", sizeYColumn);
				xw.WriteAttributeString("sizez", sizeZColumn);
			}
			else if(geoType == GeoTypeEnum.Line)
			{
				xw.WriteAttributeString("x1", this.linesXColumn);
				xw.WriteAttributeString("y1", this.linesYColumn);
				xw.WriteAttributeString("z1", this.linesZColumn);
				xw.WriteAttributeString("x2", this.lines2XColumn);
				xw.WriteAttributeString("y2", this.lines2YColumn);
				xw.WriteAttributeString("z2", this.lines2ZColumn);
			}
			else if (geoType == GeoTypeEnum.Triangle ||
					 geoType == GeoTypeEnum.TrianglePolygon )
			{
				xw.WriteAttributeString("tri1x", this.tri1XColumn);
				xw.WriteAttributeString("tri1y", this.tri1YColumn);
				xw.WriteAttributeString("tri1z", this.tri1ZColumn);
				xw.WriteAttributeString("tri2x", this.tri2XColumn);
				xw.WriteAttributeString("tri2y", this.tri2YColumn);
				xw.WriteAttributeString("tri2z", this.tri2ZColumn);
				xw.WriteAttributeString("tri3x", this.tri3XColumn);
				xw.WriteAttributeString("tri3y", this.tri3YColumn);
				xw.WriteAttributeString("tri3z", this.tri3ZColumn);
			}
			else if (geoType == GeoTypeEnum.WKT ||
					 geoType == GeoTypeEnum.GeoDatabase)
			{
				xw.WriteAttributeString("custom", this.customColumn);
			}
			else if (geoType == GeoTypeEnum.BoreholeDesurvey)
			{
				xw.WriteAttributeString("linkobjectid", this.linkedObjectIDColumn);
				xw.WriteAttributeString("depth", this.DepthColumn);
				xw.WriteAttributeString("dip", this.DipColumn);
				xw.WriteAttributeString("dir", this.DirectionColumn);
				// Doubles go through XmlHelper.WriteAttribute, while the booleans are written with
				// bool.ToString, which gives "True" or "False".
				XmlHelper.WriteAttribute(xw, "hordip", this.HorDipValue);
				XmlHelper.WriteAttribute(xw, "eastdir", this.EastDirValue);
				xw.WriteAttributeString("dipup", this.DipIncreasesUp.ToString());
				xw.WriteAttributeString("clock", this.DirectionClockwise.ToString());
				xw.WriteAttributeString("linkedlayer", this.linkedLayer);
			}
			else if (geoType == GeoTypeEnum.SegmentExtraction)
			{
				xw.WriteAttributeString("linkobjectid", this.linkedObjectIDColumn);
				xw.WriteAttributeString("depth", this.DepthColumn);
				xw.WriteAttributeString("depthto", this.depthToColumn);
				xw.WriteAttributeString("depthiscalc", this.depthIsCalculated.ToString());
				xw.WriteAttributeString("linkedlayer", this.linkedLayer);
			}
			else if (geoType == GeoTypeEnum.RadialLines)
			{
				xw.WriteAttributeString("linkobjectid", this.linkedObjectIDColumn);
				xw.WriteAttributeString("linkedlayer", this.linkedLayer);
				xw.WriteAttributeString("x", this.pointXColumn);
				xw.WriteAttributeString("y", this.pointYColumn);
				xw.WriteAttributeString("z", this.pointZColumn);
			}
            else if(geoType == GeoTypeEnum.Circle)
            {
                // Only the radius column is written for Circle; the x and y columns come back from
                // ReadXML as their attribute defaults.
                xw.WriteAttributeString("radius", radiusColumn);
            }
            else if(geoType == GeoTypeEnum.Script)
            {
                // The script is written as the text of a nested "script" element rather than as an
                // attribute, and XmlWriter escapes characters such as < and & in it.
                xw.WriteStartElement("script");
                xw.WriteString(Script ?? string.Empty);
                xw.WriteEndElement();
            }
			xw.WriteEndElement();
		}

		/// <summary>
		/// Serializes through WriteXML into a StringBuilder; FromString parses that text back, so
		/// the pair copies a spec through a string.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			using(XmlWriter xw = XmlWriter.Create(sb))
			{
				this.WriteXML(xw, true);
				xw.Close();
			}
			return sb.ToString();
		}

		/// <summary>
		/// Parses s as XML and hands its root element to ReadXML, so the root must be a "geo"
		/// element; text that is not well-formed XML makes XmlDocument.LoadXml throw.
		/// </summary>
		public void FromString(string s)
		{
			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml(s);
			ReadXML(xDoc.DocumentElement);
		}

		/// <summary>
		/// Index of the custom column resolved by Setup for both the WKT and GeoDatabase types; it
		/// stays -1 until such a Setup succeeds.
		/// </summary>
		private int wktColumnIndex = -1;
		public int WktColumnIndex { get { return this.wktColumnIndex; } }

		/// <summary>
		/// Last failure text from Setup. Setup clears it on entry, and several branches clear it
		/// again after an optional column fails, so a true return can leave it null.
		/// </summary>
		private string errorMessage;
		public string ErrorMessage { get { return errorMessage; } }
		private void SetError(string s) { this.errorMessage = s; }

		/// <summary>
		/// Resolves name, after StripQuotes, to a DataTable column index and accepts only string,
		/// double, decimal, int or float columns. The ref index is written before the type check,
		/// so a false return for a wrong type still leaves that column's index in the caller's
		/// field; only a missing column gives -1.
		/// </summary>
		private bool VerifyColumn(string context, DataTable dt, ref int index, string name)
		{
			name = StripQuotes(name);
			index = dt.Columns.IndexOf(name);
			if (index == -1)
			{
				SetError(context + ": Column '" + name + "' - column names are case-sensitive");
				return false;
			}

			if (dt.Columns[index].DataType != typeof(string) &&
				dt.Columns[index].DataType != typeof(double) &&
				dt.Columns[index].DataType != typeof(decimal) &&
				dt.Columns[index].DataType != typeof(int) &&
				dt.Columns[index].DataType != typeof(float) )
			{
				SetError(context + ": Column '" + name + "' is not of an accepted numeric type");
				return false;
			}
			return true;
		}
		/// <summary>
		/// ITable form of VerifyColumn. It takes the first column whose name matches ignoring case,
		/// then applies the same five-type check, with the same rule that index is written before
		/// the type test.
		/// </summary>
		private bool VerifyColumn(string context, BrireLix.Spatial.Tabular.ITable table, ref int index, string name)
		{
			name = StripQuotes(name);

			index = -1;
			for (int i = 0; i < table.Columns.Count; i++)
			{
				if (string.Compare(name, table.Columns[i].Name, true) == 0)
				{
					index = i;
					break;
				}
			}

			if (index == -1)
			{
				SetError(context + ": Column '" + name + "' - column names are case-sensitive");
				return false;
			}

			if (table.Columns[index].Type != typeof(string) &&
				table.Columns[index].Type != typeof(double) &&
				table.Columns[index].Type != typeof(decimal) &&
				table.Columns[index].Type != typeof(int) &&
				table.Columns[index].Type != typeof(float))
			{
				SetError(context + ": Column '" + name + "' is not of an accepted numeric type");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Removes one pair of enclosing square brackets, so "[Depth (m)]" becomes "Depth (m)". A
		/// name with only one of the brackets, such as "[X", is returned unchanged.
		/// </summary>
		private static string StripQuotes(string s)
		{
			if (s.StartsWith("[") && s.EndsWith("]")) s = s.Substring(1, s.Length - 2);
			return s;
		}

		/// <summary>
		/// True when X is Easting or Longitude and Y is Northing or Latitude, ignoring case. The
		/// two halves are tested separately, so Easting together with Latitude also returns true.
		/// </summary>
		public bool IsLikelyGeographicPointSpecification()
		{
			return (string.Compare(pointXColumn, "Easting", true) == 0 || string.Compare(pointXColumn, "Longitude", true) == 0) &&
				   (string.Compare(pointYColumn, "Northing", true) == 0 || string.Compare(pointYColumn, "Latitude", true) == 0);
		}

		/// <summary>
		/// Returns the shared static array itself, so a caller that replaces an element changes the
		/// fallback list that Setup uses for every instance.
		/// </summary>
		public static Tuple<string,string>[] PointColumnNames
		{
			get { return pointColumnNames; }
		}

		public static string[] ZColumnNames
		{
			get { return zColumnNames; }
		}

		/// <summary>
		/// Case-insensitive search of the first names in pointColumnNames: "easting" returns true,
		/// "Northing" returns false.
		/// </summary>
		public static bool IsXColumnName(string name)
		{
			foreach(Tuple<string,string> t in pointColumnNames)
			{
				if (string.Compare(t.Item1, name, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Case-insensitive search of the second names in pointColumnNames, so "latitude" returns
		/// true.
		/// </summary>
		public static bool IsYColumnName(string name)
		{
			foreach (Tuple<string, string> t in pointColumnNames)
			{
				if (string.Compare(t.Item2, name, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Requires both names from the same pair: ("Longitude", "Latitude") returns true, while
		/// ("Longitude", "Northing") returns false even though each name is known on its own.
		/// </summary>
		public static bool IsXYColumnName(string xName, string yName)
		{
			foreach (Tuple<string, string> t in pointColumnNames)
			{
				if (string.Compare(t.Item1, xName, true) == 0)
				{
					if (string.Compare(t.Item2, yName, true) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Case-insensitive membership test against zColumnNames; "z_midpoint" returns true.
		/// </summary>
		public static bool IsZColumnName(string name)
		{
			foreach (string t in zColumnNames)
			{
				if (string.Compare(t, name, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Column indexes resolved by Setup and read by the Extract methods. A value of -1 means
		/// unresolved, and for Z indexes the builders take -1 to mean no Z column, using 0 or a 2D
		/// geometry instead.
		/// </summary>
		private int pointIXIndex = -1;
		private int pointIYIndex = -1;
		private int pointIZIndex = -1;
		private int linesIX1Index = -1;
		private int linesIY1Index = -1;
		private int linesIZ1Index = -1;
		private int linesIX2Index = -1;
		private int linesIY2Index = -1;
		private int linesIZ2Index = -1;

		private int tri1IXIndex = -1;
		private int tri1IYIndex = -1;
		private int tri1IZIndex = -1;
		private int tri2IXIndex = -1;
		private int tri2IYIndex = -1;
		private int tri2IZIndex = -1;
		private int tri3IXIndex = -1;
		private int tri3IYIndex = -1;
		private int tri3IZIndex = -1;

		/// <summary>
		/// Indexes of the depth, dip and direction columns for the borehole types; depthInIndex is
		/// the to-depth column for SegmentExtraction.
		/// </summary>
		private int depthIxIndex = -1;
		private int dipIxIndex = -1;
		private int dirIxIndex = -1;

		private int depthInIndex = -1;

        private int sizeInXIndex = -1;
        private int sizeInYIndex = -1;
        private int sizeInZIndex = -1;

		/// <summary>
		/// Index of the linked ID column in linkedTable, checked by Setup; the per-row lookups
		/// build their filter from the column name, not from this index.
		/// </summary>
		private int linkedObjectIDIndex = -1;

		private int radiusInIndex = -1;

		/// <summary>
		/// Linked layer and its DataTable, filled by Setup for the linked types and searched for
		/// every row by ExtractSlice, ExtractRadial and ExtractBorehole.
		/// </summary>
		Layer linkedLayerObject = null;
		DataTable linkedTable = null;

		/// <summary>
		/// Index of the first Geometry-typed column in linkedTable, from which the linked builders
		/// read their source geometry.
		/// </summary>
		private int linkedGeoColumnIndex = -1;
		/// <summary>
		/// Validates the spec against a DataTable and caches column indexes and linked data for
		/// ExtractGeometry(DataRow). Returns false with ErrorMessage set at the first required
		/// failure, while optional Z columns and the fallback name lists may fail silently. The
		/// linked types can block the calling thread while the linked layer loads.
		/// </summary>
		public bool Setup(DataTable dt)
		{
			// Ensure that the specifications are valid given the supplied data table
			errorMessage = null;

			// Clearing the accumulators and borehole here means a new pass never appends to
			// geometry left over from a previous table.
			pointSet = null;
			linezAccumulator = null;
			lineStringAccumulator = null;
			borehole = null;

			//
			// Cursory validation
			//
			switch (geoType)
			{
                // Default needs no columns; ExtractGeometry returns null for it.
                case GeoTypeEnum.Default:
                    return true;

				case GeoTypeEnum.Line:

					if (!VerifyColumn("first line point X component", dt, ref this.linesIX1Index, this.linesXColumn)) return false;
					if (!VerifyColumn("first line point Y component", dt, ref this.linesIY1Index, this.linesYColumn)) return false;
					// Z is optional for lines: on failure the error is cleared and linesIZ1Index
					// keeps what VerifyColumn left, and ExtractLine uses 0 only when that index is
					// negative.
					if(!VerifyColumn("first line point Z component", dt, ref this.linesIZ1Index, this.linesZColumn))
					{
						SetError(null);
					}

					if (!VerifyColumn("second line point X component", dt, ref this.linesIX2Index, this.lines2XColumn)) return false;
					if (!VerifyColumn("second line point Y component", dt, ref this.linesIY2Index, this.lines2YColumn)) return false;
					if (!VerifyColumn("second line point Z component", dt, ref this.linesIZ2Index, this.lines2ZColumn))
					{
						SetError(null);
					}
					break;

				case GeoTypeEnum.Point:


					// If either configured point column fails, both are searched again from
					// pointColumnNames. Example: with no X/Y columns but Easting and Northing
					// present, the first pair fails, the second verifies, and pointXColumn becomes
					// "Easting" for this pass and for later serialization.
					if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, this.pointXColumn) ||
						!VerifyColumn("point Y component", dt, ref this.pointIYIndex, this.pointYColumn))
					{
						bool pass = false;
						foreach(Tuple<string,string> item in pointColumnNames)
						{
							if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, item.Item1) ||
							!VerifyColumn("point Y component", dt, ref this.pointIYIndex, item.Item2))
								continue;
							pointXColumn = item.Item1;
							pointYColumn = item.Item2;
							pass = true;
							break;
						}
						// No pair verified, so the message from the last attempted pair stays in
						// ErrorMessage.
						if (!pass) return false;
					}

					// The Z search never fails Setup. If no name verifies, pointIZIndex keeps what
					// the last attempt left, which is -1 when "LEVEL1_TMP_MPTGIS" is absent, and
					// ExtractPoint then builds 2D points.
					if (!VerifyColumn("point Z component", dt, ref this.pointIZIndex, this.pointZColumn))
					{
						foreach (string item in zColumnNames)
						{
							if (!VerifyColumn("point Z component", dt, ref this.pointIZIndex, item)) continue;
							pointZColumn = item;
							break;
						}
					}
					// Clears the messages left by failed fallback attempts, since reaching this
					// line means X and Y were found.
					SetError(null);
					return true;

                // Circle uses the same X/Y and Z fallback as Point and also requires a radius
                // column; Z is resolved here but ExtractCircle does not read it.
                case GeoTypeEnum.Circle:

					//
					// Test the X and Y columns
					//

					if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, this.pointXColumn) ||
					!VerifyColumn("point Y component", dt, ref this.pointIYIndex, this.pointYColumn))
					{
						bool pass = false;
						foreach (Tuple<string, string> item in pointColumnNames)
						{
							if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, item.Item1) ||
							!VerifyColumn("point Y component", dt, ref this.pointIYIndex, item.Item2))
								continue;
							pointXColumn = item.Item1;
							pointYColumn = item.Item2;
							pass = true;
							break;
						}
						if (!pass) return false;
					}

					//
					// Test the Z column
					//

					if (!VerifyColumn("point Z component", dt, ref this.pointIZIndex, this.pointZColumn))
					{
						foreach (string item in zColumnNames)
						{
							if (!VerifyColumn("point Z component", dt, ref this.pointIZIndex, item)) continue;
							pointZColumn = item;
							break;
						}
					}

					//
					// Test the Radius column
					//

					if (!VerifyColumn("Radius", dt, ref this.radiusInIndex, this.radiusColumn)) return false;

					SetError(null);
					return true;

				// Blocks need every coordinate and every size column, and no fallback names are
				// tried.
				case GeoTypeEnum.Block:

					if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, this.pointXColumn)) return false;
					if (!VerifyColumn("point Y component", dt, ref this.pointIYIndex, this.pointYColumn)) return false;
					if (!VerifyColumn("point Z component", dt, ref this.pointIZIndex, this.pointZColumn)) return false;
					
					if (!VerifyColumn("block X size component", dt, ref this.sizeInXIndex, this.sizeXColumn)) return false;
					if (!VerifyColumn("block Y size component", dt, ref this.sizeInYIndex, this.sizeYColumn)) return false;
					if (!VerifyColumn("block Z size component", dt, ref this.sizeInZIndex, this.sizeZColumn)) return false;
					
					break;

				// The three triangle types share this validation: X and Y of each vertex are
				// required, and each Z is optional with its error cleared.
				case GeoTypeEnum.Triangle:
				case GeoTypeEnum.TrianglePolygon:
				case GeoTypeEnum.TriangleLineString:

					if (!VerifyColumn("triangle first point X component", dt, ref this.tri1IXIndex, this.tri1XColumn)) return false;
					if (!VerifyColumn("triangle first point Y component", dt, ref this.tri1IYIndex, this.tri1YColumn)) return false;
					if (!VerifyColumn("triangle first point Z component", dt, ref this.tri1IZIndex, this.tri1ZColumn))
					{
						SetError(null);
					}

					if (!VerifyColumn("triangle second X component", dt, ref this.tri2IXIndex, this.tri2XColumn)) return false;
					if (!VerifyColumn("triangle second Y component", dt, ref this.tri2IYIndex, this.tri2YColumn)) return false;
					if (!VerifyColumn("triangle second Z component", dt, ref this.tri2IZIndex, this.tri2ZColumn))
					{
						SetError(null);
					}

					if (!VerifyColumn("triangle third X component", dt, ref this.tri3IXIndex, this.tri3XColumn)) return false;
					if (!VerifyColumn("triangle third Y component", dt, ref this.tri3IYIndex, this.tri3YColumn)) return false;
					if (!VerifyColumn("triangle third Z component", dt, ref this.tri3IZIndex, this.tri3ZColumn))
					{
						SetError(null);
					}
					break;

				// WKT needs an existing column of string type; the index found here is what
				// ExtractGeometry reads for every row.
				case GeoTypeEnum.WKT:
					wktColumnIndex = dt.Columns.IndexOf(StripQuotes(customColumn));
					if (wktColumnIndex == -1)
					{
						SetError("Could not locate the column '" + customColumn + "' - column names are case-sensitive");
						return false;
					}
					if (dt.Columns[wktColumnIndex].DataType != typeof(string))
					{
						SetError("Could not locate the column '" + customColumn + "' - column must contain strings of WKT format");
						return false;
					}
					break;

				// GeoDatabase reuses wktColumnIndex but requires a byte[] column instead of
				// strings.
				case GeoTypeEnum.GeoDatabase:
					wktColumnIndex = dt.Columns.IndexOf(StripQuotes(customColumn));
					if (wktColumnIndex == -1)
					{
						SetError("Error generating points from column '" + customColumn + "' - column names are case-sensitive");
						return false;
					}
					if (dt.Columns[wktColumnIndex].DataType != typeof(byte[]))
					{
						SetError("Error generating points from column '" + customColumn + "' - column must contain geodatabase formatted byte arrays");
						return false;
					}
					break;

				// FlushLine resolves the object ID column without requiring it. With no such
				// column every row joins one group, so the whole table becomes a single surface;
				// all three coordinates are required.
				case GeoTypeEnum.TriangulatedSurfacePoints:

					FlushLine(dt);

					if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, this.pointXColumn)) return false;
					if (!VerifyColumn("point Y component", dt, ref this.pointIYIndex, this.pointYColumn)) return false;
					if (!VerifyColumn("point Z component", dt, ref this.pointIZIndex, this.pointZColumn)) return false;
					return true;

                // The object ID column, just resolved by FlushLine, is required because
                // ExtractLineString ends a line whenever the next row's ID differs.
                case GeoTypeEnum.LineString:

                    FlushLine(dt);

                    if (objectIDColumnIndex == -1)
                    {
                        SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
                        return false;
                    }

                    if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, this.pointXColumn)) return false;
                    if (!VerifyColumn("point Y component", dt, ref this.pointIYIndex, this.pointYColumn)) return false;
                    // The Z result is ignored, so a missing Z column gives 2D line strings;
                    // SetError(null) then drops its message.
                    VerifyColumn("point Z component", dt, ref this.pointIZIndex, this.pointZColumn);
                    SetError(null);
					return true;

				// Polygon follows the LineString rules, and the points of each object ID become
				// one ring.
				case GeoTypeEnum.Polygon:

					FlushLine(dt);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, this.pointXColumn)) return false;
					if (!VerifyColumn("point Y component", dt, ref this.pointIYIndex, this.pointYColumn)) return false;
					VerifyColumn("point Z component", dt, ref this.pointIZIndex, this.pointZColumn);
					SetError(null);
					return true;

				// Desurvey needs the survey columns in this table and a loaded linked layer whose
				// table holds the collar geometry for each object ID.
				case GeoTypeEnum.BoreholeDesurvey:
				{
					FlushLine(dt);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					if (!VerifyColumn("DEPTH_M", dt, ref this.depthIxIndex, this.depthColumn)) return false;
					if (!VerifyColumn("DIP_D", dt, ref this.dipIxIndex, this.dipColumn)) return false;
					if (!VerifyColumn("AZIMUTH", dt, ref this.dirIxIndex, this.directionColumn)) return false;

					// Layer.FromObject must return a layer for this table, and the linked layer is
					// then found by name in the top-level layer set reached from it.
					Layer sourceLayer = Layer.FromObject(dt);
					if (sourceLayer == null) { SetError("Could not locate the attached layer of this table"); return false; }

					LayerSet top = sourceLayer.GetTopLevelLayerset();
					if (top == null) { SetError("Could not locate the top-level layers - cannot continue"); return false; }

					this.linkedLayerObject = top.Lookup(this.linkedLayer);
					if (linkedLayerObject == null) { SetError("Could not locate the linked layer - lookup failed"); return false; }

					// An unloaded layer that is hidden is refused at once, because the message
					// says it must be shown to load; an unloaded layer whose loader reports an
					// error is refused next.
					if (linkedLayerObject.Data == null && !linkedLayerObject.Visible)
					{
						SetError("The linked layer has not been loaded and cannot be loaded at this time. Please show the layer in the geo-3D view to allow loading");
						return false;
					}

					if (linkedLayerObject.Data == null && linkedLayerObject?.Loader.Error != null)
					{
						SetError("The linked layer could not be loaded");
						return false;
					}

					// Polls every 500 ms. The check after each sleep fails once loadWait reaches
					// 101, so the thread blocks for at most about 50.5 seconds before giving up.
					int loadWait = 0;
					while (linkedLayerObject.Data == null)
					{
						Thread.Sleep(500);
						loadWait++;
						if (loadWait > 100)
						{
							SetError("Waited a long time for the load of the linked layer - but known failures have occured");
							return false;
						}
					}

					// Linked data that is not a DataTable is refused, because the linked builders
					// query it with DataTable.Select.
					this.linkedTable = linkedLayerObject.Data as DataTable;
					if (linkedTable == null) { SetError("Linked layer does not contain or could not load tabular data"); return false; }

					// Takes the first column typed Geometry; any later geometry columns are
					// ignored.
					linkedGeoColumnIndex = -1;
					for (int i = 0; i < linkedTable.Columns.Count; i++)
					{
						if (linkedTable.Columns[i].DataType == typeof(Geometry))
						{
							linkedGeoColumnIndex = i;
							break;
						}
					}
					if (linkedGeoColumnIndex == -1)
					{
						SetError("Linked table does not contain any geometry columns - cannot continue");
						return false;
					}

					// Checks that the linked ID column exists; the per-row filter uses its name
					// rather than this index.
					linkedObjectIDIndex = linkedTable.Columns.IndexOf(StripQuotes(linkedObjectIDColumn));
					if (linkedObjectIDIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + linkedObjectIDColumn + "' in the linked layer");
						return false;
					}

					break;
				}
	
				// SegmentExtraction needs from- and to-depth columns in this table plus the same
				// linked-layer chain as desurvey, since each row cuts a segment out of a linked
				// geometry.
				case GeoTypeEnum.SegmentExtraction:
				{
					FlushLine(dt);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					if (!VerifyColumn("DEPTH_M", dt, ref this.depthIxIndex, this.depthColumn)) return false;
					if (!VerifyColumn("ToDepth", dt, ref this.depthInIndex, this.depthToColumn)) return false;

					Layer sourceLayer = Layer.FromObject(dt);
					if (sourceLayer == null) { SetError("Could not locate the attached layer of this table"); return false; }

					LayerSet top = sourceLayer.GetTopLevelLayerset();
					if (top == null) { SetError("Could not locate the top-level layers - cannot continue"); return false; }

					this.linkedLayerObject = top.Lookup(this.linkedLayer);
					if (linkedLayerObject == null) { SetError("Could not locate the linked layer - lookup failed"); return false; }

					if (linkedLayerObject.Data == null && !linkedLayerObject.Visible)
					{
						SetError("The linked layer has not been loaded and cannot be loaded at this time. Please show the layer in the geo-3D view to allow loading");
						return false;
					}

					if (linkedLayerObject.Data == null && linkedLayerObject?.Loader.Error != null)
					{
						SetError("The linked layer could not be loaded");
						return false;
					}

					int loadWait = 0;
					while (linkedLayerObject.Data == null)
					{
						Thread.Sleep(500);
						loadWait++;
						if (loadWait > 100)
						{
							SetError("Waited a long time for the load of the linked layer - but known failures have occured");
							return false;
						}
					}

					this.linkedTable = linkedLayerObject.Data as DataTable;
					if (linkedTable == null) { SetError("Linked layer does not contain or could not load tabular data"); return false; }

					linkedGeoColumnIndex = -1;
					for (int i = 0; i < linkedTable.Columns.Count; i++)
					{
						if (linkedTable.Columns[i].DataType == typeof(Geometry))
						{
							linkedGeoColumnIndex = i;
							break;
						}
					}
					if (linkedGeoColumnIndex == -1)
					{
						SetError("Linked table does not contain any geometry columns - cannot continue");
						return false;
					}

					linkedObjectIDIndex = linkedTable.Columns.IndexOf(StripQuotes(linkedObjectIDColumn));
					if (linkedObjectIDIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + linkedObjectIDColumn + "' in the linked layer");
						return false;
					}

					break;
				}

				// RadialLines finds the linked layer before the point columns, resolves X/Y and Z
				// with the same fallback as Point, then waits for the linked data in the same way
				// as the other linked types.
				case GeoTypeEnum.RadialLines:
				{
					FlushLine(dt);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					Layer sourceLayer = Layer.FromObject(dt);
					if (sourceLayer == null) { SetError("Could not locate the attached layer of this table"); return false; }

					LayerSet top = sourceLayer.GetTopLevelLayerset();
					if (top == null) 
					{
						SetError("Could not locate the top-level layers - cannot continue");
						return false;
					}

					linkedLayerObject = top.Lookup(this.linkedLayer);
					if (linkedLayerObject == null) 
					{
						SetError("Could not locate the linked layer - lookup failed");
						return false;
					}


					if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, this.pointXColumn) ||
						!VerifyColumn("point Y component", dt, ref this.pointIYIndex, this.pointYColumn))
					{
						bool pass = false;
						foreach (Tuple<string, string> item in pointColumnNames)
						{
							if (!VerifyColumn("point X component", dt, ref this.pointIXIndex, item.Item1) ||
							!VerifyColumn("point Y component", dt, ref this.pointIYIndex, item.Item2))
								continue;
							pointXColumn = item.Item1;
							pointYColumn = item.Item2;
							pass = true;
							break;
						}
						if (!pass) return false;
					}

					if (!VerifyColumn("point Z component", dt, ref this.pointIZIndex, this.pointZColumn))
					{
						foreach (string item in zColumnNames)
						{
							if (!VerifyColumn("point Z component", dt, ref this.pointIZIndex, item)) continue;
							pointZColumn = item;
							break;
						}
					}

					if (linkedLayerObject.Data == null && !linkedLayerObject.Visible)
					{
						SetError("The linked layer has not been loaded and cannot be loaded at this time. Please show the layer in the geo-3D view to allow loading");
						return false;
					}

					if (linkedLayerObject.Data == null && linkedLayerObject?.Loader.Error != null)
					{
						SetError("The linked layer could not be loaded");
						return false;
					}

					int loadWait = 0;
					while (linkedLayerObject.Data == null)
					{
						Thread.Sleep(500);
						loadWait++;
						if (loadWait > 100)
						{
							SetError("Waited a long time for the load of the linked layer - but known failures have occured");
							return false;
						}
					}

					this.linkedTable = linkedLayerObject.Data as DataTable;
					if (linkedTable == null) { SetError("Linked layer does not contain or could not load tabular data"); return false; }

					linkedGeoColumnIndex = -1;
					for (int i = 0; i < linkedTable.Columns.Count; i++)
					{
						if (linkedTable.Columns[i].DataType == typeof(Geometry))
						{
							linkedGeoColumnIndex = i;
							break;
						}
					}
					if (linkedGeoColumnIndex == -1)
					{
						SetError("Linked table does not contain any geometry columns - cannot continue");
						return false;
					}

					linkedObjectIDIndex = linkedTable.Columns.IndexOf(StripQuotes(linkedObjectIDColumn));
					if (linkedObjectIDIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + linkedObjectIDColumn + "' in the linked layer");
						return false;
					}
					return true;
				}

				// Script needs non-empty text. The engine is created only when there is no engine
				// or no prepared script, so a spec that is set up again keeps its existing engine.
				case GeoTypeEnum.Script:
					if (string.IsNullOrWhiteSpace(this.Script))
					{
						SetError("Could not generate geometry from the supplied script - Script is empty");
						return false;
					}

					if(this.scriptEngine == null || scriptValue == null)
					{
						this.scriptEngine = Layer.CreateScriptEngine();
					}

					try
					{
						// Parsing happens here, once per Setup, so a syntax error is reported
						// before any row is processed; ParseErrorException supplies the line and
						// column for the message.
						scriptValue = Engine.PrepareScript(this.Script);
					}
					catch (Acornima.ParseErrorException pee)
					{
						this.SetError($"Could not interpret the script - parse error {pee.Message} (line {pee.LineNumber} col {pee.Column})");
						return false;
					}
					catch (Exception ex)
					{
						this.SetError($"Could not interpret the supplied script - error parsing the JavaScript: {ex.Message}");
						return false;
					}
					// The wrapper starts with no row, and ExtractScriptGeometry assigns each row
					// before evaluating. nameof yields "scriptDataRow", the global name through
					// which the script reaches the current row.
					scriptDataRow = new Layer.DataRowWrapper(null);
					scriptEngine.SetValue(nameof(this.scriptDataRow), this.scriptDataRow);
					return true;
			}
			// Reached by the types that break out of the switch, such as Line, Block, the triangle
			// types, WKT, GeoDatabase, BoreholeDesurvey and SegmentExtraction.
			return true;
        }

        /// <summary>
        /// ITable twin of Setup(DataTable) with the same per-type rules. Columns are matched
        /// ignoring case through the ITable VerifyColumn and VerifyColumnExists, and the linked
        /// layer must still supply a DataTable.
        /// </summary>
        public bool Setup(BrireLix.Spatial.Tabular.ITable table)
		{
			errorMessage = null;

			pointSet = null;
			linezAccumulator = null;
			lineStringAccumulator = null;
			borehole = null;

			//
			// Cursory validation
			//
			switch (geoType)
			{
				case GeoTypeEnum.Default:
					return true;

				case GeoTypeEnum.Line:

					if (!VerifyColumn("first line point X component", table, ref this.linesIX1Index, this.linesXColumn)) return false;
					if (!VerifyColumn("first line point Y component", table, ref this.linesIY1Index, this.linesYColumn)) return false;
					if (!VerifyColumn("first line point Z component", table, ref this.linesIZ1Index, this.linesZColumn))
					{
						SetError(null);
					}

					if (!VerifyColumn("second line point X component", table, ref this.linesIX2Index, this.lines2XColumn)) return false;
					if (!VerifyColumn("second line point Y component", table, ref this.linesIY2Index, this.lines2YColumn)) return false;
					if (!VerifyColumn("second line point Z component", table, ref this.linesIZ2Index, this.lines2ZColumn))
					{
						SetError(null);
					}
					break;

				case GeoTypeEnum.Point:


					if (!VerifyColumn("point X component", table, ref this.pointIXIndex, this.pointXColumn) ||
						!VerifyColumn("point Y component", table, ref this.pointIYIndex, this.pointYColumn))
					{
						bool pass = false;
						foreach (Tuple<string, string> item in pointColumnNames)
						{
							if (!VerifyColumn("point X component", table, ref this.pointIXIndex, item.Item1) ||
							!VerifyColumn("point Y component", table, ref this.pointIYIndex, item.Item2))
								continue;
							pointXColumn = item.Item1;
							pointYColumn = item.Item2;
							pass = true;
							break;
						}
						if (!pass) return false;
					}

					if (!VerifyColumn("point Z component", table, ref this.pointIZIndex, this.pointZColumn))
					{
						foreach (string item in zColumnNames)
						{
							if (!VerifyColumn("point Z component", table, ref this.pointIZIndex, item)) continue;
							pointZColumn = item;
							break;
						}
					}
					SetError(null);
					return true;

                case GeoTypeEnum.Circle:

					//
					// Test the X and Y columns
					//

					if (!VerifyColumn("point X component", table, ref this.pointIXIndex, this.pointXColumn) ||
					!VerifyColumn("point Y component", table, ref this.pointIYIndex, this.pointYColumn))
					{
						bool pass = false;
						foreach (Tuple<string, string> item in pointColumnNames)
						{
							if (!VerifyColumn("point X component", table, ref this.pointIXIndex, item.Item1) ||
							!VerifyColumn("point Y component", table, ref this.pointIYIndex, item.Item2))
								continue;
							pointXColumn = item.Item1;
							pointYColumn = item.Item2;
							pass = true;
							break;
						}
						if (!pass) return false;
					}

					//
					// Test the Z column
					//

					if (!VerifyColumn("point Z component", table, ref this.pointIZIndex, this.pointZColumn))
					{
						foreach (string item in zColumnNames)
						{
							if (!VerifyColumn("point Z component", table, ref this.pointIZIndex, item)) continue;
							pointZColumn = item;
							break;
						}
					}

					//
					// Test the Radius column
					//

					if (!VerifyColumn("Radius", table, ref this.radiusInIndex, this.radiusColumn)) return false;

					SetError(null);
					return true;

				case GeoTypeEnum.Block:

					if (!VerifyColumn("point X component", table, ref this.pointIXIndex, this.pointXColumn)) return false;
					if (!VerifyColumn("point Y component", table, ref this.pointIYIndex, this.pointYColumn)) return false;
					if (!VerifyColumn("point Z component", table, ref this.pointIZIndex, this.pointZColumn)) return false;
					
					if (!VerifyColumn("block X size component", table, ref this.sizeInXIndex, this.sizeXColumn)) return false;
					if (!VerifyColumn("block Y size component", table, ref this.sizeInYIndex, this.sizeYColumn)) return false;
					if (!VerifyColumn("block Z size component", table, ref this.sizeInZIndex, this.sizeZColumn)) return false;
					
					break;

				case GeoTypeEnum.Triangle:
				case GeoTypeEnum.TrianglePolygon:
				case GeoTypeEnum.TriangleLineString:

					if (!VerifyColumn("triangle first point X component", table, ref this.tri1IXIndex, this.tri1XColumn)) return false;
					if (!VerifyColumn("triangle first point Y component", table, ref this.tri1IYIndex, this.tri1YColumn)) return false;
					if (!VerifyColumn("triangle first point Z component", table, ref this.tri1IZIndex, this.tri1ZColumn))
					{
						SetError(null);
					}

					if (!VerifyColumn("triangle second X component", table, ref this.tri2IXIndex, this.tri2XColumn)) return false;
					if (!VerifyColumn("triangle second Y component", table, ref this.tri2IYIndex, this.tri2YColumn)) return false;
					if (!VerifyColumn("triangle second Z component", table, ref this.tri2IZIndex, this.tri2ZColumn))
					{
						SetError(null);
					}

					if (!VerifyColumn("triangle third X component", table, ref this.tri3IXIndex, this.tri3XColumn)) return false;
					if (!VerifyColumn("triangle third Y component", table, ref this.tri3IYIndex, this.tri3YColumn)) return false;
					if (!VerifyColumn("triangle third Z component", table, ref this.tri3IZIndex, this.tri3ZColumn))
					{
						SetError(null);
					}
					break;

				case GeoTypeEnum.WKT:
					// Existence is checked through VerifyColumnExists, and the column's Type must
					// then be string.
					this.wktColumnIndex = this.VerifyColumnExists(StripQuotes(customColumn), ref table);
					if (wktColumnIndex == -1)
					{
						SetError("Could not locate the column '" + customColumn + "' - column names are case-sensitive");
						return false;
					}
					if (table.Columns[wktColumnIndex].Type != typeof(string))
					{
						SetError("Could not locate the column '" + customColumn + "' - column must contain strings of WKT format");
						return false;
					}
					break;

				case GeoTypeEnum.GeoDatabase:
					// Only existence is checked for GeoDatabase here; the value is cast to byte[]
					// when each row is extracted.
					this.wktColumnIndex = this.VerifyColumnExists(StripQuotes(customColumn), ref table);
					if (wktColumnIndex == -1)
					{
						SetError("Error generating points from column '" + customColumn + "' - column names are case-sensitive");
						return false;
					}
					break;

				// In this overload the grouped cases break to the shared return true at the end
				// instead of returning inside the case.
				case GeoTypeEnum.TriangulatedSurfacePoints:

					FlushLine(table);

					if (!VerifyColumn("point X component", table, ref this.pointIXIndex, this.pointXColumn)) return false;
					if (!VerifyColumn("point Y component", table, ref this.pointIYIndex, this.pointYColumn)) return false;
					if (!VerifyColumn("point Z component", table, ref this.pointIZIndex, this.pointZColumn)) return false;
					break;

				case GeoTypeEnum.LineString:

					FlushLine(table);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					if (!VerifyColumn("point X component", table, ref this.pointIXIndex, this.pointXColumn)) return false;
					if (!VerifyColumn("point Y component", table, ref this.pointIYIndex, this.pointYColumn)) return false;
					VerifyColumn("point Z component", table, ref this.pointIZIndex, this.pointZColumn);
					SetError(null);
					break;

				case GeoTypeEnum.Polygon:

					FlushLine(table);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					if (!VerifyColumn("point X component", table, ref this.pointIXIndex, this.pointXColumn)) return false;
					if (!VerifyColumn("point Y component", table, ref this.pointIYIndex, this.pointYColumn)) return false;
					VerifyColumn("point Z component", table, ref this.pointIZIndex, this.pointZColumn);
					SetError(null);
					break;

				case GeoTypeEnum.BoreholeDesurvey:
				{
					FlushLine(table);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					if (!VerifyColumn("DEPTH_M", table, ref this.depthIxIndex, this.depthColumn)) return false;
					if (!VerifyColumn("DIP_D", table, ref this.dipIxIndex, this.dipColumn)) return false;
					if (!VerifyColumn("AZIMUTH", table, ref this.dirIxIndex, this.directionColumn)) return false;

					// Layer.FromObject is given the ITable itself to find the layer from which the
					// linked layer is looked up.
					Layer sourceLayer = Layer.FromObject(table);
					if (sourceLayer == null) { SetError("Could not locate the attached layer of this table"); return false; }

					LayerSet top = sourceLayer.GetTopLevelLayerset();
					if (top == null) { SetError("Could not locate the top-level layers - cannot continue"); return false; }

					this.linkedLayerObject = top.Lookup(this.linkedLayer);
					if (linkedLayerObject == null) { SetError("Could not locate the linked layer - lookup failed"); return false; }

					if (linkedLayerObject.Data == null && !linkedLayerObject.Visible)
					{
						SetError("The linked layer has not been loaded and cannot be loaded at this time. Please show the layer in the geo-3D view to allow loading");
						return false;
					}

					if (linkedLayerObject.Data == null && linkedLayerObject?.Loader.Error != null)
					{
						SetError("The linked layer could not be loaded");
						return false;
					}

					int loadWait = 0;
					while (linkedLayerObject.Data == null)
					{
						Thread.Sleep(500);
						loadWait++;
						if (loadWait > 100)
						{
							SetError("Waited a long time for the load of the linked layer - but known failures have occured");
							return false;
						}
					}

					this.linkedTable = linkedLayerObject.Data as DataTable;
					if (linkedTable == null) { SetError("Linked layer does not contain or could not load tabular data"); return false; }

					linkedGeoColumnIndex = -1;
					for (int i = 0; i < linkedTable.Columns.Count; i++)
					{
						if (linkedTable.Columns[i].DataType == typeof(Geometry))
						{
							linkedGeoColumnIndex = i;
							break;
						}
					}
					if (linkedGeoColumnIndex == -1)
					{
						SetError("Linked table does not contain any geometry columns - cannot continue");
						return false;
					}

					linkedObjectIDIndex = linkedTable.Columns.IndexOf(StripQuotes(linkedObjectIDColumn));
					if (linkedObjectIDIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + linkedObjectIDColumn + "' in the linked layer");
						return false;
					}

					break;
				}

				case GeoTypeEnum.SegmentExtraction:
				{
					FlushLine(table);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					if (!VerifyColumn("DEPTH_M", table, ref this.depthIxIndex, this.depthColumn)) return false;
					if (!VerifyColumn("ToDepth", table, ref this.depthInIndex, this.depthToColumn)) return false;

					Layer sourceLayer = Layer.FromObject(table);
					if (sourceLayer == null) { SetError("Could not locate the attached layer of this table"); return false; }

					LayerSet top = sourceLayer.GetTopLevelLayerset();
					if (top == null) { SetError("Could not locate the top-level layers - cannot continue"); return false; }

					this.linkedLayerObject = top.Lookup(this.linkedLayer);
					if (linkedLayerObject == null) { SetError("Could not locate the linked layer - lookup failed"); return false; }

					if (linkedLayerObject.Data == null && !linkedLayerObject.Visible)
					{
						SetError("The linked layer has not been loaded and cannot be loaded at this time. Please show the layer in the geo-3D view to allow loading");
						return false;
					}

					if (linkedLayerObject.Data == null && linkedLayerObject?.Loader.Error != null)
					{
						SetError("The linked layer could not be loaded");
						return false;
					}

					int loadWait = 0;
					while (linkedLayerObject.Data == null)
					{
						Thread.Sleep(500);
						loadWait++;
						if (loadWait > 100)
						{
							SetError("Waited a long time for the load of the linked layer - but known failures have occured");
							return false;
						}
					}

					this.linkedTable = linkedLayerObject.Data as DataTable;
					if (linkedTable == null) { SetError("Linked layer does not contain or could not load tabular data"); return false; }

					linkedGeoColumnIndex = -1;
					for (int i = 0; i < linkedTable.Columns.Count; i++)
					{
						if (linkedTable.Columns[i].DataType == typeof(Geometry))
						{
							linkedGeoColumnIndex = i;
							break;
						}
					}
					if (linkedGeoColumnIndex == -1)
					{
						SetError("Linked table does not contain any geometry columns - cannot continue");
						return false;
					}

					linkedObjectIDIndex = linkedTable.Columns.IndexOf(StripQuotes(linkedObjectIDColumn));
					if (linkedObjectIDIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + linkedObjectIDColumn + "' in the linked layer");
						return false;
					}

					break;
				}

				case GeoTypeEnum.RadialLines:
				{
					FlushLine(table);

					if (objectIDColumnIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + objectIDColumn + "' - column names are case-sensitive");
						return false;
					}

					Layer sourceLayer = Layer.FromObject(table);
					if (sourceLayer == null) { SetError("Could not locate the attached layer of this table"); return false; }

					LayerSet top = sourceLayer.GetTopLevelLayerset();
					if (top == null)
					{
						SetError("Could not locate the top-level layers - cannot continue");
						return false;
					}

					linkedLayerObject = top.Lookup(this.linkedLayer);
					if (linkedLayerObject == null)
					{
						SetError("Could not locate the linked layer - lookup failed");
						return false;
					}


					if (!VerifyColumn("point X component", table, ref this.pointIXIndex, this.pointXColumn) ||
						!VerifyColumn("point Y component", table, ref this.pointIYIndex, this.pointYColumn))
					{
						bool pass = false;
						foreach (Tuple<string, string> item in pointColumnNames)
						{
							if (!VerifyColumn("point X component", table, ref this.pointIXIndex, item.Item1) ||
							!VerifyColumn("point Y component", table, ref this.pointIYIndex, item.Item2))
								continue;
							pointXColumn = item.Item1;
							pointYColumn = item.Item2;
							pass = true;
							break;
						}
						if (!pass) return false;
					}

					if (!VerifyColumn("point Z component", table, ref this.pointIZIndex, this.pointZColumn))
					{
						foreach (string item in zColumnNames)
						{
							if (!VerifyColumn("point Z component", table, ref this.pointIZIndex, item)) continue;
							pointZColumn = item;
							break;
						}
					}

					if (linkedLayerObject.Data == null && !linkedLayerObject.Visible)
					{
						SetError("The linked layer has not been loaded and cannot be loaded at this time. Please show the layer in the geo-3D view to allow loading");
						return false;
					}

					if (linkedLayerObject.Data == null && linkedLayerObject?.Loader.Error != null)
					{
						SetError("The linked layer could not be loaded");
						return false;
					}

					int loadWait = 0;
					while (linkedLayerObject.Data == null)
					{
						Thread.Sleep(500);
						loadWait++;
						if (loadWait > 100)
						{
							SetError("Waited a long time for the load of the linked layer - but known failures have occured");
							return false;
						}
					}

					this.linkedTable = linkedLayerObject.Data as DataTable;
					if (linkedTable == null) { SetError("Linked layer does not contain or could not load tabular data"); return false; }

					linkedGeoColumnIndex = -1;
					for (int i = 0; i < linkedTable.Columns.Count; i++)
					{
						if (linkedTable.Columns[i].DataType == typeof(Geometry))
						{
							linkedGeoColumnIndex = i;
							break;
						}
					}
					if (linkedGeoColumnIndex == -1)
					{
						SetError("Linked table does not contain any geometry columns - cannot continue");
						return false;
					}

					linkedObjectIDIndex = linkedTable.Columns.IndexOf(StripQuotes(linkedObjectIDColumn));
					if (linkedObjectIDIndex == -1)
					{
						SetError("Could not locate the OBJECTID column '" + linkedObjectIDColumn + "' in the linked layer");
						return false;
					}
					return true;
				}

				case GeoTypeEnum.Script:
					if (string.IsNullOrWhiteSpace(this.Script))
					{
						SetError("Could not generate geometry from the supplied script - Script is empty");
						return false;
					}

					// HasValue is the same test as the null comparison in the DataTable overload.
					if (this.scriptEngine == null || !scriptValue.HasValue)
					{
						this.scriptEngine = Layer.CreateScriptEngine();
					}

					try
					{
						scriptValue = Engine.PrepareScript(this.Script);
					}
					catch (Acornima.ParseErrorException pee)
					{
						this.SetError($"Could not interpret the script - parse error {pee.Message} (line {pee.LineNumber} col {pee.Column})");
						return false;
					}
					catch (Exception ex)
					{
						this.SetError($"Could not interpret the supplied script - error parsing the JavaScript: {ex.Message}");
						return false;
					}
					// A TableRowWrapper is registered under the same "scriptDataRow" name,
					// replacing any DataRowWrapper set there by an earlier DataTable setup.
					scriptTableRow = new Layer.TableRowWrapper(null);
					scriptEngine.SetValue(nameof(this.scriptDataRow), this.scriptTableRow);
					break;
			}
			return true;
		}

		/// <summary>
		/// Index of this table's object ID column, set by FlushLine in the grouped and linked
		/// cases; the builders compare its value between adjacent rows to find where a group ends.
		/// </summary>
		private int objectIDColumnIndex = -1;
		/// <summary>
		/// Resolves objectIDColumn to a DataTable index, -1 when absent; each caller decides
		/// whether -1 is an error.
		/// </summary>
		private void FlushLine(DataTable dt)
		{
			objectIDColumnIndex = dt.Columns.IndexOf(StripQuotes(objectIDColumn));
		}
		/// <summary>
		/// ITable form: a case-insensitive lookup whose result is stored in objectIDColumnIndex and
		/// also returned.
		/// </summary>
		private int FlushLine(ITable dt)
		{
			return objectIDColumnIndex = VerifyColumnExists(StripQuotes(objectIDColumn), ref dt);
		}

		/// <summary>
		/// Turns the raw dip into degrees relative to the reference: subtract horDipValue, flip the
		/// sign when dip grows downward, then convert from radians if UseDegrees is false. Example:
		/// raw 0.5 with offset 0, dip increasing up and radians gives 0.5 / π × 180 ≈ 28.65. Null
		/// or DBNull yields null.
		/// </summary>
		private System.Nullable<double> ExtractDip(DataRow dr)
		{
			object o = dr[this.dipIxIndex];
			if (o == null || o == DBNull.Value) return null;

			double rd = NumberFormatter.ObjectToDouble(o);
			// The offset is subtracted before the unit change, so it must be in the same unit as
			// the raw column.
			rd -= this.horDipValue;
			if (!this.dipIncreasesUp) rd = -rd;
			if (!this.useDegrees) rd = rd / Math.PI * 180;
			return rd;
		}

		/// <summary>
		/// Same pipeline for direction, using eastDirValue and a sign flip for clockwise angles.
		/// Example: raw 120, offset 90 and clockwise give 30, then -30 degrees.
		/// </summary>
		private System.Nullable<double> ExtractDirection(DataRow dr)
		{
			object o = dr[this.dirIxIndex];
			if (o == null || o == DBNull.Value) return null;

			double rd = NumberFormatter.ObjectToDouble(o);
			rd -= this.eastDirValue;
			if (this.directionClockwise) rd = -rd;
			if (!this.useDegrees) rd = rd / Math.PI * 180;
			return rd;
		}

		/// <summary>
		/// Start depth of the survey or segment as a double, or null when the cell is empty.
		/// </summary>
		private System.Nullable<double> ExtractDepth(DataRow dr)
		{
			object o = dr[this.depthIxIndex];
			if (o == null || o == DBNull.Value) return null;

			return NumberFormatter.ObjectToDouble(o);
		}

		/// <summary>
		/// End depth from the to-depth column. With DepthToCalculated the value is a length, so
		/// start 12.5 and value 3 give 15.5, and a null start yields null. An empty to-depth always
		/// yields null.
		/// </summary>
		private System.Nullable<double> ExtractEnd(DataRow dr, System.Nullable<double> depthstart)
		{
			object o = dr[this.depthInIndex];
			if (o == null || o == DBNull.Value) return null;

			if (this.depthIsCalculated)
			{
				if (depthstart == null) return null;
				return depthstart.Value + NumberFormatter.ObjectToDouble(o);
			}

			return NumberFormatter.ObjectToDouble(o);
		}

		/// <summary>
		/// Builds the geometry for one row from the indexes cached by Setup, which must have
		/// succeeded for the current GeoType. Null means no geometry for this row: the Default
		/// type, a grouped type still accumulating, or a linked row without a match. An empty
		/// Geometry means the row lacked required values.
		/// </summary>
		public Geometry ExtractGeometry(DataRow dr)
		{
			object o1;

			switch (geoType)
			{
                // Any unlisted value falls through to Default and gives null.
                default:
                case GeoTypeEnum.Default:
					return null;

				case GeoTypeEnum.Point:
					return ExtractPoint(dr);

				case GeoTypeEnum.Block:
					return ExtractBlock(dr);

				case GeoTypeEnum.Line:
					return ExtractLine(dr);

				case GeoTypeEnum.Triangle:
					return ExtractTriangle(dr);

				case GeoTypeEnum.TrianglePolygon:
					return ExtractTrianglePolygon(dr);

				case GeoTypeEnum.TriangleLineString:
					return ExtractTriangleLineString(dr);

				case GeoTypeEnum.WKT:
					o1 = dr[this.wktColumnIndex];
					if(o1 == System.DBNull.Value)
					{
						return new Geometry();
					}
					// The cell is converted with ToString, so its text is parsed as WKT.
					return Geometry.FromWKT(o1.ToString());

				case GeoTypeEnum.GeoDatabase:
					o1 = dr[this.wktColumnIndex];
					if (o1 == System.DBNull.Value)
					{
						return new Geometry();
					}
					// The cell is passed on with an as cast to byte[], so a value of another type
					// reaches FromShapefileBlob as null.
					return Geometry.FromShapefileBlob(o1 as byte[]);

				case GeoTypeEnum.TriangulatedSurfacePoints:
					return ExtractTriangulatedSurface(dr);

				case GeoTypeEnum.LineString:
					return ExtractLineString(dr);

				case GeoTypeEnum.Polygon:
					return ExtractPolygon(dr);

				case GeoTypeEnum.BoreholeDesurvey:
					return ExtractBorehole(dr);

				case GeoTypeEnum.SegmentExtraction:
					return ExtractSlice(dr);

				case GeoTypeEnum.RadialLines:
					return ExtractRadial(dr);

				case GeoTypeEnum.Circle:
					return ExtractCircle(dr);

                case GeoTypeEnum.Script:
                    return ExtractScriptGeometry(dr);
			}
		}

		/// <summary>
		/// Points the registered wrapper at dr, evaluates the prepared script and converts the
		/// completion value to a CLR object. Anything other than a Geometry throws
		/// SpatialVUException naming the row's position in its table.
		/// </summary>
		private Geometry ExtractScriptGeometry(DataRow dr)
		{
			scriptDataRow.Row = dr;
			var result = scriptEngine.Evaluate(scriptValue.Value).ToObject() as Geometry;
			if(result != null)
			{
				return result;
			}
			throw new SpatialVUException($"Error generating geometry from row index {dr.Table.Rows.IndexOf(dr)}: Script did not return a valid geometry type");
		}

		/// <summary>
		/// Reads the three vertices, using 0 for any vertex whose Z column is missing, and returns
		/// an open LineStringZ through them; any DBNull among the nine values gives an empty
		/// Geometry.
		/// </summary>
		private Geometry ExtractTriangleLineString(DataRow dr)
		{
			object o1 = dr[tri1IXIndex];
			object o2 = dr[tri1IYIndex];
			object o3 = tri1IZIndex == -1 ? 0 : dr[tri1IZIndex];
			object o4 = dr[tri2IXIndex];
			object o5 = dr[tri2IYIndex];
			object o6 = tri2IZIndex == -1 ? 0 : dr[tri2IZIndex];
			object o7 = dr[tri3IXIndex];
			object o8 = dr[tri3IYIndex];
			object o9 = tri3IZIndex == -1 ? 0 : dr[tri3IZIndex];

			if (o1 == System.DBNull.Value || o2 == System.DBNull.Value || o3 == System.DBNull.Value ||
				o4 == System.DBNull.Value || o5 == System.DBNull.Value || o6 == System.DBNull.Value ||
				o7 == System.DBNull.Value || o8 == System.DBNull.Value || o9 == System.DBNull.Value)

			{
				return new Geometry();
			}

			SPoint3D sp1 = new SPoint3D(NumberFormatter.ObjectToDouble(o1), NumberFormatter.ObjectToDouble(o2), NumberFormatter.ObjectToDouble(o3));
			SPoint3D sp2 = new SPoint3D(NumberFormatter.ObjectToDouble(o4), NumberFormatter.ObjectToDouble(o5), NumberFormatter.ObjectToDouble(o6));
			SPoint3D sp3 = new SPoint3D(NumberFormatter.ObjectToDouble(o7), NumberFormatter.ObjectToDouble(o8), NumberFormatter.ObjectToDouble(o9));

			return new LineStringZ(new SPoint3D[] { sp1, sp2, sp3 });
		}

		private Geometry ExtractTrianglePolygon(DataRow dr)
		{
			object o1 = dr[tri1IXIndex];
			object o2 = dr[tri1IYIndex];
			object o3 = tri1IZIndex == -1 ? 0 : dr[tri1IZIndex];
			object o4 = dr[tri2IXIndex];
			object o5 = dr[tri2IYIndex];
			object o6 = tri2IZIndex == -1 ? 0 : dr[tri2IZIndex];
			object o7 = dr[tri3IXIndex];
			object o8 = dr[tri3IYIndex];
			object o9 = tri3IZIndex == -1 ? 0 : dr[tri3IZIndex];

			if (o1 == System.DBNull.Value || o2 == System.DBNull.Value || o3 == System.DBNull.Value ||
				o4 == System.DBNull.Value || o5 == System.DBNull.Value || o6 == System.DBNull.Value ||
				o7 == System.DBNull.Value || o8 == System.DBNull.Value || o9 == System.DBNull.Value)

			{
				return new Geometry();
			}

			SPoint3D sp1 = new SPoint3D(NumberFormatter.ObjectToDouble(o1), NumberFormatter.ObjectToDouble(o2), NumberFormatter.ObjectToDouble(o3));
			SPoint3D sp2 = new SPoint3D(NumberFormatter.ObjectToDouble(o4), NumberFormatter.ObjectToDouble(o5), NumberFormatter.ObjectToDouble(o6));
			SPoint3D sp3 = new SPoint3D(NumberFormatter.ObjectToDouble(o7), NumberFormatter.ObjectToDouble(o8), NumberFormatter.ObjectToDouble(o9));

			// The ring repeats sp1 at the end, giving four points, so the polygon is closed.
			return new PolygonZ(new LineStringZ[] { new LineStringZ(new SPoint3D[] { sp1, sp2, sp3, sp1 }) });
		}


		private Geometry ExtractTriangle(DataRow dr)
		{
			object o1 = dr[tri1IXIndex];
			object o2 = dr[tri1IYIndex];
			object o3 = tri1IZIndex == -1 ? 0 : dr[tri1IZIndex];
			object o4 = dr[tri2IXIndex];
			object o5 = dr[tri2IYIndex];
			object o6 = tri2IZIndex == -1 ? 0 : dr[tri2IZIndex];
			object o7 = dr[tri3IXIndex];
			object o8 = dr[tri3IYIndex];
			object o9 = tri3IZIndex == -1 ? 0 : dr[tri3IZIndex];

			if (o1 == System.DBNull.Value || o2 == System.DBNull.Value || o3 == System.DBNull.Value ||
				o4 == System.DBNull.Value || o5 == System.DBNull.Value || o6 == System.DBNull.Value ||
				o7 == System.DBNull.Value || o8 == System.DBNull.Value || o9 == System.DBNull.Value)

			{
				return new Geometry();
			}

			// A TinZ holding one facet made from the three vertices.
			TinZ tz = new TinZ();

			tz.AddFacet(new SPoint3D(
						NumberFormatter.ObjectToDouble(o1),
						NumberFormatter.ObjectToDouble(o2),
						NumberFormatter.ObjectToDouble(o3)),
						new SPoint3D(
						NumberFormatter.ObjectToDouble(o4),
						NumberFormatter.ObjectToDouble(o5),
						NumberFormatter.ObjectToDouble(o6)),
						new SPoint3D(
						NumberFormatter.ObjectToDouble(o7),
						NumberFormatter.ObjectToDouble(o8),
						NumberFormatter.ObjectToDouble(o9)));

			return tz;
		}

		/// <summary>
		/// Two-point LineStringZ from the start and end columns; an end whose Z index is negative
		/// gets Z 0.
		/// </summary>
		private Geometry ExtractLine(DataRow dr)
		{
			object o1, o2, o3, o4, o5, o6;

			o1 = dr[linesIX1Index];
			o2 = dr[linesIY1Index]; 
			o3 = 0;
			if (linesIZ1Index >= 0)
			{
				o3 = dr[linesIZ1Index]; // Z is optional
			}
			o4 = dr[linesIX2Index];
			o5 = dr[linesIY2Index];
			o6 = 0;
			if (linesIZ2Index >= 0)
			{
				o6 = dr[linesIZ2Index];
			}
			if (o1 == System.DBNull.Value ||
				o2 == System.DBNull.Value ||
				o3 == System.DBNull.Value ||
				o4 == System.DBNull.Value ||
				o5 == System.DBNull.Value ||
				o6 == System.DBNull.Value)
			{
				return new Geometry();
			}

			SPoint3D origin = new SPoint3D(
				NumberFormatter.ObjectToDouble(o1),
				NumberFormatter.ObjectToDouble(o2),
				NumberFormatter.ObjectToDouble(o3));
			SPoint3D point = new SPoint3D(
				NumberFormatter.ObjectToDouble(o4),
				NumberFormatter.ObjectToDouble(o5),
				NumberFormatter.ObjectToDouble(o6));

			return new LineStringZ(new SPoint3D[] {origin, point});
		}

		/// <summary>
		/// Without a Z column this returns a 2D Point; with one, a PointZ in which an empty or
		/// DBNull Z becomes 0. Missing X or Y gives an empty Geometry in both cases.
		/// </summary>
		private Geometry ExtractPoint(DataRow dr)
		{
			if (pointIZIndex == -1)
			{
				object ox = dr[pointIXIndex];
				object oy = dr[pointIYIndex];

				if (ox == System.DBNull.Value || ox == string.Empty ||
					oy == System.DBNull.Value || oy == string.Empty)
				{
					return new Geometry();
				}

				return new Point(new SPoint2D(
					NumberFormatter.ObjectToDouble(ox),
					NumberFormatter.ObjectToDouble(oy)));
			}

			// We will only check the points, not the z - we allow missing z columns.
			object o1 = dr[pointIXIndex];
			object o2 = dr[pointIYIndex];
			object o3 = dr[pointIZIndex];

			if (o3 == string.Empty || o3 == System.DBNull.Value)
			{
				o3 = 0;
			}
			if (o1 == System.DBNull.Value ||
				o1 == string.Empty ||
				o2 == System.DBNull.Value ||
				o2 == string.Empty ||
				o3 == System.DBNull.Value ||
				o3 == string.Empty)
			{
				// z = empty is not a failure, just set to zero and draw the point, but other values as missing will result in no point
				return new Geometry();
			}

			return new PointZ(new SPoint3D(
				NumberFormatter.ObjectToDouble(o1),
				NumberFormatter.ObjectToDouble(o2),
				NumberFormatter.ObjectToDouble(o3)));
		}

		/// <summary>
		/// BlockZ from a centre and three sizes. Only the centre values are tested for DBNull; the
		/// sizes go straight to NumberFormatter.ObjectToDouble.
		/// </summary>
		private Geometry ExtractBlock(DataRow dr)
		{
			object o1, o2, o3, o4, o5, o6;

			o1 = dr[this.pointIXIndex];
			o2 = dr[this.pointIYIndex];
			o3 = dr[this.pointIZIndex];
			o4 = dr[this.sizeInXIndex];
			o5 = dr[this.sizeInYIndex];
			o6 = dr[this.sizeInZIndex];

			
			if (o1 == System.DBNull.Value ||
				o2 == System.DBNull.Value ||
				o3 == System.DBNull.Value)
			{
				return new Geometry();
			}

			return new BlockZ(new SPoint3D(
				NumberFormatter.ObjectToDouble(o1),
				NumberFormatter.ObjectToDouble(o2),
				NumberFormatter.ObjectToDouble(o3)),
				NumberFormatter.ObjectToDouble(o4),
				NumberFormatter.ObjectToDouble(o5),
				NumberFormatter.ObjectToDouble(o6));
		}

		/// <summary>
		/// Turns a radius in projected distance units into an ellipse in the X/Y coordinate space,
		/// because one coordinate unit can span different distances east and north.
		/// </summary>
		private Geometry ExtractCircle(DataRow dr)
		{
			object o1 = dr[this.pointIXIndex];
			object o2 = dr[this.pointIYIndex];
			object o3 = dr[this.radiusInIndex];

			if (o1 == System.DBNull.Value ||
				o2 == System.DBNull.Value ||
				o3 == System.DBNull.Value)
			{
				return new Geometry();
			}

			double rad = NumberFormatter.ObjectToDouble(o3);

            double dLon = NumberFormatter.ObjectToDouble(o1);
            double dLat = NumberFormatter.ObjectToDouble(o2);
            // The projection comes from the engine of the layer that Layer.FromObject finds for
            // this row.
            var cdt = Layer.FromObject(dr).Engine.ProjectionData;
            var orig = cdt.PointToCartesian(new SPoint3D(dLon, dLat, 0));
            // Steps of 0.1 east and north are projected and measured, then multiplied by 10 to
            // give distance per coordinate unit. Example: if 0.1 east spans 8000 and 0.1 north
            // spans 11000, scaleLon is 80000 and scaleLat 110000, so radius 400 gives semi-axes
            // 0.005 and about 0.0036.
            var right = cdt.PointToCartesian(new SPoint3D(dLon + 0.1, dLat, 0));
            var up = cdt.PointToCartesian(new SPoint3D(dLon, dLat + 0.1, 0));
            double scaleLon = orig.DistanceTo(right) * 10;
            double scaleLat = orig.DistanceTo(up) * 10;

            // The axis vectors lie along X and Y with lengths radius divided by scale, centred on
            // the row's point.
            return new Ellipse(new SPoint2D(dLon,dLat), new SPoint2D(rad/scaleLon, 0), new SPoint2D(0, rad/scaleLat));
		}

		/// <summary>
		/// Points gathered for the current surface group; Setup resets it to null.
		/// </summary>
		private MultiPointZ pointSet = null;
		/// <summary>
		/// Adds one point per row to pointSet and returns null until the group ends. A group ends
		/// at the last table row or when the next row's object ID differs, and its points are then
		/// triangulated with up vector (0,0,1) and the set cleared. Example: IDs A, A, A, B, B give
		/// null, null, A's surface from three points, null, then B's surface from two.
		/// </summary>
		private Geometry ExtractTriangulatedSurface(DataRow dr)
		{
			// The cast to object makes this a reference test, bypassing any == operator the
			// geometry type defines.
			if ((object)pointSet == null) { pointSet = new MultiPointZ(); }

			object o = objectIDColumnIndex == -1 ?
					null :
					dr[objectIDColumnIndex];

			object o1 = dr[pointIXIndex];
			object o2 = dr[pointIYIndex];
			object o3 = dr[pointIZIndex];

			// A row with any DBNull coordinate adds no point but still takes part in the group-end
			// test below.
			if (o1 != System.DBNull.Value &&
				o2 != System.DBNull.Value &&
				o3 != System.DBNull.Value)
			{
				pointSet.AddPoint(new PointZ(
					new SPoint3D(
						NumberFormatter.ObjectToDouble(o1),
						NumberFormatter.ObjectToDouble(o2),
						NumberFormatter.ObjectToDouble(o3))));
			}

			// The position comes from IndexOf on every call, so dr must belong to a table, and
			// that position picks the lookahead row.
			int ixer = dr.Table.Rows.IndexOf(dr);
			if (ixer == (dr.Table.Rows.Count - 1))
			{
				// End of table
				Geometry result = Geometry.BuildTinFromPoints(pointSet, new SPoint3D(0,0,1));
				pointSet = null;
				return result;
			}
			else
			{
				// Reads the following row's ID to decide whether this row closes the group.
				object o0 = objectIDColumnIndex == -1 ? null : dr.Table.Rows[ixer + 1][objectIDColumnIndex];
				// Two null IDs, which is what every row sees when there is no ID column, count as
				// the same group; otherwise Equals is tried in either direction.
				if ((o0 == null && o == null) || // both null
					(o0 != null && o0.Equals(o)) || // both not null - equals with first
					(o != null && o.Equals(o0)))// both not null - equals with second
				{
					// Keep accumulating
					return null;
				}
				Geometry result = Geometry.BuildTinFromPoints(pointSet, new SPoint3D(0, 0, 1));
				pointSet = null;
				return result;
			}
		}

		/// <summary>
		/// Accumulators for LineString and Polygon groups: the 2D one is used when there is no Z
		/// column, the Z one otherwise, and only one of them is active in a pass.
		/// </summary>
		private LineString lineStringAccumulator;
		private LineStringZ linezAccumulator;
		/// <summary>
		/// Adds this row's point to the active accumulator and returns null while the next row has
		/// the same object ID. At a change of ID or at the last row it returns the accumulated line
		/// and clears it for the next group. Example: IDs 7, 7, 9 return null, a two-point line,
		/// then a one-point line.
		/// </summary>
		private Geometry ExtractLineString(DataRow dr)
		{
			if (pointIZIndex == -1)
			{
				if (lineStringAccumulator == null) { lineStringAccumulator = new LineString(); }
			}
			else
			{
				if (linezAccumulator == null) { linezAccumulator = new LineStringZ(); }
			}

			object o = objectIDColumnIndex == -1 ?
					null :
					dr[objectIDColumnIndex];

			object o1 = dr[pointIXIndex];
			object o2 = dr[pointIYIndex];

			if (o1 != System.DBNull.Value &&
				o2 != System.DBNull.Value &&
				o2 != System.DBNull.Value)
			{
				if (pointIZIndex == -1)
				{
					lineStringAccumulator.Add(new SPoint2D(
							NumberFormatter.ObjectToDouble(o1),
							NumberFormatter.ObjectToDouble(o2)));
				}
				else
				{
					object o3 = dr[pointIZIndex];
					// In Z mode a row whose Z is DBNull is skipped entirely instead of getting Z
					// 0.
					if (o3 != System.DBNull.Value)
					{
						linezAccumulator.Add(new SPoint3D(
							NumberFormatter.ObjectToDouble(o1),
							NumberFormatter.ObjectToDouble(o2),
							NumberFormatter.ObjectToDouble(o3)));
					}
				}
			}

			int ixer = dr.Table.Rows.IndexOf(dr);
			// The last table row always closes the current group, whatever its ID.
			if (ixer == (dr.Table.Rows.Count - 1))
			{
				// End of table
				Geometry ls;
				if (pointIZIndex == -1)
				{
					ls = lineStringAccumulator;
					lineStringAccumulator = null;
				}
				else
				{
					ls = linezAccumulator;
					linezAccumulator = null;
				}
				return ls;
			}
			else
			{
				object o0 = objectIDColumnIndex == -1 ? null : dr.Table.Rows[ixer + 1][objectIDColumnIndex];
				// The next row's ID value is compared with Equals; Setup requires the ID column
				// for this type.
				if (o0.Equals(o))
				{
					// Keep accumulating
					return null;
				}
				Geometry ls;
				if (pointIZIndex == -1)
				{
					ls = lineStringAccumulator;
					lineStringAccumulator = null;
				}
				else
				{
					ls = linezAccumulator;
					linezAccumulator = null;
				}
				return ls;
			}
		}

		/// <summary>
		/// Same grouping as ExtractLineString, but each finished group becomes the single ring of a
		/// Polygon or PolygonZ. The ring is used as accumulated, with no closing point added here.
		/// </summary>
		private Geometry ExtractPolygon(DataRow dr)
		{
			if (pointIZIndex == -1)
			{
				if (lineStringAccumulator == null) { lineStringAccumulator = new LineString(); }
			}
			else
			{
				if (linezAccumulator == null) { linezAccumulator = new LineStringZ(); }
			}

			object o = objectIDColumnIndex == -1 ?
					null :
					dr[objectIDColumnIndex];

			object o1 = dr[pointIXIndex];
			object o2 = dr[pointIYIndex];

			if (o1 != System.DBNull.Value &&
				o2 != System.DBNull.Value &&
				o2 != System.DBNull.Value)
			{
				if (pointIZIndex == -1)
				{
					lineStringAccumulator.Add(new SPoint2D(
							NumberFormatter.ObjectToDouble(o1),
							NumberFormatter.ObjectToDouble(o2)));
				}
				else
				{
					object o3 = dr[pointIZIndex];
					if (o3 != System.DBNull.Value)
					{
						linezAccumulator.Add(new SPoint3D(
							NumberFormatter.ObjectToDouble(o1),
							NumberFormatter.ObjectToDouble(o2),
							NumberFormatter.ObjectToDouble(o3)));
					}
				}
			}

			int ixer = dr.Table.Rows.IndexOf(dr);
			if (ixer == (dr.Table.Rows.Count - 1))
			{
				// End of table
				Geometry poly;
				if(pointIZIndex == -1)
				{
					poly = new Polygon(new LineString[] { lineStringAccumulator });
					lineStringAccumulator = null;
				}
				else
				{
					poly = new PolygonZ(new LineStringZ[] { linezAccumulator });
					linezAccumulator = null;
				}
				
				return poly;
			}
			else
			{
				object o0 = objectIDColumnIndex == -1 ? null : dr.Table.Rows[ixer + 1][objectIDColumnIndex];
				if (o0.Equals(o))
				{
					// Keep accumulating
					return null;
				}
				Geometry poly;
				if(pointIZIndex == -1)
				{
					poly = new Polygon(new LineString[] { lineStringAccumulator });
					lineStringAccumulator = null;
				}
				else
				{
					poly = new PolygonZ(new LineStringZ[] { linezAccumulator });
					linezAccumulator = null;
				}
				return poly;
			}
		}

		/// <summary>
		/// Cuts a piece out of the linked geometry whose ID matches this row. The filter quotes the
		/// ID as a string literal and doubles any single quote, so ID AB'1 gives
		/// [OBJECTID]='AB''1'. With both depths present the result is SegmentAtLocation(from, to);
		/// otherwise the whole linked geometry is returned, and no match returns null.
		/// </summary>
		private Geometry ExtractSlice(DataRow dr)
		{
			object triggerValue = this.objectIDColumnIndex == -1 ? null : dr[objectIDColumnIndex];

			DataRow[] intersectTable = this.linkedTable.Select("[" + StripQuotes(linkedObjectIDColumn) + "]='" + triggerValue.ToString().Replace("'", "''") + "'");
			if (intersectTable == null || intersectTable.Length == 0)
			{
				return null;
			}

			// When several linked rows match, the last is used; ExtractBorehole takes the first
			// instead.
			Geometry source = intersectTable[intersectTable.Length - 1][linkedGeoColumnIndex] as Geometry;
			System.Nullable<double> d1 = ExtractDepth(dr);
			System.Nullable<double> d2 = ExtractEnd(dr, d1);

			if (d2 != null && d1 != null)
			{
				return source.SegmentAtLocation(d1.Value, d2.Value);
			}
			return source;
		}

		/// <summary>
		/// Builds a line from the centroid of the matching linked geometry to this row's point. Two
		/// 2D points give a LineString, an empty geometry on either side gives an empty Geometry,
		/// and any other mix is lifted to 3D with Project3D and joined as a LineStringZ.
		/// </summary>
		private Geometry ExtractRadial(DataRow dr)
		{
			object triggerValue = this.objectIDColumnIndex == -1 ? null : dr[objectIDColumnIndex];

			DataRow[] intersectTable = this.linkedTable.Select("[" + StripQuotes(linkedObjectIDColumn) + "]='" + triggerValue.ToString().Replace("'", "''") + "'");
			if (intersectTable == null || intersectTable.Length == 0)
			{
				return null;
			}

			Geometry source = intersectTable[intersectTable.Length - 1][linkedGeoColumnIndex] as Geometry;
			// Centroid reduces any linked shape, line or polygon, to a single point before
			// joining.
			source = source.Centroid();

			Geometry target = ExtractPoint(dr);

			if (target is Point && source is Point)
			{
				return new LineString(new Point[] { source as Point, target as Point });
			}

			if (target.GeometryCode == 0 || source.GeometryCode == 0)
			{
				return new Geometry();
			}

			return new LineStringZ(new PointZ[] { source.Project3D() as PointZ, target.Project3D() as PointZ });
		}

		/// <summary>
		/// Desurvey state for the object ID being read. It is created on the first row of a group
		/// and cleared when a group ends before the table's last row, and by Setup.
		/// </summary>
		private Borehole borehole;
		/// <summary>
		/// Builds one drill trace per run of equal object IDs. The first row of a run takes the
		/// collar from the centroid of the first matching linked row; each row with dip, direction
		/// and depth adds an AngleSurvey, and the trace is returned as a line string at the run's
		/// last row. Example: IDs H1, H1, H2 give null, H1's trace from two surveys, then H2's
		/// trace.
		/// </summary>
		private Geometry ExtractBorehole(DataRow dr)
		{
			object triggerValue = this.objectIDColumnIndex == -1 ? null : dr[objectIDColumnIndex];

			if (borehole == null)
			{
				// No linked match returns null without creating borehole, so the next row with the
				// same ID tries the lookup again.
				DataRow[] intersectTable = this.linkedTable.Select("[" + StripQuotes(linkedObjectIDColumn) + "]='" + triggerValue.ToString().Replace("'", "''") + "'");
				if (intersectTable == null || intersectTable.Length == 0)
				{
					return null;
				}
				borehole = new Borehole();
				Geometry boreholeCollar = intersectTable[0][linkedGeoColumnIndex] as Geometry;
				borehole.Collar = boreholeCollar.Centroid().UnderlyingPoint;
			}

			System.Nullable<double> dip = ExtractDip(dr);
			System.Nullable<double> dir = ExtractDirection(dr);
			System.Nullable<double> depth = ExtractDepth(dr);
			if (dip != null && dir != null && depth != null)
			{
				// AngleSurvey takes depth, then direction, then dip. A row missing any of them
				// adds no survey but still takes part in the group-end test.
				borehole.Add(new AngleSurvey(depth.Value, dir.Value, dip.Value));
			}

			// Test to see if this is the last point for this ID
			//
			int ixer = dr.Table.Rows.IndexOf(dr);
			if (ixer == (dr.Table.Rows.Count - 1))
			{
				// End of table
				return borehole.ToLineString();
			}
			else
			{
				object oiter = this.objectIDColumnIndex == -1 ? null : dr.Table.Rows[ixer + 1][objectIDColumnIndex];
				if (oiter.Equals(triggerValue))
				{
					// Keep accumulating
					return null;
				}
				Geometry result = borehole.ToLineString();
				borehole = null;
				return result;
			}
		}

		/// <summary>
		/// IRow versions of the survey readers, with the same offset, sign and unit steps as the
		/// DataRow ones but reading through dr.Item.
		/// </summary>
		private System.Nullable<double> ExtractDip(IRow dr)
		{
			object o = dr.Item[this.dipIxIndex];
			if (o == null || o == DBNull.Value) return null;

			double rd = NumberFormatter.ObjectToDouble(o);
			rd -= this.horDipValue;
			if (!this.dipIncreasesUp) rd = -rd;
			if (!this.useDegrees) rd = rd / Math.PI * 180;
			return rd;
		}

		private System.Nullable<double> ExtractDirection(IRow dr)
		{
			object o = dr.Item[this.dirIxIndex];
			if (o == null || o == DBNull.Value) return null;

			double rd = NumberFormatter.ObjectToDouble(o);
			rd -= this.eastDirValue;
			if (this.directionClockwise) rd = -rd;
			if (!this.useDegrees) rd = rd / Math.PI * 180;
			return rd;
		}

		private System.Nullable<double> ExtractDepth(IRow dr)
		{
			object o = dr.Item[this.depthIxIndex];
			if (o == null || o == DBNull.Value) return null;

			return NumberFormatter.ObjectToDouble(o);
		}

		/// <summary>
		/// Same rule as the DataRow ExtractEnd: a calculated to-depth is added to the start, and an
		/// empty cell or missing start yields null.
		/// </summary>
		private System.Nullable<double> ExtractEnd(IRow dr, System.Nullable<double> depthstart)
		{
			object o = dr.Item[this.depthInIndex];
			if (o == null || o == DBNull.Value) return null;

			if (this.depthIsCalculated)
			{
				if (depthstart == null) return null;
				double result = depthstart.Value + NumberFormatter.ObjectToDouble(o);
				return result;
			}

			return NumberFormatter.ObjectToDouble(o);
		}

		/// <summary>
		/// IRow twin of ExtractGeometry, using the indexes from Setup(ITable) and the same rules
		/// for null versus empty Geometry.
		/// </summary>
		public Geometry ExtractGeometry(BrireLix.Spatial.Tabular.IRow dr)
		{
			object o1;

			switch (geoType)
			{
                default:
                case GeoTypeEnum.Default:
					return null;

				case GeoTypeEnum.Point:
					return ExtractPoint(dr);

				case GeoTypeEnum.Block:
					return ExtractBlock(dr);

				case GeoTypeEnum.Line:
					return ExtractLine(dr);

				case GeoTypeEnum.Triangle:
					return ExtractTriangle(dr);

				case GeoTypeEnum.TrianglePolygon:
					return ExtractTrianglePolygon(dr);

				case GeoTypeEnum.TriangleLineString:
					return ExtractTriangleLineString(dr);

				case GeoTypeEnum.WKT:
					o1 = dr.Item[this.wktColumnIndex];
					if (o1 == System.DBNull.Value)
					{
						return new Geometry();
					}
					return Geometry.FromWKT(o1.ToString());

				case GeoTypeEnum.GeoDatabase:
					o1 = dr.Item[this.wktColumnIndex];
					if (o1 == System.DBNull.Value)
					{
						return new Geometry();
					}
					return Geometry.FromShapefileBlob(o1 as byte[]);

				case GeoTypeEnum.TriangulatedSurfacePoints:
					return ExtractTriangulatedSurface(dr);

				case GeoTypeEnum.LineString:
					return ExtractLineString(dr);

				case GeoTypeEnum.Polygon:
					return ExtractPolygon(dr);

				case GeoTypeEnum.BoreholeDesurvey:
					return ExtractBorehole(dr);

				case GeoTypeEnum.SegmentExtraction:
					return ExtractSlice(dr);

				case GeoTypeEnum.RadialLines:
					return ExtractRadial(dr);

				case GeoTypeEnum.Circle:
					return ExtractCircle(dr);

                case GeoTypeEnum.Script:
                    return ExtractScriptGeometry(dr);
			}
		}
		/// <summary>
		/// Same as the DataRow version but through scriptTableRow, and the reported row index comes
		/// from dr.Index.
		/// </summary>
		private Geometry ExtractScriptGeometry(BrireLix.Spatial.Tabular.IRow dr)
		{
			scriptTableRow.Row = dr;
			var result = scriptEngine.Evaluate(scriptValue.Value).ToObject() as Geometry;
			if (result != null)
			{
				return result;
			}
			throw new SpatialVUException($"Error generating geometry from row index {dr.Index}: Script did not return a valid geometry type");
		}
		private Geometry ExtractTriangleLineString(IRow dr)
		{
			object o1 = dr.Item[tri1IXIndex];
			object o2 = dr.Item[tri1IYIndex];
			// The object casts give both branches of the conditional the type object, so the 0 is
			// boxed as an int.
			object o3 = tri1IZIndex == -1 ? 0 : (object)dr.Item[tri1IZIndex];
			object o4 = dr.Item[tri2IXIndex];
			object o5 = dr.Item[tri2IYIndex];
			object o6 = tri2IZIndex == -1 ? 0 : (object)dr.Item[tri2IZIndex];
			object o7 = dr.Item[tri3IXIndex];
			object o8 = dr.Item[tri3IYIndex];
			object o9 = tri3IZIndex == -1 ? 0 : (object)dr.Item[tri3IZIndex];

			if (o1 == System.DBNull.Value || o2 == System.DBNull.Value || o3 == System.DBNull.Value ||
				o4 == System.DBNull.Value || o5 == System.DBNull.Value || o6 == System.DBNull.Value ||
				o7 == System.DBNull.Value || o8 == System.DBNull.Value || o9 == System.DBNull.Value)

			{
				return new Geometry();
			}

			SPoint3D sp1 = new SPoint3D(NumberFormatter.ObjectToDouble(o1), NumberFormatter.ObjectToDouble(o2), NumberFormatter.ObjectToDouble(o3));
			SPoint3D sp2 = new SPoint3D(NumberFormatter.ObjectToDouble(o4), NumberFormatter.ObjectToDouble(o5), NumberFormatter.ObjectToDouble(o6));
			SPoint3D sp3 = new SPoint3D(NumberFormatter.ObjectToDouble(o7), NumberFormatter.ObjectToDouble(o8), NumberFormatter.ObjectToDouble(o9));

			return new LineStringZ(new SPoint3D[] { sp1, sp2, sp3 });
		}

		private Geometry ExtractTrianglePolygon(IRow dr)
		{
			object o1 = dr.Item[tri1IXIndex];
			object o2 = dr.Item[tri1IYIndex];
			object o3 = tri1IZIndex == -1 ? 0 : (object)dr.Item[tri1IZIndex];
			object o4 = dr.Item[tri2IXIndex];
			object o5 = dr.Item[tri2IYIndex];
			object o6 = tri2IZIndex == -1 ? 0 : (object)dr.Item[tri2IZIndex];
			object o7 = dr.Item[tri3IXIndex];
			object o8 = dr.Item[tri3IYIndex];
			object o9 = tri3IZIndex == -1 ? 0 : (object)dr.Item[tri3IZIndex];

			if (o1 == System.DBNull.Value || o2 == System.DBNull.Value || o3 == System.DBNull.Value ||
				o4 == System.DBNull.Value || o5 == System.DBNull.Value || o6 == System.DBNull.Value ||
				o7 == System.DBNull.Value || o8 == System.DBNull.Value || o9 == System.DBNull.Value)

			{
				return new Geometry();
			}

			SPoint3D sp1 = new SPoint3D(NumberFormatter.ObjectToDouble(o1), NumberFormatter.ObjectToDouble(o2), NumberFormatter.ObjectToDouble(o3));
			SPoint3D sp2 = new SPoint3D(NumberFormatter.ObjectToDouble(o4), NumberFormatter.ObjectToDouble(o5), NumberFormatter.ObjectToDouble(o6));
			SPoint3D sp3 = new SPoint3D(NumberFormatter.ObjectToDouble(o7), NumberFormatter.ObjectToDouble(o8), NumberFormatter.ObjectToDouble(o9));

			return new PolygonZ(new LineStringZ[] { new LineStringZ(new SPoint3D[] { sp1, sp2, sp3, sp1 }) });
		}

		private Geometry ExtractTriangle(IRow dr)
		{
			object o1 = dr.Item[tri1IXIndex];
			object o2 = dr.Item[tri1IYIndex];
			object o3 = tri1IZIndex == -1 ? 0 : (object)dr.Item[tri1IZIndex];
			object o4 = dr.Item[tri2IXIndex];
			object o5 = dr.Item[tri2IYIndex];
			object o6 = tri2IZIndex == -1 ? 0 : (object)dr.Item[tri2IZIndex];
			object o7 = dr.Item[tri3IXIndex];
			object o8 = dr.Item[tri3IYIndex];
			object o9 = tri3IZIndex == -1 ? 0 : (object)dr.Item[tri3IZIndex];

			if (o1 == System.DBNull.Value || o2 == System.DBNull.Value || o3 == System.DBNull.Value ||
				o4 == System.DBNull.Value || o5 == System.DBNull.Value || o6 == System.DBNull.Value ||
				o7 == System.DBNull.Value || o8 == System.DBNull.Value || o9 == System.DBNull.Value)

			{
				return new Geometry();
			}

			TinZ tz = new TinZ();

			tz.AddFacet(new SPoint3D(
						NumberFormatter.ObjectToDouble(o1),
						NumberFormatter.ObjectToDouble(o2),
						NumberFormatter.ObjectToDouble(o3)),
						new SPoint3D(
						NumberFormatter.ObjectToDouble(o4),
						NumberFormatter.ObjectToDouble(o5),
						NumberFormatter.ObjectToDouble(o6)),
						new SPoint3D(
						NumberFormatter.ObjectToDouble(o7),
						NumberFormatter.ObjectToDouble(o8),
						NumberFormatter.ObjectToDouble(o9)));

			return tz;
		}

		private Geometry ExtractLine(IRow dr)
		{
			object o1, o2, o3, o4, o5, o6;

			o1 = dr.Item[linesIX1Index];
			o2 = dr.Item[linesIY1Index];
			o3 = 0;
			if (linesIZ1Index >= 0)
			{
				o3 = dr.Item[linesIZ1Index]; // Z is optional
			}
			o4 = dr.Item[linesIX2Index];
			o5 = dr.Item[linesIY2Index];
			o6 = 0;
			if (linesIZ2Index >= 0)
			{
				o6 = dr.Item[linesIZ2Index];
			}
			if (o1 == System.DBNull.Value ||
				o2 == System.DBNull.Value ||
				o3 == System.DBNull.Value ||
				o4 == System.DBNull.Value ||
				o5 == System.DBNull.Value ||
				o6 == System.DBNull.Value)
			{
				return new Geometry();
			}

			SPoint3D origin = new SPoint3D(
				NumberFormatter.ObjectToDouble(o1),
				NumberFormatter.ObjectToDouble(o2),
				NumberFormatter.ObjectToDouble(o3));
			SPoint3D point = new SPoint3D(
				NumberFormatter.ObjectToDouble(o4),
				NumberFormatter.ObjectToDouble(o5),
				NumberFormatter.ObjectToDouble(o6));

			return new LineStringZ(new SPoint3D[] { origin, point });
		}

		/// <summary>
		/// Same rules as the DataRow ExtractPoint, reading values through dr.Item.
		/// </summary>
		private Geometry ExtractPoint(IRow dr)
		{
			if (pointIZIndex == -1)
			{
				object ox = dr.Item[pointIXIndex];
				object oy = dr.Item[pointIYIndex];

				if (ox == System.DBNull.Value || ox == string.Empty ||
					oy == System.DBNull.Value || oy == string.Empty)
				{
					return new Geometry();
				}

				return new Point(new SPoint2D(
					NumberFormatter.ObjectToDouble(ox),
					NumberFormatter.ObjectToDouble(oy)));
			}

			// We will only check the points, not the z - we allow missing z columns.
			object o1 = dr.Item[pointIXIndex];
			object o2 = dr.Item[pointIYIndex];
			object o3 = dr.Item[pointIZIndex];

			if (o3 == string.Empty || o3 == System.DBNull.Value)
			{
				o3 = 0;
			}
			if (o1 == System.DBNull.Value ||
				o1 == string.Empty ||
				o2 == System.DBNull.Value ||
				o2 == string.Empty ||
				o3 == System.DBNull.Value ||
				o3 == string.Empty)
			{
				// z = empty is not a failure, just set to zero and draw the point, but other values as missing will result in no point
				return new Geometry();
			}

			return new PointZ(new SPoint3D(
				NumberFormatter.ObjectToDouble(o1),
				NumberFormatter.ObjectToDouble(o2),
				NumberFormatter.ObjectToDouble(o3)));
		}

		private Geometry ExtractBlock(IRow dr)
		{
			object o1, o2, o3, o4, o5, o6;

			o1 = dr.Item[this.pointIXIndex];
			o2 = dr.Item[this.pointIYIndex];
			o3 = dr.Item[this.pointIZIndex];
			o4 = dr.Item[this.sizeInXIndex];
			o5 = dr.Item[this.sizeInYIndex];
			o6 = dr.Item[this.sizeInZIndex];


			if (o1 == System.DBNull.Value ||
				o2 == System.DBNull.Value ||
				o3 == System.DBNull.Value)
			{
				return new Geometry();
			}

			return new BlockZ(new SPoint3D(
				NumberFormatter.ObjectToDouble(o1),
				NumberFormatter.ObjectToDouble(o2),
				NumberFormatter.ObjectToDouble(o3)),
				NumberFormatter.ObjectToDouble(o4),
				NumberFormatter.ObjectToDouble(o5),
				NumberFormatter.ObjectToDouble(o6));
		}

		/// <summary>
		/// IRow form of ExtractCircle; Layer.FromObject receives the IRow to reach the projection.
		/// </summary>
		private Geometry ExtractCircle(IRow dr)
		{
			object o1 = dr.Item[this.pointIXIndex];
			object o2 = dr.Item[this.pointIYIndex];
			object o3 = dr.Item[this.radiusInIndex];

			if (o1 == System.DBNull.Value ||
				o2 == System.DBNull.Value ||
				o3 == System.DBNull.Value)
			{
				return new Geometry();
			}

			double rad = NumberFormatter.ObjectToDouble(o3);

			double dLon = NumberFormatter.ObjectToDouble(o1);
			double dLat = NumberFormatter.ObjectToDouble(o2);
			var cdt = Layer.FromObject(dr).Engine.ProjectionData;
			var orig = cdt.PointToCartesian(new SPoint3D(dLon, dLat, 0));
			var right = cdt.PointToCartesian(new SPoint3D(dLon + 0.1, dLat, 0));
			var up = cdt.PointToCartesian(new SPoint3D(dLon, dLat + 0.1, 0));
			double scaleLon = orig.DistanceTo(right) * 10;
			double scaleLat = orig.DistanceTo(up) * 10;

			return new Ellipse(new SPoint2D(dLon, dLat), new SPoint2D(rad / scaleLon, 0), new SPoint2D(0, rad / scaleLat));
		}

		/// <summary>
		/// IRow form of the surface grouping; the position comes from dr.Index and the lookahead
		/// row from dr.Table.Rows[ixer + 1].
		/// </summary>
		private Geometry ExtractTriangulatedSurface(BrireLix.Spatial.Tabular.IRow dr)
		{
			if ((object)pointSet == null) { pointSet = new MultiPointZ(); }

			object o = objectIDColumnIndex == -1 ?
					null :
					(object)dr.Item[objectIDColumnIndex];

			object o1 = dr.Item[pointIXIndex];
			object o2 = dr.Item[pointIYIndex];
			object o3 = dr.Item[pointIZIndex];

			if (o1 != System.DBNull.Value &&
				o2 != System.DBNull.Value &&
				o3 != System.DBNull.Value)
			{
				pointSet.AddPoint(new PointZ(
					new SPoint3D(
						NumberFormatter.ObjectToDouble(o1),
						NumberFormatter.ObjectToDouble(o2),
						NumberFormatter.ObjectToDouble(o3))));
			}

			int ixer = dr.Index;
			if (ixer == (dr.Table.RowCount - 1))
			{
				// End of table
				Geometry result = Geometry.BuildTinFromPoints(pointSet, new SPoint3D(0, 0, 1));
				pointSet = null;
				return result;
			}
			else
			{
				object o0 = objectIDColumnIndex == -1 ? null : (object)dr.Table.Rows[ixer + 1].Item[objectIDColumnIndex];
				if ((o0 == null && o == null) || // both null
					(o0 != null && o0.Equals(o)) || // both not null - equals with first
					(o != null && o.Equals(o0)))// both not null - equals with second
				{
					// Keep accumulating
					return null;
				}
				Geometry result = Geometry.BuildTinFromPoints(pointSet, new SPoint3D(0, 0, 1));
				pointSet = null;
				return result;
			}
		}

		/// <summary>
		/// IRow form of ExtractLineString with the same accumulators, skipping rules and group
		/// ends, using dr.Index and dr.Table.RowCount for the position.
		/// </summary>
		private Geometry ExtractLineString(BrireLix.Spatial.Tabular.IRow dr)
		{
			if (pointIZIndex == -1)
			{
				if (lineStringAccumulator == null) { lineStringAccumulator = new LineString(); }
			}
			else
			{
				if (linezAccumulator == null) { linezAccumulator = new LineStringZ(); }
			}

			object o = objectIDColumnIndex == -1 ?
					null :
					(object)dr.Item[objectIDColumnIndex];

			object o1 = dr.Item[pointIXIndex];
			object o2 = dr.Item[pointIYIndex];

			if (o1 != System.DBNull.Value &&
				o2 != System.DBNull.Value &&
				o2 != System.DBNull.Value)
			{
				if (pointIZIndex == -1)
				{
					lineStringAccumulator.Add(new SPoint2D(
							NumberFormatter.ObjectToDouble(o1),
							NumberFormatter.ObjectToDouble(o2)));
				}
				else
				{
					object o3 = dr.Item[pointIZIndex];
					if (o3 != System.DBNull.Value)
					{
						linezAccumulator.Add(new SPoint3D(
							NumberFormatter.ObjectToDouble(o1),
							NumberFormatter.ObjectToDouble(o2),
							NumberFormatter.ObjectToDouble(o3)));
					}
				}
			}

			int ixer = dr.Index;
			if (ixer == (dr.Table.RowCount - 1))
			{
				// End of table
				Geometry ls;
				if (pointIZIndex == -1)
				{
					ls = lineStringAccumulator;
					lineStringAccumulator = null;
				}
				else
				{
					ls = linezAccumulator;
					linezAccumulator = null;
				}
				return ls;
			}
			else
			{
				object o0 = objectIDColumnIndex == -1 ? null : (object)dr.Table.Rows[ixer + 1].Item[objectIDColumnIndex];
				if (o0.Equals(o))
				{
					// Keep accumulating
					return null;
				}
				Geometry ls;
				if (pointIZIndex == -1)
				{
					ls = lineStringAccumulator;
					lineStringAccumulator = null;
				}
				else
				{
					ls = linezAccumulator;
					linezAccumulator = null;
				}
				return ls;
			}
		}

		/// <summary>
		/// IRow form of ExtractPolygon; each run of equal IDs becomes one ring.
		/// </summary>
		private Geometry ExtractPolygon(BrireLix.Spatial.Tabular.IRow dr)
		{
			if (pointIZIndex == -1)
			{
				if (lineStringAccumulator == null) { lineStringAccumulator = new LineString(); }
			}
			else
			{
				if (linezAccumulator == null) { linezAccumulator = new LineStringZ(); }
			}

			object o = objectIDColumnIndex == -1 ?
					null :
					(object)dr.Item[objectIDColumnIndex];

			object o1 = dr.Item[pointIXIndex];
			object o2 = dr.Item[pointIYIndex];

			if (o1 != System.DBNull.Value &&
				o2 != System.DBNull.Value &&
				o2 != System.DBNull.Value)
			{
				if (pointIZIndex == -1)
				{
					lineStringAccumulator.Add(new SPoint2D(
							NumberFormatter.ObjectToDouble(o1),
							NumberFormatter.ObjectToDouble(o2)));
				}
				else
				{
					object o3 = dr.Item[pointIZIndex];
					if (o3 != System.DBNull.Value)
					{
						linezAccumulator.Add(new SPoint3D(
							NumberFormatter.ObjectToDouble(o1),
							NumberFormatter.ObjectToDouble(o2),
							NumberFormatter.ObjectToDouble(o3)));
					}
				}
			}

			int ixer = dr.Index;
			if (ixer == (dr.Table.RowCount - 1))
			{
				// End of table
				Geometry poly;
				if (pointIZIndex == -1)
				{
					poly = new Polygon(new LineString[] { lineStringAccumulator });
					lineStringAccumulator = null;
				}
				else
				{
					poly = new PolygonZ(new LineStringZ[] { linezAccumulator });
					linezAccumulator = null;
				}

				return poly;
			}
			else
			{
				object o0 = objectIDColumnIndex == -1 ? null : (object)dr.Table.Rows[ixer + 1].Item[objectIDColumnIndex];
				if (o0.Equals(o))
				{
					// Keep accumulating
					return null;
				}
				Geometry poly;
				if (pointIZIndex == -1)
				{
					poly = new Polygon(new LineString[] { lineStringAccumulator });
					lineStringAccumulator = null;
				}
				else
				{
					poly = new PolygonZ(new LineStringZ[] { linezAccumulator });
					linezAccumulator = null;
				}
				return poly;
			}
		}

		/// <summary>
		/// The linked table is still a DataTable, so this IRow version looks up the match with
		/// DataTable.Select just as the DataRow version does.
		/// </summary>
		private Geometry ExtractSlice(IRow dr)
		{
			object triggerValue = this.objectIDColumnIndex == -1 ? null : (object)dr.Item[objectIDColumnIndex];

			DataRow[] intersectTable = this.linkedTable.Select("[" + StripQuotes(linkedObjectIDColumn) + "]='" + triggerValue.ToString().Replace("'", "''") + "'");
			if (intersectTable == null || intersectTable.Length == 0)
			{
				return null;
			}

			Geometry source = intersectTable[intersectTable.Length - 1][linkedGeoColumnIndex] as Geometry;
			System.Nullable<double> d1 = ExtractDepth(dr);
			System.Nullable<double> d2 = ExtractEnd(dr, d1);

			if (d2 != null && d1 != null)
			{
				return source.SegmentAtLocation(d1.Value, d2.Value);
			}
			return source;
		}

		/// <summary>
		/// IRow form of ExtractRadial, with the same centroid-to-point rules.
		/// </summary>
		private Geometry ExtractRadial(IRow dr)
		{
			object triggerValue = this.objectIDColumnIndex == -1 ? null : (object)dr.Item[objectIDColumnIndex];

			DataRow[] intersectTable = this.linkedTable.Select("[" + StripQuotes(linkedObjectIDColumn) + "]='" + triggerValue.ToString().Replace("'", "''") + "'");
			if (intersectTable == null || intersectTable.Length == 0)
			{
				return null;
			}

			Geometry source = intersectTable[intersectTable.Length - 1][linkedGeoColumnIndex] as Geometry;
			source = source.Centroid();

			Geometry target = ExtractPoint(dr);

			if (target is Point && source is Point)
			{
				return new LineString(new Point[] { source as Point, target as Point });
			}

			if (target.GeometryCode == 0 || source.GeometryCode == 0)
			{
				return new Geometry();
			}

			return new LineStringZ(new PointZ[] { source.Project3D() as PointZ, target.Project3D() as PointZ });
		}

		/// <summary>
		/// IRow form of ExtractBorehole, sharing the borehole field with the DataRow version.
		/// </summary>
		private Geometry ExtractBorehole(IRow dr)
		{
			object triggerValue = this.objectIDColumnIndex == -1 ? null : (object)dr.Item[objectIDColumnIndex];

			if (borehole == null)
			{
				DataRow[] intersectTable = this.linkedTable.Select("[" + StripQuotes(linkedObjectIDColumn) + "]='" + triggerValue.ToString().Replace("'", "''") + "'");
				if (intersectTable == null || intersectTable.Length == 0)
				{
					return null;
				}
				borehole = new Borehole();
				Geometry boreholeCollar = intersectTable[0][linkedGeoColumnIndex] as Geometry;
				borehole.Collar = boreholeCollar.Centroid().UnderlyingPoint;
			}

			System.Nullable<double> dip = ExtractDip(dr);
			System.Nullable<double> dir = ExtractDirection(dr);
			System.Nullable<double> depth = ExtractDepth(dr);
			if (dip != null && dir != null && depth != null)
			{
				borehole.Add(new AngleSurvey(depth.Value, dir.Value, dip.Value));
			}

			// Test to see if this is the last point for this ID
			//
			int ixer = dr.Index;
			// RowCount is compared against 1L, so the comparison works whether RowCount is int or
			// long.
			if (ixer == (dr.Table.RowCount - 1L))
			{
				// End of table
				return borehole.ToLineString();
			}
			else
			{
				object oiter = this.objectIDColumnIndex == -1 ? null : (object)dr.Table.Rows[ixer + 1].Item[objectIDColumnIndex];
				if (oiter.Equals(triggerValue))
				{
					// Keep accumulating
					return null;
				}
				Geometry result = borehole.ToLineString();
				borehole = null;
				return result;
			}
		}

		/// <summary>
		/// Dimension of what each type produces: 0 for Point; 1 for Line, TriangleLineString,
		/// LineString and BoreholeDesurvey; 2 for TrianglePolygon and Polygon; 3 for Triangle and
		/// TriangulatedSurfacePoints. The other eight types, including WKT, Block, Circle and
		/// Script, return -1.
		/// </summary>
		public int GetDimension()
		{
			switch(this.geoType)
			{
				case GeoTypeEnum.Line:
					{ return 1; }
				case GeoTypeEnum.TriangleLineString:
					{ return 1; }
				case GeoTypeEnum.Point:
					{ return 0; }
				case GeoTypeEnum.TrianglePolygon:
					{ return 2; }
				case GeoTypeEnum.Triangle:
					{ return 3; }
				case GeoTypeEnum.TriangulatedSurfacePoints:
					{ return 3; }
				case GeoTypeEnum.LineString:
					{ return 1; }
				case GeoTypeEnum.Polygon:
					{ return 2; }
				case GeoTypeEnum.BoreholeDesurvey:
					{ return 1; }
				default:
					{ return -1; }
			}
		}
		/// <summary>
		/// Case-insensitive linear search that returns the first matching index or -1; the method
		/// never assigns a new table to the ref parameter.
		/// </summary>
		private int VerifyColumnExists(string name, ref ITable table)
        {
			for(int i = 0; i < table.Columns.Count; i++)
			{
				if (string.Compare(name, table.Columns[i].Name, true) == 0)
					return i;
			}
			return -1;
        }
	}
}
