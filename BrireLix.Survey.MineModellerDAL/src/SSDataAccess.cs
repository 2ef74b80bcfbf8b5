/*
 * SQL Server implementation of the mine modeller data access. Each public load or write method
 * opens its own connection from connectionString, does its work and disposes the connection in a
 * finally block or a using block, so no connection is held between calls. Lookup tables are filled
 * by LoadEnumTable from a fixed command, and peg-group data by LoadPegTable, which passes the
 * group as a single VarChar parameter. LoadMetaData and Upgrade first run the schema commands in
 * upgradeDatabase, and Update writes changes back through a TableAdapterManager. Progress messages
 * go through doProgress to any handlers attached to the Progress event.
 */
namespace BrireLix.Survey.MineModellerDAL {
    using System;
    using System.Windows.Forms;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;
    using static LookupTables;

    public class SSDataAccess : IMineModellerDataAccess {
        public const string SqlServerDescription = "SQL Server"; //$NON-NLS-1$
        /// <summary>
        /// Combined delegate of all Progress handlers; it is null while none are attached, which
        /// doProgress checks before invoking.
        /// </summary>
        private DALLoader.ProgressDelegate m_progress;
        /// <summary>
        /// Read afresh each time a method opens a connection, so a value set through
        /// ConnectionString takes effect on the next call.
        /// </summary>
        private string connectionString = bo(-611510531); //$NON-NLS-1$

        public SSDataAccess() {
        }

        public string ConnectionString {
            get {
                return connectionString;
            }
            set {
                connectionString = value;
            }
        }

        public string Description {
            get {
                return bo(-611510597); //$NON-NLS-1$
            }
        }

        public void LoadMetaData(MineModellerData data) {
            SqlConnection cn = new SqlConnection(connectionString);
            try {
                // Every progress report in this class passes 0 as the percentage, so handlers
                // receive messages only.
                doProgress(bo(-611516209), 0); //$NON-NLS-1$
                cn.Open();
                // The upgrade runs before any table is filled, so the loads see the upgraded
                // schema; if an upgrade command throws, nothing is loaded and the exception
                // propagates after the connection is disposed.
                upgradeDatabase(cn);
                // The tables are filled one after another on the same open connection; a failure
                // part way leaves the earlier tables already filled.
                LoadEnumTable((DataTable)data.Workplace, cn, bo(-611516253)); //$NON-NLS-1$
                LoadEnumTable((DataTable)data.PegGroup, cn, bo(-611516287)); //$NON-NLS-1$
                LoadEnumTable((DataTable)data.PegType, cn, bo(-611516258)); //$NON-NLS-1$
                LoadEnumTable((DataTable)data.PointGroup, cn, bo(-611516294)); //$NON-NLS-1$
                LoadEnumTable((DataTable)data.Settings, cn, bo(-611516327)); //$NON-NLS-1$
            }
            finally {
                cn.Dispose();
            }
        }

        public void LoadTemplates(MineModellerData data) {
            SqlConnection cn = new SqlConnection(connectionString);
            try {
                doProgress(bo(-611516209), 0); //$NON-NLS-1$
                cn.Open();
                LoadEnumTable((DataTable)data.Template, cn, bo(-611516362)); //$NON-NLS-1$
            }
            finally {
                cn.Dispose();
            }
        }

        public void LoadSettings(MineModellerData data) {
            SqlConnection cn = new SqlConnection(connectionString);
            try {
                doProgress(bo(-611516209), 0); //$NON-NLS-1$
                cn.Open();
                LoadEnumTable((DataTable)data.Settings, cn, bo(-611516327)); //$NON-NLS-1$
            }
            finally {
                cn.Dispose();
            }
        }

        public void Upgrade() {
            SqlConnection cn = new SqlConnection(connectionString);
            try {
                doProgress(bo(-611516397), 0); //$NON-NLS-1$
                cn.Open();
                upgradeDatabase(cn);
            }
            finally {
                cn.Dispose();
            }
        }

