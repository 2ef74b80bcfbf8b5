/*
 * Type-independent contract for a 3D grid whose values share one component type. The grid is sized
 * NX by NY by NZ through Create and is exposed as a raw Array. It covers naming, binary read and
 * write, item access as an object or as a double, range and missing-value checks, cloning, and a
 * progress callback. The Aggregate methods fold a value into one cell by maximum, minimum, sum or
 * increment, with one variant per numeric type. The Divide and Mark methods combine the grid with
 * an integer grid.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
public interface IGridVariable {
    int NX { get; }

    int NY { get; }

    int NZ { get; }

    Type ComponentType { get; }

    void Create(int nx, int ny, int nz);

    Array RawData { get; }

    string Name { get; set; }

    void Read(OGCBinaryReader rr);

    void Write(OGCBinaryWriter ww);

    int SplitCount { get; }

    object RawDataItem(int ix, int iy, int iz);

    void SetRawNumberItem(int ix, int iy, int iz, double value);

    void SetRawItem(int ix, int iy, int iz, object value);

    bool Range(out object min, out object max);

    IEnumerable<object> AllValues();

    IGridVariable Clone();

    IGridVariable CloneData();

    object MissingValueObject { get; }

    bool IsMissing(object val);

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
    /// The returned delegate has the same (value, ix, iy, iz) shape as the Aggregate methods, so a
    /// numeric variant can be chosen from a Type.
    /// </summary>
    Action<object, int, int, int> GetSumAggregator(Type type);

    Action<object, int, int, int> GetIncrementAggregator(Type type);

    void DivideAndMark(GridVariable<int> rhs);

    void DivideAndIgnore(GridVariable<int> rhs);

    void MarkMissing(GridVariable<int> rhs);
}
}
