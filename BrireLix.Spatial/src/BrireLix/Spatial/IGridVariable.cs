using System;
using System.Collections.Generic;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Abstract Grid Variable class
    /// </summary>
    public interface IGridVariable
    {
        /// <summary>
        /// The number of cells in the first, or X, dimension
        /// </summary>
        int NX { get; }
        /// <summary>
        /// The number of cells in the second, or Y, dimension
        /// </summary>
        int NY { get; }
        /// <summary>
        /// The number of cells in the third, or Z, dimension
        /// </summary>
        int NZ { get; }
        /// <summary>
        /// A convenience property for getting the data type of the value store in the variable
        /// </summary>
        Type ComponentType { get; }
        /// <summary>
        /// Creates the first three dimensions of the variable
        /// </summary>
        void Create(int nx, int ny, int nz);
        /// <summary>
        /// Gets the raw data of the array, which is sized [NX * NY * NZ * NV],
        /// where NV is the number of variates.
        /// </summary>
        Array RawData { get; }
        /// <summary>
        /// The name of the variable - an easier way to reference each variable the grid (User Defined).
        /// </summary>
        string Name { get; set; }


        /// <summary>
        /// The binary read method - for serializing. 
        /// </summary>
        /// <param name="rr">The <see cref="OGCBinaryReader"/> object used to read the file</param>
        void Read(OGCBinaryReader rr);
        /// <summary>
        /// The binary write method - for serializing.
        /// </summary>
        /// <param name="ww">The <see cref="OGCBinaryWriter"/> object used to write to the file</param>
        void Write(OGCBinaryWriter ww);
        /// <summary>
        /// The number of slices of data 
        /// </summary>
        int SplitCount { get; }

        /// <summary>
        /// Cell indices follow the NX, NY, NZ order used by Create.
        /// </summary>
        object RawDataItem(int ix, int iy, int iz);
        void SetRawNumberItem(int ix, int iy, int iz, double value);
        void SetRawItem(int ix, int iy, int iz, object value);
        bool Range(out object min, out object max);
        
        IEnumerable<object> AllValues();
        /// <summary>
        /// A shallow clone of the object without the grid data
        /// </summary>
        IGridVariable Clone();
        /// <summary>
        /// A clone of the grid variable including the grid data
        /// </summary>
        IGridVariable CloneData();
       
        object MissingValueObject { get; }
        bool IsMissing(object val);

        /// <summary>
        /// The Func returns a bool that the caller of the handler receives.
        /// </summary>
        Func<int, bool> ProgressHandler { get; set; }
        void AggregateMax(object val, int ix, int iy, int iz);       
        void AggregateMin(object val, int ix, int iy, int iz);
        void AggregateSumDouble(object val, int ix, int iy, int iz);
        void AggregateSumFloat(object val, int ix, int iy, int iz);
        void AggregateSumDecimal(object val, int ix, int iy, int iz);
        void AggregateSumLong(object val, int ix, int iy, int iz);
        void AggregateSumInt(object val, int ix, int iy, int iz);
        void AggregateSumShort(object val, int ix, int iy, int iz);
        void AggregateSumByte(object val, int ix, int iy, int iz);
        void AggregateIncrementDouble(object val, int ix, int iy, int iz);
        void AggregateIncrementFloat(object val, int ix, int iy, int iz);
        void AggregateIncrementDecimal(object val, int ix, int iy, int iz);
        void AggregateIncrementLong(object val, int ix, int iy, int iz);
        void AggregateIncrementInt(object val, int ix, int iy, int iz);
        void AggregateIncrementShort(object val, int ix, int iy, int iz);
        void AggregateIncrementByte(object val, int ix, int iy, int iz);

        /// <summary>
        /// Returns one of the typed aggregators above, chosen by the given type.
        /// </summary>
        Action<object, int, int, int> GetSumAggregator(Type type);
        Action<object, int, int, int> GetIncrementAggregator(Type type);

        /// <summary>
        /// The same rhs type is used for all three operations, so the divisor grid holds int
        /// values.
        /// </summary>
        void DivideAndMark(GridVariable<int> rhs);
        void DivideAndIgnore(GridVariable<int> rhs);

        void MarkMissing(GridVariable<int> rhs);
    }
}
