/*
 * A dialog that lets the user pick a projection as WKT text, which is held by the embedded
 * ucProjection control. On Load, an empty projection is filled from the last-used setting, then
 * from SceneProjectionWkt. The "Use Selected Projection" button validates the control, saves the
 * choice as the last-used setting and closes with OK. The "Use Scene Projection" button takes
 * SceneProjectionWkt as is and closes with OK. Callers set SceneProjectionWkt, and optionally
 * ProjectionWKT, before showing the dialog.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public class frmChooseProjection : System.Windows.Forms.Form
    {
		private System.Windows.Forms.Label lblPrompt;
		private ucProjection ctlProjections;
		private string _defaultProjectionWKT;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;

		public frmChooseProjection()
        {
			InitializeComponent();
			// Cancel is the default, so closing by the window frame reports no choice; only the
			// button handlers switch it to OK.
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

        private void btnDefault_Click(object sender, EventArgs e)
        {
            // This path skips validation and leaves the last-used setting unchanged.
            ProjectionWKT = SceneProjectionWkt;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // An invalid entry keeps the dialog open with its result still Cancel.
            if (!ctlProjections.ValidateProjection())
            {
                return;
            }
            // Remembered here so the Load fallback of a later dialog can offer it.
            Properties.Settings.Default.LastUsedLoadProjectionWKT = ProjectionWKT;
            DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		/// <summary>
		/// The form keeps no copy of the WKT; reads and writes go straight to ucProjection.
		/// </summary>
		public string ProjectionWKT
        {
			get { return ctlProjections.ProjectionWKT; }
			set { ctlProjections.ProjectionWKT = value; }
		}

		public string Prompt
        {
			get { return lblPrompt.Text; }
			set { lblPrompt.Text = value; }
		}

		public string SceneProjectionWkt
        {
			get { return _defaultProjectionWKT; }
			set { _defaultProjectionWKT = value; }
		}

        private void frmChooseProjection_Load(object sender, EventArgs e)
        {
            // A value the caller set before showing wins; otherwise last-used, then the scene
            // projection, which may itself be empty.
            if (string.IsNullOrWhiteSpace(ProjectionWKT))
            {
                ProjectionWKT = Properties.Settings.Default.LastUsedLoadProjectionWKT;
                if (string.IsNullOrWhiteSpace(ProjectionWKT))
                {
                    ProjectionWKT = SceneProjectionWkt;
                }
            }
        }

        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChooseProjection));
            lblPrompt = new System.Windows.Forms.Label();
            ctlProjections = new ucProjection();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            SuspendLayout();
            // 
            // lblPrompt
            // 
            lblPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            lblPrompt.Location = new System.Drawing.Point(11, 8);
            lblPrompt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblPrompt.Name = "lblPrompt";
            lblPrompt.Size = new System.Drawing.Size(502, 44);
            lblPrompt.TabIndex = 0;
            lblPrompt.Text = "Pick a projection that describes the input data:";
            // 
            // ctlProjections
            // 
            ctlProjections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            ctlProjections.Location = new System.Drawing.Point(14, 47);
            ctlProjections.Name = "ctlProjections";
            ctlProjections.ProjectionWKT = "";
            ctlProjections.Size = new System.Drawing.Size(498, 174);
            ctlProjections.SRID = 0;
            ctlProjections.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnCancel.Location = new System.Drawing.Point(212, 226);
            btnCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            btnCancel.Name = "btnDefault";
            btnCancel.Size = new System.Drawing.Size(142, 22);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Use Scene Projection";
            btnCancel.Click += btnDefault_Click;
            // 
            // btnOk
            // 
            btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOk.Location = new System.Drawing.Point(370, 226);
            btnOk.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(141, 22);
            btnOk.TabIndex = 3;
            btnOk.Text = "Use Selected Projection";
            btnOk.Click += btnOk_Click;
            // 
            // frmChooseProjection
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(519, 254);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Controls.Add(ctlProjections);
            Controls.Add(lblPrompt);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            Name = "frmChooseProjection";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Choose Projection";
            Load += frmChooseProjection_Load;
            ResumeLayout(false);

        }
		#endregion
	}
}
