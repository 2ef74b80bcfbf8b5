using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Data;

namespace BrireLix.Spatial.SqlServer
{
    public class GeoSplitter
    {
        private double fixedThickness;
        private double fixedArea;
        private string thicknessColumn;
        private string areaColumn;
        private double maximumVolume;
        private string directionDegColumn;
        private string dipDegColumn;
        private SPoint3D directionVector = SPoint3D.YAxis;
        private double fixedDipDeg;
        private double fixedDirectionDeg;
        static double ignoreVolume = 0.01;

        public GeoSplitter()
        {
        }

        /// <summary>
        /// Fixed thickness used unless the ThicknessColumn provides a value
        /// </summary>
        public double FixedThickness
        {
            get
            {
                return fixedThickness;
            }
            set
            {
                fixedThickness = value;
            }
        }

        /// <summary>
        /// Fixed area used unless the AreaColumn provides a value
        /// </summary>
        public double FixedArea
        {
            get
            {
                return fixedArea;
            }
            set
            {
                fixedArea = value;
            }
        }

        /// <summary>
        /// ThicknessColumn if the thickness comes from a column of data, if this is set FixedThickness is overridden
        /// </summary>
        public string ThicknessColumn
        {
            get
            {
                return thicknessColumn;
            }
            set
            {
                thicknessColumn = value;
            }
        }

        /// <summary>
        /// AreaColumn if the area comes from a column of data, if this is set FixedArea is overridden
        /// </summary>
        public string AreaColumn
        {
            get
            {
                return areaColumn;
            }
            set
            {
                areaColumn = value;
            }
        }

        /// <summary>
        /// Maximum volume that the splitter will produce. If 0 then no maximum.
        /// </summary>
        public double MaximumVolume
        {
            get
            {
                return maximumVolume;
            }
            set
            {
                maximumVolume = value;
            }
        }

        /// <summary>
        /// Column providing direction in degrees
        /// </summary>
        public string DirectionDegColumn
        {
            get
            {
                return directionDegColumn;
            }
            set
            {
                directionDegColumn = value;
            }
        }

        public string DipDegColumn
        {
            get
            {
                return dipDegColumn;
            }
            set
            {
                dipDegColumn = value;
            }
        }

        public SPoint3D DirectionVector
        {
            get
            {
                return directionVector;
            }
            set
            {
                directionVector = value;
            }
        }

        public double FixedDirectionDeg
        {
            get
            {
                return fixedDirectionDeg;
            }
            set
            {
                fixedDirectionDeg = value;
                DirectionVector = ComputeDirection(FixedDipDeg, fixedDirectionDeg);
            }
        }

        public double FixedDipDeg
        {
            get
            {
                return fixedDipDeg;
            }
            set
            {
                fixedDipDeg = value;
                DirectionVector = ComputeDirection(FixedDipDeg, fixedDirectionDeg);
            }
        }

        private SPoint3D ComputeDirection(double dip, double direction)
        {
            var azi = direction / 180 * Math.PI;
            var zen = dip / 180 * Math.PI;
            return SPoint3D.FromAzimuthZenith(azi, zen, 1);
        }

        public static double IgnoreVolume
        {
            get
            {
                return ignoreVolume;
            }
            set
            {
                ignoreVolume = value;
            }
        }

        public IEnumerable<Geometry> Split(Geometry geo)
        {
            var row = geo.Tag as DataRow;
            var area = FixedArea;
            if (AreaColumn != null && row.Table.Columns.Contains(AreaColumn))
            {
                var a = row[AreaColumn];
                if (a != DBNull.Value)
                {
                    area = Convert.ToDouble(a);
                }
            }
            var thickness = FixedThickness;
            if (ThicknessColumn != null && row.Table.Columns.Contains(ThicknessColumn))
            {
                var a = row[ThicknessColumn];
                if (a != DBNull.Value)
                {
                    thickness = Convert.ToDouble(a);
                }
            }

            var dip = FixedDipDeg;
            var azi = FixedDirectionDeg;
            if (DipDegColumn != null && row.Table.Columns.Contains(DipDegColumn))
            {
                var a = row[DipDegColumn];
                if (a != DBNull.Value)
                {
                    dip = Convert.ToDouble(a);
                }
            }

            if (DirectionDegColumn != null && row.Table.Columns.Contains(DirectionDegColumn))
            {
                var a = row[DirectionDegColumn];
                if (a != DBNull.Value)
                {
                    azi = Convert.ToDouble(a);
                }
            }

            return Split(geo, area, thickness, MaximumVolume, ComputeDirection(dip, azi));
        }

