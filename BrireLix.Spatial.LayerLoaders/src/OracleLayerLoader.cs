/*
 * Loads a layer's rows from Oracle into a DataTable on a BackgroundWorker and writes edits back in
 * one of two ways. StartLoad runs Load off the calling thread, keeps any exception in mError and
 * raises Loaded when the current worker finishes. Save either sends the layer's pending deletes,
 * updates and inserts back to the table it came from (SaveCache, with hand-built commands), or
 * copies mapped fields into a named table (AppendTable), creating that table first when it is
 * absent. Table and column names used in the CREATE TABLE, existence and field-list steps are
 * first checked by ValidateSqlName. Geometry values are converted to OracleGeometry objects before
 * they are bound.
 */
using Oracle.ManagedDataAccess.Client;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Each instance holds one worker, one layer and the last error. Neither the background load
    /// nor Save throws, so callers read Error after Loaded fires or after Load or Save returns.
    /// </summary>
    public class OracleLayerLoader : ILayerLoader
    {
        /// <summary>
        /// The worker of the load in progress, or null when idle. The completion handler compares
        /// it with the sender, so only the latest worker's completion counts.
        /// </summary>
        private BackgroundWorker w;
        private Layer mLayer;
        /// <summary>
        /// Handlers combined through the Loaded accessors and invoked when the current worker
        /// completes.
        /// </summary>
        private EventHandler mLoaded;
        /// <summary>
        /// Last failure from Load or Save. It is reset to null on success, so callers check it
        /// instead of catching.
        /// </summary>
        private Exception mError;
        /// <summary>
        /// Time taken by the last Load that reached its end. StartLoad zeroes it, so a failed
        /// background load leaves it at 0.
        /// </summary>
        private long elapsedMs;
        /// <summary>
        /// Read only by CreateTable: true emits SDO_GEOMETRY for Geometry-derived columns, false
        /// emits a text column instead. Exposed as UseUDTs.
        /// </summary>
        private bool blReallyCreateUdtTypes = true;
        /// <summary>
        /// Connection and table name that GetFieldList reads target columns from.
        /// </summary>
        private string mUISaveConnectionString = string.Empty;
        private string mUISaveCommandText = string.Empty;

		#region Properties

		public string Name
        {
            get { return "Oracle"; }
        }

        public Layer Layer
        {
            get { return mLayer; }
            set { mLayer = value; }
        }

        public bool CanSave
        {
            get { return true; }
        }

        public bool HasLoadableProjection()
        {
            return false;
        }

        #endregion

        public void RefreshSource()
        {
        }

        /// <summary>
        /// Cancel only sets CancellationPending, so an old worker may still run to its end. Its
        /// completion is ignored because w no longer refers to it. A fresh worker is then wired to
        /// the three WLoad overloads, which differ only in their event-args type.
        /// </summary>
        public void StartLoad()
        {
            Cancel();

            elapsedMs = 0;

            if (w != null)
                w.Dispose();

            w = new BackgroundWorker();
            w.WorkerSupportsCancellation = true;
            w.DoWork += new DoWorkEventHandler(this.WLoad);
            w.ProgressChanged += new ProgressChangedEventHandler(this.WLoad);
            w.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WLoad);
            // The worker is passed as the argument, but the DoWork handler does not read it.
            w.RunWorkerAsync(w);
        }

        /// <summary>
        /// Runs on completion. Clearing w first makes Busy report false before the Loaded handlers
        /// run, so a handler can start another load straight away.
        /// </summary>
        private void WLoad(object sender, RunWorkerCompletedEventArgs e)
        {
            if (w != sender)
                return; // Should not really happen since we cancel current load in StartLoad

            w = null;

            // Handlers receive the completion args, but the outcome is in Error, because DoWork
            // swallows exceptions and e.Error stays null.
            if (mLoaded != null)
                mLoaded(this, e);
        }

        /// <summary>
        /// Present only to satisfy the subscription; nothing reports progress.
        /// </summary>
        private void WLoad(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on a thread-pool thread. Exceptions are stored in mError instead of escaping the
        /// worker.
        /// </summary>
        private void WLoad(object sender, DoWorkEventArgs e)
        {
            try
            {
                Load(mLayer, sender as BackgroundWorker);
                if (!((BackgroundWorker)sender).CancellationPending)
                    mError = null;
            }
            catch (Exception ex)
            {
                if (!((BackgroundWorker)sender).CancellationPending)
                    mError = ex;
            }
        }

        public bool Busy
        {
            get
            {
                return w == null ? false : w.IsBusy;
            }
        }

        public event EventHandler Loaded
        {
            add { mLoaded = (EventHandler)Delegate.Combine(mLoaded, value); }
            remove { mLoaded = (EventHandler)Delegate.Remove(mLoaded, value); }
        }

        /// <summary>
        /// Only requests cancellation. The query still runs to its end, but a cancelled background
        /// load does not store its rows, error or time; callers can observe the request through
        /// IsCancellationPending.
        /// </summary>
        public void Cancel()
        {
            if (w == null)
                return;

            w.CancelAsync();
        }

        public Exception Error
        {
            get { return mError; }
            set { mError = value; }
        }

        public long ElapsedMilliseconds
        {
            get { return elapsedMs; }
        }

        private DataTable CreateDataTable()
        {
            return new DataTable();
        }

        /// <summary>
        /// Fills a new DataTable from the layer's substituted command and mapped connection string,
        /// then assigns it to mlLayer.Data. The elapsed time is stored only when every step
        /// succeeds.
        /// </summary>
        private void Load(Layer mlLayer)
        {
            Load(mlLayer, null);
        }

        private void Load(Layer mlLayer, BackgroundWorker worker)
        {
            Stopwatch sw = Stopwatch.StartNew();

            // Filter scripts are refused rather than ignored. The exception ends up in mError
            // through WLoad or Load().
            if (!string.IsNullOrWhiteSpace(mlLayer.LoadFilterScript))
                throw new SpatialVUException(@"Layer loader does not support LoadFilterScript: " + Name + @" ignoring...");


            using (OracleDataAdapter da = new OracleDataAdapter(mlLayer.SubstitutedCommandText(), mlLayer.MappedConnectionString))
            {
                // CommandTimeout is in seconds, so the query may run for ten minutes.
                da.SelectCommand.CommandTimeout = 600; // Give it a little more time
                // AddWithKey reads key information along with the rows. This fills dt.PrimaryKey
                // for the check below and for SaveCache's update and delete commands.
                da.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                DataTable dt = CreateDataTable();

                da.Fill(dt);

                // For a single numeric key, rows added later get keys counting down from -1 (the
                // first new row gets -1, the second -2), so they stay apart from positive loaded
                // keys. CreateInsertCommand treats this column as auto-increment and reads the
                // real key back with RETURNING.
                if (dt.PrimaryKey.Length == 1)
                {
                    DataColumn dc = dt.PrimaryKey[0];
                    if (dc.DataType == typeof(decimal)
                        || dc.DataType == typeof(int)
                        || dc.DataType == typeof(long))
                    {
                        if (!dc.AutoIncrement)
                        {
                            dc.AutoIncrement = true;
                            dc.AutoIncrementStep = -1;
                            dc.AutoIncrementSeed = -1;
                        }
                    }
                }

                if (worker != null && worker.CancellationPending)
                    return;

                mlLayer.Data = dt;
            }
            elapsedMs = sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Synchronous counterpart of StartLoad, with the same capture of errors into mError.
        /// </summary>
        public void Load()
        {
            try
            {
                Load(mLayer);
                mError = null;
            }
            catch (Exception e)
            {
                mError = e;
            }
        }

        /// <summary>
        /// With an empty connection string, the layer's own edits go back to its source table
        /// through SaveCache, and fields and saveCmdText are not used. Otherwise the mapped fields
        /// are appended to the table named by saveCmdText. Any exception is kept in mError.
        /// </summary>
        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string saveCmdText)
        {
            mError = null; // reset incase null is past below
            try
            {
                if (!(mLayer.Data is System.Data.DataTable))
                    throw new SpatialVUException(@" Layer cannot be saved if the Data is not a DataTable ");

                if (string.IsNullOrWhiteSpace(connectionString))
                    SaveCache(); // This will just save thecache and ignore the connection string and save command parameters
                else
                    AppendTable(connectionString, fields, saveCmdText);
            }
            catch (Exception e)
            {
                mError = e;
            }
        }

        /// <summary>
        /// Reads only the column layout and key of tableName. The always-false WHERE returns no
        /// rows and Fill(0, 0, dt) asks for none, leaving an empty table with typed columns.
        /// tableName goes into the SQL as given; in AppendTable it has already passed
        /// ValidateSqlName through TableExists.
        /// </summary>
        private DataTable GetSchemaTable(OracleConnection cn, string tableName)
        {
            DataTable dt = new DataTable();

            using (OracleDataAdapter da = new OracleDataAdapter("SELECT * FROM " + tableName + " WHERE 1=2", cn))
            {
                da.SelectCommand.CommandTimeout = 600; // Give it a little more time
                da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                da.Fill(0, 0, dt);
            }

            return dt;
        }

        /// <summary>
        /// Copies each record the field list selects into the table named by saveCmdText, creating
        /// the table from the field list when it doesn't exist, then inserts all rows with one
        /// adapter update. Values are placed by position, so field f fills column f of the target
        /// table, and the field order must match the table's column order.
        /// </summary>
        private void AppendTable(string connectionString, BrireLix.Spatial.VU.Saving.FieldList saveFieldList, string saveCmdText)
        {
            if (mLayer == null)
                return;

            if (!(mLayer.Data is System.Data.DataTable))
                return;

            DataTable outTable = (DataTable)mLayer.Data;

            using (OracleConnection cn = new OracleConnection(connectionString))
            {
                cn.Open();

                // TableExists also validates saveCmdText as a qualified name and throws for an
                // invalid one, before saveCmdText is used in any SQL here.
                bool bAppend = TableExists(saveCmdText, cn);

                DataTable saveTable;
                List<int> geomFields = new List<int>();

                if (bAppend)
                {
                    // An existing table's column order comes from the database, and it must line
                    // up with the field list because rows are filled by position.
                    saveTable = GetSchemaTable(cn, saveCmdText);

                    //Get list of indexes with UDT
                    for (int f = 0; f < saveFieldList.Count; f++)
                    {
                        BrireLix.Spatial.VU.Saving.Field fi = saveFieldList[f] as BrireLix.Spatial.VU.Saving.Field;
                        // Only the field's declared type is tested. The indexes collected here are
                        // converted to OracleGeometry for every saved record below.
                        if (typeof(Geometry).IsAssignableFrom(fi.Type))
                            geomFields.Add(f);
                    }
                }
                else
                {
                    saveTable = new DataTable();
                    List<string> uniqueFields = new List<string>();

                    //Set up columns and data types
                    for (int f = 0; f < saveFieldList.Count; f++)
                    {
                        BrireLix.Spatial.VU.Saving.Field fi = saveFieldList[f] as BrireLix.Spatial.VU.Saving.Field;
                        // Key fields are gathered for the primary key clause in CreateTable.
                        if (fi.PrimaryKey)
                            uniqueFields.Add(fi.TargetField);

                        if (typeof(Geometry).IsAssignableFrom(fi.Type)) // Target data is a geometry type
                        {
                            // The assignment changes the field object in the caller's list, so the
                            // column is created with the OracleGeometry type rather than the
                            // layer's geometry type.
                            fi.Type = typeof(BrireLix.Spatial.VU.OracleGeometryDecoder.OracleGeometry);
                            geomFields.Add(f);
                        }
                        // Columns are added in field order, which keeps the positional filling
                        // below aligned with the created table.
                        saveTable.Columns.Add(fi.TargetField, fi.Type);
                    }
                    // CreateTable takes the table name from TableName.
                    saveTable.TableName = saveCmdText;
                    CreateTable(cn, saveTable, uniqueFields);

                    // The new table's schema is read back, so saveTable holds the database's own
                    // column types rather than the in-memory ones.
                    saveTable = GetSchemaTable(cn, saveCmdText);
                }

                // ShouldSave filters records; a skipped record adds no row.
                int rowCount = saveFieldList.DataSource.RecordCount();
                // One buffer is reused for every record. Rows.Add copies the values into a new
                // row, so overwriting the array for the next record leaves earlier rows intact.
                object[] rows = new object[saveFieldList.Count];
                for (int r = 0; r < rowCount; r++)
                {
                    if (saveFieldList.ShouldSave(r))
                    {
                        for (int f = 0; f < saveFieldList.Count; f++)
                        {
                            //Convert geometry fields to UDT class instances
                            if (geomFields.Contains(f))
                            {
                                // A null or non-Geometry value becomes null through the as cast
                                // and is passed to FromGeometry as null.
                                Geometry geom = (saveFieldList[f] as BrireLix.Spatial.VU.Saving.Field).GetValue(r) as Geometry;
                                rows[f] = BrireLix.Spatial.VU.OracleGeometryDecoder.OracleGeometry.FromGeometry(geom);
                            }
                            else
                                rows[f] = (saveFieldList[f] as BrireLix.Spatial.VU.Saving.Field).GetValue(r);
                        }

                        // New rows have RowState Added, which is what the adapter update below
                        // inserts.
                        saveTable.Rows.Add(rows);
                    }
                }

                // The command builder derives an INSERT from this SELECT. saveTable holds only
                // Added rows, so Update issues inserts only.
                using (OracleDataAdapter da = new OracleDataAdapter(@"SELECT * FROM " + saveCmdText, cn))
                {
                    // The builder attaches itself to da. The variable is not read again, but
                    // creating it is what gives Update its commands.
                    OracleCommandBuilder cb = new OracleCommandBuilder(da);
                    da.Update(saveTable);
                }
            }

            // The layer's table is marked unchanged only after the copy succeeds. An exception
            // skips this line and the pending changes remain.
            outTable.AcceptChanges();
        }

        /// <summary>
        /// Lists the columns of UISaveCommandText as a field list. Target names and types come from
        /// the database, and the source defaults to the same name. Returns null when no table is
        /// set or anything fails, including a name that ValidateSqlName rejects.
        /// </summary>
        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {
            BrireLix.Spatial.VU.Saving.FieldList res;

            try
            {
                using (OracleConnection cn = new OracleConnection(UISaveConnectionString))
                {
                    BrireLix.Spatial.VU.Saving.FieldList ret = new BrireLix.Spatial.VU.Saving.FieldList();
                    ret.AllowEdit = true;
                    ret.AllowRemove = true;

                    // Checked before Open, so an empty table name opens no connection; the using
                    // block still disposes it.
                    if (UISaveCommandText.Trim() == string.Empty)
                        return null;

                    cn.Open();
                    ValidateSqlName(cn, UISaveCommandText, true);

                    string cmdText = @"SELECT * FROM " + UISaveCommandText;
                    DataTable dt = new DataTable();

                    using (OracleDataAdapter da = new OracleDataAdapter(cmdText, cn))
                    {
                        // At most one row is read, because only the column types are needed.
                        da.Fill(0, 1, dt);
                    }

                    foreach (DataColumn dc in dt.Columns)
                        ret.Add(new BrireLix.Spatial.VU.Saving.Field() { TargetField = dc.ColumnName, Type = dc.DataType, SourceDefault = dc.ColumnName, TargetEditable = false, SourceEditable = true });

                    cn.Close();
                    res = ret;
                }
            }
            catch (Exception)
            {
                res = null;
            }

            return res;
        }

        /// <summary>
        /// Builds and runs CREATE TABLE from the DataTable's columns. Every name is checked by
        /// DBMS_ASSERT first, so an invalid name throws before any SQL runs. Example: columns ID
        /// (int) and NAME (string, MaxLength 50) with no unique fields give CREATE TABLE T( ID
        /// NUMBER(38) NULL,NAME VARCHAR2(50) NULL), because a new DataColumn allows nulls by
        /// default.
        /// </summary>
        private void CreateTable(OracleConnection cn, DataTable saveTable, IList<string> UniqueFields)
        {
            ValidateSqlName(cn, saveTable.TableName, true);
            foreach (DataColumn column in saveTable.Columns)
                ValidateSqlName(cn, column.ColumnName, false);
            foreach (string uniqueField in UniqueFields)
                ValidateSqlName(cn, uniqueField, false);

            StringBuilder createSql = new StringBuilder("CREATE TABLE ");
            createSql.Append(saveTable.TableName);
            createSql.Append("( ");

            // Each column is mapped by its exact .NET type. A type not listed throws, so the table
            // is not created.
            for (int pos = 0; pos < saveTable.Columns.Count; pos++)
            {
                DataColumn column = saveTable.Columns[pos];
                if (pos > 0)
                    createSql.Append(",");
                createSql.Append(column.ColumnName);
                createSql.Append(" ");

                // Oh all wrapped upinto one there must be a better way.... otherwise how about a .ToExactString() on the SqlDbType.....
                if (column.DataType == typeof(int))
                    createSql.Append("NUMBER(38)");
                else if (column.DataType == typeof(long))
                    createSql.Append("NUMBER(64)");
                else if (column.DataType == typeof(ulong))
                    createSql.Append("NUMBER(64)");
                else if (column.DataType == typeof(double))
                    createSql.Append("DOUBLE PRECISION");
                else if (column.DataType == typeof(decimal))
                    createSql.Append("DECIMAL");
                else if (column.DataType == typeof(float))
                    createSql.Append("FLOAT");
                else if (typeof(Geometry).IsAssignableFrom(column.DataType)) // IsAssignableFrom ie. is the UDT derived from base geometry class
                {
                    if (!blReallyCreateUdtTypes)
                        createSql.Append("VARCHAR2(MAX)");
                    else
                        createSql.Append("SDO_GEOMETRY");
                }
                else if (column.DataType == typeof(string))
                {
                    createSql.Append("VARCHAR2(");
                    if (column.MaxLength >= 0)
                        createSql.Append(column.MaxLength);
                    else
                        createSql.Append("MAX");
                    createSql.Append(')');
                }
                else if (column.DataType == typeof(byte[]))
                {
                    createSql.Append("BLOB(");
                    if (column.MaxLength >= 0)
                        createSql.Append(column.MaxLength);
                    else
                        createSql.Append("MAX");
                    createSql.Append(')');
                }
                else if (column.DataType == typeof(DateTime))
                    createSql.Append("DATE");
                else if (column.DataType == typeof(bool))
                    createSql.Append("SMALLINT");
                else if (column.DataType == typeof(short))
                    createSql.Append("NUMBER(*,0)");
                else if (column.DataType == typeof(byte))
                    createSql.Append("SMALLINT");
                else if (column.DataType == typeof(BrireLix.Spatial.VU.OracleGeometryDecoder.OracleGeometry))
                    createSql.Append("SDO_GEOMETRY");
                else
                    throw new SpatialVUException(@"Cannot save a field with type: " + column.DataType.ToString());

                // A key column gets NOT NULL, its key coming from the PRIMARY KEY clause below. Any
                // other column that allows nulls gets NULL instead.
                if (UniqueFields.Contains(column.ColumnName))
                    createSql.Append(" NOT NULL");
                else if (column.AllowDBNull)
                    createSql.Append(" NULL");

                if (column.AutoIncrement)
                    createSql.Append(" AUTOINCREMENT");

                // UNIQUE is added to a column only when no key fields were given.
                if (column.Unique && UniqueFields.Count == 0) // Only set unique on as table constraint if theres more than one column
                    createSql.Append(" UNIQUE");
            }

            if (UniqueFields.Count > 0)
            {
                createSql.Append(", PRIMARY KEY(");

                for (int pos = 0; pos < UniqueFields.Count; pos++)
                {
                    if (pos > 0)
                        createSql.Append(',');
                    createSql.Append(UniqueFields[pos]);
                }
                createSql.Append(')');
            }

            createSql.Append(')');

            // Runs on the caller's open connection.
            new OracleCommand(createSql.ToString(), cn).ExecuteNonQuery();
        }

        /// <summary>
        /// Only CreateTable reads this flag, so it affects new tables and not existing ones.
        /// </summary>
        public bool UseUDTs
        {
            get { return blReallyCreateUdtTypes; }
            set { blReallyCreateUdtTypes = value; }
        }

        /// <summary>
        /// Returns the captured name that follows FROM in a SELECT. For example, "SELECT * FROM
        /// roads WHERE id &gt; 0" gives "roads".
        /// </summary>
        private string GetTableReferece(string text)
        {
            Regex regFrom = new Regex(@"(?:\s|^)SELECT.*FROM\b\s*([""$\[\]\w\d().]+)(?:[^\w]|$)", RegexOptions.IgnoreCase);
            Match from = regFrom.Match(text);
            if (from != null && from.Groups.Count > 1)
                return from.Groups[1].Value;

            return null;
        }

        /// <summary>
        /// Resolves the destination for SaveCache and its commands. An unnamed table takes its name
        /// from the layer's CommandText and keeps it, so later calls reuse the stored name. A
        /// SchemaName extended property is added in front with a dot.
        /// </summary>
        private string GetTableReferece(DataTable table)
        {
            if (table.TableName == string.Empty || table.TableName == null) // If no tablename
            {
                table.TableName = GetTableReferece(mLayer.CommandText);
                if (table.TableName == null)
                    return null;
            }

            string schemaName = (table.ExtendedProperties["SchemaName"] ?? string.Empty).ToString();
            if (schemaName != string.Empty)
                return schemaName + '.' + table.TableName;

            return table.TableName;
        }

        /// <summary>
        /// Writes the layer's pending edits back to its source. When the destination exists,
        /// deletes, updates and inserts go through hand-built commands. Otherwise the table is
        /// created from the layer's schema and its rows go through a command builder.
        /// </summary>
        private void SaveCache()
        {
            if (mLayer == null)
                return;

            DataTable dt = mLayer.Data as DataTable;
            if (dt == null)
                return;

            using (OracleConnection cn = new OracleConnection(mLayer.MappedConnectionString))
            {
                cn.Open();

                // Geometry-derived columns are collected so the RowUpdating handler can convert
                // their values per row.
                List<DataColumn> geomFields = new List<DataColumn>();

                // Get columns with UDT and insert oracle geometry type objects instead of a Geometry derived type
                foreach (DataColumn dc in dt.Columns)
                    if (typeof(Geometry).IsAssignableFrom(dc.DataType)) // IsAssignableFrom ie. is the UDT derived from base geometry class
                        geomFields.Add(dc);

                string tableReference = GetTableReferece(dt);
                if (tableReference == null)
                    throw new SpatialVUException(@"Oracle Data Layer loader cannot determine the destination table for the unnamed layer cache");

                //Add table if not exists
                if (TableExists(tableReference, cn))
                {
                    // The SELECT only gives the adapter a base; the insert, update and delete
                    // commands are replaced below.
                    using (OracleDataAdapter da = new OracleDataAdapter(mLayer.SubstitutedCommandText(), cn))
                    {
                        // This handler is subscribed before da_RowUpdating, so for each row the
                        // geometry conversion runs first and leaves geometryUpdateRow for the
                        // second handler.
                        da.RowUpdating += (sender, args) => da_RowGeometryUpdating(sender, args, geomFields);
                        da.InsertCommand = CreateInsertCommand(dt);
                        da.InsertCommand.Connection = cn;
                        // CreateUpdateCommand and CreateDeleteCommand throw when the table has no
                        // primary key, so a keyless table cannot be saved through this branch.
                        da.UpdateCommand = CreateUpdateCommand(dt);
                        da.UpdateCommand.Connection = cn;
                        da.DeleteCommand = CreateDeleteCommand(dt);
                        da.DeleteCommand.Connection = cn;
                        da.RowUpdating += new OracleRowUpdatingEventHandler(this.da_RowUpdating);

                        // Deleted rows go first, then modified rows, then added rows, each in its
                        // own Update call. Sending deletes first lets an insert reuse a key that a
                        // delete in the same save has just freed.
                        foreach (DataViewRowState state in new DataViewRowState[] { DataViewRowState.Deleted, DataViewRowState.ModifiedCurrent, DataViewRowState.Added })
                        {
                            DataRow[] updRows = dt.Select("", "", state);
                            if (updRows != null && updRows.Length > 0)
                                da.Update(updRows);
                        }

                        // Ends the existing-table path; the creation path is the else branch.
                        return;
                    }
                }
                else
                {
                    // Clone copies the columns, key and table name without rows, and Merge then
                    // brings the rows in. The table that is pushed is therefore a copy, not the
                    // layer's own table.
                    DataTable schemaTable = dt.Clone();
                    schemaTable.Merge(dt);

                    // An empty key list is passed, so no primary key clause is generated.
                    CreateTable(cn, schemaTable, new string[] { });

                    using (OracleDataAdapter da = new OracleDataAdapter(mLayer.SubstitutedCommandText(), cn))
                    {
                        // The builder attaches itself to da; the instance is not kept.
                        new OracleCommandBuilder(da);
                        da.RowUpdating += (sender, args) => da_RowGeometryUpdating(sender, args, geomFields);
                        da.Update(schemaTable);
                    }
                }
            }
        }

        /// <summary>
        /// Builds UPDATE with named binds. Example: key ID and column NAME on table ROADS give
        /// UPDATE ROADS SET NAME = :NAME WHERE ID = :ID. Key and read-only columns are left out of
        /// SET.
        /// </summary>
        private OracleCommand CreateUpdateCommand(DataTable dataTable)
        {
            StringBuilder updateText = new StringBuilder("UPDATE ");
            updateText.Append(FixTableName(GetTableReferece(dataTable)));
            updateText.Append(" SET ");

            int colPos = 0;
            List<DataColumn> PrimaryKey = new List<DataColumn>(dataTable.PrimaryKey);

            if (PrimaryKey.Count == 0)
                throw new SpatialVUException(@"Unable to create update command: no primary key: ");

            foreach (DataColumn column in dataTable.Columns)
            {
                if (PrimaryKey.Contains(column))
                    continue;

                if (column.ReadOnly)
                    continue;

                if (colPos > 0)
                    updateText.Append(", ");
                // The column name goes through FixTableName, which double-quotes names containing
                // a space, dash or dollar. The bind name comes from FixColumnName, which replaces
                // spaces with underscores.
                updateText.Append(FixTableName(column.ColumnName));
                updateText.Append(" = ");
                updateText.Append(FixColumnName(column.ColumnName));
                colPos++;
            }

            updateText.Append(" WHERE ");

            colPos = 0;
            foreach (DataColumn column in PrimaryKey)
            {
                if (colPos > 0)
                    updateText.Append(" AND ");
                updateText.Append(FixTableName(column.ColumnName));
                updateText.Append(" = ");
                updateText.Append(FixColumnName(column.ColumnName));
                colPos++;
            }

            OracleCommand updateCommand = new OracleCommand(updateText.ToString());
            // BindByName makes Oracle match parameters to placeholders by name rather than by
            // position.
            updateCommand.BindByName = true;

            // One parameter for each key column and each writable column, matching each
            // placeholder once.
            foreach (DataColumn column in dataTable.Columns)
            {
                if (PrimaryKey.Contains(column) || !column.ReadOnly)
                    updateCommand.Parameters.Add(CreateParameter(column.ColumnName, column.DataType, ParameterDirection.Input));
            }
            return updateCommand;
        }

        /// <summary>
        /// Builds DELETE with the key in the WHERE clause; for example DELETE ROADS WHERE ID = :ID.
        /// Oracle accepts DELETE without FROM.
        /// </summary>
        private OracleCommand CreateDeleteCommand(DataTable dataTable)
        {

            StringBuilder deleteText = new StringBuilder("DELETE ");
            deleteText.Append(FixTableName(GetTableReferece(dataTable)));
            deleteText.Append(" WHERE ");

            List<DataColumn> PrimaryKey = new List<DataColumn>(dataTable.PrimaryKey);
            if (PrimaryKey.Count == 0)
                throw new SpatialVUException(@"Unable to create delete command: no primary key: ");

            int colPos = 0;
            foreach (DataColumn column in PrimaryKey)
            {
                if (colPos > 0)
                    deleteText.Append(" AND ");
                deleteText.Append(FixTableName(column.ColumnName));
                deleteText.Append(" = ");
                deleteText.Append(FixColumnName(column.ColumnName));
                colPos++;
            }

            OracleCommand deleteCommand = new OracleCommand(deleteText.ToString());
            deleteCommand.BindByName = true;

            foreach (DataColumn column in PrimaryKey)
                deleteCommand.Parameters.Add(CreateParameter(column.ColumnName, column.DataType, ParameterDirection.Input));

            return deleteCommand;
        }

        /// <summary>
        /// Builds INSERT without auto-increment and read-only columns. Example: columns ID
        /// (auto-increment) and NAME on ROADS give INSERT INTO ROADS(NAME) VALUES (:NAME) RETURNING
        /// ID INTO :ID.
        /// </summary>
        private OracleCommand CreateInsertCommand(DataTable dataTable)
        {
            StringBuilder insertText = new StringBuilder(@"INSERT INTO ");
            insertText.Append(FixTableName(GetTableReferece(dataTable)));
            insertText.Append('(');

            DataColumn autoIncrementColumn = null;

            int colPos = 0;
            foreach (DataColumn column in dataTable.Columns)
            {
                if (column.AutoIncrement)
                {
                    // If several columns are auto-increment, only the last one is kept for
                    // RETURNING.
                    autoIncrementColumn = column; // Not supported by oracle
                    continue;
                }

                if (column.ReadOnly)
                    continue;

                if (colPos > 0)
                    insertText.Append(", ");
                insertText.Append(FixTableName(column.ColumnName));
                colPos++;
            }

            insertText.Append(@") VALUES (");

            colPos = 0;
            foreach (DataColumn column in dataTable.Columns)
            {
                if (column.AutoIncrement || column.ReadOnly)
                    continue;

                if (colPos > 0)
                    insertText.Append(", ");
                insertText.Append(FixColumnName(column.ColumnName));
                colPos++;
            }
            insertText.Append(')');

            if (autoIncrementColumn != null)
            {
                insertText.Append(" RETURNING ");
                insertText.Append(autoIncrementColumn.ColumnName);
                insertText.Append(" INTO ");
                insertText.Append(FixColumnName(autoIncrementColumn.ColumnName));
            }


            OracleCommand insertCommand = new OracleCommand(insertText.ToString());
            insertCommand.BindByName = true;

            foreach (DataColumn column in dataTable.Columns)
                if (!(column.AutoIncrement || column.ReadOnly))
                    insertCommand.Parameters.Add(CreateParameter(column.ColumnName, column.DataType, ParameterDirection.Input));

            // The output parameter is tied to the column through SourceColumn. This lets the
            // adapter write the key the database returns back into the row, in place of the
            // negative value from Load.
            if (autoIncrementColumn != null)
                insertCommand.Parameters.Add(CreateParameter(autoIncrementColumn.ColumnName, autoIncrementColumn.DataType, ParameterDirection.Output));

            return insertCommand;
        }

        /// <summary>
        /// The bind name comes from FixColumnName, the same function the command builders use for
        /// placeholders, so names always match. SourceColumn lets the adapter take each value from
        /// the row.
        /// </summary>
        private OracleParameter CreateParameter(string columnName, Type type, ParameterDirection direction)
        {
            OracleParameter ret = new OracleParameter(FixColumnName(columnName), GetOracleDbType(type));
            ret.SourceColumn = columnName;
            ret.Direction = direction;

            // Geometry and any type derived from it get the SDO_GEOMETRY object type name.
            if (typeof(Geometry).IsAssignableFrom(type))
                ret.UdtTypeName = @"MDSYS.SDO_GEOMETRY";

            if (type == typeof(decimal))
                ret.DbType = DbType.Decimal;

            return ret;
        }

        /// <summary>
        /// Example: "gis.road-lines" becomes gis."road-lines"; a part without a space, dash or
        /// dollar is left bare.
        /// </summary>
        private static string FixTableName(string tableName)
        {
            tableName = tableName.Replace("EXEC ", string.Empty);
            string[] parts = tableName.Split(new char[] { '.' });
            StringBuilder temp = new StringBuilder();
            for (int pos = 0; pos < parts.Length; pos++)
            {
                if (temp.Length > 0)
                    temp.Append('.');

                bool bracket = parts[pos].IndexOfAny(new char[] { ' ', '-', '$' }) >= 0;
                if (bracket)
                    temp.Append('"');
                temp.Append(parts[pos]);
                if (bracket)
                    temp.Append('"');
            }

            return temp.ToString();
        }

        /// <summary>
        /// Types are matched exactly, except that Geometry-derived types map to Object. Any other
        /// type, bool for example, throws, and so does every
        /// command builder that binds such a column.
        /// </summary>
        private OracleDbType GetOracleDbType(Type type)
        {
            if (type == typeof(int))
                return OracleDbType.Int32;
            else if (type == typeof(short))
                return OracleDbType.Int16;
            else if (type == typeof(byte))
                return OracleDbType.Byte;
            else if (type == typeof(long))
                return OracleDbType.Int64;
            else if (type == typeof(string))
                return OracleDbType.NVarchar2;
            else if (type == typeof(byte[]))
                return OracleDbType.Blob;
            else if (type == typeof(double))
                return OracleDbType.Double;
            else if (type == typeof(float))
                return OracleDbType.Single;
            else if (type == typeof(decimal))
                return OracleDbType.Decimal;
            else if (type == typeof(DateTime))
                return OracleDbType.Date;
            else if (typeof(Geometry).IsAssignableFrom(type))
                return OracleDbType.Object;

            throw new SpatialVUException(@"SQL Type not supported with LayerLoader: ");
        }

        /// <summary>
        /// Example: "road name" becomes ":road_name", a bind placeholder.
        /// </summary>
        private string FixColumnName(string columnName)
        {
            columnName = columnName.Replace("EXEC ", string.Empty);
            columnName = columnName.Replace(' ', '_');
            return @":" + columnName;
        }

        /// <summary>
        /// The name is bound, not concatenated. DBMS_ASSERT raises an Oracle error for a name it
        /// rejects, which ExecuteScalar throws; the returned value is discarded. qualified set to
        /// true accepts dotted names.
        /// </summary>
        private static void ValidateSqlName(OracleConnection cn, string name, bool qualified)
        {
            string sql = qualified
                ? @"SELECT DBMS_ASSERT.QUALIFIED_SQL_NAME(:name) FROM DUAL"
                : @"SELECT DBMS_ASSERT.SIMPLE_SQL_NAME(:name) FROM DUAL";
            using (OracleCommand cmd = new OracleCommand(sql, cn))
            {
                cmd.Parameters.Add(new OracleParameter("name", name));
                cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// The name is validated first, so an invalid reference throws instead of returning false.
        /// A single-part name is counted in user_tables after "EXEC " and square brackets are
        /// removed.
        /// </summary>
        private static bool TableExists(string tableReference, OracleConnection cn)
        {
            bool res = false;
            ValidateSqlName(cn, tableReference, true);
            string[] parts = tableReference.Split('.');

            if (parts.Length == 1)
            {
                OracleCommand cmd = new OracleCommand(@"SELECT COUNT(*) FROM user_tables WHERE UPPER(table_name) = UPPER(:tableName)", cn);
                cmd.Parameters.Add(new OracleParameter("tableName", tableReference.Replace("EXEC ", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty)));
                if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    res = true;

            }
            else
            {
                OracleCommand cmd = new OracleCommand(@"SELECT COUNT(*) FROM all_tables WHERE UPPER(owner) = UPPER(:schemaName) AND UPPER(table_name) = UPPER(:tableName)", cn);
                cmd.Parameters.Add(new OracleParameter("schemaName", parts[0].Replace("EXEC ", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty)));
                cmd.Parameters.Add(new OracleParameter("tableName", parts[1].Replace("EXEC ", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty)));
                if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    res = true;
            }

            return res;
        }

        /// <summary>
        /// Shared by the two RowUpdating handlers for the row being sent. It is set only when every
        /// parameter of that row's command was converted.
        /// </summary>
        private OracleRowUpdatingEventArgs geometryUpdateRow;


        /// <summary>
        /// For inserts, updates and deletes, each parameter that matches a geometry column through
        /// its SourceColumn is given the row's value converted to OracleGeometry. Values are
        /// staged in arr and written only after every geometry parameter was converted; other
        /// parameters keep the values the adapter set from the row.
        /// </summary>
        private void da_RowGeometryUpdating(object sender, OracleRowUpdatingEventArgs args, List<DataColumn> geometryUpdateColumns)
        {
            geometryUpdateRow = null;

            if (args.StatementType != StatementType.Insert
                && args.StatementType != StatementType.Update
                && args.StatementType != StatementType.Delete)
                return;

            object[] arr = new object[args.Command.Parameters.Count];
            for (int prm = 0; prm < args.Command.Parameters.Count; prm++)
            {
                int src = geometryUpdateColumns.FindIndex(col => (col.ColumnName == (args.Command.Parameters[prm] as OracleParameter).SourceColumn));

                if (src < 0)
                    continue;

                Geometry geom = args.Row[geometryUpdateColumns[src]] as Geometry;
                BrireLix.Spatial.VU.OracleGeometryDecoder.OracleGeometry dbGeom = BrireLix.Spatial.VU.OracleGeometryDecoder.OracleGeometry.FromGeometry(geom);
                arr[prm] = dbGeom;
            }

            for (int prm = 0; prm < args.Command.Parameters.Count; prm++)
                if (arr[prm] != null)
                    (args.Command.Parameters[prm] as OracleParameter).Value = arr[prm];

            if (Array.IndexOf(arr, null) < 0)
                geometryUpdateRow = args;
        }

        /// <summary>
        /// Runs after the geometry handler. It acts only when geometryUpdateRow is set, copying
        /// each parameter's value from the row column named by its SourceColumn.
        /// </summary>
        private void da_RowUpdating(object sender, OracleRowUpdatingEventArgs args)
        {
            if (geometryUpdateRow == null)
                return;

            for (int p = 0; p < args.Command.Parameters.Count; p++)
                (args.Command.Parameters[p] as OracleParameter).Value = args.Row[args.Command.Parameters[p].SourceColumn];
        }

        public void ClearErrors()
        {
            mError = null;
        }

        /// <summary>
        /// Returns the column layout of the layer's query without any rows. Parameters are set
        /// first so that SubstitutedCommandText has values to substitute.
        /// </summary>
        public object LoadSchema()
        {
            Layer.SetBaseParameters();
            Layer.SetDefaultParameters();

            DataTable dt = new DataTable();

            using (OracleConnection cn = new OracleConnection(Layer.MappedConnectionString))
            {
                cn.Open();
                // AddWithKey brings in key information, and FillSchema reads no rows.
                new OracleDataAdapter(new OracleCommand(Layer.SubstitutedCommandText(), cn) { }) { MissingSchemaAction = MissingSchemaAction.AddWithKey }.FillSchema(dt, SchemaType.Mapped);
                cn.Close();
            }

            return dt;
        }

        public bool IsCancellationPending
        {
            get
            {
                return w != null && w.CancellationPending;
            }
        }
        public void ClearCacheing()
        {
        }

        public string UISaveConnectionString
        {
            get { return mUISaveConnectionString; }
            set { mUISaveConnectionString = value; }
        }

        public string UISaveCommandText
        {
            get { return mUISaveCommandText; }
            set { mUISaveCommandText = value; }
        }

        public bool CanBrowseData => true;
    }
}
