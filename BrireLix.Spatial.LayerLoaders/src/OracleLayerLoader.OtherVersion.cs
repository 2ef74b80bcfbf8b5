using System;
using System.Threading;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Oracle.ManagedDataAccess.Client;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;

using System.Diagnostics;
namespace BrireLix.Spatial.LayerLoaders
{
    ///<include file="RandomDocs.xml" path="Doc/LayerLoaders/OracleLayerLoader/Class/*" />
    public partial class OracleLayerLoader : ILayerLoader
    {
        /// <summary>
        /// The background worker upon which this class is based
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// The layer being loaded by this class.  Note that this may be null if the instance has not been properly initialized.
        /// </summary>
        private Layer _layer;
        /// <summary>
        /// An event handler specified by the UI to which we should forward completion notices.
        /// </summary>
        private EventHandler _loadedhandler;
        /// <summary>
        /// A recorded System.Exception that occured during our background operations.  If null an
        /// error has not occurred.
        /// </summary>
        private Exception _error;
        /// <summary>
        /// The count of milliseconds required to execute the SELECT query.
        /// </summary>
        private long _elapsedms;
        /// <summary>
        /// The connection string to use for saving
        /// </summary>
        private string _uiSaveConString = string.Empty;
        /// <summary>
        /// The save command text
        /// </summary>
        private string _uiSaveCmdText = string.Empty;
        /// <summary>
        /// CTOR
        /// </summary>
        public OracleLayerLoader()
        {
        }
        /// <summary>
        /// Get the descriptive name for this layer loader.
        /// </summary>
        public string Name
        {
            get
            {
                return "Oracle";
            }
        }
        /// <summary>
        /// Get or set the layer to be loaded.
        /// </summary>
        /// <remarks>
        /// This layer better already have a valid ConnectionString and CommandText.
        /// </remarks>
        public Layer Layer
        {
            get
            {
                return this._layer;
            }
            set
            {
                this._layer = value;
            }
        }
        /// <summary>
        /// Indicates if this instance supports saving the layer
        /// </summary>
        public bool CanSave
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Indicates if this instance supports reprojecting the layer
        /// </summary>
        /// <returns></returns>
        public bool HasLoadableProjection()
        {
            return false;
        }
        /// <summary>
        /// Refreshes the source of the layer; this loader has nothing to refresh.
        /// </summary>
        public void RefreshSource()
        {
        }
        /// <summary>
        /// Cancels any already started load and begins a new background query execution.
        /// </summary>
        /// <remarks>
        /// No exception is raised, any connection or command error are remembered and can be queried later.  Subscribe to the Loaded event to
        /// be notified of load completion.
        /// </remarks>
        public void StartLoad()
        {
            // Cancellation is only a request. LoadData never checks CancellationPending, so an
            // earlier query still runs to the end, and the check in LayerLoadComplete ignores its
            // completion.
            this.Cancel();
            this._elapsedms = 0;
            if (this._worker != null)
            {
                this._worker.Dispose();
            }
            this._worker = new BackgroundWorker();
            this._worker.WorkerSupportsCancellation = true;
            this._worker.DoWork += this.LoadData;
            this._worker.ProgressChanged += this.OnProgress;
            this._worker.RunWorkerCompleted += this.LayerLoadComplete;
            // The worker is passed as the argument, but the DoWork handler reads the layer from
            // _layer and does not use it.
            this._worker.RunWorkerAsync(this._worker);
        }
        /// <summary>
        /// Called upon load completion, this routine handles final processing and informing the UI of completion.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayerLoadComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // A new StartLoad replaces _worker before the old worker finishes, so completions from
            // any superseded worker are dropped here and only the current load notifies the UI.
            if (this._worker != sender)
            {
                return;
            }
            // Clearing the worker first makes Busy and IsCancellationPending report false inside
            // the Loaded handlers.
            this._worker = null;
            //  fire event
            if (this._loadedhandler != null)
            {
                this._loadedhandler(this, e);
            }
        }
        /// <summary>
        /// Called upon load progress change, this routine can update user interface about periodic progress.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProgress(object sender, ProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// The actual method that interfaces with the underlying load mechanism.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadData(object sender, DoWorkEventArgs e)
        {
            try
            {
                // This runs on the worker thread, so the layer's Data is replaced off the UI
                // thread.
                this.LoadData(this._layer);
                // The error is cleared only after a complete load, so a failure is never hidden by
                // a later step of the same call.
                this._error = null;
            }
            catch (Exception ex)
            {
                this._error = ex;
            }
        }
        /// <summary>
        /// A True or False value indicating if the last call to LoadData(), or StartLoad() if that has not been called, is executing.
        /// </summary>
        public bool Busy
        {
            get
            {
                // With no worker, either none was ever started or the last one completed.
                if (this._worker == null)
                {
                    return false;
                }
                return this._worker.IsBusy;
            }
        }
        /// <summary>
        /// Published whenever our background work finishes.
        /// </summary>
        /// <remarks>
        /// Exceptions are not considered any different from successfully executing.
        /// </remarks>
        public event EventHandler Loaded
        {
            add
            {
                EventHandler current = this._loadedhandler;
                EventHandler original;
                // This is a lock-free subscribe. If another thread changes _loadedhandler between
                // the read and the swap, CompareExchange returns the newer delegate and the
                // combine is retried against it, so no subscriber is lost.
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref this._loadedhandler, combined, original);
                }
                while ((object)current != original);
            }
            remove
            {
                EventHandler current = this._loadedhandler;
                EventHandler original;
                // This is the same retry loop as add. Removing a handler that is not subscribed
                // leaves the delegate unchanged, and the loop then ends on the first pass.
                do
                {
                    original = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref this._loadedhandler, reduced, original);
                }
                while ((object)current != original);
            }
        }
        /// <summary>
        /// If a background operation is executing, this function asks that it is cancelled.  Cancelling execution is not
        /// immediate and you should still wait until the Loaded event occurs to be sure load is completely done.
        /// </summary>
        public void Cancel()
        {
            if (this._worker == null)
            {
                return;
            }
            this._worker.CancelAsync();
        }
        /// <summary>
        /// The System.Exception that occured during our last operation or null if no error occurred.
        /// </summary>
        public Exception Error
        {
            get
            {
                return this._error;
            }
            set
            {
                this._error = value;
            }
        }
        /// <summary>
        /// The time in ms required to populate the Layer.Data object from our database connection using the Layer.CommandText statement.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get
            {
                return this._elapsedms;
            }
        }
        /// <summary>
        /// ::returns     returns a newly created DataTable
        /// </summary>
        private System.Data.DataTable GetOutTable()
        {
            return new DataTable();
        }
        /// <summary>
        /// Do synchronous (UI blocking) load of data.
        /// </summary>
        /// <param name="layer">The layer to be loaded.</param>
        private void LoadData(Layer layer)
        {
            Stopwatch timesw = System.Diagnostics.Stopwatch.StartNew();
            // Filter scripts are rejected before any connection is opened, so the error costs no
            // database round trip.
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
            {
                throw new SpatialVUException(string.Format("The {0} layer loader does not support filter scripts!", this.Name));
            }
            //do not implement filter scripts!!

            //replace all occurrences of {#.ToString("TOKEN")}
            //with the token specified in this method call        
            using (OracleDataAdapter dataAdapter = new OracleDataAdapter(layer.SubstitutedCommandText(), layer.MappedConnectionString))
            {
                // The timeout is in seconds, so 600 allows a ten minute query.
                dataAdapter.SelectCommand.CommandTimeout = 600;
                // AddWithKey fills in PrimaryKey from the database schema. The update and delete
                // builders throw when PrimaryKey is empty, and the key fixup above depends on it
                // too.
                dataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                DataTable current = this.GetOutTable();
                dataAdapter.Fill(current);
                //per and issue #14298, all autoincrement fields must be associated with Datacolumns and not readonly strings.
                if (current.PrimaryKey.Length == 1)
                {
                    //we only work with a single column as the primary key
                    DataColumn master = current.PrimaryKey[0];
                    // Only a single numeric key is given client-side numbering. Composite or
                    // non-numeric keys are left as the adapter read them.
                    if (((master.DataType == typeof(decimal)) || (master.DataType == typeof(int))) || (master.DataType == typeof(long)))
                    {
                        if (!master.AutoIncrement)
                        {
                            // Seed -1 and step -1 number new rows -1, -2, -3 and so on. For
                            // example, three added rows get -1, -2 and -3, which cannot clash with
                            // the positive keys already loaded. The insert command's RETURNING
                            // clause later replaces them with the database values.
                            master.AutoIncrement = true;
                            master.AutoIncrementStep = -1;
                            master.AutoIncrementSeed = -1;
                        }
                    }
                }
                //store this table in the layer
                layer.Data = current;
            }
            // Time is measured only when the load succeeds. After an exception it keeps the 0 set
            // by StartLoad, or the previous value after a synchronous Load.
            this._elapsedms = timesw.ElapsedMilliseconds;
        }
        /// <summary>
        /// Load the layer synchronously.
        /// </summary>
        /// <remarks>
        /// Any exceptions that occur during this operation are held until StartLoad is called again or the ClearErrors method is
        /// called.  Use the Error property to find the value and/or test for some error conditions.
        /// </remarks>
        public void Load()
        {
            try
            {
                this.LoadData(this._layer);
                this._error = null;
            }
            catch (Exception ex)
            {
                this._error = ex;
            }
        }
        /// <summary>
        /// Serialize the layer to the specified connection string and command text.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="saveCmdText"></param>
        /// <remarks>
        /// Any exceptions that occur during this operation are held until StartLoad is called again or the ClearErrors method is
        /// called.  Use the Error property to find the value and/or test for some error conditions.
        /// </remarks>
        public void Save(string connectionString, FieldList fields, string saveCmdText)
        {
            // Any error from an earlier operation is discarded, so Error reflects only this save.
            this._error = null;
            try
            {
                if (!(this._layer.Data is DataTable))
                {
                    throw new SpatialVUException("Layer.Data isn't a System.Data.DataTable object.");
                }

                // A blank connection string means writing back to the layer's own source.
                // Otherwise the rows are copied to the table named by saveCmdText.
                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    this.SaveToDataSource();
                }
                else
                {
                    this.SaveData(connectionString, fields, saveCmdText);
                }
            }
            catch (Exception ex)
            {
                this._error = ex;
            }
        }
        /// <summary>
        /// ::param      connection the open connection to use
        /// ::param      tableName  the table whose schema is read
        /// ::returns    returns a datatable populated with schema based upon the table for an Oracle database
        /// </summary>
        private System.Data.DataTable CreateTargetTable(OracleConnection connection, string tableName)
        {
            DataTable table = new DataTable();
            // WHERE 1 = 0 returns no rows. Only the column schema, keys and autoincrement flags
            // are read from the table.
            using (OracleDataAdapter dataAdapter = new OracleDataAdapter("SELECT * FROM " + tableName + " WHERE 1 = 0", connection))
            {
                dataAdapter.SelectCommand.CommandTimeout = 600;
                dataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                // Fill with start 0 and count 0 loads the schema into the given table without
                // reading any record.
                dataAdapter.Fill(0, 0, new DataTable[] {table});
            }
            return table;
        }
        /// <summary>
        /// Serialize the layer to the specified connection string and command text.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="saveCmdText"></param>
        /// <remarks>
        /// NOTE: Depending on the save command text, sometimes differing connections mean that the correct
        /// table isn't refreshed or that it can't be found for writing.
        /// </remarks>
        private void SaveData(string connectionString, FieldList fields, string saveCmdText)
        {
            if (this._layer != null)
            {
                DataTable table = this._layer.Data as DataTable;
                if (table != null)
                {
                    using (OracleConnection connection = new OracleConnection(connectionString))
                    {
                        connection.Open();
                        // saveCmdText here is a table name, not a query. It is used directly in
                        // SELECT and CREATE statements.
                        bool tableExists = TableExists(saveCmdText, connection);
                        List<int> geomFieldIndices = new List<int>();
                        List<string> autoIncrementColumn = new List<string>();
                        DataTable target;
                        if (tableExists)
                        {
                            //simply grab the existing schema
                            target = this.CreateTargetTable(connection, saveCmdText);
                            // For an existing table the field types are left as they are. Only the
                            // positions of geometry fields are recorded, so those values can be
                            // converted during the copy.
                            for (int i = 0; i < fields.Count; i++)
                            {
                                BrireLix.Spatial.VU.Saving.Field f  = fields[i] as BrireLix.Spatial.VU.Saving.Field;
                                if (typeof(Geometry).IsAssignableFrom(f.Type))
                                {
                                    geomFieldIndices.Add(i);
                                }
                            }
                        }
                        else
                        {
                            //create a suitable schema ourselves
                            target = new DataTable();
                            for (int i = 0;i < fields.Count ; i++)
                            {
                                Field f = fields[i] as Field;

                                // Every primary key field is collected, and together they form the
                                // PRIMARY KEY clause of the new table.
                                if (f.PrimaryKey)
                                {
                                    autoIncrementColumn.Add(f.TargetField);
                                }

                                if (typeof(Geometry).IsAssignableFrom(f.Type))
                                {
                                    // The field's type is changed on the Field object itself, so
                                    // the caller's FieldList sees OracleGeometry from now on.
                                    f.Type = typeof(OracleGeometryDecoder.OracleGeometry);
                                    geomFieldIndices.Add(i);
                                }

                                target.Columns.Add(f.TargetField, f.Type);
                            }
                            // CreateTargetTable uses TableName as the name of the table to create.
                            target.TableName = saveCmdText;
                            this.CreateTargetTable(connection, target, autoIncrementColumn);

                            //re-read it to get autoincrement settings - needed for the data adapter insertion command later on
                            target = this.CreateTargetTable(connection, saveCmdText);
                        }
                        //do the insert
                        int numRows = fields.DataSource.RecordCount();
                        // A single values array is reused for every row. Rows.Add copies the
                        // values into the new row, so the next iteration can overwrite the array.
                        object[] values = new object[fields.Count];
                        for (int i = 0;i < numRows;i++)
                        {
                            // Records rejected by ShouldSave are skipped entirely, so the target
                            // receives fewer rows than RecordCount.
                            if (fields.ShouldSave(i))
                            {
                                for (int j = 0;j < fields.Count ; j++)
                                {
                                    if (geomFieldIndices.Contains(j))
                                    {
                                        Geometry geom = ((fields[j] as Field).GetValue(i)) as Geometry;
                                        // Geometry values must be converted to OracleGeometry
                                        // because that is the column type of the target table. A
                                        // null geometry is passed through the same conversion.
                                        values[j] = OracleGeometryDecoder.OracleGeometry.FromGeometry(geom);
                                        continue;
                                    }
                                    values[j] = ((fields[j] as Field).GetValue(i));
                                }
                                target.Rows.Add(values);
                            }
                        }
                        //save the data
                        OracleDataAdapter sqlPersistAdapter = new OracleDataAdapter(("SELECT * FROM " + saveCmdText), connection);
                        // Creating the builder attaches it to the adapter so that Update can
                        // generate the INSERT command. The variable itself is never read again.
                        OracleCommandBuilder cb = new OracleCommandBuilder(sqlPersistAdapter);
                        // Every row added above is in the Added state, so Update issues only
                        // inserts, one per saved record.
                        sqlPersistAdapter.Update(target);
                    }
                    //clear change info on layer table
                    table.AcceptChanges();
                }
            }
        }
        /// <summary>
        /// Retrieves the expected Oracle schema for the specified connection and command text
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// Will create a new connection, command object, and data source
        /// </remarks>
        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {            
            // Any error, including a bad connection string or an unknown table, makes the method
            // return null instead of throwing.
            FieldList fl;
            try
            {
                using (OracleConnection con = new OracleConnection(this.UISaveConnectionString))
                {
                    fl = new FieldList();
                    fl.AllowEdit = true;
                    fl.AllowRemove = true;
                    // A blank save command text makes the method return null, the same as a
                    // failure.
                    if (this.UISaveCommandText.Trim() != string.Empty)
                    {
                        OracleDataAdapter adapter = new OracleDataAdapter("SELECT * FROM " + this.UISaveCommandText, con);

                        DataTable table = new DataTable();
                        try
                        {
                            // At most one row is read. Only the column names and types are used to
                            // build the field list.
                            adapter.Fill(0, 1, new DataTable[] { table});
                        }
                        finally
                        {
                            adapter.Dispose();
                        }

                        foreach (DataColumn dc in table.Columns)
                        {
                            // Target names and types come from the table and cannot be edited.
                            // Each source defaults to the column of the same name and can be
                            // remapped.
                            fl.Add(new Field()
                            {
                                TargetField = dc.ColumnName,
                                Type = dc.DataType,
                                SourceDefault = dc.ColumnName,
                                TargetEditable = false,
                                SourceEditable = true
                            });
                        }
                        con.Close();
                        return fl;
                    }
                }
            }
            catch (Exception)
            {
                //get used to returning null if anything unexpected happens
                return null;
            }
            return null;
        }
        /// <summary>
        /// ::param      con       the valid connection object to use
        /// ::param      dt        a schema object defintion for the table to create, its TableName is the new table name
        /// ::param      autoincrementcolumns the columns that make up the primary key
        /// ::returns    no value
        /// </summary>
        /// <remarks>
        /// Creates a new database table for the specified connection, and table name string.  Note that the connection will NOT
        /// be opened, that is the responsibility of the calling. The connection string is from the use assessment dialog.  The table name is
        /// that specified within the save as format edit box.
        /// </remarks>
        private void CreateTargetTable(OracleConnection con, DataTable dt, IList<string> autoincrementcolumns)
        {
            StringBuilder sb = new StringBuilder("CREATE TABLE ");
            sb.Append(dt.TableName);
            sb.Append(" (");
            for (int i = 0;i < dt.Columns.Count;i++)
            {
                DataColumn c = dt.Columns[i];
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append(c.ColumnName);
                sb.Append(' ');
                // Types are matched exactly, so an unlisted type, including any other Geometry
                // subclass path not caught below, ends in the exception at the end of the chain.
                if (c.DataType == typeof(System.Int32))
                {
                    sb.Append(" INT ");
                }
                else
                {
                    if (c.DataType == typeof(System.Int64))
                    {
                        sb.Append("BIGINT ");
                    }
                    else
                    {
                        if (c.DataType == typeof(System.UInt64))
                        {
                            sb.Append("BIGINT ");
                        }
                        else
                        {
                            if (c.DataType == typeof(System.Double))
                            {
                                sb.Append(" FLOAT(126) ");
                            }
                            else
                            {
                                if (c.DataType == typeof(decimal))
                                {
                                    sb.Append(" DECIMAL(38,15) ");
                                }
                                else
                                {
                                    if (c.DataType == typeof(System.Single))
                                    {
                                        sb.Append(" REAL ");
                                    }
                                    else
                                    {
                                        // The Geometry check uses IsAssignableFrom, so any
                                        // Geometry subclass maps here. UseUDTs decides the column
                                        // type.
                                        if (typeof(Geometry).IsAssignableFrom(c.DataType))
                                        {
                                            if (!this.UseUDTs)
                                            {
                                                sb.Append(" NVARCHAR(MAX) ");
                                            }
                                            else
                                            {
                                                sb.Append(" SDO_GEOMETRY ");
                                            }
                                        }
                                        else
                                        {
                                            if (c.DataType == typeof(string))
                                            {
                                                sb.Append(" NVARCHAR(");
                                                // A negative MaxLength means no limit was set on the
                                                // DataColumn.
                                                if (c.MaxLength >= 0)
                                                {
                                                    sb.Append(c.MaxLength);
                                                }
                                                else
                                                {
                                                    sb.Append("MAX");
                                                }
                                                sb.Append(')');
                                            }
                                            else
                                            {
                                                if (c.DataType == typeof(byte[]))
                                                {
                                                    sb.Append(" VARBINARY(");
                                                    if (c.MaxLength >= 0)
                                                    {
                                                        sb.Append(c.MaxLength);
                                                    }
                                                    else
                                                    {
                                                        sb.Append("MAX");
                                                    }
                                                    sb.Append(')');
                                                }
                                                else
                                                {
                                                    if (c.DataType == typeof(System.DateTime))
                                                    {
                                                        sb.Append(" DATETIME ");
                                                    }
                                                    else
                                                    {
                                                        if (c.DataType == typeof(System.Boolean))
                                                        {
                                                            sb.Append(" BIT ");
                                                        }
                                                        else
                                                        {
                                                            if (c.DataType == typeof(System.Int16))
                                                            {
                                                                sb.Append(" SMALLINT ");
                                                            }
                                                            else
                                                            {
                                                                if (c.DataType == typeof(System.Byte))
                                                                {
                                                                    sb.Append(" BIT ");
                                                                }
                                                                else
                                                                {
                                                                    if (c.DataType == typeof(OracleGeometryDecoder.OracleGeometry))
                                                                    {
                                                                        sb.Append(" SDO_GEOMETRY ");
                                                                    }
                                                                    else
                                                                    {
                                                                        throw new SpatialVUException("Unknown DataType for column: " + c.DataType.ToString());
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //manage primary key column?
                if (autoincrementcolumns.Contains(c.ColumnName))
                {
                    sb.Append(" NOT NULL ");
                }
                else
                {
                    //manage null checking
                    if (!c.AllowDBNull)
                    {
                        sb.Append(" NOT NULL ");
                    }
                }
                if (c.AutoIncrement)
                {
                    sb.Append(" IDENTITY(1,1) ");
                }
                // A unique column becomes the key only when no key columns were passed in.
                if (c.Unique == true && autoincrementcolumns.Count == 0)
                {
                    sb.Append(" PRIMARY KEY ");
                }

            }
            // For example, key columns A and B produce ",PRIMARY KEY (A,B)" just before the
            // closing bracket.
            if (autoincrementcolumns.Count > 0)
            {
                sb.Append(",PRIMARY KEY (");

                for (int i = 0;i < autoincrementcolumns.Count ; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    sb.Append(autoincrementcolumns[i]);
                }

                sb.Append(')');
            }
            sb.Append(')');
            //THROW CALLER IF COMMAND HAS AN ERROR!!!!!
            new OracleCommand(sb.ToString(), con).ExecuteNonQuery();
        }
        /// <summary>
        /// Determines if geometry columns of new tables are created as SDO_GEOMETRY user defined types.
        /// </summary>
        public bool UseUDTs
        {
            get
            {
                return this._uiUDTs;
            }
            set
            {
                this._uiUDTs = value;
            }
        }

        /// <summary>
        /// New tables get SDO_GEOMETRY geometry columns unless this is turned off.
        /// </summary>
        private bool _uiUDTs = true;


        /// <summary>
        /// gets the table name from the specified query
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        private string GetTableName(string query)
        {
            //' get TableName Regex pattern
            Regex pattern = new Regex("FROM\\s+(?:(\"|\\[)?([^.\\s]+)(?:\"|\\])?\\.)?(?:(\"|\\])?(.+?)(?:\"|\\])?)(?:\\s+?(\\[|\\\").*?(\\]|\\\"))?(?:\\s|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            Match match = pattern.Match(query);

            // Group 4 holds the table name without its optional quotes or brackets.
            if ((match != null) && match.Success && (match.Groups.Count > 4))
            {
                return match.Groups[4].Value;
            }

            return null;
        }


        /// <summary>
        /// ::param data         the DataTable containing the table name 
        /// </summary>
        private string GetTableName(System.Data.DataTable data)

        {


            //' If the datatable doesn't have a tablename value we will
            //'   assume it came from a query and try to get the table name
            //'   from the query string.
            if  ((data.TableName == string.Empty) || (data.TableName == null))
            {
                // A table without a name takes one from the layer's query. A null result makes
                // SaveToDataSource throw.
                data.TableName = this.GetTableName(this._layer.CommandText);
                if (data.TableName == null)  return null;
            }
            // The schema comes from the "__schema" extended property. For example, schema GIS and
            // table ROADS give "GIS.ROADS".
            string schema = (data.ExtendedProperties[ "__schema"] ?? string.Empty).ToString();
            if (schema != string.Empty)
            {
                return (schema + ".") + data.TableName;
            }
			else
			{
				return data.TableName;
			}

        }        		  

        /// <summary>
        /// Save the layer to its source.
        /// </summary>
        /// <remarks>
        /// Any exceptions that occur during this operation are held until StartLoad is called again or the ClearErrors method is
        /// called.  Use the Error property to find the value and/or test for some error conditions.
        /// </remarks>
        private void SaveToDataSource()
        {
            SaveContext context = new SaveContext();
            context.Owner = this;
            if (this._layer != null)
            {
                DataTable table = this._layer.Data as DataTable;
                if (table != null)
                {
                    using (OracleConnection connection = new OracleConnection(this._layer.MappedConnectionString))
                    {
                        connection.Open();

                        // collect the geometry columns of the layer table
                        context.GeometryColumns = new List<DataColumn>();
                        {
                            foreach (DataColumn column in table.Columns)
                            {
                                if (typeof(Geometry).IsAssignableFrom(column.DataType))
                                {
                                    context.GeometryColumns.Add(column);
                                }
                            }
                        }

                        string tableName = this.GetTableName(table);
                        if (tableName == null)
                        {
                            throw new SpatialVUException("The layer table name could not be determined - this may apply for certain names of tables.");
                        }

                        if (TableExists(tableName, connection))
                        {
                            //build command with the requisite command builder and execute it
                            using (OracleDataAdapter dataAdapter = new OracleDataAdapter(this._layer.SubstitutedCommandText(), connection))
                            {
                                // RowUpdating handlers run in the order they are added, so the UDT
                                // handler always runs before HandleGeometryUpdating.
                                dataAdapter.RowUpdating += new OracleRowUpdatingEventHandler(context.HandleOracleUDT);

                                //setup the auto-generated insert command
                                dataAdapter.InsertCommand = this.BuildPersistInsertCommand(table);
                                dataAdapter.InsertCommand.Connection = connection;

                                //setup the auto-generated update command
                                dataAdapter.UpdateCommand = this.BuildPersistUpdateCommand(table);
                                dataAdapter.UpdateCommand.Connection = connection;

                                //setup the auto-generated delete command
                                dataAdapter.DeleteCommand = this.BuildPersistDeleteCommand(table);
                                dataAdapter.DeleteCommand.Connection = connection;

                                //We handle the adding of geometry to the table here
                                dataAdapter.RowUpdating += new OracleRowUpdatingEventHandler(context.HandleGeometryUpdating);

                                //per issue #15407, a table left our underlying command select query with no Primary Key being returned,
                                //  this meant that our delete and update routines didn't work
                                //  to fix this, a call is made to the appropriate Update routine with a cloned set of dataset rows of all three states: Added, Modified, and Deleted 
                                DataRow[] rows;
                                // Rows are sent in three batches by state: deletions first, then
                                // modifications, then additions. Each Update call sees only the
                                // rows of its own state.
                                foreach (DataViewRowState rowstate in new DataViewRowState[] { DataViewRowState.Deleted, DataViewRowState.ModifiedCurrent, DataViewRowState.Added })
                                {
                                    //fixes issue #15865 - surround call with check for proper number of rows
                                    rows = table.Select(string.Empty, string.Empty, rowstate);
                                    // An empty batch is skipped, so Update is never called with no
                                    // rows.
                                    if (rows == null)
                                    {
                                        continue;
                                    }
                                    if (rows.Length == 0)
                                    {
                                        continue;
                                    }
                                    dataAdapter.Update(rows);
                                }
                            }
                        }
                        else
                        {
                            //simply clone the schema of the existing table, merge it, and issue an update command
                            DataTable newtable = table.Clone();
                            newtable.Merge(table);

                            //create the table as user has specified
                            this.CreateTargetTable(connection, newtable, new string[] { });

                            using (OracleDataAdapter da = new OracleDataAdapter(this._layer.SubstitutedCommandText(), connection))
                            {
                                // The builder has no other reference. It registers with the
                                // adapter and supplies the commands Update needs.
                                new OracleCommandBuilder(da);                                            // needed for DataAdapter.UpdateCommand aug.
                                da.RowUpdating+=new OracleRowUpdatingEventHandler(context.HandleMergedUpdating);
                                // Rows are written only if their state is Added, Modified or
                                // Deleted after the merge. Unchanged rows are not sent.
                                da.Update(newtable);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a update command that will allow the adapter to persist changes to the target table back to its source.
        /// </summary>
        private OracleCommand BuildPersistUpdateCommand(DataTable table)
        {
            StringBuilder cmdText = new StringBuilder("UPDATE ");
            cmdText.Append(WrapColumnName(this.GetTableName(table)));
            cmdText.Append(" SET ");

            int numparams = 0;
            //build a list of all primary keys
            List<DataColumn> pkcolumns = new List<DataColumn>(table.PrimaryKey);
            // Without a key there is no WHERE clause to identify a row, so the update cannot be
            // built.
            if (pkcolumns.Count == 0)
            {
                throw new SpatialVUException("Warning! Can't persist changes if no primary key!");
            }

            //add the field name and a parameter
            foreach (DataColumn dataColumn in table.Columns)
            {
                //don't update pk's.
                if (pkcolumns.Contains(dataColumn))
                {
                    continue;
                }
                //don't update any read only columns
                if (dataColumn.ReadOnly)
                {
                    continue;
                }
                if (numparams > 0)
                {
                    cmdText.Append(',');
                }
                cmdText.Append(WrapColumnName(dataColumn.ColumnName));
                cmdText.Append(" = ");
                cmdText.Append(this.WrapParameterName(dataColumn.ColumnName));
                numparams++;
            }

            //build the where clause by adding to the end of the query
            cmdText.Append(" WHERE ");
            // The counter is reset so the WHERE clause starts without a leading AND.
            numparams = 0;
            foreach (DataColumn dataColumn in pkcolumns)
            {
                if (numparams > 0)
                {
                    cmdText.Append(" AND ");
                }
                cmdText.Append(WrapColumnName(dataColumn.ColumnName));
                cmdText.Append(" = ");
                cmdText.Append(this.WrapParameterName(dataColumn.ColumnName));
                numparams++;
            }
            //persist changes back to the table
            OracleCommand cmd = new OracleCommand(cmdText.ToString()){BindByName=true};
            foreach (DataColumn dataColumn2 in table.Columns)
            {
                //only define readonly columns if they are part of the primary key
                if (((!pkcolumns.Contains(dataColumn2)) && (dataColumn2.ReadOnly)))
                {
                    continue;
                }
                //add parameters as needed
                cmd.Parameters.Add(this.GetParameter(dataColumn2.ColumnName, dataColumn2.DataType, ParameterDirection.Input));
            }
            return cmd;
        }
        /// <summary>
        /// Builds a deletion command that will allow the adapter to persist changes to the target table back to its source.
        /// </summary>
        /// <returns></returns>
        private OracleCommand BuildPersistDeleteCommand(DataTable table)
        {
            StringBuilder cmdText = new StringBuilder("DELETE FROM ");
            cmdText.Append(WrapColumnName(this.GetTableName(table)));
            cmdText.Append(" WHERE ");
            List<DataColumn> pkcolumns = new List<DataColumn>(table.PrimaryKey);
            if (pkcolumns.Count == 0)
            {
                throw new SpatialVUException("Warning! Can't persist changes if no primary key!");
            }
            int numparams = 0;
            foreach (DataColumn dataColumn in pkcolumns)
            {
                if (numparams > 0)
                {
                    cmdText.Append(" AND ");
                }
                cmdText.Append(WrapColumnName(dataColumn.ColumnName));
                cmdText.Append(" = ");
                cmdText.Append(this.WrapParameterName(dataColumn.ColumnName));
                numparams++;
            }
            OracleCommand cmd = new OracleCommand(cmdText.ToString()){BindByName=true};
            // Only key parameters are added, one for each name in the WHERE clause.
            foreach (DataColumn dataColumn in pkcolumns)
            {
                cmd.Parameters.Add(this.GetParameter(dataColumn.ColumnName, dataColumn.DataType, ParameterDirection.Input));
            }
            return cmd;
        }
        /// <summary>
        /// Builds an insert command that will allow the adapter to persist changes to the target table back to its source.
        /// 
        /// Note: Readonly autoincrement columns are simply ignored, normal readonly columns cannot be dealt with.
        /// </summary>
        /// <returns></returns>
        private OracleCommand BuildPersistInsertCommand(DataTable table)
        {
            StringBuilder cmdText = new StringBuilder("INSERT INTO ");
            cmdText.Append(WrapColumnName(this.GetTableName(table)));
            cmdText.Append(" (");

            DataColumn autoIncrement = null;

            int numparams = 0;
            //add the column names to the query
            foreach (DataColumn dataColumn in table.Columns)
            {
                // An autoincrement column is left out of the column list, and the database
                // supplies its value. The last such column wins if there are several.
                if (dataColumn.AutoIncrement)
                {
                    //obtain a handle to this autoincrement column for the RETURNING clause (Issue #13275)
                    autoIncrement = dataColumn;
                }
                else
                {
                    // Read-only columns are skipped both here and in the VALUES loop, so the two
                    // lists always have the same length and order.
                    if (dataColumn.ReadOnly)
                    {
                        //don't reference a readonly column
                        continue;
                    }
                    if (numparams > 0)
                    {
                        cmdText.Append(',');
                    }
                    cmdText.Append(WrapColumnName(dataColumn.ColumnName));
                    numparams++;
                }
            }
            //add the parameter references to the query
            cmdText.Append(") VALUES (");
            numparams = 0;
            //following bit of junk is for treating readonly columns
            foreach (DataColumn dataColumn in table.Columns)
            {
                //exclude autoincrement columns from the VALUES clause
                if (!dataColumn.AutoIncrement)
                {
                    //don't reference readonly columns
                    if (!dataColumn.ReadOnly)
                    {
                        if (numparams > 0)
                        {
                            cmdText.Append(',');
                        }
                        cmdText.Append(this.WrapParameterName(dataColumn.ColumnName));
                        numparams++;
                    }
                }
            }
            cmdText.Append(')');

            if (autoIncrement != null)
            {
                // RETURNING puts the generated key into an output parameter. Through SourceColumn,
                // the adapter then writes it back over the temporary negative key in the row.
                cmdText.Append(" RETURNING ");
                cmdText.Append(autoIncrement.ColumnName);
                cmdText.Append(" INTO ");
                cmdText.Append(this.WrapParameterName(autoIncrement.ColumnName));
            }

            OracleCommand cmd = new OracleCommand(cmdText.ToString()){BindByName=true};
            //generate a parameter for each column in the table
            foreach (DataColumn dataColumn in table.Columns)
            {
                //skip readonly columns
                if (!dataColumn.AutoIncrement)
                {
                    if (!dataColumn.ReadOnly)
                    {
                        cmd.Parameters.Add(this.GetParameter(dataColumn.ColumnName, dataColumn.DataType, ParameterDirection.Input));
                    }
                }
            }

            //add the auto-increment parameter
            if (autoIncrement != null)
            {
                // The output parameter is bound by the same wrapped name used in the INTO clause.
                cmd.Parameters.Add(this.GetParameter(autoIncrement.ColumnName, autoIncrement.DataType, ParameterDirection.Output));
            }

            return cmd;
        }

        /// <summary>
        /// Creates a suitably typed parameter for the Oracle managed provider.
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private OracleParameter GetParameter(string parameterName, Type type, ParameterDirection direction)
        {
            OracleParameter op = new OracleParameter(this.WrapParameterName(parameterName), this.NetTypeToOracleType(type));
            // SourceColumn is the unwrapped column name. This lets the adapter copy row values
            // into input parameters and output values back into the row.
            op.SourceColumn = parameterName;
            op.Direction = direction;


            // This is an exact type comparison, so a subclass of Geometry gets no UDT type name
            // here and fails in NetTypeToOracleType.
            if (type == typeof(Geometry))
            {
                op.UdtTypeName = "SDO_GEOMETRY";
            }

            if (type == typeof(decimal))
            {
                // Setting DbType after the Oracle type makes the provider map the parameter again,
                // through the generic decimal type.
                op.DbType = DbType.Decimal;
            }

            return op;
        }

        static string WrapColumnName(string columnName)
        {
            //strip any quotes first
            columnName = columnName.Replace("\"", string.Empty);
            //column names can be of the form DB.DBO.COL
            //need to handle each piece of this equation independently
            string[] pieces = columnName.Split('.');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pieces.Length; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append('.');
                }
                // Only pieces containing a space, hyphen or dollar sign are quoted. For example,
                // "GIS.my col" becomes GIS."my col". Names without these characters stay unquoted
                // and keep Oracle's case folding.
                bool hasspaces = pieces[i].IndexOfAny(new char[] { ' ', '-', '$' }) >= 0;
                if (hasspaces)
                {
                    sb.Append('\"');
                }
                sb.Append(pieces[i]);
                if (hasspaces)
                {
                    sb.Append('\"');
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Convert a system type to a oracle type
        /// </summary>
        private Oracle.ManagedDataAccess.Client.OracleDbType NetTypeToOracleType(Type type)
        {
            if (type == typeof(System.Int32))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Int32;
            }
            else if (type == typeof(System.Int16))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Int16;
            }
            else if (type == typeof(System.Byte))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Byte;
            }
            else if (type == typeof(System.Int64))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Int64;
            }
            else if (type == typeof(string))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.NVarchar2;
            }
            else if (type == typeof(byte[]))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Blob;
            }
            else if (type == typeof(System.Double))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Double;
            }
            else if (type == typeof(System.Single))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Single;
            }
            else if (type == typeof(decimal))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Decimal;
            }
            else if (type == typeof(System.DateTime))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Date;
            }
            else if (type == typeof(Geometry))
            {
                return Oracle.ManagedDataAccess.Client.OracleDbType.Object;
            }
            else
            {
                throw new SpatialVUException("Unknown DataType.");
            }
        }
        /// <summary>
        /// Builds the bind parameter name for the specified column name.
        /// </summary>
        /// <remarks>
        /// Quotes are removed and spaces are replaced by underscores.
        /// </remarks>
        private string WrapParameterName(string tableName)
        {
            tableName = tableName.Replace("\"", string.Empty);
            tableName = tableName.Replace(' ', '_');
            // For example, the column "My Col" gives the parameter name ?parmMy_Col. Two columns
            // that differ only by space versus underscore would get the same name.
            return "?parm" + tableName;
        }
        /// <summary>
        /// ::param      tableName a dotted name string to find
        /// ::param      conn      the open connection object to use
        /// ::returns    true if the specified table name exists within the specified Oracle database
        /// </summary>
        private static bool TableExists(string tableName, OracleConnection conn)
        {
            bool res = false;
            string[] pieces = tableName.Split('.');

            try
            {
                // A name with no dot is queried as it is, after removing quotes and brackets.
                if (pieces.Length == 1)
                {
                    //simple table name
                    if (Convert.ToInt32(new OracleCommand("SELECT COUNT(*) FROM " + tableName.Replace("\"", string.Empty).Replace("[",string.Empty).Replace("]",string.Empty)+ " WHERE ROWNUM = 1",conn).ExecuteScalar()) >= 0)
                    {
                        res = true;
                    }
                }
                else
                {
                    //given a table name of the form DBO.TABLE, determine if the table exists
                    if (Convert.ToInt32(new OracleCommand("SELECT COUNT(*) FROM " + pieces[0].Replace("\"", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty) + '.' + pieces[1].Replace("\"", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty) + " WHERE ROWNUM = 1", conn).ExecuteScalar()) >= 0)
                        res = true;
                }
            }
            catch (OracleException)
            {
                res = false;
            }

            return res;
        }
        /// <summary>
        /// Clears any pending errors so calling subsequent LoadData() of Save() routines don't generate a false positive from a previous operation.
        /// </summary>
        public void ClearErrors()
        {
            this._error = null;
        }
        /// <summary>
        /// LoadSchema: - returns an unattached DataTable that contains column schema for the layer
        /// </summary>
        public object LoadSchema()
        {
            // Base and default parameters must be set before SubstitutedCommandText, or its tokens
            // would have nothing to resolve to.
            this._layer.SetBaseParameters( );
            this._layer.SetDefaultParameters( );
            DataTable schema = new DataTable();
            using (OracleConnection conn = new OracleConnection(this._layer.MappedConnectionString))
            {
                conn.Open();
                new OracleDataAdapter(new OracleCommand(this._layer.SubstitutedCommandText(), conn))
                {
                    MissingSchemaAction = MissingSchemaAction.AddWithKey
                }.Fill(0, 0, new DataTable[] { schema});
                conn.Close();
            }
            return schema;
        }
        /// <summary>
        /// Determines if a cancellation is pending on an a currently executing background process.
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                // After completion the worker is cleared, so no cancellation can be reported as
                // pending.
                if (this._worker == null)
                {
                    return false;
                }
                return this._worker.CancellationPending;
            }
        }

        /// <summary>
        /// Clears any internal cached layer resources.
        /// </summary>
        public void ClearCacheing()
        {
        }

        /// <summary>
        /// Gets or sets the connection string to use in the save as format user interface 
        /// </summary>
        public string UISaveConnectionString
        {
            get
            {
                return this._uiSaveConString;
            }
            set
            {
                this._uiSaveConString = value;
            }
        }

        /// <summary>
        /// Gets or sets the save as command text to use in the save as format user interface 
        /// </summary>
        public string UISaveCommandText
        {
            get
            {
                return this._uiSaveCmdText;
            }
            set
            {
                this._uiSaveCmdText = value;
            }
        }

        /// <summary>
        /// Gets if the user can browse the source data for this layer loader via some UI supplied by the specific implementation
        /// </summary>
        public bool CanBrowseData 
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// State shared with the row updating handlers while saving the layer to its source.
        /// </summary>
        private sealed partial class SaveContext
        {
            public OracleLayerLoader Owner;
            public List<DataColumn> GeometryColumns;
        }
    }
}
