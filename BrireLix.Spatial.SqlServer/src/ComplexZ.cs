using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
namespace BrireLix.Spatial.SqlServer
{
	public partial class ComplexZ :
			BoundedGeometry,
			IVertexEnumerable
	{
		private VertexSet vertexSet;
		private readonly List<Facet> facetList;
		private readonly List<Simplex> simplexList;

		public ComplexZ()
		{
			this.vertexSet = new VertexSet();
			this.facetList = new List<Facet>();
			this.simplexList = new List<Simplex>();
		}
		public override int Dimension
		{
			get
			{
				return base.Dimension;
			}
		}
		public override double Area()
		{
			double res = 0;
			// Every facet in the list is summed, including both sides of each shared interior
			// face.
			foreach ( Facet facet in this.facetList )
			{
				res += facet.Area();
			}
			return res;
		}
		public override double Volume()
		{
			if ( this.vertexSet.Count == 0 )
			{
				return 0;
			}
			double res = 0;
			SPoint3D point = this.vertexSet[0].Position;
			// The signed volumes of tetrahedra from a fixed point to each facet are summed. Twin
			// interior faces have opposite windings and cancel, leaving the enclosed volume, which
			// is six times too large before the division below.
			foreach ( Facet facet in this.facetList )
			{
				SPoint3D height = ( facet.Vertex2.Position - facet.Vertex1.Position ) * ( facet.Vertex3.Position - facet.Vertex1.Position );
				res += height.Dot( facet.Vertex1.Position - point );
			}
			return Math.Abs( res / 6.0 );
		}
		// The centroid is determined as a weighted average of the centroids of the simplexes, weights
		// being the volumes of the simplexes.
		public override Geometry Centroid()
		{
			SPoint3D centroid = new SPoint3D( 0, 0, 0 );
			double totalvol = 0;
			foreach ( Simplex simplex in this.simplexList )
			{
				double vol = simplex.Volume;
				totalvol += vol;
				centroid += simplex.Centroid() * vol;
			}
			// With no simplices, or only degenerate ones, the total weight is zero and the
			// centroid stays at the origin.
			if ( totalvol > 0 )
			{
				centroid /= totalvol;
			}
			return MakeSame( new PointZ( centroid ) );
		}
		public override Geometry PointOnSurface()
		{
			if ( this.vertexSet.Count > 0 )
			{
				return new PointZ( this.vertexSet[0].Position );
			}
			return new PointZ();
		}
		public override GeometryTypeCode GeometryCode
		{
			get
			{
				return GeometryTypeCode.COMPLEXZ;
			}
		}

		public override void Read( BinaryReader rr )
		{
			OGCBinaryReader r = new OGCBinaryReader( rr, false );
			this.ReadOGC( r );
			r.ReadAttributes( this );
		}
		public override void ReadOGC( OGCBinaryReader r )
		{
			this.MakeDirty();
			r.ExpectGeometryTypeCode( this.GeometryCode );
			this.Clear();
			int n, i, nver, nsim, ipa, ipb, ipc, ipd;
			nver = r.ReadInt32();
			for ( n = 0; n < nver; n++ )
			{
				SPoint3D p = new SPoint3D();
				p.Read( r );
				// Vertices are added without merging, so list positions match the indices stored
				// in the simplex records that follow. Merging could shift them.
				this.AddVertexNoCheck( p );
			}
			nsim = r.ReadInt32();
			for ( i = 0; i < nsim; i++ )
			{
				ipa = r.ReadInt32();
				ipb = r.ReadInt32();
				ipc = r.ReadInt32();
				ipd = r.ReadInt32();
				// Indices are used directly, so an index outside [0, nver) throws from the list
				// indexer. The same applies to the text form below.
				this.AddSimplex( this.vertexSet[ipa], this.vertexSet[ipb], this.vertexSet[ipc], this.vertexSet[ipd] );
			}
		}

		public override void Write( BinaryWriter ww )
		{
			OGCBinaryWriter w = new OGCBinaryWriter( ww );
			this.WriteOGC( w );
			w.WriteAttributes( this );
		}
		public override void WriteOGC( OGCBinaryWriter w )
		{
			w.WriteGeometryTypeCode( this.GeometryCode );
			w.Write( this.vertexSet.Count );
			foreach ( Vertex v in this.vertexSet )
			{
				v.Position.Write( w );
			}
			w.Write( this.simplexList.Count );
			foreach ( Simplex s in this.simplexList )
			{
				// Simplex vertex indices refer to the order of the vertex list written just above.
				// Read uses this order when resolving indices.
				w.Write( this.vertexSet.IndexOf( s.Vertex1 ) );
				w.Write( this.vertexSet.IndexOf( s.Vertex2 ) );
				w.Write( this.vertexSet.IndexOf( s.Vertex3 ) );
				w.Write( this.vertexSet.IndexOf( s.Vertex4 ) );
			}
		}

		public override bool IsNull
		{
			get
			{
				return this.vertexSet.Count == 0;
			}
		}
		public override void FromString( StringParser sp )
		{
			if ( !sp.PassGeoCode( this.GeometryType ) )
			{
				throw new SpatialVUException( "Expected '" + this.GeometryType + "' in Collection representation" );
			}
			if ( !sp.Pass( "(" ) )
			{
				throw new SpatialVUException( "Expected '(' after '" + this.GeometryType + "' in Collection representation" );
			}
			this.Clear();
			SPoint3D p = new SPoint3D();
			int ia, ib, ic, id;
			SPoint3D p1 = new SPoint3D();
			SPoint3D p2 = new SPoint3D();
			SPoint3D p3 = new SPoint3D();
			if ( sp.Pass( "(" ) )
			{
				// Handle style-1 complex which separates simplex list from vertex list
				do
				{
					if ( !p.FromString( sp ) )
					{
						// An empty vertex list is accepted only while no facets exist, which is
						// the case after Clear. A later missing vertex is an error.
						if ( this.facetList.Count == 0 )
						{
							break;
						}
						throw new SpatialVUException( "Expected a vertex" );
					}
					// Vertices are added without merging, so list positions match the simplex
					// indices given later in the text.
					this.AddVertexNoCheck( p );
				}
				while ( sp.Pass( "," ) );
				if ( !sp.Pass( ")" ) )
				{
					throw new SpatialVUException( "Expected ')' after vertex list" );
				}
				if ( !sp.Pass( "," ) )
				{
					throw new SpatialVUException( "Expected ',' after last bracket of vertex list" );
				}
				if ( !sp.Pass( "(" ) )
				{
					throw new SpatialVUException( "Expected '(' after Vertex list" );
				}
				do
				{
					ia = 0;
					ib = 0;
					ic = 0;
					id = 0;
					if ( !sp.PassInt( ref ia ) )
					{
						throw new SpatialVUException( "Expected first simplex vertex index" );
					}
					if ( !sp.PassInt( ref ib ) )
					{
						throw new SpatialVUException( "Expected second simplex vertex index" );
					}
					if ( !sp.PassInt( ref ic ) )
					{
						throw new SpatialVUException( "Expected third simplex vertex index" );
					}
					if ( !sp.PassInt( ref id ) )
					{
						throw new SpatialVUException( "Expected fourth sinplex vertex index" );
					}
					this.AddSimplex( this.vertexSet[ia], this.vertexSet[ib], this.vertexSet[ic], this.vertexSet[id] );
				}
				while ( sp.Pass( "," ) );
				if ( !sp.Pass( ")" ) )
				{
					throw new SpatialVUException( "Expected ')' after simplex list" );
				}
			}
			else
			{
				// Handle style-2 complex which directly lists tetrahedra (simplexes) by their vertices
				do
				{
					if ( !p.FromString( sp ) )
					{
						if ( this.facetList.Count == 0 )
						{
							break;
						}
						throw new SpatialVUException( "Expected a simplex vertex coordinate" );
					}
					if ( !sp.Pass( "," ) )
					{
						throw new SpatialVUException( "Expected a , after vertex coordinate" );
					}
					if ( !p1.FromString( sp ) )
					{
						throw new SpatialVUException( "Expected a simplex vertex coordinate" );
					}
					if ( !sp.Pass( "," ) )
					{
						throw new SpatialVUException( "Expected a , after vertex coordinate" );
					}
					if ( !p2.FromString( sp ) )
					{
						throw new SpatialVUException( "Expected a facet vertex coordinate" );
					}
					if ( !sp.Pass( "," ) )
					{
						throw new SpatialVUException( "Expected a , after vertex coordinate" );
					}
					if ( !p3.FromString( sp ) )
					{
						throw new SpatialVUException( "Expected a facet vertex coordinate" );
					}
					// In this form, shared corners are unified through tolerance lookup in the
					// vertex set, which is what lets neighbouring simplices share facets.
					this.AddSimplex( p, p1, p2, p3 );
				}
				while ( sp.Pass( "," ) );
			}
			if ( !sp.Pass( ")" ) )
			{
				throw new SpatialVUException( "Expected ')' in " + this.GeometryType + " representation" );
			}
		}
		public override void ToStringBuilder( StringBuilder sb )
		{
			sb.Append( this.GeometryType + "(" );
			sb.Append( '(' );
			for ( int i = 0; i < this.Vertices.Count; i++ )
			{
				if ( i > 0 )
				{
					sb.Append( ',' );
				}
				this.Vertices[i].Position.ToStringBuilder( sb, " " );
			}
			sb.Append( ')' );
			sb.Append( ",(" );
			for ( int i = 0; i < this.Simplexes.Count; i++ )
			{
				if ( i > 0 )
				{
					sb.Append( ',' );
				}
				Simplex s = this.Simplexes[i];
				sb.Append( this.Vertices.IndexOf( s.Vertex1 ) );
				sb.Append( ' ' );
				sb.Append( this.Vertices.IndexOf( s.Vertex2 ) );
				sb.Append( ' ' );
				sb.Append( this.Vertices.IndexOf( s.Vertex3 ) );
				sb.Append( ' ' );
				sb.Append( this.Vertices.IndexOf( s.Vertex4 ) );
			}
			sb.Append( ')' );
			sb.Append( ')' );
		}
		public static ComplexZ Parse( string s )
		{
			StringParser sp = new StringParser( s );
			ComplexZ c = new ComplexZ();
			c.FromString( sp );
			return c;
		}
		public static ComplexZ Null
		{
			get
			{
				return new ComplexZ();
			}
		}
		public override Geometry Clone()
		{
			ComplexZ res = new ComplexZ();
			// Vertices are copied in order, and facets are rebuilt by index so the clone
			// references its own Vertex objects.
			foreach ( Vertex v in this.vertexSet )
			{
				res.vertexSet.AddNoCheck( v.Position );
			}
			foreach ( Facet f in this.facetList )
			{
				res.AddFacet( res.vertexSet[this.vertexSet.IndexOf( f[0] )],
						res.vertexSet[this.vertexSet.IndexOf( f[1] )], res.vertexSet[this.vertexSet.IndexOf( f[2] )] );
			}
			foreach ( Simplex s in this.simplexList )
			{
				Simplex ns = res.AddSimplex( res.vertexSet[this.vertexSet.IndexOf( s.Vertex1 )], res.vertexSet[this.vertexSet.IndexOf( s.Vertex2 )],
						res.vertexSet[this.vertexSet.IndexOf( s.Vertex3 )], res.vertexSet[this.vertexSet.IndexOf( s.Vertex4 )] );
				if ( ns != null )
				{
					ns.Marked = s.Marked;
				}
			}
			return this.MakeSame( res );
		}
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			this.ToStringBuilder( sb );
			return sb.ToString();
		}
		public override bool ComputeBounds()
		{
			this._Bounds = new BoundingBox();
			_Bounds.Empty = true;
			foreach ( Vertex v in this.vertexSet )
			{
				this._Bounds.UnionWithSPoint3D( v.Position );
			}
			return !this._Bounds.Empty;
		}
		public override bool Hook( double px, double py, PerspectiveTransform tx, double tolerance, HookList list )
		{
			if ( !this.Selectable || !this.Visible )
			{
				return false;
			}
			int i;
			double lambda, mu;
			int res = 0;
			for ( i = 0; i < this.facetList.Count; i++ )
			{
				SPoint3D p1 = this.facetList[i][0].Position;
				SPoint3D p2 = this.facetList[i][1].Position;
				SPoint3D p3 = this.facetList[i][2].Position;
				tx.ApplyRef( ref p1 );
				tx.ApplyRef( ref p2 );
				tx.ApplyRef( ref p3 );
				lambda = 0;
				mu = 0;
				if ( GeometryOps.HookTriangle( p1, p2, p3, px, py, tolerance, ref lambda, ref mu ) )
				{
					// p is interpolated in model coordinates and z in transformed coordinates, so
					// the descriptor carries both the real hit point and its depth in screen
					// space.
					SPoint3D p = this.facetList[i][1].Position * lambda + this.facetList[i][2].Position * mu +
							this.facetList[i][0].Position * ( 1.0 - lambda - mu );
					SPoint3D z = p2 * lambda + p3 * mu + p1 * ( 1.0 - lambda - mu );
					HookDescriptor desc = new HookDescriptor( this, z.Z, p );
					desc.Lambda = lambda;
					desc.Mu = mu;
					desc.Index = i;
					list.Add( desc );
					res++;
				}
			}
			return res > 0;
		}
		public override int IsClosed()
		{
			return 1;
		}
		internal ComplexZ BooleanCombine( ComplexZ a, bool binteriors, bool diffmode )
		{
			// The combination starts from copies, so neither input complex is modified.
			this.Clone();
			a = a.Clone() as ComplexZ;
			ComplexZ res = new ComplexZ();
			return res;
		}
		public override Geometry Boundary()
		{
			TinZ res = new TinZ();
			res.Vertices.Bounds = this.Vertices.Bounds;
			foreach ( Facet f in this.facetList )
			{
				// A facet without a twin has no neighbouring simplex on its other side, so it lies
				// on the outer surface.
				if ( f.Other == null )
				{
					res.AddFacet( f.Vertex1.Position, f.Vertex2.Position, f.Vertex3.Position );
				}
			}
			return res;
		}
		public TinZ GetMarkedBoundary()
		{
			TinZ res = new TinZ();
			res.Vertices.Bounds = this.Vertices.Bounds;
			foreach ( Facet f in this.facetList )
			{
				if ( f.Simplex.Marked )
				{
					// A facet is on the marked boundary when its simplex is marked and the
					// neighbour across it is absent or unmarked. TryAddFacet is used so that one
					// failed facet does not abort the surface.
					if ( f.Other == null || !f.Other.Simplex.Marked )
					{
						res.TryAddFacet( f.Vertex1.Position, f.Vertex2.Position, f.Vertex3.Position );
					}
				}
			}
			return res;
		}
		public ComplexZ CloneFiltered( Func<Simplex, bool> filter )
		{
			ComplexZ res = new ComplexZ();
			// The default vertex-set bounds are only ±1000. Copying the source bounds keeps the
			// spatial index covering every vertex.
			res.Vertices.Bounds = this.Bounds(); // Need this for complete tetrahedra
			foreach ( Simplex s in this.Simplexes.Where( filter ) )
			{
				res.AddSimplex( s.Vertex1.Position, s.Vertex2.Position, s.Vertex3.Position, s.Vertex4.Position );
			}
			return res;
		}

