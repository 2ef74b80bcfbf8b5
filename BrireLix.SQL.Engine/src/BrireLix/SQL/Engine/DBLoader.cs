/*
 * Builds a process-wide table that maps source names from Constants to the ISQLSourceLoader that
 * reads the schema for that kind of source. Lookups ignore case, so "postgresql" finds the
 * PostgreSQL loader. OleDB and MSAccess each get their own OleDbSourceLoader instance. The field
 * is public and assignable, so entries can be added or replaced at run time.
 */
namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Contains a list of all supported database sources based in native drivers.
	/// </summary>
	/// <remarks>
	/// Gets or sets a list of all supported sql source loaders.
	/// <para>Add more source and loaders extending this list to create new source for your application.</para>
	/// </remarks>
	/// <value>The ISQLSourceLoader list <see cref="ISQLSourceLoader"/>.</value>
	public static class DBLoader
	{
		/// <summary>
		/// Contains a list of all supported database sources with their source loaders.
		/// </summary>
		public static System.Collections.Generic.IDictionary<string, ISQLSourceLoader > List = InitList();
		/// <summary>
		/// Runs once from the static field initializer. A duplicate key in the initializer would
		/// throw during type initialization.
		/// </summary>
		private static System.Collections.Generic.IDictionary< string, ISQLSourceLoader > InitList()
		{
			return new System.Collections.Generic.Dictionary<string,ISQLSourceLoader>(new CaseInsensitiveComparer())
				{
					{ Constants.SqlServer, new SqlServerSourceLoader() },
					{ Constants.Oracle, new OracleSourceLoader() },
					{ Constants.OleDB, new OleDbSourceLoader() },
					{ Constants.MSAccess, new OleDbSourceLoader() },
					{ Constants.Sqlite, new SqliteSourceLoader() },
					{ Constants.PostgreSQL, new PostgreSQLLoader() },
				};
		}
	}
}
