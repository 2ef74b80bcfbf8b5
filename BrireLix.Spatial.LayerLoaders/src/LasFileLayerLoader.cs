/*
 * Reads every point record of a LAS LiDAR file through LASzip.Net into a DataTable with a Geometry
 * column of 3D points and an Int32 Classification column. Only points the layer's load filter
 * script accepts are kept. The command text is just the file path, resolved against the layer's
 * mapped connection string, and the file header also sets the layer's StaticBounds. Loading runs
 * either on a BackgroundWorker started by StartLoad, which raises Loaded when done, or
 * synchronously through Load(); both capture exceptions into Error.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial;

namespace BrireLix.Spatial.LayerLoaders
{
    public class LasFileLayerLoader : ILayerLoader
    {
        public string Name => "Loads .las (LiDAR) files";
        public Layer Layer { get { return _layer; } set { _layer = value; } }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave => false;
        public void RefreshSource()
        {
        }

        /// <summary>
        /// Current worker, set to null by the completed handler when its run finishes.
        /// </summary>
        private BackgroundWorker _backgroundWorker;
        private Layer _layer;
        [ThreadStatic]
        private static BackgroundWorker _currentWorker;
        private EventHandler _LoadedHandler;
        private Exception _error;
        private long _elapsedMilliseconds = 0;

        /// <summary>
        /// Set by ExtractLayerParts at the start of every Load.
        /// </summary>
        private string _filename;

        public void StartLoad()
        {
            // Requests cancellation of a running load; the old worker is then disposed and its
            // completion ignored.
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
            // Ignores completions from superseded workers so that Loaded fires once per current
            // run.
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
            var worker = (BackgroundWorker)sender;
            _currentWorker = worker;
            try
            {
                // Error is cleared only after a successful load.
                Load(_layer);
                if (!worker.CancellationPending) _error = null;
            }
            catch (Exception ex)
            {
                if (!worker.CancellationPending) _error = ex;
            }
            finally
            {
                _currentWorker = null;
            }
        }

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
                // Retry loop that publishes the combined handler only if no other thread changed
                // it in the meantime.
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
            // The whole trimmed command text is the file name; there are no worksheet or column
            // lines.
            string filePart = layer.SubstitutedCommandText().Trim();
            _filename = layer.GetFullFilePath(layer.MappedConnectionString, filePart.Trim());
        }

        private void Load(Layer layer)
        {
            Stopwatch sw = Stopwatch.StartNew();
            ExtractLayerParts(layer);
            if (this._layer.DynamicLoad)
            {
                throw new SpatialVUException("Programming error. A LasFile including Lidar layer loader class was passed a dynamic layer.");
            }


            var reader = new LASzip.Net.laszip();
            bool is_compressed;
            // A non-zero return means the file could not be opened. The reader's error text goes
            // into the exception, and the try/finally that closes the reader is never entered.
            if (reader.open_reader(_filename, out is_compressed) != 0)
                throw new SpatialVUException("Problem pening LAS file " + _filename + ":" + reader.error);
            try
            {
                // Point count from the header; the loop reads exactly this many records.
                uint npoints = reader.header.number_of_point_records;
                // Bounds come from the header's min/max values, not from the points the filter
                // keeps, so they cover the whole file.
                this._layer.StaticBounds = new BoundingBox(reader.header.min_x, reader.header.min_y, reader.header.min_z, reader.header.max_x, reader.header.max_y, reader.header.max_z);

                // These holders are created once and overwritten for every point.
                var classification = 0;
                var pt = new SPoint3D();
                var coords = new double[3];

                var dataTable = new DataTable();
                dataTable.Columns.Add("Geometry", typeof(Geometry));
                dataTable.Columns.Add("Classification", typeof(Int32));
                // BeginLoadData suspends notifications, index maintenance and constraints during
                // the bulk add; EndLoadData below restores them.
                dataTable.BeginLoadData();

                // Row buffer read by the filter: index 0 holds the current point and index 1 its
                // classification, matching the table's column order.
                var o = new object[2];

                // The filter is given this same array, so the values written into o on each
                // iteration are what EvaluateBool sees.
                var filter = new Layer.ArrayWrapper(dataTable) { Array = o, Script = this._layer.LoadFilterScript };
                for (var i = 0; i < npoints; i++)
                {
                    if (_currentWorker != null && _currentWorker.CancellationPending) return;
                    // read_point advances one record, and get_coordinates then fills coords with
                    // x, y and z in that order.
                    reader.read_point();
                    reader.get_coordinates(coords);
                    pt.X = coords[0];
                    pt.Y = coords[1];
                    pt.Z = coords[2];
                    classification = reader.point.classification;
                    o[0] = pt;
                    o[1] = classification;

                    // Only points for which the filter evaluates true become rows.
                    if (filter.EvaluateBool())
                    {
                        dataTable.Rows.Add(
                            new PointZ(pt),
                            classification
                            );
                    }
                }

                dataTable.EndLoadData();
                // Marks the loaded rows Unchanged so they do not count as pending additions.
                dataTable.AcceptChanges();

                if (_currentWorker != null && _currentWorker.CancellationPending) return;
                layer.Data = dataTable;
            }
            finally
            {
                // Runs whether reading succeeded or not, so the file is closed even when a read or
                // the filter throws.
                reader.close_reader();
            }
            // Reached only after a successful load.
            _elapsedMilliseconds = sw.ElapsedMilliseconds;
            return;
           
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
            // Recorded in Error rather than thrown.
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

        public object LoadSchema()
        {
            // Fixed schema matching the columns Load builds, returned without opening the file.
            return new DataTable()
            {
                Columns =
             {
                 { "Geometry", typeof(Geometry) },
                 { "Classification", typeof(Int32) }
             }
            };
        }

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
