using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Decode Kml into Geometry
	/// </summary>
	public class Kml
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public Kml() { }

		/// <summary>
		/// Kml geometry types
		/// </summary>
		static readonly string[] geomlocs = { "//kml:Placemark/kml:Point", "//kml:Placemark/kml:LineString", "//kml:Placemark/kml:LinearRing"
			, "//kml:Placemark/kml:Polygon", "//kml:Placemark/kml:MultiGeometry", "//kml:Placemark/gx:Track", "//kml:Placemark/gx:MultiTrack"
			, "//ge:Placemark/ge:Point", "//ge:Placemark/ge:LineString", "//ge:Placemark/ge:LinearRing", "//ge:Placemark/ge:Polygon", "//kml:GroundOverlay" };

		/// <summary>
		/// Kml rectangle overlay.  Handle this case specially, processed at top level of kml
		/// only.
		/// </summary>
		static readonly string rectoverlayloc = "//kml:kml/kml:Document/kml:Folder/kml:Folder/kml:NetworkLink/kml:Link";
		/// <summary>
		/// Working folder for Kml - prepended to hrefs to find linked items.  Allows handling of
		/// Multiple Kml documents in a series of sub-folders
		/// </summary>
		static public string WorkingFolder = "";

		/// <summary>
		/// Find Kml geometry nodes with xpath
		/// </summary>
		/// <param name="kml">Kml to parse</param>
		/// <param name="filter">Filter to apply in XPath</param>
		/// <returns>Xml note list</returns>
		public static XmlNodeList GeometryNodes(string kml,string filter = "")
		{
			// Each location gets the same filter appended, so the filter must be a predicate or
			// path step that is valid after every one of them.
			StringBuilder sb = new StringBuilder();
			foreach (string loc in geomlocs)
			{
				if (sb.Length > 0) sb.Append(" | ");
				sb.Append(loc);
				sb.Append(filter);
			}
			string locs = sb.ToString();
			// The document is parsed again for every query; nodes from separate calls belong to
			// separate documents.
			return FindNodes(kml,locs);
		}

		/// <summary>
		/// Find xml nodes in kml
		/// </summary>
		/// <param name="kml">KML text</param>
		/// <param name="loc">XPath</param>
		/// <returns>Location</returns>
		static private XmlNodeList FindNodes(string kml,string loc)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(kml);
			var manager = GetNSManager(doc);
			var doce = doc.DocumentElement;
			return doce.SelectNodes(loc, manager);
		}

		/// <summary>
		/// Get a namespace manager for a document
		/// </summary>
		/// <param name="doc">Document</param>
		/// <returns>Namespace manager</returns>
		public static XmlNamespaceManager GetNSManager(XmlDocument doc)
		{
			var manager = new XmlNamespaceManager(doc.NameTable);
			// Only these prefixes resolve in filters and extra-column paths; any other prefix
			// makes XPath evaluation throw.
			manager.AddNamespace("kml", "http://www.opengis.net/kml/2.2");
			manager.AddNamespace("gx", "http://www.google.com/kml/ext/2.2");
			manager.AddNamespace("ge", "http://earth.google.com/kml/2.1");
			return manager;
		}

		/// <summary>
		/// Load a data table from a KML.  Each row contains a geometry, plus any extra attributes.
		/// </summary>
		/// <param name="kml">KML text data</param>
		/// <param name="filter">Geometry selection filter (xpath)</param>
		/// <param name="extraColumns">Extra columns to load</param>
		/// <returns>Data table of imported data</returns>
		public static DataTable LoadKmlIntoDataTable(string kml,string filter,params string[] extraColumns)
		{
			DataTable dt = new DataTable();
			int i, j;
			object[] result = null;
			int r;

			// Each spec is "name:xpath" split at the first colon, so the path may contain
			// namespace prefixes, for example "Name:kml:name" gives column Name with path
			// kml:name.
			string[] extracolpaths = new string[extraColumns.Length];
			dt.Columns.Add("Geometry", typeof(Geometry));
			for (i = 0; i < extraColumns.Length; i++)
			{
				var k = extraColumns[i].IndexOf(':');
				// Zero also rejects an empty column name, as in ":kml:name".
				if (k <= 0)
					throw new SpatialVUException("Extra column spec in LoadKmlIntoDataTable must be in format name:xpath");
				dt.Columns.Add(extraColumns[i].Substring(0, k), typeof(string));
				extracolpaths[i] = extraColumns[i].Substring(k + 1);
			}
			// One buffer is reused for every row; Rows.Add copies its values, so reuse is fine.
			result = new object[extraColumns.Length + 1];

			// Geometry
			XmlNodeList geom = GeometryNodes(kml, filter);
			if (geom.Count > 0)
			{
				// All nodes come from one document, so the manager made from the first serves the
				// whole list.
				var manager = GetNSManager(geom[0].OwnerDocument);
				dt.BeginLoadData();
				foreach (XmlNode node in geom)
				{
					// Unknown or Model nodes give a null geometry, and the row is still added.
					result[0] = FromKmlNode(node);
					for (j = 0; j < extracolpaths.Length; j++)
					{
						var subnode = node.SelectSingleNode(extracolpaths[j], manager);
						if (subnode != null) result[j + 1] = subnode.InnerText;
						else result[j + 1] = null;
					}
					dt.Rows.Add(result);
				}
				dt.EndLoadData();
				dt.AcceptChanges();
			}

			// Import overlay information
			var atxt = FindNodes(kml, rectoverlayloc);
			if (atxt != null)
			{
				if (atxt.Count > 0)
				{
					// WorkingFolder is static, shared and changed during recursion; it is restored
					// after each linked file is loaded, including when loading throws.
					var oldwf = WorkingFolder;
					foreach (var node in atxt)
					{
						var cns = ((XmlNode)node).ChildNodes;
						foreach (XmlNode cn in cns)
						{
							if (cn.LocalName == "href")
							{
								// The href is resolved against the current folder and must stay
								// inside it, so a linked file cannot reach above the folder of the
								// file that links it.
								var path = LinkedFilePath(cn.InnerText);
								var atxt2 = File.ReadAllText(path);
								// Set before the recursive call so nested links and overlay images
								// resolve relative to the linked file.
								WorkingFolder = Path.GetDirectoryName(path);
								// Linked files are loaded with no filter and no extra columns, so
								// their rows carry geometry only.
								DataTable dt2;
								try
								{
									dt2 = LoadKmlIntoDataTable(atxt2, "");
								}
								finally
								{
									WorkingFolder = oldwf;
								}
								if (dt2 != null)
								{
									dt.BeginLoadData();
									for (r = 0; r < dt2.Rows.Count; r++)
									{
										// When extra columns were requested, the one-column row
										// fills only the Geometry column and the rest stay null.
										dt.Rows.Add(dt2.Rows[r].ItemArray);
									}
									dt.EndLoadData();
									dt.AcceptChanges();
								}
							}
						}
					}
					WorkingFolder = oldwf;
				}
			}

			return dt;
		}

		/// <summary>
		/// Combine a linked href with the working folder, requiring the result to lie within it
		/// </summary>
		/// <param name="href">Linked file reference from the Kml</param>
		/// <returns>Path of the linked file</returns>
		private static string LinkedFilePath(string href)
		{
			var path = Path.Combine(WorkingFolder, href);
			// An empty working folder means the process current directory.
			var basefolder = Path.GetFullPath(string.IsNullOrEmpty(WorkingFolder) ? "." : WorkingFolder);
			if (!basefolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basefolder += Path.DirectorySeparatorChar;
			// Comparison ignores case, matching Windows paths.
			if (!Path.GetFullPath(path).StartsWith(basefolder, StringComparison.OrdinalIgnoreCase))
				throw new SpatialVUException("Linked file " + href + " is outside the Kml working folder");
			return path;
		}

		/// <summary>
		/// Decode a KML fragement (i.e. just the geometry part within an enclosing Kml document)
		/// </summary>
		/// <param name="kml">Kml</param>
		/// <returns>Geometry</returns>
		public static Geometry FromKmlFragment(string kml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(kml);
			var doce = doc.DocumentElement;
			return FromKmlNode(doce);
		}

		/// <summary>
		/// Decode an XmlNode into a Geometry
		/// </summary>
		/// <param name="node">Node</param>
		/// <returns>Gemoetry</returns>
		public static Geometry FromKmlNode(XmlNode node)
		{
			switch (node.LocalName)
			{
				case "Point":
					return FromKmlPoint(node);
				case "LineString":
					return FromKmlLineString(node);
				case "LinearRing":
					return FromKmlLinearRing(node);
				case "Polygon":
					return FromKmlPolygon(node);
				case "MultiGeometry":
					return FromKmlMultiGeometry(node);
				case "Model":
					// Models have no geometry here; callers get null rather than an error.
					return null;
				case "Track":
					return FromKmlTrack(node);
				case "MultiTrack":
					return FromKmlMultiTrack(node);
				case "GroundOverlay":
					return FromKmlGroundOverlay(node);
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// Extract an Image2D Ground overlay
		/// </summary>
		/// <param name="node">Kml node</param>
		/// <returns>Geometry overlay</returns>
		private static Geometry FromKmlGroundOverlay(XmlNode node)
		{
			// At the moment, only image overlays are supported

			var img = new Image2D();
			// Values missing from the box, or ones that fail to parse, are left at 0.0.
			double north;
			double south;
			double east;
			double west;
			foreach (XmlNode subnode in node.ChildNodes)
			{
				if (subnode.LocalName == "Icon")
				{
					foreach (XmlNode subnode2 in subnode.ChildNodes)
					{
						if (subnode2.LocalName == "href")
						{
							// Relative to WorkingFolder and held to stay inside it; only the last
							// href in the Icon is kept.
							img.ImageData = File.ReadAllBytes(LinkedFilePath(subnode2.InnerText));
						}
					}
				}
				else if (subnode.LocalName == "LatLonBox")
				{
					// Get lat/lon box and convert it into an affine transform
					north = 0.0;
					south = 0.0;
					east = 0.0;
					west = 0.0;
					foreach (XmlNode subnode2 in subnode.ChildNodes)
					{
						if (subnode2.LocalName == "north")
						{
							NumberFormatter.TryParse(subnode2.InnerText, out north);
						}
						else if (subnode2.LocalName == "south")
						{
							NumberFormatter.TryParse(subnode2.InnerText, out south);
						}
						else if (subnode2.LocalName == "east")
						{
							NumberFormatter.TryParse(subnode2.InnerText, out east);
						}
						else if (subnode2.LocalName == "west")
						{
							NumberFormatter.TryParse(subnode2.InnerText, out west);
						}
					}
					// The box is kept axis-aligned: the base is the south-west corner and the two
					// vectors are its width and height, for example west 10, east 12, south 50,
					// north 51 gives base (10,50), Vx (2,0), Vy (0,1).
					img.BasePoint = new SPoint2D(west, south);
					img.Vx = new SPoint2D(east - west, 0.0);
					img.Vy = new SPoint2D(0.0, north - south);
				}
			}
			return img;
		}

		/// <summary>
		/// Extract a MultiTrack geometry
		/// </summary>
		/// <param name="node">Kml multitrack node</param>
		/// <returns>Geometry collection of the contained tracks</returns>
		private static Geometry FromKmlMultiTrack(XmlNode node)
		{
			var col = new GeometryCollection();
			foreach (XmlNode subnode in node.ChildNodes)
			{
				if (subnode.LocalName == "Track")
					col.Add(FromKmlNode(subnode));
			}
			return col;
		}

		/// <summary>
		/// Extract track geometry from Kml
		/// </summary>
		/// <param name="node">Kml Track node</param>
		/// <returns>LineStringZ geometry representing track</returns>
		private static Geometry FromKmlTrack(XmlNode node)
		{
			var ls = new LineStringZ();
			foreach (XmlNode subnode in node.ChildNodes)
			{
				if (subnode.LocalName == "coord")
				{
					SPoint3D pt = new SPoint3D();
					// Each coord element is parsed as one three-value point; the timestamps beside
					// it are ignored.
					pt.FromString(new StringParser(subnode.InnerText));
					ls.Add(pt);
				}
			}
			return ls;
		}

		/// <summary>
		/// Extract MultiGeometry from Kml
		/// </summary>
		/// <param name="node">Kml</param>
		/// <returns>Geometry collection</returns>
		private static Geometry FromKmlMultiGeometry(XmlNode node)
		{
			var col = new GeometryCollection();
			foreach (XmlNode subnode in node.ChildNodes)
			{
				// Whitespace and unknown children go through too, so the collection may hold null
				// entries.
				col.Add(FromKmlNode(subnode));
			}
			return col;
		}

		/// <summary>
		/// Extract polygon geometry from KML
		/// </summary>
		/// <param name="node">KML</param>
		/// <returns>Polygon geometry</returns>
		private static Geometry FromKmlPolygon(XmlNode node)
		{
			List<LineStringZ> rings = new List<LineStringZ>();
			foreach (XmlNode subnode in node.ChildNodes)
			{
				switch (subnode.LocalName)
				{
					case "outerBoundaryIs":
						// Takes the first child as the ring, so leading whitespace or comment
						// nodes make it null; rings stay in document order, outer first only if
						// the file lists it first.
						rings.Add(FromKmlNode(subnode.FirstChild) as LineStringZ);
						break;
					case "innerBoundaryIs":
						rings.Add(FromKmlNode(subnode.FirstChild) as LineStringZ);
						break;
				}
			}
			return new PolygonZ(rings.ToArray());
		}

		/// <summary>
		/// Extract linear ring from Kml node as geometery
		/// </summary>
		/// <param name="node">Node containing linear ring</param>
		/// <returns>Linear ring geometry (LineStringZ)</returns>
		private static Geometry FromKmlLinearRing(XmlNode node)
		{
			// Remember that linear ring may have a z-geometry - messes up with assumed LineString type
			LineStringZ ls = new LineStringZ(KmlCoordinatesZ(FindChildNode(node, "coordinates").InnerText).ToArray());
			// Close is expected to make the last point equal the first, as a linear ring requires.
			return ls.Close();
		}

		/// <summary>
		/// Extract line string from KML node
		/// </summary>
		/// <param name="node">Node containing line</param>
		/// <returns>LineStringZ geometry</returns>
		private static Geometry FromKmlLineString(XmlNode node)
		{
			// Use custom decoder to faster parse coordinate string.
			return new LineStringZ(KmlCoordinatesZ(FindChildNode(node, "coordinates").InnerText).ToArray());
		}

		/// <summary>
		/// Decoder for KML coordinate string - using custom decoder for speed
		/// </summary>
		/// <param name="coords">Coordinates data from Kml</param>
		/// <returns>List of SPoint2D (loses Z information)</returns>
		static List<SPoint2D> KmlCoordinates(string coords)
		{
			StringParser p = new StringParser(coords);
			List<SPoint2D> result = new List<SPoint2D>();
			double x = 0;
			double y = 0;
			double z = 0;
			while (true)
			{
				p.PassSpace();
				if (p.EOS) break; 
				if (!p.PassDouble(ref x))
					throw new SpatialVUException("Expected valid x coordinate in coordinate string in Kml");
				// Coordinates within a tuple must be joined by commas with no spaces, and tuples
				// are split by whitespace.
				if (!p.Pass(","))
					throw new SpatialVUException("Expected ' after x coordinate in coordinate string in Kml");
				if (!p.PassDouble(ref y))
					throw new SpatialVUException("Expected valid y coordinate in coordinate string in Kml");
				if (p.Pass(","))
				{
					// 3d coordinates
					if (!p.PassDouble(ref z))
						throw new SpatialVUException("Expected valid z coordinate in coordinate string in Kml");
				}
				result.Add(new SPoint2D(x, y));
			}
			return result;
		}

        /// <summary>
        /// Decoder for KML coordinate string - using custom decoder for speed
        /// </summary>
        /// <param name="coords">Coordinates data from Kml</param>
        /// <returns>List of SPoint3D</returns>
        static List<SPoint3D> KmlCoordinatesZ(string coords)
        {
            StringParser p = new StringParser(coords);
            List<SPoint3D> result = new List<SPoint3D>();
            double x = 0;
            double y = 0;
            double z = 0;
            while (true)
            {
                p.PassSpace();
                if (p.EOS) break;
                if (!p.PassDouble(ref x))
                    throw new SpatialVUException("Expected valid x coordinate in coordinate string in Kml");
                if (!p.Pass(","))
                    throw new SpatialVUException("Expected ' after x coordinate in coordinate string in Kml");
                if (!p.PassDouble(ref y))
                    throw new SpatialVUException("Expected valid y coordinate in coordinate string in Kml");
                // Reset for each tuple so a 2D point after a 3D one does not inherit the last z.
                z = 0;
                if (p.Pass(","))
                {
                    // 3d coordinates
                    if (!p.PassDouble(ref z))
                        throw new SpatialVUException("Expected valid z coordinate in coordinate string in Kml");
                }
                result.Add(new SPoint3D(x, y, z));
            }
            return result;
        }

        /// <summary>
        /// Extract point geometry from Kml
        /// </summary>
        /// <param name="node">Node contaninig kml for point</param>
        /// <returns>Point geometry</returns>
        private static Geometry FromKmlPoint(XmlNode node)
		{
			string coords = FindChildNode(node, "coordinates").InnerText;
			// The text is not trimmed, so values keep any surrounding whitespace until number
			// parsing.
			string[] coordss = coords.Split(',');
			if (coordss.Length == 2)
				return new Point(new SPoint2D(NumberFormatter.StringToDouble(coordss[0]),
					NumberFormatter.StringToDouble(coordss[1])));
			else if (coordss.Length == 3)
				return new PointZ(new SPoint3D(NumberFormatter.StringToDouble(coordss[0]),
					NumberFormatter.StringToDouble(coordss[1]),
					NumberFormatter.StringToDouble(coordss[2])));
			else
				throw new SpatialVUException("Unexpected number of coordinates in " + node.LocalName + "node");
		}

		/// <summary>
		/// Find the child node of an XmlNode
		/// </summary>
		/// <param name="node">Node</param>
		/// <param name="childnodename">Name of child node to find</param>
		/// <returns>Xml child node</returns>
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
