using System;
using System.IO;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
    using Microsoft.SqlServer.Server;

    /// <summary>
    /// Holds only a key and a reference, so the shared object in SpatialObjectStore carries the
    /// gathered geometries across serialisation instead of the 8000-byte buffer.
    /// </summary>
    [Serializable]
    [SqlUserDefinedAggregate(
        Format.UserDefined,
        IsInvariantToDuplicates = false,
        IsInvariantToOrder = false,
        IsNullIfEmpty = false,
        MaxByteSize = 8000,
        Name = "BuildGeometryCollection")]
    public struct BuildGeometryCollection : IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize {
        private GeometryCollection holder;
        private string key;
        // This is called at the start of each aggregation group.
        // Put any initialization code in here instead of the constructor.
        public void Init() {
            // Registers a fresh collection under a new key; Read and Write then pass the key
            // rather than the contents.
            SpatialObjectStore.Register(out key, out holder);
        }

        // This function is called once for each value in the aggregation group.
        public void Accumulate(Geometry Value) {
            Geometry f = ( Geometry) Value;
            // Locking the holder keeps concurrent Accumulate and Merge calls on the same object
            // from interleaving list changes.
            lock (holder) {
              holder.Add(f);
            }
        }

        // This function merges another instance of this aggregate class into this one.
        // You can access all of the public members of the structure in the "Other" variable.
        public void Merge(BuildGeometryCollection Group) {
          lock (holder) {
            // The other group's geometries are appended after this group's, so the final order
            // follows the merge order.
            holder.Objects.AddRange(Group.holder.Objects);
          }
        }

        // This function is called at the end of each aggregation group.
        // The return value should be data of one of the target types
        public Geometry Terminate() {
          // Take removes the object from the store under this key.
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
