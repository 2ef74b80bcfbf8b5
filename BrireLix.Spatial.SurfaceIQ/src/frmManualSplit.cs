/*
 * A tool window for splitting one highlighted TinZ surface along a plane. While the window is open
 * it listens to scene clicks. Each accepted click stores a plane built from the active view's Y
 * vector and the clicked world point, and shows the volumes on either side of it. The Split button
 * reads that stored plane, clips the surface twice (once per side) and either replaces the
 * original surface or adds each part to the active layer. A click must be accepted before Split
 * will run, and the click subscription made in the constructor is removed when the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.SurfaceIQ
{
    /// <summary>
    /// Tool window that splits a selected TIN surface into two parts along a plane.
    ///
    /// While "Show volumes on click" is checked, clicking in the scene places the plane through the clicked
    /// point and shows the volume above and below it. The Split button then clips the surface along that
    /// plane, replacing the original surface and/or adding the parts to the active layer.
    /// </summary>
    public class frmManualSplit : Form
    {
        /// <summary>
        /// Plane offset along _planeNormal. It is written together with _planeNormal in the click
        /// handler and is only meaningful once _planeSet is true.
        /// </summary>
        private double _planeZ;
        private SPoint3D _planeNormal;
        /// <summary>
        /// Stays false until the first accepted click, and cmdDo_Click refuses to split while it is
        /// false. Once set it is never cleared, so every later split reuses the last clicked plane.
        /// </summary>
        private bool _planeSet;
        private readonly ISpatialUIHost _host;

        private IContainer components = null;
        private LabelControl labelControl2;
        private NumericUpDown numVolumeAbove;
        private LabelControl lblStatus;
        private TableLayoutPanel tableLayoutPanel1;
        private LabelControl labelControl1;
        private NumericUpDown numVolumeBelow;
        private LabelControl labelControl3;
        private LabelControl labelControl4;
        private SimpleButton cmdSplit;
        private CheckEdit chkShowVolumesOnClick;
        private CheckEdit chkReplaceAbove;
        private CheckEdit chkReplaceBelow;
        private LabelControl labelControl5;
        private CheckEdit chkKeepAbove;
        private CheckEdit chkKeepBelow;

        /// <summary>
        /// host is dereferenced right away, so it must not be null.
        /// </summary>
        public frmManualSplit(ISpatialUIHost host)
        {
            InitializeComponent();

            _host = host;

            // Unsubscribed in FormClosing so the host does not keep calling into a closed window.
            _host.SceneManager.Click += SceneManager_Click;
        }

        /// <summary>
        /// The split plane's normal follows the active scene's view Y vector at the time of each
        /// call.
        /// </summary>
        private SPoint3D GetSplitOrientation()
        {
            return _host.SceneManager.ActiveScene.ViewYVector;
        }

        /// <summary>
        /// Does nothing while the checkbox is unchecked, so the stored plane and the shown volumes
        /// stay unchanged.
        /// </summary>
        private void SceneManager_Click(object sender, EventArgs e)
        {
            if (chkShowVolumesOnClick.Checked)
            {
                // Non-TinZ geometries are dropped before counting. Example: one TIN and two lines
                // highlighted gives a count of 1, so the click is accepted.
                var surface = _host.SceneManager.HighlightedGeometries().Where(surf => surf is TinZ).ToList();

                // With zero or several surfaces the handler returns before touching the plane
                // fields, so any earlier plane is kept.
                if (surface.Count != 1)
                {
                    _host.ShowMessage("Please select one surface to split.", MessageBoxIcon.Warning);
                    return;
                }

                // The plane is stored as offset d = click · n along the view Y vector n, so later
                // splits reuse the last clicked point. Example: n = (0,0,1) and a click at
                // (5,2,12) gives d = 12, the plane z = 12.
                _planeNormal = GetSplitOrientation();
                _planeZ = _host.SceneManager.MouseWorldLocation().Dot(_planeNormal);
                _planeSet = true;
                // Negating both the normal and the offset describes the same plane seen from the
                // other side, so "below" that flipped plane is the volume above the original one.
                VolumeAbove = surface[0].VolumeBelowPlane(GetSplitOrientation() * -1, -_planeZ);
                VolumeBelow = surface[0].VolumeBelowPlane(GetSplitOrientation(), _planeZ);
            }
        }

        /// <summary>
        /// Write-only; only the click handler sets it.
        /// </summary>
        public double VolumeAbove
        {
            // Clamped to 0..Maximum because NumericUpDown throws when Value is set outside its
            // range.
            set { this.numVolumeAbove.Value = (decimal)Math.Min(Math.Max(0, value), (double)this.numVolumeAbove.Maximum); }
        }
        public double VolumeBelow
        {
            set { this.numVolumeBelow.Value = (decimal)Math.Min(Math.Max(0, value), (double)this.numVolumeBelow.Maximum); }
        }

        /// <summary>
        /// Disables the controls that start or change a split so it cannot be re-entered; the
        /// finally block always re-enables them.
        /// </summary>
        private void PerformingSplit(bool state)
        {
            this.cmdSplit.Enabled = !state;
            this.chkShowVolumesOnClick.Enabled = !state;
        }
        
        /// <summary>
        /// Checks run in order: active layer (only when needed), then the selection, then the
        /// stored plane. Any failure shows a warning and changes nothing.
        /// </summary>
        private void cmdDo_Click(object sender, EventArgs e)
        {
            var activeLayer = _host.SceneManager.NewObjectlayer;

            // The active layer is only needed when some part is kept without replacing, so its
            // checks are skipped otherwise.
            if (chkKeepAbove.Checked && !chkReplaceAbove.Checked || chkKeepBelow.Checked && !chkReplaceBelow.Checked)
            {
                if (activeLayer == null)
                {
                    _host.ShowMessage("Please set an active layer to split the surfaces into.", MessageBoxIcon.Warning);
                    return;
                }
                if (!activeLayer.AllowGraphicEditing)
                {
                    _host.ShowMessage("The active layer does not allow editing. Please select a different layer, or enable it for editing.", MessageBoxIcon.Warning);
                    return;
                }
            }
            var surface = _host.SceneManager.HighlightedGeometries().Where(surf => surf is TinZ).ToList();
            if (surface.Count != 1)
            {
                _host.ShowMessage("Please select one surface to split.", MessageBoxIcon.Warning);
                return;
            }

            if (!_planeSet)
            {
                _host.ShowMessage("Please click in the scene to place the split plane.", MessageBoxIcon.Warning);
                return;
            }

            // Turning off volume updates stops further clicks from moving the plane while the
            // split runs.
            chkShowVolumesOnClick.Checked = false;
            lblStatus.Text = "Splitting surface...";

            // The is TinZ filter guarantees the element is a TinZ, so this cast yields a non-null
            // value.
            var surfaceTin = surface[0] as TinZ;

            try
            {
                PerformingSplit(true);

                // Clipping uses the stored _planeZ and the normal captured with it at the last
                // click, so the cut matches the plane whose volumes were shown.
                Geometry bottom = surfaceTin.ClipPlane(_planeNormal, _planeZ);
                // Same plane flip as for the volume: the negated normal and offset keep the upper
                // part.
                Geometry top = surfaceTin.ClipPlane(_planeNormal * -1, -_planeZ);

                // Replace takes priority over Keep for each part; with Replace checked the part
                // goes into the surface's own layer and the active layer is not used for it.
                if (chkReplaceAbove.Checked)
                {
                    // Both parts were clipped before this first replacement, so changing the
                    // surface's layer here cannot alter the bottom part.
                    Layer.FromObject(surfaceTin).ReplaceGeometry(surfaceTin, top);
                }
                else if (chkKeepAbove.Checked)
                {
                    // Reaching this branch means Keep was on without Replace, which made the
                    // earlier check confirm the layer is non-null and editable.
                    activeLayer.AddGeometry(top, null);
                }
                if (chkReplaceBelow.Checked)
                {
                    Layer.FromObject(surfaceTin).ReplaceGeometry(surfaceTin, bottom);
                }
                else if (chkKeepBelow.Checked)
                {
                    activeLayer.AddGeometry(bottom, null);
                }
                // Only reached on success. After an exception the status still reads "Splitting
                // surface...", and the volume checkbox stays unchecked in both cases.
                lblStatus.Text = "Split complete";

            }
            catch (Exception ex)
            {
                _host.ShowMessage("An error occurred while splitting: " + ex.Message, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on success and on error, so the Split button and the volume checkbox are
                // always usable again.
                PerformingSplit(false);

            }

        }

        /// <summary>
        /// Detaches the handler added in the constructor.
        /// </summary>
        private void frmManualSplit_FormClosing(object sender, FormClosingEventArgs e)
        {
            _host.SceneManager.Click -= SceneManager_Click;
        }

        /// <summary>
        /// Only one part may replace the original surface, because replacing it twice would target
        /// a surface that is already gone.
        /// </summary>
        private void chkReplaceAbove_CheckedChanged(object sender, EventArgs e)
        {
            if (chkReplaceAbove.Checked)
            {
                chkReplaceBelow.Checked = false;
            }

        }

        /// <summary>
        /// Clearing the other box fires its own CheckedChanged, but that handler acts only when its
        /// box is checked, so the pair never loops.
        /// </summary>
        private void chkReplaceBelow_CheckedChanged(object sender, EventArgs e)
        {
            if (chkReplaceBelow.Checked)
            {
                chkReplaceAbove.Checked = false;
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
        /// Builds the window's grid layout. The read-only volume fields show two decimals and cap
        /// at 100000000, which is the Maximum the volume setters clamp to. Both Keep boxes start
        /// checked, so by default both parts go to the active layer. Equal minimum and maximum
        /// sizes fix the window at 400×170.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmManualSplit));
            this.lblStatus = new LabelControl();
            this.numVolumeAbove = new NumericUpDown();
            this.labelControl2 = new LabelControl();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.cmdSplit = new SimpleButton();
            this.labelControl1 = new LabelControl();
            this.numVolumeBelow = new NumericUpDown();
            this.chkShowVolumesOnClick = new CheckEdit();
            this.labelControl3 = new LabelControl();
            this.labelControl4 = new LabelControl();
            this.chkReplaceAbove = new CheckEdit();
            this.chkReplaceBelow = new CheckEdit();
            this.labelControl5 = new LabelControl();
            this.chkKeepAbove = new CheckEdit();
            this.chkKeepBelow = new CheckEdit();
            ((ISupportInitialize)(this.numVolumeAbove)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.numVolumeBelow)).BeginInit();
            ((ISupportInitialize)(this.chkShowVolumesOnClick.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkReplaceAbove.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkReplaceBelow.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkKeepAbove.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkKeepBelow.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new Point(3, 89);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(31, 13);
            this.lblStatus.TabIndex = 7;
            this.lblStatus.Text = "Ready";
            // 
            // numVolumeAbove
            // 
            this.numVolumeAbove.DecimalPlaces = 2;
            this.numVolumeAbove.Location = new Point(44, 23);
            this.numVolumeAbove.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.numVolumeAbove.Name = "numVolumeAbove";
            this.numVolumeAbove.ReadOnly = true;
            this.numVolumeAbove.Size = new Size(94, 20);
            this.numVolumeAbove.TabIndex = 6;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new Point(3, 23);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new Size(35, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Above:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.cmdSplit, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblStatus, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelControl2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numVolumeAbove, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelControl1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.numVolumeBelow, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkShowVolumesOnClick, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelControl3, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelControl4, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkReplaceAbove, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkReplaceBelow, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelControl5, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkKeepAbove, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkKeepBelow, 3, 2);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(384, 131);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // cmdSplit
            // 
            this.cmdSplit.Anchor = AnchorStyles.Right;
            this.cmdSplit.Location = new Point(314, 89);
            this.cmdSplit.Name = "cmdSplit";
            this.cmdSplit.Padding = new Padding(10, 0, 10, 0);
            this.cmdSplit.Size = new Size(67, 23);
            this.cmdSplit.TabIndex = 0;
            this.cmdSplit.Text = "Split";
            this.cmdSplit.Click += new EventHandler(this.cmdDo_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new Point(3, 49);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(32, 13);
            this.labelControl1.TabIndex = 8;
            this.labelControl1.Text = "Below:";
            // 
            // numVolumeBelow
            // 
            this.numVolumeBelow.DecimalPlaces = 2;
            this.numVolumeBelow.Location = new Point(44, 49);
            this.numVolumeBelow.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.numVolumeBelow.Name = "numVolumeBelow";
            this.numVolumeBelow.ReadOnly = true;
            this.numVolumeBelow.Size = new Size(94, 20);
            this.numVolumeBelow.TabIndex = 9;
            // 
            // chkShowVolumesOnClick
            // 
            this.chkShowVolumesOnClick.Location = new Point(218, 23);
            this.chkShowVolumesOnClick.Name = "chkShowVolumesOnClick";
            this.chkShowVolumesOnClick.Properties.Caption = "Show volumes on click";
            this.chkShowVolumesOnClick.Size = new Size(144, 20);
            this.chkShowVolumesOnClick.TabIndex = 11;
            this.chkShowVolumesOnClick.ToolTip = "Show volumes on click";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new Point(44, 3);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new Size(39, 13);
            this.labelControl3.TabIndex = 12;
            this.labelControl3.Text = "Volumes";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new Point(144, 3);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new Size(38, 13);
            this.labelControl4.TabIndex = 13;
            this.labelControl4.Text = "Replace";
            // 
            // chkReplaceAbove
            // 
            this.chkReplaceAbove.Location = new Point(144, 23);
            this.chkReplaceAbove.Name = "chkReplaceAbove";
            this.chkReplaceAbove.Properties.Caption = "";
            this.chkReplaceAbove.Size = new Size(25, 20);
            this.chkReplaceAbove.TabIndex = 14;
            this.chkReplaceAbove.ToolTip = "Replace selected surface with above part";
            this.chkReplaceAbove.CheckedChanged += new EventHandler(this.chkReplaceAbove_CheckedChanged);
            // 
            // chkReplaceBelow
            // 
            this.chkReplaceBelow.Location = new Point(144, 49);
            this.chkReplaceBelow.Name = "chkReplaceBelow";
            this.chkReplaceBelow.Properties.Caption = "";
            this.chkReplaceBelow.Size = new Size(21, 20);
            this.chkReplaceBelow.TabIndex = 15;
            this.chkReplaceBelow.ToolTip = "Replace selected surface with below part";
            this.chkReplaceBelow.CheckedChanged += new EventHandler(this.chkReplaceBelow_CheckedChanged);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new Point(188, 3);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new Size(24, 13);
            this.labelControl5.TabIndex = 16;
            this.labelControl5.Text = "Keep";
            // 
            // chkKeepAbove
            // 
            this.chkKeepAbove.EditValue = true;
            this.chkKeepAbove.Location = new Point(188, 23);
            this.chkKeepAbove.Name = "chkKeepAbove";
            this.chkKeepAbove.Properties.Caption = "";
            this.chkKeepAbove.Size = new Size(19, 20);
            this.chkKeepAbove.TabIndex = 17;
            this.chkKeepAbove.ToolTip = "Keep above surface";
            // 
            // chkKeepBelow
            // 
            this.chkKeepBelow.EditValue = true;
            this.chkKeepBelow.Location = new Point(188, 49);
            this.chkKeepBelow.Name = "chkKeepBelow";
            this.chkKeepBelow.Properties.Caption = "";
            this.chkKeepBelow.Size = new Size(12, 20);
            this.chkKeepBelow.TabIndex = 18;
            this.chkKeepBelow.ToolTip = "Keep below surface";
            // 
            // frmManualSplit
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(384, 131);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new Size(400, 170);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 170);
            this.Name = "frmManualSplit";
            this.Text = "Split surfaces manually";
            this.FormClosing += new FormClosingEventHandler(this.frmManualSplit_FormClosing);
            ((ISupportInitialize)(this.numVolumeAbove)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this.numVolumeBelow)).EndInit();
            ((ISupportInitialize)(this.chkShowVolumesOnClick.Properties)).EndInit();
            ((ISupportInitialize)(this.chkReplaceAbove.Properties)).EndInit();
            ((ISupportInitialize)(this.chkReplaceBelow.Properties)).EndInit();
            ((ISupportInitialize)(this.chkKeepAbove.Properties)).EndInit();
            ((ISupportInitialize)(this.chkKeepBelow.Properties)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
