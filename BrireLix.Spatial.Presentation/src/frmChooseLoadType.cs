/*
 * A small tool-window dialog lists SourceEntry descriptions and closes with OK as soon as the user
 * activates one row, or reports Cancel if it closes any other way. The caller sets Entries before
 * showing the form and reads SelectedItem after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static BrireLix.Spatial.Presentation.Loading;

namespace BrireLix.Spatial.Presentation {
    /// <summary>
    /// A form to handle user selection
    /// </summary>
    public partial class frmChooseLoadType : Form {
        private List<SourceEntry> _types;

        /// <summary>
        /// Construction.
        /// </summary>
        public frmChooseLoadType()
            : base() {
            InitializeComponent();
            // Defaults the result to Cancel, so closing without activating a row reports Cancel.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Get and set the title that this form has.
        /// </summary>
        public new string Title {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public List<SourceEntry> Entries {
            set {
                _types = value;
                // Rows are added in the same order as the list, so a row's index maps straight
                // back to its entry.
                this._mListBox.Items.Clear();
                if (_types != null) {
                    foreach (SourceEntry set in _types) {
                        this._mListBox.Items.Add(set.Description);
                    }
                }
                else {
                    this._mListBox.VirtualListSize = 0;
                }
            }
            get {
                return _types;
            }
        }

        public SourceEntry SelectedItem {
            // Only valid when a row is selected, such as after an OK result; it uses that row's
            // index into the stored list.
            get { return _types[this._mListBox.SelectedItems[0].Index]; }
        }

        private void _mListBox_ItemActivate(object sender, EventArgs e) {
            // Setting OK before Close is what a modal caller receives from ShowDialog.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
