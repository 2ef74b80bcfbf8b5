/*
 * Lazily walks the rows selected in hhb and yields each row cast to Geometry.
 */
using BrireLix.Spatial.Geometries;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{

    public partial class ucGeometryCollection : System.Windows.Forms.UserControl
    {
        IEnumerable<Geometry> SelectedGeometryEnumerator()
        {
            int[] selectedRows = this.hhb.GetSelectedRows();
            foreach (var row in selectedRows)
            {
                // A row that is not a Geometry yields null rather than throwing.
                var thisFeature = this.hhb.GetRow(row) as Geometry;
                yield return thisFeature;
            }
        }
    }
}
