using System;
using BrireLix.Spatial;
using System.Data;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;

using SqlError = Microsoft.Data.SqlClient.SqlError;
using SqlDataAdapter = Microsoft.Data.SqlClient.SqlDataAdapter;
using SqlCommand = Microsoft.Data.SqlClient.SqlCommand;
using SqlConnection = Microsoft.Data.SqlClient.SqlConnection;
using SqlException = Microsoft.Data.SqlClient.SqlException;
using SqlBulkCopy = Microsoft.Data.SqlClient.SqlBulkCopy;
using SqlGeometry = Microsoft.SqlServer.Types.SqlGeometry;
using SqlParameter = Microsoft.Data.SqlClient.SqlParameter;
namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Layer loader used to load SQL writing.  To load data, use the Microsoft.Data.SqlClient.SqlDataAdapter.
    /// </summary>
    public partial class SqlLayerLoader : ILayerLoader
    {
        #region SaveGeoType enum
        /// <summary>
        /// Enumeration of avialable save types.  Defined in order of preference starting from the order entries are encountered in the data table.
        /// </summary>
        public enum SaveGeoType
        {
            /// <summary>
            /// The save should use common Well known binary
            /// </summary>
            WKB,
            /// <summary>
            /// The save should use common Well known text
            /// </summary>
            WKT,
            /// <summary>
            /// THe save should use the SqlServer.SqlGeometry.  This only works on Microsoft SQLServer
            /// </summary>
            SQLServer,
            /// <summary>
            /// The save should use the internal Spatial Base field.
            /// </summary>
            SpatialBase,
            /// <summary>
            /// No saving is supported for the specified type.
            /// </summary>
            None
        }
        #endregion

        private BackgroundWorker workerThread;      // background load
        private Layer layer;
        private EventHandler loaded;        // event to run when the background load is complete
        private Exception error;            // exception from load
        private long elapsed = 0;           // amount of time in ms used for loading
        private SqlDataAdapter ada = null;  // reference to the sqldataadapter.
        private readonly object loadLock = new object();    // lets only one worker load at a time

        // These fields are used for savings
        private SaveGeoType saveType;   // saving defined type

        /// <summary>
        /// Creates an Sql layer loader.
        /// </summary>
        public SqlLayerLoader()
        {
        }



        #region Required implimentation
        /// <summary>
        /// Returns the name of the Layer Loader
        /// </summary>
        public string Name
        {
            get { return "Microsoft SQL Server"; }
        }
        /// <summary>
        /// Sets the layer to be used to load and save the data.
        /// </summary>
        public Layer Layer
        {
            get { return layer; }
            set { layer = value; }
        }
        /// <summary>
        /// Returns true if the reader supports savings.
        /// </summary>
        public bool CanSave { get { return true; } }

        #endregion

        #region Not required.  Casting not supported currently
        /// <summary>
        /// Returns true if the layerloader requires casting either by SRID or ProjectionDefinition.
        /// </summary>
        /// <returns></returns>
        public bool HasLoadableProjection()
        {
            return false;
        }

        /// <summary>
        /// Flags the source data to be refreshed.  This should be called whenever parameters change.
        /// </summary>
        public void RefreshSource()
        {
        }

        #endregion

        #region Load layer data
        /// <summary>
        /// Starts the background load of the file.  Notification is made through the Loaded event.
        /// </summary>
        public void StartLoad()
        {
            // Any running load is stopped first so two workers never fill the layer at once; this
            // also cancels the select command of the earlier worker.
            Cancel();
            elapsed = 0;

            if (workerThread != null)
                workerThread.Dispose();

            workerThread = new BackgroundWorker();
            workerThread.WorkerSupportsCancellation = true;
            workerThread.DoWork += new DoWorkEventHandler(workerThread_DoWork);
            workerThread.ProgressChanged += new ProgressChangedEventHandler(workerThread_DoWork);
            workerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerThread_DoWork);
            workerThread.RunWorkerAsync(workerThread);

        }
        private void workerThread_DoWork(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker lb = sender as BackgroundWorker;
            // A completion from a worker that has since been replaced is ignored, so a stale load
            // never raises Loaded.
            if (lb != workerThread)
                return; // created by another thread
            // Cleared before raising Loaded so Busy already reports false inside the handlers.
            workerThread = null;

            // Raised for both success and failure; handlers check Error to tell them apart.
            if (loaded != null)
                loaded(this, e);
        }
        private void workerThread_DoWork(object sender, ProgressChangedEventArgs e)
        {
            // do nothing.  We don't have progress currently
        }
        private void workerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Loads run one at a time; a worker cancelled before its turn leaves the layer alone.
            lock (loadLock)
            {
                if (((BackgroundWorker)sender).CancellationPending)
                    return;
                try
                {
                    // Exceptions are kept in error rather than rethrown, because a throw here would be
                    // lost on the worker thread.
                    Load(layer);
                    error = null;
                }
                catch (Exception er)
                {
                    error = er;
                }
            }
        }




        /// <summary>
        /// Returns whether the Layer loader is currently loading.
        /// </summary>
        public bool Busy
        {
            get { return workerThread == null ? false : workerThread.IsBusy; }
        }


        /// <summary>
        /// Event called when the background load is complete.  This is NOT called if the loading is canceled.
        /// </summary>
        /// <remarks>Also raised when there is a background thread exception.</remarks>
        public event EventHandler Loaded
        {
            // Lock-free subscribe: the delegate is combined and swapped only if no other thread
            // changed loaded in between; otherwise the loop retries with the new value.
            add
            {
                EventHandler original;
                EventHandler lastOriginal;
                do
                {
                    original = loaded;
                    EventHandler combination = (EventHandler)System.Delegate.Combine(original, value);
                    lastOriginal = System.Threading.Interlocked.CompareExchange<EventHandler>(ref loaded, combination, original);
                } while ((object)lastOriginal != (object)original);
            }

            // Same compare-and-swap retry as add, so concurrent unsubscribes never lose a handler.
            remove
            {
                EventHandler original;
                EventHandler lastOriginal;
                do
                {
                    original = loaded;
                    EventHandler combination = (EventHandler)System.Delegate.Remove(original, value);
                    lastOriginal = System.Threading.Interlocked.CompareExchange<EventHandler>(ref loaded, combination, original);
                } while ((object)lastOriginal != (object)original);
            }
        }


        /// <summary>
        /// Cancels an in-process load.
        /// </summary>
        /// <remarks>This will return immediatly.  The Loaded event is not raised</remarks>
        public void Cancel()
        {
            if (workerThread == null)
                return;

            // try to cancel the load
            SqlDataAdapter lda = ada;
            if (lda != null)
                if (lda.SelectCommand != null)
                    lda.SelectCommand.Cancel();
            // CancelAsync only sets the pending flag, which the DoWork handler checks before it
            // starts loading; a running load is stopped by cancelling the select command above.
            workerThread.CancelAsync();
        }

        /// <summary>
        /// Gets the exception thrown by the file loading.  Also raised with a error through the loaded event.
        /// </summary>
        public Exception Error
        {
            get { return error; }
            set { error = value; }
        }
        /// <summary>
        /// Gets the time used to complete the load.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get { return elapsed; }
        }
        // create a new datatable to be loaded from the database.  It will load the same fields and types as the database returns.
        private DataTable CreateTable()
        {
            return new DataTable();
        }


        private String Connect
        {
            get { return layer.MappedConnectionString; }
        }

        /// <summary>
        /// Method to load the source reader the Layer.
        /// </summary>
        /// <param name="aLayer">Layer to load the data into</param>
        private void Load(Layer aLayer)
        {
            // Creates a SqlGeometry before any query runs, so the type is touched before the
            // adapter fills the table.
            new SqlServer.SqlGeometry();
            Stopwatch stopwatch = Stopwatch.StartNew();	// create a stop watch to calculate the elapsed time

            // In-process filter scripts are rejected up front; row selection must be done in the
            // SQL WHERE clause.
            if (!String.IsNullOrWhiteSpace(aLayer.LoadFilterScript))
                throw new SpatialVUException("Sql Layer Loader: In-process filter not supported for layer '" + Name + "'.  This new version store the geometry column in binary format so advanced filtering is no longer supported.  You should use the SQL Where condition to select the rows to be loaded.");

            string cmdtext = aLayer.SubstitutedCommandText();
            // The table name is taken from the command text before it is wrapped for dynamic
            // loading, so the regex sees the caller's own FROM clause.
            string tablename = GetTableName(cmdtext);

            // Dynamic loads cap the row count at MaxDynamicRecords.
            if (aLayer.DynamicLoad)
                cmdtext = "SELECT TOP " + aLayer.MaxDynamicRecords.ToString() + " * FROM (" + cmdtext + ") AS DynamicLoad";

            // ada is held in a field so Cancel can reach the select command while Fill runs.
            using (ada = new SqlDataAdapter(cmdtext, Connect))
            {
                // Timeout in seconds, so a query may run up to 10 minutes.
                ada.SelectCommand.CommandTimeout = 600;
                // AddWithKey brings the primary key into the table; SQLUpdate and SQLDelete need
                // that key to save edits.
                ada.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                DataTable dt = CreateTable();
                ada.Fill(dt);

                // May be null when no FROM clause matched; SaveLocal then derives the name again
                // from the command text.
                dt.TableName = tablename;
                aLayer.Data = dt;
            }
            ada = null;

            // Only set on success; a failed load leaves elapsed at the 0 set by StartLoad.
            elapsed = stopwatch.ElapsedMilliseconds;	// save the elapsed time.
        }


        /// <summary>
        /// Method to load the source reader the Layer.
        /// </summary>
        public void Load()
        {
            // Synchronous load; like the background load it stores any exception in Error instead
            // of throwing.
            try
            {
                Load(layer);
                error = null;
            }
            catch (Exception er)
            {
                error = er;
            }
        }
        private string GetTableName(string p)
        {
            // Takes the first identifier after FROM, e.g. "SELECT * FROM dbo.Roads WHERE x=1"
            // gives "dbo.Roads".
            Regex fromRegEx = new Regex(@"\bFROM\s+([a-zA-Z0-9_.\[\]]*)\b", RegexOptions.IgnoreCase);
            Match match = fromRegEx.Match(p);

            // Here we check the Match instance.
            if (match != null)
                if (match.Groups.Count > 1)
                    return match.Groups[1].Value;
            return null;
        }

        #endregion // Load




        #region Save layer data

        /// <summary>
        /// Method to save the source reader the Layer to the original file.
        /// </summary>
        /// <param name="connectionString">Connection to the file to save the data.  If blank or whitespace, the original file is used.</param>
        /// <param name="fields">Field by field mappings for save.</param>
        /// <param name="saveCmdText">Extra CreateTable table code for CreateTable tables.  Ignored when saving.</param>
        public void Save(string connectionString, FieldList fields, string saveCmdText)
        {
            // Cleared first so Error reflects only this save.
            error = null;
            try
            {
                // ensure that the data loaded is a datatable - it wont wok if not.
                if (!(layer.Data is DataTable))
                    throw new SpatialVUException("Sql Layerloader Error: Unable to save.  The loaded data was not a DataTable.");

                // A blank connection string writes edits back to the loaded source; otherwise data
                // goes to the new target.
                if (String.IsNullOrWhiteSpace(connectionString))
                    SaveLocal();
                else
                    SaveNew(connectionString, fields, saveCmdText);
            }
            catch (Exception e)
            {
                error = e;
            }
        }
        /// <summary>
        /// Returns a FieldList for savings where the TargetField is of type string, and the SourceFieldName is the field name with quotes. 
        /// For example, if @value is the field name, the source field will default to '"value"' where " is the type from UIConnectString
        /// </summary>
        /// <returns></returns>
        public FieldList GetFieldList()
        {
            try
            {
                using (SqlConnection con = new SqlConnection(UISaveConnectionString))
                {
                    FieldList fl = new FieldList();

                    fl.AllowEdit = true;
                    fl.AllowRemove = true;
                    // Without a target table there is nothing to describe, so no field list is
                    // returned.
                    if (UISaveCommandText.Trim() == string.Empty)
                        return null;


                    string cmd = "SELECT * FROM " + UISaveCommandText;
                    DataTable dt = new DataTable();
                    using (ada = new SqlDataAdapter(cmd, con))
                        ada.Fill(0, 1, dt);
                    ada = null;
                    foreach (DataColumn i in dt.Columns)
                    {
                        // Target names and types come from the target table and cannot be edited;
                        // the source defaults to the column name in double quotes, e.g. Name gives
                        // "\"Name\"".
                        fl.Add(new Field()
                        {
                            TargetField = i.ColumnName,
                            Type = i.DataType,
                            SourceDefault = "\"" + i.ColumnName + "\"",
                            TargetEditable = false,
                            SourceEditable = true
                        });
                    }
                    con.Close();
                    return fl;
                }
            }
            catch (Exception)
            {
                // ignore errors
                return null;
            }
        }

        /// <summary>
        /// Brackets are stripped first so already quoted names are not double bracketed, e.g.
        /// "dbo.[My Table]" gives "[dbo].[My Table]".
        /// </summary>
        private static string SQLName(string p)
        {
            p = p.Replace("[", string.Empty);
            p = p.Replace("]", string.Empty);

            // parse the string on the periods
            string[] parts = p.Split('.');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                if (sb.Length > 0) sb.Append('.');
                sb.Append('[');
                sb.Append(parts[i]);
                sb.Append(']');
            }
            return sb.ToString();
        }

        /// <summary>
        /// sqlTypes holds the primary key column names; usedGeometry holds ordinals of geometry
        /// columns whose SQL type follows saveType.
        /// </summary>
        private void SQLCreateTable(SqlConnection aCon, DataTable dt, IList<string> sqlTypes, IList<int> usedGeometry)
        {
            StringBuilder sb = new StringBuilder("CREATE TABLE ");
            // The table name is appended as it stands, so it must already be quoted where needed.
            sb.Append(dt.TableName);
            sb.Append("(");

            // add all the columns to the CreateTable table statement
            // starting with the first one.
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn dc = dt.Columns[i];
                if (i > 0)
                    sb.Append(',');
                sb.Append(SQLName(dc.ColumnName));
                if (usedGeometry.Contains(i))
                {
                    switch (saveType)
                    {
                        case SaveGeoType.WKT:
                            sb.Append(" text ");
                            break;
                        case SaveGeoType.WKB:
                            sb.Append(" varbinary(max) ");
                            break;
                        case SaveGeoType.SpatialBase:
                            sb.Append(" geometry ");
                            break;
                        case SaveGeoType.SQLServer:
                            sb.Append(" geometry ");
                            break;
                    }
                }
                else
                    if (dc.DataType == typeof(int))
                        sb.Append(" int ");
                    else if (dc.DataType == typeof(long))
                        sb.Append(" bigint ");
                    else if (dc.DataType == typeof(double))
                        sb.Append(" float ");
                    else if (dc.DataType == typeof(decimal))
                        sb.Append(" decimal ");
                    else if (dc.DataType == typeof(float))
                        sb.Append(" real ");
                    else if (typeof(Geometry).IsAssignableFrom(dc.DataType))
                    {
                        // geometry columns that are not saved get no type
                    }
                    else if (dc.DataType == typeof(string))
                    {
                        sb.Append(" nvarchar(");
                        if (dc.MaxLength >= 0)
                            sb.Append(dc.MaxLength);
                        else
                            sb.Append("MAX");
                        sb.Append(')');
                    }
                    else if (dc.DataType == typeof(byte[]))
                    {
                        sb.Append(" varbinary(");
                        if (dc.MaxLength >= 0)
                            sb.Append(dc.MaxLength);
                        else
                            sb.Append("MAX");
                        sb.Append(')');
                    }
                    else if (dc.DataType == typeof(DateTime))
                        sb.Append(" datetime ");
                    else if (dc.DataType == typeof(bool))
                        sb.Append(" bit ");
                    else if (dc.DataType == typeof(short))
                        sb.Append(" smallint ");
                    else if (dc.DataType == typeof(byte))
                        sb.Append(" tinyint ");
                    else
                        throw new SpatialVUException("Unsupported data type:" + dc.DataType.ToString());

                // Key columns are forced NOT NULL since SQL Server requires that for a primary
                // key.
                if (sqlTypes.Contains(dc.ColumnName))
                    sb.Append(" NOT NULL ");
                else
                    if (dc.AllowDBNull)
                        sb.Append(" NULL ");
                if (dc.AutoIncrement)
                    sb.Append(" IDENTITY ");
                // UNIQUE is only emitted when no primary key list is given.
                if (dc.Unique & sqlTypes.Count == 0)
                    sb.Append(" UNIQUE ");
            }

            // complete the CreateTable table statement
            if (sqlTypes.Count > 0)
            {
                // Key names are appended as given, e.g. ["Id","Part"] gives ", PRIMARY KEY
                // (Id,Part)".
                sb.Append(", PRIMARY KEY (");
                for (int i = 0; i < sqlTypes.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    sb.Append(sqlTypes[i]);
                }
                sb.Append(')');
            }
            sb.Append(')');
            new SqlCommand(sb.ToString(), aCon).ExecuteNonQuery();
        }

        /// <summary>
        /// Gets or sets the type of the geometry to save when saving the layer.
        /// </summary>
        public SaveGeoType SaveType
        {
            get { return saveType; }
            set { saveType = value; }
        }

        /// <summary>
        /// CLR type of the temporary column that holds converted geometry for the bulk copy;
        /// matches the SQL type SQLCreateTable chose for the same saveType.
        /// </summary>
        private Type SaveGeomColType()
        {
            switch (saveType)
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
        /// <summary>
        /// Converts one geometry to the value stored for the current saveType; None yields null.
        /// </summary>
        private object SaveGeoData(Geometry value)
        {
            switch (saveType)
            {
                case SaveGeoType.SpatialBase:
                    return value.AsBinaryWithSRID().Buffer;
                case SaveGeoType.SQLServer:
                    // Geometry codes above 7 are rejected for the native SQL Server type.
                    if ((int)value.GeometryCode > 7)
                        throw new SpatialVUException("Unsupported geometry type in SQL Server Spatial");
                    return SqlGeometry.STGeomFromWKB(value.AsBinary(), value.SRID);
                case SaveGeoType.WKB:
                    return value.AsBinaryWithSRID().Buffer;
                case SaveGeoType.WKT:
                    return value.ToString();
                default:
                    return null;
            }
        }

        private void SaveLocal()
        {
            if (layer == null)
                return;
            if (layer.Data as System.Data.DataTable == null)
                return;
            System.Data.DataTable cdt = layer.Data as System.Data.DataTable;

            using (SqlConnection con = new SqlConnection(Connect))
            {
                // get a list of all geometry types to write
                List<DataColumn> geomcols = new List<DataColumn>();
                con.Open();
                // Tables loaded without a name, or created elsewhere, get their name from the
                // command text.
                if (cdt.TableName == string.Empty || cdt.TableName == null)
                {
                    cdt.TableName = GetTableName(layer.CommandText);
                    if (cdt.TableName == null)
                        throw new SpatialVUException("Sql Layerloader Error:Unable to save because table name was not found.  Check command text is a valid select.");
                    // Stored bracketed so later SQL text uses a quoted name.
                    cdt.TableName = SQLName(cdt.TableName);
                }
                
                foreach (DataColumn dc in cdt.Columns)
                    if (typeof(Geometry).IsAssignableFrom(dc.DataType))
                        geomcols.Add(dc);


                DataTable sqlTable = GetTable(con, cdt.TableName);


                // determine the save type.
                // if any of the geometry columns indicate a save type, it will be used for all geometry columns types
                this.SaveType = SaveGeoType.None;
                foreach (DataColumn i in cdt.Columns)
                    if (typeof(Geometry).IsAssignableFrom(i.DataType))
                        if (sqlTable.Columns.Contains(i.ColumnName))
                        {
                            Type dt = sqlTable.Columns[i.ColumnName].DataType;
                            if (dt == typeof(byte[]))
                                SaveType = SqlLayerLoader.SaveGeoType.WKB;
                            else if (dt == typeof(Geometry))
                                SaveType = SqlLayerLoader.SaveGeoType.SpatialBase;
                            else if (dt == typeof(SqlGeometry))
                                SaveType = SqlLayerLoader.SaveGeoType.SQLServer;
                            else if (dt == typeof(string))
                                SaveType = SqlLayerLoader.SaveGeoType.WKT;
                            else
                                throw new SpatialVUException("Sql Layerloader Error: unable to determine save type for geometry column named '" + i.ColumnName + "'");
                            // Stops after the first matching column so later columns cannot change
                            // the choice.
                            break;
                        }

                // check that the table exists.  Don't try to recreate it if it does
                if (TableExists(cdt.TableName, con))
                {
                    // The adapter only runs the given insert, update and delete commands; its
                    // select text is not executed by Update.
                    using (SqlDataAdapter myAdapter = new SqlDataAdapter(layer.SubstitutedCommandText(), con))
                    {

                        // Geometry is converted before each row is sent, and output values such as a
                        // new identity are copied back into the row after it.
                        myAdapter.RowUpdating += new Microsoft.Data.SqlClient.SqlRowUpdatingEventHandler(myAdapter_ConvertGeometry);
                        myAdapter.RowUpdated += new Microsoft.Data.SqlClient.SqlRowUpdatedEventHandler(myAdapter_RowUpdated);
                        myAdapter.InsertCommand = SQLInsert(cdt);
                        myAdapter.InsertCommand.Connection = con;
                        myAdapter.UpdateCommand = SQLUpdate(cdt);
                        myAdapter.UpdateCommand.Connection = con;
                        myAdapter.DeleteCommand = SQLDelete(cdt);
                        myAdapter.DeleteCommand.Connection = con;

                        // update the data in the order it is presented in the datatable.
                        DataViewRowState[] order = new DataViewRowState[] { DataViewRowState.Deleted, DataViewRowState.ModifiedCurrent, DataViewRowState.Added };
                        foreach (DataViewRowState i in order)
                        {
                            // Selects rows by state only; an empty result skips the round trip.
                            DataRow[] rows = cdt.Select(string.Empty, String.Empty, i);

                            if (rows != null)
                                if (rows.Count() > 0)
                                    myAdapter.Update(rows);
                        }
                    }
                }
                else
                {
                    // check for the geometry columns in the transfer table
                    DataTable ct = cdt.Clone();

                    // merge the existing data as is to maintain any rows.
                    ct.Merge(cdt);

                    // convert index columns
                    SQLCreateTable(con, ct, new string[0], geomcols.Select(i => i.Ordinal).ToList());

                    // now convert all existing geometry columns to the export format.
                    // the ones stored in td contain geometry in the source format so need to be converted.
                    List<DataColumn> columnChanges = new List<DataColumn>();
                    foreach (DataColumn j in geomcols)
                    {
                        // Temporary columns are named by ordinal, e.g. ordinal 3 gives "TMPCOLS3",
                        // and typed for the chosen save format.
                        DataColumn x = ct.Columns.Add("TMPCOLS" + j.Ordinal.ToString(), this.SaveGeomColType());
                        columnChanges.Add(x);
                    }

                    // transform the geometry back to the source format
                    layer.InputTransform.Result.Inverse();

                    // update all the columns back to the source format to save as
                    foreach (DataRow dr in ct.Rows)
                    {
                        // only change the ones that were supposed to be added
                        if (dr.RowState != DataRowState.Deleted)
                            for (int j = 0; j < geomcols.Count; j++)
                            {
                                Geometry old = dr[geomcols[j].ColumnName] as Geometry;
                                // Null geometry stays DBNull in the temporary column.
                                if (old != null)
                                {
                                    Geometry geom = layer.FromSceneToLayerSource(old);
                                    dr[columnChanges[j]] = SaveGeoData(geom);
                                }

                            }
                    }

                    // The scene geometry columns are dropped and the converted ones take their
                    // names.
                    for (int i = 0; i < geomcols.Count; i++)
                    {
                        ct.Columns.Remove(geomcols[i].ColumnName);
                        columnChanges[i].ColumnName = geomcols[i].ColumnName;
                    }
                    SqlBulkCopy sbc = new SqlBulkCopy(con);
                    sbc.DestinationTableName = SQLName(ct.TableName);
                    foreach (DataColumn c in ct.Columns)
                        sbc.ColumnMappings.Add(c.ColumnName, c.ColumnName);
                    sbc.WriteToServer(ct);
                }
                // Accepted only after every write succeeded, so the next save sends only later
                // edits; on failure the row states remain for a retry.
                cdt.AcceptChanges();
            }
        }

        /// <summary>
        /// Copies output and return parameters into their source columns after the command ran,
        /// e.g. the identity value of an inserted row.
        /// </summary>
        private void myAdapter_RowUpdated(object sender, Microsoft.Data.SqlClient.SqlRowUpdatedEventArgs e)
        {
            if (e.Status != UpdateStatus.Continue || e.Command == null)
                return;
            foreach (SqlParameter dbParameter in e.Command.Parameters)
            {
                if ((dbParameter.Direction == ParameterDirection.ReturnValue || dbParameter.Direction == ParameterDirection.Output) && !String.IsNullOrEmpty(dbParameter.SourceColumn))
                {
                    DataColumn dc = e.Row.Table.Columns[dbParameter.SourceColumn];
                    bool readOnly = dc.ReadOnly;
                    dc.ReadOnly = false;
                    try { e.Row[dc] = dbParameter.Value; }
                    finally { dc.ReadOnly = readOnly; }
                }
            }
        }
        /// <summary>
        /// Converts geometry parameter values to the stored format before the command runs; an
        /// empty geometry cell (Geometry.Null) is sent as a database null.
        /// </summary>
        private void myAdapter_ConvertGeometry(object sender, Microsoft.Data.SqlClient.SqlRowUpdatingEventArgs e)
        {
            foreach (SqlParameter dbParameter in e.Command.Parameters)
            {
                if (dbParameter.SqlDbType == SqlDbType.Udt)
                    dbParameter.UdtTypeName = "geometry";
                Geometry geom = dbParameter.Value as Geometry;
                if (geom != null)
                    dbParameter.Value = geom.IsNull ? (object)DBNull.Value : SaveGeoData(layer.FromSceneToLayerSource(geom));
            }
        }
        /// <summary>
        /// Creates and SQlCommand used to insert values to the database.
        /// </summary>
        /// <param name="p">Datable with schema information to create the Proper SQLCommand text and parameters</param>
        /// <returns>Sql Command to insert values.  The connection is not assigned.</returns>
        private SqlCommand SQLInsert(DataTable p)
        {
            // create the insert statement
            StringBuilder sb = new StringBuilder("INSERT INTO ");
            sb.Append(SQLName(p.TableName));
            sb.Append('(');

            DataColumn autoIncrement = null;

            // add the column headings to update
            int i = 0;
            // Auto-increment and read-only columns are left out; geometry is written only when a
            // save type was found.
            foreach (DataColumn j in p.Columns)
            {
                if (j.AutoIncrement)
                    autoIncrement = j;
                else if (!j.ReadOnly)
                    if (j.DataType != typeof(Geometry) || saveType != SaveGeoType.None)
                    {
                        if (i > 0) sb.Append(',');
                        sb.Append(SQLName(j.ColumnName));
                        i++;
                    }
            }

            // add the values headings to parameters
            sb.Append(") VALUES(");
            i = 0;
            foreach (DataColumn j in p.Columns)
            {
                if (!j.AutoIncrement && !j.ReadOnly)
                    if (j.DataType != typeof(Geometry) || saveType != SaveGeoType.None)
                    {
                        if (i > 0) sb.Append(',');
                        sb.Append(SQLParameter(j.ColumnName));
                        i++;
                    }
            }

            sb.Append(')');

            // check for a autoincrement column
            if (autoIncrement != null)
            {
                // Appended after VALUES so the same batch returns the identity column into the
                // output parameter.
                sb.Append("; SELECT ");
                sb.Append(SQLParameter(autoIncrement.ColumnName));
                sb.Append(" = SCOPE_IDENTITY();");
            }
            // The connection is left unset; the caller assigns it.
            SqlCommand ret = new SqlCommand(sb.ToString());
            // add the parameters to the update statement
            foreach (DataColumn j in p.Columns)
            {
                if (!j.AutoIncrement && !j.ReadOnly)
                    if (j.DataType != typeof(Geometry) || saveType != SaveGeoType.None)
                        ret.Parameters.Add(new SqlParameter(SQLParameter(j.ColumnName), DBType(j.DataType)) { SourceColumn = j.ColumnName, Direction = ParameterDirection.Input });
            }

            // pull out the row to use for returning.
            if (autoIncrement != null)
                ret.Parameters.Add(new SqlParameter(SQLParameter(autoIncrement.ColumnName), DBType(autoIncrement.DataType)) { SourceColumn = autoIncrement.ColumnName, Direction = ParameterDirection.Output });
            return ret;
        }

        /// <summary>
        /// Create the sql statement used to delete a row from the table using the primary keys
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private SqlCommand SQLDelete(DataTable p)
        {
            StringBuilder sb = new StringBuilder("DELETE FROM ");
            sb.Append(SQLName(p.TableName));
            sb.Append(" WHERE ");
            // Delete and update both match rows on the primary key, so a table without one cannot
            // be saved.
            List<DataColumn> pk = new List<DataColumn>(p.PrimaryKey);

            // check for a primary key on the table
            if (pk.Count == 0)
                throw new SpatialVUException("Sql Layerloader Error: unable to save.  Primary key was required and not found.  ");

            int i = 0;
            foreach (DataColumn j in pk)
            {
                if (i > 0)
                    sb.Append(" AND ");
                sb.Append(SQLName(j.ColumnName));
                sb.Append(" = ");
                sb.Append(SQLParameter(j.ColumnName));
                i++;
            }

            SqlCommand ret = new SqlCommand(sb.ToString());
            foreach (DataColumn j in pk)
                ret.Parameters.Add(new SqlParameter(SQLParameter(j.ColumnName), DBType(j.DataType)) { SourceColumn = j.ColumnName, Direction = ParameterDirection.Input });
            return ret;
        }
        /// <summary>
        /// Create the sql statement used to Update a row from the table using the primary keys
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private SqlCommand SQLUpdate(DataTable p)
        {
            StringBuilder sb = new StringBuilder("UPDATE ");
            sb.Append(SQLName(p.TableName));
            sb.Append(" SET ");

            // get the primary keys.
            List<DataColumn> pk = new List<DataColumn>(p.PrimaryKey);

            // check for a primary key on the table
            if (pk.Count == 0)
                throw new SpatialVUException("Sql Layerloader Error: unable to save.  Primary key was required and not found.  ");

            // add the column headings to update
            int i = 0;
            foreach (DataColumn j in p.Columns)
            {
                // Key columns are not set, only used in the WHERE clause.
                if (!pk.Contains(j) && !j.ReadOnly)
                    if (j.DataType != typeof(Geometry) || saveType != SaveGeoType.None)
                    {
                        if (i > 0) sb.Append(',');
                        sb.Append(SQLName(j.ColumnName));
                        sb.Append(" = ");
                        sb.Append(SQLParameter(j.ColumnName));
                        i++;
                    }
            }

            sb.Append(" WHERE ");

            i = 0;
            foreach (DataColumn j in pk)
            {
                if (i > 0)
                    sb.Append(" AND ");
                sb.Append(SQLName(j.ColumnName));
                sb.Append(" = ");
                sb.Append(SQLParameter(j.ColumnName));
                i++;
            }

            SqlCommand ret = new SqlCommand(sb.ToString());
            // add the parameters to the sqlcommand object
            foreach (DataColumn j in p.Columns)
            {
                // Key columns get parameters even when read-only because the WHERE clause needs
                // them.
                if (pk.Contains(j) || !j.ReadOnly)
                    if (j.DataType != typeof(Geometry) || saveType != SaveGeoType.None)
                        ret.Parameters.Add(new SqlParameter(SQLParameter(j.ColumnName), DBType(j.DataType)) { SourceColumn = j.ColumnName, Direction = ParameterDirection.Input });
            }

            return ret;
        }

        /// <summary>
        /// Maps a column's CLR type to the parameter type; Geometry depends on saveType and throws
        /// when it is None.
        /// </summary>
        private SqlDbType DBType(Type p)
        {
            // integer types
            if (p == typeof(int))
                return SqlDbType.Int;
            else if (p == typeof(short))
                return SqlDbType.SmallInt;
            else if (p == typeof(byte))
                return SqlDbType.TinyInt;
            else if (p == typeof(long))
                return SqlDbType.BigInt;

            // string types
            else if (p == typeof(string))
                return SqlDbType.NVarChar;

            // binary
            else if (p == typeof(byte[]))
                return SqlDbType.VarBinary;

            // floating point types
            else if (p == typeof(double))
                return SqlDbType.Float;
            else if (p == typeof(float))
                return SqlDbType.Real;
            else if (p == typeof(decimal))
                return SqlDbType.Decimal;
            else if (p == typeof(DateTime))
                return SqlDbType.DateTime;
            else if (p == typeof(bool))
                return SqlDbType.Bit;

            else if (p == typeof(Geometry))
            {
                switch (saveType)
                {
                    case SaveGeoType.SpatialBase:
                        return SqlDbType.Udt;
                    case SaveGeoType.SQLServer:
                        return SqlDbType.Udt;
                    case SaveGeoType.WKB:
                        return SqlDbType.VarBinary;
                    case SaveGeoType.WKT:
                        return SqlDbType.VarChar;
                    default:
                        throw new SpatialVUException("Sql Layerloader Error: was not able to determine save geometry type.");
                }
            }

            throw new SpatialVUException("Sql Layerloader Error: unsupported field type.");
        }


        private string SQLParameter(string p)
        {
            p = p.Replace("[", string.Empty);
            p = p.Replace("]", string.Empty);
            p = p.Replace(' ', '_');        // no spaces;

            return "@" + p;
        }


        private static bool TableExists(string p, SqlConnection x)
        {
            // Single quotes are doubled so the name stays inside the string literal; the bracketed
            // name from SQLName is resolved with OBJECT_ID and compared with each listed table.
            using (SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE OBJECT_ID(QUOTENAME(TABLE_SCHEMA) + '.' + QUOTENAME(TABLE_NAME)) = OBJECT_ID('" + SQLName(p).Replace("'", "''") + "')", x))
            {
                bool ret = false;
                if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    ret = true;
                return ret;
            }
        }



        /// <summary>
        /// Clears the error from an unsuccessful load attempt.
        /// </summary>
        public void ClearErrors()
        {
            error = null;
        }




        /// <summary>
        /// Only loads the schema for the file.  No X and Y have valid values.
        /// </summary>
        public object LoadSchema()
        {
            // Parameters are reset to their defaults so command text substitution has values to
            // use.
            layer.SetBaseParameters();
            layer.SetDefaultParameters();
            string cmdtext = layer.SubstitutedCommandText();
            DataTable dt = new DataTable();
            
            // only load if something is needed to load
            if (cmdtext.Trim() != string.Empty)
            {
                // TOP 0 returns the columns and key without any rows.
                cmdtext = "SELECT TOP 0 * FROM (" + cmdtext + ") AS SchemaLoad";

                using (ada = new SqlDataAdapter(cmdtext, Connect))
                {
                    ada.SelectCommand.CommandTimeout = 600;
                    ada.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                    ada.Fill(0, 0, dt);
                }

                ada = null;
            }
            return dt;
        }
        private DataTable GetTable(SqlConnection con, string tableName)
        {
            DataTable ret = new DataTable();
            // WHERE 1=2 never matches, so only the schema of the target table is read.
            string cmd = "SELECT * FROM " + SQLName(tableName) + " WHERE 1=2";
            using (ada = new SqlDataAdapter(cmd, con))
            {
                ada.SelectCommand.CommandTimeout = 600;
                ada.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                ada.Fill(0, 0, ret);
            }

            ada = null;
            return ret;

        }

        #endregion // Save


        /// <summary>
        /// Gets whether the LayerLoader is currently loading and there is a cancel load pending.
        /// </summary>
        public bool IsCancellationPending
        {
            get { return workerThread == null ? false : workerThread.CancellationPending; }
        }


        /// <summary>
        /// Gets whether the sourcedata can be browsed.  In this case it always returns true.
        /// </summary>
        public bool CanBrowseData
        {
            get { return true; }
        }

        /// <summary>
        /// Clears any data cached for sources only that is in use.  No-Op since their is no cached files.
        /// </summary>
        public void ClearCacheing()
        {
            // do nothing
        }
        /// <summary>
        /// Both default to empty, so GetFieldList returns null until a command text is set.
        /// </summary>
        string uiSaveConnectionString = String.Empty;
        string uiSaveCommandText = String.Empty;

        /// <summary>
        /// Gets or sets the default connection string used in the UI to save the data connection string.
        /// </summary>
        public string UISaveConnectionString
        {
            get { return uiSaveConnectionString; }
            set { uiSaveConnectionString = value; }
        }
        /// <summary>
        /// Gets or sets the default connection string used in the UI to save the data command text.
        /// </summary>
        public string UISaveCommandText
        {
            get { return uiSaveCommandText; }
            set { uiSaveCommandText = value; }
        }
    }
}
