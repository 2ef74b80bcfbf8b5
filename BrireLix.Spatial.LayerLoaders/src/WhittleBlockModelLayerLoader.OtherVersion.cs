/*
 * Loads a block model from a pair of files named in the layer's command text into a data table,
 * and sets the layer to draw each row as a sized point. StartLoad runs the load on a new
 * BackgroundWorker. The completion handler ignores any worker that is no longer current, so an
 * earlier, replaced load cannot raise Loaded. Load runs the same work on the calling thread. Both
 * paths catch exceptions and store them in Error.
 */
using System;
using System.Diagnostics;
using System.Data;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial;
using System.ComponentModel;
using System.CodeDom.Compiler;
using BrireLix.Spatial.Tabular;

namespace BrireLix.Spatial.LayerLoaders
{
    public class WhittleBlockModelLayerLoader : ILayerLoader
    {
        private BackgroundWorker _bgWorker = null;
        private Layer _Layer = null;
        public WhittleBlockModelLayerLoader()
        {
        }

        public string Name => "Whittle Block Model Loader";
        public Layer Layer
        {
            get { return _Layer; }
            set { _Layer = value; }
        }
        public bool CanSave => false;
        public bool HasLoadableProjection() => false;
        public void RefreshSource()
        {
        }

        /// <summary>
        /// Requests cancellation of any running worker, disposes it and starts a new one. The
        /// worker is passed as its own argument.
        /// </summary>
        public void StartLoad()
        {
            Cancel();
            _Elapsed = 0;
            if (_bgWorker != null) { _bgWorker.Dispose(); }
            _bgWorker = new BackgroundWorker();
            _bgWorker.WorkerSupportsCancellation = true;
            _bgWorker.DoWork += new DoWorkEventHandler(PrivateLoad_DoWork);
            _bgWorker.ProgressChanged += new ProgressChangedEventHandler(PrivateLoad_ProgressChanged);
            _bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PrivateLoad_RunWorkerCompleted);
            _bgWorker.RunWorkerAsync(_bgWorker);
        }
        void PrivateLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A completion from a worker other than the current one is dropped, so only the latest
            // load clears the reference and raises Loaded.
            if ((object)_bgWorker != sender) return;
            _bgWorker = null;
            if (Loaded != null)
                Loaded(this, e);
        }

        private void PrivateLoad_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        void PrivateLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DoLoad();
                _Error = null;
            }
            catch (Exception ex) { _Error = ex; }
        }

        public bool Busy
        {
            get
            {
                if (_bgWorker == null) return false;
                return _bgWorker.IsBusy;
            }
        }

        public event EventHandler Loaded;

        /// <summary>
        /// Only sets the worker's cancellation flag. The load itself does not check it.
        /// </summary>
        public void Cancel()
        {
            if (_bgWorker == null) return;
            _bgWorker.CancelAsync();
        }

        Exception _Error = null;
        public Exception Error { get { return _Error; } set { _Error = value; } }
        long _Elapsed = 0;
        public long ElapsedMilliseconds { get { return _Elapsed; } }

        private string _topName = null, _setName = null;
        /// <summary>
        /// Splits the command text on commas. The first piece names the top file and the second
        /// names the set file, each resolved by GetFullFilePath against the trimmed mapped
        /// connection string. With fewer than two pieces, indexing throws.
        /// </summary>
        void ParseEmbeddedCommand(Layer l)
        {
            var s = l.MappedConnectionString.Trim();
            var pcs = l.SubstitutedCommandText().Trim().Split(',');
            _topName = l.GetFullFilePath(s, pcs[0]);
            _setName = l.GetFullFilePath(s, pcs[1]);
        }
        /// <summary>
        /// Elapsed time is recorded only when the load succeeds, because a throw skips the final
        /// assignment.
        /// </summary>
        private void DoLoad()
        {
            Stopwatch watch = Stopwatch.StartNew();
            if (!String.IsNullOrWhiteSpace(_Layer.LoadFilterScript)) throw new BrireLix.Spatial.VU.SpatialVUException("Layer Loader " + Name + ", does not support Load Filter");
            ParseEmbeddedCommand(_Layer);

            DataTable Tbl = WhittleBlockModelFile.FillDataTable(_topName, _setName);
            // Each row is drawn as a point of the given size. The position columns are x, yy and
            // zz, and the size columns are dx, dy and dz.
            _Layer.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.PointsSize;
            _Layer.ColumnSpecs.PointXColumn = "x";

            _Layer.ColumnSpecs.PointYColumn = "yy";
            _Layer.ColumnSpecs.PointZColumn = "zz";
            _Layer.ColumnSpecs.SizeXColumn = "dx";
            _Layer.ColumnSpecs.SizeYColumn = "dy";
            _Layer.ColumnSpecs.SizeZColumn = "dz";
            _Layer.Data = Tbl;
            _Elapsed = watch.ElapsedMilliseconds;
        }
        public void Load()
        {
            try { DoLoad(); _Error = null; }
            catch (Exception e) { _Error = e; }
        }

        /// <summary>
        /// Error starts as NotImplementedException. It is replaced by a SpatialVUException only
        /// when the layer's data is not a DataTable, so nothing is ever written.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            _Error = new NotImplementedException();
            try
            {
                if (!(_Layer.Data is DataTable)) { throw new SpatialVUException("Invalid LayerDataSet to Save"); }
            }
            catch (Exception e) { _Error = e; }
        }

        public FieldList GetFieldList()
        {
            return null;
        }
        public void ClearErrors()
        {
            _Error = null;
        }

        /// <summary>
        /// Parses the command text, opens both files and returns the table that MakeDataTable
        /// builds. The file object is disposed on return or on a throw.
        /// </summary>
        public object LoadSchema()
        {
            ParseEmbeddedCommand(_Layer);
            using (var vf = new WhittleBlockModelFile())
            {
                vf.Open(_topName, _setName);
                return vf.MakeDataTable();
            }
        }

        public bool IsCancellationPending
        {
            get
            {
                if (_bgWorker == null) return false;
                return _bgWorker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
        }

        string _UISaveConnectionString = null; public string UISaveConnectionString { get { return _UISaveConnectionString; } set { _UISaveConnectionString = value; } }
        string _UISaveCommandText = null; public string UISaveCommandText { get { return _UISaveCommandText; } set { _UISaveCommandText = value; } }

        public Boolean CanBrowseData { get { return true; } }
    }

}
