/*
 * Runs a layer join chosen by the user (intersection join, distance join or multi intersection) on
 * a background worker and opens the resulting table as a new layer. Each public operation checks
 * the selection in Layers, shows the frmLayerOperations dialog, copies its parameters into fields
 * and calls StartOpsProc, which shows the progress form and starts a fresh worker. DoWork reads
 * those fields, calls JoinProcedures and stores the table and description under m_ResultLock.
 * Completion raises BackGroundWorkerCompleted, and OnFinished picks the callback the progress form
 * runs: add the layer or report the error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    using System.ComponentModel;

    public class MultiSelectLayerOperations
    {
        /// <summary>
        /// Each public operation returns silently while this is null, and AddLayer takes the
        /// projection and SRID of the new layer from it.
        /// </summary>
        private SceneManager m_Man;
        private frmLayerOperations m_frmLayerOps;
        /// <summary>
        /// One progress form is reused for every run. StartOpsProc resets its text and callbacks
        /// each time.
        /// </summary>
        private frmBackGroundWorker m_frmBgw = new frmBackGroundWorker();
        /// <summary>
        /// The selection that all three operations read. Distance and intersection joins use only
        /// items 0 and 1, and AddLayer copies the dimension of item 0.
        /// </summary>
        private List<Layer> m_Layers = new List<Layer>();
        /// <summary>
        /// Set by the entry method before the worker starts, and DoWork branches on it.
        /// </summary>
        private OperationType m_opType = OperationType.IntersectionJoin;

        /// <summary>
        /// These three flags are shared by both two-layer joins. They hold the intersection choices
        /// or the in-range, bottom and top distance choices, depending on m_opType.
        /// </summary>
        private bool m_IncInter;
        private bool m_IncRemainders;
        private bool m_IncTopRemainders;
        private double m_Distance;

        private BackgroundWorker m_Bgw;
        /// <summary>
        /// Guards the swap to a new worker and the writes of m_rst, m_Description and m_Error, so a
        /// worker that was replaced cannot overwrite a newer run's result.
        /// </summary>
        private readonly object m_ResultLock = new object();
        private DataTable m_rst;
        private string m_Description = string.Empty;
        public MultiSelectLayerOperations() { }

        public SceneManager Manager
        {
            get { return m_Man; }
            set
            {
                m_Man = value;
            }
        }
        private void CreateOps()
        {
            if (m_frmLayerOps == null)
            {
                m_frmLayerOps = new frmLayerOperations();
                m_frmLayerOps.Disposed += new EventHandler(OpsDisposed);
            }
        }

        /// <summary>
        /// Clearing the field makes the next operation build a new dialog instead of reusing a
        /// disposed one.
        /// </summary>
        private void OpsDisposed(object sender, EventArgs e)
        {
            m_frmLayerOps = null;
        }

        public void DistanceJoin()
        {
            if (m_Man == null)
            {
                return;
            }
            // Needs exactly two layers. With three selected, only the message is shown and no
            // dialog opens.
            if (m_Layers.Count != 2)
            {
                MessageBox.Show("Select 2 layers to perform a distance based join", "Distance Join");
            }
            else
            {
                if (m_frmLayerOps == null)
                    CreateOps();

                m_frmLayerOps.OperationType = OperationType.Distance;
                m_frmLayerOps.AllowChooseSelected = false;
                m_frmLayerOps.Manager = m_Man;
                m_frmLayerOps.ProcessAction = () =>
                {
                };
                // Parameters are copied into fields only on OK, and before StartOpsProc, because
                // DoWork reads them from the background thread.
                if (m_frmLayerOps.ShowDialog(m_Man.ActiveScene) == DialogResult.OK)
                {
                    frmLayerOperations.DistanceJoinParameters pars = m_frmLayerOps.DistanceJoinPars;

                    m_IncInter = pars.IncludeDistInRange;
                    m_IncRemainders = pars.IncludeDistBottom;
                    m_IncTopRemainders = pars.IncludeDistTop;
                    m_Distance = pars.JoinDistance;
                    m_opType = OperationType.Distance;
                    DataTable rst1;
                    DataTable rst2;

                    // The as-cast gives null for a layer whose Data is not a DataTable, which
                    // routes it to the second message.
                    rst1 = m_Layers[0].Data as DataTable;
                    rst2 = m_Layers[1].Data as DataTable;
                    if (rst1 != null && rst2 != null)
                    {
                        StartOpsProc("Performing Distance Join");
                    }
                    else
                        MessageBox.Show("Select 2 valid layers to perform a distance based join", "Distance Join");

                }
            }
        }

        public void MultiIntersection()
        {
            if (m_Man == null)
            {
                return;
            }
            // Any count of two or more passes. One or zero layers gives the message.
            if (m_Layers.Count < 2)
            {
                MessageBox.Show("Select 2 or more layers to perform a multi intersection", "Multi Intersection");
            }
            else
            {
                if (m_frmLayerOps == null)
                    CreateOps();

                m_frmLayerOps.OperationType = OperationType.MultiIntersection;
                m_frmLayerOps.AllowChooseSelected = false;
                m_frmLayerOps.Manager = m_Man;
                m_frmLayerOps.Layers = m_Layers;
                m_frmLayerOps.ProcessAction = () =>
                {
                };
                if (m_frmLayerOps.ShowDialog(m_Man.ActiveScene) == DialogResult.OK)
                {
                    m_opType = OperationType.MultiIntersection;
                    // Every layer is checked before the worker starts, because DoWork uses a
                    // direct cast that would throw for a non-table layer.
                    foreach (var l in m_Layers)
                        if (!(l.Data is DataTable))
                        {
                            MessageBox.Show($"{l.Description} is not a valid tablular layer. Select 2 or more layers to perform a multi intersection", "Multi Intersection");
                            return;
                        }
                    StartOpsProc("Performing Multi Intersection");
                }
            }
        }

        public void IntersectionJoin()
        {
            if (m_Man == null)
            {
                return;
            }
            if (m_Layers.Count != 2)
            {
                MessageBox.Show("Select 2 layers to perform an Intersection", "Intersection Join");
            }
            else
            {
                if (m_frmLayerOps == null)
                    CreateOps();

                m_frmLayerOps.OperationType = OperationType.IntersectionJoin;
                m_frmLayerOps.AllowChooseSelected = false;
                m_frmLayerOps.Manager = m_Man;
                m_frmLayerOps.ProcessAction = () =>
                {
                };
                if (m_frmLayerOps.ShowDialog(m_Man.ActiveScene) == DialogResult.OK)
                {
                    frmLayerOperations.IntersectionJoinParameters pars = m_frmLayerOps.IntersectionJoinPars;

                    m_IncInter = pars.IncludeIntersections;
                    m_IncRemainders = pars.IncludeBottomRemainders;
                    m_IncTopRemainders = pars.IncludeTopRemainders;
                    m_opType = OperationType.IntersectionJoin;
                    DataTable rst1;
                    DataTable rst2;

                    rst1 = m_Layers[0].Data as DataTable;
                    rst2 = m_Layers[1].Data as DataTable;
                    if (rst1 != null && rst2 != null)
                    {
                        StartOpsProc("Performing Intersection Join");
                    }
                    else
                        MessageBox.Show("Select 2 layers to perform an Intersection Join", "Intersection Join");

                }
            }

        }

        private void AddLayer(DataTable rst, string Description)
        {
            frmLayerProperties frm;
            if (rst == null)
                return;
            // The new layer takes its dimension from the first selected layer, and its projection
            // and SRID from the manager.
            var oLay = m_Layers[0];
            var oNew = new Layer(m_Man);

            oNew.ProjectionWKT = m_Man.ProjectionWKT;
            oNew.SRID = m_Man.SRID;
            oNew.Dimension = oLay.Dimension;
            oNew.Data = rst;
            frm = new frmLayerProperties();
            oNew.Description = Description;
            frm.Layer = oNew;
            frm.Text = "Layer : " + Description;
            // The properties form is shown through the active scene's DoInvoke rather than
            // directly.
            m_Man.ActiveScene.DoInvoke(delegate ()
            {
                frm.Show(m_Man.ActiveScene);
            });
        }

        #region Code to make it work with the backgroundWorker
        /// <summary>
        /// Used to show the ProgressBar
        /// </summary>
        private void StartOpsProc(string description)
        {
            m_frmBgw.SetText(description);
            m_frmBgw.Show(m_Man.ActiveScene);
            m_frmBgw.Start();
            m_frmBgw.CancelClicked = OnCancel;
            // Pumps pending messages so the progress form can paint before the worker starts.
            Application.DoEvents();
            StartLoad();
        }
        public void StartLoad()
        {
            // Only requests a stop on any previous worker and does not wait for it. The lock and
            // sender checks below keep its late results and completion from being used.
            Cancel();

            lock (m_ResultLock)
            {
                m_Error = null;
                m_rst = null;
                m_Description = string.Empty;
                m_ElapsedMilliseconds = 0;
                m_Bgw = new BackgroundWorker();
            }
            m_Bgw.WorkerSupportsCancellation = true;
            m_Bgw.WorkerReportsProgress = true;
            // Removing each handler before adding it keeps ErrorHandler and
            // BackGroundWorkerCompleted, which live on this object across runs, from gaining a
            // duplicate subscription on every run.
            m_Bgw.DoWork -= new DoWorkEventHandler(m_BackgroundWorker_DoWork);
            m_Bgw.ProgressChanged -= new ProgressChangedEventHandler(m_BackgroundWorker_ProgressChanged);
            m_Bgw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(m_BackgroundWorker_RunWorkerCompleted);
            ErrorHandler -= OnErrorHandler;
            BackGroundWorkerCompleted -= OnFinished;
            m_Bgw.DoWork += new DoWorkEventHandler(m_BackgroundWorker_DoWork);
            m_Bgw.ProgressChanged += new ProgressChangedEventHandler(m_BackgroundWorker_ProgressChanged);
            m_Bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_BackgroundWorker_RunWorkerCompleted);
            ErrorHandler += OnErrorHandler;
            BackGroundWorkerCompleted += OnFinished;


            // The worker is passed as the argument, but DoWork identifies it through sender.
            m_Bgw.RunWorkerAsync(m_Bgw);
        }

        /// <summary>
        /// When m_Error is set, the form runs OnTransFail. In either case the form is flagged
        /// complete.
        /// </summary>
        private void OnErrorHandler(object sender, EventArgs e)
        {
            if (m_Error != null)
            {
                m_frmBgw.ActionCompleted = OnTransFail;
            }
            m_frmBgw.ActionComplete = true;
        }
        /// <summary>
        /// OnTransCompleted is chosen only when there is a table and a non-empty description. For
        /// example, an unmatched m_opType leaves the description empty, so no layer is added and no
        /// error is set.
        /// </summary>
        private void OnFinished(object sender, EventArgs e)
        {
            if (m_rst != null && m_Description != string.Empty)
            {
                m_frmBgw.ActionCompleted = OnTransCompleted;
            }
            else
            {
                if (m_Error != null)
                {
                    m_frmBgw.ActionCompleted = OnCompletedWithError;
                }
            }
            m_frmBgw.ActionComplete = true;
        }

        /// <summary>
        /// Completion events from a worker that was already replaced are ignored.
        /// </summary>
        private void m_BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_Bgw != sender)
            {
                return;
            }
            // Clearing the worker makes Busy return false. The form is flagged complete before
            // subscribers such as OnFinished choose its callback.
            m_Bgw = null;
            m_frmBgw.ActionComplete = true;
            if (BackGroundWorkerCompleted != null)
                BackGroundWorkerCompleted(this, e);
        }

        private void m_BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            m_frmBgw.ProgressPercentage = e.ProgressPercentage;
        }

        /// <summary>
        /// Any exception is captured rather than rethrown, so completion still runs and OnFinished
        /// can report it.
        /// </summary>
        private void m_BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var wk = sender as BackgroundWorker;
            DataTable rst = null;
            string description = string.Empty;
            Exception error = null;
            try
            {
                if (m_opType == OperationType.IntersectionJoin)
                {

                    rst = JoinProcedures.HandleIntersectionJoinWithTables(m_Layers[0].Data as DataTable, m_Layers[1].Data as DataTable,
                        m_IncInter, m_IncRemainders, m_IncTopRemainders, wk, e, 0, 1);
                    description = "Intersection Join";
                }
                else if (m_opType == OperationType.Distance)
                {
                    rst = JoinProcedures.HandleDistanceJoinWithTables(m_Layers[0].Data as DataTable, m_Layers[1].Data as DataTable,
                        m_IncInter, m_IncRemainders, m_IncTopRemainders, m_Distance, wk, e);
                    description = "Distance Join";
                }
                else if (m_opType == OperationType.MultiIntersection)
                {

                    // A direct cast, so a non-table layer would throw here. The exception ends up
                    // in m_Error.
                    var tables = m_Layers.ConvertAll(s => (DataTable)s.Data).ToArray();
                    rst = JoinProcedures.HandleIntersectionJoinWithMultipleTables(tables, wk, e);
                    description = "Multi Intersection";
                }
               
            }
            catch (Exception ex)
            {
                error = ex;
            }
            // Only the current worker publishes results. The error is assigned only when one
            // occurred, so a success keeps m_Error as it was reset in StartLoad.
            lock (m_ResultLock)
            {
                if (wk == m_Bgw)
                {
                    m_rst = rst;
                    m_Description = description;
                    if (error != null)
                        m_Error = error;
                }
            }
        }

        public bool Busy
        {
            get
            {
                // False when no worker has started or after the current one has completed and been
                // cleared.
                if (m_Bgw == null) return false;
                return m_Bgw.IsBusy;
            }
        }

        public event EventHandler BackGroundWorkerCompleted;

        private event EventHandler ErrorHandler;

        /// <summary>
        /// Asks the current worker to stop through CancelAsync. It does not wait and has no effect
        /// when no worker exists.
        /// </summary>
        public void Cancel()
        {
            if (m_Bgw == null)
            {
                return;
            }
            m_Bgw.CancelAsync();
        }

        /// <summary>
        /// Stores the message as m_Error and raises ErrorHandler with the current worker as sender.
        /// </summary>
        private void OnError(string message)
        {
            m_Error = new Exception(message);
            if (ErrorHandler != null)
                ErrorHandler(m_Bgw, new EventArgs());
        }


        private Exception m_Error;

        public Exception Error => m_Error;

        private long m_ElapsedMilliseconds;

        public long ElapsedMilliseconds => m_ElapsedMilliseconds;
        /// <summary>
        /// Gets the selected layers
        /// </summary>
        public List<Layer> Layers => m_Layers;

        /// <summary>
        /// Resets the error state
        /// </summary>
        public void Load()
        {
            try
            {
                m_Error = null;
               
            }
            catch (Exception e)
            {
                m_Error = e;
            }
        }


        public void ClearErrors()
        {
            m_Error = null;
        }

        /// <summary>
        /// Allows for the Cancel to be called
        /// </summary>
        private void OnCancel()
        {
            // Requests cancellation and then flags the progress form complete right away, without
            // waiting for the worker.
            Cancel();
            m_frmBgw.ActionComplete = true;
        }

        private void OnTransCompleted()
        {
            // Relies on m_Layers still holding its first layer, because AddLayer copies that
            // layer's dimension.
            AddLayer(m_rst, m_Description);
        }
        private void OnCompletedWithError()
        {
            // Chosen by OnFinished only when m_Error is non-null.
            MessageBox.Show("Operation Not Completed Because :" + m_Error.Message);
        }

        private void OnTransFail()
        {
            MessageBox.Show(m_Error.Message, "Layer Operations");
        }
        #endregion
    }
}
