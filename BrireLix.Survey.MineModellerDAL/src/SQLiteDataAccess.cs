/*
 * Reads and writes a MineModellerData DataSet in an SQLite file through the Community.CsharpSqlite
 * ADO.NET provider. Each public method opens its own connection from ConnectionString and closes
 * it before returning. Load methods fill typed DataTables with SqliteDataAdapter, so loaded rows
 * start unchanged, and LoadMetaData and Upgrade first run a one-way schema upgrade. Update walks
 * the tables in a fixed order and turns each table's Added, Modified and Deleted rows into literal
 * INSERT, UPDATE and DELETE text built by GetNullableValueString, then accepts the changes.
 * Progress text and percentages reach subscribers of the Progress event through OnProgress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Community.CsharpSqlite.SQLiteClient;
using BrireLix.Survey.MineModellerDAL.Properties;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModellerDAL
{
    public class SQLiteDataAccess : IMineModellerDataAccess
    {
        /// <summary>
        /// Starts empty and is read each time a method opens a connection, so a new value takes
        /// effect on the next call.
        /// </summary>
        string m_connstr = "";

        public string ConnectionString
        {
            get { return m_connstr; }
            set { m_connstr = value; }
        }

        public string Description
        {
            get { return "Dcs file SQLite access"; }
        }

        public void LoadMetaData(MineModellerData data)
        {

            using (SqliteConnection conn = new SqliteConnection(m_connstr))
            {
                OnProgress("Connecting...", 0);
                conn.Open();

                // The upgrade runs before any table is read, so the loads below see the upgraded
                // tJob layout.
                UpgradeDatabase(conn);
                // Fill adds to whatever rows each table already holds and does not clear it first,
                // so calling this twice on the same DataSet loads the rows again.
                LoadTable(data.Workplace, conn, "SELECT * FROM [" + data.Workplace.TableName + "]");
                LoadTable(data.PegGroup, conn, "SELECT * FROM [" + data.PegGroup.TableName + "]");
                LoadTable(data.PegType, conn, "SELECT * FROM [" + data.PegType.TableName + "]");
                LoadTable(data.PointGroup, conn, "SELECT * FROM [" + data.PointGroup.TableName + "]");
                LoadTable(data.Settings, conn, "SELECT * FROM [" + data.Settings.TableName + "]");
            }
        }

        public void LoadTemplates(MineModellerData data)
        {
            using (SqliteConnection conn = new SqliteConnection(m_connstr))
            {
                OnProgress("Connecting...", 0);
                conn.Open();
                // Rows.Add takes the values by position, so Name and Document must be the Template
                // table's first two columns. A NULL Document is DBNull, and the byte[] cast then
                // throws.
                var cmd = new SqliteCommand("SELECT Name, Document FROM [" + data.Template.TableName + "]", conn);
                var dr = cmd.ExecuteReader();
                while (dr.Read())             
                    data.Template.Rows.Add(dr[0], (byte[])dr[1]);
                // The rows are added by hand rather than by Fill, so they start as Added.
                // Accepting them here stops the next Update from inserting them again.
                data.Template.AcceptChanges();
            }
        }

        public void LoadSettings(MineModellerData data)
        {
            using (SqliteConnection conn = new SqliteConnection(m_connstr))
            {
                OnProgress("Connecting...", 0);
                conn.Open();
                LoadTable(data.Settings, conn, "SELECT * FROM [" + data.Settings.TableName + "]");
            }
        }

        public void Upgrade()
        {
            using (SqliteConnection conn = new SqliteConnection(m_connstr))
            {
                OnProgress("Connecting...", 0);
                conn.Open();
                UpgradeDatabase(conn);
            }
        }

        private void UpgradeDatabase(SqliteConnection conn)
        {
            // The test looks for the column text in the CREATE statement that sqlite_master keeps
            // for tJob. While it finds no match, the block below runs on every call.
            if (Convert.ToInt32(new SqliteCommand("SELECT COUNT(*) FROM sqlite_master WHERE tbl_name = 'tJob' AND sql LIKE '%Name% TEXT NOT NULL%'", conn).ExecuteScalar()) == 0)
            {
                // The statements run one by one with no transaction around them. A failure stops
                // at that statement, and the later ones do not run.
                using (var cmd = new SqliteCommand("ALTER TABLE tJob RENAME TO tOldJob", conn))
                    cmd.ExecuteNonQuery();
                using (var cmd = new SqliteCommand(Resources.SQLiteCreatejGroup, conn))
                    cmd.ExecuteNonQuery();
                using (var cmd = new SqliteCommand(Resources.SQLiteCreatejPegGroup, conn))
                    cmd.ExecuteNonQuery();
                using (var cmd = new SqliteCommand(Resources.SQLiteCreatejPegJob, conn))
                    cmd.ExecuteNonQuery();
                using (var cmd = new SqliteCommand(Resources.SQLiteCreatejPointJob, conn))
                    cmd.ExecuteNonQuery();
                // The old table is dropped only after all four resource scripts have run.
                using (var cmd = new SqliteCommand("DROP TABLE tOldJob", conn))
                    cmd.ExecuteNonQuery();
            }
        }

        public void LoadPegData(MineModellerData data, string pegGroup)
        {
            using (SqliteConnection conn = new SqliteConnection(m_connstr))
            {
                OnProgress("Connecting...", 0);
                conn.Open();
                // rowid is selected explicitly because SELECT * does not return it. Every table
                // here is filtered to a single peg group code through the @Name parameter.
                LoadTable(data.PegJob, conn, "SELECT *, rowid FROM [" + data.PegJob.TableName + "] WHERE PegGroupCode = @Name", pegGroup);
                LoadTable(data.PegImport, conn, "SELECT *, rowid FROM [" + data.PegImport.TableName + "] WHERE PegGroupCode = @Name", pegGroup);
                LoadTable(data.Peg, conn, "SELECT *, rowid FROM [" + data.Peg.TableName + "] WHERE PegGroupCode = @Name", pegGroup);
                LoadTable(data.PegJobResult, conn, "SELECT *, rowid FROM [" + data.PegJobResult.TableName + "] WHERE PegGroupCode = @Name", pegGroup);
                LoadTable(data.PointJob, conn, "SELECT *, rowid FROM [" + data.PointJob.TableName + "] WHERE PegGroupCode = @Name", pegGroup);
                LoadTable(data.PointImport, conn, "SELECT *, rowid FROM [" + data.PointImport.TableName + "] WHERE PegGroupCode = @Name", pegGroup);
                LoadTable(data.Point, conn, "SELECT *, rowid FROM [" + data.Point.TableName + "] WHERE PegGroupCode = @Name", pegGroup);
            }
        }

        public void LoadSurfaces(MineModellerData data, string pegGroup)
        {
            using (SqliteConnection conn = new SqliteConnection(m_connstr))
            {
                OnProgress("Connecting...", 0);
                conn.Open();
                // Every surface row is loaded, whatever pegGroup holds.
                LoadTable(data.Surface, conn, "SELECT *, rowid FROM [" + data.Surface.TableName + "]");
            }
        }

        /// <summary>
        /// SelectCommand is built on the caller's open connection, and the adapter uses that
        /// connection as it is.
        /// </summary>
        private void LoadTable(DataTable table, SqliteConnection conn, string sql)
        {
            OnProgress("Loading " + table.TableName + "...", 0);
            using (var da = new SqliteDataAdapter())
            {
                da.SelectCommand = new SqliteCommand(sql, conn);
                da.Fill(table);
            }
        }

        private void LoadTable(DataTable table, SqliteConnection conn, string sql, String filter)
        {
            OnProgress("Loading " + filter + " " + table.TableName + "...", 0);
            using (var da = new SqliteDataAdapter())
            {
                da.SelectCommand = new SqliteCommand(sql, conn);
                da.SelectCommand.Parameters.Add(new SqliteParameter("@Name", filter));
                da.Fill(table);
            }
        }

        public void Update(MineModellerData data)
        {
            OnProgress("Preparing to Save...", 0);
            using (SqliteConnection conn = new SqliteConnection(m_connstr))
            {
                conn.Open();
                // One command object on one connection is reused for every statement. Each step
                // sets CommandText before it executes.
                var cmd = new SqliteCommand();
                cmd.Connection = conn;

                // The tables are saved one after another with no transaction around them. If a
                // statement fails, the tables already saved stay written and accepted, and the
                // later tables keep their pending changes.
                UpdateTable(cmd, data.PegType);
                UpdateTable(cmd, data.PointGroup);
                UpdateTable(cmd, data.Workplace);
                UpdateTable(cmd, data.Surface);
                    
                    UpdateTable(cmd, data.Settings);
                    UpdateTable(cmd, data.Template);
                    UpdateTable(cmd, data.PegGroup);
                    UpdateTable(cmd, data.PegJob);
                    UpdateTable(cmd, data.PointJob);
                    UpdateTable(cmd, data.Point);
                    UpdateTable(cmd, data.PegJobResult);
                    UpdateTable(cmd, data.PointImport);
                    UpdateTable(cmd, data.PegImport);
                    UpdateTable(cmd, data.Peg);

                    // Each table is already accepted inside UpdateTable, so this final call only
                    // covers tables this method did not touch.
                    data.AcceptChanges();
                    conn.Close();
            }

            OnProgress("Update Finished...", 0);

        }

        /// <summary>
        /// Builds an SQLite blob literal from two hex digits per byte, high nibble first. For
        /// example, {0xAF, 0x01} gives 175/16 = 10 → 'A' and 175%16 = 15 → 'F', then "01", so the
        /// result is x'AF01'. An empty array gives x''.
        /// </summary>
        private string ToHex(byte[] buffer)
        {
            StringBuilder sb = new StringBuilder("x'");
            foreach (byte b in buffer)
            {
                sb.Append(_hexdigits[b / 16]);
                sb.Append(_hexdigits[b % 16]);
            }
            sb.Append('\'');
            return sb.ToString();
        }

        char[] _hexdigits = "0123456789ABCDEF".ToCharArray();

        /// <summary>
        /// Renders a value as SQL literal text, since every statement is built as text rather than
        /// with parameters. The checks run in order: null or DBNull, DateTime, byte[], string, and
        /// then anything else.
        /// </summary>
        private string GetNullableValueString(object value)
        {
            if (value == null || value == DBNull.Value) return "NULL";
            if (value is DateTime)
            {
                DateTime d = Convert.ToDateTime(value);
                // The time is written in invariant culture to whole seconds, so fractional seconds
                // are dropped.
                return "'" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            }
            if (value is byte[])
                return ToHex(value as byte[]);
            if (value is string)
                return "'" + (value as string).Replace("'", "''") + "'";
            // The invariant culture keeps the decimal point, so 1.5 is written as 1.5 in any
            // locale.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private void UpdateInsertedRows(SqliteCommand cmd, string tblName, DataTable table)
        {
            // Only rows in the Added state are picked up. Modified and deleted rows are handled by
            // the two methods below.
            var newRows = table.Select(null, null, DataViewRowState.Added);
            if (newRows.Count() == 0) return;
            List<string> colNames = new List<string>();
            // Computed columns (those with an Expression) have no stored value, so they are left
            // out of the column list. The list is built once and reused for every row.
            for (int i = 0; i < table.Columns.Count; i++)
                if (string.IsNullOrEmpty(table.Columns[i].Expression))
                    colNames.Add(table.Columns[i].ColumnName);
            int count = newRows.Count();

            for (int row = 0; row < count; row++)
            {
                string sql = "INSERT INTO " + tblName + "(";
                int col = 0;
                for (; col < colNames.Count; col++)
                {
                    if (col != 0) sql += ",";
                    sql += colNames[col];
                }
                sql += ") VALUES (";
                for (col = 0; col < colNames.Count; col++)
                {
                    if (col != 0) sql += ",";
                    sql += GetNullableValueString(newRows[row][colNames[col]]);
                }
                sql += ")";

                // The percentage is computed before the row is written. With 4 rows it reports 0,
                // 25, 50 and 75, and never 100.
                OnProgress("Inserting row " + (row + 1).ToString() + " of " + count.ToString(), row * 100 / count);
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }

        private void UpdateModifiedRows(SqliteCommand cmd, string tblName, DataTable table, int colCount)
        {
            // ToTable copies the current values of modified rows, and the next line copies their
            // original values. The loop pairs index row in both copies as one DataRow, so the two
            // views must list the same rows in the same order.
            DataTable mod = new DataView(table, null, null, DataViewRowState.ModifiedCurrent).ToTable();
            DataTable orig = new DataView(table, null, null, DataViewRowState.ModifiedOriginal).ToTable();

            List<string> colNames = new List<string>();
            // rowid is loaded beside the columns but never set: a row inserted in this session has none (NULL is refused).
            for (int i = 0; i < table.Columns.Count; i++)
                if (string.IsNullOrEmpty(table.Columns[i].Expression) && table.Columns[i].ColumnName != "rowid")
                    colNames.Add(table.Columns[i].ColumnName);

            int count = mod.Rows.Count;
            for (int row = 0; row < count; row++)
            {
                string sql = "UPDATE " + tblName + " SET ";
                for (int i = 0; i < colNames.Count(); i++)
                {
                    if (i != 0) sql += ", ";
                    // SET writes every stored column with its current value, including the match
                    // columns.
                    sql += colNames[i] + " = " + GetNullableValueString(mod.Rows[row][colNames[i]]);
                }
                sql += " WHERE ";
                // The WHERE clause uses the original values of the first colCount entries of
                // colNames. A row whose match column was edited is therefore still found under its
                // old value.
                for (int i = 0; i < colCount; i++)
                {
                    if (i > 0) sql += " AND ";
                    sql += colNames[i] + " = " + GetNullableValueString(orig.Rows[row][colNames[i]]);
                }

                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                // Progress is reported every 100 rows, starting with row 0. With 250 rows it
                // reports at rows 0, 100 and 200, giving 0%, 40% and 80%. With no modified rows
                // the loop never runs, so count is never a divisor of zero.
                if (row % 100 == 0)
                {

                    int progress = row + 1;
                    OnProgress("Updating row " + progress.ToString() + " of " + count.ToString(), (progress * 100) / count);
                }
            }
        }


        /// <summary>
        /// Deleted rows only keep their original values, which the Deleted view exposes. Each row
        /// is matched on its first colCount columns.
        /// </summary>
        private void UpdateDeletedRows(SqliteCommand cmd, string tblName, DataTable table, int colCount)
        {
            // The copy holds only deleted rows, with their original values.
            DataTable mod = new DataView(table, null, null, DataViewRowState.Deleted).ToTable();
            int count = mod.Rows.Count;
            for (int row = 0; row < count; row++)
            {
                string sql = "DELETE FROM '" + tblName + "'";
                sql += " WHERE ";
                for (int i = 0; i < colCount; i++)
                {
                    if (i > 0) sql += " AND ";
                    // Columns are taken by position in the table's own column order, not from a
                    // filtered name list as in the update step.
                    sql += table.Columns[i].ColumnName + " = " + GetNullableValueString(mod.Rows[row][i]);
                }
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                // Progress follows the same 100-row steps as the update loop. An empty Deleted
                // view skips the loop.
                if (row % 100 == 0)
                {
                    int progress = (row + 1);
                    OnProgress("Deleting rows ", (progress * 100) / count);
                }

            }
        }

        /// <summary>
        /// The order matters: the three steps read the row states, and AcceptChanges then resets
        /// them. Without that reset, the next Update would insert, update and delete the same rows
        /// again.
        /// </summary>
        private void UpdateTable(SqliteCommand cmd, DataTable table, string tblName, string[] keyCols, int insKeyCols)
        {
            // Rows are written to the table they are loaded from, named as the DataTable.
            UpdateInsertedRows(cmd, table.TableName, table);
            UpdateModifiedRows(cmd, table.TableName, table, insKeyCols);
            UpdateDeletedRows(cmd, table.TableName, table, insKeyCols);
            table.AcceptChanges();
        }

        /// <summary>
        /// Returns true only for the eleven integer and floating-point CLR types listed below. A
        /// null column gives false, and bool and char count as non-numeric.
        /// </summary>
        private static bool IsNumeric(DataColumn col)
        {
            if (col == null)
                return false;
            return new Type[]{
                typeof(Byte),
                typeof(Decimal),
                typeof(Double),
                typeof(Int16),
                typeof(Int32),
                typeof(Int64),
                typeof(SByte),
                typeof(Single),
                typeof(UInt16),
                typeof(UInt32),
                typeof(UInt64)}.Contains(col.DataType);
        }

        #region UpdateTables

        /// <summary>
        /// Each typed overload is picked by the DataTable type that Update passes. The final number
        /// is the match column count: 1 for every table except Point and Peg, which pass 2.
        /// </summary>
        private void UpdateTable(SqliteCommand cmd, MineModellerData.PegTypeDataTable t)
        {
            string[] keyCols = {"Name", "Type", "Value"};
            UpdateTable(cmd, t, "tMPegType", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.PointGroupDataTable t)
        {
            string[] keyCols = { "Name", "Tag" };
            UpdateTable(cmd, t, "tPointGroup", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.WorkplaceDataTable t)
        {
            string[] keyCols = { "Name", "ID" };
            UpdateTable(cmd, t, "Workplace", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.SurfaceDataTable t)
        {
            string[] keyCols = { "Name", "Description", "GridName", "NamingConvention", "QAPlan", "HardnessScale","Datum" };
            UpdateTable(cmd, t, "tSurface", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.SettingsDataTable t)
        {
            string[] keyCols = { "Name", "Item", "Value" };
            UpdateTable(cmd, t, "tSettings", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.TemplateDataTable t)
        {
            string[] keyCols = { "Name" };
            UpdateTable(cmd, t, "tTemplate", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.PegGroupDataTable t)
        {
            string[] keyCols = { "Name", "Template", "Color", "Checked", "Ranged"};
            UpdateTable(cmd, t, "tPegGroup", keyCols, 1);
        }


        private void UpdateTable(SqliteCommand cmd, MineModellerData.PegJobDataTable t)
        {
            string[] keyCols = {"Name", "Code", "Description", "Machine", "User", "Stage", "Template", "Date", "Source" };
            UpdateTable(cmd, t, "tPegJob", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.PointJobDataTable t)
        {
            string[] keyCols = { "Name", "Code", "Description", "Machine", "User", "Stage", "Date" };
            UpdateTable(cmd, t, "tPointJob", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.PointDataTable t)
        {
            string[] keyCols = { "Name", "ID", "Easting", "Northing", "RL", "Label", "Span" };
            // Point rows are matched on their first two columns when updated or deleted.
            UpdateTable(cmd, t, "tPoint", keyCols, 2);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.PegJobResultDataTable t)
        {
            string[] keyCols = { "Name", "PegName", "Easting", "Northing", "RL", "Template", "Name",
                 "ID", "Timestamp", "Signature", "Ranges", "Strikes","Serial"};
#pragma warning disable 168
            var inserted = t.Select(null, null, DataViewRowState.Added);
#pragma warning restore 168
            UpdateTable(cmd, t, "tPegJobResult", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.PointImportDataTable t)
        {
            string[] keyCols = { "Name", "PointName", "FileName", "Tag" };
            UpdateTable(cmd, t, "tPointImport", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.PegImportDataTable t)
        {
            string[] keyCols = { "Name", "PegName", "FileName", "Tag" };
            UpdateTable(cmd, t, "tPegImport", keyCols, 1);
        }

        private void UpdateTable(SqliteCommand cmd, MineModellerData.PegDataTable t)
        {
            string[] keyCols = { "Name", "PegName", "Easting", "Northing", "RL", "Template", "Name",
                 "ID", "Timestamp", "Serial", "Ranges", "Strikes", "Tag"};
            // Peg rows are matched on their first two columns (group and ID) when updating.
            UpdateTable(cmd, t, "tPeg", keyCols, 2);
        }

        #endregion

        #region UI

        public UserControl GetUI()
        {
            // The control gets the connection string as it stands at this call, plus a reference
            // back to this instance.
            ucSQLiteUI ui = new ucSQLiteUI();
            ui.ConnectionString = m_connstr;
            ui.SqliteDataAccess = this;
            return ui;
        }


        public string[] GetCreateScript()
        {
            // The script is an embedded resource named from the namespace plus CREATE.SQL. Split
            // cuts at every occurrence of the uppercase text GO, not only on lines by itself, and
            // pieces that are only whitespace are kept.
            using (StreamReader sr = new StreamReader(this.GetType().Assembly.GetManifestResourceStream("BrireLix.Survey.MineModellerDAL." + "CREATE.SQL")))
                return sr.ReadToEnd().Split(new string[] { "GO" }, StringSplitOptions.RemoveEmptyEntries);
        }

        public bool CreateTables()
        {
            using (SqliteConnection conn = new SqliteConnection(m_connstr))
            {
                conn.Open();
                // All script pieces run in one transaction, so a failing piece leaves none of the
                // tables created.
                SqliteTransaction transaction = (SqliteTransaction)conn.BeginTransaction();
                try
                {
                    SqliteCommand cmd = new SqliteCommand(string.Empty, conn, transaction);
                    foreach (string sql in GetCreateScript())
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    // The exception is rethrown after the rollback, so the method returns true
                    // whenever it returns at all.
                    throw;
                }

                conn.Close();
            }
            return true;
        }

        /// <summary>
        /// Returns null when the file passes the check, and a message otherwise. Any exception,
        /// such as failing to open the file, comes back as its message text instead of being
        /// thrown.
        /// </summary>
        public string IsValidMineModellerDatabase()
        {
            try
            {
                using (SqliteConnection conn = new SqliteConnection(m_connstr))
                {
                    conn.Open();

                    // The file is accepted only when exactly 15 table rows match this condition, the
                    // tables that CREATE.SQL makes.
                    if (Convert.ToInt32(new SqliteCommand("SELECT Count(*) FROM sqlite_master WHERE type = 'table' AND (name like 'tSurface' or name = 'Workplace' or name like 'tPointJob' or name = 'tCularis' or name like 'tMPegType' or name like 'tPointGroup' or name like 'tPoint' or name = 'tSurfacerange' or name like 'tTemplate' or name like 'tPegGroup' or name like 'tPegimport' or name like 'tPointimport' or name like 'tSurfaceclass' or name like 'tCularisSystemSettings' or name like 'tPegJobResult' or name like 'tPegJob' or name like 'tPeg' or name not like 'sqlite_autoindex%')", conn).ExecuteScalar()) != 15)
                        return "Database format incorrect or incompatible";
                    else
                        return null;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        #endregion


        /// <summary>
        /// Holds the combined handler list. It is changed only through CompareExchange in the event
        /// accessors below.
        /// </summary>
        DALLoader.ProgressDelegate m_del;
        public event DALLoader.ProgressDelegate Progress
        {
            add
            {
                // Lock-free add: the new handler is combined with a snapshot, and the result is
                // stored only if m_del still equals that snapshot. Otherwise the loop retries with
                // the value another thread stored.
                DALLoader.ProgressDelegate pd = m_del;
                DALLoader.ProgressDelegate snapshot;
                do
                {
                    snapshot = pd;
                    DALLoader.ProgressDelegate @new = (DALLoader.ProgressDelegate)
                      System.Delegate.Combine(snapshot, value);
                    pd = System.Threading.Interlocked.CompareExchange(ref m_del, @new, snapshot);
                }
                while (pd != snapshot);
            }
            remove
            {
                // Lock-free remove works the same way, retrying until no other thread changed
                // m_del between the read and the swap.
                DALLoader.ProgressDelegate pd = m_del;
                DALLoader.ProgressDelegate snapshot;
                do
                {
                    snapshot = pd;
                    DALLoader.ProgressDelegate old = (DALLoader.ProgressDelegate)
                       System.Delegate.Remove(snapshot, value);
                    pd = System.Threading.Interlocked.CompareExchange(ref m_del, old, snapshot);
                }
                while (pd != snapshot);
            }
        }

        
        /// <summary>
        /// Handlers run synchronously on the thread doing the work. Most callers pass 0 as the
        /// percentage.
        /// </summary>
        private void OnProgress(string msg, int progress)
        {
            if (m_del != null)
                m_del(msg, progress);
        }

        public int GetRowID(string tableName, string colName)
        {
            int rowID = -1;
            using (var conn = new SqliteConnection(ConnectionString))
            {
                conn.Open();
                SqliteCommand comm =  new SqliteCommand();
                comm.Connection = conn;
                // Identifiers are wrapped in double quotes, and any double quote inside a name is
                // doubled.
                comm.CommandText = "SELECT MAX(\"" + colName.Replace("\"", "\"\"") + "\") FROM \"" + tableName.Replace("\"", "\"\"") + "\"";
                var res = comm.ExecuteReader();
                while (res.Read())
                    if (res[0] != DBNull.Value)
                        rowID = Convert.ToInt32(res[0]);
            }

            // Returns the next value after the largest one. A maximum of 41 gives 42, and an empty
            // table gives 0.
            return rowID + 1;
        }



    }
}
