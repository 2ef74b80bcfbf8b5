// Stand-in for Oracle.ManagedDataAccess.Client (see Client.cs): the adapter's row-updating event and the command builder
// that its callers use when they save rows. No server runs here, so Update fails at the connection as it would with none to reach.
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public delegate void OracleRowUpdatingEventHandler(object sender, OracleRowUpdatingEventArgs e);

    public sealed class OracleRowUpdatingEventArgs : RowUpdatingEventArgs
    {
        public OracleRowUpdatingEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(row, command, statementType, tableMapping) { }
        public new OracleCommand Command { get { return (OracleCommand)base.Command; } set { base.Command = value; } }
    }

    public partial class OracleDataAdapter
    {
        public OracleDataAdapter(string selectText, string connectionString) : this(selectText, new OracleConnection(connectionString)) { }
        public event OracleRowUpdatingEventHandler RowUpdating;
        protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
        {
            return new OracleRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
        }
        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            RowUpdating?.Invoke(this, (OracleRowUpdatingEventArgs)value);
        }
    }

    /// <summary>Derives the insert, update and delete commands of an adapter from its select (":name" binds).</summary>
    public sealed class OracleCommandBuilder : DbCommandBuilder
    {
        public OracleCommandBuilder(OracleDataAdapter adapter) { DataAdapter = adapter; }
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
        protected override string GetParameterName(int parameterOrdinal) { return "p" + parameterOrdinal; }
        protected override string GetParameterName(string parameterName) { return parameterName; }
        protected override string GetParameterPlaceholder(int parameterOrdinal) { return ":p" + parameterOrdinal; }
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            OracleDataAdapter oracleAdapter = (OracleDataAdapter)adapter;
            if (oracleAdapter == DataAdapter)
                oracleAdapter.RowUpdating -= Handler;
            else
                oracleAdapter.RowUpdating += Handler;
        }
        private void Handler(object sender, OracleRowUpdatingEventArgs e) { RowUpdatingHandler(e); }
    }
}
