// The markers of a reference inside a query or path text (a named connection, a row's column), which the
// viewer's loader panels strip before they show the text and the scene-tip image provider reads.
namespace BrireLix.Spatial.SqlServer
{
    public static partial class FileFunctions
    {
        public const string QUERY_REF_CHARACTER = "@@";
        public const string QUERY_REF_BOUNDARY = "@@";
    }
}
