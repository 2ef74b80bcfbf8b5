/*
 * Reads and writes ESRI shapefiles: a .shp file of geometry records together with its .shx index
 * of record offsets. Reading starts with OpenRead, which loads the index into ShxEntries and then
 * opens the .shp and parses its 100-byte header. ReadNext or Read calls then turn each record into
 * a Geometry through GeometryFromShapeBlob. Writing starts with Create, which writes provisional
 * headers to both files, continues with one Write per geometry, and ends with Close, which
 * rewrites the headers with final lengths. The reader, the two writers, the shape counter, the
 * header bounds and the shape type are instance state shared across these calls.
 */
namespace BrireLix.Spatial.SqlServer {

	using System;
	using System.Collections.Generic;
	using System.IO;

	using System.ComponentModel;

	/// <summary>
	/// One instance handles one read session or one write session at a time. _shapeIndex counts
	/// from 0 as the next index entry when reading, and from 1 as the next record number when
	/// writing.
	/// </summary>
	public class ShapeFile : IDisposable {
		public ShapeFile() { }

		private FastBinaryReader _reader;
		private BinaryWriter _shpWriter;
		private BinaryWriter _shxWriter;

		// Length of the opened .shp stream, in bytes.
		private long _streamLength;

		// Index containing offsets into the .shp file
		private PagedArray<SHXEntry> _shxEntries;
		public PagedArray<SHXEntry> ShxEntries { get { return _shxEntries; } }

		// Structure representing an entry in a SHX file.
		public struct SHXEntry {
			/// <summary>
			/// Stored in bytes: ReadIndexFile doubles the 16-bit word offset found in the .shx, so
			/// 50 in the file becomes 100 here.
			/// </summary>
			public int RecordOffset;     // Where shape starts in SHP from beginning of file in bytes
			/// <summary>
			/// ReadIndexFile leaves this at its default; only PopulateSHXBounds fills it.
			/// </summary>
			public BoundingBox Bounds; // Bounding box of the shape
		}


		/// <summary>
		/// Counts the index entries loaded by OpenRead. It stays 0 before that, and Write does not
		/// change it.
		/// </summary>
		public int NumShapes() {
			if (_shxEntries != null) {
				return _shxEntries.Length;
			}
			return 0;
		}


		// Version number: nominally 1000
		private int _version;
		public int Version { get { return _version; } }

		// Length of the file in bytes.
		private int _fileLength;
		/// <summary>
		/// In bytes. When reading, it is the header's word count doubled; when writing, Close sets
		/// it from the .shp stream position.
		/// </summary>
		public int FileLength { get { return _fileLength; } }


		// geometry type
		private ShapeType _shapeType;
		/// <summary>
		/// Write overwrites this with the type of each non-null geometry written, so the header
		/// written by Close carries the type of the last one.
		/// </summary>
		public ShapeType ShapeType { get { return _shapeType; } set { _shapeType = value; } }

		/// <summary>
		/// Dimension of the header shape type: 3 for MultiPatch, 2 for polygon types, 1 for
		/// polyline types, and 0 for point types, NullShape and any other value.
		/// </summary>
		public int Dimension {
			get {
				switch (_shapeType) {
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
					case ShapeType.PolygonZ:
					case ShapeType.PolygonM:
						return 2;
					case ShapeType.PolyLine:
					case ShapeType.PolyLineZ:
					case ShapeType.PolyLineM:
						return 1;
					default:
						return 0;
				}
			}
		}

		// Minimum bounding box for data in the file.
		private BoundingBox _bounds;
		/// <summary>
		/// For writing, Create marks this empty and Write unions each geometry's bounds into it
		/// before Close puts it into the header.
		/// </summary>
		public BoundingBox Bounds { get { return _bounds; } set { _bounds = value; } }




		// Read from the file a big-endian encoded 32 bit integer
		private int ReadBigEndianInt() {
			// Reads four bytes at the current position of _reader, so it needs a reader to be
			// open.
			return _reader.ReadBigEndianInt();
		}

		// Write a big-endian integer to a file, maintaining proper position
		private void WriteBigEndianInt(BinaryWriter writer, int value) {
			// Bytes are filled from the least significant end so that the most significant is
			// written first: 9994 = 39 * 256 + 10 gives 0, 0, 39, 10.
			byte[] rgb = new byte[4];
			rgb[3] = (byte)(value % 256); value = value / 256;
			rgb[2] = (byte)(value % 256); value = value / 256;
			rgb[1] = (byte)(value % 256); value = value / 256;
			rgb[0] = (byte)(value % 256);
			writer.Write(rgb);
		}



		// True when no file is open for reading or writing.
		public bool IsClosed() {
			// Only the .shp reader and the .shp writer are checked; the .shx writer is opened and
			// closed together with the .shp writer.
			return (_reader == null && _shpWriter == null);
		}

		// Get ShapeFile for file name or null if error.
		public static ShapeFile GetSettings(string fileName) {
			ShapeFile shapeFile = new ShapeFile();
			// Any exception while reading the header, such as a missing file or a wrong magic
			// code, yields null instead of propagating.
			try {
				shapeFile.PeekSettings(fileName);
			} catch (Exception) {
				shapeFile = null;
			}
			return shapeFile;
		}

		public void OpenRead(string filename, int bufferSize = 32000) {
			try {
				// The index must be read first. ReadIndexFile borrows _reader for the .shx and
				// leaves it null, and OpenShapeFile then assigns the .shp reader that ReadNext
				// uses.
				ReadIndexFile(filename);
				OpenShapeFile(filename, bufferSize);
			} catch (Exception) {
				// Closing on failure drops a half-opened reader, so the instance is closed before
				// the exception continues.
				Close();
				throw;
			}
		}

		// Open and read the shape file header and populate immutable file variables (dimension, version, etc., except not shapeType as that can vary)
		public void PeekSettings(string filename) {
			// Any open session is closed first, so an open writer gets its headers finished here.
			Close();

			try {
				// A small buffer is enough because only the header is read. The fields that
				// OpenShapeFile sets remain after the file is closed again.
				OpenShapeFile(filename, 2000);
			} catch (Exception) {
				Close();
				throw;
			}
			Close();
		}


		private void OpenShapeFile(string filename, int bufferSize) {
			// Stream.Synchronized wraps the file stream so that calls on it are serialized by a
			// lock.
			FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
			_reader = new FastBinaryReader(Stream.Synchronized(stream), bufferSize);
			_streamLength = _reader.BaseStream.Length;

			// reading BigEndian int
			int magicCode = ReadBigEndianInt();
			// The header must start with the big-endian magic number 9994; anything else fails the
			// open.
			if (magicCode != 9994) {
				throw new Exception("Invalid ESRI Shape file");
			}

			// unknown fields  that we skip
			ReadBigEndianInt(); ReadBigEndianInt(); ReadBigEndianInt(); ReadBigEndianInt(); ReadBigEndianInt();

			// File size is stored big-endian, in 16-bit words
			_fileLength = ReadBigEndianInt() * 2;

			// reading little Endian Int (now back to little Endian :) )
			_version = _reader.ReadInt32();

			// shape type (little endian)
			_shapeType = (ShapeType)_reader.ReadInt32();


			// bounding box
			BoundingBox box = BoundingBox.Null;
			// After 36 bytes of integers, the header box is read as xmin, ymin, xmax, ymax at byte
			// 36, then zmin and zmax, which stops the reader at byte 84.
			box.Lower.X = _reader.ReadDouble();
			box.Lower.Y = _reader.ReadDouble();
			box.Upper.X = _reader.ReadDouble();
			box.Upper.Y = _reader.ReadDouble();
			box.Lower.Z = _reader.ReadDouble();
			box.Upper.Z = _reader.ReadDouble();// shape bounding box


			// this needs to be in here
			box.Empty = false;

			// Check if no-data, then set to empty box
			if (IsNoData(box.Lower.X) || IsNoData(box.Lower.Y) || IsNoData(box.Upper.X) || IsNoData(box.Upper.Y)) {
				// Only the Empty flag changes here, so the other fields of _bounds keep whatever
				// values they held before.
				_bounds.Empty = true;
			} else {
				// Assign the new to the settings
				_bounds = box;

				// Automatically correct no-data Z values.
				if (IsNoData(_bounds.Lower.Z)) {
					// A Z no-data value does not empty the box; it is replaced by 0 on a copy that
					// is stored back, since Lower and Upper are SPoint3D structs.
					SPoint3D p = _bounds.Lower;
					p.Z = 0;
					_bounds.Lower = p;
				}
				if (IsNoData(_bounds.Upper.Z)) {
					SPoint3D p = _bounds.Upper;
					p.Z = 0;
					_bounds.Upper = p;
				}
			}

			// skip measurement fields as they're of no real use in this context
			_reader.Position = 100;
			// Records begin at byte 100, so the measure range in bytes 84 to 99 is skipped. The
			// counter restarts at the first index entry.
			_shapeIndex = 0;
		}


