/*
 * Supplies SQL dialect settings and loaders that turn a live database catalog into an SQLSource
 * tree. Each dialect formats literal values the same way and differs only in its name quotes and
 * supported features. Each loader opens a connection, picks a dialect name and fills a TypeMap
 * from the provider's DataTypes schema. It then walks catalog rows into a database, schema, table
 * and column hierarchy, keeping the last database, schema and table seen so that consecutive rows
 * for the same object reuse it. The connection is closed when Load returns.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Data;
using BrireLix.SQL.Engine;

/// <summary>
/// This file contains SQL Dialect classes - each dialect represents some custom characteristics or behaviors
/// for working with a specifiv SQL Server provider or formatting output.
/// </summary>
internal sealed class NoTableAliasDialect : ISQLDialect
{
    public NoTableAliasDialect() { }
    /// <summary>
    /// Null and DBNull become the keyword NULL. A DateTime is quoted with millisecond precision. A
    /// string is quoted with embedded quotes doubled, so it's becomes 'it''s'. Any other value uses
    /// the invariant culture, so 1.5 is written as 1.5 rather than 1,5.
    /// </summary>
    public string FormatForSQL(object objValue)
    {
        if (objValue == System.DBNull.Value || objValue == null) return "NULL";

        // The exact runtime type is compared, so a value of any other type falls through to the
        // invariant-culture conversion.
        Type t = objValue.GetType();
        if (t == typeof(DateTime))
            return "'" + ((DateTime)objValue).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
        else if (t == typeof(string))
            return "'" + objValue.ToString().Replace("'", "''") + "'";
        return Convert.ToString(objValue, System.Globalization.CultureInfo.InvariantCulture);
    }

    public char WildcardChar()
    {
        return '%';
    }

    /// <summary>
    /// Identifiers are wrapped in square brackets, so a name like Order Details is emitted as
    /// [Order Details].
    /// </summary>
    public string StartNameQuote() { return "["; }
    public string EndNameQuote() { return "]"; }
    public bool IsNameQuoteUsedInAs() { return true; }
    public bool SupportsCase() { return true; }
    /// <summary>
    /// Table aliases are written without AS, while column aliases may use it.
    /// </summary>
    public bool SupportsAsForTables() { return false; }
    public bool SupportsAsForColumns() { return true; }
    public bool HasSchemas() { return true; }
}
/// <summary>
/// Formats values and quotes names exactly as NoTableAliasDialect does. It differs only in allowing
/// AS for tables and in reporting no schema level.
/// </summary>
internal sealed class FlatSchemaDialect : ISQLDialect
{
    public FlatSchemaDialect() { }
    public string FormatForSQL(object objValue)
    {
        if (objValue == System.DBNull.Value || objValue == null) return "NULL";

        Type t = objValue.GetType();
        if (t == typeof(DateTime))
            return "'" + ((DateTime)objValue).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
        else if (t == typeof(string))
            return "'" + objValue.ToString().Replace("'", "''") + "'";
        return Convert.ToString(objValue, System.Globalization.CultureInfo.InvariantCulture);
    }

    public char WildcardChar()
    {
        return '%';
    }

    public string StartNameQuote() { return "["; }
    public string EndNameQuote() { return "]"; }
    public bool IsNameQuoteUsedInAs() { return true; }
    public bool SupportsCase() { return true; }
    public bool SupportsAsForTables() { return true; }
    public bool SupportsAsForColumns() { return true; }
    /// <summary>
    /// Without schemas, names are expected to be qualified without a schema part.
    /// </summary>
    public bool HasSchemas() { return false; }
}

/// <summary>
/// Uses backticks for names and reports no CASE support and no AS for either tables or columns.
/// </summary>
internal sealed class MinimalDialect : ISQLDialect
{
    public MinimalDialect() { }
    /// <summary>
    /// Same literal rules as the other dialects: NULL for null or DBNull, quoted DateTime and
    /// string values, and invariant culture for everything else.
    /// </summary>
    public string FormatForSQL(object objValue)
    {
        if (objValue == System.DBNull.Value || objValue == null) return "NULL";

        Type t = objValue.GetType();
        if (t == typeof(DateTime))
            return "'" + ((DateTime)objValue).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
        else if (t == typeof(string))
            return "'" + objValue.ToString().Replace("'", "''") + "'";
        return Convert.ToString(objValue, System.Globalization.CultureInfo.InvariantCulture);
    }

    public char WildcardChar()
    {
        return '%';
    }

    public string StartNameQuote() { return "`"; }
    public string EndNameQuote() { return "`"; }
    public bool IsNameQuoteUsedInAs() { return true; }
    public bool SupportsCase() { return false; }
    public bool SupportsAsForTables() { return false; }
    public bool SupportsAsForColumns() { return false; }
    public bool HasSchemas() { return true; }
}


/// <summary>
/// Loads a DataSource from an OLE DB catalog through ADO.NET
/// </summary>
internal sealed class OleDbSourceLoader : ISQLSourceLoader
{
    public OleDbSourceLoader() { }
    /// <summary>
    /// Opening the connection throws on a bad connection string or an unreachable server, and the
    /// using block closes the connection on every exit path.
    /// </summary>
    public SQLSource Load(string connectionString, string sourceAlias, string restriction)
    {
        using (OleDbConnection cn = new OleDbConnection(connectionString))
        {
            cn.Open();

            // The source is named after the connection's DataSource.
            SQLSource newsource = new SQLSource(cn.DataSource, sourceAlias);
            newsource.ConnectionString = connectionString;
            // ANSI is the default. Provider prefixes are tested in order, case-insensitively, and
            // the first match wins. For example, a provider of SQLOLEDB.1 selects the SQL Server
            // dialect, and an unrecognised provider keeps ANSI.
            newsource.SqlDialectName = DialectNames.ANSISQLDIALECT;
            if (cn.Provider.StartsWith("msdasql", StringComparison.CurrentCultureIgnoreCase))
            {
                newsource.SqlDialectName = DialectNames.ODBCSQLDIALECT;
            }
            else if (cn.Provider.StartsWith("sqloledb", StringComparison.CurrentCultureIgnoreCase))
            {
                newsource.SqlDialectName = DialectNames.SQLSERVERDIALECT;
            }
            else if (cn.Provider.StartsWith("mysql", StringComparison.CurrentCultureIgnoreCase))
            {
                newsource.SqlDialectName = DialectNames.MYSQLDIALECT;
            }
            else if (cn.Provider.StartsWith("sqlserver", StringComparison.CurrentCultureIgnoreCase))
            {
                newsource.SqlDialectName = DialectNames.SQLSERVERDIALECT;
            }
            else if (cn.Provider.StartsWith("microsoft.jet", StringComparison.CurrentCultureIgnoreCase))
            {
                newsource.SqlDialectName = DialectNames.JETACCESSDIALECT;
            }
            newsource.Restriction = restriction;

            newsource.TypeMap = new Dictionary<string, string>();

            //First we map schema column types to System types - we use 
            //this to map incoming data to our own type system
            foreach (System.Data.DataRow dr in cn.GetSchema("DataTypes").Rows)
            {
                // TypeMap is keyed by the provider's type name and holds its DATA_TYPE value. A
                // type name listed twice keeps the later row.
                newsource.TypeMap[dr["TypeName"].ToString()] = dr["DATA_TYPE"].ToString();
            }

            // An empty restriction is turned into null so the schema slot of the Columns request
            // is left unfiltered.
            if (restriction == string.Empty) restriction = null;

            DataTable dt = cn.GetSchema("Columns", new string[] { null, restriction });

            SQLDatabase database = null;
            SQLSchema schema = null;
            SQLTable table = null;

            foreach (DataRow dr in dt.Rows)
            {
                string DatabaseName = dr["TABLE_CATALOG"].ToString();
                // Names are normalised through newsource.Dialect, which is read only after
                // SqlDialectName has been set above.
                string SchemaName = ObjectNames.Normalize(dr["TABLE_SCHEMA"].ToString(), newsource.Dialect);
                string TableName = ObjectNames.Normalize(dr["TABLE_NAME"].ToString(), newsource.Dialect);
                string ColName = ObjectNames.Normalize(dr["COLUMN_NAME"].ToString(), newsource.Dialect);
                string colType = dr["DATA_TYPE"].ToString();

                string xmlsqltype;
                // A column type missing from TypeMap falls back to the string Variant.
                if (!newsource.TypeMap.TryGetValue(colType, out xmlsqltype)) xmlsqltype = System.Data.SqlDbType.Variant.ToString();

                // The dictionary is consulted only when the database name changes from the
                // previous row. A newly created database clears the cached schema and table so
                // they are not attached to the wrong parent.
                if (database == null || database.Name != DatabaseName)
                {
                    if (!newsource.Databases.TryGetValue(DatabaseName, out database))
                    {
                        database = new SQLDatabase(DatabaseName);
                        newsource.Databases.Add(database);
                        schema = null;
                        table = null;
                    }
                }

                // When an existing database is found, a stale cached schema is still replaced
                // here, because its name is compared against the current row.
                if (schema == null || schema.Name != SchemaName)
                {
                    if (!database.Schemas.TryGetValue(SchemaName, out schema))
                    {
                        schema = new SQLSchema(SchemaName);
                        database.Schemas.Add(schema);
                        table = null;
                    }
                }

                // Rows for the same table only append columns; the table is looked up or created
                // when its name changes.
                if (table == null || table.Name != TableName)
                {
                    if (!schema.Tables.TryGetValue(TableName, out table))
                    {
                        table = new SQLTable(TableName);
                        schema.Tables.Add(table);
                    }
                }

                // Type.GetType returns null for a string it cannot resolve, so the column's System
                // type may be null; the mapped string is kept as the column's type name.
                SQLColumn column = new SQLColumn(ColName, Type.GetType(xmlsqltype), xmlsqltype);
                table.Columns.Add(column);
            }
            return newsource;
        }
    }
}

/// <summary>
/// Loads a DataSource from a SQL Server catalog through ADO.NET
/// </summary>
internal sealed class SqlServerSourceLoader : ISQLSourceLoader
{
    public SqlServerSourceLoader() { }
    /// <summary>
    /// Loads tables and columns the same way as the OLE DB loader, then runs a second query on the
    /// same open connection to add views under each schema's Views collection.
    /// </summary>
    public SQLSource Load(string connectionString, string sourceAlias, string restriction)
    {
        using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString))
        {
            cn.Open();

            // The source name joins the server and the database, so server srv with database Sales
            // gives srv : Sales.
            SQLSource newsource = new SQLSource(cn.DataSource + " : " + cn.Database, sourceAlias);
            newsource.ConnectionString = connectionString;
            newsource.SqlDialectName = DialectNames.SQLSERVERDIALECT;
            newsource.Restriction = restriction;

            newsource.TypeMap = new Dictionary<string, string>();

            //First we map schema column types to System types - we use 
            //this to map incoming data to our own type system
            foreach (System.Data.DataRow dr in cn.GetSchema("DataTypes").Rows)
            {
                newsource.TypeMap[dr["TypeName"].ToString()] = dr["DATA_TYPE"].ToString();
            }

            if (restriction == string.Empty) restriction = null;

            DataTable dt = cn.GetSchema("Columns", new string[] { null, restriction });

            SQLDatabase database = null;
            SQLSchema schema = null;
            SQLTable table = null;

            foreach (DataRow dr in dt.Rows)
            {
                string DatabaseName = dr["TABLE_CATALOG"].ToString();
                string SchemaName = ObjectNames.Normalize(dr["TABLE_SCHEMA"].ToString(), newsource.Dialect);
                string TableName = ObjectNames.Normalize(dr["TABLE_NAME"].ToString(), newsource.Dialect);
                string ColName = ObjectNames.Normalize(dr["COLUMN_NAME"].ToString(), newsource.Dialect);
                string colType = dr["DATA_TYPE"].ToString();
                
                
                string xmlsqltype = null;
                newsource.TypeMap.TryGetValue(colType, out xmlsqltype);
                // Unlike the OLE DB loader, an unmapped type keeps its own name as the type
                // string.
                if (xmlsqltype == null) xmlsqltype = colType; 

                if (database == null || database.Name != DatabaseName)
                {
                    if (!newsource.Databases.TryGetValue(DatabaseName, out database))
                    {
                        database = new SQLDatabase(DatabaseName);
                        newsource.Databases.Add(database);
                        schema = null;
                        table = null;
                    }
                }

                if (schema == null || schema.Name != SchemaName)
                {
                    if (!database.Schemas.TryGetValue(SchemaName, out schema))
                    {
                        schema = new SQLSchema(SchemaName);
                        database.Schemas.Add(schema);
                        table = null;
                    }
                }

                if (table == null || table.Name != TableName)
                {
                    if (!schema.Tables.TryGetValue(TableName, out table))
                    {
                        table = new SQLTable(TableName);
                        schema.Tables.Add(table);
                    }
                }

                // The raw DATA_TYPE value is stored as the column's type name, not the mapped
                // string.
                SQLColumn column = new SQLColumn(ColName, Type.GetType(xmlsqltype), colType);
                table.Columns.Add(column);
            }

            //Now we expose the views.
            
            string viewdbname;
            string schemaname;
            string viewname;
            string colname;
            string typename;

            // Selects distinct view columns, excluding the sys schema, by matching TABLE_NAME
            // against the names in sys.views.
            string cmdscript = 
             "SELECT DISTINCT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME, DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS " +
             "WHERE TABLE_SCHEMA <> 'sys' AND TABLE_NAME IN (SELECT name FROM sys.views)";

            using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(cmdscript, cn))
            {
                System.Data.DataTable views = new DataTable();
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(cmd);

                da.Fill(views);

                // The caches are cleared so that no table object from the table pass is reused as
                // a view.
                database = null;
                schema = null;
                table = null;

                foreach(DataRow dr in views.Rows)
                {
                    // Every view is placed under the connection's current database rather than the
                    // row's TABLE_CATALOG.
                    viewdbname = cn.Database;
                    schemaname = ObjectNames.Normalize(dr["TABLE_SCHEMA"].ToString(), newsource.Dialect);
                    viewname = ObjectNames.Normalize(dr["TABLE_NAME"].ToString(), newsource.Dialect);
                    colname = ObjectNames.Normalize(dr["COLUMN_NAME"].ToString(), newsource.Dialect);
                    typename = dr["DATA_TYPE"].ToString();

                    // An unmapped view column type keeps its own name as the type string.
                    string xmlsqltype;
                    if (!newsource.TypeMap.TryGetValue(typename, out xmlsqltype)) xmlsqltype = typename;

                    if (database == null || database.Name != viewdbname)
                    {
                        if (!newsource.Databases.TryGetValue(viewdbname, out database))
                        {
                            database = new SQLDatabase(viewdbname);
                            newsource.Databases.Add(database);
                            schema = null;
                            table = null;
                        }
                    }

                    if (schema == null || schema.Name != schemaname)
                    {
                        if (!database.Schemas.TryGetValue(schemaname, out schema))
                        {
                            schema = new SQLSchema(schemaname);
                            database.Schemas.Add(schema);
                            table = null;
                        }
                        // The cached table is dropped whenever the schema changes, even when that
                        // schema already existed, so a view is never matched against another
                        // schema's object.
                        table = null;
                    }

                    if (table == null || table.Name != viewname)
                    {
                        // Views are looked up and stored in schema.Views, separate from the Tables
                        // collection filled above.
                        if (!schema.Views.TryGetValue(viewname, out table))
                        {
                            table = new SQLTable(viewname);
                            schema.Views.Add(table);
                        }
                    }

                                           
                    SQLColumn column = new SQLColumn(colname, Type.GetType(xmlsqltype), typename);
                    // A column name already present in the view is skipped, so the first row read
                    // for that name decides its type.
                    if(!table.Columns.ContainsKey(colname)) table.Columns.Add(column);
                }
            }
            return newsource;
        }
    }
}


/// <summary>
/// Loads a DataSource from an Oracle catalog through ADO.NET
/// </summary>
internal sealed class OracleSourceLoader : ISQLSourceLoader
{
    public OracleSourceLoader() { }
    /// <summary>
    /// Builds a flat tree. Every row goes into a single database with an empty name, and schemas
    /// and tables are created whenever the name differs from the previous row.
    /// </summary>
    public SQLSource Load(string connectionString, string sourceAlias, string restriction)
    {
        using (global::Oracle.ManagedDataAccess.Client.OracleConnection cn = new global::Oracle.ManagedDataAccess.Client.OracleConnection(connectionString))
        {
            cn.Open();

            // Concatenating with an empty string turns a null DataSource into an empty name.
            SQLSource newsource = new SQLSource(string.Empty + cn.DataSource, sourceAlias);
            newsource.ConnectionString = connectionString;
            newsource.SqlDialectName = DialectNames.ORACLEDIALECT;
            newsource.Restriction = restriction;

            newsource.TypeMap = new Dictionary<string, string>();

            //First we map schema column types to System types - we use 
            //this to map incoming data to our own type system
            foreach (System.Data.DataRow dr in cn.GetSchema("DataTypes").Rows)
            {
                newsource.TypeMap[dr["TypeName"].ToString()] = dr["DATA_TYPE"].ToString();
            }

            

            // The restriction goes in the first slot of the Columns request. An empty string is
            // passed through as is, unlike in the other loaders.
            DataTable dt = cn.GetSchema("Columns", new string[] { restriction });

            SQLDatabase database = null;
            SQLSchema schema = null;
            SQLTable table = null;

            foreach (DataRow dr in dt.Rows)
            {
                // The name is always empty, so a database is created only on the first row; it
                // matches on every later row.
                string DatabaseName = string.Empty;
                string SchemaName = ObjectNames.Normalize(dr["TABLE_SCHEMA"].ToString(), newsource.Dialect);
                string TableName = ObjectNames.Normalize(dr["TABLE_NAME"].ToString(), newsource.Dialect);
                string ColName = ObjectNames.Normalize(dr["COLUMN_NAME"].ToString(), newsource.Dialect);
                string colType = dr["DATA_TYPE"].ToString();

                // A mapped type replaces the raw name; anything unmapped becomes the string
                // Object.
                string xmlsqltype = dr["DATA_TYPE"].ToString();
                if (newsource.TypeMap.ContainsKey(xmlsqltype))
                {
                    xmlsqltype = newsource.TypeMap[xmlsqltype];
                }
                else
                {
                    xmlsqltype = System.Data.DbType.Object.ToString();
                }

                // No dictionary lookup happens here, so rows must arrive grouped by schema and
                // table. A name that reappears after another one creates a second object rather
                // than reusing the first.
                if (database == null || database.Name != DatabaseName)
                {
                    database = new SQLDatabase(DatabaseName);
                    newsource.Databases.Add(database);
                    schema = null;
                    table = null;
                }

                if (schema == null || schema.Name != SchemaName)
                {
                    schema = new SQLSchema(SchemaName);
                    database.Schemas.Add(schema);
                    table = null;
                }

                if (table == null || table.Name != TableName)
                {
                    table = new SQLTable(TableName);
                    schema.Tables.Add(table);
                }

                // A type string that cannot be resolved falls back to object, so every column here
                // gets a non-null System type.
                Type t = Type.GetType(xmlsqltype);

                if (t == null)
                {
                  t = typeof(object);
                }

                SQLColumn column = new SQLColumn(ColName, t , colType);
                table.Columns.Add(column);
            }
            return newsource;
        }
    }
}

internal sealed class SqliteSourceLoader : ISQLSourceLoader
{
    public SqliteSourceLoader() { }
    /// <summary>
    /// Reads the table list from sqlite_master and then queries each table's columns. Everything is
    /// placed under one database named MAIN with a single schema whose name is empty.
    /// </summary>
    public SQLSource Load(string connectionString, string sourceAlias, string restriction)
    {
        using (Community.CsharpSqlite.SQLiteClient.SqliteConnection cn = new Community.CsharpSqlite.SQLiteClient.SqliteConnection(connectionString))
        {
            cn.Open();

            SQLSource newsource = new SQLSource(string.Empty + cn.DataSource, sourceAlias);
            newsource.SqlDialectName = DialectNames.SQLITESQLDIALECT;
            newsource.ConnectionString = connectionString;
            // Only this loader compares type names case-insensitively, so a declared type integer
            // finds an entry listed as INTEGER.
            newsource.TypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            DataTable dtypes = cn.GetSchema("DataTypes");

            //First we map schema column types to System types - we use 
            //this to map incoming data to our own type system
            foreach (System.Data.DataRow dr in dtypes.Rows)
            {
                newsource.TypeMap[dr["TypeName"].ToString()] = dr["DATA_TYPE"].ToString();
            }

            // Any databases already in the new source are cleared, so MAIN is its only database.
            newsource.Databases.Clear();

            SQLDatabase db = new SQLDatabase("MAIN");
            newsource.Databases.Add(db);

            SQLSchema schema = new SQLSchema(string.Empty);
            db.Schemas.Add(schema);

            string sqls = "SELECT name FROM sqlite_master WHERE type = 'table'";

            using (Community.CsharpSqlite.SQLiteClient.SqliteCommand cmd = new Community.CsharpSqlite.SQLiteClient.SqliteCommand())
            {
                cmd.Connection = cn;
                cmd.CommandText = sqls;
                using (Community.CsharpSqlite.SQLiteClient.SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read() == true)
                    {
                        string tablename = reader["name"].ToString();
                        SQLTable table = new SQLTable(tablename);
                        schema.Tables.Add(table);

                        string sqlsc = "SELECT * FROM pragma_table_info('" + tablename.Replace("'", "''") + "')";

                        // The column query runs on the same connection while the outer table
                        // reader is still open.
                        using (Community.CsharpSqlite.SQLiteClient.SqliteCommand cmdc = new Community.CsharpSqlite.SQLiteClient.SqliteCommand())
                        {
                            cmdc.CommandText = sqlsc;
                            cmdc.Connection = cn;

                            using (Community.CsharpSqlite.SQLiteClient.SqliteDataReader readerc = cmdc.ExecuteReader())
                            {
                                while (readerc.Read() == true)
                                {
                                    string columnname = readerc["name"].ToString();
                                    string typename = readerc["type"].ToString();

                                    // The declared SQLite type is looked up in the type map; an
                                    // unmapped type keeps its own name as the type string.
                                    string xmlsqltype;
                                    newsource.TypeMap.TryGetValue(typename, out xmlsqltype);
                                    // Type.GetType returns null for a name it cannot resolve, so
                                    // the column's System type may be null; the declared SQLite
                                    // type is stored as its type name.
                                    table.Columns.Add(new SQLColumn(columnname, Type.GetType(xmlsqltype ?? typename), typename));
                                }
                            }
                        }
                    }

                    // The reader is closed, and the command then released from the connection,
                    // before both are disposed.
                    reader.Close();
                }
                cmd.Connection = null;
            }
            return newsource;
        }
    }
}
