/*
 * Loads a delimited text file into a layer's data table, keeping only the rows for which the
 * layer's load filter script evaluates true. StartLoad runs that load on a new BackgroundWorker
 * each time, and a shared lock makes loads run one after another; only the newest worker's
 * completion clears the worker and raises Loaded. Load does the same work on the calling thread.
 * The file path is rebuilt from the layer's connection string and command text before each load or
 * schema read, and load failures are kept in Error.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    public class CsvLayerLoader : ILayerLoader
    {
        #region construction
        public CsvLayerLoader()
        {
        }
        #endregion

        #region ILayerLoader Members
        public string Name
        {
            get { return "CSV"; }
        }
        public Layer Layer
        {
            get { return _Layer; }
            set
            {
                _Layer = value;
            }
        }
        public bool HasLoadableProjection()
        {
            // Opens the file to read its columns, so Layer must be set and the file readable.
            return IsGeoGraphicCoords(LoadSchema() as DataTable);
        }

        /// <summary>
        /// determines if there is a geographic coords connection
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool IsGeoGraphicCoords(DataTable dt)
        {
            // True only when both a latitude and a longitude column exist; a null table gives
            // false.
            if (dt != null)
            {
                if (dt.Columns.Contains("latitude") || dt.Columns.Contains("Latitude"))
                    if (dt.Columns.Contains("longitude") || dt.Columns.Contains("Longitude"))
                        return true;
            }
            return false;
        }

        public bool CanSave
        { get { return false; } }

        public void RefreshSource()
        {
        }
        /// <summary>
        /// Start the process off by setting up the delegate and statics and then spinning forget an inital 
        /// load of the data. We then have to wait for a refresh from the engine.
        /// </summary>
        public void StartLoad()
        {
            // The old worker is asked to stop and then replaced. If it is still running, the
            // sender check in _Load_RunWorkerCompleted ignores its completion.
            Cancel();
            this._ElapsedMilliseconds = 0;
            if (_BackgroundWorker != null)
                _BackgroundWorker.Dispose();

            _BackgroundWorker = new BackgroundWorker();
            _BackgroundWorker.WorkerSupportsCancellation = true;
            _BackgroundWorker.DoWork += new DoWorkEventHandler(_Load_DoWork);
            _BackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_Load_ProgressChanged);
            _BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_Load_RunWorkerCompleted);
            // The worker passes itself as the argument, but _Load_DoWork uses the sender instead.
            _BackgroundWorker.RunWorkerAsync(_BackgroundWorker);
        }

        private void _Load_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completions from replaced workers are dropped, so Loaded is raised only for the
            // latest StartLoad.
            if (_BackgroundWorker != sender)
                return;

            // Clearing the field makes Busy and IsCancellationPending report false. The event args
            // carry the Cancelled flag when the worker stopped before loading.
            _BackgroundWorker = null;
            if (_Loaded != null)
                _Loaded(this, e);
        }

        private void _Load_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // not needed
        }

        void _Load_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            // The lock makes a new worker wait while an earlier one is still inside Load.
            lock (_LoadLock)
            {
                // Cancellation is only checked before the load starts, so a cancelled load that
                // has already started runs through to the end before a newer one begins.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                try
                {
                    // Errors are stored rather than rethrown, so the completed event never carries
                    // an exception.
                    Load(this._Layer);
                    this._Error = null;
                }
                catch (Exception x)
                {
                    this._Error = x;
                }
            }
        }

        public bool Busy
        {
            get
            {
                // False when no load has started or after the latest one has completed.
                if (_BackgroundWorker == null)
                    return false;
                return _BackgroundWorker.IsBusy;
            }
        }

        /// <summary>
        /// This is fired when the load has complete.
        /// </summary>
        public event EventHandler Loaded
        {
            add { _Loaded += value; }
            remove { _Loaded -= value; }
        }

        /// <summary>
        /// Cancel any outstanding load
        /// </summary>
        public void Cancel()
        {
            if (_BackgroundWorker == null)
                return;
            // This only requests cancellation and does not wait.
            _BackgroundWorker.CancelAsync();
        }
        /// <summary>
        /// Holds an exception if one has occurred.
        /// </summary>
        public Exception Error
        {
            get { return this._Error; }
            set { this._Error = value; }
        }
        /// <summary>
        /// returns how long the last database load took
        /// </summary>
        public long ElapsedMilliseconds
        {
            get { return this._ElapsedMilliseconds; }
        }

        private void PrepareLoad(Layer p)
        {
            // create the filename for the load
            _FileName = p.GetFullFilePath(p.MappedConnectionString.Trim(), p.SubstitutedCommandText().Trim());
        }

        private void Load(Layer layer)
        {
            // Timing starts before the path and dynamic-layer checks, and _ElapsedMilliseconds is
            // updated only when the load finishes without an exception.
            Stopwatch timer = Stopwatch.StartNew();

            PrepareLoad(layer);

            // The check comes after the file name is built but before the file is opened.
            if (layer.DynamicLoad)
                throw new SpatialVUException("Csv does not support loading in a dynamic layer.");

            using (CsvFile console = new CsvFile())
            {
                console.MaxRowsForTypeInference = 10000;
                console.Open(_FileName);

                // Assign a map projection if it doesnt exist
                if (IsGeoGraphicCoords(console.DataTable) && string.IsNullOrWhiteSpace(_Layer.ProjectionWKT))
                    _Layer.ProjectionWKT = CoordinateTransformation.LatLongWKT;

                // Clone copies the columns without rows, giving an empty table with the file's
                // schema. BeginLoadData pauses constraints and notifications until EndLoadData.
                DataTable newDatatable = console.DataTable.Clone();
                newDatatable.BeginLoadData();
                Layer.ArrayWrapper _Filter;
                // The wrapper evaluates the layer's filter script against each row array in turn.
                _Filter = new Layer.ArrayWrapper(newDatatable);
                _Filter.Script = _Layer.LoadFilterScript;


                // Each row read is kept only when the script evaluates true, and the rest are
                // dropped.
                while (console.Read() != null)
                {
                    object[] row = console.CurrentRow.ItemArray;
                    _Filter.Array = row;
                    if(_Filter.EvaluateBool())
                        newDatatable.Rows.Add(row);
                }
                newDatatable.EndLoadData();
                newDatatable.AcceptChanges();

                // The layer gets the filtered table only after every row is read, so a failure
                // partway through leaves the previous data in place.
                layer.Data = newDatatable;

            }
            this._ElapsedMilliseconds = timer.ElapsedMilliseconds;
        }

        /// <summary>
        /// Load the data (Without threading)
        /// </summary>
        public void Load()
        {
            try
            {
                Load(_Layer);
                this._Error = null;
            }
            catch (Exception x)
            {
                this._Error = x;
            }
        }
        /// <summary>
        /// Save the current form control from DataBase method
        /// Unsupported
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // Records the error instead of throwing.
            this._Error = new NotImplementedException();
        }
        public FieldList GetFieldList()
        {
            return null;
        }

        /// <summary>
        /// Clear any errors
        /// </summary>
        public void ClearErrors()
        {
            this._Error = null;
        }
        public object LoadSchema()
        {
            // Rebuilds _FileName from the current layer, then opens the file only to clone its
            // empty schema.
            PrepareLoad(_Layer);

            DataTable newDatatable = null;

            using (CsvFile console = new CsvFile())
            {
                console.Open(_FileName);
                newDatatable = console.DataTable.Clone();
            }
            return newDatatable;
        }
        public bool IsCancellationPending
        {
            get
            {
                if (_BackgroundWorker == null)
                    return false;
                return _BackgroundWorker.CancellationPending;
            }
        }
        public void ClearCacheing()
        {
        }
        public string UISaveConnectionString
        {
            get
            {
                return _UISaveConnectionString;
            }
            set
            {
                _UISaveConnectionString = value;
            }
        }
        public string UISaveCommandText
        {
            get
            {
                return _UISaveCommandText;
            }
            set
            {
                _UISaveCommandText = value;
            }
        }

        /// <summary>
        /// CSV Loader can browse the source
        /// </summary>
        public bool CanBrowseData
        {
            get { return true; }
        }
        #endregion

        #region vars
        /// <summary>
        /// Null when idle. StartLoad makes a new one for each load and the completion handler
        /// clears it.
        /// </summary>
        private BackgroundWorker _BackgroundWorker = null;
        /// <summary>
        /// Shared by all workers so that only one Load runs at a time.
        /// </summary>
        private readonly object _LoadLock = new object();
        private Layer _Layer = null;
        // Events
        private EventHandler _Loaded = null;
        // Error encountered loading
        private Exception _Error = null;
        private long _ElapsedMilliseconds = 0;
        /// <summary>
        /// Set by PrepareLoad and read straight after by Load and LoadSchema.
        /// </summary>
        private string _FileName = null;
        private string _UISaveConnectionString = null;
        private string _UISaveCommandText = null;
        #endregion

    }
}
