/*
 * Table members that expose rows and columns by position or by name, handing row lookup to
 * RowFromIdx and column lookup to the Columns collection. A static helper streams one data-frame
 * column's values in row order while leaving out the rows whose indexes appear in a given
 * collection.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Microsoft.Data.Analysis;
using Microsoft.ML;
using BrireLix.QubeXL.DataFrames;
using BrireLix.QubeXL.Objects.Enums;
using BrireLix.QubeXL.Objects.Exceptions;
using BrireLix.QubeXL.Objects.Identifiers;
using BrireLix.QubeXL.Objects.Serialization;
using BrireLix.QubeXL.Objects.Sources;
using BrireLix.QubeXL.Objects.Sources.Results;
using DataColumn = BrireLix.QubeXL.Objects.Columns.DataColumn;
using ITable = BrireLix.Spatial.Tabular.ITable;

#nullable enable

namespace BrireLix.QubeXL.Objects;

public partial class Table
    : INamed
      , ISecurable
      , IDependencyItem
      , IDocumentable
      , IBinarySerialize
      , ITable
{
    public IRow Row(int index) => RowFromIdx(index);
    public IColumn Column(int index) => this.Columns[index];

    public IColumn Column(string name)
    {
        return Columns[name];
    }

    /// <summary>
    /// Contains runs once per row, so a HashSet keeps lookups cheap; excluded indexes outside the
    /// column's range have no effect. Example: length 4 with {1,3} excluded yields column[0] then
    /// column[2].
    /// </summary>
    private static IEnumerable<object?> ValuesExcept(DataFrameColumn column, ICollection<int> excludedRows)
    {
        for (var i = 0; i < column.Length; i++)
        {
            if (excludedRows.Contains(i))
                continue;

            yield return column[i];
        }
    }
}
