namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public partial class SurveyJob
    {
        /// <summary>The job types of a double setup that orients the instrument, and of one that sets out an offset.</summary>
        public const string ORIENTATION = "Orientation";
        public const string OFFSET = "Offset";
    }
}
