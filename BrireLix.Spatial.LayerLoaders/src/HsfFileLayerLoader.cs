/*
 * Reads a HOOPS HSF file named by the layer's connection settings and turns each geometry it
 * yields into one row of a single-column SHAPE table, which becomes the layer's Data. StartLoad
 * runs this on a BackgroundWorker and Load runs it on the calling thread. Both go through the
 * private Load, whose exceptions are caught and kept in Error. The Loaded event fires only
 * for the worker currently held in _Worker. LoadSchema returns the same one-column layout, so
 * callers can see the columns without reading the file.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;

using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    public class HsfFileLayerLoader : ILayerLoader
    {
        BackgroundWorker _Worker;
        Layer _Layer;

        EventHandler _LoadedEvent;
        Exception _Error;

        long _ElapsedMilliseconds = 0;

        String fileName;

        public HsfFileLayerLoader()
        { }

        public string Name { get { return "Hoops Studio File"; } }

        public Layer Layer
        {
            get { return _Layer; }
            set { _Layer = value; }
        }

        public bool HasLoadableProjection()
        {
            return false;          // it may, but at this stage we will assume not.
        }

        public bool CanSave
        {
            get
            {
                return false;   // gone past implementing a write process at this point, too timeconsuming.    
            }
        }

        public void RefreshSource()
        {
            //  ? -- no local cacheing, so doesnt apply
        }

        public void StartLoad()
        {
            Cancel();

            _ElapsedMilliseconds = 0;

            // Disposes the previous worker right after asking it to cancel, then wires up a fresh
            // one. RunWorkerAsync is passed the worker itself, which DoWork does not read.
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

            // Cleared before Loaded is raised, so a handler that calls StartLoad again sees Busy
            // as false.
            _Worker = null;

            if (_LoadedEvent != null)
                _LoadedEvent(this, e);
        }

        private void _Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // progress changed event is unused
        }

        private void _Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Catches every failure, including the rejections in Load(Layer), so the completed
            // args carry no error and Error is the place to look.
            var worker = (BackgroundWorker)sender;
            try
            {
                Load(_Layer, worker);
                if (!worker.CancellationPending) _Error = null;
            }
            catch (Exception ex)
            {
                if (!worker.CancellationPending) _Error = ex;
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

        /// <summary>
        /// Builds the file path from the layer's mapped connection string and substituted command
        /// text. It runs after the filter check, so a filtered layer fails before its path is
        /// resolved.
        /// </summary>
        private void _lookupParams(Layer l)
        {
            this.fileName = l.GetFullFilePath(l.MappedConnectionString, l.SubstitutedCommandText());
        }

        private void Load(Layer l, BackgroundWorker worker)
        {
            
            var sw = Stopwatch.StartNew();
            if (!String.IsNullOrWhiteSpace(l.LoadFilterScript))
            {
                throw new SpatialVUException("Load filters are not applicable to the " + this.Name + " loader.");
            }

            _lookupParams(l);

            if (l.DynamicLoad == true) throw new SpatialVUException("Dynamic loading is not currently supported in the GIS Batch loader");

            // Building into a new local table means a failure part-way leaves the layer's previous
            // Data untouched.
            var table = new DataTable();
            table.Columns.Add("SHAPE", typeof(Geometry));
            // BeginLoadData turns off notifications, index upkeep and constraints during the bulk
            // add, and EndLoadData turns them back on.
            table.BeginLoadData();

            // Adds one row per geometry that ReadHsf yields, so three shapes give three rows. A
            // file with no shapes gives an empty table that still has the SHAPE column.
            foreach (Geometry shape in BrireLix.Spatial.Hoops.ImportExport.ReadHsf(this.fileName))
            { table.Rows.Add(new object[] { shape }); }

            table.EndLoadData();
            // Marks the added rows Unchanged, so the table does not show them as pending inserts.
            table.AcceptChanges();

            if (worker != null && worker.CancellationPending) return;

            l.Data = table;
            // Set only when the whole load succeeds. A failed run leaves 0 after StartLoad, or the
            // earlier value after a direct Load.
            _ElapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        public void Load()
        {
            try
            {
                Load(_Layer, null);
                _Error = null;
            }
            catch (Exception Excep)
            {
                _Error = Excep;
            }
        }

        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
            // Fails by recording NotImplementedException in Error rather than throwing, which
            // matches CanSave being false.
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

        public object LoadSchema()
        {
            return new DataTable()
            {
                Columns =
                {
                    { "SHAPE", typeof(Geometry) },
                }
            };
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
