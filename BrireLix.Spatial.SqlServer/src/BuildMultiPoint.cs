using System;
using System.IO;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
    using Microsoft.SqlServer.Server;

    /// <summary>
    /// Gathers whole Point objects into a point set, so each point keeps its own attributes.
    /// </summary>
    [Serializable]
    [SqlUserDefinedAggregate(
        Format.UserDefined,
        IsInvariantToDuplicates = false,
        IsInvariantToOrder = false,
        IsNullIfEmpty = false,
        MaxByteSize = 8000,
        Name = "BuildMultiPoint")]
    public struct BuildMultiPoint : IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize {
        private MultiPoint holder;
        private string key;
        // This is called at the start of each aggregation group.
        // Put any initialization code in here instead of the constructor.
        public void Init() {
            SpatialObjectStore.Register(out key, out holder);
        }

        // This function is called once for each value in the aggregation group.
        public void Accumulate(Geometry Value) {
            // BaseObject is used so wrapped points are accepted too; any other type fails the
            // aggregate.
            Object pt = Value.BaseObject() as Point;
            if (pt == null) {
                throw new SpatialVUException("Only point types allowed in BuildMultiPoint aggregate");
            }
            Point p = ( Point) pt;
            lock (holder) {
              // The Point itself is added rather than a copy of its coordinates.
              holder.Add(p);
            }
        }

        // This function merges another instance of this aggregate class into this one.
        // You can access all of the public members of the structure in the "Other" variable.
        public void Merge(BuildMultiPoint Group) {
          lock (holder) {
            // Points from the other group are appended after this group's.
            holder.Objects.AddRange(Group.holder.Objects);
          }
        }

        // This function is called at the end of each aggregation group.
        // The return value should be data of one of the target types
        public Geometry Terminate() {
          // Take removes the point set from the store under this key.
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