        public static IEnumerable<Geometry> Split(Geometry geo, double area, double thickness, double maxVol, SPoint3D direction)
        {
            if (area == 0 || thickness == 0)
                yield break;
            var vol = area * thickness;
            if (vol < IgnoreVolume)
                yield break;
            if (maxVol > 0)
                while (vol > maxVol)
                {
                    vol = vol - maxVol;
                    // The first maxVol / area of the line's length holds maxVol; dist is where it ends.
                    double dist = Math.Min(maxVol / area, geo.Length());
                    var s = geo.SegmentAtLocation(0, dist);
                    if (dist == 0)
                        break;

                    s.Tag = geo.Tag;
                    yield return s;
                    geo = geo.SegmentAtLocation(dist, geo.Length());
                }
            yield return geo;
        }
    }

    /// <summary>
    /// GeoTape is a surveyed object that has a length of tape with measured tape ties at different points
    /// </summary>
    [Serializable]
    [XmlSchemaProvider("MySchema")]
    [System.ComponentModel.Description("GeoTape")]
    public class GeoTape : IBinarySerialize, IXmlSerializable, System.Data.SqlTypes.INullable
    {
        private bool _FixedDirection;
        private double _DipDegrees;
        private double _AzimuthDegrees;
        private bool _UseGradeElevation;
        private double _tieError;
        private SPoint3D _DirectionVector;
        private SPoint3D _SideVector;
        private SPoint3D _StartTapePoint;
        private System.ComponentModel.BindingList<GeoTapePointSet> _PointSets = new System.ComponentModel.BindingList<GeoTapePointSet>();
        private string _Name = "";
        private string _Description = "";
        private GeoReferencePoint _StartPoint = new GeoReferencePoint();
        private System.ComponentModel.BindingList<Tie> _StartTies = new System.ComponentModel.BindingList<Tie>();
        private GeoReferencePoint _EndPoint = new GeoReferencePoint();
        private System.ComponentModel.BindingList<Tie> _EndTies = new System.ComponentModel.BindingList<Tie>();
        private double _Length = 60;
        private bool dirty = true;

        public GeoTape()
        {
            _StartTies.AddingNew += StartTies_AddingNew;
            _StartTies.ListChanged += StartTies_ListChanged;
            _EndTies.AddingNew += EndTies_AddingNew;
            _EndTies.ListChanged += EndTies_ListChanged;
            _PointSets.ListChanged += OnPointSetsChanged;
        }

        static readonly GeoTape _Null = new GeoTape() { StartPoint = GeoReferencePoint.Null, EndPoint = GeoReferencePoint.Null, Length = 0.0 };

