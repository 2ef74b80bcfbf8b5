/*
 * A read-only view of one named, typed value; ColumnValuedelegate maps it to a double.
 */
using BrireLix.Spatial.Tabular;
using System;

namespace BrireLix.Spatial.Tabular
{
    public interface IColumnItem
    {
        bool IsBoolean { get; }

        bool IsDateTime { get; }

        bool IsNumeric { get; }

        bool IsString { get; }

        string Name { get; }

        string Type { get; }

        object Value { get; }
    }
}