		// Reset the reader so that we can call ReadNextShape to iterate
		// through the file, without necessarily reading every shape.
		public void MoveToFirstShape() {
			// ReadNext navigates by index offsets and ignores the current position, while Read and
			// PassNext read from wherever the reader stands, so both are reset.
			_shapeIndex = 0;
			_reader.Position = 100;
		}


		// Write a header in proper binary format to file
		private void WriteHeader(BinaryWriter wrt, int filesize) {
			// Writing BigEndian int header
			WriteBigEndianInt(wrt, 9994);
			// Fields not used
			WriteBigEndianInt(wrt, 0); WriteBigEndianInt(wrt, 0); WriteBigEndianInt(wrt, 0); WriteBigEndianInt(wrt, 0); WriteBigEndianInt(wrt, 0);
			// Filesize (BigEndian)
			WriteBigEndianInt(wrt, filesize / 2);
			// writing little Endian Int (version)
			wrt.Write(1000);
			// Shape type (default value now)
			wrt.Write((int)_shapeType);
			// Bounding box in little Endian
			wrt.Write(_bounds.Lower.X);
			// The file size argument is in bytes and is written halved, because the header counts
			// 16-bit words. The version is always written as 1000, whatever was read.
			wrt.Write(_bounds.Lower.Y);
			wrt.Write(_bounds.Upper.X);
			wrt.Write(_bounds.Upper.Y);
			wrt.Write(_bounds.Lower.Z);
			wrt.Write(_bounds.Upper.Z);
			// The two zeros fill the measure range, which brings the header to 100 bytes: 36 bytes
			// of integers plus eight doubles.
			wrt.Write(0.0);
			wrt.Write(0.0);
			// skip measurement
		}

		// Open a shape file for writing, overwriting any existing contents.
		public void Create(string filename) {
			try {
				// Record numbers start at 1, the first number that Write emits.
				_shapeIndex = 1;

				// Reset the Bounding box
				_bounds.Empty = true;

				// Create and open the file for writing
				FileStream shapefs = new FileStream(filename, FileMode.Create);
				_shpWriter = new BinaryWriter(shapefs);

				// The index file has the same path with the extension shx, and like the .shp it is
				// truncated if it already exists.
				FileStream indexfs = new FileStream(Path.ChangeExtension(filename, "shx"), FileMode.Create);
				_shxWriter = new BinaryWriter(indexfs);

				// Write a null  header now; we'll come back later to rewrite it
				// in final form.
				WriteHeader(_shpWriter, _fileLength);
				// The placeholder headers reserve the first 100 bytes of each file. The .shx size
				// here is 100 + 8 * 0 = 100 bytes since no records exist yet; the .shp gets
				// whatever _fileLength held.
				WriteHeader(_shxWriter, 100 + 8 * (_shapeIndex - 1));
			} catch (Exception) {
				// A failure in either file closes whatever was opened, which also writes a header
				// into an open .shp writer.
				Close();
				throw;
			}
		}

		/// <summary>
		/// Close file and undo header writing if nothing was written yet.
		/// </summary>
		public void Close() {
			// The reader is simply closed; each writer needs its header finished before closing.
			if (_reader != null) {
				_reader.Close();
				_reader = null;
			}
			if (_shpWriter != null) {
				// Set the file length value, and then write the file header properly.
				_fileLength = (int)_shpWriter.BaseStream.Position;
				_shpWriter.BaseStream.Seek(0, SeekOrigin.Begin);
				WriteHeader(_shpWriter, _fileLength);
				_shpWriter.Close(); _shpWriter = null;
			}
			if (_shxWriter != null) {
				// Set the file length value, and then write the file header properly.
				int filelength = (int)_shxWriter.BaseStream.Position;
				// Byte 24 holds the index's length field and only that field is patched, so the
				// rest of the index header keeps what Create wrote. With 3 records the length is
				// 100 + 3 * 8 = 124 bytes, written as 62 words.
				_shxWriter.BaseStream.Seek(24, SeekOrigin.Begin);
				WriteBigEndianInt(_shxWriter, filelength / 2);
				_shxWriter.Close(); _shxWriter = null;
			}
		}

		// Skip the next shape without interpreting it. If more than one shape is skipped
		// consecutively, replace with SetPosition.
		public void PassNext() {
			// The reader must stand at the start of a record header, which holds a record number
			// and a content length in words. Content of 40 words spans 80 bytes, so the next
			// record starts at pos + 88.
			long pos = _reader.Position;
			ReadBigEndianInt();
			int dataLength = ReadBigEndianInt() * 2;
			// Reading the bounds only advances the reader. The result is discarded, and the
			// position is then set explicitly.
			BoundsFromShapeBlob(_reader);
			_reader.Position = pos + dataLength + 8;
		}

		public Geometry ReadNext() {
			// Returns null past the last index entry. OpenRead must have run, since _shxEntries is
			// null before it.
			if (_shapeIndex >= _shxEntries.Length) {
				return null;
			}
			// The offset comes from the index, so records are read in index order wherever the
			// previous read stopped.
			_reader.Position = _shxEntries[_shapeIndex].RecordOffset;
			_shapeIndex++;
			return Read();
		}

		public Geometry Read() {
			try {
				// The record number is skipped, and the content length is converted from words to
				// bytes for GeometryFromShapeBlob.
				ReadBigEndianInt();
				int dataLength = ReadBigEndianInt() * 2;
				return GeometryFromShapeBlob(_reader, dataLength, BoundingBox.Null);
			} catch (Exception) {
				// Any read error closes the file, so a corrupt record ends the session.
				Close();
				throw;
			}
		}

		/// <summary>
		/// A null result may mean the index is exhausted or that GeometryFromShapeBlob rejected a
		/// record outside the bounds, so a null alone does not mark the end.
		/// </summary>
		public Geometry ReadNext(BoundingBox bounds) {
			if (_shapeIndex >= _shxEntries.Length) {
				return null;
			}
			_reader.Position = _shxEntries[_shapeIndex].RecordOffset;
			_shapeIndex++;
			return Read(bounds);
		}

		public Geometry Read(BoundingBox bounds) {
			try {
				ReadBigEndianInt();
				int dataLength = ReadBigEndianInt() * 2;
				return GeometryFromShapeBlob(_reader, dataLength, bounds);
			} catch (Exception) {
				Close();
				throw;
			}
		}

