/*
 * Loads ModelMaker point sets and TIN meshes from binary or text data. The first byte picks the
 * format: 2 or 3 selects binary reading from stream offset 513 or 517, and any other byte is
 * parsed as text. In both formats X and Y are negated on reading. Points go into a DataTable with
 * Geometry, Code and ID columns. Meshes add vertices to a TinZ, set its bounds, then add triangles
 * by 1-based vertex number. Bad string lengths and out-of-range indices raise SpatialVUException.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Class for reading ModelMaker files.
    /// </summary>
    public class ModelMakerTotFile
    {
        /// <summary>
        /// Text fields are split on spaces only, so tab-separated fields are not split.
        /// </summary>
        char[] _df = new char[] { ' ' };
        /// <summary>
        /// Constructor created an empty ModelMaker file object.
        /// </summary>
        public ModelMakerTotFile()
        { }

        /// <summary>
        /// A binary point record holds an Int32 length and bytes for the ID, then the same for the
        /// code, both decoded with Encoding.Default. Then come Y, X and Z as doubles, with X and Y
        /// negated as in the text reader.
        /// </summary>
        internal void ReadPointBinary(BinaryReader reader, out double xc, out double yc, out double zc, out string code, out string id)
        {
            int l = reader.ReadInt32();
            _CheckStringLength(reader, l);
            id = Encoding.Default.GetString(reader.ReadBytes(l));
            int l2 = reader.ReadInt32();
            _CheckStringLength(reader, l2);
            code = Encoding.Default.GetString(reader.ReadBytes(l2));
            yc = -reader.ReadDouble();
            xc = -reader.ReadDouble();
            zc = reader.ReadDouble();
        }

        private static void _CheckStringLength(BinaryReader reader, int length)
        {
            // Comparing against the bytes left in the stream rejects a negative or oversized
            // length before ReadBytes. With a length of 50 and 20 bytes left, this throws. The
            // base stream must support Length and Position.
            if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position)
                throw new SpatialVUException("Invalid string length in ModelMaker file at position " + reader.BaseStream.Position);
        }

        private static void _CheckVertexIndex(int index, int count)
        {
            // The message adds 1 back so the number matches the 1-based numbering in the file.
            if (index < 0 || index >= count)
                throw new SpatialVUException("Triangle vertex index out of range in ModelMaker file: " + (index + 1));
        }

        /// <summary>
        /// Reads one text point line, taking fields from the end: the last three are Y, X and Z,
        /// and the fourth and fifth from the end, if present, are the ID and code. "C1 P7 100 200
        /// 5" gives code C1, ID P7, Y -100, X -200 and Z 5. Because id and code are ref parameters,
        /// a line with only three numbers keeps the previous values. Returns false at end of input,
        /// and also on a lone TRIANGLE line, which sets code.
        /// </summary>
        internal bool ReadPointLine(StreamParser p, ref double xc, ref double yc, ref double zc, ref string code, ref string id)
        {
            p.PassSpace();
            if (p.End) return false;
            string[] sa = p.PassLine().Split(_df, StringSplitOptions.RemoveEmptyEntries);
            int n = sa.Length;
            if (n == 1 && sa[0] == "TRIANGLE")
            {
                code = "TRIANGLE";
                return false;
            }
            if (n < 3) throw new SpatialVUException("Expected at least 3 numerics at " + p.LineNumber);
            double d;
            if (!NumberFormatter.TryParse(sa[n - 1], out d)) throw new SpatialVUException("Expected numeric value for Z coord in ModelMaker file at line " + p.LineNumber);
            zc = d;
            if (!NumberFormatter.TryParse(sa[n - 2], out d)) throw new SpatialVUException("Expected numeric value for X coord in ModelMaker file at line " + p.LineNumber);
            xc = d;
            if (!NumberFormatter.TryParse(sa[n - 3], out d)) throw new SpatialVUException("Expected numeric value for Y coord in ModelMaker file at line " + p.LineNumber);
            yc = d;
            if (n >= 4) id = sa[n - 4];
            if (n >= 5) code = sa[n - 5];
            yc = -yc;
            xc = -xc;
            return true;
        }


        /// <summary>
        /// The first line is skipped as a header, and points are then read until end of input or a
        /// TRIANGLE line. BeginLoadData and EndLoadData suspend notifications and constraints
        /// during the bulk add, and AcceptChanges leaves every row unchanged.
        /// </summary>
        internal DataTable ParsePointTable(StreamParser p)
        {
            DataTable tm = new DataTable();

            tm.Columns.Add("Geometry", typeof(Geometry));
            tm.Columns.Add("Code", typeof(string));
            tm.Columns.Add("ID", typeof(string));
            p.PassLine();
            double xc = 0;
            double yc = 0;
            double zc = 0;
            string code = "";
            string id = "";
            tm.BeginLoadData();
            while (ReadPointLine(p, ref xc, ref yc, ref zc, ref code, ref id))
            {
                tm.Rows.Add(new object[] { Geometry.MakePointZ(xc, yc, zc), code, id });
            }
            tm.EndLoadData();
            tm.AcceptChanges();
            return tm;
        }

        internal DataTable ReadPointTableBinary(BinaryReader reader, int version)
        {
            DataTable tm = new DataTable();

            tm.Columns.Add("Geometry", typeof(Geometry));
            tm.Columns.Add("Code", typeof(string));
            tm.Columns.Add("ID", typeof(string));
            // Reading starts at the given offset: first the point count, then one Int32 that is
            // skipped before the records.
            reader.BaseStream.Position = version;
            int npoints = reader.ReadInt32();
            reader.ReadInt32();

            tm.BeginLoadData();
            for (int i = 0; i < npoints; i++)
            {
                double xc, yc, zc;
                string id, code;
                ReadPointBinary(reader, out xc, out yc, out zc, out code, out id);
                tm.Rows.Add(new object[] { Geometry.MakePointZ(xc, yc, zc), code, id });
            }
            tm.EndLoadData();
            tm.AcceptChanges();
            return tm;
        }

        /// <summary>
        /// Loads a set of points from a ModelMaker file.
        /// </summary>
        /// <param name="str">The file to load from.</param>
        /// <returns>A datatable with a geometry column (Z point), a text ID column and a code key column.</returns>
        public DataTable LoadPoints(Stream str)
        {
            // Peeking at the first byte and rewinding needs a seekable stream. An empty stream
            // returns -1 and takes the text path.
            long p = str.Position;
            int key = str.ReadByte();
            str.Position = p;
            if (key == 2)
            {
                return ReadPointTableBinary(new BinaryReader(str), 513);
            }
            if (key == 3)
            {
                return ReadPointTableBinary(new BinaryReader(str), 517);
            }
            // Disposing the StreamReader also closes str; the binary paths leave the stream open.
            using (StreamReader sr = new StreamReader(str))
            {
                return ParsePointTable(new StreamParser(sr, 512000));
            }
        }

        /// <summary>
        /// Loads a ModelMaker file handling all supported formats transparently.
        /// </summary>
        /// <param name="filename">The ModelMaker file to load from.</param>
        /// <returns>A datatable with a geometry column (Z point), a text ID column and a code key column.</returns>
        public DataTable LoadPoints(string filename)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                return LoadPoints(fs);
            }
        }

        /// <summary>
        /// Text mesh layout: a header line, vertex lines up to a TRIANGLE line, then one triangle
        /// per line. Each triangle line holds an index followed by three 1-based vertex numbers;
        /// the leading index is read but not used.
        /// </summary>
        internal TinZ ParseTinText(StreamParser p)
        {
            TinZ m = new TinZ();

            p.PassLine();
            BoundingBox b = BoundingBox.Null;
            double xc = 0;
            double yc = 0;
            double zc = 0;
            string code = "";
            string id = "";
            SPoint3D v;
            int nv = 0;
            while (ReadPointLine(p, ref xc, ref yc, ref zc, ref code, ref id))
            {
                v = new SPoint3D(xc, yc, zc);
                b.UnionWithSPoint3D(v);
                m.Vertices.AddNoCheck(v);
                nv++;
            }
            // Bounds and wrap are set from all vertices before any facet is added.
            m.Vertices.Bounds = b;
            m._SetWrap(b);
            // If the points ran to end of input without a TRIANGLE line, code still holds the last
            // point's code and the load throws here.
            if (code != "TRIANGLE") throw new SpatialVUException("ModelMaker file contains no triangles");
            p.PassLine();
            int index = 0, si = 0, vi1 = 0, vi2 = 0;
            while (true)
            {
                p.PassSpace();
                if (p.End) break;
                if (!p.PassInt(ref index)) throw new SpatialVUException("Expected integer value in triangle line in ModelMaker file at line " + p.LineNumber);
                if (!p.PassInt(ref si)) throw new SpatialVUException("Expected integer value in triangle line for point 1 in ModelMaker file at line " + p.LineNumber);
                if (!p.PassInt(ref vi1)) throw new SpatialVUException("Expected integer value in triangle line for point 2 in ModelMaker file at line " + p.LineNumber);
                if (!p.PassInt(ref vi2)) throw new SpatialVUException("Expected integer value in triangle line for point 3 in ModelMaker file at line " + p.LineNumber);
                p.PassLine();
                // The range check uses 1-based numbers; with 10 vertices the valid values are 1 to
                // 10.
                if (si < 1 || si > nv || vi1 < 1 || vi1 > nv || vi2 < 1 || vi2 > nv)
                    throw new SpatialVUException("Triangle vertex index out of range in ModelMaker file at line " + p.LineNumber);
                // When TryAddFacet returns null, the same triangle is tried again with its last
                // two vertices swapped, which reverses its winding.
                if (m.TryAddFacet(m.Vertices[si - 1], m.Vertices[vi1 - 1], m.Vertices[vi2 - 1]) == null)
                    m.TryAddFacet(m.Vertices[si - 1], m.Vertices[vi2 - 1], m.Vertices[vi1 - 1]);
            }
            return m;
        }

        internal TinZ ParseTinBinary(BinaryReader reader, int version)
        {
            TinZ m = new TinZ();

            reader.BaseStream.Position = version;
            BoundingBox b = BoundingBox.Null;
            // The binary header at the offset holds the vertex count and then the triangle count.
            int nverts = reader.ReadInt32(), ntris = reader.ReadInt32();
            SPoint3D v;
            int i, j;
            double xc;
            double yc;
            double zc;
            string code;
            string id;
            for (i = 0; i < nverts; i++)
            {

                ReadPointBinary(reader, out xc, out yc, out zc, out code, out id);
                v = new SPoint3D(xc, yc, zc);
                b.UnionWithSPoint3D(v);
                m.Vertices.AddNoCheck(v);
            }
            m.Vertices.Bounds = b;
            m._SetWrap(b);
            int a, c, e;
            for (j = 0; j < ntris; j++)
            {
                // Each triangle record holds three 1-based vertex numbers, made 0-based here,
                // followed by four Int32 values. Those four are ignored but must be read to reach
                // the next record.
                a = reader.ReadInt32()-1;
                c = reader.ReadInt32()-1;
                e = reader.ReadInt32()-1;
                reader.ReadInt32();
                reader.ReadInt32();
                reader.ReadInt32();
                reader.ReadInt32();
                _CheckVertexIndex(a, nverts);
                _CheckVertexIndex(c, nverts);
                _CheckVertexIndex(e, nverts);
                if (m.TryAddFacet(m.Vertices[a], m.Vertices[c], m.Vertices[e]) == null)
                    m.TryAddFacet(m.Vertices[a], m.Vertices[e], m.Vertices[c]);
            }
            return m;
        }

        /// <summary>
        /// Loads a TIN mesh from a ModelMaker stream handling all supported formats transparently.
        /// </summary>
        /// <param name="str">The stream to load from.</param>
        /// <returns>The loaded TIN mesh.</returns>
        public TinZ LoadDTM(Stream str)
        {
            long p = str.Position;
            int key = str.ReadByte();
            str.Position = p;
            // Uses the same first-byte format choice and offsets as LoadPoints.
            if (key == 2) return ParseTinBinary(new BinaryReader(str), 513);
            if (key == 3) return ParseTinBinary(new BinaryReader(str), 517);
            using (StreamReader sr = new StreamReader(str))
            {
                return ParseTinText(new StreamParser(sr, 512000));
            }
        }

        /// <summary>
        /// Loads a ModelMaker file handling all supported formats transparently.
        /// </summary>
        /// <param name="filename">The ModelMaker file to load from.</param>
        /// <returns>The loaded TIN mesh.</returns>
        public TinZ LoadDTM(string filename)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                return LoadDTM(fs);
            }
        }
    }
}
