/*
 * Reads a GeoJSON file named by the layer's connection string and command text and stores it as a
 * DataTable in the layer's Data. Load does this on the caller's thread, while StartLoad runs the
 * same LoadData on a fresh BackgroundWorker and raises Loaded when that worker completes.
 * Exceptions from LoadData are caught on both paths and kept in Error until the next successful
 * load or ClearErrors. LoadSchema answers from the already loaded table when there is one, and
 * saving is not supported.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using System.ComponentModel;
using Saving = BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class GeoJsonFileLayerLoader : ILayerLoader
    {
        #region Local variables

        /// <summary>
        /// Worker of the most recent StartLoad. It is replaced on each start and set back to null
        /// when that worker completes, which is what Busy and Cancel test.
        /// </summary>
        private BackgroundWorker worker;
        private Layer layer;
        private EventHandler loadedEvent;
        private Exception error;
        private long elapsed;
        /// <summary>
        /// Resolved file path. TestConnection writes it and LoadData and LoadSchema read it
        /// straight after, so TestConnection must run first in each of them.
        /// </summary>
        private string fullpath;
        private string uiCS;
        private string uiCT;
        /// <summary>
        /// Held for the whole of each worker's load, so a worker started while an earlier one is
        /// still loading waits for it instead of writing layer.Data at the same time.
        /// </summary>
        private readonly object loadLock = new object();

        #endregion

        #region public GeoJsonFileLayerLoader()
        public GeoJsonFileLayerLoader()
        {

        }
        #endregion

        #region ILayerLoader Members

        public string Name
        {
            get { return "GeoJson File Layer Loader"; }
        }

        public Layer Layer
        {
            get { return layer; }
            set { layer = value;}
        }

        /// <summary>
        /// True only when the layer carries non-blank projection WKT; the file itself is not
        /// consulted.
        /// </summary>
        public bool HasLoadableProjection()
        {
            return !string.IsNullOrWhiteSpace(layer.ProjectionWKT);
        }

        public void StartLoad()
        {
            // CancelAsync only sets a flag. A worker that has not begun loading skips the load; a
            // running load still finishes before the next begins, and its completion is ignored by the sender check.
            Cancel();

            // Elapsed time is reset here and set again only when LoadData finishes without an
            // exception, so a failed load reports 0.
            elapsed = 0;

            // Stop old workers running
            if (worker != null)
                worker.Dispose();

            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;

            // The worker passes itself as the argument because, by the time DoWork runs, the
            // worker field may already point at a newer worker, and DoWork must test its own
            // cancellation flag.
            worker.RunWorkerAsync(worker);
        }

        private void worker_RunWorkerCompleted(object p, RunWorkerCompletedEventArgs x)
        {
            // Completions from workers replaced by a later StartLoad are dropped, so Loaded fires
            // only for the latest load and the newer worker is not cleared.
            if (worker != p)
                return;

            worker = null;
            // The completion args are passed on as they are. Their Error is null and Cancelled is
            // false, because DoWork catches every exception into the error field and never sets
            // Cancel.
            if (this.loadedEvent != null)
                this.loadedEvent(this, x);
        }

        private void worker_ProgressChanged(object p, ProgressChangedEventArgs x)
        {
            // Not supported
        }

        private void worker_DoWork(object p, DoWorkEventArgs x)
        {
            BackgroundWorker self = x.Argument as BackgroundWorker;
            lock (loadLock)
            {
                // A worker cancelled while waiting for loadLock returns without loading, leaving
                // layer.Data and error as they were.
                if (self != null && self.CancellationPending)
                    return;
                try
                {
                    this.LoadData(layer);
                    error = null;
                }
                catch (Exception y)
                {
                    error = y;
                }
            }
        }

        public bool Busy
        {
            get
            {
                if (worker == null)
                    return false;
                return worker.IsBusy;
            }
        }

        /// <summary>
        /// Handlers are added and removed without a lock. Each pass builds a new delegate from the
        /// value it read, and CompareExchange stores it only if no other thread changed the field
        /// meanwhile; otherwise the loop retries with the fresh value.
        /// </summary>
        public event EventHandler Loaded
        {
            add
            {
                EventHandler OriginalValue;
                EventHandler ModifiedValue;

                do
                {
                    OriginalValue = loadedEvent;
                    ModifiedValue = (EventHandler)Delegate.Combine(OriginalValue, value);
                } while (System.Threading.Interlocked.CompareExchange(ref loadedEvent, ModifiedValue, OriginalValue) != OriginalValue);
            }

            remove
            {
                EventHandler OriginalValue;
                EventHandler ModifiedValue;

                do
                {
                    OriginalValue = loadedEvent;
                    ModifiedValue = (EventHandler)Delegate.Remove(OriginalValue, value);
                } while (System.Threading.Interlocked.CompareExchange(ref loadedEvent, ModifiedValue, OriginalValue) != OriginalValue);
            }
        }

        /// <summary>
        /// Only raises the worker's cancellation flag. A load already inside LoadData is not
        /// interrupted and runs to its end.
        /// </summary>
        public void Cancel()
        {
            if (worker == null)
                return;
            worker.CancelAsync();
        }

        public void RefreshSource()
        {

        }

        public Exception Error { get => error; set => error = value; }

        public long ElapsedMilliseconds { get => elapsed; }

        /// <summary>
        /// Nothing is opened here. It only turns the mapped connection string and the trimmed
        /// command text into the full path stored in fullpath.
        /// </summary>
        private void TestConnection(Layer layer)
        {
            // Build command
            string commandText = layer.SubstitutedCommandText().Trim();

            fullpath = this.layer.GetFullFilePath(layer.MappedConnectionString, commandText);
        }
    
        private void LoadData(Layer layer)
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            // Filter scripts and dynamic loading are refused up front, so such layers end with a
            // SpatialVUException in Error and their Data untouched.
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException("LoadFilterScript is not supported in layer " + this.Name + ".");

            if (layer.DynamicLoad)
                throw new SpatialVUException("DynamicLoad is not supported in a GeoJson File layer." );

            TestConnection(layer);

            GeoJson geojson = GeoJson.FromFile(fullpath);

            layer.Data = geojson.ToDataDable();

            elapsed = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Runs the load synchronously on the caller's thread without taking loadLock, and records
        /// the outcome in Error instead of throwing.
        /// </summary>
        public void Load()
        {
            try
            {
                this.LoadData(layer);
                error = null;
            }
            catch (Exception e)
            {
                error = e;
            }
        }
        /// <summary>
        /// Saving is refused by recording a NotImplementedException in Error. Nothing is written,
        /// which matches CanSave being false.
        /// </summary>
        public void Save(string connectionString, Saving.FieldList fields, string tableName)
        {
            error = new NotImplementedException();
        }

        public Saving.FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            error = null;
        }

        public bool CanSave
        {
            get { return false; }
        }

        public object LoadSchema()
        {
            System.Data.DataTable t = layer.Data as System.Data.DataTable;
            // When data is already loaded, Clone returns a table with the same columns and no
            // rows, so no file access happens.
            if (t != null)
                return t.Clone();

            error = null;

            // Without loaded data the file is read to build the schema. Unlike Load, exceptions
            // here reach the caller.
            TestConnection(layer);

            GeoJson geojson = GeoJson.FromFile(fullpath);

            return geojson.ToSchemaTable();
        }
        public bool IsCancellationPending
        {
            get {
                if (worker == null)
                    return false;
                return worker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {

        }

        public string UISaveConnectionString
        {
            get
            {
                return uiCS;
            }

            set
            {
                uiCS = value;
            }
        }

        public string UISaveCommandText
        {
            get
            {
                return uiCT;
            }

            set
            {
                uiCT = value;
            }
        }

        public bool CanBrowseData
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
