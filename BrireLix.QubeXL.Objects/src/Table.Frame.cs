using System.Collections.Generic;
using BrireLix.Spatial.Tabular;
using Microsoft.Data.Analysis;

namespace BrireLix.QubeXL.Objects
{
    public partial class Table
    {
        /// <summary>A copy of the table's data frame.</summary>
        public DataFrame Clone() => _frame.Clone();

        /// <summary>The row at <paramref name="index"/>.</summary>
        public Row Row(int index) => new Row(this, index, null);

        /// <summary>
        /// The names a row filter script reads: the row, its row set, this table and the model.
        /// </summary>
        internal IDictionary<string, object> Contexts(RowSet rows, IRow row)
        {
            return new Dictionary<string, object>
            {
                ["Row"] = row,
                ["Rows"] = rows,
                ["This"] = this,
                ["Model"] = Parent?.Model,
            };
        }
    }
}
