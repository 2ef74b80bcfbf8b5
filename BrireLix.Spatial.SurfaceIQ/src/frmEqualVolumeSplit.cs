/*
 * A dialog that splits each selected triangulated surface into parts of at most a given volume
 * along a typed or scene-derived direction. The split button checks the direction, the volume, the
 * host's new-object layer and the selection. It then runs the split for each surface on a
 * background task and adds every part after the first to that layer, reporting progress through
 * the host. While a run is active the button's caption reads Cancel, and that caption is the busy
 * state: a second click sets a flag that the loop checks after each surface, and closing the form
 * is refused.
 */
namespace BrireLix.Spatial.SurfaceIQ;

using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

/// <summary>
/// Form to perform an equal volume split on surface geometries.
/// </summary>
public class frmEqualVolumeSplit : System.Windows.Forms.Form
{
    /// <summary>
    /// The click and closing handlers compare the button caption with this value, while SetStatus
    /// writes its own literal "Cancel", so both strings must stay equal.
    /// </summary>
    private const string CANCEL = "Cancel";
    private ISpatialUIHost m_host;
    /// <summary>
    /// Written on the UI thread by a second click and read by the background loop after each
    /// surface, so a surface already being split is always finished first.
    /// </summary>
    private bool m_cancel;
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.TextEdit txtDirection;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private System.Windows.Forms.NumericUpDown numMaximumVolume;
    private DevExpress.XtraEditors.SimpleButton cmdSplit;
    private DevExpress.XtraEditors.LabelControl lblStatus;
    private DevExpress.XtraEditors.SimpleButton cmdSceneYAxis;
    private DevExpress.XtraEditors.SimpleButton cmdSceneZAxis;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    /// <summary>
    /// CTor
    /// </summary>
    /// <param name="host"></param>
    public frmEqualVolumeSplit(ISpatialUIHost host)
    {
        this.InitializeComponent();
        this.m_host = host;
    }

    /// <summary>
    /// Get/Set Direction
    /// </summary>
    public SPoint3D Direction
    {
        get
        {
            // Empty text gives the zero vector, and text without a number or with a missing
            // coordinate the null point, both of which the split button rejects.
            if (this.txtDirection.Text == string.Empty)
                return new SPoint3D(0, 0, 0);
            try
            {
                return SPoint3D.Parse(this.txtDirection.Text);
            }
            catch (SpatialVUException)
            {
                return SPoint3D.Null;
            }
        }
        set
        {
            this.txtDirection.Text = value.ToString();
        }
    }

    /// <summary>
    /// Gets/Sets the maximum volume of each split
    /// </summary>
    public double MaximumVolume
    {
        get
        {
            return (double)this.numMaximumVolume.Value;
        }
        set
        {
            // Clamps into the control's range before the decimal cast, so -5 becomes 0 and 2e8
            // becomes the Maximum of 100000000.
            this.numMaximumVolume.Value = (decimal)Math.Min(Math.Max(0, value), (double)this.numMaximumVolume.Maximum);
        }
    }
    #region UI
    /// <summary>
    /// The split button stays enabled so that it can act as Cancel, and its caption is what the
    /// click and closing handlers test for the busy state.
    /// </summary>
    private void SetStatus(bool busy)
    {
        this.cmdSplit.Text = busy ? "Cancel" : "Split";
        this.cmdSceneYAxis.Enabled = !busy;
        this.cmdSceneZAxis.Enabled = !busy;
        this.txtDirection.Enabled = !busy;
        this.numMaximumVolume.Enabled = !busy;
    }

