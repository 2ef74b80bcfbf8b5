namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>The grid variable type and the names of the new and base surface variables of a cut and fill grid.</summary>
    public static class GridProperties
    {
        public const string SourceValue = "double";
        public const string NewValue = "new";
        public const string OldValue = "base";
    }
}
