/*
 * Declares the opengl32 WGL entry points used for context management. Device contexts and
 * rendering contexts are passed as 32-bit ints. Only CreateContext and MakeCurrent request
 * SetLastError, so callers can read an error code after those two fail.
 */
using System;
using System.Runtime.InteropServices;


sealed class GlNative2
{
	[DllImport("OPENGL32.DLL", EntryPoint = "GetProcAddress")]
	public static extern int GetProcAddress(int proc);

	/// <summary>
	/// wglGetProcAddress returns a function pointer, so it is read as a pointer-sized value and
	/// widened to a long.
	/// </summary>
	public static long GetProcAddressByName(String lpszProc)
	{
		// The pointer is read as IntPtr and widened with ToInt64, so the full address survives on
		// both 32- and 64-bit processes. A name with no exported function yields 0.
		return GetProcAddressByNameNative(lpszProc).ToInt64();
	}

	[DllImport("OPENGL32.DLL", EntryPoint = "wglGetProcAddress")]
	private static extern IntPtr GetProcAddressByNameNative(String lpszProc);

	[DllImport("OPENGL32.DLL", EntryPoint = "wglCreateContext", SetLastError = true)]
	public static extern int CreateContext(int dc);

	[DllImport("OPENGL32.DLL", EntryPoint = "wglMakeCurrent", SetLastError = true)]
	public static extern int MakeCurrent(int dc, int glrc);

	[DllImport("OPENGL32.DLL", EntryPoint = "wglDeleteContext")]
	public static extern int DeleteContext(int glrc);

	[DllImport("OPENGL32.DLL", EntryPoint = "wglGetCurrentContext")]
	public static extern int GetCurrentContext();

	[DllImport("OPENGL32.DLL", EntryPoint = "wglGetCurrentDC")]
	public static extern int GetCurrentDc();

	[DllImport("OPENGL32.DLL", EntryPoint = "wglShareLists")]
	public static extern int ShareLists(int hglrc1, int hglrc2);

	[DllImport("OPENGL32.DLL", EntryPoint = "wglUseFontBitmaps")]
	public static extern bool UseFontBitmaps(IntPtr dc, int first, int count, int listBase);
}
