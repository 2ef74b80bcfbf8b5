// VDraw and DataTable members the Vulcan drawing reader calls and that were missing.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrireLix.Spatial.SqlServer.FastXml;

namespace BrireLix.Spatial.SqlServer
{
    public partial class VDraw
    {
        /// <summary>
        /// The nodes of a loaded drawing that can hold geometry or levels, children before their parents (as Scan finds them), each node once.
        /// </summary>
        public static IEnumerable<Document.MatchResult> SearchNodes(Document document)
        {
            return SearchNodes(document.Root, new[] { geometryMatch1, geometryMatch2, levelMatch });
        }

        static IEnumerable<Document.MatchResult> SearchNodes(Node node, DocumentMatch[] tests)
        {
            if (node.HasChildren())
                foreach (Node child in node.Children)
                    foreach (Document.MatchResult result in SearchNodes(child, tests))
                        yield return result;
            // Only the first matching path is reported for a node, as Document.MatchAll does.
            DocumentMatch match = tests.FirstOrDefault(test => test.MatchFromBottom(node));
            if (match != null)
                yield return new Document.MatchResult { Match = match, BottomNode = node };
        }
    }

    public static partial class DataSetExtensions
    {
        /// <summary>Sets the value in the given row and column of an existing row.</summary>
        public static void SetField(this DataTable table, int row, int column, object value)
        {
            table.Rows[row][column] = value;
        }
    }
}
