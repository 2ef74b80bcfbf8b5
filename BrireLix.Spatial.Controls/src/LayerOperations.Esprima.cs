/*
 * Runs layer-derived operations (buffer, scripted edit, clip, contour, drape, Voronoi, grid data
 * and copy-of-selection) and offers each result to the user as a new layer. A public entry method
 * points the shared parameter editor at a parameterless starter, which opens the progress dialog
 * and calls Process. Process starts a BackgroundWorker whose DoWork picks a worker method by
 * mOperationType. That method fills mTheResult and mResultDescription or records mException. On
 * completion the dialog is handed f_Complete, which shows a properties dialog for the result and
 * clears the result fields. mOperationType must be set before Process runs, because both DoWork
 * and f_Complete branch on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Jint;
using Esprima.Ast;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    ///     Class to handle Layer Operations
    /// </summary>
    public partial class LayerOperations
    {

        #region Attributes

        /// <summary>
        ///     Layer to perform operation on
        /// </summary>
        /// <remarks>
        ///     Represents target layer to perform the operation on.
        /// </remarks>
        private Layer mLayer;

        /// <summary>
        ///     Scene Manager
        /// </summary>
        /// <remarks>
        ///     Represents the Scene manager
        /// </remarks>
        private SceneManager mManager;

        /// <summary>
        /// Chosen by whichever entry method ran last; MThread_DoWork uses it to pick the worker
        /// method and f_Complete uses it to pick the result dialog, so changing it mid-run changes
        /// how the result is shown.
        /// </summary>
        private OperationType mOperationType;

        /// <summary>
        /// One editor form is shared by every operation; it is created lazily and set back to null
        /// when it is disposed, so the next entry method builds a fresh one.
        /// </summary>
        private frmLayerOperations mParameterEditor;
        /// <summary>
        /// Progress/cancel dialog created once per instance and reused on every run; progress
        /// reports, the cancel callback and the completion action all go through it.
        /// </summary>
        private frmBackGroundWorker mFrm = new frmBackGroundWorker();
        /// <summary>
        /// Script text captured from the editor at the start of a scripted run; the rows and the
        /// result description are built from this copy rather than from the editor.
        /// </summary>
        private String mScriptSnapShot;
        private BackgroundWorker mThread;
        /// <summary>
        /// Set when Process is called while a worker is still busy; the completion handler then
        /// clears it and starts a new run instead of raising the completion event.
        /// </summary>
        private bool mProcessAgain;
        /// <summary>
        /// DataTable result written by the worker methods and read by f_Complete; null means there
        /// is nothing to offer as a new layer.
        /// </summary>
        private DataTable mTheResult;
        /// <summary>
        /// Grid-based result used only by the GridData branch of f_Complete; unlike mTheResult it
        /// is not cleared after a result is shown.
        /// </summary>
        private GridZ mGridDataResult;
        /// <summary>
        /// Backing delegate for the public BackGroundWorkerCompleted event;
        /// MThread_RunWorkerCompleted invokes it.
        /// </summary>
        private EventHandler mEventHandlerBackgroundWorkerComplete;
        private EventHandler mEventHandlerBackGroundWorkerError;
        /// <summary>
        /// Failure from the last run, set either by ProcessError or by the catch in MThread_DoWork;
        /// when it is non-null, f_Complete reports it instead of adding a layer.
        /// </summary>
        private Exception mException;
        /// <summary>
        /// Jint engine created lazily by GetEngine and kept for the life of this instance, so it is
        /// reused across rows and across runs.
        /// </summary>
        private Engine mScriptEngine;
        /// <summary>
        /// Cached parse of mScriptSnapShot; null means it must be prepared again, which
        /// SetOperationScript forces whenever the script changes.
        /// </summary>
        private Prepared<Script>? mPreparedScript;
        /// <summary>
        /// Empty means no result to show; f_Complete requires a non-empty description as well as a
        /// result before it opens a dialog.
        /// </summary>
        private string mResultDescription = string.Empty;

        #endregion Attributes

        #region Methods

        #region LayerOperations

        /// <summary>
        /// Target layer; setting it also retargets an existing parameter editor so that the form
        /// and the worker methods read the same layer.
        /// </summary>
        public Layer Layer
        {
            get => mLayer;
            set
            {
                mLayer = value;
                if (mParameterEditor != null) mParameterEditor.Layer = mLayer;
            }
        }

        /// <summary>
        /// Scene manager that supplies projection, SRID, the layer set and the active scene; like
        /// Layer, the value is pushed to any existing editor.
        /// </summary>
        public SceneManager Manager
        {
            get => mManager;
            set
            {
                mManager = value;
                if (mParameterEditor != null) mParameterEditor.Manager = mManager;
            }
        }

        /// <summary>
        ///     Create a new layer from the highlighted features of the current layer
        /// </summary>
        public void NewLayerFromSelection()
        {
            int i;
            DataTable newtable;
            int geomCol;

            // Both the source layer and the manager are needed to build and register the new
            // layer, so the method quietly does nothing without either.
            if (this.Layer == null || Manager == null) return;

            Layer Layer = this.Layer;
            var theTable = Layer.Data as DataTable;
            // The selection is checked before the data source, so an empty selection is reported
            // even when the layer is not table-backed.
            var allFeats = Layer.HighlightedGeometries();
            if (allFeats.Count == 0)
            {
                MessageBox.Show("No Feature(s) Selected  \n\nPlease select the required feature(s).");
                return;
            }
            if (theTable == null)
            {
                MessageBox.Show("The data source attached to this layer is not a DataTable");
                return;
            }

            // Clone copies only the schema, so the new table starts empty with the same columns as
            // the source.
            newtable = theTable.Clone();
            // Only the first column whose type is Geometry is used; if none is found the copy is
            // abandoned with a message.
            geomCol = -1;
            for (i = 0; i < newtable.Columns.Count; i++)
                if (newtable.Columns[i].DataType == typeof(Geometry))
                {
                    geomCol = i;
                    break;
                }
            if (geomCol == -1)
            {
                MessageBox.Show(
                    "The layers attached objects are not Geometry Objects. PolygonLayers containing Geometry Objects are required for Artifact creation.");
                return;
            }
            // Each highlighted feature's DataRow, taken from its Tag, supplies the attribute
            // values; only the geometry slot is replaced, with an unhighlighted clone, so the
            // source features keep their selection state.
            foreach (var fe in allFeats)
            {
                var data = (fe.Tag as DataRow).ItemArray;
                var geom = (Geometry)fe.Clone();
                geom.Highlighted = false;
                data[geomCol] = geom;
                newtable.Rows.Add(data);
            }

            // Show a parameter editor form here
            mOperationType = OperationType.LayerFromSelected;
            // Runs synchronously with no worker; the copy goes straight to the properties dialog
            // with the layer's colour and a border width of 0.
            ShowLayerParameters(newtable, Layer.Description + ": Selected Points", Layer.DefaultColour,
                0.0);
        }

        /// <summary>
        ///     Creates the parameter editor form
        /// </summary>
        private void CreateParameterEditor()
        {
            // Copies the current Layer and Manager into the new form; later changes reach it
            // through the property setters.
            if (mParameterEditor == null)
            {
                mParameterEditor = new frmLayerOperations();
                // Drops the cached reference when the form is disposed, so a closed editor is
                // never reused.
                mParameterEditor.Disposed += clearParameterEditor;
                mParameterEditor.Layer = mLayer;
                mParameterEditor.Manager = mManager;
            }
        }

        /// <summary>
        ///     Removes reference to the parameter editor form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearParameterEditor(object sender, EventArgs e)
        {
            mParameterEditor = null;
        }

        /// <summary>
        ///     Creates a new layer of the area around the features within the specified distance.
        /// </summary>
        public void NewLayerWithinBufferDistance()
        {
            // Like the other entry methods, this only configures and shows the editor; the work
            // starts later when the editor invokes ProcessAction.
            if (mLayer == null || mManager == null) return;

            if (mParameterEditor == null) CreateParameterEditor();
            mParameterEditor.OperationType = OperationType.Buffer;
            mOperationType = OperationType.Buffer;
            // StartClipLayer exists only without parameters, so ProcessAction takes no arguments
            // and this binds the parameterless GetBuffer overload, which opens the progress dialog
            // and calls Process.
            mParameterEditor.ProcessAction = GetBuffer;

            // The editor is shown owned by the active scene and is not shown again if it is
            // already visible.
            if (!mParameterEditor.Visible) mParameterEditor.Show(mManager.ActiveScene);
        }

        /// <summary>
        /// Entry point for a scripted new layer: the user's JavaScript runs once per copied row in
        /// GetOperation.
        /// </summary>
        public void NewLayerFromOperation()
        {
            if (mLayer == null || mManager == null) return;

            if (mParameterEditor == null) CreateParameterEditor();
            mParameterEditor.OperationType = OperationType.GeneralOperation;
            mParameterEditor.Layer = mLayer;
            mOperationType = OperationType.GeneralOperation;
            mParameterEditor.ProcessAction = GetOperation;

            if (!mParameterEditor.Visible) mParameterEditor.Show(mManager.ActiveScene);
        }

        /// <summary>
        /// Worker method for Buffer mode. It copies each chosen feature's row into a schema clone
        /// of the layer table, with the geometry replaced by its buffer. With an aggregation layer
        /// set, each feature's buffer radius comes from that layer; otherwise one fixed distance is
        /// used. Errors go through ProcessError and Cancel and leave mTheResult null.
        /// </summary>
        private void GetBuffer(BackgroundWorker thread, DoWorkEventArgs e)
        {
            var p = mParameterEditor.BufferPars;
            var theLayer = mLayer;

            // The pattern match both checks the type and binds theTable; a non-table source is
            // reported, and the worker is asked to stop.
            if (!(theLayer.Data is DataTable theTable))
            {
                ProcessError("The data source attached to this layer is not a DataTable");
                Cancel();
                return;
            }

            // Schema-only clone, so output rows never share row objects with the source table.
            var newtable = theTable.Clone();
            int ourGeomColumn = -1;

            // The column scan takes up the first 5% of the progress bar and honours cancellation
            // before any geometry work starts.
            for (var j = 0; j < newtable.Columns.Count; j++)
            {
                if (thread != null) // is it a real thread or generate to prevent errors than to function?
                {
                    if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (thread.WorkerReportsProgress)
                    {
                        // update the database grid
                        var percenter = 5 * j / newtable.Columns.Count; // Update 5% of the time
                        // Integer arithmetic keeps this between 0 and 4; for example, with 3
                        // columns and j = 2, 5 * 2 / 3 gives 3.
                        thread.ReportProgress(percenter);
                    }
                }

                // Stops at the first Geometry-typed column, which then receives the buffered shape
                // in every output row.
                if (newtable.Columns[j].DataType != typeof(Geometry)) continue;
                ourGeomColumn = j;
                break;
            }

            if (ourGeomColumn == -1)
            {
                ProcessError(
                    "The layers attached objects are not Geometry Objects. Layers containing Geometry Objects are required for Artifact creation.");
                Cancel();
                return;
            }

            // A non-null AggLayer switches to variable-radius buffering, in which each feature
            // gets its own distance.
            if (p.AggLayer != null) // then we are performing an aggregation
            {
                List<Geometry> geos;
                if (!p.SelectedGeometries)
                    geos =
                        new List<Geometry>(theLayer
                            .AllGeometries); // Copy all geometries to avoid enum being modified errors
                else
                    geos = new List<Geometry>(theLayer
                        .HighlightedGeometries()); // Copy all geometries to avoid enum being modified errors
                // An empty list with all features chosen is not an error; it simply leads to an
                // empty result table.
                if (geos.Count == 0 && p.SelectedGeometries)
                {
                    ProcessError("No Feature(s) Selected  \n\nPlease select the required feature(s).");
                    Cancel();
                    return;
                }

                int vCount =
                    0; // We'll use this to update progress in here, wasteful but better than giving the impression progress is stalled.

                // The aggregator reads the aggregation layer's table; the column total is computed
                // once here and passed to every radius call rather than summed per feature.
                var newLayerAggregator = new InverseAggregator();
                newLayerAggregator.Table = p.AggLayer.Data as DataTable;
                var totalLayerAggColValue = newLayerAggregator.Table.Sum(p.AggColumn);
                foreach (var g in geos)
                {
                    // Need to support cancel in our loops
                    if (thread != null) // then run silently?
                    {
                        if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                        {
                            e.Cancel = true;
                            return;
                        }

                        if (thread.WorkerReportsProgress)
                        {
                            // Spreads the feature loop over 5 to 99 percent; for example, 200
                            // features at vCount = 100 give 5 + 9500 / 200 = 52.
                            var percenter = 5 + 95 * vCount / geos.Count; // Update 5% of the time
                            thread.ReportProgress(percenter);
                        }
                    }

                    vCount++;

                    // The feature's Tag must be its DataRow; the ItemArray copy is then edited and
                    // added to the new table.
                    var vals = (g.Tag as DataRow).ItemArray;
                    // The radius is worked out at the feature's centroid, projected, not over the
                    // feature's full shape.
                    var pt = g.Centroid().UnderlyingPoint.Project();
                    var dist = newLayerAggregator.RadiusAtAggregationValue2D(pt, p.AggValue,
                        totalLayerAggColValue, p.AggColumn, 1.0);
                    // A NaN radius means no distance could be found for this feature, and the
                    // feature is left out of the result rather than added with a bad buffer.
                    if (!double.IsNaN(dist))
                    {
                        var feat = g.Buffer(dist);
                        feat.Highlighted = false;
                        vals[ourGeomColumn] = feat;
                        newtable.Rows.Add(vals);
                    }
                }

                
                // Result and description are set together; f_Complete needs both before it shows
                // the properties dialog.
                mTheResult = newtable;
                mResultDescription = theLayer.Description +
                                     ": Aggregate by Buffer Distance for " +
                                     (p.SelectedGeometries ? "Selected Points" : "All Points") +
                                     " based on " + newLayerAggregator.Table.Columns[p.AggColumn].ColumnName +
                                     " Weighted to Projected Value " +
                                     p.AggValue.ToString();
            }
            else
            {
                var bufferDist = Convert.ToDouble(p.Distance);
                if (!p.SelectedGeometries)
                {
                    int iCount = 0;
                    var geos =
                        new List<Geometry>(theLayer
                            .AllGeometries); // Copy all geometries to avoid enum being modified errors
                    foreach (var g in geos)
                    {
                        // Need to support cancel in our loops
                        if (thread != null) // then run silently?
                        {
                            if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (thread.WorkerReportsProgress)
                            {
                                // Same 5 to 99 percent spread as the aggregation loop, in integer
                                // arithmetic.
                                var percenter = 5 + 95 * iCount / geos.Count; // Update 5% of the time
                                thread.ReportProgress(percenter);
                            }
                        }

                        iCount++;

                        var vals = (g.Tag as DataRow).ItemArray;
                        var feat = g.Buffer(bufferDist);
                        feat.Highlighted = false;
                        vals[ourGeomColumn] = feat;
                        newtable.Rows.Add(vals);
                    }

                    // Becomes the new layer's data once the user accepts the dialog that
                    // f_Complete opens.
                    mTheResult = newtable;
                    mResultDescription = theLayer.Description +
                                            ": Buffer Distance " + bufferDist +
                                         " for All";
                }
                else // SELECTED FEATURES
                {
                    // The highlighted list is used directly, without the defensive copy made in
                    // the all-features branch.
                    var geos = theLayer.HighlightedGeometries();
                    if (geos.Count == 0)
                    {
                        ProcessError(
                            "No Feature(s) Selected  \n\nPlease select the required feature(s).");
                        Cancel();
                        return;
                    }

                    var iCount = 0;
                    foreach (var g in geos)
                    {
                        // Need to support cancel in our loops
                        if (thread != null) // then run silently?
                        {
                            if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (thread.WorkerReportsProgress)
                            {
                                // The selected-features branches start at 10 percent instead of 5,
                                // so the bar jumps from at most 4 to 10 here.
                                var percenter = 10 + 90 * iCount / geos.Count; // Update 10% of the time
                                thread.ReportProgress(percenter);
                            }
                        }

                        iCount++;

                        var vals = (g.Tag as DataRow).ItemArray;
                        var feat = g.Buffer(bufferDist);
                        feat.Highlighted = false;
                        vals[ourGeomColumn] = feat;
                        newtable.Rows.Add(vals);
                    }

                    mTheResult = newtable;
                    mResultDescription = theLayer.Description +
                                            ": Buffer Distance " + bufferDist +
                                         " for Selected";
                }
            }

            // The final 100 is reported only when the method reaches its end; early returns leave
            // the bar where it was.
            if (thread != null && thread.WorkerReportsProgress)
                thread.ReportProgress(100); // Complete!!!!!
        }

        /// <summary>
        /// Returns the snapshot taken by the last SetOperationScript call, not the editor's current
        /// text.
        /// </summary>
        private string GetOperationScript()
        {
            return mScriptSnapShot;
        }

        /// <summary>
        /// Any new script, even if it matches the old text, clears the cached parse so the Program
        /// property prepares it again.
        /// </summary>
        private void SetOperationScript(string script)
        {
            mScriptSnapShot = script;
            mPreparedScript = null;
        }

        /// <summary>
        /// Lazily builds the one Jint engine this instance uses. Globals it starts with are lineEnd
        /// and Host; Record is added per row by SetOperationExecutionContext.
        /// </summary>
        internal Engine GetEngine()
        {
            if (mScriptEngine == null)
            {
                // The options callback does nothing, so the engine runs with Jint's default
                // settings.
                mScriptEngine = new Engine((engine, options) => { });

                // Evaluating the JavaScript literal gives a one-character newline string that
                // scripts can use as lineEnd.
                mScriptEngine.SetValue("lineEnd", mScriptEngine.Evaluate("\"\\n\""));
                // Host is the target layer's own engine when a layer is set;
                // SetOperationExecutionContext replaces it for each row.
                if (mLayer != null)
                    mScriptEngine.SetValue("Host", mLayer.Engine);
                else
                    mScriptEngine.SetValue("Host", (object)null);
            }
            return mScriptEngine;
        }

        /// <summary>
        /// Parses mScriptSnapShot at most once per script and returns the cached result after that,
        /// so each row executes an already parsed program.
        /// </summary>
        public Prepared<Script>? Program
        {
            get
            {
                // HasValue on the nullable struct is the cache test; SetOperationScript resets it
                // to null.
                if (mPreparedScript.HasValue) return mPreparedScript;
                // The script is parsed here, on first access; the parse itself does not depend on
                // this instance's engine.
                mPreparedScript = Engine.PrepareScript(mScriptSnapShot);
                return mPreparedScript;
            }
        }

        /// <summary>
        /// Points the engine's globals at one output row and then runs the prepared script against
        /// it. Record and Host are set again on every call, so each execution sees only the current
        /// row. Because the same engine is reused, global variables a script sets stay visible to
        /// later rows.
        /// </summary>
        private void SetOperationExecutionContext(DataRow row)
        {
            // The script reaches the row's values through Layer.DataRowWrapper rather than the raw
            // DataRow.
            var dataWrapper = new Layer.DataRowWrapper(row);
            GetEngine().SetValue("Record", dataWrapper);

            // When no layer is found for the row, Host is set to null, so scripts must allow for a
            // missing Host.
            var wrapperLayer = Layer.FromObject(row);
            if (wrapperLayer != null)
                GetEngine().SetValue("Host", wrapperLayer.Engine);
            else
                GetEngine().SetValue("Host", (object)null);

            var engine = GetEngine();
            // Program.Value throws if preparation returned no value; a parse error likewise ends
            // the worker and is caught by MThread_DoWork.
            var prepared = Program.Value;
            // Runs the script synchronously on the worker thread; a script exception propagates
            // the same way.
            engine.Execute(prepared);
        }

        /// <summary>
        /// Gets a new layer from using custom JavaScript scripting
        /// </summary>
        /// <param name="thread"></param>
        /// <param name="e"></param>
        private void GetOperation(BackgroundWorker thread, DoWorkEventArgs e)
        {
            // The editor's script is taken once at the start so that every row in this run uses
            // the same text and the same parse.
            var p = mParameterEditor.OperationScript;
            SetOperationScript(p);

            var theLayer = Layer;
            // The local shadows nothing; it reads the Layer property, and despite the name it is
            // the source table that gets cloned next.
            var newtable = (Layer.Data as DataTable);
            int ourGeomColumn = -1;
            if (newtable == null)
            {
                ProcessError("The data source attached to this layer is not a DataTable");
                Cancel();
                return;
            }

            // Read once, so the branch chosen here holds for the whole run.
            bool selectedGeoms = mParameterEditor.SelectedGeometries;

            // Schema-only copy that receives one row per processed feature; each row is added
            // before its script runs.
            var ret = newtable.Clone();

            for (int j = 0; j < ret.Columns.Count; j++)
            {
                if (thread != null) // is it a real thread or generate to prevent errors than to function?
                {
                    if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (thread.WorkerReportsProgress)
                    {
                        // update the database grid
                        int percenter = 5 * j / ret.Columns.Count; // Update 5% of the time
                        thread.ReportProgress(percenter);
                    }
                }

                if (ret.Columns[j].DataType != typeof(Geometry)) continue;
                ourGeomColumn = j;
                break;
            }

            // With no Geometry column nothing is processed and mTheResult stays null, so
            // f_Complete shows nothing and reports no error.
            if (ourGeomColumn >= 0)
            {
                if (!selectedGeoms) // ALL FEATURES
                {
                    int iCount = 0;
                    List<Geometry> geos =
                        new List<Geometry>(theLayer
                            .AllGeometries); // Copy all geometries to avoid enum being modified errors
                    foreach (Geometry g in geos)
                    {
                        // Need to support cancel in our loops
                        if (thread != null) // then run silently?
                        {
                            if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (thread.WorkerReportsProgress)
                            {
                                int percenter = 5 + 95 * iCount / geos.Count; // Update 5% of the time
                                thread.ReportProgress(percenter);
                            }
                        }

                        iCount++;

                        var vals = (g.Tag as DataRow).ItemArray;
                        // DBNull geometry slots are left as they are; other slots get a clone, so
                        // the script's changes to the geometry do not reach the source feature.
                        if (vals[ourGeomColumn] != DBNull.Value)
                        {
                            vals[ourGeomColumn] = (vals[ourGeomColumn] as Geometry).Clone(); // Let Jint Geom manipulate
                        }

                        // The row is added to ret before the script runs, so the script acts on a
                        // row that already belongs to the result table.
                        var row = ret.Rows.Add(vals);
                        // One script execution per feature; with 1,000 features the prepared
                        // program runs 1,000 times against the same engine.
                        SetOperationExecutionContext(row);
                    }

                    mTheResult = ret;
                    // The description includes the first 20 characters of the script, or all of it
                    // if shorter; a 5-character script "x = 1" appears in full.
                    mResultDescription = theLayer.Description +
                                            ": Scripted Modification " +
                                         mScriptSnapShot.Substring(0, Math.Min(20, mScriptSnapShot.Length));
                }
                else // SELECTED FEATURES
                {
                    // The selected branch uses the 10 to 99 percent range and rejects an empty
                    // selection, whereas the all-features branch accepts an empty layer.
                    var geos = theLayer.HighlightedGeometries();
                    if (geos.Count == 0)
                    {
                        ProcessError("No Feature(s) Selected  \n\nPlease select the required feature(s).");
                        Cancel();
                        return;
                    }

                    int iCount = 0;
                    foreach (Geometry g in geos)
                    {
                        // Need to support cancel in our loops
                        if (thread != null) // then run silently?
                        {
                            if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (thread.WorkerReportsProgress)
                            {
                                int percenter = 10 + 90 * iCount / geos.Count; // Update 10% of the time
                                thread.ReportProgress(percenter);
                            }
                        }

                        iCount++;

                        var vals = (g.Tag as DataRow).ItemArray;
                        // Same clone-before-script step as the all-features branch, so both
                        // branches leave the source geometries unchanged.
                        if (vals[ourGeomColumn] != DBNull.Value)
                            vals[ourGeomColumn] = (vals[ourGeomColumn] as Geometry).Clone(); // Let Jint Geom manipulate
                        var row = ret.Rows.Add(vals);
                        SetOperationExecutionContext(row);
                    }

                    mTheResult = ret;
                    mResultDescription = theLayer.Description +
                                            ": Scripted Modification " +
                                         mScriptSnapShot.Substring(0, Math.Min(20, mScriptSnapShot.Length));
                }
            }

            // Also reached when the Geometry column was missing, so the bar shows 100 even though
            // no result was made.
            if (thread != null && thread.WorkerReportsProgress)
                thread.ReportProgress(100); // Complete!!!!!
        }

        /// <summary>
        ///     This function shows a parameter choice form for when a new layer is created from the Original Layer
        ///     Plus the parameter stuff
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="useThisColor"></param>
        /// <param name="borderWidth"></param>
        private void ShowLayerParameters(DataTable table, string name, SVUColor useThisColor,
            double borderWidth)
        {
            // The new layer takes projection and SRID from the manager, not from the source layer,
            // and uses the table passed in as its data.
            var layer = new Layer(mManager)
            {
                DefaultColour = useThisColor,
                BorderWidth = borderWidth,
                ProjectionWKT = mManager.ProjectionWKT,
                SRID = mManager.SRID,
                Data = table
            };

            // The new layer is registered only if the user confirms this modal dialog; the dialog
            // may change the layer before that.
            var params_dlg = new frmLayerProperties();
            layer.Description = name;
            params_dlg.Layer = layer;
            params_dlg.Text = "New Layer " + name; // Hack to make the dialog title right
            // User has to ok the use of the new layer
            if (params_dlg.ShowDialog() == DialogResult.OK)
            {
                // Adds the layer the dialog holds after editing, then refreshes the scenes so it
                // is drawn.
                mManager.LayerSet.Add(params_dlg.Layer, false, true);
                mManager.RefreshScenes();
            }
            // Disposed whether the user confirmed or cancelled.
            params_dlg.Dispose();
        }

        /// <summary>
        /// This shows a dialog for grid based results.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="useThisColor"></param>
        private void ShowLayerParameters(GridZ table, string name, SVUColor useThisColor)
        {
            // Same flow as the DataTable overload, but with a GridZ as data and no border width
            // set.
            var layer = new Layer(mManager)
            {
                DefaultColour = useThisColor,
                ProjectionWKT = mManager.ProjectionWKT,
                SRID = mManager.SRID,
                Data = table
            };

            var params_dlg = new frmLayerProperties();
            layer.Description = name;
            params_dlg.Layer = layer;
            params_dlg.Text = "New Layer " + name; // Hack to make the dialog title right
            // User has to ok the use of the new layer
            if (params_dlg.ShowDialog() == DialogResult.OK)
            {
                mManager.LayerSet.Add(params_dlg.Layer, false, true);
                mManager.RefreshScenes();
            }
            params_dlg.Dispose();
        }

        /// <summary>
        ///     For user defined box from mesh results. Woot!
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="v"></param>
        /// <param name="i"></param>
        private void ShowLayerParameters(GridZ table, string name, string v, int i = 10)
        {
            // Colours are driven by the column named by v; SetBestFitColors then builds a colour
            // scheme over that column using i, which f_Complete passes as 5.
            var layer = new Layer(mManager)
            {
                ProjectionWKT = mManager.ProjectionWKT,
                SRID = mManager.SRID,
                ColourColumn = v,
                Data = table
            };

            // Runs before the dialog opens, so the user sees and can adjust the fitted colours.
            ThemeHelpers.SetBestFitColors(layer, v, i);

            var params_dlg = new frmLayerProperties();
            layer.Description = name;
            params_dlg.Layer = layer;
            params_dlg.Text = "New Layer " + name; // Hack to make the dialog title right
            // User has to ok the use of the new layer
            if (params_dlg.ShowDialog() == DialogResult.OK)
            {
                mManager.LayerSet.Add(params_dlg.Layer, false, true);
                mManager.RefreshScenes();
            }
            params_dlg.Dispose();
        }

        /// <summary>
        ///     Runs the clip method on the current layer or the formatted layer.
        /// </summary>
        public void ClipLayer()
        {
            // Entry point for clipping. The work runs in the private overload, which needs a clip
            // geometry on the editor.
            if (mLayer == null || mManager == null) return;

            if (mParameterEditor == null) CreateParameterEditor();
            mParameterEditor.OperationType = OperationType.Clip;
            mOperationType = OperationType.Clip;

            // With exactly one highlighted geometry in the whole manager, that geometry becomes
            // the default clip shape; with none or several, the editor's current value stays.
            var a = mManager.HighlightedGeometries();
            if (a.Count == 1) mParameterEditor.ClipGeometry = a[0];

            // Binds the parameterless starter that opens the progress dialog and calls Process.
            mParameterEditor.ProcessAction = StartClipLayer;
            if (!mParameterEditor.Visible) mParameterEditor.Show(mManager.ActiveScene);
        }

        /// <summary>
        /// Worker method for Clip mode. Unlike the other workers it reports problems by throwing;
        /// MThread_DoWork catches the exception into mException and f_Complete shows it.
        /// </summary>
        private void ClipLayer(BackgroundWorker thread, DoWorkEventArgs e)
        {
            // Work out geometries to drape
            if (mParameterEditor.ClipGeometry == null) return;

            var theTable = mLayer.Data as DataTable;

            // A non-table source is reported by exception, whereas the other workers call
            // ProcessError for the same case.
            if (theTable == null)
            {
                var theError = new SpatialVUException("Layer data source is not of type DataTable");
                
                throw theError;
            }

            // An empty table is treated as an error here, while the other operations simply give
            // an empty result.
            if (theTable.Rows.Count == 0)
            {
                var theError = new SpatialVUException("Layer has an empty data source");

                throw theError;
            }

            // The clip shape is cloned before the join, and the worker and event args are passed
            // through so the join can report progress and stop on cancel.
            mTheResult = JoinProcedures.ClipDataTableWithGeometry(mParameterEditor.ClipGeometry.Clone(), theTable,
                thread, e);
            mResultDescription = "Clipped Layer ";
        }

        /// <summary>
        /// Prepares the progress dialog and starts the run. It is called by every parameterless
        /// starter, each with its own caption.
        /// </summary>
        private void CancelDialog(String str)
        {
            mFrm.SetText(str);
            mFrm.Show();
            mFrm.Start();
            mFrm.CancelClicked = CancelBackgroundThread;

            // Lets the message loop run so the dialog can paint before Process is called.
            Application.DoEvents();

            // Process uses whatever mOperationType the entry method set earlier.
            Process();
        }

        #endregion LayerOperations

        #region Background Worker and stuffs

        /// <summary>
        /// Starts the operation selected by mOperationType on a new worker. While a previous
        /// worker is still busy, it is asked to cancel and this run starts from its completion,
        /// which is ignored.
        /// </summary>
        public void Process()
        {
            // A run already in progress is asked to cancel, and its completion handler starts the
            // new run, so two workers never produce results at the same time.
            if (Busy)
            {
                mProcessAgain = true;
                Cancel();
                return;
            }
            // At this point mThread is null or no longer busy, so this Cancel has no lasting
            // effect on the new worker made below.
            Cancel();

            // Clears the last run's outcome so that f_Complete cannot show an old result or error.
            mException = null;
            mTheResult = null;
            mResultDescription = String.Empty;
            // A new worker is made for every run; MThread_RunWorkerCompleted uses that identity to
            // ignore completions from older workers.
            mThread = new BackgroundWorker();
            mThread.WorkerSupportsCancellation = true;
            mThread.WorkerReportsProgress = true;
            // These removals do nothing on a brand-new worker; the matching pair for mError and
            // BackGroundWorkerCompleted below does matter, because those events belong to this
            // instance and survive across runs.
            mThread.DoWork -= MThread_DoWork;
            mThread.ProgressChanged -= MThread_ProgressChanged;
            mThread.RunWorkerCompleted -= MThread_RunWorkerCompleted;

            // Removing before adding keeps at most one subscription of each handler, however many
            // times Process runs.
            mError -= f_Show;
            BackGroundWorkerCompleted -= VectorifyLayer_BackGroundWorkerCompleted;

            // Progress is reported through ProgressChanged, which BackgroundWorker raises on the
            // context that called RunWorkerAsync.
            mThread.DoWork += MThread_DoWork;
            mThread.ProgressChanged += MThread_ProgressChanged;
            mThread.RunWorkerCompleted += MThread_RunWorkerCompleted;

            mError += f_Show;
            BackGroundWorkerCompleted += VectorifyLayer_BackGroundWorkerCompleted;

            // The worker is passed as the argument, but MThread_DoWork reads it from sender
            // instead.
            mThread.RunWorkerAsync(mThread); // Pass now this thread in Arg
        }

        /// <summary>
        /// Raised by ProcessError. When an exception has been stored, the dialog's completion
        /// action becomes the error message box, and the dialog is then marked complete.
        /// </summary>
        private void f_Show(object sender, EventArgs e)
        {
            if (mException != null)
                mFrm.ActionCompleted = f_Complete_Error;
            mFrm.ActionComplete = true;
        }

        /// <summary>
        /// Runs on every normal completion and makes f_Complete the dialog's completion action;
        /// f_Complete itself checks mException before showing anything.
        /// </summary>
        private void VectorifyLayer_BackGroundWorkerCompleted(object sender, EventArgs e)
        {
            mFrm.ActionCompleted = f_Complete;
            mFrm.ActionComplete = true;
        }

        /// <summary>
        /// Completion handler for every worker. It forgets the finished worker, restarts if a rerun
        /// is pending, and otherwise raises BackGroundWorkerCompleted.
        /// </summary>
        private void MThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A completion from a worker that is no longer mThread is ignored, so a cancelled old
            // run cannot overwrite the newer run's state.
            if (mThread != sender) return;
            mThread = null; // Remove the now complete thread from reference
            // With a rerun pending, the completion event is not raised for the cancelled run; only
            // the restarted run will raise it.
            if (mProcessAgain)
            {
                mProcessAgain = false;
                Process();
                return;
            }
            // Subscribers get the RunWorkerCompletedEventArgs directly, including its Cancelled
            // flag.
            mEventHandlerBackgroundWorkerComplete?.Invoke(this, e);
        }

        /// <summary>
        /// Only sends the percentage to the progress dialog; user state is not used.
        /// </summary>
        private void MThread_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            mFrm.ProgressPercentage = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the worker thread and dispatches on mOperationType. Any exception is caught and
        /// stored, so RunWorkerCompletedEventArgs never carries it; callers must check mException.
        /// </summary>
        private void MThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var thread = sender as BackgroundWorker;
            try
            {
                // An operation type with no branch here finishes at once with no result and no
                // error.
                if (mOperationType == OperationType.Buffer)
                    GetBuffer(thread, e); // do the work then
                else if (mOperationType == OperationType.Clip)
                    ClipLayer(thread, e); // Clip the Layer
                else if (mOperationType == OperationType.Contour)
                    GetContour(thread, e); // Create a New Layer Of Areas & Contours from an existing volumetric data source
                else if (mOperationType == OperationType.Drape)
                    GetDrape(thread, e);
                else if (mOperationType == OperationType.Voronoi)
                    DoVoronoiDiagram(thread, e);
                else if (mOperationType == OperationType.GridData)
                    DoGridData(thread, e);
                else if (mOperationType == OperationType.GeneralOperation)
                    GetOperation(thread, e);
            }
            catch (Exception ex)
            {
                // Stored for f_Complete and f_Show to report; the worker then completes normally.
                mException = ex;
            }
        }

        /// <summary>
        ///     Indicates whether the layer operation is still running
        /// </summary>
        public bool Busy => mThread != null && mThread.IsBusy;

        /// <summary>
        /// Custom accessors store handlers in mEventHandlerBackgroundWorkerComplete through
        /// Delegate.Combine and Delegate.Remove.
        /// </summary>
        public event EventHandler BackGroundWorkerCompleted
        {
            add => mEventHandlerBackgroundWorkerComplete = (EventHandler)System.Delegate.Combine(mEventHandlerBackgroundWorkerComplete, value);
            remove => mEventHandlerBackgroundWorkerComplete = (EventHandler)System.Delegate.Remove(mEventHandlerBackgroundWorkerComplete, value);
        }

        /// <summary>
        /// Only requests cancellation; the running worker method stops at its next
        /// CancellationPending check, setting e.Cancel and leaving mTheResult unset.
        /// </summary>
        public void Cancel()
        {
            if (mThread == null) return;
            // CancelAsync requires WorkerSupportsCancellation, which Process always sets on the
            // workers it creates.
            mThread.CancelAsync();
        }

        /// <summary>
        /// Records a failure message as mException and raises the private error event with the
        /// current worker as sender. Worker methods call it and then Cancel, so the run ends early
        /// with no result.
        /// </summary>
        private void ProcessError(string str)
        {
            mException = new Exception(str);
            // Called from worker methods, so the error handler runs on the worker thread.
            mEventHandlerBackGroundWorkerError?.Invoke(mThread, new EventArgs());
        }

        /// <summary>
        /// Private event whose only subscriber, added by Process, is f_Show.
        /// </summary>
        private event EventHandler mError
        {
            add => mEventHandlerBackGroundWorkerError = (EventHandler)System.Delegate.Combine(mEventHandlerBackGroundWorkerError, value);
            remove => mEventHandlerBackGroundWorkerError = (EventHandler)System.Delegate.Remove(mEventHandlerBackGroundWorkerError, value);
        }

        /// <summary>
        /// Entry point for contouring. The contour values come from an expression compiled against
        /// the layer's data.
        /// </summary>
        public void ContourAVariable()
        {
            if (mLayer == null || mManager == null) return;

            if (mParameterEditor == null) CreateParameterEditor();
            mParameterEditor.OperationType = OperationType.Contour;
            mOperationType = OperationType.Contour;

            mParameterEditor.ProcessAction = StartContourAVariable;

            if (!mParameterEditor.Visible) mParameterEditor.Show(mManager.ActiveScene);
        }

        /// <summary>
        /// Worker method for Contour mode. It checks the contour range, compiles the value
        /// expression, builds a TinZ from the layer's geometries and fills a new table with contour
        /// features for each level.
        /// </summary>
        private void GetContour(BackgroundWorker thread, DoWorkEventArgs e)
        {
            var theLayer = mLayer;
            if (!(theLayer.Data is DataTable theTable))
            {
                ProcessError("The data source attached to this layer is not a DataTable");
                Cancel();
                return;
            }

            // All contour settings are read from the editor at once, before any checks.
            var p = mParameterEditor.ContourPars;
            var from = p.ContourFrom;
            var to = p.ContourTo;
            var by = p.ContourInterval;
            var varName = p.ContourVariable;
            var selectedGeoms = p.SelectedGeometries;
            var generateArea = p.FilledPolygonContours;

            // Intervals below 0.00001, including zero and negatives, are rejected before the
            // division below.
            if (by < 0.00001)
            {
                ProcessError("Contour Interval should be set to a value greater than zero!");
                Cancel();
                return;
            }

            // Number of contour steps, rounded up; for example, from 0 to 10 by 3 gives
            // ceiling(3.33) = 4.
            var count = (int)Math.Ceiling((to - from) / by);
            // Zero or less happens when From is not below To.
            if (count <= 0)
            {
                ProcessError("Contour Interval to large or Contour From too close to Contour To");
                Cancel();
                return;
            }

            // A step count above one million is refused, since it would produce an impractically
            // large table.
            if (count > 1000000)
            {
                ProcessError(
                    "Are you really sure you want to do this? Did you not check what you entered?");
                // a million contours :D Really!
                Cancel();
                return;
            }

            // Compiles the variable text as an expression over the layer's data; on failure a
            // message box is shown and the method returns without a result, so f_Complete shows
            // nothing.
            var compVal = new DataSourceComputedValue(Layer)
            {
                Expression = varName
            };
            if (!compVal.Compile())
            {
                MessageBox.Show("Unable to compile contour value measurement expression: " +
                                compVal.ErrorString);
                return;
            }

            // generate a TinZ from the volumetric geometries in the layer
            var tinz =
                ContourFunctions.GetContourTinz(new List<Geometry>(Layer.AllGeometries), compVal, selectedGeoms, thread);
            // A fresh, schemaless DataTable; PopulateContourTable is expected to add both columns
            // and rows.
            mTheResult = new DataTable();

            // Take the layer and produce new areas!
            ContourFunctions.PopulateContourTable(mTheResult, from, by, count, tinz, generateArea, thread);
            // Description names the variable and the interval; for example "Depth" by 2 gives
            // "...: Contoured Values of Depth Each 2".
            mResultDescription = theLayer.Description + ": Contoured Values of " + varName +
                                    " Each " + by;

            if (thread != null && thread.WorkerReportsProgress)
                thread.ReportProgress(100);
        }

        /// <summary>
        /// Entry point for draping the layer's features onto the surfaces chosen in the editor.
        /// </summary>
        public void Drape()
        {
            if (mLayer == null || mManager == null) return;

            if (mParameterEditor == null) CreateParameterEditor();
            mParameterEditor.OperationType = OperationType.Drape;
            mOperationType = OperationType.Drape;

            mParameterEditor.ProcessAction = StartDrape;
            if (!mParameterEditor.Visible) mParameterEditor.Show(mManager.ActiveScene);
        }

        /// <summary>
        /// Worker method for Drape mode. Surfaces chosen in the editor are merged into one TinZ,
        /// and each feature is draped along the active scene's view Z vector, with the draped shape
        /// placed in the row's Geometry column.
        /// </summary>
        private void GetDrape(BackgroundWorker thread, DoWorkEventArgs e)
        {
            var theLayer = mLayer;
            if (!(theLayer.Data is DataTable theTable))
            {
                ProcessError("The data source attached to this layer is not a DataTable");
                Cancel();
                return;
            }


            var ret = theTable.Clone();
            var geomCol = -1;

            for (var j = 0; j < ret.Columns.Count; j++)
            {
                if (thread != null) // is it a real thread or generate to prevent errors than to function?
                {
                    if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (thread.WorkerReportsProgress)
                    {
                        // update the database grid
                        var percenter = 5 * j / ret.Columns.Count; // Update 5% of the time
                        thread.ReportProgress(percenter);
                    }
                }

                if (ret.Columns[j].DataType != typeof(Geometry)) continue;
                geomCol = j;
                break;
            }

            if (geomCol == -1)
            {
                ProcessError(
                    "The layers attached objects are not Geometry Objects. Layers containing Geometry Objects are required for Artifact creation.");
                Cancel();
                return;
            }

            // Checked after the Geometry column, so a layer without geometry is reported first
            // even when no surface is chosen.
            if (mParameterEditor.DrapeSurfaces.Count == 0)
            {
                ProcessError("No Target Drape Surface Identified");
                Cancel();
                return;
            }

            // One empty TinZ takes the merge of all chosen surfaces, so each feature is draped
            // against their union.
            var tinz = new TinZ();

            // Cast<TinZ> throws if any chosen surface is not a TinZ; MThread_DoWork catches that
            // into mException.
            tinz.MergWithList(new List<TinZ>(mParameterEditor.DrapeSurfaces.Cast<TinZ>()));
            if (!mParameterEditor.SelectedGeometries) // ALL FEATURES
            {
                var iCount = 0;
                var geos =
                    new List<Geometry>(theLayer
                        .AllGeometries); // Copy all geometries to avoid enum being modified errors
                foreach (var g in geos)
                {
                    // Need to support cancel in our loops
                    if (thread != null) // then run silently?
                    {
                        if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                        {
                            e.Cancel = true;
                            return;
                        }

                        if (thread.WorkerReportsProgress)
                        {
                            var percenter = 5 + 95 * iCount / geos.Count; // Update 5% of the time
                            thread.ReportProgress(percenter);
                        }
                    }

                    iCount++;

                    var vals = (g.Tag as DataRow).ItemArray;
                    // Uses the view vector of the scene active at this moment, which is also what
                    // the description records.
                    var feat = tinz.Drape(g, mManager.ActiveScene.ViewZVector);
                    feat.Highlighted = false;
                    vals[geomCol] = feat;
                    ret.Rows.Add(vals);
                }

                mTheResult = ret;
                mResultDescription = theLayer.Description + ": Draped to View Vector " +
                                        mManager.ActiveScene.ViewZVector;
            }
            else if (mParameterEditor.SelectedGeometries)
            {
                // Reached only when SelectedGeometries is true, since the first branch handled
                // false.
                var geos = theLayer.HighlightedGeometries();
                if (geos.Count == 0)
                {
                    ProcessError("No Feature(s) Selected  \n\nPlease select the required feature(s).");
                    Cancel();
                    return;
                }

                var iCount = 0;
                foreach (var g in geos)
                {
                    if (thread != null)
                    {
                        if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                        {
                            e.Cancel = true;
                            return;
                        }

                        if (thread.WorkerReportsProgress)
                        {
                            var percenter = 10 + 90 * iCount / geos.Count; // Update 10% of the time
                            thread.ReportProgress(percenter);
                        }
                    }

                    iCount++;

                    var vals = (g.Tag as DataRow).ItemArray;
                    var feat = tinz.Drape(g, mManager.ActiveScene.ViewZVector);
                    feat.Highlighted = false;
                    vals[geomCol] = feat;
                    ret.Rows.Add(vals);
                }

                mTheResult = ret;
                mResultDescription = theLayer.Description + ": Draped to View Vector " +
                                        mManager.ActiveScene.ViewZVector;
            }

            if (thread != null && thread.WorkerReportsProgress)
                thread.ReportProgress(100); // Complete!!!!!
        }

        /// <summary>
        /// Entry point for gridding. The editor is given the current manager and layer again just
        /// before it is shown.
        /// </summary>
        public void GridData()
        {
            if (mLayer == null || mManager == null) return;

            if (mParameterEditor == null) CreateParameterEditor();
            mParameterEditor.OperationType = OperationType.GridData;
            mOperationType = OperationType.GridData;

            // Re-sets values that the property setters and CreateParameterEditor already pass on.
            mParameterEditor.Manager = mManager;
            mParameterEditor.Layer = mLayer;

            mParameterEditor.ProcessAction = DoGridData;
            if (!mParameterEditor.Visible) mParameterEditor.Show(mManager.ActiveScene);
        }

        /// <summary>
        /// Worker method for Voronoi mode. Point centroids are collected into a MultiPoint, its
        /// Voronoi cells are built, optionally within a padded bounding box, and each cell replaces
        /// the geometry in a copy of its source point's row.
        /// </summary>
        private void DoVoronoiDiagram(BackgroundWorker thread, DoWorkEventArgs e)
        {
            var theLayer = mLayer;
            var p = mParameterEditor.VoronoiPars;

            if (!(theLayer.Data is DataTable theTable))
            {
                ProcessError("The data source attached to this layer is not a DataTable");
                Cancel();
                return;
            }

            var ret = theTable.Clone();
            var geomCol = -1;
            for (var j = 0; j < ret.Columns.Count; j++)
            {
                if (thread != null) // is it a real thread or generate to prevent errors than to function?
                {
                    if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (thread.WorkerReportsProgress)
                    {
                        // update the database grid
                        var percenter = 5 * j / ret.Columns.Count; // Update 5% of the time
                        thread.ReportProgress(percenter);
                    }
                }

                if (ret.Columns[j].DataType != typeof(Geometry)) continue;
                geomCol = j;
                break;
            }

            if (geomCol == -1)
            {
                ProcessError(
                    "The layers attached objects are not Geometry Objects. Layers containing Geometry Objects are required for Artifact creation.");
                Cancel();
                return;
            }

            List<Geometry> geos;
            if (!p.SelectedGeometries)
            {
                // Only SPoint2D features take part; any other geometry type in the layer is
                // skipped without a message.
                geos = new List<Geometry>(theLayer.AllGeometries.Where(x => x is SPoint2D));
            }
            else
            {
                geos = new List<Geometry>(theLayer.HighlightedGeometries().Where(x => x is SPoint2D));
                if (geos.Count == 0)
                {
                    ProcessError(
                        "No Feature(s) Selected  \n\nPlease select the required feature(s).");
                    Cancel();
                    return;
                }
            }

            // Get the Voronoi Diagram here
            var mp = new MultiPoint();
            // The point-collection loop uses the first 30 percent of the progress bar; for
            // example, 50 points at iCount = 25 gives 30 * 25 / 50 = 15.
            var iCount = 0;
            foreach (var g in geos)
            {
                // Need to support cancel in our loops
                if (thread != null) // then run silently?
                {
                    if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (thread.WorkerReportsProgress)
                    {
                        var percenter = 30 * iCount / geos.Count; // Update 30% of the time
                        thread.ReportProgress(percenter);
                    }
                }

                iCount++;

                // Each point's centroid, projected to 2D, is added in the same order as geos,
                // which the row pairing below depends on.
                mp.Add(g.Centroid().Project2D());
            }

            // The counter is reused to index geos while the cells are walked.
            iCount = 0;

            // The bounds of the collected points are grown by BoxPadding before projection, so the
            // box leaves a margin around the outer points.
            var bounds = mp.Bounds();
            bounds = bounds.Expand(p.BoxPadding);
            var bounds2d = bounds.Project();
            // Without DrawBox, an empty Geometry is passed in place of the padded envelope.
            var Box = p.DrawBox ? bounds2d.Envelope() : new Geometry();

            // Cells are paired with source rows by position, so this relies on Voronoi returning
            // exactly one cell per input point in input order.
            foreach (var g in mp.Voronoi(Box, p.VoronoiMaxInternalCellSize, p.VoronoiMaxBoundaryCellSize))
            {
                if (thread != null) // then run silently?
                {
                    if (thread.CancellationPending && e != null) // does the thread need to be cancelled
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (thread.WorkerReportsProgress)
                    {
                        // Covers 30 to 99 percent; for example, 40 cells at iCount = 20 gives 30 +
                        // 1400 / 40 = 65.
                        var percenter = 30 + 70 * iCount / geos.Count; // Update 70% of the time
                        thread.ReportProgress(percenter);
                    }
                }

                // The cell at position iCount takes the attribute values of the point at the same
                // position in geos.
                var vals = (geos[iCount].Tag as DataRow).ItemArray;
                vals[geomCol] = g;
                ret.Rows.Add(vals);

                iCount++;
            }

            // Features that were not points contribute no rows, so the result can have fewer rows
            // than the source layer.
            mTheResult = ret;
            mResultDescription = theLayer.Description + ": Voronoi Diagram ";
            if (thread != null && thread.WorkerReportsProgress)
                thread.ReportProgress(100); // Complete!!!!!
        }

        /// <summary>
        /// Entry point for the Voronoi diagram; the parameterless DoVoronoiDiagram overload is
        /// bound to ProcessAction.
        /// </summary>
        public void VoronoiDiagram()
        {
            if (mLayer == null || mManager == null) return;

            if (mParameterEditor == null) CreateParameterEditor();
            mParameterEditor.OperationType = OperationType.Voronoi;
            mOperationType = OperationType.Voronoi;

            mParameterEditor.ProcessAction = DoVoronoiDiagram;
            if (!mParameterEditor.Visible) mParameterEditor.Show(mManager.ActiveScene);
        }

        /// <summary>
        /// Cancel callback for the progress dialog. Clearing mProcessAgain first keeps a pending
        /// rerun from starting once the current worker finishes.
        /// </summary>
        private void CancelBackgroundThread()
        {
            mProcessAgain = false;
            Cancel();
            mFrm.Visible = false;
        }

        /// <summary>
        /// Completion action chosen by f_Show; it expects mException to be set, which f_Show checks
        /// before choosing it.
        /// </summary>
        private void f_Complete_Error()
        {
            MessageBox.Show(mException.Message, "Layer Operation Error ...");
        }

        /// <summary>
        /// Completion action for a finished run. It offers the result as a new layer with colour
        /// and border width chosen per operation type, then clears the result.
        /// </summary>
        private void f_Complete()
        {
            // Add the result if it hasn't Errored out
            if (mException != null)
            {
                MessageBox.Show("Layer Operation Failed... " + mException.Message);
                return;
            }

            // Each branch needs a result and a non-empty description, so cancelled runs, runs that
            // failed early and the Clip worker's silent return without a clip geometry all show
            // nothing.
            if (mOperationType == OperationType.Buffer && mTheResult != null && mResultDescription != string.Empty)
            {
                ShowLayerParameters(mTheResult, mResultDescription, mLayer.DefaultColour, 1.0);
            }
            else if (mOperationType == OperationType.GeneralOperation && mTheResult != null &&
                     mResultDescription != string.Empty)
            {
                ShowLayerParameters(mTheResult, mResultDescription, mLayer.DefaultColour, 1.0);
            }
            else if (mOperationType == OperationType.Clip && mTheResult != null && mResultDescription != string.Empty)
            {
                ShowLayerParameters(mTheResult, mResultDescription, mLayer.DefaultColour, mLayer.BorderWidth);
            }
            else if (mOperationType == OperationType.Contour && mTheResult != null &&
                     mResultDescription != string.Empty)
            {
                ShowLayerParameters(mTheResult, mResultDescription, SVUColor.Green, 0.0);
            }
            else if (mOperationType == OperationType.Drape && mTheResult != null && mResultDescription != string.Empty)
            {
                ShowLayerParameters(mTheResult, mResultDescription, mLayer.DefaultColour, mLayer.BorderWidth);
            }
            else if (mOperationType == OperationType.Voronoi && mTheResult != null &&
                     mResultDescription != string.Empty)
            {
                // Voronoi cells use the layer colour with alpha 128 and a border width of 2.
                ShowLayerParameters(mTheResult, mResultDescription, SVUColor.FromArgb(128, mLayer.DefaultColour), 2.0);
            }
            else if (mOperationType == OperationType.GridData && mGridDataResult != null &&
                     mResultDescription != string.Empty)
            {
                // Grid results are coloured by the first variable name of the grid, with 5 passed
                // to SetBestFitColors.
                ShowLayerParameters(mGridDataResult, mResultDescription,
                    "Values from Operator " + mGridDataResult.VariableName(0),
                    5);
            }

            // Let's now reset the pointers to the generated result datatables
            mTheResult = null;
            // Clearing the description means a later completion cannot show this result again;
            // mGridDataResult is left as it is.
            mResultDescription = string.Empty;
        }

        /// <summary>
        /// Starter for contouring, bound to ProcessAction in ContourAVariable; like the other
        /// starters below it only sets the dialog caption through CancelDialog.
        /// </summary>
        private void StartContourAVariable()
        {
            CancelDialog("Generating Contours");
        }

        private void GetBuffer()
        {
            CancelDialog("Finding Intersections");
        }

        private void GetOperation()
        {
            CancelDialog("Performing Operation");
        }

        private void StartClipLayer()
        {
            CancelDialog("Clipping Layer");
        }

        private void StartDrape()
        {
            CancelDialog("Draping Layer");
        }

        private void DoVoronoiDiagram()
        {
            CancelDialog("Computing Voronoi Diagram");
        }

        private void DoGridData()
        {
            CancelDialog("Gridding Operator Results");
        }

        #endregion Background Worker and stuffs

        #endregion Methods
    }
}
