/*
 * Collects the parameters for cutting geometry with a family of parallel planes: a direction
 * vector, a start level, an interval and a count, with the end level derived from them. Values
 * come from the spinners, from clicks in the host scene while a Pick box is checked, or from the
 * extent of highlighted TinZ surfaces measured along the direction. The Contour button checks the
 * interval and direction, then raises ContourClicked, and the subscriber reads the public
 * properties to do the work. While that work runs, the button caption, Busy and the disabled
 * controls all depend on Enable(false) having been called, and Cancelled is the flag the worker
 * polls. The scene's MouseClick event is subscribed in the constructor and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls.Addins;

namespace BrireLix.Spatial.SurfaceIQ
{
    /// <summary>
    /// Contour dialog for general parallel plane contouring / section property dialog
    /// </summary>
    public class frmContour : System.Windows.Forms.Form
    {
        /// <summary>
        /// Gives access to the scene manager (clicks, world mouse location, highlighted geometries,
        /// ResetUI) and to message display. The constructor dereferences it at once, so it must not
        /// be null.
        /// </summary>
        private ISpatialUIHost host;
        /// <summary>
        /// True between the first and second click of a direction pick. It is cleared whenever Pick
        /// Direction is checked again.
        /// </summary>
        private bool waitingForDirectionPoints;
        /// <summary>
        /// World location of the first direction click. It is read only on the second click.
        /// </summary>
        private SPoint3D dirp1;
        
        private bool cancelled;
        /// <summary>
        /// Fired when user clicks Contour / Section buttoon
        /// </summary>
        public event EventHandler ContourClicked;
        /// <summary>
        /// Caption held between Enable(false) and Enable(true). It stays null until the first
        /// Enable(false), and while it is null Enable(true) leaves the caption as it is.
        /// </summary>
        private string savedContourButtonText;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numDirX;
        private System.Windows.Forms.NumericUpDown numDirY;
        private System.Windows.Forms.NumericUpDown numDirZ;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numStartLevel;
        private System.Windows.Forms.NumericUpDown numInterval;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Whole numbers from 1 to 1000. Assigning a value outside that range through Count throws,
        /// which is why every caller checks the range first.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numCount;
        /// <summary>
        /// Read-only in the form. It is written only by OnComputeSectionProperties.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numEndLevel;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Also serves as the Cancel button while its caption reads "Cancel".
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton cmdContour;
        /// <summary>
        /// Its Enabled state is what Busy reports.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton cmdFlip;
        private System.Windows.Forms.CheckBox chkPickStartLevel;
        private System.Windows.Forms.CheckBox chkPickEndLevel;
        private System.Windows.Forms.CheckBox chkPickDirection;
        private System.Windows.Forms.Label lblPrompt;
        private DevExpress.XtraEditors.SimpleButton cmdComputeLevelsFromSelected;
        private System.Windows.Forms.CheckBox chkMakeClosedPolygons;
        /// <summary>
        /// Owns toolTip1 and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Construct the dialog
        /// </summary>
        /// <param name="host"></param>
        public frmContour(ISpatialUIHost host)
        {
            this.host = host;
            // The controls are created before the scene subscription, so the Pick boxes exist
            // before any click can reach OnMouseClick.
            InitializeComponent();
            // Every scene click reaches OnMouseClick. It acts only while one of the Pick boxes is
            // checked.
            host.SceneManager.MouseClick += new EventHandler<MouseEventArgs>(OnMouseClick);
        }

        /// <summary>
        /// Set status text
        /// </summary>
        /// <param name="text"></param>
        public void SetStatusText(string text)
        {
            this.lblPrompt.Text = text;
            this.lblPrompt.Update();
            // DoEvents lets the label repaint during a long operation. It also processes queued
            // clicks, which is how the Cancel button can set cancelled mid-run.
            Application.DoEvents();
        }
        /// <summary>
        /// Checks start, end and direction pick modes in that order. The checkbox handlers keep at
        /// most one of them checked, so one click serves exactly one mode. With no box checked, the
        /// click is ignored.
        /// </summary>
        private void OnMouseClick(object o, MouseEventArgs e)
        {
            if (chkPickStartLevel.Checked)
            {
                // Unchecking first ends the mode after a single click. Its CheckedChanged handler
                // also clears the prompt.
                chkPickStartLevel.Checked = false;
                // A level is the dot product of a world point with Direction. It is a true
                // distance only when Direction has unit length.
                this.StartLevel = host.SceneManager.MouseWorldLocation().Dot(Direction);
                return;
            }
            if (chkPickEndLevel.Checked)
            {
                chkPickEndLevel.Checked = false;
                // The end level is measured along the current direction and then turned into a
                // Count. End Level itself is never set directly.
                double mouseLevel = host.SceneManager.MouseWorldLocation().Dot(Direction);
                SetEndLevel(mouseLevel); 
                return;
            }

            if (chkPickDirection.Checked)
            {
                // Picking a direction takes two clicks. The first stores the origin and the second
                // sets the direction and the count.
                if (!waitingForDirectionPoints)
                {
                    waitingForDirectionPoints = true;
                    dirp1 = host.SceneManager.MouseWorldLocation();
                    // This provisional level uses the direction still in the spinners. The second
                    // click replaces it.
                    StartLevel = host.SceneManager.MouseWorldLocation().Dot(Direction);
                    SetStatusText("Click on second direction point in scene");
                    return;
                }
                else
                {
                    // The normalized direction has components in [-1, 1], which the direction
                    // spinners can hold.
                    this.Direction = (host.SceneManager.MouseWorldLocation() - dirp1).Normalize();
                    // The start level is recomputed with the new unit direction so that it matches
                    // the first point.
                    StartLevel = dirp1.Dot(Direction);
                    // Direction points from the first click to the second, so len is the distance
                    // between them and is never negative. Unlike SetEndLevel, no flip is needed
                    // here.
                    double len = (host.SceneManager.MouseWorldLocation().Dot(Direction) - StartLevel);
                    int count = 0;
                    if (Interval != 0)
                    {
                        // For example, points 7.5 apart with Interval 2 give ceil(3.75) = 4
                        // contours.
                        count = (int)Math.Ceiling(len / Interval);
                    }
                    // The range check keeps the Count setter from throwing. Out-of-range or
                    // non-positive counts leave Count unchanged.
                    if(count>0 && (decimal)count<=numCount.Maximum)
                        Count = count;

                    // waitingForDirectionPoints stays true here. OnPickDirectionChanged clears it
                    // when the box is checked again.
                    chkPickDirection.Checked = false;
                }
            }
          
        }
        /// <summary>
        /// Turns an absolute end level into a count of whole intervals, rounded up. For example,
        /// StartLevel 10, Interval 3 and endLevel 20 give ceil(10/3) = 4, so End Level shows 22.
        /// </summary>
        private void SetEndLevel(double endLevel)
        {
            // A negative Interval also gives a negative count and so takes the flip branch.
            double len = endLevel - StartLevel;
            int count = 0;
            if (Interval != 0)
            {
                count = (int)Math.Ceiling(len / Interval);
            }
            // A negative count means the end lies behind the start along Direction. The direction
            // is reversed and the count's sign is dropped. StartLevel is negated to match the
            // flipped direction.
            if (count < 0)
            {
                // For example, StartLevel 10, Interval 2 and endLevel 4 give count -3. After the
                // flip StartLevel is -10 and count is 3, so End Level shows -4, the same plane
                // seen from the reversed direction.
                Flip();
                StartLevel = -StartLevel;
                count = -count;
            }
            // Counts outside 1..numCount.Maximum (1000) are ignored and the previous Count stays.
            // This also covers an end level equal to the start level and a zero Interval.
            if (count > 0 && (decimal)count<=numCount.Maximum)
                Count = count;
        }
        /// <summary>
        /// The contour direction
        /// </summary>
        public SPoint3D Direction
        {
            // Each read builds a new point from the spinner values. The result is not normalized,
            // so levels are in units of its length.
            get { return new SPoint3D((double)numDirX.Value, (double)numDirY.Value, (double)numDirZ.Value); }
            set
            {
                // Each component must lie within the spinner's Minimum and Maximum, or the Value
                // assignment throws.
                this.numDirX.Value = (decimal)value.X;
                this.numDirY.Value = (decimal)value.Y;
                this.numDirZ.Value = (decimal)value.Z;
            }
        }
        /// <summary>
        /// The contour start level
        /// </summary>
        public double StartLevel
        {
            get { return (double)this.numStartLevel.Value; }
            // Assigning raises ValueChanged, which recomputes End Level.
            set { this.numStartLevel.Value = (decimal)value; }
        }
        /// <summary>
        /// The contour interval
        /// </summary>
        public double Interval
        {
            get { return (double)this.numInterval.Value; }
            // Assigning raises ValueChanged, which recomputes End Level.
            set { this.numInterval.Value = (decimal)value; }
        }
        /// <summary>
        /// True if closed polygons between levels are made instead of contours
        /// </summary>
        public bool MakeClosedPolygons
        {
            // Nothing in the dialog itself reads this value. It is only passed on to the
            // ContourClicked subscriber.
            get { return chkMakeClosedPolygons.Checked; }
            set { chkMakeClosedPolygons.Checked=value; }
        }

        /// <summary>
        /// The number of contours
        /// </summary>
        public int Count
        {
            get { return (int)this.numCount.Value; }
            // Assigning raises ValueChanged, which recomputes End Level.
            set { this.numCount.Value = (decimal)value; }
        }
        /// <summary>
        /// True if contour/section operation is cancelled
        /// </summary>
        public bool Cancelled
        {
            // Set by the Cancel click and read by the code running the operation. It is reset to
            // false at the start of each run.
            get { return cancelled; }
            set { cancelled = value; }
        }
        private void OnContourClicked(object sender, System.EventArgs e)
        {
            // Cancel is detected by the button caption alone. Enable(false) sets that caption, so
            // a running operation must call Enable(false) before it starts, or a click here starts
            // a new run instead of setting cancelled.
            if (this.cmdContour.Text == "Cancel")
            {
                cancelled = true;
                return;
            }
            cancelled = false;
            // A zero or near-zero interval would make the level spacing degenerate, so it is
            // rejected before ContourClicked is raised.
            if (Math.Abs(Interval) < 0.0001)
            {
                this.host.ShowMessage("Invalid contour interval", System.Windows.Forms.MessageBoxIcon.Information);
                this.numInterval.Focus();
                return;
            }
            // A zero-length direction makes every point project to level 0.
            if (Direction.Length() < 0.0001)
            {
                this.host.ShowMessage("Invalid direction", System.Windows.Forms.MessageBoxIcon.Information);
                this.numDirX.Focus();
                return;
            }
            // The subscriber runs inside this call. A further click on the button during that run,
            // processed by DoEvents in SetStatusText, re-enters this method and takes the Cancel
            // branch.
            if (ContourClicked != null)
            {
                ContourClicked(this, new EventArgs());
            }
        }

        private void OnFlipClicked(object sender, System.EventArgs e)
        {
            this.Flip();
        }
        /// <summary>
        /// Only the direction changes. StartLevel keeps its number, so a point that was at level L
        /// is now at level -L. The spinner Minimum and Maximum mirror each other, so negating a
        /// value never leaves the range.
        /// </summary>
        private void Flip()
        {
            this.numDirX.Value = -numDirX.Value;
            this.numDirY.Value = -numDirY.Value;
            this.numDirZ.Value = -numDirZ.Value;
        }
        /// <summary>
        /// Uses decimal arithmetic straight from the spinners.
        /// </summary>
        private void OnComputeSectionProperties()
        {
            // End Level is derived and read-only: Count * Interval + StartLevel. For example, 5 *
            // 2 + 10 = 20. It is refreshed whenever start, interval or count changes.
            this.numEndLevel.Value = numCount.Value * numInterval.Value + numStartLevel.Value;
        }
        /// <summary>
        /// Wired to Start Level, Interval and Count, the three inputs of End Level. The direction
        /// spinners are not wired, because End Level does not depend on them.
        /// </summary>
        private void OnPropertyChanged(object sender, System.EventArgs e)
        {
            OnComputeSectionProperties();
        }

        private void OnPickStartLevelChanged(object sender, EventArgs e)
        {
            if (chkPickStartLevel.Checked)
            {
                // Only one pick mode may be active. Unchecking the other boxes runs their
                // handlers, which clear the prompt, so SetStatusText must come after them.
                host.SceneManager.ResetUI(this);
                this.chkPickDirection.Checked = false;
                this.chkPickEndLevel.Checked = false;
                SetStatusText("Click on start level point in scene");
                return;
            }
            else
            {
                // The box is unchecked by the user, by OnMouseClick after a pick, or by another
                // Pick box being checked. Each of these clears the prompt.
                this.lblPrompt.Text = "";
                return;
            }
        }

        /// <summary>
        /// Follows the same pattern as OnPickStartLevelChanged, for the end-level pick.
        /// </summary>
        private void OnPickEndLevelProperty(object sender, EventArgs e)
        {
            if (chkPickEndLevel.Checked)
            {
                host.SceneManager.ResetUI(this);
                this.chkPickDirection.Checked = false;
                this.chkPickStartLevel.Checked = false;
                SetStatusText("Click on end level point in scene");
                return;
            }
            else
            {
                this.lblPrompt.Text = "";
                return;
            }
        }

        /// <summary>
        /// Follows the same pattern as the other pick handlers. It also restarts the two-click
        /// direction sequence.
        /// </summary>
        private void OnPickDirectionChanged(object sender, EventArgs e)
        {
            if (chkPickDirection.Checked)
            {
                host.SceneManager.ResetUI(this);
                this.chkPickStartLevel.Checked = false;
                this.chkPickEndLevel.Checked = false;
                // Restarts the two-click sequence, so a half-finished earlier pick is discarded.
                waitingForDirectionPoints = false;
                SetStatusText("Click on first direction point in scene");
                return;
            }
            else
            {
                this.lblPrompt.Text = "";
                return;
            }
        }

        /// <summary>
        /// True if busy performing some lengthy operation.
        /// Check before launching the operation and abort if true.
        /// </summary>
        public bool Busy
        {
            // Busy is read from cmdFlip.Enabled, so it is true exactly while Enable(false) is in
            // effect.
            get { return !this.cmdFlip.Enabled; }
        }

        /// <summary>
        /// Enable or disable the dialog
        /// </summary>
        /// <param name="enable"></param>
        public void Enable(bool enable)
        {
            if (enable)
            {
                if (this.savedContourButtonText != null)
                    this.cmdContour.Text = this.savedContourButtonText;
            }
            else
            {
                // The caption is saved before it is overwritten so that Enable(true) can restore
                // it. Calling Enable(false) twice in a row would save "Cancel" as the caption to
                // restore.
                savedContourButtonText = this.cmdContour.Text;
                this.cmdContour.Text = "Cancel";
            }
            // cmdContour stays enabled so it can act as Cancel. chkMakeClosedPolygons and
            // cmdComputeLevelsFromSelected are not toggled.
            this.cmdFlip.Enabled = enable;
            this.chkPickDirection.Enabled = enable;
            this.chkPickEndLevel.Enabled = enable;
            this.chkPickStartLevel.Enabled = enable;
            this.numCount.Enabled = enable;
            this.numDirX.Enabled = enable;
            this.numDirY.Enabled = enable;
            this.numDirZ.Enabled = enable;
            this.numStartLevel.Enabled = enable;
            this.numInterval.Enabled = enable;
            this.numEndLevel.Enabled = enable;
        }

        private void OnComputeLevelsFromSelectedClicked(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is restored in the finally block, whether the computation
                // succeeds or fails.
                Cursor.Current = Cursors.WaitCursor;
                // Only TinZ surfaces among the highlighted geometries count. Other geometry types
                // are skipped.
                List<TinZ> tins = new List<TinZ>(
                    from g in host.SceneManager.HighlightedGeometries()
                    where g is TinZ
                    select (TinZ)g);

                // An empty selection is reported through the catch block, which shows "Failed: No
                // surfaces selected".
                if (tins.Count == 0)
                    throw new Exception("No surfaces selected");

                // Compute start level and end level using magic math
                double dist;
                double d, dmax, dmin;
                // The direction is read once, not normalized, so these levels use the same units
                // as picked levels.
                SPoint3D dir = Direction;

                // Sentinels replaced by the first vertex. If no surface has vertices they remain,
                // and SetEndLevel gets a huge span whose count falls outside the accepted range.
                dmax = double.MinValue;
                dmin = double.MaxValue;
                // For example, vertices projecting to 3, 8 and 5 give dmin 3 and dmax 8. With
                // Interval 2, SetEndLevel sets Count to ceil(5/2) = 3, so End Level shows 9.
                foreach (TinZ t in tins)
                {
                    foreach (TinZ.Vertex v in t.Vertices)
                    {
                        dist = v.Position.Dot(dir);
                        if (dist < dmin)
                            dmin = dist;
                        if (dist > dmax)
                            dmax = dist;
                    }
                }
                // StartLevel must be set before SetEndLevel, which measures the span from it.
                StartLevel = dmin;
                SetEndLevel(dmax);
            }
            catch (Exception ex)
            {
                // Any exception in the block, including one from a spinner setter, is shown as a
                // message. It is not propagated.
                host.ShowMessage("Failed: " + ex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Dispose of this dialog and its resources
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // A new delegate for the same method and target compares equal to the one added in
                // the constructor, so this removes that subscription. Without it, the scene would
                // keep calling into a disposed form.
                host.SceneManager.MouseClick -= new EventHandler<MouseEventArgs>(OnMouseClick);
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer method
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.numDirX = new System.Windows.Forms.NumericUpDown();
            this.numDirY = new System.Windows.Forms.NumericUpDown();
            this.numDirZ = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.numStartLevel = new System.Windows.Forms.NumericUpDown();
            this.numInterval = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.numCount = new System.Windows.Forms.NumericUpDown();
            this.numEndLevel = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.cmdContour = new DevExpress.XtraEditors.SimpleButton();
            this.cmdFlip = new DevExpress.XtraEditors.SimpleButton();
            this.chkPickStartLevel = new System.Windows.Forms.CheckBox();
            this.chkPickEndLevel = new System.Windows.Forms.CheckBox();
            this.chkPickDirection = new System.Windows.Forms.CheckBox();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.cmdComputeLevelsFromSelected = new DevExpress.XtraEditors.SimpleButton();
            this.chkMakeClosedPolygons = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numDirX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDirY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDirZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStartLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Direction X:";
            // 
            // numDirX
            // 
            this.numDirX.DecimalPlaces = 3;
            this.numDirX.Location = new System.Drawing.Point(80, 7);
            this.numDirX.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.numDirX.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.numDirX.Name = "numDirX";
            this.numDirX.Size = new System.Drawing.Size(120, 20);
            this.numDirX.TabIndex = 1;
            // 
            // numDirY
            // 
            this.numDirY.DecimalPlaces = 3;
            this.numDirY.Location = new System.Drawing.Point(80, 33);
            this.numDirY.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.numDirY.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.numDirY.Name = "numDirY";
            this.numDirY.Size = new System.Drawing.Size(120, 20);
            this.numDirY.TabIndex = 2;
            // 
            // numDirZ
            // 
            this.numDirZ.DecimalPlaces = 3;
            this.numDirZ.Location = new System.Drawing.Point(80, 59);
            this.numDirZ.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.numDirZ.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.numDirZ.Name = "numDirZ";
            this.numDirZ.Size = new System.Drawing.Size(120, 20);
            this.numDirZ.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(57, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Y:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(57, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Z:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(223, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Start Level:";
            // 
            // numStartLevel
            // 
            this.numStartLevel.DecimalPlaces = 3;
            this.numStartLevel.Location = new System.Drawing.Point(291, 7);
            this.numStartLevel.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.numStartLevel.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.numStartLevel.Name = "numStartLevel";
            this.numStartLevel.Size = new System.Drawing.Size(120, 20);
            this.numStartLevel.TabIndex = 7;
            this.numStartLevel.ValueChanged += new System.EventHandler(this.OnPropertyChanged);
            // 
            // numInterval
            // 
            this.numInterval.DecimalPlaces = 3;
            this.numInterval.Location = new System.Drawing.Point(291, 33);
            this.numInterval.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.numInterval.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new System.Drawing.Size(120, 20);
            this.numInterval.TabIndex = 9;
            this.toolTip1.SetToolTip(this.numInterval, "Interval between contours");
            this.numInterval.ValueChanged += new System.EventHandler(this.OnPropertyChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(223, 35);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(45, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Interval:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(223, 61);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(38, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Count:";
            // 
            // numCount
            // 
            this.numCount.Location = new System.Drawing.Point(291, 59);
            this.numCount.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numCount.Name = "numCount";
            this.numCount.Size = new System.Drawing.Size(59, 20);
            this.numCount.TabIndex = 11;
            this.numCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numCount.ValueChanged += new System.EventHandler(this.OnPropertyChanged);
            // 
            // numEndLevel
            // 
            this.numEndLevel.DecimalPlaces = 3;
            this.numEndLevel.Location = new System.Drawing.Point(291, 85);
            this.numEndLevel.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.numEndLevel.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.numEndLevel.Name = "numEndLevel";
            this.numEndLevel.ReadOnly = true;
            this.numEndLevel.Size = new System.Drawing.Size(120, 20);
            this.numEndLevel.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(223, 87);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "End Level:";
            // 
            // cmdContour
            // 
            this.cmdContour.Location = new System.Drawing.Point(380, 148);
            this.cmdContour.Name = "cmdContour";
            this.cmdContour.Size = new System.Drawing.Size(75, 23);
            this.cmdContour.TabIndex = 14;
            this.cmdContour.Text = "Contour";
            this.cmdContour.Click += new System.EventHandler(this.OnContourClicked);
            // 
            // cmdFlip
            // 
            this.cmdFlip.Location = new System.Drawing.Point(151, 87);
            this.cmdFlip.Name = "cmdFlip";
            this.cmdFlip.Size = new System.Drawing.Size(49, 23);
            this.cmdFlip.TabIndex = 15;
            this.cmdFlip.Text = "Flip";
            this.toolTip1.SetToolTip(this.cmdFlip, "Reverse direction");
            this.cmdFlip.Click += new System.EventHandler(this.OnFlipClicked);
            // 
            // chkPickStartLevel
            // 
            this.chkPickStartLevel.AutoSize = true;
            this.chkPickStartLevel.Location = new System.Drawing.Point(417, 8);
            this.chkPickStartLevel.Name = "chkPickStartLevel";
            this.chkPickStartLevel.Size = new System.Drawing.Size(47, 17);
            this.chkPickStartLevel.TabIndex = 16;
            this.chkPickStartLevel.Text = "Pick";
            this.toolTip1.SetToolTip(this.chkPickStartLevel, "Choose start level by clicking on scene");
            this.chkPickStartLevel.UseVisualStyleBackColor = true;
            this.chkPickStartLevel.CheckedChanged += new System.EventHandler(this.OnPickStartLevelChanged);
            // 
            // chkPickEndLevel
            // 
            this.chkPickEndLevel.AutoSize = true;
            this.chkPickEndLevel.Location = new System.Drawing.Point(417, 86);
            this.chkPickEndLevel.Name = "chkPickEndLevel";
            this.chkPickEndLevel.Size = new System.Drawing.Size(47, 17);
            this.chkPickEndLevel.TabIndex = 17;
            this.chkPickEndLevel.Text = "Pick";
            this.toolTip1.SetToolTip(this.chkPickEndLevel, "Choose end level by clicking in scene");
            this.chkPickEndLevel.UseVisualStyleBackColor = true;
            this.chkPickEndLevel.CheckedChanged += new System.EventHandler(this.OnPickEndLevelProperty);
            // 
            // chkPickDirection
            // 
            this.chkPickDirection.AutoSize = true;
            this.chkPickDirection.Location = new System.Drawing.Point(80, 91);
            this.chkPickDirection.Name = "chkPickDirection";
            this.chkPickDirection.Size = new System.Drawing.Size(47, 17);
            this.chkPickDirection.TabIndex = 18;
            this.chkPickDirection.Text = "Pick";
            this.toolTip1.SetToolTip(this.chkPickDirection, "Choose a direction by clicking two points in this direction");
            this.chkPickDirection.UseVisualStyleBackColor = true;
            this.chkPickDirection.CheckedChanged += new System.EventHandler(this.OnPickDirectionChanged);
            // 
            // lblPrompt
            // 
            this.lblPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrompt.Location = new System.Drawing.Point(12, 148);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(322, 23);
            this.lblPrompt.TabIndex = 19;
            this.lblPrompt.Text = "Choose direction and if needed start/end levels";
            this.lblPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdComputeLevelsFromSelected
            // 
            this.cmdComputeLevelsFromSelected.Location = new System.Drawing.Point(291, 111);
            this.cmdComputeLevelsFromSelected.Name = "cmdComputeLevelsFromSelected";
            this.cmdComputeLevelsFromSelected.Size = new System.Drawing.Size(142, 23);
            this.cmdComputeLevelsFromSelected.TabIndex = 20;
            this.cmdComputeLevelsFromSelected.Text = "Compute From Selected";
            this.toolTip1.SetToolTip(this.cmdComputeLevelsFromSelected, "Comput start and end levels from selected surfaces");
            this.cmdComputeLevelsFromSelected.Click += new System.EventHandler(this.OnComputeLevelsFromSelectedClicked);
            // 
            // chkMakeClosedPolygons
            // 
            this.chkMakeClosedPolygons.AutoSize = true;
            this.chkMakeClosedPolygons.Location = new System.Drawing.Point(15, 117);
            this.chkMakeClosedPolygons.Name = "chkMakeClosedPolygons";
            this.chkMakeClosedPolygons.Size = new System.Drawing.Size(132, 17);
            this.chkMakeClosedPolygons.TabIndex = 21;
            this.chkMakeClosedPolygons.Text = "Make closed polygons";
            this.toolTip1.SetToolTip(this.chkMakeClosedPolygons, "Instead of contours make closed polygons between levels");
            this.chkMakeClosedPolygons.UseVisualStyleBackColor = true;
            // 
            // frmContour
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(467, 185);
            this.Controls.Add(this.chkMakeClosedPolygons);
            this.Controls.Add(this.cmdComputeLevelsFromSelected);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.chkPickDirection);
            this.Controls.Add(this.chkPickEndLevel);
            this.Controls.Add(this.chkPickStartLevel);
            this.Controls.Add(this.cmdFlip);
            this.Controls.Add(this.cmdContour);
            this.Controls.Add(this.numEndLevel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.numCount);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.numInterval);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numStartLevel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numDirZ);
            this.Controls.Add(this.numDirY);
            this.Controls.Add(this.numDirX);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmContour";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Contouring / Section properties";
            ((System.ComponentModel.ISupportInitialize)(this.numDirX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDirY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDirZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStartLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndLevel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
