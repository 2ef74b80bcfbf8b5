using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Threading;
using System.Diagnostics;
using Microsoft.Data.SqlClient;

namespace BrireLix.Spatial.LayerLoaders
{
    /// <summary>
    /// Loader for DBaseFile data, and saver to SQLServer.
    /// </summary>
    public partial class DBaseFileDataLoader : ILayerLoader, IDisposable
    {
        BackgroundWorker backgroundWorker;
        Layer layer;
        DBaseFile dataSource;
        EventHandler loadComplete;
        Exception error;
        long elapsedMilliseconds;
        string fileName;
        List<string> usedColumns = new List<string>();
        List<int> usedColumnIndices = new List<int>();
        object loadLock = new object();
        bool usesUDT;
        string uiSaveConnectionString;
        string uiSaveCommandText;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DBaseFileDataLoader()
        {
        }

        /// <summary>
        /// Name of the format (DBaseFileDataLoader).
        /// </summary>
        public string Name
        {
            get
            {
                return "DBaseFileDataLoader";
            }
        }

        /// <summary>
        /// The data source being loaded. Changing this does nothing but set the value.
        /// </summary>
        public Layer DataSource
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
            }
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool HasLoadableProjection()
        {
            return false;
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool CanSave
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void RefreshSource()
        {
        }

        /// <summary>
        /// Start a load of the data.
        /// </summary>
        /// <remarks>
        /// This function will call <see cref="Cancel"/> before starting, so that it is
        /// safe to invoke a second time, to restart the load.
        /// </remarks>
        public void StartLoad()
        {
            // Stop any existing load.
            Cancel();

            // Clear any previous load.
            elapsedMilliseconds = 0;
            if (backgroundWorker != null)
            {
                backgroundWorker.Dispose();
            }
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            // The worker is passed as the argument, but DoWork reads it from sender, so the
            // argument is never used.
            backgroundWorker.RunWorkerAsync(backgroundWorker);
        }   

        void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only interested in the latest one.
            if (backgroundWorker != sender)
            {
                return;
            }

            // Clear the object, just to be safe, in case the event handler wants to do something
            // with IsBusy
            backgroundWorker = null;

            // The field is already null here, so a handler that checks Busy or
            // IsCancellationPending sees false and can call StartLoad again straight away.
            if (loadComplete != null)
            {
                loadComplete(this, e);
            }
        }

