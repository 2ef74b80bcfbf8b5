/*
 * Yields the column names of the given DataTable one at a time, in column order.
 */
using ColorMine.ColorSpaces.Comparisons;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Layers;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmCreateIDs : Form
    {

        public IEnumerable<string> ColumnNames(DataTable table)
        {
            // A table with no columns yields an empty sequence.
            foreach (DataColumn dc in table.Columns)
                yield return dc.ColumnName;
        }

    }
}
