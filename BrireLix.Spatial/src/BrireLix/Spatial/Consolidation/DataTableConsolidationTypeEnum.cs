namespace BrireLix.Spatial.Consolidation
{
  /// <summary>
  /// How a DataTableConsolidatorItem folds the values of one column; written from its callers
  /// (DataTableConsolidatorItem, DataTableConsolidator and the consolidation form of the controls).
  /// </summary>
  public enum DataTableConsolidationTypeEnum
  {
    None,
    Count,
    Sum,
    Average,
    Min,
    Max,
    ItemCount,
    ItemFraction,
    ItemPercentage,
    Earliest,
    Latest,
    VariabilityScore
  }
}
