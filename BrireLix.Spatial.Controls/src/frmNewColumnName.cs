/*
 * Shows a small dialog that asks for one column name and checks it before closing with OK. A
 * caller may set ColumnName and UsedColumns first, then shows the form, and on an OK result reads
 * ColumnName, which comes back trimmed. The OK handler holds all the validation, while the Cancel
 * button and the Escape key close the dialog with Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brirelix_Spatial.Properties;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Dialog that asks for a column name that is not empty and does not match any name in
    /// UsedColumns.
    /// </summary>
    public class frmNewColumnName : Form
    {
        /// <summary>
        /// This sequence is enumerated afresh on every OK click, so a lazily built sequence is
        /// re-evaluated each time.
        /// </summary>
        private IEnumerable<string> usedColumns;
        private IContainer components;
        private Label lblColumnName;
        private TextBox txtColumnName;
        private DevExpress.XtraEditors.SimpleButton cmdOK;
        private DevExpress.XtraEditors.SimpleButton cmdCancel;

        public frmNewColumnName()
        {
            this.InitializeComponent();
        }

        public string ColumnName
        {
            get
            {
                // Spaces at either end are never part of the returned name.
                return this.txtColumnName.Text.Trim();
            }
            set
            {
                // The value is stored as given and only the getter trims, so setting "  Depth "
                // reads back as "Depth".
                this.txtColumnName.Text = value;
            }
        }

        public IEnumerable<string> UsedColumns
        {
            get
            {
                return this.usedColumns;
            }
            set
            {
                this.usedColumns = value;
            }
        }

        /// <summary>
        /// Keeps the dialog open and returns focus to the text box when the name is empty or
        /// already used.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            string x = this.ColumnName;
            // Because ColumnName is trimmed, text made only of spaces also counts as empty here.
            if (x == string.Empty)
            {
                MessageBox.Show(Brirelix_Spatial.Properties.Resources.frmNewColumnName_cmdOK_Click_Column_Name_must_be_provided_);
                this.txtColumnName.Focus();
                return;
            }
            // A null UsedColumns skips the duplicate check.
            if (this.usedColumns != null)
            {
                // Only the typed name is trimmed, so a used entry " depth" with a leading space
                // does not clash with "depth".
                foreach (string str in this.usedColumns)
                {
                    // The comparison ignores case, so "Name" clashes with an existing "name".
                    if (string.Compare(str, x, true) == 0)
                    {
                        MessageBox.Show(Brirelix_Spatial.Properties.Resources.frmNewColumnName_cmdOK_Click_Duplicate_name_would_be_specified_as_a_property_column_);
                        this.txtColumnName.Focus();
                        // Selecting the text lets the next keystrokes replace the rejected name.
                        this.txtColumnName.SelectAll();
                        return;
                    }
                }
            }
            // OK is set only here, after both checks pass; closing any other way leaves the result
            // as Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box stretches with the form width while both buttons stay pinned right.
        /// AcceptButton makes Enter run cmdOK_Click, so the keyboard path gets the same checks.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmNewColumnName));
            this.lblColumnName = new Label();
            this.txtColumnName = new TextBox();
            this.cmdOK = new DevExpress.XtraEditors.SimpleButton();
            this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            this.lblColumnName.AutoSize = true;
            this.lblColumnName.Location = new Point(2, 9);
            this.lblColumnName.Name = nameof(lblColumnName);
            this.lblColumnName.Size = new Size(76, 13);
            this.lblColumnName.TabIndex = 0;
            this.lblColumnName.Text = "Column Name:";
            this.txtColumnName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtColumnName.Location = new Point(82, 6);
            this.txtColumnName.Name = nameof(txtColumnName);
            this.txtColumnName.Size = new Size(205, 20);
            this.txtColumnName.TabIndex = 1;
            this.cmdOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdOK.Location = new Point(131, 34);
            this.cmdOK.Name = nameof(cmdOK);
            this.cmdOK.Size = new Size(75, 23);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            this.cmdCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new Point(212, 34);
            this.cmdCancel.Name = "Cancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            this.AcceptButton = (IButtonControl)this.cmdOK;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = (IButtonControl)this.cmdCancel;
            this.ClientSize = new Size(299, 67);
            this.Controls.Add((Control)this.cmdCancel);
            this.Controls.Add((Control)this.cmdOK);
            this.Controls.Add((Control)this.txtColumnName);
            this.Controls.Add((Control)this.lblColumnName);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.MaximumSize = new Size(395, 123);
            this.MinimumSize = new Size(185, 81);
            this.Name = nameof(frmNewColumnName);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
