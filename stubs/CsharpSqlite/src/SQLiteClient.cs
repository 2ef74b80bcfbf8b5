// Stand-in for Community.CsharpSqlite.SQLiteClient (not served on NuGet): the ADO.NET classes its
// callers use, each handing its work on to Mono.Data.Sqlite over the system's SQLite library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using M = Mono.Data.Sqlite;

namespace Community.CsharpSqlite.SQLiteClient
{
    public class SqliteConnection : DbConnection
    {
        internal readonly M.SqliteConnection Inner = new M.SqliteConnection();
        string connectionString = string.Empty;

        public SqliteConnection() { }
        public SqliteConnection(string connectionString) { ConnectionString = connectionString; }

        /// <summary>The client's "Data Source=file=PATH" (or "uri=file:PATH") becomes "Data Source=PATH".</summary>
        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? string.Empty;
                Inner.ConnectionString = Regex.Replace(connectionString, @"(?i)\b(data source|uri)\s*=\s*(file\s*[=:])?", "Data Source=");
            }
        }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqliteTransaction(this, isolationLevel == IsolationLevel.Unspecified ? Inner.BeginTransaction() : Inner.BeginTransaction(isolationLevel));
        }
        public override DataTable GetSchema(string collectionName) { return GetSchema(collectionName, null); }
        /// <summary>The client's DataTypes collection also names each type's .NET type in DATA_TYPE.</summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            DataTable t = Inner.GetSchema(collectionName, restrictionValues);
            if (t.Columns.Contains("DataType") && !t.Columns.Contains("DATA_TYPE")) t.Columns.Add("DATA_TYPE", typeof(string), "DataType");
            return t;
        }
        public new SqliteTransaction BeginTransaction() { return (SqliteTransaction)BeginDbTransaction(IsolationLevel.Unspecified); }
        public new SqliteCommand CreateCommand() { return new SqliteCommand(null, this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public class SqliteTransaction : DbTransaction
    {
        internal readonly M.SqliteTransaction Inner;
        readonly SqliteConnection connection;
        internal SqliteTransaction(SqliteConnection connection, M.SqliteTransaction inner) { this.connection = connection; Inner = inner; }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }

    public class SqliteParameter : DbParameter
    {
        public SqliteParameter() { }
        public SqliteParameter(string name, object value) { ParameterName = name; Value = value; }
        public SqliteParameter(string name, DbType type) { ParameterName = name; DbType = type; }
        public SqliteParameter(string name, DbType type, string sourceColumn) : this(name, type) { SourceColumn = sourceColumn; }
        DbType? dbType;
        /// <summary>A type never set follows the value, as the Mono parameter infers it (a byte array binds as a blob).</summary>
        public override DbType DbType { get { return dbType ?? new M.SqliteParameter(null, Value).DbType; } set { dbType = value; } }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { dbType = null; }
    }

    public partial class SqliteParameterCollection : DbParameterCollection
    {
        readonly List<SqliteParameter> items = new List<SqliteParameter>();
        public SqliteParameter Add(SqliteParameter p) { items.Add(p); return p; }
        public SqliteParameter Add(string name, DbType type) { return Add(new SqliteParameter(name, type)); }
        public SqliteParameter AddWithValue(string name, object value) { return Add(new SqliteParameter(name, value)); }
        public override int Add(object value) { items.Add((SqliteParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as SqliteParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override int Count { get { return items.Count; } }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string name) { return items[IndexOf(name)]; }
        public override int IndexOf(object value) { return items.IndexOf(value as SqliteParameter); }
        public override int IndexOf(string name) { return items.FindIndex(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase)); }
        public override void Insert(int index, object value) { items.Insert(index, (SqliteParameter)value); }
        public override void Remove(object value) { items.Remove(value as SqliteParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string name) { items.RemoveAt(IndexOf(name)); }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (SqliteParameter)value; }
        protected override void SetParameter(string name, DbParameter value) { items[IndexOf(name)] = (SqliteParameter)value; }
        public override object SyncRoot { get { return items; } }
        public new SqliteParameter this[int index] { get { return items[index]; } set { items[index] = value; } }
        public new SqliteParameter this[string name] { get { return items[IndexOf(name)]; } set { items[IndexOf(name)] = value; } }
    }

    public class SqliteCommand : DbCommand
    {
        readonly M.SqliteCommand inner = new M.SqliteCommand();
        readonly SqliteParameterCollection parameters = new SqliteParameterCollection();

        public SqliteCommand() { }
        public SqliteCommand(string sql) { CommandText = sql; }
        public SqliteCommand(string sql, SqliteConnection connection) : this(sql) { Connection = connection; }
        public SqliteCommand(string sql, SqliteConnection connection, SqliteTransaction transaction) : this(sql, connection) { Transaction = transaction; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.None;
        public new SqliteConnection Connection { get; set; }
        public new SqliteTransaction Transaction { get; set; }
        public new SqliteParameterCollection Parameters { get { return parameters; } }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (SqliteConnection)value; } }
        protected override DbTransaction DbTransaction { get { return Transaction; } set { Transaction = (SqliteTransaction)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        public override void Cancel() { inner.Cancel(); }
        protected override DbParameter CreateDbParameter() { return new SqliteParameter(); }
        public new SqliteParameter CreateParameter() { return new SqliteParameter(); }
        /// <summary>
        /// Does nothing in this stub, whereas the ADO.NET contract for Prepare is to build a
        /// prepared form of the command on the data source; here the text reaches the Mono command
        /// only when Sync runs inside an Execute call.
        /// </summary>
        public override void Prepare() { }

        /// <summary>Hands the text, connection, transaction and current parameter values to the Mono command.</summary>
        M.SqliteCommand Sync()
        {
            inner.CommandText = CommandText;
            inner.CommandTimeout = CommandTimeout;
            inner.Connection = Connection?.Inner;
            inner.Transaction = Transaction?.Inner;
            inner.Parameters.Clear();
            foreach (SqliteParameter p in parameters)
                inner.Parameters.Add(new M.SqliteParameter(p.ParameterName, p.DbType) { Value = p.Value ?? DBNull.Value, Direction = p.Direction });
            return inner;
        }
        public override int ExecuteNonQuery() { return Sync().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Sync().ExecuteScalar(); }
        public new SqliteDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
        public new SqliteDataReader ExecuteReader(CommandBehavior behavior) { return new SqliteDataReader(Sync().ExecuteReader(behavior)); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }

    public class SqliteDataReader : DbDataReader
    {
        readonly DbDataReader inner;
        internal SqliteDataReader(DbDataReader inner) { this.inner = inner; }
        public override object this[int ordinal] { get { return inner[ordinal]; } }
        public override object this[string name] { get { return inner[name]; } }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override bool GetBoolean(int i) { return inner.GetBoolean(i); }
        public override byte GetByte(int i) { return inner.GetByte(i); }
        public override long GetBytes(int i, long o, byte[] b, int bo, int l) { return inner.GetBytes(i, o, b, bo, l); }
        public override char GetChar(int i) { return inner.GetChar(i); }
        public override long GetChars(int i, long o, char[] b, int bo, int l) { return inner.GetChars(i, o, b, bo, l); }
        public override string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
        public override DateTime GetDateTime(int i) { return inner.GetDateTime(i); }
        public override decimal GetDecimal(int i) { return inner.GetDecimal(i); }
        public override double GetDouble(int i) { return inner.GetDouble(i); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override Type GetFieldType(int i) { return inner.GetFieldType(i); }
        public override float GetFloat(int i) { return inner.GetFloat(i); }
        public override Guid GetGuid(int i) { return inner.GetGuid(i); }
        public override short GetInt16(int i) { return inner.GetInt16(i); }
        public override int GetInt32(int i) { return inner.GetInt32(i); }
        public override long GetInt64(int i) { return inner.GetInt64(i); }
        public override string GetName(int i) { return inner.GetName(i); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override string GetString(int i) { return inner.GetString(i); }
        public override object GetValue(int i) { return inner.GetValue(i); }
        public override int GetValues(object[] values) { return inner.GetValues(values); }
        public override bool IsDBNull(int i) { return inner.IsDBNull(i); }
        public override bool NextResult() { return inner.NextResult(); }
        public override bool Read() { return inner.Read(); }
        public override void Close() { inner.Close(); }
    }

    public class SqliteDataAdapter : DbDataAdapter
    {
        public SqliteDataAdapter() { }
        public SqliteDataAdapter(SqliteCommand select) { SelectCommand = select; }
        public SqliteDataAdapter(string sql, SqliteConnection connection) { SelectCommand = new SqliteCommand(sql, connection); }
        public SqliteDataAdapter(string sql, string connectionString) : this(sql, new SqliteConnection(connectionString)) { }
        public new SqliteCommand SelectCommand { get { return (SqliteCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
        public new SqliteCommand InsertCommand { get { return (SqliteCommand)base.InsertCommand; } set { base.InsertCommand = value; } }
        public new SqliteCommand UpdateCommand { get { return (SqliteCommand)base.UpdateCommand; } set { base.UpdateCommand = value; } }
        public new SqliteCommand DeleteCommand { get { return (SqliteCommand)base.DeleteCommand; } set { base.DeleteCommand = value; } }
        public event EventHandler<RowUpdatingEventArgs> RowUpdating;
        protected override void OnRowUpdating(RowUpdatingEventArgs value) { RowUpdating?.Invoke(this, value); }
    }

    public class SqliteCommandBuilder : DbCommandBuilder
    {
        public SqliteCommandBuilder() { QuotePrefix = "["; QuoteSuffix = "]"; }
        public SqliteCommandBuilder(SqliteDataAdapter adapter) : this() { DataAdapter = adapter; }
        public new SqliteDataAdapter DataAdapter { get { return (SqliteDataAdapter)base.DataAdapter; } set { base.DataAdapter = value; } }
        /// <summary>Each parameter takes its column's type, which the Mono schema table gives as ProviderType.</summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { parameter.DbType = (DbType)row[SchemaTableColumn.ProviderType]; }
        protected override string GetParameterName(int parameterOrdinal) { return "@p" + parameterOrdinal; }
        protected override string GetParameterName(string parameterName) { return "@" + parameterName; }
        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "@p" + parameterOrdinal; }
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            if (adapter == base.DataAdapter) ((SqliteDataAdapter)adapter).RowUpdating -= Updating;
            else ((SqliteDataAdapter)adapter).RowUpdating += Updating;
        }
        void Updating(object sender, RowUpdatingEventArgs e) { RowUpdatingHandler(e); }
        public new SqliteCommand GetInsertCommand() { return (SqliteCommand)base.GetInsertCommand(); }
        public new SqliteCommand GetUpdateCommand() { return (SqliteCommand)base.GetUpdateCommand(); }
        public new SqliteCommand GetDeleteCommand() { return (SqliteCommand)base.GetDeleteCommand(); }
    }
}
