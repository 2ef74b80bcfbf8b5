/*
 * Lays out a chain of stations that runs from Point1 between two side geometries and turns to
 * follow them. At each station, a plane through the station, normal to the current heading, is cut
 * against Side1 and Side2; the signed distances to those cuts along the side vector become Offset1
 * (left) and Offset2 (right). Generate walks the path in Interval steps and fills Items, searching
 * 5-degree turns when the offsets leave the sides, and Calculate rebuilds positions and offsets
 * from items edited by hand. Point1 and Point2 must both be set first, because their setters
 * derive the base Direction and SideVector that every heading is rotated from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrireLix.Algorithms;

namespace BrireLix.Spatial.SqlServer
{
    public class ExcavationInstruction
    {
        public BindingList<InstructionItem> Items
        {
            get { return _Items; }
        }

        public Geometry Side1
        {
            get { return _Side1; }
            set { _Side1 = value; }
        }

        public Geometry Side2
        {
            get { return _Side2; }
            set { _Side2 = value; }
        }

        public SPoint3D Point1
        {
            get { return _Point1; }
            set 
            { 
                _Point1 = value;
                CalcBasic();
            }
        }

        public SPoint3D Point2
        {
            get { return _Point2; }
            set 
            { 
                _Point2 = value;
                CalcBasic();
            }
        }

        public double Interval
        {
            get { return _Interval; }
            set { _Interval = value; }
        }

        public SPoint3D Direction
        {
            get { return _Direction; }
        }

        public SPoint3D SideVector
        {
            get { return _SideVector; }
        }

        private Geometry _Side1;
        private Geometry _Side2;
        private SPoint3D _Point1;
        private SPoint3D _Point2;
        private SPoint3D _Direction;
        private SPoint3D _SideVector;
        /// <summary>
        /// Step length for Generate, and the default DistanceAlong of items created through
        /// Items.AddNew.
        /// </summary>
        private double _Interval = 2.0;
        private BindingList<InstructionItem> _Items = new BindingList<InstructionItem>();

        public ExcavationInstruction()
        {
            // BindingList raises AddingNew only for AddNew, so items added with Add keep their own
            // values.
            _Items.AddingNew += new AddingNewEventHandler(L_AddingItem);
        }

        void L_AddingItem(object sender, AddingNewEventArgs e)
        {
            e.NewObject = new InstructionItem() { DistanceAlong = _Interval };
        }

        private void CalcBasic( )
        {
            // SideVector is Direction crossed with +Z, which points to the right of the heading in
            // plan: for Direction (1,0,0) it is (0,-1,0).
            _Direction = ( Point2 - Point1 ).Normalize( );
            _SideVector = _Direction.Cross( SPoint3D.ZAxis ).Normalize( );
        }

        /// <summary>
        /// Angles are measured from the base Direction, not from the last heading, so callers pass
        /// the running total. Positive angles turn toward SideVector: with Direction (1,0,0),
        /// Rotate(90) gives (0,-1,0). The Z of Direction is kept and the result is renormalised.
        /// </summary>
        public SPoint3D Rotate( double angleDegrees )
        {
            double r = angleDegrees / 180.0 * Math.PI;
            SPoint3D finalDir = _Direction * Math.Cos( r ) + _SideVector * Math.Sin( r );
            finalDir.Z = _Direction.Z;
            return finalDir.Normalize();
        }

        public SPoint3D CalcSideVector(SPoint3D dir)
        {
            return dir.Cross( SPoint3D.ZAxis ).Normalize( );
        }

        /// <summary>
        /// Vertex-based geometries are tested directly, 2D ones are lifted through Project3D first,
        /// and anything else counts as no intersection.
        /// </summary>
        public bool PlaneIntersection( SPoint3D pt, SPoint3D nornal, Geometry geo, out SPoint3D intPoint )
        {
            IVertexEnumerable vs = geo as IVertexEnumerable;
            if ( vs != null )
                return PlaneIntersection( pt, nornal, vs.Vertices, out intPoint );
            else
            {
                IVertexEnumerable2D ps = geo as IVertexEnumerable2D;
                if ( ps != null )
                    return PlaneIntersection( pt, nornal, ps.Vertices2D.Select( p => p.Project3D( ) ), out intPoint );
                else
                    intPoint = SPoint3D.Null;
                    return false;
            }
        }

        /// <summary>
        /// Returns the crossing on the first segment between consecutive vertices, in order, whose
        /// ends lie on opposite sides of (or on) the plane through pt. No segment from the last
        /// vertex back to the first is tested. The normal need not be unit length, because d and
        /// each dot product scale alike. Example: d=5, dlast=3 and dc=7 give t=(5-3)/4=0.5, the
        /// segment's midpoint.
        /// </summary>
        public bool PlaneIntersection( SPoint3D pt, SPoint3D nornal, IEnumerable<SPoint3D> vertices, out SPoint3D intPoint )
        {
            double d = pt.Dot( nornal );

            SPoint3D plast = vertices.FirstOrDefault( );
            double dlast = plast.Dot( nornal );

            foreach ( SPoint3D p in vertices.Skip( 1 ) )
            {
                double dc = p.Dot( nornal );
                if ( dlast <= d && dc >= d )
                {
                    double den = ( dc - dlast );
                    // Near-equal distances mean the segment lies in the plane, so the start vertex
                    // is taken instead of dividing by almost zero.
                    if ( Math.Abs( den ) < 0.0001 )
                        intPoint = plast;
                    else
                        intPoint = plast + ( p - plast ) * ( d - dlast ) / den;

                    return true;
                }

                if ( dlast >= d && dc <= d )
                {
                    double den = ( dlast - dc );
                    if ( Math.Abs( den ) < 0.0001 )
                        intPoint = plast;
                    else
                        intPoint = p + ( plast - p ) * ( d - dc ) / den;

                    return true;
                }

                dlast = dc;
                plast = p;
            }

            intPoint = SPoint3D.Null;
            return false;
        }

        public BoundingBox Bounds( )
        {
            // Starts empty so that only the sides and the two points shape the box. A missing side
            // is skipped.
            var b = new BoundingBox( ) { Empty = true };
            if ( Side1 != null )
                b.UnionWithBox( Side1.Bounds( ) );
            if ( Side2 != null )
                b.UnionWithBox( Side2.Bounds( ) );

            b.UnionWithSPoint3D( Point1 );
            b.UnionWithSPoint3D( Point2 );

            return b;
        }

        /// <summary>
        /// Items is rebuilt from scratch. The loop ends only at a break: a stretch with no side hit
        /// that is longer than the bounds, a failed side check before any item exists, or a turn
        /// search that finds no heading.
        /// </summary>
        public void Generate( )
        {
            Items.Clear( );

            InstructionItem ii = new InstructionItem( );
            ii.SetPosition( Point1 );
            double td = 0.0;
            // The size of the combined bounds caps how far the walk runs while neither side is
            // cut.
            double len = Bounds( ).Size( );

            SPoint3D dir = _Direction;
            SPoint3D sideV = _SideVector;
            SPoint3D intPoint;

            for ( int i = 0; ; ++i )
            {
                // Offset1 is positive when the Side1 cut lies left of the station, and Offset2 is
                // positive when the Side2 cut lies right of it.
                if ( PlaneIntersection( ii.GetPosition( ), dir, _Side1, out intPoint ) )
                    ii.Offset1 = ( ii.GetPosition( ) - intPoint ).Dot( sideV );
                else
                    ii.Offset1 = 0.0;

                if ( PlaneIntersection( ii.GetPosition( ), dir, _Side2, out intPoint ) )
                    ii.Offset2 = ( intPoint - ii.GetPosition( ) ).Dot( sideV );
                else
                    ii.Offset2 = 0.0;

                // Neither plane cut a side, so the walk steps forward without recording a station.
                // DistanceAlong counts from the last recorded item, so the length cap applies to
                // each gap separately.
                if ( ii.HasOffset( ) == false )
                {
                    if ( ii.DistanceAlong > len )
                        break;

                    td += _Interval;
                    ii.DistanceFromLast = td;
                    ii.DistanceAlong += _Interval;
                    ii.SetPosition( ii.GetPosition( ) + dir * _Interval );
                }
                else if ( ii.IsCorner( ) == false )
                {
                    // Reached when the offsets have opposite signs, or one is zero and the other
                    // negative. A turn from the last item is then searched; with no last item, the
                    // walk stops.
                    if ( Items.Count == 0 )
                        break;

                    InstructionItem lastii = Items[Items.Count - 1];

                    InstructionItem newi = null;

                    ii.DistanceAlong = _Interval;  // set up to calc first few iterations

                    // Tries turns from -90 to 85 degrees in 5-degree steps, each placing a
                    // candidate one Interval from the last item. It keeps the passing candidate
                    // whose two offsets are closest to each other, and the first one found wins
                    // ties.
                    for ( int ra = -90; ra < 90; ra += 5 )
                    {
                        // ii.TotalAngle still holds the previous heading here, so each candidate
                        // is ra degrees from it.
                        SPoint3D vcalc = Rotate( ra + ii.TotalAngle );
                        SPoint3D vcalcperp = CalcSideVector( vcalc );

                        ii.SetPosition( lastii.GetPosition( ) + vcalc * _Interval );

                        ii.AngleDegrees = ra;

                        if ( PlaneIntersection( ii.GetPosition( ), vcalc, _Side1, out intPoint ) )
                            ii.Offset1 = ( ii.GetPosition( ) - intPoint ).Dot( vcalcperp );
                        else
                            ii.Offset1 = 0.0;

                        if ( PlaneIntersection( ii.GetPosition( ), vcalc, _Side2, out intPoint ) )
                            ii.Offset2 = ( intPoint - ii.GetPosition( ) ).Dot( vcalcperp );
                        else
                            ii.Offset2 = 0.0;

                        if ( ii.IsCorner( ) )
                        {
                            if ( newi == null )
                            {
                                newi = ii.Clone( );
                                // TotalAngle becomes the new absolute heading, while AngleDegrees
                                // keeps the relative turn ra that Calculate later sums.
                                newi.TotalAngle += ra;
                            }
                            else if ( ii.AbsoluteOffsetSpread( ) < newi.AbsoluteOffsetSpread( ) )
                            {
                                newi = ii.Clone( );
                                newi.TotalAngle += ra;
                            }
                        }
                    }

                    if ( newi == null )
                        break;

                    newi.DistanceFromLast = _Interval;
                    td = _Interval;
                    // A clone is stored so that later moves of ii, which is now newi, do not
                    // change the stored item.
                    _Items.Add( newi.Clone() );

                    dir = Rotate( newi.TotalAngle );
                    sideV = CalcSideVector( dir );

                    ii = newi;
                    // The next station continues straight on the new heading, so its relative turn
                    // is reset.
                    ii.AngleDegrees = 0.0;
                    ii.SetPosition( ii.GetPosition( ) + dir * _Interval );
                    ii.DistanceAlong = _Interval;
                }
                else 
                {
                    // The offsets pass IsCorner: the station is recorded with the distance run
                    // since the last turn, then the walk steps on.
                    td += _Interval;
                    ii.DistanceFromLast = td;

                    _Items.Add(ii.Clone());

                    ii.SetPosition( ii.GetPosition( ) + dir * _Interval );
                    ii.DistanceAlong = _Interval;
                }
            }
        }


        /// <summary>
        /// Re-derives every item from Point1 using its AngleDegrees (the turn relative to the
        /// previous item) and its DistanceAlong (the step from it), then recomputes offsets as
        /// Generate does. DistanceFromLast restarts at each turning item and grows over straight
        /// ones: angles 0, 0, 15 with steps of 2 give 2, 4, 2.
        /// </summary>
        public void Calculate()
        {
            double ra = 0;

            double td = 0.0;
            SPoint3D dir, vcalcperp;
            SPoint3D inOf;
            SPoint3D lastPnt = Point1;

            td = 0.0;

            foreach ( var ii in _Items )
            {
                ra += ii.AngleDegrees;
                dir = Rotate( ra );
                vcalcperp = CalcSideVector( dir );

                // Each item is placed from the previous item's new position, so editing one item
                // moves all the items after it.
                ii.SetPosition( lastPnt + dir * ii.DistanceAlong );
                ii.TotalAngle = ra;

                lastPnt = ii.GetPosition( );

                if ( PlaneIntersection( ii.GetPosition( ), dir, _Side1, out inOf ) )
                    ii.Offset1 = ( ii.GetPosition( ) - inOf ).Dot( vcalcperp );
                else
                    ii.Offset1 = 0.0;

                if ( PlaneIntersection( ii.GetPosition( ), dir, _Side2, out inOf ) )
                    ii.Offset2 = ( inOf - ii.GetPosition( ) ).Dot( vcalcperp );
                else
                    ii.Offset2 = 0.0;

                if ( ii.AngleDegrees != 0.0 )
                {
                    ii.DistanceFromLast = ii.DistanceAlong;
                    td = ii.DistanceAlong;
                }
                else
                {
                    td += ii.DistanceAlong;
                    ii.DistanceFromLast = td;
                }
            }
        }


        /// <summary>
        /// Runs from the station to the Side1 cut, going left along the negated side vector by
        /// Offset1.
        /// </summary>
        public Geometry LeftGeometry( InstructionItem item )
        {
            return new LineStringZ( new SPoint3D[] { item.GetPosition( ), item.GetPosition( )-CalcSideVector(Rotate(item.TotalAngle)) * item.Offset1 } );
        }

        public Geometry RightGeometry( InstructionItem item )
        {
            return new LineStringZ( new SPoint3D[] { item.GetPosition( ), item.GetPosition( )+CalcSideVector(Rotate(item.TotalAngle)) * item.Offset2 } );
        }

        public Geometry CenterGeometry( InstructionItem item )
        {
            // Draws the step that led into the item, back along its heading by DistanceAlong.
            return new LineStringZ( new SPoint3D[] { item.GetPosition( )-Rotate(item.TotalAngle) * item.DistanceAlong, item.GetPosition( ) } );
        }

        /// <summary>
        /// Draws the previous item's heading carried forward by this item's step length. The first
        /// item has no previous item, so it gets Null.
        /// </summary>
        public Geometry TurnGeometry( InstructionItem item )
        {
            int ind = Items.IndexOf(item);
            if (ind==0)
                return Geometry.Null;

            InstructionItem pi = Items[ind-1];

            return new LineStringZ( new SPoint3D[] { pi.GetPosition( ), pi.GetPosition( ) + Rotate(pi.TotalAngle) * item.DistanceAlong } );
        }

        public Geometry CenterText( InstructionItem item, double charHeight, double charWidth )
        {
            SPoint3D dirv = Rotate(item.TotalAngle);
            SPoint3D charH = dirv * charHeight;
            SPoint3D charW = CalcSideVector(dirv) * charWidth;

            // The label sits half a character forward and to the right of the station. Its text
            // runs along the side vector and upward along the heading.
            SPoint3D o = item.GetPosition( ) + (charW+charH)*0.5;
            return new GraphicTextZ(item.DistanceFromLast.ToString("0.00"), o, charW, charH, 
                HorizontalPlacement.Left, VerticalPlacement.Bottom);

        }

        public Geometry AngleText( InstructionItem item, double charHeight, double charWidth )
        {
            SPoint3D dirv = Rotate(item.TotalAngle);
            SPoint3D charH = dirv * charHeight;
            SPoint3D charW = CalcSideVector(dirv) * charWidth;
            // Placed half a character behind the station and shifted against the sign of the turn.
            // A zero angle gets no sideways shift; positive turns are right-aligned and the others
            // left-aligned.
            SPoint3D o = item.GetPosition( ) - charH*0.5 - charW*0.5*Math.Sign(item.AngleDegrees);
            return new GraphicTextZ(item.AngleDegrees.ToString("0.00°"), o, charW, charH,
                item.AngleDegrees > 0.0 ? HorizontalPlacement.Right : HorizontalPlacement.Left, VerticalPlacement.Top);
        }

        public Geometry LeftText( InstructionItem item, double charHeight, double charWidth )
        {
            SPoint3D dirv = Rotate(item.TotalAngle);
            SPoint3D perpv = CalcSideVector(dirv);
            SPoint3D charH = dirv * charHeight;
            SPoint3D charW = perpv * charWidth;

            // Anchored one character width beyond the Side1 end and right-aligned, so the text
            // ends there.
            SPoint3D p = item.GetPosition( )-perpv*(charWidth + item.Offset1);
            return new GraphicTextZ(item.Offset1.ToString("0.00"), p, charW, charH, 
                HorizontalPlacement.Right, VerticalPlacement.VCenter);
        }

        public Geometry RightText( InstructionItem item, double charHeight, double charWidth )
        {
            SPoint3D dirv = Rotate(item.TotalAngle);
            SPoint3D perpv = CalcSideVector(dirv);
            SPoint3D charH = dirv * charHeight;
            SPoint3D charW = perpv * charWidth;

            // Anchored one character width beyond the Side2 end and left-aligned, so the text
            // starts there.
            SPoint3D p = item.GetPosition( )+perpv*(charWidth + item.Offset2);
            return new GraphicTextZ(item.Offset2.ToString("0.00"), p, charW, charH, 
                HorizontalPlacement.Left, VerticalPlacement.VCenter);
        }

        /// <summary>
        /// One station: its position, the two side offsets, the turn relative to the previous item,
        /// the absolute heading, the step from the previous item and the distance since the last
        /// turn.
        /// </summary>
        public class InstructionItem
        {
            public InstructionItem()
            {
            }

            double _Offset1;
            double _Offset2;
            double _DistanceAlong;
            double _AngleDegrees;
            double _TotalAngle;
            double _DistanceFromLast;
            SPoint3D _Point;

            public double Offset1
            {
                get { return _Offset1; }
                set { _Offset1 = value; }
            }
            public double Offset2
            {
                get { return _Offset2; }
                set { _Offset2 = value; }
            }

            public double DistanceAlong
            {
                get { return _DistanceAlong; }
                set { _DistanceAlong = value; }
            }
            public double AngleDegrees
            {
                get { return _AngleDegrees; }
                set { _AngleDegrees = value; }
            }

            public double TotalAngle
            {
                get { return _TotalAngle; }
                set { _TotalAngle = value; }
            }

            public double DistanceFromLast
            {
                get { return _DistanceFromLast; }
                set { _DistanceFromLast = value; }
            }

            /// <summary>
            /// Copies every field, including the position, so Generate can keep stepping the
            /// working item without altering stored ones.
            /// </summary>
            public InstructionItem Clone()
            {
                var ii = new InstructionItem()
                {
                    AngleDegrees = AngleDegrees,
                    DistanceAlong = DistanceAlong
                };
                ii.SetPosition( GetPosition( ) );
                ii.Offset1 = Offset1;
                ii.Offset2 = Offset2;
                ii.TotalAngle = TotalAngle;
                ii.DistanceFromLast = DistanceFromLast;
                return ii;
            }

            internal SPoint3D GetPosition( )
            {
                return _Point;
            }

            internal void SetPosition( SPoint3D position )
            {
                _Point = position;
            }

            internal double AbsoluteOffsetSpread( )
            {
                // A smaller value means the station sits more centrally between the two cuts.
                // Generate uses it to rank candidate headings.
                return Math.Abs( Offset1 - Offset2 );
            }

            internal bool HasOffset( )
            {
                return Offset2 != 0.0 || ( Offset1 != 0.0 );
            }

            /// <summary>
            /// True when one offset is zero and the other positive, or when both have the same
            /// sign. For example, (0, 2), (1, 3) and (-1, -3) qualify, while (-1, 2), (0, -2) and
            /// (0, 0) do not.
            /// </summary>
            internal bool IsCorner( )
            {
                if ( Offset1 == 0.0 && Offset2 > 0.0 ||
                    ( Offset2 == 0.0 && Offset1 > 0.0 ) ||
                    ( Offset1 * Offset2 > 0.0 ) )
                    return true;

                return false;
            }

            public bool Display
            {
                get
                {
                    // Items with no offsets and no turn report false here.
                    return Offset1 != 0.0 || Offset2 != 0.0 || AngleDegrees != 0.0;
                }
            }


        }
    }

}
