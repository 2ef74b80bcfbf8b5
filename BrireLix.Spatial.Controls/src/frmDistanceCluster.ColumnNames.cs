/*
 * Privately enumerates a DataTable's column names in order; as an iterator, it reads columns only
 * as the caller advances.
 */
using BrireLix.Spatial.Algorithms;
using BrireLix.Spatial.VU;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmDistanceCluster : Form
    {

        private IEnumerable<string> ColumnNames(DataTable table)
        {
            foreach (DataColumn dc in table.Columns)
                yield return dc.ColumnName;
        }
    }
}
