/*
 * Provides a panel for editing a radial auto-cluster's centre point, sector count and ring count.
 * Assigning AutoCluster copies the cluster's values into the controls, and Save parses the
 * controls back into the cluster. The centre can be typed in or taken from the next click on the
 * active map scene. Manager must be set before the map-click option or Show Center is used.
 */
using BrireLix.Spatial;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Windows.Forms;

namespace RoutingDBControls.Routing.Cluster
{
    public class RadialAutoClusterCtl : UserControl, IAutoClusterCtl
    {

        /// <summary>
        /// The cluster being edited. It is null until a RadialAutoCluster is assigned, so Save and
        /// Reset Cluster Data both fail into their catch blocks while it is unset.
        /// </summary>
        RadialAutoCluster ac;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblSectors;
        private NumericUpDown numSectors;
        private Label lblRings;
        private NumericUpDown numRings;
        private Label lblCenter;
        private TextBox txtCenter;
        private CheckBox chkCentreClickNearestNode;
        private ToolTip toolTip1;
        private Button btnShowCenter;
        private Button btnResetClusterData;
        private ColorDialog colorDialog1;

        public RadialAutoClusterCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Values that are not a RadialAutoCluster leave ac null and the controls unchanged. Sector
        /// or ring counts outside the spinners' range (minimum 1) make the assignment throw.
        /// </summary>
        public IAutoCluster AutoCluster
        {
            get { return ac; }
            set
            {
                // The as cast turns any other cluster type into null instead of throwing, which is
                // why the null check follows.
                ac = value as RadialAutoCluster;
                if (ac != null)
                {
                    // This text is parsed back with SPoint2D.Parse by both Save and Show Center,
                    // so it must stay in a form that parser accepts.
                    txtCenter.Text = ac.Center.ToString();
                    numSectors.Value = ac.NumSectors;
                    numRings.Value = ac.NumRings;
                }
            }
        }

        /// <summary>
        /// Every read of ActiveScene goes through this property, so a different active scene at a
        /// later call means a different scene is used.
        /// </summary>
        public SceneManager Manager { get; set; }

