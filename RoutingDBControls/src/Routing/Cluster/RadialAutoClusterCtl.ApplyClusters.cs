/*
 * A panel for editing a radial auto-cluster. Assigning AutoCluster copies its center, sector count
 * and ring count into the controls, and Save parses them back. Manager must be set before the
 * pick-on-map check box or the Show Center button is used, since both go through its active scene.
 * Picking on the map listens for a single click on the scene, and Apply Clusters writes a
 * two-digit sequence number into each item's row.
 */
#pragma warning disable
using System;
using System.Data.SqlTypes;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;

namespace RoutingDBControls.Routing.Cluster
{
    public class RadialAutoClusterCtl : UserControl, IAutoClusterCtl
    {
        private RadialAutoCluster _cluster;
        private SceneManager _manager;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblSectors;
        private System.Windows.Forms.NumericUpDown numSectors;
        private System.Windows.Forms.Label lblRings;
        private System.Windows.Forms.NumericUpDown numRings;
        private System.Windows.Forms.Label lblCenter;
        private System.Windows.Forms.TextBox tbCenter;
        private System.Windows.Forms.CheckBox cbInteractiveCenter;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnOrient;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.ColorDialog colorDialog1;


        public RadialAutoClusterCtl()
        {
            InitializeComponent();
        }

        #region IAutoClusterCtl Members

        public IAutoCluster AutoCluster
        {
            get { return _cluster; }
            set
            {
                // A value that is not a RadialAutoCluster leaves _cluster null and the controls
                // unchanged. NumericUpDown throws if a count is below its Minimum of 1.
                _cluster = (value as RadialAutoCluster);
                if (_cluster != null)
                {
                    this.tbCenter.Text = _cluster.Center.ToString();
                    this.numSectors.Value = _cluster.NumSectors;
                    this.numRings.Value = _cluster.NumRings;
                }
            }
        }

        public SceneManager Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        #endregion

        #region IAutoClusterCtl Members


        public bool Save()
        {
            try
            {
            // The center is parsed before anything is assigned, so bad text leaves the cluster
            // untouched and Save returns false.
            _cluster.Center=SPoint2D.Parse(this.tbCenter.Text);
            _cluster.NumSectors = (int)this.numSectors.Value;
            _cluster.NumRings = (int)this.numRings.Value;
            }
            catch (System.Exception x)
            {
                MessageBox.Show("Could not save changes - " + x.Message);
                return false;
            }
            return true;
        }

        #endregion


        /// <summary>
        /// Checking subscribes to clicks on the active scene. Unchecking, including the uncheck
        /// done by ActiveScene_Click, removes the handler.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbInteractiveCenter.Checked)
            {
                this.Manager.ActiveScene.Click+=this.ActiveScene_Click;
            }
            else
            {
                this.Manager.ActiveScene.Click -= this.ActiveScene_Click;
            }
        }

        private void ActiveScene_Click(object sender, EventArgs e)
        {
            // Unchecking here raises CheckedChanged, which unsubscribes the handler, so only one
            // click sets the center.
            this.tbCenter.Text = this.Manager.MouseWorldLocation().Project().ToString();
            this.cbInteractiveCenter.Checked = false;
        }

