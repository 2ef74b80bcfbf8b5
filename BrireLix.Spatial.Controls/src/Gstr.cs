namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// The part's resource strings read by the statistics and match forms. The resource file is not in
    /// the sources, so each text is its resource name (as 031's Properties.Resources does); the match choices' column
    /// names and number format are those of the candidate table frmMatchPoints.GetCandidates builds (its own grid's twin lines).
    /// </summary>
    internal static class Gstr
    {
        internal static string frmLayerStats_ErrorWhileRebuildingStatsText => nameof(frmLayerStats_ErrorWhileRebuildingStatsText);
        internal static string frmLayerStats_LayerStatisticsTitleText => nameof(frmLayerStats_LayerStatisticsTitleText);
        internal static string frmLayerStats_NoVariableHistogramTitleText => nameof(frmLayerStats_NoVariableHistogramTitleText);
        internal static string frmLayerhistogram_LayerStatisticsTitleText => nameof(frmLayerhistogram_LayerStatisticsTitleText);
        internal static string frmLayerstats_StatsKeyRoundtrip => nameof(frmLayerstats_StatsKeyRoundtrip);
        internal static string frmLayerstats_StatsTitlebarPrefix => nameof(frmLayerstats_StatsTitlebarPrefix);
        internal static string frmLayerstats_StatsTitlebarSuffix => nameof(frmLayerstats_StatsTitlebarSuffix);
        internal static string frmMatchChoices_NoFocusMessageBoxText => nameof(frmMatchChoices_NoFocusMessageBoxText);
        internal static string frmMatchChoices_TotalRowsPrefix => nameof(frmMatchChoices_TotalRowsPrefix);
        internal static string gridView1_GuessColumn => "Score";
        internal static string gridView1_FormatNumberDecimals => "0.0";
        internal static string gridView1_DoubleColumnName => "Distance";
        internal static string gridView1_DoubleColumnTooltip => nameof(gridView1_DoubleColumnTooltip);
    }
}
