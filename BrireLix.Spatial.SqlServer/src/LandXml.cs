using System;
using System.Data;
using System.Text;
using System.Xml;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Decode LandXml (civil engineering) geometries
	/// </summary>
	public class LandXML
	{
		/// <summary>
		/// Namespace manager for the loaded document
		/// </summary>
		private XmlNamespaceManager m_namespaceManager;

		/// <summary>
		/// Loaded LandXml document
		/// </summary>
		private XmlDocument m_xmldoc = new XmlDocument();

		/// <summary>
		/// Create a new LandXML decoder object from XML text
		/// </summary>
		/// <param name="xml">XML text</param>
		public LandXML(string xml)
		{
			// Throws on malformed XML before a namespace manager exists.
			m_xmldoc.LoadXml(xml);
			m_namespaceManager = GetNSManager(m_xmldoc);
		}

		static string m_lxl = "lxl";
		static string m_hex = "hex";
		/// <summary>
		/// Hexagon survey points use this fixed namespace whatever the document declares.
		/// </summary>
		static string m_hexns = "http://xml.hexagon.com/schema/HeXML-1.5";

		/// <summary>
		/// LandXml geometry types
		/// </summary>
		static readonly string[] geomlocs = { "//" + m_lxl + ":CgPoint", "//" + m_lxl + ":PlanFeature", "//" + m_lxl
			+ ":Parcel", "//" + m_lxl + ":TargetPoint", "//" + m_lxl + ":Surface", "//" + m_hex + ":Point" };

		/// <summary>
		/// Select a single node
		/// </summary>
		/// <param name="node">Node</param>
		/// <param name="xpath">XPath relative to node</param>
		/// <returns>Single node</returns>
		public XmlNode SelectSingleNode(XmlNode node, string xpath)
		{
			return node.SelectSingleNode(xpath, m_namespaceManager);
		}


		/// <summary>
		/// Select matching nodes
		/// </summary>
		/// <param name="node">Node</param>
		/// <param name="xpath">XPath relative to node</param>
		/// <returns>Matching nodes</returns>
		public XmlNodeList SelectNodes(XmlNode node, string xpath)
		{
			return node.SelectNodes(xpath, m_namespaceManager);
		}

		/// <summary>
		/// Find LandXml geometry node
		/// </summary>
		/// <param name="filter">Filter to apply in XPath</param>
		/// <returns>XmlNodeList</returns>
		public XmlNodeList GeometryNodes(string filter = "")
		{
			StringBuilder sb = new StringBuilder();
			foreach (string loc in geomlocs)
			{
				if (sb.Length > 0) sb.Append(" | ");
				sb.Append(loc);
				sb.Append(filter);
			}
			string locs = sb.ToString();
			var res = m_xmldoc.DocumentElement.SelectNodes(locs, m_namespaceManager);
			return res;
		}

		/// <summary>
		/// Create a namespace for LandXml from a document
		/// </summary>
		/// <param name="doc">XML document</param>
		/// <returns>Namespace manager to use for parsing this document</returns>
		static XmlNamespaceManager GetNSManager(XmlDocument doc)
		{
			// The document's default namespace is bound to the lxl prefix because XPath 1.0 cannot
			// match an unprefixed default namespace.
			XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);

			// Get the default namespace for land xml (empty prefix) - can't refer
			// to it another way apparently...
			string landxmlns = doc.DocumentElement.GetNamespaceOfPrefix("");

			ns.AddNamespace(m_lxl, landxmlns);
			ns.AddNamespace(m_hex, m_hexns);
			return ns;
		}

		/// <summary>
		/// Load data from a LandXml node into a data table
		/// </summary>
		/// <param name="xml">XML text</param>
		/// <param name="filter">XPath for selecting geometry nodes</param>
		/// <param name="extraColumns">Extra columns of data to load as strings</param>
		/// <returns>DataTable containing Geometry column and extra columns</returns>
		public static DataTable LoadLandXmlIntoDataTable(string xml, string filter, params string[] extraColumns)
		{
			DataTable dt = new DataTable();
			int i, j;
			object[] result;

			string[] extracolpaths = new string[extraColumns.Length];
			dt.Columns.Add("Geometry", typeof(Geometry));
			// The second column holds the element's local name, carried across on the geometry
			// Tag.
			dt.Columns.Add("type", typeof(string));
			for (i = 0; i < extraColumns.Length; i++)
			{
				var k = extraColumns[i].IndexOf(':');
				if (k <= 0)
					throw new SpatialVUException("Extra column spec in LoadLandXmlIntoDataTable must be in format name:xpath");
				dt.Columns.Add(extraColumns[i].Substring(0, k), typeof(string));
				extracolpaths[i] = extraColumns[i].Substring(k + 1);
			}
			// Two fixed columns come before the extra ones, hence the offset of two.
			result = new object[extraColumns.Length + 2];

			LandXML lxx = new LandXML(xml);
			Geometry geo;

			var nodes = lxx.GeometryNodes(filter);
			if (nodes.Count > 0)
			{
				dt.BeginLoadData();
				foreach (XmlNode node in nodes)
				{
					geo = lxx.FromLandXmlNode(node);
					result[0] = geo;
					result[1] = geo.Tag;
					// The Tag is cleared so the stored geometry does not keep the element name.
					geo.Tag = null;
					for (j = 0; j < extracolpaths.Length; j++)
					{
						// An empty path, or one that matches nothing, gives null.
						result[j + 2] = lxx.GetQueryInnerText(extracolpaths[j], node);
					}
					dt.Rows.Add(result);
				}
				dt.EndLoadData();
				dt.AcceptChanges();
			}
			return dt;
		}

		/// <summary>
		/// Convert a LandXml node into a geometry
		/// </summary>
		/// <param name="node">Xml node</param>
		/// <returns>Geometry</returns>
		public Geometry FromLandXmlNode(XmlNode node)
		{
			Geometry geo;
			switch (node.LocalName)
			{
				case "CgPoint":
					geo = FromPoint(node);
					break;
				case "PlanFeature":
					geo = FromPlanFeature(node);
					break;
				case "Parcel":
					geo = FromParcel(node);
					break;
				case "TargetPoint":
					geo = FromPoint(node);
					break;
				case "Surface":
					geo = FromSurface(node);
					break;
				case "Point":
					geo = FromHexPoint(node);
					break;
				default:
					geo = Geometry.Null;
                    break;
			}
			// Every geometry, including Geometry.Null, gets the element name; callers read it as
			// the row type.
			geo.Tag = node.LocalName;
			return geo;
		}


		/// <summary>
		/// Convert a point into Geometry
		/// </summary>
		/// <param name="node">XmlNode for point</param>
		/// <returns>Geometry</returns>
		private Geometry FromPoint(XmlNode node)
		{
			// Values are northing then easting (then elevation), so the first two are swapped to
			// give x = easting and y = northing.
			string[] coordss = node.InnerText.Split(" \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (coordss.Length == 2)
				return new Point(new SPoint2D(NumberFormatter.StringToDouble(coordss[1]),
					NumberFormatter.StringToDouble(coordss[0])));
			else if (coordss.Length == 3)
				return new PointZ(new SPoint3D(NumberFormatter.StringToDouble(coordss[1]),
					NumberFormatter.StringToDouble(coordss[0]),
					NumberFormatter.StringToDouble(coordss[2])));
			else if (coordss.Length == 0)
				return Geometry.Null;
			else
				throw new SpatialVUException(string.Format("Unexpected number of coordinates in {0} node", node.LocalName));
		}

		/// <summary>
		/// Builds a TIN from the surface's points and faces; a face names its points by their id.
		/// </summary>
		private Geometry FromSurface(XmlNode node)
		{
			// Construct TIN from surface definition in xml

			TinZ tin = new TinZ();
			int a;
			int b;
			int c;
			var ids = new System.Collections.Generic.Dictionary<int, int>();
			foreach (XmlNode pnt in node.SelectNodes("lxl:Definition/lxl:Pnts/lxl:P", m_namespaceManager))
			{
				ids[XmlHelper.AttributeInt(pnt, "id", tin.VertexCount + 1)] = tin.VertexCount;
				// Each point is expected to carry three values; one with two gives a Point, not a
				// PointZ, and the cast then yields null.
				tin.AddVertexNoCheck((FromPoint(pnt) as PointZ).UnderlyingPoint);
			}
			foreach (XmlNode face in node.SelectNodes("lxl:Definition/lxl:Faces/lxl:F", m_namespaceManager))
			{
				var fdat = face.InnerText.Split(" \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				if (fdat.Length == 3)
				{
					// A number that names no point's id becomes -1, and so the face is skipped.
					int.TryParse(fdat[0], out a);
					int.TryParse(fdat[1], out b);
					int.TryParse(fdat[2], out c);
					a = ids.TryGetValue(a, out int ia) ? ia : -1;
					b = ids.TryGetValue(b, out int ib) ? ib : -1;
					c = ids.TryGetValue(c, out int ic) ? ic : -1;
					// Faces that point past the loaded vertices are dropped rather than failing
					// the import.
					if (a >= 0 && b >= 0 && c >= 0 && a < tin.VertexCount && b < tin.VertexCount && c < tin.VertexCount)
					{
						tin.TryAddFacet(a, b, c);
					}
				}
			}

			return tin;
		}

		/// <summary>
		/// Convert Hexagon point (Land Xml) to Geometry
		/// </summary>
		/// <param name="node">Node for hex point</param>
		/// <returns>Point geometry</returns>
		private Geometry FromHexPoint(XmlNode node)
		{
			var gridnode = node.SelectSingleNode("hex:Coordinates/hex:Local/hex:Grid", m_namespaceManager);
			if (gridnode != null)
			{
				// Height is taken from the "hghth0" attribute; any missing attribute is read as 0.
				return new PointZ(new SPoint3D(XmlHelper.AttributeDouble(gridnode, "e", 0)
					, XmlHelper.AttributeDouble(gridnode, "n", 0), XmlHelper.AttributeDouble(gridnode, "hghth0", 0)));
			}
			throw new SpatialVUException(string.Format("Unexpected number of coordinates in {0} node", node.LocalName));
		}

		/// <summary>
		/// Get the InnerText from nodes matching an xPath query (relative to xml document)
		/// </summary>
		/// <param name="q">XPath query</param>
		/// <param name="node">Node</param>
		/// <returns>InnerText</returns>
		public string GetQueryInnerText(string q, XmlNode node)
		{
			if (q != "")
			{
				var tnode = node.SelectSingleNode(q,m_namespaceManager);
				if (tnode != null) return tnode.InnerText;
			}
			return null;
		}


		/// <summary>
		/// Convert a LandXml geometry line node into geometry
		/// </summary>
		/// <param name="node">Xml node of type Line</param>
		/// <returns>Geometry linestring</returns>
		private Geometry FromLine(XmlNode node)
		{
			var startnode = node.SelectSingleNode("lxl:Start",m_namespaceManager);
			if (startnode == null) throw new SpatialVUException("Expected Start node in Line node");
			var start = FromPoint(startnode);
			var endnode = node.SelectSingleNode("lxl:End",m_namespaceManager);
			if (endnode == null) throw new SpatialVUException("Expected End node in Line node");
			var end = FromPoint(endnode);
			// The start point sets the line type; a 2D start with a 3D end gives a null end point.
			if (start is Point)
				return new LineString(new Point[] { start as Point, end as Point });
			else
				return new LineStringZ(new PointZ[] { start as PointZ, end as PointZ });
		}

		/// <summary>
		/// Convert a CoordinateGeometry into Geometry
		/// </summary>
		/// <param name="node">Node of type CoordinateGeometry</param>
		/// <returns>Geometry collection</returns>
		private Geometry FromCoordinateGeometry(XmlNode node)
		{
			// Loop through contained nodes - can be Line, Curve, Spiral, Chain
			var res = new GeometryCollection();
			// Only Line children give geometry; the other segment kinds are passed over.
			foreach (XmlNode node2 in node.ChildNodes)
			{
				switch (node2.LocalName)
				{
					case "Line": res.Add(FromLine(node2));
						break;
					case "IrregularLine":
						break;
					case "Curve":
						break;
					case "Spiral":
						break;
					case "Chain":
						break;
				}
			}
			// The straight segments are joined into one line string, so arcs and spirals leave
			// gaps.
			return res.ToLineString();
		}

		/// <summary>
		/// Convert a PlanFeature node into Geometry
		/// </summary>
		/// <param name="node">Node of type PlanFeature</param>
		/// <returns>Geometry</returns>
		private Geometry FromPlanFeature(XmlNode node)
		{
			var res = node.SelectSingleNode("lxl:CoordGeom",m_namespaceManager);
			if (res == null) throw new SpatialVUException("Expected Coordgeom in PlanFeature node");
			return FromCoordinateGeometry(res);
		}

		/// <summary>
		/// Convert a Parcel Node into Geometry
		/// </summary>
		/// <param name="node">Node of type Parcel</param>
		/// <returns>Geometry</returns>
		private Geometry FromParcel(XmlNode node)
		{
			var res = node.SelectSingleNode("lxl:CoordGeom",m_namespaceManager);
			if (res == null) throw new SpatialVUException("Expected Coordgeom in Parcel node");
			return FromCoordinateGeometry(res);
		}

		/// <summary>
		/// Find a child node with a LocalName
		/// </summary>
		/// <param name="node">XmlNode to search</param>
		/// <param name="childnodename">Child node to find</param>
		/// <returns>Child node</returns>
		private static XmlNode FindChildNode(XmlNode node, string childnodename)
		{
			var xnl = node.ChildNodes;
			foreach (XmlNode xn in xnl)
			{
				if (xn.LocalName == childnodename) return xn;
			}
			throw new SpatialVUException("Expected " + childnodename + " node in a " + node.LocalName + " node while decoding Kml");
		}

	}
}
