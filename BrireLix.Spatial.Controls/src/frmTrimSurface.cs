/*
 * Tool window that trims edge facets from each highlighted editable surface by the entered
 * distance and reports the total removed. It records undo first and flags each surface's backing
 * data row as modified.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmTrimSurface : Form
    {
        public frmTrimSurface()
        {
            this.InitializeComponent();
        }
        private SceneManager _Manager;
        public SceneManager Manager { get => _Manager; set => _Manager = value; }

        private void cmdFilter_Click(object sender, EventArgs e)
        {
            // Only TinZ surfaces are trimmed; other selected geometries are ignored.
            var lst = VU.Scene.Functions.GetHighlightedEditableGeometries(Manager).Where(g => g is TinZ).ToList();
            if (lst.Count <= 0)
            {
                MessageBox.Show("No editable surfaces selected");
                return;
            }
            lblStatus.Text = "";
            Cursor.Current = Cursors.WaitCursor;

            // The designer limits this to 0–1,000,000 with four decimal places, default 1.
            var distance = (double)numDistance.Value;
            try
            {
                Manager.SetUndoRows(UndoItem.State.Modified, lst, "Trim Surface");
                int count = 0;
                foreach (TinZ tin in lst)
                {
                    // Each Trim result is added to the total shown as "facets trimmed".
                    count += tin.Trim(distance);
                    var dr = tin.Tag as DataRow;
                    // DataRow.SetModified is only valid on an Unchanged row, so Added or already
                    // Modified rows are left alone.
                    if (dr != null && dr.RowState == DataRowState.Unchanged)
                        dr.SetModified();
                }
                lblStatus.Text = string.Format("{0} facets trimmed", count);
                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
            Cursor.Current = Cursors.Default;
        }
    }
}
