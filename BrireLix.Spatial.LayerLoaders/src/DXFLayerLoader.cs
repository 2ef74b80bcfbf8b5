/*
 * Loads a DXF file into the layer's data as one table holding each entity's record number,
 * geometry, layer name and geometry type. StartLoad runs LoadBackground on a BackgroundWorker and
 * raises Loaded when it completes, while Load runs it on the calling thread; both catch failures
 * into Error. LoadBackground first calls LoadParameters to take the file path from the layer's
 * comma-separated command text. Dynamically loaded layers get only the empty four-column schema
 * and no file is read. Save always throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Threading;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    public class DXFLayerLoader : ILayerLoader
    {
        private BackgroundWorker _backgroundWorker;
        private Layer _layer;
        private List<string> _attributeHeadings = new List<string>();
        private List<int> _layerIndex = new List<int>();
        private string _fullFilePath;
        private EventHandler _loaded;
        private Exception _error;
        private long _elapsedMilliseconds;
        private string _UISaveConnectionString;
        private string _UISaveCommandText;

        public string Name
        {
            get
            {
                return "DXF Layer Loader";
            }
        }
        public void RefreshSource()
        {
            // no need to do anything (only iloader sources need to regenerate when this is called)
        }
        public Layer Layer
        {
            get
            {
                return _layer;
            }
            set
            {
                _layer = value;
            }
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public void StartLoad()
        {
            Cancel();
            _elapsedMilliseconds = 0;
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerSupportsCancellation = true;
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_ThingToDo);
            _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_backgroundWorker_ProgressChanged);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            // Any earlier worker is only asked to cancel; its completion is dropped by the sender
            // check in the completion handler.
            _backgroundWorker.RunWorkerAsync(_backgroundWorker);
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_backgroundWorker != sender) return;
            _backgroundWorker = null;
            // Raised for every completed run of the current worker, failed or not, because DoWork
            // catches every exception; listeners must read Error.
            if (_loaded != null) _loaded(this, e);
        }

        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void _backgroundWorker_ThingToDo(object sender, DoWorkEventArgs e)
        {
            // A thread's Name can be set only once, so the null check keeps a reused pool thread
            // from throwing on a second load.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "DXF Load:" + _layer.Description;
            try
            {
                LoadBackground();
                _error = null;
            }
            catch (Exception ex)
            {
                _error = ex;
                // Only the background path resets the covered bounds on failure; Load leaves them
                // as they were.
                _layer.CurrentlyCoveredBounds = BoundingBox.Null;
            }
        }

        private void LoadParameters()
        {
            // Splits on commas and trims each token. For example, "site.dxf, A, B" resolves the
            // path from "site.dxf" and stores the headings A and B.
            string[] lDXFTokens = _layer.SubstitutedCommandText().Trim().Split(new char[] { ',' });
            _fullFilePath = _layer.GetFullFilePath(_layer.MappedConnectionString, lDXFTokens[0].Trim());
            _attributeHeadings.Clear();
            for (int lI = 1; lI < lDXFTokens.Length; lI++)
                _attributeHeadings.Add(lDXFTokens[lI].Trim());
        }

        private DataTable prepareNewDataTable()
        {
            return new DataTable();
        }

        private void LoadBackground()
        {
            Stopwatch ParseTimer = Stopwatch.StartNew();


            // Checked before any table or file work, so setting any filter script makes every load
            // fail with this message.
            if (!string.IsNullOrWhiteSpace(_layer.LoadFilterScript))
            {
                throw new SpatialVUException("Load Filter Script not supported by " + Name + " loader");
            }

            DataTable lTable = prepareNewDataTable();

            // Dynamic layers get the same columns but no rows, and LoadParameters is not called.
            if (_layer.DynamicLoad)
            {
                lTable.Columns.Add("Entity", typeof(int));
                lTable.Columns.Add("SVU_Geometry", typeof(Geometry));
                lTable.Columns.Add("Layer", typeof(string));
                lTable.Columns.Add("Type", typeof(string));
            }
            else
            {
                LoadParameters();

                // Column order must match the object[] passed to Rows.Add below and the schema
                // returned by LoadSchema.
                lTable.Columns.Add("Entity", typeof(int));
                lTable.Columns.Add("SVU_Geometry", typeof(Geometry));
                lTable.Columns.Add("Layer", typeof(string));
                lTable.Columns.Add("Type", typeof(string));

                lTable.BeginLoadData();

                DXFFile lReader = new DXFFile();
                try
                {
                    lReader.Open(_fullFilePath);
                    while (lReader.Read())
                        lTable.Rows.Add(new object[] { lReader.RecordNumber, lReader.Geometry, lReader.Layer, lReader.Geometry.GeometryType });
                    // Close runs only on success, while Dispose in the finally block releases the
                    // reader even when Open or Read throws.
                    lReader.Close();
                }
                finally
                {
                    lReader.Dispose();
                }
                    
                lTable.EndLoadData();
                lTable.AcceptChanges();
            }
            // Assigned in both branches, so a dynamic layer's previous data is replaced by the
            // empty table.
            _layer.Data = lTable;

            _elapsedMilliseconds = ParseTimer.ElapsedMilliseconds;
        }

        /// <summary>
        /// Succesfully loaded event - for asychronous load
        /// </summary>
        public event EventHandler Loaded
        {
            add => _loaded += value;
            remove => _loaded -= value;
        }

        /// <summary>
        /// Cancel a loading operation
        /// </summary>
        public void Cancel()
        {
            if (_backgroundWorker == null) return;
            _backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// Exception thrown from last load attempt (synchronous or asychronous)
        /// </summary>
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

        /// <summary>
        /// Time taken to last load
        /// </summary>
        public long ElapsedMilliseconds
        {
            get
            {
                return _elapsedMilliseconds;
            }
        }

        /// <summary>
        /// Runs LoadBackground on the calling thread; it neither raises Loaded nor resets the
        /// covered bounds on failure.
        /// </summary>
        public void Load()
        {
            try
            {
                LoadBackground();
                _error = null;
            }
            catch (Exception ex)
            {
                _error = ex;
            }
        }

        public void Save(string connectionString, FieldList fields, string tableName)
        {
            throw new NotSupportedException();
        }

        public FieldList GetFieldList()
        {
            return null;
        }


        /// <summary>
        /// Is the loader busy
        /// </summary>
        public bool Busy
        {
            get
            {
                if (_backgroundWorker == null)
                    return false;
                return _backgroundWorker.IsBusy;
            }
        }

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

        public void ClearErrors()
        {
            _error = null;
        }

        public bool CanSave
        {
            get
            {
                return false;
            }
        }

        public object LoadSchema()
        {
            // Must list the same columns, in the same order and types, as LoadBackground creates.
            return new DataTable() { Columns = { { "Entity", typeof(int) }, { "SVU_Geometry", typeof(Geometry) }, { "Layer", typeof(string) }, { "Type", typeof(string) } } };
        }

        public bool IsCancellationPending
        {
            get
            {
                if (_backgroundWorker == null)
                    return false;
                // False when no worker exists, including after a run completes and the completion
                // handler clears _backgroundWorker.
                return _backgroundWorker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
        }

        public bool CanBrowseData
        {
            get
            {
                return true;
            }
        }
    }
}
