using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;
using System.Data;
using System.Diagnostics;
using BrireLix.Algorithms;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Class that represents a 3D grid of variable values over a rectangular, block shaped region.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed partial class GridZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IList, ITypedList, IDisposable
	{
		#region Private Fields
		private SPoint3D _Location;
		private SPoint3D _UnitVx;
		private SPoint3D _UnitVy;
		private SPoint3D _UnitVz;
		private double _VxLength;
		private double _VyLength;
		private double _VzLength;
		private SPoint3D _Vx;
		private SPoint3D _Vy;
		private SPoint3D _Vz;
		private int _NX;
		private int _NY;
		private int _NZ;
		private GridVariableList _Variables;
		private object _Image;
		private string _Name = "";
		private string _ColourVariableName = "$Colour";
		#endregion

		/// <summary>
		/// Optional handler that receives the progress in percent. Returning true cancels the operation.
		/// </summary>
		public Func<int, bool> ProgressHandler;

		/// <summary>
		/// The various choices for the way a grid is rendered.
		/// </summary>
		public enum PresentationStyles
		{
			/// <summary>'Points': Each grid cell is shown as a single point opaque point.</summary>
			Points = 0,
			/// <summary>'Lines': Each grid cell is shown as a 3D cross of lines.</summary>
			Lines = 1,
			/// <summary>'Blocks': Each grid cell is drawn with surface detail for better definition.</summary>
			Blocks = 2,
			/// <summary>'Image': Draws a heatmap image based on a numeric data field.</summary>
			Image = 3
		};

		/// <summary>
		/// Constructor.
		/// </summary>
		public GridZ()
		{
			_Variables = new GridVariableList(this);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="position">The location of one vertex of the grid.</param>
		/// <param name="vx">Vector from Position to an adjacent grid point in X.</param>
		/// <param name="vy">Vector from Position to an adjacent grid point in Y.</param>
		/// <param name="vz">Vector from Position to an adjacent grid point in Z.</param>
		/// <param name="nx">Number of points in X.</param>
		/// <param name="ny">Number of points in Y.</param>
		/// <param name="nz">Number of points in Z.</param>
		public GridZ(SPoint3D position, SPoint3D vx, SPoint3D vy, SPoint3D vz, int nx, int ny, int nz)
		{
			_Location = position;
			Vx3D = vx;
			Vy3D = vy;
			Vz3D = vz;
			_NX = nx;
			_NY = ny;
			_NZ = nz;
			_Variables = new GridVariableList(this);
		}

		#region Public Properties
		/// <summary>
		/// The name of this grid.
		/// </summary>
		public string Name { get { return _Name; } set { _Name = value; } }

		/// <summary>
		/// The name of the integer variable that acts as the colour component.
		/// </summary>
		public string ColourVariableName { get { return _ColourVariableName; } set { _ColourVariableName = value; } }

		/// <summary>
		/// A copy of the location of this object in 3D space.
		/// </summary>
		public override SPoint3D UnderlyingPoint { get { return _Location; } }

		/// <summary>
		/// The location of one vertex of the grid.
		/// Changing this value will update the bounding box.
		/// </summary>
		public override SPoint3D BasePoint3D { get { return _Location; } set { _Location = value; MakeDirty(); } }

		/// <summary>
		/// Spatial reference id.
		/// </summary>
		public override int SRID {
			get {
				return base.SRID;
			}
			set {
				base.SRID = value;
			}
		}

		/// <summary>
		/// The name of the geometry type that implements this geometry. One of 'POINT', 'LINESTRING', 'POLYGON', 
		/// 'GEOMETRYCOLLECTION', 'MULTIPOINT', 'MULTILINESTRING', 'MULTIPOLYGON'.
		/// </summary>
		public override string GeometryType { get { return base.GeometryType; } }

		/// <summary>
		/// Type ID of instance. 0=point, 1=line, 2=polygon, 3=collection, 4=multipoint, 5=multilinestring, 6=multipolygon
		/// </summary>
		public override int GeometryTypeID { get { return base.GeometryTypeID; } }

		/// <summary>
		/// An attributes set that indicates how to draw this object.
		/// </summary>
		public override RenderAttributesSet RenderAttributesSet { get { return base.RenderAttributesSet; } set { base.RenderAttributesSet = value; } }

		/// <summary>
		/// Unit vector of grid edges that run in the X direction from the Position property.
		/// </summary>
		public SPoint3D UnitVx { get { return _UnitVx; } }

		/// <summary>
		/// Unit vector of grid edges that run in the Y direction from the Position property.
		/// </summary>
		public SPoint3D UnitVy { get { return _UnitVy; } }

		/// <summary>
		/// Unit vector of grid edges that run in the Z direction from the Position property.
		/// </summary>
		public SPoint3D UnitVz { get { return _UnitVz; } }

		/// <summary>
		/// The length of grid edges that run in the X direction from the Position property.
		/// </summary>
		public double VxLength { get { return _VxLength; } }

		/// <summary>
		/// The length of grid edges that run in the Y direction from the Position property.
		/// </summary>
		public double VyLength { get { return _VyLength; } }

		/// <summary>
		/// The length of grid edges that run in the Z direction from the Position property.
		/// </summary>
		public double VzLength { get { return _VzLength; } }

		/// <summary>
		/// Vectors of grid edges that run from position in the X direction. Add this to the position vector to get the location of 
		/// grid points in the X direction.
		/// Changing this value will update the bounding box.
		/// </summary>
		public override SPoint3D Vx3D
		{
			get
			{
				return _Vx;
			}
			set
			{
				_Vx = value;
				_VxLength = _Vx.Length();
				// A zero-length edge vector gets a zero unit vector and a length of 1. Later
				// divisions by this length therefore stay finite, and indices along this axis
				// collapse to 0.
				if (_VxLength <= 0)
				{
					_UnitVx = new SPoint3D();
					_VxLength = 1;
				}
				else
					_UnitVx = _Vx / _VxLength;
				MakeDirty();
			}
		}

		/// <summary>
		/// Vectors of grid edges that run from position in the Y direction. Add this to the position vector to get the location of 
		/// grid points in the Y direction.
		/// Changing this value will update the bounding box.
		/// </summary>
		public override SPoint3D Vy3D
		{
			get
			{
				return _Vy;
			}
			set
			{
				_Vy = value;
				_VyLength = _Vy.Length();
				if (_VyLength <= 0)
				{
					_UnitVy = new SPoint3D();
					_VyLength = 1;
				}
				else
					_UnitVy = _Vy / _VyLength;
				MakeDirty();
			}
		}

		/// <summary>
		/// Vectors of grid edges that run from position in the Z direction. Add this to the position vector to get the location of 
		/// grid points in the Z direction.
		/// Changing this value will update the bounding box.
		/// </summary>
		public override SPoint3D Vz3D
		{
			get
			{
				return _Vz;
			}
			set
			{
				_Vz = value;
				_VzLength = _Vz.Length();
				if (_VzLength <= 0)
				{
					_UnitVz = new SPoint3D();
					_VzLength = 1;
				}
				else
					_UnitVz = _Vz / _VzLength;
				MakeDirty();
			}
		}

		/// <summary>
		/// The number of grid points in the X direction.
		/// </summary>
		public int NX
		{
			get
			{
				return _NX;
			}
			set
			{
				// The variables are resized straight after the count changes, so their storage
				// always matches NX, NY and NZ.
				_NX = value;
				MakeDirty();
				_Variables.ResizeToOwnerGrid();
			}
		}

		/// <summary>
		/// The number of grid points in the Y direction.
		/// </summary>
		public int NY
		{
			get
			{
				return _NY;
			}
			set
			{
				_NY = value;
				MakeDirty();
				_Variables.ResizeToOwnerGrid();
			}
		}

		/// <summary>
		/// The number of grid points in the Z direction.
		/// </summary>
		public int NZ
		{
			get
			{
				return _NZ;
			}
			set
			{
				_NZ = value;
				MakeDirty();
				_Variables.ResizeToOwnerGrid();
			}
		}

		/// <summary>
		/// Gives access to the grid variable list. Use the methods of GridVariableList to manipulate the var set.
		/// </summary>
		public GridVariableList Variables { get { return _Variables; } }

		/// <summary>
		/// An optional image buffer.
		/// </summary>
		public object Image { get { return _Image; } set { if (_Image is IDisposable) (_Image as IDisposable).Dispose(); _Image = value; } }

		/// <summary>
		/// An optional 3D image.
		/// </summary>
		public Geometry Image3D { get { return _Image == null ? null : new Image3D { BasePoint3D = _Location, 
			Vx3D = this.Vx3D * _NX, Vy3D = this.Vy3D * _NY, Vz3D = this.Vz3D * _NZ,
			Image = _Image }; } }
		#endregion

		/// <summary>
		/// Creates a grid from a bounding box and cell counts.
		/// </summary>
		/// <param name="bounds">Bounds in which grid is intended to operate.</param>
		/// <param name="nx">Number of cells in x-axis.</param>
		/// <param name="ny">Number of cells in y-axis.</param>
		/// <param name="nz">Number of cells in z-axis.</param>
		public void CreateFromBounds(BoundingBox bounds, int nx, int ny, int nz)
		{
			_Location = bounds.Lower;
			// Each axis is divided evenly. For example, a width of 100 with nx = 4 gives cells 25
			// units wide.
			Vx3D = new SPoint3D(bounds.Width() / nx, 0, 0);
			Vy3D = new SPoint3D(0, bounds.Height() / ny, 0);
			Vz3D = new SPoint3D(0, 0, bounds.Depth() / nz);
			// The count fields are written directly, so ResizeToOwnerGrid does not run here.
			// Variables keep their earlier sizes.
			_NX = nx;
			_NY = ny;
			_NZ = nz;
		}

		/// <summary>
		/// Creates a horizontal plane for a 3D grid derived from the bounds and the specified cell size.
		/// </summary>
		/// <param name="bounds"></param>
		/// <param name="cellSize"></param>
		public void Create2DFromBoundsWithCellSize(BoundingBox bounds, double cellSize)
		{
			// Truncation drops any remainder. For example, a width of 10 with a cell size of 3
			// gives 3 cells covering 9 units.
			int nx = (int)(bounds.Width() / cellSize), ny = (int)(bounds.Height() / cellSize);
			if (nx * ny > 100000000)
				throw new ProcessingException("Cell size is too small for grid");
			//this is as much to do with graphics limitations as anything else so there is no need for a prop constant
			_Location = bounds.Lower;
			// The plane is set at z = 0, and a zero Vz with NZ = 1 makes the grid flat.
			_Location.Z = 0;
			Vx3D = new SPoint3D(cellSize, 0, 0);
			Vy3D = new SPoint3D(0, cellSize, 0);
			Vz3D = new SPoint3D(0, 0, 0);
			_NX = nx;
			_NY = ny;
			_NZ = 1;
		}

		/// <summary>
		/// Creates a grid from the specified cell size in all dimensions.
		/// </summary>
		/// <param name="bounds">Bounds in which grid is intended to operate.</param>
		/// <param name="cellSize">The size of a cell in all dimensions.</param>
		public void CreateFromBoundsWithCellSize(BoundingBox bounds, double cellSize)
		{
			int nx = (int)(bounds.Width() / cellSize), ny = (int)(bounds.Height() / cellSize), nz = (int)(bounds.Depth() / cellSize);
			if (nx * ny * nz > 100000000)
				throw new ProcessingException("Cell size is too small for grid");
			//this is as much to do with graphics limitations as anything else so there is no need for a prop constant
			_Location = bounds.Lower;
			Vx3D = new SPoint3D(cellSize, 0, 0);
			Vy3D = new SPoint3D(0, cellSize, 0);
			Vz3D = new SPoint3D(0, 0, cellSize);
			_NX = nx;
			_NY = ny;
			_NZ = nz;
		}

		/// <summary>
		/// The topological dimension of the object, used as a coefficient in many formulas.
		/// </summary>
		public override int Dimension
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// Returns 1 is the object is empty. Empty objects are generally 0 length, 0 area, etc.
		/// </summary>
		/// <returns>1 if object contains no geometry, 0 otherwise.</returns>
		public override int IsEmpty()
		{
			// A grid counts as empty only when all three counts are zero.
			return this._NX == 0 && this._NY == 0 && this._NZ == 0 ? 1 : 0;
		}

		/// <summary>
		/// Returns 1 if the geometry has any anomalous points such as tangents or self intersections. For our purposes this
		/// rule is always true unless the geometry is empty.
		/// </summary>
		/// <returns>1 if the geometry is simple, 0 otherwise.</returns>
		public override int IsSimple()
		{
			// we do not check for specific conditions here.
			return 1;
		}

		/// <summary>
		/// Returns the area of the surface if it has non-zero dimension, mm^2, 0.0 for non-zero length. Area is always
		/// measured in millemters.
		/// </summary>
		/// <returns>The area of the block, may be 0 for zero depth data.</returns>
		public override double Area()
		{
			//reports the block surface area
			return
				2 * this._NX * this._NY * (this._Vx * this._Vy).Length() +
				2 * this._NX * this._NZ * (this._Vx * this._Vz).Length() +
				2 * this._NY * this._NZ * (this._Vy * this._Vz).Length();
		}

		/// <summary>
		/// The centroid of the set of points.
		/// </summary>
		/// <returns>The center point of the grid as a Point object.</returns>
		public override Geometry Centroid()
		{
			//can't just return the point as we might be asked to transform the grid at some point
			//the corner of the grid is not the centroid
			return new PointZ( this._Location + this._Vx * _NX / 2
				 + this._Vy * _NY / 2 + this._Vz * _NZ / 2) { SRID = _SRID };
		}

		/// <summary>
		/// Integer value of the geometry as a BrireLix enumerated value.
		/// </summary>
		public override GeometryTypeCode GeometryCode { get { return GeometryTypeCode.GRID_Z; } }


		/// <summary>
		/// Returns a 3D tin that is the enclosure of the grid. This is not necessarily a simple 
		/// cube and may represent the edges of a parallelepiped, however not always since
		/// grid axis might be skewed.
		/// </summary>
		/// <returns>A 3D geometry.</returns>
		public TinZ Enclosure()
		{
			// The counts scale the edge vectors, so the box spans the whole grid from its corner.
			return MakeSame(new Box3D(_Location, _Vx * _NX, _Vy * _NY, _Vz * _NZ)) as TinZ;
		}

		#region IO
		/// <summary>
		/// Constructor. Reads this object from a stream in native or OGC binary form and then tries to read known attribute types from the extension part of the stream data.
		/// </summary>
		/// <param name="rr">The stream to read from.</param>
		public override void Read(BinaryReader rr)
		{
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
			this.ReadOGC(r);
			r.ReadAttributes(this);
		}

		/// <summary>
		/// Read from a stream in OGC form.
		/// </summary>
		/// <param name="r">Binary reader.</param>
		public override void ReadOGC(OGCBinaryReader r)
		{
			this.MakeDirty();
			// The field order here must match WriteOGC exactly, because the stream carries no
			// field names.
			r.ExpectGeometryTypeCode(GeometryCode);
			this._Name = r.ReadString();
			this._ColourVariableName = r.ReadString();
			this._NX = r.ReadInt32();
			this._NY = r.ReadInt32();
			this._NZ = r.ReadInt32();
			this._Location.X = r.ReadDouble();
			this._Location.Y = r.ReadDouble();
			this._Location.Z = r.ReadDouble();
			this._Vx.X = r.ReadDouble();
			this._Vx.Y = r.ReadDouble();
			this._Vx.Z = r.ReadDouble();
			this._Vy.X = r.ReadDouble();
			this._Vy.Y = r.ReadDouble();
			this._Vy.Z = r.ReadDouble();
			this._Vz.X = r.ReadDouble();
			this._Vz.Y = r.ReadDouble();
			this._Vz.Z = r.ReadDouble();
			_Variables.Read(r);
		}

		/// <summary>
		/// Write an object as a binary stream with the extension data in a cocktail party of attribute data types.
		/// </summary>
		/// <param name="ww">The BinaryWriter reference to use.</param>
		public override void Write(BinaryWriter ww)
		{
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			this.WriteOGC(w);
			w.WriteAttributes(this);
		}

		/// <summary>
		/// Write it without any extension .
		/// </summary>
		/// <param name="w">The BinaryWriter reference to use.</param>
		public override void WriteOGC(OGCBinaryWriter w)
		{
			// ReadOGC reads in this exact order; the counts come before the vectors.
			w.WriteGeometryTypeCode(this.GeometryCode);
			w.Write(this._Name);
			w.Write(this._ColourVariableName);
			w.Write(this._NX);
			w.Write(this._NY);
			w.Write(this._NZ);
			w.Write(this._Location.X);
			w.Write(this._Location.Y);
			w.Write(this._Location.Z);
			w.Write(this._Vx.X);
			w.Write(this._Vx.Y);
			w.Write(this._Vx.Z);
			w.Write(this._Vy.X);
			w.Write(this._Vy.Y);
			w.Write(this._Vy.Z);
			w.Write(this._Vz.X);
			w.Write(this._Vz.Y);
			w.Write(this._Vz.Z);
			_Variables.Write(w);
		}

		/// <summary>
		/// Returns true if the object represents a null object. For geometries with a lot of coordinate data this is quicker
		/// than checking the length and must give the same result always.
		/// </summary>
		public override bool IsNull { get { return 0 == this._NX && this._NY == 0 && this._NZ == 0; } }

		//utility function to change an ascii character to a hexadecimal integer value
		private static byte HexDigitValue(char c)
		{
			switch (c)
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
				case 'A': case 'a': return 10;
				case 'B': case 'b': return 11;
				case 'C': case 'c': return 12;
				case 'D': case 'd': return 13;
				case 'E': case 'e': return 14;
				case 'F': case 'f': return 15;
			}
			return 0;
		}

		/// <summary>
		/// Reads the string and populates the object. Provided the string is valid the string can be anywhere within the larger parsed string and the string can contain
		/// multiple objects.
		/// Throws a ProcessingException if the data is bad. As this is meant for use by SQL Server, generates SQL Server errors that tell the user where and how
		/// the deserialisation went wrong.
		/// </summary>
		/// <param name="sp">Active string parser.</param>
		public override void FromString(StringParser sp)
		{
			if (!sp.PassGeoCode(this.GeometryType))
				throw new ProcessingException("Expected '" + this.GeometryType + "' in GridZ representation");
			if (!sp.Pass("("))
				throw new ProcessingException("Expected '(' after '" + this.GeometryType + "' in GridZ representation");

			// The text form reads the location and the three vectors, separated by commas,
			// followed by the three counts. ToStringBuilder writes the same layout.
			if (!_Location.FromString(sp))
				throw new ProcessingException("Expected location coordinates after ( in GridZ representation");

			if (!sp.Pass(","))
				throw new ProcessingException("Expected ',' after location coordinates in GridZ representation");
			if (!_Vx.FromString(sp))
				throw new ProcessingException("Expected coordinates of the X vector after , in GridZ representation");


			if (!sp.Pass(","))
				throw new ProcessingException("Expected ',' after X vector coordinates in GridZ representation");
			if (!_Vy.FromString(sp))
				throw new ProcessingException("Expected coordinates of the Y vector after , in GridZ representation");

			if (!sp.Pass(","))
				throw new ProcessingException("Expected ',' after Y vector coordinates in GridZ representation");
			if (!_Vz.FromString(sp))
				throw new ProcessingException("Expected coordinates of the Z vector after , in GridZ representation");

			if (!sp.Pass(","))
				throw new ProcessingException("Expected ',' after Z vector coordinates in GridZ representation");
			if (!sp.PassInt(ref this._NX))
				throw new ProcessingException("Expected NX as an integer in GridZ representation");
			if (!sp.Pass(","))
				throw new ProcessingException("Expected ',' after NX in GridZ representation");
			if (!sp.PassInt(ref this._NY))
				throw new ProcessingException("Expected NY as an integer in GridZ representation");
			if (!sp.Pass(","))
				throw new ProcessingException("Expected ',' after NY in GridZ representation");
			if (!sp.PassInt(ref this._NZ))
				throw new ProcessingException("Expected NZ as an integer in GridZ representation");
			if (!sp.Pass(")"))
				throw new ProcessingException("Expected ')' after NZ in GridZ representation");

			//mark points as having changed
			MakeDirty();
			return;
		}

		/// <summary>
		/// Returns this object as a string in our internal serialisation format.
		/// </summary>
		/// <param name="sb">StringBuilder to append into.</param>
		public override void ToStringBuilder(StringBuilder sb)
		{
			// Variable data is not part of this text form. Only the shape of the grid is written.
			sb.Append(this.GeometryType + "(");
			this._Location.ToStringBuilder(sb, " ");
			sb.Append(',');
			this._Vx.ToStringBuilder(sb, " ");
			sb.Append(',');
			this._Vy.ToStringBuilder(sb, " ");
			sb.Append(',');
			this._Vz.ToStringBuilder(sb, " ");
			sb.Append(',');
			sb.Append(this._NX);
			sb.Append(',');
			sb.Append(this._NY);
			sb.Append(',');
			sb.Append(this._NZ);
			sb.Append(')');
		}

		/// <summary>
		/// Returns this object as a string in our internal serialisation format.
		/// </summary>
		/// <returns>This object serialised in a string.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			this.ToStringBuilder(sb);
			return sb.ToString();
		}
		#endregion


		/// <summary>
		/// Returns the envelope (bounding box) of the object as a polygon. This may be a point or line depending on whether the object is empty,
		/// has area or just has length.
		/// </summary>
		public override Geometry Envelope
		{
			get
			{
				return Enclosure();
			}
		}

		/// <summary>
		/// Parses a grid from its string representation. Returned objects are not added to any geometry collection.
		/// </summary>
		/// <param name="s">String that represents the grid.</param>
		/// <returns>A grid with the specified location, vectors and counts.</returns>
		public static GridZ Parse(SqlString s)
		{
			StringParser sp = new StringParser(s.Value);
			GridZ c = new GridZ();
			c.FromString(sp);
			return c;
		}

		/// <summary>
		/// Override this method so that derived objects can use it to clone themselves.
		/// </summary>
		public override Geometry Clone()
		{
			GridZ l = new GridZ();
			l._Location = this._Location;
			l._Vx = this._Vx;
			l._Vy = this._Vy;
			l._Vz = this._Vz;
			l._NX = this._NX;
			l._NY = this._NY;
			l._NZ = this._NZ;
			l._Variables.CloneFrom(_Variables);
			return MakeSame(l);
		}

		/// <summary>
		/// Returns a null object of this class.
		/// </summary>
		public static GridZ Null { get { return new GridZ(); } }

		/// <summary>
		/// The bounding box of a grid needs to be calculated by looking at 8 vertex points.
		/// </summary>
		/// <returns></returns>
		public override bool ComputeBounds()
		{
			// All eight corners are unioned because skewed or negative edge vectors can put any
			// corner at the extremes.
			_Bounds.Empty = true;
			_Bounds = _Bounds.UnionPoint(_Location);
			_Bounds = _Bounds.UnionPoint(_Location + _Vx * _NX);
			_Bounds = _Bounds.UnionPoint(_Location + _Vy * _NY);
			_Bounds = _Bounds.UnionPoint(_Location + _Vx * _NX + _Vy * _NY);
			_Bounds = _Bounds.UnionPoint(_Location + _Vz * _NZ);
			_Bounds = _Bounds.UnionPoint(_Location + _Vx * _NX + _Vz * _NZ);
			_Bounds = _Bounds.UnionPoint(_Location + _Vy * _NY + _Vz * _NZ);
			_Bounds = _Bounds.UnionPoint(_Location + _Vx * _NX + _Vy * _NY + _Vz * _NZ);
			return !_Bounds.Empty;
		}

		/// <summary>
		/// Computes the rectangle of indices that enclose the 3D box.
		/// </summary>
		/// <param name="box">The box to enclose.</param>
		public void IndexBounds(BoundingBox box, out int xMin, out int yMin, out int zMin, out int xMax, out int yMax, out int zMax)
		{
			int v;
			double xd, yd, zd;
			double xMinD = double.MaxValue, yMinD = double.MaxValue, zMinD = double.MaxValue, xMaxD = double.MinValue, yMaxD = double.MinValue, zMaxD = double.MinValue;

			for (v = 0; v < 8; v++)
			{
				SPoint3D p = box.Vertex(v) - _Location;
				xd = p.Dot(_Vx);
				yd = p.Dot(_Vy);
				zd = p.Dot(_Vz);
				if (xd < xMinD) xMinD = xd;
				if (yd < yMinD) yMinD = yd;
				if (zd < zMinD) zMinD = zd;
				if (xd > xMaxD) xMaxD = xd;
				if (yd > yMaxD) yMaxD = yd;
				if (zd > zMaxD) zMaxD = zd;
			}

			xMin = (int)Math.Floor(xMinD);
			yMin = (int)Math.Floor(yMinD);
			zMin = (int)Math.Floor(zMinD);
			xMax = (int)Math.Ceiling(xMaxD);
			yMax = (int)Math.Ceiling(yMaxD);
			zMax = (int)Math.Ceiling(zMaxD);

			if (xMin < 0) xMin = 0;
			if (yMin < 0) yMin = 0;
			if (zMin < 0) zMin = 0;

			if (xMax >= _NX) xMax = _NX - 1;
			if (yMax >= _NY) yMax = _NY - 1;
			if (zMax >= _NZ) zMax = _NZ - 1;
		}

		/// <summary>
		/// Get this objects boundary. This is defined as all of the surface objects. For objects with no
		/// surface (point and line) this is defined as the collection of component points.
		/// </summary>
		/// <returns>A Geometry that defines the boundary, may return the same object with the count incremented as appropriate.</returns>
		public override Geometry Boundary()
		{
			return Enclosure();
		}

		/// <summary>
		/// The tolerance is represented in pixels.
		/// </summary>
		/// <param name="px"></param>
		/// <param name="py"></param>
		/// <param name="tx"></param>
		/// <param name="tolerance"></param>
		/// <param name="list"></param>
		/// <returns></returns>
		public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
		{
			TinZ box = ToSurface3D();
			HookList locList = new HookList();
			bool b = box.Hook(px, py, tx, tolerance, locList);
			if (b)
				list.Add(new HookDescriptor(this, locList[0].Distance, locList[0].HookPosition));
			return b;

		}

		/// <summary>
		/// Returns true if the object is currently highlighted.
		/// </summary>
		public override bool Highlighted
		{
			get
			{
				return base.Highlighted;
			}
			set
			{
				base.Highlighted = value;
			}
		}

		/// <summary>
		/// Applies an affine transformation to the grid and updates the bounding box to match.
		/// </summary>
		/// <param name="tx">The transform to apply.</param>
		public override void TransformInPlace(AffineTransform tx)
		{
			// Four points are transformed and the vectors are rebuilt from their differences.
			// Translation, rotation, scale and shear therefore all carry into the edge vectors.
			SPoint3D p0 = tx.Apply(_Location), p1 = tx.Apply(_Location + _Vx), p2 = tx.Apply(_Location + _Vy), p3 = tx.Apply(_Location + _Vz);
			_Location = p0;
			// The fields are written directly, bypassing the vector setters. The cached unit
			// vectors and lengths are not refreshed here.
			_Vx = p1 - p0;
			_Vy = p2 - p0;
			_Vz = p3 - p0;
			ComputeBounds();
			MakeDirty();
		}

		/// <summary>
		/// Applies an affine transformation to a copy of the grid and returns the copy.
		/// </summary>
		/// <param name="tx">The transform to apply.</param>
		public override Geometry Transform(AffineTransform tx)
		{
			Geometry g = Clone();
			g.TransformInPlace(tx);
			return g.BaseObject();
		}

		/// <summary>
		/// Converts the grid to a surface.
		/// </summary>
		public TinZ ToSurface3D()
		{
			return EnclosureSurface();
		}

		private TinZ EnclosureSurface()
		{
			return Enclosure();
		}

		/// <summary>
		/// Creates a 3D surface that is the upper surface for continuous data variables where NaN, integer variables where 0,
		/// and boolean variables where 0 (ie false) signify no data. This surface is derived from the grid and is not linked to
		/// it in any way. Operating on this surface does not alter the grid. The grid variable must be of type double or float.
		/// </summary>
		/// <param name="varName">The name of the variable.</param>
		/// <returns>A surface geometry inside the enclosure of the grid.</returns>
		public Geometry GetVariableSurface(String varName)
		{
			IGridVariable iGridVariable;
			iGridVariable = _Variables[_Variables.GetIndex(varName)];
			if (iGridVariable.ComponentType != typeof(float) && iGridVariable.ComponentType != typeof(double))
				throw new ProcessingException("GetVariableSurface only operates on variables of type float or double");

			TinZ tin = new TinZ();
			int[,] vi = new int[_NX, _NY];
			int v0, v1, v2, v3;
			int ix, iy, iz;
			// Flat grids, such as those loaded from GRD files, have a zero Vz; the values then move
			// the points along the unit normal of the grid plane, as in FillSurfacePair.
			SPoint3D vertDir = _Vz;
			if (_Vz.Length() < Parameters.TheParameters.TOLERANCE3D)
				vertDir = (_Vx * _Vy).Normalize();

			if (iGridVariable.ComponentType == typeof(double))
			{
				double[,,] values = iGridVariable.RawData as double[,,];
				for (ix = 0; ix < _NX; ix++)
				{
					for (iy = 0; iy < _NY; iy++)
					{
						// Only z layer 0 is used. Each value moves the cell-centre point along vertDir
						// by that many vertDir lengths.
						double zVal = values[ix, iy, 0];
						if (Double.IsNaN(zVal))
						{
							// A value of -1 marks a missing vertex. A facet is added only when all
							// three of its corners have vertices.
							vi[ix, iy] = -1;
						}
						else
						{
							SPoint3D v0pt = GetPoint(ix, iy, 0);
							v0pt = v0pt + vertDir * zVal;

							// The vertex count is read before the add, so it is the index the new
							// vertex will get.
							vi[ix, iy] = tin.VertexCount;
							tin.AddVertexNoCheck(v0pt);
						}
					}
				}
			}
			else
			{
				float[,,] values = iGridVariable.RawData as float[,,];
				for (ix = 0; ix < _NX; ix++)
				{
					for (iy = 0; iy < _NY; iy++)
					{
						double zVal = values[ix, iy, 0];
						if (Double.IsNaN(zVal))
						{
							vi[ix, iy] = -1;
						}
						else
						{
							SPoint3D v0pt = GetPoint(ix, iy, 0);
							v0pt = v0pt + vertDir * zVal;

							vi[ix, iy] = tin.VertexCount;
							tin.AddVertexNoCheck(v0pt);
						}
					}
				}
			}

			//make the TIN object surface by triangulating the grid
			for (iz = 0; iz < _NX - 1; iz++)
				for (iy = 0; iy < _NY - 1; iy++)
				{
					v0 = vi[iz, iy];
					v1 = vi[iz + 1, iy];
					v2 = vi[iz, iy + 1];
					v3 = vi[iz + 1, iy + 1];
					// Each grid quad is split along its v0-v3 diagonal into two triangles. Each
					// triangle is added independently, so one missing corner removes only the
					// triangles that use it.
					if (v0 != -1 && v3 != -1 && v2 != -1)
						tin.AddFacet(v0, v3, v2);
					if (v0 != -1 && v1 != -1 && v3 != -1)
						tin.AddFacet(v0, v1, v3);
				}
			return tin;
		}

		/// <summary>
		/// Creates a geometry collection being two surfaces in z. Generates two TIN objects, kind of as if
		/// you unfolded the perimiter of a volume block as flat sheets and then added them to a geometry
		/// collection. The 'surfaces' items in this collection might overlap and may not be completely
		/// unfolded, however they generally represent a set of triangular facets who's edges completely
		/// enclose the grids block volume.
		/// </summary>
		/// <param name="topVar">Name of variable containing the z position of the upper surface top</param>
		/// <param name="bottomVar">Name of variable containing the z position of the upper surface of the lower surface.</param>
		/// <returns>A geometry collection containing two surfaces in z.</returns>
		public GeometryCollection GetEnclosedSurface(String topVar, String bottomVar)
		{
			int ix, iy;
			int v1, v2, v3, v4, b1, b2, b3, b4;
			IGridVariable set1, set2;
			int[,] topTriangles;
			int[,] bottomTriangles;
			TinZ top = new TinZ();
			TinZ bottom = new TinZ();

			set1 = _Variables[_Variables.GetIndex(topVar)];
			set2 = _Variables[_Variables.GetIndex(bottomVar)];
			if ((set1.ComponentType != typeof(float) && set1.ComponentType != typeof(double)) ||
				(set2.ComponentType != typeof(float) && set2.ComponentType != typeof(double)))
				throw new ProcessingException("GetEnclosedSurface only operates on variables of type float or double");

			topTriangles = new int[_NX, _NY];
			bottomTriangles = new int[_NX, _NY];

			if (set1.ComponentType == typeof(double))
			{
				double[, ,] set1Raw = set1.RawData as double[, ,];
				if (set2.ComponentType == typeof(double))
				{
					double[, ,] set2Raw = set2.RawData as double[, ,];
					FillSurfacePair(top, bottom, set1Raw, set2Raw, topTriangles, bottomTriangles);
				}
				else
				{
					float[, ,] set2Raw = set2.RawData as float[, ,];
					FillSurfacePair(top, bottom, set1Raw, set2Raw, topTriangles, bottomTriangles);
				}
			}
			else
			{
				float[, ,] set1Raw = set1.RawData as float[, ,];
				if (set2.ComponentType == typeof(double))
				{
					double[, ,] set2Raw = set2.RawData as double[, ,];
					FillSurfacePair(top, bottom, set1Raw, set2Raw, topTriangles, bottomTriangles);
				}
				else
				{
					float[, ,] set2Raw = set2.RawData as float[, ,];
					FillSurfacePair(top, bottom, set1Raw, set2Raw, topTriangles, bottomTriangles);
				}
			}

			//make the TIN object surfaces by triangulating the grid corners
			GeometryCollection sf = new GeometryCollection(new Geometry[]{ top, bottom });

			for (ix = 0; ix < _NX - 1; ix++)
				for (iy = 0; iy < _NY - 1; iy++)
				{
					v1 = topTriangles[ix, iy];
					v2 = topTriangles[ix + 1, iy];
					v3 = topTriangles[ix, iy + 1];
					v4 = topTriangles[ix + 1, iy + 1];
					b1 = bottomTriangles[ix, iy];
					b2 = bottomTriangles[ix + 1, iy];
					b3 = bottomTriangles[ix, iy + 1];
					b4 = bottomTriangles[ix + 1, iy + 1];
					// Only corners whose codes have the same sign become a facet, and they go into
					// the surface that the sign names. Subtracting 1, or negating and then
					// subtracting 1, restores the zero-based vertex index. A corner coded 0,
					// meaning missing or equal values, never passes either test, so no facet is
					// built across it. The lower points (bottomTriangles, same signs) give the
					// same facets wound the other way, so the lower sheet faces down.
					if (v1 > 0 && v4 > 0 && v3 > 0)
					{
						top.AddFacet(v1 - 1, v4 - 1, v3 - 1);
						top.AddFacet(b1 - 1, b3 - 1, b4 - 1);
					}
					else if (v1 < 0 && v4 < 0 && v3 < 0)
					{
						bottom.AddFacet(-v1 - 1, -v4 - 1, -v3 - 1);
						bottom.AddFacet(-b1 - 1, -b3 - 1, -b4 - 1);
					}
					if (v1 > 0 && v2 > 0 && v4 > 0)
					{
						top.AddFacet(v1 - 1, v2 - 1, v4 - 1);
						top.AddFacet(b1 - 1, b4 - 1, b2 - 1);
					}
					else if (v1 < 0 && v2 < 0 && v4 < 0)
					{
						bottom.AddFacet(-v1 - 1, -v2 - 1, -v4 - 1);
						bottom.AddFacet(-b1 - 1, -b4 - 1, -b2 - 1);
					}
				}
			// Each upper point is followed by its lower point, so each rim edge of an upper sheet
			// gets two side facets down to the lower sheet's matching edge, closing the surface.
			foreach (TinZ sheet in new[] { top, bottom })
			{
				for (int i = 0; i < sheet.VertexCount; i += 2)
					sheet.Vertices[i].Tag = sheet.Vertices[i + 1];
				foreach (List<TinZ.Vertex> chain in sheet.BoundaryVertices())
					for (int i = 0; i < chain.Count - 1; i++)
					{
						TinZ.Vertex lower1 = chain[i].Tag as TinZ.Vertex;
						TinZ.Vertex lower2 = chain[i + 1].Tag as TinZ.Vertex;
						if (lower1 == null || lower2 == null)
							break;
						sheet.TryAddFacet(chain[i + 1], chain[i], lower1);
						sheet.TryAddFacet(chain[i + 1], lower1, lower2);
					}
			}
			return sf;
		}

		private void FillSurfacePair<T1, T2>(TinZ top, TinZ bottom, T1[,,] set1, T2[,,] set2, int[,] topTriangles, int[,] bottomTriangles) where T1 : IConvertible where T2 : IConvertible
		{
			int ix, iy;
			double v1, v2;
			SPoint3D vertDir = _Vz, v1Pt, v2Pt, gridPt;

			// Flat grids, such as those loaded from GRD files, have a zero Vz. In that case the
			// offset direction falls back to Vx times Vy. Area and CutAndFillVNO treat that
			// product as the face vector of a cell, so the offset stays normal to the grid plane.
			// The result is normalised so that the values are applied as distances, not as
			// multiples of a cell size.
			if (_Vz.Length() < Parameters.TheParameters.TOLERANCE3D)
				vertDir = _Vx * _Vy;
			vertDir.NormalizeInPlace();
			for (ix = 0; ix < _NX; ix++)
			{
				for (iy = 0; iy < _NY; iy++)
				{
					// Both variables are read through IConvertible, so one helper serves all four
					// float and double pairings. Only layer 0 in z is used.
					v1 = set1[ix, iy, 0].ToDouble(null);
					v2 = set2[ix, iy, 0].ToDouble(null);
					// A NaN on either side drops the node from both surfaces, so a facet is never
					// built from half a pair.
					if (Double.IsNaN(v1) || Double.IsNaN(v2))
					{
						topTriangles[ix, iy] = 0;
						bottomTriangles[ix, iy] = 0;
					}
					else
					{
						// get the top and bottom points for triangulation
						gridPt = GetPoint(ix, iy, 0);
						v1Pt = gridPt + vertDir * v1;
						v2Pt = gridPt + vertDir * v2;

						if (v1 > v2)
						{
							// Indices stored here are one more than the vertex index, so that zero
							// can mean "no vertex" and the sign can pick the surface. A positive
							// value points into the top surface and a negative value points into
							// the bottom surface. A plain zero-based index could not carry a sign
							// for vertex 0.
							topTriangles[ix, iy] = top.VertexCount + 1; //these values will be 1-based not 0-based because of the -0 duplicate value problem
							top.AddVertexNoCheck(v1Pt);
							bottomTriangles[ix, iy] = top.VertexCount + 1;
							top.AddVertexNoCheck(v2Pt);
						}
						else if (v1 < v2)
						{
							// When the second value is the higher one, the pair goes into the
							// bottom surface with negative codes. The higher point is still added
							// first, so each surface stores its upper point before its lower
							// point.
							topTriangles[ix, iy] = -(bottom.VertexCount + 1);
							bottom.AddVertexNoCheck(v2Pt);
							bottomTriangles[ix, iy] = -(bottom.VertexCount + 1);
							bottom.AddVertexNoCheck(v1Pt);
						}
						else
						{
							// Equal values give a zero thickness at this node. Leaving 0 here
							// keeps this node out of every facet in both surfaces.
							topTriangles[ix, iy] = 0; //and these 0s will end up as a 0 bad number
							bottomTriangles[ix, iy] = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Virtual method that returns the intersection of this object and another.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns></returns>
		public override Geometry Intersection(Geometry rhs)
		{
			return Enclosure().Intersection(rhs);
		}

		/// <summary>
		/// Virtual method that returns the difference of this object and another.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns></returns>
		public override Geometry Difference(Geometry rhs)
		{
			return Enclosure().Difference(rhs);
		}

		/// <summary>
		/// Virtual method that returns the union of this object and another.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns></returns>
		public override Geometry Union(Geometry rhs)
		{
			return Enclosure().Union(rhs);
		}

		/// <summary>
		/// Virtual method that returns the symmetric difference of this object and another.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns></returns>
		public override Geometry SymmetricDifference(Geometry rhs)
		{
			return Enclosure().SymmetricDifference(rhs);
		}

		/// <summary>
		/// Virtual method that returns the buffer of this object and another.
		/// </summary>
		/// <param name="d">The buffer radius.</param>
		/// <returns></returns>
		public override Geometry Buffer(double d)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Virtual method that returns the convex hull of this object alone.
		/// </summary>
		/// <returns></returns>
		public override Geometry ConvexHull()
		{
			return Enclosure();
		}

		/// <summary>
		/// Virtual method that returns 1 if this overlaps with the RHS in any way.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>
		/// True if the objects and are arranged as expected.
		/// </returns>
		public override int Equals(Geometry rhs)
		{
			// The base comparison runs first, then the other grid is brought to this SRID. Only
			// the location and the three vectors are compared. Counts and variables are not
			// compared.
			if (base.Equals(rhs) == 0)
				return 0;

			//test grid specifics
			rhs = rhs.TransformCoordinates(SRID);
			GridZ b = rhs as GridZ;
			if (b == null)
				return 0;

			//test location
			if (_Location != b._Location)
				return 0;

			//vectors which code the grid geometry
			if (_Vx != b._Vx)
				return 0;
			if (_Vy != b._Vy)
				return 0;
			if (_Vz != b._Vz)
				return 0;
			return 1;

		}

		/// <summary>
		/// Determines if a grid conforms dimensionally with another grid, and thererfore could be Added.
		/// </summary>
		/// <param name="rhs">Another grid.</param>
		/// <returns>True if conforms.</returns>
		public bool ConformsWith(GridZ rhs)
		{
			if (_NX != rhs._NX || _NY != rhs._NY || _NZ != rhs._NZ)
				return false;
			return true;
		}

		/// <summary>
		/// Determines if a grid variable conforms dimensionally with another grid, and thererfore could be Added.
		/// </summary>
		/// <param name="rhs">Another variable.</param>
		/// <returns>True if conforms.</returns>
		public bool ConformsWith(IGridVariable rhs)
		{
			if (_NX != rhs.NX || _NY != rhs.NY || _NZ != rhs.NZ)
				return false;
			return true;
		}

		#region INSERTION_POINT_2
		/// <summary>
		/// Virtual method that returns true if this object is disjoint with another.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override int Disjoint(Geometry rhs)
		{
			return Enclosure().Disjoint(rhs);
		}

		/// <summary>
		/// Virtual method that returns true if this object touches another. Touching means that the point sets intersect on
		/// their boundaries, but not in their interior.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override int Touches(Geometry rhs)
		{
			return Enclosure().Touches(rhs);
		}

		/// <summary>
		/// Virtual method that returns true if this object is within the RHS.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override int Within(Geometry rhs)
		{
			return Enclosure().Within(rhs);
		}

		/// <summary>
		/// Virtual method that returns true if this object overlaps another. Overlaps means that the interior of the objects
		/// area intersect and each object extends beyond the other objects bounds.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override int Overlaps(Geometry rhs)
		{
			return Enclosure().Overlaps(rhs);
		}

		/// <summary>
		/// Virtual method that returns true if this object crosses the RHS.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override int Crosses(Geometry rhs)
		{
			return Enclosure().Crosses(rhs);
		}

		/// <summary>
		/// Virtual method that returns true if this object intersects the RHS.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override int Intersects(Geometry rhs)
		{
			return Enclosure().Intersects(rhs);
		}

		/// <summary>
		/// Virtual method that returns true if this object contains the RHS.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override int Contains(Geometry rhs)
		{
			return Enclosure().Contains(rhs);
		}

		/// <summary>
		/// Virtual method that returns true if the object arrangement matches the 'spatial relation / named pattern'.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <param name="patternMatrix">A pattern matrix as described above.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override int Relate(Geometry rhs, String patternMatrix)
		{
			return base.Relate(rhs, patternMatrix);
		}

		/// <summary>
		/// Virtual method that will return true if the object arrangement matches the 'predefined pattern'.
		/// </summary>
		/// <param name="rhs">The right hand side of a binary operation.</param>
		/// <returns>True if the objects and are arranged as expected.</returns>
		public override String Relation( Geometry rhs)
		{
			return Enclosure().Relation(rhs);
		}

		/// <summary>
		/// Returns the distance between two geometries.
		/// </summary>
		/// <param name="rhs">Other geometry.</param>
		/// <returns>The distance.</returns>
		public override double Distance(Geometry rhs)
		{
			return Enclosure().Distance(rhs);
		}

		/// <summary>
		/// Returns a point at the centre of the cell with the indices.
		/// </summary>
		/// <param name="xn"></param>
		/// <param name="yn"></param>
		/// <param name="zn"></param>
		/// <returns></returns>
		public SPoint3D GetPoint(int xn, int yn, int zn)
		{
			// The half-cell offset places the point at the cell centre. For example, cell (0,0,0)
			// with unit vectors lies at Location plus (0.5, 0.5, 0.5).
			return _Location + (_Vx * (xn + .5)) + (_Vy * (yn + .5)) + (_Vz * (zn + .5));
		}

		/// <summary>
		/// Returns a point at the corner of the cell with the indices.
		/// </summary>
		/// <param name="xn"></param>
		/// <param name="yn"></param>
		/// <param name="zn"></param>
		/// <returns></returns>
		public SPoint3D GetBottomLeftCornerPoint(int xn, int yn, int zn)
		{
			// With an index of NX along an axis, this gives the far face of the grid.
			return _Location + (_Vx * xn) + (_Vy * yn) + (_Vz * zn);
		}

		/// <summary>
		/// Returns an enumerator that iterates through the vertices of the object. For null objects no iterations are done.
		/// </summary>
		public System.Collections.Generic.IEnumerable<SPoint3D> Vertices
		{
			get
			{
				for (int ix = 0; ix < _NX; ix++)
					for (int iy = 0; iy < _NY; iy++)
						for (int iz = 0; iz < _NZ; iz++)
							yield return GetPoint(ix, iy, iz);
			}
		}

		/// <summary>
		/// Changes the geometry do it conforms with the requested spatial reference ID, if SRID is legal AND IF
		/// the transformation of the points has any legal meaning.
		/// Objects that cannot be transformed are silently ignored (eg a query may want
		/// to ignore non-geometry objects as if they don't exist). Transforms in place, different
		/// from GeometryFunctions.SQLTransformCoordinates, but may operate much faster on collections or complex points because the number of object allocations here is not N.
		/// Classes that do not refer to any other points, do nothing since they conform by definition.
		/// </summary>
		/// <param name="newSrid"></param>
		public override Geometry TransformCoordinates(int newSrid)
		{
			if (_SRID == newSrid)
				return this;

			//we want to use the single tx operations which are the fastest (public functions of geometries) so take
			//the underlying points
			LineStringZ lr = new LineStringZ();
			lr.SRID = SRID;
			lr.Add(_Location);
			lr.Add(_Location + _Vx);
			lr.Add(_Location + _Vy);
			lr.Add(_Location + _Vz);

			//transform them
			lr = lr.TransformCoordinates(newSrid) as LineStringZ;

			//construct a new grid with the same co-ordinates and return that
			GridZ g1 = Clone() as GridZ;
			g1.SRID = newSrid;
			g1._Location = lr[0];
			g1._Vx = lr[1] - lr[0];
			g1._Vy = lr[2] - lr[0];
			g1._Vz = lr[3] - lr[0];
			return g1;
		}

		/// <summary>
		/// Changes the geometry do it conforms with the requested spatial reference ID, if SRID is legal AND IF
		/// the transformation of the points has any legal meaning.
		/// Objects that cannot be transformed are silently ignored (eg a query may want
		/// to ignore non-geometry objects as if they don't exist). Transforms in place, different
		/// from GeometryFunctions.SQLTransformCoordinates, but may operate much faster on collections or complex points because the number of object allocations here is not N.
		/// Classes that do not refer to any other points, do nothing since they conform by definition.
		/// </summary>
		/// <param name="newSrid"></param>
		public override void TransformCoordinatesInPlace(int newSrid)
		{
			if (_SRID == newSrid)
				return;

			//we want to use the single tx operations which are the fastest (public functions of geometries) so take
			//the underlying points
			LineStringZ lr = new LineStringZ();
			lr.SRID = SRID;
			lr.Add(_Location);
			lr.Add(_Location + _Vx);
			lr.Add(_Location + _Vy);
			lr.Add(_Location + _Vz);

			//transform them
			lr.TransformCoordinatesInPlace(newSrid);

			//construct a new grid with the same co-ordinates, make dirty and update the SRID
			SRID = newSrid;
			_Location = lr[0];
			_Vx = lr[1] - lr[0];
			_Vy = lr[2] - lr[0];
			_Vz = lr[3] - lr[0];
			MakeDirty();
			ComputeBounds();
		}

		/// <summary>
		/// Changes the geometry do it conforms with the requested spatial reference ID, if SRID is legal AND IF
		/// the transformation of the points has any legal meaning.
		/// Objects that cannot be transformed are silently ignored (eg a query may want
		/// to ignore non-geometry objects as if they don't exist). Transforms in place, different
		/// from GeometryFunctions.SQLTransformCoordinates, but may operate much faster on collections or complex points because the number of object allocations here is not N.
		/// Classes that do not refer to any other points, do nothing since they conform by definition.
		/// </summary>
		/// <param name="tx">A co-ordinate transformation object that defines the full system transformation to be done.</param>
		public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
		{
			//we want to use the single tx operations which are the fastest (public functions of geometries) so take
			//the underlying points
			LineStringZ lr = new LineStringZ();
			lr.SRID = SRID;
			lr.Add(_Location);
			lr.Add(_Location + _Vx);
			lr.Add(_Location + _Vy);
			lr.Add(_Location + _Vz);

			//transform them
			lr = lr.TransformCoordinateSystem(tx) as LineStringZ;

			//construct a new grid with the same co-ordinates and return that
			_Location = lr[0];
			_Vx = lr[1] - lr[0];
			_Vy = lr[2] - lr[0];
			_Vz = lr[3] - lr[0];
			ComputeBounds();
			MakeDirty();
		}

		/// <summary>
		/// Changes the geometry to conform with the requested full co-ordinate system transformation, if SRID is legal AND IF
		/// the transformation of the points has any legal meaning.
		/// Objects that cannot be transformed are silently ignored (eg a query may want
		/// to ignore non-geometry objects as if they don't exist). Transforms as copy, different
		/// from GeometryFunctions.SQLTransformCoordinates, but may operate much faster on collections or complex points because the number of object allocations here is not N.
		/// Classes that do not refer to any other points, do nothing since they conform by definition.
		/// </summary>
		/// <param name="tx">A co-ordinate transformation object that defines the full system transformation to be done.</param>
		public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			//we want to use the single tx operations which are the fastest (public functions of geometries) so take
			//the underlying points
			LineStringZ lr = new LineStringZ();
			lr.SRID = SRID;
			lr.Add(_Location);
			lr.Add(_Location + _Vx);
			lr.Add(_Location + _Vy);
			lr.Add(_Location + _Vz);

			//transform them
			lr = lr.TransformCoordinateSystem(tx) as LineStringZ;

			//construct a new grid with the same co-ordinates and return that
			GridZ gs = Clone() as GridZ;
			gs._Location = lr[0];
			gs._Vx = lr[1] - lr[0];
			gs._Vy = lr[2] - lr[0];
			gs._Vz = lr[3] - lr[0];
			gs.ComputeBounds();
			gs.MakeDirty();
			return MakeSame(gs);
		}

		/// <summary>
		/// Returns an object that represents a 'canonical' representation of the object.
		/// For example a MultiPolygon may contain polygons in arbitrary order. This function returns
		/// a representation of the MultiPolygon that is ordered.
		/// </summary>
		public GridZ CanonicalForm()
		{
			return this;
		}
		#endregion

		#region GridFunctions
		/// <summary>
		/// Reads a grid from a Surfer 6/7 .GRD file. Generates a grid with or without the proper three dimensional box, depending on the file.
		/// </summary>
		/// <param name="fileName">File to load.</param>
		/// <returns>Grid object.</returns>
		public static GridZ LoadSurferGRD(string fileName)
		{
			const uint SURFER7_BINARY_TYPE = 0x42525344;	// ("DSRB")
			const uint SURFER7_GRID_TAG = 0x44495247;		// ("GRID")
			const uint SURFER7_DATA_TAG = 0x41544144;		// ("DATA")

			StreamParser sp;
			GridZ gr = new GridZ();
			using (FileStream fs = File.OpenRead(fileName))
			{
				// The grid takes the file path as its name.
				gr.Name = fileName;
				using (BinaryReader br = new BinaryReader(fs))
				{
					if (br.ReadUInt32() == SURFER7_BINARY_TYPE)
					{
						int sp7, tag, length;
						int segLength;
						int nx, ny;
						int status, x, y;
						double dx_x, dx_y, dx_z, dy_x, dy_y, dy_z, value, xmin, ymin, xmax, ymax, zmin, zmax;
						long next;
						//First, determine the size of this data set so that we can allocate
						//the correct amount of memory
						sp7 = br.ReadInt32();
						status = br.ReadInt32();		// status (0 = not OK, 1 = OK)
						// sp7 is the length of the header section that follows. Four bytes of it,
						// the status, have already been read, so the seek skips the rest.
						br.BaseStream.Seek(sp7 - 4, SeekOrigin.Current); // go to the end of the blanking section
						// Sections are skipped tag by tag until the grid tag appears. Reading past
						// the end of the stream throws instead of looping forever.
						do //find grid section
						{
							tag = br.ReadInt32();
							segLength = br.ReadInt32();
						} while (tag != SURFER7_GRID_TAG);	// grid structure tag
						if (tag != SURFER7_GRID_TAG)
							throw new ProcessingException("Grid section not found in Surfer 7 GRD file");

						// The grid section length is measured from here, so the data tag is found
						// even if the section holds more fields than are read here.
						next = br.BaseStream.Position;
						ny = br.ReadInt32();
						nx = br.ReadInt32();
						ymin = br.ReadDouble();				// y start , min x (always?) 
						xmin = br.ReadDouble();				// x start, min y
						dy_y = br.ReadDouble();				// y spacing, width of pixel
						dx_x = br.ReadDouble();				// x spacing, height of pixel
						dy_x = br.ReadDouble();
						dx_y = br.ReadDouble();
						dy_z = br.ReadDouble();
						dx_z = br.ReadDouble();
						// The section length is checked before seeking, so a corrupt length cannot
						// move the position past the end of the stream.
						if (segLength < 0 || next + segLength > br.BaseStream.Length)
							throw new ProcessingException("Invalid grid section length in Surfer 7 GRD file");
						br.BaseStream.Position = next + segLength;

						tag = br.ReadInt32();					// go to the data section to read it
						segLength = br.ReadInt32();
						if (tag != SURFER7_DATA_TAG)
							throw new ProcessingException("Data section not found after grid section in Surfer 7 GRD file");
						// The cell count is checked against the remaining bytes before any storage
						// is allocated. The product is widened to long so a large header cannot
						// overflow the check.
						if (nx < 0 || ny < 0 || (long)nx * ny * sizeof(double) > br.BaseStream.Length - br.BaseStream.Position)
							throw new ProcessingException("Grid dimensions do not match the data in Surfer 7 GRD file");
						// The counts are set through the properties so that the variable storage
						// is resized before Add allocates "Data".
						gr.NX = nx;
						gr.NY = ny;
						gr.NZ = 1;
						gr.BasePoint3D = new SPoint3D(ymin - dy_y / 2, xmin - dx_x / 2, 0);
						gr.Vx3D = new SPoint3D(dy_y, 0, 0);
						gr.Vy3D = new SPoint3D(0, dx_x, 0);
						gr.Vz3D = new SPoint3D(0, 0, 0);
						double[,,] data = gr.Variables.Add<double>("Data").RawData as double[,,];
						// The outer loop runs over the ny rows and the inner loop runs over the nx
						// columns. Each value is therefore stored at [column, row], which matches
						// the x and y order of the grid.
						for (x = 0; x < ny; x++)
							for (y = 0; y < nx; y++)
							{
								value = br.ReadDouble();
								// The status read from the header decides the marker test: status
								// 2 needs an exact match, and status 1 marks anything at or above
								// the value. Matching values become NaN, so surface code treats
								// them as missing.
								if ((status == 2 && value == 1.70141E+038) || (status == 1 && value >= 1.70141E+038))
									value = double.NaN;
								data[y, x, 0] = value;
							}
						return gr;
					}
					else
					{
						//check for binary 6
						br.BaseStream.Position = 0;
						byte[] typeBytes = br.ReadBytes(4);
						//check for binary
						if (typeBytes[0] == 68 && typeBytes[1] == 83 && typeBytes[2] == 66 && typeBytes[3] == 66)
						{
							int nx, ny;
							int status, x, y;
							double xmin, ymin, xmax, ymax, minZ, maxZ;
							short nxs, nys;
							float value;

							//grid size in cell units       2 bytes  1
							//minimum and maximum x values  16 bytes 3-4
							//minimum and maximum y values  16 bytes 5-6
							//minimum and maximum z values  16 bytes 7-8
							nxs = br.ReadInt16();
							nys = br.ReadInt16();
							nx = nxs;
							ny = nys;
							xmin = br.ReadDouble();
							xmax = br.ReadDouble();
							ymin = br.ReadDouble();
							ymax = br.ReadDouble();
							minZ = br.ReadDouble();
							maxZ = br.ReadDouble();
							// Each cell takes a four-byte float. The product is widened to long
							// before it is compared with the remaining length.
							if (nx < 0 || ny < 0 || (long)nx * ny * sizeof(float) > br.BaseStream.Length - br.BaseStream.Position)
								throw new ProcessingException("Grid dimensions do not match the data in Surfer 6 GRD file");
							gr.NX = nx;
							gr.NY = ny;
							gr.NZ = 1;
							gr.BasePoint3D = new SPoint3D(xmin - (xmax - xmin) / (nx - 1) / 2, ymin - (ymax - ymin) / (ny - 1) / 2, 0);
							// The header gives the first and last node, so nodes are the extent over the
							// count less one apart (x from 0 to 100 with nx = 51 gives 2), each a cell centre.
							gr.Vx3D = new SPoint3D((xmax - xmin) / (nx - 1), 0, 0);
							gr.Vy3D = new SPoint3D(0, (ymax - ymin) / (ny - 1), 0);
							gr.Vz3D = new SPoint3D(0, 0, 0);
							float[, ,] data = gr.Variables.Add<float>("Data").RawData as float[, ,];
							for (x = 0; x < ny; x++)
								for (y = 0; y < nx; y++)
								{
									value = br.ReadSingle();
									// Values outside the min and max z range in the header are
									// treated as blanks and become NaN.
									if (value > maxZ || value < minZ)
										value = float.NaN;
									data[y, x, 0] = value;
								}
							return gr;
						}

						//read as 6 ascii
						br.BaseStream.Position = 0;
						sp = new StreamParser(new StreamReader(fs), 512000);
						if (!sp.Pass("DSAA", false))
						{
							throw new ProcessingException("Invalid Surfer 6/7 binary or ascii grid file");
						}
						sp.PassLine();
						int numx = 0, numy = 0;
						sp.PassInt(ref numx);
						sp.PassInt(ref numy);
						sp.PassLine();
						double minXX = 0, maxXX = 0, minYY = 0, maxYY = 0, minZZ = 0, maxZZ = 0;
						sp.PassDouble(ref minXX); sp.PassDouble(ref maxXX);
						sp.PassLine();
						sp.PassDouble(ref minYY); sp.PassDouble(ref maxYY);
						sp.PassLine();
						sp.PassDouble(ref minZZ); sp.PassDouble(ref maxZZ);
						sp.PassLine();

						// Each text value needs at least one byte, so a cell count larger than the
						// file length cannot be valid.
						if (numx < 0 || numy < 0 || (long)numx * numy > fs.Length)
							throw new ProcessingException("Grid dimensions do not match the data in Surfer ascii grid file");
						gr.NX = numx;
						gr.NY = numy;
						gr.NZ = 1;
						gr.BasePoint3D = new SPoint3D(minXX - (maxXX - minXX) / (numx - 1) / 2, minYY - (maxYY - minYY) / (numy - 1) / 2, 0);
						gr.Vx3D = new SPoint3D((maxXX - minXX) / (numx - 1), 0, 0);
						gr.Vy3D = new SPoint3D(0, (maxYY - minYY) / (numy - 1), 0);
						gr.Vz3D = new SPoint3D(0, 0, 0);
						// The text format names its variable after the file, while both binary
						// formats use "Data".
						float[, ,] asciiData = gr.Variables.Add<float>(fileName).RawData as float[, ,];
						for (int x = 0; x < numy; x++)
						{
							for (int y = 0; y < numx; y++)
							{
								double val = 0;
								sp.PassDouble(ref val);
								// As in the binary formats, values outside the header z range are
								// stored as NaN.
								if (val > maxZZ || val < minZZ)
									val = double.NaN;
								asciiData[y, x, 0] = (float)val;
							}
							sp.PassLine();
						}
						return gr;
					}
				}
			}
		}
		#endregion

		#region Variable Methods
		/// <summary>
		/// Gets the number of variables associated with this grid.
		/// </summary>
		public int VariableCount { get { return _Variables.Count; } }

		/// <summary>
		/// Adds a variable with the given type and name to the set of variables known by the grid. Does not allocate space for the variables.
		/// </summary>
		/// <param name="typeName">Name of a type alias.</param>
		/// <param name="name">Name of the variable to add.</param>
		public void AddVariable(string typeName, string name)
		{
			_Variables.Add(name, typeName);
		}

		/// <summary>
		/// Adds a variable with the given type and name to the set of variables known by the grid. Does not allocate space for the variables.
		/// </summary>
		/// <param name="type">Type of variable.</param>
		/// <param name="name">Name of the variable to add.</param>
		public void AddVariableByType(System.Type type, string name)
		{
			_Variables.Add(name, type);
		}

		/// <summary>
		/// Returns the name of variable i.
		/// </summary>
		/// <param name="i">Index of variable in collection.</param>
		/// <returns>Name of the variable.</returns>
		public string VariableName(int i)
		{
			return _Variables[i].Name;
		}

		/// <summary>
		/// Removes the variable with the given index.
		/// </summary>
		/// <param name="index"></param>
		public void RemoveVariable(int index)
		{
			_Variables.RemoveAt(index);
		}

		/// <summary>
		/// Removes a variable from the variable collection.
		/// </summary>
		/// <param name="name">Name of variable to remove.</param>
		public void RemoveVariableName(string name)
		{
			_Variables.Remove(name);
		}

		/// <summary>
		/// Adds a surface to grid. If the variable does not exist it is created.
		/// The values on the grid are defined as if a 2D grid was created on the
		/// XY plane at the centre of the grid and then the surface added. The surface will fill all of the values on the grid and will not miss grid points.
		/// If the 'top' side is in question then maximum values will be stored and if the bottom is being added
		/// then minimum values will be stored, per grid point.
		/// </summary>
		/// <param name="varName"></param>
		/// <param name="surface"></param>
		public void AddSurfaceSide(String varName, Geometry surface, bool top)
		{
			int ix, iy;
			double zbot, zval;
			TinZ s = surface.BaseObject() as TinZ;
			if (s == null)
				throw new ProcessingException("Expected a TinZ in Addsurface method");
			System.Collections.Generic.IList<SPoint3D> locs;
			double[, ,] data;
			// The facet index has 16 divisions on each axis. It is built once so that each cell's
			// vertical segment tests only nearby facets.
			FacetIndexer fi = new FacetIndexer(s.Bounds(), 16, 16, 16);
			fi.AddSurface(s, true);
			IGridVariable iv;
			if (_Variables.Contains(varName))
				iv = _Variables[varName];
			else
				iv = _Variables.Add<double>(varName);
			// An existing variable must already store doubles; a float variable gives null here
			// and is rejected.
			data = iv.RawData as double[, ,];
			if (data == null)
				throw new ProcessingException("Existing variable in grid should have double component type");

			double zMin = s.Bounds().Lower.Z;
			double zMax = s.Bounds().Upper.Z;
			for (ix = 0; ix < _NX; ix++)
			{
				for (iy = 0; iy < _NY; iy++)
				{
					SPoint3D p = this.GetPoint(ix, iy, 0);
					SPoint3D panchor = new SPoint3D(p.X, p.Y, zMin);
					SPoint3D pnext = new SPoint3D(p.X, p.Y, zMax);
					// The segment is vertical at the cell centre and spans the full height of the
					// surface, so every facet above or below the cell is crossed. The code takes
					// the last hit as the highest and the first as the lowest.
					locs = fi.FacetIntersectionWithLineSeg(panchor, pnext, true);
					// Cells the surface does not cover keep their current value.
					if (locs.Count == 0)
						continue;
					else
					{
						zval = data[ix, iy, 0];
						SPoint3D q;
						if (top)	//store maximum
						{
							// For the top side the highest crossing is kept, unless the value
							// already stored is larger.
							q = locs[locs.Count - 1];
							zbot = q.Z;
							if (zval != double.NaN && zval > zbot)
								zbot = zval;
						}
						else		//store minimum
						{
							// For the bottom side the lowest crossing is kept, unless the value
							// already stored is smaller.
							q = locs[0];
							zbot = q.Z;
							if (zval != double.NaN && zval < zbot)
								zbot = zval;
						}
						data[ix, iy, 0] = zbot;
					}
				}
			}
		}

		/// <summary>
		/// Adds a surface to grid. If the variable does not exist it is created.
		/// The values on the grid are defined as if a 2D grid was created on the
		/// XY plane at the centre of the grid and then the surface added. The surface will fill all of the values on the grid and will not miss grid points.
		/// The double (float or whatever) values will be added to the variables, arranged so that the first number is the lower value of the pair and the second number
		/// the upper. This is informed by the fact that the grid may represent a 'bag' shaped volume, that some intersections may be missing and that it is necessary to save
		/// the floor 'between' two upper surfaces that overlay eachother or the top 'between' two lower surfaces that overlay eachother.
		/// </summary>
		/// <param name="topVarName">Name of variable for top surface.</param>
		/// <param name="bottomVarName">Name of variable for bottom surface.</param>
		/// <param name="surface">TinZ that represents the surface to be added.</param>
		public void AddSurface(String topVarName, String bottomVarName, Geometry surface)
		{
			int ix, iy;
			SPoint3D p, panchor, pnext;

			TinZ s = surface.BaseObject() as TinZ;
			if (s == null)
				throw new ProcessingException("Expected a TinZ in Addsurface method");
			System.Collections.Generic.IList<SPoint3D> locs;
			FacetIndexer fi = new FacetIndexer(s.Bounds(), 16, 16, 16);
			fi.AddSurface(s, true);

			double[, ,] tdata;
			double[, ,] bdata;
			// Both variables are added fresh through Add, which hands back double storage sized to
			// the grid.
			GridVariable<double> tv = _Variables.Add<double>(topVarName);
			IGridVariable bv = _Variables.Add<double>(bottomVarName);
			tdata = tv.RawData as double[, ,];
			bdata = bv.RawData as double[, ,];

			double zMin = s.Bounds().Lower.Z;
			double zMax = s.Bounds().Upper.Z;
			for (ix = 0; ix < _NX; ix++)
			{
				for (iy = 0; iy < _NY; iy++)
				{
					p = this.GetPoint(ix, iy, 0);
					panchor = new SPoint3D(p.X, p.Y, zMin);
					pnext = new SPoint3D(p.X, p.Y, zMax);
					locs = fi.FacetIntersectionWithLineSeg(panchor, pnext, true);
					if (locs.Count == 0)
					{
						// Cells outside the surface footprint get NaN in both variables.
						// GetVariableSurface and the surface-pair code later skip those cells.
						bdata[ix, iy, 0] = double.NaN;
						tdata[ix, iy, 0] = double.NaN;
					}
					else
					{
						// The highest crossing becomes the top and the lowest becomes the bottom.
						// For a single crossing both get the same value.
						tdata[ix, iy, 0] = locs[locs.Count - 1].Z;
						bdata[ix, iy, 0] = locs[0].Z;
					}
				}
			}
		}
		/// <summary>
		/// This function will give the same result as rounding to the nearest decimeter if you use the unit cube.
		/// </summary>
		/// <param name="top">Name of the top reference surface variable.</param>
		/// <param name="bottom">Name of the bottom reference surface variable.</param>
		/// <param name="values"></param>
		public void CutAndFill(String top, String bottom, CutAndFillLevelList values)
		{
			CutAndFillVNO(_Variables.GetIndex(top), _Variables.GetIndex(bottom), values);
		}

		/// <summary>
		/// This function will give the same result as rounding to the nearest decimeter if you use the unit cube.
		/// </summary>
		/// <param name="top">Variable number of top reference surface in surfer grid.</param>
		/// <param name="bottom">Variable number of bottom reference surface in surfer grid.</param>
		/// <param name="values">List of level names, used to signify in the result that some cells had values less than or greater than the endpoints, and where
		/// values[0] f the list signifies the lower limit. The size of the array should be one greater than the number of numeric levels between these limits.</param>
		public void CutAndFillVNO(int top, int bottom, CutAndFillLevelList values)
		{
			// The level totals are produced in thickness units and are scaled to volume on the
			// next lines. Calling Scale again would scale them twice.
			GridVariable<int>.CutAndFill(_Variables[top], _Variables[bottom], values);
			// The magnitude of Vx times Vy is the area of one horizontal cell face. Multiplying
			// thickness by it gives volume. For example, Vx=(2,0,0) and Vy=(0,3,0) give 6, so a
			// 0.5 thickness becomes 3 units of volume.
			double volFac = (_Vx * _Vy).Length();
			values.Scale(volFac);		//scale the values so we get true thickness * area (an arbitrary vector conversion) == volume
		}

		/// <summary>
		/// Clears the variable values to NaN for any point outside the perimeter.
		/// </summary>
		/// <param name="perimeter">The enclosing polygon or polygons.</param>
		/// <param name="variable">The variable to reset values for.</param>
		public void ClearOutsidePerimeter(Geometry perimeter, String variable)
		{
			ClearOutsidePerimeterVNo(perimeter, _Variables.GetIndex(variable));
		}
		
		/// <summary>
		/// Clears the variable values to NaN for any point outside the perimeter.
		/// </summary>
		/// <param name="perimeter">The enclosing polygon or polygons.</param>
		/// <param name="variableNo">An index value that corresponds to the variable to reset values for.</param>
		public void ClearOutsidePerimeterVNo(Geometry perimeter, int variableNo)
		{
			IGridVariable iGridVariable = _Variables[variableNo];
			if (iGridVariable.ComponentType != typeof(float) && iGridVariable.ComponentType != typeof(double))
				throw new ProcessingException("ClearOutsidePerimeter only operates on variables of type float or double");

			perimeter = perimeter.BaseObject();
			MultiPolygon mpol = null;
			TinZ tin = null;
			// Every 2D or 3D polygon or line form is reduced to a 2D MultiPolygon. Lines are
			// closed into polygon rings, and Z values are dropped by Project2D.
			if (perimeter is Polygon)
				mpol = new MultiPolygon(new Polygon[]{ perimeter as Polygon});
			else if (perimeter is MultiPolygon)
				mpol = perimeter as MultiPolygon;
			else if (perimeter is PolygonZ)
				mpol = new MultiPolygon(new Polygon[] { (perimeter as PolygonZ).Project2D() as Polygon });
			else if (perimeter is MultiPolygonZ)
				mpol = (perimeter as MultiPolygonZ).Project2D() as MultiPolygon;
			else if (perimeter is LineString)
				mpol = new MultiPolygon(new Polygon[]{ new Polygon(new LineString[]{ perimeter as LineString})});
			else if (perimeter is LineStringZ)
				mpol = new MultiPolygon(new Polygon[] { new Polygon(new LineString[] { perimeter.Project2D() as LineString }) });
			else if (perimeter is MultiLineStringZ)
			{
				MultiPolygon ppol = new MultiPolygon();
				foreach (LineStringZ ln in (perimeter as MultiLineStringZ))
					ppol.Add(new Polygon(new LineString[] { ln.Project2D() as LineString }));
				mpol = ppol;
			}
			else if (perimeter is TinZ)
				tin = perimeter as TinZ;
			else
				throw new ProcessingException("Invalid perimeter Geometry");

			if (mpol != null)
			{
				if (iGridVariable.ComponentType == typeof(double))
				{
					double[, ,] values = iGridVariable.RawData as double[, ,];
					for (int ix = 0; ix < _NX; ix++)
					{
						for (int iy = 0; iy < _NY; iy++)
						{
							// The containment test is in 2D on the cell centre of layer 0,
							// projected to the plane. A miss clears the whole z column at that x,
							// y position.
							Geometry ppt = new Point(GetPoint(ix, iy, 0).Project());
							if (mpol.Contains(ppt) == 0)
								for (int iz = 0; iz < _NZ; iz++)
									values[ix, iy, iz] = double.NaN;		//set these points to NaN, thus setting all values on z on this xy row
						}
					}
				}
				else
				{
					float[, ,] values = iGridVariable.RawData as float[, ,];
					for (int ix = 0; ix < _NX; ix++)
					{
						for (int iy = 0; iy < _NY; iy++)
						{
							Geometry ppt = new Point(GetPoint(ix, iy, 0).Project());
							if (mpol.Contains(ppt) == 0)
								for (int iz = 0; iz < _NZ; iz++)
									values[ix, iy, iz] = float.NaN;		//set these points to NaN, thus setting all values on z on this xy row
						}
					}
				}
			}
			else if (tin != null)
			{
				// A TIN perimeter is treated as a closed volume. Each cell centre is tested in 3D,
				// so cells are cleared one by one, not column by column.
				FacetIndexer fi = new FacetIndexer(tin.Bounds(), 32, 32, 32);
				fi.AddSurface(tin, true);
				if (iGridVariable.ComponentType == typeof(double))
				{
					double[, ,] values = iGridVariable.RawData as double[, ,];
					for (int ix = 0; ix < _NX; ix++)
					{
						for (int iy = 0; iy < _NY; iy++)
						{
							for (int iz = 0; iz < _NZ; iz++)
							{
								SPoint3D pp = this.GetPoint(ix, iy, iz);
								bool b = fi.ContainsPoint(pp, true);
								if (!b)
									values[ix, iy, iz] = double.NaN;
							}
						}
					}
				}
				else
				{
					float[, ,] values = iGridVariable.RawData as float[, ,];
					for (int ix = 0; ix < _NX; ix++)
					{
						for (int iy = 0; iy < _NY; iy++)
						{
							for (int iz = 0; iz < _NZ; iz++)
							{
								SPoint3D pp = this.GetPoint(ix, iy, iz);
								bool b = fi.ContainsPoint(pp, true);
								if (!b)
									values[ix, iy, iz] = float.NaN;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the numeric value of the variable in the entire grid. Gives a cant convert error if the value does not fit.
		/// </summary>
		/// <param name="varName">Name of a variable that must be numeric.</param>
		/// <param name="value">Value to set the entire grid to.</param>
		public void SetVariableValue(String varName, double value)
		{
			IGridVariable iv = _Variables[_Variables.GetIndex(varName)];
			// Integer targets take the value by C# cast, which truncates toward zero. For example,
			// 2.9 becomes 2.
			if (iv.ComponentType == typeof(double))
				(iv as GridVariable<double>).SetValue(value);
			else if (iv.ComponentType == typeof(float))
				(iv as GridVariable<float>).SetValue((float)value);
			else if (iv.ComponentType == typeof(long))
				(iv as GridVariable<long>).SetValue((long)value);
			else if (iv.ComponentType == typeof(int))
				(iv as GridVariable<int>).SetValue((int)value);
			else if (iv.ComponentType == typeof(short))
				(iv as GridVariable<short>).SetValue((short)value);
			else if (iv.ComponentType == typeof(byte))
				(iv as GridVariable<byte>).SetValue((byte)value);
			else
				throw new ProcessingException("Invalid variable type for setting numeric value");
		}
		
		/// <summary>
		/// Sets the entire grid variable to indicate no data, or to a 0 or false in the case where there is no underlying value defined for the datatype.
		/// Does a type check and throws an exception if the underlying type is not numeric.
		/// </summary>
		/// <param name="varName"></param>
		public void ClearVariableValue(String varName)
		{
			IGridVariable iv = _Variables[_Variables.GetIndex(varName)];
			// Floating types are cleared to NaN. Decimal uses MinValue, and integer types use 0,
			// because they have no NaN.
			if (iv.ComponentType == typeof(double))
				(iv as GridVariable<double>).SetValue(double.NaN);
			else if (iv.ComponentType == typeof(float))
				(iv as GridVariable<float>).SetValue(float.NaN);
			else if (iv.ComponentType == typeof(decimal))
				(iv as GridVariable<decimal>).SetValue(decimal.MinValue);
			else if (iv.ComponentType == typeof(long))
				(iv as GridVariable<long>).SetValue(0);
			else if (iv.ComponentType == typeof(int))
				(iv as GridVariable<int>).SetValue(0);
			else if (iv.ComponentType == typeof(short))
				(iv as GridVariable<short>).SetValue(0);
			else if (iv.ComponentType == typeof(byte))
				(iv as GridVariable<byte>).SetValue(0);
			else
				throw new ProcessingException("Invalid variable type for clearing value");
		}
		/// <summary>
		/// Returns a linear index into an array from x,y and z index.
		/// </summary>
		/// <param name="ix">Index in x.</param>
		/// <param name="iy">Index in y.</param>
		/// <param name="iz">Index in z.</param>
		/// <returns>A single index that represents the fully enumerated array.</returns>
		public int ComputeIndex(int ix, int iy, int iz)
		{
			// Cells are numbered with z varying fastest, then y, then x. For example, with NX=4,
			// NY=3 and NZ=2, the cell (2,1,1) gives (2*3+1)*2+1 = 15. SplitIndex must stay the
			// exact inverse of this formula.
			return (ix * _NY + iy) * _NZ + iz;
		}

		/// <summary>
		/// Returns the x,y and z index into an array from a linear index.
		/// </summary>
		/// <param name="ix">Index in x.</param>
		/// <param name="iy">Index in y.</param>
		/// <param name="iz">Index in z.</param>
		/// <param name="index">A single index that represents the fully enumerated array.</param>
		public void SplitIndex(int index, out int ix, out int iy, out int iz)
		{
			// This reverses ComputeIndex. For example, 15 with NY=3 and NZ=2 gives iz=1 and leaves
			// 7. That 7 gives iy=1 and ix=2.
			iz = index % _NZ;
			index = index / _NZ;
			iy = index % _NY;
			ix = index / _NY;
		}

		/// <summary>
		/// Returns the indices corresponding to the cell in which the point lies or the nearest cell if the point is not on the grid. Return value indicates if the indices are to a grid cell on the grid.
		/// </summary>
		/// <param name="pt">Point to look at.</param>
		/// <param name="ix">x grid point index, inside 0 to NX - 1 if return value is true.</param>
		/// <param name="iy">y grid point index, inside 0 to NY - 1 if return value is true.</param>
		/// <param name="iz">z grid point index, inside 0 to NZ - 1 if return value is true.</param>
		/// <returns>True if on the grid, false if off the grid.</returns>
		public bool GetPointIndex(SPoint3D pt, out int ix, out int iy, out int iz)
		{
			SPoint3D d = pt - _Location;
			// The projection onto the unit vector divided by the edge length gives the position in
			// cells along that axis. Truncation goes toward zero, so a value between -1 and 0 maps
			// to index 0 and counts as on the grid. For an axis of zero length the setter stored a
			// zero unit vector and a length of 1, so the index on that axis is always 0.
			ix = (int)Math.Truncate(d.Dot(_UnitVx) / _VxLength);
			iy = (int)Math.Truncate(d.Dot(_UnitVy) / _VyLength);
			iz = (int)Math.Truncate(d.Dot(_UnitVz) / _VzLength);

			return ix >= 0 && iy >= 0 && iz >= 0 && ix < _NX && iy < _NY && iz < _NZ;
		}

		/// <summary>
		/// Returns a DataTable object that contains the schema for this grid. The datatable can then be used to
		/// return grid data with the ComputeValues function. The SQL Server columns will be typed according to:
		/// double -> float, float -> float, decimal -> decimal(38, 5), short -> int, int -> int, byte -> tinyint, Geometry -> geometry. Do not use
		/// a variable called $Shape if you intend to use open data reader access.
		/// </summary>
		/// <returns></returns>
		public DataTable DataSchema()
		{
			DataTable result = new DataTable();
			foreach (IGridVariable gv in _Variables)
				result.Columns.Add(gv.Name, gv.ComponentType);
			return result;
		}
		#endregion

		#region ColourVariableHandling
		/// <summary>
		/// Ensures that there exists a variable in the grid corresponding to the named colour component.
		/// </summary>
		public void AddColourVariable()
		{
			// Checking and adding under one lock keeps two callers from both adding the colour
			// variable.
			lock (this)
			{
				if (!Variables.Contains(_ColourVariableName))
					AddVariable("Integer", _ColourVariableName);
			}
		}

		/// <summary>
		/// Removes the colour variable from the grid.
		/// </summary>
		public void RemoveColourVariable()
		{
			RemoveVariableName(_ColourVariableName);
		}

		/// <summary>
		/// The colour 'Variable'.
		/// </summary>
		public IGridVariable ColourVariable
		{ get { return _Variables[_ColourVariableName]; } }

		/// <summary>
		/// The index of the colour 'Variable'.
		/// </summary>
		public int ColourVariableIndex
		{ get { return this.Variables.GetIndex(_ColourVariableName); } }
		#endregion

		#region ProcessingMethods
		/// <summary>
		/// A user supplied function that can be used to process points.
		/// </summary>
		/// <param name="val">The value of the variable at each point.</param>
		/// <param name="loc">The location of the point.</param>
		public delegate void PointProcessDelegate(object val, LocationCell loc);

		/// <summary>
		/// Calls the supplied delegate for each data point in the grid , in sequence, one time.
		/// </summary>
		/// <param name="varIndex"></param>
		/// <param name="proc"></param>
		public void ProcessPoints(int varIndex, PointProcessDelegate proc)
		{
			IGridVariable iv = this.Variables[varIndex];
			// The variable receives this grid's handler, so cancelling works inside per-point
			// processing too.
			iv.ProgressHandler = this.ProgressHandler;
			if (iv is GridVariable<double>)
				(iv as GridVariable<double>).ProcessPoints(_Location, _Vx, _Vy, _Vz, new GridVariable<double>.PointProcessDelegate(delegate(double val,LocationCell loc)
				{
					proc(val, new LocationCell { Location = loc.Location, Ix = loc.Ix, Iy = loc.Iy, Iz = loc.Iz, Vx = loc.Vx, Vy = loc.Vy, Vz = loc.Vz});
				}));
			else if (iv is GridVariable<decimal>)
				(iv as GridVariable<decimal>).ProcessPoints(_Location, _Vx, _Vy, _Vz, new GridVariable<decimal>.PointProcessDelegate(delegate(decimal val, LocationCell loc)
				{
					proc(val, new LocationCell { Location = loc.Location, Ix = loc.Ix, Iy = loc.Iy, Iz = loc.Iz, Vx = loc.Vx, Vy = loc.Vy, Vz = loc.Vz });
				}));
			else if (iv is GridVariable<float>)
				(iv as GridVariable<float>).ProcessPoints(_Location, _Vx, _Vy, _Vz, new GridVariable<float>.PointProcessDelegate(delegate(float val, LocationCell loc)
				{
					proc(val, new LocationCell { Location = loc.Location, Ix = loc.Ix, Iy = loc.Iy, Iz = loc.Iz, Vx = loc.Vx, Vy = loc.Vy, Vz = loc.Vz });
				}));
			else if (iv is GridVariable<int>)
				(iv as GridVariable<int>).ProcessPoints(_Location, _Vx, _Vy, _Vz, new GridVariable<int>.PointProcessDelegate(delegate(int val, LocationCell loc)
				{
					proc(val, new LocationCell { Location = loc.Location, Ix = loc.Ix, Iy = loc.Iy, Iz = loc.Iz, Vx = loc.Vx, Vy = loc.Vy, Vz = loc.Vz });
				}));
			else if (iv is GridVariable<short>)
				(iv as GridVariable<short>).ProcessPoints(_Location, _Vx, _Vy, _Vz, new GridVariable<short>.PointProcessDelegate(delegate(short val, LocationCell loc)
				{
					proc(val, new LocationCell { Location = loc.Location, Ix = loc.Ix, Iy = loc.Iy, Iz = loc.Iz, Vx = loc.Vx, Vy = loc.Vy, Vz = loc.Vz });
				}));
			else if (iv is GridVariable<byte>)
				(iv as GridVariable<byte>).ProcessPoints(_Location, _Vx, _Vy, _Vz, new GridVariable<byte>.PointProcessDelegate(delegate(byte val, LocationCell loc)
				{
					proc(val, new LocationCell { Location = loc.Location, Ix = loc.Ix, Iy = loc.Iy, Iz = loc.Iz, Vx = loc.Vx, Vy = loc.Vy, Vz = loc.Vz });
				}));
		}

		private void ReportProgress(int current, int max)
		{
			if (ProgressHandler == null)
				return;
			else if (ProgressHandler(current * 100 / max))
				throw new Exception("Grid operation cancelled");
		}

		/// <summary>
		/// Processes every item in the grid in sequence and performs an action at each index.
		/// </summary>
		/// <param name="action"></param>
		public void Process(Action<int, int, int> action)
		{
			int ix, iy, iz;
			int lx = NX, ly = NY, lz = NZ;
			// The total sets the progress percentage. Progress is reported at counts 0, 1000, 2000
			// and so on.
			int total = lx * ly * lz;
			int count = 0;
			for (ix = 0; ix < lx; ix++)
				for (iy = 0; iy < ly; iy++)
					for (iz = 0; iz < lz; iz++)
					{
						action(ix, iy, iz);
						if (count % 1000 == 0)
							ReportProgress(count, total);
						count++;
					}
		}

		/// <summary>
		/// Performs an action at each point in the grid and records the result in a new grid variable. This
		/// variable gets added to the variable list but does not carry a name.Returns an enumeration of the
		/// result values. The results are always of type object and may be null if a null value is returned from
		/// the compute function.
		/// </summary>
		/// <param name="compute">The delegate to execute per grid point.</param>
		public System.Collections.Generic.IEnumerable<object> ComputeValues(System.Func<int,int,int,object> compute)
		{
			int ix, iy, iz;
			int lx = NX, ly = NY, lz = NZ;
			int total = lx * ly * lz;
			int count = 0;
			for (ix = 0; ix < lx; ix++)
				for (iy = 0; iy < ly; iy++)
					for (iz = 0; iz < lz; iz++)
					{
						// The enumeration is lazy. compute runs only as the caller enumerates, and
						// cancellation surfaces at that moment.
						object o = compute(ix, iy, iz);
						if (count % 1000 == 0)
							ReportProgress(count, total);
						count++;
						yield return o;
					}
		}

		/// <summary>
		/// Aggregates the provided grade values at the given cell index. Column values match the variables added to the grid explicitly or added by the aggregator grades.
		/// </summary>
		/// <param name="pt">Location of the datum to aggregate (point, interpolation point or the corner of a cell).</param>
		/// <param name="vals">The grade values at pt.</param>
		/// <param name="aggregators">A delegate that provides the means to accumulate the data value in a variable or variables.</param>
		/// <param name="kernel">An optional weighting kernel that can be applied when adding values to the grid. Useful if the pt is constant and used with multiple blocks.</param>
		public bool Aggregate(SPoint3D pt, object[] vals, Action<object,int,int,int>[] aggregators, double[,] kernel = null)
		{
			object val;
			int i, j, kx, ky;
			double kz0;
			bool b;
			int Ix, Iy, Iz;
			// A point off the grid contributes nothing, and false is returned.
			b = GetPointIndex(pt, out Ix, out Iy, out Iz);
			if (!b)
				return b;
			// Without a kernel, every value goes to the single cell that contains pt. The
			// aggregators must line up index by index with vals.
			if (kernel == null)	//accumulate only at point specified
				for (j = 0; j < vals.Length; j++)
					aggregators[j](vals[j], Ix, Iy, Iz);
			else
			{
				// These are the offsets that line the kernel up around the cell. Worked example
				// with a 5x5 kernel: sy is 3, so i runs 0..4 and kx runs from Ix-3 to Ix+1.
				int sy = (kernel.GetLength(0) + 1) / 2;
				int sz = (kernel.GetLength(1) + 1) / 2;
				
				for (i = 0; i < kernel.GetLength(0); i++)
				{
					kx = Ix + i - sy;
					if (kx >= 0 && kx < _NX)
						for (j = 0; j < kernel.GetLength(1); j++)
						{
							ky = Iy + j - sz;
							if (ky >= 0 && ky < _NY)
							{
								// A NaN kernel entry skips that neighbour cell entirely.
								kz0 = kernel[i, j];
								if (!Double.IsNaN(kz0))
								{
									for (int k = 0; k < vals.Length; k++)
									{
										val = vals[k];
										// Null and DBNull values are passed to the aggregator
										// unweighted.
										if (val != null && val != DBNull.Value)
										{
											// A string value is replaced by the kernel weight
											// itself. The aggregator then receives a weight
											// instead of text.
											if (val.GetType() == typeof(string))
												val = kz0;
											else
												val = Convert.ToDouble(val) * kz0;
										}
										// The kernel spreads only in x and y. Every contribution
										// stays in the z layer of the point.
										aggregators[k](val, kx, ky, Iz);
									}
								}
							}
						}
				}
			}
			return true;

		}
		#endregion


		//from ILIST

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value"></param>
		public int Add(object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public void Clear()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value"></param>
		public bool Contains(object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="value"></param>
		public int IndexOf(object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns true, the grid is fixed in size.
		/// </summary>
		public bool IsFixedSize
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns false, grid in not read only.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value"></param>
		public void Remove(object value)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns the index itself. Asignment is ignored.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>

		public object this[int index]
		{
			get
			{
				// List items are only cell numbers. The property descriptors turn a number into
				// indices through SplitIndex.
				return index;
			}
			set
			{ }
		}

		#region ICollection
		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(System.Array array, int index)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns the number of (virtual) items in the IGridIndexContainer. This is not the same as the number of grid points.
		/// </summary>
		public int Count
		{
			get
			{
				// This is one item per cell, numbered in ComputeIndex order.
				return _NX * _NY*_NZ;
			}
		}

		/// <summary>
		/// Returns false. SyncRoot is not supported.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		#endregion

		/// <summary>
		/// Applies the algorithm to snap the vertices to adjacency and returns these items as enumerators of the snapable
		/// vertices. Does not alter the Geometry in any way.
		/// </summary>
		public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<SPoint3D>> SnapableVertices
		{
			get 
			{
				yield return VertexSequenceInternal();
			}
		}

		/// <summary>
		/// Required by IEnumerable. Returns an enumerator that yields no items.
		/// </summary>
		/// <returns></returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
			yield break;
		}

		private System.Collections.Generic.IEnumerable<SPoint3D> VertexSequenceInternal()
		{
			for (int ix = 0; ix < _NX; ix++)
				for (int iy = 0; iy < _NY; iy++)
					for (int iz = 0; iz < _NZ; iz++)
						yield return GetPoint(ix, iy, iz);
		}

		/// <summary>
		/// Represents a grid location while processing.
		/// </summary>
		public class LocationCell
		{
			/// <summary>
			/// Location at the centre of the cell.
			/// </summary>
			public SPoint3D Location;
			/// <summary>
			/// X vector.
			/// </summary>
			public SPoint3D Vx;
			/// <summary>
			/// Y vector.
			/// </summary>
			public SPoint3D Vy;
			/// <summary>
			/// Z vector.
			/// </summary>
			public SPoint3D Vz;
			/// <summary>
			/// X index.
			/// </summary>
			public int Ix;
			/// <summary>
			/// y index.
			/// </summary>
			public int Iy;
			/// <summary>
			/// z index.
			/// </summary>
			public int Iz;
		}

		/// <summary>
		/// Holds split data for a grid cell.
		/// </summary>
		public class SplitItem
		{
			/// <summary>
			/// X index.
			/// </summary>
			public int Ix;
			/// <summary>
			/// Y index.
			/// </summary>
			public int Iy;
			/// <summary>
			/// Z index.
			/// </summary>
			public int Iz;
			/// <summary>
			/// The split data of the cell.
			/// </summary>
			public System.Array SplitData;
		}

		#region ITypedList members
		/// <summary>
		/// Returns the property descriptors of the grid columns: the indices, the cell centre and one for each variable.
		/// </summary>
		/// <param name="listAccessors"></param>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// The first six columns are the indices and the centre coordinates. Variables follow,
			// so column i maps to variable i-6.
			GridPropertyDescriptor[] descriptors = new GridPropertyDescriptor[6 + VariableCount];
			for (int i = 0; i < descriptors.Length; i++)
				descriptors[i] = new GridPropertyDescriptor(this, i);
			return new PropertyDescriptorCollection(descriptors);
		}

		/// <summary>
		/// Returns the name of the list.
		/// </summary>
		/// <param name="listAccessors"></param>
		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return "GridZ";
		}

		/// <summary>
		/// Describes a column of the grid for data binding.
		/// </summary>
		public class GridPropertyDescriptor : PropertyDescriptor
		{
			private GridZ grid;
			private int index;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="grd">The grid.</param>
			/// <param name="ind">The index number of the descriptor in var space.</param>
			public GridPropertyDescriptor(GridZ grd, int ind)
				: base(ColumnName(grd, ind), null)
			{
				grid = grd;
				index = ind;
			}

			static string[] ColumnNames = new String[] { "IX", "IY", "IZ", "XC", "YC", "ZC" };
			static Type[] ColumnTypes = new Type[] { typeof(int), typeof(int), typeof(int), typeof(double), typeof(double), typeof(double) };

			private static string ColumnName(GridZ grid, int i)
			{
				if (i < ColumnNames.Length)
					return ColumnNames[i];
				if (i > 0 && i < ColumnNames.Length + grid.VariableCount)
					return grid.Variables[i - ColumnNames.Length].Name;
				return null;
			}

			private static Type ColumnType(GridZ grid, int i)
			{
				if (i < ColumnTypes.Length)
					return ColumnTypes[i];
				if (i > 0 && i < ColumnTypes.Length + grid.VariableCount)
					return grid.Variables[i - ColumnTypes.Length].ComponentType;
				return null;
			}

			/// <summary>
			/// Cannot reset.
			/// </summary>
			/// <param name="component"></param>
			public override bool CanResetValue(object component)
			{
				return false;
			}

			/// <summary>
			/// The type of the items in the list.
			/// </summary>
			public override Type ComponentType
			{
				get { return ColumnType(grid, index); }
			}

			/// <summary>
			/// Returns the value of a grid point.
			/// </summary>
			/// <param name="component"></param>
			public override object GetValue(object component)
			{
				int ix, iy, iz;
				// The bound item is the cell number from the indexer, which is converted back to
				// int.
				int itemIndex = Convert.ToInt32(component);
				grid.SplitIndex(itemIndex, out ix, out iy, out iz);
				if (index == 0)
					return ix;
				if (index == 1)
					return iy;
				if (index == 2)
					return iz;
				if (index == 3)
				{
					var gr = grid.GetPoint(ix, iy, iz);
					return gr.X;
				}
				if (index == 4)
				{
					var gr = grid.GetPoint(ix, iy, iz);
					return gr.Y;
				}
				if (index == 5)
				{
					var gr = grid.GetPoint(ix, iy, iz);
					return gr.Z;
				}
				// Columns from 6 upward map to variables at index-6.
				return grid.Variables[index-6].RawDataItem(ix,iy,iz);
			}

			/// <summary>
			/// Returns false.
			/// </summary>
			public override bool IsReadOnly
			{
				get { return false; }
			}

			/// <summary>
			/// The type of the items in the list.
			/// </summary>
			public override Type PropertyType
			{
				get { return ColumnType(grid, index); }
			}

			/// <summary>
			/// Cannot reset.
			/// </summary>
			/// <param name="component"></param>
			public override void ResetValue(object component)
			{
			}

			/// <summary>
			/// Sets the value of a grid point.
			/// </summary>
			/// <param name="component"></param>
			/// <param name="value"></param>
			public override void SetValue(object component, object value)
			{
				// The index and coordinate columns are derived from the cell position, so writes
				// to them are ignored.
				if (index <= 5)  //cant write ix or iy values to the grid
					return;
				int itemIndex = Convert.ToInt32(component);
				int ix, iy, iz;
				grid.SplitIndex(itemIndex, out ix, out iy, out iz);
				grid.Variables[index - 6].SetRawItem(ix, iy, iz, value);
			}

			/// <summary>
			/// Returns true for variable columns.
			/// </summary>
			/// <param name="component"></param>
			public override bool ShouldSerializeValue(object component)
			{
				return index > 5;
			}
		}

		/// <summary>
		/// Returns the count in the grid.
		/// </summary>
		private int CellCount(double dist, double size)
		{
			// A zero cell size gives a reach of one cell instead of a division by zero.
			if (size == 0)
				return 1;
			return (int)Math.Ceiling(dist / size);
		}

		#endregion

		/// <summary>
		/// Describes a search result.
		/// </summary>
		public class PointSearchItem : IComparable<PointSearchItem>
		{
			/// <summary>
			/// X cell index.
			/// </summary>
			public int IX;

			/// <summary>
			/// Y cell index.
			/// </summary>
			public int IY;

			/// <summary>
			/// Z cell index.
			/// </summary>
			public int IZ;

			/// <summary>
			/// Distance from the target point.
			/// </summary>
			public double Distance;

			/// <summary>
			/// Compares two objects.
			/// </summary>
			/// <param name="other"></param>
			/// <returns></returns>
			public int CompareTo(PointSearchItem other)
			{
				// The comparison uses only Distance, so List.Sort gives nearest-first order. Ties
				// can come out in either order.
				return this.Distance.CompareTo(other.Distance);
			}
		}

		/// <summary>
		/// finds all target indices that are within the radius of the underlying grid point. The underlying point
		/// can be inside or outside of the grid.
		/// </summary>
		/// <param name="cv">If not null, ordinate values index by cv that are 0 are ignored.</param>
		/// <param name="ix">Point x index.</param>
		/// <param name="iy">Point y index.</param>
		/// <param name="iz">Point z index.</param>
		/// <param name="radius">The radius to search in.</param>
		/// <returns>A list of cell indices.</returns>
		public System.Collections.Generic.IList<PointSearchItem> SearchInRadius(GridVariable<int> cv, int ix, int iy, int iz, double radius)
		{
			// The count variable is indexed with the same indices as the grid, so its dimensions
			// must match exactly.
			if (cv != null && !ConformsWith(cv))
				throw new ProcessingException("Count variable does not conform with grid");
			//we can search horizontally
			int i, j, k;
			List<PointSearchItem> result = new List<PointSearchItem>();
			// The search box is measured in whole cells, rounded up, and clipped to the grid. The
			// exact distance test below then trims the box to a sphere.
			int xDelta = CellCount(radius, _VxLength);
			int yDelta = CellCount(radius, _VyLength);
			int zDelta = CellCount(radius, _VzLength);
			int iMin = Math.Max(ix - xDelta, 0);
			int iMax = Math.Min(ix + xDelta, _NX - 1);
			int jMin = Math.Max(iy - yDelta, 0);
			int jMax = Math.Min(iy + yDelta, _NY - 1);
			int kMin = Math.Max(iz - zDelta, 0);
			int kMax = Math.Min(iz + zDelta, _NZ - 1);
			double distance;
			SPoint3D v0 = GetPoint(ix,iy,iz);
			for (i = iMin; i <= iMax; i++)
				for (j = jMin; j <= jMax; j++)
					for (k = kMin; k <= kMax; k++)
						if(cv == null || cv.Data[i,j,k] > 0)
						{
							distance = v0.DistanceTo(GetPoint(i,j,k));
							if (distance <= radius)
								result.Add(new PointSearchItem() { IX = i, IY = j, IZ = k, Distance = distance });
						}
			// The results are sorted by the distance comparison in PointSearchItem, nearest first.
			// InterpolateIDW relies on this order when it caps the count.
			result.Sort();
			return result;
		}
		/// <summary>
		/// Performs an inverse distance weighting on the indicated indices. The count variable marks the given point value as containing actual data (ordinate value in count variable > 0).
		/// </summary>
		/// <param name="countVariable">A variable that is set when the variable contains a value.</param>
		/// <param name="exponent">Distance exponent in IDW.</param>
		/// <param name="radius">The maximum search radius, point additions outside this distance are ignored.</param>
		/// <param name="min">The minimum number of points to add from.</param>
		/// <param name="max">The maximum number of points to add from, or 0 for all that can be got within the radius.</param>
		/// <param name="varIndices">Ordinate values to process.</param>
		public void InterpolateIDW(GridVariable<int> countVariable, double exponent, double radius, int min, int max, params int[] varIndices)
		{
			// The results go into clones, and the originals are swapped out only at the end. Every
			// neighbour value read during the pass therefore comes from the grid as it was before
			// interpolation started. Without the clones, earlier cells would feed
			// already-interpolated values into later ones.
			var variablesToUse = new IGridVariable[varIndices.Length];
			for (int i = 0; i < varIndices.Length; i++)
				variablesToUse[i] = Variables[varIndices[i]].Clone();
			
			Process(
				(ix, iy, iz) =>
				{
					var list = SearchInRadius(countVariable, ix, iy, iz, radius);
					// The list is sorted by distance, nearest first, so capping n keeps the
					// closest neighbours.
					int n = list.Count > max ? max : list.Count;
					// Cells with too few neighbours inside the radius are left with the value
					// copied into the clone, which is the original value.
					if (n < min)
						return;
					// The sum of the inverse powers normalises the weights, so the weights used
					// below add up to 1 over the n neighbours.
					double totwsum = 0;
					for (int i = 0; i < n; i++)
						totwsum += 1 / Math.Pow(list[i].Distance, exponent);
					double[] sums = new double[varIndices.Length];
					Geometry[] geoms = new Geometry[varIndices.Length];
					for (int j = 0; j < n; j++)
					{
						var item = list[j];
						// Worked example with exponent 2 and neighbours at distances 1 and 2: the
						// inverse powers are 1 and 0.25, and totwsum is 1.25. The weights are then
						// 0.8 and 0.2.
						double w = 1 / (Math.Pow(item.Distance, exponent) * totwsum);
						for (int i = 0; i < varIndices.Length; i++)
						{
							var v = Variables[varIndices[i]];
							var o = v.RawDataItem(item.IX, item.IY, item.IZ);
							// String cells hold geometry, not numbers. Geometry is merged by union
							// across the neighbours instead of being averaged, and its weight is
							// not applied.
							if (o is string)
							{
								var g = o as string;
								Geometry gp;
								// A text containing "(" is parsed as geometry text. Any other text
								// is read as a flat list of x y z triples separated by single
								// spaces.
								if (g.Contains("("))
									gp = Geometry.Parse(g);
								else
								{
									List<SPoint3D> l = new List<SPoint3D>();
									string[] tokens = g.Split(' ');
									// The tokens are consumed three at a time. Each triple becomes
									// one vertex of a LineStringZ.
									for (int ii = 0; ii < tokens.Length; ii += 3)
									{
										double xx = Convert.ToDouble(tokens[ii]);
										double yy = Convert.ToDouble(tokens[ii + 1]);
										double zz = Convert.ToDouble(tokens[ii + 2]);
										SPoint3D p = new SPoint3D(xx, yy, zz);
										l.Add(p);
									}
									gp = new LineStringZ(l.ToArray());
								}

								// The first geometry found is kept as it is. Later ones are
								// unioned into a copy, so no neighbour's geometry is altered.
								geoms[i] = geoms[i] == null ? gp : geoms[i].Clone().BaseObject().Union(gp.BaseObject());
							}
							else
							{
								double ov = Convert.ToDouble(o);
								// NaN neighbours add nothing. Their weight is not given to the
								// other neighbours, so the sum can fall below a true weighted
								// mean.
								if (double.IsNaN(ov))
									continue;
								sums[i] += ov * w;
							}
						}
					}
					// A variable that met any geometry stores the union as text. Otherwise it
					// stores the weighted numeric sum.
					for (int i = 0; i < varIndices.Length; i++)
						if (geoms[i] != null)
							variablesToUse[i].SetRawItem(ix, iy, iz, geoms[i].AsText().Value);
						else
							variablesToUse[i].SetRawItem(ix, iy, iz, sums[i]);
				});

			// The clones replace the originals at the same list positions, so variable indices
			// held by callers stay valid.
			for (int i = 0; i < varIndices.Length; i++)
				_Variables.Replace(varIndices[i], variablesToUse[i]);
		}


		#region IDisposable Members
		/// <summary>
		/// Releases externally allocated resources.
		/// </summary>
		public void Dispose()
		{
			// The image is released only when it is disposable. The reference is cleared so that a
			// second Dispose does nothing.
			if (_Image is IDisposable)
			{
				(_Image as IDisposable).Dispose();
				_Image = null;
			}
		}
		#endregion

		/// <summary>
		/// Evaluator object that can be used to evaluate geometry objects by accumulating over points and variables in the enclosed space of a string.
		/// </summary>
		public class PointEvaluator : IGradeEvaluator
		{
			private string[] gradeVariableNames;

			private double defaultDensityValue = 2.5;

			private double thicknessValue = 0;
			private double widthValue = 0;
			private double depthValue = 0;
			private double heightValue = 0;

			private int xSplitCount = 1;
			private int ySplitCount = 1;
			private int zSplitCount = 1;

			private GridZ sourceGrid;
			private BoundingBox gridBounds;
			private IGridVariable densityVar;
			private IGridVariable thicknessVar;
			private IGridVariable[] gradeVars;


			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="grid">The grid to process grades for.</param>
			/// <param name="densityVariable">The grid variable that gives density or null if not in the grid.</param>
			/// <param name="thicknessVariable">The grid variable that gives thickness or null if not in the grid.</param>
			/// <param name="gradeVariables">The grid variables that give grades (two or more) or null if not in the grid.</param>
			public PointEvaluator(GridZ grid, string densityVariable, string thicknessVariable, params string[] gradeVariables)
			{
				gradeVariableNames = gradeVariables;
				sourceGrid = grid;
				gridBounds = sourceGrid.Bounds();
				//a null for the variable means no search
				densityVar = sourceGrid.Variables[densityVariable];
				thicknessVar = sourceGrid.Variables[thicknessVariable];
				gradeVars = new IGridVariable[gradeVariables.Length];
				for (int i = 0; i < gradeVariables.Length; i++)
				{
					// Grades are required, so a missing grade variable fails at construction, not
					// during evaluation.
					gradeVars[i] = sourceGrid.Variables[gradeVariables[i]] ;
					if (gradeVars[i] == null)
						throw new ProcessingException("Grade variable '" + gradeVariables[i] + "' does not exist in grid");
				}
			}

			#region interface members

			/// <summary>
			/// Name of the evaluator.
			/// </summary>
			public string Name { get { return "Grid Point evaluator"; } }

			/// <summary>
			/// The names of the grades.
			/// </summary>
			public string[] GradeNames { get { return gradeVariableNames; } }

			/// <summary>
			/// The default density used in the evaluation.
			/// </summary>
			public double DefaultDensity { get { return defaultDensityValue; } set { this.defaultDensityValue = value; } }

			/// <summary>
			/// The Thickness to use, if zero this value is ignored and the thickness of the underlying block used if needed.
			/// </summary>
			public double ThicknessToUse { get { return thicknessValue; } set { thicknessValue = value; } }

			#endregion

			/// <summary>
			/// Overides the width of each block.
			/// </summary>
			public double WidthToUse { get { return widthValue; } set { widthValue = value; } }
			/// <summary>
			/// Overides the depth of each block.
			/// </summary>
			public double DepthToUse { get { return depthValue; } set { depthValue = value; } }
			/// <summary>
			/// Overides the height of each block.
			/// </summary>
			public double HeightToUse { get { return heightValue; } set { heightValue = value; } }

			/// <summary>
			/// Horizontal splits of each block in integers. Total splits will be XSplits * YSplits * ZSplits. Set any property to zero for
			/// no zone search.
			/// </summary>
			public int XSplits { get { return xSplitCount; } set { xSplitCount = value; } }

			/// <summary>
			/// Vertical splits of each block in integers. Total splits will be XSplits * YSplits * ZSplits. Set any property to zero for
			/// no zone search.
			/// </summary>
			public int YSplits { get { return ySplitCount; } set { ySplitCount = value; } }

			/// <summary>
			/// Depth splits of each block in integers. Total splits will be XSplits * YSplits * ZSplits. Set any property to zero for
			/// no zone search.
			/// </summary>
			public int ZSplits { get { return zSplitCount; } set { zSplitCount = value; } }

			/// <summary>
			/// The grid to process.
			/// </summary>
			public GridZ Grid { get { return sourceGrid; } }

			/// <summary>
			/// The grid variable used for density.
			/// </summary>
			public IGridVariable DensityVariable { get { return densityVar; } }

			/// <summary>
			/// The grid variable used for thickness.
			/// </summary>
			public IGridVariable ThicknessVariable { get { return thicknessVar; } }

			/// <summary>
			/// The grid variables used for grades.
			/// </summary>
			public IGridVariable[] GradeVariables { get { return gradeVars; } }

			/// <summary>
			/// Evaluates the specified geometry and returns the tonnage and grades.
			/// </summary>
			/// <param name="geo">The geometry to compute grades for.</param>
			/// <param name="density">The density of the geometry.</param>
			/// <param name="volume">The volume of the geometry.</param>
			/// <returns>An array of doubles, with one item for each grade.</returns>
			public double[] Evaluate(Geometry geo, ref double density, ref double volume)
			{
				if (Parameters.TheParameters.Edition.IndexOf("Evaluation") == -1)
					throw new LicenseException("This software is not licensed for Evaluation. Please contact ClientManager@vendor.example");
				double volSum = 0;
				double massSum = 0;
				double[] result = Evaluate(geo.Bounds(),
					delegate(ref SPoint3D p, double dx, double dy, double dz, double destDensity, double[] gdList)
					{
						// For example, a 2 by 2 by 2 cell at the default density 2.5 adds 8 to the
						// volume and 20 to the mass, giving a density of 2.5.
						volSum += dx * dy * dz;
						massSum += dx * dy * dz * destDensity;
						return gdList;
					});
				// The accumulated grade sums are divided by the total mass. No mass leaves the
				// sums unchanged.
				if (massSum > 0)
					for (int i = 0; i < result.Length; i++)
						result[i] /= massSum;

				// Zero volume gives a density of 0 instead of a division by zero.
				if (volSum > 0)
					density = massSum / volSum;
				else
					density = 0;
				volume = volSum;
				return result;
			}

			/// <summary>
			/// Evaluates the geometry bounds using a user supplied sampling function.
			/// </summary>
			/// <param name="bounds"></param>
			/// <param name="evaluator"></param>
			/// <returns></returns>
			public double[] Evaluate(BoundingBox bounds, PointEvaluatorDelegate evaluator)
			{
				int ix, iy, iz, i;
				double[] values = new double[gradeVars.Length];
				// Bounds that miss the grid return zero grades without scanning.
				if (!bounds.Intersects(gridBounds))
					return values;
				double[] mygrades;
				double cellWidth, cellDepth, cellHeight;
				SPoint3D q;
				double destDensity;
				int xMin, yMin, zMin, xMax, yMax, zMax;
				sourceGrid.IndexBounds(bounds, out xMin, out yMin, out zMin, out xMax, out yMax, out zMax);
				q = sourceGrid.Vx3D;
				cellWidth = q.Length();
				q = sourceGrid.Vy3D;
				cellDepth = q.Length();
				q = sourceGrid.Vz3D;
				cellHeight = q.Length();
				for (ix = xMin; ix <= xMax; ix++)
				{
					for (iy = yMin; iy <= yMax; iy++)
					{
						for (iz = zMin; iz <= zMax; iz++)
						{
							SPoint3D loc = sourceGrid.GetPoint(ix, iy, iz);
							// Without a density variable, every cell uses DefaultDensity.
							destDensity = densityVar == null ? defaultDensityValue : Convert.ToDouble(densityVar.RawDataItem(ix, iy, iz));
							mygrades = new double[gradeVars.Length];
							for (i = 0; i < mygrades.Length; i++)
								mygrades[i] = Convert.ToDouble(gradeVars[i].RawDataItem(ix, iy, iz));
							// The delegate may return null to skip a cell. Otherwise its array
							// must have one entry per grade.
							double[] gr = evaluator(ref loc, cellWidth, cellDepth, cellHeight, destDensity, mygrades);
							if (gr != null)
								for (int j = 0; j < values.Length; j++)
									values[j] += gr[j];
						}
					}
				}
				return values;
			}

			/// <summary>
			/// Same as Evaluate3D except the density is always 1 because it is provided as a variable and the thickness is the vertical thickness.
			/// </summary>
			/// <param name="geo">The geometry to process.</param>
			/// <param name="density">The output density.</param>
			/// <param name="volume">The output volume.</param>
			/// <returns></returns>
			public double[] Evaluate2D(Geometry geo, ref double density, ref double volume)
			{
				if (Parameters.TheParameters.Edition.IndexOf("Evaluation") == -1)
					throw new LicenseException("This software is not licensed for Evaluation. Please contact ClientManager@vendor.example");
				double volSum = 0;
				double massSum = 0;
				double[] result = Evaluate2D(geo.Bounds(),
					delegate(ref SPoint3D p, double dx, double dy, double dz, double destDensity, double[] gdList)
					{
						volSum += dx * dy * dz;
						massSum += dx * dy * dz * destDensity;
						return gdList;
					});
				if (massSum > 0)
					for (int i = 0; i < result.Length; i++)
						result[i] /= massSum;

				if (volSum > 0)
					density = massSum / volSum;
				else
					density = 0;
				volume = volSum;
				return result;
			}

			/// <summary>
			/// Same as Evaluate3D except the density is always 1 because it is provided as a variable and the thickness is the vertical thickness.
			/// </summary>
			/// <param name="bounds">THe bounds to evaluate over.</param>
			/// <param name="evaluator">A user supplied evaluation delegate.</param>
			/// <returns>An array of doubles for each grade value evaluated.</returns>
			public double[] Evaluate2D(BoundingBox bounds, PointEvaluatorDelegate evaluator)
			{
				int ix, iy, iz, i;
				double[] values = new double[GradeNames.Length];
				if (!bounds.Intersects(gridBounds))
					return values;
				double[] mygrades, g;
				double cellWidth, cellDepth;
				SPoint3D q;
				double destDensity, dz;
				int xMin, yMin, zMin, xMax, yMax, zMax;
				sourceGrid.IndexBounds(bounds, out xMin, out yMin, out zMin, out xMax, out yMax, out zMax);
				q = sourceGrid.Vx3D;
				cellWidth = q.Length();
				q = sourceGrid.Vy3D;
				cellDepth = q.Length();
				for (ix = xMin; ix <= xMax; ix++)
				{
					for (iy = yMin; iy <= yMax; iy++)
					{
						for (iz = zMin; iz <= zMax; iz++)
						{
							SPoint3D loc = sourceGrid.GetPoint(ix, iy, iz);

							// Without a thickness variable, every cell uses the fixed
							// ThicknessToUse as its height. With one, the height comes from the
							// cell value.
							if (thicknessVar == null)
								dz = thicknessValue;
							else
								dz = Convert.ToDouble(thicknessVar.RawDataItem(ix, iy, iz));
							destDensity = densityVar == null ? defaultDensityValue : Convert.ToDouble(densityVar.RawDataItem(ix, iy, iz));
							mygrades = new double[gradeVars.Length];
							for (i = 0; i < mygrades.Length; i++)
								mygrades[i] = Convert.ToDouble(gradeVars[i].RawDataItem(ix, iy, iz));
							g = evaluator(ref loc, cellWidth, cellDepth, dz, destDensity, mygrades);
							if (g != null)
								for (int j = 0; j < values.Length; j++)
									values[j] += g[j];
						}
					}
				}
				return values;
			}
		}
	}

}
