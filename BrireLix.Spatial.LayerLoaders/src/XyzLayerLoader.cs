/*
 * Reads a point file into a DataTable with a single SHAPE column holding one PointZ per point,
 * keeping only the points that pass the layer's load filter script, and stores the table as the
 * layer's Data. A load runs either on the calling thread through Load() or on a BackgroundWorker
 * through StartLoad, which raises Loaded when it finishes. Both paths share _error and
 * _elapsedMilliseconds. Cancellation is polled once per point, and a cancelled load leaves the
 * layer's existing Data untouched. Saving is not supported.
 */
using BrireLix.Spatial.VU;
using Ionic.Zip;
using JeremyAnsel.Media.WavefrontObj;
using BrireLix.Spatial;
using BrireLix.Spatial.LayerLoaders.Properties;
using BrireLix.Spatial.Extensions.Esri;
using Spatial.Extensions.IO;
using Spatial.Osgb;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Management.Automation;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class XyzLayerLoader : ILayerLoader
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public XyzLayerLoader()
        {

        }

        /// <summary>
        /// The name of the loader for the UI
        /// </summary>
        public string Name
        {
            get { return "XYZ Point file"; }
        }
        
        #region ILayerLoader Members

        /// <summary>
        /// The loader's layer
        /// </summary>
        public Layer Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        /// <summary>
        /// Do we know the projection before we load the data?
        /// </summary>
        /// <returns></returns>
        public bool HasLoadableProjection()
        {
            return false; // we have to load the file to find out
        }

        /// <summary>
        /// Loader can write to it's source
        /// </summary>
        public bool CanSave
        {
            get
            {
                return false;
            }
        }

        public void RefreshSource()
        {
        }

        public void StartLoad()
        {
            // Any load still running is asked to stop first, and the worker is then replaced. The
            // old worker's completion is ignored by the sender check in
            // _worker_RunWorkerCompleted.
            Cancel();
            _elapsedMilliseconds = 0;
            if (_worker != null)
                _worker.Dispose();
            _worker = new BackgroundWorker();
            // Without this flag, CancelAsync would throw instead of setting CancellationPending,
            // which the read loop polls.
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += _worker_DoWork;
            _worker.ProgressChanged += _worker_ProgressChanged;
            _worker.RunWorkerCompleted += _worker_RunWorkerCompleted;
            _worker.RunWorkerAsync(_worker);
        }

        void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completions from a worker that has since been replaced are dropped, so Loaded fires
            // only for the latest StartLoad.
            if (_worker != sender) return;
            _worker = null;
            if (Loaded != null)
            {
                // Exceptions are caught inside _worker_DoWork, so a failure shows up in Error
                // rather than in e.Error.
                Loaded(this, e);
            }
        }

        void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            // The private Load reads cancellation from this thread-static field, so only work
            // running on this worker thread sees the request.
            _currentWorker = worker;
            try
            {
                Load(_layer);
                // A cancelled run leaves _error as it was, whether the load succeeded or threw.
                if (!worker.CancellationPending)
                    _error = null;
            }
            catch (Exception x)
            {
                if (!worker.CancellationPending)
                    _error = x;
            }
            finally
            {
                _currentWorker = null;
            }
        }

        /// <summary>
        /// Each thread has its own copy, and it is set only while _worker_DoWork runs. On the
        /// synchronous Load() path it is normally null, so that path cannot be cancelled.
        /// </summary>
        [ThreadStatic]
        private static BackgroundWorker _currentWorker;

        private BackgroundWorker _worker;
        public bool Busy
        {
            get
            {
                if (_worker == null) return false;
                return _worker.IsBusy;
            }
        }

        public event EventHandler Loaded;

        /// <summary>
        /// Cancel only raises the request; the load stops at its next point or at the final check
        /// before storing the table.
        /// </summary>
        public void Cancel()
        {
            if (_worker == null) return;
            _worker.CancelAsync();
        }

        private Exception _error;
        public Exception Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        private long _elapsedMilliseconds;
        /// <summary>
        /// This is set only when a load runs to the end. StartLoad resets it to 0, so a cancelled
        /// background load reports 0.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get
            {
                return _elapsedMilliseconds;
            }
        }

        private string _fileName;
        private void OnRefreshSource(Layer layer)
        {
            // The file name is resolved again at the start of every load, so changes to the
            // layer's command text or connection string take effect on the next load.
            var psi = layer.SubstitutedCommandText();
            var cmd = psi.Trim();
            _fileName = layer.GetFullFilePath(layer.MappedConnectionString, cmd.Trim());
        }

        private void Load(Layer layer)
        {
            var sw = Stopwatch.StartNew();
            OnRefreshSource(layer);
            // This check runs after the file name is resolved; the exception ends up in Error.
            if (layer.DynamicLoad)
                throw new SpatialVUException("Cannot dynamically load an XYZ file");
            using (var xyzReader = new XyzFile())
            {
                xyzReader.Open(_fileName);
                var ret = new DataTable();
                ret.Columns.Add("SHAPE", typeof (Geometry));
                // One single-element array is reused for every point. The filter script evaluates
                // it, and Rows.Add copies its values into a new row.
                var an = new object[1];
                var wrapper = new Layer.ArrayWrapper(ret) { Array = an, Script = _layer.LoadFilterScript };
                // Bulk-load mode suspends index maintenance and notifications while rows are
                // added.
                ret.BeginLoadData();
                while (xyzReader.Read())
                {
                    // Returning here skips EndLoadData and the assignment to layer.Data, so the
                    // partly built table is discarded.
                    if (_currentWorker != null && _currentWorker.CancellationPending)
                        return;
                    an[0] = new PointZ(xyzReader.CurrentPoint);
                    // Only points the filter accepts become rows. For example, 1,000 points with
                    // 10 passing the filter give a 10-row table.
                    if (wrapper.EvaluateBool())
                        ret.Rows.Add(an);
                }
                ret.EndLoadData();
                ret.AcceptChanges();
                // This second check catches a cancellation requested after the last point was
                // read.
                if (_currentWorker != null && _currentWorker.CancellationPending)
                    return;
                layer.Data = ret;
            }
            // The timing covers resolving the file name, reading the points and filtering them.
            _elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Load the layer
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Load()
        {
            try
            {
                // This runs on the calling thread and records any exception in Error instead of
                // throwing it.
                Load(_layer);
                _error = null;
            }
            catch (Exception x)
            {
                _error = x;
            }
        }

        /// <summary>
        /// write the layer
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // The failure is reported through Error rather than thrown; nothing is written.
            _error = new NotImplementedException();
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        /// <summary>
        /// Clear the Error property
        /// </summary>
        public void ClearErrors()
        {
            _error = null;
        }

        /// <summary>
        /// Load an empty schema for the layer
        /// </summary>
        /// <returns></returns>
        public object LoadSchema()
        {
            // The schema has the same single SHAPE column that Load produces, with no rows.
            return new DataTable()
            {
                Columns =
                    {
                        { "SHAPE", typeof(Geometry) }
                    }

            };
        }

        public bool IsCancellationPending
        {
            get
            {
                if (_worker == null) return false;
                return _worker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {

        }

        private Layer _layer;
        private string _saveConnectionString;
        private string _saveCommandText;

        public string UISaveConnectionString
        {
            get
            {
                return _saveConnectionString;
            }
            set
            {
                _saveConnectionString = value;
            }
        }

        public string UISaveCommandText
        {
            get
            {
                return _saveCommandText;
            }
            set
            {
                _saveCommandText = value;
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
