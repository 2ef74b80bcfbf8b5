/*
 * A drape dialog that projects highlighted geometries onto a surface on a background task and
 * reports progress from the UI thread. In normal mode the listed TinZ items are merged into one
 * surface, and highlighted geometries are either draped into new objects or replaced in their own
 * layers. In viewplane mode each target is projected through a transform built from the active
 * scene's view vectors instead. btnOk_Click starts a run or cancels the running one. currentTask
 * marks a run in progress, count and current feed the timer's progress bar, and each worker
 * re-enables the form on the UI thread when it finishes.
 */
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;

namespace BrireLix.Spatial.Controls
{
    public partial class frmDrape : Form
    {
        private SceneManager manager;
        /// <summary>
        /// Backing field for DrapeViewplane; btnOk_Click reads it to choose between Run and
        /// RunViewplane.
        /// </summary>
        bool drapeViewplane = false;

        public frmDrape()
        {
            InitializeComponent();
            // Starts on the first method, "Vertical Project", so Run always sees a valid
            // SelectedIndex.
            cmbDrapeMethod.SelectedIndex = 0;
        }

        public bool DrapeViewplane 
        { 
            get { return drapeViewplane; }
            set 
            { 
                drapeViewplane = value;
                if (drapeViewplane)
                {
                    cmbDrapeMethod.SelectedIndex = 1;
                    cmbDrapeMethod.Enabled = false;
                    geometryCollection1.Visible = false;
                    btnOk.Visible = false;
                    btnCancel.Visible = false;
                    lblSelectionSet.Visible = false;
                }
                else
                {
                    cmbDrapeMethod.Enabled = true;
                    geometryCollection1.Visible = true;
                    btnOk.Visible = true;
                    btnCancel.Visible = true;
                    lblSelectionSet.Visible = true;
                }
            }
        }
        public SceneManager Manager
        {
            get { return manager; }
            // The geometry list gets the same SceneManager so its items come from the same scene
            // this form drapes into.
            set { manager = value; 
                geometryCollection1.Manager = value; }
        }
        
        /// <summary>
        /// Write-only; it only passes the layer tree on to the geometry list.
        /// </summary>
        public ucLayerSet LayerControl 
        {
            set
            {
                geometryCollection1.TreeLayerControl = value;
            }        
        }
        /// <summary>
        /// Non-null while a worker is running; btnOk_Click uses this to decide between starting and
        /// cancelling. Each worker clears it in its finally block.
        /// </summary>
        private Task currentTask = null;
        /// <summary>
        /// Replaced at each start; btnOk_Click and FormClosing cancel it, and each iteration of the
        /// parallel loop polls its token.
        /// </summary>
        private CancellationTokenSource cts1;
        /// <summary>
        /// Set when a user close was refused during a run; the worker's finally block then closes
        /// the form once it has finished.
        /// </summary>
        private bool closePending;
        private TaskFactory factory1 = new TaskFactory();
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private ucGeometryCollection geometryCollection1;
        private ToolTip toolTip1;
        private ComboBox cmbDrapeMethod;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private Label lblSelectionSet;
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Progress shared by the worker threads and timer_Tick: current is bumped with
        /// Interlocked, and count holds the target total.
        /// </summary>
        private long current;
        /// <summary>
        /// Starts at 1 so timer_Tick divides by a non-zero value before any run has set it.
        /// </summary>
        private long count = 1;

        private void geometryCollection1_Finished(object sender, EventArgs e)
        {
            geometryCollection1.ClearGeometries();
        }

        /// <summary>
        /// Starts from an empty box and unions in each listed geometry's bounds, so with no items
        /// the box stays empty.
        /// </summary>
        private BoundingBox BoundInput()
        {
            BoundingBox result = new BoundingBox();
            result.Empty = true;
            foreach (Geometry geom in geometryCollection1.Items)
                result.UnionWithBox(geom.Bounds());
            return result;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // A running task turns the same click into a cancel request instead of a second run.
            if (currentTask == null)
            {
                if (!drapeViewplane)
                    Run();
                else
                    RunViewplane();
            }
            else
                cts1.Cancel();
        }
        
