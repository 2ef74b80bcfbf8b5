/*
 * Models an ellipse as a center plus two axis vectors, where the point at angle v is Center +
 * Vx·cos v + Vy·sin v. Most measurements, predicates and set operations sample that curve into a
 * closed 64-segment polygon through Vertices2D and ToPolygon and hand the work to Polygon, so
 * their results approximate the true curve. The binary and text forms both carry the center, then
 * Vx, then Vy, and reading must keep that order. Coordinate-system changes map the center and the
 * two axis end points, then rebuild the axis vectors as offsets from the mapped center.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data.Sql;
using System.Data.SqlTypes;

using Microsoft.SqlServer.Server;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    public sealed partial class Ellipse : BoundedGeometry, IVertexEnumerable2D
    {
        /// <summary>
        /// Vx and Vy are offsets from the center to the curve points at angles 0 and π/2. With
        /// these defaults a new ellipse is the unit circle at the origin, not a null ellipse.
        /// </summary>
        private SPoint2D _Vx = new SPoint2D( 1.0, 0.0 );
        private SPoint2D _Vy = new SPoint2D( 0.0, 1.0 );
        private SPoint2D _Center = new SPoint2D( 0.0, 0.0 );

        public Ellipse( )
        { }

        /// <summary>
        /// Takes the vectors as given: they need not be perpendicular or of any particular length.
        /// </summary>
        public Ellipse( SPoint2D center, SPoint2D vx, SPoint2D vy )
        {
            _Center = center;
            _Vx = vx;
            _Vy = vy;
        }

        public override int Dimension
        {
            get { return 2; }
        }

        public override int IsEmpty( )
        {
            // Follows IsNull, so an ellipse counts as empty only when both axis vectors equal
            // default(SPoint2D).
            return IsNull ? 1 : 0;
        }

        public override int IsSimple( )
        {
            return 1;
        }

        public override SPoint2D Vx
        {
            get { return _Vx; }
            set { _Vx = value; }
        }

        public override SPoint2D Vy
        {
            get { return _Vy; }
            set { _Vy = value; }
        }

        public override SPoint2D Center
        {
            get { return _Center; }
            set { _Center = value; }
        }

        SPoint2D PointAtAngle( double v )
        {
            double cosv = Math.Cos( v );
            double sinv = Math.Sin( v );

            // Example: with center (10,0), Vx (2,0), Vy (0,1) and v = π/2, cos is 0 and sin is 1,
            // giving (10,1).
            return _Center + _Vx * cosv + _Vy * sinv;
        }

        public override Geometry Centroid( )
        {
            // PointOnSurface below returns the same center as a plain 2D Point, while this returns
            // a PointZ built from its 3D projection.
            return MakeSame( new PointZ( _Center.Project3D( ) ) ) as PointZ;
        }

        public override Geometry PointOnSurface( )
        {
            return new Point( _Center );
        }

        public override double Area( )
        {
            // Uses the lengths of the two vectors: lengths 2 and 1 give 2π.
            return Math.PI * _Vx.Length( ) * _Vy.Length( );
        }

        public override GeometryTypeCode GeometryCode
        { get { return GeometryTypeCode.ELLIPSE; } }

        public override void Read( BinaryReader rr )
        {
            // Attributes are read only after the geometry body, matching the order in which Write
            // emits them.
            OGCBinaryReader r = new OGCBinaryReader( rr, false );
            ReadOGC( r );
            r.ReadAttributes( this );
        }


        public override void ReadOGC( OGCBinaryReader r )
        {
            // Checks the type code in the stream against ELLIPSE before the three points are read.
            r.ExpectGeometryTypeCode( GeometryCode );

            // Center, Vx, Vy must be read in the same order WriteOGC writes them.
            _Center.Read( r );
            _Vx.Read( r );
            _Vy.Read( r );
        }

        public override void Write( BinaryWriter ww )
        {
            OGCBinaryWriter w = new OGCBinaryWriter( ww );
            WriteOGC( w );
            w.WriteAttributes( this );
        }

        public override void WriteOGC( OGCBinaryWriter w )
        {
            w.WriteGeometryTypeCode( GeometryCode );
            _Center.Write( w );
            _Vx.Write( w );
            _Vy.Write( w );
        }

        public override bool IsNull
        { get { return _Vx == default( SPoint2D ) && _Vy == default( SPoint2D ); } }

        public override void FromString( StringParser sp )
        {
            // Expected text form: the geometry type, then "(", center, ",", Vx, ",", Vy, ")". Each
            // missing piece throws a SpatialVUException naming what was expected.
            if ( !sp.PassGeoCode( GeometryType ) )
                throw new SpatialVUException( "Expected '" + GeometryType + "' in Ellipse representation" );

            if ( !sp.Pass( "(" ) )
                throw new SpatialVUException( "Expected '(' after '" + GeometryType + "' in Ellipse representation" );

            if ( !_Center.FromString( sp ) )
                throw new SpatialVUException( "Expected center after '(' in Ellipse representation" );

            if ( !sp.Pass( "," ) )
                throw new SpatialVUException( "Expected ',' after center in Ellipse representation" );

            if ( !_Vx.FromString( sp ) )
                throw new SpatialVUException( "Expected Vx after ',' in Ellipse representation" );

            if ( !sp.Pass( "," ) )
                throw new SpatialVUException( "Expected ',' after Vx in Ellipse representation" );

            if ( !_Vy.FromString( sp ) )
                throw new SpatialVUException( "Expected Vy after ',' in Ellipse representation" );

            if ( !sp.Pass( ")" ) )
                throw new SpatialVUException( "Expected ')' in Ellipse representation" );
        }

        public override void ToStringBuilder( StringBuilder sb )
        {
            sb.Append( GeometryType + "(" );
            // Each point is written with a space as the separator argument, and the commas between
            // the three points come from the Append calls between them.
            _Center.ToStringBuilder( sb, " " );
            sb.Append( ',' );
            _Vx.ToStringBuilder( sb, " " );
            sb.Append( ',' );
            _Vy.ToStringBuilder( sb, " " );
            sb.Append( ')' );
        }

        public static Ellipse Parse( string s )
        {
            StringParser sp = new StringParser( s );
            // Starts from the unit-circle defaults, but FromString overwrites all three fields or
            // throws.
            Ellipse e = new Ellipse( );
            e.FromString( sp );
            return e;
        }

        public override Geometry Clone( )
        {
            Ellipse l = new Ellipse( _Center, _Vx, _Vy );
            return MakeSame( l );
        }

        public override string ToString( )
        {
            StringBuilder sb = new StringBuilder( );
            this.ToStringBuilder( sb );
            return sb.ToString( );
        }


        public static Ellipse Null
        {
            get
            {
                // The default constructor would give a unit circle, so both vectors are reset to
                // default(SPoint2D) to meet the IsNull test.
                return new Ellipse( ) { Vx = default( SPoint2D ), Vy = default( SPoint2D ) };
            }
        }

        public override bool ComputeBounds()
        {
            // Bounds are rebuilt from the 65 sampled points, so they bound the 64-segment polygon
            // rather than the exact curve.
            _Bounds.Empty = true;
            foreach( SPoint2D p in Vertices2D )
                _Bounds.UnionWithSPoint3D( p.Project3D() );
            
            return ( !_Bounds.Empty );
        }

        public override bool Hook( double px, double py, PerspectiveTransform tx, double tolerance, HookList list )
        {
            if ( !Visible || !Selectable )
                return false;

            // Hits go into a temporary list first and are then re-created with this ellipse as
            // their owner, so callers see the ellipse rather than the polygon built for the test.
            HookList hl = new HookList( );
            if ( ToPolygon( ).Hook( px, py, tx, tolerance, hl ) )
            {
                foreach ( HookDescriptor h in hl )
                    list.Add( new HookDescriptor( this, h.Distance, h.HookPosition ) );

                return true;
            }
            return false;
        }


        public Polygon ToPolygon()
        {            
            Polygon p = new Polygon( );
            
            // Vertices2D already repeats its first point at the end, so the ring arrives closed.
            foreach( SPoint2D v in Vertices2D )
                p._ExteriorRing.Add( v );
            
            // SRID is copied before MakeSame so the polygon stays in this ellipse's coordinate
            // system.
            p.SRID = this.SRID;
            
            return MakeSame( p ) as Polygon;
        }

        public override Geometry ToMultiPolygon()
        {
            return MakeSame(new MultiPolygon(new Polygon[] { ToPolygon() }));
        }

        public override Geometry Boundary()
        {
            return MakeSame( ToPolygon().ExteriorRing());
        }

        public override void TransformInPlace( AffineTransform tx )
        {
            _Center = tx.Apply2D( _Center );
            // The axis vectors are offsets from the center, so they go through ApplyZeroRelative2D
            // rather than the Apply2D used for the center point.
            tx.ApplyZeroRelative2D( ref _Vx );
            tx.ApplyZeroRelative2D( ref _Vy );
            this.MakeDirty( );
        }

        public override Geometry Transform( AffineTransform tx )
        {
            // Transforms a clone, leaving this ellipse unchanged.
            Geometry g = Clone( );
            g.TransformInPlace( tx );
            return g.BaseObject( );
        }

        public override Geometry Intersection( Geometry rhs )
        {
            return ToPolygon().Intersection(rhs);
        }

        public override Geometry Difference( Geometry rhs )
        {
            return ToPolygon().Difference(rhs);
        }

        public override Geometry Union( Geometry rhs )
        {
            // rhs is brought into this SRID first so the difference below compares like
            // coordinates.
            rhs = rhs.TransformCoordinates( SRID );
            // Exact type checks: a subclass of Polygon or MultiPolygon falls to the last branch.
            // For a polygon, the result is rhs minus this ellipse's polygon plus the ellipse
            // itself.
            if( rhs.GetType( ) == typeof( Polygon ) )
            {
                return new GeometryCollection( new Geometry[] { rhs.Difference( ToPolygon( ) ), this } );
            }
            else if( rhs.GetType( ) == typeof( MultiPolygon ) )
            {
                return new GeometryCollection( new Geometry[] { rhs.Difference(ToPolygon()), this});
            }
            else
            {
                return new GeometryCollection(new Geometry[] { this, rhs });
            }
        }

        public override Geometry SymmetricDifference( Geometry rhs )
        {
            rhs = rhs.TransformCoordinates( SRID );
            // Joins this ellipse minus rhs with rhs minus this ellipse's polygon.
            return new GeometryCollection( new Geometry[] { this.Difference( rhs ), rhs.Difference( ToPolygon( ) ) } );
        }
        
        public override Geometry Buffer( double d )
        {
            return ToPolygon().Buffer(d);
        }

        public override Geometry ConvexHull( )
        {
            Geometry g = GeometryOps.ConvexHullAsPolyFromEnumerator(Vertices2D, 0.0, 6);
            return MakeSame(g);
        }

        public override int Equals( Geometry rhs )
        {
            // Compares the defining vectors, not the shape: an ellipse with Vx negated traces the
            // same curve but yields 0 here.
            rhs = rhs.TransformCoordinates( SRID );
            Ellipse e = rhs as Ellipse;
            if ( e == null )
                return 0;

            if ( e.Center != this.Center || e.Vx != this.Vx || e.Vy != this.Vy )
                return 0;

            return 1;
        }

        public override int Disjoint( Geometry rhs )
        {
            rhs = rhs.TransformCoordinates( SRID );
            // Returns 1 unless Intersects reports exactly 1.
            return Intersects( rhs ) == 1 ? 0 : 1;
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
            return ToPolygon().Intersects(rhs);
        }

        public override int Contains( Geometry rhs )
        {
            return ToPolygon().Contains(rhs);
        }

        public override int Relate( Geometry rhs, string patternMatrix )
        {
            return base.Relate( rhs, patternMatrix );
        }

        public override string Relation( Geometry rhs )
        {
            return ToPolygon().Relation(rhs);
        }

        public override double Distance( Geometry rhs )
        {
            return ToPolygon().Distance(rhs);
        }

        public IEnumerable<SPoint2D> Vertices2D
        {
            get
            {
                double c = 3.141592653589793 / 32;
                // Steps of π/32 from -π while below π - c/2, which gives 64 points (k = 0 to 63);
                // the c/2 margin keeps rounding from adding a 65th sample near +π.
                for ( double i = -3.141592653589793; i < 3.141592653589793 - c / 2; i += c )
                    yield return PointAtAngle(i);
                // Repeats the angle -π point to close the ring, for 65 points in all.
                yield return PointAtAngle( -3.141592653589793 );
            }
        }

        public override Geometry TransformCoordinates( int newSrid )
        {
            // Returns this instance itself, not a copy, when no change of SRID is needed.
            if ( _SRID == newSrid )
                return this;

            CoordinateTransformation tx = new CoordinateTransformation( _SRID, newSrid );
            SPoint2D c = tx.Transform2D( _Center );
            // New axis vectors are the mapped axis end points minus the mapped center. Example:
            // center (10,0) and Vx (2,0) map the points (10,0) and (12,0), and Vx becomes their
            // difference in the new system.
            return new Ellipse( c,
                tx.Transform2D( this.Center + this.Vx ) - c,
                tx.Transform2D( this.Center + this.Vy ) - c
                )
            { _SRID = newSrid };
        }

        public override void TransformCoordinatesInPlace( int newSrid )
        {
            if ( _SRID == newSrid )
                return;

            CoordinateTransformation tx = new CoordinateTransformation( _SRID, newSrid );
            SPoint2D c = tx.Transform2D( _Center );

            // _Center is assigned last because both vector lines read this.Center, which must
            // still be the old center in the old system.
            _Vx = tx.Transform2D( this.Center + this.Vx ) - c;
            _Vy = tx.Transform2D( this.Center + this.Vy ) - c;
            _Center = c;
            _SRID = newSrid;
            this.MakeDirty( );
        }

        public override Geometry TransformCoordinateSystem( CoordinateTransformation tx )
        {
            SPoint2D c = tx.Transform2D( _Center );
            // Same mapping as TransformCoordinates, but the SRID is left as MakeSame sets it.
            Ellipse e = new Ellipse( c,
                tx.Transform2D( this.Center + this.Vx ) - c,
                tx.Transform2D( this.Center + this.Vy ) - c
                );

            return MakeSame( e );
        }

        public override void TransformCoordinateSystemInPlace( CoordinateTransformation tx )
        {
            SPoint2D c = tx.Transform2D( _Center );

            // As in TransformCoordinatesInPlace, the center must keep its old value until both
            // vectors are computed.
            _Vx = tx.Transform2D( this.Center + this.Vx ) - c;
            _Vy = tx.Transform2D( this.Center + this.Vy ) - c;
            _Center = c;
            this.MakeDirty( );
        }

        public override Geometry Project3D()
        {
            // Projection, extrusion and ProjectOut work on the 64-segment polygon, not on the
            // curve.
            return ToPolygon().Project3D();
        }

        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom)
        {
            return ToPolygon().Extrude(dir, downWards, upWards, closeTop, closeBottom);
        }

        public override Geometry ProjectOut(double side, double up)
        {
            return ToPolygon().ProjectOut(side, up);
        }
    }
}
