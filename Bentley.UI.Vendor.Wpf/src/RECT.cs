/*
 * Four ints in Win32 RECT order, for marshaling native window rectangles.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// RECT struct.
	/// </summary>
	[StructLayout (LayoutKind.Sequential)]
	internal struct RECT
	{
		public int left, top, right, bottom;
	}
}
