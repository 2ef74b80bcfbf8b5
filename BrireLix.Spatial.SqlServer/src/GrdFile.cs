/*
 * Reads and writes a plain-text grid file. The file has a header of five three-number lines
 * (origin, VX, VY, VZ and cell size) plus two text lines, followed by one record per line: a
 * position relative to the origin and any number of numeric field values. Open followed by
 * repeated Read calls turns each record into a point or a cell polygon in Geometry and its values
 * in Fields. Create followed by Write calls does the reverse from properties set beforehand. The
 * header properties serve both directions, and Close or Dispose releases whichever stream is open.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    public class GrdFile : IDisposable
    {
        /// <summary>
        /// Chooses what Read builds per record: a 3D or 2D point at the position, or a 3D or 2D
        /// cell outline around it.
        /// </summary>
        public enum GridTypeEnum
        {
            Points = 0,
            Polygons = 1,
            Points2D = 2,
            Polygons2D = 3
        }
        public GrdFile() { }
        /// <summary>
        /// Counts the records written by Write; Read does not advance it.
        /// </summary>
        private int recNo;
        private Geometry geometry;
        /// <summary>
        /// Holds one column name per field index. Read appends "FieldN" names for columns beyond
        /// those already present and never removes any.
        /// </summary>
        private IList<string> descriptions = new List<string>();
        private List<double> _Fields = new List<double>();
        private StreamReader rin;
        private StreamParser discan;
        private StreamWriter rout;
        private GridTypeEnum _DT = GridTypeEnum.Polygons;
        private SPoint3D _VX = new SPoint3D(1, 0, 0);
        private SPoint3D _VY = new SPoint3D(0, 1, 0);
        private SPoint3D _VZ = new SPoint3D(0, 0, 1);
        private SPoint3D _CellSize;
        private SPoint3D _Origin;

        public IList<string> Descriptions => descriptions;
        public int RecordNumber => recNo;
        public Geometry Geometry
        {
            get { return geometry; }
            set { geometry = value; }
        }
        public GridTypeEnum DataType => _DT;
        public SPoint3D VX
        {
            get { return _VX; }
            set
            {
                _VX = value;
            }
        }
        public SPoint3D VY
        {
            get { return _VY; }
            set
            {
                _VY = value;
            }
        }
        public SPoint3D VZ
        {
            get { return _VZ; }
            set
            {
                _VZ = value;
            }
        }
        public SPoint3D CellSize
        {
            get { return _CellSize; }
            set
            {
                _CellSize = value;
            }
        }
        public SPoint3D Origin
        {
            get { return _Origin; }
            set
            {
                _Origin = value;
            }
        }
        public IList<double> Fields => _Fields;

        /// <summary>
        /// The header layout is fixed: each of the five vector lines is followed by PassLine to
        /// consume the rest of that line. Two more PassLine calls then skip the description and
        /// separator lines that Create writes. A header line with fewer than three numbers makes
        /// GetNextVector throw.
        /// </summary>
        public void Open(string path, GridTypeEnum dataType)
        {
            _DT = dataType;
            rin = File.OpenText(path);
            discan = new StreamParser(rin, 512000);
            _Origin = GetNextVector(discan);
            discan.PassLine();
            _VX = GetNextVector(discan);
            discan.PassLine();
            _VY = GetNextVector(discan);
            discan.PassLine();
            _VZ = GetNextVector(discan);
            discan.PassLine();
            _CellSize = GetNextVector(discan);
            discan.PassLine();
            discan.PassLine();
            discan.PassLine();
        }

        /// <summary>
        /// Reads three doubles in X, Y, Z order and throws naming the first one missing.
        /// </summary>
        private SPoint3D GetNextVector(StreamParser parser)
        {
            var x = 0.0;
            var y = 0.0;
            var z = 0.0;
            if(!parser.PassDouble(ref x))
                throw new SpatialVUException("Expected X value in GRD file");
            if(!parser.PassDouble(ref y))
                throw new SpatialVUException("Expected Y value in GRD file");
            if(!parser.PassDouble(ref z))
                throw new SpatialVUException("Expected Z value in GRD file");
            return new SPoint3D(x, y, z);
        }

        /// <summary>
        /// The header is taken from the current Origin, VX, VY, VZ and CellSize, so these must be
        /// set before Create. The two placeholder lines match the two lines Open skips.
        /// </summary>
        public void Create(string path)
        {
            rout = File.CreateText(path);
            rout.WriteLine(_Origin.ToString());
            rout.WriteLine(_VX.ToString());
            rout.WriteLine(_VY.ToString());
            rout.WriteLine(_VZ.ToString());
            rout.WriteLine(_CellSize.ToString());
            rout.WriteLine("Description...");
            rout.WriteLine("===");
        }

        /// <summary>
        /// Needs Create and a Geometry first. The position written is the geometry's centroid minus
        /// Origin, which Read adds back, followed by each field value and a space.
        /// </summary>
        public void Write()
        {
            rout.Write((geometry.Centroid().UnderlyingPoint - _Origin).ToString());
            rout.Write(" ");
            foreach (var d in _Fields)
            {
                rout.Write(NumberFormatter.ToString(d));
                rout.Write(" ");
            }
            rout.WriteLine();
            recNo++;
        }

        /// <summary>
        /// Each stream is closed and nulled only if it is open, so a second call does nothing.
        /// </summary>
        public void Close()
        {
            if (rin != null)
            {
                discan = null;
                rin.Close();
                rin = null;
            }
            if (rout != null)
            {
                rout.Close();
                rout = null;
            }
        }

        /// <summary>
        /// Returns false once the parser reports the end of input. Otherwise it fills Geometry and
        /// Fields from one record and returns true.
        /// </summary>
        public bool Read()
        {
            if(discan == null) throw new SpatialVUException("No GRD file is open for reading");
            if (discan.End) return false;
            // Records hold the position relative to the header origin, as Write stores it.
            var sp = _Origin + GetNextVector(discan);
            switch (_DT)
            {
                    
                case GridTypeEnum.Points:
                    geometry = new PointZ(sp);
                    break;
                case GridTypeEnum.Points2D:
                    geometry = new Point(sp.Project());
                    break;
                // A cell is centered on the position and extends half a cell size each way along
                // VX and VY. Position (10,20,0), unit VX and VY and CellSize (2,4,z) give corners
                // (9,18), (11,18), (11,22) and (9,22), closed back to the first. VZ and CellSize.Z
                // are not used here.
                case GridTypeEnum.Polygons:
                    geometry = new PolygonZ(new LineStringZ(new []
                    {
                        sp - _VX*_CellSize.X/2.0 - _VY*_CellSize.Y/2.0,
                        sp + _VX*_CellSize.X/2.0 - _VY*_CellSize.Y/2.0,
                        sp + _VX*_CellSize.X/2.0 + _VY*_CellSize.Y/2.0,
                        sp - _VX*_CellSize.X/2.0 + _VY*_CellSize.Y/2.0,
                        sp - _VX*_CellSize.X/2.0 - _VY*_CellSize.Y/2.0
                    }));
                    break;
                // The 2D cell is the same ring, built in 3D and then projected to 2D.
                case GridTypeEnum.Polygons2D:
                    geometry = new Polygon(new[]
                    {
                        (new LineStringZ(new []
                        {
                            sp - _VX*_CellSize.X/2.0 - _VY*_CellSize.Y/2.0,
                            sp + _VX*_CellSize.X/2.0 - _VY*_CellSize.Y/2.0,
                            sp + _VX*_CellSize.X/2.0 + _VY*_CellSize.Y/2.0,
                            sp - _VX*_CellSize.X/2.0 + _VY*_CellSize.Y/2.0,
                            sp - _VX*_CellSize.X/2.0 - _VY*_CellSize.Y/2.0
                        }).Project2D() as LineString)
                    });
                    break;
            }

            // Values are parsed until the end of the line or the first token that is not a number;
            // PassLine then skips the rest of the line.
            _Fields.Clear();
            while (!discan.EndOfLine)
            {
                var dd = 0.0;
                if (!discan.PassDouble(ref dd))
                {
                    break;
                }
                _Fields.Add(dd);
                discan.PassSpace();
            }
            discan.PassLine();
            // Example: with no descriptions yet and three values read, the names Field0, Field1
            // and Field2 are added; a later record with two values adds none.
            for (var i = descriptions.Count; i < _Fields.Count; i++)
            {
                descriptions.Add("Field" + i);
            }
            return true;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
