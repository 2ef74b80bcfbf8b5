namespace BrireLix.SQL.Engine
{

/// <summary>
/// Natures of order by.
/// </summary>
public enum OrderTypeCode
{
    /// <summary>
    /// No order.
    /// </summary>
    None,

    /// <summary>
    /// Ascending Order.
    /// </summary>
    Ascending,

    /// <summary>
    /// Descending Order.
    /// </summary>
    Descending
}
}
