/*
 * Reads the catalog of a PostgreSQL server into an SQLSource tree over one opened connection. It
 * lists the non-template databases from pg_database, and for each one it queries
 * information_schema for schemas, then for the tables of each schema, then for the columns of each
 * table. The loops are nested, adding SQLDatabase, SQLSchema, SQLTable and SQLColumn objects as
 * the rows are read. The result names the "PostgreSQL" dialect, which selects PostgreSQLDialect in
 * Dialects.List.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using Npgsql;
using System.Data;
using System.Data.Common;

namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Description of PostgreSQLLoader.
  /// </summary>
  public class PostgreSQLLoader : ISQLSourceLoader
  {
    public PostgreSQLLoader()
    {
    }

        public SQLSource Load(string connectionString, string description, string restrictionValue)
        {
            // The string is parsed by NpgsqlConnectionStringBuilder and rebuilt before the
            // connection is opened.
            NpgsqlConnectionStringBuilder connectionStringBuilder =
                new NpgsqlConnectionStringBuilder(connectionString);
            using (NpgsqlConnection conn = new
            NpgsqlConnection(connectionStringBuilder.ToString()))
            {
                conn.Open();

                // The display name combines the DataSource and Database of the opened connection.
                SQLSource result = new SQLSource("Server " + conn.DataSource + " DB " + conn.Database, description);
                result.SqlDialectName = "PostgreSQL";
                // The connection string is stored exactly as it was passed in, not the rebuilt
                // form used to open the connection.
                result.ConnectionString = connectionString;
                // TypeMap starts empty and nothing in this loader fills it.
                result.TypeMap = new Dictionary<string, string>();

                // datistemplate = false leaves the template databases out of the list.
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT datname FROM pg_database WHERE datistemplate = false", conn))
                {
                    NpgsqlDataReader DbReader = command.ExecuteReader(CommandBehavior.Default);
                    String dbName;
                    while (DbReader.Read())
                    {
                        dbName = DbReader["datname"].ToString();
                        SQLDatabase db = new SQLDatabase(dbName);
                        result.Databases.Add(db);

                        // The listed sql_ names are tables of PostgreSQL's own information_schema
                        // and are excluded here and in the table query below.
                        using (NpgsqlCommand schemaCommand = new
                        NpgsqlCommand("SELECT table_schema FROM information_schema.tables WHERE table_type = 'BASE TABLE' AND table_catalog = @catalog AND table_name != 'sql_packages' AND table_name != 'sql_implementation_info' AND table_name != 'sql_languages' AND table_name != 'sql_features' AND table_name != 'sql_parts' AND table_name != 'sql_sizing' AND table_name != 'sql_sizing_profiles'", conn))
                        {
                            // @catalog is bound to the database name read by the outer loop.
                            schemaCommand.Parameters.AddWithValue("@catalog", dbName);
                            NpgsqlDataReader SchemaReader =
                            schemaCommand.ExecuteReader(CommandBehavior.Default);

                            while (SchemaReader.Read())
                            {
                                string schemaName = SchemaReader["table_schema"].ToString();
                                SQLSchema schema = new SQLSchema(schemaName);
                                db.Schemas.Add(schema);

                                // Tables are matched on the database and the schema, with the same
                                // exclusions as the schema query.
                                using (NpgsqlCommand tableCommand = new NpgsqlCommand
                                ("SELECT table_name FROM information_schema.tables WHERE table_type = 'BASE TABLE' AND table_catalog = @catalog AND table_schema = @schema AND table_name != 'sql_packages' AND table_name != 'sql_implementation_info' AND table_name != 'sql_languages' AND table_name != 'sql_features' AND table_name != 'sql_parts' AND table_name != 'sql_sizing' AND table_name != 'sql_sizing_profiles'",
                                 conn))
                                {
                                    tableCommand.Parameters.AddWithValue("@catalog", dbName);
                                    tableCommand.Parameters.AddWithValue("@schema", schemaName);
                                    NpgsqlDataReader TableReader =
                                     tableCommand.ExecuteReader(CommandBehavior.Default);

                                    while (TableReader.Read())
                                    {
                                        string tableName = TableReader["table_name"].ToString();
                                        SQLTable table = new SQLTable(tableName);
                                        schema.Tables.Add(table);

                                        string tableType;

                                        // select the column names and data types of the table from information_schema
                                        string strSQL = "select table_name, column_name, data_type from information_schema.columns where table_name = @table";

                                        using (NpgsqlCommand cmdColName = new NpgsqlCommand())
                                        {
                                            cmdColName.CommandText = strSQL;
                                            cmdColName.Connection = conn;
                                            cmdColName.Parameters.AddWithValue("@table", tableName);
                                            NpgsqlDataReader prdColumns;

                                            prdColumns = cmdColName.ExecuteReader(CommandBehavior.Default);
                                            while (prdColumns.Read())
                                            {
                                                string columnName = prdColumns["column_name"].ToString();
                                                // The data_type text, such as "integer", is passed
                                                // to Type.GetType, which looks it up as a .NET type
                                                // name, and is also passed unchanged as the column's
                                                // type text.
                                                tableType = prdColumns["data_type"].ToString();

                                                table.Columns.Add(new SQLColumn(columnName, Type.GetType(tableType), tableType));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The return happens inside the using block, so the connection is disposed once
                // the tree has been built.
                return result;
            }
        }
  }
}
