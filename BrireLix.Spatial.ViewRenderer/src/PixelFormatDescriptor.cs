/*
 * Managed copy of the Win32 pixel format descriptor. GlContext fills it in and passes it to
 * ChoosePixelFormat and SetPixelFormat. Sequential layout keeps the fields in native order, so
 * reordering or resizing any field breaks the call.
 */
using System;
using System.Drawing;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.InteropServices;



[StructLayoutAttribute(LayoutKind.Sequential)]
sealed class PixelFormatDescriptor
{
    /// <summary>
    /// 40 bytes: two shorts (4), one int (4), twenty bytes (20) and three ints (12).
    /// </summary>
    public short	Size = 40;
    public short	Version = 1;
    public int		Flags = 37;
    public byte		PixelType = 0;
    public byte		ColorBits = 32;
    public byte		RedBits;
    public byte		RedShift;
    public byte		GreenBits;
    public byte		GreenShift;
    public byte		BlueBits;
    public byte		BlueShift;
    public byte     AlphaBits = 8;
    public byte		AlphaShift;
    public byte		AccumBits;
    public byte 	AccumRedBits;
    public byte 	AccumGreenBits;
    public byte 	AccumBlueBits;
    public byte 	AccumAlphaBits;
    public byte		DepthBits = 24;
    public byte		StencilBits = 8;
    public byte 	AuxBuffers;
    public byte 	LayerType;
    public byte		Reserved;
    public int 		LayerMask;
    public int 		VisibleMask;
    public int 		DamageMask;
}
