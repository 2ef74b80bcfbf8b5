using Bentley.UI.Converters;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>
    /// Enum defines visibilty options for line styles in the LineStylePicker
    /// </summary>
	public enum LineStyleDisplayMode
	{
		/// <summary>
		/// Each label is looked up by key in Properties.Resources, so renaming a resource key
		/// breaks the displayed text.
		/// </summary>
		[EnumBinding("LineStylePicker_Label_All", typeof(Properties.Resources))]
		All,
		[EnumBinding ("LineStylePicker_Label_BuiltIn", typeof (Properties.Resources))]
		BuiltIn,
		[EnumBinding ("LineStylePicker_Label_Custom", typeof (Properties.Resources))]
		Custom,
	}
}
