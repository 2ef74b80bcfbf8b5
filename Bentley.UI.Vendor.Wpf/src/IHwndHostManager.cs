/*
 * Exposes the HwndHostGroup that an implementing object manages.
 */
namespace Bentley.UI.Vendor.Wpf
{
	public interface IHwndHostManager
	{
		HwndHostGroup	HwndHostGroup	{ get; }
	}
}
