/*
 * Builds new layers from one source layer and its scene manager. Each public entry method records
 * the chosen operation in _Operation, sets up the shared parameter form, and gives that form a
 * process action. The process action opens the progress form and calls Process, which starts a
 * BackgroundWorker. worker_DoWork branches on _Operation to a builder method. The builder fills
 * _DataTable (or _Grid) and _NewLayerDescription, or sets _Error. When the worker finishes, the
 * progress form's completion callback either reports the error or passes the result to a
 * CreateNewLayer overload, which adds the layer only if the properties dialog returns OK. Copying
 * a selection skips the worker and goes straight to CreateNewLayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BrireLix.Spatial.VU;
using ColorMine.ColorSpaces;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using BrireLix.OfficeTools;

namespace BrireLix.Spatial.Controls
{
    public partial class LayerOperations
    {
        public LayerOperations() { }

        /// <summary>
        /// The source layer for every operation; each builder reads it through a local copy.
        /// </summary>
        VU.Layer _Layer;
        public VU.Layer Layer
        {
            get { return _Layer; }
            set
            {
                // Forwarding to an open parameter form keeps its choices tied to the current
                // layer; when no form exists, CreateOpsForm copies the value in later.
                _Layer = value;
                if (_frmLayerOps != null)
                {
                    _frmLayerOps.Layer = _Layer;
                }
            }
        }

        /// <summary>
        /// The scene manager that owns the new layers and supplies their projection, SRID and the
        /// active scene used as owner window.
        /// </summary>
        VU.SceneManager _Manager;
        public VU.SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                // Forwarded the same way as Layer, only when the parameter form already exists.
                _Manager = value;

                if (_frmLayerOps != null)
                {
                    _frmLayerOps.Manager = _Manager;
                }
            }
        }

        /// <summary>
        /// Set by the most recent entry method and read both by worker_DoWork and by the completion
        /// callback, so it must hold the right value before Process starts the worker.
        /// </summary>
        OperationType _Operation;
        /// <summary>
        /// Result table filled by a builder on the worker thread; read and then cleared by the
        /// completion callback on the UI thread.
        /// </summary>
        DataTable _DataTable;
        /// <summary>
        /// Read only by the GridData branch of the completion callback.
        /// </summary>
        GridZ _Grid;
        /// <summary>
        /// Holds the failure from SetError or from the catch in worker_DoWork; Process clears it
        /// before each run.
        /// </summary>
        Exception _Error;

        #region LayerFromSelection

        /// <summary>
        /// Runs synchronously, without the parameter form or a worker. It copies the rows behind
        /// the highlighted geometries into a table with the source schema, putting a cloned,
        /// unhighlighted geometry in the geometry column.
        /// </summary>
        public void NewLayerFromSelection()
        {
            if (_Layer == null || _Manager == null)
                return;

            VU.Layer layer = _Layer;


            DataTable dtLayer = layer.Data as DataTable;

            // The empty-selection check comes before the data-source check, so a layer with
            // nothing selected reports that first.
            IList<Geometry> geoms = layer.HighlightedGeometries();
            if (geoms.Count == 0)
            {
                MessageBox.Show("Layer has no selected geometries");
                return;
            }

            
            if (dtLayer == null)
            {
                MessageBox.Show("Layer does not have a supported data source for this operation");
                return;
            }

            // DataTable.Clone copies columns and constraints but no rows, so the new table starts
            // empty with the same schema.
            DataTable dt = dtLayer.Clone();

            // Only the first column whose DataType is Geometry is treated as the geometry column;
            // later geometry columns are copied unchanged.
            int geomColIndex = -1;
            for (int i = 0; i < dt.Columns.Count; i++)
            {

                if (dt.Columns[i].DataType == typeof(Geometry))
                {
                    geomColIndex = i;
                    break;
                }
            }

            if (geomColIndex == -1)
            {
                MessageBox.Show("Layer does not have geometries");
                return;
            }


            foreach (Geometry geom in geoms)
            {
                // Each geometry's Tag is taken to be its source DataRow; ItemArray returns a new
                // array, so replacing an element leaves the source row unchanged.
                object[] items = (geom.Tag as DataRow).ItemArray;

                // Cloning keeps the new layer from sharing geometry objects with the source, and
                // clearing Highlighted stops the copies from showing as selected.
                Geometry newGeom = geom.Clone();
                newGeom.Highlighted = false;
                items[geomColIndex] = newGeom;

                dt.Rows.Add(items);
            }

            _Operation = OperationType.LayerFromSelected;
            // The border width falls back to the default of 0.0, unlike the worker-based
            // operations.
            CreateNewLayer(dt, layer.Description + " - Selected items", _Layer.DefaultColour);
        }
        #endregion
        #region OperationForm

        /// <summary>
        /// The one parameter form shared by all operations; null while no form is open.
        /// </summary>
        frmLayerOperations _frmLayerOps = null;

        /// <summary>
        /// Creates the form lazily and copies in the current Layer and Manager, because the
        /// property setters forward values only to a form that already exists.
        /// </summary>
        void CreateOpsForm()
        {
            if (_frmLayerOps == null)
            {
                _frmLayerOps = new frmLayerOperations();
                // Closing the form clears the reference, so the next entry method builds a fresh
                // form instead of showing a disposed modeless one.
                _frmLayerOps.FormClosed += _frmLayerOps_Closed;
                _frmLayerOps.Layer= _Layer;
                _frmLayerOps.Manager= _Manager;
               
            }
        }

        private void _frmLayerOps_Closed(object sender, EventArgs e)
        {
            _frmLayerOps = null;
        }
        /// <summary>
        /// Only prepares and shows the form; buffering starts when the form invokes ProcessAction,
        /// which opens the progress form and starts the worker.
        /// </summary>
        public void NewLayerWithinBufferDistance()
        {

            if (_Layer == null || _Manager == null)
                return;

            
            if (_frmLayerOps == null)
            {
                CreateOpsForm();
            }

            // The form's mode and this object's _Operation are set together, so the form shows
            // buffer parameters and worker_DoWork later picks the buffer builder.
            _frmLayerOps.OperationType = OperationType.Buffer;

            _Operation = OperationType.Buffer;
            
            // ProcessAction is replaced on every entry, so the form's run action always starts the
            // operation chosen last.
            _frmLayerOps.ProcessAction = () => { CreateBackGroundWorker("Creating Buffered Layer"); };

            // A visible form is reused as it is; a hidden one is shown modeless, owned by the
            // active scene cast to IWin32Window.
            if (!_frmLayerOps.Visible)
                _frmLayerOps.Show((IWin32Window)_Manager.ActiveScene);
        }

        /// <summary>
        /// Same pattern as buffering, for running a user script over each row; the Layer is pushed
        /// to the form again even if the form already exists.
        /// </summary>
        public void NewLayerFromOperation()
        {
            if (_Layer == null || _Manager == null)
                return;

            
            if (_frmLayerOps == null)
            {
                CreateOpsForm();
            }

            _frmLayerOps.OperationType = OperationType.GeneralOperation;
            _frmLayerOps.Layer = _Layer;
            _Operation = OperationType.GeneralOperation;
            _frmLayerOps.ProcessAction = () => { CreateBackGroundWorker("General layer operation"); };

            if (!_frmLayerOps.Visible)
                _frmLayerOps.Show((IWin32Window)_Manager.ActiveScene);
        }

        /// <summary>
        /// Runs on the worker thread and reads its parameters from the form. When an aggregation
        /// layer is set, each geometry gets its own radius from InverseAggregator; otherwise every
        /// geometry gets the same distance. The first 5% of progress covers the column scan and the
        /// rest covers the rows.
        /// </summary>
        void CreateNewLayerWithinBufferDistance(BackgroundWorker worker, DoWorkEventArgs e)
        {
            VU.Layer layer = _Layer;

            var pars = _frmLayerOps.BufferPars;
          

            DataTable dtLayer = layer.Data as DataTable;

            if (dtLayer == null)
            {
                // SetError raises ErrorOccured, which marks the progress form complete with the
                // message; Cancel then requests cancellation of the running worker.
                SetError("Layer does not have a supported data source for this operation");
                Cancel();
                return;
            }

           

            DataTable dt = dtLayer.Clone();

           

            int geomColIndex = -1;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (worker != null)
                {
                    // Cancellation is checked at each step, and e.Cancel is set only when event
                    // args were supplied.
                    if (worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        // For example, column 2 of 10 gives (int)(5.0 * 2 / 10) = 1%.
                        int perc = (int)(5.0 * (double)i / (double)dt.Columns.Count);
                        worker.ReportProgress(perc);

                    }
                }

                if (dt.Columns[i].DataType == typeof(Geometry))
                {
                    geomColIndex = i;
                    break;
                }
            }

            if (geomColIndex == -1)
            {
                SetError("Layer does not have geometries");
                Cancel();
                return;
            }

            

            if (pars.AggLayer != null)
            {
                var list = new List<Geometry>();
                // Aggregation mode uses either every geometry or only the highlighted ones.
                if (!pars.SelectedGeometries)
                {
                    list = new List<Geometry>(layer.AllGeometries);
                }
                else
                {
                    list = new List<Geometry>(layer.HighlightedGeometries());
                }

                // Only an empty selection is an error; a layer with no geometries at all just
                // yields an empty table.
                if (list.Count == 0 && pars.SelectedGeometries)
                {
                    SetError("Layer has no selected geometries");
                    Cancel();
                    return;
                }

                int row = 0;
                var inverseAgg = new InverseAggregator();
                // The aggregation layer's table is used as a DataTable, and the sum of AggColumn
                // is computed once and passed to every radius call instead of being recomputed per
                // geometry.
                inverseAgg.Table = pars.AggLayer.Data as DataTable;
                double sum = DataSetExtensions.Sum(inverseAgg.Table, pars.AggColumn);

                foreach (Geometry geom in list)
                {
                    if (worker != null)
                    {
                        if (worker.CancellationPending && e != null)
                        {
                            e.Cancel = true;
                            return;
                        }

                        if (worker.WorkerReportsProgress)
                        {
                            // For example, row 50 of 200 gives 5 + (int)(95.0 * 50 / 200) = 5 + 23
                            // = 28%.
                            int perc = 5 + (int)(95.0 * (double)row / (double)list.Count);
                            worker.ReportProgress(perc);
                        }
                    }
                    row++;

                    object[] items = (geom.Tag as DataRow).ItemArray;


                    // The radius is looked up at the projected centroid of each geometry.
                    var point = geom.Centroid().UnderlyingPoint.Project();

                    
                    var radius = inverseAgg.RadiusAtAggregationValue2D(point,  pars.AggValue, sum, pars.AggColumn, 1.0);
                    // A NaN radius drops that row, so the output can have fewer rows than the
                    // input.
                    if (!double.IsNaN(radius))
                    {
                        Geometry bufferedGeom = geom.Buffer(radius);

                        bufferedGeom.Highlighted = false;
                        items[geomColIndex] = bufferedGeom;

                        dt.Rows.Add(items);
                    }
                }
                this._DataTable= dt;
                // The column name is read from the aggregation table's columns using
                // pars.AggColumn.
                this._NewLayerDescription = layer.Description + " - Buffered " + (pars.SelectedGeometries ? "Selected" : "All") + " SUM " + inverseAgg.Table.Columns[ pars.AggColumn].ColumnName + " = " + pars.AggValue.ToString();

            }
            else
                {
                    // A Distance value that cannot be converted throws; worker_DoWork catches the
                    // exception and stores it in _Error.
                    double dist = Convert.ToDouble(pars.Distance);

                if (!pars.SelectedGeometries)
                {
                    {
                        int row = 0;
                        var list = new List<Geometry>(layer.AllGeometries);
                        foreach (Geometry geom in list)
                        {
                            if (worker != null)
                            {
                                if (worker.CancellationPending && e != null)
                                {
                                    e.Cancel = true;
                                    return;
                                }

                                if (worker.WorkerReportsProgress)
                                {
                                    // All-geometry mode starts row progress at 5%, just after the
                                    // column scan.
                                    int perc = 5 + (int)(95.0 * (double)row / (double)list.Count);
                                    worker.ReportProgress(perc);
                                }
                            }
                            row++;

                            object[] items = (geom.Tag as DataRow).ItemArray;

                            Geometry bufferedGeom = geom.Buffer(dist);

                            bufferedGeom.Highlighted = false;
                            items[geomColIndex] = bufferedGeom;

                            dt.Rows.Add(items);
                        }
                        this._DataTable = dt;
                        // The distance is written with double.ToString, so its format follows the
                        // current culture.
                        this._NewLayerDescription = layer.Description + " - All items buffered within " + dist.ToString() + " units";
                    }
                }
                else if (pars.SelectedGeometries)
                {
                    // Unlike the all-geometry branch, the selected branch fails with an error when
                    // nothing is highlighted.
                    IList<Geometry> list = layer.HighlightedGeometries();
                    if (list.Count == 0)
                    {
                        SetError("Layer has no selected geometries");
                        Cancel();
                        return;
                    }

                    int row = 0;
                    foreach (Geometry geom in list)
                    {
                        if (worker != null)
                        {
                            if (worker.CancellationPending && e != null)
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (worker.WorkerReportsProgress)
                            {
                                // The selected branch starts row progress at 10%; for example, row
                                // 3 of 4 gives 10 + (int)67.5 = 77%.
                                int perc = 10 + (int)(90.0 * (double)row / (double)list.Count);
                                worker.ReportProgress(perc);
                            }
                        }
                        row++;
                        object[] items = (geom.Tag as DataRow).ItemArray;

                        Geometry bufferedGeom = geom.Buffer(dist);
                        bufferedGeom.Highlighted = false;

                        items[geomColIndex] = bufferedGeom;

                        dt.Rows.Add(items);
                    }
                    this._DataTable = dt;
                    this._NewLayerDescription = layer.Description + " - Selected items buffered within " + dist.ToString() + " units";
                }
            }
            if (worker != null)
            {
                if (worker.WorkerReportsProgress)
                {
                    // 100% is reported only when the builder gets this far; early returns stop
                    // progress where it was.
                    int perc = 100;
                    worker.ReportProgress(perc);
                }
            }
        }

        #endregion

        #region Internals
        /// <summary>
        /// Text of the user script; assigning it through Script also throws away the cached
        /// prepared program.
        /// </summary>
        string _Script;

        /// <summary>
        /// Setting the text sets _Program to null, so the next Program access prepares the new
        /// text.
        /// </summary>
        string Script
        {
            get { return _Script; }
            set
            {
                _Script = value;
                _Program = null;
            }
        }

        /// <summary>
        /// Created once and reused for every row and every later run, so global variables set by a
        /// script persist between rows.
        /// </summary>
        Jint.Engine _Engine;
        internal Jint.Engine Engine
        {
            get
            {
                if (_Engine == null)
                {
                    // Interop is enabled with access to the assembly that defines Geometry, and
                    // scripts may call GetType and use overloaded CLR operators.
                    _Engine = new Jint.Engine((Jint.Engine eng, Jint.Options cfg) => {

                        cfg.Interop.Enabled = true;
                        cfg.Interop.AllowedAssemblies.Add(typeof(Geometry).Assembly);
                        cfg.Interop.AllowGetType = true;
                        cfg.Interop.AllowOperatorOverloading = true;
                        cfg.Interop.Enabled = true;
                    });
                    // The namespace is bound as a script global by evaluating importNamespace in
                    // the engine itself.
                    _Engine.SetValue("BrireLix", _Engine.Evaluate("importNamespace('BrireLix');"));

                    // This starting value of the Manager global comes from the layer present when
                    // the engine is created; ProcessRow overwrites it for every row.
                    if (_Layer != null)
                    {
                        _Engine.SetValue< VU.SceneManager>("Manager",  _Layer.Engine) ;
                    }
                    else
                    {
                        _Engine.SetValue("Manager", (object)null);
                    }

            
                }
                return _Engine;
            }
        }

        /// <summary>
        /// Cached result of preparing _Script; null until Program is first read or after Script
        /// changes.
        /// </summary>
        Jint.Prepared<Acornima.Ast.Script>? _Program;
        public Jint.Prepared<Acornima.Ast.Script>? Program
        {
            get
            {
                if (_Program != null)
                    return _Program;
                // Parsing happens here, on the first row processed, so a syntax error throws
                // inside the worker and ends up in _Error.
                _Program = Jint.Engine.PrepareScript(_Script);
                return _Program;
            }
        }

        /// <summary>
        /// Binds the Row and Manager globals and then executes the prepared script. The row is
        /// wrapped in DataRowWrapper before binding, so the script receives the wrapper rather than
        /// the raw DataRow. Callers pass a row that is already in the output table.
        /// </summary>
        void ProcessRow( DataRow dr)
        {

            BrireLix.Spatial.VU.Layer.DataRowWrapper rr = new BrireLix.Spatial.VU.Layer.DataRowWrapper(dr);

            Engine.SetValue<BrireLix.Spatial.VU.Layer.DataRowWrapper>( "Row", rr );

            // Manager is rebound for each row from whatever layer Layer.FromObject finds for the
            // row, or set to null when none is found.
            var layer = BrireLix.Spatial.VU.Layer.FromObject(dr);
            if (layer != null)
            {
                Engine.SetValue<BrireLix.Spatial.VU.SceneManager>("Manager", layer.Engine);
            }

            else
            {
                Engine.SetValue("Manager", (object)null);
            }

            Engine.Execute(Program.Value);
        }

        /// <summary>
        /// Copies every row, or only the selected ones, into a clone of the source schema and runs
        /// the user script on each new row as soon as it is added. Progress follows the same 5%
        /// column scan, then 5–100% or 10–100% row scheme as buffering.
        /// </summary>
        void CreateNewLayerFromOperation(BackgroundWorker worker, DoWorkEventArgs e)
        {
            VU.Layer layer = _Layer;
            // Assigning through the Script property resets _Program, so each run prepares the
            // form's current script text.
            Script= _frmLayerOps.OperationScript;
            bool useSelectedGeometries = _frmLayerOps.SelectedGeometries;


            DataTable dtLayer = layer.Data as DataTable;

            if (dtLayer == null)
            {
                SetError("Layer does not have a supported data source for this operation");
                Cancel();
                return;
            }



            DataTable dt = dtLayer.Clone();



            int geomColIndex = -1;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (worker != null)
                {
                    if (worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        int perc = (int)(5.0 * (double)i / (double)dt.Columns.Count);
                        worker.ReportProgress(perc);

                    }
                }

                if (dt.Columns[i].DataType == typeof(Geometry))
                {
                    geomColIndex = i;
                    break;
                }
            }

            // Without a geometry column no rows are produced and no error is set; _DataTable stays
            // null, so the completion callback creates no layer.
            if (geomColIndex >= 0)
            {
                if (!useSelectedGeometries)
                {
                    int row = 0;
                    var list = new List<Geometry>(layer.AllGeometries);
                    foreach (Geometry geom in list)
                    {
                        if (worker != null)
                        {
                            if (worker.CancellationPending && e != null)
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (worker.WorkerReportsProgress)
                            {
                                int perc = 5 + (int)(95.0 * (double)row / (double)list.Count);
                                worker.ReportProgress(perc);
                            }
                        }
                        row++;

                        object[] items = (geom.Tag as DataRow).ItemArray;

                        // In the all-rows branch a non-null geometry is cloned before the row is
                        // added; DBNull values are copied as they are.
                        if (items[geomColIndex] != DBNull.Value)
                        {
                            items[geomColIndex] = ((Geometry)items[geomColIndex]).Clone();
                        }
                        // Rows.Add(object[]) returns the new row, so the script runs against the
                        // row in the new table and not the source row.
                        var dr = dt.Rows.Add(items);
                        ProcessRow(dr);
                    }
                    this._DataTable = dt;
                    // The description keeps at most the first 20 characters of the script; a
                    // 50-character script gives 20, a 5-character script gives all 5.
                    this._NewLayerDescription = layer.Description + " - General operation: " + _Script.Substring(0, Math.Min(20, _Script.Length));
                }
                else 
                {
                    IList<Geometry> list = layer.HighlightedGeometries();
                    if (list.Count == 0)
                    {
                        SetError("Layer has no selected geometries");
                        Cancel();
                        return;
                    }

                    int row = 0;
                    foreach (Geometry geom in list)
                    {
                        if (worker != null)
                        {
                            if (worker.CancellationPending && e != null)
                            {
                                e.Cancel = true;
                                return;
                            }

                            if (worker.WorkerReportsProgress)
                            {
                                int perc = 10 + (int)(90.0 * (double)row / (double)list.Count);
                                worker.ReportProgress(perc);
                            }
                        }
                        row++;
                        object[] items = (geom.Tag as DataRow).ItemArray;

                        Geometry newGeom = geom.Clone();
                        newGeom.Highlighted = false;
                        items[geomColIndex] = newGeom;

                        // The script runs on each selected row right after it is added, in
                        // selection order.
                        var dr = dt.Rows.Add(items);
                        ProcessRow(dr);
                    }
                    this._DataTable = dt;
                    this._NewLayerDescription = layer.Description + " - Selected items  General operation: " + _Script.Substring(0, Math.Min(20, _Script.Length));
                }
            }
            if (worker != null)
            {
                if (worker.WorkerReportsProgress)
                {
                    int perc = 100;
                    worker.ReportProgress(perc);
                }
            }
        }

        /// <summary>
        /// Builds a layer on the manager with the given colour and border width, takes projection
        /// and SRID from the manager, and opens the properties dialog. The layer is added and the
        /// scenes refreshed only when the dialog returns OK; any other result discards the data.
        /// </summary>
        private void CreateNewLayer(DataTable dt, string layerDescription, SVUColor color, double borderWidth=0.0)
        {
            VU.Layer layer = _Layer;


            VU.Layer lay = new VU.Layer(_Manager);
            lay.DefaultColour = color;
            lay.BorderWidth = borderWidth;
            // New layer has the same projection as the old.
            lay.ProjectionWKT = _Manager.ProjectionWKT;
            lay.SRID = _Manager.SRID; 
            lay.Data = dt;


            frmLayerProperties frm = new frmLayerProperties();

            lay.Description = layerDescription;
            frm.Layer = lay;
            frm.Text = "New layer from "+ layerDescription;
            // ShowDialog is modal, so this method blocks until the user closes the properties
            // dialog.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _Manager.LayerSet.Add(frm.Layer, false, true);

                // Scenes are refreshed only after the layer has been added, so the redraw includes
                // it.
                _Manager.RefreshScenes();
            }
            frm.Dispose();
        }

        /// <summary>
        /// Grid overload with a fixed colour; it sets no border width, so the layer keeps its
        /// default.
        /// </summary>
        private void CreateNewLayer(GridZ grid, string layerDescription, SVUColor color)
        {

            VU.Layer layer = _Layer;


            VU.Layer lay = new VU.Layer(_Manager);
            lay.DefaultColour = color;
            // New layer has the same projection as the old.
            lay.ProjectionWKT = _Manager.ProjectionWKT;
            lay.SRID = _Manager.SRID;
            lay.Data = grid;

           
            frmLayerProperties frm = new frmLayerProperties();
            
            lay.Description = layerDescription;
            frm.Layer = lay;
            frm.Text = "New layer from " + layerDescription;
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _Manager.LayerSet.Add(frm.Layer, false, true);

                _Manager.RefreshScenes();
            }
            frm.Dispose();
        }

        /// <summary>
        /// Grids create their own colour schemes
        /// </summary>
        private void CreateNewLayer(GridZ grid, string layerDescription,  string colourColumn, int autoFillCount )
        {
            VU.Layer layer = _Layer;


            VU.Layer lay = new VU.Layer(_Manager);
            
            // New layer has the same projection as the old.
            lay.ProjectionWKT = _Manager.ProjectionWKT;
            lay.SRID = _Manager.SRID;

            // Set the color column
            lay.ColourColumn = colourColumn;

            // The colour column and the data are both set before SetBestFitColors is called.
            lay.Data = grid;

            // Set the colours,
            ThemeHelpers.SetBestFitColors(lay, colourColumn, autoFillCount);


            frmLayerProperties frm = new frmLayerProperties();

            lay.Description = layerDescription;
            frm.Layer = lay;
            frm.Text = "New layer from " + layerDescription;
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _Manager.LayerSet.Add(frm.Layer, false, true);

                _Manager.RefreshScenes();
            }
            frm.Dispose();
        }
        #endregion

        #region Clip
        /// <summary>
        /// If exactly one geometry is highlighted across the whole manager, it is preset as the
        /// clip geometry; any other count leaves the form's current clip geometry unchanged.
        /// </summary>
        public void ClipLayer()
        {
            if (_Layer == null || _Manager == null)
                return;

            if (_frmLayerOps == null)
            {
                CreateOpsForm();
            }

            _frmLayerOps.OperationType = OperationType.Clip;
            _Operation = OperationType.Clip;

            IList<Geometry> geoms = _Manager.HighlightedGeometries();
            if (geoms.Count == 1)
            {
                _frmLayerOps.ClipGeometry = geoms[0];
            }
            

            _frmLayerOps.ProcessAction = () => { CreateBackGroundWorker("Creating Clipped Layer"); };

            if (!_frmLayerOps.Visible)
                _frmLayerOps.Show((IWin32Window)_Manager.ActiveScene);
        }

        /// <summary>
        /// Returns without a result when no clip geometry is set, so no layer is created and no
        /// error is shown. It throws on a non-DataTable source or an empty table, and worker_DoWork
        /// turns those exceptions into _Error.
        /// </summary>
        void CreateClippedLayer(BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (_frmLayerOps.ClipGeometry == null)
                return;

            VU.Layer layer = _Layer;


            DataTable dtLayer = layer.Data as DataTable;

            if (dtLayer == null)
            {
                throw new SpatialVUException("Cannot clip if datasource is not a DataTable");

            }
            if (dtLayer.Rows.Count == 0)
            {
                throw new SpatialVUException("No data to clip");
            }
            // A clone of the clip geometry is passed along with the worker and its event args, and
            // the returned table becomes the result.
            _DataTable = JoinProcedures.ClipDataTableWithGeometry(_frmLayerOps.ClipGeometry.Clone(), dtLayer, worker, e);
            _NewLayerDescription = "Clipped Layer";
            return;
        }

        #region BackGroundWorker
        /// <summary>
        /// One progress form, created with this object and reused for every run.
        /// </summary>
        frmBackGroundWorker _frmBackGroundWorker = new frmBackGroundWorker();

        /// <summary>
        /// Sets the caption, shows and starts the progress form, and wires its cancel button. It
        /// then pumps the message queue so the form can paint before Process starts the worker.
        /// </summary>
        private void CreateBackGroundWorker(string text)
        {

            _frmBackGroundWorker.SetText(text);
            _frmBackGroundWorker.Show();
            _frmBackGroundWorker.Start();

            // Cancel drops a run still waiting for an earlier one, only requests cancellation and
            // hides the progress form; results still pass through the completion handler.
            _frmBackGroundWorker.CancelClicked = () => { 
                _ProcessAgain = false;
                Cancel();
                _frmBackGroundWorker.Visible = false; 
            };


            Application.DoEvents();

            Process();
            
        }
        #endregion

        BackgroundWorker _Worker = null;
        bool _ProcessAgain = false;
        string _NewLayerDescription = "";
        /// <summary>
        /// While an earlier worker is still running, requests its cancellation and starts again
        /// from its completion, which is ignored; otherwise clears the shared results and starts a
        /// fresh worker that supports progress and cancellation.
        /// </summary>
        public void Process()
        {
            if (Busy)
            {
                _ProcessAgain = true;
                Cancel();
                return;
            }

            Cancel();

            _Error = null;
            _DataTable = null;
            _NewLayerDescription = "";

            _Worker = new BackgroundWorker();
            _Worker.WorkerSupportsCancellation = true;
            _Worker.WorkerReportsProgress = true;


            // Removing each handler before adding it is a no-op on the new worker, but for the
            // class's own events it keeps exactly one subscription however many times Process
            // runs.
            _Worker.DoWork -= new DoWorkEventHandler(worker_DoWork);
            _Worker.ProgressChanged -= new ProgressChangedEventHandler(worker_ProgressChanged);
            _Worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            ErrorOccured -= LayerOperationsContextMenu_ErrorOccured;
            BackGroundWorkerCompleted -= LayerOperationsContextMenu_BackGroundWorkerCompleted;


            _Worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            _Worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            _Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            ErrorOccured += LayerOperationsContextMenu_ErrorOccured ;
            BackGroundWorkerCompleted += LayerOperationsContextMenu_BackGroundWorkerCompleted;

            // The worker is passed as the argument, but worker_DoWork reads it from sender
            // instead.
            _Worker.RunWorkerAsync(_Worker); // this is the argument to 'DoWork'

        }

        /// <summary>
        /// Raised from SetError, usually on the worker thread. If an error is recorded, it queues a
        /// message box as the completion action, then flags the progress form complete.
        /// </summary>
        private void LayerOperationsContextMenu_ErrorOccured(object sender, EventArgs e)
        {
            if (_Error != null)
            {
                _frmBackGroundWorker.ActionCompleted = () => MessageBox.Show(_Error.Message, "Error");
            }

            _frmBackGroundWorker.ActionComplete = true;
        }

        private void LayerOperationsContextMenu_BackGroundWorkerCompleted(object sender, EventArgs e)
        {

            // The callback reads _Error and the results only when it runs, not when it is
            // assigned. A builder that returned early leaves _NewLayerDescription empty, so no
            // layer is created.
            _frmBackGroundWorker.ActionCompleted = () =>
            {
                if (_Error != null)
                {
                    MessageBox.Show("Error processing: " + _Error.Message);
                }
                else
                {
                    // Each operation gets its own style: buffer and script results use border 1.0,
                    // clip and drape keep the source border, contours are green with border 0, and
                    // Voronoi cells use the source colour at alpha 128 with border 2.0.
                    if (_Operation ==OperationType.Buffer &&  _DataTable != null && _NewLayerDescription != "")
                    {
                        CreateNewLayer(_DataTable, _NewLayerDescription, _Layer.DefaultColour, 1.0);
                    }
                    else if ( _Operation == OperationType.GeneralOperation && _DataTable != null && _NewLayerDescription != "")
                    {
                        CreateNewLayer(_DataTable, _NewLayerDescription, _Layer.DefaultColour, 1.0);
                    }
                    else if ( _Operation == OperationType.Clip && _DataTable != null && _NewLayerDescription != "")
                    {
                        CreateNewLayer(_DataTable, _NewLayerDescription, _Layer.DefaultColour, _Layer.BorderWidth);
                    }
                    else if (_Operation == OperationType.Contour && _DataTable != null && _NewLayerDescription != "")
                    {
                        CreateNewLayer(_DataTable, _NewLayerDescription, SVUColor.Green, 0);
                    }
                    else if (_Operation == OperationType.Drape && _DataTable != null && _NewLayerDescription != "")
                    {
                        CreateNewLayer(_DataTable, _NewLayerDescription, _Layer.DefaultColour, _Layer.BorderWidth);
                    }
                    else if (_Operation == OperationType.Voronoi && _DataTable != null && _NewLayerDescription != "")
                    {
                        CreateNewLayer(_DataTable, _NewLayerDescription, SVUColor.FromArgb(128, _Layer.DefaultColour), 2.0);
                    }
                    else if (_Operation == OperationType.GridData && _Grid != null && _NewLayerDescription != "")
                    {
                        // The colour column is an expression on the grid's first variable; a
                        // variable named Depth gives Grid['Depth'], with 5 passed as
                        // autoFillCount.
                        CreateNewLayer(_Grid, _NewLayerDescription, "Grid['" + _Grid.VariableName(0)  +"']", 5);
                    }
                }
                // Clearing the results stops a later completion without fresh results from
                // creating the same layer again.
                _DataTable = null;
                _NewLayerDescription = "";
            };

            _frmBackGroundWorker.ActionComplete = true;
        }


        public event EventHandler BackGroundWorkerCompleted;

        /// <summary>
        /// Events from any worker other than the current one are ignored. Clearing _Worker makes
        /// Busy return false and turns Cancel into a no-op before listeners are notified.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_Worker != sender)
                return;

             _Worker = null;

            if (_ProcessAgain)
            {
                _ProcessAgain = false;
                Process();
                return;
            }

            if (BackGroundWorkerCompleted != null)
            {
                BackGroundWorkerCompleted(this, e);
            }
        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress is forwarded as it is; the builders keep it within 0–100.
            _frmBackGroundWorker.ProgressPercentage = e.ProgressPercentage;

        }

        /// <summary>
        /// Dispatches on _Operation, which has no branch for LayerFromSelected. Any exception is
        /// stored in _Error rather than rethrown, so the completion handler reports it through the
        /// callback.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The sender is the BackgroundWorker object we need it to
            // report progress and check for cancellation.
            BackgroundWorker worker = sender as BackgroundWorker;

            try
            {

                if (_Operation == OperationType.Buffer)
                {
                    CreateNewLayerWithinBufferDistance(worker, e);
                }

                else if ( _Operation == OperationType.Clip)
                {
                    CreateClippedLayer(worker, e);
                }
                else if (_Operation == OperationType.Contour)
                {
                    CreateNewLayerFromContours(worker, e);
                }
                else if (_Operation == OperationType.Drape)
                {
                    CreateNewLayerFromDrape(worker, e);
                }
                else if (_Operation == OperationType.Voronoi)
                {
                    CreateNewLayerFromVoronoi(worker, e);
                }
                else if (_Operation == OperationType.GridData)
                {
                    CreateNewLayerFromGridData(worker, e);
                }
                else if (_Operation == OperationType.GeneralOperation)
                {
                    CreateNewLayerFromOperation(worker, e);

                }

            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }


        public bool Busy
        {
            get
            {
                // False when no worker has been started or the last one has completed.
                if (_Worker == null)
                    return false;

                return _Worker.IsBusy;
            }
        }


        /// <summary>
        /// Only a request; a builder stops at its next CancellationPending check. Builders also
        /// call this after SetError, which cancels their own worker.
        /// </summary>
        public void Cancel()
        {
            if (_Worker == null)
                return;

            _Worker.CancelAsync();
        }


        /// <summary>
        /// Stores the message as an Exception and notifies listeners, with the current worker as
        /// sender.
        /// </summary>
        private void SetError(string errorMessage)
        {
            _Error = new Exception(errorMessage);

            if (ErrorOccured != null)
            {
                ErrorOccured(this._Worker, new EventArgs());
            }
        }

        private event EventHandler ErrorOccured;
        #endregion

        #region Contour

        /// <summary>
        /// Same entry pattern as buffering, for contouring a variable.
        /// </summary>
        public void ContourAVariable()
        {
            if (_Layer == null || _Manager == null)
                return;

            if (_frmLayerOps == null)
            {
                CreateOpsForm();
            }

            _frmLayerOps.OperationType = OperationType.Contour;
            _Operation = OperationType.Contour;
        
            _frmLayerOps.ProcessAction = () => { CreateBackGroundWorker("Contouring"); };

            if (!_frmLayerOps.Visible)
                _frmLayerOps.Show((IWin32Window)_Manager.ActiveScene);

        }

        /// <summary>
        /// Checks the interval and the contour count, compiles the variable expression against the
        /// layer, builds a TIN surface from the layer's geometries, and fills a new table with
        /// contours starting at ContourFrom.
        /// </summary>
        void CreateNewLayerFromContours(BackgroundWorker worker, DoWorkEventArgs e)
        {
            VU.Layer layer = _Layer;

            if ((layer.Data is DataTable) == false)
            {
                SetError("Layer does not have a supported data source for this operation");
                Cancel();
                return;

            }

            var pars = _frmLayerOps.ContourPars;


            double contourFrom = pars.ContourFrom;
            double contourTo = pars.ContourTo;
            double contourInterval = pars.ContourInterval;
            string columnToContour = pars.ContourVariable;
            bool selected = pars.SelectedGeometries;
            bool filled = pars.FilledPolygonContours; 
            

            // Zero, negative and very small intervals are all rejected here, before the division
            // below.
            if (contourInterval < 0.00001)
            {
                SetError("Invalid contour interval");
                Cancel();
                return;
            }

            // For example, from 0 to 100 at interval 15 gives Ceiling(6.67) = 7 contours; equal
            // From and To gives 0, which is rejected next.
            int length = (int)Math.Ceiling((contourTo - contourFrom) / contourInterval); // n.b. integer truncation of double

            if (length <= 0)
            {
                SetError("No contours to generate in range");
                Cancel();
                return;
            }
            // More than a million contours is rejected as too many.
            if (length > 1000000)
            {
                SetError("Too many contours");
                Cancel();
                return;
            }


            VU.DataSourceComputedValue eval = new VU.DataSourceComputedValue(_Layer);
            eval.Expression = columnToContour;
            // A compile failure shows its own message and returns without calling SetError, so
            // _Error stays null, the description stays empty and no layer is created.
            if (!eval.Compile())
            {
                MessageBox.Show("Contour variable column is invalid:" + eval.ErrorString);
                return;
            }

            // Every geometry is passed along with the selected flag, so the contour function
            // receives the selection choice rather than a filtered list.
            TinZ surface = ContourFunctions.GetContourTinz(new List<Geometry>(_Layer.AllGeometries), eval, selected, worker);

            // A new empty table, filled by PopulateContourLayer through a layer over it.
            _DataTable = new DataTable();
            ContourFunctions.PopulateContourLayer(new VU.Layer(_Manager) { Data = _DataTable }, contourFrom, contourInterval, length, surface, filled, false, worker);

            this._NewLayerDescription = layer.Description + " - Contours of " + columnToContour + " at " + contourInterval.ToString();

            if (worker != null)
            {
                if (worker.WorkerReportsProgress)
                {
                    int perc = 100;
                    worker.ReportProgress(perc);
                }
            }

        }
        #endregion

        #region Drape
        /// <summary>
        /// Same entry pattern, for draping geometries onto surfaces.
        /// </summary>
        public void Drape()
        {

            if (_Layer == null || _Manager == null)
                return;

            if (_frmLayerOps == null)
            {
                CreateOpsForm();
            }

            _frmLayerOps.OperationType = OperationType.Drape;


            _Operation = OperationType.Drape;
            _frmLayerOps.ProcessAction = () => { CreateBackGroundWorker("Draping"); };

            if (!_frmLayerOps.Visible)
                _frmLayerOps.Show((IWin32Window)_Manager.ActiveScene);
        }

        /// <summary>
        /// Merges the surfaces chosen on the form into one TinZ and drapes each geometry, all or
        /// selected, along the active scene's view Z vector. Each result is written into a copy of
        /// the geometry's source row.
        /// </summary>
        void CreateNewLayerFromDrape(BackgroundWorker worker, DoWorkEventArgs e)
        {
            VU.Layer layer = _Layer;


            DataTable dt = layer.Data as DataTable;

            if (dt == null)
            {
                SetError("Layer does not have a supported data source for this operation");
                Cancel();
                return;
            }

            DataTable cloneDt = dt.Clone();

            int geomColIndex = -1;
            for (int i = 0; i < cloneDt.Columns.Count; i++)
            {
                if (worker != null)
                {
                    if (worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        int perc = (int)(5.0 * (double)i / (double)cloneDt.Columns.Count);
                        worker.ReportProgress(perc);

                    }
                }

                if (cloneDt.Columns[i].DataType == typeof(Geometry))
                {
                    geomColIndex = i;
                    break;
                }
            }

            if (geomColIndex == -1)
            {
                SetError("Layer does not have geometries");
                Cancel();
                return;
            }

            // At least one surface is required. Each entry must be a TinZ; Cast throws on any
            // other type, and worker_DoWork records the exception as _Error.
            if (_frmLayerOps.DrapeSurfaces.Count == 0 )
            {
                SetError("No surfaces selected to drape onto");
                Cancel();
                return;
            }

            var triangles = new TinZ();
            triangles.MergWithList(new List<TinZ>(_frmLayerOps.DrapeSurfaces.Cast<TinZ>()));

            if (!_frmLayerOps.SelectedGeometries )
            {

                int row = 0;
                var list = new List<Geometry>(layer.AllGeometries);
                foreach (Geometry geom in list)
                {
                    if (worker != null)
                    {
                        if (worker.CancellationPending && e != null)
                        {
                            e.Cancel = true;
                            return;
                        }

                        if (worker.WorkerReportsProgress)
                        {
                            // Same progress scheme as the other builders: 5% for the column scan,
                            // then rows up to 100%.
                            int perc = 5 + (int)(95.0 * (double)row / (double)list.Count);
                            worker.ReportProgress(perc);
                        }
                    }
                    row++;

                    object[] items = (geom.Tag as DataRow).ItemArray;

                    //  THIS IS THE PROCESSING STEP
                    Geometry newGeom = triangles.Drape(geom,  _Manager.ActiveScene.ViewZVector);

                    newGeom.Highlighted = false;
                    items[geomColIndex] = newGeom;

                    cloneDt.Rows.Add(items);
                }
                this._DataTable = cloneDt;
                // The view vector is read again for the description, so it reflects the active
                // scene at the end of the run.
                this._NewLayerDescription = layer.Description + " - All items draped in direction: " + _Manager.ActiveScene.ViewZVector.ToString();
            }
            else if (_frmLayerOps.SelectedGeometries == true)
            {
                // Only the selected branch reports an empty selection as an error.
                IList<Geometry> list = layer.HighlightedGeometries();
                if (list.Count == 0)
                {
                    SetError("Layer has no selected geometries");
                    Cancel();
                    return;
                }

                int row = 0;
                foreach (Geometry geom in list)
                {
                    if (worker != null)
                    {
                        if (worker.CancellationPending && e != null)
                        {
                            e.Cancel = true;
                            return;
                        }

                        if (worker.WorkerReportsProgress)
                        {
                            int perc = 10 + (int)(90.0 * (double)row / (double)list.Count);
                            worker.ReportProgress(perc);
                        }
                    }
                    row++;

                    object[] items = (geom.Tag as DataRow).ItemArray;

                    // THIS IS THE PROCESSING STEP
                    Geometry newGeom  = triangles.Drape(geom, _Manager.ActiveScene.ViewZVector);

                    newGeom.Highlighted = false;
                    items[geomColIndex] = newGeom;

                    cloneDt.Rows.Add(items);
                }
                this._DataTable = cloneDt;
                this._NewLayerDescription = layer.Description + " - Selected items draped in direction: " + _Manager.ActiveScene.ViewZVector.ToString();
            }
            if (worker != null)
            {
                if (worker.WorkerReportsProgress)
                {
                    int perc = 100;
                    worker.ReportProgress(perc);
                }
            }

        }
        #endregion

        #region GridData

        /// <summary>
        /// Same entry pattern, for gridding. Manager and Layer are pushed to the form again because
        /// the gridding parameters depend on them.
        /// </summary>
        public void GridData()
        {
            if (_Layer == null || _Manager == null)
                return;

            if (_frmLayerOps == null)
            {
                CreateOpsForm();
            }

            _frmLayerOps.OperationType = OperationType.GridData;
            _Operation = OperationType.GridData;

            _frmLayerOps.Manager = _Manager;
            _frmLayerOps.Layer = _Layer; 

            _frmLayerOps.ProcessAction = () => { CreateBackGroundWorker("Gridding Data"); };

            if (!_frmLayerOps.Visible)
                _frmLayerOps.Show((IWin32Window)_Manager.ActiveScene);


        }
        #endregion

        #region Voronoi

        /// <summary>
        /// Projects each non-null geometry's centroid to 2D, collects the points in a MultiPoint,
        /// pads their bounding box, and computes Voronoi cells limited by the form's maximum
        /// internal and boundary cell sizes. Each returned polygon replaces the geometry in a copy
        /// of the matching source row.
        /// </summary>
        private void CreateNewLayerFromVoronoi(BackgroundWorker worker, DoWorkEventArgs e)
        {
            VU.Layer layer = _Layer;

            var pars = _frmLayerOps.VoronoiPars;
          
            DataTable cloneDt = layer.Data as DataTable;

            if (cloneDt == null)
            {
                SetError("Layer does not have a supported data source for this operation");
                Cancel();
                return;
            }

          
            var dt = cloneDt.Clone();
         

            int geomColIndex = -1;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (worker != null)
                {
                    if (worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        int perc = (int)(5.0 * (double)i / (double)dt.Columns.Count);
                        worker.ReportProgress(perc);

                    }
                }

                if (dt.Columns[i].DataType == typeof(Geometry))
                {
                    geomColIndex = i;
                    break;
                }
            }

            if (geomColIndex == -1)
            {
                SetError("Layer does not have geometries");
                Cancel();
                return;
            }

            IList<Geometry> geoms;
            if (pars.SelectedGeometries == false)
            {
                // Null geometries are filtered out in both branches, because each remaining
                // geometry must supply a centroid.
                geoms = new List<Geometry>(layer.AllGeometries.Where(g=> g.IsNull==false));
            }
            else
            {
                geoms = new List<Geometry>(layer.HighlightedGeometries().Where(g => g.IsNull == false));
                if (geoms.Count == 0)
                {
                    SetError("Layer has no selected geometries no null geometries");
                    Cancel();
                    return;
                }
            }

           
            MultiPoint mPoint = new MultiPoint();
            int row =0;
            foreach (Geometry geom in geoms)
            {

                if (worker != null)
                {
                    if (worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        // Collecting centroids covers the first 30% of progress.
                        int perc = (int)(30 * (double)row / (double)geoms.Count);
                        worker.ReportProgress(perc);
                    }
                }
                row++;

                mPoint.Add(geom.Centroid().Project2D() );
            }
            row = 0;

            var bb = mPoint.Bounds();
            // The bounds are widened by BoxPadding before being projected and, when requested,
            // turned into the clipping box.
            bb = bb.Expand(pars.BoxPadding);

            var box = bb.Project();


            // When DrawBox is false, an empty Geometry is passed in place of the box.
            Geometry geomBox = pars.DrawBox ? box.Envelope() : new Geometry();

            var polyRender = mPoint.Voronoi(geomBox, pars.VoronoiMaxInternalCellSize, pars.VoronoiMaxBoundaryCellSize);

            foreach (var polygon in polyRender)
            {
                if (worker != null)
                {
                    if (worker.CancellationPending && e != null)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (worker.WorkerReportsProgress)
                    {
                        // The rest covers 30–100%; for example, row 10 of 40 gives 30 + 17.5,
                        // reported as 47%.
                        int perc = (int)(30 + (70* row / (double)geoms.Count));
                        worker.ReportProgress(perc);
                    }
                }
                // The polygon at position row is paired with geoms[row], which relies on Voronoi
                // returning cells in the same order as the points were added.
                object[] items = (geoms[row].Tag as DataRow).ItemArray;


                items[geomColIndex] = polygon;

                dt.Rows.Add(items);

                row++;
            }

        
             this._DataTable = dt;
                this._NewLayerDescription = layer.Description + " - Voronoi Diagram";
            if (worker != null)
            {
                if (worker.WorkerReportsProgress)
                {
                    int perc = 100;
                    worker.ReportProgress(perc);
                }
            }
        }


        /// <summary>
        /// Same entry pattern, for Voronoi cells.
        /// </summary>
        public void VoronoiDiagram()
        {
            if (_Layer == null || _Manager == null)
                return;

            if (_frmLayerOps == null)
            {
                CreateOpsForm();
            }

            _frmLayerOps.OperationType = OperationType.Voronoi;
            _Operation = OperationType.Voronoi;
            _frmLayerOps.ProcessAction = () => { CreateBackGroundWorker("Computing Voronoi Diagram"); };

            if (!_frmLayerOps.Visible)
                _frmLayerOps.Show((IWin32Window)_Manager.ActiveScene);
        }


        #endregion
    }

}
