/*
 * Maps aggregate type codes to the labels shown in a user interface; None and any unlisted value
 * both map to an empty string, so callers cannot tell them apart by the result.
 */
using System;

namespace BrireLix.SQL.Engine
{
    /// <summary>
    /// A collection of methods to assist with passing information to and from the presentation layer.
    /// </summary>
    public static class SQLDisplay
    {
        /// <summary>
        /// Returns a user presentable string for the specified Aggregate Type.
        /// </summary>
        /// <param name="agt">the aggretate to convert</param>
        /// <returns>a string for display in a user interfase</returns>
        public static string AggregateToString(AggregateTypeCode agt)
        {
            // Each code gets a fixed English label; a code added to AggregateTypeCode without a
            // case here falls through to default and shows blank.
            switch (agt)
            {
                case AggregateTypeCode.Avg:
                    return "Average";

                case AggregateTypeCode.AvgDistinct:
                    return "Average Distinct";

                case AggregateTypeCode.Count:
                    return "Count";

                case AggregateTypeCode.CountDistinct:
                    return "Count Distinct";

                case AggregateTypeCode.Max:
                    return "Maximum";

                case AggregateTypeCode.Min:
                    return "Minimum";

                case AggregateTypeCode.Sum:
                    return "Sum";

                case AggregateTypeCode.SumDistinct:
                    return "Sum Distinct";

                case AggregateTypeCode.None:
                    return string.Empty;

                default:
                    return string.Empty;
            }
        }
    }
}