        private void OnPointSetsChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded)
            {
                _PointSets[e.NewIndex].Tape = this;
                if (_PointSets[e.NewIndex].Name == "")
                {
                    _PointSets[e.NewIndex].Name = "P" + e.NewIndex + "/" + Name;
                }
            }
        }

        public System.ComponentModel.BindingList<GeoTapePointSet> PointSets
        {
            get
            {
                return _PointSets;
            }
        }
        /// <summary>
        /// How many point sets are recorded with this tape
        /// </summary>
        public int PointSetCount
        {
            get
            {
                return _PointSets.Count;
            }
        }

        /// <summary>
        /// Get the index'th point set recorded for this tape
        /// </summary>
        /// <param name="index">Index of point set to get</param>
        public GeoTapePointSet GetPointN(int index)
        {
            return _PointSets[index];
        }

        /// <summary>
        /// Find a named point in any of the recorded point sets for this tape if they have been recorded
        /// </summary>
        /// <param name="name">Name of point to find</param>
        /// <param name="setName">Optional name of point set</param>
        public GeoTapePoint FindPoint(string name, string setName = null)
        {
            foreach (var set in _PointSets)
            {
                if (setName == null || string.Compare(setName, set.Name, true) == 0)
                {
                    foreach (var point in set.Points)
                    {
                        if (string.Compare(name, point.Name, true) == 0)
                        {
                            return point;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Name of the tape, empty if not been set
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Optional Description of the Tape, empty if not been set
        /// </summary>
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        /// <summary>
        /// Reference point for the start of the tape.
        /// </summary>
        public GeoReferencePoint StartPoint
        {
            get
            {
                return _StartPoint;
            }
            set
            {
                _StartPoint = value;
                dirty = true;
            }
        }

        /// <summary>
        /// If the tape start is based on a referenced point, this returns the name of the reference point. Otherwise returns null
        /// </summary>
        public string StartPointRefPoint
        {
            get
            {
                return _StartPoint.ReferencedPoint;
            }
            set
            {
                _StartPoint.ReferencedPoint = value;
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// If the tape start is based on a co-ordinate, this is the X co-ordinate of the start of the tape.
        /// </summary>
        public double StartPointX
        {
            get
            {
                return _StartPoint.Location.X;
            }
            set
            {
                _StartPoint.BaseLocation = new SPoint3D(value, _StartPoint.Location.Y, _StartPoint.Location.Z);
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// If the tape start is based on a co-ordinate, this is the Y co-ordinate of the start of the tape
        /// </summary>
        public double StartPointY
        {
            get
            {
                return _StartPoint.Location.Y;
            }
            set
            {
                _StartPoint.BaseLocation = new SPoint3D(_StartPoint.Location.X, value, _StartPoint.Location.Z);
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// If the tape start is based on a co-ordinate, this is the Z co-ordinate of the tape start
        /// (relative to the grade elevation of the start point if UseGradeElevation is true)
        /// </summary>
        public double StartPointZ
        {
            get
            {
                return _UseGradeElevation ? _StartPoint.GradeElevation : _StartPoint.Location.Z;
            }
            set
            {
                if (!_UseGradeElevation)
                {
                    _StartPoint.BaseLocation = new SPoint3D(_StartPoint.Location.X, _StartPoint.Location.Y, value);
                    dirty = true;
                    EnsureCalculated();
                }
            }
        }

        public BindingList<Tie> StartTies
        {
            get
            {
                return _StartTies;
            }
        }

        public GeoReferencePoint EndPoint
        {
            get
            {
                return _EndPoint;
            }
            set
            {
                _EndPoint = value;
                dirty = true;
            }
        }

        public string EndPointRefPoint
        {
            get
            {
                return _EndPoint.ReferencedPoint;
            }
            set
            {
                _EndPoint.ReferencedPoint = value;
                dirty = true;
                EnsureCalculated();
            }
        }

        public double EndPointX
        {
            get
            {
                return _EndPoint.Location.X;
            }
            set
            {
                _EndPoint.BaseLocation = new SPoint3D(value, _EndPoint.Location.Y, _EndPoint.Location.Z);
                dirty = true;
                EnsureCalculated();
            }
        }

        public double EndPointY
        {
            get
            {
                return _EndPoint.Location.Y;
            }
            set
            {
                _EndPoint.BaseLocation = new SPoint3D(_EndPoint.Location.X, value, _EndPoint.Location.Z);
                dirty = true;
                EnsureCalculated();
            }
        }

        public double EndPointZ
        {
            get
            {
                return _UseGradeElevation ? _EndPoint.GradeElevation : _EndPoint.Location.Z;
            }
            set
            {
                _EndPoint.BaseLocation = new SPoint3D(_EndPoint.Location.X, _EndPoint.Location.Y, value);
                dirty = true;
                EnsureCalculated();
            }
        }

        public BindingList<Tie> EndTies
        {
            get
            {
                return _EndTies;
            }
        }

        /// <summary>
        /// Length of the surveyed tape in the base units
        /// </summary>
        public double Length
        {
            get
            {
                return _Length;
            }
            set
            {
                _Length = value;
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// true if the direction of the tape is set by the downhole instrument, and set dip is locked
        /// </summary>
        public bool FixedDirection
        {
            get
            {
                return _FixedDirection;
            }
            set
            {
                _FixedDirection = value;
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// Dip of the tape in degrees. Only settable if FixedDirecton is true
        /// </summary>
        public double DipDegrees
        {
            get
            {
                return _DipDegrees;
            }
            set
            {
                if (_FixedDirection)
                {
                    _DipDegrees = value;
                    dirty = true;
                    EnsureCalculated();
                }
            }
        }

        /// <summary>
        /// Bearing degrees from True North. Only Settable if FixedDirection is true
        /// </summary>
        public double AzimuthDegrees
        {
            get
            {
                return _AzimuthDegrees;
            }
            set
            {
                if (_FixedDirection)
                {
                    _AzimuthDegrees = value;
                    dirty = true;
                    EnsureCalculated();
                }
            }
        }

        /// <summary>
        /// Bearing degrees from True North.
        /// </summary>
        public double BearingDegrees
        {
            get
            {
                return _AzimuthDegrees;
            }
            set
            {
                _AzimuthDegrees = value;
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// Flag if the z value of the points is based on the grade elevation
        /// </summary>
        public bool UseGradeElevation
        {
            get
            {
                return _UseGradeElevation;
            }
            set
            {
                if (value)
                {
                    if (!StartPoint.HasGradeElevation || !EndPoint.HasGradeElevation)
                    {
                        throw new SpatialVUException("Cant use grade elevation if both reference points dont have grade elevation");
                    }
                }
                _UseGradeElevation = value;
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// X offset in the fixed orientation of the tape start point
        /// </summary>
        public double StartTapeOffsetX
        {
            get
            {
                return _StartPoint.Offset.X;
            }
            set
            {
                _StartPoint.Offset = new SPoint3D(value, _StartPoint.Offset.Y, _StartPoint.Offset.Z);
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// X offset in the fixed orientation of the tape end point
        /// </summary>
        public double EndTapeOffsetX
        {
            get
            {
                return _EndPoint.Offset.X;
            }
            set
            {
                _EndPoint.Offset = new SPoint3D(value, _EndPoint.Offset.Y, _EndPoint.Offset.Z);
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// Y offset in the fixed orientation of the tape start point
        /// </summary>
        public double StartTapeOffsetY
        {
            get
            {
                return _StartPoint.Offset.Y;
            }
            set
            {
                _StartPoint.Offset = new SPoint3D(_StartPoint.Offset.X, value, _StartPoint.Offset.Z);
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// Y offset in the fixed orientation of the tape end point
        /// </summary>
        public double EndTapeOffsetY
        {
            get
            {
                return _EndPoint.Offset.Y;
            }
            set
            {
                _EndPoint.Offset = new SPoint3D(_EndPoint.Offset.X, value, _EndPoint.Offset.Z);
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// Z offset in the fixed orientation of the tape start point
        /// </summary>
        public double StartTapeOffsetZ
        {
            get
            {
                return _StartPoint.Offset.Z;
            }
            set
            {
                _StartPoint.Offset = new SPoint3D(_StartPoint.Offset.X, _StartPoint.Offset.Y, value);
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// Z offset in the fixed orientation of the tape end point
        /// </summary>
        public double EndTapeOffsetZ
        {
            get
            {
                return _EndPoint.Offset.Z;
            }
            set
            {
                _EndPoint.Offset = new SPoint3D(_EndPoint.Offset.X, _EndPoint.Offset.Y, value);
                dirty = true;
                EnsureCalculated();
            }
        }

        /// <summary>
        /// This must be called to force the recalculation of the geometry of the GeoTape when the referenced points are changed. It is called automatically if the various
        /// Point values (e.g. StartPointX) are updated.
        /// </summary>
        public void Recalculate()
        {
            dirty = true;
            EnsureCalculated();
            foreach (var ps in _PointSets)
            {
                ps.Calculate();
            }
        }

        /// <summary>
        /// The tape as a LineStringZ geometry
        /// </summary>
        public Geometry TapeGeometry
        {
            get
            {
                if (!StartTapePoint.IsNull && !EndPoint.IsNull)
                    return new LineStringZ(new SPoint3D[] { StartTapePoint, EndTapePoint });
                return Geometry.Null;
            }
        }

        public BoundingBox Bounds(bool includeConstruction = false)
        {
            var bb = new BoundingBox();
            bb.Empty = true;
            bb.UnionWithSPoint3D(StartTapePoint);
            bb.UnionWithSPoint3D(EndTapePoint);
            if (includeConstruction)
            {
                bb.UnionWithSPoint3D(StartPoint.Location);
                bb.UnionWithSPoint3D(EndPoint.Location);
            }
            foreach (var ps in _PointSets)
            {
                foreach (var pt in ps.Points)
                {
                    bb.UnionWithSPoint3D(pt.Location);
                }
            }
            return bb;
        }
        /// <summary>
        /// co-ordinates of a tie created in the StartTies collection at tie position and tie length
        /// </summary>
        /// <param name="index">index of start tie</param>
        public SPoint3D StartTiePoint(int index)
        {
            return StartTapePoint + _DirectionVector * _StartTies[index].TapePos;
        }
        /// <summary>
        /// Geometry LineStringZ of a tie created in the StartTies collection starting at the start of the tape at tape position and the given length
        /// </summary>
        /// <param name="index">index of start tie to use</param>
        public Geometry StartTieGeometry(int index)
        {
            return new LineStringZ(new SPoint3D[] { StartPoint.Location, StartTiePoint(index) });
        }

        /// <summary>
        /// co-ordinates of a tie created in the EndTies collection at tie position and tie length
        /// </summary>
        /// <param name="index">index of end tie to use</param>
        public SPoint3D EndTiePoint(int index)
        {
            return StartTapePoint + _DirectionVector * _EndTies[index].TapePos;
        }
        /// <summary>
        /// Geometry LineStringZ of a tie created in the EndTies collection starting at the end point at tape position and the given length
        /// </summary>
        /// <param name="index">index of end tie to use</param>
        public Geometry EndTieGeometry(int index)
        {
            return new LineStringZ(new SPoint3D[] { EndPoint.Location, EndTiePoint(index) });
        }

        void EnsureCalculated()
        {
            if (dirty)
            {
                CalculateGeometry();
                if (!_FixedDirection)
                {
                    _AzimuthDegrees = _DirectionVector.AzimuthDegrees();
                    _DipDegrees = _DirectionVector.ZenithDegrees();
                }
                dirty = false;
            }
        }

        public double TieError
        {
            get
            {
                EnsureCalculated();
                return _tieError;
            }
        }

        public SPoint3D DirectionVector
        {
            get
            {
                EnsureCalculated();
                return _DirectionVector;
            }
        }

        public SPoint3D SideVector
        {
            get
            {
                EnsureCalculated();
                return _SideVector;
            }
        }

        /// <summary>
        /// Map co-ordinates of the start of the tape from DataPoint Tape co-ordinates (i.e. 0,0 <=> StartPoint.Location)
        /// </summary>
        public SPoint3D StartTapePoint
        {
            get
            {
                EnsureCalculated();
                return _StartTapePoint;
            }
        }

        /// <summary>
        /// Map co-ordinates of the end of the tape from DataPoint Tape co-ordinates (i.e. 0,0,Length <=> EndPoint.Location)
        /// </summary>
        public SPoint3D EndTapePoint
        {
            get
            {
                EnsureCalculated();
                return _StartTapePoint + _DirectionVector * _Length;
            }
        }

        /// <summary>
        /// Converts co-ordinates relative to the Tape into map co-ordinates.
        /// </summary>
        /// <param name="tapeCoords">The tape co-ordinates</param>
        /// <returns>SPoint3D point in map co-ordinates</returns>
        public SPoint3D MapCoordinates(SPoint3D tapeCoords)
        {
            return MapWithSideVector(tapeCoords, _SideVector);
        }

        /// <summary>
        /// Converts co-ordinates relative to the locally vertical plane containing a point into map co-ordinates. 
        /// The plane contains the tape 
        /// </summary>
        /// <param name="tapeCoords">The tape co-ordinates</param>
        /// <param name="planePt">Map co-ordinates of a point on the required vertical plane</param>
        /// <returns>SPoint3D point in map co-ordinates</returns>
        public SPoint3D MapCoordinates(SPoint3D tapeCoords, SPoint3D planePt)
        {
            return MapWithSideVector(tapeCoords, CalcSideVector(planePt));
        }

        SPoint3D MapWithSideVector(SPoint3D tapeCoords, SPoint3D sideVec)
        {
            if (sideVec.Length() == 0)
            {
                sideVec = _SideVector;
            }
            return StartTapePoint + DirectionVector * tapeCoords.X + sideVec * tapeCoords.Y + new SPoint3D(0, 0, tapeCoords.Z);
        }

        /// <summary>
        /// Converts a point in map co-ordinates into Tape co-ordinates (i.e X component is distance from tape start alone tape axis)
        /// </summary>
        /// <param name="point">The point in map co-ordinates</param>
        /// <returns>SPoint3D point in tape relative co-ordinates</returns>
        public SPoint3D TapeCoordinates(SPoint3D point)
        {
            var pt = point - StartTapePoint;
            return new SPoint3D(pt.Dot(DirectionVector), pt.Dot(SideVector), pt.Z);
        }

        private void CalculateGeometry()
        {
            if (_FixedDirection)
            {
                _DirectionVector = SPoint3D.FromAzimuthZenithDegrees(_AzimuthDegrees, _DipDegrees, 1);
                _SideVector = SPoint3D.FromAzimuthZenithDegrees(_AzimuthDegrees - 90, 0, 1);
                var end = new Tie();
                _tieError = calcCost(end, _StartTies);
                _StartTapePoint = _StartPoint.Location + _SideVector * end.Length - _DirectionVector * end.TapePos;
                _EndPoint.BaseLocation = _StartTapePoint + _DirectionVector * _Length;
                return;
            }

            var start = _StartPoint.Location;
            var end1 = _EndPoint.Location;
            if (_UseGradeElevation)
            {
                start.Z = _StartPoint.GradeElevation;
                end1.Z = _EndPoint.GradeElevation;
            }
            var start1 = new Tie();
            var startCost = calcCost(start1, _StartTies);
            var end2 = new Tie();
            var endCost = calcCost(end2, _EndTies);
            if (end2.TapePos == 0)
            {
                var h = end2.Length - start1.Length;
                var diff = end1 - start;
                var lsq = diff.LengthSquared();
                end2.TapePos = Math.Sqrt(Math.Abs(lsq - h * h));
            }
            var dirVec = end1 - start;
            var section = dirVec.Normalize();

            var normal = SPoint3D.ZAxis;
            normal = normal.Cross(section);
            var normal2 = normal.Normalize();
            var rot = Math.Atan((end2.Length - start1.Length) / (end2.TapePos - start1.TapePos));
            _DirectionVector = section * Math.Cos(rot) - normal2 * Math.Sin(rot);
            _SideVector = _DirectionVector.Cross(SPoint3D.ZAxis).Normalize();
            _StartTapePoint = _StartPoint.Location + _SideVector * start1.Length - _DirectionVector * start1.TapePos;

            var e1 = Math.Sqrt((start1.TapePos - end2.TapePos) * (start1.TapePos - end2.TapePos) + (start1.Length - end2.Length) * (start1.Length - end2.Length));
            var e2 = start.DistanceTo(end1);

            _tieError = Math.Sqrt((startCost + endCost + (e1 - e2) * (e1 - e2)) / 3);
        }

        public SPoint3D CalcSideVector(SPoint3D planePt)
        {
            var pos = (planePt - _StartTapePoint).Dot(_DirectionVector);
            var sv = (planePt - _StartTapePoint - _DirectionVector * pos).Normalize();
            if (sv.Cross(_DirectionVector).Z < 0)
                sv *= -1;
            return sv;
        }

        private static double calcCost(Tie t, BindingList<Tie> theTies)
        {
            if (theTies.Count == 1)
            {
                t.Clone(theTies[0]);
                return 0;
            }
            var count = 0;
            double lsum = 0;
            double tsum = 0;
            var error = 0.0;
            for (int i = 0; i < theTies.Count; i++)
            {
                for (int j = i + 1; j < theTies.Count; j++)
                {
                    double tg;
                    double ln;
                    IntersectCircles(theTies[i].TapePos, theTies[i].Length, theTies[j].TapePos, theTies[j].Length, out tg, out ln);

                    t.TapePos += tg;
                    t.Length += ln;
                    lsum += tg * tg;
                    tsum += ln * ln;
                    count++;
                }
            }
            if (count > 0)
            {
                t.TapePos = t.TapePos / count;
                t.Length = t.Length / count;
                error = lsum / count + tsum / count - t.TapePos * t.TapePos - t.Length * t.Length;
            }
            return error;
        }

        public class Tie
        {
            private GeoTape _Tape;
            private double _TapePos;
            private double _Length;

            public Tie()
            {
            }

            /// <summary>
            /// The associated measured tape object.
            /// </summary>
            public GeoTape Tape
            {
                get
                {
                    return _Tape;
                }
            }

            internal void SetOwner(GeoTape tape)
            {
                _Tape = tape;
            }

            /// <summary>
            /// Position along the measured tape that the tie was made
            /// </summary>
            public double TapePos
            {
                get
                {
                    return _TapePos;
                }
                set
                {
                    _TapePos = value;
                    if (Tape != null)
                    {
                        Tape.dirty = true;
                    }
                }
            }

            /// <summary>
            /// Length of the tie on the ground from the measured tape to the reference point
            /// </summary>
            public double Length
            {
                get
                {
                    return _Length;
                }
                set
                {
                    _Length = value;
                    if (Tape != null)
                    {
                        Tape.dirty = true;
                    }
                }
            }

            /// <summary>
            /// Copy from another tie
            /// </summary>
            /// <param name="t">Other tie to copy from</param>
            public void Clone(Tie t)
            {
                Length = t.Length;
                TapePos = t.TapePos;
            }
        }

        private void StartTies_AddingNew(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            dirty = true;
            var tie = new Tie();
            tie.SetOwner(this);
            e.NewObject = tie;
        }

        private void StartTies_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            dirty = true;
        }

        private void EndTies_AddingNew(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            dirty = true;
            var tie = new Tie();
            tie.SetOwner(this);
            e.NewObject = tie;
        }

        private void EndTies_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            dirty = true;
        }


        internal static void IntersectCircles(double a, double b, double c, double d, out double e, out double f)
        {
            if (c == a)
            {
                e = c;
                f = (b + d) / 2;
                return;
            }
            e = (b * b - d * d + c * c - a * a) / (2 * (c - a));
            var f2 = b * b - (e - a) * (e - a);
            if (f2 < 0)
                f2 = 0;
            f = Math.Sqrt(f2) * Math.Sign(b);
        }

        /// <summary>
        /// XmlSerializer schema provider method.
        /// </summary>
        /// <param name="xs">The provided XmlSchemaSet object. Use this instance of the object to
        /// add your schema.</param>
        /// <returns>an XmlQualifiedName for the type.</returns>
        public static XmlQualifiedName MySchema(System.Xml.Schema.XmlSchemaSet xs)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(System.Xml.Schema.XmlSchema));
            System.Xml.Schema.XmlSchema schema = (System.Xml.Schema.XmlSchema)serializer.Deserialize(new XmlTextReader(typeof(Geometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.Underground.GeoTape.xsd")), null);

            // Add our schema.
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(schema);

            return new XmlQualifiedName("GeoTape");
        }
        /// <summary>
        /// Implement the XmlSerializer schema provider method
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }
        /// <summary>
        /// Read Tape from XmlReader
        /// </summary>
        /// <param name="reader">XmlReader with serialized data</param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            var elt = new XmlDocument();
            elt.Load(reader);
            var rt = elt.DocumentElement;
            ReadXml(rt);
        }
        public void ReadXml(System.Xml.XmlNode elt)
        {
            dirty = true;
            if (elt.Name != "GeoTape")
            {
                throw new SpatialVUException("Invalid GeoTape XML node");
            }
            _Length = XmlHelper.AttributeDouble(elt, "length", 60);

            _Name = XmlHelper.Attribute(elt, "name", "");

            _Description = XmlHelper.Attribute(elt, "description", "");

            _FixedDirection = XmlHelper.AttributeBool(elt, "fixedDirection", false);
            _DipDegrees = XmlHelper.AttributeDouble(elt, "dip", 0.0);
            BearingDegrees = XmlHelper.AttributeDouble(elt, "bearing", 0.0);

            var pt1Node = elt.SelectSingleNode("Start/GeoReferencePoint");
            if (pt1Node != null)
            {
                _StartPoint.ReadXml(pt1Node);
            }
            var pt2Node = elt.SelectSingleNode("End/GeoReferencePoint");
            if (pt2Node != null)
            {
                _EndPoint.ReadXml(pt2Node);
            }
            _StartTies.Clear();
            foreach (XmlElement tieNode in elt.SelectNodes("Start/tie"))
            {
                _StartTies.Add(new Tie()
                {
                    Length = XmlHelper.AttributeDouble(tieNode, "length", 0.0),
                    TapePos = XmlHelper.AttributeDouble(tieNode, "tapepos", 0.0)
                });
            }
            _EndTies.Clear();
            foreach (XmlElement tieNode in elt.SelectNodes("End/tie"))
            {
                _EndTies.Add(new Tie()
                {
                    Length = XmlHelper.AttributeDouble(tieNode, "length", 0.0),
                    TapePos = XmlHelper.AttributeDouble(tieNode, "tapepos", 0.0)
                });
            }

            _PointSets.Clear();

            var rubbishCnt = elt.SelectNodes("GeoTapePoint");
            if (rubbishCnt.Count > 0)
            {
                GeoTapePointSet set1 = new GeoTapePointSet();
                _PointSets.Add(set1);
                foreach (XmlElement ptNode in rubbishCnt)
                {
                    GeoTapePoint pt = new GeoTapePoint();
                    pt.Set = set1;
                    pt.ReadXml(ptNode);
                    set1.Points.Add(pt);
                }
            }

            foreach (XmlNode setNode in elt.SelectNodes("GeoTapePointSet"))
            {
                var set = new GeoTapePointSet();
                set.Tape = this;
                set.ReadXml(setNode);
                _PointSets.Add(set);
            }
            // Setting BearingDegrees above calculated from the points not yet read; recalculate.
            dirty = true;
        }

        /// <summary>
        /// Write to XmlWriter
        /// </summary>
        /// <param name="writer">XmlWriter to write to</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("GeoTape");
            writer.WriteAttributeString("length", _Length.ToString());
            writer.WriteAttributeString("name", _Name);
            writer.WriteAttributeString("description", _Description);
            writer.WriteAttributeString("fixedDirection", _FixedDirection.ToString());
            writer.WriteAttributeString("dip", _DipDegrees.ToString());
            writer.WriteAttributeString("bearing", BearingDegrees.ToString());

            writer.WriteStartElement("Start");
            _StartPoint.WriteXml(writer);
            foreach (var t in _StartTies)
            {
                writer.WriteStartElement("tie");
                writer.WriteAttributeString("length", NumberFormatter.ToString(t.Length));
                writer.WriteAttributeString("tapepos", NumberFormatter.ToString(t.TapePos));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            if (!_FixedDirection)
            {
                writer.WriteStartElement("End");
                _EndPoint.WriteXml(writer);
                foreach (var t in _EndTies)
                {
                    writer.WriteStartElement("tie");
                    writer.WriteAttributeString("length", NumberFormatter.ToString(t.Length));
                    writer.WriteAttributeString("tapepos", NumberFormatter.ToString(t.TapePos));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            foreach (var t in _PointSets)
            {
                t.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        public void Read(System.IO.BinaryReader r)
        {
            dirty = true;
            int i;
            Tie t;
            int j;
            Tie t1;
            GeoTapePointSet set;
            int i2;
            int k;
            GeoTapePointSet set2;
            int version = r.ReadInt32();
            _Name = r.ReadString();
            _Description = r.ReadString();
            _Length = r.ReadDouble();
            _FixedDirection = r.ReadBoolean();
            _DipDegrees = r.ReadDouble();
            BearingDegrees = r.ReadDouble();
            _StartPoint.Read(r);
            _StartTies.Clear();

            var rCnt = r.ReadInt32();
            for (i = 0; i < rCnt; i++)
            {
                t = new Tie();
                t.Length = r.ReadDouble();
                t.TapePos = r.ReadDouble();
                _StartTies.Add(t);
            }
            _EndPoint.Read(r);
            _EndTies.Clear();

            rCnt = r.ReadInt32();
            for (j = 0; j < rCnt; j++)
            {
                t1 = new Tie();
                t1.Length = r.ReadDouble();
                t1.TapePos = r.ReadDouble();
                _EndTies.Add(t1);
            }
            _PointSets.Clear();
            if (version <= 1)
            {
                int setCount = r.ReadInt32();
                _PointSets.Clear();
                set = new GeoTapePointSet();
                set.Tape = this;
                _PointSets.Add(set);
                for (i2 = 0; i2 < setCount; i2++)
                {
                    var t2 = new GeoTapePoint();
                    t2.Read(r);
                    set.Points.Add(t2);
                }
                if (version > 0)
                {
                    int ptCount = r.ReadInt32();
                    for (k = 0; k < ptCount; k++)
                    {
                        set.PlanePoint.Read(r);
                    }
                }
            }
            else
            {
                int setCount = r.ReadInt32();
                for (i2 = 0; i2 < setCount; i2++)
                {
                    set2 = new GeoTapePointSet();
                    set2.Tape = this;
                    set2.Read(r);
                    _PointSets.Add(set2);
                }
            }
        }
        public void Write(System.IO.BinaryWriter w)
        {
            w.Write(2); //version
            w.Write(_Name);
            w.Write(_Description);
            w.Write(_Length);
            w.Write(_FixedDirection);
            w.Write(_DipDegrees);
            w.Write(BearingDegrees);
            _StartPoint.Write(w);
            w.Write(_StartTies.Count);
            foreach (var t in _StartTies)
            {
                w.Write(t.Length);
                w.Write(t.TapePos);
            }
            _EndPoint.Write(w);
            w.Write(_EndTies.Count);
            foreach (var t in _EndTies)
            {
                w.Write(t.Length);
                w.Write(t.TapePos);
            }
            w.Write(_PointSets.Count);
            foreach (var set in _PointSets)
            {
                set.Write(w);
            }
        }

        public bool IsNull
        {
            get
            {
                return _StartPoint.IsNull && _EndPoint.IsNull && _Length == 0.0;
            }
        }

        /// <exclude hide="true"/>
        [System.ComponentModel.Browsable(false)]
        public static GeoTape Null
        {
            get
            {
                return _Null;
            }
        }
        /// <summary>
        /// Get XML data as string
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Get XML data as SqlChars (for SQL CLR support)
        /// </summary>
        public System.Data.SqlTypes.SqlChars AsText()
        {
            return new System.Data.SqlTypes.SqlChars(ToString());
        }

        public void ToStringBuilder(StringBuilder sb)
        {
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb))
            {
                this.WriteXml(writer);
                writer.Close();
            }
        }
        /// <summary>
        /// Create geometry from XML string
        /// </summary>
        /// <param name="s">XML string to parse</param>
        public static GeoTape Parse(System.Data.SqlTypes.SqlString s)
        {
            var xg = new System.Xml.XmlDocument();
            xg.XmlResolver = null;
            xg.LoadXml(s.Value);
            var res = new GeoTape();
            res.ReadXml(xg.DocumentElement);
            return res;
        }
    }
}
