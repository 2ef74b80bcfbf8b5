/*
 * Dialog that places a projection editor control above a fixed-height strip holding OK and Cancel
 * buttons. Callers set and read ProjectionWKT, which passes straight through to the control, and
 * check DialogResult after the form closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RoutingDBControls {
    public class frmProjection : Form {
        private IContainer components;
        private SplitContainer splitContainer;
        private BrireLix.Spatial.Controls.ucProjection ucProjection;
        private Button btnCancel;
        private Button btnOk;

        public frmProjection() {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards to the control on each access with no copy kept, so a read after Cancel still
        /// returns whatever was edited.
        /// </summary>
        public string ProjectionWKT {
            get => ucProjection.ProjectionWKT;
            set => ucProjection.ProjectionWKT = value;
        }

        private void btnOk_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            splitContainer = new SplitContainer();
            ucProjection = new BrireLix.Spatial.Controls.ucProjection();
            btnOk = new Button();
            btnCancel = new Button();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();

            splitContainer.Dock = DockStyle.Fill;
            splitContainer.FixedPanel = FixedPanel.Panel2;
            splitContainer.IsSplitterFixed = true;
            splitContainer.Location = new System.Drawing.Point(0, 0);
            splitContainer.Name = StringTable.gf(-1931714083);
            splitContainer.Orientation = Orientation.Horizontal;
            splitContainer.Panel1.Controls.Add(ucProjection);
            splitContainer.Panel2.Controls.Add(btnCancel);
            splitContainer.Panel2.Controls.Add(btnOk);
            splitContainer.Size = new System.Drawing.Size(444, 311);
            splitContainer.SplitterDistance = 263;
            splitContainer.TabIndex = 0;

            ucProjection.Dock = DockStyle.Fill;
            ucProjection.Location = new System.Drawing.Point(0, 0);
            ucProjection.Name = StringTable.gf(-1931722194);
            ucProjection.ProjectionWKT = string.Empty;
            ucProjection.Size = new System.Drawing.Size(444, 263);
            ucProjection.TabIndex = 1;

            btnOk.Location = new System.Drawing.Point(12, 9);
            btnOk.Name = StringTable.gf(-1931722159);
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 0;
            btnOk.Text = StringTable.gf(-1931713606);
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(btnOk_Click);

            btnCancel.Location = new System.Drawing.Point(93, 9);
            btnCancel.Name = StringTable.gf(-1931722171);
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = StringTable.gf(-1931713581);
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);

            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(444, 311);
            Controls.Add(splitContainer);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = StringTable.gf(-1931722123);
            Text = StringTable.gf(-1931722143);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
