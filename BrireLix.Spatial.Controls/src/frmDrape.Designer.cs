namespace BrireLix.Spatial.Controls
{
    partial class frmDrape
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDrape));
			this.cmdClearBase = new DevExpress.XtraEditors.SimpleButton();
			this.cmdAddBaseSelected = new DevExpress.XtraEditors.SimpleButton();
			this.ttMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmbDrapeType = new System.Windows.Forms.ComboBox();
			this.cmdDrape = new DevExpress.XtraEditors.SimpleButton();
			this.stsMain = new System.Windows.Forms.StatusStrip();
			this.stsLabelMain = new System.Windows.Forms.ToolStripStatusLabel();
			this.pgMain = new System.Windows.Forms.ToolStripProgressBar();
			this.tmr = new System.Windows.Forms.Timer(this.components);
			this.ctlBaseSurfaces = new BrireLix.Spatial.Controls.ucGeometryCollection();
			this.lblSurfaces = new System.Windows.Forms.Label();
			this.stsMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdClearBase
			// 
			this.cmdClearBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdClearBase.Location = new System.Drawing.Point(417, 12);
			this.cmdClearBase.Name = "cmdClearBase";
			this.cmdClearBase.Size = new System.Drawing.Size(75, 23);
			this.cmdClearBase.TabIndex = 2;
			this.cmdClearBase.Text = "Clear";
			this.cmdClearBase.Click += new System.EventHandler(this.cmdClearBase_Click);
			// 
			// cmdAddBaseSelected
			// 
			this.cmdAddBaseSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdAddBaseSelected.Location = new System.Drawing.Point(402, 41);
			this.cmdAddBaseSelected.Name = "cmdAddBaseSelected";
			this.cmdAddBaseSelected.Size = new System.Drawing.Size(90, 23);
			this.cmdAddBaseSelected.TabIndex = 1;
			this.cmdAddBaseSelected.Text = "Add Selected Surfaces";
			this.cmdAddBaseSelected.Click += new System.EventHandler(this.cmdAddBaseSelected_Click);
			// 
			// cmbDrapeType
			// 
			this.cmbDrapeType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmbDrapeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDrapeType.FormattingEnabled = true;
			this.cmbDrapeType.Items.AddRange(new object[] {
            "Drape to active layer",
            "Drape in place (Modify)"});
			this.cmbDrapeType.Location = new System.Drawing.Point(3, 264);
			this.cmbDrapeType.Name = "cmbDrapeType";
			this.cmbDrapeType.Size = new System.Drawing.Size(142, 21);
			this.cmbDrapeType.TabIndex = 3;
			// 
			// cmdDrape
			// 
			this.cmdDrape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmdDrape.Location = new System.Drawing.Point(151, 262);
			this.cmdDrape.Name = "cmdDrape";
			this.cmdDrape.Size = new System.Drawing.Size(75, 23);
			this.cmdDrape.TabIndex = 4;
			this.cmdDrape.Text = "Drape Selected";
			this.cmdDrape.Click += new System.EventHandler(this.cmdDrapeClick);
			// 
			// stsMain
			// 
			this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsLabelMain,
            this.pgMain});
			this.stsMain.Location = new System.Drawing.Point(0, 293);
			this.stsMain.Name = "stsMain";
			this.stsMain.Size = new System.Drawing.Size(504, 22);
			this.stsMain.TabIndex = 5;
			this.stsMain.Text = "Status Bar";
			// 
			// stsLabelMain
			// 
			this.stsLabelMain.Name = "stsLabelMain";
			this.stsLabelMain.Size = new System.Drawing.Size(39, 17);
			this.stsLabelMain.Text = "Ready";
			// 
			// pgMain
			// 
			this.pgMain.Name = "pgMain";
			this.pgMain.Size = new System.Drawing.Size(100, 16);
			this.pgMain.Visible = false;
			// 
			// tmr
			// 
			this.tmr.Interval = 1000;
			this.tmr.Tick += new System.EventHandler(this.tmr_Tick);
			// 
			// ctlBaseSurfaces
			// 
			this.ctlBaseSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ctlBaseSurfaces.Location = new System.Drawing.Point(3, 31);
			this.ctlBaseSurfaces.Manager = null;
			this.ctlBaseSurfaces.Name = "ctlBaseSurfaces";
			this.ctlBaseSurfaces.Size = new System.Drawing.Size(393, 225);
			this.ctlBaseSurfaces.TabIndex = 0;
			this.ttMain.SetToolTip(this.ctlBaseSurfaces, "List of surfaces to drape onto");
			this.ctlBaseSurfaces.TreeLayerControl = null;
			// 
			// lblSurfaces
			// 
			this.lblSurfaces.AutoSize = true;
			this.lblSurfaces.Location = new System.Drawing.Point(3, 12);
			this.lblSurfaces.Name = "lblSurfaces";
			this.lblSurfaces.Size = new System.Drawing.Size(115, 13);
			this.lblSurfaces.TabIndex = 6;
			this.lblSurfaces.Text = "Surfaces to drape onto";
			// 
			// frmDrape
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(504, 315);
			this.Controls.Add(this.lblSurfaces);
			this.Controls.Add(this.stsMain);
			this.Controls.Add(this.cmdDrape);
			this.Controls.Add(this.cmbDrapeType);
			this.Controls.Add(this.cmdClearBase);
			this.Controls.Add(this.cmdAddBaseSelected);
			this.Controls.Add(this.ctlBaseSurfaces);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmDrape";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Drape";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDrape_FormClosing);
			this.stsMain.ResumeLayout(false);
			this.stsMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.SimpleButton cmdClearBase;
        private DevExpress.XtraEditors.SimpleButton cmdAddBaseSelected;
        private ucGeometryCollection ctlBaseSurfaces;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.ComboBox cmbDrapeType;
        private DevExpress.XtraEditors.SimpleButton cmdDrape;
        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel stsLabelMain;
        private System.Windows.Forms.ToolStripProgressBar pgMain;
        private System.Windows.Forms.Timer tmr;
        private System.Windows.Forms.Label lblSurfaces;
    }
}