		#region ComplexZ-specific stuff
		public VertexSet Vertices
		{
			get
			{
				return this.vertexSet;
			}
		}
		public IList<Facet> Facets
		{
			get
			{
				return this.facetList;
			}
		}
		public IList<Simplex> Simplexes
		{
			get
			{
				return this.simplexList;
			}
		}
		// There are a lot of different ways to add a (series of) simplex(ex) to an enclosing ComplexZ.
		// just passing in four vertices in any orientation won't guarantee the correct orientation of
		// resulting facets, but we have enough knowledge for reorientation in place.
		public Simplex AddSimplex( Vertex v1, Vertex v2, Vertex v3, Vertex v4 )
		{
			// The sign of (v2-v1)×(v3-v1)·(v4-v1) is six times the signed volume. It is forced
			// positive by swapping v2 and v3, so the four facets below always come out with one
			// consistent winding around the tetrahedron.
			double dot = ( ( v2.Position - v1.Position ) * ( v3.Position - v1.Position ) ).Dot(
					v4.Position - v1.Position );
			if ( dot > Parameters.TheParameters.TOLERANCE3D )
			{ }
			else if ( dot < -Parameters.TheParameters.TOLERANCE3D )
			{
				Vertex t = v3;
				v3 = v2;
				v2 = t;
			}
			else
				return null;        // No simplex if the four vertices are coplanar.
			// Facet order matters to Simplex: Facet1 supplies Vertex1..Vertex3, and the fourth
			// vertex is taken from Facet2. Each facet is wound so it pairs against the matching
			// facet of a neighbouring simplex.
			Facet f1 = this.AddFacet( v1, v2, v3 );
			Facet f2 = this.AddFacet( v1, v4, v2 );
			Facet f3 = this.AddFacet( v2, v4, v3 );
			Facet f4 = this.AddFacet( v3, v4, v1 );
			// AddFacet returns an existing facet when one with the same winding exists. If that
			// facet already belongs to a simplex, two tetrahedra would claim the same oriented
			// side, so the addition is refused.
			if ( f1.Simplex != null || f2.Simplex != null || f3.Simplex != null || f4.Simplex != null )
			{
				throw new SpatialVUException( "Inconsistent simplex addition" );
			}
			Simplex res = new Simplex( f1, f2, f3, f4 );
			this.simplexList.Add( res );
			return res;
		}
		public Simplex AddSimplex( SPoint3D p1, SPoint3D p2, SPoint3D p3, SPoint3D p4 )
		{
			return this.AddSimplex( this.AddVertex( p1 ), this.AddVertex( p2 ), this.AddVertex( p3 ),
					this.AddVertex( p4 ) );
		}
		public void RemoveSimplex( Simplex s )
		{
			this.RemoveFacet( s.Facet1 );
			this.RemoveFacet( s.Facet2 );
			this.RemoveFacet( s.Facet3 );
			this.RemoveFacet( s.Facet4 );
			this.simplexList.Remove( s );
		}
		internal void TriangulateVertices( IVertexEnumerable g, bool doInterior )
		{
			MultiPointZ mp = new MultiPointZ();
			foreach ( SPoint3D p in g.Vertices )
			{
				mp.AddPoint( new PointZ( p ) );
			}
			this.TriangulateMultiPoint( mp, doInterior );
		}
		internal void TriangulatePoints( IList<SPoint3D> l, bool doInterior )
		{
			MultiPointZ mp = new MultiPointZ();
			foreach ( SPoint3D p in l )
			{
				mp.AddPoint( new PointZ( p ) );
			}
			this.TriangulateMultiPoint( mp, doInterior );
		}
		public void TriangulateMultiPoint( MultiPointZ mp, bool doInterior )
		{
			this.Clear();
			if ( mp.NumGeometries() == 0 )
			{
				return;
			}

			// Create enclosing simplex
			double maxs = 0;
			SPoint3D low;
			int i;
			low = mp[0]._Point3D;
			maxs = new SPoint3D( 1, 1, 1 ).Dot( mp[0]._Point3D );
			for ( i = 1; i < mp.NumGeometries(); i++ )
			{
				low.Minimize( mp[i]._Point3D );
				double s = new SPoint3D( 1, 1, 1 ).Dot( mp[i]._Point3D );
				if ( s > maxs )
				{
					maxs = s;
				}
			}
			low = low - new SPoint3D( 1, 1, 1 );
			maxs -= new SPoint3D( 1, 1, 1 ).Dot( low );
			maxs = 3.0 * maxs + 1.0;
			SPoint3D bx = low + new SPoint3D( maxs, 1, 1 );
			SPoint3D by = low + new SPoint3D( 1, maxs, 1 );
			SPoint3D bz = low + new SPoint3D( 1, 1, maxs );
			Vertex v1 = this.AddVertex( low );
			Vertex v2 = this.AddVertex( bx );
			Vertex v3 = this.AddVertex( by );
			Vertex v4 = this.AddVertex( bz );
			// Seed vertices are marked Exterior, so every simplex touching them is discarded at
			// the end. They also stay eligible for cavity removal when doInterior is set.
			v1.Exterior = true;
			v2.Exterior = true;
			v3.Exterior = true;
			v4.Exterior = true;
			// v2, v3, v4, v1 is passed so that AddSimplex's orientation test and swap give
			// consistent facets. Any order would be reoriented, but this order fixes which corner
			// becomes Vertex1.
			Simplex surround = this.AddSimplex( v2, v3, v4, v1 );

			// For each point, scan the list of simplices. Determine if the point is contained within the circumsphere of
			// the simplex. If it is, the simplex is removed and the cavity is refilled from the new point.
			Octree<Simplex> ot = new Octree<Simplex>( this.Bounds() );
			ot.Add( surround.CircumBounds(), surround );
			foreach ( PointZ p in mp._Objects )
			{
				BoundingBox pbox = new BoundingBox( p._Point3D, p._Point3D );
				List<Facet> boundary = new List<Facet>();
				List<Simplex> remove = new List<Simplex>();
				foreach ( Simplex s in ot.TouchingBounds( pbox ) )
				{
					if ( s.PointInCircumSphere( p._Point3D ) )
					{
						// With doInterior set, only simplices that still touch a seed vertex are
						// reopened. Interior tetrahedra formed earlier are kept even when a later
						// point falls inside their circumsphere.
						if ( !doInterior || s.Vertex1.Exterior || s.Vertex2.Exterior || s.Vertex3.Exterior ||
								s.Vertex4.Exterior )
						{
							remove.Add( s );
						}
					}
				}
				// The cavity boundary must be collected before the simplices are removed.
				// RemoveSimplex clears the Other links that ToggleFacetInList uses to recognise a
				// face shared by two removed simplices.
				foreach ( Simplex s in remove )
				{
					this.ToggleFacetInList( s.Facet1, boundary );
					this.ToggleFacetInList( s.Facet2, boundary );
					this.ToggleFacetInList( s.Facet3, boundary );
					this.ToggleFacetInList( s.Facet4, boundary );
				}
				foreach ( Simplex r in remove )
				{
					this.RemoveSimplex( r );
					// Octree removal uses the same cached CircumBounds as insertion, so it finds
					// the entry even though the simplex has already left the complex.
					ot.Remove( r.CircumBounds(), r );
				}
				Vertex v = this.AddVertex( p._Point3D );
				foreach ( Facet b in boundary )
				{
					// Cavity facets face outward from the removed simplices. Passing Vertex3
					// before Vertex2 reverses that winding, so the new tetrahedron lies on the new
					// point's side of the facet.
					Simplex nsim = this.AddSimplex( v, b.Vertex1, b.Vertex3, b.Vertex2 );
					if ( nsim != null ) ot.Add( nsim.CircumBounds(), nsim );
				}
			}
			{
				// Now remove all simplices incident with an exterior vertex
				List<Simplex> remove = new List<Simplex>();
				foreach ( Simplex s in this.simplexList )
				{
					if ( s.Vertex1.Exterior || s.Vertex2.Exterior || s.Vertex3.Exterior || s.Vertex4.Exterior )
					{
						remove.Add( s );
					}
				}
				foreach ( Simplex s in remove )
				{
					this.RemoveSimplex( s );
				}
			}
		}
		private void ToggleFacetInList( Facet f, List<Facet> bd )
		{
			for ( int i = 0; i < bd.Count; i++ )
			{
				// A face shared by two removed simplices appears once as a facet and once as its
				// twin. The second sighting cancels the first, so only faces on the cavity
				// boundary remain.
				if ( bd[i] == f || bd[i].Other == f )
				{
					bd.RemoveAt( i );
					return;
				}
			}
			bd.Add( f );
		}
		public Facet AddFacet( SPoint3D pt1, SPoint3D pt2, SPoint3D pt3 )
		{
			Vertex v1 = this.AddVertex( pt1 );
			Vertex v2 = this.AddVertex( pt2 );
			Vertex v3 = this.AddVertex( pt3 );
			return this.AddFacet( v1, v2, v3 );
		}
		public Facet AddFacet( Vertex v1, Vertex v2, Vertex v3 )
		{
			// Vertices are compared by reference. After VertexSet merging, points closer than the
			// set's tolerance become the same Vertex, so this check also rejects nearly coincident
			// points.
			if ( v1 == v2 || v2 == v3 || v3 == v1 )
			{
				throw new SpatialVUException( "Attempt to add degenerate facet to simplex in ComplexZ" );
			}
			Facet res = null;
			// Candidate facets are found through the vertex adjacency lists. Searching all three
			// lists covers a facet that any one list may not hold, which can happen after
			// removals.
			foreach ( Facet f in v1.Facets )
			{
				if ( f.Contains( v2 ) && f.Contains( v3 ) )
				{
					res = f;
					break;
				}
			}
			if ( res == null )
			{
				foreach ( Facet f in v2.Facets )
				{
					if ( f.Contains( v1 ) && f.Contains( v3 ) )
					{
						res = f;
						break;
					}
				}
			}
			if ( res == null )
			{
				foreach ( Facet f in v3.Facets )
				{
					if ( f.Contains( v1 ) && f.Contains( v2 ) )
					{
						res = f;
						break;
					}
				}
			}
			if ( res != null )
			{
				// Ensure that the orientations are consistent... opposite
				int ie = res.IndexOf( v1 );
				if ( res.IndexOf( v2 ) == ( ie + 1 ) % 3 )
				{
					return res;
				}

				// Return existing facet, unless there is already an opposite
				if ( res.Other != null )
				{
					return res.Other;
				}
				// The twin reverses the winding of res, so the two sides of an interior face
				// always carry opposite normals. Volume relies on this, because their
				// contributions then cancel.
				res.Other = new Facet( res.Vertex1, res.Vertex3, res.Vertex2 );
				res.Other.Other = res;
				res.Vertex1.Facets.Add( res.Other );
				res.Vertex2.Facets.Add( res.Other );
				res.Vertex3.Facets.Add( res.Other );
				this.facetList.Add( res.Other );
				return res.Other;
			}

			// Create facet with orientation
			res = new Facet( v1, v2, v3 );
			v1.Facets.Add( res );
			v2.Facets.Add( res );
			v3.Facets.Add( res );
			this.facetList.Add( res );
			return res;
		}
		public void RemoveFacet( Facet fac )
		{
			// Unlinking both directions leaves the surviving twin with Other == null, so it counts
			// as boundary again in Boundary and GetMarkedBoundary.
			if ( fac.Other != null )
			{
				fac.Other.Other = null;
				fac.Other = null;
			}
			fac.Vertex1.Facets.Remove( fac );
			fac.Vertex2.Facets.Remove( fac );
			fac.Vertex3.Facets.Remove( fac );
			this.facetList.Remove( fac );
		}
		public Vertex AddVertex( SPoint3D pt )
		{
			return this.vertexSet.Add( pt );
		}
		public Vertex AddVertexNoCheck( SPoint3D pt )
		{
			return this.vertexSet.AddNoCheck( pt );
		}
		public Vertex LookupVertex( SPoint3D pt )
		{
			// This compares squared distances to avoid a square root. It scans every vertex
			// linearly, unlike VertexSet.Lookup, which goes through the octree.
			double c = Parameters.TheParameters.TOLERANCE3D;
			c *= c;
			foreach ( Vertex v in this.vertexSet )
			{
				if ( ( v.Position - pt ).LengthSquared() < c )
				{
					return v;
				}
			}
			return null;
		}
		public void CalcNormals()
		{
			foreach ( Facet f in this.facetList )
			{
				f.CalcNormal();
			}
		}
		public void Clear()
		{
			this.facetList.Clear();
			this.vertexSet.Clear();
			this.simplexList.Clear();
		}

