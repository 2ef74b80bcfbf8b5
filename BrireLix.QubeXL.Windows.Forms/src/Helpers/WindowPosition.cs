/*
 * Saves and restores a window's placement as fractions of its screen's size, so a stored layout
 * scales to other resolutions. A position is read from a Form or a raw window handle. ToString
 * writes it as four point-decimal numbers plus a FormWindowState name, and FromString reads that
 * text back. Apply multiplies the fractions by the current screen's bounds. The static Apply and
 * GetState helpers and the extension methods each do one step of this round trip, and Apply skips
 * a null or empty string. The handle path uses user32 calls and neither records nor restores the
 * window state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms.Helpers
{
    public class WindowPosition
    {
        // Normal values are 0.0 - 1.0

        private float left, top, width, height;
        /// <summary>
        /// Defaults to Normal. The handle-based GetFrom leaves it unchanged.
        /// </summary>
        private FormWindowState state;

        /// <summary>
        /// GetWindowRect fills left, top, right and bottom. Marshalled into a Rectangle, the right
        /// and bottom edges end up in Width and Height.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern int GetWindowRect(IntPtr hWnd, out Rectangle rect);

        /// <summary>
        /// hWndInsertAfter 0 puts the window at the top of the z-order.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags);

        public WindowPosition()
        {
        }

        public WindowPosition(Form frm)
        {
            GetFrom(frm);
        }

        public WindowPosition(IntPtr hwnd)
        {
            GetFrom(hwnd);
        }

        /// <summary>
        /// Throws if the text does not parse; see FromString.
        /// </summary>
        public WindowPosition(string positionString)
        {
            FromString(positionString);
        }

        public float Left { get { return left; } set { left = value; } }

        public float Top { get { return top; } set { top = value; } }

        public float Width { get { return width; } set { width = value; } }

        public float Height { get { return height; } set { height = value; } }

        public FormWindowState WindowState { get { return state; } set { state = value; } }

        /// <summary>
        /// True for a freshly constructed instance, which has zero size.
        /// </summary>
        public bool IsEmpty { get { return Width == 0 || Height == 0; } }

        /// <summary>
        /// A 960x540 window at 480,270 on a 1920x1080 screen gives "0.25 0.25 0.5 0.5 Normal". The
        /// float fields widen to double for formatting, so values that are not exact binary
        /// fractions can print extra digits.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(NumberFormatter.ToString(Left));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(Top));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(Width));
            sb.Append(' ');
            sb.Append(NumberFormatter.ToString(Height));
            sb.Append(' ');
            sb.Append(WindowState.ToString());
            return sb.ToString();
        }

        public static void Apply(Form frm, string saved)
        {
            if (!string.IsNullOrEmpty(saved))
            {
                // A malformed string throws from FromString rather than being ignored.
                new WindowPosition(saved).Apply(frm);
            }
        }

        public static void Apply(IntPtr hwnd, string saved)
        {
            if (!string.IsNullOrEmpty(saved))
            {
                new WindowPosition(saved).Apply(hwnd );
            }
        }

        public static string GetState(Form frm)
        {
            return new WindowPosition(frm).ToString();
        }

        public static string GetState(IntPtr hwnd)
        {
            var wp = new WindowPosition();
            wp.GetFrom(hwnd);
            return wp.ToString();
        }

        public void FromString(string str)
        {
            // Fields are read in the order ToString writes them. All four numbers are required and
            // throw if absent.
            var sfp = new BrireLix.QubeXL.Objects.StringParser(str);

            double numVal = 0;
            if (sfp.PassDouble(ref numVal)) Left = (float) numVal;
            else throw new System.Exception("Can't parse window stored variable");

            if (sfp.PassDouble(ref numVal)) Top = (float)numVal;
            else throw new System.Exception("Can't parse window stored variable");

            if (sfp.PassDouble(ref numVal)) Width = (float)numVal;
            else throw new System.Exception("Can't parse window stored variable");

            if (sfp.PassDouble(ref numVal)) Height = (float)numVal;
            else throw new System.Exception("Can't parse window stored variable");

            string varName  = "";
            // The state name is optional. Without it, WindowState keeps its previous value, and an
            // unknown name makes Enum.Parse throw.
            if (sfp.PassVariableName(ref varName ))
            {
                this.WindowState = (FormWindowState) System.Enum.Parse(typeof(FormWindowState), varName );
            }
        }

        public void GetFrom(Form frm)
        {
            Rectangle screen = Screen.FromControl(frm).Bounds;
            // A minimized form's own bounds are not its usual size, so RestoreBounds is stored
            // instead.
            Rectangle window = frm.WindowState == FormWindowState.Minimized ? frm.RestoreBounds : frm.DesktopBounds;

            // Dividing by the screen size gives fractions. For example, X 960 on a 1920-wide
            // screen is stored as 0.5.
            Left = window.X / (float)screen.Width;
            Top = window.Y / (float)screen.Height;
            Width = window.Width / (float)screen.Width;
            Height = window.Height / (float)screen.Height;
            WindowState  = frm.WindowState;
        }

        public void GetFrom(IntPtr hwnd)
        {
            Rectangle screen = Screen.FromHandle (hwnd).Bounds;
            Rectangle window;
            GetWindowRect (hwnd, out window);

            Left = window.X / (float)screen.Width;
            Top = window.Y / (float)screen.Height;
            // Subtracting the edges turns them into a size. For example, RECT 100,50,900,650 gives
            // 800 by 600.
            Width = (window.Width - window.Left) / (float)screen.Width;
            Height = (window.Height - window.Top) / (float)screen.Height;
        }

        public void Apply(Form frm)
        {
            Rectangle screen = Screen.FromControl(frm).Bounds;
            // The int casts truncate, so 0.3333 × 1920 = 639.9 becomes 639.
            frm.SetDesktopBounds((int)(Left * screen.Width), (int)(Top * screen.Height), (int)(Width * screen.Width), (int)(Height * screen.Height));
            // The state is set after the bounds, so the normal-size bounds are in place before the
            // window is maximized or minimized.
            frm.WindowState = WindowState;
        }

        public void Apply(IntPtr hwnd)
        {
            var  screen   = Screen.FromHandle(hwnd).Bounds;
            // SWP_SHOWWINDOW also makes a hidden window visible.
            const int SWP_SHOWWINDOW = 0x0040;
            SetWindowPos( hwnd , 0, (int)(Left * screen.Width), (int)(Top * screen.Height), (int)(Width * screen.Width), (int)(Height * screen.Height), SWP_SHOWWINDOW);
        }
    }

    /// <summary>
    /// Lets callers write frm.PositionString() and frm.SetPosition(saved) with the same text
    /// format.
    /// </summary>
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

        public static void SetPosition( this Form frm , string posString)
        {
            WindowPosition.Apply(frm, posString);
        }

        public static void SetPosition(this IntPtr hwnd, string posString)
        {
            WindowPosition.Apply(hwnd, posString);
        }
    }

}
