/*
 * Implements a SQL Server aggregate that unions geometries. Init gets a key and a starting
 * geometry from SpatialObjectStore. Accumulate and Merge union into that geometry and store it
 * again under the key. Read and Write move only the store reference, and Terminate takes the
 * stored result by key.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Aggregate Union for Geometry
    /// </summary>
    [Serializable]
    [SqlUserDefinedAggregate(Format.UserDefined,
        IsNullIfEmpty = false,
        IsInvariantToOrder = true,
        IsInvariantToDuplicates = true,
        MaxByteSize = 8000,
        Name = "UnionAggregate")]
    public struct UnionAggregate : IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize
    {
        Geometry holder;
        string key;

        public void Init()
        {
            SpatialObjectStore.Register(out key, out holder);
        }

        public void Accumulate(Geometry Value)
        {
            Geometry other = Value;

            // The running geometry takes the input's SRID before each union, so the result carries
            // the SRID of the last value added.
            holder.SRID = other.SRID;
            holder = holder.Union(other);
            SpatialObjectStore.Store(key, holder);
        }

        public void Merge(UnionAggregate Group)
        {
            holder.SRID = Group.holder.SRID;
            holder = holder.Union(Group.holder);
            SpatialObjectStore.Store(key, holder);
        }

        public Geometry Terminate()
        {
            return SpatialObjectStore.Take(key) as Geometry;
        }

        public void Read(BinaryReader r)
        {
            SpatialObjectStore.ReadReference(r, out key, out holder);
        }

        public void Write(BinaryWriter w)
        {
            SpatialObjectStore.WriteReference(w, key, holder);
        }

    }
}