    /// <summary>
    /// Splits button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void cmdSplit_Click(object sender, System.EventArgs e)
    {
        // A click while busy only raises the flag and returns, while the running handler keeps
        // waiting on its task.
        if (this.cmdSplit.Text == CANCEL)
        {
            this.m_cancel = true;
        }
        else
        {
            // Cleared at the start of each run, so a cancel from an earlier run cannot stop this
            // one.
            this.m_cancel = false;
            // ensure direction is correct
            if (!(this.Direction.Length() > 0))
            {
                this.m_host.ShowMessage("Please specify a valid direction for the split.", MessageBoxIcon.Warning);
                return;
            }
            // ensure max volume is correct
            if (this.MaximumVolume <= 0)
            {
                this.m_host.ShowMessage("Please specify a valid maximum volume for each part.", MessageBoxIcon.Warning);
                return;
            }
            // The target layer is read once here and used for the whole run, including EndLoadData
            // in the finally block.
            Layer destLayer = this.m_host.SceneManager.NewObjectlayer;
            // ensure there is a valid destination layer
            if (destLayer == null)
            {
                this.m_host.ShowMessage("Please set an active layer to split the surfaces into.", MessageBoxIcon.Warning);
                return;
            }
            if (!destLayer.AllowGraphicEditing)
            {
                this.m_host.ShowMessage("The active layer does not allow editing. Please select a different layer, or enable it for editing.", MessageBoxIcon.Warning);
                return;
            }
            // selection
            List<Geometry> geometries = this.m_host.SceneManager.HighlightedGeometries().Where(g => g.BaseObject() is TinZ).ToList();
            if (geometries.Count == 0)
            {
                this.m_host.ShowMessage("Please select at least one surface to split.", MessageBoxIcon.Warning);
                return;
            }
            // The inputs are copied into locals so that the background task reads no controls.
            SPoint3D direction  = this.Direction;
            double maximumVolume = this.MaximumVolume;
            this.lblStatus.Text = string.Format("Splitting {0} surfaces...", geometries.Count);
            this.m_host.SetProgressPercentage(0);
            int count = 0;
            int partCount = 0;
            try
            {
                // This is called inside the try so that the finally block always restores the
                // controls.
                this.SetStatus(true);
                (destLayer.Data as System.Data.DataTable)?.BeginLoadData();
                // After the await the rest of the handler runs on the UI thread again, which is
                // where the label and the messages are updated.
                await Task.Run(() =>
                {
                    foreach (Geometry g in geometries)
                    {
                        // first part will be this geometry
                        IList<TinZ> parts = BrireLix.Spatial.SurfaceIQ.SurfaceIQ.EqualVolumeSplit(g, direction, maximumVolume, 10000, 10000);

                        count++;
                        partCount += parts.Count;
                        // The first part stays in g, so only parts - 1 new geometries are added.
                        // For example, 3 parts add 2, and 1 part adds none.
                        for (int i = 0; i < parts.Count - 1; i++)
                        {
                            destLayer.AddGeometry(parts[i + 1]);
                        }
                        // Truncates toward zero, so finishing surface 1 of 3 gives 100 * 1 / 3 =
                        // 33.33, reported as 33.
                        this.m_host.SetProgressPercentage((int)(100f * count / geometries.Count));
                        // cancel?
                        if (this.m_cancel)
                            break;
                    }
                });
                // On cancel the label keeps its "Splitting..." text, and the parts already added
                // stay in the layer.
                if (this.m_cancel)
                {
                    this.m_host.ShowMessage("Splitting was cancelled by the user.", MessageBoxIcon.Information);
                }
                else
                {
                    // Reached only when the loop was not broken, so geometries.Count equals count
                    // here.
                    this.lblStatus.Text = string.Format("Split {0} surfaces into {1} parts", geometries.Count, partCount);
                }
            }
            catch (Exception oops)
            {
                // An exception thrown inside the task surfaces at the await and lands here, and
                // parts added before it are kept.
                this.m_host.ShowMessage("An error occurred while splitting: " + oops.Message, MessageBoxIcon.Error);
            }
            finally
            {
                (destLayer.Data as System.Data.DataTable)?.EndLoadData();
                this.SetStatus(false);
                // Progress is set to 100 in every outcome, including cancel and error.
                this.m_host.SetProgressPercentage(100);
            }
        }
    }
    /// <summary>
    /// Get direction from current view
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnViewYVector_Click(object sender, System.EventArgs e)
    {
        // The vector's text is placed in the box and parsed again by Direction when Split is
        // pressed.
        this.txtDirection.Text = this.m_host.SceneManager.ActiveScene.ViewYVector.ToString();
    }
    /// <summary>
    /// Set direction from current view
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnViewZVector_Click(object sender, System.EventArgs e)
    {
        this.txtDirection.Text = this.m_host.SceneManager.ActiveScene.ViewZVector.ToString();
    }
    /// <summary>
    /// Closing ata
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void frmEqualVolumeSplit_FormClosing(object sender, FormClosingEventArgs e)
    {
        // While a run is active the close is refused, because the background loop would go on
        // adding parts after the form had gone.
        if (this.cmdSplit.Text == CANCEL)
        {
            e.Cancel = true;
            this.m_host.ShowMessage("Busy splitting, please cancel operation before closing window", MessageBoxIcon.Hand);
        }
    }
    /// <summary>
    /// Dispose routine for the dialog.
    /// </summary>
    /// <param name="disposing">true if disposing.</param>
    protected override void Dispose(bool disposing)
    {
        // Designer components are released only on an explicit dispose and not during
        // finalization.
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEqualVolumeSplit));
        this.cmdSceneZAxis = new DevExpress.XtraEditors.SimpleButton();
        this.cmdSceneYAxis = new DevExpress.XtraEditors.SimpleButton();
        this.lblStatus = new DevExpress.XtraEditors.LabelControl();
        this.cmdSplit = new DevExpress.XtraEditors.SimpleButton();
        this.numMaximumVolume = new System.Windows.Forms.NumericUpDown();
        this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
        this.txtDirection = new DevExpress.XtraEditors.TextEdit();
        this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        ((System.ComponentModel.ISupportInitialize)(this.numMaximumVolume)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtDirection.Properties)).BeginInit();
        this.tableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // cmdSceneZAxis
        // 
        this.cmdSceneZAxis.AutoSize = true;
        this.cmdSceneZAxis.Location = new System.Drawing.Point(393, 3);
        this.cmdSceneZAxis.Name = "simpleButton1";
        this.cmdSceneZAxis.Size = new System.Drawing.Size(67, 22);
        this.cmdSceneZAxis.TabIndex = 4;
        this.cmdSceneZAxis.Text = "Scene Z axis";
        this.cmdSceneZAxis.ToolTip = "set direction from scene Z axis";
        this.cmdSceneZAxis.Click += new System.EventHandler(this.btnViewZVector_Click);
        // 
        // cmdSceneYAxis
        // 
        this.cmdSceneYAxis.AutoSize = true;
        this.cmdSceneYAxis.Location = new System.Drawing.Point(320, 3);
        this.cmdSceneYAxis.Name = "cmdCopyFromSceneYAxis";
        this.cmdSceneYAxis.Size = new System.Drawing.Size(67, 22);
        this.cmdSceneYAxis.TabIndex = 3;
        this.cmdSceneYAxis.Text = "Scene Y axis";
        this.cmdSceneYAxis.ToolTip = "Set direction from scene Y axis";
        this.cmdSceneYAxis.Click += new System.EventHandler(this.btnViewYVector_Click);
        // 
        // lblStatus
        // 
        this.lblStatus.Location = new System.Drawing.Point(3, 57);
        this.lblStatus.Name = "lblStatus";
        this.lblStatus.Size = new System.Drawing.Size(31, 13);
        this.lblStatus.TabIndex = 7;
        this.lblStatus.Text = "Ready";
        // 
        // cmdSplit
        // 
        this.cmdSplit.Location = new System.Drawing.Point(393, 57);
        this.cmdSplit.Name = "cmdSplit";
        this.cmdSplit.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
        this.cmdSplit.Size = new System.Drawing.Size(67, 23);
        this.cmdSplit.TabIndex = 0;
        this.cmdSplit.Text = "Split";
        this.cmdSplit.Click += new System.EventHandler(this.cmdSplit_Click);
        // 
        // numMaximumVolume
        // 
        this.numMaximumVolume.DecimalPlaces = 2;
        this.numMaximumVolume.Location = new System.Drawing.Point(94, 31);
        this.numMaximumVolume.Maximum = new decimal(new int[] {
                                  100000000,
                                  0,
                                  0,
                                  0});
        this.numMaximumVolume.Name = "numMaximumVolume";
        this.numMaximumVolume.Size = new System.Drawing.Size(94, 20);
        this.numMaximumVolume.TabIndex = 6;
        // 
        // labelControl2
        // 
        this.labelControl2.Location = new System.Drawing.Point(3, 31);
        this.labelControl2.Name = "labelControl2";
        this.labelControl2.Size = new System.Drawing.Size(85, 13);
        this.labelControl2.TabIndex = 5;
        this.labelControl2.Text = "Maximum volume:";
        // 
        // txtDirection
        // 
        this.txtDirection.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtDirection.Location = new System.Drawing.Point(94, 3);
        this.txtDirection.Name = "txtDirection";
        this.txtDirection.Size = new System.Drawing.Size(220, 20);
        this.txtDirection.TabIndex = 2;
        this.txtDirection.ToolTip = "Split direction";
        // 
        // labelControl1
        // 
        this.labelControl1.Location = new System.Drawing.Point(3, 3);
        this.labelControl1.Name = "labelControl1";
        this.labelControl1.Size = new System.Drawing.Size(80, 13);
        this.labelControl1.TabIndex = 1;
        this.labelControl1.Text = "Direction (x y z):";
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.ColumnCount = 4;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.Controls.Add(this.labelControl1, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.cmdSplit, 3, 2);
        this.tableLayoutPanel1.Controls.Add(this.cmdSceneZAxis, 3, 0);
        this.tableLayoutPanel1.Controls.Add(this.lblStatus, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.numMaximumVolume, 1, 1);
        this.tableLayoutPanel1.Controls.Add(this.labelControl2, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.cmdSceneYAxis, 2, 0);
        this.tableLayoutPanel1.Controls.Add(this.txtDirection, 1, 0);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 4;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(463, 91);
        this.tableLayoutPanel1.TabIndex = 8;
        // 
        // frmEqualVolumeSplit
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(463, 91);
        this.Controls.Add(this.tableLayoutPanel1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(600, 130);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(350, 130);
        this.Name = "frmEqualVolumeSplit";
        this.Text = "Split surfaces into equal volumes";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEqualVolumeSplit_FormClosing);
        ((System.ComponentModel.ISupportInitialize)(this.numMaximumVolume)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtDirection.Properties)).EndInit();
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
    }
    #endregion
}
