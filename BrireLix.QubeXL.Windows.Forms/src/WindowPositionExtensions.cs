/*
 * Saves a window's bounds as fractions of its screen's size plus its window state, and writes them
 * as a space-separated string such as "0.25 0.125 0.5 0.75 Maximized". Restoring scales the
 * fractions by the size of the screen the window is on, so a layout survives a change of
 * resolution. Both Forms and raw window handles are handled, the latter through user32 calls.
 * WindowPositionExtensions forwards to the static GetState and Apply methods.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms;

public class WindowPosition
{
    /// <summary>
    /// Fixes the decimal separator to "." so the saved string does not depend on the current
    /// culture.
    /// </summary>
    public static readonly NumberFormatInfo FormatInfo = new NumberFormatInfo() { NegativeSign = "-", NumberDecimalSeparator = ".", PositiveSign = "+" };

    public float Left { get; set; } = 0.0f;
    public float Top { get; set; } = 0.0f;
    public float Width { get; set; } = 0.0f;
    public float Height { get; set; } = 0.0f;

    public System.Windows.Forms.FormWindowState WindowState { get; set; } = System.Windows.Forms.FormWindowState.Normal;

    [DllImport("user32.dll")]
    static extern int GetWindowRect(IntPtr hwnd, out Rectangle r);

    [DllImport("user32.dll")]
    static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int width, int height, int flags);

    public WindowPosition()
    { }

    public WindowPosition(System.Windows.Forms.Form frm)
    {
        GetFrom(frm);
    }

    public WindowPosition(IntPtr hwnd)
    {
        GetFrom(hwnd);
    }

    public WindowPosition(string positionString)
    {
        FromString(positionString);
    }

    /// <summary>
    /// True for a new instance built with the parameterless constructor, since width and height
    /// start at zero.
    /// </summary>
    public bool IsEmpty => Width == 0.0f || Height == 0.0f;

    public static string ToString(double num)
    {
        return num.ToString(FormatInfo);
    }

    /// <summary>
    /// Fractions are written as doubles with FormatInfo, then the state name; e.g. 0.25, 0.125,
    /// 0.5, 0.75 and Maximized give "0.25 0.125 0.5 0.75 Maximized".
    /// </summary>
    public override string ToString()
    {
        var sb = new StringBuilder();

        sb.Append(ToString(Left));
        sb.Append(' ');
        sb.Append(ToString(Top));
        sb.Append(' ');
        sb.Append(ToString(Width));
        sb.Append(' ');
        sb.Append(ToString(Height));
        sb.Append(' ');

        sb.Append(WindowState.ToString());

        return sb.ToString();
    }

    /// <summary>
    /// A null or empty string does nothing; a malformed one throws from FromString.
    /// </summary>
    public static void Apply(System.Windows.Forms.Form frm, string saved)
    {
        if (string.IsNullOrEmpty(saved))
            return;

        (new WindowPosition(saved)).Apply(frm);
    }

    public static void Apply(IntPtr hwnd, string saved)
    {
        if (string.IsNullOrEmpty(saved))
            return;

        (new WindowPosition(saved)).Apply(hwnd);
    }

    public static string GetState(System.Windows.Forms.Form frm)
    {
        return new WindowPosition(frm).ToString();
    }

    public static string GetState(IntPtr hwnd)
    {
        var wp = new WindowPosition();

        wp.GetFrom(hwnd);

        return wp.ToString();
    }

    /// <summary>
    /// The four numbers are required in order, and each missing one throws with its own message.
    /// The state name is optional, and without it WindowState keeps its current value. An unknown
    /// state name makes Enum.Parse throw.
    /// </summary>
    public void FromString(string str)
    {
        var sp = new StringParser(str);

        double value = 0;

        if (sp.PassDouble(ref value))
            Left = (float) value;
        else
            throw new Exception("Expected a double value for window position left");

        if (sp.PassDouble(ref value))
            Top = (float) value;
        else
            throw new Exception("Expected a double value for window position top");

        if (sp.PassDouble(ref value))
            Width = (float) value;
        else
            throw new Exception("Expected a double value for window position width");

        if (sp.PassDouble(ref value))
            Height = (float) value;
        else
            throw new Exception("Expected a double value for window position height");

        var state = "Normal";

        if (sp.PassVariableName(ref state))
            WindowState = (System.Windows.Forms.FormWindowState) Enum.Parse(typeof(System.Windows.Forms.FormWindowState),
                    state);
    }

    public void GetFrom(System.Windows.Forms.Form frm)
    {
        var scr = System.Windows.Forms.Screen.FromControl(frm);

        var rect = scr.Bounds;

        // A minimized form reports RestoreBounds so that its normal size is saved; e.g. X = 480 on
        // a 1920-wide screen gives Left = 0.25.
        var current = frm.WindowState == System.Windows.Forms.FormWindowState.Minimized ? frm.RestoreBounds : frm.DesktopBounds;

        Left = (float) current.X / (float) rect.Width;
        Top = (float) current.Y / (float) rect.Height;
        Width = (float) current.Width / (float) rect.Width;
        Height = (float) current.Height / (float) rect.Height;

        WindowState = frm.WindowState;
    }

    /// <summary>
    /// The window state is not read here, so it stays at its current value, Normal for a new
    /// instance.
    /// </summary>
    public void GetFrom(IntPtr hwnd)
    {
        var scr = System.Windows.Forms.Screen.FromHandle(hwnd);

        var rect = scr.Bounds;

        // GetWindowRect fills left, top, right and bottom into the Rectangle's X, Y, Width and
        // Height, so Width and Height hold right and bottom; hence the subtractions below, e.g.
        // left 100 and right 900 give a width of 800.
        GetWindowRect(hwnd, out var current);

        Left = (float) current.X / (float) rect.Width;
        Top = (float) current.Y / (float) rect.Height;
        Width = (float) (current.Width - current.Left) / (float) rect.Width;
        Height = (float) (current.Height - current.Top) / (float) rect.Height;
    }

    public void Apply(System.Windows.Forms.Form frm)
    {
        var scr = System.Windows.Forms.Screen.FromControl(frm);

        var rect = scr.Bounds;

        // Fractions are scaled and truncated by the int cast, e.g. 0.25 × 1920 = 480; the bounds
        // are set first, then the saved state.
        frm.SetDesktopBounds((int) (Left * rect.Width), (int) (Top * rect.Height),
            (int) (Width * rect.Width), (int) (Height * rect.Height));

        frm.WindowState = WindowState;
    }

    /// <summary>
    /// Only position and size are applied to a raw handle, and the saved WindowState is ignored.
    /// </summary>
    public void Apply(IntPtr hwnd)
    {
        var scr = System.Windows.Forms.Screen.FromHandle(hwnd);

        var rect = scr.Bounds;

        SetWindowPos(hwnd, 0, (int) (Left * rect.Width), (int) (Top * rect.Height),
            (int) (Width * rect.Width), (int) (Height * rect.Height), 0x40);
    }
}

/// <summary>
/// Extension methods so a Form or window handle can read and apply a position string directly.
/// </summary>
public static class WindowPositionExtensions
{
    public static string PositionString(this System.Windows.Forms.Form frm)
    {
        return WindowPosition.GetState(frm);
    }

    public static string PositionString(this IntPtr hwnd)
    {
        return WindowPosition.GetState(hwnd);
    }

    public static void SetPosition(this System.Windows.Forms.Form frm, string posString)
    {
        WindowPosition.Apply(frm, posString);
    }

    public static void SetPosition(this IntPtr hwnd, string posString)
    {
        WindowPosition.Apply(hwnd, posString);
    }
}
