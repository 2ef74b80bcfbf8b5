using System;
using System.IO;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer { 
    using Microsoft.SqlServer.Server;

    /// <summary>
    /// Collects points in arrival order into one line; the aggregate is marked order-sensitive
    /// because the vertex sequence depends on row order.
    /// </summary>
    [Serializable]
    [SqlUserDefinedAggregate(
        Format.UserDefined,
        IsInvariantToDuplicates = false,
        IsInvariantToOrder = false,
        IsNullIfEmpty = false,
        MaxByteSize = 8000,
        Name = "BuildLineString")]
    public struct BuildLineString : IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize {
        private LineString holder;
        private string key;
        // This is called at the start of each aggregation group.
        // Put any initialization code in here instead of the constructor.
        public void Init() {
            SpatialObjectStore.Register(out key, out holder);
        }

        // This function is called once for each value in the aggregation group.
        public void Accumulate(Geometry Value) {
            // BaseObject is used so wrapped point values are accepted as well; anything else fails
            // the whole aggregate.
            Point pt = Value.BaseObject() as Point;
            if (pt == null) {
                throw new SpatialVUException("Only point types allowed in BuildLineString aggregate");
            }
            lock (holder) {
              // Only the coordinates are added, not the Point object, so any attributes on the
              // point are not kept.
              holder.Add(pt.BasePoint);
            }
        }

        // This function merges another instance of this aggregate class into this one.
        // You can access all of the public members of the structure in the "Other" variable.
        public void Merge(BuildLineString Group) {
          lock (holder) {
            // Merged vertices are joined onto the end of this line, so the line runs through this
            // group's points first.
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
