/*
 * Thins the highlighted editable geometries of the scene by the factor set in the spinner, which
 * runs from 0 to 1 in steps of 0.1, with four decimals and 0.3 as the default. Undo rows for the
 * whole list are set before any change. Each geometry is then swapped in its owning layer for its
 * thinned copy, and the scenes are refreshed.
 */
using BrireLix.Spatial.VU;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmThin : Form
    {
        SceneManager _Manager;
        public SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                _Manager = value;
            }
        }

        public frmThin()
        {
            InitializeComponent();
        }

        private void cmdFilter_Click(object sender, EventArgs e)
        {
            var list = BrireLix.Spatial.VU.Scene.Functions.GetHighlightedEditableGeometries(Manager);
            if (list.Count == 0)
            {
                MessageBox.Show("No editable geometries selected");
                return;
            }
            lblStatus.Text = "";
            Cursor.Current = Cursors.WaitCursor;
            double limit = (double)numDistance.Value;
            try
            {
                // Called once for the whole list and before any geometry is replaced.
                Manager.SetUndoRows(UndoItem.State.Modified, list, "Thin");
                foreach (var geometry in list)
                {
                    var thinned = geometry.Thin(limit);
                    var layer = Layer.FromObject(geometry);
                    // A geometry with no owning layer is skipped, but it is still counted in the
                    // status text.
                    if (null != layer)
                    {
                        layer.ReplaceGeometry(geometry, thinned);
                    }
                }
                lblStatus.Text = String.Format("{0} items thinned", list.Count);
                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
            // Placed after the catch, so the cursor is reset after both success and failure.
            Cursor.Current = Cursors.Default;
        }
    }
}
