/*
 * Loads, saves and creates the mine modeller tables in an Oracle database through ADO.NET
 * DataTables. Every public operation opens its own connection from the connection string, runs its
 * queries or commands, and disposes the connection in a finally block, so no connection outlives a
 * call. Loading goes through FillTable, which runs a SELECT into a table the caller owns. Saving
 * goes through Update, which builds INSERT, UPDATE and DELETE commands from each table's columns
 * and primary key and sends the pending rows. Progress messages go to whichever handlers are
 * attached to the Progress event at that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using BrireLix.Spatial;
using System.Text;
using System.IO;
using System.Threading;

namespace BrireLix.Survey.MineModellerDAL
{
   public class OracleDataAccess : IMineModellerDataAccess
    {
    public const string OracleDescription = "Oracle";
    /// <summary>
    /// Backing field for the Progress event. ReportProgress reads it, and the event accessors swap
    /// it atomically, so handlers can be attached from another thread while a load runs.
    /// </summary>
    private DALLoader.ProgressDelegate progress;

        /// <summary>
        /// Default used until ConnectionString is assigned. Each operation reads this field when it
        /// creates its connection, so a new value takes effect on the next call.
        /// </summary>
        private string connectionString = "Data Source=\"PROMIS\";User ID=\"MODELLER\";Password=\"<password>\";";

        public OracleDataAccess()
        {
        }

        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value;
            }
        }

        public string Description
        {
            get
            {
                return OracleDescription;
            }
        }

        /// <summary>
        /// Opens a connection, passes the open connection to UpgradeDatabase, then fills the five
        /// lookup tables in turn. A failure in any step stops the remaining steps and still
        /// disposes the connection; tables filled before the failure keep their rows.
        /// </summary>
        public void LoadMetaData(MineModellerData data)
        {
            OracleConnection conn = new OracleConnection(connectionString);
            try
            {
                ReportProgress("Creating Connection...", 0);
                conn.Open();
                UpgradeDatabase(conn);

                // These calls use the unparameterized FillTable, which does not call
                // SetupAutoIncrement, so these tables keep whatever key setup they already have.
                FillTable(data.Workplace, conn, "SELECT * FROM Workplace order by WorkplaceCode");
                FillTable(data.PegGroup, conn, "SELECT * FROM PegGroup order by PegGroupCode");
                FillTable(data.PegType, conn, "SELECT * FROM PegType order by PegTypeCode");
                FillTable(data.PointGroup, conn, "SELECT * FROM PointGroup order by PointGroupCode");
                FillTable(data.Settings, conn, "SELECT * FROM Settings order by SettingsName");
            }
            finally
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// Fills only the Template table; LoadMetaData does not load templates.
        /// </summary>
        public void LoadTemplates(MineModellerData data)
        {
            OracleConnection conn = new OracleConnection(connectionString);
            try
            {
                ReportProgress("Creating Connection...", 0);
                conn.Open();

                FillTable(data.Template, conn, "SELECT * FROM Template order by TemplateCode");
            }
            finally
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// LoadMetaData also fills Settings. Calling both fills the same DataTable twice: if the
        /// table has a primary key, Fill refreshes rows whose key matches, otherwise the rows are
        /// appended again.
        /// </summary>
        public void LoadSettings(MineModellerData data)
        {
            OracleConnection conn = new OracleConnection(connectionString);
            try
            {
                ReportProgress("Creating Connection...", 0);
                conn.Open();

                FillTable(data.Settings, conn, "SELECT * FROM Settings order by SettingsName");
            }
            finally
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// Opens a connection only to pass it to UpgradeDatabase, then disposes it.
        /// </summary>
        public void Upgrade()
        {
            OracleConnection conn = new OracleConnection(connectionString);
            try
            {
                ReportProgress("Creating Connection...", 0);
                conn.Open();

                UpgradeDatabase(conn);
            }
            finally
            {
                conn.Dispose();
            }
        }

        private void UpgradeDatabase(OracleConnection conn) { }

        /// <summary>
        /// Loads every job, import, peg, point and result row belonging to one peg group. All seven
        /// queries bind the same value to :PegGroup; Peg and Point match it against their
        /// PegGroupCode column, the others against PegGroup. Jobs and imports come back newest
        /// first.
        /// </summary>
        public void LoadPegData(MineModellerData data, string pegGroup)
        {
            OracleConnection conn = new OracleConnection(connectionString);
            try
            {
                ReportProgress("Creating Connection...", 0);
                conn.Open();
                // The parameterized FillTable also calls SetupAutoIncrement, so after this call
                // new rows added to these tables get negative keys.
                FillTable(data.PegJob, conn, "SELECT * FROM PegJob WHERE PegGroup=:PegGroup ORDER BY DateCompleted desc, StartTime desc, PegOrPoint, PegGroup", pegGroup);
                FillTable(data.PegImport, conn, "SELECT * FROM PegImport WHERE PegGroup=:PegGroup ORDER BY FullDateTime desc, PegGroup", pegGroup);
                FillTable(data.Peg, conn, "SELECT * FROM Peg WHERE PegGroupCode=:PegGroup ORDER BY PegID", pegGroup);
                FillTable(data.PegJobResult, conn, "SELECT * FROM PegJobResult WHERE PegGroup=:PegGroup ORDER BY PegID", pegGroup);
                FillTable(data.PointJob, conn, "SELECT * FROM PointJob WHERE PegGroup=:PegGroup ORDER BY DateCompleted desc, StartTime desc, PegOrPoint, PegGroup", pegGroup);
                FillTable(data.PointImport, conn, "SELECT * FROM PointImport WHERE PegGroup=:PegGroup ORDER BY FullDateTime desc, PegGroup", pegGroup);
                FillTable(data.Point, conn, "SELECT * FROM Point WHERE PegGroupCode=:PegGroup ORDER BY PointID", pegGroup);
            }
            finally
            {
                conn.Dispose();
            }
        }

        public void LoadSurfaces(MineModellerData data, string pegGroupCode)
        {
            OracleConnection conn = new OracleConnection(connectionString);
            try
            {
                ReportProgress("Creating Connection...", 0);
                conn.Open();

                FillTable(data.Surface, conn, "select * from surface order by surfacecode");
            }
            finally
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// Runs SQL on the already open connection into dt; the caller owns both and keeps the
        /// connection open. Fill adds rows to what dt already holds rather than clearing it first.
        /// </summary>
        private void FillTable(DataTable dt, OracleConnection conn, string SQL)
        {
            ReportProgress("Filling " + dt.TableName + " DataTable", 0);
            OracleDataAdapter da = new OracleDataAdapter();
            try
            {
                da.SelectCommand = new OracleCommand(SQL, conn);
                da.Fill(dt);
            }
            finally
            {
                da.Dispose();
            }
        }

        /// <summary>
        /// Same as the other overload, but binds one value that the SQL must reference as its only
        /// placeholder. The command's BindByName stays at its default of false, so the value binds
        /// by position, not by the name PegGroup.
        /// </summary>
        private void FillTable(DataTable dt, OracleConnection conn, string SQL, string parameter)
        {
            ReportProgress("Filling " + parameter + " " + dt.TableName + " DataTable", 0);
            OracleDataAdapter da = new OracleDataAdapter();
            try
            {
                da.SelectCommand = new OracleCommand(SQL, conn);
                da.SelectCommand.Parameters.Add("PegGroup", OracleDbType.NVarchar2);
                da.SelectCommand.Parameters[0].Value = parameter;
                da.Fill(dt);
            }
            finally
            {
                da.Dispose();
            }
            // Runs after Fill so the key column already exists with its loaded type; see
            // SetupAutoIncrement for how new rows are then numbered.
            SetupAutoIncrement(dt);
        }

        /// <summary>
        /// Writes every pending change in the listed tables over one connection. For each table it
        /// builds insert, update and delete commands from the column layout, then sends that
        /// table's deleted rows, then its modified rows, then its added rows. Every table listed
        /// must have a primary key, because BuildUpdateCmd and BuildDeleteCmd throw otherwise.
        /// </summary>
        public void Update(MineModellerData data)
        {
            OracleDataAdapter da;

            // Open a new connection
            OracleConnection conn = new OracleConnection(connectionString);
            try
            {
                conn.Open();

                // Tables are written one after another in this order, so moving an entry changes
                // which table's rows reach the database first.
                DataTable[] dts = new DataTable[]{
                                                     data.PegType,
                                                     data.PointGroup,
                                                     data.Workplace,
                                                     data.Surface,
                                                     data.Settings,
                                                     data.Template,
                                                     data.PegGroup,
                                                     data.PegJob,
                                                     data.PointJob,
                                                     data.Point,
                                                     data.PegJobResult,
                                                     data.PointImport,
                                                     data.PegImport,
                                                     data.Peg,
                                                 };
                foreach (DataTable dt in dts)
                {
                    da = new OracleDataAdapter("SELECT * from " + GetTableName(dt), conn);
                    try
                    {
                        da.InsertCommand = BuildInsertCmd(dt);
                        da.InsertCommand.Connection = conn;

                        
                        // BuildUpdateCmd returns null when the table has no writable non-key
                        // column, and only then is the connection assignment skipped.
                        da.UpdateCommand = BuildUpdateCmd(dt);
                        if (da.UpdateCommand != null)
                            da.UpdateCommand.Connection = conn;

                      
                        da.DeleteCommand = BuildDeleteCmd(dt);
                        da.DeleteCommand.Connection = conn;

                        // Within one table, deletions go first and insertions last. Passing an
                        // explicit row array to each Update call keeps this order, instead of the
                        // rows' order in the table.
                        DataViewRowState[] states = new DataViewRowState[] { DataViewRowState.Deleted, DataViewRowState.ModifiedCurrent, DataViewRowState.Added };

                        foreach (DataViewRowState state in states)
                        {
                            // The empty filter and sort select every row in the given state;
                            // ModifiedCurrent picks modified rows by their current values.
                            DataRow[] rows = dt.Select(string.Empty, string.Empty, state);

                            if ((rows != null) && (rows.Length != 0))
                                da.Update(rows);
                        }
                    }
                    finally
                    {
                        da.Dispose();
                    }
                }

                // Reached only when every table saved without throwing. By default the adapter
                // already accepts each row it writes, so after a failure the rows already sent are
                // no longer pending while the rest keep their state.
                data.AcceptChanges();
            }
            finally
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// Hands the current connection string to the new control before returning it.
        /// </summary>
        public UserControl GetUI()
        {
            ucOracleUI ui = new ucOracleUI();
            ui.ConnectionString = this.connectionString;
            return ui;
        }

        /// <summary>
        /// Every call in this class passes 0 as Value.
        /// </summary>
        private void ReportProgress(string Msg, int Value)
        {
            if (progress != null)
                progress(Msg, Value);
        }


    /// <summary>
    /// Custom accessors that update the handler chain without a lock. Each attempt combines or
    /// removes the handler against a snapshot, and CompareExchange stores the result only if the
    /// field still holds that snapshot; if another thread changed the field in the meantime, the
    /// loop retries with the newer value.
    /// </summary>
    public event DALLoader.ProgressDelegate Progress
        {
            add
            {
                DALLoader.ProgressDelegate handler = progress;
                DALLoader.ProgressDelegate coll;
                do
                {
                    coll = handler;
                    DALLoader.ProgressDelegate combined = (DALLoader.ProgressDelegate)Delegate.Combine(coll, value);
                    handler = Interlocked.CompareExchange<DALLoader.ProgressDelegate>(ref progress, combined, coll);
                }
                while (handler != coll);
            }
            remove
            {
                DALLoader.ProgressDelegate handler = progress;
                DALLoader.ProgressDelegate coll;
                do
                {
                    coll = handler;
                    DALLoader.ProgressDelegate remaining = (DALLoader.ProgressDelegate)Delegate.Remove(coll, value);
                    handler = Interlocked.CompareExchange<DALLoader.ProgressDelegate>(ref progress, remaining, coll);
                }
                while (handler != coll);
            }
        }

        /// <summary>
        /// Reads the embedded SQL resource and splits it at every asterisk into separate
        /// statements. Empty pieces are dropped, so a text A*B* gives the two statements A and B.
        /// </summary>
        public string[] GetCreateScript()
        {
            using (StreamReader sr = new StreamReader(GetType().Assembly.GetManifestResourceStream("BrireLix.Survey.MineModellerDAL.Resources.Metadata.sql")))
            {
                return sr.ReadToEnd().Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// Runs each statement from GetCreateScript in order on one connection inside one
        /// transaction. The first failing statement triggers a rollback and the exception is
        /// rethrown, so the method returns true only after every statement ran and never returns
        /// false.
        /// </summary>
        public bool CreateTables()
        {
            OracleConnection conn = new OracleConnection(this.connectionString);
            try
            {
                conn.Open();
                OracleTransaction tran = conn.BeginTransaction();
                try
                {
                    OracleCommand comm = new OracleCommand(string.Empty, conn);
                    comm.Transaction = tran;

                    foreach (string cmd in GetCreateScript())
                    {
                        comm.CommandText = cmd;
                        comm.ExecuteNonQuery();
                    }

                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                    throw;
                }
                conn.Close();
            }
            finally
            {
                conn.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Returns null when the check passes, otherwise a message for the caller to show.
        /// </summary>
        public string IsValidMineModellerDatabase()
        {
            try
            {
                OracleConnection conn = new OracleConnection(connectionString);
                try
                {
                    conn.Open();
                    // TABS lists the tables owned by the connected user. Oracle stores unquoted
                    // names in upper case, hence the upper-case names in the list.
                    OracleCommand comm = new OracleCommand("select count(*) from tabs where table_name in ('PEG','PEGGROUP','PEGJOB','PEGTYPE','POINT','POINTGROUP','POINTIMPORT','SETTINGS','SURFACE','TEMPLATE','WORKPLACE')", conn);

                    int result = Convert.ToInt32(comm.ExecuteScalar());
                    // The list names eleven tables and the count must match all of them. Any
                    // exception, including a
                    // failed connection, comes back as its message instead of being thrown.
                    if (result != 11)
                        return "Error selecting tables'";

                    return null;
                }
                finally
                {
                    conn.Dispose();
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Gives new rows client-side keys -1, -2, -3 and so on, which stay below any non-negative
        /// keys already loaded. With exactly one numeric primary-key column, that column is set up
        /// this way. With no primary key, the first column is used if it is numeric, and it becomes
        /// the primary key. A composite key, a non-numeric column or a column that already
        /// auto-increments is left as it is.
        /// </summary>
        private static void SetupAutoIncrement(DataTable dt)
        {
            if (dt.PrimaryKey.Length == 1)
            {
                DataColumn pk = dt.PrimaryKey[0];
                if ((pk.DataType == typeof(decimal) || pk.DataType == typeof(int) || pk.DataType == typeof(long))
                    && !pk.AutoIncrement)
                {
                    pk.AutoIncrement = true;
                    pk.AutoIncrementStep = -1;
                    pk.AutoIncrementSeed = -1;
                }
            }
            else if (dt.PrimaryKey.Length == 0)
            {
                DataColumn col = dt.Columns[0];

                if ((col.DataType == typeof(decimal) || col.DataType == typeof(int) || col.DataType == typeof(long))
                    && !col.AutoIncrement)
                {
                    col.AutoIncrement = true;
                    col.AutoIncrementStep = -1;
                    col.AutoIncrementSeed = -1;

                    // Giving the table this key lets BuildUpdateCmd and BuildDeleteCmd build their
                    // WHERE clauses instead of throwing.
                    dt.PrimaryKey = new DataColumn[] { col };
                }
            }
        }

        /// <summary>
        /// Builds an UPDATE with a SET item for each writable non-key column and a WHERE item for
        /// each key column, all using named parameters. Example: for PEG with key PEGID and column
        /// NAME it yields UPDATE "PEG" SET "NAME"=:NAME WHERE "PEGID"=:PEGID. Read-only non-key
        /// columns are left out, and a table with nothing to set gives null.
        /// </summary>
        public static OracleCommand BuildUpdateCmd(DataTable dt)
        {
            StringBuilder cmd = new StringBuilder("UPDATE ");
            cmd.Append(GetTableName(dt));
            cmd.Append(" SET ");

            List<DataColumn> pkDC = new List<DataColumn>(dt.PrimaryKey);
            if (pkDC.Count == 0)
                throw new Exception(string.Format("ToOracleUpdateCmd Encountered table with no primary key ({0}).", dt.TableName));

            int count = 0;
            foreach (DataColumn col in dt.Columns)
            {
                if (!pkDC.Contains(col))
                {
                    if (col.ReadOnly)
                        continue;

                    if (count > 0)
                        cmd.Append(',');

                    cmd.Append(GetColumnName(col.ColumnName));
                    cmd.Append("=:");
                    cmd.Append(GetParameterName(col));
                    count++;
                }
            }

            if (count == 0)
                return null;

            cmd.Append(" WHERE ");

            count = 0;
            foreach (DataColumn col in pkDC)
            {
                if (count > 0)
                    cmd.Append(" AND ");

                cmd.Append(GetColumnName(col.ColumnName));
                cmd.Append("=:");
                cmd.Append(GetParameterName(col));
                count++;
            }

            OracleCommand upDateCmd = new OracleCommand(cmd.ToString());
            upDateCmd.BindByName = true;

            // Parameters cover the key columns and the writable columns, matching the names used
            // in the text. With BindByName set, their order in the collection does not matter. The
            // key parameters read the row's current value by default.
            foreach (DataColumn col in dt.Columns)
            {
                if (pkDC.Contains(col) || !col.ReadOnly)
                    upDateCmd.Parameters.Add(CreateParameter(col));
            }

            return upDateCmd;
        }

        /// <summary>
        /// Builds an input parameter named and typed after col; its SourceColumn lets the adapter
        /// copy each row's value in. The DbType step is skipped for Blob and Date, geometry columns
        /// get the MODELLER.GEOMETRY type name, and decimal columns always end with DbType.Decimal.
        /// </summary>
        private static OracleParameter CreateParameter(DataColumn col)
        {
            OracleParameter parm = new OracleParameter(GetParameterName(col), GetOracleType(col.DataType));
            parm.SourceColumn = col.ColumnName;
            parm.Direction = ParameterDirection.Input;
            if (parm.OracleDbType != OracleDbType.Blob && parm.OracleDbType != OracleDbType.Date)
                parm.DbType = TranslateType(col.DataType);
            if (col.DataType == typeof(Geometry))
                parm.UdtTypeName = "MODELLER.GEOMETRY";
            if (col.DataType == typeof(decimal))
                parm.DbType = DbType.Decimal;
            return parm;
        }

        /// <summary>
        /// Builds a DELETE that matches every primary-key column, for example Delete FROM "PEG"
        /// WHERE "PEGID"=:PEGID. It throws when the table has no primary key.
        /// </summary>
        public static OracleCommand BuildDeleteCmd(DataTable dt)
        {
            StringBuilder cmd = new StringBuilder("Delete FROM ");
            cmd.Append(GetTableName(dt));
            cmd.Append(" WHERE ");

            List<DataColumn> pkDC = new List<DataColumn>(dt.PrimaryKey);
            if (pkDC.Count == 0)
                throw new Exception("ToOracleDelete encountered table with no primary key.");

            int count = 0;
            foreach (DataColumn col in pkDC)
            {
                if (count > 0)
                    cmd.Append(" AND ");

                cmd.Append(GetColumnName(col.ColumnName));
                cmd.Append("=:");
                cmd.Append(GetParameterName(col));
                count++;
            }

            OracleCommand upDateCmd = new OracleCommand(cmd.ToString());
            upDateCmd.BindByName = true;
            foreach (DataColumn col in pkDC)
                upDateCmd.Parameters.Add(CreateParameter(col));

            return upDateCmd;
        }
       
       
        /// <summary>
        /// Uses the schema and name stored in the table's extended properties when both are
        /// present, so modeller and peg give "MODELLER"."PEG". If only one of the two is set, it
        /// quotes TableName alone.
        /// </summary>
        public static string GetTableName(DataTable dt)
        {
            object tableName = dt.ExtendedProperties[OptionalPropertyNames.Name];
            object tableSchema = dt.ExtendedProperties[OptionalPropertyNames.Schema];

            if (tableSchema != null && tableName != null)
                return GetColumnName(tableSchema.ToString()) + '.' + GetColumnName(tableName.ToString());

            return GetColumnName(dt.TableName);
        }

        /// <summary>
        /// Builds an INSERT listing each writable column except the auto-increment one, with a
        /// named parameter for each. The auto-increment column is added at the end with DEFAULT and
        /// read back through RETURNING into an output parameter, whose SourceColumn writes the
        /// database value over the row's negative placeholder key. A caller can pass extraCol and
        /// extraVal to put its own column and literal text at the end instead. If several columns
        /// auto-increment, only the last one found is handled this way and the others are left out
        /// of the insert.
        /// </summary>
        public static OracleCommand BuildInsertCmd(DataTable dt, string extraCol = "", string extraVal = "")
        {
            StringBuilder cmd = new StringBuilder("INSERT INTO ");
            cmd.Append(GetTableName(dt));
            cmd.Append(" (");

            int count = 0;
            DataColumn autoIncColumn = null;
            foreach (DataColumn col in dt.Columns)
            {
                if (col.AutoIncrement)
                    autoIncColumn = col;
                else if (!col.ReadOnly)
                {
                    if (count > 0)
                        cmd.Append(',');

                    cmd.Append(GetColumnName(col.ColumnName));
                    count++;
                }
            }

            if (extraCol == string.Empty && autoIncColumn != null)
            {
                extraCol = autoIncColumn.ColumnName;
                // This column is listed in the insert with DEFAULT as its value, so the database
                // supplies it. Example: INSERT INTO "PEG"
                // ("NAME","PEGID") VALUES (:NAME,DEFAULT) Returning PegID into
                // :PEGID.
                extraVal = "DEFAULT";
            }

            // The extra column always comes last in both lists, so it lines up with the last item
            // in VALUES.
            if (extraCol != string.Empty)
            {
                if (count > 0)
                    cmd.Append(',');

                cmd.Append(GetColumnName(extraCol));
                count++;
            }

            cmd.Append(") VALUES (");

            count = 0;
            foreach (DataColumn col in dt.Columns)
            {
                if (!col.AutoIncrement && !col.ReadOnly)
                {
                    if (count > 0)
                        cmd.Append(',');

                    cmd.Append(GetParameterName(col.ColumnName));
                    count++;
                }
            }

            if (extraCol != string.Empty)
            {
                if (count > 0)
                    cmd.Append(',');

                cmd.Append(extraVal);
                count++;
            }

            cmd.Append(')');
            // The RETURNING clause depends only on autoIncColumn, so it is added even when the
            // caller supplied its own extraCol.
            if (autoIncColumn != null)
            {
                cmd.Append(" Returning ");
                cmd.Append(autoIncColumn.ColumnName);
                cmd.Append(" into ");
                cmd.Append(GetParameterName(autoIncColumn.ColumnName));
            }

            OracleCommand insertCmd = new OracleCommand(cmd.ToString());
            insertCmd.BindByName = true;
            foreach (DataColumn col in dt.Columns)
            {
                if (!col.AutoIncrement && !col.ReadOnly)
                {
                    // for each parameter in the insert command
                    // add an input parameter to the command and a ref to the dataset
                    insertCmd.Parameters.Add(CreateParameter(col));
                }
            }

            if (autoIncColumn != null)
            {
                // Output parameter named after the auto-increment column; it receives the value
                // the database assigned.
                insertCmd.Parameters.Add(new OracleParameter(GetParameterName(autoIncColumn.ColumnName), OracleDbType.Decimal) { SourceColumn = autoIncColumn.ColumnName, Direction = ParameterDirection.Output, DbType = DbType.Decimal });
            }

            return insertCmd;
        }

        /// <summary>
        /// Maps a column's .NET type to the generic DbType set in CreateParameter. DateTime is not
        /// listed because CreateParameter skips this step for Date, and any other unlisted type
        /// gives Object.
        /// </summary>
        private static DbType TranslateType(Type type)
        {
            if (type == typeof(Int32))
                return DbType.Int32;
            if (type == typeof(Int16))
                return DbType.Int16;
            if (type == typeof(Byte))
                return DbType.Byte;
            if (type == typeof(Int64))
                return DbType.Int64;
            if (type == typeof(string))
                return DbType.String;
            if (type == typeof(byte[]))
                return DbType.Object;
            if (type == typeof(double))
                return DbType.Double;
            if (type == typeof(float))
                return DbType.Single;
            if (type == typeof(decimal))
                return DbType.Decimal;

            return DbType.Object;
        }

        /// <summary>
        /// Maps a .NET column type to the Oracle parameter type. Unlisted types, such as bool, fall
        /// through to Blob, which also makes CreateParameter skip its DbType step.
        /// </summary>
        private static OracleDbType GetOracleType(Type type)
        {
            if (type == typeof(Int32))
                return OracleDbType.Int32;
            if (type == typeof(Int16))
                return OracleDbType.Int16;
            if (type == typeof(Byte))
                return OracleDbType.Byte;
            if (type == typeof(Int64))
                return OracleDbType.Int64;
            if (type == typeof(DateTime))
                return OracleDbType.Date;
            if (type == typeof(string))
                return OracleDbType.NVarchar2;
            if (type == typeof(byte[]))
                return OracleDbType.Blob;
            if (type == typeof(double))
                return OracleDbType.Double;
            if (type == typeof(float))
                return OracleDbType.Single;
            if (type == typeof(decimal))
                return OracleDbType.Decimal;
            if (type == typeof(Geometry))
                return OracleDbType.Object;

            return OracleDbType.Blob;
        }

        private static string GetParameterName(DataColumn column)
        {
            return GetParameterName(column.ColumnName);
        }

        /// <summary>
        /// Turns a column name into a bind name by removing colons, changing spaces to underscores,
        /// upper-casing it and adding one leading colon. Example: Peg ID gives :PEG_ID, and :x
        /// gives :X rather than ::X.
        /// </summary>
        private static string GetParameterName(string str)
        {
            str = str.Replace(":", String.Empty);//replace existing colons
            str = str.Replace(' ', '_');
            return ":" + str.ToUpper();
        }

        /// <summary>
        /// Quotes each dot-separated part after stripping colons and upper-casing, so modeller.peg
        /// becomes "MODELLER"."PEG". Quoted Oracle names are case-sensitive, and the upper-casing
        /// keeps them matching tables created without quotes.
        /// </summary>
        private static string GetColumnName(string str)
        {
            str = str.Replace(":", String.Empty);//replace existing colons
            str = str.ToUpper();

            string[] pieces = str.Split(new char[] { '.' });
            StringBuilder safe = new StringBuilder();
            for (int i = 0; i < pieces.Length; i++)
            {
                if (safe.Length > 0)
                    safe.Append('.');
                safe.Append('"');
                safe.Append(pieces[i]);
                safe.Append('"');
            }

            return safe.ToString();
        }
}
}