        /// <summary>
        /// Prepares on the UI thread and hands the heavy work to a task. Every early return passes
        /// through the finally block, which re-enables the form only when no task was started.
        /// </summary>
        private void Run()
        {
            TinZ targetTinZ;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                
                SetStatus("Preparing data...");
                targetTinZ = new TinZ();
                // Cast requires every listed item to be a TinZ; any other item throws, and the
                // catch shows the error in the status bar.
                targetTinZ.MergWithList(new List<TinZ>(geometryCollection1.Items.Cast<TinZ>()));
                
                BoundInput();
               
                if (targetTinZ.Facets.Count == 0)
                {
                    MessageBox.Show("Nothing to act upon");
                    return;
                }

                SetStatus("Running Drape...");
                Enable(false);
                // Index 0 builds new Drape objects into the new-object layer. Any other index
                // replaces highlighted editable 2D geometries in their own layers.
                if (cmbDrapeMethod.SelectedIndex == 0)
                {
                    // The new drapes are added to NewObjectlayer, so a missing layer or one that
                    // forbids graphic editing stops the run.
                    if (Manager.NewObjectlayer == null || !Manager.NewObjectlayer.AllowGraphicEditing)
                    {
                        MessageBox.Show("Nothing to act upon");
                        return;
                    }
                    List<Geometry> drapes = new List<Geometry>(Manager.HighlightedGeometries().Where(g => g is Drape));
                    if (drapes.Count == 0)
                    {
                        MessageBox.Show("No drapes highlighted for drape update");
                        return;
                    }
                    cts1 = new CancellationTokenSource();
                    currentTask = factory1.StartNew(() => CacluateDrape(targetTinZ, drapes, cts1.Token));
                }
                else
                {
                    List<Geometry> target = new List<Geometry>(Manager.HighlightedEditableGeometries().Where(g => g is Geometry2D));
                    if (target.Count == 0)
                    {
                        MessageBox.Show("No target highlighted for drape update");
                        return;
                    }
                    // The "Before" undo state is stored on the UI thread before the task replaces
                    // the geometries.
                    Manager.SetUndoRows(UndoItem.State.Before, target, "Drape Changed");

                    cts1 = new CancellationTokenSource();
                    currentTask = factory1.StartNew(() => CalculateDrapedLayer(targetTinZ, target, cts1.Token));
                }
            }
            catch (Exception ex)
            {
                SetStatus("Error in drape: " + ex.Message);
            }
            finally
            {
                if (currentTask == null)
                    Enable(true);
            }
        }

        /// <summary>
        /// Builds a rotation from the active scene's view axes and passes it to the viewplane
        /// worker; no surface or geometry list is needed.
        /// </summary>
        private void RunViewplane()
        {
            Vector normal = Manager.ActiveScene.ViewZVector;
            AffineTransform tX = new AffineTransform(manager.ActiveScene.ViewXVector, manager.ActiveScene.ViewYVector, manager.ActiveScene.ViewZVector);
            AffineTransform mirror = new AffineTransform();
            // Only the first two diagonal entries of the mirror are set before it is multiplied
            // onto the view transform.
            mirror.Rows[0].X = 1.0;
            mirror.Rows[1].Y = 1.0;
            tX = mirror * tX;
            // The offset is the scene center minus its transformed position, so the transform is
            // anchored at the scene center.
            tX.Offset = manager.ActiveScene.Center - tX.Apply(manager.ActiveScene.Center);

            List<Geometry> target = new List<Geometry>(Manager.HighlightedEditableGeometries().Where(g => g is Geometry2D));
            if (target.Count == 0)
            {
                MessageBox.Show("No target highlighted for drape update");
                return;
            }
            Manager.SetUndoRows(UndoItem.State.Before, target, "Drape Changed");
            Enable(false);
            cts1 = new CancellationTokenSource();
            currentTask = factory1.StartNew(() => CalculateDrapedLayerViewplane(tX, target, cts1.Token));
        }

