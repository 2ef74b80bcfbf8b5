/*
 * Tool window that flattens each highlighted editable geometry with Project2D and swaps the result
 * into its layer. The undo rows for the whole selection are recorded first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmConvertTo2D : Form
    {
        public frmConvertTo2D()
        {
            this.InitializeComponent();
        }
        private SceneManager _Manager;
        public SceneManager Manager { get => _Manager; set => _Manager = value; }

        private void cmdConvert_Click(object sender, EventArgs e)
        {
            var lst = VU.Scene.Functions.GetHighlightedEditableGeometries(Manager);
            if (lst.Count <= 0)
            {
                MessageBox.Show("No editable geometries selected");
                return;
            }
            this.lblStatus.Text = "";
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // One undo entry covers the whole selection and is taken before any geometry
                // changes.
                Manager.SetUndoRows(UndoItem.State.Modified, lst, "Convert 2D");
                int converted = 0;
                foreach (var geo in lst)
                {
                    var geo2D = geo.Project2D();
                    // A geometry with no layer is skipped and is not counted in the status below,
                    // which reports only the replaced items.
                    Layer layer = Layer.FromObject(geo);
                    if (layer != null)
                    {
                        layer.ReplaceGeometry(geo, geo2D);
                        converted++;
                    }
                }
                this.lblStatus.Text = string.Format("{0} items converted", converted);
                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
            // The catch does not rethrow, so the cursor is reset after a failure too.
            Cursor.Current = Cursors.Default;
        }
    }
}
