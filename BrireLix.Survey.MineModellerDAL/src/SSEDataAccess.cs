/*
 * Gives the program a SqlClient-based data access class. Each public call opens its own
 * SqlConnection from the stored connection string, does its work, and disposes the connection in a
 * finally block or using statement. Loads fill typed tables of a MineModellerData dataset through
 * two private helpers: one runs plain selects, the other runs selects that take the peg group as a
 * parameter. Update writes pending changes back through a TableAdapterManager. Schema changes come
 * from two places: upgradeDatabase, run by LoadMetaData and Upgrade, and CreateTables, which runs
 * batches from an embedded script; progress text goes to handlers held in one shared delegate
 * field.
 */
namespace BrireLix.Survey.MineModellerDAL {
    using System;
    using System.Data.SqlClient;
    using System.Data;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using static LookupTables;

    /// <summary>
    /// Same workflow as the SQL Server class, but with its own default connection string,
    /// description, upgrade statements and several peg select statements.
    /// </summary>
    public class SSEDataAccess : IMineModellerDataAccess {
        /// <summary>
        /// Holds the combined Progress handlers. doProgress reads it, and only the compare-exchange
        /// loops in the event accessors replace it.
        /// </summary>
        private DALLoader.ProgressDelegate m_progress;
        /// <summary>
        /// Default connection string, kept until a caller sets ConnectionString; every public
        /// method reads it when it creates its connection, so a change takes effect on the next
        /// call.
        /// </summary>
        private string connectionString = bo(-611508298);

        public SSEDataAccess() {
        }

        public string ConnectionString {
            get {
                return connectionString; ;
            }
            set {
                connectionString = value;
            }
        }

