namespace BrireLix.SQL.Engine
{

/// <summary>
/// Specifies the type of an operator.
/// </summary>
public enum AggregateTypeCode
{
    /// <summary>
    /// No particular aggregate.
    /// </summary>
    None,

    /// <summary>
    /// Indicates a where clause.
    /// </summary>
    Where,

    /// <summary>
    /// Indicates an avg( x ) clause.
    /// </summary>
    Avg,

    /// <summary>
    /// Indicates an avg( DISTINCT x ) clause.
    /// </summary>
    AvgDistinct,

    /// <summary>
    /// Indicates a count( x ) clause.
    /// </summary>
    Count,

    /// <summary>
    /// Indicates a count( DISTINCT x ) clause.
    /// </summary>
    CountDistinct,

    /// <summary>
    /// Indicates a max( x ) clause.
    /// </summary>
    Max,

    /// <summary>
    /// Indicates a min( x ) clause.
    /// </summary>
    Min,

    /// <summary>
    /// Indicates a sum( x ) clause.
    /// </summary>
    Sum,

    /// <summary>
    /// Indicates a sum( DISTINCT x ) clause.
    /// </summary>
    SumDistinct
}
}