        /// <summary>
        /// Replaces each target in its own layer with its drape onto targetTin along the view Z
        /// vector.
        /// </summary>
        private void CalculateDrapedLayer(TinZ targetTin, List<Geometry> geometries, CancellationToken ct)
        {
            try
            {
                count = geometries.Count;
                current = 0;
                Parallel.For(0, geometries.Count, (i, loopState) =>
                {
                    // Cancellation is checked once per geometry; Stop prevents further iterations
                    // from starting, but geometries already replaced stay replaced.
                    if (ct.IsCancellationRequested || loopState.ShouldExitCurrentIteration)
                    {
                        loopState.Stop();
                        return;
                    }
                    Layer layer = Layer.FromObject(geometries[i].Tag);
                    Geometry drape = targetTin.Drape(geometries[i], Manager.ActiveScene.ViewZVector);
                    // Several geometries can belong to the same layer, so each replacement locks
                    // that layer object.
                    lock (layer)
                    {
                        layer.ReplaceGeometry(geometries[i], drape);
                    }
                    Interlocked.Increment(ref current);
                });
                // Runs on a worker thread, so status updates are marshalled with BeginInvoke.
                BeginInvoke(new Action(() => SetStatus("Completed, draped " + current.ToString() + " features")));
            }
            catch (Exception ex)
            {
                BeginInvoke(new Action(() =>
                {
                    // Parallel.For wraps failures in an AggregateException; only the first inner
                    // message is shown.
                    string message = ex is AggregateException ? ((AggregateException)ex).InnerExceptions[0].Message : ex.Message;
                    MessageBox.Show("Error in drape: " + message);
                    SetStatus("Error in drape: " + message);
                }));
            }
            finally
            {
                currentTask = null;
                // Clearing currentTask first lets a later click start a new run once Enable(true)
                // has run.
                BeginInvoke(new Action(() => { Enable(true); if (closePending) Close(); }));
            }
        }

        /// <summary>
        /// Adds a new drape for each highlighted Drape object to the new-object layer and records
        /// them all as one "After" undo step.
        /// </summary>
        private void CacluateDrape(TinZ targetTin, List<Geometry> target, CancellationToken ct)
        {
            try
            {
                count = target.Count;
                current = 0;
                List<Geometry> newGeometries = new List<Geometry>();
                Parallel.For(0, target.Count, (i, loopState) =>
                {
                    if (ct.IsCancellationRequested || loopState.ShouldExitCurrentIteration)
                    {
                        loopState.Stop();
                        return;
                    }
                    Geometry drape = targetTin.Drape(target[i], Manager.ActiveScene.ViewZVector);
                    // The list is shared across iterations, so adds are locked; its order follows
                    // completion, not the input order.
                    lock (newGeometries)
                    {
                        newGeometries.Add(drape);
                    }
                    lock (Manager.NewObjectlayer)
                    {
                        Manager.NewObjectlayer.AddGeometry(drape);
                    }
                    Interlocked.Increment(ref current);
                });
                BeginInvoke(new Action(() =>
                {
                    // Runs on the UI thread only after the loop ends, so the undo step holds every
                    // drape created before cancellation or failure.
                    Manager.SetUndoRows(UndoItem.State.After, newGeometries, "Drape created");
                    SetStatus("Completed, draped " + current.ToString() + " features");
                }));
            }
            catch (Exception ex)
            {
                BeginInvoke(new Action(() =>
                {
                    string message = ex is AggregateException ? ((AggregateException)ex).InnerExceptions[0].Message : ex.Message;
                    MessageBox.Show("Error in drape: " + message);
                    SetStatus("Error in drape: " + message);
                }));
            }
            finally
            {
                currentTask = null;
                BeginInvoke(new Action(() => { Enable(true); if (closePending) Close(); }));
            }
        }

        private void SetStatus(string text)
        {
            toolStripStatusLabel1.Text = text;
            // DoEvents lets the label repaint while Run is still busy on the UI thread.
            Application.DoEvents();
        }

        public void Enable(bool enable)
        {
            btnCancel.Enabled = enable;
            btnOk.Enabled = enable;
            // While running, simpleButton1 reads "Cancel", and its click reaches btnOk_Click,
            // which cancels the task.
            simpleButton1.Text = enable ? "Close" : "Cancel";
            cmbDrapeMethod.Enabled = enable;
            toolStripProgressBar1.Visible = !enable;
            // The timer polls progress only while the controls are disabled, that is, during a
            // run.
            timer.Enabled = !enable;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (toolStripProgressBar1.Enabled)
            {
                // count is zero when the run had no targets. Example: current 37 and count 150
                // give 3700 / 150 = 24 percent.
                if (count > 0)
                {
                    toolStripProgressBar1.Value = (int)((current * 100) / count);
                    SetStatus("In progress(" + current.ToString() + " features)...");
                }
                else
                    toolStripProgressBar1.Value = 0;
            }
        }

