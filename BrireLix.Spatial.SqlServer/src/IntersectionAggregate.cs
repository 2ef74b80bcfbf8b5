using System;



using System.Collections.Generic;
using System.Data.SqlTypes;

using System.IO;



using Microsoft.SqlServer.Server;


namespace BrireLix.Spatial.SqlServer
{    
    /// <summary>
    /// Intersection aggregation of a column
    /// </summary>
    [Serializable()]
    [SqlUserDefinedAggregate(Format.UserDefined, IsNullIfEmpty = false, IsInvariantToOrder = true, IsInvariantToDuplicates = true, MaxByteSize = 8000, Name = "IntersectionAggregate")]
    public struct IntersectionAggregate : IBinarySerialize
    {
        private Geometry holder;
        private string key;

        /// <summary>
        /// Init()
        /// </summary>
        public void Init()
        {
            // Each aggregate instance gets a key into SpatialObjectStore, so only that key travels
            // through Read and Write while the geometry stays in the store.
            SpatialObjectStore.Register(out this.key, out this.holder);
        }
        /// <summary>
        /// Accumulate the values
        /// </summary>
        /// <param name="Value">The value to add</param>
        public void Accumulate(Geometry Value)
        {
            Geometry c_ = Value;

            // The running geometry takes the SRID of the incoming value before intersecting, so
            // the two operands agree.
            this.holder.SRID = c_.SRID;
            // The blank Geometry from Init stands for no rows yet: the first row's shape is taken as it comes.
            this.holder = holder.GetType() == typeof(Geometry) ? c_ : holder.Intersection(c_);

            // The store entry is refreshed after every step because Terminate reads from the
            // store, not from the field.
            SpatialObjectStore.Store(this.key, this.holder);
        }
        /// <summary>
        /// Merge with another grouping
        /// </summary>
        /// <param name="Group">The other grouping</param>

        public void Merge(IntersectionAggregate Group)
        {
            // Merge copies the other group's SRID onto this holder before intersecting the two
            // partial results. A group that saw no rows changes nothing.
            if (Group.holder.GetType() == typeof(Geometry)) return;
            holder.SRID = Group.holder.SRID;
            holder = holder.GetType() == typeof(Geometry) ? Group.holder : holder.Intersection(Group.holder);
            SpatialObjectStore.Store(key, holder);
        }
        /// <summary>
        /// Terminate the accumulator.
        /// </summary>
        /// <returns>The final accumulation</returns>
        public Geometry Terminate()
        {
            // Take returns the geometry stored under this key; the result is the final
            // intersection, or null when the stored object is not a Geometry.
            return SpatialObjectStore.Take(key) as Geometry;
        } 
        public void Read(BinaryReader r)
        {
            // Read and Write exchange only a store reference, which keeps the serialized state
            // well under the 8000-byte MaxByteSize.
            SpatialObjectStore.ReadReference(r, out this.key, out this.holder);
        }
        public void Write(BinaryWriter w)
        {
            SpatialObjectStore.WriteReference(w, this.key, (object)this.holder);
        }

        /// <summary>
        /// Table valued function of histogram buckets
        /// </summary>
        /// <param name="hist">Histogram</param>
        /// <returns>TVF of the histogram buckets</returns>
        [SqlFunction(DataAccess = DataAccessKind.None, IsDeterministic = true, FillRowMethodName = "SelectBucketsValues", SystemDataAccess = SystemDataAccessKind.None, TableDefinition = "[From] float, [To] float, [Count] int, [Minimum] float, [Maximum] float, [Average] float")]
        public static System.Collections.IEnumerable SelectBuckets(BrireLix.Spatial.SqlServer.Histogram hist)
        {
            // Each bucket becomes one row, filled by SelectBucketsValues with the columns in the
            // order of TableDefinition.
            return hist.Buckets;
        }

        /// <summary>
        /// TVF values for histogram buckets
        /// </summary>
        /// <param name="obj">Object to get the values from.</param>
        /// <param name="from">From</param>
        /// <param name="to">To</param>
        /// <param name="count">Bucket count</param>
        /// <param name="min">Bucket minimum value</param>
        /// <param name="max">Bucket maximum value</param>
        /// <param name="average">Bucket average vale</param>
        public static void SelectBucketsValues(object obj, out double from, out double to, out int count, out double min, out double max, out double average)
        {
            // The out parameters must follow the TableDefinition column order: From, To, Count,
            // Minimum, Maximum, Average.
            HistogramBucket obj_ = obj as BrireLix.Spatial.SqlServer.HistogramBucket;
            from = obj_.From;
            to = obj_.To;
            count = obj_.Count;
            min = obj_.Minimum;
            max = obj_.Maximum;
            average = obj_.Average;
        }
        /// <summary>
        /// Table valued function for variogram buckets
        /// </summary>
        /// <param name="vg">Variogram</param>
        /// <returns>TVF containing the variogram buckets</returns>
        [SqlFunction(DataAccess = DataAccessKind.None, IsDeterministic = true, FillRowMethodName = "SelectVariogramBucketsValues", SystemDataAccess = SystemDataAccessKind.None, TableDefinition = "Bucket ST.VariogramBucket")]
        public static System.Collections.IEnumerable SelectVariogramBuckets(BrireLix.Spatial.SqlServer.Variogram vg)
        {
            return vg.AllBuckets;
        }

        /// <summary>
        /// TVF values for variogram buckets
        /// </summary>
        /// <param name="obj">Object to get the bucket from.</param>
        /// <param name="bucket">The variogram bucket</param>
        public static void SelectVariogramBucketsValues(object obj, out VariogramBucket bucket)
        {
            // A single column of user-defined type ST.VariogramBucket carries the whole bucket.
            bucket = obj as BrireLix.Spatial.SqlServer.VariogramBucket;
        }
    }
}
