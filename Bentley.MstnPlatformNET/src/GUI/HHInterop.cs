using Bentley.MstnPlatformNET.Diagnostics;
using Bentley.Windowing;
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

using HWND = System.IntPtr;

namespace Bentley.MstnPlatformNET.GUI
{
	/// <summary>
	/// Bentley .NET wrapper for HTMLHelp interface.
	/// </summary>
	public partial class HHInterop
	{
    }
}