        /// <summary>
        /// Runs five commands in sequence on the caller's already open connection, with no
        /// transaction. Each command is disposed after it runs. An exception stops the remaining
        /// commands, and the ones before it stay applied.
        /// </summary>
        private void upgradeDatabase(SqlConnection cn) {
            SqlCommand cmd;
            cmd = new SqlCommand(bo(-611510644), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
            cmd = new SqlCommand(bo(-611510340), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
            cmd = new SqlCommand(bo(-611510102), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
            cmd = new SqlCommand(bo(-611509804), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
            cmd = new SqlCommand(bo(-611509647), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
        }

        public void LoadPegData(MineModellerData data, string pegGroup) {
            SqlConnection cn = new SqlConnection(connectionString);
            try {
                doProgress(bo(-611516209), 0); //$NON-NLS-1$
                cn.Open();
                // All seven tables are filtered by the same pegGroup value, so each command text
                // must declare the parameter that LoadPegTable adds.
                LoadPegTable((DataTable)data.PegJob, cn, bo(-611513166), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.PegImport, cn, bo(-611509384), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.Peg, cn, bo(-611512887), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.PegJobResult, cn, bo(-611509073), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.PointJob, cn, bo(-611513061), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.PointImport, cn, bo(-611509233), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.Point, cn, bo(-611508874), pegGroup); //$NON-NLS-1$
            }
            finally {
                cn.Dispose();
            }
        }

        public void LoadSurfaces(MineModellerData data, string pegGroupCode) {
            SqlConnection cn = new SqlConnection(connectionString);
            try {
                doProgress(bo(-611516209), 0); //$NON-NLS-1$
                cn.Open();
                LoadEnumTable((DataTable)data.Surface, cn, bo(-611515251));
            }
            finally {
                cn.Dispose();
            }
        }

        private void LoadEnumTable(DataTable dt, SqlConnection cn, string cmd) {
            // The message is assembled from fixed pieces around the table's TableName, e.g. one
            // message per table filled.
            doProgress(bo(-611515286) + dt.TableName + bo(-611515271), 0); //$NON-NLS-1$
            SqlDataAdapter da = new SqlDataAdapter();
            try {
                // The connection is already open, so Fill uses it and leaves it open, as
                // SqlDataAdapter returns a connection in the state it found it.
                da.SelectCommand = new SqlCommand(cmd, cn);
                // Fill adds rows to whatever dt already holds; if dt has a primary key, incoming
                // rows with matching keys refresh existing rows instead of duplicating them.
                da.Fill(dt);
            }
            finally {
                da.Dispose();
            }
        }

        private void LoadPegTable(DataTable dt, SqlConnection cn, string cmd, string pegGroup) {
            // The message carries both the peg group and the table name, so a listener can tell
            // which group is loading.
            doProgress(bo(-611515325) + pegGroup + bo(-611515304) + dt.TableName + bo(-611515271), 0); //$NON-NLS-1$
            SqlDataAdapter da = new SqlDataAdapter();
            try {
                da.SelectCommand = new SqlCommand(cmd, cn);
                // This is the command's only parameter, which is why index 0 on the next line
                // refers to it; its name must match the one used in every command passed here.
                da.SelectCommand.Parameters.Add(bo(-611512429), SqlDbType.VarChar);
                da.SelectCommand.Parameters[0].Value = pegGroup;
                da.Fill(dt);
            }
            finally {
                da.Dispose();
            }
        }

        public void Update(MineModellerData data) {
            SqlConnection cn = new SqlConnection(connectionString);

            try {

                cn.Open();

                // The manager is given the already open connection, so all adapters write over it.
                MineModellerDataTableAdapters.TableAdapterManager taManager = new MineModellerDataTableAdapters.TableAdapterManager();
                taManager.Connection = cn;
                // Across all tables, inserts are sent first, then updates, then deletes.
                taManager.UpdateOrder = MineModellerDataTableAdapters.TableAdapterManager.UpdateOrderOption.InsertUpdateDelete;

                // Adapters are assigned for nine tables: PegJob, Peg, PegJobResult, PointJob,
                // PegGroup, PegType, Workplace, Settings and Template.
                taManager.PegJobTableAdapter = new MineModellerDataTableAdapters.PegJobTableAdapter();
                taManager.PegTableAdapter = new MineModellerDataTableAdapters.PegTableAdapter();
                taManager.PegJobResultTableAdapter = new MineModellerDataTableAdapters.PegJobResultTableAdapter();

                taManager.PointJobTableAdapter = new MineModellerDataTableAdapters.PointJobTableAdapter();

                taManager.PegGroupTableAdapter = new MineModellerDataTableAdapters.PegGroupTableAdapter();
                taManager.PegTypeTableAdapter = new MineModellerDataTableAdapters.PegTypeTableAdapter();
                taManager.WorkplaceTableAdapter = new MineModellerDataTableAdapters.WorkplaceTableAdapter();
                taManager.SettingsTableAdapter = new MineModellerDataTableAdapters.SettingsTableAdapter();
                taManager.TemplateTableAdapter = new MineModellerDataTableAdapters.TemplateTableAdapter();

                taManager.UpdateAll(data);
                // Marks every row unchanged once the write has succeeded, so a later Update does
                // not resend the same rows; if UpdateAll throws, this line is skipped and the
                // pending changes remain.
                data.AcceptChanges();
            }
            finally {
                cn.Dispose();
            }
        }

        /// <summary>
        /// The returned control is seeded with the current connection string.
        /// </summary>
        public UserControl GetUI() {
            ucSSUI ucui;
            ucui = new ucSSUI();
            ucui.ConnectionString = connectionString;
            return (UserControl)ucui;
        }

        private void doProgress(string message, int percentage) {
            if (this.m_progress != null) {
                this.m_progress(message, percentage);
            }
        }

        public event DALLoader.ProgressDelegate Progress {
            // Lock-free subscribe: the combined delegate is built from a snapshot, and
            // CompareExchange stores it only if m_progress still equals that snapshot; otherwise
            // the loop retries with the newer value, so concurrent subscribers are not lost.
            add {
                DALLoader.ProgressDelegate oldDelegate = this.m_progress;
                DALLoader.ProgressDelegate objA;
                do {
                    objA = oldDelegate;
                    DALLoader.ProgressDelegate newDelegate = (DALLoader.ProgressDelegate)System.Delegate.Combine(objA, value);
                    oldDelegate = System.Threading.Interlocked.CompareExchange<DALLoader.ProgressDelegate>(ref this.m_progress, newDelegate, objA);
                }
                while ((object)oldDelegate != (object)objA);
            }
            // Same retry loop as add, with Delegate.Remove producing the new combined delegate.
            remove {
                DALLoader.ProgressDelegate oldDelegate = this.m_progress;
                DALLoader.ProgressDelegate objA;
                do {
                    objA = oldDelegate;
                    DALLoader.ProgressDelegate newDelegate = (DALLoader.ProgressDelegate)System.Delegate.Remove(objA, value);
                    oldDelegate = System.Threading.Interlocked.CompareExchange<DALLoader.ProgressDelegate>(ref this.m_progress, newDelegate, objA);
                }
                while ((object)oldDelegate != (object)objA);
            }
        }

        public string[] GetCreateScript() {
            // The script comes from an embedded resource in this assembly; if that resource is
            // absent, GetManifestResourceStream yields null and the StreamReader constructor
            // throws.
            using (System.IO.StreamReader sr = new System.IO.StreamReader(this.GetType().Assembly.GetManifestResourceStream(bo(-611508570)))) {
                // The text is cut at each separator and empty pieces are dropped, e.g. "A",
                // separator, "B", separator gives two scripts, not three.
                return sr.ReadToEnd().Split(new string[] { bo(-611510814) }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public bool CreateTables() {
            using (SqlConnection conn = new SqlConnection(connectionString)) {
                conn.Open();

                // One transaction covers every script, so the tables are created all together or
                // not at all.
                SqlTransaction transaction = conn.BeginTransaction();

                try {
                    using (SqlCommand cmd = new SqlCommand(string.Empty, conn, transaction)) {

                        foreach (string script in GetCreateScript()) {
                            // One command object is reused, with only its text replaced for each
                            // script.
                            cmd.CommandText = script;
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                catch (System.Exception) {
                    // Any failing script undoes the earlier ones and the exception is rethrown, so
                    // this method never returns false.
                    transaction.Rollback();
                    throw;
                }

                conn.Close();
            }
            return true;
        }

        /// <summary>
        /// Returns null when the database passes the check, otherwise a message; it never throws.
        /// </summary>
        public string IsValidMineModellerDatabase() {
            try {
                using (SqlConnection cn = new SqlConnection(connectionString)) {
                    cn.Open();
                    SqlCommand cmd = new SqlCommand(bo(-611508639), cn);
                    int rowCount;
                    // A null scalar converts to 0 and so fails the count test; a DBNull scalar
                    // makes the conversion throw, which the catch below turns into a message.
                    rowCount = Convert.ToInt32(cmd.ExecuteScalar());
                    // Any count other than 13 yields the failure message.
                    if (rowCount != 13) {
                        return bo(-611514649);
                    }
                }
                return null;
            }
            catch (Exception ex) {
                // Connection and query errors are reported as their message text instead of
                // propagating.
                return ex.Message;
            }
        }
    }
}
