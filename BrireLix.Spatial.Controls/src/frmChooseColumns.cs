/*
 * Lets the user tick column names in a checked list, with OK and Cancel buttons. PossibleColumns
 * must be set before SelectedColumns, because the SelectedColumns setter only changes items
 * already in the list, and setting PossibleColumns again wipes the checks. Reading SelectedColumns
 * collects the ticked names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Dialog for choosing columns: fill PossibleColumns first, then set SelectedColumns to tick
    /// entries.
    /// </summary>
    public class frmChooseColumns : Form
    {
        private IContainer components;
        /// <summary>
        /// CheckOnClick lets a single click toggle an item.
        /// </summary>
        private CheckedListBox clbCols;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        public frmChooseColumns()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// This is set-only. A null list throws in the foreach.
        /// </summary>
        public IList<string> PossibleColumns
        {
            set
            {
                // Setting this clears the items, so any checks made earlier are lost.
                this.clbCols.Items.Clear();
                // Duplicate names become separate items.
                foreach (string column in value)
                {
                    this.clbCols.Items.Add(column);
                }
            }
        }

        /// <summary>
        /// Items are returned in list order, not in the order they were checked.
        /// </summary>
        public IList<string> SelectedColumns
        {
            get
            {
                List<string> columns = new List<string>();
                // Each checked item can be read as a string because only strings are ever added.
                foreach (string column in this.clbCols.CheckedItems)
                {
                    columns.Add(column);
                }
                return columns;
            }
            set
            {
                // Matching ignores case. Listed items with no match are unchecked, and names in
                // value that are not in the list are ignored.
                for (int index = 0; index < this.clbCols.Items.Count; index++)
                {
                    string item = this.clbCols.Items[index].ToString();
                    bool isChecked = false;
                    foreach (string column in value)
                    {
                        // string.Compare with ignoreCase true makes "Name" match "NAME".
                        if (string.Compare(column, item, true) == 0)
                        {
                            isChecked = true;
                            break;
                        }
                    }
                    // Every item is set explicitly, so earlier checks are replaced, not merged.
                    this.clbCols.SetItemChecked(index, isChecked);
                }
            }
        }

        /// <summary>
        /// Cancel needs no handler because btnCancel.DialogResult and CancelButton close the form
        /// with Cancel.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton makes Enter run btnOK_Click. btnCancel's DialogResult, together with
        /// CancelButton, closes the form with Cancel on a click or on Escape.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChooseColumns));
            this.clbCols = new CheckedListBox();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            base.SuspendLayout();
            this.clbCols.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.clbCols.CheckOnClick = true;
            this.clbCols.FormattingEnabled = true;
            this.clbCols.Location = new Point(12, 12);
            this.clbCols.Name = "clbCols";
            this.clbCols.Size = new Size(220, 199);
            this.clbCols.TabIndex = 0;
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.Location = new Point(12, 0xe9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(0x4b, 0x17);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0x5e, 0xe9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            base.AcceptButton = this.btnOK;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0xf4, 0x10c);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.clbCols);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Name = "frmChooseColumns";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Choose Columns";
            base.ResumeLayout(false);
        }
    }
}
