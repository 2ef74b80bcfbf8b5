/*
 * Maps server type names to the ISQLDialect that renders SQL for them, with keys matched
 * regardless of case. Several names share a dialect class: MSSQL, SqlServer and their OleDB
 * variants all use DefaultSqlDialect, each with its own instance. The nested comparer sets the
 * case rule. Equals compares case-insensitively and GetHashCode hashes the lower-cased string, so
 * keys that differ only in case land in the same bucket and match.
 */
namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Contains a list of all supported sql dialects.
	/// </summary>
	/// <remarks>
	/// Gets or sets a list of all supported sql dialects.
	/// <para>Add more dialects extending this list to support other databases in your application.</para>
	/// </remarks>
	/// <value>The ISQLDialect list <see cref="ISQLDialect"/>.</value>
	public static class Dialects
	{
		/// <summary>
		/// Contoains a list of all supported server dialecs.
		/// </summary>
		public static System.Collections.Generic.IDictionary<string,ISQLDialect> List = InitList();
		private static System.Collections.Generic.IDictionary<string,ISQLDialect> InitList()
		{
			return new System.Collections.Generic.Dictionary<string,ISQLDialect>(new CaseInsensitiveComparer())
				{
					{ Constants.MSSQL, new DefaultSqlDialect() },
					{ Constants.SqlServer, new DefaultSqlDialect() },
					{ Constants.MSSQLOleDB, new DefaultSqlDialect() },
					{ Constants.SqlServerOleDB, new DefaultSqlDialect() },
					{ Constants.Oracle, new SchemaSqlDialect2() },
					{ Constants.OracleOleDB, new SchemaSqlDialect2() },
					{ Constants.DB2, new NoSchemaSqlDialect() },
					{ Constants.MSAccess, new NoCaseSqlDialect() },
					{ Constants.OleDB, new SchemaSqlDialect() },
					{ Constants.Sqlite, new AliasTablesSqlDialect() },
					{ Constants.PostgreSQL, new PostgreSQLDialect() },
				};
		}

		// Compares dialect names ignoring case.
		private sealed class CaseInsensitiveComparer : System.Collections.Generic.IEqualityComparer<string>
		{
			/// <summary>
			/// Must agree with GetHashCode: "Oracle" and "ORACLE" compare equal here, and both hash
			/// as "oracle".
			/// </summary>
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
