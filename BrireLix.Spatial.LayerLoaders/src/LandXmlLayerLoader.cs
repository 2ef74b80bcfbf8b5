/*
 * Reads a LandXML file as text and turns it into a DataTable through
 * LandXML.LoadLandXmlIntoDataTable, using a worksheet name and column lines taken from the layer's
 * command text. The table is stored as the layer's Data. There is no archive handling: the
 * resolved path is read directly as text. StartLoad runs the load on a BackgroundWorker and raises
 * Loaded on completion, while Load() does the same work synchronously. Failures never escape
 * either path; they are kept in Error, and ElapsedMilliseconds holds the time of the last
 * successful load.
 */
using Ionic.Zip;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class LandXmlLayerLoader : ILayerLoader
    {
        public string Name => "Loads a Land XML or Zipped Land XML file";
        public Layer Layer { get { return _layer; } set { _layer = value; } }
        public void RefreshSource()
        {
        }

        /// <summary>
        /// No projection is ever reported for these layers.
        /// </summary>
        public bool HasLoadableProjection()
        {
            return false;
        }

        /// <summary>
        /// Replaced on each StartLoad and set to null once its run completes.
        /// </summary>
        private BackgroundWorker _backgroundWorker;
        private Layer _layer;
        private EventHandler _LoadedHandler;
        private Exception _error;
        private long _elapsedMilliseconds = 0;

        private string _filename;
        private string[] _columns;
        private string _worksheet = string.Empty;

        public void StartLoad()
        {
            // Signals the previous worker, which is then disposed and superseded; the completed
            // handler ignores it from then on.
            Cancel();
            _elapsedMilliseconds = 0;

            if (_backgroundWorker != null)
            {
                _backgroundWorker.Dispose();
            }

            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;

            _backgroundWorker.RunWorkerAsync(_backgroundWorker);
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A stale completion from a superseded worker is dropped, so only the latest run
            // clears the worker and notifies subscribers.
            if (_backgroundWorker != sender) return;

            _backgroundWorker = null;
            if (this._LoadedHandler != null)
            {
                this._LoadedHandler(this, e);
            }
        }

        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            lock (_loadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending) { e.Cancel = true; return; }

                try
                {
                    // Error is cleared only when Load returns normally.
                    Load(_layer);
                    _error = null;
                }
                catch (Exception ex)
                {
                    _error = ex;
                }
            }
        }

        private readonly object _loadLock = new object();

        public bool Busy
        {
            get
            {
                if (_backgroundWorker == null) return false;
                return _backgroundWorker.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add
            {
                // Compare-and-swap loop that retries until the combined delegate replaces exactly
                // the snapshot it was built from, so concurrent subscribers are kept.
                EventHandler handler = _LoadedHandler;
                EventHandler expected;
                do
                {
                    expected = handler;
                    EventHandler newEvent = (EventHandler)Delegate.Combine(expected, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _LoadedHandler, newEvent, expected);
                } while (handler != expected);
            }
            remove
            {
                EventHandler handler = _LoadedHandler;
                EventHandler expected;
                do
                {
                    expected = handler;
                    EventHandler removeEvent = (EventHandler)Delegate.Remove(expected, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _LoadedHandler, removeEvent, expected);
                } while (handler != expected);
            }
        }
        public void Cancel()
        {
            if (_backgroundWorker == null) return;
            _backgroundWorker.CancelAsync();
        }
        public Exception Error { get { return _error; } set { _error = value; } }
        public long ElapsedMilliseconds { get { return _elapsedMilliseconds; } }

        private void ExtractLayerParts(Layer layer)
        {
            // The lines are the file, then the worksheet, then one column line each. For example,
            // "site.xml\r\nSurfaces" gives worksheet "Surfaces" and no columns.
            string[] query = layer.SubstitutedCommandText().Trim().Split(new string[] { "\r\n" }, StringSplitOptions.None);
            // query = { filename, worksheetname, column1, column2, ... }
            _filename = _layer.GetFullFilePath(layer.MappedConnectionString, query[0]);
            if (query.Length > 1)
                _worksheet = query[1];
            else
                _worksheet = String.Empty;
            // A single-line command text would give -1 columns; the clamp turns this into an empty
            // array.
            var columnCount = query.Length - 2;
            if (columnCount < 0) columnCount = 0;
            _columns = new string[columnCount];
            for (int i = 0; i < _columns.Length; i++)
            {
                _columns[i] = query[i + 2];
            }
        }
        private void Load(Layer layer)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Here path resolution happens before the load-filter and dynamic-layer checks, the
            // reverse of the KML loader's order.
            ExtractLayerParts(layer);
            if (!String.IsNullOrWhiteSpace(layer.LoadFilterScript))
            {
                throw new SpatialVUException($"Programming error. You should not use the load filter with the {Name}");
            }
            if (this._layer.DynamicLoad)
            {
                throw new SpatialVUException("Programming error. A LandXml layer loader class was passed a dynamic layer.");
            }

            // The whole file is read into memory as one string.
            string xmlStr = System.IO.File.ReadAllText(_filename);
            var dataTable = LandXML.LoadLandXmlIntoDataTable(xmlStr, _worksheet, _columns);
            layer.Data = dataTable;
            // Reached only when parsing succeeds.
            _elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        public void Load()
        {
            try
            {
                Load(_layer);
                _error = null;
            }
            catch (Exception ex)
            {
                _error = ex;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            // Recorded in Error, not thrown.
            this._error = new NotImplementedException();
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            _error = null;
        }

        public bool CanSave => false;

        public object LoadSchema()
        {
            // Re-parses the current command text without opening the file.
            ExtractLayerParts(_layer);

            var dt = new DataTable();
            dt.Columns.Add("Geometry", typeof(Geometry));
            // The schema always has Geometry and Description, then one string column per
            // "Label:spec" line, named by the text before the first colon. For example, "Area:a"
            // adds "Area".
            dt.Columns.Add("Description", typeof(string));
            foreach (var col in _columns)
            {
                var i = col.IndexOf(":");
                if (i > 0) dt.Columns.Add(col.Substring(0, i), typeof(string));
            }
            return dt;
        }

        /// <summary>
        /// False without a worker; otherwise the current worker's cancellation flag.
        /// </summary>
        public bool IsCancellationPending { get { if (_backgroundWorker == null) return false; return _backgroundWorker.CancellationPending; } }        

        public void ClearCacheing()
        {

        }
        private string _uiSaveConnectionString;
        public string UISaveConnectionString
        {
            get { return _uiSaveConnectionString; }
            set { _uiSaveConnectionString = value; }
        }

        private string _uiSaveCommandText;
        public string UISaveCommandText
        {
            get { return _uiSaveCommandText; }
            set { _uiSaveCommandText = value; }
        }

        public bool CanBrowseData => true;
    }
}
