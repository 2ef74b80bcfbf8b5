using System;
using System.IO;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
    using Microsoft.SqlServer.Server;

    /// <summary>
    /// Same as BuildLineString but for 3D points, keeping the z value of each vertex.
    /// </summary>
    [Serializable]
    [SqlUserDefinedAggregate(
        Format.UserDefined,
        IsInvariantToDuplicates = false,
        IsInvariantToOrder = false,
        IsNullIfEmpty = false,
        MaxByteSize = 8000,
        Name = "BuildLineStringZ")]
    public struct BuildLineStringZ : IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize {
        private LineStringZ holder;
        private string key;
        // This is called at the start of each aggregation group.
        // Put any initialization code in here instead of the constructor.
        public void Init() {
            SpatialObjectStore.Register(out key, out holder);
        }

        // This function is called once for each value in the aggregation group.
        public void Accumulate(Geometry Value) {
            // Only PointZ is accepted; a 2D Point makes the aggregate throw.
            Object pt = Value.BaseObject() as PointZ;
            if (pt == null) {
                throw new SpatialVUException("Only pointZ types allowed in BuildLineStringZ aggregate");
            }
            PointZ p = ( PointZ) pt;
            lock (holder) {
              // Only the 3D coordinates are appended; the PointZ object is not kept.
              holder.Add(p.BasePoint3D);
            }
        }

        // This function merges another instance of this aggregate class into this one.
        // You can access all of the public members of the structure in the "Other" variable.
        public void Merge(BuildLineStringZ Group) {
          lock (holder) {
            // Merged vertices go after this group's, so the merge order decides the line order.
            holder.LineVertices.AddRange(Group.holder.LineVertices);
          }
        }

        // This function is called at the end of each aggregation group.
        // The return value should be data of one of the target types
        public Geometry Terminate() {
          // Take removes the line from the store under this key.
          return SpatialObjectStore.Take(key) as Geometry;
        }

        public void Read(BinaryReader r) {
            SpatialObjectStore.ReadReference(r, out key, out holder);
        }

        public void Write(BinaryWriter w) {
            SpatialObjectStore.WriteReference(w, key, holder);
        }
    }
}