		public override void TransformInPlace( AffineTransform tx )
		{
			BoundingBox nb = new BoundingBox();
			nb.Empty = true;
			foreach ( Vertex v in this.Vertices )
			{
				SPoint3D pt = v.Position;
				tx.ApplyTo( ref pt );
				v.SetPosition( pt );
				nb.UnionWithSPoint3D( pt );
			}
			// Setting the vertex-set bounds rebuilds the octree at the new positions.
			this.vertexSet.Bounds = nb;
			// Normals are cached per facet, so they must be recomputed after positions change.
			this.CalcNormals();
			this.MakeDirty();
		}
		public override Geometry Transform( AffineTransform tx )
		{
			Geometry g = this.Clone();
			g.TransformInPlace( tx );
			return g.BaseObject();
		}
		#endregion


		#region Spatial API
		public override Geometry Intersection( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			if ( rhs.GetType().IsSubclassOf( typeof( ComplexZ ) ) )
			{
				return this.BooleanCombine( rhs as ComplexZ, true, true ); // Handle this separately
			}
			return new Geometry();
		}
		public override Geometry Difference( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			if ( rhs.GetType().IsSubclassOf( typeof( ComplexZ ) ) )
			{
				return this.BooleanCombine( rhs as ComplexZ, true, false ); // Handle this separately
			}
			return this.Clone();
		}
		public override Geometry Union( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			if ( rhs.GetType().IsSubclassOf( typeof( ComplexZ ) ) )
			{
				return this.BooleanCombine( rhs as ComplexZ, false, false ); // Handle this separately
			}
			GeometryCollection res = new GeometryCollection();
			res.Add( this );
			res.Add( rhs );
			return res;
		}
		public override Geometry SymmetricDifference( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			if ( !( rhs is ComplexZ ) )
			{
				throw new SpatialVUException( "Incompatible types in symdifference between " + this.GetType().Name + " and " +
						rhs.GetType().Name );
			}
			return new Geometry();
		}
		public override Geometry Buffer( double d )
		{
			return this;
		}
		public override Geometry ConvexHull()
		{
			ComplexZ ret = new ComplexZ();
			ret.TriangulateVertices( this, false );
			return ret;
		}
		public override int Equals( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}
		public override int Disjoint( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}
		public override int Touches( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}
		public override int Within( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}
		public override int Overlaps( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}
		public override int Crosses( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}
		public override int Intersects( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}
		public override int Contains( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}
		public override int Relate( Geometry rhs, string patternMatrix )
		{
			return base.Relate( rhs, patternMatrix );
		}
		public override string Relation( Geometry rhs )
		{
			return base.Relation( rhs );
		}
		public override double Distance( Geometry rhs )
		{
			rhs = rhs.TransformCoordinates( this.SRID );
			return 0;
		}

