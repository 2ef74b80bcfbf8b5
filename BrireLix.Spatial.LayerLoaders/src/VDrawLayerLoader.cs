/*
 * Loads a drawing file into a layer's data table by passing the resolved file path to a VDraw
 * reader. It runs either on the calling thread through Load or on a BackgroundWorker started by
 * StartLoad. Load errors are caught into Error, and Loaded fires when the background worker
 * completes. LoadSchema returns fixed Geometry and Text columns without opening the file.
 */
using DevExpress.Spreadsheet.Compatibility.System.Drawing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using BrireLix.Spatial.VU;
using System.ComponentModel;
using BrireLix.Spatial.VU.Saving;
using Microsoft.Data.SqlClient;

using System.Data.Odbc;
using Doc;
using BrireLix.Spatial.LayerLoaders.Properties;
using BrireLix.Spatial.VU.Analysis;
using BrireLix.Spatial.ESRI;

namespace BrireLix.Spatial.LayerLoaders
{
    public class VDrawLayerLoader : ILayerLoader
    {
        /// <summary>
        /// Current worker; null when none has started or the last one has completed.
        /// </summary>
        BackgroundWorker _load = null;
        Layer _layer;
        EventHandler _Loaded;

        private Exception _Error;
        private long _ElapsedMilliseconds;

        private string _Filename;

        private string _uiSaveConnectionString;
        private string _uiSaveCommandText;

        public VDrawLayerLoader()
        {
        }

        public string Name
        {
            get { return "VDraw File"; }
        }

        public Layer Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        #region public void RefreshSource
        public void RefreshSource()
        {
         
        }
        #endregion

        public bool HasLoadableProjection()
        {
            return false;
        }

        #region public void StartLoad()
        /// <summary>
        /// Requests cancellation on any earlier worker, disposes it and starts a new one that runs
        /// LoadIntoDataTable.
        /// </summary>
        public void StartLoad()
        {
            Cancel();

            _ElapsedMilliseconds = 0;

            if (_load != null)
                _load.Dispose();

            _load = new BackgroundWorker();
            _load.WorkerSupportsCancellation = true;

            _load.DoWork += new DoWorkEventHandler(_load_DoWork);
            _load.ProgressChanged += new ProgressChangedEventHandler(_load_ProgressChanged);
            _load.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_load_RunWorkerCompleted);
            _load.RunWorkerAsync(_load);
        }

        /// <summary>
        /// A completion from a replaced worker is ignored; otherwise _load is cleared before Loaded
        /// is raised, so handlers see Busy as false.
        /// </summary>
        void _load_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_load != sender) return;
            _load = null;
            if (_Loaded != null)
                _Loaded(this, e);
        }

        void _load_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Stores any exception from the load in Error; a successful run clears it.
        /// </summary>
        void _load_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LoadIntoDataTable(_layer);
                _Error = null;
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }
        #endregion

        #region public bool Busy { get; }
        public bool Busy
        {
            get
            {
                if (_load == null)
                    return false;
                return _load.IsBusy;
            }
        }
        #endregion

        #region public event EventHandler Loaded
        public event EventHandler Loaded
        {
            add { _Loaded = (EventHandler)Delegate.Combine(_Loaded, value); }
            remove { _Loaded = (EventHandler)Delegate.Remove(_Loaded, value); }
        }
        #endregion

        #region public void Cancel()
        /// <summary>
        /// Only sets the worker's cancellation flag, which IsCancellationPending reports; does
        /// nothing when no worker exists.
        /// </summary>
        public void Cancel()
        {
            if (_load == null) return;

            _load.CancelAsync();
        }
        #endregion

        #region public Exception Error { get; }
        public Exception Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
        #endregion

        #region public long ElapsedMilliseconds
        public long ElapsedMilliseconds
        {
            get { return _ElapsedMilliseconds; }
        }
        #endregion

        #region private void HandleParameters(Layer p)
        /// <summary>
        /// The entire substituted command text is resolved against the mapped connection string as
        /// one path, with no comma-separated arguments.
        /// </summary>
        private void HandleParameters(Layer p)
        {
            _Filename = p.GetFullFilePath(p.MappedConnectionString, p.SubstitutedCommandText());
        }
        #endregion

        #region private void LoadIntoDataTable(Layer p)
        /// <summary>
        /// The path is resolved before the filter-script and dynamic-load checks, so a path error
        /// is reported ahead of them.
        /// </summary>
        private void LoadIntoDataTable(Layer p)
        {
            var sw = Stopwatch.StartNew();

            HandleParameters(p);

            if (!string.IsNullOrWhiteSpace(p.LoadFilterScript))
                throw new SpatialVUException("There is a load filter script in place for the " + this.Name + " layer.  This script must be removed or a non-empty connection string MUST be passed to the LayerLoader.Save() method");


            if (p.DynamicLoad)
                throw new SpatialVUException("Multi-criteria schema not currently supported for this spatial data source");


            VDraw f = new VDraw();
            // The table returned by the reader becomes the layer's Data directly.
            p.Data = f.LoadVdclIntoDataTable(_Filename);

            // Forces a full garbage collection before the time is taken, so its cost is included
            // in ElapsedMilliseconds.
            System.GC.Collect();



            // Set only when the load succeeds; after a failure it keeps its earlier value.
            _ElapsedMilliseconds = sw.ElapsedMilliseconds;
        }
        #endregion

        #region public void Load()
        /// <summary>
        /// Runs the load on the calling thread without raising Loaded; callers check Error
        /// afterwards.
        /// </summary>
        public void Load()
        {
            try
            {
                LoadIntoDataTable(_layer);
                _Error = null;
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }
        #endregion


        #region public void Save(string connectionString, FieldList fields, string tableName)
        /// <summary>
        /// Never throws; each call leaves a NotImplementedException in Error, replacing any earlier
        /// error.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            _Error = new NotImplementedException();
        }
        #endregion


        #region public FieldList GetFieldList
        public FieldList GetFieldList()
        {
            return null;
        }
        #endregion

        #region public void ClearErrors()
        public void ClearErrors()
        {
            _Error = null;
        }
        #endregion

        public bool CanSave { get {return false; } }

        #region public LoadSchmea() - Skips a Read
        /// <summary>
        /// Resolves the file path from the command text but reads nothing; the columns are fixed
        /// and do not depend on the file's contents.
        /// </summary>
        public object LoadSchema()
        {
            HandleParameters(_layer);

            return new System.Data.DataTable()
            {
                Columns = { { "Geometry", typeof(Geometry) }, { "Text", typeof(string) } }
            };
        }
        #endregion


        /// <summary>
        /// True only while a current worker exists and Cancel has been called on it.
        /// </summary>
        public bool IsCancellationPending { 
            get 
            {
                if (_load == null) return false;
                return _load.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
           
        }

        public string UISaveConnectionString { 
            get { return _uiSaveConnectionString; } 
            set { _uiSaveConnectionString = value; } }

        public string UISaveCommandText { 
            get { return _uiSaveCommandText; }
            set { _uiSaveCommandText = value; }
        }

        public bool CanBrowseData { 
            get { return true; } 
        }
    }
}
