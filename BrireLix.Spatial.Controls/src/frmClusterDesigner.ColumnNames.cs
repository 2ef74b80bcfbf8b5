/*
 * Lazily returns every column name of a DataTable, in the table's column order.
 */
using BrireLix.Spatial.Algorithms;
using BrireLix.Spatial.VU;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmClusterDesigner : Form
    {

        public IEnumerable<string> ColumnNames(DataTable table)
        {
            // Reads no form state, so any table may be passed.
            foreach (DataColumn dc in table.Columns)
                yield return dc.ColumnName;
        }

    }
}
