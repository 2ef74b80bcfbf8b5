using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmFilterDistance : Form
    {

        private SceneManager privateManager;

        public frmFilterDistance()
        {
            InitializeComponent();
        }

        public SceneManager Manager
        {
            get
            {
                return privateManager;
            }
            set
            {
                privateManager = value;
            }
        }
        // Required designer variable.
        private IContainer components;

        private Label label1;
        private NumericUpDown nudPrecision;
        private DevExpress.XtraEditors.SimpleButton cmdDone;
        private Label lblComplete;

        private void cmdDone_Click(object sender, EventArgs e)
        {

            var highlightedGeoms = VU.Scene.Functions.GetHighlightedEditableGeometries(Manager);
            if (highlightedGeoms.Count == 0)
            {
                MessageBox.Show("No Editable Geometries highlighted");
                return;
            }
            lblComplete.Text = string.Empty;
            Cursor.Current = Cursors.WaitCursor;
            double precision = (double)nudPrecision.Value;
            try
            {
              Manager.SetUndoRows(UndoItem.State.Modified, highlightedGeoms, "Filter Distance");

              foreach (Geometry geom in highlightedGeoms)
              {
                geom.FilterDistanceInPlace(precision);
                DataRow datarow = geom.Tag as DataRow;
                if (datarow != null && datarow.RowState == DataRowState.Unchanged)
                {
                  datarow.SetModified();
                }
              }

              lblComplete.Text = string.Format("{0:d} Geometries Updated", highlightedGeoms.Count);
              Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
              MessageBox.Show("Error :" + ex.Message);
            }

            Cursor.Current = Cursors.Default;
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFilterDistance));
            label1 = new Label();
            nudPrecision = new NumericUpDown();
            cmdDone = new DevExpress.XtraEditors.SimpleButton();
            lblComplete = new Label();
            ((System.ComponentModel.ISupportInitialize)nudPrecision).BeginInit();
            SuspendLayout();
            // 
            // Label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "Label1";
            label1.Size = new System.Drawing.Size(52, 13);
            label1.TabIndex = 0;
            label1.Text = "Precision";
            // 
            // nudPrecision
            // 
            nudPrecision.DecimalPlaces = 4;
            nudPrecision.Location = new System.Drawing.Point(70, 7);
            nudPrecision.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            nudPrecision.Name = "nudPrecision";
            nudPrecision.Size = new System.Drawing.Size(82, 20);
            nudPrecision.TabIndex = 1;
            nudPrecision.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // cmdDone
            // 
            cmdDone.Location = new System.Drawing.Point(170, 4);
            cmdDone.Name = "cmdDone";
            cmdDone.Size = new System.Drawing.Size(99, 23);
            cmdDone.TabIndex = 2;
            cmdDone.Text = "Run";
            cmdDone.Click += new EventHandler(cmdDone_Click);
            // 
            // lblComplete
            // 
            lblComplete.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            lblComplete.Location = new System.Drawing.Point(12, 32);
            lblComplete.Name = "lblComplete";
            lblComplete.Size = new System.Drawing.Size(257, 18);
            lblComplete.TabIndex = 3;
            // 
            // frmFilterDistance
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(281, 57);
            Controls.Add(lblComplete);
            Controls.Add(cmdDone);
            Controls.Add(nudPrecision);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "frmFilterDistance";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Filter Distance";
            ((System.ComponentModel.ISupportInitialize)nudPrecision).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
