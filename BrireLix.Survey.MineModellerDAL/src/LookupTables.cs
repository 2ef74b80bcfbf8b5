/// <summary>
/// Lookup for the hidden strings of the SQL Server back ends. Its data and decoder are not part of
/// the code, so it decodes nothing: each call returns its id marked as such, e.g. "#-611510531".
/// </summary>
internal static class LookupTables
{
    internal static string bo(int id) { return "#" + id; }
}
