/*
 * Runs one of three spatial operations on the layers a caller has put into Layers, in the
 * background, and offers the resulting table as a new layer. Each public operation checks the
 * manager and the layer count, shows frmLayerOperations, copies the chosen settings into private
 * fields and checks that every input is backed by a DataTable. CreateBackGroundWorker then shows
 * the progress form and calls StartLoad. worker_DoWork reads those fields on the worker thread and
 * stores either a result table or an exception. The completion handlers then queue either
 * CreateNewLayer or an error message as the progress form's completion action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial.Layering.Attributes;
using BrireLix.Spatial.SceneElements;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// One instance owns a single progress form and at most one current worker, and its parts
    /// exchange data through the fields below rather than through event arguments.
    /// </summary>
    public class MultiSelectLayerOperations
    {
        private SceneManager _Manager;
        private frmLayerOperations _frmLayerOps;
        /// <summary>
        /// Filled by callers through Layers; order matters, because indexes 0 and 1 are the two
        /// join inputs and index 0 also sets the new layer's Dimension.
        /// </summary>
        private List<Layer> _Layers = new List<Layer>();
        /// <summary>
        /// These fields are written on the UI thread from the dialog's parameters before the worker
        /// starts, and worker_DoWork reads them, so they must be set before CreateBackGroundWorker
        /// runs.
        /// </summary>
        private OperationType _Operation = OperationType.IntersectionJoin;
        private bool _IncludeIntersections;
        private bool _IncludeBottomRemainders;
        private bool _IncludeTopRemainders;
        private String _NewLayerDescription = "";
        private double _JoinDistance;
        /// <summary>
        /// Created once per instance and reused for every run.
        /// </summary>
        private frmBackGroundWorker _frmBackGroundWorker = new frmBackGroundWorker();
        public MultiSelectLayerOperations()
        {

        }
        public SceneManager Manager
        {
            get
            {
                return _Manager;
            }
            set
            {
                _Manager = value;
            }
        }
        /// <summary>
        /// The Disposed handler sets the field back to null, so a closed dialog is created again on
        /// the next operation instead of being reused after disposal.
        /// </summary>
        private void CreateOpsForm()
        {
            if (_frmLayerOps == null)
            {
                _frmLayerOps = new frmLayerOperations();
                _frmLayerOps.Disposed += new EventHandler(_frmLayerOps_Disposed);
            }
        }

        void _frmLayerOps_Disposed(object sender, EventArgs e)
        {
            _frmLayerOps = null;
        }
        /// <summary>
        /// A missing manager returns silently, and a wrong layer count shows an error before any
        /// dialog opens. The empty ProcessAction leaves the dialog to gather settings only; the
        /// work starts here after OK.
        /// </summary>
        public void DistanceJoin()
        {
            if (_Manager == null)
                return;
            if (this._Layers.Count != 2)
            {
                MessageBox.Show("Please select exactly 2 layers to facilitate a distance join", "Error");
                return;
            }
            if (_frmLayerOps == null)
                CreateOpsForm();

            _frmLayerOps.OperationType = OperationType.Distance;
            _frmLayerOps.AllowChooseSelected = false;
            _frmLayerOps.Manager = _Manager;
            _frmLayerOps.ProcessAction = new Action(delegate() { });
            if (_frmLayerOps.ShowDialog(_Manager.ActiveScene) != System.Windows.Forms.DialogResult.OK)
                return;

            // Copies the range and remainder flags into the fields that the intersection join also
            // uses, so worker_DoWork can pass both joins the same three flags.
            frmLayerOperations.DistanceJoinParameters pars = _frmLayerOps.DistanceJoinPars;
            _IncludeIntersections = pars.IncludeDistInRange;
            _IncludeBottomRemainders = pars.IncludeDistBottom;
            _IncludeTopRemainders = pars.IncludeDistTop;
            _JoinDistance = pars.JoinDistance;
            _Operation = OperationType.Distance;

            // A layer whose data is not a DataTable ends the call after the dialog, before any
            // worker starts.
            DataTable dt1 = _Layers[0].Data as DataTable;
            DataTable dt2 = _Layers[1].Data as DataTable;
            if (dt1 == null || dt2 == null)
            {
                MessageBox.Show("Layer does not have a supported data source for this operation", "Error");
                return;

            }

            CreateBackGroundWorker("Creating distance join layer");

        }


        /// <summary>
        /// Accepts two or more layers and hands the whole list to the dialog. No parameters are
        /// read back; only the operation type is recorded.
        /// </summary>
        public void MultiIntersection()
        {
            if (_Manager == null)
                return;
            if (this._Layers.Count < 2)
            {
                MessageBox.Show("Please select 2 or more layers to facilitate a multi intersection", "Error");
                return;
            }
            if (_frmLayerOps == null)
                CreateOpsForm();

            _frmLayerOps.OperationType = OperationType.MultiIntersection;
            _frmLayerOps.AllowChooseSelected = false;
            _frmLayerOps.Manager = _Manager;
            _frmLayerOps.Layers = this._Layers;
            _frmLayerOps.ProcessAction = new Action(delegate() { });
            if (_frmLayerOps.ShowDialog(_Manager.ActiveScene) != System.Windows.Forms.DialogResult.OK)
                return;

            _Operation = OperationType.MultiIntersection;

            // Stops at the first layer without a DataTable and names it, so a run never starts
            // with only part of the inputs.
            foreach (Layer lyr in _Layers)
            {
                DataTable dt = lyr.Data as DataTable;
                if (dt == null)
                {
                    MessageBox.Show(String.Format("Layer '{0}' does not have a supported data source for this operation", lyr.Description), "Error");
                    return;
                }
            }

            CreateBackGroundWorker("Creating Multi Intersection Layer");
        }

        /// <summary>
        /// Follows the same steps as DistanceJoin but reads IntersectionJoinParameters and has no
        /// join distance.
        /// </summary>
        public void IntersectionJoin()
        {
            if (_Manager == null)
                return;
            if (this._Layers.Count != 2)
            {
                MessageBox.Show("Please select exactly 2 layers to facilitate an intersection join", "Error");
                return;
            }
            if (_frmLayerOps == null)
                CreateOpsForm();


            _frmLayerOps.OperationType = OperationType.IntersectionJoin;
            _frmLayerOps.AllowChooseSelected = false;
            _frmLayerOps.Manager = _Manager;
            _frmLayerOps.ProcessAction = new Action(delegate() { });
            if (_frmLayerOps.ShowDialog(_Manager.ActiveScene) != System.Windows.Forms.DialogResult.OK)
                return;

            frmLayerOperations.IntersectionJoinParameters pars = _frmLayerOps.IntersectionJoinPars;

            _IncludeIntersections = pars.IncludeIntersections;
            _IncludeBottomRemainders = pars.IncludeBottomRemainders;
            _IncludeTopRemainders = pars.IncludeTopRemainders;
            _Operation = OperationType.IntersectionJoin;

            DataTable dt1 = _Layers[0].Data as DataTable;
            DataTable dt2 = _Layers[1].Data as DataTable;
            if (dt1 == null || dt2 == null)
            {
                MessageBox.Show("Layer does not have a supported data source for this operation", "Error");
                return;

            }

            CreateBackGroundWorker("Creating Intersection Layer");


        }
        /// <summary>
        /// Runs as the progress form's completion action after a successful run; a null table
        /// produces nothing.
        /// </summary>
        private void CreateNewLayer(DataTable dt, String layerDescription)
        {
            if (dt == null)
                return;

            Layer parentLayer = this.Layers[0];
            Layer lyr = new Layer(_Manager);

            // The spatial reference comes from the manager rather than from the input layers,
            // while Dimension follows the first selected layer.
            lyr.ProjectionWKT = _Manager.ProjectionWKT;
            lyr.SRID = _Manager.SRID;
            lyr.Dimension = parentLayer.Dimension;
            lyr.Data = dt;

            frmLayerProperties frmPK = new frmLayerProperties();
            lyr.Description = layerDescription;
            frmPK.Layer = lyr;
            frmPK.Text = "New layer from " + layerDescription;
            // The dialog is marshalled through the active scene's DoInvoke. The layer is added to
            // LayerSet and the scenes refreshed only when the user confirms with OK; otherwise the
            // result is dropped.
            _Manager.ActiveScene.DoInvoke(new Action(delegate()
            {
                if (frmPK.ShowDialog(_Manager.ActiveScene) == System.Windows.Forms.DialogResult.OK)
                {
                    _Manager.LayerSet.Add(frmPK.Layer, false, true);
                    _Manager.RefreshScenes();
                }
                frmPK.Dispose();
            }));


        }




        /// <summary>
        /// DoEvents lets the newly shown progress form process pending messages before StartLoad
        /// begins the run.
        /// </summary>
        private void CreateBackGroundWorker(String text)
        {
            _frmBackGroundWorker.SetText(text);
            _frmBackGroundWorker.Show(_Manager.ActiveScene);
            _frmBackGroundWorker.Start();
            // Cancelling only requests a stop from the worker, then marks the progress form
            // complete without waiting for the worker to end.
            _frmBackGroundWorker.CancelClicked = new Action(delegate()
            {
                Cancel();
                _frmBackGroundWorker.ActionComplete = true;
            });
            Application.DoEvents();


            StartLoad();
        }

        #region Loader specific   


        /// <summary>
        /// Requests a stop from any previous worker and clears the previous results, so an earlier
        /// table or error can never become this run's outcome.
        /// </summary>
        public void StartLoad()
        {
            lock (_ResultLock)
            {
                this.Cancel();
                _Error = null;
                _DataTable = null;
                _NewLayerDescription = "";
                _ElapsedMilliseconds = 0;

                _Worker = new BackgroundWorker();
            }
            _Worker.WorkerSupportsCancellation = true;
            _Worker.WorkerReportsProgress = true;
            // Removing before adding keeps one subscription per handler. The worker is new each
            // time, but this instance's own events persist across runs, so without the removal a
            // second run would queue its completion action twice.
            _Worker.DoWork -= new DoWorkEventHandler(worker_DoWork);
            _Worker.ProgressChanged -= new ProgressChangedEventHandler(worker_ProgressChanged);
            _Worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            this.ErrorOccured -= new EventHandler(Worker_ErrorOccured);
            this.BackGroundWorkerCompleted -= new EventHandler(Worker_BackGroundWorkerCompleted);
            _Worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            _Worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            _Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            this.ErrorOccured += new EventHandler(Worker_ErrorOccured);
            this.BackGroundWorkerCompleted += new EventHandler(Worker_BackGroundWorkerCompleted);

            _Worker.RunWorkerAsync(_Worker);



        }       

        void Worker_ErrorOccured(object sender, EventArgs e)
        {
            if (_Error != null)
            {                
                _frmBackGroundWorker.ActionCompleted = new Action(delegate()
                {
                    MessageBox.Show(_Error.Message, "Error");
                });
            }
            _frmBackGroundWorker.ActionComplete = true;
        }

        /// <summary>
        /// A table together with a description counts as success and queues CreateNewLayer;
        /// otherwise a stored exception queues a failure message. If neither is set, only
        /// ActionComplete is set.
        /// </summary>
        void Worker_BackGroundWorkerCompleted(object sender, EventArgs e)
        {
            if (_DataTable != null && _NewLayerDescription != "")
            {
                _frmBackGroundWorker.ActionCompleted = new Action(delegate()
                {
                    CreateNewLayer(_DataTable, _NewLayerDescription);
                });
            }
            else if (_Error != null)
            {
                _frmBackGroundWorker.ActionCompleted = new Action(delegate()
                {
                    MessageBox.Show("Failed: " + _Error.Message);

                });
            }
            _frmBackGroundWorker.ActionComplete = true;

        }

        /// <summary>
        /// Completions from a worker that StartLoad has already replaced are ignored, because only
        /// the current worker may clear _Worker and raise BackGroundWorkerCompleted.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_Worker != sender)
                return;
            _Worker = null;
            _frmBackGroundWorker.ActionComplete = true;
            if (BackGroundWorkerCompleted != null)
                BackGroundWorkerCompleted(this, e);            

        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _frmBackGroundWorker.ProgressPercentage = e.ProgressPercentage;

        }

        /// <summary>
        /// Results travel through _DataTable, _NewLayerDescription and _Error rather than e.Result.
        /// An exception from a join routine is stored, which leaves _DataTable null, so
        /// Worker_BackGroundWorkerCompleted queues the "Failed:" message.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {

            BackgroundWorker worker = sender as BackgroundWorker;
            DataTable table = null;
            String description = "";
            Exception error = null;


            try
            {
                if (_Operation == OperationType.IntersectionJoin)
                {
                    table = JoinProcedures.HandleIntersectionJoinWithTables(_Layers[0].Data as DataTable, _Layers[1].Data as DataTable,
                        _IncludeIntersections, _IncludeBottomRemainders, _IncludeTopRemainders, worker, e, 0, 1);
                    description = "Intersection Layer";
                }
                else if (_Operation == OperationType.Distance)
                {
                    table = JoinProcedures.HandleDistanceJoinWithTables(_Layers[0].Data as DataTable, _Layers[1].Data as DataTable,
                        _IncludeIntersections, _IncludeBottomRemainders, _IncludeTopRemainders,_JoinDistance, worker, e);
                    description = "Distance Join Layer";
                }
                else if (_Operation == OperationType.MultiIntersection)
                {
                    // Converts every selected layer's data into an array in selection order,
                    // keeping the order of Layers.
                    DataTable[] tbls = _Layers.ConvertAll<DataTable>(delegate(Layer l)
                    {
                        return l.Data as DataTable; }).ToArray();
                    table = JoinProcedures.HandleIntersectionJoinWithMultipleTables(tbls, worker, e);                    
                    description = "Multi Intersection Layer";
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }

            lock (_ResultLock)
            {
                if (worker == _Worker)
                {
                    _DataTable = table;
                    _NewLayerDescription = description;
                    _Error = error;
                }
            }

        }

        private DataTable _DataTable;
        private readonly object _ResultLock = new object();
        /// <summary>
        /// False before the first run and after every completion, because worker_RunWorkerCompleted
        /// sets _Worker to null.
        /// </summary>
        public bool Busy
        {
            get
            {
                if (this._Worker == null)
                    return false;
                return _Worker.IsBusy;
            }
        }
        public event EventHandler BackGroundWorkerCompleted;
        /// <summary>
        /// Only requests cancellation; the worker keeps running until the join routine returns.
        /// </summary>
        public void Cancel()
        {
            if (_Worker == null)
                return;
            _Worker.CancelAsync();
        }

        private Exception _Error;
        private void SetError(String errorMessage)
        {
            _Error = new Exception(errorMessage);
            if (ErrorOccured != null)
                ErrorOccured(_Worker, new EventArgs());
        }
        private event EventHandler ErrorOccured;

        public Exception Error
        {
            get
            {
                return _Error;
            }
        }

        private long _ElapsedMilliseconds;
        public long ElapsedMilliseconds
        {
            get
            {
                return _ElapsedMilliseconds;
            }
        }

        private BackgroundWorker _Worker;

        public List<Layer> Layers
        {
            get
            {
                return _Layers;
            }
        }

        public void Load()
        {
            try
            {
                _Error = null;




            }
            catch (Exception ex)
            {
                _Error = ex;
            }


        }

        public void ClearErrors()
        {
            _Error = null;
        }
        #endregion
    }
}
