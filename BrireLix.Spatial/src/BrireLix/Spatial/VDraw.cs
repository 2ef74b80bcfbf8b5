using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using BrireLix.Spatial.FastXml;
using System.Linq;

namespace BrireLix.Spatial
{
    public class VDraw
    {
        Node frm;

        /// <summary>
        /// lev1 O@T="vdEntities"/O@F="_Item"
        /// or O@F="Entities"/O@F="_Item"
        /// </summary>
        public static readonly DocumentMatch geometryMatch1
            = new DocumentMatch(@"O@T=""vdEntities""/O@F=""_Item""");
        public static readonly DocumentMatch geometryMatch2
            = new DocumentMatch(@"O@F=""Entities""/O@F=""_Item""");

        // lev1 O@T="vdLayers"/O@T="vdLayer"
        public static readonly DocumentMatch levelMatch
            = new DocumentMatch(@"O@T=""vdLayers""/O@T=""vdLayer""");

        /// <summary>
        /// Search all the nodes in the VDL.
        /// </summary>
        public static IEnumerable<Document.MatchResult> SearchNodes(Stream str)
        {
            Document doc = new Document();
            doc.MatchTests.AddRange(new DocumentMatch[] { geometryMatch1, geometryMatch2, levelMatch });

            IEnumerable<Document.MatchResult> en = doc.Scan(str);
            return en;
        }

        public Node CurrentNode
        {
            get
            {
                return frm;
            }
        }

        /// <summary>
        /// Search a file for geometries.
        /// </summary>
        /// <param name="fileName"></param>
        public IEnumerable<Geometry> SearchGeometries(String fileName)
        {
            using (Stream stream = GetVdclStream(fileName))
            {
                foreach (Geometry g in SearchGeometries(stream)) yield return g;
            }
        }
        public IEnumerable<Geometry> SearchGeometries(Stream stream)
        {
            Document doc = new Document();
            doc.MatchTests.AddRange(new DocumentMatch[] { geometryMatch1, geometryMatch2, levelMatch });
            NodeNavigator nvCoord = new NodeNavigator(@"O@T=""Vertexes""/P@N=""Vertex""@V");
            NodeNavigator nvTin = new NodeNavigator(@"O@T=""Vertexes""/P@F=""Item""@V");
            NodeNavigator nvInts = new NodeNavigator("O@T=\"Ïnt32Array\"/P@F='_Item'@V");

            NodeNavigator nvStyle = new NodeNavigator(@"O@F=""PenColor""@V/P@F=""Value""@V");

            NodeNavigator nvPoints = new NodeNavigator(@"O@F=""Item""/O@F=""Vertex""");
            NodeNavigator nvPointZ = new NodeNavigator(@"O@F=""Item""/P@T=""Double""");
            NodeNavigator nvPointN = new NodeNavigator(@"P@T=""Double""");

            String layerName = null;
            readXmlState state = new readXmlState();
            IEnumerable<Document.MatchResult> en = doc.Scan(stream);

            foreach (Document.MatchResult mr in en)
            {
                // frm records the node for the current match. LoadIntoDataTable reads it after
                // each yielded geometry, so it is only valid while the enumeration is at that
                // item.
                frm = mr.Node;

                switch (mr.MatchId)
                {
                    case 0:
                    case 1:
                        // x,y coords are in groups of
                        // field=_Count, value = 3
                        // field=Vertex type=Vertex, v=x,y,0

                        state.style = null;
                        state.irg = null;
                        // A vertex list whose first Vertex value parses to 3 is taken as a
                        // polyface and returned as a TIN. All other entities are read as one or
                        // more vertex lists.
                        if (NumberFormatter.StringToNullableInt(nvCoord.Value(mr.Node, 0)) == 3)
                        {
                            yield return new TinZ(nvTin.Values(mr.Node));
                            continue;
                        }
                        String strVal = nvInts.Value(mr.Node);

                        IEnumerator<Node> nen = nvPoints.NavigateMulti(mr.Node).GetEnumerator();
                        bool isMulti = false;
                        while (nen.MoveNext())
                        {
                            IEnumerator<Node> nenz = nvPointZ.NavigateMulti(nen.Current).GetEnumerator();
                            LineStringZ pr = new LineStringZ();
                            while (nenz.MoveNext())
                            {
                                String lineZ = nenz.Current.Value;
                                SPoint3D spt = new SPoint3D(lineZ);
                                pr.Add(spt);
                            }
                            // When the Int32Array item starts with '0', or from the second vertex
                            // list on, the points are returned as a mesh. The first list of any
                            // other entity is returned as a line string.
                            if (strVal != null && strVal.ElementAt(0) == '0')
                            {
                                // Ok, it's a polygon (sort of). I could reimplement this as a PolylineGeometry
                                String styleString = nvStyle.Value(nen.Current);
                                // A colour is rebuilt only when the pen colour text changes, and a
                                // new RenderGeometry is created after each colour change.
                                if (styleString != null && state.style != styleString)
                                {
                                    state.style = styleString;
                                    state.style2a = SVUColor.FromRgbString(state.style);
                                    state.style2 = state.style2a;
                                    state.irg = null;
                                }
                                if (state.irg == null)
                                {
                                    state.irg = new RenderGeometry();
                                    state.irg.Colour = state.style2;
                                }

                                MeshGeometryZ2 mgz = pr.ToMesh();
                                yield return mgz;
                            }
                            else if (isMulti)
                            {
                                // Ok, it's a polygon (sort of). I could reimplement this as a PolylineGeometry
                                MeshGeometryZ2 mgz = pr.ToMesh();
                                yield return mgz;
                            }
                            else
                            {
                                yield return pr;
                            }
                            isMulti = true;
                        }
                        // Each entity is followed by an open/close group pair, which lets
                        // consumers delimit the geometries taken from one entity.
                        yield return new OpenIrapGroup();
                        yield return new CloseIrapGroup();
                        break;
                    case 2:
                        // vdLayers/vdLayer/P[F=Name]/@V == layer name

                        NodeNavigator nn = new NodeNavigator("P@F=\"Name\"@V");
                        layerName = nn.Value(mr.Node);
                        break;
                }
            }
        }

