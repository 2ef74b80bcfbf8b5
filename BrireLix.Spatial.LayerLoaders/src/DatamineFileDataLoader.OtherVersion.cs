using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading;

using BrireLix.Spatial.VU;
using System.ComponentModel;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Spatial.VU.Expressions;
using System.Diagnostics;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Implementation of a LayerLoader that reads Datamine files as plain tables.
    /// </summary>
    /// <remarks>Geometry data and associated information is not created or added to the output.</remarks>
    public class DatamineFileDataLoader : ILayerLoader
    {
        public DatamineFileDataLoader()
        {
        }
        /// <summary>
        /// The instance name for the class.
        /// </summary>
        public string Name { get { return "Datamine File (Non Geometric)"; } }

        /// <summary>
        /// Indicates whether a projection can be loaded from the source.
        /// </summary>
        public bool HasLoadableProjection() { return false; }

        /// <summary>
        /// Indicates wheter this instance supports saving.
        /// </summary>
        public bool CanSave { get { return false; } }

        /// <summary>
        /// No calling this function does not do anything in the class.
        /// </summary>
        public void RefreshSource() { }                     // Used by SQLServer DBase Loader for connection Caching.

        /// <summary>
        /// Start a asynchronous load proccess.
        /// </summary>
        public void StartLoad()
        {
            // Signals any running worker to stop before replacing it. The old worker is not waited
            // for, so its DoWork may still be running when the new one starts.
            Cancel();

            // Reset so ElapsedMilliseconds never reports the previous load while this one is
            // running.
            mLoadDuration = 0L;
            if (mCancel != null)
                mCancel.Dispose();
            mCancel = new BackgroundWorker();
            mCancel.WorkerSupportsCancellation = true;
            // All three worker events are routed to overloads of CancelAsync, resolved by their
            // event-args type.
            mCancel.DoWork += new DoWorkEventHandler(CancelAsync);
            mCancel.ProgressChanged += new ProgressChangedEventHandler(CancelAsync);
            mCancel.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CancelAsync);
            mCancel.RunWorkerAsync(mCancel);
        }
        /// <summary>
        /// Runs when the worker finishes. A replaced worker can still complete after StartLoad has
        /// started a new one, and the sender check stops it from clearing the new worker or raising
        /// Loaded.
        /// </summary>
        private void CancelAsync(Object sender, RunWorkerCompletedEventArgs e)
        {
            if (mCancel != sender) // Only the current load operation can mark itself as finished.
                return;

            // Cleared before Loaded is raised, so handlers already see Busy as false.
            mCancel = null;
            // Note this function is called by the Background Thread coordinater
            // since file loads typically take a long time.
            if (mLoaded != null)
                mLoaded(this, e);
        }

        private void CancelAsync(Object sender, ProgressChangedEventArgs e)
        {
            // No Progress to report.
        }

        /// <summary>
        /// Runs on the worker thread. Exceptions are stored in mLoadError rather than left to the
        /// worker, so the RunWorkerCompletedEventArgs passed to Loaded carries no error; callers
        /// must read Error.
        /// </summary>
        private void CancelAsync(Object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            sWorker = worker;
            try
            {
                Load(mLayer);
                lock (mSync) { if (!worker.CancellationPending) mLoadError = null; }
            }
            catch (Exception ex)
            {
                lock (mSync) { if (!worker.CancellationPending) mLoadError = ex; }
                // An error occured during the load procces.
                // Store the exception for Feedback later.
            }
            finally
            {
                sWorker = null;
            }
        }

        [ThreadStatic]
        private static BackgroundWorker sWorker;            // Worker running Load on the current thread, if any.
        private readonly object mSync = new object();

        /// <summary>
        /// A boolean value indicating whether an asynchronous operation is taking place.
        /// </summary>
        public bool Busy { get { if (mCancel == null) return false; else return mCancel.IsBusy; } }

        private EventHandler mLoaded;
        private Exception mLoadError = null;
        private long mLoadDuration = 0L;
        /// <summary>
        /// This event handler is assigned to and triggered at the completion of the Asynchronous Load procedure.
        /// </summary>
        public event System.EventHandler Loaded
        {
            // Lock-free add. If another thread changes mLoaded between the read and the
            // CompareExchange, the exchange fails and the combine is retried on the new value.
            // Without this, concurrent subscribers could be lost.
            add
            {
                EventHandler prv, curr;
                do
                {
                    prv = mLoaded;
                    curr = (EventHandler)Delegate.Combine(prv, value);
                } while (prv != System.Threading.Interlocked.CompareExchange(ref mLoaded, curr, prv));
            }

            // Same retry loop as add. Removing a handler that is not subscribed leaves mLoaded
            // unchanged.
            remove
            {
                EventHandler prv, curr;
                do
                {
                    prv = mLoaded;
                    curr = (EventHandler)Delegate.Remove(prv, value);
                } while (prv != System.Threading.Interlocked.CompareExchange(ref mLoaded, curr, prv));
            }
        }

        /// <summary>
        /// Cancel any asynchronous load operation in progress.
        /// </summary>
        /// <remarks>This function is called by StartLoad prior the commencing an asynchronous operation to
        ///ensure only one asynchronous operation takes place at a time.</remarks>
        public void Cancel()
        {
            if (mCancel == null)
                return;

            lock (mSync)
                mCancel.CancelAsync();
        }

        /// <summary>
        /// Returns the last exception encountered or null depending on any operation results.
        /// </summary>
        public Exception Error { get { return mLoadError; } set { mLoadError = value; } }

        /// <summary>
        /// Returns the number of milliseconds that the last data load operation took.
        /// </summary>
        public long ElapsedMilliseconds { get { return mLoadDuration; } }
        private string mFilePath;                   // Points to the data file being loaded
        private List<string> mUsedColumns = new List<string>();      // The list of requested columns.
        private BackgroundWorker mCancel;       // Background worker reference.
        private Layer mLayer;                   // Layer reference to load from.
        private string mUISaveConnectionString;             // The name of the session connection string to use for the save operation
        private string mUISaveCommandText;                  // The file name to save
        private List<int> mColumnOrdinals = new List<int>();

        /// <summary>
        /// The command text is "file[,column,...]". For example " pits.dm, XC , Grade" gives the
        /// file "pits.dm" and the columns ["xc", "grade"], trimmed and lowercased. With no comma,
        /// only the file part is set and the column list is empty. The file part is resolved
        /// against the layer's mapped connection string.
        /// </summary>
        private void ParseCommandText(Layer layer)
        {
            string[] parts = layer.SubstitutedCommandText().Trim().Split(',');
            mFilePath = layer.GetFullFilePath(layer.MappedConnectionString, parts[0]);
            mUsedColumns.Clear();
            for (int i = 1; i < parts.Length; i++)
                mUsedColumns.Add(parts[i].Trim().ToLower());
        }

        /// <summary>
        /// Copies every record that passes the layer's load filter into a new table, then replaces
        /// layer.Data. If anything throws, layer.Data and mLoadDuration keep their earlier values.
        /// </summary>
        private void Load(Layer layer)
        {
            DataTable dt = new DataTable();
            Stopwatch watch = Stopwatch.StartNew();
            ParseCommandText(layer);

            using (DatamineAccessor da = new DatamineAccessor())
            {
                da.Open(mFilePath, true);
                List<int> ordinals = new List<int>();
                foreach (DataColumn c in da.DataTable.Columns)
                {
                    if (mUsedColumns.Count > 0 && !mUsedColumns.Contains(c.ColumnName.ToLower()))
                        continue;
                    ordinals.Add(c.Ordinal);
                    // Copies name, type and MaxLength only. Expressions and constraints of the
                    // source columns are not carried over.
                    DataColumn clone = dt.Columns.Add(c.ColumnName, c.DataType);
                    clone.MaxLength = c.MaxLength;
                }

                // A single buffer is reused for every record. Rows.Add(object[]) copies the values
                // into a new DataRow, so overwriting the buffer for the next record does not
                // change rows already added.
                object[] row = new object[dt.Columns.Count];
                // The filter reads the same buffer, so it has to be evaluated after the buffer is
                // filled for the current record and before the row is added.
                Layer.ArrayWrapper runner = new Layer.ArrayWrapper(dt)
                {
                    Array = row,
                    Script = mLayer.LoadFilterScript
                };

                for (int i = 0; i < da.RecordCount; i++)
                {
                    if (sWorker != null && sWorker.CancellationPending)
                        return;
                    da.RecordNumber = i;
                    DataRow r = da.CurrentRow;
                    for (int x = 0; x < dt.Columns.Count; x++)
                        row[x] = r[ordinals[x]];

                    if (runner.EvaluateBool())
                        dt.Rows.Add(row);
                }

                da.Close();
            }
            // Marks every loaded row Unchanged, so the layer does not treat freshly loaded data as
            // pending edits.
            dt.AcceptChanges();
            lock (mSync)
            {
                if (sWorker != null && sWorker.CancellationPending)
                    return;
                layer.Data = dt;
                mLoadDuration = watch.ElapsedMilliseconds;
            }
        }
        /// <summary>
        /// Load the data sources from the file paths.
        /// </summary>
        public void Load()
        {
            try
            {
                Load(mLayer);
                mLoadError = null;// Just incase.
            }
            catch (Exception ex)
            {
                mLoadError = ex;
            }
        }

        /// <summary>
        /// Save the Dataset object to the destination as provided by the connection and command text properites.
        /// </summary>
        /// <param name="connectionString">A string representing the connection string for the operation.</param>
        public void Save(string connectionString)
        {
            mLoadError = null;
            try
            {
                // Only checks the shape of the layer data. No data is written, and mLoadError
                // stays null when the check passes.
                if (!(mLayer.Data is DataTable))
                    throw new SpatialVUException("Data contained in the layer is not in the expected format (System.Data.DataSet).");

            }
            catch (Exception ex)
            {
                mLoadError = ex;
            }
        }

        /// <summary>
        /// Clears the stack of Error occurences in the instance.
        /// </summary>
        public void ClearErrors()
        {
            mLoadError = null;
        }

        /// <summary>
        /// Loads the schema of the Layer source.
        /// </summary>
        /// <returns>Returns the result of the schema load requested.</returns>
        public object LoadSchema()
        {
            // Returns column names and types only, with no rows. It parses the command text as
            // Load does, so it also overwrites mFilePath.
            DataTable table = new DataTable();
            ParseCommandText(mLayer);

            using (DatamineAccessor da = new DatamineAccessor())
            {
                da.Open(mFilePath, true);

                foreach (DataColumn c in da.DataTable.Columns)
                {
                    table.Columns.Add(c.ColumnName, c.DataType);
                }
            }
            return table;
        }

        /// <summary>
        /// A property which determines whether the current load operation has been cancelled or not.
        /// </summary>
        public bool IsCancellationPending { get { if (mCancel == null) return false; else return mCancel.CancellationPending; } }

        /// <summary>
        /// The parent Layer for this instance.
        /// </summary>
        public Layer Layer { get { return mLayer; } set { mLayer = value; } }

        /// <summary>
        /// A method used to save the layer data to a file.
        /// </summary>
        /// <param name="connectionString">The connection string for the operation. This parameter is ignored by this interface.</param>
        /// <param name="fields">The field list to save. This parameter is ignored by this interface.</param>
        /// <param name="tableName">The table name to save. This parameter is ignored by this interface.</param>
        public void Save(string connectionString, FieldList fields, string tableName)
        {
        }

        /// <summary>
        /// Clears all internal caches.
        /// </summary>
        public void ClearCacheing()
        {
        }

        /// <summary>
        /// The User Selected connection string for the operation.
        /// </summary>
        public string UISaveConnectionString { get { return mUISaveConnectionString; } set { mUISaveConnectionString = value; } }

        /// <summary>
        /// The User Selected Command Text string for the operation.
        /// </summary>
        public string UISaveCommandText { get { return mUISaveCommandText; } set { mUISaveCommandText = value; } }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <returns>Returns an empty fieldlist object.</returns>
        public FieldList GetFieldList() { return null; }

        /// <summary>
        /// Indicates wheter this instance supports raw data viewing.
        /// For example to support an embedded data viewer.
        /// </summary>
        public bool CanBrowseData { get { return true; } }
    }
}
