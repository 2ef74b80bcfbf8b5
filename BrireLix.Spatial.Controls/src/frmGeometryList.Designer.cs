using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmGeometryList : Form
    {

        // Required designer variable.
        private IContainer components;
        private ucGeometryCollection ucGeometryCollection1;

        public frmGeometryList()
        {
            InitializeComponent();
        }

        public ucLayerSet TreeLayerControl
        {
            get
            {
                return ucGeometryCollection1.TreeLayerControl;
            }
            set
            {
                ucGeometryCollection1.TreeLayerControl = value;
            }
        }
        public SceneManager Manager
        {
            get
            {
                return ucGeometryCollection1.Manager;
            }
            set
            {
                if (ucGeometryCollection1.Manager != null)
                {
                    ucGeometryCollection1.Manager.HighlightedChanged -= Manager_HighlightedChanged;
                }

                ucGeometryCollection1.Manager = value;

                if (ucGeometryCollection1.Manager != null)
                {
                    ucGeometryCollection1.Manager.HighlightedChanged += Manager_HighlightedChanged;
                }
            }
        }

        private void Manager_HighlightedChanged(object sender, EventArgs e)
        {
            ReLoadSelectedGeometries();
        }

        public void LoadSelectedGeometries()
        {
            ucGeometryCollection1.LoadSelectedGeometries(null, null);
        }

        public void ReLoadSelectedGeometries()
        {
            ucGeometryCollection1.SaveLayout();
            ucGeometryCollection1.LoadSelectedGeometries(null, null);
            ucGeometryCollection1.RestoreLayout();
        }

        public void LoadGeometries(IEnumerable<Geometry> geometries)
        {
            ucGeometryCollection1.LoadGeometries(geometries);
        }

        private void frmGeometryList_Load(object sender, EventArgs e)
        {
            ucGeometryCollection1.RestoreLayout();
        }

        private void frmGeometryList_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ucGeometryCollection1.Manager != null)
            {
                ucGeometryCollection1.Manager.HighlightedChanged -= Manager_HighlightedChanged;
            }

            ucGeometryCollection1.SaveLayout();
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

        //Required by the Windows Form Designer
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGeometryList));
            ucGeometryCollection1 = new ucGeometryCollection();
            SuspendLayout();
            // 
            // ucGeometryCollection1
            // 
            ucGeometryCollection1.Dock = DockStyle.Fill;
            ucGeometryCollection1.Location = new System.Drawing.Point(0, 0);
            ucGeometryCollection1.Manager = null;
            ucGeometryCollection1.Name = "ucGeometryCollection1";
            ucGeometryCollection1.Size = new System.Drawing.Size(378, 300);
            ucGeometryCollection1.TabIndex = 0;
            ucGeometryCollection1.TreeLayerControl = null;
            // 
            // frmGeometryList
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(378, 300);
            Controls.Add(ucGeometryCollection1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "frmGeometryList";
            Text = "Geometry List";
            FormClosing += new FormClosingEventHandler(frmGeometryList_FormClosing);
            Load += new EventHandler(frmGeometryList_Load);
            ResumeLayout(false);
        }
    }
}
