/*
 * Loads a GPX track file named by the layer's connection settings into the layer's Data table,
 * either on a BackgroundWorker through StartLoad or on the calling thread through Load. Both paths
 * go through the private Load(Layer), which rejects load filters and dynamic loading, resolves the
 * file path, parses the file and stores the table and the timing. Failures never escape: they are
 * caught and kept in Error, which callers read after the Loaded event or after Load returns. Only
 * the worker held in _Worker counts, so completions from a replaced worker are dropped.
 */
using BrireLix.Spatial.VU;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace BrireLix.Spatial.LayerLoaders
{
    public class GpxLayerLoader : ILayerLoader
    {
        /// <summary>
        /// Current background load. StartLoad sets it, and it is cleared to null when its
        /// completion is handled, so Busy and IsCancellationPending report false between loads.
        /// </summary>
        BackgroundWorker _Worker;
        Layer _Layer;

        EventHandler _LoadedEvent;
        Exception _Error;

        long _ElapsedMilliseconds = 0;
        readonly object _LoadLock = new object();

        String fileName;

        public GpxLayerLoader()
        { }

        public string Name { get { return "Gpx Loader"; } }

        public Layer Layer
        {
            get { return _Layer; }
            set { _Layer = value; }
        }

        public void RefreshSource()
        {

        }

        public bool HasLoadableProjection()
        {
            // Needs Layer to be set. Returns true when the layer carries any non-whitespace
            // projection WKT, so it is false for null, empty or spaces-only text.
            return !(String.IsNullOrWhiteSpace(_Layer.ProjectionWKT));
        }

        public void StartLoad()
        {
            // Asks any earlier load to cancel before it is replaced. That worker's later
            // completion is then dropped because it no longer matches _Worker.
            Cancel();

            _ElapsedMilliseconds = 0;

            if (_Worker != null) _Worker.Dispose();

            _Worker = new BackgroundWorker();
            _Worker.WorkerSupportsCancellation = true; // needed to handle our cancelling

            _Worker.DoWork += this._Worker_DoWork;
            _Worker.ProgressChanged += _Worker_ProgressChanged;
            _Worker.RunWorkerCompleted += _Worker_RunWorkerCompleted;
            _Worker.RunWorkerAsync((object)(_Worker));
        }

        private void _Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (_Worker != sender)
                return; // stale event - ignore

            _Worker = null;

            // Raised on the worker's completion context. The args' Error is normally null because
            // DoWork catches everything, so handlers should check this loader's Error instead.
            if (_LoadedEvent != null)
                _LoadedEvent(this, e);
        }

        private void _Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // progress changed event is unused
        }

        private void _Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A replaced worker that is still loading finishes before the next one begins, so
            // the newest load writes Data and Error last.
            lock (_LoadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending)
                    return;
                try
                {
                    // Runs on the worker thread, so the layer's Data is replaced off the calling
                    // thread.
                    Load(_Layer);
                    _Error = null;
                }
                catch (Exception ex)
                {
                    _Error = ex;
                }
            }
        }

        public bool Busy
        {
            get
            {
                if (_Worker == null)
                    return false;

                return _Worker.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add { _LoadedEvent += value; }
            remove { _LoadedEvent -= value; }
        }

        public void Cancel()
        {
            if (_Worker == null)
                return;

            _Worker.CancelAsync();
        }

        public Exception Error
        {
            get { return _Error; }
            set { _Error = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return _ElapsedMilliseconds; }
        }

        private void _learParams(Layer l)
        {
            this.fileName = l.GetFullFilePath(l.MappedConnectionString, l.SubstitutedCommandText());
        }

        private void Load(Layer l)
        {
            
            var sw = Stopwatch.StartNew();
            // These checks run before any file access, so a layer with a filter fails even when
            // its path could not be resolved.
            if (!String.IsNullOrWhiteSpace(l.LoadFilterScript))
            {
                throw new SpatialVUException("Load filters are not applicable to the " + this.Name + " loader.");
            }

            _learParams(l);

            if (l.DynamicLoad == true) throw new SpatialVUException("Dynamic loading is not currently supported in the GPX format");

            var _GPX = new BrireLix.Spatial.GPX.GPXLib();
            _GPX.LoadFromFile(this.fileName);
            // If reading or parsing throws, l.Data keeps its previous value.
            l.Data = _GPX.LoadIntoTable();

            // Reached only on success. After a failure the value stays 0 from StartLoad, or keeps
            // the previous run's value when Load is called directly.
            _ElapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        public void Load()
        {
            try
            {
                Load(_Layer);
                _Error = null;
            }
            catch (Exception Excep)
            {
                _Error = Excep;
            }
        }

        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
            // Reports the missing save through Error rather than throwing, so callers must check
            // Error after calling it.
            _Error = new NotImplementedException();
        }

        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {
            return null;
        }
        
        public void ClearErrors()
        {
            _Error = null;
        }

        public bool CanSave
        {
            get { return false; }
        }

        public object LoadSchema()
        {
            return BrireLix.Spatial.GPX.GPXLib.TableSchema();
        }

        public bool IsCancellationPending
        {
            get
            {
                if (_Worker == null) return false;

                return _Worker.CancellationPending;
            }
        }

        public void ClearCacheing()
        { }

        private string _UISaveConnectionString;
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

        private string _UISaveCommandText;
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

        public bool CanBrowseData { get { return true; } }

    }
}
