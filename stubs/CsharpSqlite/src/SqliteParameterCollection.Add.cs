// Stand-in for Community.CsharpSqlite.SQLiteClient (outside code): the parameter added by name and value, as 026's frmTile adds them.
namespace Community.CsharpSqlite.SQLiteClient
{
    public partial class SqliteParameterCollection
    {
        public SqliteParameter Add(string name, object value) { return AddWithValue(name, value); }
    }
}