        public Stream GetVdclStream(String fileName)
        {
            FileStream str = File.OpenRead(fileName);
            bool zipFile = false;
            // A leading 0x1F 0x8B pair is the gzip signature, so such files are wrapped in a
            // decompressing stream. Position is reset to 0 in both cases, because the signature
            // bytes belong to the gzip header the decompressor must read.
            if (str.ReadByte() == 0x1F &&
                str.ReadByte() == 0x8B)
            {
                zipFile = true;
            }
            str.Position = 0;
            if (zipFile) return new System.IO.Compression.GZipStream(str, System.IO.Compression.CompressionMode.Decompress);
            return str;
        }
        /// <summary>
        /// Load a VDL content into a data table. A VDL (vulcan data link) can be created by exporting
        /// visualisation in Vulcan.
        /// </summary>
        /// <param name="fileName"></param>
        public DataTable LoadVdclIntoDataTable(String fileName)
        {
            using (Stream stream = GetVdclStream(fileName))
            {
                return LoadIntoDataTable(stream);
            }
        }

        /// <summary>
        /// Load Default Carray File (DCF) into a data set. DCF is a little bit of a mess when it comes to Combined Specifications.
        /// </summary>
        /// <param name="fileName"></param>
        public IEnumerable<Document> LoadDcf(String fileName)
        {
            using (FileStream fs = File.OpenRead(fileName))
            using (BinaryReader br = new BinaryReader(fs))
            {
                /*
                 * so, start with version number, like
                 * C: Version 1.0.1
                 * 
                 * now comes interesting bit, the conversion tables are all embedded into the file
                 * actually, there are 4 tables
                 * 
                 * 
             * #Conversion Key Tables
             * No of tables = 4
             *   5 Rows, 4 Cols
             * No of cells = 20
             *   -31000 0 39.9 40
             *   Mineral? ComponentFound? N? NS?
             * 
             *   11 Rows, 4 Cols
             *   -31000 0 59.9 60
             *   5 Rows, 5 Cols
             *   -31000 1 4.9 5
             *   19 Rows, 5 Cols
             *   -31000 1 18.9 19
             *   
             * # values are converted and have _Numeric suffix
             */
            }
            yield break;
        }