        void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker w = sender as BackgroundWorker;
            // This runs outside the try, so layer must be set before StartLoad. If it fails, the
            // exception reaches the completion handler through e.Error, not through Error.
            Thread.CurrentThread.Name = "SDS Data Background Load : " + layer.Description;
            try
            {
                // Errors are stored in Error and are not rethrown, so Loaded is still raised after
                // a failed load. Handlers should check Error.
                // Loads and schema reads share the column lists and file name, so they run one
                // at a time.
                lock (loadLock)
                {
                    Load(w, e);
                    error = null;
                }
            }
            catch (Exception x)
            {
                error = x;
            }
        }

        /// <summary>
        /// True if the loader is busy with the current previous operation.
        /// </summary>
        /// <remarks>
        /// This is quite efficient, so the caller can just wait on this for busy load operations
        /// to complete.
        /// </remarks>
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

        /// <summary>
        /// An event that is signalled when the loader has finished loading data, or has been cancelled.
        /// </summary>
        /// <remarks>
        ///<para>
        /// In multi-threaded applications, you should consider using <see cref="Busy"/> instead as the
        /// timing of this event can be tricky.
        ///</para>
        ///<para>
        /// This event is only signalled if StartLoad() is called. As a PlugIn, when you are
        /// CalledBySystem == false, this should always happen.
        ///</para>
        /// </remarks>
        public event EventHandler Loaded
        {
            add
            {
                // This is a lock-free add. It retries if another thread changed loadComplete
                // between the read and the swap, so no subscriber is lost.
                EventHandler old = loadComplete;
                EventHandler assumed;
                do
                {
                    assumed = old;
                    EventHandler newValue = (EventHandler)Delegate.Combine(assumed, value);
                    // CompareExchange returns the value it found. If that differs from assumed,
                    // another thread won the race and the combine is redone on the newer list.
                    old = System.Threading.Interlocked.CompareExchange<EventHandler>(ref loadComplete, newValue, assumed);
                } while (old != assumed);
            }
            remove
            {
                EventHandler old = loadComplete;
                EventHandler assumed;
                do
                {
                    assumed = old;
                    // This works the same way as add. Removing a handler that is not subscribed
                    // leaves the list unchanged.
                    EventHandler newValue = (EventHandler)Delegate.Remove(assumed, value);
                    old = System.Threading.Interlocked.CompareExchange<EventHandler>(ref loadComplete, newValue, assumed);
                } while (old != assumed);
            }
        }


        /// <summary>
        /// Cancel any current operation.
        /// </summary>
        /// <remarks>
        /// If there is no previous operation this function does nothing.
        /// A previous operation will be cancelled in most cases (it depends on what was being done, and
        /// when the Cancel occurs).
        /// </remarks>
        public void Cancel()
        {
            if (backgroundWorker == null)
            {
                return;
            }
            // This only asks the worker to stop. Load never checks CancellationPending, so a
            // running load completes.
            backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// In the event of an error, this property will hold the error message.
        /// </summary>
        /// <remarks>
        /// Note that the properties setter is exposed for convenience, but the getter is exposed for external
        /// consumers of this API. This is because you may wish to manufacture an error situation in your user
        /// interfaces (for example, validating a connection string), and since you also need to be able to clear
        /// the error state on your own we expose both the setter and getter.
        /// 
        /// You should not rely on the Getter to trigger UIs that update controls when an error occurs - that is
        /// duplication of the event mechanism.
        /// </remarks>
        public Exception Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
            }
        }

        /// <summary>
        /// The time taken to do the last load, or 0 if not successfully loaded or never loaded.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get
            {
                return elapsedMilliseconds;
            }
        }

        private void ParseCommandText(Layer layer)
        {
            // The command text is the file name, optionally followed by comma-separated column
            // names. For example, "roads.dbf, Name, Type" gives the file roads.dbf and the columns
            // "name" and "type". Split always returns at least one element, so splitted[0] exists
            // even for blank text.
            string[] splitted = layer.SubstitutedCommandText().Trim().Split(new char[] { ',' });
            // The path is resolved against the mapped connection string, which is read from the
            // layer parameter.
            fileName = this.layer.GetFullFilePath(layer.MappedConnectionString, splitted[0].Trim());
            usedColumns.Clear();
            for (int i = 1; i < splitted.Length; i++)
            {
                // Names are trimmed and lowercased before they are looked up with FieldIndex.
                usedColumns.Add(splitted[i].Trim().ToLower());
            }
        }

        void Load(BackgroundWorker worker, DoWorkEventArgs e)
        {
            Stopwatch loadTimer = Stopwatch.StartNew();

            // A new table is built on each load, so layer.Data is only replaced once every row has
            // been read.
            DataTable data = new DataTable();

            // Find which columns are used.
            ParseCommandText(layer);

            if (dataSource != null)
            {
                dataSource.Close();
            }
            dataSource = new DBaseFile();
            dataSource.UsedColumns = usedColumns;
            dataSource.OpenRead(fileName);
            // CheckColumns must run before entry is sized, because it fills usedColumnIndices.
            CheckColumns(dataSource);

            // One buffer is reused for every record. Rows.Add copies the values into a new
            // DataRow, so reusing it is fine.
            object[] entry = new object[usedColumnIndices.Count];

            dataSource.AddColumns(data, usedColumnIndices.ToArray());

            int len = dataSource.RecordCount;

            int i,j;

            // The filter wraps the same entry array, so the script sees the current record's
            // values at the moment it is evaluated.
            Layer.ArrayWrapper filter = new Layer.ArrayWrapper(data){Array = entry, Script=layer.LoadFilterScript};

            for (j = 0; j < len; j++)
            {
                // Records are visited by position, from 0 to RecordCount - 1.
                dataSource.RecordNumber = j;
                // Records marked deleted are skipped before the filter runs and never reach the
                // table.
                if (dataSource.Deleted)
                {
                    continue;
                }
                // Values are copied in usedColumnIndices order, which matches the column order
                // given to AddColumns.
                for (i = 0; i < usedColumnIndices.Count; i++)
                {
                    entry[i] = dataSource.Fields[usedColumnIndices[i]].Value;
                }
                // Only records the filter script accepts are added.
                if (filter.EvaluateBool())
                {
                    data.Rows.Add(entry);
                }
            }

            // The file is closed and released before the table is published, so Close afterwards
            // has nothing left to close.
            dataSource.Close();
            dataSource = null;
            // After this, all rows are in the Unchanged state, so the loaded data does not show up
            // as pending inserts.
            data.AcceptChanges();

            // layer.Data is only assigned when the whole load succeeds. On an exception the
            // previous data stays in place.
            layer.Data = data;
            // This is set only when the load reaches the end. A failed background load leaves the
            // 0 set by StartLoad.
            elapsedMilliseconds = loadTimer.ElapsedMilliseconds;
        }

        private void CheckColumns(DBaseFile dbf)
        {
            // The indices are rebuilt on every call, because Load and LoadSchema share this list.
            usedColumnIndices.Clear();

            // If no specific fields, load them all.
            if (usedColumns.Count == 0)
            {
                // With no column list, every field is used in file order, and the Active flags are
                // left as they are.
                for (int i = 0; i < dbf.Fields.Count; i++)
                {
                    usedColumnIndices.Add(i);
                }
                return;
            }

            // Disable them all first, then enable the ones we want.
            for (int i = 0; i < dbf.Fields.Count; i++)
            {
                // With a column list, only the named fields stay active on the reader.
                dbf.Fields[i].Active = false;
            }

            for (int i = 0; i < usedColumns.Count; i++)
            {
                // The result follows the order given in the command text, not the file's field
                // order.
                int index = dbf.FieldIndex(usedColumns[i]);
                if (index == -1)
                {
                    // An unknown column name stops the whole load or schema read.
                    throw new SpatialVUException("Column not found:" + usedColumns[i]);
                }
                dbf.Fields[index].Active = true;
                usedColumnIndices.Add(index);
            }
        }


        /// <summary>
        /// Perform a synchronous load of the data.
        /// </summary>
        /// <remarks>
        /// This will not be cancellable as it has no asynchronous operation performed.
        /// 
        /// This function will populate the layer.Data field with a complete DataTable.
        /// 
        /// If there is an error it will store it in the Error property; as usual in the SpatialVU interface
        /// no exception will be raised to the caller.
        /// </remarks>
        public void Load()
        {
            try
            {
                // A null worker and null event args are passed, so nothing here can be cancelled.
                Load(null, null);
                // A successful synchronous load clears any earlier error.
                error = null;
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        /// <summary>
        /// Perform a synchronous save of the data.
        /// </summary>
        /// <remarks>
        ///<para>
        /// The implementation saves to SQL Server.
        ///</para>
        ///<para>
        /// The following types of data are created. The data can contain NULLs, column types are as
        /// specified. Any other column types cause an error.
        ///</para>
        ///<para>
        /// The following table data is supported:
        ///<list type="bullet">
        ///<item>
        ///<term>Integer</term>
        ///<description>Mapped to INTEGER</description>
        ///</item>
        ///<item>
        ///<term>Double</term>
        ///<description>Mapped to FLOAT</description>
        ///</item>
        ///<item>
        ///<term>Decimal</term>
        ///<description>Mapped to DECIMAL(38,19)</description>
        ///</item>
        ///<item>
        ///<term>Float</term>
        ///<description>Mapped to REAL</description>
        ///</item>
        ///<item>
        ///<term>Geometry</term>
        ///<description>Mapped to GEOMETRY or VARBINARY(MAX), depending on <see cref="UseUDTs"/></description>
        ///</item>
        ///<item>
        ///<term>String</term>
        ///<description>Mapped to NVARCHAR(MaxLength) or NVARCHAR(MAX) depending on the table MaxLength</description>
        ///</item>
        ///<item>
        ///<term>Byte[]</term>
        ///<description>Mapped to VARBINARY(MaxLength) or VARBINARY(MAX) depending on the table MaxLength</description>
        ///</item>
        ///<item>
        ///<term>DateTime</term>
        ///<description>Mapped to DATETIME</description>
        ///</item>
        ///<item>
        ///<term>Bool</term>
        ///<description>Mapped to BIT</description>
        ///</item>
        ///<item>
        ///<term>Short</term>
        ///<description>Mapped to SMALLINT</description>
        ///</item>
        ///<item>
        ///<term>Byte</term>
        ///<description>Mapped to TINYINT</description>
        ///</item>
        ///</list>
        ///</para>
        ///<para>
        /// The database must exist, and the tables must not exist.
        ///</para>
        /// </remarks>
        /// <param name="connectionString">The connection string for the save operation.</param>
        public void Save(string connectionString)
        {
            // Any error from a previous operation is cleared first, so Error reflects only this
            // save.
            error = null;
            try
            {
                if (!(layer.Data is DataTable))
                {
                    throw new SpatialVUException("Data was not a table");
                }

                // If null was passed in, use the layer connection string.
                if (connectionString == null || connectionString == string.Empty)
                {
                    connectionString = layer.MappedConnectionString;
                }

                SqlConnection connection = new SqlConnection(connectionString);
                try
                {
                    CreateTable(layer);
                }
                finally
                {
                    // The connection is disposed whether CreateTable succeeds or fails.
                    connection.Dispose();
                }
            }
            catch (Exception e)
            {
                error = e;
            }
        }

        private void Create(SqlConnection connection, DataTable table)
        {
            StringBuilder createStatement = new StringBuilder("CREATE TABLE ");
            createStatement.Append(table.TableName);
            createStatement.Append(" (");

            for (int i = 0; i < table.Columns.Count; i++)
            {
                DataColumn c = table.Columns[i];
                if (i > 0)
                {
                    createStatement.Append(',');
                }
                createStatement.Append('[');
                // A closing bracket is doubled, so a name like "a]b" becomes [a]]b] and stays a
                // single quoted identifier.
                createStatement.Append(c.ColumnName.Replace("]", "]]"));
                createStatement.Append("] ");

                // Types are matched exactly, not by assignability. For example, Int64 or UInt16
                // columns fall through to the error branch.
                if (c.DataType == typeof(System.Int32))
                {
                    createStatement.Append("INTEGER");
                }
                else if (c.DataType == typeof(System.Double))
                {
                    createStatement.Append("FLOAT");
                }
                else if (c.DataType == typeof(System.Decimal))
                {
                    createStatement.Append("DECIMAL(38,19)");
                }
                else if (c.DataType == typeof(System.Single))
                {
                    createStatement.Append("REAL");
                }
                else if (typeof(Geometry).IsAssignableFrom(c.DataType))
                {
                    // With UseUDTs false, geometry is stored as a raw blob, so the server needs no
                    // spatial type support.
                    if (!usesUDT)
                    {
                        createStatement.Append("VARBINARY(MAX)");
                    }
                    else
                    {
                        createStatement.Append("GEOMETRY");
                    }
                }
                else if (c.DataType == typeof(System.String))
                {
                    createStatement.Append("NVARCHAR(");
                    // In a DataColumn, MaxLength is -1 when it is unlimited. MaxLength 50 gives
                    // NVARCHAR(50), and -1 gives NVARCHAR(MAX).
                    if (c.MaxLength >= 0)
                    {
                        createStatement.Append(c.MaxLength);
                    }
                    else
                    {
                        createStatement.Append("MAX");
                    }
                    createStatement.Append(')');
                }
                else if (c.DataType == typeof(System.Byte[]))
                {
                    createStatement.Append("VARBINARY(");
                    // This follows the same rule as strings. MaxLength 16 gives VARBINARY(16), and
                    // -1 gives VARBINARY(MAX).
                    if (c.MaxLength >= 0)
                    {
                        createStatement.Append(c.MaxLength);
                    }
                    else
                    {
                        createStatement.Append("MAX");
                    }
                    createStatement.Append(')');
                }
                else if (c.DataType == typeof(System.DateTime))
                {
                    createStatement.Append("DATETIME");
                }
                else if (c.DataType == typeof(System.Boolean))
                {
                    createStatement.Append("BIT");
                }
                else if (c.DataType == typeof(System.Int16))
                {
                    createStatement.Append("SMALLINT");
                }
                else if (c.DataType == typeof(System.Byte))
                {
                    createStatement.Append("TINYINT");
                }
                else
                {
                    throw new SpatialVUException("Unknown data type:" + c.DataType.ToString());
                }

                // Non-nullable columns get no clause, so their nullability is left to the server
                // default.
                if (c.AllowDBNull)
                {
                    createStatement.Append(" NULL");
                }
                if (c.AutoIncrement)
                {
                    // IDENTITY is added without a seed or increment, so the server defaults of 1
                    // and 1 apply.
                    createStatement.Append(" IDENTITY");
                }
                if (c.Unique)
                {
                    createStatement.Append(" UNIQUE");
                }
            }
            createStatement.Append(')');
            // The statement is sent as it was built. The table name is appended without brackets,
            // unlike the column names.
            SqlCommand command = new SqlCommand(createStatement.ToString(), connection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// If true (default false), the SQL Server save operation will use UDTs instead of raw BLOBs. False
        /// increases portability and performance.
        /// </summary>
        public bool UseUDTs
        {
            get
            {
                return usesUDT;
            }
            set
            {
                usesUDT = value;
            }
        }

        private static bool TableExists(String pTable, SqlConnection pConnection)
        {
            Boolean linqTble = false;
            // The name is passed as a parameter, not spliced into the text. A match on any object
            // type with that name counts.
            SqlCommand command = new SqlCommand("SELECT COUNT(*) FROM sysobjects WHERE name = @name", pConnection);
            command.Parameters.AddWithValue("@name", pTable);
            // ExecuteScalar returns the COUNT(*) value. Any count above zero means the name is
            // taken.
            int count = Convert.ToInt32(command.ExecuteScalar());
            if (count > 0)
            {
                linqTble = true;
            }
            return linqTble;
        }

        /// <summary>
        /// Clear any previous error condition.
        /// </summary>
        public void ClearErrors()
        {
            error = null;
        }

        /// <summary>
        /// Sample a subset of the data to determine the schema.
        /// </summary>
        /// <remarks>
        /// In some cases this can be used to determine the schema without reading all of the data. If the
        /// loader doesn't implement this function then a default version is supplied that just calls load
        /// and copies the schema.
        /// 
        /// This function need not be called from a background thread, so should not be called from the main UI
        /// thread.
        /// 
        /// If there is an error it will store it in the Error property; as usual in the SpatialVU interface
        /// no exception will be raised to the caller.
        /// </remarks>
        /// <returns>A DataTable containing a zero length data set, but valid Column information. Implementors can also
        /// use the Extended properties to pass through other information (e.g. the name of a geometry column).</returns>
        public object LoadSchema()
        {
            DataTable data = new DataTable();

            // A separate reader is used, so a schema read does not disturb dataSource while a load
            // is running.
            DBaseFile schemaSource = new DBaseFile();
            lock (loadLock)
            {
                try
                {
                    // Find which columns are used.
                    ParseCommandText(layer);

                    schemaSource.UsedColumns = usedColumns;
                    schemaSource.OpenRead(fileName);
                    CheckColumns(schemaSource);

                    // The table only gets columns, never rows, so its row count is zero.
                    schemaSource.AddColumns(data, usedColumnIndices.ToArray());
                    return data;
                }
                finally
                {
                    // The reader is closed even when parsing or a column lookup fails. The exception
                    // still reaches the caller.
                    schemaSource.Close();
                }
            }
        }

        /// <summary>
        /// Called after loading, if you want to close data sources and try to avoid handle sharing violations
        /// </summary>
        /// <remarks>
        /// At least for dataloaders that reference external source files (e.g. MapInfo) you should expect this
        /// function to be called after <see cref="DataSource"/> is pointing somewhere else.
        /// </remarks>
        public void Close()
        {
            // Cancel only requests a stop, so a load may still be running when this returns.
            Cancel();

            // dataSource is only non-null while a load is reading the file, or after a load that
            // threw before it was closed.
            if (dataSource != null)
            {
                dataSource.Close();
                dataSource = null;
            }
        }

        /// <summary>
        /// True if the user requested a cancel operation.
        /// </summary>
        /// <remarks>
        /// This isn't entirely reliable as there are cases where the operation may end after a cancel has been
        /// requested.
        /// </remarks>
        public bool IsCancellationPending
        {
            get
            {
                // With no worker, nothing is pending. The field is also null after a completed
                // load.
                if (backgroundWorker == null)
                {
                    return false;
                }
                return backgroundWorker.CancellationPending;
            }
        }


        /// <summary>
        /// Dispose layer loader
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Backlink to the layer owning us, to allow the loader to look up parent properties or useful information.
        /// </summary>
        /// <remarks>
        /// Do not modify anything in this property, which should be treated as readonly. If you want to change
        /// the layer, change DataSource, which will automatically set this property.
        /// </remarks>
        public Layer Layer
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
            }
        }

        /// <summary>
        /// Save the data to a database.
        /// </summary>
        /// <param name="connectionString">The database connection string</param>
        /// <param name="fields">Which fields to save as what types.</param>
        /// <param name="tableName">The destination table name</param>
        public void Save(string connectionString, BrireLix.Spatial.VU.Saving.FieldList fields, string tableName)
        {
        }

        /// <summary>
        /// Clear any file caches
        /// </summary>
        /// <remarks>
        /// Essential if you have reloaded or compacted the data and now want to access it.
        /// </remarks>
        public void ClearCacheing()
        {
        }

        /// <summary>
        /// The connection string last entered by the end user in the UI for this conversion.
        /// </summary>
        /// <remarks>
        /// You should store the connection information that the UI used, so that subsequent uses of the UI can
        /// override the connection mapping. For example, if you have a connection string set for your app, but
        /// the end user wants to save to a new connection in a specific layer, you should use this property to
        /// save the value. If layer.MappedConnectionString then uses it as a substitution it will get the
        /// user selected value.
        /// 
        /// When this value is not set (so the layer has no override value for MappedConnectionString) the global
        /// default value will be used instead. (E.g. in .NET use ConnectionStrings.config to provide this).
        /// </remarks>
        public string UISaveConnectionString
        {
            get
            {
                return uiSaveConnectionString;
            }
            set
            {
                uiSaveConnectionString = value;
            }
        }


        /// <summary>
        /// The save command last entered by the end user in the UI for this conversion.
        /// </summary>
        /// <remarks>
        /// If UISaveCommandText==null then many save plugins will create tables using LayerName as the name.
        ///
        /// The property has the same meaning as well. Connection strings can be global, as they need not
        /// correspond to a specific source data layer (they could be the default for example). SaveCommands
        /// of course do not make sense without a layer to be saving, so they are on a Layer, not a global
        /// variable.
        /// </remarks>
        public string UISaveCommandText
        {
            get
            {
                return uiSaveCommandText;
            }
            set
            {
                uiSaveCommandText = value;
            }
        }

        /// <summary>
        /// Not supported. (Designed for database loaders only)
        /// </summary>
        public BrireLix.Spatial.VU.Saving.FieldList GetFieldList()
        {
            return null;
        }
        
        /// <summary>
        /// True if the Connection string saved to a Layer in a project will be editable
        /// by an external user. (e.g. the source folder location on disk is user editable, 
        /// or a database connection is user editable).
        /// </summary>
        /// <remarks>
        /// This determines if the GUI uses an edit box or a button control when the
        /// user is pointing to a layer, which affects what you can do with HideModify.
        /// </remarks>
        public bool CanBrowseData
        {
            get
            {
                return true;
            }
        }
    }
}
