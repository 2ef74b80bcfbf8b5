/*
 * Reads survey points and triangulated terrain models from either a binary layout or a
 * whitespace-separated text layout. The public LoadPoints and LoadDTM overloads peek at the first
 * byte, restore the stream position, and choose a binary reader with a fixed table offset when
 * that byte is 0x02 or 0x03; any other byte selects the text parser. Both layouts store the first
 * two coordinates negated in Y, X order, and every reader negates them back before building a
 * point. Points go into a DataTable with Geometry, Code and ID columns, or into a TinZ whose
 * vertices and bounds are filled before facets are added from one-based vertex indices.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
    public class ModelMakerTotFile
    {
        /// <summary>
        /// Only the space character separates tokens, so fields separated by tabs stay joined in
        /// one token.
        /// </summary>
        char[] s_Seps = new char[] { ' ' };

        public ModelMakerTotFile()
        {

        }

        /// <summary>
        /// Reads a 32-bit length prefix and rejects a negative value or one larger than the bytes
        /// left in the stream, so a corrupt prefix throws here instead of reaching ReadBytes; this
        /// needs a seekable stream for Length and Position.
        /// </summary>
        private static int ReadStringLength(BinaryReader br)
        {
            int n = br.ReadInt32();
            if (n < 0 || n > br.BaseStream.Length - br.BaseStream.Position)
                throw new SpatialVUException("Invalid string length in ModelMaker file at offset " + br.BaseStream.Position);
            return n;
        }

        /// <summary>
        /// idx is already zero-based; the message adds 1 back so it reports the one-based value as
        /// written in the file, e.g. a file index of 0 arrives as -1 and is reported as 0.
        /// </summary>
        private static void CheckVertexIndex(int idx, int count)
        {
            if (idx < 0 || idx >= count)
                throw new SpatialVUException("Triangle vertex index " + (idx + 1) + " out of range in ModelMaker file");
        }

        /// <summary>
        /// A record is a length-prefixed ID, a length-prefixed code, then three doubles; the
        /// strings are decoded with Encoding.Default, whose code page depends on the runtime.
        /// </summary>
        internal void ReadPointRecord(BinaryReader br, out double X, out double Y, out double Z, out string Code, out string ID)
        {
            int nDesc = ReadStringLength(br);
            ID = Encoding.Default.GetString(br.ReadBytes(nDesc));
            int nCode = ReadStringLength(br);
            Code = Encoding.Default.GetString(br.ReadBytes(nCode));
            Y = -br.ReadDouble();
            X = -br.ReadDouble();
            Z = br.ReadDouble();
        }

        /// <summary>
        /// Returns false either at end of input or on a line that is exactly the token TRIANGLE,
        /// setting Code only in the second case. Coordinates come from the last three tokens, so
        /// "P7 GND 100 200 5" gives Y=-100, X=-200, Z=5, Code2="GND", Code="P7". Code and Code2 are
        /// ref and are only overwritten when a line has five or four tokens, so shorter lines keep
        /// the previous line's values.
        /// </summary>
        internal bool TryReadPointLine(StreamParser sin,
                        ref double X, ref double Y, ref double Z,
                        ref string Code, ref string Code2)
        {

            sin.PassSpace();
            if (sin.End) return false;

            String strLine = sin.PassLine();
            string[] items = strLine.Split(s_Seps, StringSplitOptions.RemoveEmptyEntries);
            int n = items.Length;
            if (n == 1 && items[0] == "TRIANGLE")
            {
                Code = "TRIANGLE";
                return false;
            }

            // Any line that is not the marker must have at least three tokens.
            if (n < 3)
                throw new SpatialVUException("Expected at least 3 numerics at " + sin.LineNumber);

            if (!NumberFormatter.TryParse(items[n - 1], out Z))
                throw new SpatialVUException("Expected numeric value for Z coord in ModelMaker file at line " + sin.LineNumber);
            if (!NumberFormatter.TryParse(items[n - 2], out X))
                throw new SpatialVUException("Expected numeric value for X coord in ModelMaker file at line " + sin.LineNumber);
            if (!NumberFormatter.TryParse(items[n - 3], out Y))
                throw new SpatialVUException("Expected numeric value for Y coord in ModelMaker file at line " + sin.LineNumber);

            if (n >= 4)
                Code2 = items[n - 4];
            if (n >= 5)
                Code = items[n - 5];

            Y = -Y;
            X = -X;

            return true;
        }

        /// <summary>
        /// The first line is skipped as a header, and reading stops at the TRIANGLE marker, so any
        /// triangle section is ignored. In this text path the ID column receives Code2.
        /// </summary>
        internal DataTable ReadPointTable(StreamParser sin)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Geometry", typeof(Geometry));
            dt.Columns.Add("Code", typeof(string));
            dt.Columns.Add("ID", typeof(string));

            sin.PassLine();

            double X = 0;
            double Y = 0;
            double Z = 0;
            string Code = "";
            string Code2 = "";

            // BeginLoadData and EndLoadData suspend notifications and constraint checks during the
            // bulk add; AcceptChanges then marks every row as unchanged.
            dt.BeginLoadData();
            while (TryReadPointLine(sin, ref X, ref Y, ref Z, ref Code, ref Code2))
            {
                dt.Rows.Add(new object[] {
                    Geometry.MakePointZ(X,Y,Z),
                    Code, Code2 });
            }
            dt.EndLoadData();
            dt.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// offsTable is an absolute stream position, not relative to where the caller left the
        /// stream.
        /// </summary>
        internal DataTable ReadBinaryPointTable(BinaryReader br, int offsTable)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Geometry", typeof(Geometry));
            dt.Columns.Add("Code", typeof(string));
            dt.Columns.Add("ID", typeof(string));

            br.BaseStream.Position = offsTable;
            int nPoint = br.ReadInt32();
            // The facet count is read only to step past it to the first point record.
            int nFacet = br.ReadInt32();

            dt.BeginLoadData();

            for (int i = 0; i < nPoint; i++)
            {
                double X, Y, Z;
                string Code, ID;
                ReadPointRecord(br, out X, out Y, out Z, out Code, out ID);
                dt.Rows.Add(new object[] {
                    Geometry.MakePointZ(X,Y,Z),
                    Code, ID });
            }

            dt.EndLoadData();
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// The first byte is peeked and the position restored so the chosen reader sees the whole
        /// stream. An empty stream gives -1 and falls through to the text parser. In the text
        /// branch, disposing the StreamReader also closes the caller's stream.
        /// </summary>
        public DataTable LoadPoints(Stream str)
        {
            long pos = str.Position;
            int b = str.ReadByte();
            str.Position = pos;
            
            if (b == 0x02)
                return ReadBinaryPointTable(new BinaryReader(str), 0x201);
            else if (b == 0x03)
                return ReadBinaryPointTable(new BinaryReader(str), 0x205); // new format
            else
            {
                // a .dta file
                using (var rdr = new StreamReader(str))
                {
                    var sin = new StreamParser(rdr, 512000);
                    return ReadPointTable(sin);
                }
            }
        }

        public DataTable LoadPoints(string filename)
        {
            using (FileStream str = File.OpenRead(filename))
            {
                return LoadPoints(str);
            }
        }

        /// <summary>
        /// The header line is skipped, then vertex lines are read until TryReadPointLine stops. If
        /// it stops at end of input rather than at the marker, Code is not "TRIANGLE" and the
        /// method throws.
        /// </summary>
        internal TinZ ReadTinFromText(StreamParser sin)
        {
            TinZ model = new TinZ();

            sin.PassLine();

            double X = 0;
            double Y = 0;
            double Z = 0;
            string Code = "";
            string Code2 = "";

            BoundingBox BBox = BoundingBox.Null;
            int nVertex = 0;

            while (TryReadPointLine(sin, ref X, ref Y, ref Z, ref Code, ref Code2))
            {
                var P = new SPoint3D(X, Y, Z);
                BBox.UnionWithSPoint3D(P);
                model.Vertices.AddNoCheck(P);
                nVertex++;
            }
            // The bounding box is accumulated from BoundingBox.Null over every vertex and assigned
            // once, before any facet is added.
            model.Vertices.Bounds = BBox;
            model.SetBounds(BBox);

            if (Code != "TRIANGLE")
                throw new SpatialVUException("ModelMaker file contains no triangles");

            // The marker line itself was consumed by TryReadPointLine; this skips one further line
            // before the triangle records.
            sin.PassLine();

            int Idx = 0;
            int P1 = 0;
            int P2 = 0;
            int P3 = 0;
            while (true)
            {
                sin.PassSpace();
                if (sin.End)
                    break;

                // Each triangle line holds an index, which is parsed but not otherwise used, and
                // three one-based vertex numbers; the rest of the line is discarded.
                if (!sin.PassInt(ref Idx))
                    throw new SpatialVUException("Expected integer value in triangle line in ModelMaker file at line " + sin.LineNumber);

                if (!sin.PassInt(ref P1))
                    throw new SpatialVUException("Expected integer value in triangle line for point 1 in ModelMaker file at line " + sin.LineNumber);

                if (!sin.PassInt(ref P2))
                    throw new SpatialVUException("Expected integer value in triangle line for point 2 in ModelMaker file at line " + sin.LineNumber);

                if (!sin.PassInt(ref P3))
                    throw new SpatialVUException("Expected integer value in triangle line for point 3 in ModelMaker file at line " + sin.LineNumber);

                sin.PassLine();

                CheckVertexIndex(P1 - 1, nVertex);
                CheckVertexIndex(P2 - 1, nVertex);
                CheckVertexIndex(P3 - 1, nVertex);

                // If TryAddFacet returns null, the triangle is retried with the second and third
                // vertices swapped, reversing its winding. The retry's result is not checked, so a
                // triangle rejected both ways is left out without an error.
                if (model.TryAddFacet(model.Vertices[P1 - 1], model.Vertices[P2 - 1], model.Vertices[P3 - 1]) == null)
                {
                    model.TryAddFacet(model.Vertices[P1 - 1], model.Vertices[P3 - 1], model.Vertices[P2 - 1]);
                }
            }

            return model;
        }

        /// <summary>
        /// After the point records, each triangle is seven 32-bit integers (28 bytes): three
        /// one-based vertex indices, then four values read only to keep the reader aligned on the
        /// next record.
        /// </summary>
        internal TinZ ReadTinFromBinary(BinaryReader br, int offsTable)
        {
            TinZ model = new TinZ();

            br.BaseStream.Position = offsTable;
            int nPoint = br.ReadInt32();
            int nTriangle = br.ReadInt32();

            BoundingBox BBox = BoundingBox.Null;

            for (int i = 0; i < nPoint; i++)
            {
                double X, Y, Z;
                string Code, ID;
                ReadPointRecord(br, out X, out Y, out Z, out Code, out ID);
                var P = new SPoint3D(X, Y, Z);
                BBox.UnionWithSPoint3D(P);
                model.Vertices.AddNoCheck(P);
            }

            model.Vertices.Bounds = BBox;
            model.SetBounds(BBox);

            for (int i = 0; i < nTriangle; i++)
            {
                // Converts the one-based file indices to zero-based positions in model.Vertices.
                int P1 = br.ReadInt32()-1;
                int P2 = br.ReadInt32()-1;
                int P3 = br.ReadInt32()-1;

                int a1 = br.ReadInt32();
                int a2 = br.ReadInt32();
                int a3 = br.ReadInt32();
                int a4 = br.ReadInt32();

                CheckVertexIndex(P1, nPoint);
                CheckVertexIndex(P2, nPoint);
                CheckVertexIndex(P3, nPoint);

                if (model.TryAddFacet(model.Vertices[P1], model.Vertices[P2], model.Vertices[P3]) == null)
                {
                    model.TryAddFacet(model.Vertices[P1], model.Vertices[P3], model.Vertices[P2]);
                }
            }

            return model;
        }

        /// <summary>
        /// Uses the same first-byte dispatch as LoadPoints, with the same absolute table offsets,
        /// restored position and stream-closing text branch.
        /// </summary>
        public TinZ LoadDTM(Stream str)
        {
            long pos = str.Position;
            int b = str.ReadByte();
            str.Position = pos;

            if (b == 0x02)
                return ReadTinFromBinary(new BinaryReader(str), 0x201);
            else if (b == 0x03)
                return ReadTinFromBinary(new BinaryReader(str), 0x205);    // new format
            else
            {
                // a .dta file
                using (var rdr = new StreamReader(str))
                {
                    var sin = new StreamParser(rdr, 512000);
                    return ReadTinFromText(sin);
                }
            }
        }

        /// <summary>
        /// The file is opened read-only and the stream is disposed once the model has been built.
        /// </summary>
        public TinZ LoadDTM(string filename)
        {
            using (FileStream str = File.OpenRead(filename))
            {
                return LoadDTM(str);
            }
        }
    }
}
