using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Registered in SQL Server under the name PitBench. Every member assumes BaseObject is set, so
    /// a default-constructed instance only becomes usable after Read.
    /// </summary>
    [Description("Pit bench object")]
    [Serializable]
    [SpatialType(IsMining = true)]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1, Name="PitBench"),
     System.Xml.Serialization.XmlSchemaProvider("MySchema")]
    public class SqlPitBench : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        public PitBench BaseObject;

        public SqlPitBench()
            : base()
        {
        }

        public SqlPitBench(PitBench pb)
            : base()
        {
            this.BaseObject = pb;
        } // SqlPitBench

        /// <summary>
        /// Shared instance returned by Null.
        /// </summary>
        private static readonly SqlPitBench _Null = new SqlPitBench(PitBench.Null);

        /// <summary>
        /// Read-only here; the bench number cannot be changed through this wrapper.
        /// </summary>
        public int Number { get { return this.BaseObject.Number; } }
    
        public double Width { get { return this.BaseObject.Width; } set { this.BaseObject.Width = value; } }

        public double Height { get { return this.BaseObject.Height; } set { this.BaseObject.Height = value; } }

        public double FaceAngle { get { return this.BaseObject.FaceAngle; } set { this.BaseObject.FaceAngle = value; } }

        public double RoadAngle { get { return this.BaseObject.RoadAngle; } set { this.BaseObject.RoadAngle = value; } }

        public bool SwitchBack { get { return this.BaseObject.SwitchBack; } set { this.BaseObject.SwitchBack = value; } }

        /// <summary>
        /// Each get wraps the inner geometry anew. Set stores the geometry's inner object, so a
        /// null value argument throws.
        /// </summary>
        public SqlGeometry Toe { get { return new SqlGeometry(this.BaseObject.Toe); } set { this.BaseObject.Toe = value.BaseObject(); } }

        /// <summary>
        /// The Crest position - will be set on a call to CreateFromRing but can be altered arbitrarily
        /// </summary>
        public SqlGeometry Crest { get { return new SqlGeometry(this.BaseObject.Crest); } set { this.BaseObject.Crest = value.BaseObject(); } }

        /// <summary>
        /// Polygon representing the next toe - may be Null if the haulage is acting as the toe of the foot-wall (e.g. the end of the open-pit)
        /// </summary>
        public SqlGeometry NextToe { get { return new SqlGeometry(this.BaseObject.NextToe); } set { this.BaseObject.NextToe = value.BaseObject(); } }

        /// <summary>
        /// Polygon representing the inner edge of the road - if the bench contains a haulage. 
        /// </summary>
        public SqlGeometry RoadInsideEdge { get { return new SqlGeometry(this.BaseObject.RoadInsideEdge); } set { this.BaseObject.RoadInsideEdge = value.BaseObject(); } }

        /// <summary>
        /// Polygon representing the outer edge of the road - if the bench contains a haulage; the offset between the two arises from the width of the road.
        /// </summary>
        public SqlGeometry RoadOutsideEdge { get { return new SqlGeometry(this.BaseObject.RoadOutsideEdge); } set { this.BaseObject.RoadOutsideEdge = value.BaseObject(); } }

        #region IBinarySerialize Members

        public void Read(System.IO.BinaryReader r)
        {
            if (this.BaseObject == null)
                this.BaseObject = new PitBench();
            this.BaseObject.Read(r);
        }

        public void Write(System.IO.BinaryWriter w)
        {
           this.BaseObject.Write(w);
        }

        #endregion

        public bool IsNull
        {
            // Unlike the parameter wrappers, there is no null guard here; a null BaseObject
            // throws.
            get { return this.BaseObject.IsNull; }
        }

        [System.ComponentModel.Browsable(false)]
        public static SqlPitBench Null
        {
            get
            {
                return _Null;
            }
        } // Null

        public override string ToString()
        {
            return this.BaseObject.ToString();
        } // ToString


        public SqlChars AsText()
        {
            return this.BaseObject.AsText();
        } // AsText


        public static SqlPitBench Parse(SqlString s)
        {
            return new SqlPitBench(PitBench.Parse(s));
        }


        /// <summary>
        /// Return the area of the face
        /// </summary>
        public double FaceFloor
        {
            // The summary calls this an area, though the name suggests a floor.
            get { return this.BaseObject.FaceFloor; }
        }

        /// <summary>
        /// Return the road length, if any
        /// </summary>
        public double RoadLength
        {
            get { return this.BaseObject.RoadLength; }
        }

        /// <summary>
        /// Width of the road that Crests this bench
        /// </summary>
        public double RoadWidth
        {
            get { return this.BaseObject.RoadWidth; }
        }

        /// <summary>
        /// Return the volume of the road constructed atop the bench
        /// </summary>
        public double RoadVolume
        {
            get { return this.BaseObject.RoadVolume; }
        }

        /// <summary>
        /// Return the volume of the bench - which is the volume of the face (trapezoidal prism) plus the volume of the road constructed atop it
        /// </summary>
        /// <returns></returns>
        public double Volume()
        {
            // Per the summary, this is the face volume (a trapezoidal prism) plus the road volume,
            // which RoadVolume also returns separately.
            return this.BaseObject.Volume();
        }

        /// <summary>
        /// Return the bench as a surface of revolution by default (close = false), otherwise as a closed linear ring
        /// </summary>
        /// <param name="close"></param>
        /// <returns></returns>
        public SqlGeometry ToSurface(bool close = false)
        {
            // With close false this returns a surface of revolution; with true, a closed linear
            // ring.
            return new SqlGeometry(this.BaseObject.ToSurface(close));
        } // ToSurface

        [SqlMethod(IsMutator = true)]
        public void CreateFromRoadEntrance(SqlGeometry baseRing, int startEdgeIndex, bool inwards)
        {
            this.BaseObject.CreateFromRoadEntrance(baseRing.BaseObject(), startEdgeIndex, inwards);
        } // CreateFromRoadEntrance

        [SqlMethod(IsMutator = true)]
        public void CreateFromRing(SqlGeometry baseRing, double roadStartOffset, double roadWidth, bool clockWise = false, bool inWards = false)
        {
            // The clockWise and inWards defaults of false apply only to callers in .NET; SQL
            // Server needs every argument to be supplied.
            this.BaseObject.CreateFromRing(baseRing.BaseObject(), roadStartOffset, roadWidth, clockWise, inWards);
        } // CreateFromRing
    } // class SqlPitBench
}