        public IEnumerable<DataTable> LoadDcfIntoDataTable(String fileName)
        {
            using (FileStream fs = File.OpenRead(fileName))
            using (BinaryReader br = new BinaryReader(fs))
            using (StreamReader sr = new StreamReader(fs))
            {
                /*
                 * so, start with version number, like
                 * C: Version 1.0.1
                 * 
                 * Right, so this is a weird misc version of a VDCL embedded in a CSV file
                 * 
                 * It starts with a "Version" string and ends with a "GEOs" divider string
                 * 
                 * Example
Version 1.0.1

#Conversion Key Tables
No of tables = 4
  5 Rows, 4 Cols
No of cells = 20
  -31000 0 39.9 40
  Mineral? ComponentFound?

  11 Rows, 4 Cols
  -31000 0 59.9 60
  5 Rows, 5 Cols
  -31000 1 4.9 5
  19 Rows, 5 Cols
  -31000 1 18.9 19

#Components Table
No of components = 51
  -31000 "All Primary Rocks",1,25,14
  -31000 "All Hydrothermal Gangue",2,25,39
  -31000 "All Pyroxenes",3,25,1

  ::: [component attributes]

#Combined Specifications Definitions
No of CSs = 25
  8 Cols
  -31000 "Indicated_MndO 4030",1,11,1,4030,"N","ACT_MndO","Avg"
  -31000 0.8,0.980392,0,3 #VRGB color values for mineral 1
     ...
  24 Cols
  -31000 "Indicated_REE 6211",100,35,5,6211,"N","Indicated_REE","Avg"
  -31000 0.8,0,1,3 #VRGB color values for mineral 100
  -31000 2.8,12.4,24,37.2,87.2,0,84.8,76,63.6,52.4,44 #formula coefficients

#Contents:
# "All Primary Rocks",1,25,14
#  Mineral #1
#  Ape Olivine 32
#  Calcit
 * 
 * ....
 * 
 * The "formula" is plain text and allows an on the fly calc of values along the lines of
 * "let val = (1.5 * Fe + 2.0 * Cu)/3.0". 
                 * 
                 */
                DataSet vt = new DataSet();

                /*
                 * #Conversion Key Tables
No of tables = 4
  5 Rows, 4 Cols
No of cells = 20
  -31000 0 39.9 40
  Mineral? ComponentFound?
                 */
                String line = sr.ReadLine().Trim();
                String[] sa = line.Split(' ');
                // The first line is expected to be "Version x.y.z". The second token is the
                // version, and a missing token throws.
                String versionNumber = sa[1];

                line = sr.ReadLine().Trim();
                // The header lines are read in a fixed order. Any deviation throws
                // FormatException, or throws on parsing.
                if (line != "#Conversion Key Tables") throw new FormatException("Expected '#Conversion Key Tables' at line 3");
                line = sr.ReadLine().Trim();
                sa = line.Split(' ');
                if (Int32.Parse(sa[4]) != 4) throw new FormatException("Expected '>No of tables = 4' at line 4");
                for (int tabCount = 0; tabCount < 4; tabCount++)
                {
                    // create a data-table to hold the conversion table
                    line = sr.ReadLine().Trim();
                    sa = line.Split(' ');
                    DataTable tab = new DataTable("table" + tabCount);

                    // Table headers read as "R Rows, C Cols", so token 0 is rows and token 2 is
                    // columns. Int32.Parse tolerates the trailing comma on token 0 only if it is
                    // absent, since "5," would fail to parse.
                    int totalCols = Int32.Parse(sa[2]);
                    int totalRows = Int32.Parse(sa[0]);
                    for (int colCount = 0; colCount < totalCols; colCount++)
                    {
                        tab.Columns.Add("column" + colCount, typeof(String));
                    }
                    line = sr.ReadLine().Trim();
                    sa = line.Split(' ');
                    // The declared cell count must equal rows times columns. For example, 5 rows
                    // by 4 columns requires "No of cells = 20".
                    if (Int32.Parse(sa[4]) != (totalRows * totalCols)) throw new FormatException("hmm... 'No of cells = " + sa[4] + "', expected " + (totalRows * totalCols));

                    for (int row = 0; row < totalRows; row++)
                    {
                        line = sr.ReadLine().Trim();
                        sa = line.Split(' ');
                        // Cells are split on single spaces, so doubled spaces create empty cells
                        // and fail the column check.
                        if (totalCols != sa.Length) throw new FormatException("hmm... 'Columns = " + sa.Length + "', expected " + (totalCols));
                        tab.Rows.Add(sa);
                    }
                    // we have a DataTable containing our conversion table 'tab'
                    // now we save it into our master data set
                    vt.Tables.Add(tab);
                }
                /*
                 *                 #Components Table
No of components = 51
  -31000 "All Primary Rocks",1,25,14
  
DataTable "components"
 Columns
    ID, Int32
    Name, String
    Numeric, Int32
    Category, Int32
    Count, Int32 // how many objects use these components
    
-31000,"All Primary Rocks",1,25,14
                 */
                line = sr.ReadLine().Trim();
                // The section title is skipped, then the count line is split on runs of spaces.
                // Token 4 is taken as the count, which needs a leading token before "No of
                // components = N".
                sa = sr.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                sa = sr.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int count = Int32.Parse(sa[4]);

                DataTable dt = new DataTable("components");
                dt.Columns.Add("ID", typeof(int));
                dt.Columns.Add("Name", typeof(String));
                dt.Columns.Add("Numeric", typeof(int));
                dt.Columns.Add("Category", typeof(int));
                dt.Columns.Add("Uses", typeof(int)); // how many objects use these components

                for (int i = 0; i < count; i++)
                {
                    line = sr.ReadLine().Trim();
                    String[] sa2 = line.Split(',');
                    int id = Int32.Parse(sa2[0]);
                    // The name is the second comma field with its quotes trimmed, so a name
                    // containing a comma would shift every later field.
                    line = sa2[1].Trim('\"');
                    int num = Int32.Parse(sa2[2]);
                    int cat = Int32.Parse(sa2[3]);
                    int uses = Int32.Parse(sa2[4]);

                    dt.Rows.Add(new object[] { id, line, num, cat, uses });
                }

                /*
                 #Combined Specifications Definitions

  [CS]
  8 Cols
  -31000,"Indicated_MndO 4030",1,11,1,4030,"N","ACT_MndO","Avg"
  -31000,0.8,0.980392,0,3
     ...
  24 Cols
  -31000,"Indicated_REE 6211",100,35,5,6211,"N","Indicated_REE","Avg"
  -31000,0.8,0,1,3
  -31000,2.8,12.4,24,37.2,87.2,0,84.8,76,63.6,52.4,44
  
#Combined Specs Table
No of CSs = 25
  15 Cols
  -31000 "Indicated_MndO 4030",1,11,1,4030,"N","ACT_MndO","Avg",1,2.8,10,18,26
    ...
  25 Cols
  -31000 "Indicated_REE 6211",100,35,5,6211,"N","Indicated_REE","Avg",1871,2.8,12.4,24,37.2,87.2,0,84.8,76,63.6,52.4,44
  
DataTable "combinedspecdefns"
 Columns 
    ID, Int32
    Name, String
    Components, Int32
    MaxCategory, Int32
    ?, Int32
    VariableNumber, Int32
    Threshold, Int32
    FromVar, String
    VariableText, String (Maximum, Average, summation, etc)
    
 DataTable "vrgb"
    ID, Int32
    Variable, Int32
    R, Int32
    G, Int32
    B, Int32
    Transparency ( 3 ), float
    
DataTable "combinedspeccontents"
    ID, Int32
    Component_ID, Int32
    Component_Coef, Int32
    Component_Attribute, String
    ...
    -31000,1,10
    -31000,2.8,12.4,24,37.2,87.2,0,84.8,76,63.6,52.4,44
                 */
                DataTable cd = new DataTable();
                DataTable cc = new DataTable();
                DataTable vr = new DataTable();
                cd.Columns.Add("ID", typeof(int));
                cd.Columns.Add("Name", typeof(String));
                cd.Columns.Add("Components", typeof(int));
                cd.Columns.Add("MaxCategory", typeof(int));
                cd.Columns.Add("?", typeof(int));
                cd.Columns.Add("NumComponents", typeof(int));
                cd.Columns.Add("Threshold", typeof(int));
                cd.Columns.Add("FromVar", typeof(String));
                cd.Columns.Add("VariableText", typeof(string));

                cc.Columns.Add("ID", typeof(int));
                cc.Columns.Add("Component_ID", typeof(int));
                cc.Columns.Add("Component_GreyColour", typeof(int));
                int[] colours = new int[] { 9, 8, 7, 11, 6, 14, 28, 3, 29, 19, 32, 39, 183, 1, 2, 5, 10,13, 20, 163, 33, 34, 35, 36, 37, 38, 182, 131, 111, 51, };
                for (int i = 0; i < 30; i++) cc.Columns.Add("Component_Attr" + i, typeof(int));

                vr.Columns.Add("ID", typeof(int));
                vr.Columns.Add("Number", typeof(int));
                vr.Columns.Add("R", typeof(int));
                vr.Columns.Add("G", typeof(int));
                vr.Columns.Add("B", typeof(int));
                vr.Columns.Add("Transparency", typeof(int));
                line = sr.ReadLine().Trim();
                sa = sr.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                sa = sr.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                count = Int32.Parse(sa[4]);
                for (int i = 0; i < count; i++)
                {
                    line = sr.ReadLine();
                    sa = line.Split(',');
                    int id = Int32.Parse(sa[0]);
                    String name = sa[1].Trim(new char[] { '\"', '(', ')' });
                    int n = Int32.Parse(sa[2]);
                    int maxCat = Int32.Parse(sa[3]);
                    int mystery = Int32.Parse(sa[4]);
                    int numComps = Int32.Parse(sa[5]);
                    int thresh = Int32.Parse(sa[6]);
                    String vnam = sa[7];
                    String text = sa[8];
                    cd.Rows.Add(new object[] { id, name, n, maxCat, mystery, numComps, thresh, vnam, text });

                    // read vrgb
                    // first a component line, then an RGB line. There doesn't seem to be any
                    // format info in the file so the element type holds some clue.
                    line = sr.ReadLine().Trim();
                    sa = line.Split(',');
                    id = Int32.Parse(sa[0]);
                    int n1 = Int32.Parse(sa[1]);
                    int n2 = Int32.Parse(sa[2]);
                    int colourIndex = 0;
                    // The grey shade index comes from the third field if it falls within 1..29,
                    // otherwise from the second, and otherwise defaults to index 0.
                    if (n2 > 0 && n2 < colours.Length) colourIndex = n2;
                    else if (n1 > 0 && n1 < colours.Length) colourIndex = n1;
                    // All remaining fields are stored from Component_ID onward in file order. More
                    // than 32 fields overflows the table's columns.
                    cc.Rows.Add(new object[] { id }.Concat(sa.Skip(1)).ToArray());
                    cc.Rows[cc.Rows.Count-1]["Component_GreyColour"] = colours[colourIndex];
                    line = sr.ReadLine().Trim();
                    sa = line.Split(',');
                    id = Int32.Parse(sa[0]);
                    for (int j = 1; j < sa.Length; j++)
                    {
                        double d = Double.Parse(sa[j]);
                        // The row key is id*1000+position, so it stays unique only while there are
                        // fewer than 1000 values. Reading stops after the first value of 100 or
                        // more.
                        vr.Rows.Add(new object[] { id * 1000 + j, id, j, d });
                        if (d >= 100.0) break;
                    }
                }
                /*
                  #Contents:
                 * # "All Primary Rocks",1,25,14
# Mineral #1
# General Alteration
                 */
                line = sr.ReadLine();
                sa = sr.ReadLine().SplitCSVLine();
                int Kount = Int32.Parse(sa[1]);
                count = 0;

                // Lines are consumed until "Mineral #N" has been seen for each N up to the count,
                // so a missing marker reads past the end of the file.
                while (count < Kount)
                {
                    line = sr.ReadLine().Trim();
                    if (line== "Mineral #" + (count + 1)) count++;
                }

                yield return dt;
                yield return cd;
                yield return cc;
                yield return vr;
            }
        }


