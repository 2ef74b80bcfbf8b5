/*
 * Asks for a projection, as WKT text, for data being loaded and hands it back through
 * ProjectionWKT. On load the editor is filled from the caller's value, else the stored last-used
 * setting, else the scene's projection. Either button sets DialogResult to OK and closes; any
 * other way of closing leaves the Cancel set in the constructor. Only the selected-projection path
 * validates and stores the choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.Properties;

namespace BrireLix.Spatial.Controls {
    public class frmChooseProjection : Form {
        private IContainer components;
        private Label lblDescription;
        private ucProjection ucProjection;
        private SimpleButton cmdUseScene;
        private SimpleButton cmdUseSelected;

        #region Constructors

        public frmChooseProjection() {
            this.InitializeComponent();
            // Cancel is the default, so closing the window without a button reports no choice.
            this.DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region Properties

        public string ProjectionWKT {
            get { return this.ucProjection.ProjectionWKT; }
            set { this.ucProjection.ProjectionWKT = value; }
        }

        public string Prompt {
            get { return this.lblDescription.Text; }
            set { this.lblDescription.Text = value; }
        }

        public string SceneProjectionWkt { get; set; }

        #endregion

        #region Eventss

        private void cmdUseScene_Click(object sender, EventArgs e) {
            // Skips validation and leaves the last-used setting unchanged.
            this.ProjectionWKT = this.SceneProjectionWkt;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdUseSelected_Click(object sender, EventArgs e) {

            // On failed validation the dialog stays open and DialogResult remains Cancel.
            if (!this.ucProjection.ValidateProjection()) {
                return;
            }

            Settings.Default.LastUsedLoadProjectionWKT = this.ProjectionWKT;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void frmChooseProjection_Load(object sender, EventArgs e) {
            // A value the caller set before showing wins; whitespace-only text counts as empty at
            // both checks.
            if (string.IsNullOrWhiteSpace(this.ProjectionWKT)) {
                this.ProjectionWKT = Settings.Default.LastUsedLoadProjectionWKT;

                if (string.IsNullOrWhiteSpace(this.ProjectionWKT)) {
                    this.ProjectionWKT = this.SceneProjectionWkt;
                }
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChooseProjection));
            this.lblDescription = new Label();
            this.ucProjection = new ucProjection();
            this.cmdUseScene = new SimpleButton();
            this.cmdUseSelected = new SimpleButton();
            this.SuspendLayout();
            //
            // lblDescription
            //
            this.lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDescription.Location = new Point(11, 8);
            this.lblDescription.Margin = new Padding(2, 0, 2, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(502, 44);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "The data to load has no projection associated with it.\r\nPlease choose a projection for the data.\r\n";
            //
            // ucProjection
            //
            this.ucProjection.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ucProjection.Location = new Point(14, 47);
            this.ucProjection.Name = "ucProjection";
            this.ucProjection.ProjectionWKT = "";
            this.ucProjection.Size = new Size(498, 174);
            this.ucProjection.SRID = 0;
            this.ucProjection.TabIndex = 1;
            //
            // cmdUseScene
            //
            this.cmdUseScene.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdUseScene.Location = new Point(212, 226);
            this.cmdUseScene.Margin = new Padding(2, 2, 2, 2);
            this.cmdUseScene.Name = "cmdUseScene";
            this.cmdUseScene.Size = new Size(142, 22);
            this.cmdUseScene.TabIndex = 2;
            this.cmdUseScene.Text = "Use scene projection";
            this.cmdUseScene.Click += new EventHandler(this.cmdUseScene_Click);
            //
            // cmdUseSelected
            //
            this.cmdUseSelected.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdUseSelected.Location = new Point(370, 226);
            this.cmdUseSelected.Margin = new Padding(2, 2, 2, 2);
            this.cmdUseSelected.Name = "cmdUseSelected";
            this.cmdUseSelected.Size = new Size(141, 22);
            this.cmdUseSelected.TabIndex = 3;
            this.cmdUseSelected.Text = "Use selected projection";
            this.cmdUseSelected.Click += new EventHandler(this.cmdUseSelected_Click);
            //
            // frmChooseProjection
            //
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(519, 254);
            this.Controls.Add(this.cmdUseSelected);
            this.Controls.Add(this.cmdUseScene);
            this.Controls.Add(this.ucProjection);
            this.Controls.Add(this.lblDescription);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(2, 2, 2, 2);
            this.Name = "frmChooseProjection";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Choose layer projection";
            this.Load += new EventHandler(this.frmChooseProjection_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
