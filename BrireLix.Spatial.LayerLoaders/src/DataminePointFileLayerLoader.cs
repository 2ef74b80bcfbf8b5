/*
 * Reads a point file through DatamineAccessor into a DataTable whose first column holds a PointZ
 * per record, and assigns that table to the layer. The east, north and elevation values come from
 * columns found under several accepted names. When a nest column is present, it picks each point's
 * render attributes from DatamineColours. StartLoad runs the private Load on a BackgroundWorker
 * and raises Loaded on completion, while the public Load runs synchronously; both keep any
 * exception in Error. GetPath has to run before the accessor opens, since it sets the file path
 * and the UsedColumns list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.IO;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using VU = BrireLix.Spatial.VU;

namespace BrireLix.Spatial.LayerLoaders
{
    public class DataminePointFileLayerLoader : ILayerLoader
    {
        private BackgroundWorker _bgw = null;
        private Layer _layer;
        private EventHandler _loaded;
        private Exception _exception;
        private long _elapsedMilliseconds = 0;
        private readonly object _loadLock = new object();

        /// <summary>
        /// Lower-cased field names from the command text after the first comma; Load passes them to
        /// the accessor before opening it.
        /// </summary>
        private List<string> _selectedFields = new List<string>();
        string _filePath;

        public DataminePointFileLayerLoader()
        {
        }

        public string Name
        {
            get { return "Datamine Point File"; }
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
        /// Cancels and disposes any earlier worker, then starts a new one; _bgw is replaced, so the
        /// old worker's completion is ignored.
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
            // A completion from a replaced worker is dropped, so Loaded fires only for the most
            // recent StartLoad.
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
            lock (_loadLock)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                try
                {
                    // Exceptions are stored in _exception instead of propagating, so callers read
                    // Error after Loaded to learn whether the load failed.
                    Load(_layer);
                    _exception = null;
                }
                catch (Exception exc)
                {
                    _exception = exc;
                }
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
        /// The first comma-separated item, trimmed, is the file name, resolved against the trimmed
        /// mapped connection string; later items become lower-cased field names. For example,
        /// "pts.dm, Grade" gives file "pts.dm" and field "grade".
        /// </summary>
        private void GetPath(Layer layer)
        {
            var s = layer.SubstitutedCommandText().Trim().Split(',');
            _filePath = layer.GetFullFilePath(layer.MappedConnectionString.Trim(), s[0].Trim());

            _selectedFields.Clear();
            for (int i = 1; i < s.Length; i++)
                _selectedFields.Add(s[i].Trim().ToLower());

        }

        private DataTable OpenDataTable()
        {
            return new DataTable();
        }

        private void Load(Layer layer)
        {
            var sw = Stopwatch.StartNew();

            var t = OpenDataTable();

            GetPath(layer);

            using (var db = new DatamineAccessor())
            {
                // Must be assigned before Open, so the accessor sees the field list when it reads
                // the file.
                db.UsedColumns = _selectedFields;
                db.Open(_filePath, true);

                // Geometry takes column 0, which shifts every source column up by one in the
                // output table.
                t.Columns.Add("Geometry", typeof(Geometry));

                var xIndex = -1;
                var yIndex = -1;
                var zIndex = -1;
                var typIndex = -1;
                // Each column name is tested case-insensitively against the alias sets, and within
                // a set the first column in file order wins. With columns X, EAST, Y, RL, x comes
                // from X, y from Y and z from RL, while EAST is kept only as an ordinary field. A
                // later nest column replaces an earlier one.
                for (int i = 0; i < db.DataTable.Columns.Count; i++)
                {
                    if (string.Compare(db.DataTable.Columns[i].ColumnName, "east", true) == 0
                     || string.Compare(db.DataTable.Columns[i].ColumnName, "x", true) == 0
                     || string.Compare(db.DataTable.Columns[i].ColumnName, "westings", true) == 0
                     || string.Compare(db.DataTable.Columns[i].ColumnName, "easting", true) == 0)
                    {
                        if (xIndex == -1) xIndex = db.DataTable.Columns[i].Ordinal;
                    }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "north", true) == 0
                     || string.Compare(db.DataTable.Columns[i].ColumnName, "y", true) == 0
                     || string.Compare(db.DataTable.Columns[i].ColumnName, "northing", true) == 0
                     || string.Compare(db.DataTable.Columns[i].ColumnName, "norths", true) == 0)
                    {
                        if (yIndex == -1) yIndex = db.DataTable.Columns[i].Ordinal;
                    }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "rl", true) == 0
                          || string.Compare(db.DataTable.Columns[i].ColumnName, "z", true) == 0
                          || string.Compare(db.DataTable.Columns[i].ColumnName, "elevation", true) == 0
                          || string.Compare(db.DataTable.Columns[i].ColumnName, "zone_num", true) == 0)
                    {
                        if (zIndex == -1) zIndex = db.DataTable.Columns[i].Ordinal;
                    }

                    else if (string.Compare(db.DataTable.Columns[i].ColumnName, "nest", true) == 0)
                    { typIndex = db.DataTable.Columns[i].Ordinal; }

                    // Every source column, matched or not, is copied to the output, and a column's
                    // expression is kept when it has one.
                    if (string.IsNullOrEmpty(db.DataTable.Columns[i].Expression))
                        t.Columns.Add(db.DataTable.Columns[i].ColumnName, db.DataTable.Columns[i].DataType);
                    else
                        t.Columns.Add(db.DataTable.Columns[i].ColumnName, db.DataTable.Columns[i].DataType,
                            db.DataTable.Columns[i].Expression);
                }


                // Only x, y and z are required here; nest is optional, and no size columns are
                // read.
                if (xIndex == -1 || yIndex == -1 || zIndex == -1)
                    throw new SpatialVUException("At least one of the Datamine x,y, and z location fields could not be resolved.\r\nDatamine geometry was not built.");

                // One buffer is reused for all records: the filter reads it through the wrapper,
                // and Rows.Add copies its values into a new row.
                object[] vals = new object[t.Columns.Count];

                var expr = new Layer.ArrayWrapper(t) { Array = vals, Script = _layer.LoadFilterScript };
                // Notifications, index upkeep and constraints are suspended while rows are added,
                // and EndLoadData restores them once the file is read.
                t.BeginLoadData();
                for (int rr = 0; rr < db.RecordCount; rr++)
                {
                    db.RecordNumber = rr;
                    var dr = db.CurrentRow;

                    var vx = dr[xIndex];
                    var vy = dr[yIndex];
                    var vz = dr[zIndex];

                    // A record with any null coordinate gets an empty Geometry, but it still
                    // passes through the filter and can be added.
                    if (vx == DBNull.Value || vy == DBNull.Value || vz == DBNull.Value)
                        vals[0] = new Geometry();
                    else
                    {
                        var geomz = new PointZ(new SPoint3D(Convert.ToDouble(vx), Convert.ToDouble(vy), Convert.ToDouble(vz)));
                        if (typIndex != -1)
                        {
                            var c = dr[typIndex];
                            // A null nest value becomes 1 before the lookup, so such points share
                            // the colour of nest 1.
                            if (c == DBNull.Value || c == null)
                                c = 1;

                            var rule = Convert.ToInt32(c);
                            geomz.SourceRenderAttributes = DatamineColours.Lookup(rule);
                        }

                        vals[0] = geomz;
                    }

                    // Source field c - 1 goes to output column c. For example, source field 2
                    // fills column 3 because the geometry occupies column 0.
                    for (int c = 1; c < t.Columns.Count; c++)
                        vals[c] = dr[c - 1];

                    // Only records whose load filter evaluates true are added.
                    if (expr.EvaluateBool())
                        t.Rows.Add(vals);
                }

                db.Close();

            }
            t.EndLoadData();
            t.AcceptChanges();
            // The table is assigned to the layer only after every record is read, so a thrown
            // exception leaves layer.Data unchanged.
            layer.Data = t;
            _elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Synchronous form of StartLoad, with the same handling of Error.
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
        /// Builds an empty table with a Geometry column followed by the file's used columns and
        /// their types, without expressions or rows, as Load lays them out.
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
        /// True only while a worker exists and cancellation has been requested on it.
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