        /// <summary>
        /// Populate a VDL formated DataTable using the data from the Enumeration of Geometry's.
        /// </summary>
        /// <param name="stream"></param>
        public DataTable LoadIntoDataTable(Stream stream)
        {
            DataTable ret = new DataTable();
            ret.Columns.Add("Geometry", typeof(Geometry));
            ret.Columns.Add("Layer", typeof(String));
            ret.BeginLoadData();

            /*
             * 
             * field=XProperties class=vdXProperties
  field=_Count value=7
  field=_Item class=vdXProperty
    field=Name value=Ag_Est
    field=PropValue value=1.0
  field=_Item class=vdXProperty
    field=Name value=Au_Est
    field=PropValue value=100.0
  field=_Item class=vdXProperty
    field=Name value=Density
    field=PropValue value=2.7
             */
            NodeNavigator nvx = new NodeNavigator("O@F=\"XProperties\"/O@T=\"vdXProperty\"");
            NodeNavigator nx1 = new NodeNavigator(@"P@F=""Name""?@V");
            NodeNavigator nx2 = new NodeNavigator(@"P@F=""PropValue""?@V");
            foreach (Geometry g in SearchGeometries(stream))
            {
                Node nd = frm;
                // Columns are added only while the table still holds just Geometry and Layer, so
                // they come from the first entity's properties. Later entities' properties with
                // unknown names are skipped.
                if (ret.Columns.Count == 2)
                {
                    foreach (Node ndata in nvx.NavigateMulti(nd))
                    {
                        string nam = nx1.Value(ndata);
                        String val = nx2.Value(ndata);
                        String typ = nx2.Value(ndata, "T");
                        if (!ret.Columns.Contains(nam))
                        {
                            ret.Columns.Add(nam, GetColumnType(typ));
                        }
                    }
                }


                DataRow dr = ret.NewRow();
                dr["geometry"] = g;
                // The geometry's Tag is copied as the layer and then cleared before the row is
                // stored.
                dr["layer"] = (g.Tag ?? DBNull.Value);
                foreach (Node ndata in nvx.NavigateMulti(nd))
                {
                    string nam = nx1.Value(ndata);
                    String val = nx2.Value(ndata);
                    String typ = nx2.Value(ndata, "T");
                    if (ret.Columns.Contains(nam))
                    {
                        // Values that do not parse as the declared Single or Double become DBNull.
                        dr[nam] = ParseTypedValue(val, typ) ?? DBNull.Value;
                    }
                }
                g.Tag = null;
                ret.Rows.Add(dr);
            }

            ret.EndLoadData();
            ret.AcceptChanges();
            return ret;
        }

