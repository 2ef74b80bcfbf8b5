/*
 * Yields the given DataTable's column names in column order, lazily, so a null table throws only
 * once enumeration begins.
 */
using BrireLix.Spatial.VU;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;


namespace BrireLix.Spatial.Controls
{
    public partial class frmAutoCluster : Form
    {

        public IEnumerable<string> ColumnNames(DataTable table)
        {
            foreach (DataColumn dc in table.Columns)
                yield return dc.ColumnName;
        }
    }
}
