/*
 * Indexes 2D points in a uniform grid of lazily created per-cell lists, so box and radius searches
 * visit only the nearby cells and then filter by exact distance. Add and Remove keep a running
 * point count. PolygonNode links integer-coordinate points into a first-child/next-sibling tree.
 * VariogramConverter lets component-model tooling turn a Variogram into and out of strings and
 * byte arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using BrireLix.Algorithms;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Globalization;
using System.Linq;
using BrireLix.Spatial.SqlServer;

internal sealed partial class GridValueSequence
{
    /// <summary>
    /// Indexed [column, row]; a null cell means no point has ever been added there.
    /// </summary>
    private List<SPoint2D>[,] buckets;
    private BoundingBox2D bounds;
    /// <summary>
    /// Changed by Add and Remove; SetPointCount overwrites it without touching the buckets.
    /// </summary>
    private int pointCount;

    public GridValueSequence(BoundingBox2D bounds, int columns, int rows)
    {
        this.bounds = bounds;
        buckets = new List<SPoint2D>[columns, rows];
    }

    public int GetPointCount()
    {
        return pointCount;
    }

    public void SetPointCount(int value)
    {
        pointCount = value;
    }

    public void Add(SPoint2D point)
    {
        int column, row;
        GetCell(point, out column, out row);
        List<SPoint2D> bucket = buckets[column, row];
        if (bucket == null)
        {
            bucket = new List<SPoint2D>();
            buckets[column, row] = bucket;
        }
        bucket.Add(point);
        pointCount++;
    }

    /// <summary>
    /// Values outside the range are clamped to the edge cells, e.g. min 0, max 10, cellCount 5:
    /// value 7 gives floor(3.5) = 3, value 10 gives 4 and value -1 gives 0. When max equals min,
    /// every value is either below min or at least max, so the division is never reached.
    /// </summary>
    public static void ComputeCell(double value, double min, double max, int cellCount, out int cell)
    {
        if (value < min)
        {
            cell = 0;
            return;
        }
        if (value >= max)
        {
            cell = cellCount - 1;
            return;
        }
        cell = (int)Math.Floor((value - min) / (max - min) * cellCount);
    }

    public void GetCell(SPoint2D point, out int column, out int row)
    {
        ComputeCell(point.X, bounds.Lower.X, bounds.Upper.X, buckets.GetLength(0), out column);
        ComputeCell(point.Y, bounds.Lower.Y, bounds.Upper.Y, buckets.GetLength(1), out row);
    }

    /// <summary>
    /// Because of clamping, a box reaching past the grid still maps to edge cells; if Lower exceeds
    /// Upper on an axis, the range is empty and Query yields nothing.
    /// </summary>
    public void GetCellRange(BoundingBox2D box, out int minColumn, out int minRow, out int maxColumn, out int maxRow)
    {
        GetCell(box.Lower, out minColumn, out minRow);
        GetCell(box.Upper, out maxColumn, out maxRow);
    }

    /// <summary>
    /// Yields every point in the covered cells, including ones outside the box, so callers must
    /// filter as HasPointWithin does. This is a lazy iterator, so adding or removing points while
    /// enumerating makes the list enumerator throw.
    /// </summary>
    public IEnumerable Query(BoundingBox2D box)
    {
        int minColumn, minRow, maxColumn, maxRow;
        GetCellRange(box, out minColumn, out minRow, out maxColumn, out maxRow);
        for (int column = minColumn; column <= maxColumn; column++)
        {
            for (int row = minRow; row <= maxRow; row++)
            {
                List<SPoint2D> bucket = buckets[column, row];
                if (bucket == null)
                {
                    continue;
                }
                foreach (SPoint2D point in bucket)
                {
                    yield return point;
                }
            }
        }
    }

    /// <summary>
    /// The square around the point narrows the cells to scan, and the exact distance test then
    /// excludes its corners, e.g. point (5,5) and distance 1 scan the box (4,4) to (6,6).
    /// </summary>
    public bool HasPointWithin(SPoint2D point, double distance)
    {
        BoundingBox2D box = new BoundingBox2D(new SPoint2D(point.X - distance, point.Y - distance), new SPoint2D(point.X + distance, point.Y + distance));
        foreach (SPoint2D candidate in Query(box))
        {
            if (candidate.DistanceTo(point) <= distance)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches by the SPoint2D == operator and removes only the first match. It throws if the
    /// cell's list exists but lacks the point, and it returns silently if that cell never had a
    /// list.
    /// </summary>
    public void Remove(SPoint2D point)
    {
        int column, row;
        GetCell(point, out column, out row);
        List<SPoint2D> bucket = buckets[column, row];
        if (bucket != null)
        {
            int index;
            for (index = 0; index < bucket.Count; index++)
            {
                if (point == bucket[index])
                {
                    break;
                }
            }
            if (index < bucket.Count)
            {
                bucket.RemoveAt(index);
                pointCount--;
                return;
            }
            throw new SpatialVUException("Attempt to remove non-existant point");
        }
    }
}

/// <summary>
/// Children are reached through firstChild, then by following each nextSibling.
/// </summary>
internal sealed class PolygonNode
{
    internal int index;
    internal ClipperLib.IntPoint point;
    internal PolygonNode firstChild;
    internal PolygonNode nextSibling;

    public PolygonNode()
    {
    }
}

internal sealed class VariogramConverter : ExpandableObjectConverter
{
    public VariogramConverter()
    {
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    /// <summary>
    /// Strings and byte arrays go through Variogram's explicit conversions, and any other type
    /// yields null instead of deferring to the base converter.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        if (value == null)
        {
            return null;
        }
        if (value.GetType() == typeof(string))
        {
            return (Variogram)(value as string);
        }
        if (value.GetType() == typeof(byte[]))
        {
            return (Variogram)(value as byte[]);
        }
        return null;
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        if (destinationType == typeof(string))
        {
            return true;
        }
        if (destinationType == typeof(byte[]))
        {
            return true;
        }
        return base.CanConvertTo(context, destinationType);
    }

    /// <summary>
    /// For a null value, the string target gives an empty string and the byte[] target gives null.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (destinationType == typeof(string))
        {
            if (value == null)
            {
                return "";
            }
            return ((Variogram)value).ToString();
        }
        if (destinationType == typeof(byte[]))
        {
            if (value == null)
            {
                return null;
            }
            return ((Variogram)value).AsBinary();
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
