/*
 * Loads a layer's rows from SQL Server into a DataTable and writes edits back to it. StartLoad
 * runs LoadLayer on a BackgroundWorker and raises Loaded when it ends, while Load runs it on the
 * calling thread. Both store any failure in Error instead of throwing. The adapter in use is kept
 * in a shared field so Cancel can abort a running query. With no connection string, Save goes
 * through UIUpdateDatabase, which works out the geometry format from the target table and then
 * either sends row edits through generated parameterized commands or creates the table and
 * bulk-copies converted rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Reflection;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using Microsoft.SqlServer.Types;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Linq;

namespace BrireLix.Spatial.LayerLoaders
{
    public partial class SqlLayerLoader : ILayerLoader
    {
        #region Fields

        /// <summary>
        /// The worker of the load in progress, or null once its completion handler has run; a newer
        /// StartLoad replaces it, and the completion handler uses it to ignore a stale worker.
        /// </summary>
        private BackgroundWorker _busy = null;
        private Layer _layer;
        private EventHandler _loaded;
        private Exception _loadException;
        private long _loadTime = 0;
        /// <summary>
        /// Set while a fill is running, so that Cancel, on another thread, can reach the running
        /// SelectCommand; every fill resets it to null afterwards.
        /// </summary>
        private SqlDataAdapter _loadAdapter;
        /// <summary>
        /// Decides how geometries are typed, converted and declared when saving; UIUpdateDatabase
        /// overwrites it from the target table before building any command.
        /// </summary>
        private SaveGeoType _saveType = SaveGeoType.WKB;
        private string _saveConnectionString = string.Empty;
        private string _saveCommandText = string.Empty;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// This instantiates the Sql file loader
        /// </summary>
        public SqlLayerLoader()
        {
        }

        #endregion Constructors 

        #region Properties

        /// <summary>
        /// This returns the name of this loader
        /// </summary>
        public string Name
        {
            // This name is also built into the error raised when a layer has a load filter script.
            get { return "SQL"; }
        }


        /// <summary>
        /// This property should be set by the owning layer before attempting to load the contents.
        /// </summary>
        public Layer Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        public bool CanSave
        {
            get { return true; }
        }


        /// <summary>
        /// This tests to see if the file represented by this loader is loading in a background thread.
        /// </summary>
        public bool Busy
        {
            get
            {
                // With no worker the loader reports idle, so this is false both before the first
                // StartLoad and after a load has completed.
                if (_busy != null) return _busy.IsBusy;
                return false;
            }
        }



        /// <summary>
        /// This represents an event raised when the background load has completed
        /// </summary>
        public event EventHandler Loaded
        {
            // Handlers are combined into one delegate field, which BackgroundStartLoad invokes
            // with the worker's completion arguments.
            add { _loaded = (EventHandler)Delegate.Combine(_loaded, value); }
            remove { _loaded = (EventHandler)Delegate.Remove(_loaded, value); }
        }

        /// <summary>
        /// Get / set ths Exception that may have been thrown when trying to get the data
        /// </summary>
        public Exception Error
        {
            get { return _loadException; }
            // A null value means the last load or save succeeded; ClearErrors resets it the same
            // way.
            set { _loadException = value; }
        }

        /// <summary>
        /// This returns the number of milliseconds that were required to load the data.
        /// </summary>
        public long ElapsedMilliseconds
        {
            // Stays 0 from StartLoad until a load finishes without throwing, so a failed load
            // leaves it at 0.
            get { return _loadTime; }
        }

        #endregion Properties 

        #region Methods

        /// <summary>
        /// This file loader does not support the projection parameter,
        /// </summary>
        /// <returns>False</returns>
        public bool HasLoadableProjection()
        {
            return false;
        }


        public void RefreshSource()
        {
        }

        /// <summary>
        /// This function starts an asynchronous LoadLayer process
        /// </summary>
        public void StartLoad()
        {
            // Any running load is cancelled first, so that only the newest worker can null _busy
            // and raise Loaded.
            Cancel();
            _loadTime = 0;
            if (_busy != null)
            {
                _busy.Dispose();
            }
            _busy = new BackgroundWorker();
            _busy.WorkerSupportsCancellation = true;
            _busy.DoWork += BackgroundStartLoad;
            _busy.ProgressChanged += BackgroundStartLoad;
            _busy.RunWorkerCompleted += BackgroundStartLoad;
            // The worker passes itself as the argument, and
            // BackgroundStartLoad(RunWorkerCompletedEventArgs) compares the sender with _busy to
            // drop completions from older workers.
            _busy.RunWorkerAsync(_busy);
        }

        private void BackgroundStartLoad(object p, RunWorkerCompletedEventArgs x)
        {
            // A completion from a worker that a later StartLoad has replaced is ignored, so Loaded
            // fires once, for the current load only.
            if (_busy != p) return;
            _busy = null;
            if (_loaded != null)
            {
                _loaded(this, x);
            }
        }

        private void BackgroundStartLoad(object p, ProgressChangedEventArgs x)
        {
            
        }

        /// <summary>
        /// Runs on the worker thread and catches everything, so a failure reaches callers only
        /// through Error after Loaded fires.
        /// </summary>
        private void BackgroundStartLoad(object p, DoWorkEventArgs x)
        {
            try
            {
                LoadLayer(_layer);
                _loadException = null;
            }
            catch (Exception e)
            {
                _loadException = e;
            }
        }

        private DataTable CreateLoadTable()
        {
            return new DataTable();
        }

        private void LoadLayer(Layer layer)
        {
            new BrireLix.Spatial.SqlServer.SqlGeometry();
            Stopwatch timer = Stopwatch.StartNew();
            // A layer with a non-blank load filter script fails here, before any connection is
            // opened.
            if (!string.IsNullOrWhiteSpace(layer.LoadFilterScript))
                throw new SpatialVUException("Load filter scripts are not supported by the " + Name + " loader.");

            string commandText = layer.SubstitutedCommandText();
            // The table name is taken from the unmodified command text, before any row limit is
            // put in front of it.
            string tableName = MatchGetString(commandText);
            if (layer.DynamicLoad)
            {
                // For example, with MaxDynamicRecords of 500 and the text "SELECT * FROM Roads",
                // the query sent is "SET ROWCOUNT 500; SELECT * FROM Roads", so at most 500 rows
                // come back.
                commandText = "SET ROWCOUNT " + layer.MaxDynamicRecords.ToString() + "; " + commandText;
            }

            using (_loadAdapter = new SqlDataAdapter(commandText, MappedConnectionString))
            {
                _loadAdapter.SelectCommand.CommandTimeout = 600;
                // AddWithKey also loads primary key information, which UpdateAdapterCommand and
                // DeleteAdapterCommand need when they build their WHERE clauses.
                _loadAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                DataTable table = CreateLoadTable();
                _loadAdapter.Fill(table);
                // The name set here is what UIUpdateDatabase later uses as the save target.
                table.TableName = tableName;
                layer.Data = table;
            }
            _loadAdapter = null;
            // Only reached when the fill succeeds, because an exception skips this assignment.
            _loadTime = timer.ElapsedMilliseconds;
        }

        public void Load()
        {
            try
            {
                LoadLayer(_layer);
                _loadException = null;
            }
            catch (Exception e)
            {
                _loadException = e;
            }
        }

        private string MatchGetString(string commandText)
        {
            // Takes the identifier after the first "from", allowing word characters, dots and
            // brackets. For example "select a, b FROM [dbo].[Roads] where x = 1" yields
            // "[dbo].[Roads]".
            var regex = new Regex(@"\bfrom\s+([\w\.\[\]]+)", RegexOptions.IgnoreCase);
            Match match = regex.Match(commandText);
            if (match != null && match.Groups.Count > 1)
                return match.Groups[1].Value;
            return null;
        }

        public void Cancel()
        {
            if (_busy == null) return;
            // A local copy is read because the loading thread can set _loadAdapter to null between
            // the check and the call.
            var loadAdapter = _loadAdapter;
            if (loadAdapter != null && loadAdapter.SelectCommand != null)
            {
                // Aborts the SQL command itself, because the worker does not poll its cancellation
                // flag while Fill runs.
                loadAdapter.SelectCommand.Cancel();
            }
            _busy.CancelAsync();
        }


        public void Save(string connectionString, FieldList fields, string saveCmdText)
        {
            _loadException = null;
            try
            {
                // Throws inside the try, so a layer without a DataTable is reported only through
                // Error.
                if (!(_layer.Data is DataTable)) throw new SpatialVUException("No Layer Data exists to save.");
                // A blank connection string saves back to the layer's own source; any other value
                // is passed on, with the fields and command text, to SaveLayer.
                if (string.IsNullOrWhiteSpace(connectionString))
                    UIUpdateDatabase();
                else
                    SaveLayer(connectionString, fields, saveCmdText);
            }
            catch (Exception e)
            {
                _loadException = e;
            }
        }

        public FieldList GetFieldList()
        {
            FieldList fl;
            try
            {
                using (var connection = new SqlConnection(UISaveConnectionString))
                {
                    fl = new FieldList { AllowEdit = true, AllowRemove = true };
                    // UISaveCommandText is treated as a table name, and blank text returns null
                    // before any query runs.
                    if (UISaveCommandText.Trim() == string.Empty) return null;
                    var saveCommandText = "select * from " + UISaveCommandText;
                    var schemaTable = new DataTable();
                    using (_loadAdapter = new SqlDataAdapter(saveCommandText, connection))
                    {
                        // Reads at most one row, because only the column names and types are
                        // needed to build the field list.
                        _loadAdapter.Fill(0, 1, schemaTable);
                    }
                    _loadAdapter = null;
                    
                    foreach (DataColumn c in schemaTable.Columns)
                    {
                        // Each target column is matched by default to the source column of the
                        // same name, written as source.[name], and only the source side can be
                        // edited.
                        fl.Add(new Field { TargetField = c.ColumnName, Type = c.DataType, SourceDefault = "source.[" + c.ColumnName + "]", TargetEditable = false, SourceEditable = true });
                    }
                    connection.Close();
                    return fl;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a bad connection string or a missing table, produces null,
                // the same as blank command text.
                fl = null;
            }
            return fl;
        }

        private static string QuoteIdentifier(string p)
        {
            // Existing brackets are removed first so that names are never double-bracketed. For
            // example "dbo.[Roads]" becomes "dbo.Roads", then "[dbo].[Roads]".
            p = p.Replace("[", string.Empty);
            p = p.Replace("]", string.Empty);
            string[] nameParts = p.Split('.');
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < nameParts.Length; i++)
            {
                if (result.Length > 0) result.Append('.');
                result.Append('[');
                result.Append(nameParts[i]);
                result.Append(']');
            }
            return result.ToString();
        }

        /// <summary>
        /// create a table to save data to; 
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="schemaTable"></param>
        private void CreateTable(SqlConnection connection, DataTable schemaTable, IList<string> primaryKeys, IList<int> geometryColumns)
        {
            var sb = new StringBuilder("CREATE TABLE ");
            // The table name is used exactly as stored, with no extra quoting, so it must already
            // be a valid, bracketed name.
            sb.Append(schemaTable.TableName);
            sb.Append(" (");
            for (int i = 0; i < schemaTable.Columns.Count; i++)
            {  // sort out each column definition:
                DataColumn c = schemaTable.Columns[i];
                if (i > 0) sb.Append(',');
                sb.Append(QuoteIdentifier(c.ColumnName));
                // Columns are matched as geometry by ordinal, so the indexes passed in must refer
                // to this same table's column order.
                if (geometryColumns.Contains(i))
                {
                    switch (SaveType)
                    {
                        case SaveGeoType.WKT:
                            sb.Append(@" VARCHAR(MAX)");
                            break;
                        case SaveGeoType.WKB:
                            sb.Append(@" VARBINARY(MAX)");
                            break;
                        case SaveGeoType.SpatialBase:
                            // SpatialBase geometries are stored as binary with the SRID, the same
                            // column type as WKB.
                            sb.Append(@" VARBINARY (MAX)");
                            break;
                        case SaveGeoType.SQLServer:
                            sb.Append(@" geometry");
                            break;
                        default:
                            break;
                    }
                }
                else if (c.DataType == typeof(int))
                {
                    sb.Append(@" INT");
                }
                else if (c.DataType == typeof(long))
                {
                    sb.Append(@" BIGINT");
                }
                else if (c.DataType == typeof(double))
                {
                    sb.Append(@" FLOAT");
                }
                else if (c.DataType == typeof(decimal))
                {
                    sb.Append(@" DECIMAL");
                }
                else if (c.DataType == typeof(float))
                {
                    sb.Append(@" REAL");
                }
                else if (typeof(Geometry).IsAssignableFrom(c.DataType))
                {
                    // geometry columns outside the geometry list get no type
                }
                else if (c.DataType == typeof(string))
                {
                    sb.Append(@" NVARCHAR (");
                    // A MaxLength of -1, meaning unlimited, becomes NVARCHAR (max); a MaxLength of
                    // 50 becomes NVARCHAR (50).
                    if (c.MaxLength >= 0)
                        sb.Append(c.MaxLength);
                    else
                        sb.Append(@"max");
                    sb.Append(')');
                }
                else if (c.DataType == typeof(byte[]))
                {
                    sb.Append(@" VARBINARY (");
                    if (c.MaxLength >= 0)
                        sb.Append(c.MaxLength);
                    else
                        sb.Append(@"max");
                    sb.Append(')');
                }
                else if (c.DataType == typeof(DateTime))
                {
                    sb.Append(@" DATETIME");
                }
                else if (c.DataType == typeof(bool))
                {
                    sb.Append(@" BIT");
                }
                else if (c.DataType == typeof(short))
                {
                    sb.Append(@" SMALLINT");
                }
                else if (c.DataType == typeof(byte))
                {
                    sb.Append(@" TINYINT");
                }
                else
                {
                    // Any column type not handled above stops the whole table creation before any
                    // SQL is sent.
                    throw new SpatialVUException(@"unable to save this table because of the data type " + c.DataType.ToString());
                }

                // Key columns are always declared NOT NULL. Other columns are written as NULL only
                // when nullable and otherwise get no nullability keyword.
                if (primaryKeys.Contains(c.ColumnName))
                {
                    sb.Append(@" NOT NULL");
                }
                else if (c.AllowDBNull)
                    sb.Append(@" NULL");

                if (c.AutoIncrement)
                    sb.Append(@" IDENTITY (1, 1)");

                // A unique column becomes an inline primary key only when no composite key list is
                // given; UIUpdateDatabase always passes an empty list, so only this path applies
                // there.
                if (c.Unique && primaryKeys.Count == 0)
                    sb.Append(@" PRIMARY KEY");
            }
            if (primaryKeys.Count > 0)
            {
                sb.Append(@" , PRIMARY KEY CLUSTERED ( ");
                                
                for (int i = 0; i < primaryKeys.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    sb.Append(primaryKeys[i]);
                }
                sb.Append(')');
            }
            sb.Append(')');
            var sql = new SqlCommand(sb.ToString(), connection);
            sql.ExecuteNonQuery();
        }

        public SaveGeoType SaveType
        {
            get { return _saveType; }
            set { _saveType = value; }
        }

        /// <summary>
        /// Gives the .NET type of the staging columns that hold converted geometries before bulk
        /// copy, and must match the column types CreateTable declares for each SaveType.
        /// </summary>
        private Type GetGeometryType()
        {
            switch (SaveType)
            {
                case SaveGeoType.SpatialBase:
                    return typeof(byte[]);
                case SaveGeoType.SQLServer:
                    return typeof(SqlGeometry);
                case SaveGeoType.WKB:
                    return typeof(byte[]);
                case SaveGeoType.WKT:
                    return typeof(string);
                default:
                    return null;
            }
        }

        private object getGeometryParameter(Geometry g)
        {
            switch (SaveType)
            {
                case SaveGeoType.SpatialBase:
                    // Produces the same binary with the SRID as the WKB case.
                    return g.AsBinaryWithSRID().Buffer;
                case SaveGeoType.SQLServer:
                    // Geometry codes above GeometryCollection are rejected because this format
                    // accepts only the basic geometry types.
                    if (g.GeometryCode > GeometryType.GeometryCollection) throw new SpatialVUException(@"Sqlserver layers only support basic types, use spatial base instead or simplify the geometries before saving.");
                    // Converts through WKB while carrying the geometry's SRID across separately.
                    return SqlGeometry.STGeomFromWKB(g.AsBinary(), g.SRID);
                case SaveGeoType.WKB:
                    return g.AsBinaryWithSRID().Buffer;
                case SaveGeoType.WKT:
                    return g.ToString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// This method saves the layer that this object references.
        /// </summary>
        private void UIUpdateDatabase()
        {
            if (_layer == null) return;

            // If there is no layer or no DataTable, nothing is saved and no error is raised.
            var table = _layer.Data as DataTable;
            if (table == null) return;


            // open an adapter if we can:
            using (var connection = new SqlConnection(_layer.MappedConnectionString))
            {
                connection.Open();
                // Without a table name, one is parsed from the layer's command text and bracketed,
                // so "from dbo.Roads" gives "[dbo].[Roads]".
                if (table.TableName == string.Empty || table.TableName == null) // try to figure out the table name:
                {
                    table.TableName = MatchGetString(_layer.CommandText);
                    if (table.TableName == null) throw new SpatialVUException("No table name specified");
                    table.TableName = QuoteIdentifier(table.TableName);
                }

                // find all the spatial columns:
                var spatialColumns = new List<DataColumn>();
                foreach (DataColumn field in table.Columns)
                {
                    if (typeof(Geometry).IsAssignableFrom(field.DataType))
                    {
                        spatialColumns.Add(field);
                    }
                }
                // Reads the target table's columns with no rows, so their types can show how
                // geometries are stored there.
                var schemaTable = GetTable(connection, table.TableName);
                // Reset to None so that, if no geometry column exists in the target, the generated
                // commands leave geometry columns out.
                SaveType = SaveGeoType.None;
                foreach (DataColumn c in table.Columns)
                {
                    // The first layer geometry column that also exists in the target decides the
                    // format for every geometry column. For example, a target column read as
                    // byte[] selects WKB.
                    if (typeof(Geometry).IsAssignableFrom(c.DataType) && schemaTable.Columns.Contains(c.ColumnName))
                    {
                        Type pt = schemaTable.Columns[c.ColumnName].DataType;
                        if (pt == typeof(byte[]))
                        {
                            SaveType = SaveGeoType.WKB;
                            break;
                        }
                        if (pt == typeof(Geometry))
                        {
                            SaveType = SaveGeoType.SpatialBase;
                            break;
                        }
                        if (pt == typeof(SqlGeometry))
                        {
                            SaveType = SaveGeoType.SQLServer;
                            break;
                        }
                        if (pt == typeof(string))
                        {
                            SaveType = SaveGeoType.WKT;
                            break;
                        }
                        // A target column of any other type stops the save before any rows are
                        // written.
                        throw new SpatialVUException("unexpected geometry column type " + c.ColumnName);
                    }
                }

                if (TableExists(table.TableName, connection))
                {  // pull in the entire source, use the row update method, and update and insert as needed

                    // The adapter's select text is never run here; it exists only so Update can be
                    // given the hand-built insert, update and delete commands.
                    using (var adapter = new SqlDataAdapter(_layer.SubstitutedCommandText(), connection))
                    {
                        // set up insert, update, and delete commands
                        // the insert and update commands should know what to do with geometry type arguments:
                        adapter.RowUpdating += UpdateAdapterRowUpdating;

                        adapter.InsertCommand = InsertAdapterCommand(table);
                        adapter.InsertCommand.Connection = connection;

                        adapter.UpdateCommand = UpdateAdapterCommand(table);
                        adapter.UpdateCommand.Connection = connection;

                        adapter.DeleteCommand = DeleteAdapterCommand(table);
                        adapter.DeleteCommand.Connection = connection;

                        // Deletes run first, then updates, then inserts, so a row deleted and
                        // re-added with the same key is removed before it is inserted again.
                        foreach (DataViewRowState state in new[] { DataViewRowState.Deleted, DataViewRowState.ModifiedCurrent, DataViewRowState.Added })
                        {
                            // Select with a row state filter returns only rows in that state, so
                            // unchanged rows are never sent.
                            DataRow[] rows = table.Select(string.Empty, string.Empty, state);
                            if (rows == null || rows.Length == 0) continue;
                            adapter.Update(rows);
                        }
                    }
                }
                else
                {   // create the table and then insert rows into it.
                    // Clone and Merge give a separate copy of the schema and rows, so the geometry
                    // columns can be swapped without changing the layer's own table.
                    var sql = table.Clone();
                    sql.Merge(table);
                    // The table is created from the copy before any staging columns are added, so
                    // geometry ordinals still point at the original geometry columns.
                    CreateTable(connection, sql, new string[0], spatialColumns.Select(c => c.Ordinal).ToList());
                    // if we have geometry columns we need to convert them to a connection type:
                    var targetGeometryColumns = new List<DataColumn>();
                    foreach (DataColumn gc in spatialColumns)
                    {
                        // A staging column is added for each geometry column, typed by the save
                        // format, for example "_geo_3" for the geometry column at ordinal 3.
                        DataColumn column = sql.Columns.Add(@"_geo_" + gc.Ordinal.ToString(), GetGeometryType());
                        targetGeometryColumns.Add(column);
                    }


                    _layer.InputTransform.Result.Inverse();
                    foreach (DataRow r in sql.Rows)
                    {
                        // Deleted rows are skipped, because reading their current values would
                        // throw.
                        if (r.RowState == DataRowState.Deleted) continue;
                        for (int i = 0; i < spatialColumns.Count; i++)
                        {
                            Geometry g = r[spatialColumns[i].ColumnName] as Geometry;
                            // Each geometry is converted from scene coordinates to the layer's
                            // source coordinates before it is encoded.
                            g = _layer.FromSceneToLayerSource(g);
                            r[targetGeometryColumns[i]] = getGeometryParameter(g);
                        }
                    }

                    for (int i = 0; i < spatialColumns.Count; i++)
                    {
                        sql.Columns.Remove(spatialColumns[i].ColumnName);
                        // After the original geometry column is removed, the staging column takes
                        // its name, so the bulk copy columns match the created table's names.
                        targetGeometryColumns[i].ColumnName = spatialColumns[i].ColumnName;
                    }

                    var saveCommand = new SqlBulkCopy(connection);
                    // The bulk copy target is bracketed part by part, the same way as the table
                    // name used in other statements.
                    saveCommand.DestinationTableName = QuoteIdentifier(sql.TableName);
                    saveCommand.WriteToServer(sql);
                }

                // accept all changes:
                table.AcceptChanges();
            }
        }

        /// <summary>
        /// Runs before each row is sent. It replaces the raw geometry in each geometry parameter
        /// with the converted and encoded value, because the parameters only bind source columns by
        /// name.
        /// </summary>
        void UpdateAdapterRowUpdating(object sender, SqlRowUpdatingEventArgs e)
        {
            // Deletes are skipped because the delete command binds only key columns.
            if (e.StatementType != StatementType.Delete)
            {
                foreach (DataColumn c in e.Row.Table.Columns)
                {
                    if (e.Row[c] is Geometry && e.Command.Parameters.Contains(QuoteName(c.ColumnName)))
                    {
                        var g = e.Row[c] as Geometry;
                        g = _layer.FromSceneToLayerSource(g);
                        // The parameter is found by QuoteName of the column, so it must use the
                        // same naming as the command builders. For example column "Road Shape"
                        // maps to "@Road_Shape".
                        e.Command.Parameters[QuoteName(c.ColumnName)].Value = getGeometryParameter(g);
                    }
                }
            }
        }

        SqlCommand InsertAdapterCommand(DataTable table)
        {
            // figure out primary key: - get columns
            var sql = new StringBuilder(@"INSERT INTO ");
            sql.Append(QuoteIdentifier(table.TableName));
            sql.Append(@" (");

            // generate the name, value pairs for the insert command:
            DataColumn id = null;
            int j = 0;
            foreach (DataColumn c in table.Columns)
            {

                // The identity column is left out of the insert and remembered, so its value
                // generated by the server can be read back.
                if (c.AutoIncrement)
                {
                    id = c;
                    continue;
                }
                if (c.ReadOnly) continue;
                if (c.DataType == typeof(Geometry) && SaveType == SaveGeoType.None) continue;
                if (j > 0) sql.Append(@", ");
                sql.Append(QuoteIdentifier(c.ColumnName));
                j++;
            }

            sql.Append(@") VALUES (");
            j = 0;
            // This loop and the parameter loop below must skip exactly the same columns as the
            // name list, or the names, values and parameters fall out of step.
            foreach (DataColumn c in table.Columns)
            {
                if (c.AutoIncrement) continue;
                if (c.ReadOnly) continue;
                if (c.DataType == typeof(Geometry) && SaveType == SaveGeoType.None) continue;
                if (j > 0) sql.Append(@", ");
                sql.Append(QuoteName(c.ColumnName));
                j++;
            }
            sql.Append(@")");
            if (id != null)
            {
                sql.Append(@";SELECT ");
                sql.Append(QuoteName(id.ColumnName));
                sql.Append(@" = CAST(SCOPE_IDENTITY() AS INT)");
            }

            var result = new SqlCommand(sql.ToString());
            foreach (DataColumn c in table.Columns)
            {
                if (c.AutoIncrement) continue;
                if (c.ReadOnly) continue;
                if (c.DataType == typeof(Geometry) && SaveType == SaveGeoType.None) continue;
                result.Parameters.Add(new SqlParameter(QuoteName(c.ColumnName), GetSqlType(c.DataType)) 
                { 
                    SourceColumn = c.ColumnName, 
                    Direction = ParameterDirection.Input 
                });
            }
            if (id != null)
            {
                // An output parameter bound to the identity column lets the adapter write the new
                // key back into the inserted DataRow.
                result.Parameters.Add(new SqlParameter(QuoteName(id.ColumnName), GetSqlType(id.DataType)) 
                { 
                    SourceColumn = id.ColumnName, 
                    Direction = ParameterDirection.Output 
                });
            }
            return result;
        }

        SqlCommand UpdateAdapterCommand(DataTable table)
        {
            // figure out primary key: - get columns
            var sql = new StringBuilder(@"UPDATE ");
            sql.Append(QuoteIdentifier(table.TableName));
            sql.Append(@" SET ");

            var primaryKeys = new List<DataColumn>(table.PrimaryKey);
            // Without primary key information on the loaded table, no row can be targeted, so the
            // save fails here.
            if (primaryKeys.Count == 0)
                throw new SpatialVUException("unable to save data to table with no primary key");

            // generate the name, value pairs for the update command:
            int j = 0;
            foreach (DataColumn c in table.Columns)
            {
                if (primaryKeys.Contains(c)) continue;
                if (c.ReadOnly) continue;
                if (c.DataType == typeof(Geometry) && SaveType == SaveGeoType.None) continue;

                if (j > 0) sql.Append(@", ");
                sql.Append(QuoteIdentifier(c.ColumnName));
                sql.Append(@" = ");
                sql.Append(QuoteName(c.ColumnName));
                j++;
            }
            sql.Append(@" WHERE ");
            j = 0;
            foreach (DataColumn c in primaryKeys)
            {
                if (j > 0) sql.Append(@" and ");
                sql.Append(QuoteIdentifier(c.ColumnName));
                sql.Append(@" = ");
                sql.Append(QuoteName(c.ColumnName));
                j++;
            }

            var result = new SqlCommand(sql.ToString());
            foreach (DataColumn c in table.Columns)
            {
                // Key columns get a parameter even when read-only, because the WHERE clause needs
                // them; other read-only columns get none.
                if (primaryKeys.Contains(c) || !c.ReadOnly)
                {
                    if (c.DataType == typeof(Geometry) && SaveType == SaveGeoType.None) continue;
                    result.Parameters.Add(new SqlParameter(QuoteName(c.ColumnName), GetSqlType(c.DataType)) 
                    { 
                        SourceColumn = c.ColumnName, 
                        Direction = ParameterDirection.Input 
                    });
                }
            }
            return result;
        }

        SqlCommand DeleteAdapterCommand(DataTable table)
        {
            // figure out primary key: - get columns
            var sql = new StringBuilder(@"DELETE ");
            sql.Append(QuoteIdentifier(table.TableName));
            sql.Append(@" WHERE ");

            var primaryKeys = new List<DataColumn>(table.PrimaryKey);
            if (primaryKeys.Count == 0)
                throw new SpatialVUException("unable to save data to table with no primary key");

            // generate the name, value pairs for the delete command:
            int j = 0;
            foreach (DataColumn c in primaryKeys)
            {
                if (j > 0) sql.Append(@" and ");
                sql.Append(QuoteIdentifier(c.ColumnName));
                sql.Append(@" = ");
                sql.Append(QuoteName(c.ColumnName));
                j++;
            }

            var result = new SqlCommand(sql.ToString());
            foreach (var c in primaryKeys)
            {
                result.Parameters.Add(new SqlParameter(QuoteName(c.ColumnName), GetSqlType(c.DataType)) 
                { 
                    SourceColumn = c.ColumnName, 
                    Direction = ParameterDirection.Input 
                });
            }
            return result;
        }

        /// <summary>
        /// Maps a column's .NET type to the parameter type. Geometry follows the current SaveType,
        /// and any type not listed throws.
        /// </summary>
        private SqlDbType GetSqlType(Type type)
        {
            if (type == typeof(int)) return SqlDbType.Int;
            if (type == typeof(short)) return SqlDbType.SmallInt;
            if (type == typeof(byte)) return SqlDbType.TinyInt;
            if (type == typeof(long)) return SqlDbType.BigInt;
            if (type == typeof(string)) return SqlDbType.NVarChar;
            if (type == typeof(byte[])) return SqlDbType.VarBinary;
            if (type == typeof(double)) return SqlDbType.Float;
            if (type == typeof(float)) return SqlDbType.Real;
            if (type == typeof(decimal)) return SqlDbType.Decimal;
            if (type == typeof(DateTime)) return SqlDbType.DateTime;
            if (type == typeof(bool)) return SqlDbType.Bit;
            if (type == typeof(Geometry))
            {
                switch (SaveType)
                {
                    case SaveGeoType.SpatialBase:
                        return SqlDbType.Udt;
                    case SaveGeoType.SQLServer:
                        return SqlDbType.Udt;
                    case SaveGeoType.WKB:
                        return SqlDbType.VarBinary;
                    case SaveGeoType.WKT:
                        // WKT is sent as VARCHAR text, while CreateTable declares these columns
                        // VARCHAR(MAX).
                        return SqlDbType.VarChar;
                    default:
                        throw new SpatialVUException(@"Unhandled save type");
                }
            }
            throw new SpatialVUException("Unsupported database save type.");
        }

        private string QuoteName(string p)
        {
            // Brackets are removed and spaces become underscores, so "[Road Name]" becomes
            // "@Road_Name", a valid parameter name.
            p = p.Replace("[", string.Empty);
            p = p.Replace("]", string.Empty);
            p = p.Replace(' ', '_');
            return @"@" + p;
        }

        private static bool TableExists(string p, SqlConnection x)
        {
            bool result = false;
            // Counts rows in INFORMATION_SCHEMA.TABLES whose object id equals that of the given
            // name after QuoteIdentifier; any count above zero means the table exists.
            var command = new SqlCommand("Select Count(*) From INFORMATION_SCHEMA.TABLES Where OBJECT_ID(QUOTENAME(TABLE_SCHEMA) + '.' + QUOTENAME(TABLE_NAME)) = OBJECT_ID(@tableName)", x);
            command.Parameters.AddWithValue("@tableName", QuoteIdentifier(p));
            int count = Convert.ToInt32(command.ExecuteScalar());
            if (count > 0)
                result = true;
            return result;
        }


        public void ClearErrors()
        {
            _loadException = null;
        }

        public object LoadSchema()
        {
            // Base and default parameters are set first, so parameter markers in the command text
            // are substituted before the query runs.
            _layer.SetBaseParameters();
            _layer.SetDefaultParameters();
            string txt1 = _layer.SubstitutedCommandText();
            var table = new DataTable();
            // With blank command text, an empty table is returned without opening a connection.
            if (txt1.Trim() != string.Empty)
            {
                // FMTONLY makes the server return only column metadata, and Fill(0, 0) asks for no
                // rows, so the returned table holds only the schema.
                txt1 = "SET FMTONLY ON; " + txt1;
                using (_loadAdapter = new SqlDataAdapter(txt1, MappedConnectionString))
                {
                    this._loadAdapter.SelectCommand.CommandTimeout = 600;
                    this._loadAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                    this._loadAdapter.Fill(0, 0, table);
                }
                _loadAdapter = null;
            }
            return table;
        }

        private DataTable GetTable(SqlConnection connection, string name)
        {
            var result = new DataTable();
            // The condition 1 = 0 matches no rows, so only the column and key schema is read.
            var query = @"select * from " + QuoteIdentifier(name) + @" where 1 = 0";
            using (_loadAdapter = new SqlDataAdapter(query, connection))
            {
                this._loadAdapter.SelectCommand.CommandTimeout = 600;
                this._loadAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                this._loadAdapter.Fill(0, 0, result);
            }
            _loadAdapter = null;
            return result;
        }


        public bool IsCancellationPending
        {
            get { 
                // Reports the cancellation flag of the current worker, and false when no load is
                // running.
                if (_busy != null) return _busy.CancellationPending;
                return false;
            }
        }

        public void ClearCacheing()
        {
        }

        /// <summary>
        /// This returns the mapped connection string of the layer
        /// </summary>
        private string MappedConnectionString
        {
            get
            {
                
                // Reads the connection string from the Layer property, so Layer must be set before
                // any load or schema call.
                return Layer.MappedConnectionString;
            }
        }


        /// <summary>
        /// Chooses how geometries are stored: WKB as binary, WKT as text, SQLServer as native
        /// geometry, SpatialBase as binary with the SRID. None leaves geometry columns out of the
        /// insert and update commands.
        /// </summary>
        public enum SaveGeoType
        {
            WKB,
            WKT,
            SQLServer,
            SpatialBase,
            None
        }

        #endregion
        #region IUISave Members

        /// <summary>
        /// The connection that GetFieldList opens to read the target table's columns.
        /// </summary>
        public string UISaveConnectionString
        {
            get
            {
                return _saveConnectionString;
            }
            set
            {
                _saveConnectionString = value;
            }
        }

        /// <summary>
        /// Read by GetFieldList as a bare table name after "select * from ", not as a full query.
        /// </summary>
        public string UISaveCommandText
        {
            get
            {
                return _saveCommandText;
            }
            set
            {
                _saveCommandText = value;
            }
        }
        #endregion

        #region IUIBrowseable Members

        public bool CanBrowseData
        {
            get { return true; }
        }

        #endregion
    }
}