		IEnumerable<SPoint3D> IVertexEnumerable.Vertices
		{
			get
			{
				foreach ( Vertex v in this.vertexSet )
				{
					yield return v.Position;
				}
			}
		}
		#endregion
		public override Geometry TransformCoordinates( int newSrid )
		{
			// With an equal SRID, the same instance is returned rather than a copy.
			if ( this._SRID == newSrid )
			{
				return this;
			}
			CoordinateTransformation tx = new CoordinateTransformation( this._SRID, newSrid );
			ComplexZ ret = this.Clone() as ComplexZ;
			ret.Vertices.ReprojectVertices( tx );
			ret.CalcNormals();
			ret._SRID = newSrid;
			return ret;
		}
		public override void TransformCoordinatesInPlace( int newSrid )
		{
			if ( this._SRID == newSrid )
			{
				return;
			}
			CoordinateTransformation tx = new CoordinateTransformation( this._SRID, newSrid );
			this.Vertices.ReprojectVertices( tx );
			this.CalcNormals();
			this._SRID = newSrid;
			this.MakeDirty();
		}
		public override Geometry TransformCoordinateSystem( CoordinateTransformation tx )
		{
			ComplexZ ret = this.Clone() as ComplexZ;
			ret.Vertices.ReprojectVertices( tx );
			ret.CalcNormals();
			return ret;
		}

