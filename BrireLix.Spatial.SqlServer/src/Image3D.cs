/*
 * Holds a raster image placed in 3D space as a parallelogram, with origin _Location and edge
 * vectors _Vx and _Vy, so the corners are _Location, +_Vx, +_Vy and +_Vx+_Vy. The image content is
 * held either as raw bytes (_Data) or as a decoded object (_Image), and the static converter slot
 * ImageToBufferConverter[0] turns one into the other on demand. Spatial operations such as
 * intersection, union and distance are delegated to a two-triangle TinZ built by Enclosure, and
 * _Surface3D caches one such TinZ. Every change to the corners calls MakeDirty and drops that
 * cache. Binary serialization writes the header, the nine vector coordinates and length-prefixed
 * bytes in a fixed order that ReadOGC must read back identically.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    public sealed partial class Image3D : BoundedGeometry, IVertexEnumerable, IVertexEditable, IDisposable
    {
        /// <summary>
        /// Raw image bytes. Setting ImageData clears _Image, and a successful EnsureImageLoaded
        /// clears _Data, so usually only one of the two holds the content; IsNull is true only when
        /// both are null.
        /// </summary>
        private byte[]          _Data;
  	private SPoint3D	_Location;
		private SPoint3D	_Vx;
        private SPoint3D        _Vy;
        /// <summary>
        /// Cache for ToSurface3D, reset to null by every member that moves a corner so that it is
        /// rebuilt from the new corners.
        /// </summary>
        private TinZ             _Surface3D;
        private object                 _Image;
        /// <summary>
        /// The values "" and -1 mean "not known yet": the ImageType, ImageWidth and ImageHeight
        /// getters see them and call EnsureImageLoaded, which may fill them in through the
        /// converter's ref parameters.
        /// </summary>
        private string                  _ImageType = "";
        private int                     _Width = -1;
        private int                     _Height = -1;

        public Image3D() { }

        /// <summary>
        /// A one-element array used as a static slot shared by every instance; assigning element 0
        /// registers a converter. While it is null, ImageData returns only stored bytes, Image
        /// never decodes, and WriteOGC writes a zero length for an image held only as an object.
        /// </summary>
        public static readonly ImageToBufferDelegate[] ImageToBufferConverter = new ImageToBufferDelegate[1] { null };

        public override byte[] ImageData
        {
            get
            {
                // Stored bytes win. Otherwise the converter encodes _Image into a local buffer
                // that is not cached, so each call converts again; because the arguments are ref,
                // the call may also update _ImageType, _Width and _Height.
                if (_Data is not null)
                    return _Data;
                if (_Image is null || ImageToBufferConverter[0] is null)
                    return null;
                byte[] buffer = null;
                ImageToBufferConverter[0](ref _Image, ref buffer, ref _ImageType, ref _Width, ref _Height);
                return buffer;
            }
            set
            {
                // Dropping the decoded object keeps it from disagreeing with the new bytes.
                _Data = value;
                _Image = null;
            }
        }

        public override string ImageType
        {
            get
            {
                // If no converter is registered, the load does nothing and "" is returned.
                if (_ImageType == "")
                    EnsureImageLoaded();
                return _ImageType;
            }
            set
            {
                _ImageType = value;
            }
        }

        public override SPoint3D UnderlyingPoint
        {
            get
            {
                return _Location;
            }
        }

        public override SPoint3D BasePoint3D
        {
            get
            {
                return _Location;
            }
            set
            {
                // The location and both edge vectors share this pattern: store, MakeDirty, drop
                // the cached surface.
                _Location = value;
                MakeDirty();
                _Surface3D = null;
            }
        }

        public override SPoint3D Vx3D
        {
            get
            {
                return _Vx;
            }
            set
            {
                _Vx = value;
                MakeDirty();
                _Surface3D = null;
            }
        }

        public override SPoint3D Vy3D
        {
            get
            {
                return _Vy;
            }
            set
            {
                _Vy = value;
                MakeDirty();
                _Surface3D = null;
            }
        }

        public override int ImageWidth
        {
            get
            {
                // With no converter registered, -1 is returned as is.
                if (_Width == -1) EnsureImageLoaded();
                return _Width;
            }
            set
            {
                _Width = value;
            }
        }

        public override int ImageHeight
        {
            get
            {
                if (_Height == -1) EnsureImageLoaded();
                return _Height;
            }
            set
            {
                _Height = value;
            }
        }

        /// <summary>
        /// The Loaded* values are fractions along _Vx and _Vy that mark a sub-parallelogram; the
        /// defaults 0..1 cover the whole image. For example, LoadedXMin 0.25 and LoadedXMax 0.75
        /// give LoadedBase = _Location + 0.25*_Vx (+ the Y part) and LoadedVx = 0.5*_Vx.
        /// </summary>
        public double LoadedXMin { get; set; }
        public double LoadedYMin { get; set; }
        public double LoadedXMax { get; set; } = 1;
        public double LoadedYMax { get; set; } = 1;

        public SPoint3D LoadedBase
        {
            get
            {
                return _Location + _Vx * LoadedXMin + _Vy * LoadedYMin;
            }
        }
        public SPoint3D LoadedVx
        {
            get
            {
                return _Vx * (LoadedXMax - LoadedXMin);
            }
        }
        public SPoint3D LoadedVy
        {
            get
            {
                return _Vy * (LoadedYMax - LoadedYMin);
            }
        }
        public BoundingBox LoadedBounds()
        {
            // Starting from an Empty box lets the first UnionPoint set it; the four unions cover
            // every corner of the loaded sub-parallelogram.
            BoundingBox ii = new BoundingBox();
            ii.Empty = true;
            ii = ii.UnionPoint(LoadedBase);
            ii = ii.UnionPoint(LoadedBase + LoadedVx);
            ii = ii.UnionPoint(LoadedBase + LoadedVy);
            ii = ii.UnionPoint(LoadedBase + LoadedVx + LoadedVy);
            return ii;
        }

        public override int Dimension
        {
            get
            {
                // A zero area, such as when either edge vector is zero, reports dimension 0.
                if (Area() > 0)
                    return 2;
                else
                    return 0;
            }
        }

        public override int IsEmpty()
        {
            // The result is 0 even without image data; IsNull reports missing content instead.
            return 0;
        }

        public override int IsSimple()
        {
            return 1;
        }

        public override double Area()
        {
            // Computed from the SPoint3D product of the two edge vectors; the location does not
            // affect it.
            return (_Vx * _Vy).Length();
        }

        public override Geometry Centroid()
        {
            // The centre of the parallelogram: with location (0,0,0), Vx (4,0,0) and Vy (0,2,0)
            // this gives (2,1,0).
            return new PointZ(_Location + _Vx / 2 + _Vy / 2) { SRID = _SRID };
        }

        public override Geometry PointOnSurface()
        {
            return new PointZ(_Location) { SRID = SRID };
        }

        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.IMAGE3D; }
        }

        public LineStringZ ExteriorRing()
        {
            // The closed ring has five points: index 0 is _Location, 1 is +_Vx, 3 is +_Vy. The
            // coordinate-transform methods rely on those indices to rebuild the vectors.
            return new LineStringZ(new SPoint3D[] { _Location, _Location + _Vx, _Location + _Vx + _Vy, _Location + Vy3D, _Location }) { SRID = _SRID };
        }

        public TinZ Enclosure()
        {
            TinZ temp=new TinZ();
            // Two triangles split along the diagonal from _Location to the far corner
            // _Location+_Vx+_Vy, which together cover the parallelogram.
            temp.AddFacet(_Location + _Vx, _Location, _Location + _Vx + _Vy);
            temp.AddFacet(_Location + _Vx + _Vy, _Location, _Location + _Vy);
            return MakeSame(temp) as TinZ;
        }

        public override void Read(BinaryReader rr)
        {
            // Reads the geometry body first and then the attributes, matching the order Write
            // uses.
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        public override void ReadOGC(OGCBinaryReader r)
        {
            // The cache, dirty state and decoded image are cleared before any field is read, so
            // the previous content is never kept alongside the new values.
            _Surface3D = null;
            MakeDirty();
            _Image = null;
            r.ExpectGeometryTypeCode(GeometryCode);
            _ImageType = r.ReadString();
            _Width = r.ReadInt32();
            _Height = r.ReadInt32();
            _Location.X = r.ReadDouble();
            _Location.Y = r.ReadDouble();
            _Location.Z = r.ReadDouble();
            _Vx.X = r.ReadDouble();
            _Vx.Y = r.ReadDouble();
            _Vx.Z = r.ReadDouble();
            _Vy.X = r.ReadDouble();
            _Vy.Y = r.ReadDouble();
            _Vy.Z = r.ReadDouble();
            // A length of 0 is stored as null data rather than as an empty array, matching
            // WriteOGC, which writes 0 when there are no bytes.
            int l = r.ReadInt32();
            if (l == 0)
            {
                _Data = null;
                return;
            }
            _Data = r.ReadBytes(l);
        }

        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            w.Write(_ImageType);
            w.Write(_Width);
            w.Write(_Height);
            w.Write(_Location.X);
            w.Write(_Location.Y);
            w.Write(_Location.Z);
            w.Write(_Vx.X);
            w.Write(_Vx.Y);
            w.Write(_Vx.Z);
            w.Write(_Vy.X);
            w.Write(_Vy.Y);
            w.Write(_Vy.Z);
            // With only a decoded object, the converter encodes it into _Data itself, so later
            // writes reuse those bytes and both fields are then set. Without a converter, a zero
            // length is written, which ReadOGC reads back as no data.
            if (_Data is null && _Image is not null)
            {
                if (ImageToBufferConverter[0] is not null)
                {
                    ImageToBufferConverter[0](ref _Image, ref _Data, ref _ImageType, ref _Width, ref _Height);
                    w.Write(_Data.GetLength(0));
                    w.Write(_Data);
                }
                else
                {
                    w.Write(0);
                }
            }
            else if (_Data is null)
            {
                w.Write(0);
            }
            else
            {
                w.Write(_Data.GetLength(0));
                w.Write(_Data);
            }
        }

        public override bool IsNull
        {
            get
            {
                return _Data is null && _Image is null;
            }
        }

        /// <summary>
        /// Returns the value 0–15 of a hex digit in either case; any other character yields 0, the
        /// same as '0'.
        /// </summary>
        private static byte HexDigitValue(char chr)
        {
            switch (chr)
            {
                case '0': return 0;
                case '1': return 1;
                case '2': return 2;
                case '3': return 3;
                case '4': return 4;
                case '5': return 5;
                case '6': return 6;
                case '7': return 7;
                case '8': return 8;
                case '9': return 9;
                case 'a':
                case 'A': return 10;
                case 'b':
                case 'B': return 11;
                case 'c':
                case 'C': return 12;
                case 'd':
                case 'D': return 13;
                case 'e':
                case 'E': return 14;
                case 'f':
                case 'F': return 15;
            }
            return 0;
        }

        public override void FromString(StringParser sp)
        {
            // Expected text: the geometry type name, '(', the location, ',', Vx, ',', Vy and a
            // trailing ','. Anything after that comma, such as the "<Binary Data>" that
            // ToStringBuilder writes, is left in the parser.
            if (!sp.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected '" + GeometryType + "' in Image3D representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Image3D representation");
            if (!_Location.FromString(sp))
                throw new SpatialVUException("Expected location coordinates after ( in Image3D representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after location coordinates in Image3D representation");
            if (!_Vx.FromString(sp))
                throw new SpatialVUException("Expected two coordinates of the X vector after , in Image3D representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after X vector coordinates in Image3D representation");
            if (!_Vy.FromString(sp))
                throw new SpatialVUException("Expected two coordinates of the Y vector after , in Image3D representation");
            if (!sp.Pass(","))
                throw new SpatialVUException("Expected ',' after Y vector coordinates in Image3D representation");
            // The decoded image and the type and size sentinels are reset so that they are worked
            // out again on the next access.
            _Image = null;
            _Width = -1;
            _Height = -1;
            _ImageType = "";
            MakeDirty();
            _Surface3D = null;
        }

        public override void ToStringBuilder(System.Text.StringBuilder sb)
        {
            // Coordinates within a point are separated by spaces; the image bytes are not written,
            // only a fixed placeholder.
            sb.Append(GeometryType + "(");
            _Location.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vx.ToStringBuilder(sb, " ");
            sb.Append(',');
            _Vy.ToStringBuilder(sb, " ");
            sb.Append(",<Binary Data>");
            sb.Append(')');
        }

        public override Geometry Envelope
        {
            get
            {
                return base.Envelope;
            }
        }

        public static Image3D Parse(string s)
        {
            StringParser sp = new StringParser(s);
            Image3D kernel = new Image3D();
            kernel.FromString(sp);
            return kernel;
        }

        public override Geometry Clone()
        {
            Image3D res = new Image3D();
            // The bytes are deep-copied, but a decoded object is shared by reference; when bytes
            // exist, the decoded object is not carried over.
            if (_Data is not null)
                res._Data = (byte[])_Data.Clone();
            else if (_Image is not null)
                res._Image = _Image;
            res._Location = _Location;
            res._Vx = _Vx;
            res._Vy = _Vy;
            res._Width = _Width;
            res._Height = _Height;
            res._ImageType = _ImageType;
            return MakeSame(res);
        }

        public static Image3D Null
        {
            get { return new Image3D(); }
        }

        public override bool ComputeBounds()
        {
            // Bounds are the box around all four corners, and the result is true when that box is
            // not empty.
            _Bounds.Empty = true;
            _Bounds = _Bounds.UnionPoint(_Location);
            _Bounds = _Bounds.UnionPoint(_Location + _Vx);
            _Bounds = _Bounds.UnionPoint(_Location + _Vy);
            _Bounds = _Bounds.UnionPoint(_Location + _Vx + _Vy);
            return !_Bounds.Empty;
        }

        public override Geometry Boundary()
        {
            return ExteriorRing();
        }

        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            HookList temp = new HookList();
            // The outline is tried first, so a hit near an edge is reported from the ring. Only
            // then is the filled surface tried; in both cases only the first hook found is
            // reported, re-attributed to this image.
            if(Boundary().Hook(px, py, tx, tolerance, temp))
            {
                list.Add(new HookDescriptor(this, temp[0].Distance, temp[0].HookPosition));
                return true;
            }
            bool j = ToSurface3D().Hook(px, py, tx, tolerance, temp);
            if (j)
                list.Add(new HookDescriptor(this, temp[0].Distance, temp[0].HookPosition));
            return j;
        }

        public override bool Highlighted
        {
            get
            {
                return base.Highlighted;
            }
            set
            {
                base.Highlighted = value;
                // Only an already cached surface receives the flag here.
                if (_Surface3D is not null)
                    _Surface3D.Highlighted = value;
            }
        }

        public override void TransformInPlace(AffineTransform tx)
        {
            // The three corner points are transformed, not the vectors, so the translation part
            // acts on the location only. Translating by (5,0,0) maps (0,0,0) to (5,0,0) and
            // (4,0,0) to (9,0,0), leaving Vx at (4,0,0).
            SPoint3D newLoc = tx.Apply(_Location);
            SPoint3D newVx = tx.Apply(_Location + _Vx);
            SPoint3D newVy = tx.Apply(_Location + _Vy);
            _Location = newLoc;
            _Vx = newVx - newLoc;
            _Vy = newVy - newLoc;
            MakeDirty();
            _Surface3D = null;
        }

        public override Geometry Transform(AffineTransform tx)
        {
            Geometry res = Clone();
            res.TransformInPlace(tx);
            return res.BaseObject();
        }

        public TinZ ToSurface3D()
        {
            try
            {
                // The surface is built lazily. If building throws a SpatialVUException, an empty
                // TinZ is cached and later calls return it without trying again.
                if (_Surface3D is null)
                    _Surface3D = SurfaceFromEnclosure();
            }
            catch (SpatialVUException)
            {
                _Surface3D = new TinZ();
            }
            return _Surface3D;
        }

        private TinZ SurfaceFromEnclosure()
        {
            return Enclosure();
        }

        public override Geometry Intersection(Geometry rhs)
        {
            // The set operations work on the two-triangle enclosure, so their results are
            // TIN-based geometry without the image.
            return Enclosure().Intersection(rhs); 
        }

        public override Geometry Difference(Geometry rhs)
        {
            return Enclosure().Difference(rhs);
        }

        public override Geometry Union(Geometry rhs)
        {
            return Enclosure().Union(rhs);
        }

        public override Geometry SymmetricDifference(Geometry rhs)
        {
            return Enclosure().SymmetricDifference(rhs);
        }

        public override Geometry Buffer(double d)
        {
            throw new NotSupportedException();
        }

        public override int Equals(Geometry rhs)
        {
            // Checks run in order: the base comparison, then rhs converted to this SRID, then the
            // exact location and vectors, and finally the image bytes. ImageData may run the
            // converter for either side.
            if (base.Equals(rhs) == 0)
                return 0;
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs as Image3D is not Image3D img)
                return 0;
            if (_Location != img._Location)
                return 0;
            if (_Vx != img._Vx)
                return 0;
            if (_Vy != img._Vy)
                return 0;
            byte[] myBytes = ImageData;
            byte[] otherBytes = img.ImageData;
            // Null bytes match only null bytes; otherwise the arrays must be equal element by
            // element.
            if (myBytes is null ? otherBytes is not null : otherBytes is null || !System.Linq.Enumerable.SequenceEqual(myBytes, otherBytes))
                return 0;
            return 1;
        }

        public override int Disjoint(Geometry rhs)
        {
            return base.Disjoint(rhs);
        }

        public override int Touches(Geometry rhs)
        {
            return base.Touches(rhs);
        }

        public override int Within(Geometry rhs)
        {
            return base.Within(rhs);
        }

        public override int Overlaps(Geometry rhs)
        {
            return base.Overlaps(rhs);
        }

        public override int Crosses(Geometry rhs)
        {
            return base.Crosses(rhs);
        }

        public override int Intersects(Geometry rhs)
        {
            return Enclosure().Intersects(rhs);
        }

        public override int Contains(Geometry rhs)
        {
            return Enclosure().Contains(rhs);
        }

        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }

        public override string Relation(Geometry rhs)
        {
            return Enclosure().Relation(rhs);
        }

        public override double Distance(Geometry rhs)
        {
            return Enclosure().Distance(rhs);
        }

        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                // The order here is location, +Vx, +Vy, +Vx+Vy, which differs from the ring order
                // used by ExteriorRing.
                yield return _Location;
                yield return _Location + _Vx;
                yield return _Location + _Vy;
                yield return _Location + _Vx + _Vy;
            }
        }

        public override Geometry TransformCoordinates(int newSrid)
        {
            // When the SRID already matches, this instance itself is returned rather than a copy.
            if (_SRID == newSrid)
                return this;
            LineStringZ ls=Boundary() as LineStringZ;
            ls.SRID=SRID;
            // Only ring points 0, 1 and 3 are used, so the result is the parallelogram through
            // those three transformed corners; transformed point 2 is ignored.
            ls = ls.TransformCoordinates(newSrid) as LineStringZ;
            Image3D res = Clone() as Image3D;
            res.SRID = newSrid;
            res._Location = ls[0];
            res._Vx = ls[1] - ls[0];
            res._Vy = ls[3] - ls[0];
            return res;
        }

        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (_SRID == newSrid)
                return;
            LineStringZ ls = Boundary() as LineStringZ;
            ls.SRID = SRID;
            ls.TransformCoordinatesInPlace(newSrid);
            // The SRID is changed only after the ring has been converted from the old one.
            SRID = newSrid;
            _Location = ls[0];
            _Vx = ls[1] - ls[0];
            _Vy = ls[3] - ls[0];
            MakeDirty();
            _Surface3D = null;
        }

        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            // The ring carries this SRID so that the transformation starts from the current
            // system.
            LineStringZ ls = Boundary() as LineStringZ;
            ls.SRID = SRID;
            ls = ls.TransformCoordinateSystem(tx) as LineStringZ;
            Image3D res = Clone() as Image3D;
            res._Location = ls[0];
            res._Vx = ls[1] - ls[0];
            res._Vy = ls[3] - ls[0];
            return MakeSame(res);
        }

        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            LineStringZ ls = Boundary() as LineStringZ;
            ls.SRID = SRID;
            ls.TransformCoordinateSystemInPlace(tx);
            _Location = ls[0];
            _Vx = ls[1] - ls[0];
            _Vy = ls[3] - ls[0];
            MakeDirty();
            _Surface3D = null;
        }

        public Image3D CanonicalForm()
        {
            return this;
        }

        /// <summary>
        /// The corners are set through the property setters, and
        /// ImageFormatGuard.LoadFile(storeFormat) runs before the file is read. Width and height
        /// stay -1 until a converter loads the image.
        /// </summary>
        public static Image3D LoadImage(string storeFormat, SPoint3D location, SPoint3D vx, SPoint3D vy, string path, int srid)
        { 
            Image3D k = new Image3D() { BasePoint3D = location, Vx3D = vx, Vy3D = vy, SRID = srid };
            ImageFormatGuard.LoadFile(storeFormat);
            k._Data=File.ReadAllBytes(path);
            k._ImageType = storeFormat;
            k.MakeDirty();
            return k;
        }

        public delegate void ImageToBufferDelegate(ref object image, ref byte[] buffer, ref string format, ref int width, ref int height);

        public object Image
        {
            get
            {
                // Reading Image may decode the bytes and, on success, release them.
                EnsureImageLoaded();
                return _Image;
            }
            set
            {
                _Image = value;
            }
        }

        // If the image has not yet been materialized from the serialized data,
        // use the registered converter (ImageToBufferConverter[0]) to produce
        // the image object; a successful conversion releases the raw bytes.
        private void EnsureImageLoaded()
        {
            if (_Image is null && ImageToBufferConverter[0] is not null)
            {
                ImageToBufferConverter[0](ref _Image, ref _Data, ref _ImageType, ref _Width, ref _Height);
                if (_Image is not null)
                    _Data = null;
            }
        }

        public void Dispose()
        {
            // Only the decoded object is disposed; if bytes are still held, a registered converter
            // can later decode again.
            if (_Image is IDisposable d)
            {
                d.Dispose();
                _Image = null;
            }
        }

        // Project2D drops the Z component of the location and edge vectors
        // (SPoint3D.Project) and carries the same image across.
        public override Geometry Project2D()
        {
            Image2D res = new Image2D();
            res.BasePoint = BasePoint3D.Project();
            res.Vx = _Vx.Project();
            res.Vy = _Vy.Project();
            // ImageData must be read before Image: the Image getter may decode and then release
            // this instance's bytes, after which ImageData would have to encode again.
            res.ImageData = ImageData;
            res.Image = Image;
            res.ImageType = ImageType;
            res.ImageWidth = ImageWidth;
            res.ImageHeight = ImageHeight;
            return MakeSame(res);
        }

        public int EditableVertexCount
        {
            get
            {
                // The location and the two corners adjacent to it are editable; the fourth corner
                // follows from them.
                return 3;
            }
        }

        public SPoint3D GetEditableVertex(int index)
        {
            switch (index)
            {
                case 0:
                    return _Location;
                case 1:
                    return _Location + _Vx;
                case 2:
                    return _Location + _Vy;
            }
            // An index outside 0..2 returns a default point instead of throwing.
            return default(SPoint3D);
        }

        public bool SetEditableVertex(SPoint3D val, int index)
        {
            switch (index)
            {
                case 0:
                    // Moving vertex 0 keeps both vectors, so the whole parallelogram is
                    // translated.
                    BasePoint3D=val;
                    return true;
                case 1:
                    // Vertices 1 and 2 are set relative to the current location: with location
                    // (1,1,0), setting vertex 1 to (5,1,0) gives Vx (4,0,0).
                    Vx3D=val-BasePoint3D;
                    return true;
                case 2:
                    Vy3D=val-BasePoint3D;
                    return true;
            }
            return false;
        }

        public bool DeleteEditableVertex(int index)
        {
            return false; // Can't delete vertices in this geometry
        }

        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            return false; // Can't insert vertices into this geometry
        }

        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            return false; // Can't insert vertices into this geometry
        }

        // "Location file" text: the location point and the two edge vectors,
        // one per line.
        public string LocationFileText()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(_Location.ToString());
            sb.Append("\r\n");
            sb.Append(_Vx.ToString());
            sb.Append("\r\n");
            sb.Append(_Vy.ToString());
            sb.Append("\r\n");
            return sb.ToString();
        }

        // Register the affine image coordinate system (origin _Location with
        // axis vectors _Vx and _Vy) to a 3-dimensional affine system defined by
        // the three points pts. The three points must be in the same order as
        // the points in imgPts which give the corresponding coordinates in the
        // image's current coordinate system.
        public bool Register(SPoint2D[] imgPts, SPoint3D[] pts)
        {
            // This builds a 9×9 system with unknowns sol[0..2] for the location, sol[3..5] for Vx
            // and sol[6..8] for Vy. Row 3n+k states location_k + x_n·Vx_k + y_n·Vy_k = pts[n]_k,
            // and both arrays need at least three entries. Image points (0,0), (1,0) and (0,1)
            // give location = pts[0], Vx = pts[1]-pts[0] and Vy = pts[2]-pts[0].
            int n;
            SparseArray<int, double> sol = new SparseArray<int, double>();
            Sparse2DMatrix<int, int, double> A = new Sparse2DMatrix<int, int, double>();
            int i;
            SparseArray<int, double> b = new SparseArray<int, double>();
            for(n=0;n<3;n++)
            {
                A[3 * n, 0] = 1;
                A[3 * n + 1, 1] = 1;
                A[3 * n + 2, 2] = 1;
                A[3 * n, 3] = imgPts[n].X;
                A[3 * n + 1, 4] = imgPts[n].X;
                A[3 * n + 2, 5] = imgPts[n].X;
                A[3 * n, 6] = imgPts[n].Y;
                A[3 * n + 1, 7] = imgPts[n].Y;
                A[3 * n + 2, 8] = imgPts[n].Y;
            }
            for(i=0;i<3;i++)
            {
                b[3 * i] = pts[i].X;
                b[3 * i + 1] = pts[i].Y;
                b[3 * i + 2] = pts[i].Z;
            }
            // A nonzero solver result is treated as failure; the geometry is returned unchanged
            // with false.
            if (LinearSolver.PseudoInverse(9, A, b, sol) != 0)
                return false;
            _Location = new SPoint3D(sol[0], sol[1], sol[2]);
            _Vx = new SPoint3D(sol[3], sol[4], sol[5]);
            _Vy = new SPoint3D(sol[6], sol[7], sol[8]);
            MakeDirty();
            _Surface3D = null;
            return true;
        }

        public SPoint2D ImageCoordinates(SPoint3D input, SPoint3D vx)
        {
            SparseArray<int, double> sol = new SparseArray<int, double>();
            // Solves a 3×3 system built from _Vx, _Vy and the caller's vx against input -
            // _Location. The first two components are returned and the third is discarded;
            // SPoint2D.Null is returned when the solver fails. With location at the origin, Vx
            // (2,0,0), Vy (0,2,0), vx (0,0,1) and input (1,1,5), the result is (0.5,0.5).
            if (LinearSolver.PseudoInverse(3, Sparse2DMatrix<int, int, double>.From(new IEnumerable<double>[] { _Vx, _Vy, vx }), SparseArray<int, double>.From(input - _Location), sol) != 0)
                return SPoint2D.Null;
            return new SPoint2D(sol[0], sol[1]);
        }
    }
}
