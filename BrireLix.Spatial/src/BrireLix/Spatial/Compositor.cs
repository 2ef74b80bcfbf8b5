/*
 * Holds the settings for compositing a DataTable of intervals. These are the names of the id,
 * position, length, to, density and recovery columns, a list of per-column specs that say how each
 * source column is carried into the result, and an optional row predicate.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace BrireLix.Spatial
{
  public class Compositor
  {

    public enum ColumnType
    {
      Grade,
      Value,
      Concatenate,
      Max
    }

    /// <summary>
    /// Names one source column, the column it becomes in the output and the ColumnType rule applied
    /// to it. The two internal indices are column positions that only this assembly can set.
    /// </summary>
    public class ColumnSpec
    {
      public string ColumnName { get; set; }

      public string NewColumnName { get; set; }

      public ColumnType ColumnType { get; set; }

      internal int IntervalColumnIndex { get; set; }
      internal int NewColumnIndex { get; set; }
    }

    private string _IdColumn;
    private string _PositionColumn;
    private string _LengthColumn;
    private string _ToColumn;
    private string _DensityColumn;
    private string _RecoveryColumn;

    private List<ColumnSpec> _Columns = new List<ColumnSpec>();
    public List<ColumnSpec> Columns { get { return _Columns; } }

    public string IdColumn { get { return _IdColumn; } set { _IdColumn = value; } }
    public string PositionColumn { get { return _PositionColumn; } set { _PositionColumn = value; } }
    public string LengthColumn { get { return _LengthColumn; } set { _LengthColumn = value; } }
    public string ToColumn { get { return _ToColumn; } set { _ToColumn = value; } }
    public string DensityColumn { get { return _DensityColumn; } set { _DensityColumn = value; } }
    public string RecoveryColumn { get { return _RecoveryColumn; } set { _RecoveryColumn = value; } }

    private Func<DataRow, bool> _Filter;
    public Func<DataRow, bool> Filter { get { return _Filter; } set { _Filter = value; } }


    public DataTable Composite(DataTable dt)
    {


      return null;
    }

  }
}
