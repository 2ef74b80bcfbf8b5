using System.Data;
using System.Linq;

namespace BrireLix.Routing.Network.Optimize
{
    /// <summary>
    /// One optimised route of the round-robin screen's history: its table (rows in the order of
    /// OrderFieldName), projection and description.
    /// </summary>
    public class OptimizeHistoryItem
    {
        public DataTable Data { get; set; }
        public string ProjectionWKT { get; set; }
        public string OrderFieldName { get; set; }
        public string Description { get; set; }

        /// <summary>The rows' original positions (1-based) in route order, e.g. "3 - 1 - 2".</summary>
        public string RouteString =>
            Data == null ? string.Empty : string.Join(" - ", Data.Rows.Cast<DataRow>()
                .OrderBy(r => System.Convert.ToDouble(r[OrderFieldName])).Select(r => (Data.Rows.IndexOf(r) + 1).ToString()));
    }
}
