// Saves a layer's data to a SQL Server table: the SQL save editor chooses the connection, table and
// geometry type, and a SQL layer loader over the layer writes its fields there.
using System;
using System.Windows.Forms;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// The Save and Cancel buttons sit in a panel at the bottom. The SQL editor fills the rest of
    /// the form, but only once Layer has been set.
    /// </summary>
    public class frmSaveDataToDB : Form
    {
        private readonly Button cmdOK = new Button { Text = "Save", Dock = DockStyle.Right };
        /// <summary>
        /// Cancel closes the form through its DialogResult. Save has none, so the form stays open
        /// until cmdOK_Click sets OK after a successful save.
        /// </summary>
        private readonly Button cmdCancel = new Button { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
        private SqlLayerSaveEditor editor;
        private Layer layer;

        public frmSaveDataToDB()
        {
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(cmdOK);
            buttons.Controls.Add(cmdCancel);
            Controls.Add(buttons);
            CancelButton = cmdCancel;
            Text = "Save data to database";
            Width = 520;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            cmdOK.Click += cmdOK_Click;
        }

        /// <summary>The layer whose rows are saved.</summary>
        public Layer Layer
        {
            get { return layer; }
            set
            {
                layer = value;
                if (editor != null) Controls.Remove(editor);
                editor = new SqlLayerSaveEditor(new SqlLayerLoader { Layer = value }) { Dock = DockStyle.Fill };
                Controls.Add(editor);
                // Docking is applied from the back of the z-order forward, so moving the editor to
                // the front makes Fill take only the space left above the bottom panel.
                editor.BringToFront();
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // With no layer set, failed validation or changes that cannot be applied, the form
            // stays open and nothing is saved.
            if (editor == null || !editor.Validate() || !editor.ApplyChanges())
                return;
            ILayerLoader loader = editor.GetLayerLoader();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // A new FieldList bound to the layer supplies the fields to write. Failure may
                // come back through Error, which is rethrown so that it reaches the same message
                // as an exception.
                loader.Save(loader.UISaveConnectionString, new FieldList { DataSource = layer }, loader.UISaveCommandText);
                if (loader.Error != null)
                    throw loader.Error;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The form stays open after a failure so the user can change settings and retry.
                MessageBox.Show(this, "Save failed: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
