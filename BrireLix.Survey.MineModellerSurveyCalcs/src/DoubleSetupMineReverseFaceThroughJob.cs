namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    /// <summary>The template a double setup button job is filed under when both setups are used.</summary>
    public static class DoubleSetupMineReverseFaceThroughJob
    {
        public const string TemplateName = "DoubleSetupMineReverseFaceThrough";
    }
}
