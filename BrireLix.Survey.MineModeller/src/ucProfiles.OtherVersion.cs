/*
 * Lets the user set a profile baseline, either by typing start and finish coordinates or by
 * picking two points in the host graphics view, and choose layers in a grid bound to the job's
 * profile list. On Calculate, the baseline is copied from the spinners into the ProfileJob. Each
 * listed layer's elements (all of them, or only the selected ones) are then turned into one merged
 * surface from its meshes and triangulated points. The chart is rebuilt with one scatter-line
 * series per layer. The ProfileJob is the shared state that the grid, spinners and chart all read,
 * and SetContainer must be called before picking or calculating because both go through the edit
 * container. The chart can be printed through a preview dialog or copied to the clipboard as an
 * enhanced metafile.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerSurveyCalcs;
using BrireLix.Survey.MineModellerDAL;
using System.Linq;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Summary description for ucProfiles.
	/// </summary>
	public class ucProfiles : UserControl, ai
	{
        /// <summary>
        /// Job being edited; replacing it through Job rebinds the grid and redraws the chart, while
        /// Calculate stores each item's surface back into it.
        /// </summary>
        private ProfileJob profile_job = new ProfileJob();
        /// <summary>
        /// Set by SetContainer; picking, layer lookup, selection queries and message captions all
        /// go through it.
        /// </summary>
        private IEditContainer editContainer = null;
		/// <summary>
		/// False means the next pick sets the baseline start, true means it sets the end;
		/// onSelectPoints resets it whenever Pick is checked.
		/// </summary>
		private bool started = false;
        /// <summary>
        /// A new chart is created on every showProfile, so Print and the copy menu always act on
        /// the latest instance.
        /// </summary>
        private ChartControl chart = null;
        /// <summary>
        /// Calculate caption saved by Enable(false), so that Enable(true) can restore it after the
        /// button has shown "Cancel".
        /// </summary>
        private string saveProcessButtonText = null;
        /// <summary>
        /// Kept as a field because an Image loaded with Image.FromStream needs its stream to stay
        /// open for the image's lifetime.
        /// </summary>
        private MemoryStream memstream = null;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlSetup;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnFitView;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.CheckBox chkSelectPoints;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown nudStartX;
        private System.Windows.Forms.NumericUpDown nudStartY;
        private System.Windows.Forms.NumericUpDown nudStartZ;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ContextMenuStrip mnuChartSaveOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuChartClip;
        private System.Windows.Forms.ToolStripMenuItem mnuChartSaveImage;
        private System.Windows.Forms.ToolStripMenuItem mnuChartSaveXml;
        private System.Windows.Forms.ContextMenuStrip mnuChartPopup;
        private System.Windows.Forms.ToolStripMenuItem mnuCopyChartToClipboard;
        private System.Windows.Forms.ToolStripMenuItem mnuChartCopyImage;
        private PrintingSystem printingSystem1;
        private PrintableComponentLink printableComponentLink1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudFinishZ;
        private System.Windows.Forms.NumericUpDown nudFinishY;
        private System.Windows.Forms.NumericUpDown nudFinishX;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraGrid.GridControl grdResults;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.Label lblCaption;
        private DevExpress.XtraGrid.Columns.GridColumn colLayer;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbTabLayerColumn;
        private DevExpress.XtraGrid.Columns.GridColumn colSelectedOnly;
        private System.Windows.Forms.GroupBox grpChart;
		/// <summary>
		/// displayJob runs on the default job, so the spinners, grid binding and an empty chart
		/// agree from the start.
		/// </summary>
		public ucProfiles()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeGrid();
            displayJob();
		}
        /// <summary>
        /// This function cannot cancel closure of the window
        /// </summary>
        /// <returns>Returns true</returns>
		public bool Close()
		{
            return true;
		}
        /// <summary>
        /// This function cannot cancel save event
        /// </summary>
        /// <returns>Returns true</returns>
		public bool Save()
		{
			return true;
		}
        /// <summary>
        /// This function cannot cancel closure of the window
        /// </summary>
        /// <returns>Returns true</returns>
		public bool CanClose()
		{
			return true;
		}
        /// <summary>
        /// Print the profile chart
        /// </summary>
		public void Print()
		{
            // The link must be pointed at the current chart before CreateDocument, because
            // showProfile replaces the chart control.
            printableComponentLink1.Component = chart;
            printableComponentLink1.CreateDocument();
            printableComponentLink1.ShowRibbonPreviewDialog((UserLookAndFeel)null);
        }

        /// <summary>
        /// Wired to the Plot button; it only clears the host's current editor and does nothing
        /// before SetContainer.
        /// </summary>
        private void OnGraphicsClick(object sender, EventArgs e)
		{
			if (editContainer == null)
				return;
			editContainer.SetCurrentEditor(null);
		}

        public void SetContainer(IEditContainer ic)
        {
            editContainer = ic;
            // Only the job held at this moment is passed to InitJob; a job assigned later through
            // Job is not passed again here.
            IEditContainerFunctions.InitJob(profile_job, editContainer);
        }

        /// <summary>
        /// Point-event callback with two steps: the first pick stores Start and re-arms the event
        /// with the end prompt, the second stores End and finishes picking.
        /// </summary>
        private void pickPointAction(IGraphics graphics, PointEventArgs e)
        {
            SPoint3D pt = new SPoint3D(e.X, e.Y, e.Z);
            // Picks arriving while Pick is unchecked are ignored.
            if (!chkSelectPoints.Checked)
                return;
            if (!started)
            {
                started = true;
                profile_job.Start = pt;
                editContainer.Graphics.EnablePointEvents("Select end of profile baseline",
                    new PointEventDelegate(pickPointAction), null);
                SetStatusText("Select end of profile baseline");
                updateView();
                return;
            }
            profile_job.End = pt;
            updateFinish();
            // Unchecking fires onSelectPoints, which turns point events off and clears the status
            // text.
            chkSelectPoints.Checked = false;
		}

        /// <summary>
        /// The names become the choices for the grid's Layer cells; the chosen text is matched
        /// later, case-insensitively, by getGraphicLayer.
        /// </summary>
        public void SetLayers(IGraphics graphics)
        {
            cmbTabLayerColumn.Items.Clear();
            for (int i = 0; i < graphics.Layers.Count; i++)
                cmbTabLayerColumn.Items.Add(graphics.Layers[i].Name);
        }

        /// <summary>
        /// Sets the current profile job and displays it.
        /// </summary>
        public ProfileJob Job
        {
            get { return profile_job; }
            set
            {
                // The new job's stored surfaces are plotted at once, without recalculating.
                profile_job = value;
                displayJob(); 
            }
        }

        /// <summary>
        /// Order matters little, except that showProfile reads Start and End from the job, not from
        /// the spinners.
        /// </summary>
        private void displayJob()
        {
            grdResults.DataSource = profile_job.Profiles;
            updateView();
            updateFinish();
            showProfile();
        }

        private void updateFinish()
        {
            // Setting Value outside the spinner's Minimum..Maximum throws
            // ArgumentOutOfRangeException, and a NaN or infinite coordinate fails the decimal
            // cast.
            nudFinishX.Value = (decimal)profile_job.End.X;
            nudFinishY.Value = (decimal)profile_job.End.Y;
            nudFinishZ.Value = (decimal)profile_job.End.Z;
        }

        private void updateView()
        {
            nudStartX.Value = (decimal)profile_job.Start.X;
            nudStartY.Value = (decimal)profile_job.Start.Y;
            nudStartZ.Value = (decimal)profile_job.Start.Z;
        }

        /// <summary>
        /// The spinners are authoritative at Calculate time, so typed edits reach the job only
        /// here.
        /// </summary>
        private void updateJob()
        {
            profile_job.Start = new SPoint3D((double)nudStartX.Value, (double)nudStartY.Value, (double)nudStartZ.Value);
            profile_job.End = new SPoint3D((double)nudFinishX.Value, (double)nudFinishY.Value, (double)nudFinishZ.Value);
        }

        /// <summary>
        /// Discards the previous chart and builds a new one from each profile item's surface
        /// sampled along Start to End.
        /// </summary>
        private void showProfile()
        {
            grpChart.Controls.Clear();
            if (chart != null)
                chart.Dispose();
            chart = new ChartControl();
            chart.Dock = System.Windows.Forms.DockStyle.Fill;
            chart.ContextMenuStrip = this.mnuChartPopup;
            ChartControl cc = chart;

            XYDiagram diagram;
            foreach (ProfileJob.ProfileItem pi in profile_job.Profiles)
            {
                Series series1 = new Series(pi.Layer, ViewType.ScatterLine);
                IList<SPoint2D> list = pi.Profile(profile_job.Start, profile_job.End);
                // Binds by member name, so the SPoint2D X becomes the distance argument and Y the
                // plotted value.
                series1.ValueDataMembers.AddRange(new string[] { "Y" });
                series1.ArgumentDataMember = "X";
                series1.ArgumentScaleType = ScaleType.Numerical;
                series1.DataSource = list;
                cc.Series.Add(series1);
            }
            // The axes are fixed to the job's profile bounds with 1 added to each upper limit; for
            // example, X bounds 0..120 give an axis range of 0..121.
            BoundingBox2D bnds = profile_job.ProfileBounds();
            diagram = cc.Diagram as XYDiagram;
            if (diagram != null)
            {
                diagram.EnableAxisXScrolling = true;
                diagram.EnableAxisXZooming = true;
                diagram.EnableAxisYScrolling = true;
                diagram.EnableAxisYZooming = true;
                diagram.AxisX.Visibility = DefaultBoolean.True;
                diagram.AxisX.WholeRange.Auto = false;
                diagram.AxisY.WholeRange.Auto = false;
                // Each pair is set in both orders inside swallowed try blocks, so if the axis
                // rejects a minimum above its current maximum, the other order still applies. For
                // example, moving from 0..10 to 50..80 needs the maximum set first.
                try
                {
                    diagram.AxisX.WholeRange.MinValue = bnds.Lower.X;
                    diagram.AxisX.WholeRange.MaxValue = bnds.Upper.X + 1;
                }
                catch { }
                try
                {
                    diagram.AxisX.WholeRange.MaxValue = bnds.Upper.X + 1;
                    diagram.AxisX.WholeRange.MinValue = bnds.Lower.X;
                }
                catch { }
                try
                {
                    diagram.AxisY.WholeRange.MinValue = bnds.Lower.Y;
                    diagram.AxisY.WholeRange.MaxValue = bnds.Upper.Y + 1;
                }
                catch { }
                try
                {
                    diagram.AxisY.WholeRange.MaxValue = bnds.Upper.Y + 1;
                    diagram.AxisY.WholeRange.MinValue = bnds.Lower.Y;
                }
                catch { }
            }
            grpChart.Controls.Add(chart);
            chart.RefreshData();
        }

        /// <summary>
        /// Calculate button handler; while a run is in progress the caption reads "Cancel", and
        /// this click, delivered through SetStatusText's DoEvents, only raises the Cancelled flag.
        /// </summary>
        private void finishClicked(object sender, EventArgs e)
        {
            if (profile_job.Profiles.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("You haven't setup the profile to job to run. Please cancel and try again.",
                    editContainer.AppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error); 
                return;
            }
            if (btnCalculate.Text == "Cancel")
            {
                profile_job.Cancelled = true;
                return;
            }
            profile_job.Cancelled = false;
            finishClicked();
        }
        /// <summary>
        /// Returns the first layer whose name matches ignoring case, or null so the caller skips
        /// that profile item.
        /// </summary>
        private IGraphicLayer getGraphicLayer(string name)
        {
            for (int i = 0; i < editContainer.Graphics.Layers.Count; i++)
            {
                IGraphicLayer ly = editContainer.Graphics.Layers[i];
                if (string.Compare(ly.Name, name, true) == 0)
                    return ly;
            }
            return null;
        }

        /// <summary>
        /// Runs the whole calculation on the UI thread and rebuilds each listed layer's surface
        /// before redrawing.
        /// </summary>
        private void finishClicked()
        {
            updateJob();
            // Removing before adding keeps SetStatusText attached once, however many times
            // Calculate runs.
            profile_job.NotifyProgress -= new ProfileJob.ProgressDelegate(SetStatusText);
            profile_job.NotifyProgress += new ProfileJob.ProgressDelegate(SetStatusText);
            Cursor.Current = Cursors.WaitCursor;
            SetStatusText("Calculating...");
            try
            {
                // Changes the Calculate caption to "Cancel" and locks the baseline inputs for the
                // duration of the run.
                Enable(false);
                foreach (ProfileJob.ProfileItem pi in profile_job.Profiles)
                {
                    Application.DoEvents();
                    if (profile_job.Cancelled)
                        break;
                    IGraphicLayer layer = getGraphicLayer(pi.Layer);
                    if (layer == null)
                        continue;
                    List<PointZ> points = new List<PointZ>();
                    List<TinZ> tins = new List<TinZ>();
                    // With SelectedOnly, the host's selection is filtered to elements of this
                    // layer by name; otherwise every element in the layer is used.
                    IEnumerable<IGraphicElement> items = pi.SelectedOnly
                        ? editContainer.Graphics.GetSelectedElements().Where(sel => string.Compare(sel.Layer.Name, layer.Name, true) == 0)
                        : editContainer.Graphics.GetElementsInLayer(layer);

                    foreach (IGraphicElement el in items)
                    {
                        Geometry geo = el.AsGeometry();
                        // Only meshes and 3D points contribute; every other geometry type is
                        // ignored.
                        if (geo is TinZ tin)
                            tins.Add(tin);
                        else if (geo is PointZ pz)
                            points.Add(pz);
                    }
                    // At least three points are needed to triangulate; a layer with two loose
                    // points and no mesh ends up with no surface.
                    if (points.Count > 2)
                    {
                        MultiPointZ pnts = new MultiPointZ(points.ToArray());
                        TinZ t = TinZ.BuildFromPoints((Geometry)pnts, pnts.PlaneNormal());
                        tins.Add(t);
                    }
                    // One listed layer without surfaces stops the whole run. Items processed
                    // before it keep their new surfaces, but the chart is not redrawn.
                    if (tins.Count == 0)
                    {
                        MessageBox.Show("No surfaces could be constructed  - nothing to work with");
                        SetStatusText("No surfaces could be constructed  - nothing to work with");
                        Enable(true);
                        return;
                    }
                    else
                    {
                        // A fresh surface is merged from every mesh found, replacing whatever the
                        // item held before.
                        pi.Surface = new TinZ();
                        pi.Surface.MergWithList(tins);
                    }
                }

                showProfile();
                // Cancelled can have been set by a Cancel click processed during a DoEvents call.
                if (profile_job.Cancelled)
                {
                    SetStatusText("Processing cancelled");
                    Enable(true);
                }
                else
                    SetStatusText("Profile processing complete");
            }
            catch (Exception e)
            {
                MessageBox.Show("An error has occurred: " + e.Message);
                SetStatusText("An error has occurred");
                SetStatusText("An error has occurred: " + e.Message);
                Enable(true);
            }
            finally
            {
                // Runs on every path, including the early return, so the inputs and caption are
                // always restored.
                Enable(true);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Swap exchanges the spinner values only; the job picks them up at the next Calculate.
        /// </summary>
        private void resetClicked(object sender, EventArgs e)
        {
            swapPoints();
        }

        private void swapPoints()
        {
            decimal d = nudStartX.Value;
            nudStartX.Value = nudFinishX.Value;
            nudFinishX.Value = d;
            d = nudStartY.Value;
            nudStartY.Value = nudFinishY.Value;
            nudFinishY.Value = d;
            d = nudStartZ.Value;
            nudStartZ.Value = nudFinishZ.Value;
            nudFinishZ.Value = d;
        }

        private void InitializeGrid()
        {
        }
        /// <summary>
        /// Update paints the label immediately, and DoEvents processes pending messages, which is
        /// how Cancel clicks and other handlers get to run during a long calculation.
        /// </summary>
        public void SetStatusText(string text)
        {
            lblStatus.Text = text;
            lblStatus.Update();
            Application.DoEvents();
        }

        /// <summary>
        /// Unchecking turns point events off; checking registers pickPointAction and resets started
        /// so that the next pick becomes the start.
        /// </summary>
        private void onSelectPoints(object sender, EventArgs e)
        {
            if (!chkSelectPoints.Checked)
            {
                editContainer.Graphics.EnablePointEvents(String.Empty, null, null);
                SetStatusText(String.Empty);
                return;
            }
            editContainer.Graphics.EnablePointEvents("Select start of profile baseline",
                new PointEventDelegate(pickPointAction), null);
            started = false;
            SetStatusText("Select start of profile baseline");
        }

        /// <summary>
        /// Derived from the Swap button, whose enabled state is changed only by Enable.
        /// </summary>
        public bool Busy
        {
            get { return !btnReset.Enabled; }
        }

        /// <summary>
        /// Before the first Enable(false) the saved caption is null, so Enable(true) leaves the
        /// caption unchanged.
        /// </summary>
        public void Enable(bool enable)
        {
            if (enable)
            {
                if (saveProcessButtonText != null)
                    btnCalculate.Text = saveProcessButtonText;
            }
            else
            {
                saveProcessButtonText = btnCalculate.Text;
                btnCalculate.Text = "Cancel";
            }
            btnReset.Enabled = enable;
            chkSelectPoints.Enabled = enable;
            nudStartX.Enabled = enable;
            nudStartY.Enabled = enable;
            nudStartZ.Enabled = enable;
            nudFinishX.Enabled = enable;
            nudFinishY.Enabled = enable;
            nudFinishZ.Enabled = enable;
        }
        /// <summary>
        /// Win32 clipboard and enhanced-metafile functions used by PutEnhMetafileOnClipboard.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool OpenClipboard(IntPtr hWndNewOwner);
        [DllImport("user32.dll")]
        static extern bool EmptyClipboard();
        [DllImport("user32.dll")]
        static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
        [DllImport("user32.dll")]
        static extern bool CloseClipboard();
        [DllImport("gdi32.dll")]
        static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);
        [DllImport("gdi32.dll")]
        static extern bool DeleteEnhMetaFile(IntPtr hemo);

        /// <summary>
        /// Takes the metafile's native handle and copies it so that the clipboard receives a
        /// separate handle. It then opens and empties the clipboard and sets the copy in
        /// enhanced-metafile format. Returns true only if every step succeeds; the original handle
        /// is deleted, and the copy is left to the clipboard.
        /// </summary>
        public static bool PutEnhMetafileOnClipboard(IntPtr hWnd, System.Drawing.Imaging.Metafile mf)
        {
            bool bResult = false;
            IntPtr hEMF, hEMF2;
            hEMF = mf.GetHenhmetafile(); // invalidates mf
            if (!hEMF.Equals(new IntPtr(0)))
            {
                hEMF2 = CopyEnhMetaFile(hEMF, new IntPtr(0));
                if (!hEMF2.Equals(new IntPtr(0)))
                {
                    if (OpenClipboard(hWnd))
                    {
                        if (EmptyClipboard())
                        {
                            IntPtr hRes = SetClipboardData(14 /*CF_ENHMETAFILE*/, hEMF2);
                            // SetClipboardData returns the handle it was given when it succeeds,
                            // so comparing the two confirms the copy was placed.
                            bResult = hRes.Equals(hEMF2);
                        }
                        CloseClipboard();
                    }
                    if (!bResult)
                        DeleteEnhMetaFile(hEMF2);
                }
                DeleteEnhMetaFile(hEMF);
            }
            return bResult;
        }

        /// <summary>
        /// Copy menu handler: exports the chart as EMF into memory and reloads it as an Image, so
        /// that a Metafile handle can be taken for the clipboard.
        /// </summary>
        private void mnuChartSaveAsImage(object sender, EventArgs e)
        {
            if (memstream != null)
                memstream.Dispose();
            memstream = new MemoryStream();
            chart.ExportToImage(memstream, System.Drawing.Imaging.ImageFormat.Emf);
            memstream.Position = 0;
            Image i = Image.FromStream(memstream);
            PutEnhMetafileOnClipboard(this.Handle, i as System.Drawing.Imaging.Metafile);
            i.Dispose();
        }

        /// <summary>
        /// components owns the menus and printing objects created by the designer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the spinners use three decimal places, and the Pick, Swap, Calculate,
        /// Plot and Copy events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlSetup = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.grdResults = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colLayer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmbTabLayerColumn = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colSelectedOnly = new DevExpress.XtraGrid.Columns.GridColumn();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.nudFinishZ = new System.Windows.Forms.NumericUpDown();
            this.nudFinishY = new System.Windows.Forms.NumericUpDown();
            this.nudFinishX = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.chkSelectPoints = new System.Windows.Forms.CheckBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.nudStartZ = new System.Windows.Forms.NumericUpDown();
            this.nudStartY = new System.Windows.Forms.NumericUpDown();
            this.nudStartX = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.btnFitView = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.Label();
            this.mnuChartSaveOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuChartClip = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChartSaveImage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChartSaveXml = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChartCopyImage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuChartPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopyChartToClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.grpChart = new System.Windows.Forms.GroupBox();
            this.pnlSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTabLayerColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinishZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinishY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinishX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartX)).BeginInit();
            this.mnuChartSaveOptions.SuspendLayout();
            this.mnuChartPopup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlSetup
            // 
            this.pnlSetup.Controls.Add(this.label1);
            this.pnlSetup.Controls.Add(this.grdResults);
            this.pnlSetup.Controls.Add(this.label10);
            this.pnlSetup.Controls.Add(this.label11);
            this.pnlSetup.Controls.Add(this.nudFinishZ);
            this.pnlSetup.Controls.Add(this.nudFinishY);
            this.pnlSetup.Controls.Add(this.nudFinishX);
            this.pnlSetup.Controls.Add(this.label8);
            this.pnlSetup.Controls.Add(this.lblStatus);
            this.pnlSetup.Controls.Add(this.chkSelectPoints);
            this.pnlSetup.Controls.Add(this.btnReset);
            this.pnlSetup.Controls.Add(this.btnCalculate);
            this.pnlSetup.Controls.Add(this.label17);
            this.pnlSetup.Controls.Add(this.label18);
            this.pnlSetup.Controls.Add(this.nudStartZ);
            this.pnlSetup.Controls.Add(this.nudStartY);
            this.pnlSetup.Controls.Add(this.nudStartX);
            this.pnlSetup.Controls.Add(this.label21);
            this.pnlSetup.Controls.Add(this.btnFitView);
            this.pnlSetup.Controls.Add(this.lblCaption);
            this.pnlSetup.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSetup.Location = new System.Drawing.Point(0, 0);
            this.pnlSetup.Name = "pnlSetup";
            this.pnlSetup.Size = new System.Drawing.Size(535, 262);
            this.pnlSetup.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 110);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 39;
            this.label1.Text = "Layers";
            // 
            // grdResults
            // 
            this.grdResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdResults.Location = new System.Drawing.Point(70, 110);
            this.grdResults.MainView = this.gridView1;
            this.grdResults.Name = "grdResults";
            this.grdResults.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cmbTabLayerColumn});
            this.grdResults.Size = new System.Drawing.Size(451, 120);
            this.grdResults.TabIndex = 38;
            this.grdResults.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLayer,
            this.colSelectedOnly});
            this.gridView1.GridControl = this.grdResults;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colLayer
            // 
            this.colLayer.Caption = "Layer";
            this.colLayer.ColumnEdit = this.cmbTabLayerColumn;
            this.colLayer.FieldName = "Layer";
            this.colLayer.Name = "colLayer";
            this.colLayer.Visible = true;
            this.colLayer.VisibleIndex = 0;
            // 
            // cmbTabLayerColumn
            // 
            this.cmbTabLayerColumn.AutoHeight = false;
            this.cmbTabLayerColumn.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbTabLayerColumn.Name = "cmbTabLayerColumn";
            // 
            // colSelectedOnly
            // 
            this.colSelectedOnly.Caption = "Selected Only";
            this.colSelectedOnly.FieldName = "SelectedOnly";
            this.colSelectedOnly.Name = "colSelectedOnly";
            this.colSelectedOnly.Visible = true;
            this.colSelectedOnly.VisibleIndex = 1;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(229, 81);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(17, 13);
            this.label10.TabIndex = 36;
            this.label10.Text = "Z:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(229, 55);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(17, 13);
            this.label11.TabIndex = 34;
            this.label11.Text = "Y:";
            // 
            // nudFinishZ
            // 
            this.nudFinishZ.DecimalPlaces = 3;
            this.nudFinishZ.Location = new System.Drawing.Point(250, 79);
            this.nudFinishZ.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.nudFinishZ.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.nudFinishZ.Name = "nudFinishZ";
            this.nudFinishZ.Size = new System.Drawing.Size(120, 20);
            this.nudFinishZ.TabIndex = 37;
            this.nudFinishZ.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudFinishY
            // 
            this.nudFinishY.DecimalPlaces = 3;
            this.nudFinishY.Location = new System.Drawing.Point(250, 53);
            this.nudFinishY.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.nudFinishY.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.nudFinishY.Name = "nudFinishY";
            this.nudFinishY.Size = new System.Drawing.Size(120, 20);
            this.nudFinishY.TabIndex = 35;
            // 
            // nudFinishX
            // 
            this.nudFinishX.DecimalPlaces = 3;
            this.nudFinishX.Location = new System.Drawing.Point(250, 27);
            this.nudFinishX.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.nudFinishX.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.nudFinishX.Name = "nudFinishX";
            this.nudFinishX.Size = new System.Drawing.Size(120, 20);
            this.nudFinishX.TabIndex = 33;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(211, 29);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(33, 13);
            this.label8.TabIndex = 32;
            this.label8.Text = "Finish";
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(4, 236);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(323, 23);
            this.lblStatus.TabIndex = 29;
            this.lblStatus.Text = "Pick two points from Surveys";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkSelectPoints
            // 
            this.chkSelectPoints.AutoSize = true;
            this.chkSelectPoints.Location = new System.Drawing.Point(382, 30);
            this.chkSelectPoints.Name = "chkSelectPoints";
            this.chkSelectPoints.Size = new System.Drawing.Size(47, 17);
            this.chkSelectPoints.TabIndex = 15;
            this.chkSelectPoints.Text = "Pick";
            this.chkSelectPoints.UseVisualStyleBackColor = true;
            this.chkSelectPoints.CheckedChanged += new System.EventHandler(this.onSelectPoints);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(382, 52);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(49, 23);
            this.btnReset.TabIndex = 16;
            this.btnReset.Text = "Swap";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.resetClicked);
            // 
            // btnCalculate
            // 
            this.btnCalculate.Location = new System.Drawing.Point(333, 236);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(75, 23);
            this.btnCalculate.TabIndex = 30;
            this.btnCalculate.Text = "Calculate";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.finishClicked);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(49, 81);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(17, 13);
            this.label17.TabIndex = 5;
            this.label17.Text = "Z:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(49, 55);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(17, 13);
            this.label18.TabIndex = 3;
            this.label18.Text = "Y:";
            // 
            // nudStartZ
            // 
            this.nudStartZ.DecimalPlaces = 3;
            this.nudStartZ.Location = new System.Drawing.Point(70, 79);
            this.nudStartZ.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.nudStartZ.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.nudStartZ.Name = "nudStartZ";
            this.nudStartZ.Size = new System.Drawing.Size(120, 20);
            this.nudStartZ.TabIndex = 6;
            this.nudStartZ.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nudStartY
            // 
            this.nudStartY.DecimalPlaces = 3;
            this.nudStartY.Location = new System.Drawing.Point(70, 53);
            this.nudStartY.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.nudStartY.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.nudStartY.Name = "nudStartY";
            this.nudStartY.Size = new System.Drawing.Size(120, 20);
            this.nudStartY.TabIndex = 4;
            // 
            // nudStartX
            // 
            this.nudStartX.DecimalPlaces = 3;
            this.nudStartX.Location = new System.Drawing.Point(70, 27);
            this.nudStartX.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.nudStartX.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.nudStartX.Name = "nudStartX";
            this.nudStartX.Size = new System.Drawing.Size(120, 20);
            this.nudStartX.TabIndex = 2;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(21, 29);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(43, 13);
            this.label21.TabIndex = 1;
            this.label21.Text = "Baseline";
            // 
            // btnFitView
            // 
            this.btnFitView.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.View16;
            this.btnFitView.Location = new System.Drawing.Point(409, 236);
            this.btnFitView.Name = "btnFitView";
            this.btnFitView.Size = new System.Drawing.Size(66, 23);
            this.btnFitView.TabIndex = 31;
            this.btnFitView.Text = "Plot";
            this.btnFitView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFitView.UseVisualStyleBackColor = true;
            this.btnFitView.Click += new System.EventHandler(this.OnGraphicsClick);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(3, 7);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(49, 13);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "Baseline";
            // 
            // mnuChartSaveOptions
            // 
            this.mnuChartSaveOptions.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.mnuChartSaveOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuChartClip,
            this.mnuChartSaveImage,
            this.mnuChartSaveXml,
            this.mnuChartCopyImage});
            this.mnuChartSaveOptions.Name = "mnuChartSaveOptions";
            this.mnuChartSaveOptions.Size = new System.Drawing.Size(206, 188);
            // 
            // mnuChartClip
            // 
            this.mnuChartClip.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Copy24;
            this.mnuChartClip.Name = "mnuChartClip";
            this.mnuChartClip.Size = new System.Drawing.Size(205, 46);
            this.mnuChartClip.Text = "Copy surface to &clipboard";
            // 
            // mnuChartSaveImage
            // 
            this.mnuChartSaveImage.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Image04;
            this.mnuChartSaveImage.Name = "mnuChartSaveImage";
            this.mnuChartSaveImage.Size = new System.Drawing.Size(205, 46);
            this.mnuChartSaveImage.Text = "Save surface as image &file";
            // 
            // mnuChartSaveXml
            // 
            this.mnuChartSaveXml.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.XML03;
            this.mnuChartSaveXml.Name = "mnuChartSaveXml";
            this.mnuChartSaveXml.Size = new System.Drawing.Size(205, 46);
            this.mnuChartSaveXml.Text = "Save surface as &XML file";
            // 
            // mnuChartCopyImage
            // 
            this.mnuChartCopyImage.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Copy24;
            this.mnuChartCopyImage.Name = "mnuChartCopyImage";
            this.mnuChartCopyImage.Size = new System.Drawing.Size(205, 46);
            this.mnuChartCopyImage.Text = "Copy surface as &image";
            // 
            // mnuChartPopup
            // 
            this.mnuChartPopup.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.mnuChartPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopyChartToClipboard});
            this.mnuChartPopup.Name = "mnuChartPopup";
            this.mnuChartPopup.Size = new System.Drawing.Size(127, 50);
            // 
            // mnuCopyChartToClipboard
            // 
            this.mnuCopyChartToClipboard.Image = global::BrireLix.Survey.MineModeller.Properties.Resources.Copy24;
            this.mnuCopyChartToClipboard.Name = "mnuCopyChartToClipboard";
            this.mnuCopyChartToClipboard.Size = new System.Drawing.Size(126, 46);
            this.mnuCopyChartToClipboard.Text = "Copy";
            this.mnuCopyChartToClipboard.Click += new System.EventHandler(this.mnuChartSaveAsImage);
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            // 
            // grpChart
            // 
            this.grpChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpChart.Location = new System.Drawing.Point(0, 268);
            this.grpChart.Name = "grpChart";
            this.grpChart.Size = new System.Drawing.Size(532, 237);
            this.grpChart.TabIndex = 2;
            this.grpChart.TabStop = false;
            this.grpChart.Text = "Calculate";
            // 
            // ucProfiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpChart);
            this.Controls.Add(this.pnlSetup);
            this.Name = "ucProfiles";
            this.Size = new System.Drawing.Size(535, 508);
            this.pnlSetup.ResumeLayout(false);
            this.pnlSetup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTabLayerColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinishZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinishY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFinishX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartX)).EndInit();
            this.mnuChartSaveOptions.ResumeLayout(false);
            this.mnuChartPopup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            this.ResumeLayout(false);

        }
	}
}
