using System;
using System.IO;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
    using Microsoft.SqlServer.Server;

    /// <summary>
    /// The 3D form of BuildMultiPoint: only PointZ values are collected.
    /// </summary>
    [Serializable]
    [SqlUserDefinedAggregate(
        Format.UserDefined,
        IsInvariantToDuplicates = false,
        IsInvariantToOrder = false,
        IsNullIfEmpty = false,
        MaxByteSize = 8000,
        Name = "BuildMultiPointZ")]
    public struct BuildMultiPointZ : IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize {
        private MultiPointZ holder;
        private string key;
        // This is called at the start of each aggregation group.
        // Put any initialization code in here instead of the constructor.
        public void Init() {
            SpatialObjectStore.Register(out key, out holder);
        }

        // This function is called once for each value in the aggregation group.
        public void Accumulate(Geometry Value) {
            // A 2D Point is rejected here, not promoted to 3D.
            Object pt = Value.BaseObject() as PointZ;
            if (pt == null) {
                throw new SpatialVUException("Only pointZ types allowed in BuildMultiPointZ aggregate");
            }
            PointZ p = ( PointZ) pt;
            lock (holder) {
              // The PointZ object is added as is.
              holder.Add(p);
            }
        }

        // This function merges another instance of this aggregate class into this one.
        // You can access all of the public members of the structure in the "Other" variable.
        public void Merge(BuildMultiPointZ Group) {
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
