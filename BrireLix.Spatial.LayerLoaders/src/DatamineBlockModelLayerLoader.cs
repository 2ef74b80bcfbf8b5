/*
 * Reads a block model file through DatamineAccessor into a new DataTable whose first column holds
 * a BlockZ per record, and assigns that table to the layer. Each block is built from the westings,
 * northing and elevation columns plus the px, py and pz columns. StartLoad runs the private Load
 * on a fresh BackgroundWorker, while the public Load runs it on the calling thread; both keep any
 * exception in Error instead of throwing. GetPath has to run before the accessor opens, because it
 * sets the file path and the field list that Load and LoadSchema read. When the worker finishes,
 * Loaded is raised and ElapsedMilliseconds holds the load time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Diagnostics;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using VU = BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    public class DatamineBlockModelLayerLoader : ILayerLoader
    {
        /// <summary>
        /// The worker for the current load. Its completion handler sets this back to null, so a
        /// non-null worker that IsBusy marks a load in progress.
        /// </summary>
        private BackgroundWorker _bgw = null;
        private Layer _layer;
        private EventHandler _loaded;
        private Exception _exception;
        private long _elapsedMilliseconds = 0;

        /// <summary>
        /// Lower-cased field names taken from the command text after the first comma; Load hands
        /// them to the accessor as UsedColumns.
        /// </summary>
        private List<string> _selectedFields = new List<string>();
        string _filePath;
        private readonly object _pathLock = new object();

        /// <summary>
        /// The worker running Load on the current thread, or null when Load runs outside a worker.
        /// </summary>
        [ThreadStatic]
        private static BackgroundWorker _currentWorker;

        public DatamineBlockModelLayerLoader()
        {
        }

        public string Name
        {
            get { return "Datamine Block Model"; }
        }

        public Layer Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave { get { return false; } }

        public void RefreshSource() { }

        /// <summary>
        /// Requests cancellation of any earlier worker, disposes it and starts a new one. Because
        /// _bgw now points to the new worker, bgw_RunWorkerCompleted ignores the earlier worker's
        /// completion.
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
            // Completions from a replaced worker stop here, so Loaded fires only for the latest
            // StartLoad.
            if (_bgw != sender) return;
            _bgw = null;
            if (_loaded != null)
                _loaded(this, e);
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            _currentWorker = worker;
            try
            {
                // Every exception of a load that was not cancelled is caught and kept in
                // _exception, so a failed load shows up through the Error property and not
                // through the completion event's arguments.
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
                _currentWorker = null;
            }
        }

        public bool Busy
        {
            get { return _bgw != null && _bgw.IsBusy; }
        }

        /// <summary>
        /// The add and remove accessors combine and remove delegates on _loaded, which
        /// bgw_RunWorkerCompleted invokes with this loader as sender.
        /// </summary>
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
        /// Splits the substituted command text on commas. The first item, trimmed, is the file
        /// name, resolved against the trimmed mapped connection string; every later item is trimmed
        /// and lower-cased into _selectedFields. For example, "model.dm, Au, NEST" gives file
        /// "model.dm" and fields "au" and "nest", and text with no comma leaves the list empty.
        /// </summary>
        private void GetPath(Layer layer)
        {
            var s = layer.SubstitutedCommandText().Trim().Split(',');
            _filePath = layer.GetFullFilePath(layer.MappedConnectionString.Trim(), s[0].Trim());

            var fields = new List<string>();
            for (int i = 1; i < s.Length; i++)
                fields.Add(s[i].Trim().ToLower());
            _selectedFields = fields;

        }

        private DataTable OpenDataTable()
        {
            return new DataTable();
        }

        private void Load(Layer layer)
        {
            var sw = Stopwatch.StartNew();

            var t = OpenDataTable();

            string filePath;
            List<string> selectedFields;
            lock (_pathLock)
            {
                GetPath(layer);
                filePath = _filePath;
                selectedFields = _selectedFields;
            }

            using (var db = new DatamineAccessor())
            {
                // Set before Open, so the accessor already holds the field list when it opens the
                // file.
                db.UsedColumns = selectedFields;
                db.Open(filePath, true);

                // Geometry is column 0 of the output table, and source column i becomes output
                // column i + 1; the copy loop below relies on this offset.
                t.Columns.Add("Geometry", typeof(Geometry));

                var xIndex = -1;
                var yIndex = -1;
                var zIndex = -1;
                var xsIndex = -1;
                var ysIndex = -1;
                var zsIndex = -1;
                var typIndex = -1;

                // Column names are matched case-insensitively. For the coordinate and size columns
                // the first match wins, while a later nest column replaces an earlier one. Every
                // source column, matched or not, is also copied to the output, keeping its
                // expression if it has one.
                for (int i = 0; i < db.DataTable.Columns.Count; i++)
                {
                    if (string.Compare(db.DataTable.Columns[i].ColumnName, "westings", true) == 0)
                    { if (xIndex == -1) xIndex = db.DataTable.Columns[i].Ordinal; }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "northing", true) == 0)
                    { if (yIndex == -1) yIndex = db.DataTable.Columns[i].Ordinal; }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "elevation", true) == 0)
                    { if (zIndex == -1) zIndex = db.DataTable.Columns[i].Ordinal; }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "nest", true) == 0)
                    { typIndex = db.DataTable.Columns[i].Ordinal; }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "px", true) == 0)
                    { if (xsIndex == -1) xsIndex = db.DataTable.Columns[i].Ordinal; }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "py", true) == 0)
                    { if (ysIndex == -1) ysIndex = db.DataTable.Columns[i].Ordinal; }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "pz", true) == 0)
                    { if (zsIndex == -1) zsIndex = db.DataTable.Columns[i].Ordinal; }

                    if (string.IsNullOrEmpty(db.DataTable.Columns[i].Expression))
                        t.Columns.Add(db.DataTable.Columns[i].ColumnName, db.DataTable.Columns[i].DataType);
                    else
                        t.Columns.Add(db.DataTable.Columns[i].ColumnName, db.DataTable.Columns[i].DataType,
                            db.DataTable.Columns[i].Expression);
                }

                // All six coordinate and size columns must be present; nest is optional.
                if (xIndex == -1 || yIndex == -1 || zIndex == -1
                    || xsIndex == -1 || ysIndex == -1 || zsIndex == -1)
                    throw new SpatialVUException("At least one x,y, and z datamine location fields could not be resolved.\r\nDatamine geometry was not built.");

                // One buffer is reused for every record: the filter reads it through the wrapper,
                // and Rows.Add copies its values into a new row.
                object[] vals = new object[t.Columns.Count];

                // The wrapper evaluates the layer's load filter script against vals, so vals must
                // be fully filled before EvaluateBool is called.
                var expr = new Layer.ArrayWrapper(t) { Array = vals, Script = _layer.LoadFilterScript };
                // BeginLoadData suspends notifications, index upkeep and constraints while rows
                // are added; EndLoadData restores them after the accessor is closed.
                t.BeginLoadData();

                for (int rr = 0; rr < db.RecordCount; rr++)
                {
                    if (_currentWorker != null && _currentWorker.CancellationPending)
                        return;
                    db.RecordNumber = rr;
                    var dr = db.CurrentRow;

                    var vx = dr[xIndex];
                    var vy = dr[yIndex];
                    var vz = dr[zIndex];

                    // A record with any null coordinate gets an empty Geometry, yet it still goes
                    // through the filter and can be added.
                    if (vx == DBNull.Value || vy == DBNull.Value || vz == DBNull.Value)
                        vals[0] = new Geometry();
                    else
                    {
                        // The block is placed at (westings, northing, elevation) and takes px, py
                        // and pz as its three size values.
                        var geomz = new BlockZ(new SPoint3D(Convert.ToDouble(vx), Convert.ToDouble(vy), Convert.ToDouble(vz)),
                                          Convert.ToDouble(dr[xsIndex]), Convert.ToDouble(dr[ysIndex]), Convert.ToDouble(dr[zsIndex]));
                        if (typIndex != -1)
                        {
                            var c = dr[typIndex];
                            // A null nest value falls back to 1 before the colour lookup, so a
                            // record with DBNull in nest is coloured like nest 1.
                            if (c == DBNull.Value || c == null)
                                c = 1;

                            var rule = Convert.ToInt32(c);
                            geomz.SourceRenderAttributes = DatamineColours.Lookup(rule);
                        }

                        vals[0] = geomz;
                    }

                    // Copies source field c - 1 into output column c. For example, source field 0
                    // lands in output column 1, right after the geometry.
                    for (int c = 1; c < t.Columns.Count; c++)
                        vals[c] = dr[c - 1];

                    // Only records whose filter evaluates true become rows.
                    if (expr.EvaluateBool())
                        t.Rows.Add(vals);
                }

                db.Close();

            }
            t.EndLoadData();
            t.AcceptChanges();
            // The layer receives the table only after the whole file has been read, so an
            // exception thrown earlier leaves layer.Data as it was.
            if (_currentWorker != null && _currentWorker.CancellationPending)
                return;
            layer.Data = t;
            _elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Runs the same load as StartLoad but on the calling thread, and clears or records Error
        /// in the same way.
        /// </summary>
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
        /// Leaves an exception in Error in every case: a SpatialVUException when the layer's data
        /// is not a DataTable, otherwise the NotImplementedException.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            _exception = new NotImplementedException();
            try { if (!(_layer.Data is DataTable)) throw new SpatialVUException("Cannot save Datamine BlockModel layer. Data source is not a valid DataTable"); }
            catch (Exception exc) { _exception = exc; }
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        public void ClearErrors()
        {
            _exception = null;
        }

        /// <summary>
        /// Builds an empty table with a Geometry column followed by the columns the accessor
        /// reports, with their types but no expressions and no rows. UsedColumns is set as in Load,
        /// so the schema lists the same columns.
        /// </summary>
        public object LoadSchema()
        {
            var t = new DataTable();

            GetPath(_layer);

            using (var db = new DatamineAccessor())
            {
                db.UsedColumns = _selectedFields;
                db.Open(_filePath, true);

                t.Columns.Add("Geometry", typeof(Geometry));
                foreach (DataColumn column in db.DataTable.Columns)
                    t.Columns.Add(column.ColumnName, column.DataType);
            }

            return t;
        }

        /// <summary>
        /// True only while a worker exists and CancelAsync has been requested on it.
        /// </summary>
        public bool IsCancellationPending
        {
            get { return _bgw != null && _bgw.CancellationPending; }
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

        public bool CanBrowseData { get { return true; } }
    }
}
