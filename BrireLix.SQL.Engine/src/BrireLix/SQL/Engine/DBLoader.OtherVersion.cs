/*
 * Maps a source-type name to the ISQLSourceLoader that reads that kind of server's catalog, in a
 * static dictionary built once when the class is initialized. Six names have loaders, and
 * SqlServerOleDB and OleDB each get a separate OleDbSourceLoader instance. DB2, MSSQL, MSAccess,
 * OracleOleDB and MSSQLOleDB from Constants have no entry here.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Xml.XPath;
using Oracle.ManagedDataAccess.Client;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// Description of DBLoader.
    /// </summary>
    public static class DBLoader
    {
        public static IDictionary<string, ISQLSourceLoader> List = CreateLoaders();

        private static IDictionary<string, ISQLSourceLoader> CreateLoaders()
        {
            return new Dictionary<string, ISQLSourceLoader>(new IgnoreCaseComparer())
      {
        {"SqlServer", new SqlServerSourceLoader()},
        {"Oracle", new OracleSourceLoader()},
        {"SqlServerOleDB", new OleDbSourceLoader()},
        {"OleDB", new OleDbSourceLoader()},
        {"Sqlite", new SqliteSourceLoader()},
        {"PostgreSQL", new PostgreSQLLoader()}
  };
        }
    }
}
