/*
 * Sequential-layout structs shaped like the Win32 MINMAXINFO and POINT, for marshaling window
 * sizing data.
 */
using System.Runtime.InteropServices;

namespace Bentley.UI.Vendor.Wpf
{
	/// <summary>
	/// MINMAXINFO struct.
	/// </summary>
	[StructLayout (LayoutKind.Sequential)]
	internal struct MINMAXINFO
	{
		/// <summary>
		/// Field order fixes the native offsets and must not change.
		/// </summary>
		public POINT ptReserved;
		public POINT ptMaxSize;
		public POINT ptMaxPosition;
		public POINT ptMinTrackSize;
		public POINT ptMaxTrackSize;
	}

	/// <summary>
	/// POINT struct.
	/// </summary>
	[StructLayout (LayoutKind.Sequential)]
	public struct POINT
	{
		public int X;
		public int Y;
	}
}
