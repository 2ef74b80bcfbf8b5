// Stand-in for Oracle.ManagedDataAccess.Client (ODP.NET managed driver), which NuGet does not serve
// for .NET Framework and whose server does not run here: the ADO.NET classes its callers name.
// Opening a connection always fails, as it would with no Oracle server to reach.
using System;
using System.Collections.Generic;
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
        public new OracleTransaction BeginTransaction() { throw NoServer(); }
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
        /// <summary>
        /// Reaching the parameters through DbCommand, as DbCommand.Parameters and CreateParameter
        /// do, throws here, unlike ODP.NET, where both work without a server; only the typed
        /// Parameters list holds values in this stub.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection { get { throw OracleConnection.NoServer(); } }
        public new OracleParameterCollection Parameters { get; } = new OracleParameterCollection();
        public bool BindByName { get; set; }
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

    public partial class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter() { }
        public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }
        public OracleDataAdapter(string selectText, OracleConnection connection) : this(new OracleCommand(selectText, connection)) { }
        public new OracleCommand SelectCommand { get { return (OracleCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
    }

    public enum OracleDbType { Int32, Int16, Byte, Int64, Date, NVarchar2, Blob, Double, Single, Decimal, Object }

    public class OracleParameter : DbParameter
    {
        public OracleParameter(string name, OracleDbType type) { ParameterName = name; OracleDbType = type; }
        public OracleParameter(string name, object value) { ParameterName = name; Value = value; }
        public OracleDbType OracleDbType { get; set; }
        public string UdtTypeName { get; set; }
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.String; }
    }

    /// <summary>
    /// A plain List here, not a DbParameterCollection as ODP.NET's OracleParameterCollection is, so
    /// it cannot be handed to code that expects the ADO.NET collection type.
    /// </summary>
    public class OracleParameterCollection : List<OracleParameter>
    {
        public OracleParameter Add(string name, OracleDbType type) { var p = new OracleParameter(name, type); Add(p); return p; }
    }

    public class OracleTransaction : DbTransaction
    {
        protected override DbConnection DbConnection { get { return null; } }
        public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
        public override void Commit() { throw OracleConnection.NoServer(); }
        public override void Rollback() { throw OracleConnection.NoServer(); }
    }
}
namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>The provider factory: makes the client's connections, commands and parameters.</summary>
    public sealed class OracleClientFactory : System.Data.Common.DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();
        public override System.Data.Common.DbConnection CreateConnection() => new OracleConnection();
        /// <summary>
        /// CreateParameter, CreateDataAdapter and CreateCommandBuilder are not overridden, so the
        /// DbProviderFactory base gives null for them, unlike ODP.NET, whose factory makes the
        /// matching Oracle objects.
        /// </summary>
        public override System.Data.Common.DbCommand CreateCommand() => new OracleCommand();
    }
}
