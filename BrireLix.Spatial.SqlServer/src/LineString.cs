/*
 * Holds an ordered list of 2D vertices and implements the geometry operations for a line on top of
 * it: measurements, text and binary persistence, coordinate transforms, boolean and topological
 * operators, buffering, half-plane clipping and distance-along queries. Most spatial work follows
 * one pattern. An EdgeIndexer2D is built over the joined projected bounds, this line's edges are
 * added with tag 0 and the other geometry's with tag 1, and the indexer is then asked for
 * intersections, splits or interaction scores. Newly built results usually pass through MakeSame.
 * Methods that rewrite coordinates, such as ReadOGC, FromString and the in-place transforms, call
 * MakeDirty afterwards. RightTraversalCount leaves a boundary flag in instance state that
 * PointInside reads straight after, so the two must run in that order.
 */
using System;
using System.Collections.Generic;
using ClipperLib;
using System.Text;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Represents a series of coordinates along a curve or within a polygon
	/// </summary>
	[Serializable]
	public sealed partial class LineString : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IVertexSnapable
	{
		#region Member variables

		/// <summary>
		/// Set by RightTraversalCount when any edge crossing falls within TOLERANCE2D of the query
		/// point. It only describes the most recent call and is read by PointInside immediately
		/// after that call.
		/// </summary>
		bool _HitBoundary;
		/// <summary>
		/// Vertex order defines the curve, and the line counts as closed when the first and last
		/// entries are equal. The field is public and is read directly everywhere; SegmentInPlace
		/// and CanonicalForm replace the whole list instead of editing it.
		/// </summary>
		public Point2DList LineVertices = new Point2DList();

		#endregion
		#region Constructors

		public LineString()
		{
		}

		public LineString( params SPoint2D[] pts )
		{
			// AddRange bypasses Add, so repeated consecutive points are kept as given.
			LineVertices.AddRange( pts );
		}

		public LineString( params Point[] pts )
		{
			// Only each Point's _Point coordinates are copied in.
			foreach ( var pt in pts )
				LineVertices.Add( pt._Point );
		}

		public LineString( double[][] verts )
		{
			// Each inner array supplies X at index 0 and Y at index 1, and any further entries are
			// ignored; ToArrays produces this same shape.
			foreach ( double[] pt in verts )
				LineVertices.Add( new SPoint2D( pt[ 0 ], pt[ 1 ] ) );
		}

		public LineString( double x1, double y1, double x2, double y2 )
		{
			// Builds a single two-vertex segment from (x1,y1) to (x2,y2).
			LineVertices.Add( new SPoint2D( x1, y1 ) );
			LineVertices.Add( new SPoint2D( x2, y2 ) );
		}

		#endregion
		#region Intrinsic properties

		public override int Dimension
		{
			get
			{
				// A single vertex or an empty list reports dimension 0; two or more vertices
				// report 1.
				return LineVertices.Count > 1 ? 1 : 0;
			}
		}

		public override int IsEmpty()
		{
			return IsNull ? 1 : 0;
		}

		public override int IsSimple()
		{
			// Reports 1 when the edge index finds no self-intersection and 0 otherwise, so
			// IsSimple costs one full edge indexing pass.
			return SelfIntersects() ? 0 : 1;
		}

		/// <returns>The perimeter of the 2D footprint of the feature</returns>
		public override double Length()
		{
			// Sums the distances between consecutive vertices; with zero or one vertex the loop
			// never runs and 0 is returned. Example: (0,0),(3,4),(3,10) gives 5 + 6 = 11.
			double len = 0;
			for ( int i = 0; i < VertexCount - 1; i++ )
				len += this[ i ].DistanceTo( this[ i + 1 ] );
			return len;
		}

		public override Geometry StartPoint()
		{
			// Index 0 is read without a count check, so an empty line throws here; EndPoint
			// behaves the same way.
			return MakeSame( new Point( LineVertices[ 0 ] ) );
		}

		public override Geometry EndPoint()
		{
			return MakeSame( new Point( LineVertices[ LineVertices.Count - 1 ] ) );
		}

		public override int IsClosed()
		{
			// Uses exact equality of the end vertices, unlike CloseInPlace, which compares within
			// TOLERANCE2D.
			if ( LineVertices.Count > 1 && LineVertices[ 0 ] == LineVertices[ LineVertices.Count - 1 ] )
				return 1;
			return 0;
		}

		public override int IsRing()
		{
			if ( IsClosed() == 0 )
				return 0;
			// The indexer covers the projected bounds and is sized by the vertex count.
			EdgeIndexer2D eix = new EdgeIndexer2D( Bounds().Project(), LineVertices.Count );
			for ( int i = 0; i < LineVertices.Count - 1; i++ )
				eix.Add( LineVertices[ i ], LineVertices[ i + 1 ], 0 ).SequenceNumber = i;
			// The range 0 to Count-2 spans every sequence number assigned above, from the first
			// edge to the closing edge.
			if ( eix.GetSelfIntersections( 0, LineVertices.Count - 2 ).Count > 0 )
				return 0;
			return 1;
		}

		public bool SelfIntersects()
		{
			EdgeIndexer2D eix = new EdgeIndexer2D( Bounds().Project(), LineVertices.Count );
			// AddEdgesTo assigns the same tag and sequence numbers as the explicit loop in IsRing.
			AddEdgesTo( eix, 0 );
			return eix.GetSelfIntersections( 0, LineVertices.Count ).Count > 0;
		}

		/// <summary>
		/// Split a line string with another line string
		/// </summary>
		public override Geometry SplitWithLinestring( Geometry geo )
		{
			// Accepts a MultiLineString directly, or wraps a single LineString so that both cases
			// share one path.
			MultiLineString geomls = geo.BaseObject() as MultiLineString;
			if ( geomls == null && geo as LineString != null )
				geomls = new MultiLineString( new[] { (LineString)geo } );
			if ( geomls == null )
				throw new SpatialVUException( "SplitWithLineString expects a LineString or MultiLineString as parameter" );
			var bnds = Bounds();
			// Disjoint bounds return null rather than an empty geometry, and so does the case
			// below where no split happens.
			if ( !bnds.Intersects( geomls.Bounds() ) )
				return null;
			bnds = Bounds();
			bnds = bnds.Union( geomls.Bounds() );
			// The index must span both geometries' bounds, because the edges of both are added to
			// it.
			EdgeIndexer2D eix = new EdgeIndexer2D( bnds.Project(), VertexCount + geomls.VertexCount );
			AddEdgesTo( eix, 0 );
			// The splitter's edges carry tag 1 so that they stay distinguishable from this line's
			// tag-0 edges after splitting.
			geomls.IndexEdges( eix, 1 );
			if ( eix.SplitAtIntersections( false ) == 0 )
				return null;
		
			// Need to mark all the segments that belong to 'this' as included
			foreach ( EdgeIndexer2D.Edge2D edge in eix.Edges )
				if ( edge.Index == 0 )
					edge.Included = true;
			// BuildLinesFromEdges collects lines from the indexer's edges into res; the Included
			// flags set just above mark this line's edges.
			List<LineString> res = new List<LineString>();
			MultiLineString.BuildLinesFromEdges( eix, res, true );
			MultiLineString mls = new MultiLineString();
			foreach ( LineString linestring in res )
				mls.Add( linestring );
			return MakeSame( mls );
		}

		public override GeometryTypeCode GeometryCode
		{
			get
			{
				return GeometryTypeCode.LINESTRING;
			}
		}

		#endregion
		#region Transformations

		public override Geometry Clone()
		{
			// Copies the vertices into a new line through the params constructor, so later edits
			// to the clone leave this line unchanged.
			return MakeSame( new LineString( LineVertices.ToArray() ) );
		}

		public override Geometry Close()
		{
			// Works on a clone, so Close never modifies the original.
			var res = Clone() as LineString;
			res.CloseInPlace();
			return res;
		}

		public void CloseInPlace()
		{
			// Appends the first vertex only when there are at least two vertices and the ends
			// differ by more than TOLERANCE2D. Example: (0,0),(1,0),(1,1) becomes
			// (0,0),(1,0),(1,1),(0,0), while a line that already ends back at (0,0) is left alone.
			if ( VertexCount > 1 )
				if ( !LineVertices[ 0 ].PracticallyEqual( LineVertices[ VertexCount - 1 ], Parameters.TheParameters.TOLERANCE2D ) )
					LineVertices.Add( LineVertices[ 0 ] );				
		}

		public override void FilterDistanceInPlace( double tolerance )
		{
			// The filtered points are copied into a list before Clear, so they are fully read from
			// LineVertices before that source is emptied.
			var filteredpoints = new List<SPoint2D>( GeometryOps.FilterDistance( LineVertices, tolerance ) );
			LineVertices.Clear();
			LineVertices.AddRange( filteredpoints );
		}

		/// <summary>
		/// Returns the curve's signed distance to a given point
		/// </summary>
		/// <returns>A negative value if the point is to the left</returns>
		public double PointSide( SPoint2D pt )
		{		
			int count = LineVertices.Count;
			// A side cannot be determined without at least one segment.
			if ( count <= 1 )
				return 0;
			SPoint2D prev = LineVertices[ 0 ];

			SPoint2D nearestP1 = new SPoint2D();
			SPoint2D nearestP2 = new SPoint2D();
			double mindist = Double.MaxValue;
			for ( int i = 1; i < count; i++ ) {
				var pnt = LineVertices[ i ];
				// Squared distances are enough for choosing the minimum. The strict comparison
				// keeps the earliest segment when two are equally near.
				double dist = GeometryOps.SquareDistanceFromPointToLineSegment( pt, prev, pnt );
				if ( dist < mindist ) {
					mindist = dist;
					nearestP1 = prev;
					nearestP2 = pnt;
				}
				prev = pnt;
			}
			// The * operator is the 2D cross product, as in SignedArea, so the magnitude is the
			// distance times the segment length. Example: nearest segment (0,0)-(2,0) and pt (1,1)
			// give (1,1)×(2,0) = 1·0 − 1·2 = −2, negative for a point on the left.
			return ( pt - nearestP1 ) * ( nearestP2 - nearestP1 );
		}

		#endregion
		#region Persistence

		public override void Read( BinaryReader rr )
		{
			OGCBinaryReader r = new OGCBinaryReader( rr, false );
			// The body is read first and the attributes second; Write uses the same order, so the
			// two methods must change together.
			ReadOGC( r );
			r.ReadAttributes( this );
		}

		public override void ReadOGC( OGCBinaryReader r )
		{
			// The stored type code is checked before anything else is read.
			r.ExpectGeometryTypeCode( GeometryCode );
			int cnt = r.ReadInt32();
			// A negative count is rejected and a zero count yields an empty line. The existing
			// vertices are only cleared after this check, so a bad count leaves them intact.
			if ( cnt < 0 )
				throw new SpatialVUException( "Invalid vertex count in linestring representation" );
			LineVertices.Clear();
			for ( int i = 0; i < cnt; i++ ) {
				SPoint2D pago = new SPoint2D();  // Create a temp PAGO
				pago.Read( r );        // Read the PAGO from the stream
				LineVertices.Add( pago );  // Add the PAGO to the list
			}
			// Marks the geometry dirty because its coordinates were replaced wholesale.
			MakeDirty();
		}

		public override void Write( BinaryWriter ww )
		{
			OGCBinaryWriter w = new OGCBinaryWriter( ww );
			WriteOGC( w );
			w.WriteAttributes( this );
		}

		public override void WriteOGC( OGCBinaryWriter w )
		{
			// Writes the layout ReadOGC expects: type code, vertex count, then each vertex in
			// order.
			w.WriteGeometryTypeCode( GeometryCode );
			w.Write( VertexCount );
			for ( int i = 0; i < VertexCount; i++ )
				LineVertices[ i ].Write( w );
		}

		/// <summary>
		/// An empty vertex list is the null state, and IsEmpty reports from it.
		/// </summary>
		public override bool IsNull { get { return LineVertices.Count == 0; } }

		public override void FromString( StringParser sp )
		{
			// The text must begin with the geometry type keyword followed by an opening
			// parenthesis.
			if ( !sp.PassGeoCode( GeometryType ) )
				throw new SpatialVUException( "Expected '" + GeometryType + "' in linestring representation" );
			if ( !sp.Pass( "(" ) )
				throw new SpatialVUException( "Expected '(' after '" + GeometryType + "' in linestring representation" );
			LineVertices.Clear();
			do {
				SPoint2D ptv = new SPoint2D();
				// A failed point read straight after the parenthesis is taken as an empty line
				// such as TYPE(). A failure after a comma throws instead.
				if ( !ptv.FromString(sp) ) {
					if ( LineVertices.Count == 0 )
						break;	// Must be an empty linestring
					else
						throw new SpatialVUException( "Expected point in linestring representation" );
				}
				// Add drops exact consecutive duplicates, so "0 0,0 0,1 1" yields two vertices.
				Add( ptv );
			}
			while ( sp.Pass( "," ) );
			// The closing parenthesis is required even for an empty line.
			if ( !sp.Pass( ")" ) )
				throw new SpatialVUException( "Expected ')' at end of linestring representation" );
			MakeDirty();
		}

		public override void ToStringBuilder( StringBuilder sb )
		{
			// Writes the keyword, then the vertices separated by commas with a space between each
			// vertex's coordinates, mirroring what FromString reads back.
			sb.Append( GeometryType + "(" );
			for ( int i = 0; i < LineVertices.Count; i++ ) {
				if ( i > 0 )
					sb.Append( ',' );
				LineVertices[ i ].ToStringBuilder( sb, " " );
			}
			sb.Append( ')' );
		}

		public override int NumPoints()
		{
			return LineVertices.Count;
		}

		public override Geometry PointN( int n )
		{
			// The index is one-based: n = 1 returns the first vertex. Unlike StartPoint, the
			// result does not pass through MakeSame.
			return new Point( LineVertices[ n - 1 ] );
		}

		public static LineString Parse( string s )
		{
			// Malformed text raises the SpatialVUException thrown by FromString.
			var sp = new StringParser( s );
			var ls = new LineString();
			ls.FromString( sp );
			return ls;
		}

		public static LineString Null
		{
			get
			{
				// A new empty instance is returned on every access, so callers may modify it
				// freely.
				return new LineString();
			}
		}

		public override bool ComputeBounds()
		{			
			// Bounds are rebuilt from nothing; each vertex is projected to 3D and merged in, and
			// false means there were no vertices.
			_Bounds.Empty = true;
			for ( int i = 0; i < LineVertices.Count; i++ )
				_Bounds.UnionWithSPoint3D( LineVertices[i].Project3D() );
			return !_Bounds.Empty;
		}

		public override bool Hook( double px, double py, PerspectiveTransform tx, double tolerance, HookList list )
		{
			// Hidden or unselectable geometries and empty lines never produce a hook.
			if ( !Visible || !Selectable )
				return false;
			if ( LineVertices.Count == 0 )
				return false;
			SPoint2D c = LineVertices[ 0 ];
			// The first vertex is projected to 3D and then transformed by tx before any hit
			// testing.
			SPoint3D a = c.Project3D();
			tx.ApplyRef( ref a );
			double dist = 0;
			if ( LineVertices.Count == 1 ) {
				// A single vertex is tested as a zero-length segment from a to a.
				if ( GeometryOps.HookLine( a, a, px, py, tolerance, ref dist ) ) {
					list.Add( new HookDescriptor( this, a.Z, LineVertices[ 0 ].Project3D() ) { Lambda = dist } );
					return true;
				}
				return false;
			}

			SPoint3D b = new SPoint3D();
			bool rc = false;
			for ( int i = 0; i < LineVertices.Count - 1; i++ ) {
				// Sliding window: b takes the previously transformed vertex and a the next one, so
				// each vertex is transformed only once.
				b.Assign( a );
				a.Assign( LineVertices[ i + 1 ].Project3D() );
				tx.ApplyRef( ref a );
				if ( GeometryOps.HookLine( b, a, px, py, tolerance, ref dist ) ) {
					// The depth is interpolated at parameter dist along the transformed segment. A
					// hit only counts when that depth lies between 0 and 1.
					double tp = ( b + ( a - b ) * dist ).Z;
					if ( tp >= 0.0 && tp <= 1.0 ) {
						rc = true;
						// The descriptor stores the segment index, the parameter and the matching
						// point on the untransformed segment. Returning here means later segments
						// are never tested once one is accepted.
						list.Add( new HookDescriptor( this, tp, LineVertices[ i ].Project3D() + ( LineVertices[ i + 1 ].Project3D() - LineVertices[ i ].Project3D() ) * dist ) { Index = i, Lambda = dist } );
						return true;
					}
				}
			}
			return rc;
		}

		#endregion
		#region Editable points

		public void Add( SPoint2D p )
		{
			// Only an exact repeat of the last vertex is skipped; AddForce appends
			// unconditionally.
			if ( LineVertices.Count > 0 && p == LineVertices[ LineVertices.Count - 1 ] )
				return;		// It's an update with no change, so skip it
			LineVertices.Add( p );
		}

		public void AddForce( SPoint2D p )
		{
			LineVertices.Add( p );
		}

		/// <returns>The number of vertices in the linestring</returns>
		public override int VertexCount
		{
			get
			{
				return LineVertices.Count;			
			}
		}

		public void Insert( int index, SPoint2D p )
		{
			// Insert, RemoveAt and Clear change the list directly and do not call MakeDirty,
			// unlike the IVertexEditable methods.
			LineVertices.Insert( index, p );
		}

		public void RemoveAt( int index )
		{
			LineVertices.RemoveAt( index );
		}

		public void Clear()
		{
			LineVertices.Clear();
		}

		#endregion
		#region Area and length operators

		public double LengthIfClosed()
		{
			// With more than two vertices the closing edge from the last vertex back to the first
			// is added. Example: the open square (0,0),(1,0),(1,1),(0,1) gives 3 + 1 = 4. On an
			// already closed line that extra distance is 0.
			if ( VertexCount <= 2 )
				return Length();
			return Length() + LineVertices[ 0 ].DistanceTo( LineVertices[ VertexCount - 1 ] );
		}

		/// <returns>The enclosed area, with the sign indicating polarity</returns>
		public double SignedArea()
		{		
			double Area = 0d;
			if ( LineVertices.Count < 2 )
				return 0;
			// Fan triangulation from vertex 0: consecutive spokes are crossed, and each cross
			// product is twice one triangle's signed area. Example: the counter-clockwise unit
			// square gives 1 + 1 = 2, which halves to +1. A repeated closing vertex adds a zero
			// spoke, so open and closed rings give the same result.
			SPoint2D e1 = this[ 1 ] - this[ 0 ];
			for ( int i = 2; i < VertexCount; i++ ) 
			{
				SPoint2D e2 = this[ i ] - this[ 0 ];
				Area += e1 * e2;
				e1 = e2;
			}
			Area /= 2;     // Each sub-triangle is added twice
			return Area;
		}

		public void AreaCentroid( ref SPoint2D pt, ref double area )
		{
			// Uses the same fan from vertex 0 as SignedArea. area collects the signed triangle
			// areas, and pt collects each triangle centroid times its area without dividing.
			// Example: the unit square gives area 1 and pt (0.5,0.5), from triangles with
			// centroids (2/3,1/3) and (1/3,2/3) each weighted 0.5, so pt divided by area gives the
			// centroid.
			area = 0;
			pt = new SPoint2D( 0, 0 );
			if ( VertexCount == 0 )
				return;
			SPoint2D x = this[ 0 ];
			for ( int i = 2; i < VertexCount; i++ ) {
				SPoint2D a = this[ i ];
				SPoint2D b = this[ i - 1 ];
				SPoint2D ab = b - x;
				SPoint2D ac = a - x;
				double tra = ( ab * ac ) / 2;
				area += tra;
				SPoint2D centroid = ( x + b + a ) / 3;
				pt += centroid * tra;
			}
		}

		/// <returns>The absolute value of the enclosed area</returns>
		public override double Area()
		{			
			// The absolute value makes the result independent of the ring's orientation.
			return Math.Abs( SignedArea() );
		}

		public void Reverse()
		{			
			// Reversing leaves the extent unchanged, so no MakeDirty is needed for the bounds.
			LineVertices.Reverse();
		}

		public void AssignFrom( LineString ls )
		{
			LineVertices.Clear();
			// The elements are copied into this line's own list, so the two lines do not share a
			// list afterwards.
			LineVertices.AddRange( ls.LineVertices );
		}

		#endregion
		#region Vertex accessors

		/// <summary>
		/// Return the length weighted centre of the geometry
		/// </summary>
		public override Geometry Centroid()
		{			
			// An empty line yields a bare Geometry instead of a point.
			if ( VertexCount == 0 )
				return MakeSame( new Geometry() );
			SPoint2D res = new SPoint2D( 0, 0 );
			double t = 0.0;
			for ( int i = 0; i < VertexCount - 1; i++ ) {
				var a = this[ i ];
				var b = this[ i + 1 ];
				double d = a.DistanceTo( b );
				// Each segment contributes its midpoint weighted by its length. Example:
				// (0,0),(2,0),(2,1) gives ((1,0)·2 + (2,0.5)·1) / 3 = (4/3, 1/6).
				res += ( a + b ) * d / 2;
				t += d;
			}
			// A total length of zero, meaning all vertices coincide, falls back to the first
			// vertex.
			if ( t > 0.0 )
				res /= t;
			else
				res = this[ 0 ];
			// The result is returned as a PointZ built from the 3D projection of the 2D centroid.
			return MakeSame( new PointZ( res.Project3D() ) );
		}

		/// <summary>
		/// Get or set the vertex at the given index
		/// </summary>
		public SPoint2D this[ int index ]
		{
			get
			{
				return LineVertices[ index ];
			}
			set
			{
				// The setter writes straight into the list, without MakeDirty and without a range
				// check beyond the list's own.
				LineVertices[ index ] = value;
			}
		}

		public SPoint2D GetVertex( int index )
		{
			return this[ index ];
		}

		#endregion
		#region Topological operators

		public bool PointInside( SPoint2D pt )
		{
			// Any non-zero traversal count counts as inside, so the test is non-zero rather than
			// even-odd. A point on the boundary also counts. The boundary flag is only valid
			// because RightTraversalCount has just set it.
			if ( RightTraversalCount( pt ) != 0 || _HitBoundary )
				return true;
			return false;
		}

		/// <summary>
		/// Counts the edges that would be crossed if a line were drawn from the left to the given point.
		/// This count can be used to determine whether the point is on the right side (odd) or left 
		/// side (even) of the curve.
		/// </summary>
		/// <returns>-ve values indicate that a traversal to the right of the point is counter-clockwise
		/// (i.e. the linestring is being interpreted as a hole in a polygon), +ve values indicate
		/// that a traversal to the right of the point is clockwise (i.e. is a polygon exterior)</returns>
		public int RightTraversalCount( SPoint2D pt )
		{
			// The flag is reset on every call, so a stale boundary hit never leaks into the next
			// query.
			_HitBoundary = false;
			int res = 0;
			int count = LineVertices.Count;
			for ( int i = 0; i < count; i++ ) {
				int m;
				double r = 0;
				SPoint2D p1 = LineVertices[ i ];
				// The modulo wraps the last vertex back to the first, so the ring is treated as
				// closed even when it is not stored that way. On a stored closed ring that wrap
				// edge has zero length.
				SPoint2D p2 = LineVertices[ ( i + 1 ) % count ];
				if ( p1.X == p2.X && p1.Y == p2.Y ) continue; // Skip 0 length edges
				// HorIntersect returns this edge's contribution to the count, and through r a
				// distance that the next step compares with the tolerance to detect a boundary
				// hit.
				m = SPoint2D.HorIntersect( pt.X, pt.Y, p1.X, p1.Y, p2.X, p2.Y, ref r, Parameters.TheParameters.TOLERANCE2D );
				res += m;
				if ( !_HitBoundary && m != 0 && Math.Abs( r ) < Parameters.TheParameters.TOLERANCE2D )
					_HitBoundary = true;
			}
			return res;
		}
		
		/// <summary>
		/// Return the centroid of the first triangle of consecutive vertices that lies inside the ring
		/// </summary>
		public SPoint2D InteriorPoint()
		{
			int count = LineVertices.Count;
			for ( int i = 0; i < count; i++ ) {
				// Samples the centroid of each run of three consecutive vertices, wrapping at the
				// end, and returns the first sample that PointInside accepts. On a convex ring the
				// first sample is already inside.
				SPoint2D sample = ( LineVertices[ i ] + LineVertices[ ( i + 1 ) % count ] + LineVertices[ ( i + 2 ) % count ] ) / 3;
				if ( PointInside( sample ) )
					return sample;
			}
			return LineVertices[ 0 ];	// Desperate, but we shouldn't ever get here actually...
		}

		/// <summary>
		/// Add a line string to an EdgeIndexer instance using the proper tag number
		/// </summary>
		internal void AddEdgesTo( EdgeIndexer2D eix, int which )
		{
			// i is fixed at the last index, so j covers the Count-1 edges between consecutive
			// vertices; lines with fewer than two vertices add nothing.
			for ( int i = LineVertices.Count - 1, j = 0; j < i; j++ ) {
				EdgeIndexer2D.Edge2D e = eix.Add( LineVertices[ j ], LineVertices[ j + 1 ], which );
				// The indexer may return no edge, and the sequence number is only recorded on an
				// edge that was actually added.
				if ( e != null )
					e.SequenceNumber = j;
			}
		}

		/// <summary>
		/// Return the boundary of the linestring as a MultiPoint containing the linestring's StartPoint and EndPoint
		/// </summary>
		public override Geometry Boundary()
		{
			// For a closed line both entries are the same point; an empty line throws through
			// StartPoint.
			return new MultiPoint( StartPoint() as Point, EndPoint() as Point );
		}

		#endregion
		#region Transform overloads

		/// <summary>
		/// Transform the geometry in place in a planar fashion using the standard 2D affine transform
		/// </summary>
		/// <remarks>152-02-003, 152-03-004</remarks>
		/// <param name="tx">2D Affine transformation to apply</param>
		public override void TransformInPlace( AffineTransform tx )
		{
			// Applies the planar transform to each vertex, then marks the geometry dirty so that
			// derived data such as the bounds is recomputed.
			for ( int i = 0; i < LineVertices.Count; i++ )
				LineVertices[ i ] = tx.Apply2D( LineVertices[ i ] );
			MakeDirty();
		}

		/// <summary>
		/// Apply a planar transformation and return the result as new geometry
		/// </summary>
		/// <remarks>152-02-003, 152-03-004</remarks>
		/// <param name="tx">The 2D affine transform to apply</param>
		/// <returns>The transformed geometry</returns>
		public override Geometry Transform( AffineTransform tx )
		{
			// The clone is transformed, so the original stays untouched.
			Geometry ls = Clone();
			ls.TransformInPlace( tx );
			return ls.BaseObject();
		}
		#endregion
		#region Geometric operators and operations

		// Boolean operations

		/// <returns>The geometrical intersection of this geometry with a second geometry</returns>
		public override Geometry Intersection( Geometry rhs )
		{
			// The other geometry is brought into this line's SRID before any bounds or edges are
			// compared.
			rhs = rhs.TransformCoordinates( SRID );
			var bnds = Bounds();
			// Disjoint bounds short-circuit to an empty Geometry.
			if ( !bnds.Intersects( rhs.Bounds() ) )
				return MakeSame( new Geometry() );

			if ( rhs.GetType() == typeof( Polygon ) )
				return ( rhs as Polygon ).BooleanOperation( this, true );
			else if ( rhs.GetType() == typeof( MultiPolygon ) )
				return ( rhs as MultiPolygon ).BooleanOperation( this, true );

			if ( rhs.GetType() == typeof( LineString ) ) {
				bnds = Bounds();
				bnds = bnds.Union( rhs.Bounds() );
				EdgeIndexer2D eix = new EdgeIndexer2D( bnds.Project(), VertexCount + rhs.VertexCount );
				LineString ls = rhs as LineString;
				// The crossings between the two edge sets are returned as a MultiPoint.
				AddEdgesTo( eix, 0 );
				ls.AddEdgesTo( eix, 1 );
				MultiPoint mp = new MultiPoint();
				mp.AddPoints( eix.GetIntersections() );
				return MakeSame( mp );
			}

			else if ( rhs.GetType() == typeof( MultiLineString ) ) {
				MultiLineString mls = rhs as MultiLineString;
				bnds = Bounds();
				bnds = bnds.Union( rhs.Bounds() );
				EdgeIndexer2D eix = new EdgeIndexer2D( bnds.Project(), VertexCount + rhs.VertexCount );
				AddEdgesTo( eix, 0 );
				mls.IndexEdges( eix, 1 );
				MultiPoint mp = new MultiPoint();
				mp.AddPoints( eix.GetIntersections() );
				return MakeSame( mp );
			}

			else if ( rhs.GetType() != typeof( MultiPoint ) && rhs.GetType() != typeof( Point ) && rhs.GetType() == typeof( Arc ) ) {
				bnds = Bounds();
				bnds = bnds.Union( rhs.Bounds() );
				EdgeIndexer2D eix = new EdgeIndexer2D( bnds.Project(), VertexCount + rhs.VertexCount );
				Arc ls = rhs as Arc;
				// The arc is first converted to a LineString so that it can be indexed like any
				// other line.
				AddEdgesTo( eix, 0 );
				( ls.ToLineString() as LineString ).AddEdgesTo( eix, 1 );
				MultiPoint mp = new MultiPoint();
				mp.AddPoints( eix.GetIntersections() );
				return MakeSame( mp );
			}
			
			// Types with no branch above yield an empty LineString.
			return MakeSame( new LineString() );
		}

		public override Geometry Difference( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( SRID );

			// Only polygonal geometries can remove part of a line; for any other type an unchanged
			// copy is returned.
			if ( rhs.GetType() == typeof( Polygon ) )
				return ( rhs as Polygon ).BooleanOperation( this, false );
			else if ( rhs.GetType() == typeof( MultiPolygon ) )
				return ( rhs as MultiPolygon ).BooleanOperation( this, false );
			return Clone();
		}

		public override Geometry Union( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( SRID );

			if ( rhs.GetType() == typeof( Polygon ) )
				return ( rhs as Polygon ).Union( this );
			else if ( rhs.GetType() == typeof( MultiPolygon ) )
				return ( rhs as MultiPolygon ).Union( this );
			else if ( rhs.GetType() == typeof( LineString ) )
				return new MultiLineString( Clone() as LineString, rhs.Clone() as LineString );
			else if ( rhs.GetType() == typeof( MultiLineString ) ) {
				// The MultiLineString is cloned before this line is appended, so the caller's
				// geometry is not modified.
				var res = ( rhs as MultiLineString ).Clone() as MultiLineString;
				res.Add( Clone() );
				return MakeSame( res );
			}
			// Other types are kept side by side in a GeometryCollection.
			return MakeSame( new GeometryCollection( Clone(), rhs.Clone() ) );
		}

		public override Geometry SymmetricDifference( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( SRID );

			// Cannot separate closed linestrings from polygons
			if ( rhs.GetType() == typeof( Polygon ) )
				return ( rhs as Polygon ).SymmetricDifference( this );
			else if ( rhs.GetType() == typeof( MultiPolygon ) )
				return ( rhs as MultiPolygon ).SymmetricDifference( this );
			// For non-polygonal geometries the symmetric difference falls back to Union.
			return Union( rhs );
		}

		// Buffer

		public override Geometry Buffer( double d )
		{
			// Clipper works on integer coordinates, so the line is filtered at d/10 and then
			// mapped into integer space over the projected bounds.
			BoundingBox2D bnds = Bounds().Project();
			List<List<IntPoint>> subject = new List<List<IntPoint>>();
			subject.Add( bnds.MapLong( FilterDistance( d / 10 ) as LineString, true ) );
			// ClipperOffset takes a miter limit of 2 and an arc tolerance of 0.25. Open-butt ends
			// make the buffer stop flat at both line endpoints.
			ClipperOffset co = new ClipperOffset( 2, 0.25 );
			co.AddPaths( subject, JoinType.jtMiter, EndType.etOpenButt );
			List<List<IntPoint>> solution = new List<List<IntPoint>>();
			// The buffer distance is mapped with the same integer scaling as the coordinates.
			co.Execute( ref solution, bnds.MapLong( d ) );

			MultiPolygon res = new MultiPolygon();
			Polygon p = null;
			for ( int i = 0; i < (int)solution.Count; i++ ) {
				// Contours with positive orientation start a new polygon, and the others become
				// holes of the latest one. A hole that arrives before any outer contour throws.
				if ( Clipper.Orientation( solution[ i ] ) ) {
					p = new Polygon();
					res.Add( p );
					p.SetExteriorRing( bnds.UnMapLong( solution[ i ] ) );
				} else {
					if ( p == null )
						throw new SpatialVUException( "Expected first poly to be anticlockwise in buffer result" );
					p._InteriorRings.Add( bnds.UnMapLong( solution[ i ] ) );
				}
			}
			// A single polygon is returned on its own instead of wrapped in a MultiPolygon.
			if ( res.Count == 1 )
				return MakeSame( res[ 0 ] );
			return MakeSame( res );
		}
		public override Geometry ConvexHull()
		{			
			Geometry p = GeometryOps.ConvexHullAsPolyFromEnumerator( Vertices2D, 0, 6 );
			return MakeSame( p );
		}

		// Relational
		public override int Equals( Geometry rhs )
		{
			// A zero from the base check means not equal, so no canonical comparison is attempted.
			if ( base.Equals( rhs ) == 0 )
				return 0;
			rhs = rhs.TransformCoordinates( SRID );
			LineString ls = rhs as LineString;
			// A raw vertex count mismatch rejects the pair early. The counts are checked again
			// after canonicalising, because filtering can drop vertices.
			if ( ls.VertexCount != VertexCount )
				return 0;
			ls = ls.CanonicalForm();	// Will work whether or not the line is closed, 
										// and will account for different directionalities of line strings
			LineString t = CanonicalForm();
			if ( t.VertexCount != ls.VertexCount )
				return 0;
			// Each canonical vertex must lie within TOLERANCE2D of its partner.
			for ( int i = 0; i < ls.VertexCount; i++ ) {
				if ( t[ i ].DistanceTo( ls[ i ] ) > Parameters.TheParameters.TOLERANCE2D )
					return 0;
			}
			return 1;
		}

		public override int Disjoint( Geometry rhs )
		{
			// Disjoint, Touches, Within, Overlaps, Crosses, Contains and Relate all defer to the
			// Geometry base implementation unchanged.
			return base.Disjoint( rhs );
		}

		public override int Touches( Geometry rhs )
		{
			return base.Touches( rhs );
		}

		public override int Within( Geometry rhs )
		{
			return base.Within( rhs );
		}

		public override int Overlaps( Geometry rhs )
		{
			return base.Overlaps( rhs );
		}

		public override int Crosses( Geometry rhs )
		{
			return base.Crosses( rhs );
		}

		public override int Intersects( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( SRID );
			// Polygonal and BlockZ geometries are asked to test against this line, so the
			// polygon-aware logic runs on their side.
			if ( rhs.GetType() == typeof( Polygon ) )
				return ( rhs as Polygon ).Intersects( this );
			else if ( rhs.GetType() == typeof( BlockZ ) )
				return rhs.ToSurface().Intersects( this );
			else if ( rhs.GetType() == typeof( MultiPolygon ) )
				return ( rhs as MultiPolygon ).Intersects( this );
			else if ( rhs.GetType() == typeof( LineString ) ) {
				BoundingBox bnds = Bounds();
				// The bounds test rejects far-apart lines before any edges are indexed.
				if ( !bnds.Intersects( rhs.Bounds() ) )
					return 0;
				LineString ls = rhs as LineString;
				bnds = Bounds();
				bnds = bnds.Union( rhs.Bounds() );
				var eix = new EdgeIndexer2D( bnds.Project(), VertexCount + rhs.VertexCount );
				AddEdgesTo( eix, 0 );
				ls.AddEdgesTo( eix, 1 );
				// Reports 1 as soon as the indexer finds any crossing between the tag-0 and tag-1
				// edges.
				return eix.Intersects() ? 1 : 0;
			} else if ( rhs.GetType() == typeof( MultiLineString ) ) {
				BoundingBox bnds = Bounds();
				if ( !bnds.Intersects( rhs.Bounds() ) )
					return 0;
				MultiLineString mls = rhs as MultiLineString;
				bnds = Bounds();
				bnds = bnds.Union( rhs.Bounds() );
				var eix = new EdgeIndexer2D( bnds.Project(), VertexCount + rhs.VertexCount );
				AddEdgesTo( eix, 0 );
				mls.IndexEdges( eix, 1 );
				return eix.Intersects() ? 1 : 0;
			} else
				return rhs.Intersects( this );
		}
				
		public override int Contains( Geometry rhs )
		{
			return base.Contains( rhs );
		}

		// General topological operator - returns the string representation of the DE9IM
		public override int Relate( Geometry rhs, string patternMatrix )
		{
			return base.Relate( rhs, patternMatrix );
		}

		// General topological operator - returns the string representation of the DE9IM
		public override string Relation( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( SRID );
			BoundingBox bnds = Bounds();
			// Geometries with disjoint bounds are handled by HandleDisjointRelation without
			// building an index.
			if ( !bnds.Intersects( rhs.Bounds() ) )
				return HandleDisjointRelation( rhs );
			if ( rhs.GetType() == typeof( Arc ) )
				return Relation( ( rhs as Arc ).ToLineString() );			
			else if ( rhs.GetType() == typeof( LineString ) ) {
				var rhs2 = rhs as LineString;
				bnds = Bounds();
				bnds = bnds.Union( rhs.Bounds() );
				var eix = new EdgeIndexer2D( bnds.Project(), VertexCount + rhs.VertexCount );
				AddEdgesTo( eix, 0 );
				rhs2.AddEdgesTo( eix, 1 );
				int iScore, bScore, eScore;
				// EdgeInteraction yields three dimension scores, which fill the interior-interior,
				// interior-exterior and exterior-interior cells below.
				eix.EdgeInteraction( out iScore, out bScore, out eScore );

				var res = new GeometryRelation( "" );

				// Rows describe this line's interior, boundary and exterior, and columns describe
				// the other line's. The boundary cells are fixed values, and exterior-exterior is
				// always 2.
				res[ GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior ] = GeometryRelation.DimensionToChar( iScore );
				res[ GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary ] = GeometryRelation.DimensionToChar( -1 );
				res[ GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior ] = GeometryRelation.DimensionToChar( bScore );

				res[ GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior ] = GeometryRelation.DimensionToChar( -1 );
				res[ GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary ] = GeometryRelation.DimensionToChar( -1 );
				res[ GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior ] = GeometryRelation.DimensionToChar( 0 );

				res[ GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior ] = GeometryRelation.DimensionToChar( eScore );
				res[ GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary ] = GeometryRelation.DimensionToChar( 0 );
				res[ GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior ] = GeometryRelation.DimensionToChar( 2 );

				return res.ToString();
			} else if ( rhs.GetType() == typeof( MultiLineString ) ) {
				// Starts from an all-F matrix and folds in each member line's relation with
				// UnionWith.
				var res = new GeometryRelation( "FFFFFFFFF" );
				foreach ( var ls in ( rhs as MultiLineString )._Objects )
					res.UnionWith( new GeometryRelation( Relation( ls ) ) );
				return res.ToString();
			} else if ( rhs.GetType() == typeof( Polygon ) ) {
				// The polygon computes the relation with itself as the first operand, so the
				// matrix is transposed to put this line first.
				var rel = new GeometryRelation( ( rhs as Polygon ).Relation( this ) );
				return rel.Transpose().ToString();
			} else if ( rhs.GetType() == typeof( MultiPolygon ) ) {
				var res = new GeometryRelation( "FFFFFFFFF" );
				foreach ( var ply in ( rhs as MultiPolygon )._Objects )
					res.UnionWith( new GeometryRelation( Relation( ply ) ) );
				return res.ToString();
			} else if ( rhs.GetType() == typeof( Point ) ) {
				var rhs2 = rhs as Point;
				bnds = Bounds();
				// Only this line's edges are indexed, and PointOnLines then tests whether the
				// point lies on one of them.
				var eix = new EdgeIndexer2D( bnds.Project(), VertexCount + rhs.VertexCount );
				AddEdgesTo( eix, 0 );
				bool rc = eix.PointOnLines( rhs2._Point, 0 );

				var res = new GeometryRelation( "" );

				// A point on the line gives interior-interior 0 and exterior-interior F, and a
				// point off the line gives the reverse. Interior-exterior takes this line's own
				// dimension.
				res[ GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior ] = rc ? '0' : 'F';
				res[ GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary ] = 'F';
				res[ GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior ] = GeometryRelation.DimensionToChar( Dimension );

				res[ GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior ] = GeometryRelation.DimensionToChar( -1 );
				res[ GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary ] = GeometryRelation.DimensionToChar( -1 );
				res[ GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior ] = GeometryRelation.DimensionToChar( -1 );

				res[ GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior ] = rc ? 'F' : '0';
				res[ GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary ] = 'F';
				res[ GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior ] = GeometryRelation.DimensionToChar( 2 );

				return res.ToString();
			} else if ( rhs.GetType() == typeof( MultiPoint ) ) {
				var res = new GeometryRelation( "FFFFFFFFF" );
				foreach ( var pt in ( rhs as MultiPoint )._Objects )
					res.UnionWith( new GeometryRelation( Relation( pt ) ) );
				return res.ToString();
			}
			// Types with no branch yield an empty string.
			return "";
		}

		// Min distance between two geometries
		public override double Distance( Geometry rhs )
		{
			// Wrapped geometries are unwrapped with BaseObject before the SRID transform.
			rhs = rhs.BaseObject().TransformCoordinates( SRID );
			if ( rhs.GetType() == typeof( Arc ) )
				return rhs.Distance( this );
			if ( rhs.GetType() == typeof( Point ) ) {
				return Math.Sqrt( GeometryOps.SquareDistanceBetween( ( rhs as Point )._Point, this ) );
			} else if ( rhs.GetType() == typeof( LineString ) ) {
				return Math.Sqrt( GeometryOps.SquareDistanceBetween( rhs as LineString, this ) );
			} else if ( rhs.GetType() == typeof( Polygon ) ) {
				var poly = rhs as Polygon;
				// Takes the minimum squared distance to the exterior ring and then to each hole,
				// stopping as soon as a ring is touched.
				double dd = GeometryOps.SquareDistanceBetween( this, poly._ExteriorRing );
				foreach ( LineString inner in poly._InteriorRings ) {
					if ( dd == 0.0 )
						return 0.0;
					dd = Math.Min( dd, GeometryOps.SquareDistanceBetween( this, inner ) );
				}
				// If no ring is touched, the line lies wholly in one region, so one vertex
				// decides. A first vertex inside the polygon means the whole line is inside and
				// the distance is 0.
				if ( dd > 0.0 && VertexCount > 0 && poly.PointInside(LineVertices[0]) )
					return 0.0;
				return Math.Sqrt( dd );
			} else if ( rhs.GetType() == typeof( MultiPolygon ) ) {
				// The multi-part types compute the distance from their own side.
				return rhs.Distance( this );
			} else if ( rhs.GetType() == typeof( MultiLineString ) ) {
				return rhs.Distance( this );
			} else if ( rhs.GetType() == typeof( MultiPoint ) ) {
			    return rhs.Distance( this );
			}
			// Any type not handled above throws.
			throw new NotSupportedException( "Distance between " + GetType().ToString() + " and " + rhs.GetType().ToString() + " not supported" );
		}
		#endregion
		#region Overloads for transformations

		public IEnumerable<SPoint2D> Vertices2D
		{
			get
			{
				// Yields every vertex in order, with the last one yielded separately; a one-vertex
				// line yields just that vertex. Enumerating an empty line throws at the final
				// index.
				for ( int i = LineVertices.Count - 1, j = 0; j < i; j++ )
					yield return LineVertices[ j ];
				yield return LineVertices[ LineVertices.Count - 1 ];
			}
		}
		public Point2DList VertexList
		{
			get
			{
				// This is the live list, not a copy, so edits through it change this line.
				return LineVertices;
			}
		}

		/// <summary>
		/// Return a new geometry with coordinates transformed to the target srid using the simple ellipsoid method
		/// </summary>
		public override Geometry TransformCoordinates( int newSrid )
		{
			// With a matching SRID this same instance is returned, not a copy, so changes to the
			// result affect this line.
			if ( _SRID == newSrid )
				return this;
			var tx = new CoordinateTransformation( _SRID, newSrid );
			var ls = new LineString();
			// The new line gets only the target SRID and the transformed vertices, and does not
			// pass through MakeSame, unlike TransformCoordinateSystem.
			ls._SRID = newSrid;
			foreach ( var pt in LineVertices )
				ls.LineVertices.Add( tx.Transform2D( pt ) );
			return ls;
		}

		/// <summary>
		/// Transform the geometry in place using the simple ellipsoid method
		/// </summary>
		public override void TransformCoordinatesInPlace( int newSrid )
		{
			if ( _SRID == newSrid )
				return;
			CoordinateTransformation tx = new CoordinateTransformation( _SRID, newSrid );
			// The SRID is updated before the vertices are rewritten, and the geometry is then
			// marked dirty.
			_SRID = newSrid;
			for ( int i = 0; i < LineVertices.Count; i++ )
				LineVertices[ i ] = tx.Transform2D( LineVertices[ i ] );
			MakeDirty();
		}

		/// <summary>
		/// Apply a new map projection and return the transformed result
		/// </summary>
		public override Geometry TransformCoordinateSystem( CoordinateTransformation tx )
		{
			// The SRID is left unchanged here; only the vertices go through tx.
			LineString ls = new LineString();
			foreach ( var pt in LineVertices )
				ls.LineVertices.Add( tx.Transform2D( pt ) );
			return MakeSame( ls );
		}

		/// <summary>
		/// Apply a new map projection to the geometry in place
		/// </summary>
		public override void TransformCoordinateSystemInPlace( CoordinateTransformation tx )
		{
			for ( int i = 0; i < LineVertices.Count; i++ )
				LineVertices[ i ] = tx.Transform2D( LineVertices[ i ] );
			MakeDirty();
		}

		public override Geometry ToMultiPolygon()
		{
			// Degenerate inputs are handled without Clipper. An empty line gives an empty
			// MultiPolygon, and one vertex gives a ring made of that point repeated.
			if ( LineVertices.Count == 0 )
				return new MultiPolygon();
			if ( LineVertices.Count == 1 ) {
				Polygon p = new Polygon();
				p.SRID = SRID;
				// SRID and render attributes are copied by hand onto both the polygon and the
				// MultiPolygon.
				p.RenderAttributesSet = RenderAttributesSet;
				( p.ExteriorRing() as LineString ).LineVertices.Add( LineVertices[ 0 ] );
				( p.ExteriorRing() as LineString ).LineVertices.Add( LineVertices[ 0 ] );
				MultiPolygon single = new MultiPolygon() { p };
				single.SRID = SRID;
				single.RenderAttributesSet = RenderAttributesSet;
				return single;
			} else if ( LineVertices.Count == 2 ) {
				Polygon p = new Polygon();
				LineString ls = p.ExteriorRing() as LineString;
				ls.LineVertices.Add( LineVertices[ 0 ] );
				MultiPolygon res = new MultiPolygon() { p };
				// Two vertices give the ring a,b,a, or a,a when both vertices are identical.
				if ( LineVertices[ 0 ] != LineVertices[ 1 ] )
					ls.LineVertices.Add( LineVertices[ 1 ] );
				ls.LineVertices.Add( LineVertices[ 0 ] );
				res.SRID = SRID;
				res.RenderAttributesSet = RenderAttributesSet;
				return res;
			}

			BoundingBox2D DrawingBounds = Bounds().Project();
			List<List<IntPoint>> allRings = new List<List<IntPoint>>();
			// Three or more vertices are mapped into integer space over the projected bounds for
			// Clipper.
			allRings.Add( DrawingBounds.MapLong( this, false ) );
			Clipper cc = new Clipper();
			cc.AddPaths( allRings, PolyType.ptSubject, true );
			allRings = new List<List<IntPoint>>();
			PolyTree plr = new PolyTree();
			// An even-odd union with this line as the only subject turns self-overlapping loops
			// into separate polygons and holes. A failed Execute gives an empty MultiPolygon.
			if ( !cc.Execute( ClipType.ctUnion, plr, PolyFillType.pftEvenOdd ) )
				return MakeSame( new MultiPolygon() );

			MultiPolygon mpoly = new MultiPolygon();
			// Top-level PolyTree nodes become exterior rings and their children become holes.
			// Clipper returns open contours, so CloseInPlace adds the closing vertex to each ring.
			foreach ( PolyNode pn in plr.Childs ) {
				Polygon poly = new Polygon( DrawingBounds.UnMapLong( pn.Contour ) );
				( poly.ExteriorRing() as LineString ).CloseInPlace();
				mpoly.Add( poly );
				foreach ( PolyNode node in pn.Childs ) {
					LineString inner = DrawingBounds.UnMapLong( node.Contour );
					inner.CloseInPlace();
					poly._InteriorRings.Add( inner );
				}
			}
			return MakeSame( mpoly );
		}

		public override Geometry ToLineString()
		{
			// The clone already is a LineString, so the conversion needs nothing more.
			var res = Clone();
			return res;
		}

		/// <summary>
		/// This returns a LineString that is guaranteed to have the same vertices each time, regardless
		/// of how it was constructed.  The starting vertex of a closed LineString will always be the 
		/// lowest of all vertices with the same lowest X-coordinate.  Open linestrings will always
		/// run in the direction which matches that chosen or a closed linestring from the point with
		/// the lowest X, then Y-coordinate.
		/// </summary>
		public LineString CanonicalForm()
		{
			// The clone is filtered at TOLERANCE2D first, so near-duplicate vertices do not make
			// equal shapes differ in vertex count.
			LineString res = Clone() as LineString;
			if ( res.VertexCount < 2 )
				return res;

			// To make the comparison work we must also filter the linestrings to remove redundant vertices.  Otherwise
			// one linestring might contain more points than another one and then there would be no chance of them matching.
			// Let us filter at the same tolerance as any comparison we will attempt later...
			var filteredpoints = GeometryOps.FilterDistance( res.LineVertices, Parameters.TheParameters.TOLERANCE2D );
			res.LineVertices.Clear();
			res.LineVertices.AddRange( filteredpoints );

			// Now we have a proper linestring we can proceed with canonicalisation...
			if ( res.IsClosed() == 1 ) {
				int ind = -1;
				SPoint2D start = new SPoint2D( Double.MaxValue, Double.MaxValue );
				// Finds the vertex with the lowest X, breaking ties by lowest Y. The strict
				// comparison keeps the first occurrence, so the duplicate closing vertex never
				// displaces vertex 0.
				for ( int i = 0; i < res.VertexCount; i++ ) {
					SPoint2D p = res[ i ];
					if ( p.X < start.X || p.X == start.X && p.Y < start.Y ) {
						start = p;
						ind = i;
					}
				}
				if ( ind != 0 ) {
					List<SPoint2D> pts = new List<SPoint2D>();
					// Rotates the ring to start at the chosen vertex. The second loop starts at 1
					// because vertex 0 duplicates the last vertex, and the ring is then reclosed.
					// Example: (2,0),(0,0),(0,1),(2,0) becomes (0,0),(0,1),(2,0),(0,0).
					for ( int i = ind; i < res.VertexCount; i++ )
						pts.Add( res[ i ] );
					for ( int i = 1; i < ind; i++ )
						pts.Add( res[ i ] );
					pts.Add( pts[ 0 ] );
					res.LineVertices = new Point2DList( pts );
				}
			} else {
				SPoint2D start = res[ 0 ];
				SPoint2D end = res[ res.VertexCount - 1 ];
				// An open line is reversed unless its start is lower than its end by X and then Y,
				// so both directions give the same vertex order.
				if ( !( start.X < end.X || ( start.X == end.X && start.Y < end.Y ) ) )
					res.Reverse();
			}
			return res;


		}
		#endregion
		#region IVertexEditable

		/// <inheritdoc/>
		public int EditableVertexCount { get{ return LineVertices.Count; } }

		/// <inheritdoc/>
		public SPoint3D GetEditableVertex( int index ) { return LineVertices[ index ].Project3D(); }
		 
		/// <inheritdoc/>
		public bool SetEditableVertex( SPoint3D val, int index ) {  LineVertices[ index ] = val.Project(); MakeDirty(); return true; }

		/// <inheritdoc/>
		public bool DeleteEditableVertex( int index ) { LineVertices.RemoveAt( index ); MakeDirty(); return true; }

		/// <inheritdoc/>
		public bool InsertEditableVertexBefore( SPoint3D val, int index ) { LineVertices.Insert( index, val.Project() ); MakeDirty(); return true; }

		/// <inheritdoc/>
		public bool InsertEditableVertexAfter( SPoint3D val, int index ) { LineVertices.Insert( index + 1, val.Project() ); MakeDirty(); return true; }
		#endregion
		#region IVertexSnapable

		public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
		{
			get
			{
				// Yields each edge as a two-point array in 3D.
				for ( int i = LineVertices.Count - 1, j = 0; j < i; j++ ) {
					yield return new SPoint3D[]{
						LineVertices[ j ].Project3D(),
						LineVertices[ j + 1 ].Project3D()
                };
				}
				// The last vertex is paired with itself, so the endpoint is offered for snapping
				// as well; an empty line throws here when enumerated.
				yield return new SPoint3D[]{
					LineVertices[ LineVertices.Count - 1 ].Project3D(),
					LineVertices[ LineVertices.Count - 1 ].Project3D()
				};
			}
		}
		#endregion
		#region Distance and segment methods

		public override Geometry PointAtDistanceAlong( double distance )
		{
			// An empty line gives a new Point that does not pass through MakeSame.
			if ( LineVertices.Count == 0 )
				return new Point();
			double dist = distance;
			SPoint2D result = LineVertices[ 0 ];
			for ( int i = 1; i < LineVertices.Count; i++ ) {
				// A remaining distance at or below TOLERANCE2D, including any negative input,
				// snaps to the current segment's start vertex.
				if ( dist <= Parameters.TheParameters.TOLERANCE2D ) {
					result = LineVertices[ i - 1 ];
					break;
				}
				double dd = LineVertices[ i - 1 ].DistanceTo( LineVertices[ i ] );
				if ( dd > dist ) {
					// Interpolates inside the segment that contains the distance. Example:
					// (0,0),(3,0),(3,4) at distance 5 leaves 2 after the first segment, giving
					// (3,0) + (0,4)·2/4 = (3,2).
					result = LineVertices[ i - 1 ] + ( LineVertices[ i ] - LineVertices[ i - 1 ] ) * dist / dd;
					break;
				} 
				if ( i == LineVertices.Count - 1 ) {
					// Past the last vertex the final segment is extended: distance 10 on the same
					// line gives (3,7). A one-vertex line never enters the loop and returns that
					// vertex.
					result = LineVertices[ i - 1 ] + ( LineVertices[ i ] - LineVertices[ i - 1 ] ) * dist / dd;
					break;
				}
				dist -= dd;
			}
			Point pnt = new Point( result );
			return MakeSame( pnt );
		}

		public override Geometry PointAtDistanceAlongside( double distance, SPoint3D crossDirection)
		{
			if ( LineVertices.Count == 0 )
				return new Point();
			double dist = distance;
			SPoint2D result = LineVertices[ 0 ];
			SPoint2D dir = new SPoint2D();
			for ( int i = 1; i < LineVertices.Count; i++ ) {
				// Walks the segments exactly as PointAtDistanceAlong does, and also keeps the
				// direction of the segment where the walk stopped.
				if ( dist <= Parameters.TheParameters.TOLERANCE2D ) {
					result = LineVertices[ i - 1 ];
					dir = LineVertices[ i ] - LineVertices[ i - 1 ];
					break;
				}
				double dd = LineVertices[ i - 1 ].DistanceTo( LineVertices[ i ] );
				if ( dd > dist ) {
					result = LineVertices[ i - 1 ] + ( LineVertices[ i ] - LineVertices[ i - 1 ] ) * dist / dd;
					dir = LineVertices[ i ] - LineVertices[ i - 1 ];
					break;
				}
				if ( i == LineVertices.Count - 1 ) {
					result = LineVertices[ i - 1 ] + ( LineVertices[ i ] - LineVertices[ i - 1 ] ) * dist / dd;
					dir = LineVertices[ i ] - LineVertices[ i - 1 ];
					break;
				}
				dist -= dd;
			}
			dir = dir.Normalize();
			// The unit segment direction is crossed with crossDirection in 3D and projected back
			// to 2D. Example: crossDirection (0,0,1) with direction (1,0) gives an offset of
			// (0,1), one unit to the left.
			dir = ( crossDirection * dir.Project3D() ).Project();
			Point pnt = new Point( result + dir);
			return MakeSame( pnt );
		}

		/// <summary>
		/// This returns the 2D length from the first vertex to the given vertex index (from the start), fractions are allowed
		/// </summary>
		public override double LengthAtIndex( double index )
		{
			if ( VertexCount < 2 ) // No linestring at all
				return 0d;
			// A negative index wraps by adding the vertex count, and an index past the end is
			// clamped to the last vertex. Example: with 3 vertices, −1 becomes 2.
			while ( index < 0 )
				index += VertexCount;
			if ( index > VertexCount - 1 )
				index = VertexCount - 1;
			double d = 0;
			SPoint2D prev = LineVertices[ 0 ];
			int i = 0;
			// Sums whole segments up to the integer part of the index; the first pass adds nothing
			// because prev starts at vertex 0.
			for ( ; i <= index; i++ ) {
				SPoint2D next = LineVertices[ i ];
				d += next.DistanceTo( prev );
				prev = next;
			}
			i -= 1;
			double fract = index - i;
			// Adds the fractional part of the next segment. Example: (0,0),(3,0),(3,4) at index
			// 1.5 gives 3 + 0.5·4 = 5.
			if ( fract > 0d && i < VertexCount - 1 )
				d += fract * LineVertices[ i ].DistanceTo( LineVertices[ i + 1 ] );
			return d;
		}

		/// <summary>
		/// Return the index of the vertex that is distance along a linestring, or a fraction of that index along the lines
		/// </summary>
		public override double IndexAtDistanceAlong( double distance )
		{
			if ( LineVertices.Count == 0 )
				return 0;
			double dist = distance;
			for ( int i = 1; i < LineVertices.Count; i++ ) {
				// The inverse of LengthAtIndex: it walks the segments subtracting lengths, and
				// uses TOLERANCE3D for the snap to a vertex.
				if ( dist <= Parameters.TheParameters.TOLERANCE3D ) {
					return i - 1;
				}
				double dd = LineVertices[ i - 1 ].DistanceTo( LineVertices[ i ] );
				if ( dd > dist ) {
					// Example: on (0,0),(3,0),(3,4) a distance of 5 leaves 2 on the second
					// segment, giving 1 + 2/4 = 1.5. Distances past the end extrapolate on the
					// final segment.
					return i - 1 + dist / dd;
				}
				if ( i == LineVertices.Count - 1 ) {
					return i - 1 + dist / dd;
				}
				dist -= dd;
			}
			return 0;
		}


		public override Geometry SegmentAtLocation( double distanceStart, double distanceEnd )
		{
			if ( LineVertices.Count == 0 )
				return new LineString();
			double d = 0;
			LineString res = new LineString();
			int i;
			// Find the point where the start of the required segment lives
			for ( i = 1; i < LineVertices.Count; i++ ) {
				// The first loop places the start point, either on an existing vertex or
				// interpolated inside a segment, and leaves i at that segment.
				if ( d >= distanceStart ) {
					res.Add( LineVertices[ i - 1 ] );
					break;
				}
				SPoint2D pt = LineVertices[ i - 1 ];
				double dd = pt.DistanceTo( LineVertices[ i ] );
				if ( dd + d >= distanceStart ) {
					res.Add( LineVertices[ i - 1 ] + ( LineVertices[ i ] - LineVertices[ i - 1 ] ) * ( distanceStart - d ) / dd );
					break;
				}
				d += dd;
			}
			// Copy everything that falls between the start and the end
			while ( i < LineVertices.Count ) {
				SPoint2D pt = LineVertices[ i - 1 ];
				double dd = pt.DistanceTo( LineVertices[ i ] );
				if ( dd + d >= distanceEnd ) {
					res.Add( LineVertices[ i - 1 ] + ( LineVertices[ i ] - LineVertices[ i - 1 ] ) * ( distanceEnd - d ) / dd );
					break;
				} else {
					res.Add( LineVertices[ i ] );
					d += dd;
				}
				i++;
			}
			return MakeSame( res );
		}
		#endregion
		#region Segmenting

		public override Geometry Thin( double tolerance )
		{
			LineString res = new LineString();
			// The thinning result is built into a new line, so this line is unchanged.
			res.LineVertices.AddRange( GeometryOps.Thin( LineVertices, tolerance ) );
			return MakeSame( res );
		}

		/// <summary>
		/// Create a smoothed interpolation between the nodes of a linestring
		/// </summary>
		public override Geometry Smooth( double tension = 0.0, int extraPoints = 10 )
		{
			LineString res = MakeSame( new LineString() ) as LineString;
			// Spline2D inserts extraPoints interpolated points according to tension; the original
			// line is untouched.
			res.LineVertices.AddRange( Spline2D.Points( LineVertices, extraPoints, tension ) );
			return res;
		}

		public override void SmoothInPlace( double tension = 0.0, int extraPoints = 10 )
		{
			// The spline points are copied into a list before Clear, for the same reason as in
			// FilterDistanceInPlace.
			var sm = new List<SPoint2D>( Spline2D.Points( LineVertices, extraPoints, tension ) );
			LineVertices.Clear();
			LineVertices.AddRange( sm );
		}
		
		private Point2DList ResampleVertices( double minSegLength )
		{
			Point2DList res = new Point2DList();
			if ( VertexCount == 0 )
				return res;
			SPoint2D pp = this[ 0 ];
			res.Add( pp );
			if ( VertexCount == 1 )
				return res;
			// Each original vertex is kept, and points are inserted every minSegLength along each
			// segment, restarting at every vertex. Example: (0,0)-(10,0) with 3 gives 0, 3, 6, 9,
			// 10 on the X axis.
			for ( int i = 1; i < VertexCount; i++ ) {
				SPoint2D p = this[ i ];
				double dist = p.DistanceTo( pp );
				SPoint2D diff = ( p - pp ).Normalize() * minSegLength;
				while ( dist > minSegLength ) {
					pp += diff;
					res.Add( pp );
					dist -= minSegLength;
				}
				res.Add( p );
				pp = p;
			}
			return res;
		}

		public override void SegmentInPlace( double minSegLength)
		{
			// Replaces the whole vertex list with the resampled one.
			LineVertices = ResampleVertices( minSegLength );
		}

		public override Geometry Segment( double minSegLength )
		{
			// The new line does not pass through MakeSame.
			return new LineString() { LineVertices = ResampleVertices( minSegLength ) };
		}
		
		/// <returns>The direction at the start of the linestring</returns>
		public override Geometry StartSegment()
		{
			// Returns the raw, unnormalised vector from vertex 0 to vertex 1, wrapped as a Point;
			// EndSegment returns the vector from the second-to-last vertex to the last.
			if ( LineVertices.Count > 1)
				return MakeSame( new Point( LineVertices[ 1 ] - LineVertices[ 0 ] ) );
			return MakeSame( new Geometry() );
		}
		
		/// <returns>The direction at the end of the linestring</returns>
		public override Geometry EndSegment()
		{
			if ( LineVertices.Count > 1 )
				return MakeSame( new Point( LineVertices[ LineVertices.Count - 1 ] - LineVertices[ LineVertices.Count - 2 ] ) );
			return MakeSame( new Geometry() );
		}
		#endregion
		#region Extrusions

		/// <summary>
		/// Project a linestring into 3D
		/// </summary>
		public override Geometry Project3D()
		{			
			// Each vertex is lifted to 3D through its Project3D.
			var res = new LineStringZ();
			foreach ( var pt in LineVertices )
				res.Add( pt.Project3D() );
			return MakeSame( res );
		}

		/// <summary>
		/// Extrude a linestring to make a wall
		/// </summary>
		public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom )
		{
			// Both offsets scale the same direction, so the sign of downWards decides which side
			// the bottom lies on.
			SPoint3D d1 = dir * upWards;
			SPoint3D d2 = dir * downWards;
			if ( VertexCount == 1 )
				 return MakeSame( new LineStringZ( LineVertices[ 0 ].Project3D() + d2, LineVertices[ 0 ].Project3D() + d1 ) );
			if ( VertexCount == 0 )
				return Geometry.Null;
			TinZ tin = new TinZ();
			// The TIN's vertex bounds are preset from this line's bounds before any vertices are
			// added.
			tin.Vertices.Bounds = Bounds();
			List<TinZ.Vertex> toppers = new List<TinZ.Vertex>();
			List<TinZ.Vertex> bottoms = new List<TinZ.Vertex>();
			foreach ( var ppp in LineVertices ) {
				SPoint3D mpp = ppp.Project3D();
				toppers.Add( tin.AddVertex( mpp + d1 ) );
				bottoms.Add( tin.AddVertex( mpp + d2 ) );
			}
			int cnt = toppers.Count;
			for ( int i = 1; i < cnt; i++ ) {
				// Each consecutive pair of vertices makes a quad, split into the triangles (top
				// i−1, bottom i−1, bottom i) and (bottom i, top i, top i−1).
				tin.TryAddFacet( toppers[ i - 1 ], bottoms[ i - 1 ], bottoms[ i ] );
				tin.TryAddFacet( bottoms[ i ], toppers[ i ], toppers[ i - 1 ] );
			}
			return MakeSame( tin );
		}

		public override Geometry ProjectOut(double side, double up)
		{
			// Delegates to the 3D form of this line.
			return Project3D().ProjectOut(side, up);
		}

		#endregion
		#region Miscellaneous

		public LineString RotateVertices( int amount )
		{
			LineString res = new LineString();
			if ( IsClosed() == 1 ) {
				// A closed line rotates among its Count−1 distinct vertices and is then reclosed.
				// Example: A,B,C,A with amount 1 gives B,C,A,B.
				int cnt = VertexCount - 1;
				if ( cnt == 0 )
					res.Add( LineVertices[ 0 ] );
				else {
					// A negative amount is brought into range by adding the count repeatedly.
					while ( amount < 0 )
						amount += cnt;
					for ( int i = 0; i < cnt; i++ )
						res.Add( LineVertices[ ( i + amount ) % cnt ] );
					res.Add( res[ 0 ] );
				}
			} else {
				int cnt = VertexCount;
				if ( cnt == 0 )
					res.LineVertices.AddRange( LineVertices );
				else {
					while ( amount < 0 )
						amount += cnt;
					// An open line rotates all of its vertices. Example: A,B,C with amount −1
					// becomes amount 2 and gives C,A,B. Add drops any consecutive repeats that the
					// rotation creates.
					for ( int i = 0; i < cnt; i++ )
						res.Add( LineVertices[ ( i + amount ) % cnt ] );
				}
			}
			return MakeSame( res ) as LineString;
		}
		#endregion
		#region Geographic Data Exchange formats

		public override string ToGeoJSON()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append( '{' );
			sb.Append( Environment.NewLine );
			sb.Append( "\"type\": \"LineString\"," );
			sb.Append( Environment.NewLine );
			sb.Append( "\"coordinates\": [ " );
			sb.Append( Environment.NewLine );
			// Vertices are joined by commas inside the coordinates array, so an empty line gives
			// an empty array.
			for ( int i = 0; i < LineVertices.Count; i++ ) {
				if ( i > 0 )
					sb.Append( ',' );
				sb.Append( LineVertices[ i ].ToGeoJSONCoordinates() );
			}
			sb.Append( " ]" );
			sb.Append( Environment.NewLine );
			sb.Append( '}' );
			return sb.ToString();
		}

		public override string ToWebGLList()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append( "[" );
			// Type 3
			sb.Append( 3 );
			sb.Append( ",[" );
			// The output has the form [3,[coordinates]], with the vertex list written by
			// Point2DList using ", " as the separator.
			LineVertices.ToStringBuilder( sb, ", " );
			sb.Append( "]]" );
			return sb.ToString();
		}
		#endregion
		#region Clipping functions
		// Clip the point va to vb so that it lies along the plane
		private static SPoint2D InterpolateAtPlane( SPoint2D va, SPoint2D vb, SPoint2D dir, double value )
		{
			double dpk = va.Dot( dir );
			// dpk is va's position along dir, and dpl is the change in that position from va to
			// vb. Example: va (0,0), vb (4,0), dir (1,0) and value 1 give (1,0).
			double dpl = vb.Dot( dir ) - dpk;
			// A segment nearly parallel to the plane returns va rather than dividing by a
			// near-zero value.
			if ( Math.Abs( dpl ) < Parameters.TheParameters.TOLERANCE2D )
				return va;
			return va + ( vb - va ) * ( value - dpk ) / dpl;
		}

		public override Geometry ClipPlane( SPoint3D dir, double value )
		{
			// The 3D direction is projected to 2D, and the pieces are left open.
			return ClipPlane( dir.Project(), value, false );
		}

		/// <summary>
		/// Let the linestring be L and the cutting plane be P
		/// First we find the point of L that is on the inside of the positive side of P (the inside side), call it Ls
		/// Starting at Ls, we move along the points of L, find the intersections with P and add them to our result
		/// together with the L points between them that are on the inside side of P.
		/// </summary>
		public MultiLineString ClipPlane( SPoint2D dir, double value, bool close )
		{
			// Find first point of this line that is inside the required value (counting around the polygon)
			int ind = 0;
			int cnt = VertexCount;
			int i, ps, pe;
			// A vertex counts as inside when its dot product with dir is at most value, and the
			// list is walked cyclically as a ring. If vertex 0 is inside, the walk goes backwards
			// to the nearest outside vertex so that ind marks the start of an inside run.
			if ( VertexList[ind].Dot(dir) <= value )
			{
				pe = ( ind + cnt - 1 ) % cnt;
				while ( pe != ind && VertexList[ pe ].Dot( dir ) <= value ) 
					pe = ( pe + cnt - 1 ) % cnt;
				if ( pe == ind)
					// Everything is below so have finished clipping - close the linestring and scoot
					return new MultiLineString( Clone() as LineString );
				ind = ( pe + 1 ) % cnt;
			} else {
				// If vertex 0 is outside, the walk goes forwards to the first inside vertex;
				// finding none means nothing survives the clip.
				ps = ( ind + 1 ) % cnt;
				while ( ps != ind && VertexList[ ps ].Dot( dir ) > value ) 
					ps = ( ps + 1 ) % cnt;
				if ( ps == ind )
					// There's no linestring at all
					return new MultiLineString();
				ind = ps;
			}
			MultiLineString res = new MultiLineString();
			int istart = ind;
			do {
				// Add the intercept
				LineString ls = new LineString();
				// Each piece starts at the crossing between the outside vertex before it and its
				// first inside vertex.
				ls.Add( InterpolateAtPlane( VertexList[ ( istart + cnt - 1 ) % cnt ], VertexList[ istart ], dir, value ) );
				// Start collecting GOOD points until we come to BAD ones
				ls.Add( VertexList[ istart ] );
				i = ( istart + 1 ) % cnt;
				while ( i != ind && VertexList[i].Dot(dir) <= value ) {
					ls.Add( VertexList[ i ] );
					i = ( i + 1 ) % cnt;
				}				

				// Add the exit point of the ring
				ls.Add( InterpolateAtPlane( VertexList[ ( i + cnt - 1 ) % cnt ], VertexList[ i ], dir, value ) );
				if ( close )
					ls.CloseInPlace();
				res.Add( ls );
				// Outside vertices are skipped to reach the next inside run, and the loop stops on
				// returning to ind.
				while ( i != ind && VertexList[ i ].Dot( dir ) > value )
					i = ( i + 1 ) % cnt;
				istart = i;
			}
			while ( istart != ind );
			return res;
		}

		/// <summary>
		/// Return the area of the area enclosed by the linestring below the given plane
		/// </summary>
		public override double AreaBelowPlane( SPoint3D dir, double value )
		{
			// Find first point of this line that is inside the required value (counting around the polygon)
			int ind = 0;
			int cnt = VertexCount;
			int i, ps, pe;
			SPoint2D d = dir.Project();
			// Uses the same cyclic traversal as ClipPlane, but sums areas instead of building
			// lines; if every vertex is inside, the full Area is returned.
			if ( VertexList[ ind ].Dot( d ) <= value ) {
				pe = ( ind + cnt - 1 ) % cnt;
				while ( pe != ind && VertexList[ pe ].Dot( d ) <= value )
					pe = ( pe + cnt - 1 ) % cnt;
				if ( pe == ind )
					// Everything is below so have finished clipping - close the linestring and scoot
					return Area();
				ind = ( pe + 1 ) % cnt;
			} else {
				ps = ( ind + 1 ) % cnt;
				while ( ps != ind && VertexList[ ps ].Dot( d ) > value )
					ps = ( ps + 1 ) % cnt;
				if ( ps == ind )
					// There's no linestring at all
					return 0;
				ind = ps;
			}
			double ar = 0d;
			int istart = ind;
			do {
				// Start collecting GOOD points until we come to BAD ones
				double lar = 0d;
				// Each clipped piece is fanned from its entry crossing, last, and the piece's
				// vertices are crossed in turn.
				SPoint2D last = InterpolateAtPlane( VertexList[ ( istart + cnt - 1 ) % cnt ], VertexList[ istart ], d, value );
				SPoint2D fix = VertexList[ istart ];
				i = ( istart + 1 ) % cnt;
				while ( i != ind && VertexList[ i ].Dot( d ) <= value ) {
					SPoint2D thi = VertexList[ i ];
					lar += ( fix - last ) * ( thi - last );
					fix = thi;
					i = ( i + 1 ) % cnt;
				}
				// Add the exit point of the ring
				SPoint2D end = InterpolateAtPlane( VertexList[ ( i + cnt - 1 ) % cnt ], VertexList[ i ], d, value );
				lar += ( fix - last ) * ( end - last );
				// Each piece adds half the absolute value of its fan sum. Example: the 2x2 square
				// clipped at x ≤ 1 gives 2 + 2 = 4, halved to 2.
				ar += Math.Abs( lar ) / 2;
				while ( i != ind && VertexList[ i ].Dot( d ) > value )
					i = ( i + 1 ) % cnt;
				istart = i;
			}
			while ( istart != ind );
			return ar;
		}
		#endregion
		public override Array ToArrays()
		{
			// Produces one [X, Y] array per vertex, the shape the double[][] constructor accepts.
			double[][] res = new double[ VertexCount ][];
			for ( int i = 0; i < VertexCount; i++ )
				res[ i ] = new[] { VertexList[ i ].X, VertexList[ i ].Y };
			return res;
		}

		private IEnumerable<SPoint3D> Vertices3D()
		{
			// Yields each vertex lifted to 3D, with the last one yielded separately; enumerating
			// an empty line throws at that final index.
			for ( int i = 0; i < LineVertices.Count - 1; i++ )
				yield return LineVertices[ i ].Project3D();
			yield return LineVertices[ LineVertices.Count - 1 ].Project3D();
		}


	}

}
