/*
 * Extension methods on Form and window handles that forward to WindowPosition, producing a
 * position string to save and applying one back; null or empty strings are ignored.
 */
using System;
using System.Windows.Forms;
namespace BrireLix.Spatial.VU
{
	public static class WindowPositionExtensions
	{
		public static string PositionString(this Form frm)
		{
			return WindowPosition.GetState(frm);
		}
		public static string PositionString(this IntPtr hwnd)
		{
			return WindowPosition.GetState(hwnd);
		}
		public static void SetPosition(this Form frm, string posString)
		{
			WindowPosition.Apply(frm, posString);
		}
		public static void SetPosition(this IntPtr hwnd, string posString)
		{
			WindowPosition.Apply(hwnd, posString);
		}
	}
}