		public override void TransformCoordinateSystemInPlace( CoordinateTransformation tx )
		{
			this.Vertices.ReprojectVertices( tx );
			this.CalcNormals();
			this.MakeDirty();
		}
		public partial class Facet
		{
			private Vertex firstVertex;
			private Vertex secondVertex;
			private Vertex thirdVertex;
			private Facet otherFacet;
			private Simplex owningSimplex;
			private SPoint3D normalVector;
			public Facet( Vertex v1, Vertex v2, Vertex v3 )
			{
				this.firstVertex = v1;
				this.secondVertex = v2;
				this.thirdVertex = v3;
				if ( v1 == v2 || v2 == v3 || v1 == v3 )
				{
					throw new SpatialVUException( "Duplicated vertices in Facet" );
				}
				this.CalcNormal();
			}
			public Vertex Vertex1
			{
				get
				{
					return this.firstVertex;
				}
			}
			public Vertex Vertex2
			{
				get
				{
					return this.secondVertex;
				}
			}
			public Vertex Vertex3
			{
				get
				{
					return this.thirdVertex;
				}
			}
			public IEnumerable<Vertex> Vertices
			{
				get
				{
					yield return this.firstVertex;
					yield return this.secondVertex;
					yield return this.thirdVertex;
				}
			}
			public Facet Other
			{
				get
				{
					return this.otherFacet;
				}
				set
				{
					this.otherFacet = value;
				}
			}
			public Simplex Simplex
			{
				get
				{
					return this.owningSimplex;
				}
				set
				{
					this.owningSimplex = value;
				}
			}
			public Vertex this[int index]
			{
				get
				{
					switch ( index )
					{
						case 0:
							return this.Vertex1;
						case 1:
							return this.Vertex2;
						case 2:
							return this.Vertex3;
						default:
							throw new SpatialVUException( "Vertex index out of range" );
					}
				}
			}
			public int IndexOf( Vertex v )
			{
				if ( v == this.firstVertex )
				{
					return 0;
				}
				if ( v == this.secondVertex )
				{
					return 1;
				}
				if ( v == this.thirdVertex )
				{
					return 2;
				}
				return -1;
			}
			public void CalcNormal()
			{
				this.normalVector = ( this.Vertex2.Position - this.Vertex1.Position ) *
						( this.Vertex3.Position - this.Vertex1.Position );
				normalVector.NormalizeInPlace();
			}
			public SPoint3D Normal
			{
				get
				{
					return this.normalVector;
				}
			}
			public double MaxEdgeLength
			{
				get
				{
					double l1 = this.firstVertex.Position.DistanceTo( this.Vertex2.Position );
					double l2 = this.secondVertex.Position.DistanceTo( this.Vertex3.Position );
					double l3 = this.thirdVertex.Position.DistanceTo( this.Vertex1.Position );
					if ( l1 < l2 )
					{
						l1 = l2;
					}
					if ( l3 < l1 )
					{
						return l1;
					}
					return l3;
				}
			}
			public double MinEdgeLength
			{
				get
				{
					double l1 = this.firstVertex.Position.DistanceTo( this.Vertex2.Position );
					double l2 = this.secondVertex.Position.DistanceTo( this.Vertex3.Position );
					double l3 = this.thirdVertex.Position.DistanceTo( this.Vertex1.Position );
					if ( l1 > l2 )
					{
						l1 = l2;
					}
					if ( l3 > l1 )
					{
						return l1;
					}
					return l3;
				}
			}

