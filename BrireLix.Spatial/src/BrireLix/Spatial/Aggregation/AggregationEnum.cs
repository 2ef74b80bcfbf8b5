/*
 * Lists the aggregation operations that can be chosen; None is the zero default.
 */
namespace BrireLix.Spatial.Aggregation
{
  public enum AggregationEnum
  {
    None = 0,
    Sum = 1,
    Average = 2,
    Maximum = 3,
    Minimum = 4,
    Count = 5,
    Concatenate = 6,
    Distinct = 7
  }
}
