using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Reflection;
using Microsoft.SqlServer.Server;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// A geometry object is a base class for geometry objects
	/// <para/>This object includes methods for view creation, bounds calculation and for
	/// input and output, either in Binary, Hex or Well Known Text (WKT) formats
	/// </summary>
	[Serializable()]
	[XmlSchemaProvider("MySchema")]
	[TypeConverter( typeof( GeometryConverter ) )]
	[Description( "Geometry object" )]
	public partial class Geometry: IBinarySerialize, IXmlSerializable, INullable
	{
		protected int _SRID = 0;
		private object _Tag = null;
		protected SPoint3D _Centroid;
		protected bool _CentroidDirty = true;
		protected bool _Visible = true;
		internal bool _Selectable = true;
		internal GeometryCollection _ParentCollection = null;
		internal bool _Highlighted = false;
		/// <summary>Selected by the user (besides Highlighted); Zorder is its place in the drawing order.</summary>
		public bool Selected { get; set; }
		public int Zorder { get; set; }
		protected RenderAttributesSet _RenderAttributesSet = null;

		/// <summary>
		/// Construct a null geometry. 
		/// </summary>
		public Geometry()
		{
			// Every construction runs the licence check, including clones and temporary objects.
			VerifyLicense( null );
		}

		/// <summary>
		/// Create a collection of geometry
		/// </summary>
		/// <param name="gl">List of geoemtries to create as individual geometries</param>
		/// <returns></returns>
		public static IList<Geometry> ManyFromString( string st ) {
			return Geometry.ManyFromParser( new StringParser( st ) );
		}

		/// <summary>
		/// Create a collectino of geometry
		/// </summary>
		/// <param name="sp">Parser containing geometries</param>
		/// <returns></returns>
		public static IList<Geometry> ManyFromParser( StringParser sp ) {
			List<Geometry> gl = new List<Geometry>();
			try {
				// Leading whitespace is skipped before each shape, so shapes may be separated by
				// whitespace only. An empty or all-whitespace string returns an empty list.
				sp.PassSpace();
				while ( !sp.EOS ) {
					gl.Add( Geometry.CreateFromParser( sp ) );
					sp.PassSpace();
				}
				return gl;
			} catch( Exception sve ) {
				// Any failure is rewrapped with the parser position, so the caller can find where
				// in the text reading stopped. The inner exception is kept.
				throw new SpatialVUException( "Unable to read geometry at position: " + sp.Position.ToString() + ": " + sve.Message, sve );
			}
		}

		/// <summary>
		/// Create a object of the correct type from a text parser
		/// </summary>
		/// <param name="sp">Text parser containing the OGC geometr definition</param>
		/// <returns></returns>
		public static Geometry CreateFromParser( StringParser sp ) {
			// The type keyword is peeked, not consumed. For concrete types, FromString expects to
			// read the keyword itself.
			string code = sp.PeekGeoCode();
			GeometryTypeCode gtc = Geometry.StringToGeometryTypeCode( code );
			if ( gtc == GeometryTypeCode.UNKNOWN ) {
				throw new SpatialVUException( "Unknown geometry type: " + code );
			}
            // The licence is checked only after the type name is recognised, so unknown names fail
            // with a parse error first.
            Geometry.VerifyLicense( null );
			// Only the empty form "Geometry()" is accepted for the base type, and it returns the
			// shared Null instance.
			if ( gtc == GeometryTypeCode.GEOMETRY ) {
				sp.PassGeoCode( "Geometry" );
				if ( !sp.Pass( "(" ) ) {
					throw new SpatialVUException( "Expected ( after Geometry" );
				}
				if ( !sp.Pass( ")" ) ) {
					throw new SpatialVUException( "Expected ) after Geometry(" );
				}
				return Geometry.Null;
			} else {
				// Activator needs a public parameterless constructor on every type in
				// SupportedGeometries.
				Geometry gm = (Geometry)Activator.CreateInstance( Geometry.SupportedGeometries[gtc] );
				gm.FromString( sp );
				return gm;
			}
		}		

		#region OGC Interface

		/// <summary>
		/// Created once, when the type is initialised, and shared by every caller of Geometry.Null.
		/// Its constructor runs the licence check with no connection.
		/// </summary>
		private static readonly Geometry _Null = new Geometry();

		/// <summary>
		/// Obtains the applicable dimension of this Geometry. It is the maximum dimension of all contained geometry objects
		/// </summary>
		/// <returns></returns>
		public int CoordinateDimension() {
			Geometry gm = this.BaseObject();
			switch ( gm.GeometryCode ) {
				case GeometryTypeCode.GEOMETRY: return 0;
				case GeometryTypeCode.POINT:
				case GeometryTypeCode.LINESTRING:
				case GeometryTypeCode.POLYGON:
				case GeometryTypeCode.MULTIPOINT:
				case GeometryTypeCode.MULTILINESTRING:
				case GeometryTypeCode.MULTIPOLYGON:
				case GeometryTypeCode.ARC:
				case GeometryTypeCode.IMAGE2D:
				case GeometryTypeCode.GRAPHICTEXT:
					return 2;
				case GeometryTypeCode.GEOMETRYCOLLECTION: {
						// A collection reports 3 as soon as any member is 3D. An empty collection
						// reports 2.
						foreach ( Geometry gb in ( (GeometryCollection)gm.BaseObject() ).Objects ) {
							if ( gb.CoordinateDimension() == 3 ) {
								return 3;
							}
						}
						return 2;
					}
				case GeometryTypeCode.TIN_Z:
				case GeometryTypeCode.GRID_Z:
				// Any code not listed, including new types, is treated as 3D.
				default:
					return 3;
			}
		}


        /// <summary>
        /// Number of vertices
        /// </summary>
        [Category( "Misc" )]
        [Description( "Return number of 'Vertices' in this geometry if it has vertices.Used as a size measurement or to actually get the number of vertices" )]
        public virtual int VertexCount {
            get {
                return 0;
            }
        }

		/// <summary>
		/// Dimension of the coordinate points
		/// </summary>
		[Category( "Open GIS" )]
		[Description( "Dimension of this geometry" )]
		public virtual Int32 Dimension {
			get {
				// -1 marks the null geometry. Code comparing dimensions must allow for it, as
				// HandleDisjointRelation does with Max.
				return -1; //-1 = Null
			}
		}

		/// <summary>
		/// Geometry type as a string
		/// </summary>
		[Category( "Open GIS" )]
		[Description( "Geometry Type" )]
		public virtual String GeometryType {
			get {
				return GeometryCode.ToString().Replace( '_', ' ' );
			}
		}

		/// <summary>
		/// GEometry type as a number
		/// </summary>
		[Browsable( false )]
		public virtual GeometryTypeCode GeometryCode {
			get {
				return GeometryTypeCode.GEOMETRY;
			}
		}

		/// <summary>
		/// Derived type name used in some programs. Zero for the base geometry
		/// </summary>
		[Browsable( false )]
		public virtual Int32 GeometryTypeID {
			get {
				return 0;
			}
		}

		/// <summary>
		/// Spatial reference ID - a reference to projection information
		/// </summary>
		[Category( "Open GIS" )]
		[Description( "Spatial Reference System ID" )]
		public virtual Int32 SRID {
			get {
				return _SRID;
			}
			set {
				_SRID = value;
			}
		}

		/// <summary>
		/// Additional data that can be associated with this geometry
		/// </summary>
		[Category( "Misc" )]
		[Description( "Data associated with this geometry" )]
		[Browsable( false )]
		public Object Tag {
			get {
				return _Tag;
			}
			set {
				_Tag = value;
			}
		}

		/// <summary>
		/// Is this object simple by the OGC specification
		/// </summary>
		/// <returns></returns>
		[Category( "Open GIS" )]
		[Description( "Is the geometry simple per OGC specification" )]
		public virtual Int32 IsSimple() {
			return 1;
		}

		/// <summary>
		/// Is this object empty
		/// </summary>
		/// <returns></returns>
		[Category( "Open GIS" )]
		[Description( "Is the empty" )]
		public virtual Int32 IsEmpty() {
			return 1;
		}

		/// <summary>
		/// Get the 2D envelope of this geometry
		/// </summary>
		[Category( "Open GIS" )]
		[Description( "Envelope of this geometry" )]
		[Browsable( false )]
		public virtual Geometry Envelope {
			get {
				// Below three dimensions the bounds are projected to 2D before the envelope is
				// made, so shapes of dimension 2 or less get a 2D envelope.
				if ( this.Dimension < 3 ) {
					return this.Bounds().Project().Envelope();
				} else {
					return this.Bounds().Envelope();
				}
			}
		}

		/// <summary>
		/// Get the boundaries of this geometry
		/// </summary>
		/// <returns></returns>
		[Category( "Open GIS" )]
		[Description( "Boundary of this geometry" )]
		[Browsable( false )]
		public virtual Geometry Boundary() {
			return Geometry.Null;
		}

		/// <summary>
		/// Get the centre of gravity of this geometry
		/// </summary>
		/// <returns></returns>
		[Category( "Open GIS" )]
		[Description( "Centre of gravity of this geometry" )]
		public virtual Geometry Centroid() {
			return PointZ.Null;
		}

		/// <summary>
		/// Get the geometry in binary form. No SRID is added
		/// </summary>
		/// <returns></returns>
		public SqlBytes AsBinary() {
            // The extra copying of memory here is appalling
			MemoryStream m = new MemoryStream( );
			BinaryWriter bw = new BinaryWriter( m );
			OGCBinaryWriter obw = new OGCBinaryWriter( bw );
			// Plain WKB has no SRID and no attributes, so a round trip through AsBinary loses the
			// SRID.
			WriteOGC( obw );
			// The writer is flushed before ToArray so that no buffered bytes are missing from the
			// result.
			bw.Flush();
			return new SqlBytes( m.ToArray() );

		}

		/// <summary>
		/// Get the geometry in well known binary form. No SRID is added
		/// </summary>
		/// <returns></returns>
		public SqlBytes ToWKB() {
			return AsBinary();
		}

		/// <summary>
		/// Get the binary curent extended (with SRID) form of this geometry. 
		/// </summary>
		/// <returns></returns>
		public SqlBytes AsBinaryWithSRID() {
			// The extra copying of memory here is appalling
			MemoryStream m = new MemoryStream( );
			BinaryWriter bw = new BinaryWriter( m );
			// The SpatialLite representation includes the SRID. Attributes are appended after the
			// geometry body, so readers must call ReadAttributes after the geometry is read.
			OGCBinaryWriter obw = new OGCBinaryWriter( bw, OGCBinaryWriter.RepresentationType.Extended );
			WriteOGC( obw );
			// Attributes are taken from the unwrapped object, so a wrapper's own settings are not
			// written.
			obw.WriteAttributes( this.BaseObject() );
			bw.Flush();
			return new SqlBytes( m.ToArray() );
		}

		/// <summary>
		/// Get the geometry in textual Well know text form
		/// </summary>
		/// <returns></returns>
		public SqlChars AsText() {
			// AsText goes through ToString, so it carries the same length limit as ToString.
			return new SqlChars( new SqlString( this.ToString() ) );
		}

		/// <summary>
		/// Get the geometry that is the intersection of this geometry with another
		/// </summary>
		/// <param name="rhs">other geometry</param>
		/// <returns></returns>
		public virtual Geometry Intersection( Geometry rhs ) {
			return Geometry.Null;
		}

		/// <summary>
		/// Get the geometry that is the difference between this geometry and another
		/// </summary>
		/// <param name="rhs">Other geometry</param>
		/// <returns></returns>
		public virtual Geometry Difference( Geometry rhs ) {
			return Geometry.Null;
		}

		/// <summary>
		/// Union of this geometry with another
		/// </summary>
		/// <param name="rhs">other geometry</param>
		/// <returns></returns>
		public virtual Geometry Union( Geometry rhs ) {
			// A null left side returns a copy of rhs. Otherwise both sides are copied into a
			// collection, so neither original is shared with the result.
			if ( this.IsNull ) {
				return rhs.Clone();
			} else {
				GeometryCollection gc = new GeometryCollection();
				gc.Add( this.Clone() );
				gc.Add( rhs.Clone() );
				// The union takes this shape's SRID and render settings, not those of rhs.
				return MakeSame( gc );
			}
		}

		/// <summary>
		/// Get the geometry that is the symmetric diffrerence between this object and another
		/// </summary>
		/// <param name="rhs">other geomtery</param>
		/// <returns></returns>
		public virtual Geometry SymmetricDifference( Geometry rhs ) {
			return Geometry.Null;
		}

		/// <summary>
		/// Expand (or contrac) the geometry by distance d.
		/// </summary>
		/// <param name="d">distance to expand</param>
		/// <returns></returns>
		public virtual Geometry Buffer( Double d ) {
			return Geometry.Null;
		}

		/// <summary>
		/// Return the covnex hull of this geometry
		/// </summary>
		/// <returns></returns>
		public virtual Geometry ConvexHull() {
			IVertexEnumerable ive = this as IVertexEnumerable;
			if ( ive != null ) {
				ComplexZ cz = new ComplexZ();
				// Triangulating as an outer boundary fills every gap, which is why the boundary
				// here is convex.
				cz.TriangulateVertices( ive, false ); //build as if an outer, so convex hull
				TinZ tz = cz.Boundary() as TinZ;
				// Indentations are filled so that the resulting surface has no concave edges.
				tz.FillIndentations();
				return MakeSame( tz );
			} else {
				// Shapes without vertices are returned as they are, not copied.
				return this;
			}
		}

		/// <summary>
		/// Compare a 2D point with a line as a means of creating a new line on the ine that passes through the 
		/// intersecion perpendiculars of the frm point to the ends of the line
		/// </summary>
		/// <param name="actual"></param>
		/// <returns></returns>
		public PathComparer RouteCompare( Geometry actual ) {
			return new PathComparer( this, actual );
		}
		
		/// <summary>
		/// Is an object spatially equal to rhs
		/// </summary>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public virtual int Equals( Geometry rhs ) {
			// Only the runtime types are compared, so any two objects of the same class count as
			// equal here.
			if ( this.GetType() != rhs.GetType() ) {
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Is this geometry disjoint from another geometry object
		/// </summary>
		/// <param name="rhs">The other geometry</param>
		/// <returns></returns>
		public virtual Int32 Disjoint( Geometry rhs ) {
			// Disjoint is derived as 1 minus Intersects. It is only correct while Intersects
			// returns exactly 0 or 1.
			return 1 - this.Intersects( rhs );
		}

		/// <summary>
		/// Is this geometry touching another geometry object
		/// </summary>
		/// <param name="rhs">The other geometry</param>
		/// <returns></returns>
		public virtual Int32 Touches( Geometry rhs ) {
			// Relate is given the unwrapped object, so the patterns are tested against the stored
			// shape rather than a wrapper.
			rhs = rhs.BaseObject();
			// Three patterns are tried in turn, and any match means the shapes touch. Each needs
			// the interiors not to meet, plus one of: interior meets boundary, boundary meets
			// interior, or boundary meets boundary.
			if ( this.Relate( rhs, "FT*******" ) == 1 ) {
				return 1;
			} else if ( this.Relate( rhs, "F**T*****" ) == 1 ) {
				return 1;
			} else if ( this.Relate( rhs, "F***T****" ) == 1 ) {
				return 1;
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Is this geometry within another geometry object
		/// </summary>
		/// <param name="rhs">The other geometry</param>
		/// <returns></returns>
		public virtual Int32 Within( Geometry rhs ) {
			// Within is computed as the reverse of Contains, so a subclass only has to override
			// Contains to get both.
			return rhs.Contains( this );
		}

		/// <summary>
		/// Does this geometry overlap another geometry object
		/// </summary>
		/// <param name="rhs">The other geometry</param>
		/// <returns></returns>
		public virtual Int32 Overlaps( Geometry rhs ) {
			// The type tests compare exact runtime types with ==. Subclasses such as PolygonZ or
			// LineStringZ do not count here, and for those combinations Overlaps falls through to
			// 0.
			Boolean polypoly = ( ( this.GetType() == typeof( Polygon ) || this.GetType() == typeof( MultiPolygon ) ) && ( rhs.GetType() == typeof( Polygon ) || rhs.GetType() == typeof( MultiPolygon ) ) );
			Boolean linelines = ( ( this.GetType() == typeof( LineString ) || this.GetType() == typeof( MultiLineString ) || this.GetType() == typeof(Arc)) && ( rhs.GetType() == typeof( LineString ) || rhs.GetType() == typeof( MultiLineString ) ) );
			if ( ( this.GetType() == typeof( Point ) || this.GetType() == typeof( MultiPoint ) ) && ( rhs.GetType() == typeof( Point ) || rhs.GetType() == typeof( MultiPoint ) ) || polypoly ) {
				// Points with points, and polygons with polygons, use the same pattern. Each shape
				// must have interior points inside the other and interior points outside it.
				return this.Relate( rhs, "T*T***T**" );
			} else if ( linelines ) {
				// Lines overlapping lines must also share a one-dimensional stretch, so the first
				// cell must be '1' rather than merely T.
				return this.Relate( rhs, "1*T***T**" );
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Does this geometry cross another geometry object
		/// </summary>
		/// <param name="rhs">The other geometry</param>
		/// <returns></returns>
		public virtual Int32 Crosses( Geometry rhs ) {
			Boolean ptlchk = ( this.GetType() == typeof( Point ) || this.GetType() == typeof( MultiPoint ) );
			Boolean polychk = ( rhs.GetType() == typeof( Polygon ) || rhs.GetType() == typeof( MultiPolygon ) );
			Boolean linechk = ( this.GetType() == typeof( LineString ) || this.GetType() == typeof( MultiLineString ) || this.GetType() == typeof( Arc ) );
			Boolean lineochk = ( rhs.GetType() == typeof( LineString ) || rhs.GetType() == typeof( MultiLineString ) || rhs.GetType() == typeof( Arc ) );

			// Point against line, point against polygon, and line against polygon use one pattern:
			// interiors meet, and this interior also reaches the other's exterior.
			if ( ptlchk && lineochk || ptlchk && polychk || linechk && polychk ) {
				return this.Relate( rhs, "T*T******" );
			} else if ( linechk && lineochk ) {
				// For line against line, crossing means the interiors meet in points only
				// (dimension 0).
				return this.Relate( rhs, "0********" );
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Does this geometry inteser another geometry object
		/// </summary>
		/// <param name="rhs">The other geometry</param>
		/// <returns></returns>
		public virtual Int32 Intersects( Geometry rhs ) {
			return 0; //abstract
		}

		/// <summary>
		/// Does this geometry contain another geometry object
		/// </summary>
		/// <param name="rhs">The other geometry</param>
		/// <returns></returns>
		public virtual Int32 Contains( Geometry rhs ) {
			// Contains requires the interiors to meet and neither the interior nor the boundary of
			// rhs to lie outside this shape.
			return this.Relate( rhs, "T*****FF*" );
		}

		/// <summary>
		/// Generalized query for relationship between this object and another
		/// </summary>
		/// <param name="rhs"></param>
		/// <param name="patternMatrix"></param>
		/// <returns></returns>
		public virtual Int32 Relate( Geometry rhs, String patternMatrix ) {
            // The other shape is brought into this shape's SRID first, so the matrix compares
            // coordinates in one reference system.
            rhs = rhs.TransformCoordinates( this.SRID );
            GeometryRelation relativeSituation = new GeometryRelation( this.Relation( rhs ) );
			// Satisfies compares the computed matrix against the pattern cell by cell. It returns
			// 1 on a match and 0 otherwise, never a boolean, so callers can do arithmetic on the
			// result, as Disjoint does.
			return relativeSituation.Satisfies( new GeometryRelation( patternMatrix ) ) ? 1 : 0;
		}

		/// <summary>
		/// Compute the DE9I matrix between this object and another
		/// </summary>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public virtual String Relation( Geometry rhs ) {
			return "FFFFFFFFF";
		}

		/// <summary>
		/// Adistance function
		/// </summary>
		/// <param name="rhs"></param>
		/// <returns></returns>
		public virtual Double Distance( Geometry rhs ) {
			return 0;
		}

		#endregion OGC Interface

        #region GeoProfile

        [Category( "Misc" )]
        [Description( "Containing collection if any" )]
        [Browsable( false )]
        public GeometryCollection ParentCollection {
            get {
                return _ParentCollection;
            }
        }
        #endregion GeoProfile
        #region Binary Serialization

        /// <summary>
		/// Read the geometry from a stream writer (private use)
		/// </summary>
		/// <param name="writer"></param>
		/// <returns></returns>
		public virtual void Read( BinaryReader r ) {
			OGCBinaryReader obr = new OGCBinaryReader( r, false );
			// Reading the type code is all the base type's body requires. The value is not used.
			GeometryTypeCode gtc1 = obr.ReadGeometryTypeCode();
		}

        /// <summary>
        /// Write the geometry to a stream writer( private use)
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public virtual void Write( System.IO.BinaryWriter w ) {
			OGCBinaryWriter obw = new OGCBinaryWriter( w );
			// The base type writes only its code and attributes, with no body.
			obw.WriteGeometryTypeCode( GeometryTypeCode.GEOMETRY );
			obw.WriteAttributes( ( Geometry )this );
		}
		

        /// <summary>
		/// Read the geometry from an OGC stream. This assumes the geometry type code has been read already
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public virtual void ReadOGC( OGCBinaryReader r ) {
			GeometryTypeCode gtc = r.ReadGeometryTypeCode();
		}

		/// <summary>
		/// Write the geometry to an OGC stream.
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public virtual void WriteOGC( OGCBinaryWriter w ) {
			w.WriteGeometryTypeCode( GeometryTypeCode.GEOMETRY );
		}

		/// <summary>
		/// Read a geometry object from a buffer
		/// </summary>
		/// <param name="buffer">buffer of data</param>
		/// <returns></returns>
		public static Geometry FromBinary( Byte[] buffer ) {
			// A null buffer gives the shared Null instance, not a clone. Callers must not modify
			// it.
			if ( buffer == null ) {
				return Geometry.Null;
			}
			return Geometry.FromBinary( new System.IO.BinaryReader( new System.IO.MemoryStream( buffer ) ) );
		}


		public static Geometry FromSpatialLiteBinary( Byte[] buffer ) {
			if ( buffer == null) {
				return Geometry.Null;
			}
			// The second argument selects SpatialLite layout for this reader, unlike FromBinary,
			// which passes false.
			OGCBinaryReader r = new OGCBinaryReader( new System.IO.BinaryReader( new System.IO.MemoryStream( buffer ) ), true );
			Geometry gm = Geometry.ReadGeometryOGC( r );
			r.ReadAttributes( gm );
			return gm;
		}

		/// <summary>
		/// Read a geometry from binary data. Assumes this is a base geometry
		/// and creates a geometry of the appropriate type
		///  <para/>This is used internally
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public static Geometry FromBinary( System.IO.BinaryReader r ) {
			OGCBinaryReader obr = new OGCBinaryReader( r, false );
			Geometry gm = Geometry.ReadGeometryOGC( obr );
			// Attributes are read after the body, which matches the order AsBinaryWithSRID writes
			// them in.
			obr.ReadAttributes( gm ); //Just in case srid attributes or other attributes
			return gm;
		}

		internal static Geometry ReadGeometryOGC( OGCBinaryReader r ) {
			// The type code is peeked rather than read, because the concrete type's ReadOGC reads
			// the code itself.
			GeometryTypeCode gtc = r.PeekGeometryTypeCode();
			if ( gtc == GeometryTypeCode.GEOMETRY ) {
				// A bare GEOMETRY code has no body, so the code is consumed here and a fresh null
				// instance is returned. A clone is returned so that callers can modify it without
				// changing the shared Null.
				r.ReadGeometryTypeCode(); //chuck it away
				return Geometry.Null.Clone();
			} else {
				// Checks the licence before any concrete geometry type is created. A null
				// connection means only a previously cached check result can cause a failure here.
				Geometry.VerifyLicense( null );

				// Codes missing from SupportedGeometries throw instead of producing a base
				// geometry.
				if ( Geometry.SupportedGeometries.ContainsKey( gtc ) ) {
					Geometry geo = (Geometry)Activator.CreateInstance( Geometry.SupportedGeometries[gtc] );
					geo.ReadOGC( r );
					return geo;
				} else {
					throw new SpatialVUException( "Unable to Read unknown geometry type: " + gtc.ToString() );
				}
			}
		}
		#endregion ublic Binary Serialization

		/// <summary>
		/// Is this objects NULL
		/// </summary>
		[Browsable( false )]
		virtual public bool IsNull {
			get {
				return true;
			}
		}

		/// <summary>
		/// Return the bounding box of this geometry
		/// </summary>
		/// <returns></returns>
		[Category( "Misc" )]
		[Description( "Bounds of this geometry" )]
		[ReadOnly( true )]
		virtual public BoundingBox Bounds() {
			return BoundingBox.Null;
		}
		#region ICENSING
		internal static void VerifyLicense( SqlConnection conn ) {
			// After one completed check, the stored result is reused. A non-empty reason means
			// every later call fails, with or without a connection.
			if ( Parameters.TheParameters.Checked ) {
				if ( Parameters.TheParameters.Reason != "" ) {
					throw new LicenseException( "License check failed: " + Parameters.TheParameters.Reason );
				}
			} else {
				// With a null connection and no cached check, nothing is verified and the call
				// returns quietly.
				if ( conn != null ) {
					object o = null;
					// SqlContext is only available inside the SQL Server process. Outside it, a
					// connection alone is not enough and the call throws.
					if ( SqlContext.IsAvailable ) {
						//running within sql server process
						if ( conn != null ) {
							// Reads the stored key for this product from the ST.Keys table. No row
							// means no licence.
							SqlCommand cmd = new SqlCommand( "select [Key] from ST.Keys where [Product] = 'SpatialServerDB'", conn );
							o = cmd.ExecuteScalar();
							if ( o == null ) {
								throw new LicenseException( "No license key found. Please install a license key via the InstallSpatialBase utility" );
							}
							// The key must be stored as binary. Any other column type is treated
							// as corruption.
							byte[] blob = o as byte[];
							if ( blob == null ) {
								throw new LicenseException( "License table is corrupt. You need to reinstall SpatialServerDB." );
							}
							Parameters.TheParameters.CheckLicense( blob, conn );
						}
					} else {
						//running through some other vehicle, which should have passed in an appropriate connection
						throw new SpatialVUException( "Unable to check license when no database connection provided" );
					}
				}
			}
		}
		#endregion ICENSING
		#region FACTORY

		/// <summary>
		/// Read a geometry object from its looser OGC string format
		/// </summary>
		/// <param name="s">geometry in the string form</param>
		/// <returns></returns>
		public static Geometry Parse( SqlString s ) {
			return Geometry.CreateFromParser( new StringParser( s.Value ) );
		}

		/// <summary>
		/// Create a NULL Geometry
		/// </summary>
		[Browsable( false )]
		public static Geometry Null {
			get {
				return Geometry._Null;
			}
		}
        #endregion FACTORY
        #region MULTISURFACE AND MULTICURVE

        /// <summary>
        /// Get the exterior ring of the ring of this object if applicable (NULL otherwise)
        /// </summary>
        /// <returns></returns>
        public virtual Geometry ExteriorRing() {
			return Geometry.Null;
		}

        /// <summary>
        /// Return the number of interior rings in this polygon (0 otherwise)
        /// </summary>
        /// <returns></returns>
        public virtual int NumInteriorRings() {
			return 0;
		}

        /// <summary>
        /// Return a specific interior ring in this polygon (NULL if not applicable)
        /// </summary>
        /// <param name="index">interior ring to retrieve (1 based)</param>
        /// <returns></returns>
        public virtual Geometry InteriorRingN( int index ) {
			return Geometry.Null;
		}

        #endregion MULTISURFACE AND MULTICURVE
        #region COMMON ATTRIBUTES

        /// <summary>
        /// Make the srid and display attributes of this object the same as those of some object
        /// </summary>
        /// <param name="geo">object whose SRID will be duplicated</param>
        /// <returns></returns>
        public Geometry MakeSame( Geometry geo ) {
			// Settings are copied onto the unwrapped target object, and that same object is
			// returned. The target is changed in place.
			geo = geo.BaseObject();
			geo.SRID = this.SRID;
            if ( this.RenderAttributesSet != null ) {
			    // The render set is cloned so that the two shapes do not share one mutable set.
			    geo.RenderAttributesSet = this.RenderAttributesSet.Clone();
            }
			geo.Highlighted = this.Highlighted;
			return geo;
		}
		#endregion COMMON ATTRIBUTES
		#region PIMPL
		/// <summary>
		/// Get the string form of this geometry. Useful for diagnostics but limited to n characters
		/// </summary>
		/// <returns></returns>
		public override String ToString() {
			StringBuilder sb = new StringBuilder();
			this.ToStringBuilder( sb );
			// Text longer than MAX_TOSTRING_SIZE is cut and marked "<<Incomplete>>". With a limit
			// of 1000, a 1500-character WKT returns 1000 characters plus the marker. The result
			// therefore cannot always be parsed back.
			if ( sb.Length < Parameters.TheParameters.MAX_TOSTRING_SIZE ) {
				return sb.ToString();
			} else {
				return sb.ToString( 0, Parameters.TheParameters.MAX_TOSTRING_SIZE ) + "<<Incomplete>>";
			}
		}

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns></returns>
		public virtual Geometry Clone() {
			return new Geometry();
		}

		/// <summary>
		/// Close this object, otherwise does nothing
		/// </summary>
		/// <returns></returns>
		public virtual Geometry Close() {
			return this.Clone();
		}


		/// <summary>
		/// Return the root object of this geometry, strips any wrappers
		/// </summary>
		/// <returns></returns>
		public Geometry BaseObject() {
			return this;
		}

		/// <summary>
		/// Convert any string into a geometry object where possible
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static implicit operator Geometry( string str ) {
			// Any string assigned to a Geometry is parsed at once, so a malformed string throws at
			// the assignment.
			return Geometry.Parse( str );
		}
 
		/// <summary>
		/// Maps each type code to the class created when reading. Two codes map to TinZ, so
		/// both read into the same class. Adding a geometry type requires an entry here for binary
		/// and text reading to work.
		/// </summary>
		private static Dictionary<GeometryTypeCode, Type> _SupportedGeometries() {
			return new Dictionary<GeometryTypeCode, Type> {
				{(GeometryTypeCode)0, typeof(Geometry)},
				{(GeometryTypeCode)2000, typeof(DynamicGeometry)},
				{(GeometryTypeCode)7, typeof(GeometryCollection)},
				{(GeometryTypeCode)2, typeof(LineString)},
				{(GeometryTypeCode)1002, typeof(LineStringZ)},
				{(GeometryTypeCode)5, typeof(MultiLineString)},
				{(GeometryTypeCode)1005, typeof(MultiLineStringZ)},
				{(GeometryTypeCode)6, typeof(MultiPolygon)},
				{(GeometryTypeCode)1006, typeof(MultiPolygonZ)},
				{(GeometryTypeCode)1001, typeof(PointZ)},
				{(GeometryTypeCode)1101, typeof(ArcZ)},
				{(GeometryTypeCode)1103, typeof(Box3D)},
				{(GeometryTypeCode)101, typeof(Arc)},
				{(GeometryTypeCode)102, typeof(Ellipse)},
				{(GeometryTypeCode)4, typeof(MultiPoint)},
				{(GeometryTypeCode)1004, typeof(MultiPointZ)},
				{(GeometryTypeCode)1, typeof(Point)},
				{(GeometryTypeCode)3, typeof(Polygon)},
				{(GeometryTypeCode)1003, typeof(PolygonZ)},
				{(GeometryTypeCode)1016, typeof(TinZ)},
				{(GeometryTypeCode)1104, typeof(Tetrahedron)},
				{(GeometryTypeCode)1105, typeof(Spheroid)},
				{(GeometryTypeCode)1106, typeof(Cone)},
				{(GeometryTypeCode)1107, typeof(ComplexZ)},
				{(GeometryTypeCode)1109, typeof(OpenCone)},
				{(GeometryTypeCode)1110, typeof(Disc)},
				{(GeometryTypeCode)1108, typeof(Cap)},
				{(GeometryTypeCode)103, typeof(Image2D)},
				{(GeometryTypeCode)1102, typeof(Image3D)},
				{(GeometryTypeCode)1114, typeof(Wall)},
				{(GeometryTypeCode)1115, typeof(Dump)},
				{(GeometryTypeCode)1111, typeof(GraphicTextZ)},
				{(GeometryTypeCode)104, typeof(GraphicText)},
                {(GeometryTypeCode)1116, typeof(BlockZ)},
                {(GeometryTypeCode)1117, typeof(RingSurface)},
                {(GeometryTypeCode)1113, typeof(GridZ)},
                {(GeometryTypeCode)11016, typeof(TinZ)},
                {(GeometryTypeCode)1119, typeof(GeoProfile)},
				{(GeometryTypeCode)1120, typeof(GeoTape)},
				{(GeometryTypeCode)1121, typeof(GeoTraverse)},
			};
        }
        /// <summary>
        /// A table of supported types and associated object types
        /// </summary>
        public static readonly Dictionary<GeometryTypeCode, Type> SupportedGeometries = _SupportedGeometries();

		/// <summary>
		/// Scan for a match of a string to a geometry type code. Allows for spaces in place of underscores
		/// </summary>
		/// <param name="st"></param>
		/// <returns></returns>
		public static GeometryTypeCode StringToGeometryTypeCode( String st ) {
			//slow and dirty
			st = st.ToUpper();
			// Searches the keys in dictionary order. Two names that both match would return
			// whichever comes first.
			foreach ( GeometryTypeCode gtc in Geometry.SupportedGeometries.Keys ) {
				if ( gtc.ToString().Replace( '_', ' ' ).ToUpper() == st ) {
					return gtc;
				}
			}
			// Names not registered in SupportedGeometries return UNKNOWN, even if they are members
			// of the enum.
			return GeometryTypeCode.UNKNOWN;
		}

        /// <summary>
        /// Is visible
        /// </summary>
        [Category( "Display" )]
        [Description( "Is the geometry displayed" )]
        public virtual bool Visible {
			get {
				return _Visible;
			}
			set {
				_Visible = value;
			}
		}

		/// <summary>
		/// Is selectable
		/// </summary>
		[Category( "Display" )]
		[Description( "Can this geometry be selected" )]
		public virtual bool Selectable {
			get {
				return _Selectable;
			}
			set {
				_Selectable = value;
			}
		}

		/// <summary>
		/// Is highlighted
		/// </summary>
		[Category( "Display" )]
		[Description( "Is the geometry highlighted" )]
		public virtual bool Highlighted {
			get {
				return _Highlighted;
			}
			set {
				_Highlighted = value;
			}
		}

		/// <summary>
		/// RenderAttributesSet
		/// <para/>ATTENTION. Note that when setting unwanted layer attributes, it is preferable to 
		/// ClearWorkingAttributes before setting them rather than setting to null
		/// </summary>
		[Category( "Display" )]
		[Description( "Render attributes set for this geometry" )]
		public virtual RenderAttributesSet RenderAttributesSet {
			get {
				return _RenderAttributesSet;
			}
			set {
				_RenderAttributesSet = value;
			}
		}

		/// <summary>
		/// Render attributes from the source dataset
		/// </summary>
		[Category( "Display" )]
		[Description( "Render attributes from source" )]
		public RenderAttributes SourceRenderAttributes {
			get {
				if ( RenderAttributesSet == null ) {
					return null;
				}
				return RenderAttributesSet.Source;
			}
			set {
				// Setting any layer creates the render set on first use, so these setters never
				// need a set to exist beforehand.
				RenderAttributesSet ras = RenderAttributesSet;
				if ( ras == null ) {
					ras = new RenderAttributesSet();
					RenderAttributesSet = ras;
				}
				ras.Source = value;
			}
		}

		/// <summary>
		/// Render attributes from the source dataset
		/// </summary>
		[Category( "Display" )]
		[Description( "Border Render attributes from source" )]
		public RenderAttributes SourceBorderRenderAttributes {
			get {
				if ( RenderAttributesSet == null ) {
					return null;
				}
				return RenderAttributesSet.SourceBorder;
			}
			set {
				RenderAttributesSet ras = RenderAttributesSet;
				if ( ras == null ) {
					ras = new RenderAttributesSet();
					RenderAttributesSet = ras;
				}
				ras.SourceBorder = value;
			}
		}

		/// <summary>
		/// Working render attributes (non persistent)
		/// </summary>
		[Category( "Display" )]
		[Description( "Working Render attributes" )]
		public RenderAttributes WorkingRenderAttributes {
			get {
				if ( RenderAttributesSet == null ) {
					return null;
				}
				return RenderAttributesSet.Working;
			}
			set {
				RenderAttributesSet ras = RenderAttributesSet;
				if ( ras == null ) {
					ras = new RenderAttributesSet();
					RenderAttributesSet = ras;
				}
				ras.Working = value;
			}
		}

		/// <summary>
		/// Working border render attributes (non persistent)
		/// </summary>
		[Category( "Display" )]
		[Description( "Working border Render attributes" )]
		public RenderAttributes WorkingBorderRenderAttributes {
			get {
				if ( RenderAttributesSet == null ) {
					return null;
				}
				return RenderAttributesSet.WorkingBorder;
			}
			set {
				RenderAttributesSet ras = RenderAttributesSet;
				if ( ras == null ) {
					ras = new RenderAttributesSet();
					RenderAttributesSet = ras;
				}
				ras.WorkingBorder = value;
			}
		}

        /// <summary>
        /// Attributes built by the render system. Just a composite of the others.
        /// ATtention should be made to use the AllLayers value as all other attributes could
        /// be null if this is the case
        /// </summary>
        [Category( "Display" )]
        [Description( "Current Render attributes" )]
        public RenderAttributes CurrentRenderAttributes {
            get {
                if ( RenderAttributesSet == null ) {
                    return null;
                }
                return RenderAttributesSet.Current;
            }
        }
        /// <summary>
        /// Attributes built by the render system for border. Just a composite of the others.
        /// ATtention should be made to use the AllLayers value as all other attributes could
        /// be null if this is the case
        /// </summary>
        [Category( "Display" )]
        [Description( "Current border Render attributes" )]
        public RenderAttributes CurrentBorderRenderAttributes {
            get {
                if ( RenderAttributesSet == null ) {
                    return null;
                }
                return RenderAttributesSet.CurrentBorder;
            }
        }

		/// <summary>
		/// Clear all working attributes attached to this object
		/// </summary>
		public void ClearWorkingAttributes() {
			if ( _RenderAttributesSet != null ) {
                // When no source attributes remain, the whole set is dropped. Otherwise only the
                // working layers are cleared and the source layers are kept.
                if ( _RenderAttributesSet.Source == null && _RenderAttributesSet.SourceBorder == null  ) {
                    _RenderAttributesSet = null;
                } else {
                    _RenderAttributesSet.Working = null;
                    _RenderAttributesSet.WorkingBorder = null;
                }
			}
		}

        /// <summary>
        /// Find out if a point hits this geometry. Default version does a saeful thing
        /// </summary>
        /// <param name="px">Hook location</param>
        /// <param name="py">Hook location</param>
        /// <param name="tx">Transformation for coordinates to screen matching tolerance</param>
        /// <param name="tolerance">tolerance of hook match</param>
        /// <param name="list">List to add hooks to</param>
        /// <returns></returns>
        public virtual bool Hook( double px, double py, PerspectiveTransform tx, double tolerance, HookList list ) {
			return false;
		}

		#endregion PIMPL
		#region HELPERS

        /// <summary>
        /// Export as hex
        /// </summary>
        /// <returns></returns>
		public string ToHexadecimal() {

			// Uses the SRID-extended form, not plain WKB, so the hex carries SRID and attributes.
			Byte[] b = this.AsBinaryWithSRID().Buffer;
			// The builder is sized to two characters per byte, because each byte is written as two
			// uppercase hex digits.
			StringBuilder sb = new StringBuilder( b.GetLength( 0 ) * 2 );

			foreach ( Byte gex in b ) {
				sb.Append( gex.ToString( "X2" ) );
			}
			return sb.ToString();
		}


		/// <summary>
		/// Warp this geometry in place according to an affine transform
		/// </summary>
		/// <param name="tx">Transform to apply</param>
		/// <returns></returns>
		public virtual void TransformInPlace( AffineTransform tx ) {
		}

		/// <summary>
		/// Return a materialized geometry object that warps a geometry according to an affine transform
		/// </summary>
		/// <param name="tx">Transform to apply</param>
		/// <returns></returns>
		public virtual Geometry Transform( AffineTransform tx ) {
            // The transform is applied to a clone, so the caller's geometry is left as it was.
            Geometry newG = this.Clone();
            newG.TransformInPlace( tx );
            return newG.BaseObject();
        }

        /// <summary>
        /// Convert between SRID
        /// </summary>
        /// <param name="newSrid"></param>
        /// <returns></returns>
        public virtual Geometry TransformCoordinates( int newSrid ) {
			return this;
		}

        /// <summary>
        /// Convert between SRID in place
        /// </summary>
        /// <param name="newSrid"></param>
        /// <returns></returns>
        public virtual void TransformCoordinatesInPlace( int newSrid ) {
        }

        /// <summary>
        /// Convert coordinate system
        /// </summary>
        /// <param name="tx"></param>
        /// <returns></returns>
        public virtual Geometry TransformCoordinateSystem( CoordinateTransformation tx ) {
			return this;
		}

        /// <summary>
        /// Convert coordinate system
        /// </summary>
        /// <param name="tx"></param>
        /// <returns></returns>
        public virtual void TransformCoordinateSystemInPlace( CoordinateTransformation tx ) {
        }
        /// <summary>
        /// For use with disjoint relations
        /// </summary>
        /// <param name="rhs"></param>
        /// <param name="patternMatrix"></param>
        /// <returns></returns>
        protected Int32 HandleDisjointRelate( Geometry rhs, String patternMatrix ) {
			// Matches that disjoint matrix against the caller's pattern. The result is 1 or 0, the
			// same convention as Relate.
			GeometryRelation relativeSituation = new GeometryRelation( this.HandleDisjointRelation( rhs ) );
			return ( relativeSituation.Satisfies( new GeometryRelation( patternMatrix ) ) ) ? 1 : 0;
		}

		/// <summary>
		/// For use with disjoint relations
		/// </summary>
		/// <param name="rhs"></param>
		/// <returns></returns>
		protected String HandleDisjointRelation( Geometry rhs ) {
			// Builds the DE-9IM matrix for two shapes that do not touch. Interior and boundary
			// cells between the two shapes stay F. The exterior rows and columns take each shape's
			// own dimension. For a point against a line this gives E/I = '1' and I/E = '0'.
			GeometryRelation gr = new GeometryRelation( "FF*FF****" );
			GeometryRelation.Situation sLhsInt = GeometryRelation.Situation.Interior, sLhsBnd = GeometryRelation.Situation.Boundary, sLhsExt = GeometryRelation.Situation.Exterior;
			gr[sLhsExt , sLhsInt] = GeometryRelation.DimensionToChar( rhs.Dimension );
			gr[sLhsExt , sLhsBnd] = GeometryRelation.DimensionToChar( rhs.Boundary().Dimension );
			// The exterior-exterior cell is never below 2, because the plane outside both shapes
			// is always an area. For a point and a line, Max(2, Max(0, 1)) gives '2'.
			gr[sLhsExt , sLhsExt] = GeometryRelation.DimensionToChar( Math.Max( 2, Math.Max( this.Dimension, rhs.Dimension ) ) );
			gr[sLhsInt , sLhsExt] = GeometryRelation.DimensionToChar( this.Dimension );
			gr[sLhsBnd , sLhsExt] = GeometryRelation.DimensionToChar( this.Boundary().Dimension );
			return gr.ToString();
		}

        /// <summary>
        /// Try and simplify objects in geocollections
        /// </summary>
        /// <returns></returns>
        protected internal Geometry Simplify() {
			Geometry g = this;
			GeometryCollection gc = this as GeometryCollection;
			if ( gc != null ) {
				//it is a geometry collection
				if ( gc.NumGeometries() == 1 ) {
					g = gc[0].Simplify();
				} else if ( gc.NumGeometries() == 0 ) {
					g = new Geometry();
				} else {
					//we can only simplify a geocollection if all its subobjects are the same type
					Type t = gc[0].GetType();
					Boolean couldBeSimplified = true;
					foreach ( Geometry ghg in gc._Objects ) {
						if ( ghg.GetType() != t ) {
							couldBeSimplified = false;
							break;
						}
					}
					if ( couldBeSimplified ) {
						if ( t == typeof( LineString ) ) {
							//make multiLineString
							g = new MultiLineString();
							MultiLineString mls = g as MultiLineString;
							foreach ( LineString ls in gc._Objects ) {
								// Empty members are dropped while merging, so a collection holding
								// only empty lines becomes an empty MultiLineString.
								if ( ls.IsEmpty() == 0 ) {
									mls.Add( ls );
								}
							}
						} else if ( t == typeof( Polygon ) ) {
							//make a multipolygon
							g = new MultiPolygon();
							MultiPolygon mp = g as MultiPolygon;
							foreach ( Polygon ply in gc._Objects ) {
								if ( ply.IsEmpty() == 0 ) {
									mp.Add( ply );
								}
							}
						} else if ( t == typeof( Point ) ) {
							//make a multipoint
							g = new MultiPoint();
							MultiPoint mp = g as MultiPoint;
							foreach ( Point pt in gc._Objects ) {
								if ( pt.IsEmpty() == 0 ) {
									mp.Add( pt );
								}
							}
						} else if ( t == typeof( LineStringZ ) ) {
							//make multiLineString
							g = new MultiLineStringZ();
							MultiLineStringZ mls = g as MultiLineStringZ;
							foreach ( LineStringZ ls in gc._Objects ) {
								if ( ls.IsEmpty() == 0 ) {
									mls.Add( ls );
								}
							}
						} else if ( t == typeof( PolygonZ ) ) {
							//make a multipolygon
							g = new MultiPolygonZ();
							MultiPolygonZ mp = g as MultiPolygonZ;
							foreach ( PolygonZ ply in gc._Objects ) {
								if ( ply.IsEmpty() == 0 ) {
									mp.Add( ply );
								}
							}
						} else if ( t == typeof( PointZ ) ) {
							//make a multipoint
							g = new MultiPointZ();
							MultiPointZ mp = g as MultiPointZ;
							foreach ( PointZ pt in gc._Objects ) {
								if ( pt.IsEmpty() == 0 ) {
									mp.Add( pt );
								}
							}
						} else if ( t == typeof( TinZ ) ) {
							//merge the tins
							g = new TinZ();
							foreach ( TinZ pt in gc._Objects ) {
								if ( pt.IsEmpty() == 0 ) {
									// TIN members are merged one at a time into a growing surface,
									// starting from an empty TinZ.
									g = Geometry.MergeTins( g, pt ); 
								}
							}
						} 

					}
				}
			}
			// Whatever form results, it takes this shape's SRID and render settings.
			return this.MakeSame( g );
		}

        /// <summary>
        /// Merge this geometry wit another one if possible
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        protected internal Geometry Merge( Geometry rhs ) {
			// An empty side is ignored, and the other side is only simplified.
			if ( this.IsEmpty() == 1 ) {//constant
				return rhs.Simplify();
			}
			if ( rhs.IsEmpty() == 1 ) {
				return this.Simplify();
			}
			if ( GetType() == typeof( MultiPolygon ) ) {
				if ( rhs.GetType() == typeof( MultiPolygon ) ) {
					( this as MultiPolygon )._Objects.AddRange( ( rhs as MultiPolygon )._Objects ); ;
					return Simplify();
				}
				if ( rhs.GetType() == typeof( Polygon ) ) {
					( this as MultiPolygon ).Add( rhs as Polygon );
					return Simplify();
				}
			} else if ( GetType() == typeof( MultiLineString ) ) {
				if ( rhs.GetType() == typeof( MultiLineString ) ) {
					( this as MultiLineString )._Objects.AddRange( ( rhs as MultiLineString )._Objects ); ;
					return Simplify();
				}
				if ( rhs.GetType() == typeof( LineString ) ) {
					( this as MultiLineString ).Add( rhs as LineString );
					return Simplify();
				}
			} else if ( GetType() == typeof( MultiPoint ) ) {
				if ( rhs.GetType() == typeof( MultiPoint ) ) {
					( this as MultiPoint )._Objects.AddRange( ( rhs as MultiPoint )._Objects ); ;
					return Simplify();
				}
				if ( rhs.GetType() == typeof( Point ) ) {
					( this as MultiPoint ).Add( rhs as Point );
					return Simplify();
				}
			} else if ( GetType() == typeof( GeometryCollection ) ) {
				if ( rhs.GetType() == typeof( GeometryCollection ) ) {
					( this as GeometryCollection )._Objects.AddRange( ( rhs as GeometryCollection )._Objects ); ;
					return Simplify();
				} else {
					( this as GeometryCollection ).Add( rhs );
					return Simplify();
				}
			} else {
				// Type pairs without a rule are wrapped in a new collection carrying this SRID and
				// render set, then simplified.
				return new GeometryCollection( this, rhs ) { SRID = this.SRID, RenderAttributesSet = RenderAttributesSet }.Simplify();
			}
			return new GeometryCollection( this, rhs ) { SRID = this.SRID, RenderAttributesSet = RenderAttributesSet }.Simplify();
		}

		#endregion HELPERS
		#region ROUTE_PROPERTIES
		/// <summary>
		/// Underlying point of this geometry, if a point
		/// </summary>
		[Category( "Geometry" )]
		[Description( "Underlying point to this geometry, if a Point" )]
		public virtual SPoint3D UnderlyingPoint {
			get {
				return SPoint3D.Null;
			}
		}

		/// <summary>
		/// Location of a point (same as the underlying point)
		/// </summary>
		[Category( "Geometry" )]
		[Description( "Get location if a Point3D object (Same as underlying point)" )]
		public SPoint3D Location {
			get {
				return UnderlyingPoint;
			}
		}

		/// <summary>
		/// Gradient, where applicable
		/// </summary>
		public virtual double Gradient {
			get {
				return 0d;
			}
			set {
				// The base type takes no route values. Reads return 0 and writes throw, so callers
				// must check the concrete type before setting.
				throw new SpatialVUException( "Gradient is not applicable to this object" );
			}
		}

		/// <summary>
		/// Turning radius, where applicable
		/// </summary>
		public virtual double TurningRadius {
			get {
				return 0d;
			}
			set {
				throw new SpatialVUException( "TurningRadius is not applicable to this object" );
			}
		}

		/// <summary>
		/// Start location, where applicable
		/// </summary>
		public virtual Geometry StartsAt {
			get {
				return PointZ.Null;
			}
			set {
				// Reads return an empty point while writes throw, the same as for Gradient.
				throw new SpatialVUException( "StartsAt is not applicable to this object" );
			}
		}

		/// <summary>
		/// End location, where applicable
		/// </summary>
		public virtual Geometry EndsAt {
			get {
				return PointZ.Null;
			}
			set {
				throw new SpatialVUException( "EndsAt is not applicable to this object" );
			}
		}
		#endregion ROUTE_PROPERTIES
		#region WELLKNOWNTEXT

		/// <summary>
		/// Create a geometry object from WKT
		/// </summary>
		/// <param name="sp"></param>
		/// <returns></returns>
		virtual public void FromString( StringParser sp ) {
		}

		/// <summary>
		/// Convert from HEX form
		/// </summary>
		/// <param name="iHexString"></param>
		/// <returns></returns>
		public static Geometry FromHex( String iHexString ) {
			// Reads two characters per byte. An odd-length string drops its last character, and an
			// empty string gives a zero-length buffer.
			Byte[] arr = new Byte[iHexString.Length / 2];
			for ( int i = 0; i < ( iHexString.Length / 2 ); i++ ) {
				arr[i] = Geometry.ByteFromHexString( iHexString[( 2 * i )], iHexString[( 2 * i + 1 )] );
			}
			return Geometry.FromBinary( arr );
		}
		#endregion WELLKNOWNTEXT
		#region TOSTRING
		/// <summary>
		/// Return a well known text string representation of this geometry. Use of this suffers from the 
		/// storage of data in Gemotery as doubles. If very small namber will become e notation which 
		/// is not supported by well known text.
		/// </summary>
		/// <returns></returns>
		public virtual void ToStringBuilder(StringBuilder sb){
			sb.Append("GEOMETRY()");
		}
		#endregion TOSTRING
		#region HELPERS2DTO3D
		/// <summary>
		/// An SPoint3D value that represents the direction about which a polyline is currently travelling
		/// </summary>
		public string DirectionString {
			get {
				if ( this.CoordinateDimension() == 3 ) {
					SPoint3D ds = this.EndPoint3D().BasePoint3D.Subtract( this.StartPoint3D().BasePoint3D );
					// A start and end closer than the tolerance have no direction, so an empty
					// string is returned.
					if ( ds.PracticallyEqual( SPoint3D.Zero, Parameters.TheParameters.TOLERANCE3D ) ) {
						return "";
					} else {
						return ds.DirectionString;
					}
				} else {
					SPoint2D ds = this.EndPoint().BasePoint.Subtract( this.StartPoint().BasePoint );
					if ( ds.PracticallyEqual( SPoint2D.Zero, Parameters.TheParameters.TOLERANCE2D ) ) {
						return "";
					} else {
						return ds.DirectionString;
					}
				}
			}
		}

		#endregion HELERS2DTO3D

		#region Lines And Polylines
		/// <summary>
		/// For linestrings, gets the length of the line
		/// </summary>
		/// <returns></returns>
		public virtual Double Length() {
			return 0d;
		}

		/// <summary>
		/// Return a point that represents the start of a line string
		/// </summary>
		/// <returns></returns>
		public virtual Geometry StartPoint() {
			return new Point();
		}

		/// <summary>
		/// Return a point that represents the end of a line string
		/// </summary>
		/// <returns></returns>
		public virtual Geometry EndPoint() {
			return new Point();
		}

		/// <summary>
		/// Is this closed, i.e. A start point that is the same as an end point.
		/// </summary>
		/// <returns></returns>
		public virtual Int32 IsClosed() {
			return 0;
		}

		/// <summary>
		/// Is this closed, i.e. The start point is also the end point 
		/// </summary>
		/// <returns></returns>
		public virtual Int32 IsRing() {
			return 0;
		}

		/// <summary>
		/// Since OGC ops assume X,Y only, this version returns the point or segment with a Z component
		/// </summary>
		/// <returns></returns>
		public virtual Geometry StartPoint3D() {
			return Geometry.Null;
		}

		/// <summary>
		/// Since OGC ops assume X,Y only, this version returns the point or segment with a Z component
		/// </summary>
		/// <returns></returns>
		public virtual Geometry EndPoint3D() {
			return Geometry.Null;
		}

		/// <summary>
		/// Return a point that represents the start of a line string
		/// </summary>
		/// <returns></returns>
		public virtual Geometry StartSegment() {
			return new Geometry();
		}

		/// <summary>
		/// Return a point that represents the end of a line string
		/// </summary>
		/// <returns></returns>
		public virtual Geometry EndSegment() {
			return new Geometry();
		}

		/// <summary>
		/// For a line string this returns a location along the line given a distance
		/// </summary>
		/// <param name="distance"></param>
		/// <returns></returns>
		public virtual Geometry PointAtDistanceAlong( double distance ) {
			return new Geometry();
		}

		/// <summary>
		/// For a line string this returns a portion of the original line included between two distance along function, one placing start and one placing the end
		/// </summary>
		/// <param name="distanceStart"></param>
		/// <param name="distanceEnd"></param>
		/// <returns></returns>
		public virtual Geometry SegmentAtLocation( double distanceStart, double distanceEnd ) {
			return new Geometry();
		}

		/// <summary>
		/// For a line string this place a point at a distance along, alont a given cross3D section
		/// </summary>
		/// <param name="distance"></param>
		/// <param name="crossDirection"></param>
		/// <returns></returns>
		public virtual Geometry PointAtDistanceAlongside( double distance, SPoint3D crossDirection ) {
			return new Geometry();
		}

		/// <summary>
		/// For a line string this return a fractional index of a distance along the line
		/// </summary>
		/// <param name="distance"></param>
		/// <returns></returns>
		public virtual Double IndexAtDistanceAlong( double distance ) {
			return 0d;
		}

		/// <summary>
		/// For a linestring this return the distance along that the point at index (0 based) positions is
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public virtual Double LengthAtIndex( double index ) {
			return 0d;
		}

		/// <summary>
		/// Split a line by a linestring that intersects it
		/// </summary>
		/// <param name="geo"></param>
		/// <returns></returns>
		public virtual Geometry SplitWithLinestring( Geometry geo ) {
			return null;
		}

		/// <summary>
		/// Get a point according to the point list
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public virtual Geometry PointN( Int32 index ) {
			// 2D vertices are preferred when a shape offers both 2D and 3D vertex lists.
			IVertexEnumerable2D ive2 = this as IVertexEnumerable2D;
			if ( ive2 != null ) {
				List<SPoint2D> lp = new List<SPoint2D>();
				lp.AddRange( ive2.Vertices2D );
				// The index is 1-based. PointN(1) is the first vertex, and 0 or a value past the
				// end throws.
				return MakeSame( new Point( lp[( index - 1 )] ) );
			}
			IVertexEnumerable ive = this as IVertexEnumerable;
			if ( ive != null ) {
				List<SPoint3D> lp = new List<SPoint3D>();
				lp.AddRange( ive.Vertices );
				return MakeSame( new PointZ( lp[( index - 1 )] ) );
			}
			return MakeSame( new Geometry() );
		}

		/// <summary>
		/// Return the number of points in the shape
		/// </summary>
		/// <returns></returns>
		public virtual Int32 NumPoints() {
			return this.VertexCount;
		}

		#endregion Lines And Polylines

		#region POINTS_AND_ARC_PROPERTIES
		/// <summary>
		/// The Vx Vy vectors in 2D
		/// </summary>
		[Category( "Geometry" )]
		[Description( "Vector along the 'X' Axis of object if any" )]
		virtual public SPoint2D Vx {
			get {
				return new SPoint2D();
			}
			set {
				;
			}
		}
		[Category( "Geometry" )]
		[Description( "Vector along the 'Y' Axis of object if any" )]
		virtual public SPoint2D Vy {
			get {
				return new SPoint2D();
			}
			set {
				;
			}
		}

		/// <summary>
		/// Get the center of an arc
		/// </summary>
		[Category( "Geometry" )]
		[Description( "Centre of the ellipse containing the arc if an arc type object" )]
		public virtual SPoint2D Center {
			get {
				return new SPoint2D();
			}
			set {
				;
			}
		}

		/// <summary>
		/// For a circle, ellipse or arc, gets or sets the angle in degrees from pos x anticlockwise at which to start a pie segment arc
		/// </summary>
		[Category( "Geometry Arc" )]
		[Description( "Start angle of the ARC (0 = along positive X axis) anticlockwise" )]
		virtual public double StartAngle {
			get {
				return 0d;
			}
			set {
				;
			}
		}


		/// <summary>
		/// For a circle, ellipse or arc, gets or sets the angle in degrees from pos x anticlockwise at which to end a pie segment arc
		/// </summary>
		[Category( "Geometry Arc" )]
		[Description( "End angle of the arc. 0 = along X axis. Anticlockwise" )]
		virtual public double EndAngle {
			get {
				return 0d;
			}
			set {
				;
			}
		}





		/// <summary>
		/// The Vx Vy vectors in 3D
		/// </summary>
		[Category( "Geometry" )]
		[Description( "Vector along the 'X' Axis of object if any" )]
		virtual public SPoint3D Vx3D {
			get {
				return new SPoint3D();
			}
			set {
				;
			}
		}
		[Category( "Geometry" )]
		[Description( "Vector along the 'Y' Axis of object if any" )]
		virtual public SPoint3D Vy3D {
			get {
				return new SPoint3D();
			}
			set {
				;
			}
		}

		[Category( "Geometry" )]
		[Description( "Vector along the 'Z' Axis of object if any" )]
		virtual public SPoint3D Vz3D {
			get {
				return new SPoint3D();
			}
			set {
				;
			}
		}
		/// <summary>The Center of an Arc</summary>
		[Category( "Geometry" )]
		[Description( "Centre of the ellipse containing the arc if an arc type object" )]
		virtual public SPoint3D Center3D {
			get {
				return new SPoint3D();
			}
			set {
				;
			}
		}

		/// <summary>The Base Point of a Disc,Cone,Open Cone</summary>
		[Category( "Geometry" )]
		[Description( "Base point of Disk, Cone, OpenCone and Box3D" )]
		virtual public SPoint3D BasePoint3D {
			get {
				return new SPoint3D();
			}
			set {
				;
			}
		}

        /// <summary>The position of an Image</summary>
        [Category( "Geometry" )]
        [Description( "BasePoint of Image 2D" )]
        virtual public SPoint2D BasePoint {
            get {
                return new SPoint2D();
            }
            set {
                ;
            }
        }
        #endregion POINTS_AND_ARC_PROPERTIES

        #region COLLECTION_PROPERTY
        /// <summary>
        /// Return the number of geometries
        /// </summary>
        /// <returns></returns>
        virtual public int NumGeometries() {
			return 1;
		}

		/// <summary>
		/// Extract the N'th member of a geometry collection
		/// </summary>
		/// <param name="index">index of expression</param>
		/// <returns></returns>
		virtual public Geometry GeometryN( int index ) {
			return null;
		}
		#endregion COLLECTION_PROPERTY
		#region IMAGE_STUFF

		#region INTERFACE
		/// <summary>
		/// Returns the width in pixels of the image
		/// </summary>
		[Category( "Raster" )]
		[Description( "Width in pixels of image" )]
		virtual public Int32 ImageWidth {
			get {
				return 0;
			}
			set {
				;
			}
		}

		/// <summary>
		/// Returns the height in pixels of the image
		/// </summary>
		[Category( "Raster" )]
		[Description( "Height in pixels of image" )]
		virtual public Int32 ImageHeight {
			get {
				return 0;
			}
			set {
				;
			}
		}

		/// <summary>
		/// Returns the number of bits per pixel. "Units" per pixel.
		/// </summary>
		/// <returns></returns>
		virtual public Int32 GetBitsPerPixel() {
			return 0;
		}

		/// <summary>
		/// Returns the image data in formatted form
		/// </summary>
		[Browsable( false )]
		virtual public Byte[] ImageData {
			get {
				return null;
			}
			set {
				;
			}
		}

		/// <summary>
		/// Returns the type of the image data in formatted form (i.e. it's image format)
		/// </summary>
		[Category( "Raster" )]
		[Description( "Image Type" )]
		virtual public String ImageType {
			get {
				return "UNKNOWN";
			}
			set {
				;
			}
		}

		/// <summary>
		/// Save the image with a specified storage type, and to a specified file
		/// </summary>
		/// <param name="storeFormat">Format in which to store the image as, currently jpeg (others not supported)</param>
		/// <param name="path">path to file to storeit in</param>
		/// <returns></returns>
		virtual public Boolean SaveImage( string storeFormat, string path ) {
			return false;
		}

		#endregion INTERFACE

		/// <summary>
		/// Load an image together with its orientation, its actual scale and a preferred display scale
		/// </summary>
		/// <param name="storeFormat">Image type</param>
		/// <param name="location">Origin of image</param>
		/// <param name="vx">Width vector, the size in model space of the image as dispalyed in the x direction</param>
		/// <param name="vy">Height vector, the size in model space of the image as displayed in the y direction</param>
		/// <param name="path">file on disk containing image of correct type</param>
		/// <param name="srid">srid of geometry</param>
		/// <returns></returns>
		public static Geometry LoadImage( string storeFormat, SPoint2D location, SPoint2D vx, SPoint2D vy, string path, int srid ) {
			return Image2D.LoadImage( storeFormat, location, vx, vy, path, srid );
		}


		/// <summary>
		/// Load an image together with its orientation, its actual scale and a preferred display scale
		/// </summary>
		/// <param name="storeFormat">Image type</param>
		/// <param name="location">Origin of image</param>
		/// <param name="vx">Width vector, the size in model space of the image as dispalyed in the x direction</param>
		/// <param name="vy">Height vector, the size in model space of the image as displayed in the y direction</param>
		/// <param name="path">file on disk containing image of correct type</param>
		/// <param name="srid">srid of geometry</param>
		/// <returns></returns>
		public static Geometry LoadImage3D( string storeFormat, SPoint3D location, SPoint3D vx, SPoint3D vy, string path, int srid ) {
			return Image3D.LoadImage( storeFormat, location, vx, vy, path, srid );
		}


		#endregion Image_Stuff 
		#region geometry_POINT_PROPERTIES
		/// <summary>
		/// Gets or sets the X cordinate of the point
		/// </summary>
		[Category( "Geometry" )]
		[Description( "Point X coord" )]
		virtual public Double X {
			get {
				return System.Double.NaN;
			}
			set {
				;
			}
		}

		/// <summary>
		/// Gets or sets the Y cordinate of the point
		/// </summary>
		[Category( "Geometry" )]
		[Description( "Point Y coord" )]
		virtual public Double Y {
			get {
				return System.Double.NaN;
			}
			set {
				;
			}
		}

		/// <summary>
		/// Gets or sets the Z cordinate of the point
		/// </summary>
		[Category( "Geometry" )]
		[Description( "Point Z coord" )]
		virtual public Double Z {
			get {
				return 0d;
			}
			set {
				;
			}
		}
		#endregion geometry_POINT_PROPERTIES
		#region 20_GIS_WKT
		/// <summary>
		/// Return geometry from a well known binary format
		/// </summary>
		/// <param name="blob">Binary WKB object</param>
		/// <returns>The geometry read from the blob</returns>
		public static Geometry FromWKB( byte[] blob ) {
			return Geometry.FromBinary( blob );
		}

		/// <summary>
		/// Return geometry from a well known binary format, specifying a SRID in the process
		/// </summary>
		/// <param name="blob">Binary WKB object</param>
		/// <returns>The geometry read from the blob</returns>
		public static Geometry GeomFromWKB( byte[] blob, int SRID ) {
			Geometry g = Geometry.FromBinary( blob );
			// The SRID is set after reading, so it overrides any SRID carried in the buffer. A null
			// buffer returns the shared Null, so it is copied first.
			if ( object.ReferenceEquals( g, Geometry.Null ) ) {
				g = g.Clone();
			}
			g.SRID = SRID;
			return g;
		}

		/// <summary>
		/// Return geometry from a simple text format
		/// </summary>
		/// <param name="blob">Text format (form ot WKT)</param>
		/// <returns>The geometry read from the blob</returns>
		public static Geometry FromWKT( String txt ) {
			return Geometry.Parse( txt );
		}

		/// <summary>
		/// Return geometry from a well known text format, specifying a SRID in the process
		/// </summary>
		/// <param name="blob">Text format (form ot WKT)</param>
		/// <returns>The geometry read from the blob</returns>
		public static Geometry GeomFromText( String txt, int SRID ) {
			Geometry g = Geometry.Parse( txt );
			// A parsed GEOMETRY() returns the shared Null, so it is copied before the SRID is
			// set and the shared object keeps its own SRID.
			if ( object.ReferenceEquals( g, Geometry.Null ) ) {
				g = g.Clone();
			}
			g.SRID = SRID;
			return g;
		}

		#endregion 20_GIS_WKT
		#region COMPLEX_GEOMETRY_CAD_FACTORIES
		/// <summary>
		/// Connect endpoints, this works for line strings
		/// </summary>
		/// <param name="rhs"></param>
		/// <returns></returns>
		static public Geometry BuildTin( Geometry rhs, SPoint3D normal ) {
			GeometryCollection gc = rhs.BaseObject() as GeometryCollection;
			if ( gc != null ) {
				return gc.BuildSurface( normal );
			} else {
				return new GeometryCollection( rhs ).BuildSurface( normal );
			}
		}

        /// <summary>
        /// Garbage in garbage out build triangles from points. Line strings at the moment
        /// as more support is required
        /// </summary>
        /// <param name="rhs"></param>
        /// <param name="normal"></param>
        /// <returns></returns>
        static public Geometry BuildTinFromPoints( Geometry rhs, SPoint3D normal ) {
            return TinZ.BuildFromPoints( rhs, normal );
        }

        /// <summary>
        /// Cut Off Tin along plane
        /// </summary>
        /// <param name="tin">tin The TIN</param>
        /// <param name="normal">normal to section</param>
        /// <param name="dotNormal">distance from plane</param>
        /// <returns>TIN on one side or other of plane</returns>
        static public Geometry Slice( Geometry tin, SPoint3D normal, double dotNormalFrom, double dotNormalTo ) {
            TinZ tz = tin.BaseObject() as TinZ;
            if ( tz != null ) {
                // The final argument is fixed at true for both TIN and point input.
                return tz.Slice( normal, dotNormalFrom, dotNormalTo, true ); ;
            } else {
                MultiPointZ mpz = tin.BaseObject() as MultiPointZ;
                if ( mpz != null ) {
                    tz = BuildTinFromPoints( mpz, normal ) as TinZ;
                    return tz.Slice( normal, dotNormalFrom, dotNormalTo, true );
                } else {
                    throw new SpatialVUException( "Slice expects a TinZ or MultiPointZ as first parameter" );
                }
            }
        }

		/// <summary>
		/// Contours of a TIN at intervals along a geometry
		/// </summary>
		/// <param name="tin">tin The TIN</param>
		/// <param name="along">geometry along which contours are placed</param>
		/// <param name="interval">interval between contours</param>
		/// <returns>Contours</returns>
		static public Geometry ContoursAtPositions( Geometry tin, Geometry along, double interval ) {
			TinZ tz = tin.BaseObject() as TinZ;
			if ( tz == null ) {
				throw new SpatialVUException( "ContourAtPositions expects a TinZ as first parameter" );
			}
			return tz.ContoursAtPositions( along, interval );
		}

		/// <summary>
		/// Cut Contour along plane. Expects a line string in return
		/// </summary>
		/// <param name="tin">tin The TIN</param>
		/// <param name="normal">normal to section</param>
		/// <param name="dotNormal">distance from plane</param>
		/// <returns>Contour</returns>
		static public Geometry Contour( Geometry tin, SPoint3D normal, double dotNormal, double tension = 0d ) {
			TinZ tz = tin.BaseObject() as TinZ;
			if ( tz != null ) {
				Geometry ret = tz.Contour( normal, dotNormal, false ); ;
				// A tension of exactly 1 skips smoothing. The default tension of 0 does smooth.
				if ( tension != 1d ) {
					ret.SmoothInPlace( tension );
				}
				return ret;
			} else {
				MultiPointZ mpz = tin.BaseObject() as MultiPointZ;
				if ( mpz != null ) {
					// Points are triangulated first, using the section normal, before the contour
					// is cut.
					tz = BuildTinFromPoints( mpz, normal ) as TinZ;
					Geometry ret = tz.Contour( normal, dotNormal, false ); ;
					if ( tension != 1d ) {
						ret.SmoothInPlace( tension );
					}
					return ret;
				} else {
					throw new SpatialVUException( "Contour expects a TinZ or MultiPointZ as first parameter" );
				}
			}
		}

		/// <summary>
		/// The contours of this TIN (or point set) at count levels from levelFrom, interval apart:
		/// the rows of the Contours table function.
		/// </summary>
		public System.Collections.IEnumerable Contours( SPoint3D normal, double levelFrom, double interval, int count, double tension = 0d ) {
			for ( int i = 0; i < count; i++ ) {
				double level = levelFrom + i * interval;
				yield return new ContourProcedures.ContourItem { Geometry = Contour( this, normal, level, tension ), Level = level };
			}
		}

		/// <summary>
		/// The bands of this TIN (or point set) between consecutive levels: the rows of the
		/// FilledContours table function. The tension is not used by bands.
		/// </summary>
		public System.Collections.IEnumerable FilledContours( SPoint3D normal, double levelFrom, double interval, int count, double tension = 0d ) {
			for ( int i = 0; i < count; i++ ) {
				double level = levelFrom + i * interval;
				yield return new ContourProcedures.FilledContourItem { Geometry = Slice( this, normal, level, level + interval ), LevelFrom = level, LevelTo = level + interval };
			}
		}

        /// <summary>
        /// Build a surface from two strings
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        static public Geometry BuildTinFromTwoStrings( Geometry lhs, Geometry rhs ) {
			LineStringZ lsz1 = lhs.BaseObject() as LineStringZ;
			if ( lsz1 == null ) {
				LineString ls = lhs.BaseObject() as LineString;
				if ( ls != null ) {
					// 2D lines are lifted to 3D before building, so either argument may be 2D or
					// 3D.
					lsz1 = ls.Project3D() as LineStringZ;
				}
			}
			LineStringZ lsz2 = rhs.BaseObject() as LineStringZ;
			if ( lsz2 == null ) {
				LineString ls = rhs.BaseObject() as LineString;
				if ( ls != null ) {
					lsz2 = ls.Project3D() as LineStringZ;
				}
			}
			if ( lsz1 == null || lsz2 == null ) {
				throw new SpatialVUException( "BuildTriangulatedSurfaceFromTwoStrings expects two linestring arguments" );
			}
			return new TinZ( lsz1, lsz2 );
		}

		/// <summary>
		/// Build a surface from a geometrycollection of strings
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		static public Geometry BuildTinFromStrings( Geometry strings ) {
			GeometryCollection gc = strings.BaseObject() as GeometryCollection;
			if ( gc == null ) {
				throw new SpatialVUException( "BuildTriangulatedSurfaceFromStrings expects a geometrycollection argument" );
			}
			List<LineStringZ> lstring = new List<LineStringZ>();
			// Every member must already be a LineStringZ. 2D lines are rejected here, unlike the
			// two-string version.
			foreach ( Geometry geo in gc ) {
				LineStringZ ls = geo.BaseObject() as LineStringZ;
				if ( ls == null ) {
					throw new SpatialVUException( "BuildTriangulatedSurfaceFromStrings expects a geometrycollection argument to only contain linestringz's" );
				} else {
					lstring.Add( ls );
				}
			}
			return new TinZ( lstring.ToArray() );
		}

		/// <summary>
		/// Build a surface from a polygonz aka cap and a set of points
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		static public Geometry BuildTinFromRingAndPoints( Geometry ringGeo, Geometry ptsGeo ) {
			return TinZ.BuildFromRingAndPoints( ringGeo, ptsGeo );
		}



		/// <summary>
		/// Merge two TinZ's togethere
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		static public Geometry MergeTins( Geometry lhs, Geometry rhs ) {
			TinZ tz1 = lhs.BaseObject() as TinZ;
			TinZ tz2 = rhs.BaseObject() as TinZ;
			return tz1.Merge( tz2 );
		}

		/// <summary>
		/// Stitch two surfaces together
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		static public Geometry StitchTins( Geometry s1, Geometry s2 ) {
			return TinZ.Stitch( s1.BaseObject(), s2.BaseObject() );
		}


		/// <summary>
		/// Build surface from multiple linestrings projected onto a their centroid plane by ray and then triangulated
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		static public Geometry BuildTinFromLinesAndRay( Geometry lineStrings, SPoint3D ray, double backwards = 0d ) {
			return TinZ.BuildFromLinesAndRay( lineStrings.BaseObject(), ray, backwards );
		}




		/// <summary>
		/// Build a pipe surface along a line with a 2D cross section shape
		/// </summary>
		/// <param name="lhs"></param>
		/// <param name="rhs"></param>
		/// <returns></returns>
		static public Geometry BuildPipe( Geometry line, Geometry shape2D, SPoint3D startDirection, SPoint3D endDirection, bool closeStart, bool closeEnd ) {
			return TinZ.BuildPipe( line, shape2D, startDirection, endDirection, closeStart, closeEnd );
		}

		/// <summary>
		/// Split open a surface with either a line or a plane on the current view, if source is a surface
		/// </summary>
		/// <param name="surfaceToSplit"></param>
		/// <param name="splitBy"></param>
		/// <returns></returns>
		static public Geometry SplitSurface( Geometry surfaceToSplit, Geometry splitBy ) {
			TinZ tz = surfaceToSplit.BaseObject() as TinZ;
			if ( tz == null ) {
				throw new SpatialVUException( "SplitSurface only applies to Tin Z objects" );
			}
			return tz.Split( splitBy );
		} 



		/// <summary>
		/// Build surface over and along a 3D linestring
		/// </summary>
		/// <param name="linestring">where base line tahat wall will run along</param>
		/// <param name="topWidth">Width of wall at top</param>
		/// <param name="slope">slope of wall</param>
		/// <param name="height">How high for a vertical cut it is</param>
		/// <returns></returns>
		static public Geometry BuildSimpleWall( SPoint3D from, SPoint3D to, double topWidth, double slope, double height ) { 
			return TinZ.BuildWall( from, to, topWidth, slope, height );
		}

		/// <summary>
		/// Build a 3D wall
		/// </summary>
		/// <param name="linestring">where base line tahat wall will run along</param>
		/// <param name="topWidth">Width of wall at top</param>
		/// <param name="slope">slope of wall</param>
		/// <param name="height">How high for a vertical cut it is</param>
		/// <returns></returns>
		static public Geometry BuildWall( Geometry baseCentreLine, double centreLineHeight, double crestElevation, double crestWidth, double leftSlope, double rightSlope ) {
			if ( baseCentreLine.BaseObject() is LineStringZ ) {
				return BuildWall_( baseCentreLine, centreLineHeight, crestElevation, crestWidth, leftSlope, rightSlope );
			} else {
				MultiLineStringZ mlz = baseCentreLine.BaseObject() as MultiLineStringZ;
				if ( mlz != null ) {
					TinZ tzret = null;
					foreach ( Geometry g in ( mlz.Objects ) ) {
						// Each member line becomes its own wall. Later walls are merged into the
						// first one, which is returned.
						Wall w2 = BuildWall_( g as LineStringZ, centreLineHeight, crestElevation, crestWidth, leftSlope, rightSlope );
						if ( tzret == null ) {
							tzret = w2;
						} else {
							tzret.MergWith( w2 );
						}
					}
					return tzret;
				} else {
					throw new SpatialVUException( "Base Centre line must be a LineString Z or MultiLineStringZ" );	
				}
			}
		}

		static private Wall BuildWall_( Geometry baseCentreLine, double centreLineHeight, double crestElevation, double crestWidth, double leftSlope, double rightSlope) {
			Wall w2 = new Wall();
			LineStringZ lsz = baseCentreLine.BaseObject() as LineStringZ;
			if ( lsz == null ) {
				throw new SpatialVUException( "Base Centre line must be a LineString Z" );
			}
			w2.CrestElevation = crestElevation;
			// A single crest width and single slopes are added, so one value applies along the
			// whole line.
			w2.CrestWidths.Add( crestWidth );
			w2.LeftSlopes.Add( leftSlope );
			w2.RightSlopes.Add( rightSlope );
			w2.CentreLineHeight = centreLineHeight;
			w2.BaseCentreLine = lsz;
			return w2;
		}

		/// <summary>
		/// Creates a LineStringZ from points in space, using a method that makes a sensible attempt at creating a
		/// linestring from points in space. This is usefule when measured points need to be chained together before 
		/// adding a witdth to model a wall, or a road, etc
		/// </summary>
		/// <param name="multiPoint">Geometry of points</param>
		/// <param name="closed">WHether a closed linestring or not</param>
		/// <returns></returns>
		static public Geometry ShortestLineStringBetweenPoints( Geometry multiPoint, bool closed ) {
			// MultiPoint is tried before MultiPointZ. Anything else fails with an exception.
			MultiPoint mpz = multiPoint.BaseObject() as MultiPoint;
			if ( mpz != null ) {
				int size = mpz.Count;
				// Builds a full symmetric distance table. Only the upper half is computed, then
				// mirrored. The diagonal is left at 0. The table needs size x size doubles, so
				// memory grows with the square of the point count.
				double[,] tspdist = new double[size, size];
				for ( int i = 0; i < size; i++ ) {
					for ( int j = i + 1; j < size; j++ ) {
						tspdist[i, j] = mpz[i].Distance( mpz[j] );
						tspdist[j, i] = tspdist[i, j];
					}
				}
				Algorithms.AntColonyTSPAlgorithm tspAlg = new Algorithms.AntColonyTSPAlgorithm() { Distances = tspdist, Closed = closed };
				// The ant count grows with the number of points once there are more than 29. 50
				// points give 10 ants, while 29 points or fewer give 5. The 3D branch below does
				// not set NumAnts.
				tspAlg.NumAnts = ( size > 29 ? size / 5 : 5 );
				int[] px = tspAlg.Solve();
				LineString ls = new LineString();
				foreach ( int i in px ) {
					// Visits points in the order the solver returned. Only X and Y are taken, so
					// the 2D branch always yields a 2D LineString.
					ls.Add( new SPoint2D( mpz[i].X, mpz[i].Y ) );
				}
				// CloseInPlace runs after the solver's order is applied, so the closing vertex
				// repeats whichever point the tour starts at.
				if ( closed ) {
					ls.CloseInPlace();
				}
				return ls;
			} else {
				MultiPointZ mpz3 = multiPoint.BaseObject() as MultiPointZ;
				if ( mpz3 != null ) {
					int size = mpz3.Count;
					double[,] tspdist = new double[size, size];
					for ( int i = 0; i < size; i++ ) {
						for ( int j = i + 1; j < size; j++ ) {
							tspdist[i, j] = mpz3[i].Distance( mpz3[j] );
							tspdist[j, i] = tspdist[i, j];
						}
					}
					Algorithms.AntColonyTSPAlgorithm tspAlg = new Algorithms.AntColonyTSPAlgorithm() { Distances = tspdist, Closed = closed };
					int[] px = tspAlg.Solve();
					LineStringZ ls = new LineStringZ();
					foreach ( int i in px ) {
						ls.Add( new SPoint3D( mpz3[i].X, mpz3[i].Y, mpz3[i].Z ) );
					}
					if ( closed ) {
						ls.CloseInPlace();
					}
					return ls;
				}
				throw new SpatialVUException( "LineStringFromPoints expects a linestring(z) as parameter" );
			}
		}

		/// <summary>
		/// Tidy up a multiline string
		/// </summary>
		/// <param name="mls"></param>
		/// <param name="joinTolerance"></param>
		/// <returns></returns>
		static public Geometry OrderMultiLineString( Geometry mls, double joinTolerance ) {
			MultiLineStringZ mls2 = mls.BaseObject() as MultiLineStringZ;
			if ( mls2 != null ) {
				// The MultiLineStringZ check comes first. A 2D input is lifted to 3D for joining
				// and projected back to 2D afterwards.
				return mls.MakeSame( GeometryOps.SimplifyLines( mls2, joinTolerance ) );
			} else {
				MultiLineString mlz2 = mls.BaseObject() as MultiLineString;
				if ( mlz2 != null ) {
					return mls.MakeSame(
						GeometryOps.SimplifyLines( mlz2.Project3D() as MultiLineStringZ, joinTolerance ).Project2D() );
				} else {
					throw new SpatialVUException( "OrderMultiLineString expects a MultiLineString(Z) as argument" );
				}
			}
		}

		/// <summary>
		/// Build a 3D dump, with a base centre line
		/// </summary>
		/// <param name="linestring">where base line tahat wall will run along</param>
		/// <param name="topWidth">Width of wall at top</param>
		/// <param name="slope">slope of wall</param>
		/// <param name="height">How high for a vertical cut it is</param>
		/// <returns></returns>
		static public Geometry BuildDump( Geometry baseLine, double baseLineHeight, double crestElevation, double slope ) {
			Dump dmp = new Dump();
			LineStringZ lsz = baseLine.BaseObject() as LineStringZ;
			if ( lsz == null ) {
				throw new SpatialVUException( "Base line must be a LineString Z" );
			}
			dmp.BaseLine = lsz;
			dmp.CrestElevation = crestElevation;
			dmp.Slope = slope;
			dmp.BaselineHeight = baseLineHeight;
			return dmp;
		}


		/// <summary>
		/// Given a start point, azimuth in degrees, zenith in degrees and distance, make a linestring
		/// </summary>
		/// <param name="start"></param>
		/// <param name="azimDegrees"></param>
		/// <param name="zenithDegrees"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		static public Geometry MakeLineSegmentZ( SPoint3D start, double azimDegrees, double zenithDegrees, double length ) {
			return new LineStringZ( start, start + SPoint3D.FromAzimuthZenithDegrees( azimDegrees, zenithDegrees, length ) );
		}

		/// <summary>
		/// Given a start point, azimuth in degrees and distance, make a linestring
		/// </summary>
		/// <param name="start"></param>
		/// <param name="azimDegrees"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		static public Geometry MakeLineSegment( SPoint2D start, double azimDegrees, double length ) {
			return new LineString( start, start + SPoint2D.FromAzimuthDegrees( azimDegrees, length ) );
		}


		/// <summary>
		/// Make a ring surface from a linestring or multilinestring
		/// </summary>
		/// <param name="lineStrings"></param>
		/// <returns></returns>
		static public Geometry MakeRingSurface( Geometry lineStrings ) {
			MultiLineStringZ mlsz = lineStrings.BaseObject() as MultiLineStringZ;
			if ( mlsz != null ) {
				List<LineStringZ> lsz = new List<LineStringZ>();
				// Members are cast with as, so a member that is not a LineStringZ goes in as null.
				foreach ( Geometry g in mlsz ) {
					lsz.Add( g as LineStringZ );
				}
				return new BrireLix.Spatial.SqlServer.RingSurface( lsz.ToArray() );
			}
			LineStringZ lsz2 = lineStrings.BaseObject() as LineStringZ;
			if ( lsz2 != null ) {
				return new BrireLix.Spatial.SqlServer.RingSurface( lsz2 );
			}
			throw new SpatialVUException( "MakeRingSurface needs a LineStringZ or MultiLineStringZ as parameter" );
		}

		static public void InsertRingSurface( Geometry rs, Geometry ls, Geometry offsets, int index, bool forward ) {
			RingSurface tms2 = rs.BaseObject() as RingSurface;
			if ( tms2 == null ) {
				throw new SpatialVUException( "InsertRingSurface needs a RingSurface as first parameter" );
			}
			// Insertion is delegated to the ring surface and changes it in place. Nothing is
			// returned.
			tms2.InsertProjections( ls, offsets, index, forward );
		}



        #endregion COMPLEX_GEOMETRY_CAD_FACTORIES
        #region COMSTRUCTIVE_SOLIDS

		/// <summary>
		/// Convert to multipolygon (if possible)
		/// </summary>
		/// <returns></returns>
		public virtual Geometry ToMultiPolygon() {
			return Geometry.Null;
		}

		/// <summary>
		/// Convert a closed linestring to a polygon (if possible), also NURBS to polygon
		/// </summary>
		/// <returns></returns>
		public virtual Geometry ToSurface() {
			return Geometry.Null;
		}

		/// <summary>
		/// Convert a polygon to a linestring (if possible)
		/// </summary>
		/// <returns></returns>
		public virtual Geometry ToLineString() {
			return Geometry.Null;
		}

		/// <summary>
		/// For areal objects, the area at an elevation
		/// </summary>
		/// <returns></returns>
		public virtual Double Area() {
			return 0d;
		}

		/// <summary>
		/// Return a 2D or 3D point that lies on a polygon rather than at the centroid
		/// </summary>
		/// <returns></returns>
		public virtual Geometry PointOnSurface() {
			return new Point();
		}

		/// <summary>
		/// For volumetric objects, the volume
		/// </summary>
		/// <returns></returns>
		public virtual Double Volume() {
			return 0d;
		}

		/// <summary>
		/// Modify this object so that it lies down along the base line of the rhs
		/// </summary>
		/// <param name="rhs"></param>
		/// <returns></returns>
		virtual public Geometry ConformTriangulatedSurfaceWith( Geometry rhs ) {
			return Geometry.Null;
		}

		/// <summary>
		/// Modify this triangulated surface to have the opposite facing normal
		/// </summary>
		/// <param name="rhs"></param>
		/// <returns></returns>
		virtual public Geometry FlipTriangulatedSurface() {
			return Geometry.Null;
		}

		/// <summary>
		/// Drape this object over a triangulated surface in a normal direction
		/// </summary>
		/// <param name="toDrape">The geometry to drape</param>
		/// <param name="direction">Direction to 'throw' the object</param>
		/// <returns></returns>
		virtual public Geometry Drape( Geometry toDrape, SPoint3D direction ) {
			return Geometry.Null;
		}

		/// <summary>
		/// Extrusion, assumes a line string is planisphalic to XY and extrudes it
		/// </summary>
		/// <param name="plusDown">distance to extrude down</param>
		/// <param name="plusUp">distance to extrude up</param>
		/// <param name="closetop">close top if a surface</param>
		/// <param name="closedebase">close base if a surface</param>
		/// <returns></returns>
		virtual public Geometry Extrude( SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom ) {
			return Geometry.Null;
		}

		/// <summary>
		/// Return the number of patches in this TIN or CSolid
		/// </summary>
		/// <returns></returns>
		virtual public Int32 NumPatches() {
			return 0;
		}

		/// <summary>
		/// Get a specific numbered patch from a TIN or CSolid
		/// </summary>
		/// <param name="patch">index of patch to extract</param>
		/// <returns></returns>
		virtual public Geometry PatchN( int patch ) {
			return Geometry.Null;
		}

		/// <summary>
		/// Get a multiline string from a specific numbered patch from a TIN or CSolid of the constituent lines
		/// </summary>
		/// <param name="patch">index of patch to extract</param>
		/// <returns></returns>
		virtual public Geometry BoundingPolygons( int patch ) {
			return Geometry.Null;
		}


		#endregion COMSTRUCTIVE_SOLIDS

		#region XML_SERIALIZATION
		/// <summary>
		/// Cast the geometry object to a byte array for binary serialization
		/// </summary>
		/// <param name="geo"></param>
		/// <returns></returns>
		public static explicit operator byte[]( Geometry geo ) {
			// The byte[] cast uses the SRID-extended form, while the reverse cast reads through
			// FromWKB. Both go through readers that read trailing attributes.
			return geo.AsBinaryWithSRID().Buffer;
		}

		/// <summary>
		/// Cast a WKB byte array to a Geometry object
		/// </summary>
		/// <param name="b"></param>
		/// <returns></returns>
		public static implicit operator Geometry( byte[] buffer ) {
			return Geometry.FromWKB( buffer );
		}

		/// <summary>
		/// Return the schema for Geometry as an external schema file
		/// </summary>
		/// <param name="xs"></param>
		/// <returns></returns>
		public static XmlQualifiedName MySchema( System.Xml.Schema.XmlSchemaSet xs ) {
			XmlSerializer xsl = new XmlSerializer( typeof( XmlSchema ) );
			// The schema is read from an embedded resource with this exact name, so renaming the
			// resource breaks XML schema lookup.
			XmlSchema schema = (XmlSchema)xsl.Deserialize( new XmlTextReader( typeof( Geometry ).Assembly.GetManifestResourceStream( "BrireLix.Spatial.Geometry.xsd" ) ) );
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add( schema );
			return new XmlQualifiedName( "geometry" );
		}

        /// <summary>
        /// Get the schema of this object, nul for geometry
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema() {
			return null;
		}

		/// <summary>
		/// Upper and lower case hex digits are both accepted. Any other character reads as 0 rather
		/// than raising an error.
		/// </summary>
		private static byte ByteFromHexChar( char c ) {
			if ( c >= '0' && c <= '9' ) {
				return (byte)( c - '0' );
			} else if ( c >= 'a' && c <= 'f' ) {
				return (byte)( c - 'a' + 0xa );
			} else if ( c >= 'A' && c <= 'F' ) {
				return (byte)( c - 'A' + 0xA );
			} else {
				return 0;
			}
		}

		private static byte ByteFromHexString( char first, char second ) {
			// Combines two hex characters into one byte as high*16 + low. For example, '0','A'
			// gives 0*16+10 = 10 and 'F','F' gives 255.
			return (byte)( (byte)( Geometry.ByteFromHexChar( first ) * 16 ) + Geometry.ByteFromHexChar( second ) );
		}

		/// <summary>
		/// Read the geometry from Xml
		/// </summary>
		/// <param name="reader"></param>
		public void ReadXml( XmlReader reader ) {
			string s = "";
			// The loop runs at most once. It reads a single node, which must be named "binary".
			// Any other node name throws.
			for ( int i = 0; i < 1; i++ ) {
				if ( !reader.Read() ) {
					break;
				}
				if ( reader.Name == "binary" ) {
					s = reader.ReadString().Trim();
					//now translate to input
					byte[] iarr = new byte[s.Length / 2];
					for ( int j=0;j<s.Length/2; j++ ) {
						iarr[j] = Geometry.ByteFromHexString( s[2 * j], s[2 * j + 1] );
					}
					OGCBinaryReader r = new OGCBinaryReader( new System.IO.BinaryReader( new System.IO.MemoryStream( iarr ) ), false );
					// Reads into this existing instance rather than creating a new typed object.
					// The instance must already be of the type encoded in the data.
					this.ReadOGC( r );
					// Attributes such as SRID follow the geometry body in the stream, so they must
					// be read after ReadOGC.
					r.ReadAttributes( this );
				} else {
					throw new SpatialVUException( "Unexpected node encountered in XML deserialization: " + reader.Name );
				}
			}
		}

		/// <summary>
		/// Write the geometry into Xml as a binary node
		/// </summary>
		/// <param name="reader"></param>
		public void WriteXml( XmlWriter writer ) {
			// The XML form is the hex of the SRID-extended binary, so ReadXml must decode it with
			// attributes as well.
			writer.WriteElementString( "binary", this.ToHexadecimal() );
		}
		#endregion XML_SERIALIZATION

		/// <summary>
		/// A new non modifying Geometry object but with coordinate to within some precision
		/// </summary>
		/// <returns></returns>
		public virtual Geometry FilterDistance( double tolerance ) {
			// A clone is filtered, so the caller's geometry is left as it was.
			Geometry ret = Clone();
			ret.FilterDistanceInPlace( tolerance );
			return ret;
		}


		/// <summary>
		/// Filter the coordinates to within some precision
		/// </summary>
		/// <returns></returns>
		public virtual void FilterDistanceInPlace( double tolerance ) {
		}

		/// <summary>
		/// Smooth these coordinates. By the 'del' operator or it's approximation if curveLength=0, or by a 
		/// maximum length for Voronoi segments. Also cretes a z value for all points for geometry's without z values.
		/// </summary>
		/// <param name="curveLength"></param>
		/// <param name="extraPoints"></param>
		/// <returns></returns>
		public virtual void SmoothInPlace( double tension = 0d, int extraPoints = 10) {
		}

        /// <summary>
        /// Generalize segments to within some tolerance (strengthen the effect)
        /// </summary>
        /// <param name="minSegLength"></param>
        /// <returns></returns>
		public virtual Geometry Segment( double minSegLength ) {
			return MakeSame( this.Clone() );
		}

        /// <summary>
        /// Generalize segments - in place
        /// </summary>
        /// <param name="minSegLength"></param>
        /// <returns></returns>
		public virtual void SegmentInPlace( double minSegLength ) {
		}

		/// <summary>
		/// Smooth these coordinates. By the 'del' operator or it's approximation if curveLength=0, or by a 
		/// maximum length for Voronoi segments. Also cretes a z value for all points for geometry's without z values.
		/// </summary>
		/// <param name="curveLength"></param>
		/// <param name="extraPoints"></param>
		/// <returns></returns>
		public virtual Geometry Smooth( double tension = 0d, int extraPoints = 10 ) {
            return MakeSame( this.Clone() );
        }

		/// <summary>
		/// Thin the points along a line segment. Suitable for GNSS contour surveying
		/// </summary>
		/// <param name="tolerance"></param>
		/// <returns></returns>
		public virtual Geometry Thin( double tolerance ) {
			return this.Clone();
		}

		/// <summary>
		/// Get the vertices of this geometry as a multipoint
		/// </summary>
		/// <returns></returns>
		public Geometry GetVertices() {
			IVertexEnumerable ive = this as IVertexEnumerable;
			if ( ive != null ) {
				MultiPointZ mpz = new MultiPointZ();
				foreach ( SPoint3D pt in ive.Vertices ) {
					mpz.Add( new PointZ( pt ) );
				}
				return MakeSame( mpz );
			} else {
				IVertexEnumerable2D ive2 = this as IVertexEnumerable2D;
				if ( ive2 != null ) {
					MultiPoint mpz = new MultiPoint();
					foreach ( SPoint2D pt in ive2.Vertices2D ) {
						mpz.Add( new Point( pt ) );
					}
					return MakeSame( mpz );
				}
			}
			return MakeSame( new Geometry() );
		}

		/// <summary>
		/// Get the average plane that passes through a 3D or 2D object. For 2D objects, the allocated plane is the projection
		/// onto a plane where the normal == SRID
		/// </summary>
		/// <returns></returns>
		public SPoint3D PlaneNormal() {
			// The result defaults to straight up (0,0,1) when the shape has no 3D vertices to fit.
			SPoint3D ptNormal = new SPoint3D( 0, 0, 1 );
			SPoint3D centroid = new SPoint3D();

			IVertexEnumerable ive = this as IVertexEnumerable;
			if ( ive != null ) {
				GeometryOps.FitPlane( ive, ref ptNormal, ref centroid );
			}
            return ptNormal;
		}

		#region SHAPEFILES

		/// <summary>
		/// Create a geometry object from a shape file binary blob
		/// </summary>
		/// <param name="blob">The blob representing a shape file</param>
		/// <returns></returns>
		public static Geometry FromShapefileBlob( byte[] blob ) {
			// No bounding box is passed to the reader, so the blob is read without a bounds
			// filter.
			return ShapeFile.GeometryFromShapeBlob( new FastBinaryReader( new System.IO.MemoryStream( blob ), blob.Length ), blob.Length, BoundingBox.Null );
		}

		/// <summary>
		/// Create a shape file blob from the geometry object
		/// </summary>
		/// <returns></returns>
		public byte[] ToShapeFileBlob() {
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter( ms );
			ShapeFile.GeometryToShapeBlob( this, w );
			// Reads the stream without flushing the BinaryWriter. This relies on BinaryWriter
			// writing straight through to the MemoryStream.
			return ms.ToArray();
		}
		#endregion SHAPEFILE STUFF

		#region SHAPE_IN_CENTER_OF_TURN_AND_MAKE_POLYGON_RING_SURFACE
		/// <summary>
		/// Build a ring around the vertices of this geometry
		/// </summary>
		/// <param name="direction"></param>
		/// <returns></returns>
		public Geometry MakeRingFromPoints(SPoint3D direction) {
			IVertexEnumerable ive = this as IVertexEnumerable;
			if ( ive != null ) {
				// The direction is only used for 3D vertices. The 2D hull ignores it.
				return ConvexHullBuilder.ConvexHull( ive.Vertices, direction );
			} else {
				IVertexEnumerable2D ive2 = this as IVertexEnumerable2D;
				if ( ive2 != null ) {
					return ConvexHullBuilder.ConvexHull( ive2.Vertices2D );
				}
			}
			return Geometry.Null;
		}
		#endregion JOIN_AND_MAKERING_COMMANDS

		#region PROJECTIONS
		/// <summary>
		/// Create the 2D version if this three Dimensional. Touched up polygons if polyphedral.
		/// </summary>
		/// <returns></returns>
		public virtual Geometry Project2D() {
			return this;
		}

        /// <summary>
        /// Create the 3D version if this is two Dimensional. 
        /// </summary>
        /// <returns></returns>
        public virtual Geometry Project3D() {
            return this;
        }

        /// <summary>
        /// Project on some plane
        /// </summary>
        /// <param name="vx"></param>
        /// <param name="vy"></param>
        /// <returns></returns>
        public Geometry Project( SPoint3D vx, SPoint3D vy ) {
			AffineTransform afm = new AffineTransform( vx, vy, SPoint3D.Zero );
			// The shape is transformed onto the plane given by vx and vy through the origin, then
			// flattened to 2D. The original is not changed.
			return this.Transform( afm ).Project2D();
		}

		#endregion PROJECTION

		#region GEOCONSTRUCTION_HELPERS
		/// <summary>
		/// Make a 2D point geometry
		/// </summary>
		/// <param name="X"></param>
		/// <param name="Y"></param>
		/// <returns></returns>
		public static Geometry MakePoint( double X, double Y ) {
			return new Point( new SPoint2D( X, Y ) );
		}

		/// <summary>
		/// Make a 3D point geometry
		/// </summary>
		/// <param name="X"></param>
		/// <param name="Y"></param>
		/// <param name="Z"></param>
		/// <returns></returns>
		public static Geometry MakePointZ( double X, double Y, double Z ) {
			return new PointZ( new SPoint3D( X, Y, Z ) );
		}

		#endregion GEOMETRY_CONTRUCTION
		#region VALIDATION
		/// <summary>
		/// Ensure that this Geometry instance serialized to binary produces SSDB readable binary.
		/// Validation for many Geometry instances is needed after construction.
		/// This is a no-op for Geometry.
		/// </summary>
		public virtual void Validate() {
		}
		#endregion VALIDATION
		#region VALIDITY
		/// <summary>
		/// True if Geometry instance serilaized to binary would result in SQLServer readable Geometry object.
		/// Validity for many Geometry instances requires construction correctness and references to data sets.
		/// This implementation always returns true.
		/// </summary>
		/// <returns></returns>
		public virtual bool IsValid() {
			return true; //generic geometry encoding needs no validation
		}
		#endregion

		#region NONDIMENSIONSLIMITERS
		/// <summary>
		/// Create a 2D or 3D version of this object where all Z values and voids are projected out to single values or rings of 2D bases
		/// </summary>
		/// <returns></returns>
		virtual public Geometry ProjectOut( double side, double up ) {
			return this.Clone();
		}
		#endregion NONDIMENSIONSLIMITERS
		#region DynamicGeometry
		/// <summary>
		/// Get or set the script name. The script is a script in a lua script engine, that for the given parameter GeneratedGeometry, generates a Geometry instance
		/// IF Regenerate is called.
		/// </summary>
		virtual public string ScriptName {
			get {
				// These forward to DynamicGeometry only. On other types the getters return "" or
				// null and the setters do nothing.
				DynamicGeometry dg = this as DynamicGeometry;
				if ( dg == null ) {
					return "";
				} else {
					return dg.ScriptName;
				}
			}
			set {
				DynamicGeometry dg = this as DynamicGeometry;
				if ( dg != null ) {
					dg.ScriptName = value;
				}
			}
		}

		/// <summary>
		/// Set or get the script parameters.
		/// </summary>
		virtual public ParameterValueList ScriptParameters {
			get {
				DynamicGeometry dg = this as DynamicGeometry;
				if ( dg == null ) {
					return null;
				} else {
					return dg.ScriptParameters;
				}
			}
			set {
				DynamicGeometry dg = this as DynamicGeometry;
				if ( dg != null ) {
					dg.ScriptParameters = value;
				}
			}
		}

		/// <summary>
		/// Get the script parameters. This composite object is a definition AND current value combined.
		/// Read only. Returns the set of parameters for the current ScriptName.
		/// </summary>
		virtual public ParameterDefinitionList ScriptParameterDefinitions {
			get {
				DynamicGeometry dg = this as DynamicGeometry;
				if ( dg == null ) {
					return null;
				} else {
					return dg.ScriptParameterDefinitions;
				}
			}
		}
		/// <summary>
		/// Recreate this geometry from the script described in the contained script. This is typically done soon after loading. For all other Geometry instances, this does nothing.
		/// </summary>
		virtual public void Regenerate() {
			DynamicGeometry dg = this as DynamicGeometry;
			if ( dg != null ) {
				dg.Regenerate();
			}
		}

		/// <summary>
		/// For dynamic geometry instances, with a script, get the result of the generated geometry after a Regenerate. For all other geometry instances returns null.
		/// </summary>
		virtual public Geometry GeneratedGeometry {
			get {
				DynamicGeometry dg = this as DynamicGeometry;
				if ( dg == null ) {
					return null;
				} else {
					return dg.GeneratedGeometry;
				}
			}
		}
		#endregion
		#region TOGEOJSON
		/// <summary>
		/// Get the geojson string
		/// </summary>
		/// <returns></returns>
		virtual public string ToGeoJSON() {
			return "null";
		}
		#endregion TOGEOJSON
		#region TOARRAYS
		/// <summary>
		/// Get this geometry as a set of arrays
		/// </summary>
		/// <returns></returns>
		virtual public System.Array ToArrays() {
			return new double[0];
		}
		#endregion TOARRAYS
		#region TOWEBGL
		/// <summary>
		/// Create WebGL onject including attributes, etc.
		/// </summary>
		/// <returns></returns>
		virtual public string ToWebGL() {
			// A shape with no entities gives "[]".
			return "[" + ToWebGLList() + "]";
		}

		/// <summary>
		/// For use by WebGL Collection objects to get the list of entities
		/// </summary>
		/// <returns></returns>
		virtual public string ToWebGLList() {
			return "";
		}
		#endregion TOWEBGL
		#region ON_SURFACE_COMMMANDS
		/// <summary>
		/// Get a 2d geometry that represents the 2d boundary of a 3d object passed to "this" when the object has
		/// its coordinates transformed by (direction.Yaw, direction.Pitch)
		/// </summary>
		/// <param name="dir">XY orientation on sphere of the result</param>
		/// <param name="value">Value to clip</param>
		/// <returns></returns>
		public virtual Geometry ClipPlane( SPoint3D dir, double value ) {
			return null;
		}

		/// <summary>
		/// For 3D objects, given a direction and a plane parallel to it,
		/// get the area of the object bounded by the area to this side of the plane
		/// </summary>
		/// <param name="dir">Normal to the position</param>
		/// <param name="value">distance of the plane before comparison</param>
		/// <returns></returns>
		public virtual Double AreaBelowPlane( SPoint3D dir, double value ) {
			return 0d;
		}

		/// <summary>
		/// Given an area and a direction, find the dot value of a plane normal to the direction up
		/// towards which the area would generate the area.
		/// 
		/// </summary>
		/// <param name="dir"></param>
		/// <param name="volume"></param>
		public Double GetDotPositionAtArea( SPoint3D dir, double area, double tolerence ) {
			Func<Double, Double> func = ( dv ) => {
				return this.AreaBelowPlane( dir, dv );
			};
			double minExt, maxExt;
			this.Bounds().GetDotExtents( dir, out minExt, out maxExt );
			// Searches between the dot extents of the bounds for the plane where the area below
			// reaches the target. The function is assumed to rise from 0 to the total area, and
			// NaN is returned when no plane is found.
			return GeometryOps.GetInverseIncreasingFunction( func, maxExt, minExt, 0d, this.Area(), area, tolerence, tolerence );
		}

		/// <summary>
		/// Get a 3D volume object that is the area of this object intersected with a 3D plane so that the area
		/// of the projection of the result is the specified value
		/// </summary>
		/// <returns></returns>
		public virtual Geometry ExtractAreaPortion( SPoint3D dir, double area, double tolerence ) {
			double px = this.GetDotPositionAtArea( dir, area, tolerence );
			// NaN means the search did not find a plane, so null is returned instead of clipping.
			if ( double.IsNaN( px ) ) {
				return null;
			} else {
				return this.ClipPlane( dir, px );
			}
		}

		/// <summary>
		/// For 3D objects, given a direction and a plane parallel to it,
		/// get the volume of this object on the opposite side of the plane
		/// </summary>
		/// <param name="dir"></param>
		/// <param name="value">Values less than this value will be summed</param>
		/// <returns></returns>
		public virtual Double VolumeBelowPlane( SPoint3D dir, double value ) {
			return 0d;
		}

		/// <summary>
		/// Given a volume constraint and a direction, find the dot value of a
		/// plane normal to the direction towards which the volume would be an accurate representation of the volume.
		/// 
		/// </summary>
		/// <param name="dir"></param>
		/// <param name="volume"></param>
		public Double GetDotPositionAtVolume( SPoint3D dir, double volume, double tolerence ) {
			Func<Double, Double> func = ( dv ) => {
				return this.VolumeBelowPlane( dir, dv );
			};
			double minExt, maxExt;
			this.Bounds().GetDotExtents( dir, out minExt, out maxExt );
			// Same search as for area, with the volume below the plane rising from 0 to the total
			// volume.
			return GeometryOps.GetInverseIncreasingFunction( func, maxExt, minExt, 0d, this.Volume(), volume, tolerence, tolerence );
		}

		/// <summary>
		/// Get a 2D surface object that is the area of this object intersected with a 3D plane so that the area
		/// of the result is the specified value
		/// </summary>
		/// <returns></returns>
		public virtual Geometry ExtractVolumePortion( SPoint3D dir, double volume, double tolerence ) {
			double px = this.GetDotPositionAtVolume( dir, volume, tolerence );
			if ( double.IsNaN( px ) ) {
				return null;
			} else {
				return this.ClipPlane( dir, px );
			}
		}

		/// <summary>
		/// Get the range of dot products of the vertices of this object with a direction
		/// </summary>
		/// <returns></returns>
		public BoundingBox1D DotRange( SPoint3D dir ) {
			// Starts at the opposite extremes, so a shape with no vertices returns min = MaxValue
			// and max = MinValue.
			double minv = double.MaxValue;
			double maxv = double.MinValue;
			IVertexEnumerable ive = this as IVertexEnumerable;
			if ( ive != null ) {
				foreach ( SPoint3D sp in ive.Vertices ) {
					double d = sp.Dot( dir );
					if ( d < minv ) {
						minv = d;
					}
					if ( d > maxv ) {
						maxv = d;
					}
				}
			} else {
				IVertexEnumerable2D ive2 = this as IVertexEnumerable2D;
				if ( ive2 != null ) {
					// For 2D shapes the direction is projected to 2D before the dot product, so
					// its Z part is ignored.
					SPoint2D dir2 = dir.Project();
					foreach ( SPoint2D sp in ive2.Vertices2D ) {
						double d = sp.Dot( dir2 );
						if ( d < minv ) {
							minv = d;
						}
						if ( d > maxv ) {
							maxv = d;
						}
					}
				}
			}
		
			return new BoundingBox1D( minv, maxv ); 
		}
		#endregion ON_SURFACE_COMMMANDS
		#region DATA_EXTRACTIONS
		/// <summary>
		/// Get the data associated with this geometry
		/// </summary>
		/// <returns></returns>
		public DataRow GetData(){
			// The field data lives in the Tag of the unwrapped object, as a DataRow. Any other Tag
			// type gives null.
			return BaseObject().Tag as DataRow;
		}

		/// <summary>
		/// Get the value, if available, of a field
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public object GetValue( object fieldName ) {
			// With no data row the result is null. A database null is also returned as null, and a
			// missing column name lets DataRow throw.
			object o = GetData()?[fieldName.ToString()];
			if ( o == DBNull.Value ) {
				return null;
			}
			return o;
		}

		/// <summary>
		/// Get a value as a double if it is available
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public double? GetDoubleValue( object fieldName ) {
			object o = GetData()?[fieldName.ToString()];
			if ( o == null || o == DBNull.Value ) {
				return null;
			} else {
				return Convert.ToDouble( o );
			}
		}

		/// <summary>
		/// String value
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public string GetStringValue( object fieldName ) {
			object o = GetData()?[fieldName.ToString()];
			if ( o == null || o == DBNull.Value ) {
				return null;
			} else {
				return o.ToString();
			}
		}

		/// <summary>
		/// get the max double value for a field value
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public double? GetMaxDoubleValue( object[] fieldNames ) {
			double? maxvalue = null;
			foreach ( object s in fieldNames ) {
				double? d = GetDoubleValue( s );
				// Fields with no value are skipped. When none of the fields has a value, the
				// result is null.
				if ( d != null ) {
					if ( maxvalue == null ) {
						maxvalue = d;
					} else if ( d.Value > maxvalue.Value ) {
						maxvalue = d;
					}
				}
			}
			return maxvalue;
		}

		/// <summary>
		/// get the max double value for a field value
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public double? GetMaxDoubleValue( string[] fieldNames ) {
			double? maxvalue = null;
			foreach ( string s in fieldNames ) {
				double? d = GetDoubleValue( s );
				if ( d != null ) {
					if ( maxvalue == null ) {
						maxvalue = d;
					} else if ( d.Value > maxvalue.Value ) {
						maxvalue = d;
					}
				}
			}
			return maxvalue;
		}


		/// <summary>
		/// get the field name of the max double value for a field value
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public string GetMaxDoubleField( string[] fieldNames ) {
			double? d, maxvalue = null;
			string maxname = null;
			foreach ( string s in fieldNames ) {
				d = GetDoubleValue( s );
				if ( d != null ) {
					if ( maxvalue == null ) {
						maxvalue = d;
						maxname = s.ToString();
					} else if ( d.Value > maxvalue.Value ) {
						maxvalue = d;
						maxname = s.ToString();
					}
				}
			}
			return maxname;
		}

		/// <summary>
		/// get the field name of the max double value for a field value
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public string GetMaxDoubleField( object[] fieldNames ) {
			double? d, maxvalue = null;
			string maxname = null;
			foreach ( object s in fieldNames ) {
				d = GetDoubleValue( s );
				if ( d != null ) {
					if ( maxvalue == null ) {
						maxvalue = d;
						maxname = s.ToString();
					} else if ( d.Value > maxvalue.Value ) {
						maxvalue = d;
						maxname = s.ToString();
					}
				}
			}
			return maxname;
		}

		/// <summary>
		/// get the field name of the max double value for a list of field values
		/// </summary>
		/// <param name="fieldRenames">a,b,renameas,c,d,renameas2</param>
		/// <returns></returns>
		public string GetMaxDoubleFieldRename( object[] fieldRenames ) {
			double? maxvalue = null;
			string maxname = null;
			// Items are taken in pairs: a field name followed by the name to report. Fields [a, x,
			// b, y] report x or y. With an odd count, the last field is reported under its own
			// name.
			for ( int i = 0; i < fieldRenames.Length; i += 2 ) {
				object fieldName = fieldRenames[i];
				double? d = GetDoubleValue( fieldName );
				object renamed = i < fieldRenames.Length - 1 ? fieldRenames[i + 1] : fieldName;
				if ( d != null ) {
					if ( maxvalue == null ) {
						maxvalue = d;
						maxname = renamed.ToString();
					} else if ( d.Value > maxvalue.Value ) {
						maxvalue = d;
						maxname = renamed.ToString();
					}
				}
			}
			return maxname;
		}

		/// <summary>
		/// get the min double value for a field value
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public double? GetMinDoubleValue( object[] fieldNames ) {
			double? minvalue = null;
			foreach ( object s in fieldNames ) {
				double? d = GetDoubleValue( s );
				if (d != null) {
					if ( minvalue == null ) {
						minvalue = d;
					} else if ( d.Value < minvalue.Value ) {
						minvalue = d;
					}
				}
			}
			return minvalue;
		}

		/// <summary>
		/// get the field name of the min double value for a list of field values
		/// </summary>
		/// <param name="fieldRenames">a,b,renameas,c,d,renameas2</param>
		/// <returns></returns>
		public string GetMinDoubleFieldRename( object[] fieldRenames ) {
			double? minvalue = null;
			string minname = null;
			for ( int i = 0; i < fieldRenames.Length; i += 2 ) {
				object fieldName = fieldRenames[i];
				double? d = GetDoubleValue( fieldName );
				object renamed = i < fieldRenames.Length - 1 ? fieldRenames[i + 1] : fieldName;
				if ( d != null ) {
					if ( minvalue == null ) {
						minvalue = d;
						minname = renamed.ToString();
					} else if ( d.Value < minvalue.Value ) {
						minvalue = d;
						minname = renamed.ToString();
					}
				}
			}
			return minname;
		}

		/// <summary>
		/// get the field name of the min double value for a field value
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		public string GetMinDoubleField( object[] fieldNames ) {
			double? d, minvalue = null;
			string minname = null;
			foreach ( object s in fieldNames ) {
				d = GetDoubleValue( s );
				if ( d != null ) {
					if ( minvalue == null ) {
						minvalue = d;
						minname = s.ToString();
					} else if ( d.Value < minvalue.Value ) {
						minvalue = d;
						minname = s.ToString();
					}
				}
			}
			return minname;
		}

		#endregion DATA_EXTRACTIONS

		/// <summary>
		/// WebGL primitive types
		/// </summary>
		public enum GLenum : int {
			/// <summary>
			/// Values follow the WebGL drawing mode constants, so they must not be renumbered.
			/// </summary>
			POINTS = 0,
			LINES = 1,
			LINE_LOOP = 2,
			LINE_STRIP = 3,
			TRIANGLES = 4,
			TRIANGLE_STRIP = 5,
			TRIANGLE_FAN = 6,
		}
	}

}
