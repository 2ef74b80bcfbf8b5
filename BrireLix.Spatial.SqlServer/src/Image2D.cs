using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Permissions;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Represents a parallelogram embedded in 2-space with an underlying bitmap
	/// on top. The image may optionally be defined in 3-space, it is projected
	/// into 2-space when used in combination with 2D geometry.
	/// </summary>
	[Serializable()]
	public sealed partial class Image2D: BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable
	{
		protected byte[] _Data;

		protected SPoint2D _Location;

		protected SPoint2D _Vx;

		protected SPoint2D _Vy;

		private TinZ _Surface3D;

		private string _ImageType = "";

		private int _Width = -1;

		private int _Height = -1;

		public Image2D() :
			base()
		{
		}
		/// <summary>
		/// Explicity defined delegates for where the bitmap inside the Image is
		/// not in a format that can be processed by the underlying geoemtry types
		/// this delegate converts the Image instance into a buffer containing suitable
		/// data for the underlying geometry to process or returns null indicating that
		/// its output is the same as its itnput.
		/// </summary>

		public delegate void ImageToBufferDelegate(ref Object image, ref byte[] buffer, ref string format, ref int width, ref int height);

		/// <summary>
		/// When the image is loaded from the database this pointer is not used
		/// to convert a stream of bytes into an instance of Image (for example)
		/// but stays that way until the user accesses the image in some way.
		/// This property checks to see if it is still lazily defined from the
		/// database and converts it using the delegate if necessary.
		/// </summary>

		public override byte[] ImageData
		{
			get
			{
				if (_Data != null)
					return _Data;

				// Without a picture object or a registered converter there is nothing to convert,
				// so the getter returns null instead of throwing.
				if (_Image == null || ImageToBufferConverter[0] == null)
					return null;

				byte[] b = null;
				// The converted buffer is returned but not stored in _Data, so each read repeats
				// the conversion; the converter may also update type, width and height through the
				// refs.
				ImageToBufferConverter[0](ref _Image, ref b, ref _ImageType, ref _Width, ref _Height);

				return b;
			}
			// Setting raw bytes discards any decoded picture so the two forms cannot disagree.
			set { _Data = value; _Image = null;	 }
		}

		/// <summary>
		/// Returns the base point of the 2D bitmap in the 3D plane.
		/// <para>The V vectors are will, as such, not be inclined in any direction as they're only being projected onto the Z plane</para>
		/// </summary>
		public override SPoint3D UnderlyingPoint
		{
			get { return _Location.Project3D(); }
		}


		public override string ImageType
		{
			get
			{
				// An empty type string marks the type as not yet known, which triggers a load
				// through the converter.
				if (_ImageType == "")
					LoadImageBuffer();

				return _ImageType;
			}
			set { _ImageType = value; }
		}

		/// <summary>
		/// A single shared slot that the hosting code fills in; every instance in the process uses
		/// the same converter, and a null slot disables all conversion.
		/// </summary>
		public static readonly ImageToBufferDelegate[] ImageToBufferConverter = new ImageToBufferDelegate[1];

		public override SPoint2D BasePoint
		{
			get { return _Location; }
			set { _Location = value; _Surface3D = null; MakeDirty(); }
		}

		public override SPoint2D Vx
		{
			get { return _Vx; }
			set { _Vx = value; _Surface3D = null; MakeDirty(); }
		}

		public override SPoint2D Vy
		{
			get { return _Vy; }
			set { _Vy = value; _Surface3D = null; MakeDirty(); }
		}

		/// <summary>
		/// Width of the 2D Bitmap when defined.
		/// </summary>
		public override int ImageWidth
		{
			get
			{
				// -1 marks the size as not yet known; it is reset to -1 by FromString and filled
				// from the stream by ReadOGC.
				if (_Width == -1)
					LoadImageBuffer();

				return _Width;
			}
			set
			{
				_Width = value;
			}
		}

		/// <summary>
		/// Height of the 2D Bitmap when defined.
		/// </summary>
		public override int ImageHeight
		{
			get
			{
				if (_Height == -1)
					LoadImageBuffer();

				return _Height;
			}
			set
			{
				_Height = value;
			}
		}

		/// <summary>
		/// Dimension of this instance, 2 when it covers a nonzero area, otherwise 0
		/// </summary>
		public override int Dimension
		{
			get
			{
				// A degenerate parallelogram, e.g. Vx=(2,0) and Vy=(4,0), has area 0 and reports
				// dimension 0.
				return (Area()  > 0.0) ? 2 : 0;
			}
		}

		/// <summary>
		/// Indicates whether the instance is empty, never
		/// </summary>
		/// <returns>0</returns>

		public override int IsEmpty()
		{
			return 0;
		}

		/// <summary>
		/// Indicates whether or not an image instance is simple, i.e. it has
		/// no self intersection, always 1
		/// </summary>
		/// <returns>1</returns>
		public override int IsSimple()
		{
			return 1;
		}

		/// <summary>
		/// Returns the area of the Image, note that it may be defined in a 3-space but need not be projected into a dimensionally smaller space.
		/// It may be desirable to transform the image to a projected view and then follow with area calculations.
		/// </summary>
		/// <returns></returns>
		public override double Area()
		{
			// Absolute value of the 2D cross product; Vx=(3,0), Vy=(1,2) gives |3*2-0*1| = 6
			// regardless of corner order.
			return Math.Abs(_Vx.X * _Vy.Y - _Vx.Y * _Vy.X);
		}

		public override Geometry Centroid()
		{
			// The centre of a parallelogram is the base point plus half of each side vector.
			return new PointZ((_Location + _Vx / 2.0 + _Vy / 2.0).Project3D()) { SRID = _SRID };
		}

		public override Geometry PointOnSurface()
		{
			return new Point(_Location) { SRID = this.SRID };

		}

		/// <summary>
		/// Geometry type specifier
		/// </summary>
		public override GeometryTypeCode GeometryCode
		{
			get { return GeometryTypeCode.IMAGE2D; }
		}

		/// <summary>
		/// Return the extent of the Image in 2-space as a LineString with five points.
		/// 
		/// </summary>
		/// <returns></returns>

		public LineString ExteriorRing()
		{
			// Corners go base, base+Vx, base+Vx+Vy, base+Vy and back to base; the
			// coordinate-system transforms rely on index 0, 1 and 3 of this order.
			return new LineString(new SPoint2D[] { _Location, _Location + _Vx, _Location + _Vx + _Vy, _Location + Vy, _Location}) { SRID = _SRID };
		}

		/// <summary>
		/// Present the maximum extent occupied by the Image2D in 2-space as a Polygon instance
		/// </summary>
		/// <returns>A Polygon instance for geometry operations</returns>

		public Polygon Enclosure()
		{
			return new Polygon(new LineString[] { new LineString(new SPoint2D[] { _Location, _Location + _Vx, _Location + _Vx + _Vy, _Location + Vy, _Location }) }) { SRID = _SRID };
		}

		public override void Read(BinaryReader rr)
		{
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
			this.ReadOGC(r);
			r.ReadAttributes(this);
		}

		/// <summary>
		/// Load this feature up from an OGC stream
		/// </summary>
		/// <param name="r">a OGCBinaryReader open on an OGC bitstream ready for this class to read from</param>

		public override void ReadOGC(OGCBinaryReader r)
		{
			// Cached surface and picture are dropped first so nothing built from the previous
			// geometry or bytes survives the read.
			_Surface3D = null;
			MakeDirty();
			_Image = null;
			// The field order below must match WriteOGC exactly: type string, width, height, base
			// point, Vx, Vy, then a byte count and the bytes.
			r.ExpectGeometryTypeCode(GeometryTypeCode.IMAGE2D);
			_ImageType = r.ReadString();
			_Width = r.ReadInt32();
			_Height = r.ReadInt32();
			_Location.X = r.ReadDouble();
			_Location.Y = r.ReadDouble();
			_Vx.X = r.ReadDouble();
			_Vx.Y = r.ReadDouble();
			_Vy.X = r.ReadDouble();
			_Vy.Y = r.ReadDouble();
			// A zero length means the record carries no bytes; _Data is left null rather than an
			// empty array, matching what WriteOGC emits for a null buffer.
			int n = r.ReadInt32();
			if (n == 0)
			{
				_Data = null;
				return;
			}
			_Data = r.ReadBytes(n);
		}
		public override void Write(BinaryWriter ww)
		{
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			this.WriteOGC(w);
			w.WriteAttributes(this);
		}
		/// <summary>
		/// Save this Image up into an output OGC binary stream
		/// </summary>
		/// <param name="w">An OGCBinaryWriter instance properly prepared for writing binary data</param>
		/// 
		public override void WriteOGC(OGCBinaryWriter w)
		{
			w.WriteGeometryTypeCode(GeometryTypeCode.IMAGE2D);
			w.Write(_ImageType);
			w.Write(_Width);
			w.Write(_Height);
			w.Write(_Location.X);
			w.Write(_Location.Y);
			w.Write(_Vx.X);
			w.Write(_Vx.Y);
			w.Write(_Vy.X);
			w.Write(_Vy.Y);

			if(_Data == null && _Image != null)
			{

				if(ImageToBufferConverter[0] != null)
				{
					// When only the decoded picture object exists, the converter fills _Data here,
					// so after this write the bytes are cached and later writes take the plain
					// path below.
					ImageToBufferConverter[0](ref _Image,ref _Data, ref _ImageType, ref _Width, ref _Height);
                    w.Write(_Data == null ? 0 : _Data.GetLength(0));
					if(_Data != null)
						w.Write(_Data);
					return;
				}

				// With a picture object but no converter registered, the record is written with a
				// zero length, so reading it back gives no bytes and IsNull becomes true.
				w.Write(0);
				return;
			}
			if(_Data == null)
			{
				w.Write(0);
				return;
			}

			w.Write(_Data.GetLength(0));
			w.Write(_Data);
		}

		public override bool IsNull
		{
			get
			{
				return _Data == null && _Image == null;
			}
		}

		static private byte HexDigitValue(char c)
		{
			switch(c)
			{
				case '0': // 0
					return (byte) 0;
				case '1': // 1
					return (byte) 1;
				case '2': // 2
					return (byte) 2;
				case '3': // 3
					return (byte) 3;
				case '4': // 4
					return (byte) 4;
				case '5': // 5
					return (byte) 5;
				case '6': // 6
					return (byte) 6;
				case '7': // 7
					return (byte) 7;
				case '8': // 8
					return (byte) 8;
				case '9': // 9
					return (byte) 9;
				case 'a':
				case 'A': // A
				return (byte) 10;
				case 'b':
				case 'B': // B
					return (byte) 11;
				case 'c':
				case 'C': // C
					return (byte) 12;
				case 'd':
				case 'D': // D
					return (byte) 13;
				case 'e':
				case 'E': // E
					return (byte) 14;
				case 'f':
				case 'F': // F
					return (byte) 15;
			}
			return (byte) 0;
		}

		public override void FromString(StringParser sp)
		{
			if(!sp.PassGeoCode(GeometryType))
				throw new SpatialVUException("Expected '"+GeometryType+"' in Image2D representation");
			if(!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after '"+GeometryType+"' in Image2D representation");
			if(!_Location.FromString(sp))
				throw new SpatialVUException("Expected location coordinates after ( in Image2D representation");
			if(!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after location coordinates in Image2D representation");
			if(!_Vx.FromString(sp))
				throw new SpatialVUException("Expected two coordinates of the X vector after , in Image2D representation");
			if(!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after X vector coordinates in Image2D representation");
			if(!_Vy.FromString(sp))
				throw new SpatialVUException("Expected two coordinates of the Y vector after , in Image2D representation");
			if(!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after Y vector coordinates in Image2D representation");

			// Text form carries only geometry, so picture, size and type are reset to their
			// "unknown" markers and any cached surface is dropped.
			_Image = null;
			_Width = -1;
			_Height = -1;
			_ImageType = "";
			MakeDirty();
			_Surface3D = null;
		}

		public override void ToStringBuilder(StringBuilder sb)
		{
			sb.Append(GeometryType+"(");
			_Location.ToStringBuilder(sb," ");
			sb.Append(',');
			_Vx.ToStringBuilder(sb," ");
			sb.Append(',');
			_Vy.ToStringBuilder(sb," ");
			// Picture bytes are never written as text, so parsing this output gives back the
			// geometry only.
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

		/// <summary>
		/// Create an Image instance from its string representation
		/// </summary>
		/// <param name="s">An image string representation</param>

		static public Image2D Parse(string s)
		{
			StringParser sp = new StringParser(s);
			Image2D i = new Image2D();
			i.FromString(sp);
			return i;
		}

		/// <summary>
		/// Return a copy of this Image
		/// </summary>
		/// <returns>An Image2D instance identical to the original</returns>

		public override Geometry Clone()
		{
			Image2D i = new Image2D();

			i._ImageType = _ImageType;
			// Raw bytes are copied, while a decoded picture object is shared between the original
			// and the clone.
			if(_Data != null)
				i._Data = (byte[]) _Data.Clone();
			else if(_Image != null)
				i._Image = _Image; // same reference

			i._Location = _Location;
			i._Vx = _Vx;
			i._Vy = _Vy;
			i._Width = _Width;
			i._Height = _Height;
			i._ImageType = _ImageType;

			return this.MakeSame(i);
		}

		/// <summary>
		/// Returns a new, default constructed Image2D instance
		/// </summary>
		static public Image2D Null
		{
			get
			{
				return new Image2D();
			}
		}

		/// <summary>
		/// Computes the bounds of the Image2D instance from its four corners
		/// </summary>
		/// <returns></returns>

		public override bool ComputeBounds()
		{
			// Bounds start empty and take all four corners, since skewed or negative vectors can
			// put any corner at an extreme.
			_Bounds.Empty = true;
			_Bounds = _Bounds.UnionPoint(_Location.Project3D());
			_Bounds = _Bounds.UnionPoint((_Location+_Vx).Project3D());
			_Bounds = _Bounds.UnionPoint((_Location+_Vy).Project3D());
			_Bounds = _Bounds.UnionPoint((_Location+_Vx+_Vy).Project3D());
			return ! _Bounds.Empty;
		}

		public override Geometry Boundary()
		{
			return this.ExteriorRing();
		}

		public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
		{
			HookList l = new HookList();

			// The outline is tried first; only when no edge is within tolerance is the filled
			// surface tried.
			if(Boundary().Hook(px,py,tx,tolerance,l))
			{
				list.Add(new HookDescriptor(this,l[0].Distance,l[0].HookPosition));
				return true;
			}

			bool v = ToSurface3D().Hook(px,py,tx,tolerance,l);

			if(v)
			{
				list.Add(new HookDescriptor(this,l[0].Distance,l[0].HookPosition));
			}
			return v;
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
				if(_Surface3D != null)
					_Surface3D.Highlighted = value;
			}
		}

		/// <summary>
		/// Transform this instance through an affine transformation, altering its values
		/// </summary>
		/// <param name="tx">Affine transformation to apply</param>
		/// 
		public override void TransformInPlace(AffineTransform tx)
		{
			// Three corners are transformed rather than the vectors, so the vectors pick up
			// translation correctly; an affine map keeps the fourth corner consistent.
			SPoint2D l,x,y;
			l = tx.Apply2D(_Location);
			x = tx.Apply2D(_Location+_Vx);
			y = tx.Apply2D(_Location+_Vy);
			_Location = l;
			_Vx = x-l;
			_Vy = y-l;
			_Surface3D = null;
			MakeDirty();
		}

		/// <summary>
		/// Transform an instance, returning a new transformed instance
		/// </summary>
		/// <param name="tx">Transformation to apply</param>
		/// <returns>A transformed instance</returns>

		public override Geometry Transform(AffineTransform tx)
		{
			Geometry g = Clone();
			g.TransformInPlace(tx);
			return g.BaseObject();
		}

		/// <summary>
		/// Test whether a point lies inside the bounds of the Image2D instance
		/// </summary>
		/// <param name="pt">Point to test</param>
		/// <returns>true if inside</returns>

		public bool PointInside(SPoint2D pt)
		{
			if(! this.ExteriorRing().PointInside(pt))
				return false;

			return true;
		}

		public TinZ ToSurface3D()
		{
			try
			{
				// The triangulated surface is built once and cached; position changes clear
				// the cache, so it is rebuilt here after a change.
				if(_Surface3D == null)
					_Surface3D = this.MakeSame(BuildTriangulatedSurface()) as TinZ;
			}
			catch(SpatialVUException)
			{
				// A failure while building yields an empty surface, so hooking simply finds
				// nothing instead of throwing.
				_Surface3D = new TinZ();
			}
			return _Surface3D;
		}

		private TinZ BuildTriangulatedSurface()
		{
            TinZ t = new TinZ();

			SPoint2D p = _Location+_Vx;
			// The two facets split the parallelogram along the diagonal from base to base+Vx+Vy.
			t.AddFacet( p.Project3D(), _Location.Project3D(), (_Location+_Vx+_Vy).Project3D() );

			p = _Location+_Vx+_Vy;
			t.AddFacet( p.Project3D(), _Location.Project3D(), (_Location+_Vy).Project3D() );

			return t;
		}

		#region Operations

		public override Geometry Intersection(Geometry rhs)
		{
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

		public override Geometry ConvexHull()
		{
			Geometry l = GeometryOps.ConvexHullAsPolyFromEnumerator(Vertices2D, 0.0, 6);
			return this.MakeSame(l);
		}
		
		public override int Equals(Geometry rhs)
		{
			if(base.Equals(rhs) == 0)
				return 0;

            // Domain check

            rhs = rhs.TransformCoordinates(SRID);
            // After conversion into this SRID, anything that is not an Image2D compares unequal.
            Image2D i = rhs as Image2D;

            if (i == null)
                return 0;

            // Attribute check

            if (_Location != i._Location)
                return 0;
            if (_Vx != i._Vx)
                return 0;
            if (_Vy != i._Vy)
                return 0;
            // Bytes match when both are null, the same array, or equal element by element; a
            // decoded picture alone is not compared.
            if (!(_Data == i._Data || (_Data != null && i._Data != null && _Data.SequenceEqual(i._Data))))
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

        #endregion
        #region CoordTXC

		/// <summary>
		/// Generate a transformed version of the instance coordinates using a coordinate transformation instance.
		/// The method warps the coordinates of the instance using the coordinate transformation instance.
		/// </summary>
		/// <param name="tx">A coordinate transformation instance</param>
		/// <returns>A new transformed object</returns>
		/// 
		public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			// Only corners 0, 1 and 3 are read back, so a non-linear reprojection that bends the
			// far corner is dropped and the result stays a parallelogram.
			LineString l = Boundary() as LineString;
			l.SRID = this.SRID;
			l = l.TransformCoordinateSystem(tx) as LineString;

			Image2D i = Clone() as Image2D;
			i._Location = l[0];
			i._Vx = l[1]-l[0];
			i._Vy = l[3]-l[0];

			return this.MakeSame(i);
		}

		/// <summary>
		/// Transform the coordinates of this instance in-place from one spatial reference to
		/// another, uses a CoordinateTransfromation instance under the hood to implement this.
		/// </summary>
		/// <param name="tx">A coordinate transformation instance</param>
		/// 
		public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
		{
			LineString l = Boundary() as LineString;
			l.SRID = this.SRID;
			l.TransformCoordinateSystemInPlace(tx);
			_Location = l[0];
			_Vx = l[1]-l[0];
			_Vy = l[3]-l[0];
			_Surface3D = null;
			MakeDirty();
		}

        /// <summary>
        /// Transform the coordinates of this object into another SPatial Reference, the target SRID MUST be referenced
        /// using the SRID parameter, this is the Well Known Text SRID that stands for the SR instance that is used.
        /// Returns a transformed copy, or this instance when the SRID is unchanged.
        /// </summary>
        /// <param name="newSrid">SRID of the target CRS</param>
        public override Geometry TransformCoordinates(Int32 newSrid)
        {
            // Same SRID returns this instance itself, not a copy.
            if (_SRID == newSrid)
                return this;

            LineString l = Boundary() as LineString;
            l.SRID = this.SRID;
            l = l.TransformCoordinates(newSrid) as LineString;

            Image2D i = Clone() as Image2D;
            i.SRID = newSrid;
            i._Location = l[0];
            i._Vx = l[1] - l[0];
            i._Vy = l[3] - l[0];

            return i;
        }

        /// <summary>
        /// Transform the coordinates of an object in-place from one spatial reference to
        /// another, uses a CoordinateTransfromation instance under the hood to implement this.
        /// </summary>
        /// <param name="newSrid">New SRID; object MUST have valid SRID; (from-SRID)</param>
        /// 
        public override void TransformCoordinatesInPlace(Int32 newSrid)
        {
            if (_SRID == newSrid)
                return;

            LineString l = Boundary() as LineString;
            l.SRID = this.SRID;
            l.TransformCoordinatesInPlace(newSrid);
            this.SRID = newSrid;
            _Location = l[0];
            _Vx = l[1] - l[0];
            _Vy = l[3] - l[0];
            _Surface3D = null;
            MakeDirty();
        }
		#endregion
		
		public Image2D CanonicalForm()
		{
			return this;
		}


		static public Image2D LoadImage(String storeFormat, SPoint2D location, SPoint2D vx, SPoint2D vy, String path, Int32 srid)
		{
			Image2D i = new Image2D()
					{
						BasePoint = location,
						Vx = vx,
						Vy = vy,
						SRID = srid,
						_Data = File.ReadAllBytes(path)
					};

			// The format is checked after the file is read, so an unreadable path fails before an
			// unsupported format does.
			ImageFormatGuard.EnsureSupported(storeFormat);

			i._ImageType = storeFormat;

			i.MakeDirty();

			return i;
		}

		private object _Image;

		public object Image 
		{
			get
			{ 
				LoadImageBuffer(); 
				return _Image;
			}
			set
			{
				_Image = value;
			}
		}

		/// <summary>
		/// The converter is called with _Image still null and the raw bytes in _Data; when it
		/// produces a picture object, the byte buffer is released so only one form is held at a
		/// time.
		/// </summary>
		void LoadImageBuffer()
		{
			if(_Image == null && ImageToBufferConverter[0] != null)
			{
				ImageToBufferConverter[0](ref _Image,
					ref _Data,
					ref _ImageType,
					ref _Width,
					ref _Height);

				if( (_Image != null) )
					_Data = null;
			}
		}

		/// <summary>
		/// If this is an Image instance, dispose of its buffers.
		/// </summary>
		
		public void Dispose()
		{
			IDisposable d = null;

			// Cannot dispose of a byte array
			d = _Image as IDisposable;
			// Only a disposable picture object is released; raw bytes and non-disposable objects
			// are kept.
			if(d != null)
			{
				d.Dispose();
				_Image = null;
			}
		}
		/// <summary>
		/// Projected geometry is returned as an Image3D
		/// </summary>
		/// <returns>An Image3D instance</returns>

		public override Geometry Project3D()
		{

			Image3D i = new Image3D();
			i.BasePoint3D = BasePoint.Project3D();
			i.Vx3D = this._Vx.Project3D();
			i.Vy3D = this._Vy.Project3D();
			i.ImageData = this.ImageData;
			i.Image = this.Image;
			i.ImageType = this.ImageType;
			i.ImageWidth = this.ImageWidth;
			i.ImageHeight = this.ImageHeight;

			return MakeSame(i);
		}

		/// <summary>
		/// Three vertices define the shape: base, base+Vx and base+Vy; the fourth corner follows
		/// and cannot be edited.
		/// </summary>
		public int EditableVertexCount
		{
			get { return 3; }
		}

		public SPoint3D GetEditableVertex(int index)
		{
			switch (index)
			{
				case 0:
					return _Location.Project3D();
				case 1:
					return (_Location + _Vx).Project3D();
				case 2:
					return (_Location + _Vy).Project3D();
				default:
					// An out-of-range index gives a default point instead of throwing.
					return new SPoint3D();
			}
		}

		public bool SetEditableVertex(SPoint3D val, int index)
		{
			switch (index)
			{
				case 0:
					BasePoint = val.Project();
					MakeDirty();
					return true;
				case 1:
					// Moving the base point through case 0 keeps Vx and Vy, so the whole image
					// shifts; cases 1 and 2 move only one corner relative to the current base.
					_Vx = val.Project() - _Location;
					_Surface3D = null;
					MakeDirty();
					return true;
				case 2:
					_Vy = val.Project() - _Location;
					_Surface3D = null;
					MakeDirty();
					return true;
				default:
					return false;
			}
		}

		public bool DeleteEditableVertex(int index)
		{
			return false;
		}

		public bool InsertEditableVertexBefore(SPoint3D val, int index)
		{
			return false;
		}

		public bool InsertEditableVertexAfter(SPoint3D val, int index)
		{
			return false;
		}

        /// <summary>
        /// World file text describing the placement of the image.
        /// </summary>
        public String WorldFileText()
        {
            // Six lines in the world file order; values are the side vectors divided by the pixel
            // counts, with Y components negated, then the upper left corner (base point plus Vy),
            // and lines are separated by CR LF.
            StringBuilder sb = new StringBuilder();

            // pixel skew (rotation in y plane/2)
            sb.Append(_Vx.X / ImageWidth);
            sb.Append("\r\n");

            // pixel skew (rotation in x plane/2)
            sb.Append(-_Vx.Y / ImageWidth);
            sb.Append("\r\n");
            
            // rotation of pixels relative to y plane
            sb.Append(_Vy.X / ImageHeight);
            sb.Append("\r\n");

            // rotation of pixels relative to x plane
            sb.Append(-_Vy.Y / ImageHeight);	
            sb.Append("\r\n");

            // Upper left corner loc
            sb.Append(_Location.X + _Vy.X);
            sb.Append("\r\n");

            // upper left corner loc
            sb.Append(_Location.Y + _Vy.Y);
            sb.Append("\r\n");
            return sb.ToString();
        }
	}
}
