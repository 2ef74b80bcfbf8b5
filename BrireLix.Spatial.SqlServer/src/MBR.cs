/*
 * Two SQL Server aggregates that compute the bounding box around all geometries in a group: MBR
 * takes Geometry values and MBRBinary takes their binary form. SQL Server calls Init, then
 * Accumulate for each row, Merge to combine partial results, and Terminate for the final box.
 * Because a union ignores duplicates and order, the attribute can declare the result invariant to
 * both.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]

    [SqlUserDefinedAggregate(Format.Native, IsInvariantToDuplicates = true, IsInvariantToOrder = true, Name = "MBR")]

    public struct MBR
    {
        private BoundingBox bounds;

        public void Init()
        {
            // Starts empty so the first union takes the first geometry's bounds.
            bounds.Empty = true;
        }

        public void Accumulate(Geometry value)
        {
            bounds.UnionWithBox(value.Bounds());
        }

        public void Merge(MBR Group)
        {
            bounds.UnionWithBox(Group.bounds);
        }


        public BoundingBox Terminate()
        {
            return bounds;
        }

        
    }

    [Serializable]

    [SqlUserDefinedAggregate(Format.Native, IsInvariantToDuplicates = true, IsInvariantToOrder = true, Name = "MBRBinary")]

    public struct MBRBinary
    {
        private BoundingBox bounds;

        public void Init()
        {
            bounds.Empty = true;
        }

        public void Accumulate(SqlBytes value)
        {
            // Skips SQL NULL rows; other rows are parsed from binary before their bounds are
            // taken.
            if (!value.IsNull) bounds.UnionWithBox(Geometry.FromBinary(value.Value).Bounds());
        }

        public void Merge(MBRBinary Group)
        {
            bounds.UnionWithBox(Group.bounds);
        }


        public BoundingBox Terminate()
        {
            return bounds;
        }
    }
}
