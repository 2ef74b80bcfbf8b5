/*
 * Reads a file through DatamineAccessor into a plain DataTable with no geometry column and assigns
 * that table to the layer. It copies every column named after the file name in the command text, or
 * every column when none is named, with its type and maximum length, and keeps only
 * the records that pass the layer's load filter. StartLoad runs the private Load on a
 * BackgroundWorker and raises Loaded on completion, while the public Load runs it synchronously.
 * Both keep any exception in Error instead of throwing. GetPath has to run first to set the file
 * path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using VU = BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders

{
    public class DatamineFileDataLoader : ILayerLoader
    {
        private BackgroundWorker _bgw = null;
        private Layer _layer;
        private EventHandler _loaded;
        private Exception _exception;
        private long _elapsedMilliseconds = 0;
        [ThreadStatic] private static BackgroundWorker _runningWorker;

        /// <summary>
        /// Filled by GetPath from the lower-cased items after the first comma of the command text.
        /// </summary>
        private List<string> _selectedFields = new List<string>();
        private List<int> _selectedIndex = new List<int>();
        string _filePath;

        public DatamineFileDataLoader()
        {
        }

        public string Name
        {
            get { return "Datamine File Data"; }
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave { get { return false; } }

        public void RefreshSource() { }

        /// <summary>
        /// Cancels and disposes any earlier worker before starting a new one; the identity check in
        /// bgw_RunWorkerCompleted then ignores the old worker's completion.
        /// </summary>
        public void StartLoad()
        {
            Cancel();
            _elapsedMilliseconds = 0;
            if (_bgw != null) _bgw.Dispose();
            _bgw = new BackgroundWorker();
            _bgw.WorkerSupportsCancellation = true;
            _bgw.DoWork += bgw_DoWork;
            _bgw.ProgressChanged += bgw_ProgressChanged;
            _bgw.RunWorkerCompleted += bgw_RunWorkerCompleted;

            _bgw.RunWorkerAsync(_bgw);
        }

        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only the current worker clears _bgw and raises Loaded.
            if (_bgw != sender) return;
            _bgw = null;
            if (_loaded != null)
                _loaded(this, e);
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Errors go to _exception rather than to the worker's result, so listeners must read Error
        /// after Loaded.
        /// </summary>
        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            _runningWorker = worker;
            try
            {
                Load(_layer);
                if (!worker.CancellationPending)
                    _exception = null;
            }
            catch (Exception exc)
            {
                if (!worker.CancellationPending)
                    _exception = exc;
            }
            finally
            {
                _runningWorker = null;
            }
        }

        public bool Busy
        {
            get { return _bgw != null && _bgw.IsBusy; }
        }

        public event EventHandler Loaded
        {
            add { _loaded = (EventHandler)Delegate.Combine(_loaded, value); }
            remove { _loaded = (EventHandler)Delegate.Remove(_loaded, value); }
        }

        public void Cancel()
        {
            if (_bgw == null) return;
            _bgw.CancelAsync();
        }

        public Exception Error
        {
            get { return _exception; }
            set { _exception = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return _elapsedMilliseconds; }
        }

        /// <summary>
        /// The whole command text is trimmed before splitting, but the first item is not trimmed
        /// again. In "data.dm , x" the name passed to GetFullFilePath is "data.dm " with its
        /// trailing space, while later items are trimmed and lower-cased.
        /// </summary>
        private void GetPath(Layer layer)
        {
            var s = layer.SubstitutedCommandText().Trim().Split(',');
            _filePath = layer.GetFullFilePath(layer.MappedConnectionString, s[0]);

            var fields = new List<string>();
            for (int i = 1; i < s.Length; i++)
                fields.Add(s[i].Trim().ToLower());
            _selectedFields = fields;

        }

        private void Load(Layer layer)
        {
            var sw = Stopwatch.StartNew();

            var t = new DataTable();

            GetPath(layer);

            using (var db = new DatamineAccessor())
            {
                db.UsedColumns = _selectedFields;
                db.Open(_filePath, true);

                // Output columns mirror the source columns one to one, so record field c goes
                // straight to column c. MaxLength is carried over, but expressions are not.
                foreach (DataColumn dataRow in db.DataTable.Columns)
                    t.Columns.Add(dataRow.ColumnName, dataRow.DataType).MaxLength = dataRow.MaxLength;

                // One buffer is reused for each record: the filter reads it through the wrapper,
                // and Rows.Add copies its values into a new row.
                object[] vals = new object[t.Columns.Count];

                var expr = new Layer.ArrayWrapper(t) { Array = vals, Script = _layer.LoadFilterScript };
                for (int rr = 0; rr < db.RecordCount; rr++)
                {
                    if (_runningWorker != null && _runningWorker.CancellationPending)
                        return;
                    db.RecordNumber = rr;
                    var dr = db.CurrentRow;

                    for (int c = 0; c < t.Columns.Count; c++)
                        vals[c] = dr[c];

                    // Records whose load filter evaluates false are dropped.
                    if (expr.EvaluateBool())
                        t.Rows.Add(vals);
                }

                db.Close();


            }
            // AcceptChanges marks the loaded rows as unchanged before the table is handed to the
            // layer, which happens only after the accessor is closed.
            t.AcceptChanges();
            if (_runningWorker != null && _runningWorker.CancellationPending)
                return;
            layer.Data = t;
            _elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        public void Load()
        {
            try
            {
                Load(_layer);
                _exception = null;
            }
            catch (Exception exc)
            {
                _exception = exc;
            }
        }

        /// <summary>
        /// Clears Error, then sets it to a SpatialVUException only when the layer's data is not a
        /// DataTable. No data is written.
        /// </summary>
        public void Save(string connectionString)
        {
            _exception = null;
            try { if (!(_layer.Data is DataTable)) throw new SpatialVUException("Cannot save Datamine BlockModel layer. Data source is not a valid DataTable"); }
            catch (Exception exc) { _exception = exc; }
        }

        public void ClearErrors()
        {
            _exception = null;
        }

        /// <summary>
        /// Returns an empty table with the file's column names and types, with no rows and no
        /// geometry column.
        /// </summary>
        public object LoadSchema()
        {
            var t = new DataTable();

            GetPath(_layer);

            using (var db = new DatamineAccessor())
            {
                db.UsedColumns = _selectedFields;
                db.Open(_filePath, true);

                foreach (DataColumn column in db.DataTable.Columns)
                    t.Columns.Add(column.ColumnName, column.DataType);
            }

            return t;
        }

        public bool IsCancellationPending
        {
            get { return _bgw != null && _bgw.CancellationPending; }
        }

        public Layer Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
        }

        public void ClearCacheing() { }

        private string _saveConnectionString, _saveCommandText;

        public string UISaveConnectionString
        {
            get { return _saveConnectionString; }
            set { _saveConnectionString = value; }
        }

        public string UISaveCommandText
        {
            get { return _saveCommandText; }
            set { _saveCommandText = value; }
        }


        public VU.Saving.FieldList GetFieldList()
        {
            return null;
        }

        public bool CanBrowseData { get { return true; } }
    }
}
