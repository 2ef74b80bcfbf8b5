// The plot grid form's messages (Properties.Strings), whose .resx the first commit is missing: the texts as their names say them.
namespace BrireLix.Survey.MineModeller.Properties
{
    internal static class Strings
    {
        internal static string frmPlotGridParameters_BADFORMAT => "The value is not in a valid format.";
        internal static string frmPlotGridParameters_NOAREASELECTED => "No area is selected.";
        internal static string frmPlotGridParameters_NO_LAYER => "You must choose a layer.";
        internal static string frmPlotGridParameters_NO_PLOT_AREA => "There is no plot area.";
        internal static string frmPlotGridParameters_ONEAREAONLY => "Select one area only.";
        internal static string frmPlotGridParameters_SURE_NO_EXCLUDE => "No exclusion area is selected.";
        internal static string frmPlotGridParameters_SURE_NO_EXCLUDE2 => "Are you sure?";
    }
}
