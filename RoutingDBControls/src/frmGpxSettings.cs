/*
 * A dialog that collects GPX export settings: which point columns give each point's name and
 * description, which vehicle column gives the vehicle name, and the output folder. The caller
 * first binds the column lists through the write-only setters, then may preselect columns and a
 * folder, shows the form, and reads the properties back after it closes with OK. OK closes only
 * once a folder, a description column and a name column are all chosen. Browse writes a picked
 * folder into the same text box that ExportFolder reads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RoutingDBControls {
    public class frmGpxSettings : Form {
        private System.ComponentModel.IContainer components;
        private Label lblPointName;
        private ComboBox cboPointName;
        private ComboBox cboPointDescription;
        private Label lblPointDescription;
        private ComboBox cboVehicleName;
        private Label lblVehicleName;
        private Label lblExportFolder;
        private TextBox txtExportFolder;
        private Button btnBrowse;
        private Button btnOK;
        private Button btnCancel;
        private ToolTip toolTip;

        public frmGpxSettings() {
            InitializeComponent();
        }

        public IEnumerable<string> PointColumns {
            set {
                // Each combo box gets its own list copy, so the two never share a binding and
                // picking one column does not move the other. The sequence is enumerated twice,
                // once per copy.
                cboPointDescription.DataSource = new List<string>(value);
                cboPointName.DataSource = new List<string>(value);
            }
        }

        /// <summary>
        /// Write-only, like PointColumns; bind it before setting VehicleNameColumn so there is a
        /// list to select from.
        /// </summary>
        public IEnumerable<string> VehicleColumns {
            set {
                cboVehicleName.DataSource = new List<string>(value);
            }
        }

        public string PointNameColumn {
            // Reads SelectedValue, not SelectedItem as the vehicle getter does; with nothing
            // selected this throws rather than returning null.
            get => cboPointName.SelectedValue.ToString();
            // A name absent from the bound list leaves the previous selection unchanged. Set the
            // columns first, or the list is empty and no value can be selected.
            set => cboPointName.SelectedItem = value;
        }

        /// <summary>
        /// Follows the same rules as PointNameColumn: it throws when nothing is selected.
        /// </summary>
        public string PointDescriptionColumn {
            get => cboPointDescription.SelectedValue.ToString();
            set => cboPointDescription.SelectedItem = value;
        }

        public string VehicleNameColumn {
            // Yields null when no vehicle column is chosen, and the OK check never asks for one,
            // so callers must accept null here.
            get => cboVehicleName.SelectedItem?.ToString();
            set => cboVehicleName.SelectedItem = value;
        }

        /// <summary>
        /// Returned exactly as typed, untrimmed, even though the OK check trims it.
        /// </summary>
        public string ExportFolder {
            get => txtExportFolder.Text;
            set => txtExportFolder.Text = value;
        }

        private void btnBrowse_Click(object sender, EventArgs e) {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog()) {
                dlg.Description = "Please select the folder in which the GPX file is being saved.";
                // Opens the browser at the folder already typed so the user starts from the current
                // choice.
                dlg.SelectedPath = txtExportFolder.Text;

                // Cancelling the browser leaves the typed folder unchanged.
                if (dlg.ShowDialog() == DialogResult.OK) {
                    txtExportFolder.Text = dlg.SelectedPath;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e) {
            // A folder of only whitespace counts as empty; the typed text is not checked to exist.
            if (txtExportFolder.Text.Trim() == string.Empty) {
                MessageBox.Show("Please select the output folder");
                txtExportFolder.Focus();
                return;
            }
            // Checks run in this order, so only the first missing field is reported and focused.
            if (cboPointDescription.SelectedIndex == -1) {
                MessageBox.Show("Please select the column to be used as the description of the point.");
                cboPointDescription.Focus();
                return;
            }
            if (cboPointName.SelectedIndex == -1) {
                MessageBox.Show("Please select the column to be used as the name of the point or enter it.");
                cboPointName.Focus();
                return;
            }
            // Reached only after all three checks pass, so a caller that sees OK can read both
            // point columns without them throwing.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Escape also leads here, because this button is the form's CancelButton and also carries
        /// DialogResult.Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The container owns only the tooltip; the base call disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out labels beside inputs in one column. The combo boxes use DropDownList, so only
        /// bound column names can be picked. OK is the AcceptButton, so Enter runs the same
        /// validation as a click. Control names and visible texts come from StringTable lookups.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            lblPointName = new Label();
            cboPointName = new ComboBox();
            cboPointDescription = new ComboBox();
            lblPointDescription = new Label();
            cboVehicleName = new ComboBox();
            lblVehicleName = new Label();
            lblExportFolder = new Label();
            txtExportFolder = new TextBox();
            btnBrowse = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            toolTip = new ToolTip(components);
            SuspendLayout();

            lblPointName.AutoSize = true;
            lblPointName.Location = new System.Drawing.Point(13, 13);
            lblPointName.Name = StringTable.gf(-1931706902);
            lblPointName.Size = new System.Drawing.Size(103, 13);
            lblPointName.TabIndex = 0;
            lblPointName.Text = StringTable.gf(-1931722627);

            cboPointName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboPointName.DropDownStyle = ComboBoxStyle.DropDownList;
            cboPointName.FormattingEnabled = true;
            cboPointName.Location = new System.Drawing.Point(147, 10);
            cboPointName.Name = StringTable.gf(-1931722350);
            cboPointName.Size = new System.Drawing.Size(247, 21);
            cboPointName.TabIndex = 1;
            toolTip.SetToolTip(cboPointName, StringTable.gf(-1931722358));

            cboPointDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboPointDescription.DropDownStyle = ComboBoxStyle.DropDownList;
            cboPointDescription.FormattingEnabled = true;
            cboPointDescription.Location = new System.Drawing.Point(147, 37);
            cboPointDescription.Name = StringTable.gf(-1931722284);
            cboPointDescription.Size = new System.Drawing.Size(247, 21);
            cboPointDescription.TabIndex = 3;
            toolTip.SetToolTip(cboPointDescription, StringTable.gf(-1931722249));

            lblPointDescription.AutoSize = true;
            lblPointDescription.Location = new System.Drawing.Point(13, 40);
            lblPointDescription.Name = StringTable.gf(-1931707367);
            lblPointDescription.Size = new System.Drawing.Size(128, 13);
            lblPointDescription.TabIndex = 2;
            lblPointDescription.Text = StringTable.gf(-1931722472);

            cboVehicleName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboVehicleName.DropDownStyle = ComboBoxStyle.DropDownList;
            cboVehicleName.FormattingEnabled = true;
            cboVehicleName.Location = new System.Drawing.Point(147, 64);
            cboVehicleName.Name = StringTable.gf(-1931722440);
            cboVehicleName.Size = new System.Drawing.Size(247, 21);
            cboVehicleName.TabIndex = 5;
            toolTip.SetToolTip(cboVehicleName, StringTable.gf(-1931722402));

            lblVehicleName.AutoSize = true;
            lblVehicleName.Location = new System.Drawing.Point(13, 67);
            lblVehicleName.Name = StringTable.gf(-1931713928);
            lblVehicleName.Size = new System.Drawing.Size(114, 13);
            lblVehicleName.TabIndex = 4;
            lblVehicleName.Text = StringTable.gf(-1931722372);

            lblExportFolder.AutoSize = true;
            lblExportFolder.Location = new System.Drawing.Point(13, 100);
            lblExportFolder.Name = StringTable.gf(-1931717347);
            lblExportFolder.Size = new System.Drawing.Size(72, 13);
            lblExportFolder.TabIndex = 6;
            lblExportFolder.Text = StringTable.gf(-1931722093);

            txtExportFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtExportFolder.Location = new System.Drawing.Point(147, 97);
            txtExportFolder.Name = StringTable.gf(-1931722100);
            txtExportFolder.Size = new System.Drawing.Size(221, 20);
            txtExportFolder.TabIndex = 7;
            toolTip.SetToolTip(txtExportFolder, StringTable.gf(-1931722074));

            btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBrowse.Location = new System.Drawing.Point(374, 97);
            btnBrowse.Name = StringTable.gf(-1931722046);
            btnBrowse.Size = new System.Drawing.Size(24, 23);
            btnBrowse.TabIndex = 8;
            btnBrowse.Text = StringTable.gf(-1931707888);
            toolTip.SetToolTip(btnBrowse, StringTable.gf(-1931721988));
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new EventHandler(btnBrowse_Click);

            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOK.Location = new System.Drawing.Point(238, 127);
            btnOK.Name = StringTable.gf(-1931721043);
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 9;
            btnOK.Text = StringTable.gf(-1931721007);
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);

            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(319, 127);
            btnCancel.Name = StringTable.gf(-1931713629);
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 10;
            btnCancel.Text = StringTable.gf(-1931713581);
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);

            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(406, 156);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(btnBrowse);
            Controls.Add(txtExportFolder);
            Controls.Add(lblExportFolder);
            Controls.Add(cboVehicleName);
            Controls.Add(lblVehicleName);
            Controls.Add(cboPointDescription);
            Controls.Add(lblPointDescription);
            Controls.Add(cboPointName);
            Controls.Add(lblPointName);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MinimumSize = new System.Drawing.Size(0, 195);
            Name = StringTable.gf(-1931722209);
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.gf(-1931722232);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
