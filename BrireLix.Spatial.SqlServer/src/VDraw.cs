/*
 * Reads and writes drawing documents held as FastXml node trees, including gzip-compressed files
 * and zip archives. SearchNodes scans a stream for entity and level nodes by path.
 * SearchGeometries and ReadGeometries turn the matched entities into geometries and record each
 * source node in CurrentNode as it is yielded. LoadIntoDataTable uses that node to add each
 * entity's extended properties as table columns. CreateGeometryNode and its helpers go the other
 * way, building entity nodes from a table row in the same attribute layout the readers parse.
 */
using Ionic.Zip;
using BrireLix.Spatial.SqlServer.FastXml;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Data;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A helper class for interfacing to VulcanDesign files
    /// </summary>
    public partial class VDraw
    {
        /// <summary>
        /// Set to the node behind the geometry most recently yielded by SearchGeometries or
        /// ReadGeometries; it means something only while a caller is between two iterations of
        /// those enumerations.
        /// </summary>
        private Node currentNode;

        /// <summary>
        /// The primary path to detect vulcan geometry
        /// </summary>
        public readonly static DocumentMatch geometryMatch1 = new DocumentMatch
            (
            "O@T=\"vdEntities\"/O@F=\"_Item\""
            );

        /// <summary>
        /// An alternate path to vulcan geometry
        /// </summary>
        public readonly static DocumentMatch geometryMatch2 = new DocumentMatch
            (
            "O@F=\"Entities\"/O@F=\"_Item\""
            );

        /// <summary>
        /// Vulkan levels
        /// </summary>
        public readonly static DocumentMatch levelMatch = new DocumentMatch
            (
            "O@T=\"vdLayers\"/O@T=\"vdLayer\""
            );

        /// <summary>
        /// Enumerate the VDNodes that can contain geometry from a vulcan-gzipped stream
        /// </summary>
        /// <param name="str">the stream containing a vulcan file</param>
        /// <returns>an enumerable object</returns>
        public static IEnumerable<Document.MatchResult> SearchNodes(Stream str)
        {
            // One scan tests every node against all three paths, so entity and level nodes come
            // back in a single pass; ReadGeometries tells them apart by comparing the result's
            // Match with levelMatch. Both geometry paths end in an O element with F="_Item", the
            // shape CreateGeometryNode writes.
            Document vd = new Document() { MatchTests = { geometryMatch1, geometryMatch2, levelMatch, } };
            return vd.Scan(str);
        }

        public VDraw()
        {

        }

        /// <summary>
        /// A VDraw node atatched to a geometry
        /// </summary>
        public Node CurrentNode { get { return currentNode; } }

        /// <summary>
        /// Nothing is opened until enumeration starts, because this is an iterator; the stream is
        /// disposed when the loop ends or when the caller disposes the enumerator early.
        /// </summary>
        public IEnumerable<Geometry> SearchGeometries(string fileName)
        {
            using (Stream stream = GetVdclStream(fileName))
            {
                foreach (Geometry g in SearchGeometries(stream)) yield return g;
            }
        }

        /// <summary>
        /// Enumerates geometries in a vulcan (optionally compressed) stream
        /// </summary>
        /// <param name="stream">the stream containing the file</param>
        /// <returns>an enumerator</returns>
        public IEnumerable<Geometry> SearchGeometries(Stream stream)
        {
            foreach (Document.MatchResult dn in SearchNodes(stream))
            {
                // Set before the geometry is built, so CurrentNode names this entity when the
                // caller receives it.
                currentNode = dn.Node;
                // Reads the entity's vertex list text; the null default marks nodes that have no
                // vertex list.
                string text = new NodeNavigator("P@F=\"VertexList\"/P@F=\"_Item\"?@V").Value(dn.Node,null);
                // Layer entries have no vertex list and give no geometry.
                if (text == null)
                {
                    continue;
                }
                // The text becomes a Geometry through the type's implicit conversion from string.
                Geometry g = text;
                // The layer reference rides in Tag; LoadIntoDataTable moves it into its Layer
                // column and clears Tag again.
                g.Tag = new NodeNavigator("P@F=\"Layer\"?@V").Value(dn.Node);
                yield return g;
            }
        }

        /// <summary>
        /// Returns either the raw file stream or a decompressing wrapper around it; the caller owns
        /// the result, and disposing the wrapper also closes the file.
        /// </summary>
        public Stream GetVdclStream(string fileName)
        {
            Stream stream = File.OpenRead(fileName);

            bool compress = false;

            // The bytes 0x1F 0x8B are the gzip signature. Because && short-circuits, a file whose
            // first byte differs is read only one byte deep, and an empty file gives -1 and counts
            // as uncompressed.
            if (stream.ReadByte() == '\u001f' && stream.ReadByte() == '\u008b')
            {
                compress = true;
            }

            // Rewinds past the bytes the signature check consumed, so both paths start from the
            // first byte.
            stream.Position = 0;


            if (compress)
            {

                Stream decompressionStream = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Decompress);
                return decompressionStream;
            }
            else
            {
                return stream;
            }


        }

        /// <summary>
        /// LoadIntoDataTable reads the whole stream into the table before it returns, so disposing
        /// the stream afterwards leaves the table complete.
        /// </summary>
        public DataTable LoadVdclIntoDataTable(string fileName)
        {
            using (Stream stream = GetVdclStream(fileName))
            {
                return LoadIntoDataTable(stream);
            }
        }

        public IEnumerable<Document> LoadDcf(string fileName)
        {
            Document doc = new Document();

            yield return doc;

            NodeNavigator fieldNavigator = new NodeNavigator("O@F=\"Storage\"/P@F=\"DataFields\"/O@T=\"DataField\"");
            NodeNavigator nameNavigator = new NodeNavigator("P@F=\"Name\"?@V");
            NodeNavigator typeNavigator = new NodeNavigator("P@F=\"DataType\"?@V");

            NodeNavigator fieldValueNavigator = new NodeNavigator("P@F=\"Values\"?/P@F=\"Item\"?@V");

            NodeNavigator numValueNavigator = new NodeNavigator("P@F=\"NumValues\"?@V");

            NodeNavigator objectNavigator = new NodeNavigator("O@F=\"Values\"?/O@T=\"vdDcfIndexOffsetArray\"?/P@F=\"Item\"?@V");
            NodeNavigator offsetNavigator = new NodeNavigator("O@F=\"Values\"?/O@T=\"vdDcfOffsetArray\"?/P@F=\"Item\"?@V");

            NodeNavigator countNavigator = new NodeNavigator("@V");

            NodeNavigator indexValueNavigator = new NodeNavigator("O@F=\"Values\"[1]/O@T=\"vdDcfIndexOffsetArray\"?@T=\"Index\"?@V");


            foreach (Node n in fieldNavigator.NavigateMulti(doc.Root))
            {
                String nm = nameNavigator.Value(n, null);
                string tp = typeNavigator.Value(n, null);

                int numValues = numValueNavigator.Value(n, 0);


                if (indexValueNavigator.Value(n) != null)
                {
                    int numObject = countNavigator.Value(fieldValueNavigator.FindFirst(n),0);

                    for (int i = 0; i < numObject; i++)
                    {

                        Node valueNode = fieldValueNavigator.Navigate(n, 0, 0, i + 1);

                        if (nm != "SOLIZ")
                        {
                            continue;
                        }

                        int cntStart = countNavigator.Value(fieldValueNavigator.FindFirst(offsetNavigator.FindFirst(n)),0);
                        int off =  offsetNavigator.Value(n, i, 0, cntStart - 1);
                        int cntLen = countNavigator.Value(fieldValueNavigator.FindFirst(objectNavigator.FindFirst(n)),0);

                        int valueCount = 0;

                        foreach (Node vn in fieldValueNavigator.NavigateMulti(valueNode, 0))
                        {
                            valueCount++;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Yields one table per DocumentShade found by ScanShade. Each table has an integer _Index
        /// column, then one string column for each field that has an index offset array, named by
        /// that field's ordinal among such fields: 0, 1, 2 and so on. The file stream stays open
        /// across yields and closes when enumeration ends.
        /// </summary>
        public IEnumerable<DataTable> LoadDcfIntoDataTable(string fileName)
        {
            Document d = new Document();

            NodeNavigator fieldNavigator = new NodeNavigator("O@F=\"Storage\"/P@F=\"DataFields\"/O@T=\"DataField\"");
            NodeNavigator levelNavigator = new NodeNavigator("P@F=\"Level\"?@V");
            NodeNavigator ownerNavigator = new NodeNavigator("O@F=\"OwnerQuery\"/P@F=\"Owner\"?@V");

            NodeNavigator indexValueNavigator = new NodeNavigator("O@F=\"Values\"/O@T=\"vdDcfIndexOffsetArray\"?/O@T=\"Index\"");

            int offset = 0;

            using (Stream stream = GetVdclStream(fileName))
            foreach (DocumentShade ds in d.ScanShade(stream))
            {
                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn("_Index", typeof(int)));
                dt.BeginLoadData();

                NodeNavigator fieldValueNavigator = new NodeNavigator("P@F=\"Values\"?/P@F=\"Item\"?@V");

                int fieldNumber = 0;
                foreach (Node n in fieldNavigator.NavigateMulti(ds.Root))
                {
                    // Only fields with an index offset array become columns; other fields leave
                    // fieldNumber unchanged.
                    if (indexValueNavigator.FindFirst(n) != null)
                    {
                        Node valueNode = fieldValueNavigator.FindFirst(n);
                        int len = valueNode.Child.ContentBits.Length;

                        dt.Columns.Add(new DataColumn(fieldNumber.ToString(), typeof(string)));
                        // Each indexed field adds a row, more are added as needed, and SetField
                        // writes value i of field fieldNumber into row i of that field's column, which
                        // follows the _Index column.
                        dt.Rows.Add();
                        int i = -1;

                        foreach (Node vn in fieldValueNavigator.NavigateMulti(valueNode))
                        {
                            if (++i >= dt.Rows.Count)
                            {
                                dt.Rows.Add();
                            }
                            dt.SetField(i,fieldNumber + 1,vn.GetAttribute("V"));

                        }
                        fieldNumber++;
                    }
                }
                // EndLoadData and AcceptChanges leave every row Unchanged before the table is
                // handed out.
                dt.EndLoadData();
                dt.AcceptChanges();
                offset = offset + dt.Rows.Count;
                yield return dt;
            }
            yield break;
        }

        /// <summary>
        /// Builds one row per geometry from SearchGeometries, with Geometry and Layer columns plus
        /// one column per extended property name. The extra columns come only from the first
        /// geometry that has any properties, because they are added only while the table still has
        /// just its two fixed columns. Names that first appear on later geometries get no column,
        /// and their values are dropped.
        /// </summary>
        public DataTable LoadIntoDataTable(Stream stream)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Geometry", typeof(Geometry)));
            dt.Columns.Add(new DataColumn("Layer", typeof(string)));
            dt.BeginLoadData();

            NodeNavigator propertyNavigator = new NodeNavigator("O@F=\"XProperties\"/O@T=\"vdXProperty\"");
            NodeNavigator propertyNameNavigator = new NodeNavigator("P@F=\"Name\"?@V");
            NodeNavigator propertyValueNavigator = new NodeNavigator("P@F=\"PropValue\"?@V");



            foreach (Geometry g in SearchGeometries(stream))
            {


                // CurrentNode must be read here inside the loop, because the next step of
                // SearchGeometries replaces it.
                Node target = this.CurrentNode;


                if (dt.Columns.Count == 2)
                {
                    foreach (Node n in propertyNavigator.NavigateMulti(target))
                    {
                        String nm = propertyNameNavigator.Value(n,null);
                        string pv = propertyValueNavigator.Value(n, null);
                        string tp = propertyValueNavigator.Value(n, "T");


                        if (!dt.Columns.Contains(nm))
                        {
                            // ClrTypeFor and ParseTypedValue use the same type names, so each
                            // parsed value fits its column's type.
                            Type tt = ClrTypeFor(tp);

                            dt.Columns.Add(new DataColumn(nm, tt));
                        }
                    }
                }

                DataRow dr = dt.NewRow();
                // The lower-case names still reach the Geometry and Layer columns, because DataRow
                // lookups by name fall back to a case-insensitive match.
                dr["geometry"] = g;

                // A missing layer is written as DBNull.Value, the form a DataRow cell takes for no
                // value.
                dr["layer"] = g.Tag ?? (object)DBNull.Value;

                foreach (Node n in propertyNavigator.NavigateMulti(target))
                {
                    String nm = propertyNameNavigator.Value(n, null);

                    string pv = propertyValueNavigator.Value(n, null);
                    string tp = propertyValueNavigator.Value(n, "T");

                    if (dt.Columns.Contains(nm))
                    {
                        // A value that fails to parse as its declared number type comes back null
                        // and is stored as DBNull.
                        dr[nm] = ParseTypedValue(pv, tp) ?? (object)DBNull.Value;
                    }
                }

                // The layer now lives in its own column, so Tag is cleared before the geometry
                // goes into the row.
                g.Tag = null;

                dt.Rows.Add(dr);
            }

            dt.EndLoadData();
            dt.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// Maps a property type name to a column type: "Single" to float, "Double" to double, and
        /// anything else, null included, to string.
        /// </summary>
        internal static Type ClrTypeFor(string a)
        {
            switch (a)
            {
                case @"Single":
                    return typeof(float);
                case @"Double":
                    return typeof(double);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Parses a by the type name b, matching ClrTypeFor. Number text that does not parse gives
        /// null, and "Single" values are narrowed from the parsed double. Any other type name
        /// returns the text unchanged.
        /// </summary>
        internal static object ParseTypedValue(string a, string b)
        {
            switch (b)
            {
                case (@"Single"):
                    double? ds = NumberFormatter.StringToNullableDouble(a);
                    return ds == null ? null : new Single?((Single)ds.GetValueOrDefault());
                case (@"Double"):
                    return NumberFormatter.StringToNullableDouble(a);
                default:
                    return a;
            }
        }



        /// <summary>
        /// Gives the CLR short name, so a float column is written as "Single" and a double column
        /// as "Double", which ClrTypeFor maps back to the same types when the file is read.
        /// </summary>
        public string TypeString(Type t)
        {
            return t.Name;
        }

        /// <summary>
        /// Appends an entity node for the row's geometry under parent and returns it. It returns
        /// null and adds nothing when the geometry is missing or is not a TinZ, LineStringZ or
        /// PolygonZ. A polygon is written as a polyline of its outer ring only. The entity gets a
        /// handle from the row's position, a fresh GUID, one extended property per non-geometry
        /// column, the given layer, a pen colour and its vertex data.
        /// </summary>
        public Node CreateGeometryNode(Node parent, DataRow dr, string layer, SVUColor defaultColour)
        {
            Node ent;
            Geometry g = dr.GetGeometry();

            int geoHandle = dr.Table.GeoColumnIndex();
            // The null-conditional chain lets a missing geometry or missing render attributes fall
            // back to defaultColour.
            SVUColor t = g?.WorkingRenderAttributes?.Colour ?? defaultColour;
            string itemType = String.Empty;
            if (g is TinZ)
            {
                itemType = @"dwPolyface";
            }
            else if (g is LineStringZ)
            {
                itemType = @"dwPolyline";
            }
            else if (g is PolygonZ)
            {
                g = (g as PolygonZ).OuterRing;
                itemType = @"dwPolyline";
            }
            else
            {
                return null;
            }



            ent = new Node(parent, "O").AddAttribute("F", @"_Item").AddAttribute("T", itemType);

            // The handle is the row's current index within its table.
            new Node(ent, "P").AddAttribute("F", "Handle").AddAttribute("T", "vdHandle").AddAttribute("V", dr.Table.Rows.IndexOf(dr).ToString());
            new Node(ent, "P").AddAttribute("F", "HandleGuid").AddAttribute("V", Guid.NewGuid().ToString());

            Node xprops = new Node(ent, "O").AddAttribute("F", @"XProperties").AddAttribute("T", @"vdXProperties");

            CreateCountNode(xprops, dr.Table.Columns.Count - 1); //if the geometry column is one the list

            // Each column except the geometry column becomes a vdXProperty holding the column
            // name, the cell's text and the type name from TypeString; LoadIntoDataTable reads
            // this layout back.
            for (int i = 0; i < dr.Table.Columns.Count; i++)
            {
                if (i != geoHandle)
                {
                    Node p1Item = new Node(xprops, "O").AddAttribute("F", "_Item").AddAttribute("T", "vdXProperty");
                    new Node(p1Item, "P").AddAttribute("F", @"Name").AddAttribute("V", dr.Table.Columns[i].ColumnName);
                    new Node(p1Item, "P").AddAttribute("F", @"PropValue").AddAttribute("V", dr[i].ToString()).AddAttribute("T", TypeString(dr.Table.Columns[i].DataType));
                }
            }

            new Node(ent, "H").AddAttribute("F", @"Layer").AddAttribute("V", layer);
            new Node(ent, "O").AddAttribute("F", "PenColor").AddAttribute("T", "vdColor").AddChild("P").AddAttribute("F", "Value").AddAttribute("V", "(" + t.ToRgbString() + ")");
            new Node(ent, "H").AddAttribute("F", "LineType").AddAttribute("V", "28");
            new Node(ent, "P").AddAttribute("F", "LineWeight").AddAttribute("V", "-1").AddAttribute("T", "Enum");

            Node vUS = new Node(ent, "O").AddAttribute("F", "VertexList").AddAttribute("T", "Vertexes");
            if (itemType == "dwPolyline")
            {
                #region Polyline
                //vertices
                CreateCountNode(vUS, g.VertexCount);
                // Each polyline coordinate is written with spaces turned into commas and ",0"
                // appended. If the geometry does not enumerate its vertices, the count node is
                // still written but no vertex items follow.
                IVertexEnumerable lsVertices = g as IVertexEnumerable;

                if (lsVertices != null)
                {
                    foreach (SPoint3D v in lsVertices.Vertices)
                    {
                        new Node(vUS, "P").AddAttribute("F", "_Item").AddAttribute("T", "Vertex").AddAttribute("V", v.ToString().Replace(' ', ',') + ",0");
                    }
                }

                #endregion
            }
            else if (itemType == "dwPolyface")
            {
                #region Polyface

                TinZ gm = g as TinZ;

                //vertices
                CreateCountNode(vUS, gm.Vertices.Count);
                // Polyface vertices are written without the extra ",0" that polylines get.
                foreach (TinZ.Vertex v in gm.Vertices)
                {
                    new Node(vUS, "P").AddAttribute("F", "Item").AddAttribute("T", "Vertex").AddAttribute("V", v.Position.ToString().Replace(' ', ','));
                }

                Node fL = new Node(ent, "O").AddAttribute("F", @"FaceList").AddAttribute("T", "Int32Array");
                // Each facet takes five entries, so the count is five times the number of facets.
                CreateCountNode(fL, gm.Facets.Count * 5);
                foreach (TinZ.Facet f in gm.Facets)
                {
                    // Entries are 1-based vertex positions: the three corners, the first corner
                    // again, then -1. A facet on positions 0, 4 and 2 is written 1, 5, 3, 1, -1,
                    // which ReadGeometries turns back into facet 0, 4, 2.
                    new Node(fL, "P").AddAttribute("F", "_Item").AddAttribute("V", (gm.Vertices.IndexOf(f.Vertex1) + 1).ToString());
                    new Node(fL, "P").AddAttribute("F", "_Item").AddAttribute("V", (gm.Vertices.IndexOf(f.Vertex2) + 1).ToString());
                    new Node(fL, "P").AddAttribute("F", "_Item").AddAttribute("V", (gm.Vertices.IndexOf(f.Vertex3) + 1).ToString());
                    new Node(fL, "P").AddAttribute("F", "_Item").AddAttribute("V", (gm.Vertices.IndexOf(f.Vertex1) + 1).ToString());
                    new Node(fL, "P").AddAttribute("F", "_Item").AddAttribute("V", "-1");

                }
                #endregion
            }

            new Node(ent, "P").AddAttribute("F", "RealHatchScale").AddAttribute("T", "Double").AddAttribute("V", "1");
            new Node(ent, "P").AddAttribute("F", "ViewDependentHatchScale").AddAttribute("T", "Boolean").AddAttribute("V", "True");
            new Node(ent, "O").AddAttribute("F", "NodesColor").AddAttribute("T", "vdColor").AddChild("P").AddAttribute("F", "Value").AddAttribute("V", "ByBlock");
            new Node(ent, "P").AddAttribute("F", "LabelNodes").AddAttribute("T", "Int32").AddAttribute("V", "0");
            new Node(ent, "P").AddAttribute("F", "LabelNodesAttribute").AddAttribute("V", "");

            return ent;

        }

        public Node CreateExtentsNode(Node ent, BoundingBox bounds)
        {
            // Spaces in the box text become commas, and any doubled comma this creates is
            // collapsed to one.
            return new Node(ent, "P").AddAttribute("F", @"Extents").AddAttribute("T", "Box").AddAttribute("V", bounds.ToString().Replace(' ', ',').Replace(",,", ","));
        }

        public Node CreateCountNode(Node ent, int cnt)
        {
            // Writes the Int32 _Count item that each list here gets before its entries.
            return new Node(ent, "P").AddAttribute("F", @"_Count").AddAttribute("T", "Int32").AddAttribute("V", cnt.ToString());
        }
    }

   #region VDraw
   public unsafe partial class VDraw
      {
      #region Methods
      /// <summary>
      /// Loads every entry of a zip archive into a table named after the entry.
      /// </summary>
      public IEnumerable<DataTable> ReadTables(string zipFileName)
         {
         // The archive stays open for the whole enumeration and closes when it ends or the
         // enumerator is disposed. Each entry's stream is closed before its table is yielded,
         // since LoadIntoDataTable has already read all of it.
         using (ZipFile zip = new ZipFile(zipFileName))
         foreach (ZipEntry entry in zip.Entries)
            {
            DataTable table;
            using (Stream reader = entry.OpenReader())
               table = LoadIntoDataTable(reader);
            // Each table is named by the entry's path inside the archive.
            table.TableName = entry.FileName;
            yield return table;
            }
         }

      /// <summary>
      /// Loads every entry of a zip archive as a document.
      /// </summary>
      public static IEnumerable<FastXml.Document> ReadDocuments(string zipFileName)
         {
         using (ZipFile zip = new ZipFile(zipFileName))
         foreach (ZipEntry entry in zip.Entries)
            {
            FastXml.Document document = new FastXml.Document();
            document.FileName = entry.FileName;
            // The entry's stream is closed as soon as Load returns, before the document is
            // yielded.
            using (Stream reader = entry.OpenReader())
               document.Load(reader);
            yield return document;
            }
         }

      /// <summary>
      /// The geometries of a drawing, tagged with their level names.
      /// </summary>
      public IEnumerable<Geometry> ReadGeometries(FastXml.Document document)
         {
         // Maps level handles to level names, with keys compared case-insensitively. A level must
         // come before the entities on it, because each entity looks up its level at the moment it
         // is reached; otherwise its level name is null.
         Dictionary<string, string> levelnumbers = new Dictionary<string, string>(new CaseInsensitiveStringComparer());
         FastXml.NodeNavigator attNumber = new FastXml.NodeNavigator("P@F=\"Name\"?@V");
         FastXml.NodeNavigator numberNav = new FastXml.NodeNavigator("P@F=\"Handle\"?@V");
         FastXml.NodeNavigator entNav = new FastXml.NodeNavigator(".?@T");
         FastXml.NodeNavigator layerNav = new FastXml.NodeNavigator("H@F=\"Layer\"?@V");
         FastXml.NodeNavigator item = new FastXml.NodeNavigator("O@F=\"VertexList\"/P@T=\"Vertex\"?@V");
         FastXml.NodeNavigator itemg = new FastXml.NodeNavigator("O@F=\"VertexList\"/P@T=\"gPoint\"?@V");
         FastXml.NodeNavigator idx = new FastXml.NodeNavigator("O@F=\"FaceList\"/P@F=\"_Item\"?@V");
         FastXml.NodeNavigator streamed = new FastXml.NodeNavigator("O@F=\"VertexList\"/P@F=\"streamed\"?@V");

         foreach (FastXml.Document.MatchResult result in SearchNodes(document))
            {
            FastXml.Node node = result.BottomNode;
            currentNode = node;
            if (object.ReferenceEquals(result.Match, levelMatch))
               {
               // A level is stored under its Handle value with its Name, and a later level with
               // the same handle replaces the earlier name.
               levelnumbers[numberNav.Value(node, null)] = attNumber.Value(node, null);
               continue;
               }
            // Entities with an ancestor O element whose F is Blocks or DimStyles are skipped and
            // yield nothing.
            if ((node.LookupAncestor("O", "F", "Blocks") != null) || (node.LookupAncestor("O", "F", "DimStyles") != null))
               continue;

            Geometry g = null;
            string vdWhat = entNav.Value(node, null);
            string layer = layerNav.Value(node, null);
            // An entity with no layer uses the empty string, because a Dictionary lookup with a
            // null key throws.
            if (layer == null)
               layer = "";
            string levelName;
            // A layer that is not in the map leaves levelName null.
            levelnumbers.TryGetValue(layer, out levelName);

            switch (vdWhat)
               {
               case "VDPOLYFACE_SYBEVAN":
               case "dwPolyface":
                  {
                  TinZ tinz = new TinZ();
                  List<SPoint3D> verts = new List<SPoint3D>();
                  SPoint3D v;
                  BoundingBox box = new BoundingBox() { Empty = true };
                  // Polyface vertices come from gPoint items, with the commas turned into spaces
                  // for SPoint3D.Parse.
                  foreach (string coords in itemg.Values(node))
                     {
                     v = SPoint3D.Parse(coords.Replace(',', ' '));
                     verts.Add(v);
                     box.UnionWithSPoint3D(v);
                     }
                  // The bounds are set from all vertices before any is added; AddNoCheck then adds
                  // them in file order, so vertex positions match the 1-based indexes in the face
                  // list.
                  tinz.Vertices.Bounds = box;
                  foreach (SPoint3D vv in verts)
                     {
                     tinz.Vertices.AddNoCheck(vv);
                     }

                  int nverts = 0;
                  int[] iv = new int[5];
                  // Face entries are read in groups of five. Only the first three of each group
                  // make a facet, shifted to 0-based, and a group with any negative corner is
                  // skipped; text that fails to parse becomes 0, then -1, so it also skips the
                  // group. Entries left after the last full group are ignored. The group 1, 5, 3,
                  // 1, -1 gives iv 0, 4, 2, 0, -2 and adds facet 0, 4, 2.
                  foreach (string indexTxt in idx.Values(node))
                     {
                     int index = 0;
                     int.TryParse(indexTxt, out index);
                     iv[nverts] = index - 1;
                     nverts++;
                     if (nverts == 5)
                        {
                        if ((iv[0] >= 0) && (iv[1] >= 0) && (iv[2] >= 0))
                           tinz.TryAddFacet(iv[0],iv[1],iv[2]);
                        nverts = 0;
                        }
                     }
                  g = tinz;
                  }
                  break;
               case "vdInsert":
               case "vdText":
                  // Inserts and text get an empty Geometry, so they still appear in the sequence
                  // with their level tag.
                  g = new Geometry();
                  break;
               case "vdPolyline":
               case "dwPolyline":
               case "VDPOLYLINE_SYBEVAN":
                  {
                  LineStringZ vl = new LineStringZ();
                  // Vertices from Vertex items come first, then any vertices from base64 streamed
                  // blobs.
                  foreach (string coords in item.Values(node))
                     vl.Add(SPoint3D.Parse(coords.Replace(',', ' ')));
                  foreach (string stream in streamed.Values(node))
                     {
                     // Each streamed record is 32 bytes: two Int32 values and six Single values,
                     // of which the first, third and fifth Single give x, y and z. BinaryReader
                     // reads them little-endian.
                     MemoryStream ms = new MemoryStream(Convert.FromBase64String(stream));
                     BinaryReader br = new BinaryReader(ms);

                     int remaining = -1;
                     while((ms.Position < ms.Length - 32) && (remaining != 0))
                        {
                        // The first Int32 of the first record sets how many records to read,
                        // counted down once per point; in later records that Int32 is read and
                        // discarded. Reading also stops once 32 or fewer bytes remain past the
                        // current position.
                        if (remaining == -1)
                           remaining= br.ReadInt32();
                         else
                           br.ReadInt32();
                        br.ReadInt32();
                        float x = br.ReadSingle();
                        br.ReadSingle();
                        float y = br.ReadSingle();
                        br.ReadSingle();
                        float z = br.ReadSingle();
                        br.ReadSingle();
                        vl.Add(new SPoint3D(x, y, z));
                        remaining--;
                        }
                     }
                  g = vl;
                  break;
                  }
               default:
                  // Any other entity type also yields an empty Geometry rather than being dropped.
                  g = new Geometry();
                  break;
               }

            g.Tag = levelName;
            yield return g;
            }
         }
      #endregion
      }
   #endregion
}
