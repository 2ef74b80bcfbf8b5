/*
 * Reads and writes ESRI shapefiles together with their SHX index. OpenRead first loads every
 * record offset from the index into a paged array, then opens the main file, parses its 100-byte
 * header and stops at the first record. ReadNext seeks each record by its offset, and
 * GeometryFromShapeBlob decodes the record content into a Geometry, optionally rejecting records
 * that miss a filter box. Writing runs Create, then Write once per geometry, then Close: Create
 * writes placeholder headers, each Write appends a record and an 8-byte index entry and widens the
 * running bounds, and Close rewrites the main header and the index length. The rdr field is used
 * in turn by the index read and the main-file read, and nextShape is an index cursor when reading
 * but a record number when writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrireLix.Algorithms;
using System.ComponentModel;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Plain ShapeFile class for storing shape coordinates.
    /// </summary>
    public class ShapeFile : IDisposable
    {
        /// <summary>
        /// One index entry per record. ReadHeaders fills the offset when the index is loaded, while
        /// the box stays at its default until PopulateSHXBounds walks the main file.
        /// </summary>
        public struct SHXEntry
        {
            /// <summary>
            /// Held in bytes, not in the 16-bit words the SHX file stores: a stored 50 becomes 100,
            /// the first byte after the main header.
            /// </summary>
            public int RecordOffset;
            /// <summary>
            /// Filled only by PopulateSHXBounds from the record content; entries it has not reached
            /// yet keep the default value.
            /// </summary>
            public BoundingBox Bounds;
        }

        // ShapeFile structure:
        //   1. Read Position starts at Header
        //   2. After reading Header, each read block has a Header with Shape Number and Content Length.
        FastBinaryReader rdr;

        // Write Stream.
        BinaryWriter wrtr;
        /// <summary>
        /// Index writer opened beside wrtr by Create; each Write appends an 8-byte entry (offset
        /// and content length, both in words), and Close patches the index header's length field.
        /// </summary>
        BinaryWriter wrtrSHX;
        long streamLength;

        //SHX reading and writing.
        PagedArray<SHXEntry> shxFile;

        //Header Bounds
        int versionNumber;
        /// <summary>
        /// Kept in bytes while the header stores 16-bit words, so ReadThisFile doubles the stored
        /// value and WriteHeader halves it. Close sets it from the writer position just before
        /// rewriting the header.
        /// </summary>
        int fileLength;    //In bytes.
        /// <summary>
        /// Reading takes it from the header; writing replaces it after each non-null Write with
        /// that geometry's type, so the final main header carries the type of the last non-null
        /// geometry written.
        /// </summary>
        ShapeType shapeType;
        /// <summary>
        /// Reading sets it from the header box, or only marks it Empty when an XY limit is no-data.
        /// Writing has Create mark it Empty, every Write union the geometry's box into it, and
        /// Close write it to the header.
        /// </summary>
        BoundingBox bounds;
        /// <summary>
        /// While reading it is the 0-based shxFile index that ReadNext fetches next; while writing
        /// it is the 1-based record number that the next Write stamps, starting at 1 from Create.
        /// </summary>
        int nextShape;     //Will probably be useful to track current shape.

        /// <summary>
        /// Simple constructor.
        /// </summary>
        public ShapeFile()
        {
        }

        /// <summary>
        /// Gets a list of shape offsets from the SHX file for random access shape reads.
        /// </summary>
        public PagedArray<SHXEntry> ShxEntries
        {
            // Null until OpenRead has loaded the index; PeekSettings does not create it.
            get { return shxFile; }
        }

        /// <summary>
        /// If the index is loaded, this will return the number of shapes.
        /// </summary>
        /// <returns></returns>
        public int NumShapes()
        {
            // Before OpenRead, or after PeekSettings alone, no index exists and the count is 0
            // rather than an exception.
            if (shxFile != null)
                return shxFile.Length;
            else
                return 0;
        }

        /// <summary>
        /// Version number of the Shape File.
        /// </summary>
        public int Version
        {
            get
            {
                // Set only by ReadThisFile from the header, so an instance used only for writing
                // reports 0 here even though WriteHeader puts 1000 in the file.
                return versionNumber;
            }
        }

        /// <summary>
        /// Length of Shape File in bytes.
        /// </summary>
        public int FileLength
        {
            get
            {
                // After a read this is the header value in bytes; on a written file it becomes the
                // final byte count when Close runs.
                return fileLength;
            }
        }

        /// <summary>
        /// Shape type being written or currently read in.
        /// </summary>
        public ShapeType ShapeType
        {
            get
            {
                return shapeType;
            }
            set
            {
                // Setting it before Create puts that type into both placeholder headers. The SHX
                // header keeps it, because Close patches only the index length, while Write
                // replaces the field after each non-null geometry.
                shapeType = value;
            }
        }

        /// <summary>
        /// The dimension of the Shape File. 0 is a point, 1 is a line, 2 is a polygon. 
        /// </summary>
        public int Dimension
        {
            get
            {
                // Point-like and null types give 0, lines give 1, polygons give 2 and MultiPatch
                // gives 3; any other value, including Invalid, falls through to 0.
                switch (shapeType)
                {
                    case ShapeType.MultiPatch:
                        return 3;
                    case ShapeType.MultiPoint:
                    case ShapeType.MultiPointZ:
                    case ShapeType.MultiPointM:
                        return 0;
                    case ShapeType.NullShape:
                        return 0;
                    case ShapeType.Point:
                    case ShapeType.PointZ:
                    case ShapeType.PointM:
                        return 0;
                    case ShapeType.Polygon:
                    case ShapeType.PolygonM:
                    case ShapeType.PolygonZ:
                        return 2;
                    case ShapeType.PolyLine:
                    case ShapeType.PolyLineM:
                    case ShapeType.PolyLineZ:
                        return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// The Bounding Box for the entire shape file.
        /// </summary>
        public BoundingBox Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                // Create later sets Empty on this box before writing, and each Write unions into
                // it, so a value assigned here only serves as the starting point of that
                // accumulation.
                bounds = value;
            }
        }

        /// <summary>
        /// Reads through whichever reader rdr holds at the moment; ReadHeaders and ReadThisFile
        /// both depend on this, each assigning rdr before its header reads.
        /// </summary>
        int ReadIntBigEndian()
        {
            return rdr.ReadBigEndianInt();
        }

        void WriteIntBigEndian(BinaryWriter wrtr, int val)
        {
            // Use modulus to chop off bytes of the integer writing in reverse order starting with LSB.

            byte[] b = new byte[4];

            // Bytes are filled from index 3 downward so that the most significant byte is written
            // first. Example: 258 gives b[3] = 2, leaves 1, gives b[2] = 1 and the rest 0, so the
            // bytes 00 01 02 with a leading 00 are written.
            b[3] = (byte)(val % 256);
            val /= 256;
            b[2] = (byte)(val % 256);
            val /= 256;
            b[1] = (byte)(val % 256);
            val /= 256;
            b[0] = (byte)(val % 256);

            // Exactly four bytes are written, which lets Write and Close seek back and overwrite a
            // length field in place without shifting later data.
            wrtr.Write(b);
        }

        public bool IsClosed()
        {
            // Only the main reader and writer are checked; Create and Close open and release
            // wrtrSHX together with wrtr.
            return (rdr == null && wrtr == null);
        }
        /// <summary>
        /// Header-only probe. Any failure, such as a missing file or a wrong file code, gives null
        /// instead of an exception; on success the returned object has no open file but keeps the
        /// version, length, type and bounds.
        /// </summary>
        public static ShapeFile GetSettings(string fileName)
        {
            ShapeFile sf = new ShapeFile();

            try
            {
                sf.PeekSettings(fileName);
            }
            catch (Exception)
            {
                // Only the reference is dropped here; PeekSettings has already called Close on its
                // own failure path before rethrowing.
                sf = null; // hopefully will auto-dispose.
            }

            return sf;
        }
        /// <summary>
        /// The default buffer of 32000 bytes applies to the main-file reader only; the index is
        /// read with its own buffer in ReadHeaders.
        /// </summary>
        public void OpenRead(string filename, int bufferSize = 32000)
        {
            try
            {
                // ReadHeaders must run first, because it uses the rdr field for the SHX file and
                // then sets it to null; ReadThisFile then assigns the main-file reader that stays
                // open for ReadNext and Read.
                ReadHeaders(filename);
                ReadThisFile(filename, bufferSize);
            }
            catch (Exception)
            {
                // Any failure releases whatever stream was opened so far before the exception
                // reaches the caller.
                Close();
                throw;
            }
        }
        public void PeekSettings(string filename)
        {
            // Closing first releases any open reader and finishes any open writer's headers, since
            // ReadThisFile replaces rdr.
            Close();

            try
            {
                // Only the 100-byte header is parsed, so a 2000-byte buffer is enough; shxFile is
                // left as it was.
                ReadThisFile(filename, 2000);
            }
            catch (Exception)
            {
                Close();
                throw;
            }

            // After a successful peek the header fields keep their values but no file stays open.
            Close();
        }
        private void ReadThisFile(string thisFile, int bufferSize)
        {
            // ShapeFile structure:
            //   1. Read Position starts at Header
            //   2. After reading Header, each read block has a Header with Shape Number and Content Length.

            FileStream fs = new FileStream(thisFile, FileMode.Open, FileAccess.Read);
            // The file stream is wrapped by Stream.Synchronized before FastBinaryReader buffers
            // it.
            rdr = new FastBinaryReader(Stream.Synchronized(fs), bufferSize);
            streamLength = rdr.BaseStream.Length;

            if (ReadIntBigEndian() != 9994) // Check File Code
            {
                throw new Exception("Invalid ESRI Shape file");
            }

            // The five big-endian integers between the file code and the length are read only to
            // move the position forward.
            ReadIntBigEndian();  // Unused
            ReadIntBigEndian();
            ReadIntBigEndian();
            ReadIntBigEndian();
            ReadIntBigEndian();

            // The stored length counts 16-bit words; a stored 50, for example, means a 100-byte
            // file that holds only the header.
            fileLength = ReadIntBigEndian() * 2;
            // Version and type follow in little-endian order, unlike the big-endian integers
            // before them.
            versionNumber = rdr.ReadInt32();
            shapeType = (ShapeType)rdr.ReadInt32();

            BoundingBox lBounds = BoundingBox.Null;

            // The header stores the box as Xmin, Ymin, Xmax, Ymax and then Zmin, Zmax, so Z is
            // read only after both XY corners.
            lBounds.Lower.X = rdr.ReadDouble();
            lBounds.Lower.Y = rdr.ReadDouble();
            lBounds.Upper.X = rdr.ReadDouble();
            lBounds.Upper.Y = rdr.ReadDouble();
            lBounds.Lower.Z = rdr.ReadDouble();
            lBounds.Upper.Z = rdr.ReadDouble();
            lBounds.Empty = false;

            // If any XY limit is below the IsNoData threshold, only the Empty flag of the existing
            // bounds field is set and the parsed box is discarded.
            if (IsNoData(lBounds.Lower.X) || IsNoData(lBounds.Lower.Y) || IsNoData(lBounds.Upper.X) || IsNoData(lBounds.Upper.Y))
                bounds.Empty = true;
            else
            {
                bounds = lBounds;

                // A no-data Z limit alone does not empty the box; that limit becomes 0, so files
                // without real Z still get a usable XY box.
                if (IsNoData(bounds.Lower.Z))
                {
                    // The corner is copied out, changed and assigned back as a whole rather than
                    // by setting bounds.Lower.Z directly.
                    SPoint3D lower = bounds.Lower;
                    lower.Z = 0;
                    bounds.Lower = lower;
                }

                if (IsNoData(bounds.Upper.Z))
                {
                    SPoint3D upper = bounds.Upper;
                    upper.Z = 0;
                    bounds.Upper = upper;
                }
            }

            // The reads above take 84 bytes (seven big-endian integers, version, type and six
            // doubles). Jumping to 100 skips the last 16 header bytes and lands on the first
            // record header.
            rdr.Position = 100;
            // Reset so that ReadNext starts again at index entry 0.
            nextShape = 0;
        }

        /// <summary>
        /// Resets both cursors: the index cursor used by ReadNext and the stream position used by
        /// sequential Read or PassNext. Requires an open reader.
        /// </summary>
        public void MoveToFirstShape()
        {
            nextShape = 0;
            rdr.Position = 100;
        }

        /// <summary>
        /// Writes exactly 100 bytes: 28 bytes of big-endian integers, 8 bytes of little-endian
        /// version and type, and 64 bytes of doubles. Close depends on that fixed size when it
        /// rewrites the header over the placeholder.
        /// </summary>
        private void WriteHeader(BinaryWriter wrtreBinx, int fileLength)
        {
            // ShapeFile structure:
            //   1. Read Position starts at Header
            //   2. After reading Header, each read block has a Header with Shape Number and Content Length.
            WriteIntBigEndian(wrtreBinx, 9994);     // File code.
            WriteIntBigEndian(wrtreBinx, 0);        // Unused, but written per spec.
            WriteIntBigEndian(wrtreBinx, 0);        // Unused, but written per spec.
            WriteIntBigEndian(wrtreBinx, 0);        // Unused, but written per spec.
            WriteIntBigEndian(wrtreBinx, 0);        // Unused, but written per spec.
            WriteIntBigEndian(wrtreBinx, 0);        // Unused, but written per spec.
            // fileLength is in bytes and the header wants words, so a 100-byte file stores 50.
            WriteIntBigEndian(wrtreBinx, fileLength / 2);

            wrtreBinx.Write(1000);      // Version

            // Uses the shapeType field as it stands when this header is written, which is why
            // Close rewrites the main header at the end.
            wrtreBinx.Write((int)shapeType);

            wrtreBinx.Write(bounds.Lower.X);
            wrtreBinx.Write(bounds.Lower.Y);
            wrtreBinx.Write(bounds.Upper.X);
            wrtreBinx.Write(bounds.Upper.Y);
            wrtreBinx.Write(bounds.Lower.Z);
            wrtreBinx.Write(bounds.Upper.Z);
            // The last two doubles of the header are always written as zeros.
            wrtreBinx.Write((double)0);        // No data.
            wrtreBinx.Write((double)0);        // No data.
        }

        /// <summary>
        /// Create a new shapefile that's ready for writing.
        /// </summary>
        /// <param name="filename"></param>
        public void Create(string filename)
        {
            try
            {
                // Record numbers stamped by Write start at 1.
                nextShape = 1;

                // Only the Empty flag is set; the first Write's union then gives the box its real
                // extent.
                bounds.Empty = true; // Will be set on each WriteNext.

                // FileMode.Create replaces any existing file of that name, and the index file is
                // created beside it with the extension changed to shx.
                FileStream fs = new FileStream(filename, FileMode.Create);
                wrtr = new BinaryWriter(fs);

                FileStream fsIndex = new FileStream(Path.ChangeExtension(filename, "shx"), FileMode.Create);
                wrtrSHX = new BinaryWriter(fsIndex);

                // The placeholder headers reserve the first 100 bytes of each file. The index
                // length is 100 + 8 × (1 − 1) = 100 because nextShape was just set to 1, and Close
                // later corrects both lengths.
                WriteHeader(wrtr, fileLength);
                WriteHeader(wrtrSHX, 100 + 8 * (nextShape - 1));

            }
            catch (Exception)
            {
                // A failure closes whatever was opened, and Close then rewrites headers on any
                // writer that already exists.
                Close();
                throw;
            }
        }

        public void Close()
        {
            // Closing the reader needs no header work.
            if (rdr != null)
            {
                rdr.Close();
                rdr = null;
            }
            if (wrtr != null)
            {
                // After the last Write the writer sits at the end of the data, so its position is
                // the full file size in bytes, header included.
                fileLength = (int)wrtr.BaseStream.Position;

                // The seek to byte 0 lets the 100-byte header overwrite the placeholder, now with
                // the final length, shape type and accumulated bounds.
                wrtr.BaseStream.Seek(0, SeekOrigin.Begin);
                WriteHeader(wrtr, fileLength);

                wrtr.Close();
                wrtr = null;
            }
            if (wrtrSHX != null)
            {
                // The index size is 100 bytes plus 8 per record, so three records give 124 bytes,
                // stored below as 62 words.
                int fileLengthSHX = (int)wrtrSHX.BaseStream.Position;

                // Byte 24 holds the seventh big-endian integer, after the file code and five
                // unused ones; only this length field of the index header is rewritten.
                wrtrSHX.BaseStream.Seek(24, SeekOrigin.Begin);
                WriteIntBigEndian(wrtrSHX, fileLengthSHX / 2);
                wrtrSHX.Close();
                wrtrSHX = null;
            }
        }

        public void PassNext()
        {
            // The start of the record header is remembered so that the skip below is measured from
            // it.
            long oldPos = rdr.Position;

            ReadIntBigEndian();                         // ShapeNumber

            // Content length in bytes; the 8-byte record header (number and length) is not
            // included in it.
            int length = ReadIntBigEndian() * 2;      // WordCount * 2 = Length

            // Parses only enough of the content to build a box, and that box is dropped; the seek
            // below alone decides where the next read starts.
            BoundsFromShapeBlob(rdr);

            // Example: a record header at byte 100 with a content length of 10 words (20 bytes)
            // moves the position to 128 = 100 + 20 + 8.
            rdr.Position = oldPos + length + 8;
        }

        public Geometry ReadNext()
        {
            // Needs shxFile from OpenRead; null is returned once every index entry has been used.
            if (nextShape >= shxFile.Length)
                return null;

            // Seeks by the index offset, so the position left behind by earlier reads or seeks
            // does not matter.
            rdr.Position = shxFile[nextShape].RecordOffset;
            // The cursor advances before decoding, so a record that fails is not fetched again by
            // the next call.
            nextShape++;

            return Read();
        }

        public Geometry Read()
        {
            try
            {
                // The stream must already sit at a record header; the record number is read and
                // ignored.
                ReadIntBigEndian();                         // ShapeNumber

                int length = ReadIntBigEndian() * 2;      // WordCount * 2 = Length

                // BoundingBox.Null is passed as the filter; an Empty filter turns off rejection,
                // so every record becomes a geometry.
                return GeometryFromShapeBlob(rdr, length, BoundingBox.Null);
            }
            catch (Exception)
            {
                // A failed decode closes the file, so later reads need OpenRead again.
                Close();
                throw;
            }
        }

        /// <summary>
        /// Read the next shape from the shapefile with some rejection.
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public Geometry ReadNext(BoundingBox bounds)
        {
            // Null here covers both the end of the index and a record that Read(bounds) rejected;
            // the index cursor advances in either case.
            if (nextShape >= shxFile.Length)
                return null;

            rdr.Position = shxFile[nextShape].RecordOffset;
            nextShape++;

            // This read will move to the address of the next shape.
            return Read(bounds);
        }

        /// <summary>
        /// Read the item at the current point (as normal), but we only read stuff that intersects.
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public Geometry Read(BoundingBox bounds)
        {
            try
            {
                ReadIntBigEndian();                         // ShapeNumber

                int length = ReadIntBigEndian() * 2;      // WordCount * 2 = Length

                // A record whose box misses the filter comes back as null, with the stream already
                // placed after that record.
                return GeometryFromShapeBlob(rdr, length, bounds);
            }
            catch (Exception)
            {
                Close();
                throw;
            }
        }

        /// <summary>
        /// Expects the position at the content's shape-type field. Only the box fields are read,
        /// and the position is left inside the record, so callers must seek afterwards.
        /// </summary>
        public BoundingBox BoundsFromShapeBlob(FastBinaryReader rdr)
        {
            ShapeType st = (ShapeType)rdr.ReadInt32();

            switch (st)
            {
                // A null record has no coordinates, so BoundingBox.Null is returned without
                // reading further.
                case ShapeType.NullShape:
                    {
                        return BoundingBox.Null;
                    }
                // The measure of a PointM record is not read; the box collapses onto the point
                // with Z set to 0.
                case ShapeType.Point:
                case ShapeType.PointM:
                    {
                        double puX = rdr.ReadDouble();
                        double puY = rdr.ReadDouble();
                        return new BoundingBox(puX, puY, 0, puX, puY, 0);
                    }
                case ShapeType.PointZ:
                    {
                        double pzX = rdr.ReadDouble();
                        double pzY = rdr.ReadDouble();
                        double pzZ = rdr.ReadDouble();
                        return new BoundingBox(pzX, pzY, pzZ, pzX, pzY, pzZ);
                    }
                // MultiPointZ stores its Z range after the whole XY array, so the array has to be
                // skipped to reach it.
                case ShapeType.MultiPointZ:
                    {
                        double mzLowX = rdr.ReadDouble();
                        double mzLowY = rdr.ReadDouble();
                        double mzUpX = rdr.ReadDouble();
                        double mzUpY = rdr.ReadDouble();

                        int mzNumPoints = rdr.ReadInt32();   // Number of points.

                        // Short Cut For Z.
                        rdr.Position += mzNumPoints * 8 * 2;

                        // The skip above passes 16 bytes per XY pair, so with 3 points Zmin sits
                        // 48 bytes after the point count.
                        double mzAltMin = rdr.ReadDouble();
                        double mzAltMax = rdr.ReadDouble();

                        return new BoundingBox(mzLowX, mzLowY, mzAltMin, mzUpX, mzUpY, mzAltMax);
                    }
                // Plain and measured multipoints report only their stored XY box, with Z set to 0.
                case ShapeType.MultiPoint:
                case ShapeType.MultiPointM:
                    {
                        double muLowX = rdr.ReadDouble();
                        double muLowY = rdr.ReadDouble();
                        double muUpX = rdr.ReadDouble();
                        double muUpY = rdr.ReadDouble();

                        return new BoundingBox(muLowX, muLowY, 0, muUpX, muUpY, 0);
                    }
                // For the plain and M variants the box comes straight from the first four doubles,
                // and Z stays 0.
                case ShapeType.Polygon:
                case ShapeType.PolygonM:
                    {
                        double polLowX = rdr.ReadDouble();
                        double polLowY = rdr.ReadDouble();
                        double polUpX = rdr.ReadDouble();
                        double polUpY = rdr.ReadDouble();
                        return new BoundingBox(polLowX, polLowY, 0, polUpX, polUpY, 0);
                    }
                case ShapeType.PolyLine:
                case ShapeType.PolyLineM:
                    {
                        double plLowX = rdr.ReadDouble();
                        double plLowY = rdr.ReadDouble();
                        double plUpX = rdr.ReadDouble();
                        double plUpY = rdr.ReadDouble();
                        return new BoundingBox(plLowX, plLowY, 0, plUpX, plUpY, 0);
                    }
                case ShapeType.PolyLineZ:
                case ShapeType.PolygonZ:
                    {
                        double z1LowX = rdr.ReadDouble();
                        double z1LowY = rdr.ReadDouble();
                        double z1UpX = rdr.ReadDouble();
                        double z1UpY = rdr.ReadDouble();

                        int z1NumParts = rdr.ReadInt32();
                        int z1NumPoints = rdr.ReadInt32();   // Number of points.

                        // Short Cut For Z.
                        rdr.Position += (z1NumParts * 4) + (z1NumPoints * 8 * 2);

                        // The skip passes 4 bytes per part index and 16 per point, so 2 parts and
                        // 10 points skip 8 + 160 = 168 bytes before Zmin.
                        double z1AltMin = rdr.ReadDouble();
                        double z1AltMax = rdr.ReadDouble();

                        return new BoundingBox(z1LowX, z1LowY, z1AltMin, z1UpX, z1UpY, z1AltMax);
                    }
                case ShapeType.MultiPatch:
                    {
                        double mpMinX = rdr.ReadDouble();
                        double mpMinY = rdr.ReadDouble();
                        double mpMaxX = rdr.ReadDouble();
                        double mpMaxY = rdr.ReadDouble();

                        int mpNumParts = rdr.ReadInt32();
                        int mpNumPoints = rdr.ReadInt32();   // Number of points.

                        // Short Cut For Z.
                        rdr.Position += (2 * mpNumParts * 4) + (mpNumPoints * 8 * 2);

                        // MultiPatch also stores a type per part, so each part costs 8 bytes: 2
                        // parts and 10 points skip 16 + 160 = 176 bytes.
                        double mpMinAlt = rdr.ReadDouble();
                        double mpMaxAlt = rdr.ReadDouble();

                        return new BoundingBox(mpMinX, mpMinY, mpMinAlt, mpMaxX, mpMaxY, mpMaxAlt);
                    }
                default:
                    {
                        // Any other type ends with an exception, which PassNext and
                        // PopulateSHXBounds pass on to their callers.
                        throw new Exception("Unsupported Shape type: " + st.ToString());
                    }
            }
        }
        #region Positional Data.
        /// <summary>
        /// Does nothing when no reader is open, for example while writing.
        /// </summary>
        public void SetPosition(long pos)
        {
            if (rdr != null)
                rdr.Position = pos;
        }

        /// <summary>
        /// Reports the reader position while reading, otherwise the main-file writer position, and
        /// -1 when neither is open.
        /// </summary>
        public long GetPosition()
        {
            long pos = -1;
            if (rdr != null)
                pos = rdr.Position;
            else if (wrtr != null)
                pos = wrtr.BaseStream.Position;

            return pos;
        }
        #endregion

        #region Support Functions.

        /// <summary>
        /// Takes a ShapeFile file-format blob of a geometry and returns a Geometry object.
        /// </summary>
        /// <param name="rdr"></param>
        /// <param name="dataLength"></param>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public static Geometry GeometryFromShapeBlob(FastBinaryReader rdr, int dataLength, BoundingBox bounds)
        {
            ShapeType shpType;
            // dataStart marks the shape-type field, the first content byte, so dataStart +
            // dataLength is the first byte after the record; every skip below seeks there.
            long dataStart = rdr.Position;

            shpType = (ShapeType)rdr.ReadInt32();

            // A null record becomes an empty Geometry rather than null, which keeps it apart from
            // a record rejected by the filter.
            if (shpType == ShapeType.NullShape)
            {
                return new Geometry(); // Empty is the best we can do.
            }
            else if (shpType == ShapeType.Point)
            {
                double px = rdr.ReadDouble();
                double py = rdr.ReadDouble();

                // Filtering applies only when bounds is not Empty, and a 2D point is tested with Z
                // set to 0.
                if (bounds.Empty || bounds.ContainsCoords(px, py, 0))
                {
                    // Coordinates beyond ±1e100 give an empty Geometry; this test runs only after
                    // the point has passed the filter.
                    if (px < -1e100 || px > 1e100 || py < -1e100 || py > 1e100)
                        return new Geometry();

                    return new Point(new SPoint2D(px, py));
                }
                else
                    return null;
            }
            else if (shpType == ShapeType.PointZ)
            {
                // PointZ records carry a measure after Z; it is read and dropped so that the
                // position ends at the record end.
                double px = rdr.ReadDouble();
                double py = rdr.ReadDouble();
                double pz = rdr.ReadDouble();
                rdr.ReadDouble(); // Skip M.

                if (bounds.Empty || bounds.ContainsCoords(px, py, pz))
                    return new PointZ(new SPoint3D(px, py, pz));
                else
                    return null;
            }
            else if (shpType == ShapeType.PointM)
            {
                double px = rdr.ReadDouble();
                double py = rdr.ReadDouble();

                rdr.ReadDouble(); // Skip M.

                if (bounds.Empty || bounds.ContainsCoords(px, py, 0))
                    return new Point(new SPoint2D(px, py));
                else
                    return null;
            }

            // Read part common to all complex shape types:
            double xLow = rdr.ReadDouble();
            double yLow = rdr.ReadDouble();
            double xHigh = rdr.ReadDouble();
            double yHigh = rdr.ReadDouble();

            // The record is dropped when its stored XY box and the filter do not overlap. Example:
            // a record with xLow 5 and xHigh 8 against a filter X range of 0 to 3 has xLow >
            // Upper.X, so the stream jumps past the record and null is returned; boxes that only
            // touch at an edge still count as overlapping.
            if (!bounds.Empty &&
                (xLow > bounds.Upper.X || xHigh < bounds.Lower.X || yLow > bounds.Upper.Y || yHigh < bounds.Lower.Y))
            {
                // Skip the object.
                rdr.Position = dataStart + dataLength;
                return null;
            }

            // The box starts with Z set to 0; the Z-bearing cases rebuild it once Zmin and Zmax
            // have been read.
            BoundingBox gBounds = new BoundingBox(xLow, yLow, 0, xHigh, yHigh, 0);

            // This really only applies to complex shapes, since there's already a good bounding box in the simple point and
            // null types.
            switch (shpType)
            {
                case ShapeType.MultiPoint:
                    {
                        MultiPoint mp = new MultiPoint();
                        int muNumPoints = rdr.ReadInt32();   // Number of points.
                        // Each point needs 16 bytes, so a negative count, or one too large for the
                        // content length, throws before the count is used for capacity or the
                        // loop.
                        CheckPartCounts(0, muNumPoints, 0, dataLength);
                        mp._Objects.Capacity = muNumPoints;

                        for (int i = 0; i < muNumPoints; i++)
                        {
                            double muX = rdr.ReadDouble();
                            double muY = rdr.ReadDouble();
                            mp.AddPoint(new Point(new SPoint2D(muX, muY)));
                        }

                        // An empty multipoint keeps its own bounds; only a non-empty one takes the
                        // stored record box.
                        if (muNumPoints > 0)
                            mp.SetBounds(gBounds);

                        return mp;
                    }
                case ShapeType.MultiPointZ:
                    {
                        MultiPointZ mpz = new MultiPointZ();
                        int muNumPoints = rdr.ReadInt32();   // Number of points.
                        CheckPartCounts(0, muNumPoints, 0, dataLength);
                        mpz._Objects.Capacity = muNumPoints;

                        for (int i = 0; i < muNumPoints; i++)
                        {
                            double muX = rdr.ReadDouble();
                            double muY = rdr.ReadDouble();
                            mpz.AddPoint(new PointZ(new SPoint3D(muX, muY, 0)));
                        }

                        // Zmin and Zmax follow all the XY pairs, so the Z filter can only be
                        // tested here, after the points have been read.
                        double zMin = rdr.ReadDouble();
                        double zMax = rdr.ReadDouble();

                        // The same overlap rule as for XY, applied to the record's Z range.
                        if (!bounds.Empty && (zMin > bounds.Upper.Z || zMax < bounds.Lower.Z))
                        {
                            // Skip the object.
                            rdr.Position = dataStart + dataLength;
                            return null;
                        }

                        gBounds = new BoundingBox(xLow, yLow, zMin, xHigh, yHigh, zMax);

                        // Z values come in the same order as the XY pairs, so point i receives the
                        // i-th Z.
                        for (int i = 0; i < muNumPoints; i++)
                        {
                            double muZ = rdr.ReadDouble();
                            mpz[i]._Point3D.Z = muZ;
                        }

                        // Skip the M part.
                        rdr.Position = dataStart + dataLength;

                        if (muNumPoints > 0)
                            mpz.SetBounds(gBounds);

                        return mpz;
                    }
                case ShapeType.MultiPointM:
                    {
                        MultiPoint mp = new MultiPoint();
                        int muNumPoints = rdr.ReadInt32();   // Number of points.
                        CheckPartCounts(0, muNumPoints, 0, dataLength);
                        mp._Objects.Capacity = muNumPoints;

                        for (int i = 0; i < muNumPoints; i++)
                        {
                            double muX = rdr.ReadDouble();
                            double muY = rdr.ReadDouble();
                            mp.AddPoint(new Point(new SPoint2D(muX, muY)));
                        }

                        // Seeks past the measure block after the XY pairs; the result is a plain
                        // MultiPoint with no M values.
                        rdr.Position = dataStart + dataLength;

                        if (muNumPoints > 0)
                            mp.SetBounds(gBounds);

                        // Ignoring M Data
                        return mp;
                    }
                case ShapeType.Polygon:
                    {
                        int polNumParts = rdr.ReadInt32();   // Number of parts.
                        int polNumPoints = rdr.ReadInt32();   // Number of points.
                        // Parts are 4-byte indices and points take 16 bytes, so 2 parts and 9
                        // points need 8 + 144 = 152 bytes; a need larger than dataLength throws.
                        CheckPartCounts(polNumParts, polNumPoints, 4, dataLength);

                        // Array of integers that point to 0 based index of shape Point's array.
                        int[] polParts = new int[polNumParts];

                        for (int i = 0; i < polNumParts; i++)
                        {
                            polParts[i] = rdr.ReadInt32();
                        }
                        // Indices must not decrease and must not pass the point count, so every
                        // part length derived below is zero or more.
                        CheckPartIndices(polParts, polNumPoints);

                        // Read a Ring, which is:
                        //    1. Number of Points 
                        //    2. Array of x, y pairs.
                        List<LineString> rings = new List<LineString>();
                        rings.Capacity = polNumParts;

                        for (int iPart = 0; iPart < polNumParts; iPart++)
                        {
                            int numLocPoints;
                            // Each part runs up to the next part's index, and the last part runs
                            // up to the point count. Example: indices 0 and 5 with 9 points give
                            // parts of 5 and 4 points.
                            if (iPart == polNumParts - 1)
                                numLocPoints = polNumPoints - polParts[iPart];
                            else
                                numLocPoints = polParts[iPart + 1] - polParts[iPart];

                            rings.Add(new LineString());
                            rings[iPart].LineVertices.Capacity = numLocPoints;

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                double polX = rdr.ReadDouble();
                                double polY = rdr.ReadDouble();
                                rings[iPart].AddForce(new SPoint2D(polX, polY));
                            }
                        }

                        // The seek covers any bytes the loops above did not read.
                        rdr.Position = dataStart + dataLength;

                        // Ring orientation decides how rings are grouped into polygons; see
                        // MakePolygons.
                        return MakePolygons(rings);
                    }
                case ShapeType.PolygonM:
                    {
                        int polNumParts = rdr.ReadInt32();   // Number of parts.
                        int polNumPoints = rdr.ReadInt32();   // Number of points.
                        CheckPartCounts(polNumParts, polNumPoints, 4, dataLength);

                        // Array of integers that point to 0 based index of shape Point's array.
                        int[] polParts = new int[polNumParts];

                        for (int i = 0; i < polNumParts; i++)
                        {
                            polParts[i] = rdr.ReadInt32();
                        }
                        CheckPartIndices(polParts, polNumPoints);

                        List<LineString> rings = new List<LineString>();
                        rings.Capacity = polNumParts;

                        for (int iPart = 0; iPart < polNumParts; iPart++)
                        {
                            int numLocPoints;
                            if (iPart == polNumParts - 1)
                                numLocPoints = polNumPoints - polParts[iPart];
                            else
                                numLocPoints = polParts[iPart + 1] - polParts[iPart];

                            rings.Add(new LineString());
                            rings[iPart].LineVertices.Capacity = numLocPoints;

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                double polX = rdr.ReadDouble();
                                double polY = rdr.ReadDouble();
                                rings[iPart].AddForce(new SPoint2D(polX, polY));
                            }
                        }

                        // Ignoring M Data
                        rdr.Position = dataStart + dataLength;

                        // With at least one part, the stored record box is applied to the result
                        // through SetBounds.
                        MultiPolygon retPoly = MakePolygons(rings);

                        if (polNumParts > 0)
                            retPoly.SetBounds(gBounds);

                        return retPoly;
                    }
                case ShapeType.PolygonZ:
                    {
                        int polNumParts = rdr.ReadInt32();   // Number of parts.
                        int polNumPoints = rdr.ReadInt32();   // Number of points.
                        CheckPartCounts(polNumParts, polNumPoints, 4, dataLength);

                        // Array of integers that point to 0 based index of shape Point's array.
                        int[] polParts = new int[polNumParts];

                        for (int i = 0; i < polNumParts; i++)
                        {
                            polParts[i] = rdr.ReadInt32();
                        }
                        CheckPartIndices(polParts, polNumPoints);

                        // Rings are first built with Z set to 0 and filled in once the Z block
                        // that follows all the XY pairs has been read.
                        List<LineStringZ> rings = new List<LineStringZ>();
                        rings.Capacity = polNumParts;

                        for (int iPart = 0; iPart < polNumParts; iPart++)
                        {
                            int numLocPoints;
                            if (iPart == polNumParts - 1)
                                numLocPoints = polNumPoints - polParts[iPart];
                            else
                                numLocPoints = polParts[iPart + 1] - polParts[iPart];

                            rings.Add(new LineStringZ());
                            rings[iPart].LineVertices.Capacity = numLocPoints;

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                double polX = rdr.ReadDouble();
                                double polY = rdr.ReadDouble();
                                rings[iPart].AddForce(new SPoint3D(polX, polY, 0));
                            }
                        }

                        // Read Z Height Min/Max
                        double minZ = rdr.ReadDouble();
                        double maxZ = rdr.ReadDouble();

                        // Same Z-range overlap test as in the MultiPointZ case, skipping to the
                        // record end on a miss.
                        if (!bounds.Empty && (minZ > bounds.Upper.Z || maxZ < bounds.Lower.Z))
                        {
                            // Skip the object.
                            rdr.Position = dataStart + dataLength;
                            return null;
                        }

                        gBounds = new BoundingBox(xLow, yLow, minZ, xHigh, yHigh, maxZ);

                        // Part lengths are derived again by the same rule, so the Z values line up
                        // ring by ring with the XY pairs read earlier.
                        for (int i = 0; i < polNumParts; i++)
                        {
                            int numLocPoints;

                            if (i == polNumParts - 1)
                                numLocPoints = polNumPoints - polParts[i];
                            else
                                numLocPoints = polParts[i + 1] - polParts[i];

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                // The vertex is copied out, given its Z and stored back into the
                                // ring's vertex list.
                                SPoint3D pTmp = rings[i].LineVertices[j];
                                double z = rdr.ReadDouble();
                                pTmp.Z = z;
                                rings[i].LineVertices[j] = pTmp;
                            }
                        }

                        // We're just skipping the M parameters.
                        rdr.Position = dataStart + dataLength;

                        MultiPolygonZ retPoly = new MultiPolygonZ();

                        for (int i = 0; i < rings.Count; i++)
                        {
                            LineStringZ r = rings[i];

                            // Rings are told apart as in the plain Polygon case.
                            if (r.AreaVector().Z < 0)
                            {
                                // A ring whose area vector has a negative Z is reversed and starts
                                // a new polygon on its own.
                                r.Reverse();

                                retPoly.Add(new PolygonZ(new LineStringZ[] { r }));
                            }
                            else
                            {
                                // A ring with non-negative Z is an exterior only when it is the
                                // very first ring; otherwise it is reversed and becomes a hole of
                                // the most recently added polygon.
                                if (i == 0) // first
                                    retPoly.Add(new PolygonZ(new LineStringZ[] { r })); // exterior
                                else
                                {
                                    r.Reverse();
                                    retPoly[retPoly.Count - 1].InteriorRings.Add(r); // interior
                                }
                            }
                        }

                        if (polNumParts > 0)
                            retPoly.SetBounds(gBounds);

                        return retPoly;
                    }
                case ShapeType.PolyLine:
                    {
                        MultiLineString Output = new MultiLineString();

                        int plNumParts = rdr.ReadInt32();   // Number of parts.
                        int plNumPoints = rdr.ReadInt32();   // Number of points.
                        CheckPartCounts(plNumParts, plNumPoints, 4, dataLength);

                        // Each part becomes its own LineString, added in part order.
                        Output._Objects.Capacity = plNumParts;

                        // Array of integers that point to 0 based index of shape Point's array.
                        int[] plParts = new int[plNumParts];

                        for (int i = 0; i < plNumParts; i++)
                        {
                            plParts[i] = rdr.ReadInt32();
                        }
                        CheckPartIndices(plParts, plNumPoints);

                        for (int iPart = 0; iPart < plNumParts; iPart++)
                        {
                            int numLocPoints;
                            if (iPart == plNumParts - 1)
                                numLocPoints = plNumPoints - plParts[iPart];
                            else
                                numLocPoints = plParts[iPart + 1] - plParts[iPart];

                            LineString ls = new LineString();

                            ls.LineVertices.Capacity = numLocPoints;

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                double plX = rdr.ReadDouble();
                                double plY = rdr.ReadDouble();
                                ls.AddForce(new SPoint2D(plX, plY));
                            }

                            Output.Add(ls);
                        }

                        if (plNumParts > 0)
                            Output.SetBounds(gBounds);

                        return Output;
                    }
                case ShapeType.PolyLineM:
                    {
                        MultiLineString Output = new MultiLineString();

                        int plNumParts = rdr.ReadInt32();   // Number of parts.
                        int plNumPoints = rdr.ReadInt32();   // Number of points.
                        CheckPartCounts(plNumParts, plNumPoints, 4, dataLength);

                        Output._Objects.Capacity = plNumParts;

                        // Array of integers that point to 0 based index of shape Point's array.
                        int[] plParts = new int[plNumParts];

                        for (int i = 0; i < plNumParts; i++)
                        {
                            plParts[i] = rdr.ReadInt32();
                        }
                        CheckPartIndices(plParts, plNumPoints);

                        for (int iPart = 0; iPart < plNumParts; iPart++)
                        {
                            int numLocPoints;
                            if (iPart == plNumParts - 1)
                                numLocPoints = plNumPoints - plParts[iPart];
                            else
                                numLocPoints = plParts[iPart + 1] - plParts[iPart];

                            LineString ls = new LineString();

                            ls.LineVertices.Capacity = numLocPoints;

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                double plX = rdr.ReadDouble();
                                double plY = rdr.ReadDouble();
                                ls.AddForce(new SPoint2D(plX, plY));
                            }

                            Output.Add(ls);
                        }

                        // Ignoring M Data
                        rdr.Position = dataStart + dataLength;

                        // The measures after the XY pairs were skipped by the seek above, so the
                        // result carries no M values.
                        if (plNumParts > 0)
                            Output.SetBounds(gBounds);

                        return Output;
                    }
                case ShapeType.PolyLineZ:
                    {
                        MultiLineStringZ Output = new MultiLineStringZ();
                        int plNumParts = rdr.ReadInt32();   // Number of parts.
                        int plNumPoints = rdr.ReadInt32();   // Number of points.
                        CheckPartCounts(plNumParts, plNumPoints, 4, dataLength);

                        Output._Objects.Capacity = plNumParts;

                        // Array of integers that point to 0 based index of shape Point's array.
                        int[] plParts = new int[plNumParts];

                        for (int i = 0; i < plNumParts; i++)
                        {
                            plParts[i] = rdr.ReadInt32();
                        }
                        CheckPartIndices(plParts, plNumPoints);

                        for (int iPart = 0; iPart < plNumParts; iPart++)
                        {
                            int numLocPoints;
                            if (iPart == plNumParts - 1)
                                numLocPoints = plNumPoints - plParts[iPart];
                            else
                                numLocPoints = plParts[iPart + 1] - plParts[iPart];

                            LineStringZ ls = new LineStringZ();

                            ls.LineVertices.Capacity = numLocPoints;

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                double plX = rdr.ReadDouble();
                                double plY = rdr.ReadDouble();

                                ls.AddForce(new SPoint3D(plX, plY, 0));
                            }

                            Output.Add(ls);
                        }

                        // Read Z Height Min/Max
                        double minZ = rdr.ReadDouble();
                        double maxZ = rdr.ReadDouble();

                        if (!bounds.Empty && (minZ > bounds.Upper.Z || maxZ < bounds.Lower.Z))
                        {
                            // Skip the object.
                            rdr.Position = dataStart + dataLength;
                            return null;
                        }

                        gBounds = new BoundingBox(xLow, yLow, minZ, xHigh, yHigh, maxZ);

                        // Z values arrive in the same part and vertex order as the XY pairs, so
                        // part lengths are recomputed to walk them.
                        for (int i = 0; i < plNumParts; i++)
                        {
                            int numLocPoints;

                            if (i == plNumParts - 1)
                                numLocPoints = plNumPoints - plParts[i];
                            else
                                numLocPoints = plParts[i + 1] - plParts[i];

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                // As in the PolygonZ case, the vertex is copied, given its Z and
                                // written back into the line's vertex list.
                                SPoint3D pTmp = Output[i].LineVertices[j];
                                double z = rdr.ReadDouble();
                                pTmp.Z = z;
                                Output[i].LineVertices[j] = pTmp;
                            }
                        }

                        // We're just skipping the M parameters.
                        rdr.Position = dataStart + dataLength;

                        if (plNumParts > 0)
                            Output.SetBounds(gBounds);

                        return Output;
                    }
                case ShapeType.MultiPatch:
                    {
                        // Triangle parts are collected into a TIN and ring parts into a
                        // MultiPolygonZ; the value returned depends on which of the two received
                        // anything.
                        TinZ retObj = new TinZ();

                        MultiPolygonZ t0 = new MultiPolygonZ();

                        int mpNumParts = rdr.ReadInt32();   // Number of parts.
                        int mpNumPoints = rdr.ReadInt32();   // Number of points.
                        // MultiPatch uses 8 bytes per part (index and part type), so 2 parts and
                        // 10 points need 16 + 160 = 176 bytes.
                        CheckPartCounts(mpNumParts, mpNumPoints, 8, dataLength);

                        int[] mpParts = new int[mpNumParts];
                        int[] mpTypes = new int[mpNumParts];
                        // All vertices go into one list in file order, so a part's vertices are
                        // the range that starts at its part index.
                        List<SPoint3D> somePoints = new List<SPoint3D>();

                        for (int i = 0; i < mpNumParts; i++)
                            mpParts[i] = rdr.ReadInt32();
                        CheckPartIndices(mpParts, mpNumPoints);

                        // Part types are stored as a separate array after all the part indices.
                        for (int i = 0; i < mpNumParts; i++)
                            mpTypes[i] = rdr.ReadInt32();

                        for (int iPart = 0; iPart < mpNumParts; iPart++)
                        {
                            int numLocPoints;
                            if (iPart == mpNumParts - 1)
                                numLocPoints = mpNumPoints - mpParts[iPart];
                            else
                                numLocPoints = mpParts[iPart + 1] - mpParts[iPart];

                            for (int j = 0; j < numLocPoints; j++)
                            {
                                double mpX = rdr.ReadDouble();
                                double mpY = rdr.ReadDouble();
                                somePoints.Add(new SPoint3D(mpX, mpY, 0));
                            }
                        }

                        // Read Z Height Min/Max
                        double minZ = rdr.ReadDouble();
                        double maxZ = rdr.ReadDouble();

                        if (!bounds.Empty && (minZ > bounds.Upper.Z || maxZ < bounds.Lower.Z))
                        {
                            // Skip the object.
                            rdr.Position = dataStart + dataLength;
                            return null;
                        }

                        gBounds = new BoundingBox(xLow, yLow, minZ, xHigh, yHigh, maxZ);

                        // Z values are assigned to the shared vertex list in file order, before
                        // any part takes its range.
                        for (int i = 0; i < mpNumPoints; i++)
                        {
                            var pTmp = somePoints[i];
                            double z = rdr.ReadDouble();
                            pTmp.Z = z;
                            somePoints[i] = pTmp;
                        }

                        // The TIN's vertex box is set from the record before any strip or fan is
                        // added to it.
                        retObj.Vertices.Bounds = gBounds;

                        for (int iPart = 0; iPart < mpNumParts; iPart++)
                        {
                            int numLocPoints;
                            if (iPart == mpNumParts - 1)
                                numLocPoints = mpNumPoints - mpParts[iPart];
                            else
                                numLocPoints = mpParts[iPart + 1] - mpParts[iPart];

                            int type = mpTypes[iPart];

                            // Each strip or fan receives an array copy of its range from the
                            // shared vertex list.
                            if (type == 0) // Triangle strip
                            {
                                retObj.AddStrip(somePoints.GetRange(mpParts[iPart], numLocPoints).ToArray());
                            }
                            else if (type == 1) // Triangle fan
                            {
                                retObj.AddFan(somePoints.GetRange(mpParts[iPart], numLocPoints).ToArray());
                            }
                            else if (type == 2 || type == 4 || type == 5) // Outer, first or plain ring
                            {
                                // Part types 2, 4 and 5 each start a new polygon with a single
                                // ring.
                                PolygonZ poly = new PolygonZ(new LineStringZ[] { new LineStringZ(somePoints.GetRange(mpParts[iPart], numLocPoints).ToArray()) });
                                t0.Add(poly);
                            }
                            else if (type == 3) // Inner ring
                            {
                                // An inner ring is attached as a hole of the latest polygon, so a
                                // ring part must come before it.
                                if (t0.Count == 0)
                                    throw new SpatialVUException("Encountered an inner ring when no first polygon or ring encountered");

                                var pPoly = t0[t0.Count - 1];

                                pPoly.InteriorRings.Add(new LineStringZ(somePoints.GetRange(mpParts[iPart], numLocPoints).ToArray()));
                            }
                            else
                            {
                                // Any other part type is skipped without an error, and its
                                // vertices stay unused.
                                continue;
                            }
                        }

                        // We're just skipping the M parameters.
                        rdr.Position = dataStart + dataLength;

                        // With no ring parts, the TIN alone is returned, even when it has no
                        // vertices either.
                        if (t0.Count == 0)
                        {
                            if (mpNumParts > 0)
                                retObj.SetBounds(gBounds);
                            return retObj;
                        }
                        else if (retObj.VertexCount == 0)
                        {
                            // With no triangle vertices, only the polygons are returned.
                            if (mpNumParts > 0)
                                t0.SetBounds(gBounds);
                            return t0;
                        }
                        else
                        {
                            // When both kinds are present, a collection is returned holding the
                            // TIN first and then the polygons.
                            var gcoll = new GeometryCollection(new Geometry[] { retObj, t0 });
                            if (mpNumParts > 0)
                                gcoll.SetBounds(gBounds);

                            return gcoll;
                        }
                    }
                default:
                    {
                        // An unknown shape type ends the decode; Read and Read(bounds) close the
                        // file when this reaches them.
                        throw new Exception("Unsupported Shape type: " + shpType.ToString());
                    }
            }
        }

        /// <summary>
        /// Rejects negative counts and counts whose minimum byte size exceeds the record content.
        /// The products are taken as long values, so huge counts cannot wrap into small ones:
        /// 200,000,000 points need 3.2 billion bytes, more than any int dataLength.
        /// </summary>
        private static void CheckPartCounts(int numParts, int numPoints, int bytesPerPart, int dataLength)
        {
            if (numParts < 0 || numPoints < 0 || (long)numParts * bytesPerPart + (long)numPoints * 16 > dataLength)
                throw new Exception("Invalid part or point count in shape record");
        }

        /// <summary>
        /// prev starts at 0, so the first index must be at least 0, and equal neighbours are
        /// allowed and give an empty part. Example: 0, 3, 3 with 5 points passes, while 0, 6 with 5
        /// points throws.
        /// </summary>
        private static void CheckPartIndices(int[] parts, int numPoints)
        {
            int prev = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] < prev || parts[i] > numPoints)
                    throw new Exception("Invalid part index in shape record");
                prev = parts[i];
            }
        }

        public void Write(Geometry geo)
        {
            try
            {
                // The union uses the geometry as passed in, before any text is turned into
                // polygons, and happens before any byte is written.
                bounds.UnionWithBox(geo.Bounds());

                // FROM: http://www.esri.com/library/whitepapers/pdfs/shapefile.pdf
                //
                // The shape record content begins with a four-byte shape type.  A shape type
                // of 0 is defined; this specifies anull shape.Null shapes have no additional
                // information in the shape record content following the shape type.  All
                // non-null shapes have shape type values that are constant for all shapes of
                // that type.  Multiple  shapes may have coincident geometry. 
                //                                                                            
                // Table 5-3 summarizes the supported shape types and lists the shape type
                // values for each. 
                //
                //Byte Position : LE = little-endian and BE = big-endian.

                // SHX 

                //Bytes	Type	Value Endianess Description
                //0~3   Int32   Record Offset   BE   Offset of the record header from the beginning of the file, in 16-bit words.
                //4~7   Int32   Content Length  BE   The content length for a record, in 16-bit words.


                // SHP

                //Bytes	Type	Value Endianess Description
                //0~3	Int32	Record Number	BE	Record numbers begin at 1.
                //4~7	Int32	Content Length	BE	Record content length, in 16-bit words.
                //8~11  Int32   Shape Type  LE  TypeInteger value for the shape type of this record.

                WriteIntBigEndian(wrtrSHX, (int)wrtr.BaseStream.Position / 2);

                // The index entry's offset, written just above, is the record header's byte
                // position halved, so a first record at byte 100 is stored as 50. The 1-based
                // record number then starts the record header.
                WriteIntBigEndian(wrtr, nextShape);
                nextShape++;

                // The position of the content-length field is remembered so that the field can be
                // patched once the content size is known.
                long contentStartByte = wrtr.BaseStream.Position;
                // Placeholder value, overwritten after the blob has been written.
                WriteIntBigEndian(wrtr, 0);

                // Text geometries are written as their polygon outlines.
                if (geo.GeometryCode == GeometryTypeCode.GRAPHICTEXT)
                    geo = (geo as GraphicText).ToMultiPolygon();
                else if (geo.GeometryCode == GeometryTypeCode.GRAPHICTEXT_Z)
                    geo = (geo as GraphicTextZ).ToMultiPolygon();

                // Content starts 4 bytes after contentStartByte, with the shape type.
                GeometryToShapeBlob(geo, wrtr);

                long eof = wrtr.BaseStream.Position;
                wrtr.BaseStream.Seek(contentStartByte, SeekOrigin.Begin);
                // The length in words excludes the 4-byte length field itself. Example: a Point
                // writes 4 + 16 = 20 bytes, so eof − contentStartByte − 4 = 20 and 10 is stored;
                // the stream then returns to the end for the next record.
                WriteIntBigEndian(wrtr, (int)(eof - contentStartByte - 4) / 2);  // 4 Start Byte Skip
                wrtr.BaseStream.Seek(eof, SeekOrigin.Begin);

                // The index entry's second field repeats the same content length in words.
                WriteIntBigEndian(wrtrSHX, (int)(eof - contentStartByte - 4) / 2);  // 4 Start Byte Skip

                // A null or null-flagged geometry leaves the file's shape type unchanged.
                if (geo != null && !geo.IsNull)
                    shapeType = GetShapeType(geo);
            }
            catch (Exception)
            {
                // A failed write closes both files, which finishes their headers with whatever has
                // been written so far.
                Close();
                throw;
            }
        }

        /// <summary>
        /// Get the relevant shape type for the object.
        /// </summary>
        /// <param name="geo"></param>
        public static ShapeType GetShapeType(Geometry geo)
        {
            // NULL GEOMETRIES
            if (geo == null)
                return ShapeType.NullShape;

            // Several geometry kinds share one shape type: arcs are written as polylines, and
            // ellipses and images as polygons, through the conversions in GeometryToShapeBlob.
            switch (geo.GeometryCode)
            {
                case GeometryTypeCode.LINESTRING:
                case GeometryTypeCode.MULTILINESTRING:
                case GeometryTypeCode.ARC:
                    return ShapeType.PolyLine;
                case GeometryTypeCode.LINESTRING_Z:
                case GeometryTypeCode.MULTILINESTRING_Z:
                case GeometryTypeCode.ARC_Z:
                    return ShapeType.PolyLineZ;
                case GeometryTypeCode.MULTIPOINT:
                    return ShapeType.MultiPoint;
                case GeometryTypeCode.MULTIPOINT_Z:
                    return ShapeType.MultiPointZ;
                case GeometryTypeCode.IMAGE2D:
                    return ShapeType.Polygon;
                case GeometryTypeCode.IMAGE3D:
                    return ShapeType.PolygonZ;
                case GeometryTypeCode.POLYGON:
                case GeometryTypeCode.MULTIPOLYGON:
                case GeometryTypeCode.ELLIPSE:
                    return ShapeType.Polygon;
                case GeometryTypeCode.POLYGON_Z:
                case GeometryTypeCode.MULTIPOLYGON_Z:
                    return ShapeType.PolygonZ;
                case GeometryTypeCode.GRAPHICTEXT:
                    return ShapeType.Polygon;
                case GeometryTypeCode.GRAPHICTEXT_Z:
                    return ShapeType.PolygonZ;
                case GeometryTypeCode.POINT:
                    return ShapeType.Point;
                case GeometryTypeCode.POINT_Z:
                    return ShapeType.PointZ;
                case GeometryTypeCode.TIN_Z: // covers polygon Z too.
                case GeometryTypeCode.BOX3D:
                case GeometryTypeCode.SPHEROID:
                case GeometryTypeCode.CONE:
                case GeometryTypeCode.CAP:
                case GeometryTypeCode.OPENCONE:
                case GeometryTypeCode.DISC:
                    return ShapeType.MultiPatch;
                // Generic geometries and collections are written as null shapes rather than split
                // into their members.
                case GeometryTypeCode.GEOMETRY:
                case GeometryTypeCode.GEOMETRYCOLLECTION: // we could decompose this recursively if needed.
                    return ShapeType.NullShape;
            }

            // Any code not listed gives Invalid, which GeometryToShapeBlob rejects with an
            // exception.
            return ShapeType.Invalid;
        }

        /// <summary>
        /// Take a Geometry and output a ShapeFile binary representation.
        /// </summary>
        /// <param name="wrtr"></param>
        public static void GeometryToShapeBlob(Geometry geo, BinaryWriter wrtr)
        {
            // BaseObject is resolved first, and both the type choice and the casts below work on
            // its result.
            geo = geo.BaseObject();

            ShapeType s = GetShapeType(geo);
            if (s == ShapeType.Invalid)
                throw new SpatialVUException("Unsupported geometry for export to Shape blob: " + geo.GeometryType);

            // Every blob begins with the shape type, which is what GeometryFromShapeBlob reads
            // first.
            wrtr.Write((int)s);

            SPoint2D p;

            switch (s)
            {
                case ShapeType.Point:
                    {
                        Point ppt = geo as Point;
                        if (ppt == null)
                            throw new Exception("Expected Point type in Export");

                        wrtr.Write(ppt.X);
                        wrtr.Write(ppt.Y);
                    }
                    break;
                case ShapeType.PointZ:
                    {
                        PointZ pptz = geo as PointZ;
                        if (pptz == null)
                            throw new Exception("Expected PointZ type in Export");

                        wrtr.Write(pptz.X);
                        wrtr.Write(pptz.Y);
                        wrtr.Write(pptz.Z);
                        // 0.0 fills the measure slot, so the record has the full layout that the
                        // reader skips over.
                        wrtr.Write(0.0);
                    }
                    break;
                case ShapeType.MultiPoint:
                    {
                        MultiPoint m0 = geo as MultiPoint;
                        if (m0 == null)
                            throw new Exception("Expected MultiPoint type in Export");

                        // Layout: XY box, point count, then the XY pairs in member order.
                        wrtr.Write(m0.Bounds().Lower.X);
                        wrtr.Write(m0.Bounds().Lower.Y);
                        wrtr.Write(m0.Bounds().Upper.X);
                        wrtr.Write(m0.Bounds().Upper.Y);

                        wrtr.Write(m0.NumGeometries());

                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            wrtr.Write(m0[i].X);
                            wrtr.Write(m0[i].Y);
                        }
                    }
                    break;
                case ShapeType.MultiPointZ:
                    {
                        MultiPointZ m0 = geo as MultiPointZ;
                        if (m0 == null)
                            throw new Exception("Expected MultiPointZ type in Export");

                        wrtr.Write(m0.Bounds().Lower.X);
                        wrtr.Write(m0.Bounds().Lower.Y);
                        wrtr.Write(m0.Bounds().Upper.X);
                        wrtr.Write(m0.Bounds().Upper.Y);

                        wrtr.Write(m0.NumGeometries());

                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            wrtr.Write(m0[i].X);
                            wrtr.Write(m0[i].Y);
                        }

                        // The Z range comes next, then one Z per point in the same order as the
                        // pairs, matching the MultiPointZ reader.
                        wrtr.Write(m0.Bounds().Lower.Z);
                        wrtr.Write(m0.Bounds().Upper.Z);

                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            wrtr.Write(m0[i].Z);
                        }
                    }
                    break;
                case ShapeType.Polygon:
                    {
                        // A single Polygon, an Ellipse turned into a polygon, or a 2D image
                        // boundary is wrapped in a one-member MultiPolygon, so one path writes
                        // them all.
                        MultiPolygon m0 = geo as MultiPolygon;
                        if (m0 == null)
                        {
                            Polygon pg0 = geo as Polygon;

                            if (pg0 != null)
                                m0 = new MultiPolygon(new Polygon[] { pg0 });
                        }

                        if (m0 == null)
                        {
                            Ellipse el = geo as Ellipse;

                            if (el != null)
                                m0 = new MultiPolygon(new Polygon[] { el.ToPolygon() });
                        }

                        if (m0 == null)
                        {
                            Image2D im0 = geo as Image2D;
                            if (im0 != null)
                                m0 = new MultiPolygon(new Polygon[] { new Polygon(new LineString[] { im0.Boundary() as LineString }) });
                        }

                        if (m0 == null)
                            throw new Exception("Expected Polygon type in Export");

                        wrtr.Write(m0.Bounds().Lower.X);
                        wrtr.Write(m0.Bounds().Lower.Y);
                        wrtr.Write(m0.Bounds().Upper.X);
                        wrtr.Write(m0.Bounds().Upper.Y);

                        // Every exterior and interior ring is its own part. Example: one polygon
                        // with a 5-point exterior and a 4-point hole, plus a second polygon with a
                        // 4-point exterior, gives 3 parts.
                        int numParts = 0;
                        for (int i = 0; i < m0.NumGeometries(); i++)
                            numParts += 1 + m0[i].NumInteriorRings();

                        wrtr.Write(numParts);

                        int numPoints = 0;
                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            numPoints += m0[i].ExteriorRing().NumPoints();

                            foreach (LineString ls in m0[i].InteriorRings)
                                numPoints += ls.NumPoints();
                        }

                        wrtr.Write(numPoints);

                        // Part indices are running point totals in the same ring order; the
                        // example above gives 0, 5 and 9, with 13 points in total.
                        int pointInd = 0;
                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            wrtr.Write(pointInd);

                            pointInd += m0[i].ExteriorRing().NumPoints();

                            foreach (LineString ls in m0[i].InteriorRings)
                            {
                                wrtr.Write(pointInd);
                                pointInd += ls.NumPoints();
                            }
                        }

                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            // Each ring is written from its last vertex back to its first: the
                            // exterior through PointN(j + 1) as j counts down from count − 1 to 0,
                            // the holes through the indexer ls[j].
                            for (int j = m0[i].ExteriorRing().NumPoints() - 1; j >= 0; j--)
                            {
                                wrtr.Write(m0[i].ExteriorRing().PointN(j + 1).X);
                                wrtr.Write(m0[i].ExteriorRing().PointN(j + 1).Y);
                            }

                            foreach (LineString ls in m0[i].InteriorRings)
                            {
                                for (int j = ls.NumPoints() - 1; j >= 0; j--)
                                {
                                    p = ls[j];
                                    wrtr.Write(p.X);
                                    wrtr.Write(p.Y);
                                }
                            }
                        }
                    }
                    break;
                case ShapeType.PolygonZ:
                    {
                        // Same layout as Polygon plus a trailing Z block; a single PolygonZ or a
                        // 3D image boundary is wrapped first.
                        MultiPolygonZ m0 = geo as MultiPolygonZ;
                        if (m0 == null)
                        {
                            PolygonZ pg0 = geo as PolygonZ;

                            if (pg0 != null)
                                m0 = new MultiPolygonZ(new PolygonZ[] { pg0 });
                        }

                        if (m0 == null)
                        {
                            Image3D im0 = geo as Image3D;
                            if (im0 != null)
                                m0 = new MultiPolygonZ(new PolygonZ[] { new PolygonZ(new LineStringZ[] { im0.Boundary() as LineStringZ }) });
                        }

                        if (m0 == null)
                            throw new Exception("Expected PolygonZ type in Export");

                        wrtr.Write(m0.Bounds().Lower.X);
                        wrtr.Write(m0.Bounds().Lower.Y);
                        wrtr.Write(m0.Bounds().Upper.X);
                        wrtr.Write(m0.Bounds().Upper.Y);

                        int numParts = 0;
                        for (int i = 0; i < m0.NumGeometries(); i++)
                            numParts += 1 + m0[i].NumInteriorRings();

                        wrtr.Write(numParts);

                        int numPoints = 0;
                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            numPoints += m0[i].ExteriorRing().NumPoints();

                            foreach (LineStringZ ls in m0[i].InteriorRings)
                                numPoints += ls.NumPoints();
                        }

                        wrtr.Write(numPoints);

                        int pointInd = 0;
                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            wrtr.Write(pointInd);

                            pointInd += m0[i].ExteriorRing().NumPoints();

                            foreach (LineStringZ ls in m0[i].InteriorRings)
                            {
                                wrtr.Write(pointInd);
                                pointInd += ls.NumPoints();
                            }
                        }

                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            for (int j = m0[i].ExteriorRing().NumPoints() - 1; j >= 0; j--)
                            {
                                wrtr.Write(m0[i].ExteriorRing().PointN(j + 1).X);
                                wrtr.Write(m0[i].ExteriorRing().PointN(j + 1).Y);
                            }

                            foreach (LineStringZ ls in m0[i].InteriorRings)
                            {
                                for (int j = ls.NumPoints() - 1; j >= 0; j--)
                                {
                                    SPoint3D pp = ls[j];
                                    wrtr.Write(pp.X);
                                    wrtr.Write(pp.Y);
                                }
                            }
                        }

                        // After all the XY pairs come the Z range and then the Z values, walked in
                        // the same reversed ring order so that each Z pairs with its XY.
                        wrtr.Write(m0.Bounds().Lower.Z);
                        wrtr.Write(m0.Bounds().Upper.Z);

                        // Write out the zs in the same order we wrote x-ys above.
                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            for (int j = m0[i].ExteriorRing().NumPoints() - 1; j >= 0; j--)
                            {
                                wrtr.Write(m0[i].ExteriorRing().PointN(j + 1).Z);
                            }

                            foreach (LineStringZ ls in m0[i].InteriorRings)
                            {
                                for (int j = ls.NumPoints() - 1; j >= 0; j--)
                                {
                                    SPoint3D pp = ls[j];
                                    wrtr.Write(pp.Z);
                                }
                            }
                        }
                    }
                    break;
                case ShapeType.PolyLine:
                    {
                        // A LineString, or an Arc turned into a line string, is wrapped in a
                        // one-member MultiLineString.
                        MultiLineString m0 = geo as MultiLineString;
                        if (m0 == null)
                        {
                            LineString tmpls = geo as LineString;
                            if (tmpls != null)
                                m0 = new MultiLineString(new LineString[] { tmpls });
                        }

                        if (m0 == null)
                        {
                            Arc tmpa = geo as Arc;
                            if (tmpa != null)
                                m0 = new MultiLineString(new LineString[] { tmpa.ToLineString() as LineString });
                        }

                        if (m0 == null)
                            throw new Exception("Expected LineString type in Export");

                        wrtr.Write(m0.Bounds().Lower.X);
                        wrtr.Write(m0.Bounds().Lower.Y);
                        wrtr.Write(m0.Bounds().Upper.X);
                        wrtr.Write(m0.Bounds().Upper.Y);

                        wrtr.Write(m0.NumGeometries());

                        // Total points for the header. Example: lines of 3 and 4 points give 7
                        // points and part indices 0 and 3.
                        int numPoints = 0;
                        for (int i = 1; i <= m0.NumGeometries(); i++)
                            numPoints += m0.GeometryN(i).NumPoints();

                        wrtr.Write(numPoints);

                        int numPointsSoFar = 0;
                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            wrtr.Write(numPointsSoFar);
                            numPointsSoFar += m0[i].NumPoints();
                        }

                        // Line vertices are written in their own order, not reversed the way
                        // polygon rings are.
                        for (int j = 0; j < m0.NumGeometries(); j++)
                        {
                            LineString polyPart = m0[j];

                            for (int i = 0; i < polyPart.NumPoints(); i++)
                            {
                                p = polyPart[i];
                                wrtr.Write(p.X);
                                wrtr.Write(p.Y);
                            }
                        }
                    }
                    break;
                case ShapeType.PolyLineZ:
                    {
                        MultiLineStringZ m0 = geo as MultiLineStringZ;
                        if (m0 == null)
                        {
                            LineStringZ tmpls = geo as LineStringZ;
                            if (tmpls != null)
                                m0 = new MultiLineStringZ(new LineStringZ[] { tmpls });
                        }

                        if (m0 == null)
                        {
                            ArcZ tmpa = geo as ArcZ;
                            if (tmpa != null)
                                m0 = new MultiLineStringZ(new LineStringZ[] { tmpa.ToLineString() as LineStringZ });
                        }

                        if (m0 == null)
                            throw new Exception("Expected LineStringZ type in Export");

                        wrtr.Write(m0.Bounds().Lower.X);
                        wrtr.Write(m0.Bounds().Lower.Y);
                        wrtr.Write(m0.Bounds().Upper.X);
                        wrtr.Write(m0.Bounds().Upper.Y);

                        wrtr.Write(m0.NumGeometries());

                        int numPoints = 0;
                        for (int i = 1; i <= m0.NumGeometries(); i++)
                            numPoints += m0.GeometryN(i).NumPoints();

                        wrtr.Write(numPoints);

                        int numPointsSoFar = 0;
                        for (int i = 0; i < m0.NumGeometries(); i++)
                        {
                            wrtr.Write(numPointsSoFar);
                            numPointsSoFar += m0[i].NumPoints();
                        }

                        for (int j = 0; j < m0.NumGeometries(); j++)
                        {
                            LineStringZ polyPart = m0[j];

                            for (int i = 0; i < polyPart.NumPoints(); i++)
                            {
                                SPoint3D pp = polyPart[i];
                                wrtr.Write(pp.X);
                                wrtr.Write(pp.Y);
                            }
                        }

                        // The Z range, then the Z values in the same part and vertex order as the
                        // XY pairs above.
                        wrtr.Write(m0.Bounds().Lower.Z);
                        wrtr.Write(m0.Bounds().Upper.Z);

                        // Write out the zs in the same order we wrote x-ys above.
                        for (int j = 0; j < m0.NumGeometries(); j++)
                        {
                            LineStringZ polyPart = m0[j];

                            for (int i = 0; i < polyPart.NumPoints(); i++)
                            {
                                SPoint3D pp = polyPart[i];
                                wrtr.Write(pp.Z);
                            }
                        }
                    }
                    break;
                case ShapeType.MultiPatch:
                    {
                        // Only a TinZ can be written here; other geometries mapped to MultiPatch
                        // throw at this point.
                        TinZ tz = geo as TinZ;
                        if (tz == null)
                            throw new Exception("Expected TinZ type in Export");

                        wrtr.Write(tz.Bounds().Lower.X);
                        wrtr.Write(tz.Bounds().Lower.Y);
                        wrtr.Write(tz.Bounds().Upper.X);
                        wrtr.Write(tz.Bounds().Upper.Y);

                        // Each facet becomes its own three-point part, with vertices repeated
                        // across facets. Example: 2 facets give 2 parts, 6 points and part indices
                        // 0 and 3.
                        wrtr.Write(tz.Facets.Count); // num parts

                        wrtr.Write(tz.Facets.Count * 3); // num points

                        // parts
                        int curInd = 0;
                        for (int iPart = 0; iPart < tz.Facets.Count; iPart++)
                        {
                            wrtr.Write(curInd);
                            curInd += 3;
                        }

                        // part types
                        for (int iPart = 0; iPart < tz.Facets.Count; iPart++)
                        {
                            // Part type 0 is the value the reader treats as a triangle strip, and
                            // a three-point strip is a single triangle.
                            wrtr.Write(0);
                        }

                        for (int iFacet = 0; iFacet < tz.Facets.Count; iFacet++)
                        {
                            TinZ.Facet f = tz.Facets[iFacet];

                            // v0
                            wrtr.Write(f[0].Position.X);
                            wrtr.Write(f[0].Position.Y);

                            // v1
                            wrtr.Write(f[1].Position.X);
                            wrtr.Write(f[1].Position.Y);

                            // v2
                            wrtr.Write(f[2].Position.X);
                            wrtr.Write(f[2].Position.Y);
                        }

                        // The TIN's Z range, followed by three Z values per facet in the same
                        // vertex order as the XY pairs.
                        wrtr.Write(tz.Bounds().Lower.Z);
                        wrtr.Write(tz.Bounds().Upper.Z);

                        // Write out the zs in the same order we wrote x-ys above.
                        for (int iFacet = 0; iFacet < tz.Facets.Count; iFacet++)
                        {
                            TinZ.Facet f = tz.Facets[iFacet];

                            wrtr.Write(f[0].Position.Z);
                            wrtr.Write(f[1].Position.Z);
                            wrtr.Write(f[2].Position.Z);
                        }
                    }
                    break;
                // A null shape is the type integer alone, 4 bytes of content.
                case ShapeType.NullShape:
                    break;
                default:
                    throw new Exception("Unsupported Shape type: " + s.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Values below −1e38 count as no data for the header bounds; anything at or above that
        /// counts as a real coordinate.
        /// </summary>
        public static bool IsNoData(double val)
        {
            return val < -1e38;
        }

        // Read .shx for index on shape ends.
        void ReadHeaders(string filename)
        {
            // The index path is the main-file path with the extension changed to SHX.
            FileStream fs = new FileStream(Path.ChangeExtension(filename, "SHX"), FileMode.Open, FileAccess.Read);

            try
            {
                // 128K Buffer.
                rdr = new FastBinaryReader(fs, 128000);

                // ReadIntBigEndian reads through the rdr field assigned just above, which is why
                // OpenRead needs the field cleared at the end.
                if (ReadIntBigEndian() != 9994) // Check File Code
                {
                    throw new Exception("Invalid ESRI SHX file");
                }

                ReadIntBigEndian();  // Unused
                ReadIntBigEndian();
                ReadIntBigEndian();
                ReadIntBigEndian();
                ReadIntBigEndian();

                // Declared index size, converted from words to bytes.
                int SHXFileBytes = ReadIntBigEndian() * 2; ;

                // Header values after the length are read only to move forward; the index's own
                // type and box are not kept.
                rdr.ReadInt32();    // Version
                rdr.ReadInt32();    // Type

                rdr.ReadDouble();  //xmin
                rdr.ReadDouble();  //ymin
                rdr.ReadDouble();  //xmax
                rdr.ReadDouble();  //ymax
                rdr.ReadDouble();  //zmin
                rdr.ReadDouble();  //zmax

                // Switch to Content Length Reading mode.
                rdr.Position = 100;

                // The record count is the smaller of the declared size and the actual file size,
                // each minus the 100-byte header and divided by 8, and never below 0. Example:
                // 1000 declared bytes in a 500-byte file give min(112, 50) = 50 entries.
                int NumberOfShapes = (int)Math.Max(0, Math.Min((SHXFileBytes - 100) / 8, (fs.Length - 100) / 8));

                shxFile = new PagedArray<SHXEntry>(NumberOfShapes, 10000);

                for (int i = 0; i < NumberOfShapes; i++)
                {
                    // Entries are copied out, changed and stored back into the paged array.
                    var x = shxFile[i];
                    // Word offsets become byte offsets, so 50 becomes 100.
                    x.RecordOffset = ReadIntBigEndian() * 2;
                    shxFile[i] = x;

                    // The per-record length in the index is not kept; reads take it from the main
                    // file's record header instead.
                    rdr.Skip(4);  // Skip shape content length
                }

                // The field is cleared without closing the reader; the finally block disposes the
                // stream, and ReadThisFile can then assign rdr.
                rdr = null; // Release file for writing.
            }
            finally
            {
                // The index stream is released whether parsing succeeded or threw.
                fs.Dispose();
            }
        }

        /// <summary>
        /// Needs the index and the open main-file reader that OpenRead leaves behind.
        /// </summary>
        public void PopulateSHXBounds(BackgroundWorker bw = null)
        {
            int n = shxFile.Length;
            for (int i = 0; i < n; i++)
            {
                // On cancellation the method returns at once, and later entries keep their default
                // bounds.
                if (bw != null && bw.CancellationPending)
                    return;

                // Offset plus 8 skips the record number and content length, landing on the shape
                // type that BoundsFromShapeBlob reads first.
                SetPosition(shxFile[i].RecordOffset + 8);

                // The entry is copied out, given its box and stored back into the paged array.
                var t = shxFile[i];
                t.Bounds = BoundsFromShapeBlob(rdr);
                shxFile[i] = t;
            }
        }

        /// <summary>
        /// Builds polygons from the rings of a polygon record.
        /// </summary>
        private static MultiPolygon MakePolygons(List<LineString> rings)
        {
            // Example: rings with signed areas −10, +2, −5 and +1 give two polygons: ring 0
            // reversed with ring 1 reversed as its hole, then ring 2 reversed with ring 3 reversed
            // as its hole.
            MultiPolygon retPoly = new MultiPolygon();

            for (int i = 0; i < rings.Count; i++)
            {
                LineString r = rings[i];

                if (r.SignedArea() < 0)
                {
                    r.Reverse();

                    retPoly.Add(new Polygon(new LineString[] { r }));
                }
                else
                {
                    // A first ring with non-negative area is kept unreversed as an exterior, so
                    // later non-negative rings still have a polygon to join as holes.
                    if (i == 0) // first
                        retPoly.Add(new Polygon(new LineString[] { r })); // exterior
                    else
                    {
                        r.Reverse();
                        retPoly[retPoly.Count - 1].InteriorRings.Add(r); // interior
                    }
                }
            }

            return retPoly;
        }

        #region IDisposable Support
        /// <summary>
        /// Like Close, Dispose rewrites the headers of a file being written.
        /// </summary>
        public void Dispose()
        {
            // Close does the header rewriting and sets each field it releases to null.
            Close();
            if (rdr != null)
            {
                rdr.Close();
                rdr = null;
            }

            if (wrtr != null)
            {
                wrtr.Close();
                wrtr = null;
            }

            if (wrtrSHX != null)
            {
                wrtrSHX.Close();
                wrtrSHX = null;
            }
        }
        #endregion
    }
}
