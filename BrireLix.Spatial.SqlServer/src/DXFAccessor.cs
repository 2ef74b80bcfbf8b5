/*
 * Reads and writes the ENTITIES section of DXF text files and converts entities to and from
 * geometry objects. DXFAccessor wraps a DXFFile and exposes each record as a DataRow with a
 * Geometry column and a Level column holding the DXF layer. Call Open or Create before Read or
 * Write, and end the session with Close or Dispose. When reading, DXFFile keeps a one-pair
 * lookahead in currgroup/currtype: each Read branch consumes one entity through StreamParser and
 * leaves the next entity's name in currtype for the following call. When writing, Create emits the
 * section header, each Write appends one or more entities, and Close appends the section and file
 * terminators.
 */
using System;
using System.Text;
using System.Data;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// DXF file accessor
    /// </summary>
    /// <remarks>
    /// <para>DXF is a CAD file format originally developed by Autodesk. Information on the format can be
    /// found <a href="https://www.autodesk.com/techpubs/autocad/acad2000/dxf/dxf_format.htm">here</a>.</para>
    /// <para>The formal definition of the format can be found <a href="http://www.iso.org/iso/catalogue_detail.htm?csnumber=36736" title="ISO 16739:2005">here</a>
    /// , no free copy aviilable.</para>
    /// <para>The DXFAccessor class assumes an incoming spatial and ouputs a spatial stream. It does
    /// not comply with the full DXF specification.</para>
    /// </remarks>
    /// <remarks>
    /// <para>The DXFAccessor class provides the ability to import from and export to DXF
    /// files the following types:</para>
    /// <list type="bullet">
    ///     <item><term>ARC,CIRCLE</term><description>Import as ArcZ</description></item>
    ///     <item><term>POINT</term><description>Import as PointZ</description></item>
    /// <item><term>LINE,POLYLINE,LWPOLYLINE</term><description>Import/Exported as LineStringZ</description></item>
    ///  <item><term>TEXT</term><description>Import as LineStringZ with Tag</description></item>
    /// <item><term>3DFACE</term><description>Import as TinZ</description></item>
    /// </list>
    /// <para>To write other types, such as Polygon, LineString, Facet, Aggregate, etc.
    /// write the value to the out stream manually.</para>
    /// </remarks> 
    public class DXFAccessor : IDisposable
    {
        /// <summary>
        /// The underlying reader/writer; null when nothing is open, which is how Close decides
        /// whether there is anything to close.
        /// </summary>
        private DXFFile dxfFile = null;

        /// <summary>
        /// Shared schema for reads and writes: column 0 is the geometry and column 1 the layer
        /// (group 8). Read and Write index the columns by position, so their order must stay as
        /// built in Open and Create.
        /// </summary>
        private DataTable dataTable = null;

        /// <summary>
        /// On read, the row most recently returned; on write, the row the caller fills before
        /// calling Write. Rows come from NewRow and are not added to dataTable.Rows anywhere in
        /// this class.
        /// </summary>
        private DataRow currentRow = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public DXFAccessor()
        {
        }

        /// <summary>
        /// Record number
        /// </summary>
        public int RecordNumber
        {
            get
            {
                // Requires an open file, because dxfFile is null before Open/Create and after
                // Close.
                return dxfFile.RecordNumber;
            }
        }

        /// <summary>
        /// DataTable containing records read from the DXF file
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                return dataTable;
            }
        }

        /// <summary>
        /// Open a DXF file for read access
        /// </summary>
        /// <param name="path">Path to the file</param>
        /// <exception cref="SpatialVUException">Thrown if the DXF file is not found or is empty.</exception>
        public void Open(string path)
        {
            // Closing first releases any previous reader, or finishes a previous writer with its
            // ENDSEC/EOF terminators, before the field is replaced.
            Close();
            dxfFile = new DXFFile();
            // DXFFile.Open positions the parser inside the ENTITIES section and primes its
            // lookahead, so the first Read starts at an entity.
            dxfFile.Open(path);
            dataTable = new DataTable();
            dataTable.Columns.Add("Geometry", typeof(Geometry));
            dataTable.Columns.Add("Level", typeof(string));
            // Gives CurrentRow a blank row with the schema before the first Read.
            currentRow = dataTable.NewRow();
        }

        /// <summary>
        /// Close the current DXF file
        /// </summary>
        /// <remarks>
        /// <para>If no DXF file is open, this method has no effect.</para>
        /// </remarks>
        public void Close()
        {
            if (dxfFile != null)
            {
                dxfFile.Close();
                dxfFile = null;
            }
            // After Close, DataTable and CurrentRow return null until the next Open or Create.
            dataTable = null;
            currentRow = null;

        }

        /// <summary>
        /// Read a row from the DXF file
        /// </summary>
        /// <returns>A DataRow containing the geometry read</returns>
        /// <exception cref="SpatialVUException">Thrown if it encounters a format error</exception>
        /// <remarks>
        /// <para>The DXF reader reads a subset of the entire DXF formatted files, and with certain limitations.
        /// The object published by the DXF are converted to the following OTL types.</para>
        /// <list type="table">
        ///     <listheader><term>Geometry Type</term><description>OTL Geometry Type</description></listheader>
        ///     <item><term>LINE</term><description>LineString</description></item>
        ///     <item><term>POLYLINE</term><description>LineString</description></item>
        ///     <item><term>ARC</term><description>ArcZ</description></item>
        /// </list> 
        /// <para>The read pointer must point to the start of an entity.</para>
        /// </remarks>
        public DataRow Read()
        {
            // Returns null rather than throwing when nothing is open, unlike DXFFile.Read, which
            // throws in that case.
            if (dxfFile == null)
                return null;
            // False means the reader hit ENDSEC, EOF or an empty type name; the accessor maps that
            // to a null row.
            if (!dxfFile.Read())
                return null;
            // A fresh row per read, so rows returned by earlier calls keep their own values.
            currentRow = dataTable.NewRow();
            currentRow[0] = dxfFile.Geometry;
            currentRow[1] = dxfFile.Layer;
            return currentRow;
        }

        /// <summary>
        /// Access the current row
        /// </summary>
        public DataRow CurrentRow
        {
            get
            {
                return currentRow;
            }
        }

        /// <summary>
        /// Create a DXF file
        /// </summary>
        /// <param name="path">Path to the file to create</param>
        /// <exception cref="SpatialVUException">In event of an IO error</exception>
        public void Create(string path)
        {
            Close();
            dxfFile = new DXFFile();
            dataTable = new DataTable();
            dataTable.Columns.Add("Geometry", typeof(Geometry));
            dataTable.Columns.Add("Level", typeof(string));
            currentRow = dataTable.NewRow();
            // The section header is written here, so the file already contains "0 SECTION 2
            // ENTITIES" before any Write.
            dxfFile.Create(path);
            currentRow = dataTable.NewRow();
        }

        /// <summary>
        /// Write the current row 
        /// </summary>
        /// <exception cref="SpatialVUException">If the geometry type is not supported, or there is an IO error</exception>
        public void Write()
        {
            // The "as" casts give null for values of the wrong type; DXFFile.Write reads
            // GeometryCode from the geometry, so the Geometry column must hold a Geometry.
            dxfFile.Geometry = currentRow[0] as Geometry;
            dxfFile.Layer = currentRow[1] as string;
            dxfFile.Write();
        }

        /// <summary>
        /// Close the file
        /// </summary>
        public void Dispose()
        {
            // Dispose routes through Close, so a writer still gets its terminators when used in a
            // using block.
            Close();
        }
    }

    /// <summary>
    /// Reader and writer of the ENTITIES section of a DXF file
    /// </summary>
    public class DXFFile : IDisposable
    {
        /// <summary>
        /// Layer name (group 8) of the entity last read, or the one to write with the next Write.
        /// </summary>
        private string layer = null;
        /// <summary>
        /// Counts entities returned by Read, or Write calls; reset to zero by Open and Create.
        /// </summary>
        private int recordNumber = 0;
        private Geometry geometry = null;

        private StreamParser parser = null;
        private StreamReader reader = null;
        private StreamWriter writer = null;

        /// <summary>
        /// Checked at the start of Read; when true, Read reports end of section without touching
        /// the parser.
        /// </summary>
        private bool NameIsPassed = false;
        /// <summary>
        /// Lookahead pair: group code and value of the pair most recently read. After Open it holds
        /// the first pair after the ENTITIES header, and each Read branch tests it for group 0 and
        /// an entity name.
        /// </summary>
        private int currgroup = 0;

        /// <summary>
        /// Per-entity group-code tables, built once and reused. Each Read branch calls Init on its
        /// table before parsing; keys are the group codes that branch reads and values are the text
        /// used when a code is absent.
        /// </summary>
        private StreamParser.DXFItems lineFile = LineFile();
        private StreamParser.DXFItems pointFile = PointFile();
        private StreamParser.DXFItems circleFile = CircleFile();
        private StreamParser.DXFItems arcFile = ArcFile();
        private StreamParser.DXFItems textFile = TextFile();
        private StreamParser.DXFItems plineFile = PolylineFile();
        private StreamParser.DXFItems lwplineFile = LWPolylineFile();
        private StreamParser.DXFItems vertexFile = VertexFile();
        private StreamParser.DXFItems faceFile = FaceFile();

        /// <summary>
        /// Empty table handed to PassDXF to step over an entity that no branch handles, returning
        /// the next entity's name.
        /// </summary>
        private StreamParser.DXFItems otherFile = new StreamParser.DXFItems();

        /// <summary>
        /// Value of the lookahead pair; in group 0 this is the entity type name that selects a Read
        /// branch.
        /// </summary>
        private string currtype = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public DXFFile()
        {
        }

        /// <summary>
        /// Access the current layer name
        /// </summary>
        public string Layer
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
            }
        }

        /// <summary>
        /// The current record number
        /// </summary>
        public int RecordNumber
        {
            get
            {
                return recordNumber;
            }
        }

        /// <summary>
        /// Getter or Setter the current geometry
        /// </summary>
        public Geometry Geometry
        {
            get
            {
                return geometry;
            }
            set
            {
                geometry = value;
            }
        }

        /// <summary>
        /// 3DFACE: four corners in groups 10-13, 20-23 and 30-33, flags in 70, layer in 8. A "0"
        /// default means a missing coordinate reads as zero.
        /// </summary>
        private static StreamParser.DXFItems FaceFile()
        {
            StreamParser.DXFItems plFile = new StreamParser.DXFItems();
            plFile.Add(10, "0");
            plFile.Add(20, "0");
            plFile.Add(30, "0");
            plFile.Add(11, "0");
            plFile.Add(21, "0");
            plFile.Add(31, "0");
            plFile.Add(12, "0");
            plFile.Add(22, "0");
            plFile.Add(32, "0");
            plFile.Add(13, "0");
            plFile.Add(23, "0");
            plFile.Add(33, "0");
            plFile.Add(70, "0");
            plFile.Add(8, "");
            return plFile;
        }

        /// <summary>
        /// VERTEX table. Read overwrites group 30 with the parent POLYLINE's group 30 before each
        /// vertex, so a vertex without its own Z takes the polyline's elevation.
        /// </summary>
        private static StreamParser.DXFItems VertexFile()
        {
            StreamParser.DXFItems triFile = new StreamParser.DXFItems();
            triFile.Add(10, "0"); // x corner
            triFile.Add(20, "0"); // y corner
            triFile.Add(30, "0"); // z corner
            triFile.Add(40, "0");
            triFile.Add(41, "0");
            triFile.Add(50, "0");
            triFile.Add(70, "0");
            triFile.Add(8, "");
            return triFile;
        }

        /// <summary>
        /// POLYLINE header. Its group 30 becomes the default Z for the following vertices, and bit
        /// 1 of group 70 is tested for a closed polyline.
        /// </summary>
        private static StreamParser.DXFItems PolylineFile()
        {
            StreamParser.DXFItems triFile = new StreamParser.DXFItems();
            triFile.Add(10, "0"); // unused
            triFile.Add(20, "0"); // unused
            triFile.Add(30, "0"); // unused
            triFile.Add(66, "1"); // unused
            triFile.Add(40, "0");
            triFile.Add(41, "0");
            triFile.Add(70, "0");
            triFile.Add(71, "0");
            triFile.Add(72, "0");
            triFile.Add(73, "0");
            triFile.Add(74, "0");
            triFile.Add(75, "0");
            triFile.Add(8, "");
            return triFile;
        }

        /// <summary>
        /// LWPOLYLINE header. Vertex groups 10 and 20 are left out because they repeat once per
        /// vertex and are handled directly in Read; group 38 supplies the Z for the vertices.
        /// </summary>
        private static StreamParser.DXFItems LWPolylineFile()
        {
            StreamParser.DXFItems triFile = new StreamParser.DXFItems();
            triFile.Add(90, "0"); // Vertex counter
            triFile.Add(43, "0"); // Min width allowed
            triFile.Add(38, "0"); // Elevation
            triFile.Add(39, "0"); // Thickness
            triFile.Add(210, "0"); // Normal vector
            triFile.Add(220, "0");
            triFile.Add(230, "0");
            triFile.Add(66, "1"); // unused
            triFile.Add(70, "0");
            triFile.Add(71, "0");
            triFile.Add(72, "0");
            triFile.Add(73, "0");
            triFile.Add(74, "0");
            triFile.Add(75, "0");
            triFile.Add(8, "");
            return triFile;
        }

        /// <summary>
        /// TEXT defaults: width factor 41 defaults to 1, so a TEXT without it uses unscaled width.
        /// </summary>
        private static StreamParser.DXFItems TextFile()
        {
            StreamParser.DXFItems triFile = new StreamParser.DXFItems();
            triFile.Add(10, "0"); // ins pt x
            triFile.Add(20, "0"); // ins pt y
            triFile.Add(30, "0"); // ins pt z
            triFile.Add(40, "0"); // height
            triFile.Add(1, ""); // text
            triFile.Add(50, "0"); // angle
            triFile.Add(41, "1"); // Xcale
            triFile.Add(51, "0"); // oblique
            triFile.Add(7, "STANDARD"); // style name
            triFile.Add(71, "0"); // text flag
            triFile.Add(72, "0"); // Text gen flag: 0,2,4,6
            triFile.Add(73, "0"); // Vertical justification
            triFile.Add(11, "0"); // 2nd ins pt x
            triFile.Add(21, "0"); // 2nd ins pt y
            triFile.Add(31, "0"); // 2nd ins pt z
            triFile.Add(8, "");
            return triFile;
        }

        /// <summary>
        /// ARC: center 10/20/30, radius 40, start and end angles 50/51. DXF stores the angles in
        /// degrees, and Read converts them to radians.
        /// </summary>
        private static StreamParser.DXFItems ArcFile()
        {
            StreamParser.DXFItems triFile = new StreamParser.DXFItems();
            triFile.Add(10, "0");
            triFile.Add(20, "0");
            triFile.Add(30, "0");
            triFile.Add(40, "0");
            triFile.Add(50, "0");
            triFile.Add(51, "0");
            triFile.Add(8, "");
            return triFile;
        }

        /// <summary>
        /// CIRCLE: center and radius only; Read builds it as a full 0 to 2π arc.
        /// </summary>
        private static StreamParser.DXFItems CircleFile()
        {
            StreamParser.DXFItems plFile = new StreamParser.DXFItems();
            plFile.Add(10, "0");
            plFile.Add(20, "0");
            plFile.Add(30, "0");
            plFile.Add(40, "0");
            plFile.Add(8, "");
            return plFile;
        }

        /// <summary>
        /// POINT: a point without group 30 reads with Z = 0.
        /// </summary>
        private static StreamParser.DXFItems PointFile()
        {
            StreamParser.DXFItems triFile = new StreamParser.DXFItems();
            triFile.Add(10, "0");
            triFile.Add(20, "0");
            triFile.Add(30, "0");
            triFile.Add(8, "");
            return triFile;

        }

        /// <summary>
        /// LINE: start point in 10/20/30 and end point in 11/21/31.
        /// </summary>
        private static StreamParser.DXFItems LineFile()
        {
            StreamParser.DXFItems plFile = new StreamParser.DXFItems();
            plFile.Add(10, "0");
            plFile.Add(20, "0");
            plFile.Add(30, "0");
            plFile.Add(11, "0");
            plFile.Add(21, "0");
            plFile.Add(31, "0");
            plFile.Add(8, "");
            return plFile;
        }

        /// <summary>
        /// Open a DXF file for read access
        /// </summary>
        /// <param name="path">Path to the file</param>
        /// <exception cref="SpatialVUException">Thrown if the DXF file is not found or is empty.</exception>
        public void Open(string path)
        {
            // File.OpenText throws the usual IO exceptions, such as a missing file; only a missing
            // ENTITIES section becomes a SpatialVUException.
            reader = File.OpenText(path);
            parser = new StreamParser(reader, 512000);
            // SkipToSection advances the parser to the named section; if it returns false, no
            // entity can be read.
            if (!parser.SkipToSection("ENTITIES"))
                throw new SpatialVUException("No entities section found in DXF file");
            // State is reset, so a reused DXFFile starts counting and parsing afresh.
            recordNumber = 0;
            NameIsPassed = false;
            currgroup = 0;
            currtype = "";
            // Primes the lookahead with the first pair after the section header, so Read's first
            // test sees an entity start.
            parser.PassPair(ref currgroup, ref currtype);
        }

        /// <summary>
        /// Create a DXF file
        /// </summary>
        /// <param name="path">Path to the file to create</param>
        /// <exception cref="SpatialVUException">In event of an IO error</exception>
        public void Create(string path)
        {
            // File.CreateText overwrites any existing file. Every DXF pair is written as two
            // lines, the group code and then its value.
            writer = File.CreateText(path);
            writer.WriteLine("0");
            writer.WriteLine("SECTION");
            writer.WriteLine("2");
            writer.WriteLine("ENTITIES");
            recordNumber = 0;
        }

        /// <summary>
        /// Group 8 carries the layer name; a null name writes an empty line.
        /// </summary>
        private void WriteLevel(string att)
        {
            writer.WriteLine("8");
            writer.WriteLine(att);
        }

        /// <summary>
        /// 3D line export: a POLYLINE header, then one VERTEX per point with 10/20/30, then SEQEND
        /// to end the vertex sequence.
        /// </summary>
        private void WriteLINE(string att, LineStringZ l)
        {
            writer.WriteLine("0");
            writer.WriteLine("POLYLINE");

            WriteLevel(att);
            // Group 66 with value 1 signals that VERTEX entities follow the POLYLINE header.
            writer.WriteLine("66");
            writer.WriteLine("1");
            // Group 70 with value 8 flags a 3D polyline in DXF.
            writer.WriteLine("70");
            writer.WriteLine("8");
            foreach (SPoint3D v in l.Vertices)
            {
                writer.WriteLine("0");
                writer.WriteLine("VERTEX");
                writer.WriteLine("10");
                writer.WriteLine(v.X);
                writer.WriteLine("20");
                writer.WriteLine(v.Y);
                writer.WriteLine("30");
                writer.WriteLine(v.Z);
            }
            writer.WriteLine("0");
            writer.WriteLine("SEQEND");
        }

        /// <summary>
        /// 2D variant: no group 70 and no group 30 values. When read back, each vertex takes the
        /// header's default Z of 0, and the line is open because flag 70 defaults to 0.
        /// </summary>
        private void WriteLINE(string att, LineString l)
        {
            writer.WriteLine("0");
            writer.WriteLine("POLYLINE");
            WriteLevel(att);
            writer.WriteLine("66");
            writer.WriteLine("1");
            foreach (SPoint2D v in l.Vertices2D)
            {
                writer.WriteLine("0");
                writer.WriteLine("VERTEX");
                writer.WriteLine("10");
                writer.WriteLine(v.X);
                writer.WriteLine("20");
                writer.WriteLine(v.Y);
            }
            writer.WriteLine("0");
            writer.WriteLine("SEQEND");
        }

        /// <summary>
        /// 2D point export; without group 30 it reads back with Z = 0.
        /// </summary>
        private void WriteCoordinate(string att, Point p)
        {
            writer.WriteLine("0");
            writer.WriteLine("POINT");
            WriteLevel(att);
            writer.WriteLine("10");
            writer.WriteLine(p.X);
            writer.WriteLine("20");
            writer.WriteLine(p.Y);
        }

        private void WriteCoordinate(string att, PointZ p)
        {
            writer.WriteLine("0");
            writer.WriteLine("POINT");
            WriteLevel(att);
            writer.WriteLine("10");
            writer.WriteLine(p.X);
            writer.WriteLine("20");
            writer.WriteLine(p.Y);
            writer.WriteLine("30");
            writer.WriteLine(p.Z);
        }

        /// <summary>
        /// A polygon is written as separate POLYLINEs, the exterior ring first and then each
        /// interior ring. No closed flag is written, so each ring keeps its own closing vertex, and
        /// reading back yields separate line rows, not a polygon.
        /// </summary>
        private void WriteCoordinate(string att, Polygon p)
        {
            writer.WriteLine("0");
            writer.WriteLine("POLYLINE");
            WriteLevel(att);
            writer.WriteLine("66");
            writer.WriteLine("1");
            foreach (SPoint2D v in ((p.ExteriorRing() as LineString).Vertices2D))
            {
                writer.WriteLine("0");
                writer.WriteLine("VERTEX");
                writer.WriteLine("10");
                writer.WriteLine(v.X);
                writer.WriteLine("20");
                writer.WriteLine(v.Y);
            }
            writer.WriteLine("0");
            writer.WriteLine("SEQEND");
            // Interior rings are indexed from 1 through NumInteriorRings, whereas the
            // multi-geometry loops in Write use 0-based indices.
            for (int i = 1; i <= p.NumInteriorRings(); i++)
            {
                LineString l = (p.InteriorRingN(i) as LineString);
                writer.WriteLine("0");
                writer.WriteLine("POLYLINE");
                WriteLevel(att);
                writer.WriteLine("66");
                writer.WriteLine("1");
                foreach (SPoint2D v in l.Vertices2D)
                {
                    writer.WriteLine("0");
                    writer.WriteLine("VERTEX");
                    writer.WriteLine("10");
                    writer.WriteLine(v.X);
                    writer.WriteLine("20");
                    writer.WriteLine(v.Y);
                }
                writer.WriteLine("0");
                writer.WriteLine("SEQEND");
            }
        }

        /// <summary>
        /// Write the current geometry
        /// </summary>
        /// <remarks>
        /// <para>The following geometries may be exported using this method:</para>
        /// <list type="bullet">
        /// <item><term>POINT,POINT_Z</term><description>Exported as POINT</description></item>
        /// <item><term>LINESTRING,LINESTRING_Z</term><description>Exported as POLYLine</description></item>
        /// <item><term>MULTILINESTRING,MULTILINESTRING_Z</term><description>Exported as POLYLine, each geometry</description></item>
        /// <item><term>MULTIPOINT,MULTIPOINT_Z</term><description>Exported as POINT</description></item>
        /// <item><term>POLYGON</term><description>Exported as POLYLINE</description></item>
        /// <item><term>MULTIPOLYGON</term><description>Exported as POLYLINE, each geometry</description></item>
        /// <item><term>ARC</term><description>Exported as ARC</description></item>
        /// </list>
        /// <para>TIN_Z, BOX3D, TETRAHEDRON, SPHEROID, CONE, CAP, OPENCONE and DISC are skipped without warning.</para>
        /// </remarks>
        /// <exception cref="SpatialVUException">If the geometry type is not supported, or there is an IO error</exception>
        public void Write()
        {
            // Dispatches on the geometry's type code. Multi-geometries write one DXF entity per
            // member, so a single call can emit several entities.
            int i;
            GeometryTypeCode gc = geometry.GeometryCode;
            switch (gc)
            {
                case GeometryTypeCode.ARC:
                    Arc s = geometry as Arc;
                    writer.WriteLine("0");
                    writer.WriteLine("ARC");
                    WriteLevel(layer);
                    writer.WriteLine("10");
                    writer.WriteLine(s.Center.X);
                    writer.WriteLine("20");
                    writer.WriteLine(s.Center.Y);
                    writer.WriteLine("40");
                    // Radius is the length of the Vx axis vector, and angles go from radians to
                    // degrees: a StartAngle of π/2 is written as 90. Only the center's X and Y are
                    // written.
                    writer.WriteLine(s.Vx.Length());
                    writer.WriteLine("50");
                    writer.WriteLine(s.StartAngle * 180 / Math.PI);
                    writer.WriteLine("51");
                    writer.WriteLine(s.EndAngle * 180 / Math.PI);
                    break;
                case GeometryTypeCode.LINESTRING:
                    LineString l = geometry as LineString;
                    WriteLINE(layer, l);
                    break;
                case GeometryTypeCode.LINESTRING_Z:
                    LineStringZ lz = geometry as LineStringZ;
                    WriteLINE(layer, lz);
                    break;
                case GeometryTypeCode.MULTILINESTRING:
                    MultiLineString mls = geometry as MultiLineString;
                    // Members are indexed from 0 to NumGeometries()-1; an empty collection writes
                    // nothing but still counts as a record.
                    for (i = 0; i < mls.NumGeometries(); i++)
                    {
                        LineString li = mls[i];
                        WriteLINE(layer, li);
                    }
                    break;
                case GeometryTypeCode.MULTILINESTRING_Z:
                    MultiLineStringZ mlsz = geometry as MultiLineStringZ;
                    for (i = 0; i < mlsz.NumGeometries(); i++)
                    {
                        LineStringZ liz = mlsz[i];
                        WriteLINE(layer, liz);
                    }
                    break;
                case GeometryTypeCode.MULTIPOINT:
                    MultiPoint mp = geometry as MultiPoint;
                    for (i = 0; i < mp.NumGeometries(); i++)
                    {
                        Point pmp = mp[i];
                        WriteCoordinate(layer, pmp);
                    }
                    break;
                case GeometryTypeCode.MULTIPOINT_Z:
                    MultiPointZ mpz = geometry as MultiPointZ;
                    for (i = 0; i < mpz.NumGeometries(); i++)
                    {
                        PointZ pmpz = mpz[i];
                        WriteCoordinate(layer, pmpz);
                    }
                    break;
                case GeometryTypeCode.POINT:
                    Point p = geometry as Point;
                    WriteCoordinate(layer, p);
                    break;
                case GeometryTypeCode.POINT_Z:
                    PointZ pz = geometry as PointZ;
                    WriteCoordinate(layer, pz);
                    break;
                case GeometryTypeCode.POLYGON:
                    Polygon poly = geometry as Polygon;
                    WriteCoordinate(layer, poly);
                    break;
                case GeometryTypeCode.MULTIPOLYGON:
                    MultiPolygon mpoly = geometry as MultiPolygon;
                    for (i = 0; i < mpoly.NumGeometries(); i++)
                    {
                        WriteCoordinate(layer, mpoly[i]);
                    }
                    break;
                // Throws before recordNumber is incremented, so an unsupported type leaves the
                // count unchanged.
                default:
                    throw new SpatialVUException("Geometry type not supported for export to DXF:" + geometry.GeometryType);
                // These solid and TIN types write nothing, yet still fall through to the record
                // count below.
                case GeometryTypeCode.TIN_Z:
                case GeometryTypeCode.BOX3D:
                case GeometryTypeCode.TETRAHEDRON:
                case GeometryTypeCode.SPHEROID:
                case GeometryTypeCode.CONE:
                case GeometryTypeCode.CAP:
                case GeometryTypeCode.OPENCONE:
                case GeometryTypeCode.DISC:
                    break;
            }
            // Counts Write calls, not DXF entities emitted.
            recordNumber++;
        }

        /// <summary>
        /// Close the file
        /// </summary>
        public void Close()
        {
            // Reader and writer are released independently; either, both or neither may be open.
            if (reader != null)
            {
                parser = null;
                reader.Close();
                reader = null;
            }
            if (writer != null)
            {
                // The terminators are written only here, so a file written without Close or
                // Dispose lacks ENDSEC and EOF.
                writer.WriteLine("0");
                writer.WriteLine("ENDSEC");
                writer.WriteLine("0");
                writer.WriteLine("EOF");
                writer.Close();
                writer = null;
            }
        }

        /// <summary>
        /// Read a DXF entity
        /// </summary>
        /// <remarks>
        /// This method reads a subset of the DXF commands, and converts them to OTL type objects.
        /// DXF object added/modified:
        /// 	LINE		LineStringZ
        /// 	POLYLINE	LineStringZ
        /// 	ARC			ArcZ 
        /// </remarks>
        /// <returns>False if the current read pointer has hit the end of the file</returns>
        /// <exception cref="SpatialVUException">Thrown if it encounters a format error</exception>
        public bool Read()
        {
            // Unlike DXFAccessor.Read, calling this with nothing open throws.
            if (parser == null)
                throw new SpatialVUException("No DXF file is open for reading");
            if (NameIsPassed)
                return false;
            // Each pass either returns one converted entity, returns false at the end of the
            // section, or skips one unhandled entity and tests again.
            while (true)
            {
                if (currgroup == 0 && currtype == "LINE")
                {
                    lineFile.Init();
                    // PassDXF stores values for the table's group codes and returns the name of
                    // the next entity, which becomes the new lookahead.
                    currtype = parser.PassDXF(lineFile);
                    LineStringZ l = new LineStringZ();
                    l.Add(new SPoint3D(lineFile.GetDouble(10), lineFile.GetDouble(20), lineFile.GetDouble(30)));
                    l.Add(new SPoint3D(lineFile.GetDouble(11), lineFile.GetDouble(21), lineFile.GetDouble(31)));
                    geometry = l;
                    layer = lineFile.GetString(8);
                    recordNumber++;
                    return true;
                }
                if (currgroup == 0 && currtype == "POLYLINE")
                {
                    plineFile.Init();
                    currtype = parser.PassDXF(plineFile);
                    LineStringZ l = new LineStringZ();
                    // Consumes VERTEX entities until another name appears, normally SEQEND. SEQEND
                    // is left in currtype and is skipped by the otherFile step on the next Read.
                    while (currtype == "VERTEX")
                    {
                        vertexFile.Init();
                        // Seeds the vertex Z with the polyline's group 30 before parsing, so a
                        // vertex without its own 30 inherits it.
                        vertexFile.SetItem(30, plineFile.GetString(30));
                        currtype = parser.PassDXF(vertexFile);
                        l.Add(new SPoint3D(vertexFile.GetDouble(10), vertexFile.GetDouble(20), vertexFile.GetDouble(30)));
                    }
                    // Bit 1 of group 70 marks a closed polyline.
                    if ((plineFile.GetInt(70) & 1) != 0)
                        l.CloseInPlace();
                    geometry = l;
                    layer = plineFile.GetString(8);
                    recordNumber++;
                    return true;
                }
                // LWPOLYLINE vertices repeat groups 10 and 20, so pairs are read one at a time
                // instead of through PassDXF. Each group 10 starts a new vertex and commits the
                // pending one: with three 10/20 pairs, the first two vertices are added when the
                // second and third group 10 arrive, and the last after the loop.
                if (currgroup == 0 && currtype == "LWPOLYLINE")
                {
                    lwplineFile.Init();
                    LineStringZ l = new LineStringZ();
                    SPoint3D v = new SPoint3D();
                    bool first = true;
                    // Stops at the next group 0, which starts the next entity and stays as the
                    // lookahead, or when PassPair reports no more input.
                    while (parser.PassPair(ref currgroup, ref currtype) && currgroup != 0)
                    {
                        // Header codes known to the table are stored; 10 and 20 build vertices,
                        // and any other code is ignored.
                        if (lwplineFile.Contains(currgroup))
                        {
                            lwplineFile.SetItem(currgroup, currtype);
                        }
                        else if (currgroup == 10)
                        {
                            if (!first)
                            {
                                l.Add(v);
                            }
                            else
                            {
                                // Z is taken from elevation 38 once, at the first vertex, so group
                                // 38 must appear before the first group 10 to take effect;
                                // otherwise the default 0 is used.
                                v.Z = lwplineFile.GetDouble(38);
                                first = false;
                            }
                            // double.Parse uses the current culture and throws FormatException on
                            // text it cannot parse.
                            v.X = double.Parse(currtype);
                        }
                        else if (currgroup == 20)
                        {
                            v.Y = double.Parse(currtype);
                        }
                    }
                    // Leaving the loop with a non-zero group means the input ran out inside the
                    // entity.
                    if (currgroup != 0)
                        throw new SpatialVUException("Unexpected end of DXF file");
                    // Adds the pending last vertex; an LWPOLYLINE with no group 10 yields an empty
                    // line.
                    if (!first)
                        l.Add(v);
                    // Bit 1 of group 70 marks a closed polyline, so the vertex list is closed in
                    // place.
                    if ((lwplineFile.GetInt(70) & 1) != 0)
                        l.CloseInPlace();
                    geometry = l;
                    layer = lwplineFile.GetString(8);
                    recordNumber++;
                    return true;
                }
                if (currgroup == 0 && currtype == "POINT")
                {
                    pointFile.Init();
                    currtype = parser.PassDXF(pointFile);
                    // A POINT becomes a 3D point; absent codes fall back to the table's "0"
                    // defaults.
                    PointZ p = new PointZ(
                        new SPoint3D(pointFile.GetDouble(10),
                        pointFile.GetDouble(20),
                        pointFile.GetDouble(30)));
                    geometry = p;
                    layer = pointFile.GetString(8);
                    recordNumber++;
                    return true;
                }
                if (currgroup == 0 && currtype == "CIRCLE")
                {
                    circleFile.Init();
                    currtype = parser.PassDXF(circleFile);
                    // A circle becomes a full ArcZ: axis vectors of length r along X and Y, swept
                    // from 0 to 2π. For radius 2, the axes are (2,0,0) and (0,2,0).
                    double r = circleFile.GetDouble(40);
                    ArcZ a = new ArcZ(
                        new SPoint3D(circleFile.GetDouble(10),
                        circleFile.GetDouble(20),
                        circleFile.GetDouble(30)),
                        new SPoint3D(r, 0, 0),
                        new SPoint3D(0, r, 0),
                        0,
                        Math.PI * 2,
                        false);
                    geometry = a;
                    layer = circleFile.GetString(8);
                    recordNumber++;
                    return true;
                }
                if (currgroup == 0 && currtype == "ARC")
                {
                    arcFile.Init();
                    currtype = parser.PassDXF(arcFile);
                    double x = arcFile.GetDouble(10);
                    double y = arcFile.GetDouble(20);
                    double z = arcFile.GetDouble(30);
                    double r = arcFile.GetDouble(40);
                    // Degrees to radians: 90 becomes π/2 and 270 becomes 3π/2.
                    double sa = arcFile.GetDouble(50) * Math.PI / 180;
                    double ea = arcFile.GetDouble(51) * Math.PI / 180;
                    ArcZ a = new ArcZ(
                        new SPoint3D(x, y,z),
                        new SPoint3D(r, 0, 0),
                        new SPoint3D(0, r, 0),
                        sa,
                        ea,
                        false);;
                    geometry = a;
                    layer = arcFile.GetString(8);
                    recordNumber++;
                    return true;
                }
                if (currgroup == 0 && currtype == "TEXT")
                {
                    textFile.Init();
                    currtype = parser.PassDXF(textFile);
                    double x = textFile.GetDouble(10);
                    double y = textFile.GetDouble(20);
                    double z = textFile.GetDouble(30);
                    double heigh = textFile.GetDouble(40);
                    double xs = textFile.GetDouble(41);
                    double angle = textFile.GetDouble(50);
                    double oblg = textFile.GetDouble(51);
                    string text = textFile.GetString(1);
                    string style = textFile.GetString(7);
                    // Angle 50 is in degrees. v1 points along the text baseline, scaled by height
                    // and width factor 41; v2 points along the text's up direction, scaled by
                    // height.
                    SPoint3D v1 = new SPoint3D(Math.Cos(angle * Math.PI / 180) * xs * heigh, Math.Sin(angle * Math.PI / 180) * xs * heigh, 0);
                    SPoint3D v2 = new SPoint3D(-Math.Sin(angle * Math.PI / 180) * heigh, Math.Cos(angle * Math.PI / 180) * heigh, 0);
                    // The text becomes a two-point line from the insertion point along v2, with
                    // the string in Tag. For angle 0 and height 2.5, it runs from (x,y,z) to
                    // (x,y+2.5,z).
                    LineStringZ l = new LineStringZ(new SPoint3D[] { new SPoint3D(x, y, z), new SPoint3D(x, y, z) + v2 });
                    l.Tag = text;
                    geometry = l;
                    layer = textFile.GetString(8);
                    recordNumber++;
                    return true;
                }
                if (currgroup == 0 && currtype == "3DFACE")
                {
                    // A 3DFACE becomes a TIN. The vertex count after the four AddVertex calls
                    // decides the facets: 3 gives one triangle, 4 splits the quad, and any other
                    // count adds no facet.
                    faceFile.Init();
                    currtype = parser.PassDXF(faceFile);
                    TinZ t = new TinZ();
                    t.AddVertex(new SPoint3D(faceFile.GetDouble(10), faceFile.GetDouble(20), faceFile.GetDouble(30)));
                    t.AddVertex(new SPoint3D(faceFile.GetDouble(11), faceFile.GetDouble(21), faceFile.GetDouble(31)));
                    t.AddVertex(new SPoint3D(faceFile.GetDouble(12), faceFile.GetDouble(22), faceFile.GetDouble(32)));
                    t.AddVertex(new SPoint3D(faceFile.GetDouble(13), faceFile.GetDouble(23), faceFile.GetDouble(33)));
                    if (t.Vertices.Count == 3)
                    {
                        t.AddFacet(t.Vertices[0], t.Vertices[1], t.Vertices[2]);
                    }
                    else if (t.Vertices.Count == 4)
                    {
                        // Corners 0,1,2,3 become triangles (0,1,3) and (3,1,2), which share the
                        // diagonal between corners 1 and 3.
                        t.AddFacet(t.Vertices[0], t.Vertices[1], t.Vertices[3]);
                        t.AddFacet(t.Vertices[3], t.Vertices[1], t.Vertices[2]);
                    }
                    geometry = t;
                    layer = faceFile.GetString(8);
                    recordNumber++;
                    return true;
                }
                // End of section, end of file or an empty name ends reading. currtype is left
                // unchanged, so later calls keep returning false.
                if (currgroup == 0 && (currtype == "ENDSEC" || currtype == "EOF" || currtype == "")) 
                {
                    NameIsPassed = false;
                    return false;
                }
                // Any other entity, including the SEQEND left by the POLYLINE branch, is stepped
                // over, and the loop tests the new lookahead.
                currtype = parser.PassDXF(otherFile);
            }
        }

        /// <summary>
        /// Close the file
        /// </summary>
        public void Dispose()
        {
            // Dispose delegates to Close, so the writer terminators are also written on dispose.
            Close();
        }
    }
}
