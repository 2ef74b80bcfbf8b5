namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// Interface for managing HwndAdornerGroup instances.
	/// </summary>
	internal interface IHwndAdornerManager
	{
		/// <summary>
		/// Gets the HwndAdornerGroup currently being tracked.
		/// </summary>
		HwndAdornerGroup AdornerGroup { get; }
	}
}
