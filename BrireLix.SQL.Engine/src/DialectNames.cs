/*
 * The dialect names that the source loaders give an SQLSource; each is a key of both
 * Dialects.List and ValueQueries.List, which SQLSource looks up by that one name.
 */
using BrireLix.SQL.Engine;

internal static class DialectNames
{
    public const string ANSISQLDIALECT = Constants.OleDB;
    public const string ODBCSQLDIALECT = Constants.OleDB;
    public const string MYSQLDIALECT = Constants.OleDB;
    public const string SQLSERVERDIALECT = Constants.SqlServer;
    public const string JETACCESSDIALECT = Constants.MSAccess;
    public const string ORACLEDIALECT = Constants.Oracle;
    public const string SQLITESQLDIALECT = Constants.Sqlite;
}
