using System.Windows;

namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// Lets a host collapse, freeze and restore the bounds of an embedded window.
	/// </summary>
	public interface IHwndHolder
	{
		/// <summary>
		/// Collapses the HwndAdorner completely.
		/// </summary>
		/// <param name="freezeBounds">True to freeze the HWND bounds; otherwise false.</param>
		void CollapseHwnd (bool freezeBounds = false);

		/// <summary>
		/// Records the current bounds so FreezedHwndBounds keeps them while the window changes.
		/// </summary>
		void FreezeHwndBounds ();

		/// <summary>
		/// Expands the HwndAdorner to its original bounds.
		/// </summary>
		void ExpandHwnd ();

		/// <summary>
		/// Gets the last bounds of the adorner hwnd.
		/// </summary>
		Rect LatestHwndBounds { get; }

		/// <summary>
		/// Gets the frozen bounds of the hwnd.
		/// </summary>
		Rect FreezedHwndBounds { get; }
	}
}
