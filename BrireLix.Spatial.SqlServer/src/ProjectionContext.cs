/*
 * Builds a local 2D coordinate system on a plane fitted to 3D points, projects 3D geometries into
 * it, and maps 2D results back to 3D. Points are collected with AddPoint or Add. The next
 * projection, or a reverse projection that needs the plane, fits the plane, replaces the centroid
 * and axes, and then empties the collected points. Each projected point is recorded in a 2D-to-3D
 * map, so reverse projection can restore its original height. The state can be saved as XML or
 * binary and can hold a list of projected geometries, but the XML form leaves that list out;
 * ProfileSegment, a separate holder, keeps a From/To interval.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlTypes;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Holds an interval as a start value and an end value; the setters do not order them, so Width
	/// can come out negative.
	/// </summary>
	public class ProfileSegment
	{
		double _From;
		double _To;

		public ProfileSegment()
		{
		}

		public ProfileSegment(double from, double to)
		{
			_From = from;
			_To = to;
		}

		public double From
		{
			get { return _From; }
			set
			{
				_From = value;
			}
		}

		public double To
		{
			get { return _To; }
			set
			{
				_To = value;
			}
		}

		/// <summary>
		/// Derived as To minus From. Setting it keeps From and moves To: From 2 and To 5 give Width
		/// 3, and setting Width to 4 then makes To 6.
		/// </summary>
		public double Width
		{
			get { return _To - _From; }
			set
			{
				_To = _From + value;
			}
		}
	};

	/// <summary>
	/// Projection context for operations in 2.5D
	/// </summary>
	[Serializable]
	[XmlSchemaProvider("MySchema")]
	[Description("Projection context for operations in 2.5D")]
	public class ProjectionContext : IBinarySerialize, INullable, IXmlSerializable
	{
		/// <summary>
		/// Origin of the local plane; only a fit, the Centroid setter or reading saved state
		/// changes it.
		/// </summary>
		SPoint3D centroid;
		bool isNull = false;
		/// <summary>
		/// Remembers the 3D source of each rounded 2D point made by ProjectPoint; a later point
		/// that rounds to the same key replaces the earlier entry.
		/// </summary>
		Dictionary<SPoint2D, SPoint3D> map = new Dictionary<SPoint2D, SPoint3D>();
		/// <summary>
		/// Points waiting to be fitted; a fit uses all of them and then empties the list.
		/// </summary>
		List<SPoint3D> points = new List<SPoint3D>();
		List<Geometry> _SavedProjectedGeometries = new List<Geometry>();
		/// <summary>
		/// Number of decimal places kept in projected coordinates and therefore in map keys.
		/// </summary>
		int _Precision = 10;
		/// <summary>
		/// In-plane axes; the defaults make the plane the XY plane until a fit replaces them.
		/// </summary>
		SPoint3D vx = new SPoint3D(1, 0, 0);
		SPoint3D vy = new SPoint3D(0, 1, 0);

		/// <summary>
		/// Construct the projection tool
		/// </summary>
		public ProjectionContext()
		{
		}

		/// <summary>
		/// Shared instance returned for SQL NULL; it is the only instance whose IsNull is true,
		/// because nothing else sets isNull.
		/// </summary>
		private static readonly ProjectionContext _Null = new ProjectionContext() { isNull = true };

		public int Precision { get { return _Precision; } set { _Precision = value; } }

		public SPoint3D Vx { get { return vx; } set { vx = value; } }

		public SPoint3D Vy { get { return vy; } set { vy = value; } }

		public SPoint3D Centroid { get { return centroid; } set { centroid = value; } }

		public List<Geometry> SavedProjectedGeometries
		{
			get
			{
				return _SavedProjectedGeometries;
			}
		}

		public Geometry GetSavedGeometry(int index)
		{
			return _SavedProjectedGeometries[index];
		}

		public void ClearSavedGeometries()
		{
			_SavedProjectedGeometries.Clear();
		}

		/// <summary>
		/// Empties the pending points, the map and the saved geometries but keeps centroid, axes
		/// and precision, so later projections reuse the last fitted plane unless new points are
		/// added.
		/// </summary>
		public void Clear()
		{
			this.map.Clear();
			this.points.Clear();
			this._SavedProjectedGeometries.Clear();
		}

		public void ClearPoints()
		{
			this.points.Clear();
		}

		public void ClearMap()
		{
			this.map.Clear();
		}

		/// <summary>
		/// A point takes effect only at the next fit, which uses every point added since the
		/// previous fit.
		/// </summary>
		public void AddPoint(SPoint3D pt)
		{
			points.Add(pt);
		}

		/// <summary>
		/// Accepts any geometry whose base object enumerates 3D vertices and queues each vertex;
		/// any other geometry throws.
		/// </summary>
		public void Add(Geometry geo)
		{
			IVertexEnumerable enumerable = geo.BaseObject() as IVertexEnumerable;
			if (enumerable == null)
			{
				throw new SpatialVUException("Only 3D geometries can be added");
			}
			foreach (SPoint3D pt in enumerable.Vertices)
			{
				AddPoint(pt);
			}
		}

		/// <summary>
		/// Fits first if points are pending, then takes the offset from the centroid along each
		/// axis and rounds it. With the centroid at (0,0,0) and the default axes, (2,3,5) gives
		/// (2,3), and the map records (2,3) -&gt; (2,3,5).
		/// </summary>
		public SPoint2D ProjectPoint(SPoint3D pt)
		{
			_ComputeProjection();
			SPoint2D rc = new SPoint2D(vx.Dot(pt - this.centroid), vy.Dot(pt - this.centroid));
			rc.X = Math.Round(rc.X, _Precision);
			rc.Y = Math.Round(rc.Y, _Precision);
			map[rc] = pt;
			return rc;
		}

		/// <summary>
		/// Project a geometry and store it among the ProjectedGeometries for later retrieval
		/// </summary>
		public void ProjectAndSave(Geometry geo)
		{
			_SavedProjectedGeometries.Add(Project(geo));
		}

		/// <summary>
		/// Maps each 3D type to its 2D counterpart, recursing into parts so that every vertex
		/// passes through ProjectPoint and lands in the map; each result is wrapped with MakeSame
		/// on the input.
		/// </summary>
		public Geometry Project(Geometry geo)
		{
			geo = geo.BaseObject();
			switch (geo.GeometryCode)
			{
				case GeometryTypeCode.LINESTRING_Z:
					{
						LineStringZ ls = geo as LineStringZ;
						LineString rc = new LineString();
						foreach (SPoint3D v in ls.LineVertices)
						{
							rc.LineVertices.Add(ProjectPoint(v));
						}
						return geo.MakeSame(rc);
					}
				case GeometryTypeCode.MULTILINESTRING_Z:
					{
						MultiLineString rc = new MultiLineString();
						foreach (LineStringZ ls in ((MultiLineStringZ)geo).Objects)
						{
							rc.Add(Project(ls) as LineString);
						}
						return geo.MakeSame(rc);
					}
				case GeometryTypeCode.MULTIPOINT_Z:
					{
						MultiPoint rc = new MultiPoint();
						foreach (SPoint3D v in ((IVertexEnumerable)geo).Vertices)
						{
							rc.AddPoint(new Point(ProjectPoint(v)));
						}
						return geo.MakeSame(rc);
					}
				case GeometryTypeCode.POINT_Z:
					{
						return geo.MakeSame(new Point(ProjectPoint(((PointZ)geo)._Point3D)));
					}
				case GeometryTypeCode.POLYGON_Z:
					{
						Polygon rc = new Polygon();
						PolygonZ p = geo as PolygonZ;
						rc._ExteriorRing = Project(p._ExteriorRing) as LineString;
						foreach (LineStringZ ls in p.InteriorRings)
						{
							rc.InteriorRings.Add(Project(ls) as LineString);
						}
						return geo.MakeSame(rc);
					}
				case GeometryTypeCode.MULTIPOLYGON_Z:
					{
						MultiPolygon rc = new MultiPolygon();
						foreach (PolygonZ p in ((MultiPolygonZ)geo).Objects)
						{
							rc.Add(Project(p) as Polygon);
						}
						return geo.MakeSame(rc);
					}
				default:
					throw new SpatialVUException("Only 3D geometries can be projected");
			}
		}

		/// <summary>
		/// Runs only when points are pending: GeometryOps.FitPlane fills the normal and centroid,
		/// the normal supplies the two axes, and the points are dropped so the next call keeps this
		/// plane. With no pending points it changes nothing.
		/// </summary>
		void _ComputeProjection()
		{

			if (points.Count > 0)
			{
				SPoint3D normal = new SPoint3D();
				GeometryOps.FitPlane(points, ref normal, ref centroid);
				normal.GetBase(out vx, out vy);
				points.Clear();
			}
		}

		/// <summary>
		/// Rounds the input the same way ProjectPoint rounded its keys, so a projected point finds
		/// its exact source. A point not in the map is placed on the plane as centroid + x*vx +
		/// y*vy; with the defaults above, (4,1) gives (4,1,0).
		/// </summary>
		public SPoint3D ReverseProjectPoint(SPoint2D pt)
		{
			pt.X = Math.Round(pt.X, _Precision);
			pt.Y = Math.Round(pt.Y, _Precision);
			SPoint3D rc;
			if (!map.TryGetValue(pt, out rc))
			{
				_ComputeProjection();
				rc = centroid + vx * pt.X + vy * pt.Y;
			}
			return rc;
		}

		/// <summary>
		/// Mirror of Project for 2D types; a plain GEOMETRY code is returned unchanged and any
		/// other code throws.
		/// </summary>
		public Geometry ReverseProject(Geometry geo)
		{
			geo = geo.BaseObject();
			switch (geo.GeometryCode)
			{
				case GeometryTypeCode.GEOMETRY:
					return geo;
				case GeometryTypeCode.LINESTRING:
					{
						LineString ls = geo as LineString;
						LineStringZ rc = new LineStringZ();
						foreach (SPoint2D v in ls.LineVertices)
						{
							rc.LineVertices.Add(ReverseProjectPoint(v));
						}
						return geo.MakeSame(rc);
					}
				case GeometryTypeCode.MULTILINESTRING:
					{
						MultiLineStringZ rc = new MultiLineStringZ();
						foreach (LineString ls in ((MultiLineString)geo).Objects)
						{
							rc.Add(ReverseProject(ls) as LineStringZ);
						}
						return geo.MakeSame(rc);
					}
				case GeometryTypeCode.MULTIPOINT:
					{
						MultiPointZ rc = new MultiPointZ();
						foreach (SPoint2D v in ((IVertexEnumerable2D)geo).Vertices2D)
						{
							rc.AddPoint(new PointZ(ReverseProjectPoint(v)));
						}
						return geo.MakeSame(rc);
					}
				case GeometryTypeCode.POINT:
					{
						return geo.MakeSame(new PointZ(ReverseProjectPoint(((Point)geo)._Point)));
					}
				case GeometryTypeCode.POLYGON:
					{
						PolygonZ rc = new PolygonZ();
						Polygon p = geo as Polygon;
						rc._ExteriorRing = ReverseProject(p._ExteriorRing) as LineStringZ;
						foreach (LineString ls in p.InteriorRings)
						{
							rc.InteriorRings.Add(ReverseProject(ls) as LineStringZ);
						}
						return geo.MakeSame(rc);
					}
				case GeometryTypeCode.MULTIPOLYGON:
					{
						MultiPolygonZ rc = new MultiPolygonZ();
						foreach (Polygon p in ((MultiPolygon)geo).Objects)
						{
							rc.Add(ReverseProject(p) as PolygonZ);
						}
						return geo.MakeSame(rc);
					}
				default:
					throw new SpatialVUException("Only 2D geometries can be reverse projected");
			}
		}

		#region IXmlSerializable Members

		/// <summary>
		/// Named by the XmlSchemaProvider attribute. It reads the schema from a manifest resource
		/// in the Geometry assembly, adds it to the set and returns the type name
		/// ProjectionContext.
		/// </summary>
		public static XmlQualifiedName MySchema(XmlSchemaSet xs)
		{
			XmlSerializer xsm = new XmlSerializer(typeof(XmlSchema));
			XmlSchema s = (XmlSchema)(xsm.Deserialize(new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.ProjectionContext.xsd")), null));
			xs.XmlResolver = new XmlUrlResolver();
			xs.Add(s);
			return new XmlQualifiedName("ProjectionContext");
		}

		/// <summary>
		/// Returns null; the schema is supplied through MySchema instead.
		/// </summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Loads the whole reader content and uses a ProjectionContext child of the root if one
		/// exists, otherwise the root itself, which must then carry that name.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			XmlElement elt = doc.DocumentElement;
			XmlElement inner = elt["ProjectionContext"];
			ReadXml(inner != null ? inner : elt);
		}

		/// <summary>
		/// Missing attributes fall back to precision 10, a centroid at the origin and the XY axes.
		/// The pending points and the map are replaced, while the saved geometries are left as they
		/// were.
		/// </summary>
		public void ReadXml(XmlNode elt)
		{
			if (elt.Name != "ProjectionContext")
			{
				throw new SpatialVUException("Invalid projection context XML node");
			}
			_Precision = XmlHelper.AttributeInt(elt, "Precision", 10);
			centroid = SPoint3D.Parse(XmlHelper.Attribute(elt, "centroid", "0 0 0"));
			vx = SPoint3D.Parse(XmlHelper.Attribute(elt, "vx", "1 0 0"));
			vy = SPoint3D.Parse(XmlHelper.Attribute(elt, "vy", "0 1 0"));
			points.Clear();
			map.Clear();
			foreach (XmlNode child in elt.SelectNodes("points/point"))
			{
				points.Add(SPoint3D.Parse(XmlHelper.Attribute(child, "value", "0 0 0")));
			}
			foreach (XmlNode child in elt.SelectNodes("map/entry"))
			{
				map[SPoint2D.Parse(XmlHelper.Attribute(child, "key", "0 0"))] = SPoint3D.Parse(XmlHelper.Attribute(child, "value", "0 0 0"));
			}
		}

		/// <summary>
		/// Writes its own ProjectionContext element with precision and plane as attributes; the
		/// points and map elements appear only when non-empty, and saved geometries are never
		/// written.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("ProjectionContext");
			writer.WriteAttributeString("Precision", _Precision.ToString());
			writer.WriteAttributeString("centroid", centroid.ToString());
			writer.WriteAttributeString("vx", vx.ToString());
			writer.WriteAttributeString("vy", vy.ToString());
			if (points.Count > 0)
			{
				writer.WriteStartElement("points");
				foreach (SPoint3D pt in points)
				{
					writer.WriteStartElement("point");
					writer.WriteAttributeString("value", pt.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			if (map.Count > 0)
			{
				writer.WriteStartElement("map");
				foreach (KeyValuePair<SPoint2D, SPoint3D> kv in map)
				{
					writer.WriteStartElement("entry");
					writer.WriteAttributeString("key", kv.Key.ToString());
					writer.WriteAttributeString("value", kv.Value.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		#endregion

		//// IBinarySerialize

		public void Read(BinaryReader r)
		{
			// The field order must match Write exactly: a leading int, precision, centroid, vx,
			// vy, then counted lists of points, map pairs and saved geometries.
			int ck = r.ReadInt32();
			_Precision = r.ReadInt32();
			centroid.Read(r);
			vx.Read(r);
			vy.Read(r);
			int n1 = r.ReadInt32();
			points.Clear();
			for (int i = 0; i < n1; i++)
			{
				SPoint3D pt = new SPoint3D();
				pt.Read(r);
				points.Add(pt);
			}
			int n2 = r.ReadInt32();
			map.Clear();
			for (int i = 0; i < n2; i++)
			{
				SPoint2D k = new SPoint2D();
				SPoint3D v = new SPoint3D();
				k.Read(r);
				v.Read(r);
				map[k] = v;
			}
			int n3 = r.ReadInt32();
			this._SavedProjectedGeometries.Clear();
			for (int i = 0; i < n3; i++)
			{
				Geometry geo = new Geometry();
				geo.Read(r);
				// Stores the base object of each geometry read.
				this._SavedProjectedGeometries.Add(geo.BaseObject());
			}
		}

		/// <summary>
		/// Each list is prefixed by its count so Read knows how many entries follow; the leading
		/// int is always written as 0.
		/// </summary>
		public void Write(BinaryWriter w)
		{
			int ck = 0;
			w.Write(ck);
			w.Write(this._Precision);
			this.centroid.Write(w);
			this.vx.Write(w);
			this.vy.Write(w);
			w.Write(points.Count);
			foreach (SPoint3D pt in points)
			{
				pt.Write(w);
			}
			w.Write(map.Count);
			foreach (KeyValuePair<SPoint2D, SPoint3D> kv in map)
			{
				kv.Key.Write(w);
				kv.Value.Write(w);
			}
			w.Write(this._SavedProjectedGeometries.Count);
			foreach (Geometry geo in this._SavedProjectedGeometries)
			{
				geo.Write(w);
			}
		}

		#region INullable Members

		public bool IsNull
		{
			get { return isNull; }
		}

		[Browsable(false)]
		public static ProjectionContext Null
		{
			get { return _Null; }
		}

		#endregion

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

		public SqlChars AsText()
		{
			return new SqlChars(ToString());
		}

		public void ToStringBuilder(StringBuilder sb)
		{
			// Serializes through WriteXml into the builder, so ToString and AsText return the XML
			// form that Parse reads back.
			using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb))
			{
				WriteXml(xw);
				xw.Close();
			}
		}

		/// <summary>
		/// SQL NULL yields the shared Null instance. Otherwise the text is loaded with external
		/// resolution turned off, and the root must be a ProjectionContext element or ReadXml
		/// throws.
		/// </summary>
		public static ProjectionContext Parse(SqlString s)
		{
			if (s.IsNull)
			{
				return Null;
			}
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(s.Value);
			ProjectionContext pco = new ProjectionContext();
			pco.ReadXml(doc.DocumentElement);
			return pco;
		}
	}
}
