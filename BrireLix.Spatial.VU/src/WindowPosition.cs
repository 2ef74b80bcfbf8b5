/*
 * Stores a window's position and size as fractions of the screen it is on, plus its
 * FormWindowState, so a layout saved as text can be reapplied at another resolution. GetFrom
 * captures from a Form or a raw window handle, ToString and FromString convert to and from a
 * space-separated "left top width height state" string, and Apply sets the window back from the
 * fractions. The static helpers chain these steps: GetState captures then formats, Apply parses
 * then applies.
 */
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
namespace BrireLix.Spatial.VU
{
	public class WindowPosition
	{
		/// <summary>
		/// Each value is a fraction of the screen's width or height, not pixels; all start at 0, so
		/// a new instance is IsEmpty until filled.
		/// </summary>
		private float left_ = 0f;
		private float top_ = 0f;
		private float width_ = 0f;
		private float height_ = 0f;
		private FormWindowState windowState_ = FormWindowState.Normal;
		/// <summary>
		/// GetWindowRect fills a Win32 RECT of left, top, right, bottom into a Rectangle, whose
		/// Width and Height fields then hold the right and bottom edges.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern int GetWindowRect(System.IntPtr hWnd, out Rectangle rect);
		[DllImport("user32.dll")]
		private static extern System.IntPtr SetWindowPos(System.IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int uFlags);
		public WindowPosition()
		{
		}
		public WindowPosition(Form frm)
		{
			GetFrom(frm);
		}
		public WindowPosition(System.IntPtr hwnd)
		{
			GetFrom(hwnd);
		}
		public WindowPosition(string positionString)
		{
			FromString(positionString);
		}
		public float Left
		{
			get
			{
				return left_;
			}
			set
			{
				left_ = value;
			}
		}
		public float Top
		{
			get
			{
				return top_;
			}
			set
			{
				top_ = value;
			}
		}
		public float Width
		{
			get
			{
				return width_;
			}
			set
			{
				width_ = value;
			}
		}
		public float Height
		{
			get
			{
				return height_;
			}
			set
			{
				height_ = value;
			}
		}
		public FormWindowState WindowState
		{
			get
			{
				return windowState_;
			}
			set
			{
				windowState_ = value;
			}
		}
		public bool IsEmpty
		{
			get
			{
				// Either dimension at zero counts as empty, as with an instance from the default
				// constructor.
				return (Width == 0f) || (Height == 0f);
			}
		}
		public override string ToString()
		{
			// Fields are written in the order FromString reads them, separated by single spaces,
			// with the state as its enum name last.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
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
			// A null or empty string leaves the form untouched; a malformed one throws from
			// FromString.
			if (!string.IsNullOrEmpty(saved))
			{
				WindowPosition wp = new WindowPosition(saved);
				wp.Apply(frm);
			}
		}
		public static void Apply(System.IntPtr hwnd, string saved)
		{
			if (!string.IsNullOrEmpty(saved))
			{
				WindowPosition wp = new WindowPosition(saved);
				wp.Apply(hwnd);
			}
		}
		public static string GetState(Form frm)
		{
			return new WindowPosition(frm).ToString();
		}
		public static string GetState(System.IntPtr hwnd)
		{
			// Through this path WindowState stays Normal, since GetFrom(IntPtr) does not read the
			// state.
			WindowPosition wp = new WindowPosition();
			wp.GetFrom(hwnd);
			return wp.ToString();
		}
		public void FromString(string str)
		{
			// Left, top, width and height are read in order; the first missing or non-numeric one
			// throws with its letter in the message, leaving earlier fields already assigned.
			StringParser sp = new StringParser(str);
			double d = 0.0;
			if (sp.PassDouble(ref d))
			{
				Left = (float)d;
			}
			else
			{
				throw new System.Exception("Invalid WindowPosition string (L)");
			}
			if (sp.PassDouble(ref d))
			{
				Top = (float)d;
			}
			else
			{
				throw new System.Exception("Invalid WindowPosition string (T)");
			}
			if (sp.PassDouble(ref d))
			{
				Width = (float)d;
			}
			else
			{
				throw new System.Exception("Invalid WindowPosition string (W)");
			}
			if (sp.PassDouble(ref d))
			{
				Height = (float)d;
			}
			else
			{
				throw new System.Exception("Invalid WindowPosition string (H)");
			}
			// The state is optional: if no name follows, WindowState keeps its current value; an
			// unknown name makes Enum.Parse throw.
			string ws = "Normal";
			if (sp.PassVariableName(ref ws))
			{
				WindowState = (FormWindowState)System.Enum.Parse(typeof(FormWindowState), ws);
			}
		}
		public void GetFrom(Form frm)
		{
			Rectangle totalScreen = Screen.FromControl(frm).Bounds;
			// For a minimized form RestoreBounds supplies its normal-state rectangle, so that is
			// saved instead of the minimized placement.
			Rectangle rct = frm.WindowState == FormWindowState.Minimized ? frm.RestoreBounds : frm.DesktopBounds;
			// Example: X 480 on a 1920-pixel-wide screen gives Left 0.25, and a Width of 960 gives
			// 0.5.
			Left = (float)rct.X / totalScreen.Width;
			Top = (float)rct.Y / totalScreen.Height;
			Width = (float)rct.Width / totalScreen.Width;
			Height = (float)rct.Height / totalScreen.Height;
			WindowState = frm.WindowState;
		}
		public void GetFrom(System.IntPtr hwnd)
		{
			Rectangle totalScreen = Screen.FromHandle(hwnd).Bounds;
			Rectangle rct;
			GetWindowRect(hwnd, out rct);
			Left = (float)rct.X / totalScreen.Width;
			Top = (float)rct.Y / totalScreen.Height;
			// rct.Width holds the right edge and rct.Left the left edge, so right minus left is
			// the width, e.g. (1440 − 480) / 1920 = 0.5; height is bottom minus top the same way.
			Width = (float)(rct.Width - rct.Left) / totalScreen.Width;
			Height = (float)(rct.Height - rct.Top) / totalScreen.Height;
		}
		public void Apply(Form frm)
		{
			Rectangle totalScreen = Screen.FromControl(frm).Bounds;
			// Fractions are scaled back to pixels and truncated, e.g. 0.25 × 1920 = 480; bounds
			// are set first, then the window state.
			frm.SetDesktopBounds((int)(Left * totalScreen.Width), (int)(Top * totalScreen.Height), (int)(Width * totalScreen.Width), (int)(Height * totalScreen.Height));
			frm.WindowState = WindowState;
		}
		public void Apply(System.IntPtr hwnd)
		{
			Rectangle totalScreen = Screen.FromHandle(hwnd).Bounds;
			// Only position and size are applied here; the stored WindowState is not used.
			SetWindowPos(hwnd, 0, (int)(Left * totalScreen.Width), (int)(Top * totalScreen.Height), (int)(Width * totalScreen.Width), (int)(Height * totalScreen.Height), 0x0040);
		}
	}
}
