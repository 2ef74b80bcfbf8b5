/*
 * Holds the names of the supported database kinds; the same strings are the keys of Dialects.List,
 * and six of them are keys of DBLoader.List.
 */
namespace BrireLix.SQL.Engine
{
  /// <summary>
  /// Description of Constants.
  /// </summary>
  public  class Constants
	{
	  /// <summary>
	  /// The class holds only constants, so an instance carries no state.
	  /// </summary>
	  public Constants()
	  {
	  }
		
		public const string Sqlite = "Sqlite";
    public const string DB2 = "DB2";
    public const string OleDB = "OleDB";
    public const string Oracle = "Oracle";
    public const string SqlServer = "SqlServer";
    public const string MSSQL = "MSSQL";
    public const string MSAccess = "MSAccess";
    public const string SqlServerOleDB = "SqlServerOleDB";
    public const string OracleOleDB = "OracleOleDB";
    public const string MSSQLOleDB = "MSSQLOleDB";
    public const string PostgreSQL = "PostgreSQL";

  }
}
