/*
 * Lets the user choose a start and end point in 3D, either by typing them into spinners or by
 * picking two points in the graphics view, and list layers whose surfaces are profiled along that
 * line. Running the job collects each listed layer's TIN surfaces and points (selected elements
 * only, or the whole layer) into one merged surface per profile item, then rebuilds a chart with
 * one distance-versus-Z line per item. The grid and chart are bound to the ProfileJob in m_job,
 * and the spinners are copied into it only by UpdateJob when a run starts. SetContainer must be
 * called before running or picking, because those steps read the edit container's graphics and
 * application name. The chart can be printed or copied to the clipboard as an enhanced metafile.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DevExpress.XtraCharts;
using BrireLix.Spatial;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;

namespace BrireLix.Survey.MineModeller {
    public partial class ucProfiles : System.Windows.Forms.UserControl, IEditorDocument {
        private IEditContainer m_editContainer = null;
        /// <summary>
        /// False until the first point of a two-point pick arrives; it tells
        /// GraphicsPointGeneratedHandler whether the next pick is the start or the end.
        /// </summary>
        private bool m_FirstPick = false;
        /// <summary>
        /// Recreated by every BuildScreen call, so code that uses it must fetch the current
        /// instance rather than keep an old reference.
        /// </summary>
        private ChartControl chartControl;
        /// <summary>
        /// Holds the Run button's caption while a run shows "Cancel"; null until Enable(false) is
        /// first called.
        /// </summary>
        private string sCancelledText;
        /// <summary>
        /// Kept as a field because an image loaded with Image.FromStream needs its stream to stay
        /// open; the previous stream is disposed on the next export.
        /// </summary>
        private MemoryStream memoryStream;
        
        private ProfileJob m_job = new ProfileJob();
        public ucProfiles() {
            InitializeComponent();
            AssignDataSource();
        }

        #region IEditorDocument Members

        public bool Close() {
            return true;
        }

        public bool Save() {
            return true;
        }

        public bool CanClose() {
            return true;
        }

        public void Print() {
            // The component is rebound on every print because BuildScreen replaces the chart
            // control.
            printableComponentLink1.Component = chartControl;
            printableComponentLink1.CreateDocument();
            printableComponentLink1.ShowRibbonPreviewDialog();
        }

        
        /// <summary>
        /// The designer wires this to the Close button's Click; it clears the container's current
        /// editor and does nothing before SetContainer is called.
        /// </summary>
        private void ucSurfaceChange_Enter(object sender, EventArgs e) {
            if (m_editContainer != null)
                m_editContainer.SetCurrentEditor(null);
        }

        public void SetContainer(IEditContainer ic) {
            m_editContainer = ic;
            // The stored container is also used later by point picking, layer lookup and the Run
            // button's error messages.
            IEditContainerFunctions.InitJob( m_job, m_editContainer);            
        }
        #endregion

        private void GraphicsPointGeneratedHandler(IGraphics graphics, PointEventArgs e) {
            SPoint3D point = new SPoint3D(e.X,e.Y,e.Z);
            
            // Picks are ignored unless the Points box is ticked. The first pick becomes Start and
            // re-arms point events with the end prompt; the second becomes End, and unticking the
            // box fires checkPoints_CheckedChanged, which turns point events off.
            if(chkPoints.Checked) {
                if(!m_FirstPick) {
                    m_FirstPick = true;
                    m_job.Start = point;
                    m_editContainer.Graphics.EnablePointEvents("Select end point", GraphicsPointGeneratedHandler, null);
                    SetStatusText("Select end point");
                    AssignPicks();
                } else {
                    m_job.End = point;
                    AssignEnds();
                    chkPoints.Checked = false;
                }
            }
            
        }

        

        public void SetLayers( IGraphics graphics) {
            // Fills the grid's Layer drop-down with the layer names in layer order, replacing any
            // earlier list.
            cbLayers.Items.Clear();
            for(int i = 0; i < graphics.Layers.Count; i++ )
                cbLayers.Items.Add(graphics.Layers[i].Name);
        }


        public ProfileJob Job {
            get { return m_job; }
            // Replacing the job rebinds the grid, the spinners and the chart to the new instance.
            set {
                m_job = value;
                AssignDataSource();
            }
        }
        /// <summary>
        /// Used by the constructor and the Job setter to show a job's profiles, end points and
        /// chart together.
        /// </summary>
        private void AssignDataSource() {
            profileGridControl.DataSource = m_job.Profiles;
            AssignPicks();
            AssignEnds();
            BuildScreen();
        }

        private void AssignEnds() {
            // A coordinate outside the spinner's Minimum and Maximum makes the NumericUpDown Value
            // setter throw.
            eXmax.Value = (decimal)m_job.End.X;
            eXmay.Value = (decimal)m_job.End.Y;
            eXmaz.Value = (decimal)m_job.End.Z;
        }

        private void AssignPicks() {
            eXmix.Value = (decimal)m_job.Start.X;
            eXmiy.Value = (decimal)m_job.Start.Y;
            eXmiz.Value = (decimal)m_job.Start.Z;
        }

        private void UpdateJob() {
            // The only place where spinner values reach the job, so edits and swaps take effect
            // when RunJob starts.
            m_job.Start = new SPoint3D((double)eXmix.Value, (double)eXmiy.Value, (double)eXmiz.Value);
            m_job.End = new SPoint3D((double)eXmax.Value, (double)eXmay.Value, (double)eXmaz.Value);
        }
        private void BuildScreen()
        {
            // The old chart is disposed and panel2 emptied so that only one chart is ever hosted
            // there.
            if (chartControl != null)
                chartControl.Dispose();
            this.panel2.Controls.Clear();
            chartControl = new DevExpress.XtraCharts.ChartControl();
            chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            chartControl.ContextMenuStrip = contextMenu2;
            // Each profile item becomes one scatter-line series named after its layer, with
            // DistFromStart on the numeric X axis and Z as the value, read by member name from the
            // SPoint2D list that Profile returns for the current Start and End.
            foreach (ProfileJob.ProfileItem pi in m_job.Profiles) {
                Series series = new Series(pi.Layer, ViewType.ScatterLine);
                IList<SPoint2D> points = pi.Profile(m_job.Start, m_job.End);
                series.ValueDataMembers.AddRange(new string[] { "Z" });
                series.ArgumentDataMember = "DistFromStart";
                series.ArgumentScaleType = ScaleType.Numerical;
                series.DataSource = points;
                chartControl.Series.Add(series);
            }
            {
                // Both axes are fixed to the job's profile bounds with 1 added to the upper limit;
                // for example, bounds from X 0 to 250 give an X range of 0 to 251.
                BoundingBox2D bound = m_job.ProfileBounds();
                XYDiagram diagram = chartControl.Diagram as XYDiagram;
                if(diagram != null) {

                    diagram.EnableAxisXScrolling = true;
                    diagram.EnableAxisXZooming = true;
                    diagram.EnableAxisYScrolling = true;
                    diagram.EnableAxisYZooming = true;
                    diagram.AxisX.Visibility = DevExpress.Utils.DefaultBoolean.True;
                    diagram.AxisX.WholeRange.Auto = false;
                    diagram.AxisY.WholeRange.Auto = false;
                    // Each min/max pair is tried in both orders with errors swallowed, so the
                    // range is applied whichever order the axis accepts given its previous limits.
                    try {
                        diagram.AxisX.WholeRange.MinValue = bound.Lower.X;
                        diagram.AxisX.WholeRange.MaxValue = bound.Upper.X + 1;
                    } catch {
                    }
                    try {
                        diagram.AxisX.WholeRange.MaxValue = bound.Upper.X + 1;
                        diagram.AxisX.WholeRange.MinValue = bound.Lower.X;
                    } catch {
                    }

                    try {
                        diagram.AxisY.WholeRange.MinValue = bound.Lower.Y;
                        diagram.AxisY.WholeRange.MaxValue = bound.Upper.Y + 1;
                    } catch {
                    }
                    try {
                        diagram.AxisY.WholeRange.MaxValue = bound.Upper.Y + 1;
                        diagram.AxisY.WholeRange.MinValue = bound.Lower.Y;
                    } catch {
                    }
                }
                this.panel2.Controls.Add(chartControl);
                chartControl.RefreshData();
            }
        }

        private void buttonRun_Click(object sender, EventArgs e) {
            // The empty check comes first, so with no profiles the button neither starts nor
            // cancels. While a run is active Enable has set the caption to "Cancel", and a click
            // then only raises the flag that the run loop checks.
            if(m_job.Profiles.Count == 0) {
                System.Windows.Forms.MessageBox.Show("No profiles defined", m_editContainer.AppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            if(buttonRun.Text == "Cancel") {
                m_job.Cancelled = true;
                return;
            }
            m_job.Cancelled = false;
            RunJob();
        }

        private IGraphicLayer LayerByName(string name) {
            for(int i = 0; i < m_editContainer.Graphics.Layers.Count; i++) {
                IGraphicLayer layer = m_editContainer.Graphics.Layers[i];
                // Names are compared case-insensitively and the first matching layer wins; null
                // means no layer has that name.
                if(string.Compare(layer.Name, name, true) == 0) {
                    return layer;
                }
            }
            return null;
        }

        private void RunJob() {
            UpdateJob();
            // Removing the handler before adding it keeps it subscribed only once across repeated
            // runs.
            m_job.NotifyProgress -= this.SetStatusText;
            m_job.NotifyProgress += this.SetStatusText;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            SetStatusText("Running profiles...");
            try {
                Enable(false);
                foreach(ProfileJob.ProfileItem pi in m_job.Profiles) {
                    // Pumping messages here lets a click on the Cancel button be handled between
                    // profile items.
                    System.Windows.Forms.Application.DoEvents();
                    if(m_job.Cancelled)
                        break;
                    IGraphicLayer layer = LayerByName(pi.Layer);
                    if(layer != null) {
                        List<PointZ> lPoints = new List<PointZ>();
                        List<TinZ> lSurfaces = new List<TinZ>();
                        // Selected-only items take selected elements whose layer name matches;
                        // other items take every element in the layer. Only TinZ and PointZ
                        // geometries are kept.
                        if(pi.SelectedOnly) {
                            foreach(IGraphicElement element in m_editContainer.Graphics.GetSelectedElements()) {
                                if(string.Compare(element.Layer.Name, layer.Name, true) == 0) {
                                    Geometry geom = element.AsGeometry();
                                    if(geom is TinZ) {
                                        lSurfaces.Add(geom as TinZ);
                                    } else if(geom is PointZ) {
                                        lPoints.Add(geom as PointZ);
                                    }
                                }
                            }
                        } else {
                            foreach(IGraphicElement element in m_editContainer.Graphics.GetElementsInLayer(layer)) {
                                Geometry geom = element.AsGeometry();
                                if(geom is TinZ) {
                                    lSurfaces.Add(geom as TinZ);
                                } else if(geom is PointZ) {
                                    lPoints.Add(geom as PointZ);
                                }
                            }

                        }
                        // More than two loose points are triangulated into one extra TIN, using
                        // the plane normal of the point set.
                        if(lPoints.Count > 2) {
                            MultiPointZ mp = new MultiPointZ(lPoints.ToArray());
                            TinZ tin = TinZ.BuildFromPoints(mp, mp.PlaneNormal());
                            lSurfaces.Add(tin);
                        }
                        // One layer with no usable data stops the whole run, so items after it are
                        // not processed and the chart is not rebuilt.
                        if(lSurfaces.Count == 0) {
                            System.Windows.Forms.MessageBox.Show("No data selected");
                            this.SetStatusText("No data selected");
                            this.Enable(true);
                            return;
                        }
                        // Each item gets a fresh surface merged from all collected TINs, replacing
                        // any surface from an earlier run.
                        pi.Surface = new TinZ();
                        pi.Surface.MergWithList(lSurfaces);
                    }
                }
                BuildScreen();
                if(m_job.Cancelled) {
                    SetStatusText("**** Cancelled ****");
                    this.Enable(true);
                } else {
                    SetStatusText("Completed");
                }
            } catch(Exception e) {
                System.Windows.Forms.MessageBox.Show("An error occurred:\n" + e.Message);
                this.SetStatusText("An error occured");
                this.SetStatusText("An error occurred:\n" + e.Message);
                this.Enable(true);
            } finally {
                // Runs on every exit path, including the early return for missing data, so the
                // controls and the Run caption are always restored.
                Enable(true);
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private void buttonSwap_Click(object sender, EventArgs e) {
            SwapPoints();
        }

        private void SwapPoints() {
            // Swaps only the spinner values; the job sees the swap when the next run calls
            // UpdateJob.
            decimal dx = eXmix.Value;
            eXmix.Value = eXmax.Value;
            eXmax.Value = dx;
            decimal dy = eXmiy.Value;
            eXmiy.Value = eXmay.Value;
            eXmay.Value = dy;
            decimal dz = eXmiz.Value;
            eXmiz.Value = eXmaz.Value;
            eXmaz.Value = dz;

        }

        #region IEditorN Members

        public void SetStatusText(string text) {
            lblStatus.Text = text;
            // Update repaints the label at once, because this is called while a run blocks the UI
            // thread.
            lblStatus.Update();
            // flush out pending events
            System.Windows.Forms.Application.DoEvents();
        }

        #endregion

        private void checkPoints_CheckedChanged(object sender, EventArgs e) {
            // Unticking disarms point picking and clears the status. Ticking arms it with the
            // start prompt and resets m_FirstPick, so the next pick is always taken as the start.
            if(!chkPoints.Checked) {
                m_editContainer.Graphics.EnablePointEvents("", null, null);
                SetStatusText("");
                return;
            }
            m_editContainer.Graphics.EnablePointEvents("Select start point", GraphicsPointGeneratedHandler, null);
            m_FirstPick = false;
            SetStatusText("Select start point");

        }
        public bool Busy {
            // Enable toggles buttonSwap together with the inputs, so a disabled Swap button means
            // a run is in progress.
            get { return !buttonSwap.Enabled; }
        }

        public void Enable(bool enable) {
            if (enable) {
                if (sCancelledText != null)
                    buttonRun.Text = sCancelledText;
            } else {
                // The caption is saved before being replaced, so Enable(true) can restore it;
                // enabling before any disable leaves the caption unchanged.
                sCancelledText = buttonRun.Text;
                buttonRun.Text = "Cancel";
                    
            }
            buttonSwap.Enabled = enable;
            chkPoints.Enabled = enable;
            eXmix.Enabled = enable;
            eXmiy.Enabled = enable;
            eXmiz.Enabled = enable;
            eXmax.Enabled = enable;
            eXmay.Enabled = enable;
            eXmaz.Enabled = enable;

        }

        #region Methods 
        // Copies the enhanced metafile on the clipboard in hWnd
        [DllImport("user32.dll")]
        static extern bool OpenClipboard(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool EmptyClipboard();
        [DllImport("user32.dll")]
        static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
        [DllImport("user32.dll")]
        static extern bool CloseClipboard();
        [DllImport("gdi32.dll")]
        static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);
        [DllImport("gdi32.dll")]
        static extern bool DeleteEnhMetaFile(IntPtr hemf);
        #endregion

        public static bool PutEnhMetafileOnClipboard(IntPtr hWnd, System.Drawing.Imaging.Metafile mf) {
            bool bResult = false;
            IntPtr hEMF, hEMF2;
            // The metafile object can no longer be used after its handle is taken, so the handle
            // is copied and the copy is what goes on the clipboard.
            hEMF = (mf.GetHenhmetafile()); // invalidates mf
            if (!hEMF.Equals(new IntPtr(0))) {
                hEMF2 = CopyEnhMetaFile(hEMF, new IntPtr(0));
                if (!hEMF2.Equals(new IntPtr(0))) {
                    if (OpenClipboard(hWnd)) {
                        if (EmptyClipboard()) {
                            // Returns true only when the clipboard accepted hEMF2; on failure
                            // hEMF2 is deleted below.
                            IntPtr hRes = SetClipboardData(14 /*CF_ENHMETAFILE*/, hEMF2);
                            bResult = hRes.Equals(hEMF2);
                        }
                        CloseClipboard();
                    }
                    if (!bResult)
                        DeleteEnhMetaFile(hEMF2);
                }
                // The original handle is always deleted; the copy is kept only when the clipboard
                // has taken it.
                DeleteEnhMetaFile(hEMF);
            }
            return bResult;
        }
        private void exportToPictureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (memoryStream != null)
                memoryStream.Dispose();
            // The chart is exported as EMF into memory and read back as a Metafile for the
            // clipboard, and the stream is rewound first so that reading starts at its beginning.
            memoryStream = new MemoryStream();
            chartControl.ExportToImage(memoryStream, ImageFormat.Emf);
            memoryStream.Position = 0;
            System.Drawing.Image image = System.Drawing.Image.FromStream(memoryStream);
            PutEnhMetafileOnClipboard(this.Handle, image as System.Drawing.Imaging.Metafile);
            image.Dispose();
        }

        
    }
}