			internal bool LiesInPlane( SPoint3D v )
			{
				SPoint3D e = v - this.Vertex1.Position;
				double l = e.Length();
				// A point that coincides with Vertex1 is taken to lie in the plane, because its
				// direction is undefined.
				if ( l < Parameters.TheParameters.TOLERANCE3D )
				{
					return true;
				}
				e = e / l;
				if ( Math.Abs( e.Dot( this.Normal ) ) < Parameters.TheParameters.TOLERANCE3D )
				{
					return true;
				}
				return false;
			}
			internal bool TryGetBarycentricCoords( SPoint3D point, ref double mu, ref double lambda, ref double d )
			{
				SPoint3D an = this.Vertex2.Position - this.Vertex1.Position;
				SPoint3D ac = this.Vertex3.Position - this.Vertex1.Position;
				SPoint3D ap = point - this.Vertex1.Position;
				// Normal × an lies in the facet plane, perpendicular to edge an. Projecting onto
				// it isolates the coordinate along ac; likewise t2 isolates the coordinate along
				// an. The third coordinate is whatever remains of the total of 1.
				SPoint3D t1 = this.Normal * an;
				d = ac.Dot( t1 );
				if ( Math.Abs( d ) < Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				d = ap.Dot( t1 ) / d;
				// Each coordinate may overshoot [0,1] by TOLERANCE3D, so points on edges count as
				// inside.
				if ( d < -Parameters.TheParameters.TOLERANCE3D ||
						d > 1.0 + Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}

				SPoint3D t2 = this.Normal * ac;
				lambda = an.Dot( t2 );
				if ( Math.Abs( lambda ) < Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				lambda = ap.Dot( t2 ) / lambda;
				if ( lambda < -Parameters.TheParameters.TOLERANCE3D ||
						lambda > 1.0 + Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				mu = 1.0 - lambda - d;
				if ( mu < -Parameters.TheParameters.TOLERANCE3D ||
						mu > 1.0 + Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				return true;
			}
			public double Area()
			{
				return ( ( this.Vertex2.Position - this.Vertex1.Position ) * ( this.Vertex3.Position -
						this.Vertex1.Position ) ).Length() / 2.0;
			}
			public SPoint3D Centroid()
			{
				return ( this.Vertex1.Position + this.Vertex2.Position + this.Vertex3.Position ) / 3.0;
			}
			public BoundingBox Bounds()
			{
				SPoint3D minp = this.Vertex1.Position;
				SPoint3D maxp = minp;
				minp.Minimize( this.Vertex2.Position );
				maxp.Maximize( this.Vertex2.Position );
				minp.Minimize( this.Vertex3.Position );
				maxp.Maximize( this.Vertex3.Position );
				return new BoundingBox( minp, maxp );
			}
			public override string ToString()
			{
				return this.Vertex1.Position.ToString() + ", " + this.Vertex2.Position.ToString() + ", " +
						this.Vertex3.Position.ToString() + ( this.otherFacet == null ? " Boundary" : "" );
			}

			public bool Contains( Vertex vertex )
			{
				return this.firstVertex == vertex || this.secondVertex == vertex || this.thirdVertex == vertex;
			}
		}
		public partial class Simplex
		{
			private bool isMarked;
			private Vertex firstVertex;
			private Vertex secondVertex;
			private Vertex thirdVertex;
			private Vertex fourthVertex;
			private Facet firstFacet;
			private Facet secondFacet;
			private Facet thirdFacet;
			private Facet fourthFacet;
			private SPoint3D circumCenterPoint;
			private double circumRadiusSquaredValue;
			private double circumRadiusValue;
			public Simplex( Facet f1, Facet f2, Facet f3, Facet f4 )
			{
				this.firstFacet = f1;
				this.secondFacet = f2;
				this.thirdFacet = f3;
				this.fourthFacet = f4;
				this.firstVertex = this.firstFacet.Vertex1;
				this.secondVertex = this.firstFacet.Vertex2;
				this.thirdVertex = this.firstFacet.Vertex3;
				// Facet1 holds three of the four corners. The fourth vertex is whichever corner of
				// Facet2 is not in Facet1. If Facet2 lies entirely within Facet1's vertices, the
				// facets cannot form a tetrahedron.
				if ( !this.firstFacet.Contains( f2.Vertex1 ) )
				{
					this.fourthVertex = f2.Vertex1;
				}
				else if ( !this.firstFacet.Contains( f2.Vertex2 ) )
				{
					this.fourthVertex = f2.Vertex2;
				}
				else if ( !this.firstFacet.Contains( f2.Vertex3 ) )
				{
					this.fourthVertex = f2.Vertex3;
				}
				else
				{
					throw new SpatialVUException( "Incorrect facets added to simplex" );
				}
				// Ownership is set here, so a facet passed to a second simplex would be
				// overwritten. AddSimplex checks for that before calling this constructor.
				f1.Simplex = this;
				f2.Simplex = this;
				f3.Simplex = this;
				f4.Simplex = this;
			}
			public bool Marked
			{
				get
				{
					return this.isMarked;
				}
				set
				{
					this.isMarked = value;
				}
			}
			public Vertex Vertex1
			{
				get
				{
					return this.firstVertex;
				}
			}
			public Vertex Vertex2
			{
				get
				{
					return this.secondVertex;
				}
			}
			public Vertex Vertex3
			{
				get
				{
					return this.thirdVertex;
				}
			}
			public Vertex Vertex4
			{
				get
				{
					return this.fourthVertex;
				}
			}
			public Facet Facet1
			{
				get
				{
					return this.firstFacet;
				}
			}
			public Facet Facet2
			{
				get
				{
					return this.secondFacet;
				}
			}
			public Facet Facet3
			{
				get
				{
					return this.thirdFacet;
				}
			}
			public Facet Facet4
			{
				get
				{
					return this.fourthFacet;
				}
			}

			/// <summary>
			/// Volume of tetrahedron.
			/// </summary>
			public double Volume
			{
				get
				{
					return Math.Abs( ( ( this.Vertex2.Position - this.Vertex1.Position ) *
							( this.Vertex3.Position - this.Vertex1.Position ) ).Dot( this.Vertex4.Position -
							this.Vertex1.Position ) ) / 6.0;
				}
			}
			public Vertex OtherVertex( Facet facet )
			{
				foreach ( Vertex v in this.Vertices )
				{
					if ( v != facet.Vertex1 && v != facet.Vertex2 && v != facet.Vertex3 )
					{
						return v;
					}
				}
				return null;
			}
			public BoundingBox Bounds()
			{
				BoundingBox res = new BoundingBox( this.Vertex1.Position, this.Vertex1.Position );
				res.UnionWithSPoint3D( this.Vertex2.Position );
				res.UnionWithSPoint3D( this.Vertex3.Position );
				res.UnionWithSPoint3D( this.Vertex4.Position );
				return res;
			}
			public BoundingBox CircumBounds()
			{
				// A squared radius of zero marks the sphere as not yet computed. Positions are
				// cached after the first call, so moving vertices later does not refresh the
				// circumsphere.
				if ( this.circumRadiusSquaredValue == 0 )
				{
					this.ComputeCircumsphere();
				}
				return new BoundingBox( this.circumCenterPoint.X - this.circumRadiusValue, this.circumCenterPoint.Y - this.circumRadiusValue,
						this.circumCenterPoint.Z - this.circumRadiusValue, this.circumCenterPoint.X + this.circumRadiusValue,
						this.circumCenterPoint.Y + this.circumRadiusValue, this.circumCenterPoint.Z + this.circumRadiusValue );
			}
			public SPoint3D Centroid()
			{
				return ( this.firstVertex.Position + this.secondVertex.Position + this.thirdVertex.Position +
						this.fourthVertex.Position ) / 4.0;
			}
			/// <summary>
			/// Is pt properly inside the simplex-ie not on the border? (strictness within TOLERANCE3D)
			/// </summary>
			public bool ProperlyContains( SPoint3D pt )
			{
				// Facet normals point out of the simplex in this winding. Requiring a strictly
				// negative distance beyond the tolerance excludes points on the border; Contains
				// below instead allows them within the tolerance.
				if ( this.firstFacet.Normal.Dot( pt - this.firstFacet.Vertex1.Position ) <= Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				if ( this.secondFacet.Normal.Dot( pt - this.secondFacet.Vertex1.Position ) <= Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				if ( this.thirdFacet.Normal.Dot( pt - this.thirdFacet.Vertex1.Position ) <= Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				if ( this.fourthFacet.Normal.Dot( pt - this.fourthFacet.Vertex1.Position ) <= Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				return true;
			}
			public IEnumerable<Facet> Facets
			{
				get
				{
					yield return this.firstFacet;
					yield return this.secondFacet;
					yield return this.thirdFacet;
					yield return this.fourthFacet;
				}
			}
			public IEnumerable<Vertex> Vertices
			{
				get
				{
					yield return this.firstVertex;
					yield return this.secondVertex;
					yield return this.thirdVertex;
					yield return this.fourthVertex;
				}
			}
			public bool Contains( SPoint3D pt )
			{
				if ( this.firstFacet.Normal.Dot( pt - this.firstFacet.Vertex1.Position ) <= -Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				if ( this.secondFacet.Normal.Dot( pt - this.secondFacet.Vertex1.Position ) <= -Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				if ( this.thirdFacet.Normal.Dot( pt - this.thirdFacet.Vertex1.Position ) <= -Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				if ( this.fourthFacet.Normal.Dot( pt - this.fourthFacet.Vertex1.Position ) <= -Parameters.TheParameters.TOLERANCE3D )
				{
					return false;
				}
				return true;
			}
			public bool ContainsVertex( Vertex vm )
			{
				return this.firstFacet.Contains( vm ) ||
						this.secondFacet.Contains( vm ) ||
						this.thirdFacet.Contains( vm ) ||
						this.fourthFacet.Contains( vm );
			}
			public override string ToString()
			{
				return this.Vertex1.ToString() + " | " + this.Vertex2.ToString() + " | " + this.Vertex3.ToString() +
						" | " + this.Vertex4.ToString();
			}
			public SPoint3D CircumCenter
			{
				get
				{
					if ( this.circumRadiusSquaredValue == 0 )
					{
						this.ComputeCircumsphere();
					}
					return this.circumCenterPoint;
				}
			}
			public double CircumRadiusSquared
			{
				get
				{
					if ( this.circumRadiusSquaredValue == 0 )
					{
						this.ComputeCircumsphere();
					}
					return this.circumRadiusSquaredValue;
				}
			}
			public double CircumRadius
			{
				get
				{
					if ( this.circumRadiusSquaredValue == 0 )
					{
						this.ComputeCircumsphere();
					}
					return this.circumRadiusValue;
				}
			}
			private void ComputeCircumsphere()
			{
				SPoint3D t;
				// The circumcentre c satisfies (pi-pj)·c = (|pi|²-|pj|²)/2 for consecutive vertex
				// pairs. These rows form this matrix, and its inverse applied to f gives c. For
				// example, corners (0,0,0), (2,0,0), (0,2,0), (0,0,2) give c = (1,1,1) and a
				// squared radius of 3.
				AffineTransform txx = new AffineTransform( this.firstVertex.Position - this.secondVertex.Position,
						this.secondVertex.Position - this.thirdVertex.Position, this.thirdVertex.Position - this.fourthVertex.Position );
				try
				{
					txx = txx.Inverse();

					t = this.firstVertex.Position;
					double xl1 = t.LengthSquared();
					t = this.secondVertex.Position;
					double xl2 = t.LengthSquared();
					t = this.thirdVertex.Position;
					double xl3 = t.LengthSquared();
					t = this.fourthVertex.Position;
					double xl4 = t.LengthSquared();
					SPoint3D f = new SPoint3D( ( xl1 - xl2 ) / 2.0, ( xl2 - xl3 ) / 2.0, ( xl3 - xl4 ) / 2.0 );

					this.circumCenterPoint = txx.Apply( f );
					t = this.firstVertex.Position - this.circumCenterPoint;
					this.circumRadiusSquaredValue = t.LengthSquared();
					this.circumRadiusValue = Math.Sqrt( this.circumRadiusSquaredValue );
				}
				catch ( Exception ) // singular...
				{
					// A singular matrix means coplanar vertices. With a radius squared of -1,
					// PointInCircumSphere is always false. The zero test in the accessors does not
					// treat -1 as uncomputed, so the matrix is not inverted again.
					this.circumRadiusSquaredValue = -1; //infinite
				}
			}
			public bool PointInCircumSphere( SPoint3D pt )
			{
				// PointInCircumSphere reads the cached fields directly, so CircumBounds or another
				// accessor must have run first. Subtracting TOLERANCE3D makes points on or near
				// the sphere count as outside, which keeps cospherical points from re-opening each
				// other's cavities.
				return ( pt - this.circumCenterPoint ).LengthSquared() <= ( this.circumRadiusSquaredValue -
						Parameters.TheParameters.TOLERANCE3D );
			}
			public double SmallestFacetArea
			{
				get
				{
					return this.Facets.Select( k => k.Area() ).Min();
				}
			}
			public double LargestFacetArea
			{
				get
				{
					return this.Facets.Select( k => k.Area() ).Max();
				}
			}
			public double SmallestEdgeLength
			{
				get
				{
					return this.Facets.Select( k => k.MinEdgeLength ).Min();
				}
			}
			public double LargestEdgeLength
			{
				get
				{
					return this.Facets.Select( k => k.MaxEdgeLength ).Max();
				}
			}
		}
		public class Vertex
		{
			private SPoint3D position;
			private List<Facet> facetList = new List<Facet>();
			private bool isExterior;
			internal Vertex()
			{
			}
			internal Vertex( SPoint3D position )
			{
				this.position = position;
			}
			public SPoint3D Position
			{
				get
				{
					return this.position;
				}
			}
			internal void SetPosition( SPoint3D p )
			{
				this.position = p;
			}
			public IList<Facet> Facets
			{
				get
				{
					return this.facetList;
				}
			}
			public override string ToString()
			{
				return this.Position.ToString();
			}
			public override int GetHashCode()
			{
				return this.Position.GetHashCode();
			}
			public bool Exterior
			{
				get
				{
					return this.isExterior;
				}
				set
				{
					this.isExterior = value;
				}
			}
		}
		public sealed class VertexSet : IEnumerable<Vertex>
		{
			private Octree<Vertex> spatialIndex;
			private List<Vertex> vertexList = new List<Vertex>();
			/// <summary>
			/// This is the default extent for the octree. Points outside it still go into the list,
			/// and Bounds can be set to widen it, which rebuilds the index.
			/// </summary>
			private BoundingBox boundsValue = new BoundingBox( new SPoint3D( -1000, -1000, -1000 ),
					new SPoint3D( 1000, 1000, 1000 ) );
			private double toleranceValue = Parameters.TheParameters.TOLERANCE3D;
			public VertexSet()
			{
				this.spatialIndex = new Octree<Vertex>( this.boundsValue );
			}
			public double Tolerance
			{
				get
				{
					return this.toleranceValue;
				}
				set
				{
					// Zero is treated as a request for the global default, so the lookup fuzz can
					// never be zero.
					if ( value == 0 )
					{
						this.toleranceValue = Parameters.TheParameters.TOLERANCE3D;
					}
					else
					{
						this.toleranceValue = value;
					}
				}
			}
			public void Canonicalize()
			{
				this.vertexList.Sort( new VertexOrderComparer() );
				this.Trim();
			}
			public void Trim()
			{
				// Iterating backwards keeps the remaining indices valid while vertices are
				// removed.
				for ( int i = this.vertexList.Count - 1; i >= 0; i-- )
				{
					if ( this.vertexList[i].Facets.Count == 0 )
					{
						this.RemoveAt( i );
					}
				}
			}
			internal sealed class VertexOrderComparer : IComparer<Vertex>
			{
				public int Compare( Vertex x, Vertex y )
				{
					// This orders vertices lexicographically by X, then Y, then Z.
					if ( x.Position == y.Position )
					{
						return 0;
					}
					if ( ( x.Position.X < y.Position.X ) ||
							( x.Position.X == y.Position.X && x.Position.Y < y.Position.Y ) ||
							( x.Position.X == y.Position.X && x.Position.Y == y.Position.Y && x.Position.Z < y.Position.Z ) )
					{
						return -1;
					}
					else
					{
						return 1;
					}
				}
			}
			public BoundingBox Bounds
			{
				get
				{
					return this.boundsValue;
				}
				set
				{
					this.boundsValue = value;
					this.RebuildIndex();
				}
			}
			private void RebuildIndex()
			{
				this.spatialIndex = new Octree<Vertex>( this.boundsValue );
				foreach ( Vertex v in this.vertexList )
				{
					this.spatialIndex.Add( new BoundingBox( v.Position, v.Position ), v );
				}
			}
			public Vertex Lookup( SPoint3D pt )
			{
				double fuzz = this.toleranceValue;
				double f2 = fuzz * fuzz;
				// The query box has half-width fuzz around pt. The exact distance test then limits
				// matches to a sphere of that radius.
				foreach ( Vertex v in this.spatialIndex.TouchingBounds( BoundingBox.FromCentrePoint( pt.X, pt.Y, pt.Z, fuzz, fuzz, fuzz ) ) )
				{
					if ( ( v.Position - pt ).LengthSquared() < f2 )
					{
						return v;
					}
				}
				return null;
			}
			public Vertex AddNoCheck( SPoint3D pt )
			{
				Vertex v = new Vertex( pt );
				this.spatialIndex.Add( new BoundingBox( pt, pt ), v );
				this.vertexList.Add( v );
				return v;
			}
			public Vertex Add( SPoint3D pt )
			{
				Vertex v = this.Lookup( pt );
				if ( v != null )
				{
					return v;
				}
				v = this.AddNoCheck( pt );
				return v;
			}
			public void Remove( Vertex v )
			{
				// The list entry is removed only if the octree held the vertex at its current
				// position.
				if ( this.spatialIndex.Remove( new BoundingBox( v.Position, v.Position ), v ) )
				{
					this.vertexList.Remove( v );
				}
			}
			public bool Contains( Vertex v )
			{
				return this.spatialIndex.Contains( new BoundingBox( v.Position, v.Position ), v );
			}
			public void RemoveAt( int index )
			{
				this.Remove( this.vertexList[index] );
			}
			public int Count
			{
				get
				{
					return this.vertexList.Count;
				}
			}
			public int GetCount()
			{
				return this.Count;
			}
			public Vertex GetVertex( int index )
			{
				return this[index];
			}
			public Vertex this[int index]
			{
				get
				{
					return this.vertexList[index];
				}
			}
			public int IndexOf( Vertex v )
			{
				return this.vertexList.IndexOf( v );
			}
			public IEnumerator<Vertex> GetEnumerator()
			{
				return this.vertexList.GetEnumerator();
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return this.vertexList.GetEnumerator();
			}
			public void Clear()
			{
				this.spatialIndex = new Octree<Vertex>( this.boundsValue );
				this.vertexList.Clear();
			}
			internal void ReprojectVertices( CoordinateTransformation tx )
			{
				// The list is copied before positions change. Setting Bounds afterwards rebuilds
				// the octree, which was keyed by the old positions and the old extent.
				List<Vertex> dat = new List<Vertex>( this.vertexList );
				BoundingBox res = new BoundingBox();
				res.Empty = true;
				foreach ( Vertex v in dat )
				{
					v.SetPosition( tx.Transform3D( v.Position ) );
					res.UnionWithSPoint3D( v.Position );
				}
				this.Bounds = res;
			}
		}
	}
}
