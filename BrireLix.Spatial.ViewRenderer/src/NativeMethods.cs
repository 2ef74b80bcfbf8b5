using System;

internal sealed class NativeMethods
{
    [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "GetDC")]
    public static extern int GetDC(int p0); // Retrieve a display device context (DC) for the client area of a specified window or for the entire screen.
    /// <summary>
    /// Pass the same window handle that GetDC was given, or the device context is not released.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("User32", EntryPoint = "ReleaseDC")]
    public static extern int ReleaseDC(int p0, int p1); // Release Device Context.

    /// <summary>
    /// Returns a 1-based index of the closest matching format, or 0 when nothing matches. Check for
    /// 0 before passing the index on to SetPixelFormat.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "ChoosePixelFormat", SetLastError = true)]
    public static extern int ChoosePixelFormat(int p0, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStruct)] PixelFormatDescriptor p1); // Get index of closest match for Pixel Format.

    /// <summary>
    /// The short is the descriptor's size in bytes. The return value is the highest format index
    /// available on the device context.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "DescribePixelFormat", SetLastError = true)]
    public static extern int DescribePixelFormat(int p0, int p1, short p2, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStruct)] PixelFormatDescriptor p3); // HDC, pixel_format, bytes, Pixel_format_descriptor   // Return pixel format description.

    /// <summary>
    /// A window's pixel format can be set only once, so call GetPixelFormat first if it may already
    /// have one.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "SetPixelFormat", SetLastError = true)]
    public static extern bool SetPixelFormat(int p0, int p1, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStruct)] PixelFormatDescriptor p2); // Sets the pixel format of the HDC.

    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "GetPixelFormat", SetLastError = true)]
    public static extern int GetPixelFormat(int p0); // The GetPixelFormat function obtains the index of the current pixel format for the specified device context.  Return value: Index of the current pixel format in the device context. This value is used in subsequent calls to GDI wgl functions.

    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "SwapBuffers", SetLastError = true)]
    public static extern int SwapBuffers(int p0); // Swaps Pixel Buffers on previously established device context.

    [System.Runtime.InteropServices.DllImport("Kernel32", EntryPoint = "GetProcAddress", SetLastError = true)]
    public static extern int GetProcAddress(int p0, string p1);    // HModule, String procname.

    [System.Runtime.InteropServices.DllImport("Kernel32", EntryPoint = "LoadLibrary", SetLastError = true)]
    public static extern int LoadLibrary(string p0);  // Filename

    /// <summary>
    /// Library loads are reference counted. Addresses from GetProcAddress become invalid once the
    /// count reaches zero.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)]
    public static extern int FreeLibrary(int p0); // HModule.

    /// <summary>
    /// Returns the previously selected object. Select it back before calling DeleteObject on a font
    /// made with CreateFont.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "SelectObject")]
    public static extern nint SelectObject(int p0, nint p1);

    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "DeleteObject")]
    public static extern bool DeleteObject(nint p0);

    /// <summary>
    /// Stock objects need not be deleted.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "GetStockObject")]
    public static extern nint GetStockObject(int p0);

    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "CreateFont")]
    public static extern nint CreateFont(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12, string p13);

    // Fonts functions
    [System.Runtime.InteropServices.DllImport("GDI32", EntryPoint = "GetTextExtentPoint32")]
    public static extern bool GetTextExtentPoint32(int p0, string p1, int p2, out Int64Pair p3);

    public static int GetLastError() => System.Runtime.InteropServices.Marshal.GetLastWin32Error();
}
