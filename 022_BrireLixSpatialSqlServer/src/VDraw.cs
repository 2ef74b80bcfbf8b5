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
    public class VDraw
    {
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
            // One scan tests all three paths, so both geometry entities and layer entries come
            // back from the same pass.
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

        public IEnumerable<Geometry> SearchGeometries(string fileName)
        {
            return SearchGeometries(GetVdclStream(fileName));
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
                // CurrentNode is set before the yield so a caller can read the node behind the
                // geometry it has just received.
                currentNode = dn.Node;
                // Each result is read for a vertex list, and its Layer value travels in Tag until
                // LoadIntoDataTable copies it into a column.
                Geometry g = new NodeNavigator("P@F=\"VertexList\"/P@F=\"_Item\"?@V").Value(dn.Node,null);
                g.Tag = new NodeNavigator("P@F=\"Layer\"?@V").Value(dn.Node);
                yield return g;
            }
        }

        public Stream GetVdclStream(string fileName)
        {
            Stream stream = File.OpenRead(fileName);

            bool compress = false;

            // The bytes 0x1F 0x8B start a gzip stream, so only those files are wrapped for
            // decompression; anything else is read as is.
            if (stream.ReadByte() == '\u001f' && stream.ReadByte() == '\u008b')
            {
                compress = true;
            }

            // The stream is rewound because the probe consumed up to two bytes that the reader, or
            // the gzip header, still needs.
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

        public DataTable LoadVdclIntoDataTable(string fileName)
        {
            return LoadIntoDataTable(GetVdclStream(fileName));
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

                        // Only the field named SOLIZ goes past this point; values of every other
                        // field are skipped.
                        if (nm != "SOLIZ")
                        {
                            continue;
                        }

                        int cntStart = countNavigator.Value(fieldValueNavigator.FindFirst(offsetNavigator.FindFirst(n)),0);
                        int off =  offsetNavigator.Value(n, i, 0, cntStart - 1);
                        int cntLen = countNavigator.Value(fieldValueNavigator.FindFirst(objectNavigator.FindFirst(n)),0);

                        int num = 0;

                        foreach (Node vn in fieldValueNavigator.NavigateMulti(valueNode, 0))
                        {
                            num++;
                        }
                    }
                }

            }
        }

        public IEnumerable<DataTable> LoadDcfIntoDataTable(string fileName)
        {
            Document d = new Document();

            NodeNavigator fieldNavigator = new NodeNavigator("O@F=\"Storage\"/P@F=\"DataFields\"/O@T=\"DataField\"");
            NodeNavigator levelNavigator = new NodeNavigator("P@F=\"Level\"?@V");
            NodeNavigator ownerNavigator = new NodeNavigator("O@F=\"OwnerQuery\"/P@F=\"Owner\"?@V");

            NodeNavigator indexValueNavigator = new NodeNavigator("O@F=\"Values\"/O@T=\"vdDcfIndexOffsetArray\"?/O@T=\"Index\"");

            int offset = 0;

            // Each shaded part of the file yields its own table, and every field with an index
            // array adds one string column named by its running number.
            foreach (DocumentShade ds in d.ScanShade(GetVdclStream(fileName)))
            {
                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn("_Index", typeof(int)));
                dt.BeginLoadData();

                NodeNavigator fieldValueNavigator = new NodeNavigator("P@F=\"Values\"?/P@F=\"Item\"?@V");

                int num = 0;
                foreach (Node n in fieldNavigator.NavigateMulti(ds.Root))
                {
                    if (indexValueNavigator.FindFirst(n) != null)
                    {
                        Node valueNode = fieldValueNavigator.FindFirst(n);
                        // The first value node must have a child, or this throws.
                        int len = valueNode.Child.ContentBits.Length;

                        dt.Columns.Add(new DataColumn(num.ToString(), typeof(string)));
                        // Each indexed field adds a row, and SetField writes value i of field num
                        // into row i, so rows must already exist up to that index.
                        dt.Rows.Add();
                        int i = -1;

                        foreach (Node vn in fieldValueNavigator.NavigateMulti(valueNode))
                        {
                            dt.SetField(++i,num,vn.GetAttribute("V"));

                        }
                        num++;
                    }
                }
                dt.EndLoadData();
                dt.AcceptChanges();
                offset = offset + dt.Rows.Count;
                yield return dt;
            }
            yield break;
        }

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


                Node target = this.CurrentNode;


                // Property columns are added only while the table has just its two fixed columns,
                // so the first geometry's properties fix the schema and later new names are
                // dropped.
                if (dt.Columns.Count == 2)
                {
                    foreach (Node n in propertyNavigator.NavigateMulti(target))
                    {
                        String nm = propertyNameNavigator.Value(n,null);
                        string pv = propertyValueNavigator.Value(n, null);
                        // The value path is read a second time for its T attribute, which names
                        // the type used both for the column and for parsing.
                        string tp = propertyValueNavigator.Value(n, "T");


                        if (!dt.Columns.Contains(nm))
                        {
                            Type tt = ClrTypeFor(tp);

                            dt.Columns.Add(new DataColumn(nm, tt));
                        }
                    }
                }

                DataRow dr = dt.NewRow();
                // Column names are looked up without regard to case, so these match the Geometry
                // and Layer columns added above.
                dr["geometry"] = g;

                dr["layer"] = g.Tag ?? (object)DBNull.Value;

                foreach (Node n in propertyNavigator.NavigateMulti(target))
                {
                    String nm = propertyNameNavigator.Value(n, null);

                    string pv = propertyValueNavigator.Value(n, null);
                    string tp = propertyValueNavigator.Value(n, "T");

                    if (dt.Columns.Contains(nm))
                    {
                        dr[nm] = ParseTypedValue(pv, tp) ?? (object)DBNull.Value;
                    }
                }

                // Tag is cleared because it only carried the layer into this row.
                g.Tag = null;

                dt.Rows.Add(dr);
            }

            dt.EndLoadData();
            dt.AcceptChanges();

            return dt;
        }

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

        internal static object ParseTypedValue(string a, string b)
        {
            switch (b)
            {
                case (@"Single"):
                    double? ds = NumberFormatter.StringToNullableDouble(a);
                    // Single values are parsed as double and narrowed, and a value that does not
                    // parse stays null so the row stores DBNull.
                    return ds == null ? null : new Single?((Single)ds.GetValueOrDefault());
                case (@"Double"):
                    return NumberFormatter.StringToNullableDouble(a);
                default:
                    return a;
            }
        }



        public string TypeString(Type t)
        {
            return t.Name;
        }

        public Node CreateGeometryNode(Node parent, DataRow dr, string layer, SVUColor defaultColour)
        {
            Node ent;
            Geometry g = dr.GetGeometry();

            int geoHandle = dr.Table.GeoColumnIndex();
            // A geometry with no colour of its own is drawn in the given default colour.
            SVUColor t = g?.WorkingRenderAttributes?.Colour ?? defaultColour;
            string itemType = String.Empty;
            if (g is TinSurface)
            {
                itemType = @"dwPolyface";
            }
            else if (g is LineStringZ)
            {
                itemType = @"dwPolyline";
            }
            else if (g is PolygonZ)
            {
                // A polygon is written as its outer ring only, as a polyline; holes are not
                // written.
                g = (g as PolygonZ).OuterRing;
                itemType = @"dwPolyline";
            }
            else
            {
                // Only TIN surfaces, line strings and polygons are written; other geometries give
                // null and no node is made.
                return null;
            }



            ent = new Node(parent, "O").AddAttribute("F", @"_Item").AddAttribute("T", itemType);

            // The handle is the row's position in its table, so it is unique only within one
            // table.
            new Node(ent, "P").AddAttribute("F", "Handle").AddAttribute("T", "vdHandle").AddAttribute("V", dr.Table.Rows.IndexOf(dr).ToString());
            new Node(ent, "P").AddAttribute("F", "HandleGuid").AddAttribute("V", Guid.NewGuid().ToString());

            Node xprops = new Node(ent, "O").AddAttribute("F", @"XProperties").AddAttribute("T", @"vdXProperties");

            // One column is the geometry and is skipped below, so the count is one less than the
            // columns.
            CreateCountNode(xprops, dr.Table.Columns.Count - 1); //if the geometry column is one the list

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

                TinSurface gm = g as TinSurface;

                //vertices
                CreateCountNode(vUS, gm.Vertices.Count);
                foreach (TinSurface.Vertex v in gm.Vertices)
                {
                    new Node(vUS, "P").AddAttribute("F", "Item").AddAttribute("T", "Vertex").AddAttribute("V", v.Position.ToString().Replace(' ', ','));
                }

                Node fL = new Node(ent, "O").AddAttribute("F", @"FaceList").AddAttribute("T", "Int32Array");
                // Each facet is written as five items: its three vertex numbers, the first again
                // to close it, and -1 to end it.
                CreateCountNode(fL, gm.Facets.Count * 5);
                foreach (TinSurface.Facet f in gm.Facets)
                {
                    // Face entries number vertices from one, so the list index is raised by one.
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
            // Spaces become commas and doubled commas are merged, so the box text is one
            // comma-separated list.
            return new Node(ent, "P").AddAttribute("F", @"Extents").AddAttribute("T", "Box").AddAttribute("V", bounds.ToString().Replace(' ', ',').Replace(",,", ","));
        }

        public Node CreateCountNode(Node ent, int cnt)
        {
            return new Node(ent, "P").AddAttribute("F", @"_Count").AddAttribute("T", "Int32").AddAttribute("V", cnt.ToString());
        }
    }
}
