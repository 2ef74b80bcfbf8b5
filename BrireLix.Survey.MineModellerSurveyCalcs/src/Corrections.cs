/*
 * Gives a scale factor for heights: EarthDiameterMetres / (EarthDiameterMetres + height) when
 * UseSeaLevelCorrection is set, otherwise 1. Example: a height of 0 gives exactly 1.
 */
namespace BrireLix.Survey.MineModellerSurveyCalcs
{
    public static class Corrections
    {
        public static double EarthDiameterMetres = 6378137.0;
        public static bool UseSeaLevelCorrection = false;

        public static double SeaLevelCorrectionFactor(double height)
        {
            if (UseSeaLevelCorrection)
            {
                return EarthDiameterMetres / (EarthDiameterMetres + height);
            }

            return 1.0;
        }
    }
}
