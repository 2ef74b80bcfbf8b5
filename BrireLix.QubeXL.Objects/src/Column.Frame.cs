using Microsoft.Data.Analysis;

namespace BrireLix.QubeXL.Objects
{
    public partial class Column
    {
        /// <summary>The column's storage in its table's data frame.</summary>
        internal DataFrameColumn FrameColumn
        {
            get => _dataFrameColumn;
            set => _dataFrameColumn = value;
        }

        /// <summary>A new all-null storage column of this column's type, <paramref name="rows"/> long.</summary>
        internal DataFrameColumn NewFrameColumn(int rows) => ConvertColumn((long)System.Math.Max(rows, 0));
    }
}
