/*
 * Shows a dialog that narrows a scene's layers to those with unsaved edits and previews each
 * layer's pending rows. The caller sets Scene and InternalLayerTypes before showing the form.
 * OnLoad builds the list from them, and selecting an entry binds the grid to that layer's
 * DataTable changes. ChangedLayers reads back what OnLoad put in the list.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Forms
{
    /// <summary>
    /// Lists the layers of the given loader types whose data has changes not saved (the Excel add-in asks before a workbook
    /// closes): OK closes anyway, Cancel keeps the workbook open. The selected layer's changed rows are shown below.
    /// </summary>
    public class frmShowChangedData : Form
    {
        private readonly ListBox lstLayers = new ListBox { Dock = DockStyle.Top, Height = 90 };
        private readonly DataGridView grdChanges = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        private readonly Button btnOK = new Button { Text = "Close anyway", DialogResult = DialogResult.OK, Width = 100 };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public Type[] InternalLayerTypes { get; set; }
        public SpatialVUScene Scene { get; set; }

        public frmShowChangedData()
        {
            Text = "Changed data";
            Width = 520;
            Height = 380;
            var label = new Label { Dock = DockStyle.Top, Height = 36, Text = "These layers hold changes that are not saved. Close anyway?" };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            Controls.Add(grdChanges);
            Controls.Add(lstLayers);
            Controls.Add(label);
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            lstLayers.DisplayMember = nameof(Layer.Description);
            // GetChanges returns null when the table has no pending edits, and the grid then shows
            // nothing. A selection whose Data is not a DataTable also clears the grid.
            lstLayers.SelectedIndexChanged += (s, e) =>
                grdChanges.DataSource = (lstLayers.SelectedItem as Layer)?.Data is DataTable dt ? dt.GetChanges() : null;
        }

        /// <summary>The changed layers of the scene, as listed.</summary>
        public Layer[] ChangedLayers => lstLayers.Items.Cast<Layer>().ToArray();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Clearing first means that loading the form again does not duplicate entries.
            lstLayers.Items.Clear();
            if (Scene == null || InternalLayerTypes == null) return;
            // Contains compares Type objects, so a loader qualifies only when its exact runtime
            // type is listed, not a subclass. It must also be flagged dirty or hold pending
            // DataTable changes.
            foreach (Layer l in Scene.Layers.ItemsPlusDescendents.Where(l => l.Loader != null && InternalLayerTypes.Contains(l.Loader.GetType())
                && (l.DataDirty || (l.Data is DataTable dt && dt.GetChanges() != null))))
                lstLayers.Items.Add(l);
            // Selecting the first entry raises SelectedIndexChanged, so the grid is filled before
            // the user sees the form.
            if (lstLayers.Items.Count > 0) lstLayers.SelectedIndex = 0;
        }
    }
}
