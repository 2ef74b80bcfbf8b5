using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using BrireLix.Spatial.VU;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU.Saving;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// A LayerLoader for PostgreSQL data.
    /// </summary>
    public class PostgreSQLLayerLoader : ILayerLoader
    {
        BackgroundWorker _Loader;
        Layer _Layer;
        EventHandler _Loaded;
        Exception _Error;
        long _ElapsedMilliseconds;
        string _UISaveConnectionString = string.Empty;
        string _UISaveCommandText = string.Empty;
        NpgsqlDataAdapter _DataAdapter;
        readonly object _LoadLock = new object();


        /// <summary>
        /// The name of this layer loader.
        /// </summary>
        public string Name
        {
            get { return "SQL Query"; }
        }
        /// <summary>
        /// The Layer associated with this loader
        /// </summary>
        public Layer Layer
        {
            get { return _Layer; }
            set { _Layer = value; }
        }
        /// <summary>
        /// Asks if the LayerLoader source has a projection that can be honoured.
        /// </summary>
        /// <returns>True if the source has a loadable projection, else false.</returns>
        public bool HasLoadableProjection()
        {
            return false;
        }
        /// <summary>
        /// Asks the LayerLoader if it supports saving.
        /// </summary>
        public bool CanSave
        {
            get { return true; }
        }
        /// <summary>
        /// Asks the LayerLoader to refresh the source.
        /// </summary>
        public void RefreshSource()
        {
        }
        /// <summary>
        /// Begin asynchronously loading the layer from the source.
        /// The Loaded and Error properties need to be checked using events.
        /// </summary>
        public void StartLoad()
        {
            Cancel();
            _ElapsedMilliseconds = 0;
            if (_Loader != null)
                _Loader.Dispose();
            _Loader = new BackgroundWorker();
            _Loader.WorkerSupportsCancellation = true;
            _Loader.DoWork += new DoWorkEventHandler(worker_DoWork);
            _Loader.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            _Loader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            _Loader.RunWorkerAsync(_Loader);
        }
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ignores completions from workers that a later StartLoad has replaced.
            if (_Loader != sender)
                return;
            _Loader = null;
            if (_Loaded != null)
                _Loaded(this, e);
        }
        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Loads run one at a time, so a replaced worker finishes before the next one starts.
            lock (_LoadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending)
                    return;
                try
                {
                    // Errors are captured in _Error here rather than surfacing through
                    // RunWorkerCompletedEventArgs.Error, so Loaded handlers must read the Error
                    // property.
                    StartLoad(_Layer);
                    _Error = null;
                }
                catch (Exception err)
                {
                    _Error = err;
                }
            }
        }
        /// <summary>
        /// Is the LayerLoader busy loading data?
        /// </summary>
        public bool Busy
        {
            get { if (_Loader == null) return false; return _Loader.IsBusy; }
        }
        /// <summary>
        /// Asks the LayerLoader to fire an event when its load operation is finished.
        /// </summary>
        public event EventHandler Loaded
        {
            add
            {
                EventHandler handler = _Loaded;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref _Loaded, updated, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = _Loaded;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(
                        ref _Loaded, updated, comparand);
                }
                while (handler != comparand);
            }
        }
        /// <summary>
        /// Cancels the asynchronous operation.
        /// </summary>
        public void Cancel()
        {
            if (_Loader == null)
                return;
            _Loader.CancelAsync();
        }
        /// <summary>
        /// The error triggered by the last load/save operation.
        /// </summary>
        public Exception Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
        /// <summary>
        /// The number of milliseconds elapsed during the last load/save operation.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get { return _ElapsedMilliseconds; }
        }
        private void StartLoad(Layer layer)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException(string.Empty + Name + " doesn't support the IN{..} template function or ${LoadFilter} parameter.");

            string strCmdText = layer.SubstitutedCommandText();
            // _DataAdapter is held in a field during the fill and cleared afterwards; because it
            // is set to null only after the using block, an exception leaves the disposed adapter
            // in the field.
            using (_DataAdapter = new NpgsqlDataAdapter(strCmdText, layer.MappedConnectionString))
            {
                // 600 seconds, which is ten minutes, for long spatial queries.
                _DataAdapter.SelectCommand.CommandTimeout = 600;
                DataTable d = new DataTable();
                _DataAdapter.Fill(d);
                // The name is derived from a simple "SELECT x FROM table" query and becomes null
                // for anything more complex; DatasetPostgreSql later retries the same derivation
                // from CommandText when the name is empty or null.
                d.TableName = GetTableName(strCmdText);
                layer.Data = d;
            }
            _DataAdapter = null;
            _ElapsedMilliseconds = stopWatch.ElapsedMilliseconds;
        }
        /// <summary>
        /// Loads the layer from the source. (Synchronous call.)
        /// </summary>
        public void Load()
        {
            try
            {
                StartLoad(_Layer);
                _Error = null;
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }
        /// <summary>
        /// Save changes back to the underlying data source.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="fields"></param>
        /// <param name="saveCmdText"></param>
        public void Save(string connectionString, FieldList fields, string saveCmdText)
        {
            _Error = null;
            try
            {
                if (!(_Layer.Data is System.Data.DataTable))
                    throw new SpatialVUException("SQL Query expects the Loaded layer data to be a DataTable in order to save");

                // An empty connection string means save back to the layer's own source; a
                // non-empty one goes to the test path, which writes nothing.
                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    // Doing the real save.
                    DatasetPostgreSql();
                }
                else
                {
                    // Testing the save.
                    SaveToSQLServer(connectionString, fields, saveCmdText);
                }
            }
            catch (Exception ex)
            {
                _Error = ex;
            }
        }
        public FieldList GetFieldList()
        {
            try
            {
                return new FieldList()
               {
                   AllowEdit = true,
                   AllowRemove = true
               };
            }
            catch (Exception)
            {
                return null;
            }
        }

        private object GeomToSQLType(Geometry prmGeometry)
        {
            // Geometries are stored as binary that carries the SRID and are written into BYTEA
            // columns.
            return prmGeometry.AsBinaryWithSRID().Buffer;
        }

        private void SaveToSQLServer(string prmConnectionString, FieldList fields, string saveCmdText)
        {
            DataTable dt = _Layer.Data as System.Data.DataTable;
            if (dt == null)
                return;
        }
        private void DatasetPostgreSql()
        {
            if (this._Layer == null)
                return;
            DataTable dtt = this._Layer.Data as System.Data.DataTable;
            if (dtt == null)
                return;
            DataTable dt;
            List<DataColumn> geometryColumns;
            // The extra connection-string keyword is passed through to Npgsql as it stands.
            using (NpgsqlConnection conn = new NpgsqlConnection(_Layer.MappedConnectionString + ";Allow User Variables=True"))
            {
                conn.Open();
                // An empty name is replaced by the name parsed from the raw CommandText; the null
                // check afterwards is where an unparseable query fails.
                if (dtt.TableName == string.Empty || dtt.TableName == null)
                {
                    dtt.TableName = GetTableName(_Layer.CommandText);
                    if (dtt.TableName == null)
                        throw new SpatialVUException("Insufficient information to save the data either from the SQL Query ConnectionString information, or from table rename.");

                    // Surrounding brackets are stripped, so "[parcels]" becomes "parcels".
                    if (dtt.TableName.StartsWith("[") && dtt.TableName.EndsWith("]")) // Strip off the surrounding []'s.
                        dtt.TableName = dtt.TableName.Substring(1, dtt.TableName.Length - 2);
                }
                bool tableExists = TableExists(dtt.TableName, conn);
                // A new table needs every row inserted, so the whole table is copied, and Merge
                // keeps each row's state. An existing table needs only the rows changed since the
                // last AcceptChanges.
                if (!tableExists)
                {
                    dt = dtt.Clone();
                    dt.Merge(dtt);
                }
                else
                    dt = dtt.GetChanges();
                if (dt != null)
                {
                    geometryColumns = new List<DataColumn>();
                    List<DataColumn> geometryPropertyColumns = new List<DataColumn>();
                    foreach (DataColumn column in dt.Columns)
                    {
                        if (typeof(Geometry).IsAssignableFrom(column.DataType))
                            geometryPropertyColumns.Add(column);
                    }
                    foreach (DataColumn column in geometryPropertyColumns)
                    {
                        // Each geometry column gets a byte[] companion named by its ordinal, so a
                        // geometry at ordinal 3 gets "_3". This assumes no existing column already
                        // uses that name.
                        var geomOrdinalPropColumn = dt.Columns.Add("_" + column.Ordinal.ToString(), typeof(byte[]));
                        geometryColumns.Add(geomOrdinalPropColumn);
                    }
                    // Called before the rows are converted from scene to layer-source coordinates
                    // in FromSceneToLayerSource.
                    this._Layer.InputTransform.Result.Inverse();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Deleted rows have no readable current values, so they are left for the
                        // adapter's delete command.
                        if (dr.RowState != System.Data.DataRowState.Deleted)
                        {
                            for (int j = 0; j < geometryPropertyColumns.Count; j++)
                            {
                                Geometry geometryObj = dr[geometryPropertyColumns[j]] as Geometry;
                                // A null cell gives a null geometryObj, which is stored as a
                                // database null.
                                if (geometryObj == null)
                                {
                                    dr[geometryColumns[j]] = DBNull.Value;
                                    continue;
                                }
                                geometryObj = this._Layer.FromSceneToLayerSource(geometryObj);
                                object geomOrdinalObj = GeomToSQLType(geometryObj);
                                dr[geometryColumns[j]] = geomOrdinalObj;
                            }
                        }
                    }

                    // Each geometry column is removed first so its name is free; the binary
                    // companion then takes the original name, and the adapter writes bytes under
                    // the original column name.
                    for (int j = 0; j < geometryPropertyColumns.Count; j++)
                    {
                        dt.Columns.Remove(geometryPropertyColumns[j]);
                        geometryColumns[j].ColumnName = geometryPropertyColumns[j].ColumnName;
                    }
                    {
                        if (tableExists)
                        {
                            // The command builder derives the insert, update and delete statements
                            // from the layer's select query, so that query must read a single
                            // table that has a key.
                            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(_Layer.SubstitutedCommandText(), conn))
                            using (NpgsqlCommandBuilder builder = new NpgsqlCommandBuilder(adapter))
                            {
                                // OverwriteChanges makes updates and deletes match on the key only and
                                // ignore concurrent changes to the other columns.
                                builder.ConflictOption = ConflictOption.OverwriteChanges;
                                using (adapter.UpdateCommand = builder.GetUpdateCommand())
                                using (adapter.InsertCommand = builder.GetInsertCommand())
                                using (adapter.DeleteCommand = builder.GetDeleteCommand())
                                    adapter.Update(dt);
                            }
                        }
                        else
                        {
                            // The table is created from dt after geometry columns have already
                            // been replaced by byte[] columns, so they become BYTEA.
                            CreateTableFromDataTable(conn, dt);
                            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(_Layer.SubstitutedCommandText(), conn))
                            using (NpgsqlCommandBuilder builder = new NpgsqlCommandBuilder())
                            {
                                builder.DataAdapter = adapter;
                                adapter.Update(dt);
                            }
                        }
                    }
                }
                // Accepting changes on the original table, not on the copy, marks them as saved,
                // so the next save sends only new edits. This also runs when dt was null.
                dtt.AcceptChanges();
            }
        }
        /// <summary>
        /// Clears any errors that may have been held.
        /// </summary>
        public void ClearErrors()
        {
            _Error = null;
        }
        /// <summary>
        /// Lazy loads a schema for the DataTable.
        /// </summary>
        /// <returns>The actual schema of the DataTable, containing no rows.</returns>
        public object LoadSchema()
        {
            Layer.SetBaseParameters();
            Layer.SetDefaultParameters();
            string strCmdText = Layer.SubstitutedCommandText();
            DataTable d = new DataTable();
            // An empty command gives back an empty DataTable without contacting the database.
            if (strCmdText.Trim() != string.Empty)
            {
                using (_DataAdapter = new NpgsqlDataAdapter(strCmdText, Layer.MappedConnectionString))
                {
                    _DataAdapter.SelectCommand.CommandTimeout = 600;
                    // Fill with a start record of 0 and a maximum of 0 records loads only the
                    // column schema and no rows.
                    _DataAdapter.Fill(0, 0, d);
                }
                _DataAdapter = null;
            }
            return d;
        }

        /// <summary>
        /// Allows importing routines to ask us if they should stop.
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                if (_Loader == null)
                    return false;
                return _Loader.CancellationPending;
            }
        }
        /// <summary>
        /// Clears any caching that we may be doing.
        /// </summary>
        public void ClearCacheing()
        {
        }
        /// <summary>
        /// Used by the UI save dialog to temporarily hold the connection string, until it has parsed it.
        /// </summary>
        /// <exclude/>
        public string UISaveConnectionString
        {
            get { return _UISaveConnectionString; }
            set { _UISaveConnectionString = value; }
        }
        /// <summary>
        /// Used by the UI save dialog to temporarily hold the command text, until it has parsed it.
        /// </summary>
        /// <exclude/>
        public string UISaveCommandText
        {
            get { return _UISaveCommandText; }
            set { _UISaveCommandText = value; }
        }
        /// <summary>
        /// Creates the specified table in the database in the form DataTable.TableName.
        /// </summary>
        /// <param name="conn">The ADO.NET connection to create this table in.</param>
        /// <param name="dt">THe data table to use to create the table in memory.</param>
        public static void CreateTableFromDataTable(NpgsqlConnection conn, DataTable dt)
        {
            // Create the Table sql.
            StringBuilder sb = GetTableDefinitionSql(dt);
            // Create the table in the database.
            NpgsqlCommand command = new NpgsqlCommand(sb.ToString(), conn);
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// Builds the SQL required to create the table to hold the DataTable.
        /// </summary>
        /// <param name="dt">The DataTable to use as the schema to create the table.</param>
        private static StringBuilder GetTableDefinitionSql(DataTable dt)
        {
            StringBuilder sb = new StringBuilder(@"CREATE TABLE ");
            // The table name and column names are inserted as they stand into the SQL; the column
            // names are quoted but the table name is not, so PostgreSQL folds the table name to
            // lower case.
            sb.Append(dt.TableName);
            sb.Append(@"(");
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn dc = dt.Columns[i];
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append('"');
                sb.Append(dc.ColumnName);
                sb.Append(@""" ");

                if (dc.DataType == typeof(int))
                {
                    sb.Append(@" INT ");
                }
                else if (dc.DataType == typeof(double))
                {
                    // Double maps to DOUBLE PRECISION, which keeps the full precision.
                    sb.Append(@" DOUBLE PRECISION ");
                }
                else if (dc.DataType == typeof(decimal))
                {
                    sb.Append(@" DECIMAL ");
                }
                else if (dc.DataType == typeof(float))
                {
                    sb.Append(@" REAL ");
                }
                else if (typeof(Geometry).IsAssignableFrom(dc.DataType))
                {
                    sb.Append(@" BYTEA ");
                }
                else if (dc.DataType == typeof(string))
                {
                    sb.Append(@" VARCHAR(");
                    // A string column with no limit has MaxLength -1 and becomes VARCHAR(200).
                    if (dc.MaxLength >= 0)
                        sb.Append(dc.MaxLength);
                    else
                        sb.Append(@"200");
                    sb.Append(')');
                }
                else if (dc.DataType == typeof(byte[]))
                {
                    sb.Append(@" BYTEA ");
                    if (dc.MaxLength >= 0)
                    {
                        sb.Append('(');
                        sb.Append(dc.MaxLength);
                        sb.Append(')');
                    }
                }
                else if (dc.DataType == typeof(DateTime))
                {
                    sb.Append(@" TIMESTAMP ");
                }
                else if (dc.DataType == typeof(bool))
                {
                    sb.Append(@" BOOLEAN ");
                }
                else if (dc.DataType == typeof(short))
                {
                    sb.Append(@" SMALLINT ");
                }
                else if (dc.DataType == typeof(byte))
                {
                    // Byte is widened to SMALLINT because PostgreSQL has no one-byte integer type.
                    sb.Append(@" SMALLINT ");
                }
                else
                {
                    // Any CLR type not listed here stops the whole CREATE TABLE.
                    throw new SpatialVUException("Unsupported data type: " + dc.DataType.ToString());
                }
                if (!dc.AllowDBNull)
                {
                    sb.Append(@" NOT NULL ");
                }
                if (dc.AutoIncrement)
                {
                    sb.Append(@" GENERATED BY DEFAULT AS IDENTITY ");
                }
                if (dc.Unique)
                {
                    sb.Append(@" UNIQUE ");
                }
            }
            sb.Append(')');
            return sb;
        }
        /// <summary>
        /// Answers if a table with the name supplied already exists.
        /// </summary>
        /// <param name="name">The name of the table to search for.</param>
        /// <param name="conn">The ADO.NET connection that the table should be found on.</param>
        /// <returns></returns>
        public static bool TableExists(string name, NpgsqlConnection conn)
        {
            NpgsqlCommand command = new NpgsqlCommand(@"SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME=@name OR TABLE_NAME=lower(@name)", conn);
            // INFORMATION_SCHEMA.TABLES is matched on name only, across all schemas, either exactly
            // or against the lower-case form that unquoted names are stored in.
            command.Parameters.AddWithValue("@name", (object)name ?? DBNull.Value);
            using (NpgsqlDataReader reader = command.ExecuteReader())
                return reader.HasRows;
        }
        public static string GetTableName(string sql)
        {
            // Matches only queries of the form "SELECT col FROM name" or "SELECT * FROM name" that
            // start at the beginning of the string. Joins, column lists and quoted names do not
            // match.
            Regex regex = new Regex("^SELECT (?:[A-Za-z0-9_]+|\\*) FROM ([A-Za-z0-9_]+).*$",
                RegexOptions.IgnoreCase);
            Match match = regex.Match(sql);
            // Match never returns null, and Groups.Count is always 2 for this pattern; on a failed
            // match, group 1 is empty, so an empty string is returned rather than null.
            if (match != null)
            {
                if (match.Groups.Count > 1)
                {
                    string retVal = match.Groups[1].Value;
                    retVal = retVal.Replace("SELECT ", string.Empty);
                    // Any schema prefix would be dropped, but the pattern's character class
                    // excludes '.', so the captured name never contains one.
                    if (retVal.Contains("."))
                    {
                        retVal = retVal.Substring(retVal.IndexOf('.') + 1);
                    }
                    retVal = retVal.Replace(" FROM ", string.Empty);
                    return retVal;
                }
            }
            return null;
        }

        public bool CanBrowseData
        {
            get { return true; }
        }
    }
}
