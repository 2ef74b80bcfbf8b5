/*
 * A small list dialog that shows one row per Layer, using its Description, and closes with OK when
 * a row is activated. With hover selection and one-click activation, pointing at a row selects it
 * and a single click activates it. Rows are added in list order, so SelectedIndex after OK is also
 * the position in Entries.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using System.Collections.Generic;

namespace BrireLix.Spatial.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class frmChooseSource : System.Windows.Forms.Form
    {
		private List<Layer> _entries;
		private System.ComponentModel.IContainer components;
		private ListView lvwSources;

		public frmChooseSource()
        {
			InitializeComponent();
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

        public List<Layer> Entries
        {
			get { return _entries; }
			set
            {
				_entries = value;
				lvwSources.Items.Clear();
                if (_entries != null)
                {
					foreach (Layer e in _entries)
                    {
						lvwSources.Items.Add(e.Description);
					}
				}
				else
                {
					lvwSources.VirtualListSize = 0;
				}
			}
		}

		public int SelectedIndex
        {
			// Needs a selected row, as after OK; with no selection the indexer throws.
			get { return lvwSources.SelectedItems[0].Index; }
		}

        private void ProjectionsDropDown_Closed(object sender, System.EventArgs e)
        {
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
        {
			lvwSources = new ListView();
            SuspendLayout();
            // 
            // lvwSources
            // 
            lvwSources.Activation = ItemActivation.OneClick;
            lvwSources.Dock = DockStyle.Fill;
            lvwSources.FullRowSelect = true;
            lvwSources.HideSelection = false;
            lvwSources.HotTracking = true;
            lvwSources.HoverSelection = true;
            lvwSources.Location = new System.Drawing.Point(0, 0);
            lvwSources.MultiSelect = false;
            lvwSources.Name = "lvwSources";
            lvwSources.ShowItemToolTips = true;
            lvwSources.Size = new System.Drawing.Size(200, 103);
            lvwSources.TabIndex = 0;
            lvwSources.UseCompatibleStateImageBehavior = false;
            lvwSources.View = View.List;
            lvwSources.ItemActivate += ProjectionsDropDown_Closed;
            // 
            // frmChooseSource
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(200, 103);
            Controls.Add(lvwSources);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "frmChooseSource";
            StartPosition = FormStartPosition.Manual;
            Text = "Choose Import Source";
            ResumeLayout(false);

        }
    }
}
