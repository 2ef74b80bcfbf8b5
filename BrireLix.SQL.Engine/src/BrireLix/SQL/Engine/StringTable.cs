/*
 * Lookup for the strings that SQLSource, SQLTable and SelectData hide behind numeric ids. Their
 * table and decoder are not in the first commit, so this decodes nothing: fz returns the id itself,
 * marked with a leading underscore (e.g. "_-511720793"), a form that is also a valid XML name, so
 * that the XML these classes write with it can be read back.
 */
namespace BrireLix.SQL.Engine
{
    internal static class StringTable
    {
        internal static string fz(int id)
        {
            return "_" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
