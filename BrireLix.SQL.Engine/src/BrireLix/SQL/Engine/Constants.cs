namespace BrireLix.SQL.Engine
{
	/// <summary>
	/// Contains engine-wise constant values.
	/// </summary>
	public class Constants
	{
		// Native drivers ----------------------------------------------------------

		/// <summary>
		/// The SqLite SQL source name.
		/// </summary>
		public const string Sqlite = "Sqlite";

		/// <summary>
		/// The IBM DB2 SQL source name.
		/// </summary>
		public const string DB2 = "DB2";

		/// <summary>
		/// The OleDB general driver name.
		/// </summary>
		public const string OleDB = "OleDB";

		/// <summary>
		/// The Oracle database driver.
		/// </summary>
		public const string Oracle = "Oracle";

		/// <summary>
		/// The MSSQL database driver.
		/// </summary>
		public const string SqlServer = "SqlServer";

		/// <summary>
		/// The MSSQL database server type.
		/// </summary>
		public const string MSSQL = "MSSQL";

		/// <summary>
		/// The MSAccess database driver.
		/// </summary>
		public const string MSAccess = "MSAccess";

		/// <summary>
		/// MSSQL data sources using OleDB driver.
		/// </summary>
		public const string SqlServerOleDB = "SqlServerOleDB";

		/// <summary>
		/// Oracle data sources using OleDB driver.
		/// </summary>
		public const string OracleOleDB = "OracleOleDB";

		/// <summary>
		/// MSSQL data sources using OleDB driver.
		/// </summary>
		public const string MSSQLOleDB = "MSSQLOleDB";

		/// <summary>
		/// PostgreSQL data sources.
		/// </summary>
		public const string PostgreSQL = "PostgreSQL";
	}
}