        public string Description {
            get {
                return bo(-611508429);
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached. Every call in this class passes 0 as the
        /// percentage, so handlers receive messages but no changing progress value.
        /// </summary>
        private void doProgress(string message, int percentage) {
            if (this.m_progress != null) {
                this.m_progress(message, percentage);
            }
        }


        /// <summary>
        /// Upgrades the schema first, so the reference tables are read with the current layout.
        /// </summary>
        public void LoadMetaData(MineModellerData data) {
            SqlConnection cn = new SqlConnection(connectionString);
            try {
                doProgress(bo(-611516209), 0); //$NON-NLS-1$
                cn.Open();
                // An exception from any upgrade statement skips all five loads below, and the
                // finally block still disposes the connection.
                upgradeDatabase(cn);
                LoadEnumTable((DataTable)data.Workplace, cn, bo(-611516253)); //$NON-NLS-1$
                LoadEnumTable((DataTable)data.PegGroup, cn, bo(-611516287)); //$NON-NLS-1$
                LoadEnumTable((DataTable)data.PegType, cn, bo(-611516258)); //$NON-NLS-1$
                LoadEnumTable((DataTable)data.PointGroup, cn, bo(-611516294)); //$NON-NLS-1$
                // LoadSettings fills this same Settings table, so calling both methods fills it
                // twice rather than replacing its contents.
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
                // Uses its own progress message instead of the one the load methods send, then
                // runs the same upgrade steps that LoadMetaData runs.
                doProgress(bo(-611516397), 0); //$NON-NLS-1$
                cn.Open();
                upgradeDatabase(cn);
            }
            finally {
                cn.Dispose();
            }
        }

        /// <summary>
        /// Runs four upgrade statements in order with no transaction; an error stops the rest and
        /// leaves earlier ones applied.
        /// </summary>
        private void upgradeDatabase(SqlConnection cn) {
            // One variable is reused for each statement, and each command is disposed in its own
            // finally before the next is built; an exception from ExecuteNonQuery still disposes
            // that command and skips the statements after it.
            SqlCommand cmd;
            cmd = new SqlCommand(bo(-611508470), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
            cmd = new SqlCommand(bo(-611508169), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
            cmd = new SqlCommand(bo(-611507929), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
            cmd = new SqlCommand(bo(-611507636), cn);
            try {
                cmd.ExecuteNonQuery();
            }
            finally {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Loads seven peg-group tables one select at a time on a single connection, and every
        /// select takes the peg group as its only parameter.
        /// </summary>
        public void LoadPegData(MineModellerData data, string pegGroup) {
            SqlConnection cn = new SqlConnection(connectionString);
            try {
                doProgress(bo(-611516209), 0); //$NON-NLS-1$
                cn.Open();
                // Each table gets a fresh adapter and parameter. If one select fails, the tables
                // filled before it keep their new rows and the later ones are not touched.
                LoadPegTable((DataTable)data.PegJob, cn, bo(-611513166), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.PegImport, cn, bo(-611513232), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.Peg, cn, bo(-611512887), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.PegJobResult, cn, bo(-611512956), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.PointJob, cn, bo(-611513061), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.PointImport, cn, bo(-611512613), pegGroup); //$NON-NLS-1$
                LoadPegTable((DataTable)data.Point, cn, bo(-611512773), pegGroup); //$NON-NLS-1$
            }
            finally {
                cn.Dispose();
            }
        }

        /// <summary>
        /// The peg group code is not used; every surface row returned by the select is loaded.
        /// </summary>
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

        /// <summary>
        /// The connection is already open, so Fill uses it as it is and leaves it open for the next
        /// load; disposing the adapter does not close it.
        /// </summary>
        private void LoadEnumTable(DataTable dt, SqlConnection cn, string cmd) {
            doProgress(bo(-611515286) + dt.TableName + bo(-611515271), 0); //$NON-NLS-1$
            SqlDataAdapter da = new SqlDataAdapter();
            try {
                da.SelectCommand = new SqlCommand(cmd, cn);
                da.Fill(dt);
            }
            finally {
                da.Dispose();
            }
        }

        private void LoadPegTable(DataTable dt, SqlConnection cn, string cmd, string pegGroup) {
            // A null peg group joins the message as an empty string, so the text still builds
            // without an exception.
            doProgress(bo(-611515325) + pegGroup + bo(-611515304) + dt.TableName + bo(-611515271), 0); //$NON-NLS-1$
            SqlDataAdapter da = new SqlDataAdapter();
            try {
                da.SelectCommand = new SqlCommand(cmd, cn);
                // No size is given for the VarChar parameter, so SqlClient infers it from the
                // value assigned on the next line.
                da.SelectCommand.Parameters.Add(bo(-611512429), SqlDbType.VarChar);
                da.SelectCommand.Parameters[0].Value = pegGroup;
                da.Fill(dt);
            }
            finally {
                da.Dispose();
            }
        }

        /// <summary>
        /// Inserts, then updates, then deletes through the adapters listed here; the dataset
        /// accepts its changes only if all of them succeed.
        /// </summary>
        public void Update(MineModellerData data) {
            SqlConnection cn = new SqlConnection(connectionString);

            try {

                cn.Open();

                MineModellerDataTableAdapters.TableAdapterManager taManager = new MineModellerDataTableAdapters.TableAdapterManager();
                // All assigned adapters share this one open connection, which the finally block
                // disposes after UpdateAll has finished.
                taManager.Connection = cn;
                taManager.UpdateOrder = MineModellerDataTableAdapters.TableAdapterManager.UpdateOrderOption.InsertUpdateDelete;

                taManager.PegJobTableAdapter = new MineModellerDataTableAdapters.PegJobTableAdapter();
                taManager.PegTableAdapter = new MineModellerDataTableAdapters.PegTableAdapter();
                taManager.PegJobResultTableAdapter = new MineModellerDataTableAdapters.PegJobResultTableAdapter();

                taManager.PegGroupTableAdapter = new MineModellerDataTableAdapters.PegGroupTableAdapter();
                taManager.PegTypeTableAdapter = new MineModellerDataTableAdapters.PegTypeTableAdapter();
                taManager.WorkplaceTableAdapter = new MineModellerDataTableAdapters.WorkplaceTableAdapter();
                taManager.SettingsTableAdapter = new MineModellerDataTableAdapters.SettingsTableAdapter();
                taManager.TemplateTableAdapter = new MineModellerDataTableAdapters.TemplateTableAdapter();

                taManager.UpdateAll(data);
                // AcceptChanges acts on every table in the dataset, including tables with no
                // adapter above. Rows changed in those tables are marked unchanged here without
                // having been written.
                data.AcceptChanges();
            }
            finally {
                cn.Dispose();
            }
        }

        /// <summary>
        /// Lock-free subscription: the loop repeats until the compare-exchange confirms that no
        /// other thread changed the handler list in between.
        /// </summary>
        public event DALLoader.ProgressDelegate Progress {
            add {
                // Worked case: with no handler yet, the field is null and Combine(null, h) returns
                // h; the exchange stores h if the field is still null, and returns null, which
                // matches objA, so the loop ends after one pass.
                DALLoader.ProgressDelegate oldDelegate = this.m_progress;
                DALLoader.ProgressDelegate objA;
                do {
                    objA = oldDelegate;
                    DALLoader.ProgressDelegate newDelegate = (DALLoader.ProgressDelegate)System.Delegate.Combine(objA, value);
                    oldDelegate = System.Threading.Interlocked.CompareExchange<DALLoader.ProgressDelegate>(ref this.m_progress, newDelegate, objA);
                }
                while ((object)oldDelegate != (object)objA);
            }
            remove {
                DALLoader.ProgressDelegate oldDelegate = this.m_progress;
                DALLoader.ProgressDelegate objA;
                do {
                    objA = oldDelegate;
                    // Removing a handler that is not in the list gives back the same delegate, so
                    // the exchange stores an unchanged value and the loop still ends.
                    DALLoader.ProgressDelegate newDelegate = (DALLoader.ProgressDelegate)System.Delegate.Remove(objA, value);
                    oldDelegate = System.Threading.Interlocked.CompareExchange<DALLoader.ProgressDelegate>(ref this.m_progress, newDelegate, objA);
                }
                while ((object)oldDelegate != (object)objA);
            }
        }


        public UserControl GetUI() {
            ucSSEUI ucui;
            ucui = new ucSSEUI();
            ucui.ConnectionString = connectionString;
            return (UserControl)ucui;
        }


        /// <summary>
        /// The script is read from a resource embedded in the assembly of the runtime type. If no
        /// resource has that name, GetManifestResourceStream returns null and the StreamReader
        /// constructor throws ArgumentNullException.
        /// </summary>
        public string[] GetCreateScript() {
            using (System.IO.StreamReader sr = new System.IO.StreamReader(this.GetType().Assembly.GetManifestResourceStream(bo(-611508570)))) {
                // Only zero-length pieces are dropped: text of the form X, separator, Y, separator
                // gives the two batches X and Y, but a piece holding only whitespace is kept and
                // sent as a batch.
                return sr.ReadToEnd().Split(new string[] { bo(-611510814) }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        /// <summary>
        /// All create batches run in one transaction; any failure rolls back and rethrows, so true
        /// means every batch committed.
        /// </summary>
        public bool CreateTables() {
            using (SqlConnection conn = new SqlConnection(connectionString)) {
                conn.Open();

                // SqlClient requires every command on a connection with an open local transaction
                // to carry that transaction, so it is passed to the command below.
                SqlTransaction transaction = conn.BeginTransaction();

                try {
                    // A single command object is reused for all batches; only its text changes on
                    // each pass.
                    using (SqlCommand cmd = new SqlCommand(string.Empty, conn, transaction)) {

                        // GetCreateScript runs inside the try, so a missing resource also leads to
                        // rollback and rethrow.
                        foreach (string script in GetCreateScript()) {
                            cmd.CommandText = script;
                            cmd.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
                catch (System.Exception) {
                    // Rollback undoes every batch that already ran, and throw keeps the original
                    // exception and its stack trace for the caller.
                    transaction.Rollback();
                    throw;
                }

                conn.Close();
            }
            return true;
        }

        /// <summary>
        /// Null means valid. A count other than 13 gives a fixed message, and any exception gives
        /// its message text.
        /// </summary>
        public string IsValidMineModellerDatabase() {
            try {
                using (SqlConnection cn = new SqlConnection(connectionString)) {
                    cn.Open();
                    SqlCommand cmd = new SqlCommand(bo(-611507453), cn);
                    int rowCount;
                    // ExecuteScalar returns null when the query gives no rows, and
                    // Convert.ToInt32(null) is 0, so that case returns the fixed message. A DBNull
                    // result makes Convert throw InvalidCastException, which the catch turns into
                    // a message.
                    rowCount = Convert.ToInt32(cmd.ExecuteScalar());
                    if (rowCount != 13) {
                        return bo(-611514649);
                    }
                }
                return null;
            }
            catch (Exception ex) {
                // This also catches a badly formed connection string, which the SqlConnection
                // constructor rejects, so the caller gets text back instead of an exception.
                return ex.Message;
            }
        }
    }
}
