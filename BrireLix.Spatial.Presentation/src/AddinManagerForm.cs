// The add-in manager the viewer control opens (dxSpatialScene.OnAddinManagerClick; its form is not in the sources, written plainly
// from that caller): lists the add-ins found in the registry with their Enabled flags; OK writes the flags back, and the control then
// starts or shuts down each add-in whose flag changed (RefreshAddins).
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Addins;

namespace BrireLix.Spatial.Presentation
{
    public class AddinManagerForm : Form
    {
        private readonly CheckedListBox lstAddins = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private IList<AddinEntry> addins = new List<AddinEntry>();

        public AddinManagerForm()
        {
            Text = "Add-ins";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 260);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.AddRange(new Control[] { lstAddins, buttons });
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) ApplyChecks(); };
        }

        /// <summary>The host's add-in entries; the list shows each by name (with the last start error, if any), checked when enabled.</summary>
        public IList<AddinEntry> Addins
        {
            get { return addins; }
            set
            {
                addins = value ?? new List<AddinEntry>();
                lstAddins.Items.Clear();
                foreach (AddinEntry entry in addins)
                    lstAddins.Items.Add(entry.LastException == null ? entry.Name : entry.Name + " (" + entry.LastException.Message + ")", entry.Enabled);
            }
        }

        private void ApplyChecks()
        {
            for (int i = 0; i < addins.Count && i < lstAddins.Items.Count; i++)
                addins[i].Enabled = lstAddins.GetItemChecked(i);
        }
    }
}