		/// <summary>
		/// Starts at the type field, not the record header, and leaves the reader wherever box
		/// reading ended, often mid-record; callers set the position afterwards. Point types give a
		/// zero-size box, and 2D and M types get Z 0.
		/// </summary>
		public BoundingBox BoundsFromShapeBlob(FastBinaryReader rdr) {
			double xmin, ymin, xmax, ymax;
			ShapeType type;
			type = (ShapeType)rdr.ReadInt32();
			switch (type) {
				case ShapeType.NullShape: return BoundingBox.Null;
				case ShapeType.Point:
				case ShapeType.PointM: {
					double x = rdr.ReadDouble();
					double y = rdr.ReadDouble();
					return new BoundingBox(x, y, 0, x, y, 0);
				}

				case ShapeType.PointZ: {
					double x = rdr.ReadDouble();
					double y = rdr.ReadDouble();
					double z = rdr.ReadDouble();
					return new BoundingBox(x, y, z, x, y, z);
				}

				case ShapeType.MultiPointZ: {
					xmin = rdr.ReadDouble();
					ymin = rdr.ReadDouble();
					xmax = rdr.ReadDouble();
					ymax = rdr.ReadDouble();
					int numPts = rdr.ReadInt32();
					// Skips the XY point array at 16 bytes per point to reach the Z range: 5
					// points skip 80 bytes.
					rdr.Position += numPts * 8 * 2;
					double zmin = rdr.ReadDouble();
					double zmax = rdr.ReadDouble();
					return new BoundingBox(xmin, ymin, zmin, xmax, ymax, zmax);
				}

				case ShapeType.MultiPoint:
				case ShapeType.MultiPointM: {
					xmin = rdr.ReadDouble();
					ymin = rdr.ReadDouble();
					xmax = rdr.ReadDouble();
					ymax = rdr.ReadDouble();
					return new BoundingBox(xmin, ymin, 0, xmax, ymax, 0);
				}

				case ShapeType.Polygon:
				case ShapeType.PolygonM: {
					xmin = rdr.ReadDouble();
					ymin = rdr.ReadDouble();
					xmax = rdr.ReadDouble();
					ymax = rdr.ReadDouble();
					return new BoundingBox(xmin, ymin, 0, xmax, ymax, 0);
				}

				case ShapeType.PolyLine:
				case ShapeType.PolyLineM: {
					xmin = rdr.ReadDouble();
					ymin = rdr.ReadDouble();
					xmax = rdr.ReadDouble();
					ymax = rdr.ReadDouble();
					return new BoundingBox(xmin, ymin, 0, xmax, ymax, 0);
				}

				case ShapeType.PolyLineZ:
				case ShapeType.PolygonZ: {
					xmin = rdr.ReadDouble();
					ymin = rdr.ReadDouble();
					xmax = rdr.ReadDouble();
					ymax = rdr.ReadDouble();
					int numParts = rdr.ReadInt32();
					int numPts = rdr.ReadInt32();
					// Skips the part start array at 4 bytes each and the XY points to reach the Z
					// range: 2 parts and 10 points skip 8 + 160 = 168 bytes.
					rdr.Position += numParts * 4 + numPts * 8 * 2;
					double zmin = rdr.ReadDouble();
					double zmax = rdr.ReadDouble();
					return new BoundingBox(xmin, ymin, zmin, xmax, ymax, zmax);
				}

				case ShapeType.MultiPatch: {
					xmin = rdr.ReadDouble();
					ymin = rdr.ReadDouble();
					xmax = rdr.ReadDouble();
					ymax = rdr.ReadDouble();
					int numFaces = rdr.ReadInt32();
					int numPts = rdr.ReadInt32();
					// MultiPatch stores both a part start array and a part type array, hence 2 * 4
					// bytes per part: 2 parts and 10 points skip 16 + 160 = 176 bytes.
					rdr.Position += 2 * numFaces * 4 + numPts * 8 * 2;
					double zmin = rdr.ReadDouble();
					double zmax = rdr.ReadDouble();
					return new BoundingBox(xmin, ymin, zmin, xmax, ymax, zmax);
				}

				default:
					// Any type code without a case throws.
					throw new Exception("Unsupported Shape type: " + type.ToString());
			}
		}

		#region Position Operation
		/// <summary>
		/// Set position in shape file to given location.
		/// </summary>
		/// <param name="pos">Desired position in byte count</param>
		public void SetPosition(long pos) {
			// Does nothing when no reader is open, which includes a write session.
			if (_reader != null) {
				_reader.Position = pos;
			}
		}

		/// <summary>
		/// Returns position in shape file as count from beginning of file in bytes.
		/// </summary>
		/// <returns>Byte count from start of file, or -1 if error</returns>
		public long GetPosition() {
			// The reader takes precedence. The result is -1 only when neither a reader nor a .shp
			// writer is open.
			long val = -1;

			// if we have a reader, get it from there.
			if (_reader != null) {
				val = _reader.Position;
			} else if (_shpWriter != null) {
				val = _shpWriter.BaseStream.Position;
			}

			return val;
		}
		#endregion

