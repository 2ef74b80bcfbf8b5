/*
 * Tool window that drapes highlighted non-surface geometries either onto a merged set of chosen
 * base surfaces or onto the active view plane. A click on the drape button starts one of three
 * workers on a background task, and a second click while a task is running cancels the shared
 * token source. Each worker runs a Parallel.For over the list, replaces or adds geometries under a
 * lock, and counts finished items with Interlocked. It then marshals status, undo and re-enabling
 * back to the UI thread with BeginInvoke. While the controls are disabled, a one-second timer
 * turns processCount and processTotal into the progress bar value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using System.Threading.Tasks;
using System.Threading;

namespace BrireLix.Spatial.Controls
{
    public partial class frmDrape : Form
    {

        /// <summary>
        /// Backing flag for view-plane mode; the setter below also reshapes the form to match.
        /// </summary>
        private bool _DrapeViewplane = false;
        public bool DrapeViewplane
        {
            get { return _DrapeViewplane; }
            set
            {
                _DrapeViewplane = value;
                // In view-plane mode the mode combo is forced to index 1 ("Drape in place
                // (Modify)") and locked, and the surface list and its buttons are hidden, because
                // no base surface is used.
                if (_DrapeViewplane)
                {
                    cmbDrapeType.SelectedIndex = 1;
                    cmbDrapeType.Enabled = false;
                    ctlBaseSurfaces.Visible = false;
                    cmdAddBaseSelected.Visible = false;
                    cmdClearBase.Visible = false;
                    lblSurfaces.Visible = false;
                }
                else
                {
                    cmbDrapeType.Enabled = true;
                    ctlBaseSurfaces.Visible = true;
                    cmdAddBaseSelected.Visible = true;
                    cmdClearBase.Visible = true;
                    lblSurfaces.Visible = true;

                }
            }
        }
        /// <summary>
        /// Index 0, "Drape to active layer", is the default mode.
        /// </summary>
        public frmDrape()
        {
            this.InitializeComponent();
            cmbDrapeType.SelectedIndex = 0;
        }

        private SceneManager _Manager;

        /// <summary>
        /// The same manager is handed to the surface list so both read the same scene.
        /// </summary>
        public SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                _Manager = value;
                ctlBaseSurfaces.Manager = value;
            }
        }
        /// <summary>
        /// Write-only; it only passes the layer tree through to the surface list.
        /// </summary>
        public ucLayerSet LayerControl
        {
            set
            {
                ctlBaseSurfaces.TreeLayerControl = value;
            }
        }


        private void cmdClearBase_Click(object sender, EventArgs e)
        {
            ctlBaseSurfaces.ClearGeometries();
        }

        /// <summary>
        /// A non-null task means a run is in progress: cmdDrapeClick then cancels instead of
        /// starting, and every worker sets it back to null in its finally block.
        /// </summary>
        private Task task = null;
        /// <summary>
        /// Written by the workers and read by tmr_Tick; starting at 1 and 0 makes the bar read 0%
        /// before any run.
        /// </summary>
        private long processTotal = 1;
        private long processCount = 0;
        private TaskFactory taskFactory = new TaskFactory();
        private CancellationTokenSource tokenSource;
        private bool closePending = false;

        /// <summary>
        /// Starts from a box flagged empty and unions each listed surface's bounds into it; with no
        /// surfaces the box stays empty.
        /// </summary>
        private BoundingBox GetBounds()
        {
            BoundingBox box = new BoundingBox();
            box.Empty = true;
            foreach (Geometry geo in ctlBaseSurfaces.Items)
            {
                box.UnionWithBox(geo.Bounds());
            }
            return box;
        }
        /// <summary>
        /// The same button both starts and cancels, depending on whether task is set.
        /// </summary>
        private void cmdDrapeClick(object sender, EventArgs e)
        {
            if (task == null)
            {
                if (!DrapeViewplane)
                    DoDrapeSurface();
                else
                    DoDrapeViewplane();
            }
            else
                tokenSource.Cancel();
        }

        /// <summary>
        /// Merges every listed surface into one TinZ before any checks. Cast&lt;TinZ&gt; throws
        /// InvalidCastException for an item that is not a TinZ, and that lands in the catch below
        /// as a status message.
        /// </summary>
        private void DoDrapeSurface()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                StatusText("Merging base surfaces...");
                TinZ baseTin = new TinZ();
                baseTin.MergWithList(ctlBaseSurfaces.Items.Cast<TinZ>().ToList());
                var extents = GetBounds();

                // An empty merge returns before Enable(false), so the controls are left as they
                // were.
                if (baseTin.Facets.Count == 0)
                {
                    MessageBox.Show("No base surfaces specified for drape");
                    return;
                }
                StatusText("Draping...");
                // Controls are disabled before the mode branch, so each early return below must
                // call Enable(true).
                Enable(false);
                // Mode 0 adds draped copies to Manager.NewObjectlayer, so that layer must exist
                // and allow graphic editing.
                if (cmbDrapeType.SelectedIndex == 0)
                {
                    if (Manager.NewObjectlayer == null || !Manager.NewObjectlayer.AllowGraphicEditing)
                    {
                        MessageBox.Show("No base surfaces specified for drape");
                        Enable(true);
                        return;
                    }
                    // Surfaces are filtered out; only non-TinZ geometries are draped.
                    var lst = new List<Geometry>(Manager.HighlightedGeometries().Where(g => g as TinZ == null));
                    if (lst.Count == 0)
                    {
                        MessageBox.Show("No Drapeable geometries selected");
                        Enable(true);
                        return;
                    }
                    // A fresh token source per run; cmdDrapeClick and frmDrape_FormClosing cancel
                    // through this field.
                    tokenSource = new CancellationTokenSource();
                    task = taskFactory.StartNew(() =>
                    {
                        ProcessDrapeToLayer(baseTin, lst, tokenSource.Token);
                    });
                }
                else
                {
                    // In-place mode swaps each geometry inside its own layer, so only editable
                    // ones are taken.
                    var lst = new List<Geometry>(Manager.HighlightedEditableGeometries().Where(g => g as TinZ == null));
                    if (lst.Count == 0)
                    {
                        MessageBox.Show("No editable drapeable geometries selected");
                        Enable(true);
                        return;
                    }
                    // Undo rows are recorded on the UI thread before the task starts, so they hold
                    // the pre-drape geometries.
                    Manager.SetUndoRows(UndoItem.State.Modified, lst, "Drape");
                    tokenSource = new CancellationTokenSource();
                    task = taskFactory.StartNew(() =>
                    {
                        ProcessDrapeInPlace(baseTin, lst, tokenSource.Token);
                    });
                }
            }
            catch (Exception ex)
            {
                StatusText("Failed: " + ex.Message);
                Enable(true);
            }

        }
        /// <summary>
        /// Builds a transform from the view X, Y and Z axes, premultiplied by f2, which sets 1 on
        /// the first two diagonal entries. The offset is the scene center minus its image, so the
        /// center maps back onto itself. For example, a center of (4,5,30) imaged at (4,5,0) gives
        /// an offset of (0,0,30).
        /// </summary>
        private void DoDrapeViewplane()
        {
            var viewZ = Manager.ActiveScene.ViewZVector;

            var af = new AffineTransform(Manager.ActiveScene.ViewXVector, Manager.ActiveScene.ViewYVector, Manager.ActiveScene.ViewZVector);
            var flatten = new AffineTransform();
            flatten.Rows[0].X = 1;
            flatten.Rows[1].Y = 1;
            af = flatten * af;
            af.Offset = Manager.ActiveScene.Center - af.Apply(Manager.ActiveScene.Center);

            var lst = new List<Geometry>(Manager.HighlightedEditableGeometries().Where(g => g as TinZ == null));
            if (lst.Count == 0)
            {
                MessageBox.Show("No editable drapeable geometries selected");
                return;
            }

            Enable(false);
            // As in DoDrapeSurface, undo is recorded before the worker replaces anything.
            Manager.SetUndoRows(UndoItem.State.Modified, lst, "Drape");
            tokenSource = new CancellationTokenSource();
            task = taskFactory.StartNew(() =>
            {
                ProcessDrapeToViewPlane(af, lst, tokenSource.Token);
            });
        }

        /// <summary>
        /// Transforms each geometry with af and swaps the result into the layer found from the
        /// geometry's Tag.
        /// </summary>
        private void ProcessDrapeToViewPlane(AffineTransform af, List<Geometry> lst, CancellationToken token)
        {
            try
            {
                processTotal = lst.Count;
                processCount = 0;
                // Stop keeps new iterations from starting, so a cancel ends the run after the
                // items already in flight.
                Parallel.For(0, lst.Count, (i, pls) =>
                {
                    if (token.IsCancellationRequested || pls.ShouldExitCurrentIteration)
                    {
                        pls.Stop();
                        return;
                    }
                    var layer = Layer.FromObject(lst[i].Tag);
                    var draped = lst[i].Transform(af);
                    // Several iterations can hit the same layer at once, so replacement is
                    // serialized per layer.
                    lock (layer)
                    {
                        layer.ReplaceGeometry(lst[i], draped);
                    }
                    // Interlocked because iterations run on several threads; the timer and the
                    // final status read this count.
                    System.Threading.Interlocked.Increment(ref processCount);
                });
                // The worker runs off the UI thread, so every control update goes through
                // BeginInvoke.
                this.BeginInvoke(new Action(() =>
                {
                    StatusText("Processed " + processCount.ToString() + " items");
                }));
            }
            catch (Exception ex)
            {
                // Parallel.For wraps iteration exceptions in AggregateException; only the first
                // inner message is shown.
                this.BeginInvoke(new Action(() =>
                {
                    if (ex is AggregateException)
                    {
                        var aggEx = ex as AggregateException;
                        MessageBox.Show("Failed: " + aggEx.InnerExceptions[0].Message);
                        StatusText("Failed: " + aggEx.InnerExceptions[0].Message);
                    }
                    else
                    {
                        MessageBox.Show("Failed: " + ex.Message);
                        StatusText("Failed: " + ex.Message);
                    }

                }));
            }
            finally
            {
                // Clearing task here lets the next click start a new run rather than cancel.
                task = null;
                this.BeginInvoke(new Action(() =>
                {
                    Enable(true);
                    if (closePending)
                        Close();
                }));
            }
        }
        /// <summary>
        /// Same loop as ProcessDrapeToViewPlane, except each geometry is draped onto the merged TIN
        /// along the active view's Z vector.
        /// </summary>
        private void ProcessDrapeInPlace(TinZ baseTin, List<Geometry> lst, CancellationToken token)
        {
            try
            {
                processTotal = lst.Count;
                processCount = 0;
                Parallel.For(0, lst.Count, (i, pls) =>
                {
                    if (token.IsCancellationRequested || pls.ShouldExitCurrentIteration)
                    {
                        pls.Stop();
                        return;
                    }
                    var layer = Layer.FromObject(lst[i].Tag);
                    var draped = baseTin.Drape(lst[i], Manager.ActiveScene.ViewZVector);
                    lock (layer)
                    {
                        layer.ReplaceGeometry(lst[i], draped);
                    }
                    System.Threading.Interlocked.Increment(ref processCount);
                });
                this.BeginInvoke(new Action(() =>
                {
                    StatusText("Processed " + processCount.ToString() + " items");
                }));
            }
            catch (Exception ex)
            {
                this.BeginInvoke(new Action(() =>
                {
                    if (ex is AggregateException)
                    {
                        var aggEx = ex as AggregateException;
                        MessageBox.Show("Failed: " + aggEx.InnerExceptions[0].Message);
                        StatusText("Failed: " + aggEx.InnerExceptions[0].Message);
                    }
                    else
                    {
                        MessageBox.Show("Failed: " + ex.Message);
                        StatusText("Failed: " + ex.Message);
                    }

                }));
            }
            finally
            {
                task = null;
                this.BeginInvoke(new Action(() =>
                {
                    Enable(true);
                    if (closePending)
                        Close();
                }));
            }
        }
        /// <summary>
        /// Leaves the originals untouched and adds each draped copy to the new-object layer.
        /// </summary>
        private void ProcessDrapeToLayer(TinZ baseTin, List<Geometry> lst, CancellationToken token)
        {
            try
            {
                processTotal = lst.Count;
                processCount = 0;
                // Collects the results for undo; List is not thread-safe, so it is filled inside
                // the same lock as the layer.
                List<Geometry> added = new List<Geometry>();
                Parallel.For(0, lst.Count, (i, pls) =>
                {
                    if (token.IsCancellationRequested || pls.ShouldExitCurrentIteration)
                    {
                        pls.Stop();
                        return;
                    }
                    var geo = baseTin.Drape(lst[i], Manager.ActiveScene.ViewZVector);
                    lock (Manager.NewObjectlayer)
                    {
                        added.Add(geo);
                        Manager.NewObjectlayer.AddGeometry(geo);
                    }
                    System.Threading.Interlocked.Increment(ref processCount);
                });
                this.BeginInvoke(new Action(() =>
                {
                    // Undo is recorded as New after the loop, from whatever was added, so a
                    // cancelled run's partial results also get an undo entry.
                    Manager.SetUndoRows(UndoItem.State.Added, added, "Drape");
                    StatusText("Draped " + processCount.ToString() + " items");
                }));
            }
            catch (Exception ex)
            {
                this.BeginInvoke(new Action(() =>
                {
                    if (ex is AggregateException)
                    {
                        var aggEx = ex as AggregateException;
                        MessageBox.Show("Failed: " + aggEx.InnerExceptions[0].Message);
                        StatusText("Failed: " + aggEx.InnerExceptions[0].Message);
                    }
                    else
                    {
                        MessageBox.Show("Failed: " + ex.Message);
                        StatusText("Failed: " + ex.Message);
                    }

                }));
            }
            finally
            {
                task = null;
                this.BeginInvoke(new Action(() =>
                {
                    Enable(true);
                    if (closePending)
                        Close();
                }));
            }
        }

        /// <summary>
        /// DoEvents lets the label repaint during work that runs on the UI thread, such as the
        /// surface merge.
        /// </summary>
        private void StatusText(string text)
        {
            stsLabelMain.Text = text;
            Application.DoEvents();
        }
        /// <summary>
        /// While disabled, the drape button reads "Cancel", the progress bar shows and the timer
        /// runs; enabling reverses all three.
        /// </summary>
        public void Enable(bool enable)
        {
            cmdAddBaseSelected.Enabled = enable;
            cmdClearBase.Enabled = enable;
            cmdDrape.Text = enable ? "Drape" : "Cancel";
            cmbDrapeType.Enabled = enable;
            pgMain.Visible = !enable;
            tmr.Enabled = !enable;
        }

        /// <summary>
        /// Fires every 1000 ms while a run is active. Example: 37 of 150 done gives 3700 / 150 = 24
        /// by integer division. The multiply is done in long.
        /// </summary>
        private void tmr_Tick(object sender, EventArgs e)
        {
            if (pgMain.Enabled)
            {
                if (processTotal > 0)
                {
                    pgMain.Value = (int)((processCount * 100) / processTotal);
                    StatusText("Draped " + processCount.ToString() + " items");
                }
                else
                    pgMain.Value = 0;
            }
        }

        /// <summary>
        /// Closing mid-run cancels the token and restores the controls; a user's close is deferred
        /// until the worker has finished.
        /// </summary>
        private void frmDrape_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (task != null && tokenSource != null)
            {
                tokenSource.Cancel();
                closePending = e.Cancel = e.CloseReason == CloseReason.UserClosing;
                Enable(true);
            }
        }
    }
}
