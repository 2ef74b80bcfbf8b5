/*
 * Names the aggregation modes, where None is zero and the rest count up from one.
 */
namespace BrireLix.Spatial.SqlServer.Aggregation {
public enum AggregationEnum : int {
    None,
    Sum,
    Average,
    Maximum,
    Minimum,
    Count,
    Concatenate,
    Distinct
}
}
