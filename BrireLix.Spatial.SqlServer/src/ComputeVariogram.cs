/*
 * SQL Server aggregate that collects located variables in a list obtained from SpatialObjectStore
 * under a key at Init, then builds a variogram from them at Terminate. Accumulate appends each row
 * and keeps its spec, Merge appends another group's list, and serialization passes the key and
 * list through the store's reference calls before the spec.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Aggregate class for computing a variogram from a column of LocatedVariables
    /// All the located variables must have the same number of values.
    /// </summary>
    [Serializable]
    [SqlUserDefinedAggregate(Format.UserDefined, MaxByteSize = 8000, IsInvariantToOrder = true
        , Name = "ComputeVariogram")]
    public struct ComputeVariogram : IBinarySerialize, Microsoft.SqlServer.Server.IBinarySerialize
    {
        private List<LocatedVariable> holder;
        private string key;
        private VariogramSpec spec;

        public void Init()
        {
            SpatialObjectStore.Register(out key, out holder);
        }

        /// <param name="spec">Variogram specification</param>
        /// <param name="var">Next value to accumulate</param>
        public void Accumulate(VariogramSpec spec,LocatedVariable var)
        {
            holder.Add(var);
            // The spec is overwritten on every row, and Merge does not copy the other group's
            // spec.
            this.spec = spec;
        }
        public void Merge(ComputeVariogram Group)
        {
            holder.AddRange(Group.holder);
        }
        public Variogram Terminate()
        {
            SpatialObjectStore.Take(key);
            Variogram v = new Variogram { Spec = spec };
            // The first variable's value count sets NumVars for all; an empty list leaves it unset
            // before Calculate.
            if (holder.Count > 0)
                v.NumVars = holder[0].Values.Length;
            v.Calculate(holder);

            return v;
        }

        #region IBinarySerialize Members

        public void Read(System.IO.BinaryReader r)
        {
            SpatialObjectStore.ReadReference(r, out key, out holder);

            spec = new VariogramSpec();
            spec.Read(r);
        }

        public void Write(System.IO.BinaryWriter w)
        {
            // The order must mirror Read: store reference first, then the spec.
            SpatialObjectStore.WriteReference(w, key, holder);

            spec.Write(w);
        }

        #endregion IBinarySerialize Members
    }
}