        private void frmDrape_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing during a run requests cancellation. A user close is refused and remembered
            // in closePending, and the worker closes the form after cleanup. For other close
            // reasons e.Cancel is false and the form closes at once.
            if (currentTask != null && cts1 != null)
            {
                cts1.Cancel();
                closePending = e.Cancel = e.CloseReason == CloseReason.UserClosing;
                Enable(true);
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDrape));
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmbDrapeMethod = new System.Windows.Forms.ComboBox();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.geometryCollection1 = new BrireLix.Spatial.Controls.ucGeometryCollection();
            this.lblSelectionSet = new System.Windows.Forms.Label();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(417, 12);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Calculate";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(402, 41);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cut and Drape";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cmbDrapeMethod
            // 
            this.cmbDrapeMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbDrapeMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDrapeMethod.FormattingEnabled = true;
            this.cmbDrapeMethod.Items.AddRange(new object[] {
            "Vertical Project",
            "Viewplane Project"});
            this.cmbDrapeMethod.Location = new System.Drawing.Point(3, 264);
            this.cmbDrapeMethod.Name = "cmbDrapeMethod";
            this.cmbDrapeMethod.Size = new System.Drawing.Size(142, 21);
            this.cmbDrapeMethod.TabIndex = 3;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButton1.Location = new System.Drawing.Point(151, 262);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(75, 23);
            this.simpleButton1.TabIndex = 4;
            this.simpleButton1.Text = "Close";
            this.simpleButton1.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 293);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(504, 22);
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(39, 17);
            this.toolStripStatusLabel1.Text = "Ready";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            this.toolStripProgressBar1.Visible = false;
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // geometryCollection1
            // 
            this.geometryCollection1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.geometryCollection1.Location = new System.Drawing.Point(3, 31);
            this.geometryCollection1.Manager = null;
            this.geometryCollection1.Name = "geometryCollection1";
            this.geometryCollection1.Size = new System.Drawing.Size(393, 225);
            this.geometryCollection1.TabIndex = 0;
            this.toolTip1.SetToolTip(this.geometryCollection1, resources.GetString("geometryCollection1.ToolTip"));
            this.geometryCollection1.TreeLayerControl = null;
            // 
            // lblSelectionSet
            // 
            this.lblSelectionSet.AutoSize = true;
            this.lblSelectionSet.Location = new System.Drawing.Point(3, 12);
            this.lblSelectionSet.Name = "lblSelectionSet";
            this.lblSelectionSet.Size = new System.Drawing.Size(115, 13);
            this.lblSelectionSet.TabIndex = 6;
            this.lblSelectionSet.Text = "Selection set to drape:";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 315);
            this.Controls.Add(this.lblSelectionSet);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.cmbDrapeMethod);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.geometryCollection1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Drape";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDrape_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Projects each geometry through the view transform and replaces it in its layer. No
        /// surface is used, and failures show the exception's own message.
        /// </summary>
        private void CalculateDrapedLayerViewplane(AffineTransform transform, List<Geometry> geometries, CancellationToken ct)
        {
            try
            {
                count = geometries.Count;
                current = 0;
                Parallel.For(0, geometries.Count, (i, loopState) =>
                {
                    if (ct.IsCancellationRequested || loopState.ShouldExitCurrentIteration)
                    {
                        loopState.Stop();
                        return;
                    }
                    // Each geometry's layer is found from its Tag, and the replacement locks that
                    // layer because several targets can share one.
                    Layer layer = Layer.FromObject(geometries[i].Tag);
                    Geometry drape = geometries[i].Drape(transform);
                    lock (layer)
                    {
                        layer.ReplaceGeometry(geometries[i], drape);
                    }
                    Interlocked.Increment(ref current);
                });
                BeginInvoke(new Action(() => SetStatus("Completed, draped " + current.ToString() + " features")));
            }
            catch (Exception ex)
            {
                BeginInvoke(new Action(() =>
                {
                    MessageBox.Show("Error in drape: " + ex.Message);
                    SetStatus("Error in drape: " + ex.Message);
                }));
            }
            finally
            {
                currentTask = null;
                BeginInvoke(new Action(() => { Enable(true); if (closePending) Close(); }));
            }
        }
    }
}
