// The resource strings FileLayerEditor2's layout lists as its conversion methods (Resources.LayerLoaders.SQLiteUI_Form_*),
// which no resource file of the part holds: each text is its resource name (as the part's other resource stand-ins).
namespace BrireLix.Spatial.Controls.Resources
{
    internal static class LayerLoaders
    {
        internal static string SQLiteUI_Form_ConversionMethod_Items => nameof(SQLiteUI_Form_ConversionMethod_Items);
        internal static string SQLiteUI_Form_ConversionMethod_Items1 => nameof(SQLiteUI_Form_ConversionMethod_Items1);
        internal static string SQLiteUI_Form_ConversionMethod_Items2 => nameof(SQLiteUI_Form_ConversionMethod_Items2);
        internal static string SQLiteUI_Form_ConversionMethod_Items3 => nameof(SQLiteUI_Form_ConversionMethod_Items3);
    }
}
