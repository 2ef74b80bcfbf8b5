/*
 * Loads a layer's data from a SQLite database into a DataTable and writes edited data back.
 * Loading runs either synchronously through Load or on a BackgroundWorker started by StartLoad,
 * which raises Loaded when it finishes. The current worker and the running data adapter are kept
 * in fields so Cancel can stop the query from another thread, and errors from Load and Save are
 * stored in Error rather than thrown. Save either copies a FieldList's rows into a table that is
 * dropped and recreated, or pushes the layer table's pending changes back to its own source after
 * turning geometry columns into binary through the layer's scene-to-source transform. Layer must
 * be set before any load or save, and connection strings may use a "~\" macro that is resolved
 * against the layer's associated path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using BrireLix.Spatial.VU;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using DevExpress.Spreadsheet;
using BrireLix.Spatial.VU.Saving;
using System.Text.RegularExpressions;
using System.IO;
using Community.CsharpSqlite.SQLiteClient;

namespace BrireLix.Spatial.LayerLoaders
{
    public class SqliteLayerLoader : ILayerLoader
    {
        #region Fields

        /// <summary>
        /// The worker of the most recent StartLoad. It is replaced on every start and set back to
        /// null on completion, so handlers compare their sender against it to ignore results from a
        /// superseded worker.
        /// </summary>
        private BackgroundWorker loadWorker;

        private Layer layer;
        /// <summary>
        /// Backing delegate for the Loaded event. It is updated only through the compare-exchange
        /// loops in the event accessors and invoked from the completion handler.
        /// </summary>
        private EventHandler LoadedE;
        /// <summary>
        /// Last captured load or save exception. It is cleared on success, by Save before it starts
        /// and by ClearErrors.
        /// </summary>
        private Exception _error;
        /// <summary>
        /// Milliseconds taken by the last Load that reached its end. StartLoad resets it to 0, so
        /// it stays 0 if that load throws.
        /// </summary>
        private long _elapsed;
        private string _UISaveConnectionString;
        private string _uiSaveCommandText;

        /// <summary>
        /// The adapter whose query is running right now, published so Cancel can cancel its
        /// SelectCommand from another thread. Load and the schema readers set it back to null when
        /// they finish normally.
        /// </summary>
        private SqliteDataAdapter adapter;

        #endregion Fields

        #region Constructors

        public SqliteLayerLoader()
        {
            // Starting both UI save strings as empty rather than null lets GetFieldList call Trim
            // on a fresh instance.
            this._UISaveConnectionString = string.Empty;
            this._uiSaveCommandText = string.Empty;
        }

        #endregion Constructors

        #region Methods

        #region Public Methods

        /// <summary>
        /// Returns true if this loader can, if a projection is specified,
        /// provide the exact geometry from the source.
        /// </summary>
        public bool HasLoadableProjection()
        {
            // Always false: geometry is handed to the layer as stored, and the exact source
            // geometry for a chosen projection is never provided.
            return false;
        }

        /// <summary>
        /// Does nothing, because every Load builds a new adapter and re-runs the query.
        /// </summary>
        public void RefreshSource()
        {
            
        }

        /// <summary>
        /// Start loading the data set specified by the layer's Query property.
        /// </summary>
        public void StartLoad()
        {
            // Cancels any query still running before its worker is replaced. The old worker's
            // completion is then ignored, because its sender no longer matches loadWorker.
            Cancel();

            _elapsed = 0;

            if (loadWorker != null)
                loadWorker.Dispose();

            // A new worker is created on every start instead of being reused, so a late completion
            // of the previous one can be told apart by reference.
            loadWorker = new BackgroundWorker();
            loadWorker.WorkerSupportsCancellation = true;
            loadWorker.DoWork += new DoWorkEventHandler(loadWorker_DoWork);
            loadWorker.ProgressChanged += new ProgressChangedEventHandler(loadWorker_ProgressChanged);
            loadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(loadWorker_RunWorkerCompleted);
            loadWorker.RunWorkerAsync(loadWorker);
        }

        private void loadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completions from a worker that has since been replaced are dropped, so Loaded fires
            // only for the latest StartLoad.
            if (loadWorker != sender)
                return;

            // Cleared before Loaded is raised, so handlers that check Busy or
            // IsCancellationPending see that no load is running.
            loadWorker = null;

            // The RunWorkerCompletedEventArgs is passed on as the EventArgs. Any error, though, is
            // reported through Error and not through its Error property, since DoWork catches
            // every exception.
            if (LoadedE != null)
                LoadedE(this, e);
        }

        private void loadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void loadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread and reads the layer field as it is at that moment.
                // Setting Layer during a load changes what this call loads.
                Load(layer);

                _error = null;
            }
            catch (Exception ex)
            {
                // An exception is stored only if this worker is still the current one, so a
                // cancelled or superseded load cannot overwrite the error of a newer one.
                if (sender == loadWorker)
                    _error = ex;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a background load is in progress.
        /// </summary>
        public bool Busy
        {
            get
            {
                // Returns false when no worker exists, either before the first StartLoad or after
                // completion has cleared the field.
                if (loadWorker == null)
                    return false;
                else
                    return loadWorker.IsBusy;
            }
        }


        /// <summary>
        /// Occurs when a background load has completed.
        /// </summary>
        public event EventHandler Loaded
        {
            // Lock-free subscription: the combined delegate is stored only if LoadedE still holds
            // the value just read. Otherwise another thread changed it in between and the loop
            // retries with the fresh value.
            add
            {
                EventHandler wasHandler;
                EventHandler updatedHandler;
                do
                {
                    wasHandler = LoadedE;
                    EventHandler newHandler = (EventHandler) Delegate.Combine(wasHandler, value);
                    updatedHandler = System.Threading.Interlocked.CompareExchange(ref LoadedE, newHandler, wasHandler);
                } while (updatedHandler != wasHandler);
            }
            // Same compare-exchange retry as add, so a concurrent subscribe and unsubscribe cannot
            // lose each other's change.
            remove
            {
                EventHandler wasHandler;
                EventHandler updatedHandler;
                do
                {
                    wasHandler = LoadedE;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(wasHandler, value);
                    updatedHandler = System.Threading.Interlocked.CompareExchange(ref LoadedE, newHandler, wasHandler);
                } while (updatedHandler != wasHandler);
            }
        }

        /// <summary>
        /// Cancel the current load operation.
        /// </summary>
        public void Cancel()
        {
            // Does nothing when no worker exists, so Cancel only affects background loads and not
            // a synchronous Load call.
            if (loadWorker != null)
            {
                // The field is copied into a local first, because the worker thread may set it to
                // null between the null check and the Cancel call.
                DbDataAdapter adapter2 = adapter;
                if (adapter2 != null && adapter2.SelectCommand != null)
                    adapter2.SelectCommand.Cancel();

                // Only sets the cancellation flag. The query itself is stopped by the command
                // cancel above, since DoWork never checks the flag.
                loadWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Gets or sets the exception, if any, on the last load operation.
        /// </summary>
        public Exception Error
        {
            get { return _error; }
            set { _error = value; }
        }


        /// <summary>
        /// Returns the number of milliseconds elapsed during the load.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get { return _elapsed; }
        }

        /// <summary>
        /// Returns a plain empty table, which Fill shapes from the query's result columns.
        /// </summary>
        private static DataTable MakeResultDataTable()
        {
            var result = new DataTable();
            return result;
        }

        /// <summary>
        /// Replaces macros that reference the "local directory" in the provided <paramref name="connStr"/>
        /// with the directory of the layer's associated file.
        /// LocalDir Macros are strings beginning with "~\" and are meant for use with localized file system databases.
        /// </summary>
        public string ReplaceLocalref(string connStr)
        {
            // Only the two-character sequence "~\" counts as a macro, so a tilde elsewhere, as in
            // a path, stays as it is.
            var s = @"~\";
            int p = connStr.IndexOf(s);   // looking for directory shortcuts, not for regular '~' usage.
            if (p >= 0)
            {   // determine local file name
                // Resolves against the directory of the layer's associated file. For example,
                // "Data Source=~\db.sqlite" with an associated path of C:\maps\roads.cfg becomes
                // "Data Source=C:\maps\db.sqlite".
                var path = layer.AssociatedPath();   // set base path from layer
                if (path != null && path != string.Empty)
                    path = System.IO.Path.GetDirectoryName(path);   // strip the file name back to just the path
                // Adds a trailing backslash so the remainder of the macro can be appended
                // directly. An empty associated path therefore becomes "\", and a null one stays
                // null and adds nothing to the concatenation.
                if (path != null && !path.EndsWith(@"\"))
                    path = path + @"\";

                // Because the search string already contains the backslash, a match always has '\'
                // after the '~', so two characters are removed in practice. Only the first
                // occurrence in the string is replaced.
                int effectiveLength = 1;   // "~" in macro
                if (p + 1 < connStr.Length && connStr[p+1] == '\\')
                    effectiveLength++;

                connStr = connStr.Substring(0, p) + path + connStr.Substring(p + effectiveLength);
            }

            return connStr;
        }

        #endregion Public Methods

        #region ILayerLoader Members

        private void Load(Layer layer)
        {
            var stopwatch = Stopwatch.StartNew();

            // Load filter scripts are rejected outright, and the error message uses this loader's
            // Name.
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException("The " + this.Name + " Loader does not support the LayerLoadFilterScript option");

            // The layer performs the parameter substitution, and the result is used both as the
            // query and to find the table name.
            var cmdText = layer.SubstitutedCommandText();

            // The new adapter is stored in the field as well, so Cancel on another thread can
            // reach its SelectCommand while Fill runs.
            var adapter = this.adapter = new SqliteDataAdapter(cmdText, ReplaceLocalref(layer.MappedConnectionString));

            try
            {
                // A timeout of 600 seconds, which is ten minutes, is allowed for large spatial
                // queries before the command fails.
                adapter.SelectCommand.CommandTimeout = 600;

                DataTable result = MakeResultDataTable();

                adapter.Fill(result);

                // Takes the first word after "from", case-insensitively. For example, "select *
                // from roads where id > 5" gives the table name "roads".
                var tableName = ExtractQueryTable(cmdText);
                // prior to version 3.0, select statements did not get an assigned table name.
                // to maintain backward compatibility with older UNIFIED SDOs, we should try
                // get this value parsed from the select statement.  For example, special functions
                // for calling the image server need refer to the select statement's name in order
                // to resolve and obtain the UIISet object within that query.
                result.TableName = tableName;

                layer.Data = result;
                // Unpublished only after success. Whether Fill succeeds or throws, the finally
                // block disposes the local adapter.
                this.adapter = null;
            }
            finally
            {
                if (adapter != null)
                    adapter.Dispose();
            }
            // Reached only when nothing above threw, so a failed load leaves the elapsed time at
            // its earlier value.
            _elapsed = stopwatch.ElapsedMilliseconds;
        }

        /// <summary>
        /// Synchronous counterpart of StartLoad. It runs on the calling thread and reports failure
        /// only through Error.
        /// </summary>
        public void Load()
        {
            try
            {
                Load(layer);

                _error = null;
            }
            catch (Exception ex)
            {
                _error = ex;
            }
        }

        private string ExtractQueryTable(string queryString)
        {
            // \w+ matches letters, digits and underscores only, so a quoted or dotted table name
            // is not captured in full.
            var regex = new Regex(@"from\s+(\w+)", RegexOptions.IgnoreCase);
            var match = regex.Match(queryString);
            if (match != null && match.Groups.Count > 1)
                return match.Groups[1].Value;
            else
                return null;
        }

        /// <summary>
        /// Saves the layer's data into the database specified by the provided connection string,
        /// or back into the layer's own source when no connection string is given.
        /// </summary>
        public void Save(string connectionString, FieldList fields, string saveCmdText)
        {
            // Cleared first, so after the call Error reflects only this save.
            _error = null;

            try
            {
                var srcTable = layer.Data as DataTable;
                if (srcTable == null)
                    throw new SpatialVUException("This Loader Requires DataTable data sources on the Layer.Data object");

                // A blank connection string writes the layer table's pending changes back to the
                // layer's own source. Any other value rebuilds the table named by saveCmdText in
                // that database from the field list.
                if (string.IsNullOrWhiteSpace(connectionString))
                    UpdateTable();
                else
                    SaveToDBTable(connectionString, fields, saveCmdText);
            }
            catch (Exception ex)
            {
                _error = ex;
            }
        }

        /// <summary>
        /// Returns an instance of a spatial field list that represents the default table
        /// name and column settings for a table save operation.
        /// </summary>
        public FieldList GetFieldList()
        {
            FieldList result;

            try
            {
                // The connection is not opened here. Fill opens it when needed, and the using
                // block disposes it.
                using (var dbConn = new SqliteConnection(UISaveConnectionString))
                {
                    result = new FieldList();
                    result.AllowEdit = true;
                    result.AllowRemove = true;

                    // A blank UISaveCommandText returns null. A null one makes Trim throw, and the
                    // catch below also turns that into null.
                    if (UISaveCommandText.Trim() == string.Empty)
                        return null;

                    // UISaveCommandText is used as a table name and appended directly into the
                    // select statement.
                    var cmdText = "select * from " + UISaveCommandText;

                    var schemaTable = new DataTable();
                    this.adapter = new SqliteDataAdapter(cmdText, dbConn);
                    try
                    {
                        // Fetches at most one row, starting at row 0, only so the result table
                        // gets the source's columns and their types.
                        adapter.Fill(0, 1, schemaTable);   // don't use fill schema since it screws up the access transaction, for some reason.
                    }
                    finally
                    {
                        if (adapter != null)
                            adapter.Dispose();
                    }
                    adapter = null;

                    // Each source column becomes a field whose target name and source default are
                    // both the column name. Only the source side can be edited, so the target
                    // schema stays fixed to the table.
                    foreach (DataColumn col in schemaTable.Columns)
                    {
                        result.Add(new Field()
                            {
                                TargetField = col.ColumnName,
                                Type = col.DataType,
                                SourceDefault = col.ColumnName,
                                TargetEditable = false,
                                SourceEditable = true,
                            });
                    }


                    dbConn.Close();
                }
            }
            catch (Exception)
            {
                // Any failure, whether in the connection, the query or the schema, gives null
                // instead of a partial list.
                result = null;
            }

            return result;
        }

        #region Save Helpers

        /// <summary>
        /// Builds and runs a CREATE TABLE statement from the DataTable's columns. Column names are
        /// bracketed, but the table name and key names are inserted as they are.
        /// </summary>
        private void CreateTable(SqliteConnection conn, DataTable dataTable, IList<string> primaryKeys)
        {
            var sql = new StringBuilder("create table ");
            sql.Append(dataTable.TableName);
            sql.Append("(");
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                var c = dataTable.Columns[i];
                if (i > 0) sql.Append(',');
                sql.Append('[');
                sql.Append(c.ColumnName);
                sql.Append("]");

                // CLR types are mapped to SQL type names in the order shown. A type that matches
                // none of them throws, so the statement is never run with a column missing its
                // type.
                if (c.DataType == typeof(int))
                    sql.Append(" integer");
                else if (c.DataType == typeof(long))
                    sql.Append(" long");
                else if (c.DataType == typeof(double))
                    sql.Append(" double");
                else if (c.DataType == typeof(decimal))
                    sql.Append(" decimal");
                else if (c.DataType == typeof(float))
                    sql.Append(" float");
                else if (typeof(Geometry).IsAssignableFrom(c.DataType))
                    sql.Append(" blob");
                else if (c.DataType == typeof(string))
                {
                    sql.Append(" varchar(");
                    // DataColumn.MaxLength is -1 when unset, so unbounded strings fall back to
                    // varchar(200).
                    if (c.MaxLength >= 0)
                        sql.Append(c.MaxLength);
                    else
                        sql.Append("200");
                    sql.Append(')');
                }
                else if (c.DataType == typeof(byte[]))
                {
                    sql.Append(" blob");
                    if (c.MaxLength >= 0)
                    {
                        sql.Append('(');
                        sql.Append(c.MaxLength);
                        sql.Append(')');
                    }
                }
                else if (c.DataType == typeof(DateTime))
                    sql.Append(" datetime");
                else if (c.DataType == typeof(bool))
                    sql.Append(" int");
                else if (c.DataType == typeof(short))
                    sql.Append(" int");
                else if (c.DataType == typeof(byte))   // mssql: does not make any sense, treat this as an int2
                    sql.Append(" int");
                else
                    throw new SpatialVUException("The data type of a field is not supported by this Layer Saver: " + c.DataType.ToString());

                // Key columns are forced to not null, and other nullable columns say null
                // explicitly. UpdateTable passes an empty key list, so from there only AllowDBNull
                // applies.
                if (primaryKeys.Contains(c.ColumnName))
                    sql.Append(" not null");
                else if (c.AllowDBNull)
                    sql.Append(" null");

                if (c.AutoIncrement)
                    sql.Append(" identity");

                // Unique is emitted only when the table has no primary key at all.
                if (c.Unique && primaryKeys.Count == 0)    // skip unique expressions for primary keys since the "primary key" designation guarantees uniqueness.
                    sql.Append(" unique");
            }
            // Keys become a table-level constraint listed in the order given.
            if (primaryKeys.Count > 0)
            {
                sql.Append(",primary key (");
                for (int i = 0; i < primaryKeys.Count; i++)
                {
                    if (i > 0)
                        sql.Append(',');
                    sql.Append(primaryKeys[i]);
                }
                sql.Append(')');
            }
            sql.Append(')');

            var cmd = new SqliteCommand(sql.ToString(), conn);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Null geometry becomes DBNull so the column is stored as SQL NULL. Any other geometry
        /// becomes the byte buffer from AsBinaryWithSRID.
        /// </summary>
        private object ToDBValue(Geometry aGeometry)
        {
            if (aGeometry == null)
                return DBNull.Value;
            var result = aGeometry.AsBinaryWithSRID().Buffer;
            return result;
        }

        /// <summary>
        /// Rebuilds the table named by the third parameter from the field list, then inserts every
        /// record that the list marks to be saved. Any existing table of that name is dropped
        /// first, so its earlier contents are lost.
        /// </summary>
        private void SaveToDBTable(string connString, FieldList aFieldList, string datatable)
        {
            if (layer != null)
            {
                var srcTable = layer.Data as DataTable;
                if (srcTable != null)
                {
                    using (var conn = new SqliteConnection(connString))
                    {
                        conn.Open();

                        TableExists(datatable, conn);

                        // Holds the field-list indexes of geometry fields, so the row loop knows
                        // which values to convert to binary.
                        var intFields = new List<int>(); // int keeps track of columns that are geometry columns

                        var cmd = new SqliteCommand();
                        cmd.Connection = conn;
                        // remove old schema
                        cmd.CommandText = "drop table if exists " + datatable;
                        cmd.ExecuteNonQuery();

                        var sql = new StringBuilder();

                        var primaryKeys = new List<string>();

                        // The table name and field names are concatenated into the SQL as they
                        // are.
                        sql.Append("create table " + datatable + "(");
                        var table = new DataTable();
                        var start = true;

                        for (int i = 0; i < aFieldList.Count; i++)
                        {
                            // The start flag puts a comma before every field except the first.
                            if (!start) sql.Append(',');

                            var f = aFieldList[i] as Field;
                            if (typeof(Geometry).IsAssignableFrom(f.Type))
                            {
                                intFields.Add(i);

                                if (start) start = false;

                                sql.Append(f.TargetField);
                                // The field's Type is changed to byte[] in the caller's FieldList,
                                // so the in-memory table column below and any later use of this
                                // list treat the field as binary.
                                f.Type = typeof(Byte[]);
                                sql.Append(" BLOB");
                            }
                            else
                            {
                                if (start) start = false;
                                sql.Append(f.TargetField);

                                // Field types not listed here get no SQL type name at all.
                                if (f.Type == typeof(int))
                                    sql.Append(" INT");
                                else if (f.Type == typeof(string))
                                    sql.Append(" VARCHAR ");
                                else if (f.Type == typeof(double) || f.Type == typeof(float) || f.Type == typeof(decimal))
                                    sql.Append(" FLOAT ");
                                else if (f.Type == typeof(DateTime))
                                    sql.Append(" DATETIME ");
                                else if (f.Type == typeof(Byte[]))
                                    sql.Append(" BLOB ");
                            }

                            // Primary-key fields are declared UNIQUE on their own column rather
                            // than as a key constraint.
                            if (f.PrimaryKey)
                            {
                                primaryKeys.Add(f.TargetField);
                                sql.Append(" UNIQUE");
                            }
                            // The in-memory table mirrors the created schema. Its columns are
                            // keyed by target name, which is how row values are assigned below.
                            table.Columns.Add(f.TargetField, f.Type);
                        }
                        sql.Append(")");

                        cmd = new SqliteCommand();
                        cmd.Connection = conn;
                        cmd.CommandText = sql.ToString();
                        cmd.ExecuteNonQuery();

                        // Rows are read from the field list's data source by record index, not
                        // from layer.Data.
                        int rowCount = aFieldList.DataSource.RecordCount();

                        for (int i = 0; i < rowCount; i++)
                        {
                            // fill table with rows
                            DataRow row;
                            // Records the field list excludes are skipped, so the new table may
                            // hold fewer rows than the source.
                            if (aFieldList.ShouldSave(i))
                            {
                                row = table.NewRow();

                                for (int j = 0; j < aFieldList.Count; j++)
                                {
                                    if (intFields.Contains(j))
                                    {
                                        // Geometry values are converted to binary per row. Every
                                        // other value is copied as GetValue returns it.
                                        var geom = (aFieldList[j] as Field).GetValue(i) as Geometry;
                                        row[(aFieldList[j] as Field).TargetField] = ToDBValue(geom);
                                    }
                                    else
                                        row[(aFieldList[j] as Field).TargetField] = (aFieldList[j] as Field).GetValue(i);
                                }

                                // Rows added this way are in the Added state, which is what
                                // InsertRows selects on.
                                table.Rows.Add(row);
                            }
                        }

                        // batch save table
                        var adapterCommand = new SqliteCommand();
                        adapterCommand.Connection = conn;
                        InsertRows(adapterCommand, datatable, table);
                    }

                    // Runs only after the connection has closed without an exception, marking the
                    // layer's own rows as saved.
                    srcTable.AcceptChanges();
                }
            }
        }

        private void InsertRows(SqliteCommand command, string tableName, DataTable tb)
        {
            string sqlText;

            // Only rows in the Added state are inserted. Modified, deleted and unchanged rows are
            // ignored here.
            DataRow[] rows = tb.Select(null, null, DataViewRowState.Added);

            int rowsCount = rows.GetLength(0);

            // Returns before the command's parameters or text are touched when there is nothing to
            // insert.
            if (rowsCount == 0)
                /* no added rows */
                return;

            // Expression columns are computed by the DataTable and have no stored value, so they
            // are left out of both the column list and the parameters.
            var nonExpressionFields = new List<string>();
            for (int i = 0; i < tb.Columns.Count; i++)
            {
                if (string.IsNullOrEmpty(tb.Columns[i].Expression))
                    nonExpressionFields.Add(tb.Columns[i].ColumnName);
            }

            var sql = new StringBuilder();
            command.Parameters.Clear();

            sql.Append("insert into " + tableName + " (");

            for (int fieldIdx = 0; fieldIdx < nonExpressionFields.Count; fieldIdx++)
            {
                if (fieldIdx != 0)
                    sql.Append(',');
                sql.Append(nonExpressionFields[fieldIdx]);
            }

            sql.Append(") values (");

            for (int fieldIdx = 0; fieldIdx < nonExpressionFields.Count; fieldIdx++)
            {
                // Each parameter is named after its column with an "@" prefix, which is how values
                // are looked up per row below.
                string parameterName = ("@" + nonExpressionFields[fieldIdx]);

                if (tb.Columns[fieldIdx].DataType == typeof(int))
                    command.Parameters.Add(new SqliteParameter(parameterName, DbType.Int32));
                else if (tb.Columns[fieldIdx].DataType == typeof(Int64))
                    command.Parameters.Add(new SqliteParameter(parameterName, DbType.Int64));
                else if (tb.Columns[fieldIdx].DataType == typeof(string))
                    command.Parameters.Add(new SqliteParameter(parameterName, DbType.String));
                else if (tb.Columns[fieldIdx].DataType == typeof(double))
                    command.Parameters.Add(new SqliteParameter(parameterName, DbType.Double));
                else if (tb.Columns[fieldIdx].DataType == typeof(float))
                    command.Parameters.Add(new SqliteParameter(parameterName, DbType.Double));
                else if (tb.Columns[fieldIdx].DataType == typeof(decimal))
                    command.Parameters.Add(new SqliteParameter(parameterName, DbType.Decimal));
                else if (tb.Columns[fieldIdx].DataType == typeof(DateTime))
                    command.Parameters.Add(new SqliteParameter(parameterName, DbType.DateTime));
                else if (tb.Columns[fieldIdx].DataType == typeof(byte[]))
                    command.Parameters.Add(new SqliteParameter(parameterName, DbType.Binary));

                if (fieldIdx != 0)
                    sql.Append(',');
                sql.Append(parameterName);
            }

            sql.Append(')');
            command.CommandText = sql.ToString();
            for (int rowIdx = 0; rowIdx < rowsCount; rowIdx++)
            {
                for (int fieldIdx = 0; fieldIdx < nonExpressionFields.Count; fieldIdx++)
                {
                    sqlText = "@" + nonExpressionFields[fieldIdx];
                    object vlu = rows[rowIdx][nonExpressionFields[fieldIdx]];

                    // DBNull is passed as it is for any column type, before any cast is attempted.
                    if (vlu == DBNull.Value)
                        command.Parameters[sqlText].Value = DBNull.Value;
                    else if (tb.Columns[fieldIdx].DataType == typeof(int))
                        command.Parameters[sqlText].Value = (int)vlu;
                    else if (tb.Columns[fieldIdx].DataType == typeof(Int64))
                        command.Parameters[sqlText].Value = (Int64)vlu;
                    else if (tb.Columns[fieldIdx].DataType == typeof(string))
                        command.Parameters[sqlText].Value = (string)rows[rowIdx][nonExpressionFields[fieldIdx]];
                    else if (tb.Columns[fieldIdx].DataType == typeof(double) || tb.Columns[fieldIdx].DataType == typeof(float))
                        command.Parameters[sqlText].Value = Convert.ToDouble(vlu);
                    else if (tb.Columns[fieldIdx].DataType == typeof(decimal))
                        command.Parameters[sqlText].Value = (decimal)vlu;
                    else if (tb.Columns[fieldIdx].DataType == typeof(DateTime))
                        command.Parameters[sqlText].Value = (DateTime)rows[rowIdx][nonExpressionFields[fieldIdx]];
                    else if (tb.Columns[fieldIdx].DataType == typeof(byte[]))
                        command.Parameters[sqlText].Value = (byte[])vlu;
                }
                try
                {
                    // Each row runs as its own statement. A row that fails is dropped without
                    // stopping the rest and without reaching Error.
                    command.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    // rows that fail to insert are skipped
                }
            }
        }

        /// <summary>
        /// Every value added this way is sent as DbType.String, and SQLite converts it according to
        /// the column's declared type.
        /// </summary>
        private static void AddTextParameter(SqliteCommand command, string parameterName, string value)
        {
            var parameter = new SqliteParameter(parameterName, DbType.String);
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        private void UpdateRows(SqliteCommand command, string tableName, DataTable tb)
        {   // updates all rows with ModifiedCurrent row state, using row's get original value for the where clause
            string strSQL;

            DataView modifiedCurrentView = new DataView(tb, null, null, DataViewRowState.ModifiedCurrent);
            DataTable dtInsert = modifiedCurrentView.ToTable();

            DataView modifiedOriginalView = new DataView(tb, null, null, DataViewRowState.ModifiedOriginal);
            DataTable dtOriginal = modifiedOriginalView.ToTable();

            var nonExpressionFields = new List<string>();
            for (int i = 0; i < tb.Columns.Count; i++)
            {
                if (string.IsNullOrEmpty(tb.Columns[i].Expression))
                    nonExpressionFields.Add(tb.Columns[i].ColumnName);
            }

            // update rows
            for (int j = 0; j < dtInsert.Rows.Count; j++)
            {
                strSQL = "update " + tableName + " set ";
                command.Parameters.Clear();

                for (int i = 0; i < nonExpressionFields.Count; i++)
                {
                    // ToString turns DBNull into an empty string. That is what the numeric branch
                    // checks for to write a literal NULL.
                    String strVal = dtInsert.Rows[j][nonExpressionFields[i]].ToString();

                    if (i != 0)
                        strSQL += ',';

                    strSQL += nonExpressionFields[i] + "=";

                    // Numeric columns with an empty value get the NULL keyword, because an
                    // empty-string parameter would not be a number. Non-numeric columns always get
                    // a text parameter, even when they are null.
                    if (IsDBNumericType(tb.Columns[i]))
                    {
                        if (string.IsNullOrEmpty(strVal))
                            strSQL = strSQL + "NULL";
                        else
                        {
                            strSQL = strSQL + "@value" + i;
                            AddTextParameter(command, "@value" + i, strVal);
                        }
                    }
                    else
                    {
                        strSQL = strSQL + "@value" + i;
                        AddTextParameter(command, "@value" + i, strVal);
                    }
                }
                // The row is found by the first non-expression column's original value, so
                // changing that column still updates the right row.
                strSQL += " WHERE " +
                               nonExpressionFields[0] + "=@original";
                AddTextParameter(command, "@original", dtOriginal.Rows[j][nonExpressionFields[0]].ToString());

                command.CommandText = strSQL;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Issues one DELETE per deleted row, matching on the table's first column against the
        /// value taken from the Deleted view.
        /// </summary>
        private void DeleteRows(SqliteCommand command, string tableName, DataTable tb)
        {   // deletes all rows with Deleted row state, matching on the first column
            string strSQL;

            DataView deletedView = new DataView(tb, null, null, DataViewRowState.Deleted);
            DataTable dtDelete = deletedView.ToTable();

            var PKName = tb.Columns[0].ColumnName;

            // delete rows
            for (int j = 0; j < dtDelete.Rows.Count; j++)
            {
                // The table name is wrapped in single quotes.
                strSQL = "delete from '" + tableName + "'";
                strSQL = strSQL + " WHERE " + PKName + "=@key";

                command.Parameters.Clear();
                AddTextParameter(command, "@key", dtDelete.Rows[j][PKName].ToString());

                command.CommandText = strSQL;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Applies inserts, then updates, then deletes, each selected by row state, and only then
        /// accepts the changes. Accepting earlier would reset every state to Unchanged and leave
        /// the three passes with nothing to do.
        /// </summary>
        private void AcceptRowChanges(SqliteCommand command, DataTable tb, string tableName)
        {
            InsertRows(command, tableName, tb);
            UpdateRows(command, tableName, tb);
            DeleteRows(command, tableName, tb);
            tb.AcceptChanges();
        }

        /// <summary>
        /// Decides whether UpdateRows may write NULL for an empty value. Bool, DateTime and string
        /// are not numeric here, and a null column counts as non-numeric.
        /// </summary>
        private static bool IsDBNumericType(DataColumn column)
        {
            if (column == null)
                return false;
            List<Type> numericTypes = new List<Type>() { typeof(byte), typeof(decimal), typeof(double), typeof(Int16),
                typeof(Int32), typeof(Int64), typeof(sbyte), typeof(Single), typeof(UInt16), typeof(UInt32), typeof(UInt64) };
            return numericTypes.Contains(column.DataType);
        }

        /// <summary>
        /// Writes the layer table's pending changes back to the layer's own database. If the target
        /// table does not exist yet, it is created and every row is inserted.
        /// </summary>
        private void UpdateTable()
        {
            if (layer != null)
            {
                var srcTable = layer.Data as DataTable;
                if (srcTable != null)
                {
                    var dbConn = new SqliteConnection(ReplaceLocalref(layer.MappedConnectionString));

                    try
                    {
                        dbConn.Open();
                        // Without a table name the changes cannot be addressed, so one is derived
                        // from the layer's unsubstituted CommandText. If none is found, the save
                        // fails.
                        if (srcTable.TableName == string.Empty || srcTable.TableName == null) // if the output table didn't have a name, try to extract the name of the table from the command text
                        {
                            srcTable.TableName = ExtractQueryTable(layer.CommandText);
                            if (srcTable.TableName == null)
                                throw new SpatialVUException("Update of Sqlite table transfers requires that the transform contains a proper table name.  Please add a table name after the From keyword, or set one manually on the result of the transform's data operation.");
                            else
                            {
                                // strip delimiters
                                if (srcTable.TableName.StartsWith("[") && srcTable.TableName.EndsWith("]"))
                                    srcTable.TableName = srcTable.TableName.Substring(1, srcTable.TableName.Length - 2);
                            }
                        }

                        var exists = TableExists(srcTable.TableName, dbConn);

                        DataTable changes;
                        if (!exists)
                        {
                            // For a new table, every row must be inserted. A copy is taken, made
                            // Unchanged, and then each row is marked Added, so the adapter issues
                            // an INSERT for all of them.
                            changes = srcTable.Clone();
                            changes.Merge(srcTable);
                            changes.AcceptChanges();
                            foreach (DataRow r in changes.Rows)
                                r.SetAdded();
                        }
                        else
                            changes = srcTable.GetChanges();

                        if (changes != null)
                        {
                            var scaleWindows = new List<DataColumn>();
                            var geometryFields = new List<DataColumn>();

                            // Despite its name, this list holds the geometry columns, which are
                            // converted to binary below.
                            foreach (DataColumn c in changes.Columns)
                                if (typeof(Geometry).IsAssignableFrom(c.DataType))
                                    scaleWindows.Add(c);

                            foreach (var f in scaleWindows)
                            {
                                // A byte[] column named "~" plus the geometry column's ordinal is
                                // added for each one. For example, a geometry at ordinal 3 gets a
                                // column "~3" to receive its binary form.
                                var column = changes.Columns.Add("~" + f.Ordinal, typeof(byte[]));
                                geometryFields.Add(column);
                            }

                            // Called once before the row loop, which then converts every geometry
                            // with FromSceneToLayerSource.
                            layer.InputTransform.Result.Inverse();

                            foreach (DataRow row in changes.Rows)
                            {
                                // Deleted rows are skipped because their current values cannot be
                                // read or written. They carry only the key the adapter needs for
                                // the DELETE.
                                if (row.RowState != DataRowState.Deleted)
                                {
                                    for (int i = 0; i < scaleWindows.Count; i++)
                                    {
                                        var geom = row[scaleWindows[i]] as Geometry;
                                        // transform from Scene Units to Data Units, then convert to WKB
                                        geom = layer.FromSceneToLayerSource(geom);
                                        row[geometryFields[i]] = ToDBValue(geom);
                                    }
                                }
                            }

                            // remove the source columns (as pre-clone)
                            for (int i = 0; i < scaleWindows.Count; i++)
                            {
                                // Removing the geometry column and then giving the binary column
                                // its name keeps the column names the source expects. The binary
                                // columns stay at the end, though, so a newly created table lists
                                // geometry after the other columns.
                                changes.Columns.Remove(scaleWindows[i]);
                                geometryFields[i].ColumnName = scaleWindows[i].ColumnName;
                            }

                            if (exists)
                            {
                                // The command builder generates INSERT, UPDATE and DELETE commands
                                // from the layer's select query, so that query must return the
                                // target table's columns including its key.
                                var adapter = new SqliteDataAdapter(layer.SubstitutedCommandText(), dbConn);
                                try
                                {
                                    var builder = new SqliteCommandBuilder();
                                    builder.DataAdapter = adapter;
                                    adapter.Update(changes);
                                }
                                finally { adapter.Dispose(); }
                            }
                            else
                            {
                                // An empty key list means the new table gets no primary key.
                                CreateTable(dbConn, changes, new string[] { });

                                var adapter = new SqliteDataAdapter(layer.SubstitutedCommandText(), dbConn);
                                try
                                {
                                    var builder = new SqliteCommandBuilder();
                                    builder.DataAdapter = adapter;
                                    adapter.Update(changes);
                                }
                                finally { adapter.Dispose(); }
                            }
                        }
                        // accept changes on the pre-updated table

                        srcTable.AcceptChanges();
                    }
                    finally
                    {
                        dbConn.Dispose();
                    }
                }
            }
        }

        public static bool TableExists(string name, SqliteConnection conn)
        {
            // sqlite_master lists tables, indexes, views and triggers, so any object of that name
            // counts as existing. The name is passed as a parameter rather than concatenated into
            // the SQL.
            var command = new SqliteCommand("select name from sqlite_master where name = @name", conn);
            AddTextParameter(command, "@name", name);

            try
            {
                // Reads only whether at least one row matched, and closes the reader before the
                // command is disposed.
                var reader = command.ExecuteReader();
                var result = reader.HasRows;
                reader.Close();

                return result;
            }
            finally
            {
                command.Dispose();
            }
        }

        #endregion

        #endregion ILayerLoader Members

        public void ClearErrors()
        {
            _error = null;
        }

        /// <summary>
        /// Returns an empty table that has the query's columns but no rows. A blank command returns
        /// a table with no columns.
        /// </summary>
        public object LoadSchema()
        {
            // once layer is loaded, it's got the config file parameter variables
            // substituted into a query string that can be used safely for reading a single row
            layer.SetBaseParameters();
            // Base parameters are set before defaults, and both must be set before substitution,
            // so the query text has no unresolved variables.
            layer.SetDefaultParameters();
            var cmdText = layer.SubstitutedCommandText();
            var result = new DataTable();

            if (cmdText.Trim() != string.Empty)
            {
                // The mapped connection string is passed as it is, without the "~\" macro
                // expansion that Load applies.
                this.adapter = new SqliteDataAdapter(cmdText, layer.MappedConnectionString);
                try
                {
                    adapter.SelectCommand.CommandTimeout = 600;
                    // Fetches zero rows starting at row 0, so only the result schema is filled in.
                    adapter.Fill(0, 0, result);
                    adapter.SelectCommand = null;
                }
                finally
                {
                    if (adapter != null)
                        adapter.Dispose();
                }
                adapter = null;
            }

            return result;
        }

        #region ILayerLoader Members


        /// <summary>
        /// Returns false when no background load exists. Load itself never reads this value.
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                if (loadWorker == null)
                    return false;
                else
                    return loadWorker.CancellationPending;
            }
        }

        #endregion

        #region ILayerLoader Members

        /// <summary>
        /// Clears the cacheing system of this loader.
        /// </summary>
        public void ClearCacheing()
        {
            // no caching done by this loader
        }

        #endregion

        #region ILayerLoader Members


        /// <summary>
        /// Connection string used only by GetFieldList to read a target table's columns.
        /// </summary>
        public string UISaveConnectionString
        {
            get { return _UISaveConnectionString; }
            set { _UISaveConnectionString = value; }
        }

        /// <summary>
        /// Table name that GetFieldList appends after "select * from" to read its columns.
        /// </summary>
        public string UISaveCommandText
        {
            get { return _uiSaveCommandText; }
            set { _uiSaveCommandText = value; }
        }

        #endregion

        #region ILayerLoader Members


        public bool CanBrowseData
        {
            get { return true; }
        }

        #endregion

        #region ILayerLoader Members

        /// <summary>
        /// Returns true if the loader supports persisting data on call to save.
        /// </summary>
        public bool CanSave
        {
            get { return true; }
        }

        #endregion

        #region ILayerLoader Members


        public string Name
        {
            // The display name comes from the string table. Load also uses it in its
            // unsupported-option error.
            get { return StringTable.el(-973788138); }
        }

        #endregion

        #region ILayerLoader Members


        /// <summary>
        /// Must be set before StartLoad, Load, Save or LoadSchema, since each of them reads the
        /// layer's query, connection or data.
        /// </summary>
        public Layer Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        #endregion ILayerLoader Members
    }
#endregion
}