        /// <summary>
        /// The centre is parsed first, so a bad centre text leaves the cluster unchanged. Any
        /// exception, including one from an unset cluster, shows a message and returns false.
        /// </summary>
        public bool Save()
        {
            try
            {
                ac.Center = SPoint2D.Parse(new SqlString(txtCenter.Text));
                ac.NumSectors = (int)numSectors.Value;
                ac.NumRings = (int)numRings.Value;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error getting data: " + ex.Message);
                // Returning false tells the caller the edit did not complete. A failure after the
                // centre line can leave the centre already written.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each toggle reads ActiveScene afresh. If the active scene changes while the box is
        /// checked, the handler is removed from the new scene and stays on the old one.
        /// </summary>
        void chkCentreClickNearestNode_CheckedChanged(object sender, EventArgs e)
        {
            // Removing a newly created delegate still works because delegates compare equal by
            // target and method.
            if (chkCentreClickNearestNode.Checked)
            {
                // add a click event to the scene map
                this.Manager.ActiveScene.Click += new EventHandler(Scene_Click);
            }
            else
                // remove the click event from the scene map
                this.Manager.ActiveScene.Click -= new EventHandler(Scene_Click);
        }

        /// <summary>
        /// Event that takes the clicked map location as the cluster center
        /// </summary>
        void Scene_Click(object sender, EventArgs e)
        {
            // The raw mouse position is projected to 2D and written as text. No node lookup
            // happens here, and the cluster itself is only updated when Save runs.
            txtCenter.Text = Manager.MouseWorldLocation().Project().ToString();
            // Unchecking the box raises CheckedChanged, which unsubscribes this handler, so only
            // one click is captured.
            chkCentreClickNearestNode.Checked = false;
        }

        /// <summary>
        /// This only moves the view. The parsed point is not written to the cluster.
        /// </summary>
        void btnShowCenter_Click(object sender, EventArgs e)
        {
            try
            {
                var sp = SPoint2D.Parse(new SqlString(txtCenter.Text));
                // The scene is recentred on every press, including the press that hides the
                // crosshair.
                Manager.ActiveScene.Center = sp.Project3D();
                // Each press toggles the crosshair, so a second press hides it again.
                Manager.ActiveScene.DisplayCrossHair = !Manager.ActiveScene.DisplayCrossHair;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error getting data: " + ex.Message);
            }
        }

        /// <summary>
        /// The button starts hidden, so this only runs if the host makes it visible. Each item's
        /// value in the cluster column is overwritten.
        /// </summary>
        void btnResetClusterData_Click(object sender, EventArgs e)
        {
            try
            {
                // The loop runs on the UI thread, so the wait cursor shows only while it blocks.
                Cursor.Current = Cursors.WaitCursor;
                // Numbering starts at zero and follows the order in which Items enumerates.
                var id = 0;
                foreach (var item in ac.Items)
                {
                    // Items are numbered in enumeration order as four-digit zero-padded text, for
                    // example 0 gives "0000" and 12 gives "0012". Counts above 9999 give five
                    // digits.
                    item.Tag[ac.ClusterColumn] = id.ToString("0000");
                    id++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error getting data: " + ex.Message);
            }
            finally
            {
                // The cursor is restored even when numbering fails.
                Cursor.Current = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltips.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // A checked box means Scene_Click is still attached, because unchecking has already
            // detached it. This step reads Manager, so Manager must still be set at disposal if
            // the box is checked.
            if (disposing && chkCentreClickNearestNode != null && chkCentreClickNearestNode.Checked)
                // remove the click event from the scene map
                this.Manager.ActiveScene.Click -= new EventHandler(Scene_Click);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both spinners have a minimum of 1, and the reset button starts hidden.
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
            this.txtCenter = new System.Windows.Forms.TextBox();
            this.chkCentreClickNearestNode = new System.Windows.Forms.CheckBox();
            this.btnShowCenter = new System.Windows.Forms.Button();
            this.btnResetClusterData = new System.Windows.Forms.Button();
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
            this.tableLayoutPanel1.Controls.Add(this.txtCenter, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.chkCentreClickNearestNode, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnShowCenter, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnResetClusterData, 1, 5);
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
            this.lblSectors.Text = "Sectors";
            this.lblSectors.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numSectors
            // 
            this.numSectors.Location = new System.Drawing.Point(122, 2);
            this.numSectors.Margin = new System.Windows.Forms.Padding(2);
            this.numSectors.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSectors.Name = "numSectors";
            this.numSectors.Size = new System.Drawing.Size(60, 20);
            this.numSectors.TabIndex = 3;
            this.toolTip1.SetToolTip(this.numSectors, "Number of sectors around the center");
            this.numSectors.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
            this.lblRings.Text = "Rings";
            this.lblRings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numRings
            // 
            this.numRings.Location = new System.Drawing.Point(122, 26);
            this.numRings.Margin = new System.Windows.Forms.Padding(2);
            this.numRings.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRings.Name = "numRings";
            this.numRings.Size = new System.Drawing.Size(60, 20);
            this.numRings.TabIndex = 5;
            this.toolTip1.SetToolTip(this.numRings, "Number of rings around the center");
            this.numRings.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblCenter
            // 
            this.lblCenter.AutoSize = true;
            this.lblCenter.Location = new System.Drawing.Point(2, 48);
            this.lblCenter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCenter.Name = "lblCenter";
            this.lblCenter.Size = new System.Drawing.Size(68, 13);
            this.lblCenter.TabIndex = 6;
            this.lblCenter.Text = "Center Point";
            // 
            // txtCenter
            // 
            this.txtCenter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCenter.Location = new System.Drawing.Point(122, 50);
            this.txtCenter.Margin = new System.Windows.Forms.Padding(2);
            this.txtCenter.Name = "txtCenter";
            this.txtCenter.Size = new System.Drawing.Size(385, 20);
            this.txtCenter.TabIndex = 7;
            this.toolTip1.SetToolTip(this.txtCenter, "Center point of the clusters");
            // 
            // chkCentreClickNearestNode
            // 
            this.chkCentreClickNearestNode.AutoSize = true;
            this.chkCentreClickNearestNode.Location = new System.Drawing.Point(511, 50);
            this.chkCentreClickNearestNode.Margin = new System.Windows.Forms.Padding(2);
            this.chkCentreClickNearestNode.Name = "chkCentreClickNearestNode";
            this.chkCentreClickNearestNode.Size = new System.Drawing.Size(102, 17);
            this.chkCentreClickNearestNode.TabIndex = 8;
            this.chkCentreClickNearestNode.Text = "Click on map";
            this.toolTip1.SetToolTip(this.chkCentreClickNearestNode, "Take the center from the next click on the map");
            this.chkCentreClickNearestNode.UseVisualStyleBackColor = true;
            this.chkCentreClickNearestNode.CheckedChanged += new System.EventHandler(this.chkCentreClickNearestNode_CheckedChanged);
            // 
            // btnShowCenter
            // 
            this.btnShowCenter.Location = new System.Drawing.Point(122, 74);
            this.btnShowCenter.Margin = new System.Windows.Forms.Padding(2);
            this.btnShowCenter.Name = "btnShowCenter";
            this.btnShowCenter.Size = new System.Drawing.Size(105, 23);
            this.btnShowCenter.TabIndex = 9;
            this.btnShowCenter.Text = "Show Center";
            this.toolTip1.SetToolTip(this.btnShowCenter, "Move the map to the center point");
            this.btnShowCenter.UseVisualStyleBackColor = true;
            this.btnShowCenter.Click += new System.EventHandler(this.btnShowCenter_Click);
            // 
            // btnResetClusterData
            // 
            this.btnResetClusterData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetClusterData.Location = new System.Drawing.Point(122, 101);
            this.btnResetClusterData.Margin = new System.Windows.Forms.Padding(2);
            this.btnResetClusterData.Name = "btnResetClusterData";
            this.btnResetClusterData.Size = new System.Drawing.Size(385, 23);
            this.btnResetClusterData.TabIndex = 10;
            this.btnResetClusterData.Text = "Reset Cluster Data";
            this.toolTip1.SetToolTip(this.btnResetClusterData, "Give every item its own cluster");
            this.btnResetClusterData.UseVisualStyleBackColor = true;
            this.btnResetClusterData.Visible = false;
            this.btnResetClusterData.Click += new System.EventHandler(this.btnResetClusterData_Click);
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
