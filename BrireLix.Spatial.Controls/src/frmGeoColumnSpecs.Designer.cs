using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmGeoColumnSpecs : Form
    {
        //Required designer variable.
        private IContainer components;

        private Panel panel1;
        private DevExpress.XtraEditors.SimpleButton cmdCancel;
        private DevExpress.XtraEditors.SimpleButton cmdOk;
        private ucGeoColumnSpecs ucGeoColumnSpecs1;
        private Panel panel2;

        public frmGeoColumnSpecs()
            : base()
        {
            InitializeComponent();
        }

        public void SetAllowedColumns(List<string> columns)
        {
            ucGeoColumnSpecs1.SetAllowedColumns(columns);
        }

        public void SetLayers(LayerSet layers)
        {
            ucGeoColumnSpecs1.SetLayers(layers);
        }

        public GeoColumnSpecs ColumnSpecs
        {
            get
            {
                return ucGeoColumnSpecs1.ColumnSpecs;
            }
            set
            {
                ucGeoColumnSpecs1.ColumnSpecs = value;
            }
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            if (ucGeoColumnSpecs1.Save())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGeoColumnSpecs));
            panel1 = new Panel();
            cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            cmdOk = new DevExpress.XtraEditors.SimpleButton();
            panel2 = new Panel();
            ucGeoColumnSpecs1 = new ucGeoColumnSpecs();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(cmdCancel);
            panel1.Controls.Add(cmdOk);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 721);
            panel1.Margin = new Padding(6);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(673, 62);
            panel1.TabIndex = 0;
            // 
            // cmdCancel
            // 
            cmdCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Location = new System.Drawing.Point(499, 6);
            cmdCancel.Margin = new Padding(6);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new System.Drawing.Size(150, 44);
            cmdCancel.TabIndex = 1;
            cmdCancel.Text = "Cancel";
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            // 
            // cmdOk
            // 
            cmdOk.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            cmdOk.Location = new System.Drawing.Point(337, 6);
            cmdOk.Margin = new Padding(6);
            cmdOk.Name = "cmdOk";
            cmdOk.Size = new System.Drawing.Size(150, 44);
            cmdOk.TabIndex = 0;
            cmdOk.Text = "OK";
            cmdOk.Click += new EventHandler(cmdOk_Click);
            // 
            // panel2
            // 
            panel2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            panel2.Controls.Add(ucGeoColumnSpecs1);
            panel2.Location = new System.Drawing.Point(12, 12);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(649, 700);
            panel2.TabIndex = 2;
            // 
            // ucGeoColumnSpecs1
            // 
            ucGeoColumnSpecs1.ColumnSpecs = null;
            ucGeoColumnSpecs1.Dock = DockStyle.Fill;
            ucGeoColumnSpecs1.Location = new System.Drawing.Point(0, 0);
            ucGeoColumnSpecs1.Margin = new Padding(12);
            ucGeoColumnSpecs1.Name = "ucGeoColumnSpecs1";
            ucGeoColumnSpecs1.Size = new System.Drawing.Size(649, 700);
            ucGeoColumnSpecs1.TabIndex = 1;
            // 
            // frmGeoColumnSpecs
            // 
            AcceptButton = cmdOk;
            AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(673, 783);
            Controls.Add(panel2);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(6);
            MinimumSize = new System.Drawing.Size(492, 704);
            Name = "frmGeoColumnSpecs";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit Column Specifications";
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
