/*
 * Loads a layer's rows through OLE DB into a DataTable, either synchronously with Load or on a
 * BackgroundWorker with StartLoad, and writes edited rows back. Both load paths go through _load,
 * which publishes its adapter in currentAdapter so Cancel, called from another thread, can abort
 * the running select. Failures from loading and saving are caught and kept in the error field
 * rather than thrown. Saving goes from Save to _save, which checks whether the target table
 * exists, swaps Geometry columns for byte[] columns on a copy of the data, and then either updates
 * the existing table or creates a new one and inserts every row.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace BrireLix.Spatial.LayerLoaders
    {
    /// <summary>
    /// Implements ILayerLoader for OLE DB sources, holding the state of at most one running
    /// background load at a time.
    /// </summary>
    public class OleDBLayerLoader : ILayerLoader
        {
        /// <summary>
        /// Worker of the newest background load, or null when none is running. It is cleared on
        /// completion, and Busy, Cancel and IsCancellationPending all read it.
        /// </summary>
        private BackgroundWorker worker = null;
        private Layer layer;
        /// <summary>
        /// Handlers are called from RunWorkerCompleted, with the RunWorkerCompletedEventArgs passed
        /// as the EventArgs.
        /// </summary>
        private EventHandler loaded = null;
        /// <summary>
        /// Exception from the last load or save. It is set back to null only after a load or save
        /// succeeds, or by ClearErrors.
        /// </summary>
        private Exception error;
        /// <summary>
        /// Milliseconds measured by _load. The value is written only when _load finishes without
        /// throwing.
        /// </summary>
        private long loadDuration = 0;
        /// <summary>
        /// Adapter of the fetch now running, shared across threads with Cancel. It is null when
        /// nothing is being fetched.
        /// </summary>
        private OleDbDataAdapter currentAdapter;
        /// <summary>
        /// Held only for the UI properties at the end of the class.
        /// </summary>
        string uisaveConnectionString;
        string uisaveCommandText;

        public OleDBLayerLoader()
            {
            }

        public string Name
            {
            get { return "OLE DB Layer Loader"; }
            }

        public Layer Layer
            {
            get { return this.layer; }
            set { this.layer = value; }
            }

        public bool HasLoadableProjection()
            {
            // Always false; this loader never supplies a projection.
            return false;
            }

        public bool CanSave
            {
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Nothing is cached, so there is nothing to refresh.
        /// </summary>
        public void RefreshSource()
            {
            }

        public void StartLoad()
            {
            // Cancel any outstanding load
            this.Cancel();
            // Reset so that ElapsedMilliseconds reads 0 until the new load finishes.
            this.loadDuration = 0;

            // The old worker may still be finishing after Cancel. Its completion is ignored
            // because this.worker is replaced before it completes.
            if (worker != null)
                worker.Dispose();

            // Create and start the new load
            worker = new BackgroundWorker();
            // Required, because CancelAsync throws on a worker that does not support cancellation.
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(_loadWorker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(_loadWorker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_loadWorker_RunWorkerCompleted);

            // Only pass the worker to the process to stop blocked by still running 
            // operations from a previous cancelled load.
            worker.RunWorkerAsync(worker);
            }

        /// <summary>
        /// DoWork catches every exception, so e.Error here is normally null. Listeners must read
        /// the Error property to learn whether the load failed.
        /// </summary>
        private void _loadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
            // Specifically only take action for the worker thread we're listening to.
            if (this.worker == sender)
                {
                // Cleared before raising Loaded, so handlers see Busy as false and can start
                // another load.
                this.worker = null;
                if (this.loaded != null)
                    this.loaded(this, e);
                }
            }

        private void _loadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
            // Nothing for the moment, this is here for completeness.
            }

        /// <summary>
        /// Runs on a thread-pool thread and reads this.layer when it starts. Exceptions are stored
        /// rather than passed to the worker.
        /// </summary>
        private void _loadWorker_DoWork(object sender, DoWorkEventArgs e)
            {
            try
                {
                this._load(this.layer);
                this.error = null;
                }
            catch (Exception ex)
                {
                this.error = ex;
                }
            }

        public bool Busy
            {
            // False when no worker exists or after completion has cleared it.
            get { return this.worker != null ? this.worker.IsBusy : false; }
            }

        public event EventHandler Loaded
            {
            add { this.loaded += value; }
            remove { this.loaded -= value; }
            }

        /// <summary>
        /// Works in two steps: it aborts the running command, then flags the worker. It does
        /// nothing unless a background worker exists.
        /// </summary>
        public void Cancel()
            {
            if (this.worker != null)
                {
                // Local copy, because _load sets the field to null in its finally on the worker
                // thread, possibly between the null check and the call.
                OleDbDataAdapter  currentAdapter = this.currentAdapter;
                if (currentAdapter != null)
                    currentAdapter.SelectCommand.Cancel();
                // This only sets CancellationPending. _load never reads that flag, so the load
                // stops only through the cancelled command.
                this.worker.CancelAsync();
                }
            }

        public Exception Error
            {
            get { return this.error; }
            set { this.error = value; }
            }

        /// <summary>
        /// Stays 0 after StartLoad until a load succeeds.
        /// </summary>
        public long ElapsedMilliseconds
            {
            get
                {
                return this.loadDuration;
                }
            }


        private DataTable _createDataTable()
            {
            return new DataTable();
            }

        private string _parseTableNameFromCommandText(string commandText)
            {
            // Takes the first word after "from", with optional enclosing quotes or brackets kept in
            // the result, e.g. "select * from [roads]" gives "[roads]".
            Regex re = new Regex(@"from\s+((`|'|\[|"")?[\w_.]+(`|'|\]|"")?)", RegexOptions.IgnoreCase);
            // Only the first match counts, so "SELECT a FROM dbo.roads" gives "dbo.roads", because
            // dots are allowed in the name.
            Match m = re.Match(commandText);
            if (m != null && m.Groups.Count > 1)
                {
                return m.Groups[1].Value;
                }
            return null;
            }

        /// <summary>
        /// Rejects layers with a preload filter script, fills a fresh DataTable from the layer's
        /// substituted command text and mapped connection string, and names the table from that
        /// text. It then replaces theLayer.Data and records the elapsed time.
        /// </summary>
        private void _load(Layer theLayer)
            {
            Stopwatch w = Stopwatch.StartNew();
            // Thrown before any connection is made.
            if (!String.IsNullOrWhiteSpace(theLayer.LoadFilterScript))
                throw new SpatialVUException("Preload filters are not supported by the " + this.Name + " Loader");

            string commandText = theLayer.SubstitutedCommandText();

            // Large recordsets are slow to generate. In dynamic loads with rapid scene changes
            // we must cancel the load so the data tables are not generated.
            bool isDynamic = theLayer.DynamicLoad;

            OleDbDataAdapter adapter;
            // Published before Fill so that a Cancel during Fill can reach the command.
            this.currentAdapter = adapter = new OleDbDataAdapter(commandText, theLayer.MappedConnectionString);
            try
                {
                // CommandTimeout is in seconds, so 600 allows ten minutes.
                this.currentAdapter.SelectCommand.CommandTimeout = 600; // enough time for big fetches
                DataTable t = _createDataTable();

                // Fill opens the closed connection itself and closes it again afterwards.
                this.currentAdapter.Fill(t);
                // This may be null when the text has no from clause. _save then falls back to the
                // layer description.
                t.TableName = _parseTableNameFromCommandText(commandText);
                // Assigned only after Fill succeeds, so a failed or cancelled load leaves the
                // previous data in place.
                theLayer.Data = t;
                }
            finally
                {
                // The adapter is cleared and disposed even when Fill throws.
                this.currentAdapter = null;
                if (adapter != null) adapter.Dispose();
                }

            // Skipped when Fill throws, so the duration keeps its earlier value.
            this.loadDuration = w.ElapsedMilliseconds;
            }

        /// <summary>
        /// Synchronous version of the load, run on the caller's thread with the same error capture.
        /// It does not reset loadDuration first.
        /// </summary>
        public void Load()
            {
            try
                {
                this._load(this.layer);
                this.error = null;
                }
            catch (Exception ex)
                {
                this.error = ex;
                }
            }

        ////////////////////////////////////////////////////
        //For saving

        public void Save(string connectionString, FieldList fields, string tableName)
            {
            this.error = null;
            try
                {
                // Also catches a null Data.
                if (!(this.layer.Data is DataTable))
                    {
                    throw new SpatialVUException("No data to save");
                    }
                // A null or empty connection string saves back to the layer's own
                // MappedConnectionString through _save.
                if (connectionString == null || connectionString == String.Empty)
                    {
                    _save(this.layer);
                    }
                else
                    {
                    using (OleDbConnection connect = new OleDbConnection(connectionString))
                        {
                        }
                    }
                }
            catch (Exception ex)
                {
                this.error = ex;
                }
            }

        public FieldList GetFieldList()
            {
            // Always null.
            return null;
            }
        

        //Tables need a special case to create key so go for explicit, rather than general create
        private void _create(OleDbConnection connection, DataTable table)
            {
            // Builds and runs a CREATE TABLE from the column metadata. For example, a non-null int
            // "Id" and a string "Name" with MaxLength 50 on table roads give "Create Table roads
            // ([Id] I4,... wait" form: "Create Table roads ([Id] I4 NOT NULL,[Name] VARCHAR(50))".
            // The table name is written unbracketed; column names are bracketed.
            StringBuilder sb = new StringBuilder("Create Table ");
            sb.Append(table.TableName);
            sb.Append(" (");
            for (int j = 0; j < table.Columns.Count;j++ )
                {
                DataColumn c = table.Columns[j];
                if (j>0) sb.Append(',');
                sb.Append('[');
                sb.Append(c.ColumnName);
                sb.Append("] ");
                if (c.DataType == typeof(int))
                    sb.Append("I4");
                else if (c.DataType == typeof(Double))
                    sb.Append("DOUBLE");
                else if (c.DataType == typeof(decimal))
                    sb.Append("DECIMAL");
                else if (c.DataType == typeof(float))
                    sb.Append("FLOAT");
                else if (typeof(Geometry).IsAssignableFrom(c.DataType))
                    sb.Append("LONGBLOB" /* Saved as byte[] */);
                else if (c.DataType == typeof(string))
                    {
                    sb.Append("VARCHAR(");
                    // DataColumn.MaxLength defaults to -1 when no limit is set, which produces
                    // VARCHAR(MAX).
                    if (c.MaxLength >= 0)
                        sb.Append(c.MaxLength );
                    else
                        sb.Append("MAX");
                    sb.Append(")");
                    }
                else if (c.DataType == typeof(byte[]))
                    {
                    sb.Append("VARBINARY(");
                    if (c.MaxLength >= 0)
                        sb.Append(c.MaxLength);
                    else
                        sb.Append("MAX");
                    sb.Append(")");
                    }
                else if (c.DataType == typeof(DateTime))
                    sb.Append("DATETIME");
                else if (c.DataType== typeof(bool))
                    sb.Append("INT1");
                else if (c.DataType == typeof(Int16))
                    sb.Append("I2");
                else if (c.DataType == typeof(byte))
                    sb.Append("I1");

                else
                    throw new SpatialVUException("Unrecognised Column Data Type:" + c.DataType.ToString());


                if (!c.AllowDBNull)
                    sb.Append(" NOT NULL" );
                if ( c.AutoIncrement )
                    sb.Append(" AUTO_INCREMENT");
                if (c.Unique )
                    sb.Append(" UNIQUE");
                }
            sb.Append(')');
            string create = sb.ToString();
            OleDbCommand command = new OleDbCommand(create, connection);
            // Runs on the caller's connection, which must already be open.
            command.ExecuteNonQuery();
            }

        /// <summary>
        /// Writes layer.Data to the layer's own connection. It does nothing when the layer is null
        /// or its data is not a DataTable. Exceptions propagate to Save.
        /// </summary>
        void _save(Layer layer)
            {
            // Validate the parameters
            if (layer != null)
                {
                DataTable adoTable = layer.Data as DataTable;
                if (adoTable != null)
                    {
                    OleDbConnection conn = new OleDbConnection(layer.MappedConnectionString);
                    try
                        {
                        conn.Open();

                        // A table with no name takes the layer description, so, for example,
                        // "`roads`" becomes "roads".
                        if (adoTable.TableName == string.Empty || adoTable.TableName == null)
                            {
                            adoTable.TableName = layer.Description;

                            // Clean up quote marks
                            if (adoTable.TableName.StartsWith("`") && adoTable.TableName.EndsWith("`"))
                                adoTable.TableName = adoTable.TableName.Substring(1, adoTable.TableName.Length - 2);
                            }

                        // Check whether the table exists
                        bool fetchedTable = OLEDB_tableExists(adoTable.TableName, conn);

                        DataTable changed;
                        if (fetchedTable)
                            {
                            // GetChanges returns a separate copy, or null when nothing has
                            // changed. In that case nothing is written, but adoTable is still
                            // accepted below.
                            changed = adoTable.GetChanges();
                            }
                        else
                            {
                            // Clone copies only the schema; Merge then brings in every row
                            // together with its row state.
                            changed = adoTable.Clone();
                            changed.Merge(adoTable);
                            }

                        if (changed != null)
                            {
                            List<DataColumn> spatialColumns = new List<DataColumn>();
                            List<DataColumn> byteColumns = new List<DataColumn>();

                            foreach (DataColumn column in changed.Columns)
                                {
                                if (typeof(Geometry).IsAssignableFrom(column.DataType))
                                    {
                                    spatialColumns.Add(column);
                                    }
                                }

                            foreach (DataColumn column in spatialColumns)
                                {
                                // A temporary name, built from the ordinal (for example
                                // "geometry_byte_data_3"), avoids clashing with the geometry
                                // column's own name.
                                DataColumn byteColumn = changed.Columns.Add("geometry_byte_data_" + column.Ordinal.ToString(), typeof(byte[]));
                                byteColumns.Add(byteColumn);
                                }

                            foreach (DataRow row in changed.Rows)
                                {
                                // Deleted rows are skipped because reading their current values
                                // throws.
                                if (row.RowState != DataRowState.Deleted)
                                    {
                                    for (int index = 0; index < spatialColumns.Count; index++)
                                        {
                                        // Relies on Geometry's explicit conversion to byte[].
                                        row[byteColumns[index]] = (byte[])(row[spatialColumns[index]] as Geometry);
                                        }
                                    }
                                }

                            //Have to drop the spatial (but not byte) columns for datasets, as they don't have a natural data type
                            for (int index = 0; index < spatialColumns.Count; index++)
                                {
                                // The geometry column must be removed first. Only then is its name
                                // free, so the byte column can take it without a duplicate-name
                                // error.
                                changed.Columns.Remove(spatialColumns[index]);
                                byteColumns[index].ColumnName = spatialColumns[index].ColumnName;
                                }
                            if (fetchedTable)
                                {
                                // The command builder derives INSERT, UPDATE and DELETE from the
                                // layer's select. Updates and deletes need a key or unique column
                                // in that result.
                                using (OleDbDataAdapter adapter = new OleDbDataAdapter(layer.SubstitutedCommandText(), conn))
                                using (OleDbCommandBuilder cb = new OleDbCommandBuilder(adapter))
                                    {
                                    adapter.Update(changed);
                                    }
                                }
                            else
                                {
                                // The table is created, then every remaining row in changed is
                                // inserted into it.
                                _create(conn, changed);
                                // AcceptChanges drops rows marked Deleted and resets the others to
                                // Unchanged. SetAdded requires the Unchanged state, and it turns
                                // every remaining row into an insert.
                                changed.AcceptChanges();
                                foreach (DataRow row in changed.Rows)
                                    row.SetAdded();
                                using (OleDbDataAdapter insertAdapter = new OleDbDataAdapter("select * from " + changed.TableName, conn))
                                using (OleDbCommandBuilder insertBuilder = new OleDbCommandBuilder(insertAdapter))
                                    {
                                    insertAdapter.Update(changed);
                                    }
                                }
                            }

                        // The source table is accepted, so the next save's GetChanges sees only
                        // later edits. Its geometry columns are untouched, because only the copy
                        // was altered.
                        adoTable.AcceptChanges();
                        }
                    finally
                        {
                        // The connection is released even when the save throws.
                        conn.Dispose();
                        }
                    }
                }
            }

        static bool OLEDB_tableExists(string tableName, OleDbConnection conn)
            {
            bool answer = false;
            //The query succeeds only when a table with that name exists
            try
                {
                // "where 1=2" returns no rows. Only the lookup of the table name can fail here.
                using (OleDbCommand command = new OleDbCommand("select count(*) from " + tableName + " where 1=2", conn))
                    Convert.ToInt32(command.ExecuteScalar());
                answer = true;
                }
            catch (OleDbException)
                {
                }
            return answer;
            }

        public void ClearErrors()
            {
            this.error = null;
            }

        public object LoadSchema()
            {
            // Uses the same command and connection as _load, but does not check the filter script
            // or time the call.
            string commandText = this.layer.SubstitutedCommandText();

            DataTable fs = new DataTable();
            OleDbDataAdapter _currentAdapter;
            this.currentAdapter = _currentAdapter = new OleDbDataAdapter(commandText, this.layer.MappedConnectionString);


            try
                {
                this.currentAdapter.SelectCommand.CommandTimeout = 600; // enough time for big fetches
                // FillSchema reads the column layout and keys only, with no rows.
                this.currentAdapter.FillSchema(fs, SchemaType.Mapped);
                }
            finally
                {
                if (_currentAdapter != null) _currentAdapter.Dispose();
                }

            this.currentAdapter = null;
            return fs;
            }

        public bool IsCancellationPending
            {
            get
                {
                // True from Cancel until completion clears the worker.
                return this.worker != null ? this.worker.CancellationPending : false;
                }
            }


        //We never cache these
        public void ClearCacheing()
            {            
            }


        //for UI
        public string UISaveConnectionString
            {
            // Stored only; neither Save nor _save reads these values.
            get { return uisaveConnectionString; }
            set { uisaveConnectionString = value; }
            }

        public string UISaveCommandText
            {
            get { return uisaveCommandText; }
            set { uisaveCommandText = value; }
            }
        public bool CanBrowseData
            {
            get
                {
                // Always true.
                return true;
                }
            }
        }
    }
