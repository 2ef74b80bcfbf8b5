/*
 * Four named kinds of line picker entry, with default underlying values 0 to 3.
 */
namespace Bentley.UI.Vendor.Wpf
{
	public enum LinePickerObjectType
	{
		BuiltIn,
	    Custom,
		ByLevel,
		ByCell,
	}
}