		public static Geometry GeometryFromShapeBlob(FastBinaryReader rdr, int dataLength, BoundingBox bounds) {
			// pos is the offset of the type field, and dataLength counts content bytes from there,
			// so pos + dataLength is the record's end, used to skip whatever is not read.
			long pos = rdr.Position;
			ShapeType type = (ShapeType)rdr.ReadInt32();

			double xmin, ymin, xmax, ymax;
			if (type == ShapeType.NullShape) {
				// A null shape gives an empty Geometry. A null return is left for records rejected
				// by the bounds filter.
				return new Geometry();
			}
			if (type == ShapeType.Point) {
				xmin = rdr.ReadDouble();
				ymin = rdr.ReadDouble();
				// An empty bounds box turns filtering off; otherwise ContainsCoords decides, with
				// Z passed as 0.
				if (bounds.Empty || bounds.ContainsCoords(xmin, ymin, 0)) {
					// Coordinates beyond 1e100 in magnitude give an empty Geometry instead of a
					// point.
					if (xmin < -1e+100 || xmin > 1e+100 || ymin < -1e+100 || ymin > 1e+100) {
						return new Geometry();
					}
					return new Point(new SPoint2D(xmin, ymin));
				}
				return null;
			}

			int i, j;
			BoundingBox box;
			LineString ring;
			if (type == ShapeType.PointZ) {
				xmin = rdr.ReadDouble();
				ymin = rdr.ReadDouble();
				double zmin = rdr.ReadDouble();
				// The measure is read only to move past it and is dropped.
				rdr.ReadDouble(); // measure
				if (bounds.Empty || bounds.ContainsCoords(xmin, ymin, zmin)) {
					return new PointZ(new SPoint3D(xmin, ymin, zmin));
				}
				return null;
			}

			if (type == ShapeType.PointM) {
				xmin = rdr.ReadDouble();
				ymin = rdr.ReadDouble();
				rdr.ReadDouble(); // measure
				if (bounds.Empty || bounds.ContainsCoords(xmin, ymin, 0)) {
					return new Point(new SPoint2D(xmin, ymin));
				}
				return null;
			}
			// Every remaining type starts with an XY box. A box that misses the filter on either
			// axis jumps to the record end without reading parts or points.
			xmin = rdr.ReadDouble();
			ymin = rdr.ReadDouble();
			xmax = rdr.ReadDouble();
			ymax = rdr.ReadDouble();
			if (!bounds.Empty) {
				if (xmin > bounds.Upper.X || xmax < bounds.Lower.X || ymin > bounds.Upper.Y || ymax < bounds.Lower.Y) {
					rdr.Position = pos + dataLength;
					return null;
				}
			}
			// Z is 0 here; the Z types replace this box once their Z range is read.
			box = new BoundingBox(xmin, ymin, 0, xmax, ymax, 0);

			if (type == ShapeType.MultiPoint) {
				MultiPoint mp = new MultiPoint();
				int numPts = rdr.ReadInt32();
				// MultiPoint has no part array, hence 0 parts and 0 bytes per part. The point
				// count must fit in the remaining stream, which is checked before it sizes
				// Capacity.
				CheckPartCounts(rdr, 0, numPts, 0);
				mp._Objects.Capacity = numPts;
				for (i = 0; i < numPts; ++i) {
					double x = rdr.ReadDouble();
					double y = rdr.ReadDouble();
					mp.AddPoint(new Point(new SPoint2D(x, y)));
				}
				// A record with no points leaves the multipoint with its own bounds instead of the
				// record's box; the later numPts and numParts checks work the same way.
				if (numPts > 0) {
					mp.SetBounds(box);
				}
				return mp;
			}

			if (type == ShapeType.MultiPointZ) {
				MultiPointZ mp = new MultiPointZ();
				int numPts = rdr.ReadInt32();
				CheckPartCounts(rdr, 0, numPts, 0);
				mp._Objects.Capacity = numPts;
				for (i = 0; i < numPts; i++) {
					double x = rdr.ReadDouble();
					double y = rdr.ReadDouble();
					mp.AddPoint(new PointZ(new SPoint3D(x, y, 0)));
				}
				// The Z range follows the XY points, so the Z filter can only be tested once the
				// points are read.
				double zmin = rdr.ReadDouble();
				double zmax = rdr.ReadDouble();
				if (!bounds.Empty) {
					if (zmin > bounds.Upper.Z || zmax < bounds.Lower.Z) {
						rdr.Position = pos + dataLength;
						return null;
					}
				}
				box = new BoundingBox(xmin, ymin, zmin, xmax, ymax, zmax);
				for (i = 0; i < numPts; ++i) {
					// The Z array follows the Z range in the same point order, so each value goes
					// to the matching point.
					double m = rdr.ReadDouble();
					mp[i]._Point3D.Z = m;
				}
				// Jumping to the record end skips any trailing measure array.
				rdr.Position = pos + dataLength;
				if (numPts > 0) {
					mp.SetBounds(box);
				}
				return mp;
			}

			if (type == ShapeType.MultiPointM) {
				MultiPoint mp = new MultiPoint();
				int numPts = rdr.ReadInt32();
				CheckPartCounts(rdr, 0, numPts, 0);
				mp._Objects.Capacity = numPts;
				for (i = 0; i < numPts; i++) {
					double x = rdr.ReadDouble();
					double y = rdr.ReadDouble();
					mp.AddPoint(new Point(new SPoint2D(x, y)));
				}
				// The measures after the points are skipped by jumping to the record end.
				rdr.Position = pos + dataLength;
				if (numPts > 0) {
					mp.SetBounds(box);
				}
				return mp;
			}

			if (type == ShapeType.Polygon) {
				int numParts = rdr.ReadInt32();
				int numPts = rdr.ReadInt32();
				// Each part costs 4 bytes of start index and each point 16 bytes of XY, and all of
				// these must still lie within the stream.
				CheckPartCounts(rdr, numParts, numPts, 4);
				int[] parts = new int[numParts];
				for (i = 0; i < numParts; ++i) {
					parts[i] = rdr.ReadInt32();
				}
				CheckPartOffsets(parts, numPts);

				List<LineString> rings = new List<LineString>();
				rings.Capacity = numParts;
				for (i = 0; i < numParts; ++i) {
					int partLength;
					// Part lengths come from consecutive start indexes, and the last part runs to
					// numPts: with 10 points and starts [0, 4] the lengths are 4 and 6.
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}
					rings.Add(new LineString());
					rings[i].LineVertices.Capacity = partLength;
					for (j = 0; j < partLength; ++j) {
						double x = rdr.ReadDouble();
						double y = rdr.ReadDouble();
						rings[i].AddForce(new SPoint2D(x, y));
					}
				}
				// Leaves the reader at the record end, whatever was consumed.
				rdr.Position = pos + dataLength;

				// Rings are sorted into outer rings and holes by their winding.
				MultiPolygon multi = MakePolygons(rings);

				return multi;
			}

