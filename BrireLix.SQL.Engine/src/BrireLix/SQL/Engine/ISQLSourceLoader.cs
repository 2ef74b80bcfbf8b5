namespace BrireLix.SQL.Engine
{

/// <summary>
/// A definition of a method that can load SQLSources from an external
/// location (such as from a database or XML file).
/// </summary>
public interface ISQLSourceLoader
{
    /// <summary>
    /// Loads the schema of the database and generates a SQLSource.
    /// Leave the connectionString blank to load whatever is in the
    /// database-specific configuartion file.
    /// </summary>
    SQLSource Load( string connectionString, string description, string restrictionValue );
}
}
