// Stand-in for Oracle.ManagedDataAccess.Client (ODP.NET managed driver), which NuGet does not serve
// for .NET Framework and whose server does not run here: the ADO.NET classes its callers name.
// Opening a connection always fails, as it would with no Oracle server to reach.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : DbConnection
    {
        public OracleConnection() { }
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }
        public override string ConnectionString { get; set; }
        public override string Database { get { return string.Empty; } }
        public override string DataSource { get { return string.Empty; } }
        public override string ServerVersion { get { return string.Empty; } }
        public override ConnectionState State { get { return ConnectionState.Closed; } }
        public override void ChangeDatabase(string databaseName) { throw NoServer(); }
        public override void Open() { throw NoServer(); }
        public override void Close() { }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw NoServer(); }
        protected override DbCommand CreateDbCommand() { return new OracleCommand(null, this); }
        internal static Exception NoServer() { return new InvalidOperationException("No Oracle server is available (stand-in for Oracle.ManagedDataAccess)."); }
    }

    public class OracleCommand : DbCommand
    {
        public OracleCommand() { }
        public OracleCommand(string sql) { CommandText = sql; }
        public OracleCommand(string sql, OracleConnection connection) : this(sql) { Connection = connection; }
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OracleConnection Connection { get; set; }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OracleConnection)value; } }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { throw OracleConnection.NoServer(); } }
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { throw OracleConnection.NoServer(); }
        public override int ExecuteNonQuery() { throw OracleConnection.NoServer(); }
        public override object ExecuteScalar() { throw OracleConnection.NoServer(); }
        public new OracleDataReader ExecuteReader() { throw OracleConnection.NoServer(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw OracleConnection.NoServer(); }
    }

    public abstract class OracleDataReader : DbDataReader
    {
    }

    public class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }
        public new OracleCommand SelectCommand { get { return (OracleCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
    }
}