        private void btnOrient_Click(object sender, EventArgs e)
        {
            try
            {
                SPoint2D v = SPoint2D.Parse(this.tbCenter.Text);
                this.Manager.ActiveScene.Center = v.Project3D();

                // Each press flips the cross hair, so pressing twice hides it again.
                this.Manager.ActiveScene.DisplayCrossHair = !this.Manager.ActiveScene.DisplayCrossHair;
            }
            catch (System.Exception x)
            {
                MessageBox.Show("Could not save changes - " + x.Message);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                int i = 0;
                // Numbers follow the enumeration order of Items, and i formats as "00", "01", …
                // "09", "10", taking three digits past 99, as in "100". Each Tag is a DataRow, so
                // the write changes the underlying table directly.
                foreach (GeneralAutoCluster<System.Data.DataRow>.Item item in _cluster.Items)
                {
                    item.Tag[_cluster.ClusterColumn] = i.ToString("00");
                    i++;
                }

            }
            catch (System.Exception x)
            {
                MessageBox.Show("Could not save changes - " + x.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both counters have a Minimum and a starting Value of 1, and the Apply Clusters button
        /// starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblSectors = new System.Windows.Forms.Label();
            this.numSectors = new System.Windows.Forms.NumericUpDown();
            this.lblRings = new System.Windows.Forms.Label();
            this.numRings = new System.Windows.Forms.NumericUpDown();
            this.lblCenter = new System.Windows.Forms.Label();
            this.tbCenter = new System.Windows.Forms.TextBox();
            this.cbInteractiveCenter = new System.Windows.Forms.CheckBox();
            this.btnOrient = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSectors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRings)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lblSectors, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numSectors, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblRings, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.numRings, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblCenter, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tbCenter, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.cbInteractiveCenter, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnOrient, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnApply, 1, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(898, 344);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblSectors
            // 
            this.lblSectors.AutoSize = true;
            this.lblSectors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSectors.Location = new System.Drawing.Point(2, 0);
            this.lblSectors.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSectors.Name = "lblSectors";
            this.lblSectors.Size = new System.Drawing.Size(116, 24);
            this.lblSectors.TabIndex = 2;
            this.lblSectors.Text = "Sectors:";
            this.lblSectors.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numSectors
            // 
            this.numSectors.Location = new System.Drawing.Point(122, 2);
            this.numSectors.Margin = new System.Windows.Forms.Padding(2);
            this.numSectors.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSectors.Name = "numSectors";
            this.numSectors.Size = new System.Drawing.Size(60, 20);
            this.numSectors.TabIndex = 3;
            this.toolTip1.SetToolTip(this.numSectors, "Number of angular sectors around the center");
            this.numSectors.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblRings
            // 
            this.lblRings.AutoSize = true;
            this.lblRings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRings.Location = new System.Drawing.Point(2, 24);
            this.lblRings.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRings.Name = "lblRings";
            this.lblRings.Size = new System.Drawing.Size(116, 24);
            this.lblRings.TabIndex = 4;
            this.lblRings.Text = "Rings:";
            this.lblRings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numRings
            // 
            this.numRings.Location = new System.Drawing.Point(122, 26);
            this.numRings.Margin = new System.Windows.Forms.Padding(2);
            this.numRings.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numRings.Name = "numRings";
            this.numRings.Size = new System.Drawing.Size(60, 20);
            this.numRings.TabIndex = 5;
            this.toolTip1.SetToolTip(this.numRings, "Number of concentric rings around the center");
            this.numRings.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblCenter
            // 
            this.lblCenter.AutoSize = true;
            this.lblCenter.Location = new System.Drawing.Point(2, 48);
            this.lblCenter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCenter.Name = "lblCenter";
            this.lblCenter.Size = new System.Drawing.Size(68, 13);
            this.lblCenter.TabIndex = 6;
            this.lblCenter.Text = "Center Point:";
            // 
            // tbCenter
            // 
            this.tbCenter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCenter.Location = new System.Drawing.Point(122, 50);
            this.tbCenter.Margin = new System.Windows.Forms.Padding(2);
            this.tbCenter.Name = "tbCenter";
            this.tbCenter.Size = new System.Drawing.Size(385, 20);
            this.tbCenter.TabIndex = 7;
            this.toolTip1.SetToolTip(this.tbCenter, "Center of the radial clusters");
            // 
            // cbInteractiveCenter
            // 
            this.cbInteractiveCenter.AutoSize = true;
            this.cbInteractiveCenter.Location = new System.Drawing.Point(511, 50);
            this.cbInteractiveCenter.Margin = new System.Windows.Forms.Padding(2);
            this.cbInteractiveCenter.Name = "cbInteractiveCenter";
            this.cbInteractiveCenter.Size = new System.Drawing.Size(102, 17);
            this.cbInteractiveCenter.TabIndex = 8;
            this.cbInteractiveCenter.Text = "Pick on Map";
            this.toolTip1.SetToolTip(this.cbInteractiveCenter, "Check, then click in the scene to set the center");
            this.cbInteractiveCenter.UseVisualStyleBackColor = true;
            this.cbInteractiveCenter.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // btnOrient
            // 
            this.btnOrient.Location = new System.Drawing.Point(122, 74);
            this.btnOrient.Margin = new System.Windows.Forms.Padding(2);
            this.btnOrient.Name = "btnOrient";
            this.btnOrient.Size = new System.Drawing.Size(105, 23);
            this.btnOrient.TabIndex = 9;
            this.btnOrient.Text = "Show Center";
            this.toolTip1.SetToolTip(this.btnOrient, "Center the scene on this point and toggle the cross hair");
            this.btnOrient.UseVisualStyleBackColor = true;
            this.btnOrient.Click += new System.EventHandler(this.btnOrient_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(122, 101);
            this.btnApply.Margin = new System.Windows.Forms.Padding(2);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(385, 23);
            this.btnApply.TabIndex = 10;
            this.btnApply.Text = "Apply Clusters";
            this.toolTip1.SetToolTip(this.btnApply, "Write the cluster number of each item to the cluster column");
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Visible = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // RadialAutoClusterCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "RadialAutoClusterCtl";
            this.Size = new System.Drawing.Size(898, 344);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSectors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRings)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
