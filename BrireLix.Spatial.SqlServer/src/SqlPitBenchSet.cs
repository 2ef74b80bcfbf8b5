using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Registered under the name PitBenchSet. As with PitBench, every member needs BaseObject to be
    /// set.
    /// </summary>
    [Description("Pit bench set object")]
    [Serializable]
    [SpatialType(IsMining = true)]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1, Name="PitBenchSet"),
     System.Xml.Serialization.XmlSchemaProvider("MySchema")]
    public class SqlPitBenchSet : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        public PitBenchSet BaseObject;
        /// <summary>
        /// This field is never read; the InWards property goes to BaseObject instead.
        /// </summary>
        private bool inWards;

        public SqlPitBenchSet()
            : base()
        {
        }

        public SqlPitBenchSet(PitBenchSet set)
            : base()
        {
            this.BaseObject = set;
        } // SqlPitBenchSet

        private static readonly SqlPitBenchSet _Null = new SqlPitBenchSet(PitBenchSet.Null);

        /// <summary>
        /// The set-level road width goes straight to the wrapped set; it is not copied into the
        /// benches here.
        /// </summary>
        public double RoadWidth { get { return this.BaseObject.RoadWidth; } set { this.BaseObject.RoadWidth = value; } }

        /// <summary>
        /// Set/Get whether the road is a counter-clockwise (anticlockwise) spiral
        /// </summary>
        public bool AntiClockWise { get { return this.BaseObject.AntiClockWise; } set { this.BaseObject.AntiClockWise = value; } }

        public bool InWards { get { return this.BaseObject.InWards; } set { this.BaseObject.InWards = value; } }

        /// <summary>
        /// The radial distance from the origin that the road starts from
        /// </summary>
        public double RoadStartOffset { get { return this.BaseObject.RoadStartOffset; } set { this.BaseObject.RoadStartOffset = value; } }

        /// <summary>
        /// The ring around which this set of benches is constructed
        /// </summary>
        public SqlGeometry BaseRing { get { return new SqlGeometry (this.BaseObject.BaseRing); } set { this.BaseObject.BaseRing = value.BaseObject(); } }

        #region IBinarySerialize Members
        
        public void Read(System.IO.BinaryReader r)
        {
            if (this.BaseObject == null)
                this.BaseObject = new PitBenchSet();
            this.BaseObject.Read(r);
        }

        public void Write(System.IO.BinaryWriter w)
        {
            this.BaseObject.Write(w);
        }

        #endregion

        public bool IsNull
        {
            get { return this.BaseObject.IsNull; }
        }

        [System.ComponentModel.Browsable(false)]
        public static SqlPitBenchSet Null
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

        public static SqlPitBenchSet Parse(SqlString s)
        {
            return new SqlPitBenchSet(PitBenchSet.Parse(s));
        }

        /// <summary>
        /// Return the total length of all the roads
        /// </summary>
        public double RoadLength
        {
            get { return this.BaseObject.RoadLength; }
        }

        /// <summary>
        /// Return the total volume including the face and the road atop
        /// </summary>
        public double RoadVolume
        {
            // The summary describes a total that includes the faces, but the value comes straight
            // from PitBenchSet.RoadVolume.
            get { return this.BaseObject.RoadVolume; }
        }


        public SqlGeometry RoadInsideEdge { get { return new SqlGeometry(this.BaseObject.RoadInsideEdge); } }

        public SqlGeometry RoadOutsideEdge { get { return new SqlGeometry(this.BaseObject.RoadOutsideEdge); } }

        [SqlMethod(IsMutator=true)]
        public void Calculate()
        {
            // Recomputes the set from its current settings. Call it after changing the base ring,
            // road parameters or benches, and before reading derived values.
            this.BaseObject.Calculate();
        } // Calculate

        /// <summary>
        /// Return the set as a surface of revolution by default (close = false), otherwise as a closed linear ring
        /// </summary>
        /// <param name="close"></param>
        /// <returns></returns>
        public SqlGeometry ToSurface(bool close = false)
        {
            return new SqlGeometry(this.BaseObject.ToSurface(close));
        } // ToSurface

     
        [SqlMethod(IsMutator=true)]
        public void Insert(int index, SqlPitBench item)
        {
            // Stores the bench's inner object, so later changes through the item's wrapper affect
            // the set.
            this.BaseObject.Insert(index, item.BaseObject);
        }

        [SqlMethod(IsMutator=true)]
        public void RemoveAt(int index)
        {
            this.BaseObject.RemoveAt(index);
        }

        [SqlMethod(IsMutator = true)]
        public void Add(SqlPitBench item)
        {
            this.BaseObject.Add(item.BaseObject);
        }


        [SqlMethod(IsMutator = true)]
        public void Clear()
        {
            this.BaseObject.Clear();
        }

        /// <summary>
        /// Return the number of items in the container
        /// </summary>
        public int Count
        {
            get
            {
                return this.BaseObject.Count;
            }
        }

        public SqlPitBench Bench(int index)
        {
            // Wraps the stored bench without copying it, so mutators called on the result modify
            // the set's bench.
            return new SqlPitBench(this.BaseObject.Bench(index));
        }

        [SqlMethod(IsMutator=true)]
        public void AddBench(SqlPitBench pb)
        {
            // Has its own path in the wrapped set, separate from Add.
            this.BaseObject.AddBench(pb.BaseObject);
        }
    } // class SqlPitBenchSet
}
