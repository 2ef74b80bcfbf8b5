/*
 * Loads a map layer's data from a binary grid file into a GridZ, or writes the layer's GridZ back
 * to the same file, with projection text kept in a side file. The file path comes from the layer's
 * substituted command text, resolved against its mapped connection string, and is cached in
 * _UIFilePath. Loading runs either on a BackgroundWorker that raises Loaded when it finishes, or
 * synchronously through Load. Failures are never thrown to the caller; they are stored in Error
 * for the caller to inspect.
 */
namespace BrireLix.Spatial.LayerLoaders
{
    using BrireLix.Spatial.VU;
    using BrireLix.Spatial.VU.Saving;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    public class SVUGridFileLayerLoader : ILayerLoader
    {
        /// <summary>
        /// The worker for the load in progress. Each StartLoad replaces it, and it is set back to
        /// null when that worker completes, so null means no load is running.
        /// </summary>
        private BackgroundWorker _bw;
        private Layer _Layer;
        private EventHandler _Loaded;
        private Exception _Error;
        private long _Duration;
        /// <summary>
        /// Set only by ResolveFilePath. Save writes to this path, so a load or a
        /// HasLoadableProjection call must have resolved it first.
        /// </summary>
        private string _UIFilePath;
        private string _UISaveConnectionString;
        private string _UISaveCommandText;

        public SVUGridFileLayerLoader()
        {
        }

        public string Name { get { return z.El(Y.LoaderName); } }

        public BrireLix.Spatial.VU.Layer Layer
        {
            get { return this._Layer; }
            set { this._Layer = value; }
        }

        /// <summary>
        /// Resolves the file path as a side effect. Returns true if the layer already holds
        /// projection text, or if a file exists beside the data file under the extension from
        /// Y.ProjExt.
        /// </summary>
        public bool HasLoadableProjection()
        {
            this.ResolveFilePath(this._Layer);
            return this._Layer.ProjectionWKT != string.Empty || File.Exists(Path.ChangeExtension(this._UIFilePath, z.El(Y.ProjExt)));
        }

        public bool CanSave
        {
            get { return true; }
        }

        public void RefreshSource()
        {
        }

        /// <summary>
        /// Requests cancellation of any running worker without waiting for it, then starts a fresh
        /// worker. The superseded worker's completion is then ignored, because OnRunWorkerCompleted
        /// only acts when the sender is the current _bw.
        /// </summary>
        public void StartLoad()
        {
            this.Cancel();
            this._Error = null;
            this._Duration = 0L;

            if (_bw != null)
                _bw.Dispose();
            _bw = new BackgroundWorker();
            _bw.WorkerSupportsCancellation = true;
            _bw.DoWork += new System.ComponentModel.DoWorkEventHandler(OnDoWork);
            _bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(OnProgressChanged);
            _bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnRunWorkerCompleted);
            _bw.RunWorkerAsync(_bw);
        }

        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only the current worker clears _bw and raises Loaded. Loaded fires whether the load
            // succeeded or failed, because OnDoWork catches every exception, so callers must check
            // Error rather than the completion args.
            if (_bw == sender)
            {
                _bw = null;
                if (_Loaded != null)
                {
                    _Loaded(this, e);
                }
            }
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            this._bw = sender as BackgroundWorker;
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = z.El(Y.LoadThreadNamePrefix) + this._Layer.Description;
            try
            {
                this.LoadData(_bw, e);
                _Error = null;
            }
            catch (Exception ex)
            {
                // On failure the exception is kept and the layer's covered bounds are reset to
                // BoundingBox.Null.
                _Error = ex;
                if (this._Layer != null)
                    this._Layer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        /// <summary>
        /// Flag to indicate when the file is being loaded
        /// </summary>
        public bool Busy
        {
            get
            {
                return this._bw == null ? false : _bw.IsBusy;
            }
        }

        /// <summary>
        /// Adds and removes handlers without a lock. Each pass retries Combine or Remove until no
        /// other thread has replaced _Loaded in between, so concurrent subscribers never overwrite
        /// each other.
        /// </summary>
        public event EventHandler Loaded
        {
            add
            {
                EventHandler handler = this._Loaded;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this._Loaded, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this._Loaded;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this._Loaded, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// Only flags the worker. LoadData never polls the flag, so a grid read that has started
        /// always runs to the end.
        /// </summary>
        public void Cancel()
        {
            if (this._bw == null) return;
            this._bw.CancelAsync();
        }

        public Exception Error
        {
            get { return this._Error; }
            set { this._Error = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return this._Duration; }
        }
        /// <summary>
        /// Treats the trimmed, substituted command text as the file name.
        /// </summary>
        private void ResolveFilePath(Layer ll)
        {
            string data = ll.SubstitutedCommandText().Trim();
            this._UIFilePath = ll.GetFullFilePath(ll.MappedConnectionString, data);
        }

        /// <summary>
        /// Rejects filter scripts and dynamic loading with a SpatialVUException before the file is
        /// opened. The layer's Data is replaced only after the whole grid has been read. The worker
        /// and event arguments are not used, which is why Load can pass nulls.
        /// </summary>
        private void LoadData(System.ComponentModel.BackgroundWorker worker,
            DoWorkEventArgs e)
        {
            System.Diagnostics.Stopwatch sw = Stopwatch.StartNew();

            if (!string.IsNullOrWhiteSpace(this._Layer.LoadFilterScript))
                throw new SpatialVUException(z.El(Y.LoaderName) + this.Name + z.El(Y.DoesNotSupportLayerFilter));

            GridZ grid = new GridZ();
            if (this._Layer.DynamicLoad)
                throw new SpatialVUException(z.El(Y.Cannot_dynamically_load_a_file_without_any_other_persisting_grid_format___));

            ResolveFilePath(this._Layer);
            // The BinaryReader is not disposed; the using block closes the underlying stream.
            using (FileStream fs = File.OpenRead(this._UIFilePath))
            {
                BinaryReader br = new BinaryReader(fs);
                grid.Read(br);
            }

            this._Layer.Data = grid;
            this._Duration = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Runs the same load on the calling thread. Unlike the background path, a failure here
        /// leaves CurrentlyCoveredBounds as it is.
        /// </summary>
        public void Load()
        {
            this._Error = null;
            try
            {
                this.LoadData(null, null);
            }
            catch (Exception ex)
            {
                this._Error = ex;
            }
        }

        /// <summary>
        /// All three parameters are ignored. Nothing is written if the layer's Data is not a GridZ.
        /// File.Create truncates any existing file, and the projection side file is written only
        /// when the WKT is not blank.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            this._Error = null;
            try
            {
                GridZ data = this._Layer.Data as GridZ;
                if (data == null)
                    return;

                using (FileStream fs = File.Create(this._UIFilePath))
                {
                    BinaryWriter bw = new BinaryWriter(fs);
                    data.Write(bw);
                    bw.Flush();

                    fs.Close();
                }

                if (!string.IsNullOrWhiteSpace(this._Layer.ProjectionWKT))
                    File.WriteAllText(Path.ChangeExtension(this._UIFilePath, z.El(Y.ProjExt)),
                        this._Layer.ProjectionWKT);
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }

        /// <summary>
        /// A grid has no attribute fields, so this returns null and LoadSchema returns a table with
        /// no columns.
        /// </summary>
        public FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            _Error = null;
        }

        public object LoadSchema()
        {
            DataTable targetTable = new DataTable();

            return targetTable;
        }

        public bool IsCancellationPending
        {
            get { return this._bw == null ? false : _bw.CancellationPending; }
        }

        public void ClearCacheing()
        {
        }

        public string UISaveConnectionString { get { return this._UISaveConnectionString; } set { this._UISaveConnectionString = value; } } // not applicable as this saving (and loading) is not a database table/connection type
        public string UISaveCommandText { get { return this._UISaveCommandText; } set { this._UISaveCommandText = value; } } // should be the table name but here is not applicable

        public virtual void Dispose()
        {
        }

        public bool CanBrowseData
        {
            get { return true; }
        }
    }
}