        #region SavingSupport
        public string TypeString(Type t)
        {
            return t.Name;
        }

        #region creating
        public Node CreateGeometryNode(Node parent, DataRow dr, String layer, SVUColor defaultColour)
        {
            Node nd;
            Geometry my = dr.GetGeometry();
            int t_col = dr.Table.GeoColumnIndex();
            int i;
            SVUColor theColour = (my?.WorkingRenderAttributes?.Colour ?? defaultColour);
            String geoType = "";
            if (my is TinZ) geoType = "dwPolyface";
            else if (my is LineStringZ) geoType = "dwPolyline";
            else if (my is PolygonZ pz)
            {
                my = pz.OuterRing;
                geoType = "dwPolyline";
            }
            else
            {
                return null;
            }

            // Only TIN, line string and polygon outer rings are written. Other geometries return
            // null, and callers must skip them.
            nd = new Node(parent, "O", null).AddAttribute("F", "_Item", null).
                                AddAttribute("T", geoType, null);

            // The handle is the row's position in its table, so it is unique per table only.
            new Node(nd, "P", null).AddAttribute("F", "Handle", null).
                                AddAttribute("T", "vdHandle", null).
                                AddAttribute("V", dr.Table.Rows.IndexOf(dr).ToString(), null);

            new Node(nd, "P", null).AddAttribute("F", "HandleGuid", null).
                                AddAttribute("V", Guid.NewGuid().ToString(), null);

            Node nalt = new Node(nd, "O", null).AddAttribute("F", "XProperties", null).
                                AddAttribute("T", "vdXProperties", null);
            // The count excludes the geometry column, which the loop below also skips.
            CreateCountNode(nalt, dr.Table.Columns.Count - 1);
            for (i = 0; i < dr.Table.Columns.Count; i++)
            {
                if (i != t_col)
                {
                    // Saving value with its type
                    Node n = new Node(nalt, "O", null).
                                        AddAttribute("F", "_Item", null).
                                        AddAttribute("T", "vdXProperty", null);
                    new Node(n, "P", null).
                                        AddAttribute("F", "Name", null).
                                        AddAttribute("V", dr.Table.Columns[i].ColumnName, null);
                    new Node(n, "P", null).
                                        AddAttribute("F", "PropValue", null).
                                        AddAttribute("V", dr[i].ToString(), null).
                                        AddAttribute("T", TypeString(dr.Table.Columns[i].DataType), null);
                }
            }

            new Node(nd, "H", null).AddAttribute("F", "Layer", null).
                AddAttribute("V", layer, null);
            // PenColor field=Value value="(101,67,133)" default=
            new Node(nd, "O", null).AddAttribute("F", "PenColor", null).
                                AddAttribute("T", "vdColor", null).
                                AddChild("P", null).
                                AddAttribute("F", "Value", null).
                                AddAttribute("V", "(" + theColour.ToRgbString() + ")", null);

            // LineType value="ByLayer" default=""
            new Node(nd, "H", null).AddAttribute("F", "LineType", null).
                AddAttribute("V", "28", null);

            // LineWeight field=LineWeight value=-1 type=Enum defaultType=Int32 default=-1
            new Node(nd, "P", null).AddAttribute("F", "LineWeight", null).
                AddAttribute("V", "-1", null).AddAttribute("T", "Enum", null);

            // got VertexList
            Node verextList = new Node(nd, "O", null).AddAttribute("F", "VertexList", null).
                                AddAttribute("T", "Vertexes", null);

            if (geoType == "dwPolyline")
            {
                CreateCountNode(verextList, my.VertexCount);
                if (my is IVertexEnumerable ivx)
                {
                    foreach (SPoint3D sp3 in ivx.Vertices)
                    {
                        new Node(verextList, "P", null).AddAttribute("F", "_Item", null).
                            AddAttribute("T", "Vertex", null).
                            AddAttribute("V", sp3.ToString().Replace(' ', ',') + ",0", null);
                    }
                }
            }
            else if (geoType == "dwPolyface")
            {
                TinZ tzz = my as TinZ;
                CreateCountNode(verextList, tzz.Vertices.Count);
                foreach (TinZ.Vertex tv in tzz.Vertices)
                {
                    new Node(verextList, "P", null).AddAttribute("F", "Item", null).
                        AddAttribute("T", "Vertex", null).
                        AddAttribute("V", tv.Position.ToString().Replace(' ', ','), null);
                }
                // FaceList is a dwPolyFace thing. contains _Count of 5 x facenumber of faces
                Node ntz = new Node(nd, "O", null).AddAttribute("F", "FaceList", null).
                    AddAttribute("T", "Ïnt32Array", null);
                // Each facet takes five ints: three 1-based vertex indices, the first index
                // repeated to close the ring, and -1 as a terminator.
                CreateCountNode(ntz, tzz.Facets.Count * 5);
                foreach (TinZ.Facet f in tzz.Facets)
                {
                    new Node(ntz, "P", null).AddAttribute("F", "_Item", null).
                        AddAttribute("V", (tzz.Vertices.IndexOf(f.Vertex1) + 1).ToString(), null);
                    new Node(ntz, "P", null).AddAttribute("F", "_Item", null).
                        AddAttribute("V", (tzz.Vertices.IndexOf(f.Vertex2) + 1).ToString(), null);
                    new Node(ntz, "P", null).AddAttribute("F", "_Item", null).
                        AddAttribute("V", (tzz.Vertices.IndexOf(f.Vertex3) + 1).ToString(), null);
                    new Node(ntz, "P", null).AddAttribute("F", "_Item", null).
                        AddAttribute("V", (tzz.Vertices.IndexOf(f.Vertex1) + 1).ToString(), null);
                    new Node(ntz, "P", null).AddAttribute("F", "_Item", null).
                        AddAttribute("V", (-1).ToString(), null);
                }
            }

            // {RealHatchScale,Double,1}
            new Node(nd, "P", null).AddAttribute("F", "RealHatchScale", null).
                AddAttribute("T", "Double", null).
                AddAttribute("V", "1", null);

            // {ViewDependentHatchScale,Boolean,True}
            new Node(nd, "P", null).AddAttribute("F", "ViewDependentHatchScale", null).
                AddAttribute("T", "Boolean", null).
                AddAttribute("V", "True", null);

            // NodesColor vdColor ByBlock
            new Node(nd, "O", null).AddAttribute("F", "NodesColor", null).
                AddAttribute("T", "vdColor", null).
                AddChild("P", null).
                AddAttribute("F", "Value", null).
                AddAttribute("V", "ByBlock", null);

            // LabelNodes Int32 0
            new Node(nd, "P", null).AddAttribute("F", "LabelNodes", null).
                AddAttribute("T", "Int32", null).
                AddAttribute("V", "0", null);

            // LabelNodesAttribute,,
            new Node(nd, "P", null).AddAttribute("F", "LabelNodesAttribute", null).AddAttribute("V", "", null);

            return nd;
        }
        public Node CreateExtentsNode(Node ent, BoundingBox bounds)
        {
            // {Extents,Box,(X=-10.5278, Y=-10.75, Z=-10, X=10.5064, Y=9.5, Z=34)}
            return new Node(ent, "P", null).AddAttribute("F", "Extents", null).AddAttribute("T", "Box", null).
                AddAttribute("V", bounds.ToString().Replace(' ',',').Replace(",,",","), null);
        }

        public Node CreateCountNode(Node ent, Int32 cnt)
        {
            return new Node(ent, "P", null).AddAttribute("F", "_Count", null).AddAttribute("T", "Int32", null).
                AddAttribute("V", cnt.ToString(), null);
        }
        #endregion
        #region Conversions

        /// <summary>
        /// Only Single and Double map to numeric column types. Every other declared type is kept as
        /// string.
        /// </summary>
        internal static Type GetColumnType(String a)
        {
            switch (a)
            {
                case "Single":
                    return typeof(float);
                case "Double":
                    return typeof(double);
                default:
                    return typeof(String);
            }
        }

        internal static Object ParseTypedValue(String val, String typ)
        {
            Double? dv;
            Single? dq;
            switch (typ)
            {
                case "Single":

                    dv=NumberFormatter.StringToNullableDouble(val);
                    if (dv == null) dq = null ;
                    else dq=(float?)dv;
                    return dq;
                case "Double":
                    return NumberFormatter.StringToNullableDouble(val);
                default:
                    return val;
            }
        }
        #endregion
        #endregion

    }
}
