/*
 * Loads a layer's query result from an OLE DB source into a DataTable on the layer and writes
 * edits back to that source. Load runs the work on the caller's thread, and StartLoad runs it on a
 * BackgroundWorker. Both paths go through PerformLoad, which expands a [LocalRef] marker in the
 * connection string to the folder of the layer's file and fills the table. Outcomes are reported
 * through the Loaded event and the Error property rather than by throwing. Each StartLoad replaces
 * the worker, and results from a replaced worker are ignored. Saving creates the target table when
 * it is missing and turns geometry columns into byte arrays before the adapter update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Text;

namespace BrireLix.Spatial.LayerLoaders
{
    public class MsAccessLayerLoader : BrireLix.Spatial.VU.ILayerLoader
    {
        /// <summary>
        /// The worker of the latest StartLoad. It is null before the first load and again once its
        /// completion has been handled, and Busy, Cancel and IsCancellationPending all read null as
        /// no load running.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        private BrireLix.Spatial.VU.Layer layer;
        private EventHandler loadedEvent;
        /// <summary>
        /// Outcome of the last load or save: null on success, otherwise the caught exception,
        /// because neither the background path nor Save throws to the caller.
        /// </summary>
        private Exception error;
        /// <summary>
        /// Set only when PerformLoad finishes, so a failed load leaves the value it had before,
        /// which is zero right after StartLoad.
        /// </summary>
        private long elapsedMilliseconds = 0;
        private OleDbDataAdapter sqliteAdapter = null; // cache this so we can cancel!
        private string _LayerLoader_UISaveConnectionString;
        private string _LayerLoader_UISaveCommandText;

        public MsAccessLayerLoader()
        {
        }

        #region ILayerLoader Members

        /// <summary>
        /// Also appears in the error message raised for unsupported load filters.
        /// </summary>
        public string Name { get { return "MS Access"; } }

        public BrireLix.Spatial.VU.Layer Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        public bool CanSave
        {
            get { return true; }
        }

        public void RefreshSource()
        {
            // nothing
        }

        /// <summary>
        /// Cancels any running load, then starts a fresh worker. The replaced worker is not
        /// awaited; the sender checks in DoWork and in the completion handler keep its late results
        /// from overwriting Error or raising Loaded.
        /// </summary>
        public void StartLoad()
        {
            this.Cancel(); // cancel anything outstanding
            elapsedMilliseconds = 0;

            if (backgroundWorker != null)
            {
                backgroundWorker.Dispose();
            }

            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_ProgressCompleted);
            backgroundWorker.RunWorkerAsync(backgroundWorker);
        }

        /// <summary>
        /// The worker is cleared before Loaded fires, so listeners already see Busy as false. The
        /// args are passed on as the worker produced them. Because DoWork catches every exception,
        /// their Error stays null, and listeners must read the Error property instead.
        /// </summary>
        private void backgroundWorker_ProgressCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker replaced by a later StartLoad still completes; dropping its result here
            // means Loaded reports only the newest load.
            if (backgroundWorker != sender)
            {
                return; // disposed, don't handle
            }

            backgroundWorker = null;

            if (loadedEvent != null)
            {
                loadedEvent(this, e);
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Exceptions are caught here, so the worker always completes normally. Only the current
        /// worker records the outcome, which keeps a slower, replaced load from overwriting the
        /// error of a newer one.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PerformLoad(layer);
                if (sender == backgroundWorker)
                {
                    error = null;
                }
            }
            catch (Exception ex)
            {
                if (sender == backgroundWorker)
                {
                    error = ex;
                }
            }
        }

        /// <summary>
        /// False both before any load and once the completion handler has cleared the worker.
        /// </summary>
        public bool Busy
        {
            get
            {
                if (backgroundWorker == null)
                {
                    return false;
                }

                return backgroundWorker.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add
            {
                loadedEvent += value;
            }
            remove
            {
                loadedEvent -= value;
            }
        }

        /// <summary>
        /// CancelAsync only raises a flag, so the running OLE DB command is also cancelled through
        /// the cached adapter to stop a long Fill. The adapter is copied to a local first because
        /// the loading thread may clear the field between the null check and the use. Nothing
        /// happens when no worker exists, including during a synchronous Load.
        /// </summary>
        public void Cancel()
        {
            if (backgroundWorker == null)
            {
                return;
            }

            OleDbDataAdapter adapter = sqliteAdapter;
            OleDbCommand command = (adapter != null) ? adapter.SelectCommand : null;
            if (command != null)
            {
                command.Cancel();
            }

            backgroundWorker.CancelAsync();
        }

        public Exception Error
        {
            get { return error; }
            set { error = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return elapsedMilliseconds; }
        }

        /// <summary>
        /// Replaces the first "[LocalRef]\" with the folder of the layer's associated file, so the
        /// layer must be set whenever the marker occurs. For example, with the layer at
        /// C:\maps\city.vux, "Data Source=[LocalRef]\data.mdb" becomes "Data
        /// Source=C:\maps\data.mdb". A null path simply removes the marker, while an empty path
        /// becomes a single backslash. A string without the marker comes back unchanged.
        /// </summary>
        public string ReplaceLocalref(string connStr)
        {
            int index;
            index = connStr.IndexOf("[LocalRef]\\"); // technically this should be an exact match on the whole string, but that would not be flexible
            if (index >= 0)
            {
                string path;
                path = layer.AssociatedPath();

                if ((path != null) && (path != string.Empty))
                {
                    path = System.IO.Path.GetDirectoryName(path);
                }

                if ((path != null) && (!path.EndsWith("\\")))
                {
                    path += "\\";
                }

                int l; // the number of characters to cut for the local ref marker
                l = "[LocalRef]".Length;
                // The searched text already includes the backslash, so for any match this test
                // holds and 11 characters are removed. The folder's own trailing backslash then
                // stands in for the one cut.
                if (((index + l) < connStr.Length) && (connStr[index + l] == '\\'))
                {
                    l++; // cut it, because the add of the local path already ends with a (double) '\'
                }

                connStr = connStr.Substring(0, index) + path + connStr.Substring(index + l); // undo the [LocalRef]
            }

            return connStr;
        }

        private DataTable loadWithAdapter()
        {
            return new DataTable();
        }

        /// <summary>
        /// Shared by Load and the background worker. Filter scripts are rejected before any
        /// connection is made. The command text comes from the layer with its substitutions
        /// applied, and Fill builds the columns of the new table from the query result.
        /// </summary>
        private void PerformLoad(BrireLix.Spatial.VU.Layer l)
        {
            Stopwatch sw;
            sw = Stopwatch.StartNew();

            if (!string.IsNullOrWhiteSpace(l.LoadFilterScript))
            {
                throw new SpatialVUException("Layer load filters are not supported by the " + this.Name + " data connector.");
            }

            string cmdText = l.SubstitutedCommandText();
            bool isDynamic = l.DynamicLoad;
            string connStr = this.ReplaceLocalref(l.MappedConnectionString);

            // Assigning the field as well as the local lets Cancel reach this adapter's
            // SelectCommand while Fill blocks. The using disposes the adapter even when Fill
            // throws.
            using (OleDbDataAdapter adapter = sqliteAdapter = new OleDbDataAdapter(cmdText, connStr))
            {
                try
                {
                    // CommandTimeout is in seconds, so a query may run for up to ten minutes.
                    adapter.SelectCommand.CommandTimeout = 600;
                    DataTable data = this.loadWithAdapter();
                    adapter.Fill(data);
                    // The layer's data is replaced only after Fill succeeds; on failure the layer
                    // keeps its previous table.
                    l.Data = data;
                }
                finally
                {
                    // The field is cleared whether or not Fill succeeds, unless a later load
                    // has already replaced it.
                    if (sqliteAdapter == adapter)
                    {
                        sqliteAdapter = null;
                    }
                }
            }
            elapsedMilliseconds = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Runs the load on the caller's thread. It does not touch the worker and raises no Loaded
        /// event, and any failure is left in Error.
        /// </summary>
        public void Load()
        {
            try
            {
                PerformLoad(layer);
                error = null;
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        /// <summary>
        /// Saves the layer's DataTable, and an empty or null connection string sends the edits back
        /// to the layer's own source. Error is cleared first so a stale failure is not reported.
        /// Failures, including a layer whose Data is not a DataTable, end up in Error instead of
        /// being thrown.
        /// </summary>
        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
            error = null;

            try
            {
                BrireLix.Spatial.VU.Layer l;
                l = layer;

                if (!(l.Data is DataTable))
                {
                    throw new SpatialVUException("Editing of geometry collections not yet supported.");
                }

                if (connectionString == null || connectionString == string.Empty)
                {
                    SaveChangesToExistingLayer(l);
                }
                else
                {
                    using (OleDbConnection conn = new OleDbConnection(connectionString))
                    {
                    }
                }
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {
            return null;
        }

        /// <summary>
        /// Builds and runs a CREATE TABLE statement from the DataTable's name and columns, with
        /// each name in square brackets and each .NET type mapped to a column type. For example,
        /// table "Roads" with a non-null auto-increment Int32 "Id" and a nullable string "Name" of
        /// MaxLength 50 gives: create table [Roads] ([Id] integer autoincrement,[Name] nvarchar(50)
        /// null). Any other type throws before the statement runs, so no table is created.
        /// </summary>
        private void createTableFromDataTable(OleDbConnection cn, DataTable dt)
        {
            StringBuilder createSql = new StringBuilder("create table [");
            createSql.Append(dt.TableName);
            createSql.Append("] (");

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn c = dt.Columns[i];
                
                // A comma goes before every column but the first, so no trailing comma is left.
                if (i > 0)
                {
                    createSql.Append(',');
                }

                createSql.Append('[');
                createSql.Append(c.ColumnName);
                createSql.Append("] ");

                if (c.DataType == typeof(Int32)) // DataReader style types
                {
                    createSql.Append("integer");
                }
                else if (c.DataType == typeof(Double))
                {
                    createSql.Append("float");
                }
                else if (c.DataType == typeof(Decimal))
                {
                    createSql.Append("real");
                }
                else if (c.DataType == typeof(Single))
                {
                    createSql.Append("smallfloat");
                }
                else if (typeof(Geometry).IsAssignableFrom(c.DataType))
                {
                    createSql.Append("geometry");
                }
                else if (c.DataType == typeof(string))
                {
                    // MaxLength is -1 when no limit is set, which gives a memo column; any set
                    // length, zero included, gives nvarchar of that size.
                    if (c.MaxLength >= 0)
                    {
                        createSql.Append("nvarchar(");
                        createSql.Append(c.MaxLength);
                        createSql.Append(')');
                    }
                    else
                    {
                        createSql.Append("memo");
                    }
                }
                else if (c.DataType == typeof(byte[]))
                {
                    createSql.Append("binary(");

                    // Byte arrays without a set length get a fixed size of 1024.
                    if (c.MaxLength >= 0)
                    {
                        createSql.Append(c.MaxLength);
                    }
                    else
                    {
                        createSql.Append("1024");
                    }
                    createSql.Append(')');
                }
                else if (c.DataType == typeof(DateTime))
                {
                    createSql.Append("datetime");
                }
                else if (c.DataType == typeof(Boolean))
                {
                    // Booleans, Int16 and Byte all share the smallint type.
                    createSql.Append("smallint");
                }
                else if (c.DataType == typeof(Int16))
                {
                    createSql.Append("smallint");
                }
                else if (c.DataType == typeof(Byte))
                {
                    createSql.Append("smallint");
                }
                else
                {
                    throw new SpatialVUException("Unsupported data type on data table: " + c.DataType.ToString());
                }

                // Only nullability, auto-increment and uniqueness are carried over, and a column
                // that disallows nulls gets no clause at all.
                if (c.AllowDBNull)
                {
                    createSql.Append(" null");
                }

                if (c.AutoIncrement)
                {
                    createSql.Append(" autoincrement");
                }

                if (c.Unique)
                {
                    createSql.Append(" unique");
                }
            }

            createSql.Append(')');

            OleDbCommand cmd = new OleDbCommand(createSql.ToString(), cn);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes the layer's DataTable to the database behind the layer's connection string. When
        /// the target table is missing, it is created and every row is inserted; otherwise only the
        /// rows changed since the last AcceptChanges are sent. Geometry columns are swapped for
        /// byte-array columns of the same name on a working copy, so the layer's own table keeps
        /// its geometry objects. A null layer or non-table data does nothing.
        /// </summary>
        private void SaveChangesToExistingLayer(BrireLix.Spatial.VU.Layer l)
        {
            if ((l != null))
            {
                DataTable dt = l.Data as DataTable;

                if (dt != null)
                {
                    using (OleDbConnection conn = new OleDbConnection(this.ReplaceLocalref(l.MappedConnectionString)))
                    {
                        conn.Open();

                        // A table without a name takes the layer's description with one
                        // surrounding pair of square brackets stripped. "[Roads]" becomes "Roads",
                        // which the generated SQL then wraps in brackets itself. The new name
                        // stays on the layer's table.
                        if (dt.TableName == string.Empty || dt.TableName == null)
                        {
                            dt.TableName = l.Description;

                            if (dt.TableName.StartsWith("[") && dt.TableName.EndsWith("]")) // strip off square brackets in 2nd try
                            {
                                dt.TableName = dt.TableName.Substring(1, dt.TableName.Length - 2);
                            }
                        }

                        bool tableExists = tableExistsInDatabase(dt.TableName, conn);

                        DataTable dtChanges;

                        if (!tableExists)
                        {
                            // Clone copies only the schema, and the merge then brings in the rows.
                            dtChanges = dt.Clone();
                            dtChanges.Merge(dt); // rows are marked as added below, so the next stage inserts everything in a single update
                            // AcceptChanges puts every row in the unchanged state, which SetAdded
                            // requires, or SetAdded throws.
                            dtChanges.AcceptChanges();
                            foreach (DataRow r in dtChanges.Rows)
                            {
                                r.SetAdded();
                            }
                        }
                        else
                        {
                            // GetChanges returns null when nothing has changed. The write is then
                            // skipped, but the final AcceptChanges is still reached.
                            dtChanges = dt.GetChanges();
                        }

                        if (dtChanges != null)
                        {
                            List<DataColumn> geometryColumns = new List<DataColumn>();
                            List<DataColumn> geometryColumnsTemp = new List<DataColumn>();

                            // Geometry columns are gathered into a list first because the column
                            // collection cannot be changed while it is being enumerated.
                            foreach (DataColumn c in dtChanges.Columns)
                            {
                                if (typeof(Geometry).IsAssignableFrom(c.DataType))
                                {
                                    geometryColumns.Add(c);
                                }
                            }

                            foreach (DataColumn c in geometryColumns)
                            {
                                // Each converted column is named after the original's ordinal, so
                                // a geometry column at position 2 becomes ConvertedGeom2 until the
                                // rename below.
                                DataColumn cNew = dtChanges.Columns.Add("ConvertedGeom" + c.Ordinal.ToString(), typeof(byte[]));
                                geometryColumnsTemp.Add(cNew);
                            }

                            foreach (DataRow r in dtChanges.Rows)
                            {
                                // Reading or writing the current values of a deleted row throws,
                                // and deletes need no converted geometry.
                                if (!(r.RowState == DataRowState.Deleted))
                                {
                                    for (int i = 0; i < geometryColumns.Count; i++)
                                    {
                                        // Relies on Geometry's explicit conversion to a byte
                                        // array.
                                        r[geometryColumnsTemp[i]] = (byte[])(r[geometryColumns[i]] as Geometry);
                                    }
                                }
                            }

                            // The original column must be removed before the converted one takes
                            // its name, because column names in one table must be unique. The
                            // converted columns end up after all the others.
                            for (int i = 0; i < geometryColumns.Count; i++) // delete and rename
                            {
                                dtChanges.Columns.Remove(geometryColumns[i]);
                                geometryColumnsTemp[i].ColumnName = geometryColumns[i].ColumnName;
                            }

                            if (tableExists)
                            {
                                // For an existing table, the layer's own query drives the command
                                // builder, which derives the insert, update and delete commands
                                // from it. That query has to return the table's key for updates
                                // and deletes to be built.
                                using (OleDbDataAdapter da = new OleDbDataAdapter(l.SubstitutedCommandText(), conn))
                                using (OleDbCommandBuilder cb = new OleDbCommandBuilder(da))
                                {
                                    da.Update(dtChanges);
                                }
                            }
                            else
                            {
                                // The table is created from the converted copy, so former geometry
                                // columns arrive as byte arrays without a length and become
                                // binary(1024).
                                createTableFromDataTable(conn, dtChanges);
                                using (OleDbDataAdapter da = new OleDbDataAdapter("select * from [" + dtChanges.TableName + "]", conn))
                                using (OleDbCommandBuilder cb = new OleDbCommandBuilder(da))
                                {
                                    da.Update(dtChanges);
                                }
                            }
                        }

                        // Marks the layer's rows as saved so the next save sends only later edits.
                        // An exception during the write skips this step, which leaves the edits
                        // pending.
                        dt.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a user table with this name in the provider's table list, which OLE DB gives
        /// without reading the database's system tables.
        /// </summary>
        private static bool tableExistsInDatabase(string tablename, OleDbConnection cn)
        {
            bool f;
            f = false;

            // A null name is sent as an empty string, so it matches no table instead of every one.
            DataTable tables = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, tablename ?? string.Empty, "TABLE" });

            // The restrictions are catalog, schema, table name and table type, so only base tables
            // match; any returned row counts as found.
            if (tables.Rows.Count > 0)
            {
                f = true;
            }

            return f;
        }

        public void ClearErrors()
        {
            error = null;
        }

        /// <summary>
        /// Reads only the schema of the layer query, so the returned table has the columns but no
        /// data.
        /// </summary>
        public object LoadSchema()
        {
            BrireLix.Spatial.VU.Layer l;
            l = layer;
            string cmdText = layer.SubstitutedCommandText();
            string connStr = this.ReplaceLocalref(l.MappedConnectionString);
            DataTable dt = new DataTable();
            using (OleDbDataAdapter adapter = sqliteAdapter = new OleDbDataAdapter(cmdText, connStr)) {
                sqliteAdapter.SelectCommand.CommandTimeout = 600;
                // SchemaType.Source keeps the column names as the query returns them rather than
                // applying table mappings.
                sqliteAdapter.FillSchema(dt, SchemaType.Source);
            }
            sqliteAdapter = null;
            return dt;
        }

        /// <summary>
        /// False when no worker exists; otherwise it reports whether Cancel has flagged the current
        /// worker.
        /// </summary>
        public bool IsCancellationPending
        {
            get
            {
                if (backgroundWorker == null)
                {
                    return false;
                }

                return backgroundWorker.CancellationPending;
            }
        }

        public void ClearCacheing()
        {
        }

        public string UISaveConnectionString { get { return _LayerLoader_UISaveConnectionString; } set { _LayerLoader_UISaveConnectionString = value; } }
        public string UISaveCommandText { get { return _LayerLoader_UISaveCommandText; } set { _LayerLoader_UISaveCommandText = value; } }
        public bool CanBrowseData { get { return true; } }


        #endregion
    }
}
