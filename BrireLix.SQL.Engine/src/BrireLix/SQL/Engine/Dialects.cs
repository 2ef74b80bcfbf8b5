/*
 * Maps every name in Constants to the ISQLDialect that formats SQL for it, in a static dictionary
 * built once; keys match without regard to case through the nested comparer. Names that share a
 * dialect class, such as DB2, SqlServer, MSSQL and MSSQLOleDB, each get their own instance.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// Description of Dialects.
    /// </summary>
    public static class Dialects
    {
        public static IDictionary<string, ISQLDialect> List = CreateDialects();

        private static IDictionary<string, ISQLDialect> CreateDialects()
        {
            return  new Dictionary<string, ISQLDialect>(new CaseInsensitiveComparer())
      {{"DB2", new DefaultSqlDialect()},
       {"SqlServer", new DefaultSqlDialect()},
       {"MSSQL", new DefaultSqlDialect()},
       {"MSSQLOleDB", new DefaultSqlDialect()},
       {"Oracle", new NoTableAliasDialect()},
       {"OracleOleDB", new NoTableAliasDialect()},
       {"MSAccess", new AccessSqlDialect()},
       {"OleDB", new MinimalDialect()},
       {"SqlServerOleDB", new MicrosoftSQLDialect()},
       {"Sqlite", new FlatSchemaDialect()},
       {"PostgreSQL", new PostgreSQLDialect()}};
        }

        /// <summary>
        /// Equals ignores case and GetHashCode hashes the lowercased text, so keys that are equal
        /// under Equals hash alike and "POSTGRESQL" finds the "PostgreSQL" entry.
        /// </summary>
        private sealed class CaseInsensitiveComparer : IEqualityComparer<string>
        {
            public CaseInsensitiveComparer()
            {
            }

            public bool Equals(string x, string y)
            {
                return string.Compare(x, y, true) == 0;
            }

            public int GetHashCode(string obj)
            {
                return obj.ToLower().GetHashCode();
            }
        }
    }
}
