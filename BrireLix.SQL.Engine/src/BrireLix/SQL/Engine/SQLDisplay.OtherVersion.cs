/*
 * Turns an aggregate code into the label shown to users, spelling out words such as AVERAGE and
 * MAXIMUM rather than SQL function names; None and any value not listed give an empty string.
 */
using System;

namespace BrireLix.SQL.Engine
{
    public static class SQLDisplay
    {
        public static string AggregateToString(AggregateTypeCode agt)
        {
            switch (agt)
            {
                case AggregateTypeCode.Avg:
                    return "AVERAGE";
                case AggregateTypeCode.AvgDistinct:
                    return "AVERAGE DISTINCT";
                case AggregateTypeCode.Count:
                    return "COUNT";
                case AggregateTypeCode.CountDistinct:
                    return "COUNT DISTINCT";
                case AggregateTypeCode.Max:
                    return "MAXIMUM";
                case AggregateTypeCode.Min:
                    return "MINIMUM";
                case AggregateTypeCode.Sum:
                    return "SUM";
                case AggregateTypeCode.SumDistinct:
                    return "SUM DISTINCT";
                case AggregateTypeCode.None:
                    return String.Empty;
            }
            // Reached only for codes the switch does not list.
            return String.Empty;
        }
    }
}