			if (type == ShapeType.PolygonZ) {

				int numParts = rdr.ReadInt32();
				int numPts = rdr.ReadInt32();
				CheckPartCounts(rdr, numParts, numPts, 4);
				int[] parts = new int[numParts];
				for (i = 0; i < numParts; ++i) {
					parts[i] = rdr.ReadInt32();
				}
				CheckPartOffsets(parts, numPts);

				List<LineStringZ> rings = new List<LineStringZ>();
				rings.Capacity = numParts;
				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}
					rings.Add(new LineStringZ());
					rings[i].LineVertices.Capacity = partLength;
					for (j = 0; j < partLength; ++j) {
						double x = rdr.ReadDouble();
						double y = rdr.ReadDouble();
						rings[i].AddForce(new SPoint3D(x, y, 0));
					}
				}
				// The Z range follows all the XY points, so the Z filter is tested only now.
				double zmin = rdr.ReadDouble();
				double zmax = rdr.ReadDouble();
				if (!bounds.Empty) {
					if (zmin > bounds.Upper.Z || zmax < bounds.Lower.Z) {
						rdr.Position = pos + dataLength;
						return null;
					}
				}
				box = new BoundingBox(xmin, ymin, zmin, xmax, ymax, zmax);
				// Part lengths are recomputed to walk the Z array in the same ring and vertex
				// order as the XY array.
				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}
					for (j = 0; j < partLength; ++j) {
						// SPoint3D is a struct, so the vertex is copied, its Z is set, and the
						// copy is stored back.
						SPoint3D pt = rings[i].LineVertices[j];
						pt.Z = rdr.ReadDouble();
						rings[i].LineVertices[j] = pt;
					}
				}
				rdr.Position = pos + dataLength;

				MultiPolygonZ multi = new MultiPolygonZ();
				for (i = 0; i < rings.Count; ++i) {
					LineStringZ r = rings[i];
					// Uses the same ring classification as MakePolygons, with the Z component of
					// the area vector serving as the signed area.
					if (r.AreaVector().Z < 0) {
						// positive polygon
						r.Reverse();
						multi.Add(new PolygonZ(r));
					} else {
						if (i == 0) {
							// positive polygon
							multi.Add(new PolygonZ(r));
						} else {
							// interior ring
							r.Reverse();
							// A hole joins the most recently started polygon, so ring order in the
							// record decides which polygon owns it.
							multi[multi.Count - 1].InteriorRings.Add(r);
						}
					}
				}
				if (numParts > 0) {
					multi.SetBounds(box);
				}
				return multi;
			}

			if (type == ShapeType.PolygonM) {

				int numParts = rdr.ReadInt32();
				int numPts = rdr.ReadInt32();
				CheckPartCounts(rdr, numParts, numPts, 4);
				int[] parts = new int[numParts];
				for (i = 0; i < numParts; ++i) {
					parts[i] = rdr.ReadInt32();
				}
				CheckPartOffsets(parts, numPts);

				List<LineString> rings = new List<LineString>();
				rings.Capacity = numParts;
				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}
					rings.Add(new LineString());
					rings[i].LineVertices.Capacity = partLength;
					for (j = 0; j < partLength; ++j) {
						double x = rdr.ReadDouble();
						double y = rdr.ReadDouble();
						rings[i].AddForce(new SPoint2D(x, y));
					}
				}
				rdr.Position = pos + dataLength;

				MultiPolygon multi = MakePolygons(rings);
				if (numParts > 0) {
					multi.SetBounds(box);
				}
				return multi;
			}

			if (type == ShapeType.PolyLine) {
				MultiLineString multi = new MultiLineString();

				int numParts = rdr.ReadInt32();
				int numPts = rdr.ReadInt32();
				CheckPartCounts(rdr, numParts, numPts, 4);
				// Each part becomes one line string in file order, with no winding check.
				multi._Objects.Capacity = numParts;
				int[] parts = new int[numParts];
				for (i = 0; i < numParts; ++i) {
					parts[i] = rdr.ReadInt32();
				}
				CheckPartOffsets(parts, numPts);

				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}
					ring = new LineString();
					ring.LineVertices.Capacity = partLength;
					for (j = 0; j < partLength; ++j) {
						double x = rdr.ReadDouble();
						double y = rdr.ReadDouble();
						ring.AddForce(new SPoint2D(x, y));
					}
					multi.Add(ring);
				}
				if (numParts > 0) {
					multi.SetBounds(box);
				}
				return multi;
			}

			if (type == ShapeType.PolyLineZ) {
				MultiLineStringZ multi = new MultiLineStringZ();

				int numParts = rdr.ReadInt32();
				int numPts = rdr.ReadInt32();
				CheckPartCounts(rdr, numParts, numPts, 4);
				multi._Objects.Capacity = numParts;
				int[] parts = new int[numParts];
				for (i = 0; i < numParts; ++i) {
					parts[i] = rdr.ReadInt32();
				}
				CheckPartOffsets(parts, numPts);

				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}
					LineStringZ ringZ = new LineStringZ();
					ringZ.LineVertices.Capacity = partLength;
					for (j = 0; j < partLength; ++j) {
						double x = rdr.ReadDouble();
						double y = rdr.ReadDouble();
						ringZ.AddForce(new SPoint3D(x, y, 0));
					}
					multi.Add(ringZ);
				}
				// The Z range follows all line points; a range outside the filter skips to the
				// record end.
				double zmin = rdr.ReadDouble();
				double zmax = rdr.ReadDouble();
				if (!bounds.Empty) {
					if (zmin > bounds.Upper.Z || zmax < bounds.Lower.Z) {
						rdr.Position = pos + dataLength;
						return null;
					}
				}
				box = new BoundingBox(xmin, ymin, zmin, xmax, ymax, zmax);
				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}
					for (j = 0; j < partLength; ++j) {
						// The struct vertex is copied, given its Z, and written back.
						SPoint3D pt = multi[i].LineVertices[j];
						pt.Z = rdr.ReadDouble();
						multi[i].LineVertices[j] = pt;
					}
				}
				rdr.Position = pos + dataLength;
				if (numParts > 0) {
					multi.SetBounds(box);
				}
				return multi;
			}

			if (type == ShapeType.PolyLineM) {
				MultiLineString multi = new MultiLineString();

				int numParts = rdr.ReadInt32();
				int numPts = rdr.ReadInt32();
				CheckPartCounts(rdr, numParts, numPts, 4);
				multi._Objects.Capacity = numParts;
				int[] parts = new int[numParts];
				for (i = 0; i < numParts; ++i) {
					parts[i] = rdr.ReadInt32();
				}
				CheckPartOffsets(parts, numPts);

				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}
					ring = new LineString();
					ring.LineVertices.Capacity = partLength;
					for (j = 0; j < partLength; ++j) {
						double x = rdr.ReadDouble();
						double y = rdr.ReadDouble();
						ring.AddForce(new SPoint2D(x, y));
					}
					multi.Add(ring);
				}
				rdr.Position = pos + dataLength;
				if (numParts > 0) {
					multi.SetBounds(box);
				}
				return multi;
			}

			if (type == ShapeType.MultiPatch) {
				TinZ tin = new TinZ();
				MultiPolygonZ multi = new MultiPolygonZ();
				int numParts = rdr.ReadInt32();
				int numPts = rdr.ReadInt32();
				// Each MultiPatch part carries a start index and a type, hence 8 bytes per part.
				CheckPartCounts(rdr, numParts, numPts, 8);
				int[] parts = new int[numParts];
				int[] partTypes = new int[numParts];
				// All points go into one list, so each part can later be cut out with GetRange at
				// its start index.
				List<SPoint3D> pts = new List<SPoint3D>();

				// partStartingIndexes
				for (i = 0; i < numParts; ++i) {
					parts[i] = rdr.ReadInt32();
				}

				CheckPartOffsets(parts, numPts);

				// partTypes
				for (i = 0; i < numParts; ++i) {
					partTypes[i] = rdr.ReadInt32();
				}

				// 2D points
				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}

					for (j = 0; j < partLength; ++j) {
						double x = rdr.ReadDouble();
						double y = rdr.ReadDouble();
						pts.Add(new SPoint3D(x, y, 0));
					}
				}

				// Z bounds
				double zmin = rdr.ReadDouble();
				double zmax = rdr.ReadDouble();

				if (!bounds.Empty) {
					if (zmin > bounds.Upper.Z || zmax < bounds.Lower.Z) {
						rdr.Position = pos + dataLength;
						return null;
					}
				}

				box = new BoundingBox(xmin, ymin, zmin, xmax, ymax, zmax);

				// Z points
				for (i = 0; i < numPts; ++i) {
					SPoint3D pt = pts[i];
					pt.Z = rdr.ReadDouble();
					pts[i] = pt;
				}
				// The record box is set on the vertex set before any strip or fan is added.
				tin.Vertices.Bounds = box;

				// Add the tin parts
				for (i = 0; i < numParts; ++i) {
					int partLength;
					if (i == numParts - 1) {
						partLength = numPts - parts[i];
					} else {
						partLength = parts[i + 1] - parts[i];
					}

					int partType = partTypes[i];
					// Strips and fans feed the TIN, and ring types become polygons. An inner ring
					// joins the latest polygon and throws if none exists yet. Part types matching
					// none of these are skipped.
					if (partType == (int)PatchType.TriangleStrip) {
						tin.AddStrip(pts.GetRange(parts[i], partLength).ToArray());
						continue;
					}
					if (partType == (int)PatchType.TriangleFan) {
						tin.AddFan(pts.GetRange(parts[i], partLength).ToArray());
						continue;
					}

					if (partType == (int)PatchType.FirstRing ||
						 partType == (int)PatchType.Ring ||
						 partType == (int)PatchType.Outer) {
						PolygonZ poly = new PolygonZ(new LineStringZ(pts.GetRange(parts[i], partLength).ToArray()));
						multi.Add(poly);
						continue;
					}

					// Inner ring
					if (partType == (int)PatchType.InnerRing) {
						if (multi.Count == 0) {
							throw (new SpatialVUException("Encountered an inner ring when no first polygon or ring encountered"));
						}
						PolygonZ poly = multi[multi.Count - 1];
						poly.InteriorRings.Add(new LineStringZ(pts.GetRange(parts[i], partLength).ToArray()));
						continue;
					}
				}

				rdr.Position = pos + dataLength;

				// A record with no ring parts yields the TIN, which is empty when there are no
				// parts at all. A record with no TIN vertices yields the polygons. Otherwise both
				// are returned in one collection.
				if (multi.Count == 0) {
					if (numParts > 0) {
						tin.SetBounds(box);
					}
					return tin;
				}

				if (tin.VertexCount == 0) {
					if (numParts > 0) {
						multi.SetBounds(box);
					}
					return multi;
				}

				GeometryCollection ret = new GeometryCollection(tin, multi);

				if (numParts > 0) {
					ret.SetBounds(box);
				}
				return ret;
			}
			// Type codes outside the handled ones throw.
			throw new Exception("Unsupported Shape type: " + type.ToString());
		}


		/// <summary>
		/// Create must have run first. Each call appends one .shp record and one 8-byte .shx entry.
		/// </summary>
		public void Write(Geometry geo) {
			try {
				// (assign shape-level bounding box if necessary) update Bounds with new geometry
				_bounds.UnionWithBox(geo.Bounds());

				// write to index file
				WriteBigEndianInt(_shxWriter, (int)_shpWriter.BaseStream.Position / 2); // RecordOffset in 16-bit words
				// The index entry starts with the record's offset in words, taken before the
				// record header: a record at byte 100 is stored as 50.
				WriteBigEndianInt(_shpWriter, _shapeIndex);
				_shapeIndex++;

				// reserve space for header
				long dataStart = _shpWriter.BaseStream.Position;
				// A zero placeholder for the content length, patched once the size of the blob is
				// known.
				WriteBigEndianInt(_shpWriter, 0);

				// write shape-specific blob
				if (geo.GeometryCode == GeometryTypeCode.GRAPHICTEXT) {
					// Text geometry is exported as its polygon outline.
					geo = (geo as GraphicText).ToMultiPolygon();
				} else if (geo.GeometryCode == GeometryTypeCode.GRAPHICTEXT_Z) {
					geo = (geo as GraphicTextZ).ToMultiPolygon();
				}

				GeometryToShapeBlob(geo, _shpWriter);

				// write length in words
				long dataEnd = _shpWriter.BaseStream.Position;
				_shpWriter.BaseStream.Seek(dataStart, SeekOrigin.Begin);
				// The content length excludes the record number and the 4-byte length field: a 2D
				// point blob of 4 + 16 = 20 bytes is stored as 10 words. The writer then returns
				// to the end for the next record.
				WriteBigEndianInt(_shpWriter, (int)(dataEnd - dataStart - 4) / 2); // DataLength 
				_shpWriter.BaseStream.Seek(dataEnd, SeekOrigin.Begin);

				// write length in index file
				WriteBigEndianInt(_shxWriter, (int)(dataEnd - dataStart - 4) / 2);

				// this, again, is for safety mostly. Not really used but in case it is necessary
				if (geo != null && !geo.IsNull) {
					// The header type follows the last non-null geometry written, while _bounds
					// was already widened with the bounds of the unconverted geometry.
					_shapeType = GetShapeType(geo);
				}
			} catch (Exception) {
				// On failure both files are closed with their headers finalized, and the exception
				// continues.
				Close();
				throw;
			}
		}

		public static ShapeType GetShapeType(Geometry geo) {
			// A null geometry maps to NullShape.
			if (geo == null) {
				return ShapeType.NullShape;
			}

			switch (geo.GeometryCode) {
				case GeometryTypeCode.LINESTRING:
				case GeometryTypeCode.MULTILINESTRING:
				case GeometryTypeCode.ARC: return ShapeType.PolyLine;
				case GeometryTypeCode.LINESTRING_Z:
				case GeometryTypeCode.MULTILINESTRING_Z:
				case GeometryTypeCode.ARC_Z: return ShapeType.PolyLineZ;

				case GeometryTypeCode.MULTIPOINT: return ShapeType.MultiPoint;
				case GeometryTypeCode.MULTIPOINT_Z: return ShapeType.MultiPointZ;

				// Images map to polygon types; GeometryToShapeBlob writes their boundary.
				case GeometryTypeCode.IMAGE2D: return ShapeType.Polygon;
				case GeometryTypeCode.IMAGE3D: return ShapeType.PolygonZ;
				case GeometryTypeCode.POLYGON:
				case GeometryTypeCode.MULTIPOLYGON:
				case GeometryTypeCode.ELLIPSE: return ShapeType.Polygon;
				case GeometryTypeCode.POLYGON_Z:
				case GeometryTypeCode.MULTIPOLYGON_Z: return ShapeType.PolygonZ;
				case GeometryTypeCode.GRAPHICTEXT: return ShapeType.Polygon;
				case GeometryTypeCode.GRAPHICTEXT_Z: return ShapeType.PolygonZ;

				case GeometryTypeCode.POINT: return ShapeType.Point;
				case GeometryTypeCode.POINT_Z: return ShapeType.PointZ;

				// Each of these maps to MultiPatch, but GeometryToShapeBlob accepts only a TinZ
				// for that type and throws for the rest.
				case GeometryTypeCode.TIN_Z:
				case GeometryTypeCode.BOX3D:
				case GeometryTypeCode.SPHEROID:
				case GeometryTypeCode.CONE:
				case GeometryTypeCode.CAP:
				case GeometryTypeCode.OPENCONE:
				case GeometryTypeCode.DISC: return ShapeType.MultiPatch;

				// Generic geometries and collections become null shapes, written as a bare type
				// field.
				case GeometryTypeCode.GEOMETRY: 
				case GeometryTypeCode.GEOMETRYCOLLECTION: return ShapeType.NullShape;
				// Invalid makes GeometryToShapeBlob throw.
				default: return ShapeType.Invalid;
			}
		}



		public static void GeometryToShapeBlob(Geometry geo, BinaryWriter wrtr) {
			// The shape type is decided on the base object, and the blob begins with its 4-byte
			// type code.
			geo = geo.BaseObject();

			ShapeType shapeType = GetShapeType(geo);
			if (shapeType == ShapeType.Invalid) {
				throw (new SpatialVUException("Unsupported geometry for export to Shape blob: " + geo.GeometryType));
			}
			wrtr.Write((int)shapeType);

			int numParts, numPts;
			int i, j;
			switch (shapeType) {
				case ShapeType.Point: {
					Point pt = geo as Point;
					if (pt == null) {
						throw new Exception("Expected Point type in Export");
					}
					wrtr.Write(pt.X);
					wrtr.Write(pt.Y);
					break;
				}

				case ShapeType.PointZ: {
					PointZ pt = geo as PointZ;
					if (pt == null) {
						throw new Exception("Expected PointZ type in Export");
					}
					wrtr.Write(pt.X);
					wrtr.Write(pt.Y);
					wrtr.Write(pt.Z);
					// A measure of 0 follows the Z value.
					wrtr.Write(0.0);
					break;
				}

				case ShapeType.MultiPoint: {
					MultiPoint mp = geo as MultiPoint;
					if (mp == null) {
						throw new Exception("Expected MultiPoint type in Export");
					}
					wrtr.Write(mp.Bounds().Lower.X);
					wrtr.Write(mp.Bounds().Lower.Y);
					wrtr.Write(mp.Bounds().Upper.X);
					wrtr.Write(mp.Bounds().Upper.Y);
					wrtr.Write(mp.NumGeometries());
					for (i = 0; i < mp.NumGeometries(); i++) {
						wrtr.Write(mp[i].X);
						wrtr.Write(mp[i].Y);
					}
					break;
				}

				case ShapeType.MultiPointZ: {
					MultiPointZ mp = geo as MultiPointZ;
					if (mp == null) {
						throw new Exception("Expected MultiPointZ type in Export");
					}
					wrtr.Write(mp.Bounds().Lower.X);
					wrtr.Write(mp.Bounds().Lower.Y);
					wrtr.Write(mp.Bounds().Upper.X);
					wrtr.Write(mp.Bounds().Upper.Y);
					wrtr.Write(mp.NumGeometries());
					for (i = 0; i < mp.NumGeometries(); i++) {
						wrtr.Write(mp[i].X);
						wrtr.Write(mp[i].Y);
					}
					wrtr.Write(mp.Bounds().Lower.Z);
					wrtr.Write(mp.Bounds().Upper.Z);

					// Z values
					for (i = 0; i < mp.NumGeometries(); i++) {
						wrtr.Write(mp[i].Z);
					}
					// No measure array is written after the Z values.
					break;
				}

				// Polygon, Ellipse and Image2D are wrapped into a MultiPolygon, so one layout
				// serves all of them.
				case ShapeType.Polygon: {
					MultiPolygon mp = geo as MultiPolygon;
					if (mp == null) {
						Polygon poly = geo as Polygon;
						if (poly != null) {
							mp = new MultiPolygon(poly);
						}
					}
					if (mp == null) {
						Ellipse ell = geo as Ellipse;
						if (ell != null) {
							mp = new MultiPolygon(ell.ToPolygon());
						} else {
							Image2D img = geo as Image2D;
							if (img != null) {
								mp = new MultiPolygon(new Polygon((img.Boundary() as LineString)));
							} else {
								throw new Exception("Expected Polygon type in Export");
							}
						}
					}
					wrtr.Write(mp.Bounds().Lower.X);
					wrtr.Write(mp.Bounds().Lower.Y);
					wrtr.Write(mp.Bounds().Upper.X);
					wrtr.Write(mp.Bounds().Upper.Y);
					numParts = 0;
					for (j = 0; j < mp.NumGeometries(); j++) {
						// Each polygon contributes its exterior plus each hole as parts: an
						// exterior of 5 points with one hole of 4 gives 2 parts, 9 points and
						// starts 0 and 5.
						numParts += 1 + mp[j].NumInteriorRings();
					}
					wrtr.Write(numParts);
					numPts = 0;
					for (i = 0; i < mp.NumGeometries(); i++) {
						numPts += mp[i].ExteriorRing().NumPoints();
						foreach (LineString interior in mp[i].InteriorRings) {
							numPts += interior.NumPoints();
						}
					}
					wrtr.Write(numPts);
					int part = 0;
					for (i = 0; i < mp.NumGeometries(); i++) {
						wrtr.Write(part);
						part += mp[i].ExteriorRing().NumPoints();
						foreach (LineString interior in mp[i].InteriorRings) {
							wrtr.Write(part);
							part += interior.NumPoints();
						}
					}
					for (i = 0; i < mp.NumGeometries(); i++) {
						// Rings are written in reverse vertex order. The exterior uses 1-based
						// PointN(j + 1) and holes use the 0-based indexer, so both cover every
						// vertex from last to first.
						for (j = mp[i].ExteriorRing().NumPoints() - 1; j >= 0; j--) {
							wrtr.Write(mp[i].ExteriorRing().PointN(j + 1).X);
							wrtr.Write(mp[i].ExteriorRing().PointN(j + 1).Y);
						}
						foreach (LineString interior in mp[i].InteriorRings) {
							for (j = interior.NumPoints() - 1; j >= 0; j--) {
								wrtr.Write(interior[j].X);
								wrtr.Write(interior[j].Y);
							}
						}
					}
					break;
				}

				case ShapeType.PolygonZ: {
					MultiPolygonZ mp = geo as MultiPolygonZ;
					if (mp == null) {
						PolygonZ poly = geo as PolygonZ;
						if (poly != null) {
							mp = new MultiPolygonZ(poly);
						} else {
							Image3D img3d = geo as Image3D;
							if (img3d != null) {
								mp = new MultiPolygonZ(new PolygonZ((img3d.Boundary() as LineStringZ)));
							} else {
								throw new Exception("Expected PolygonZ type in Export");
							}
						}
					}
					wrtr.Write(mp.Bounds().Lower.X);
					wrtr.Write(mp.Bounds().Lower.Y);
					wrtr.Write(mp.Bounds().Upper.X);
					wrtr.Write(mp.Bounds().Upper.Y);
					numParts = 0;
					for (j = 0; j < mp.NumGeometries(); j++) {
						numParts += 1 + mp[j].NumInteriorRings();
					}
					wrtr.Write(numParts);
					numPts = 0;
					for (i = 0; i < mp.NumGeometries(); i++) {
						numPts += mp[i].ExteriorRing().NumPoints();
						foreach (LineStringZ interior in mp[i].InteriorRings) {
							numPts += interior.NumPoints();
						}
					}
					wrtr.Write(numPts);
					int part = 0;
					for (i = 0; i < mp.NumGeometries(); i++) {
						wrtr.Write(part);
						part += mp[i].ExteriorRing().NumPoints();
						foreach (LineStringZ interior in mp[i].InteriorRings) {
							wrtr.Write(part);
							part += interior.NumPoints();
						}
					}
					for (i = 0; i < mp.NumGeometries(); i++) {
						for (j = mp[i].ExteriorRing().NumPoints() - 1; j >= 0; j--) {
							wrtr.Write(mp[i].ExteriorRing().PointN(j + 1).X);
							wrtr.Write(mp[i].ExteriorRing().PointN(j + 1).Y);
						}
						foreach (LineStringZ interior in mp[i].InteriorRings) {
							for (j = interior.NumPoints() - 1; j >= 0; j--) {
								wrtr.Write(interior[j].X);
								wrtr.Write(interior[j].Y);
							}
						}
					}
					// The Z range and Z values follow in the same reversed order as the XY points;
					// no measures are written.
					wrtr.Write(mp.Bounds().Lower.Z);
					wrtr.Write(mp.Bounds().Upper.Z);
					for (i = 0; i < mp.NumGeometries(); i++) {
						for (j = mp[i].ExteriorRing().NumPoints() - 1; j >= 0; j--) {
							wrtr.Write(mp[i].ExteriorRing().PointN(j + 1).Z);
						}
						foreach (LineStringZ interior in mp[i].InteriorRings) {
							for (j = interior.NumPoints() - 1; j >= 0; j--) {
								wrtr.Write(interior[j].Z);
							}
						}
					}
					break;
				}

				case ShapeType.PolyLine: {
					MultiLineString ml = geo as MultiLineString;
					if (ml == null) {
						LineString ls = geo as LineString;
						if (ls != null) {
							ml = new MultiLineString(ls);
						} else {
							Arc arc = geo as Arc;
							if (arc != null) {
								ml = new MultiLineString((arc.ToLineString() as LineString));
							} else {
								throw new Exception("Expected LineString type in Export");
							}
						}
					}
					wrtr.Write(ml.Bounds().Lower.X);
					wrtr.Write(ml.Bounds().Lower.Y);
					wrtr.Write(ml.Bounds().Upper.X);
					wrtr.Write(ml.Bounds().Upper.Y);
					wrtr.Write(ml.NumGeometries());
					numParts = 0;
					// numParts here sums the points of every line through 1-based GeometryN, and
					// that sum is written as the point count.
					for (i = 1; i <= ml.NumGeometries(); i++) {
						numParts += ml.GeometryN(i).NumPoints();
					}
					wrtr.Write(numParts);
					int part = 0;
					for (i = 0; i < ml.NumGeometries(); i++) {
						wrtr.Write(part);
						part += ml[i].NumPoints();
					}
					// Lines keep their vertex order, unlike polygon rings.
					for (i = 0; i < ml.NumGeometries(); i++) {
						for (j = 0; j < ml[i].NumPoints(); j++) {
							wrtr.Write(ml[i][j].X);
							wrtr.Write(ml[i][j].Y);
						}
					}
					break;
				}

				case ShapeType.PolyLineZ: {
					MultiLineStringZ ml = geo as MultiLineStringZ;
					if (ml == null) {
						LineStringZ ls = geo as LineStringZ;
						if (ls != null) {
							ml = new MultiLineStringZ(ls);
						} else {
							ArcZ arcz = geo as ArcZ;
							if (arcz != null) {
								ml = new MultiLineStringZ((arcz.ToLineString() as LineStringZ));
							} else {
								throw new Exception("Expected LineStringZ type in Export");
							}
						}
					}
					wrtr.Write(ml.Bounds().Lower.X);
					wrtr.Write(ml.Bounds().Lower.Y);
					wrtr.Write(ml.Bounds().Upper.X);
					wrtr.Write(ml.Bounds().Upper.Y);
					wrtr.Write(ml.NumGeometries());
					numParts = 0;
					for (i = 1; i <= ml.NumGeometries(); i++) {
						numParts += ml.GeometryN(i).NumPoints();
					}
					wrtr.Write(numParts);
					int part = 0;
					for (i = 0; i < ml.NumGeometries(); i++) {
						wrtr.Write(part);
						part += ml[i].NumPoints();
					}
					for (i = 0; i < ml.NumGeometries(); i++) {
						for (j = 0; j < ml[i].NumPoints(); j++) {
							wrtr.Write(ml[i][j].X);
							wrtr.Write(ml[i][j].Y);
						}
					}
					// The Z range and per-vertex Z values follow in forward order, with no
					// measures.
					wrtr.Write(ml.Bounds().Lower.Z);
					wrtr.Write(ml.Bounds().Upper.Z);
					for (i = 0; i < ml.NumGeometries(); i++) {
						for (j = 0; j < ml[i].NumPoints(); j++) {
							wrtr.Write(ml[i][j].Z);
						}
					}

					break;
				}

				case ShapeType.MultiPatch: {
					TinZ tin = geo as TinZ;
					if (tin == null) {
						throw new Exception("Expected TinZ type in Export");
					}
					wrtr.Write(tin.Bounds().Lower.X);
					wrtr.Write(tin.Bounds().Lower.Y);
					wrtr.Write(tin.Bounds().Upper.X);
					wrtr.Write(tin.Bounds().Upper.Y);
					// Each facet becomes its own triangle-strip part of three points: 4 facets
					// give 4 parts, 12 points and starts 0, 3, 6, 9.
					wrtr.Write(tin.Facets.Count);      // partCount
					wrtr.Write(tin.Facets.Count * 3);  // pointCount

					// part pointers
					int index = 0;
					for (i = 0; i < tin.Facets.Count; ++i) {
						wrtr.Write(index);
						index += 3;
					}

					// part types all triangle strips
					for (i = 0; i < tin.Facets.Count; i++) {
						wrtr.Write((int)PatchType.TriangleStrip);
					}

					// points
					for (i = 0; i < tin.Facets.Count; ++i) {
						TinZ.Facet f = tin.Facets[i];
						wrtr.Write(f[0].Position.X);
						wrtr.Write(f[0].Position.Y);

						wrtr.Write(f[1].Position.X);
						wrtr.Write(f[1].Position.Y);

						wrtr.Write(f[2].Position.X);
						wrtr.Write(f[2].Position.Y);
					}

					// z-bounds
					wrtr.Write(tin.Bounds().Lower.Z);
					wrtr.Write(tin.Bounds().Upper.Z);

					// z-values
					for (i = 0; i < tin.Facets.Count; ++i) {
						TinZ.Facet f = tin.Facets[i];
						wrtr.Write(f[0].Position.Z);
						wrtr.Write(f[1].Position.Z);
						wrtr.Write(f[2].Position.Z);
					}
					break;
				}

				// Only the type code is written for a null shape.
				case ShapeType.NullShape:
					// nothing to write
					break;

				default:
					throw new Exception("Unsupported Shape type: " + shapeType.ToString());
			}
		}

		/// <summary>
		/// Within this class it is applied only to the header box when a file is opened.
		/// </summary>
		public static bool IsNoData(double val) {
			return (val < -1e38); // Hardcoded classic Shapefile no-data value used in MOST shapefiles
		}

		// Part and point counts must be non-negative and fit in the rest of the stream.
		private static void CheckPartCounts(FastBinaryReader rdr, int numParts, int numPts, int bytesPerPart) {
			// Counts are checked against the bytes left after the counts themselves, in long
			// arithmetic so that large values cannot overflow. With 2 parts at 4 bytes and 10
			// points, 8 + 160 = 168 bytes must remain. Z and M arrays are not included in the sum.
			long remaining = rdr.BaseStream.Length - rdr.Position;
			if (numParts < 0 || numPts < 0 || (long)numParts * bytesPerPart + (long)numPts * 16 > remaining) {
				throw new Exception("Invalid part or point count in shape record");
			}
		}

		// Builds polygons from the rings of a polygon record.
		private static MultiPolygon MakePolygons(List<LineString> rings) {
			int i;
			LineString ring;
			MultiPolygon multi = new MultiPolygon();
			for (i = 0; i < rings.Count; ++i) {
				ring = rings[i];
				// A ring with negative signed area is reversed and starts a new polygon. A
				// non-negative first ring starts one as it is. Any later non-negative ring is
				// reversed and added as a hole of the latest polygon. Rings A (-5), B (+1), C (-3)
				// give a polygon from A with hole B, then a polygon from C.
				double area = ring.SignedArea();
				if (area < 0) {
					// positive polygon
					ring.Reverse();
					multi.Add(new Polygon(ring));
				} else {
					if (i == 0) {
						// positive polygon
						multi.Add(new Polygon(ring));
					} else {
						// interior ring
						ring.Reverse();
						multi[multi.Count - 1].InteriorRings.Add(ring);
					}
				}
			}
			return multi;
		}

		// Part start indexes must be ascending and within the point count.
		private static void CheckPartOffsets(int[] parts, int numPts) {
			for (int k = 0; k < parts.Length; ++k) {
				// Equal neighbours are allowed and give zero-length parts, so starts [0, 4, 4]
				// with 10 points pass, while [0, 5, 3] or a start of 11 throw.
				if (parts[k] < 0 || parts[k] > numPts || (k > 0 && parts[k] < parts[k - 1])) {
					throw new Exception("Invalid part index in shape record");
				}
			}
		}


		/// <summary>
		/// Read the .shx index file corresponding to given filename
		/// </summary>
		/// <param name="filename"></param>
		private void ReadIndexFile(string filename) {
			// The .shx is only read here, and its stream is disposed in the finally block whatever
			// happens.
			FileStream indexfs = new FileStream(Path.ChangeExtension(filename, "SHX"), FileMode.Open, FileAccess.Read);
			try {
				// _reader is borrowed so that ReadBigEndianInt works on the index.
				_reader = new FastBinaryReader(indexfs, 128000);

				// reading BigEndian int
				int magicCode = ReadBigEndianInt();
				if (magicCode != 9994) {
					throw new Exception("Invalid ESRI SHX file");
				}

				// unknown fields  that we skip
				ReadBigEndianInt(); ReadBigEndianInt(); ReadBigEndianInt(); ReadBigEndianInt(); ReadBigEndianInt();

				// File size is stored big-endian, in 16-bit words
				int filesize = ReadBigEndianInt() * 2;

				// reading little Endian Int (now back to little Endian :) )
				_reader.ReadInt32(); // version
				_reader.ReadInt32(); // ShapeType

				// bounding box
				_reader.ReadDouble();
				_reader.ReadDouble();
				_reader.ReadDouble();
				_reader.ReadDouble();
				_reader.ReadDouble();
				_reader.ReadDouble();// shape bounding box

				// skip measurement fields as they're of no real use in this context
				_reader.Position = 100;

				// After the 100-byte header each entry takes 8 bytes, so a 180-byte index holds 10
				// entries.
				int numIndexes = (filesize - 100) / 8;
				_shxEntries = new PagedArray<SHXEntry>(numIndexes, 10000);
				for (int i = 0; i < numIndexes; i++) {
					SHXEntry entry = _shxEntries[i];
					// The offset is converted from words to bytes, and the 4-byte content length
					// after it is skipped.
					entry.RecordOffset = ReadBigEndianInt() * 2;
					_shxEntries[i] = entry;
					_reader.Skip(4);
				}
				// Clearing the borrowed reader lets OpenShapeFile install the .shp reader next.
				_reader = null;
			} finally {
				indexfs.Dispose();
			}
		}

		/// <summary>
		/// Read the bounding box of every shape into the index entries.
		/// </summary>
		/// <param name="bw">optional worker whose cancellation stops the scan</param>
		public void PopulateSHXBounds(BackgroundWorker bw = null) {
			// Needs the reader from OpenRead, and reads each record's box from the .shp through
			// the index offsets.
			int len = _shxEntries.Length;
			for (int i = 0; i < len; i++) {
				// Cancellation returns at once, and later entries keep their default bounds.
				if (bw != null && bw.CancellationPending) {
					return;
				}
				// Adding 8 skips the record number and content length, so BoundsFromShapeBlob
				// starts at the type field. The reader is left mid-record afterwards.
				SetPosition(_shxEntries[i].RecordOffset + 8); // skip recordOffset and length
				SHXEntry entry = _shxEntries[i];
				entry.Bounds = BoundsFromShapeBlob(_reader);
				_shxEntries[i] = entry;
			}
		}

		public void Dispose() {
			// Close releases and clears the reader and both writers, finishing any writer headers
			// first.
			Close();
			if (_reader != null) {
				_reader.Close();
				_reader = null;
			}
			if (_shpWriter != null) {
				_shpWriter.Close();
				_shpWriter = null;
			}
			if (_shxWriter != null) {
				_shxWriter.Close();
				_shxWriter = null;
			}
		}

		/// <summary>
		/// Current feature ID
		/// </summary>
		private int _shapeIndex;
	}
}
