/*
 * Reads a line file, or for numeric data a .dtm surface file, into a new DataTable and assigns it
 * to the layer. It runs either on the calling thread through Load or on a BackgroundWorker started
 * by StartLoad. Both paths split the layer's substituted command text into a file name, a data
 * type and a list of description names. Each description becomes a string column after the fixed
 * Geometry and ObjectNum columns, with StringNum added for numeric data. Load errors are caught
 * and kept in Error rather than thrown, so callers check Error after Load returns or after Loaded
 * fires; LoadSchema builds the same columns without reading any rows.
 */
using DevExpress.Spreadsheet.Compatibility.System.Drawing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BrireLix.Spatial.VU;
using System.ComponentModel;
using BrireLix.Spatial.VU.Saving;
using Microsoft.Data.SqlClient;

using System.Data.Odbc;
using Doc;
using BrireLix.Spatial.LayerLoaders.Properties;
using BrireLix.Spatial.VU.Analysis;
using BrireLix.Spatial.ESRI;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.LayerLoaders
{
    public class SurpacFileLayerLoader : ILayerLoader
    {
        /// <summary>
        /// Current background worker; null when no load has been started or the last one has
        /// completed, which Busy and IsCancellationPending rely on.
        /// </summary>
        BackgroundWorker _load = null;
        Layer _layer;
        string _filename;
        /// <summary>
        /// Defaults to String and is only replaced when the command text has a second argument;
        /// HandleParameters does not reset it, so a type parsed on an earlier call stays in place
        /// when a later command text holds only a file name.
        /// </summary>
        SurpacFile.DataTypeEnum _DataType = SurpacFile.DataTypeEnum.String;
        /// <summary>
        /// Trimmed, lower-cased description names taken from the third command-text argument
        /// onward; each becomes one string column, in list order.
        /// </summary>
        List<string> _fieldDescriptions = new List<string>();

        /// <summary>
        /// Reader used by the load in progress; set at the start of LoadIntoDataTable and set to
        /// null once the reader has been closed.
        /// </summary>
        SurpacFile _surpacFile;

        /// <summary>
        /// Held for the whole of a load so only one load uses the shared fields at a time.
        /// </summary>
        readonly object _loadLock = new object();

        /// <summary>
        /// Worker running the load that holds _loadLock; null for a synchronous load.
        /// </summary>
        BackgroundWorker _activeWorker;

        EventHandler _Loaded;

        private Exception _Error;
        private long _ElapsedMilliseconds;

        private string _uiSaveConnectionString;
        private string _uiSaveCommandText;

        public SurpacFileLayerLoader()
        {
        }

        public string Name
        {
            get { return "Surpac File"; }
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

        public bool CanSave
        {
            get { return false; }
        }

        #region public void RefreshSource()
        public void RefreshSource()
        {
         
        }
        #endregion

        #region public void StartLoad()
        /// <summary>
        /// Requests cancellation of any previous worker, disposes it and starts a fresh one, so
        /// only the newest worker's completion is reported through Loaded.
        /// </summary>
        public void StartLoad()
        {
            Cancel();

            _ElapsedMilliseconds = 0;

            if (_load != null)
                _load.Dispose();

            _load = new BackgroundWorker();
            _load.WorkerSupportsCancellation = true;

            _load.DoWork += new DoWorkEventHandler(_load_DoWork);
            _load.ProgressChanged += new ProgressChangedEventHandler(_load_ProgressChanged);
            _load.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_load_RunWorkerCompleted);
            _load.RunWorkerAsync(_load);
        }
        #endregion
        #region private void _load_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        /// <summary>
        /// Ignores completion from a worker that StartLoad has already replaced. For the current
        /// worker it clears _load, so Busy turns false, then raises Loaded with the completion
        /// arguments. Failures are found in Error, not e.Error, because _load_DoWork catches every
        /// exception.
        /// </summary>
        void _load_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_load != sender) return;
            _load = null;
            if (_Loaded != null)
                _Loaded(this, e);
        }
        #endregion
        #region private void _load_ProgressChanged(object sender, ProgressChangedEventArgs e)
        void _load_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
        #endregion
        #region private void _load_DoWork(object sender, DoWorkEventArgs e)
        /// <summary>
        /// Runs on the worker thread; any exception from the load is stored in Error, and a
        /// successful load clears it.
        /// </summary>
        void _load_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            lock (_loadLock)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                _activeWorker = worker;
                try
                {
                    LoadIntoDataTable(_layer);
                    _Error = null;
                }
                catch (Exception ex)
                {
                    _Error = ex;
                }
                finally
                {
                    _activeWorker = null;
                }
            }
        }
        #endregion

        #region public bool Busy { get; }
        public bool Busy
        {
            get
            {
                if (_load == null)
                    return false;
                return _load.IsBusy;
            }
        }
        #endregion

        #region public event EventHandler Loaded
        public event EventHandler Loaded
        {
            add { _Loaded = (EventHandler)Delegate.Combine(_Loaded, value); }
            remove { _Loaded = (EventHandler)Delegate.Remove(_Loaded, value); }
        }
        #endregion

        #region public void Cancel()
        /// <summary>
        /// CancelAsync only raises the worker's CancellationPending flag, which
        /// IsCancellationPending reports; nothing happens when no worker exists.
        /// </summary>
        public void Cancel()
        {
            if (_load == null) return;

            _load.CancelAsync();
        }
        #endregion

        #region public Exception Error { get; }
        public Exception Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
        #endregion

        #region public long ElapsedMilliseconds
        public long ElapsedMilliseconds
        {
            get { return _ElapsedMilliseconds; }
        }
        #endregion

        #region private void HandleParameters(Layer p)
        /// <summary>
        /// Splits the substituted command text on commas. The first part is resolved against the
        /// mapped connection string into a full path, an optional second part is parsed
        /// case-insensitively as the data type, and further parts become description names. For
        /// example "pit.str,numeric,Zone, Grade" gives file pit.str, type Numeric and descriptions
        /// zone and grade. An unknown type name makes Enum.Parse throw.
        /// </summary>
        private void HandleParameters(Layer p)
        {
            string[] args = p.SubstitutedCommandText().Trim().Split(new char[] { ',' });

            if (args.Length == 0)
                throw new SpatialVUException("Must specify at least a filename");

            _filename = p.GetFullFilePath(p.MappedConnectionString, args[0]);

            // Cleared on every call so descriptions from an earlier command text do not carry
            // over.
            _fieldDescriptions.Clear();

            if (args.Length > 1)
            {
                _DataType = (SurpacFile.DataTypeEnum)Enum.Parse(typeof(SurpacFile.DataTypeEnum), args[1], true);
                for (int i = 2; i < args.Length; i++)
                {
                    _fieldDescriptions.Add(args[i].Trim().ToLower());
                }
            }
        }
        #endregion

        #region private DataTable GetInitialDataTable()
        private DataTable GetInitialDataTable()
        {
            return new System.Data.DataTable();
        }
        #endregion

        #region private void LoadIntoDataTable(Layer p)
        /// <summary>
        /// Builds the whole table locally and assigns it to the layer only after the file has been
        /// read to the end, so a failure leaves the layer's previous Data in place.
        /// </summary>
        private void LoadIntoDataTable(Layer p)
        {
            var sw = Stopwatch.StartNew();

            DataTable t = GetInitialDataTable();

            // These two checks run before the command text is parsed, so a rejected layer never
            // opens a file.
            if (p.DynamicLoad)
                throw new SpatialVUException("Multi-criteria schema not currently supported for this spatial data source");


            if (!string.IsNullOrWhiteSpace(p.LoadFilterScript))
                throw new SpatialVUException("There is a load filter script in place for the " + this.Name + " layer.  This script must be removed or a non-empty connection string MUST be passed to the LayerLoader.Save() method");


            HandleParameters(p);

            // The local copy keeps a reference for the finally block, which disposes the reader
            // after the field has been set to null and also when reading throws.
            SurpacFile surpacFile = _surpacFile = new SurpacFile();
            try
            {
                // Numeric data is read from the named file with its extension replaced by .dtm, so
                // pit.str opens pit.dtm.
                if (_DataType == SurpacFile.DataTypeEnum.Numeric)
                {
                    _surpacFile.Open(Path.ChangeExtension(_filename, ".dtm"), _DataType);
                    // Holds Geometry, ObjectNum and StringNum, then one slot per description; it
                    // is reused for every row because Rows.Add copies the values into the new row.
                    object[] rec = new object[_fieldDescriptions.Count + 3];
                    t.Columns.Add("Geometry", typeof(Geometry));
                    t.Columns.Add("ObjectNum", typeof(Int32));
                    t.Columns.Add("StringNum", typeof(Int32));
                    for (int i = 0; i < _fieldDescriptions.Count; i++)
                    {
                        string Name = (string)_fieldDescriptions[i];
                        int c = 0;
                        // Renames a clashing description by appending _0, _1 and so on, with the
                        // counter restarting for each description: zone, zone, zone become zone,
                        // zone_0, zone_1.
                        while (t.Columns.Contains(Name))
                        {
                            Name = (string)_fieldDescriptions[i] + "_" + c.ToString();
                            c++;
                        }
                        t.Columns.Add(Name, typeof(string));
                    }
                    // Suspends notifications, index upkeep and constraint checks while rows are
                    // added; EndLoadData turns them back on.
                    t.BeginLoadData();
                    while (_surpacFile.Read())
                    {
                        rec[0] = _surpacFile.Geometry;
                        rec[1] = _surpacFile.ObjectNumber;
                        // The StringNum column is filled from TrisolationNumber.
                        rec[2] = _surpacFile.TrisolationNumber;
                        for (int i = 0; i < _fieldDescriptions.Count; i++)
                        {
                            // A row with fewer descriptions than requested gets empty strings in
                            // the remaining columns; descriptions beyond the requested count are
                            // dropped.
                            if (i < _surpacFile.Descriptions.Count)
                                rec[3 + i] = (string)_surpacFile.Descriptions[i];
                            else
                                rec[3 + i] = string.Empty;
                        }
                        t.Rows.Add(rec);
                    }
                    t.EndLoadData();
                    // Marks the loaded rows as unchanged so the table reports no pending
                    // additions.
                    t.AcceptChanges();
                }
                else
                {
                    // Any other data type opens the named file as given and has no StringNum
                    // column, so descriptions start at index 2.
                    _surpacFile.Open(_filename, _DataType);

                    object[] rec = new object[_fieldDescriptions.Count + 2];
                    t.Columns.Add("Geometry", typeof(Geometry));
                    t.Columns.Add("ObjectNum", typeof(Int32));

                    for (int i = 0; i < _fieldDescriptions.Count; i++)
                    {
                        string Name = (string)_fieldDescriptions[i];
                        int c = 0;
                        while (t.Columns.Contains(Name))
                        {
                            Name = (string)_fieldDescriptions[i] + "_" + c;
                            c++;
                        }
                        t.Columns.Add(Name, typeof(string));
                    }

                    t.BeginLoadData();
                    while (_surpacFile.Read())
                    {
                        rec[0] = _surpacFile.Geometry;
                        rec[1] = _surpacFile.ObjectNumber;
                        for (int i = 0; i < _fieldDescriptions.Count; i++)
                        {
                            if (i < _surpacFile.Descriptions.Count)
                                rec[2 + i] = (string)_surpacFile.Descriptions[i];
                            else
                                rec[2 + i] = string.Empty;
                        }

                        t.Rows.Add(rec);
                    }
                    t.EndLoadData();
                    t.AcceptChanges();
                }

                _surpacFile.Close();
                _surpacFile = null;
            }
            finally
            {
                surpacFile?.Dispose();
            }

            if (_activeWorker != null && _activeWorker.CancellationPending)
                return;

            p.Data = t;
            // Reached only after a successful load; if a step above throws, the previous value
            // stays, which is 0 after StartLoad.
            _ElapsedMilliseconds = sw.ElapsedMilliseconds;
        }
        #endregion

        #region public void Load()
        /// <summary>
        /// Synchronous counterpart of StartLoad on the calling thread; it does not raise Loaded, so
        /// callers read Error after it returns.
        /// </summary>
        public void Load()
        {
            lock (_loadLock)
            {
                try
                {
                    LoadIntoDataTable(_layer);
                    _Error = null;
                }
                catch (Exception ex)
                {
                    _Error = ex;
                }
            }
        }
        #endregion

        /// <summary>
        /// Reports failures through Error instead of throwing. A null or empty connection string
        /// falls back to the layer's mapped connection string, and a layer whose Data is not a
        /// DataTable is rejected.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
            _Error = null;

            try
            {
                if (_layer.Data as DataTable == null)
                    throw new SpatialVUException("Only layers originally loaded from persistence can be persited");


                if (connectionString == null || connectionString == string.Empty)
                {
                    connectionString = _layer.MappedConnectionString;
                }

                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    SaveInternal(_layer);
                }
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
           
        }

        public FieldList GetFieldList()
        {
            return null;
        }

        private void SaveInternal(Layer l)
        {
            if (l == null) return;
            DataTable t = l.Data as DataTable;
        }

        public void ClearErrors()
        {
            _Error = null;
        }




        /// <summary>
        /// Parses the command text and opens the file, so a bad path or type throws here, then
        /// returns a table with no rows and the same columns a load would build. Exceptions reach
        /// the caller rather than Error, and the layer's Data is left unchanged.
        /// </summary>
        public object LoadSchema()
        {
            DataTable t = new DataTable();
            HandleParameters(_layer);

            using (SurpacFile sf = new SurpacFile())
            {
                if (_DataType == SurpacFile.DataTypeEnum.Numeric)
                {
                    sf.Open(Path.ChangeExtension(_filename, ".dtm"), _DataType);
                    t.Columns.Add("Geometry", typeof(Geometry));
                    t.Columns.Add("ObjectNum", typeof(Int32));
                    t.Columns.Add("StringNum", typeof(Int32));
                    for (int i = 0; i < _fieldDescriptions.Count; i++)
                    {
                        string Name = (string)_fieldDescriptions[i];
                        int c = 0;
                        while (t.Columns.Contains(Name))
                        {
                            Name = (string)_fieldDescriptions[i] + "_" + c.ToString();
                            c++;
                        }
                        t.Columns.Add(Name, typeof(string));
                    }
                }
                else
                {
                    sf.Open(_filename, _DataType);

                    t.Columns.Add("Geometry", typeof(Geometry));
                    t.Columns.Add("ObjectNum", typeof(Int32));

                    for (int i = 0; i < _fieldDescriptions.Count; i++)
                    {
                        string Name = (string)_fieldDescriptions[i];
                        int c = 0;
                        while (t.Columns.Contains(Name))
                        {
                            Name = (string)_fieldDescriptions[i] + "_" + c;
                            c++;
                        }
                        t.Columns.Add(Name, typeof(string));
                    }
                }

                sf.Close();
            }
            return t;
        }

        /// <summary>
        /// True only while a current worker exists and Cancel has been called on it.
        /// </summary>
        public bool IsCancellationPending { 
            get
            {
                if (_load == null) return false;
                return _load.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
           
        }

        public string UISaveConnectionString { 
            get { return _uiSaveConnectionString; } 
            set { _uiSaveConnectionString = value; } }

        public string UISaveCommandText { 
            get { return _uiSaveCommandText; }
            set { _uiSaveCommandText = value; }
        }

        public bool CanBrowseData { 
            get { return true; } 
        }
    }
}
