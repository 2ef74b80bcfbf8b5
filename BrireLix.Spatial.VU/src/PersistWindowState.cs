/*
 * Saves a form's position, size and window state under a current-user registry key when the form
 * closes, and restores them when it loads again. Setting Parent hooks the form's Closing, Resize,
 * Move and Load events. The Resize and Move handlers keep the last normal-state bounds and the
 * current state in fields, and the Closing handler writes those fields out. Load reads
 * RegistryPath, so RegistryPath must be set before the form loads. Handlers of the two events
 * receive the open key, so they can read or write extra values before it is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// Component used to persist Window from one execution to the next
	/// </summary>
	public class PersistWindowState : System.ComponentModel.Component
	{
		/// <summary>
		/// Handlers get the open registry key, which is closed as soon as they return.
		/// </summary>
		public delegate void WindowStateDelegate(object sender, RegistryKey key);

		WindowStateDelegate m_onLoadState;
		WindowStateDelegate m_onSaveState;
		Form m_parentForm;

		string m_registryPath;

		int m_left;
		int m_top;

		int m_width;
		int m_height;

		FormWindowState m_state;

		bool m_allowSaveMinimized;

		/// <summary>
		/// Adds and removes handlers without a lock. The loop combines the handler onto a snapshot
		/// of the field and retries if another thread replaced the field between the read and the
		/// CompareExchange.
		/// </summary>
		public event WindowStateDelegate LoadStateEvent
		{
			add
			{
				WindowStateDelegate d1;
				WindowStateDelegate d2 = this.m_onLoadState;
				do
				{
					d1 = d2;
					WindowStateDelegate d3 =
						(WindowStateDelegate)Delegate.Combine(d1, value);
					d2 = System.Threading.Interlocked.CompareExchange<WindowStateDelegate>(
						ref this.m_onLoadState, d3, d1);
				} while (d2 != d1);
			}
			remove
			{
				WindowStateDelegate d1;
				WindowStateDelegate d2 = this.m_onLoadState;
				do
				{
					d1 = d2;
					WindowStateDelegate d3 =
						(WindowStateDelegate)Delegate.Remove(d1, value);
					d2 = System.Threading.Interlocked.CompareExchange<WindowStateDelegate>(
						ref this.m_onLoadState, d3, d1);
				} while (d2 != d1);
			}
		}

		/// <summary>
		/// Uses the same lock-free add and remove loop as LoadStateEvent, on the save delegate.
		/// </summary>
		public event WindowStateDelegate SaveStateEvent
		{
			add
			{
				WindowStateDelegate d1;
				WindowStateDelegate d2 = this.m_onSaveState;
				do
				{
					d1 = d2;
					WindowStateDelegate d3 =
						(WindowStateDelegate)Delegate.Combine(d1, value);
					d2 = System.Threading.Interlocked.CompareExchange<WindowStateDelegate>(
						ref this.m_onSaveState, d3, d1);
				} while (d2 != d1);
			}
			remove
			{
				WindowStateDelegate d1;
				WindowStateDelegate d2 = this.m_onSaveState;
				do
				{
					d1 = d2;
					WindowStateDelegate d3 =
						(WindowStateDelegate)Delegate.Remove(d1, value);
					d2 = System.Threading.Interlocked.CompareExchange<WindowStateDelegate>(
						ref this.m_onSaveState, d3, d1);
				} while (d2 != d1);
			}
		}

		public Form Parent
		{
			get { return m_parentForm; }
			set
			{
				m_parentForm = value;
				// Restoring runs from the form's Load event, so this must be set before the form
				// is shown.
				m_parentForm.Closing += new System.ComponentModel.CancelEventHandler(OnParentClose);
				m_parentForm.Resize += new EventHandler(OnParentPositionChange);
				m_parentForm.Move += new EventHandler(OnParentMove);
				m_parentForm.Load += new EventHandler(OnParentLoad);

				// Seeds the saved size with the form's current size, so a form that is never
				// resized still saves its real size.
				m_width = m_parentForm.Width;
				m_height = m_parentForm.Height;
			}
		}

		public string RegistryPath
		{
			get { return m_registryPath; }
			set { m_registryPath = value; }
		}

		public bool AllowSaveMinimized
		{
			set { m_allowSaveMinimized = value; }
		}

		private void OnParentPositionChange(object sender, EventArgs e)
		{
			// Only normal-state sizes are kept, so closing a maximized form saves the size it
			// returns to, not the maximized size.
			if (m_parentForm.WindowState == FormWindowState.Normal)
			{
				m_width = m_parentForm.Width;
				m_height = m_parentForm.Height;
			}
		}

		private void OnParentMove(object sender, EventArgs e)
		{
			if (m_parentForm.WindowState == FormWindowState.Normal)
			{
				m_left = m_parentForm.Left;
				m_top = m_parentForm.Top;
			}
			// The state is recorded on every move, whatever it is, and it is the value Closing
			// saves.
			m_state = m_parentForm.WindowState;
		}

		private void OnParentClose(object sender, System.ComponentModel.CancelEventArgs e)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(m_registryPath);

			key.SetValue(StringTable.apa(-488117266), m_left);
			key.SetValue(StringTable.apa(-488117312), m_top);
			key.SetValue(StringTable.apa(-488117197), m_width);
			key.SetValue(StringTable.apa(-488117209), m_height);

			// A minimized form is saved as normal unless AllowSaveMinimized was set, so it does
			// not reopen minimized.
			if (!m_allowSaveMinimized && m_state == FormWindowState.Minimized)
			{
				m_state = FormWindowState.Normal;
			}
			key.SetValue(StringTable.apa(-488117222), (int)m_state);

			if (m_onSaveState != null)
			{
				m_onSaveState(this, key);
			}
			key.Close();
		}

		private void OnParentLoad(object sender, EventArgs e)
		{
			// OpenSubKey returns null when nothing has been saved yet, and the form then keeps its
			// designer bounds.
			RegistryKey key = Registry.CurrentUser.OpenSubKey(m_registryPath);
			if (key != null)
			{
				// Each value falls back to the form's current value when it is absent. The int
				// casts match the integers that Closing stores.
				int left = (int)key.GetValue(StringTable.apa(-488117266), m_parentForm.Left);
				int top = (int)key.GetValue(StringTable.apa(-488117312), m_parentForm.Top);
				int width = (int)key.GetValue(StringTable.apa(-488117197), m_parentForm.Width);
				int height = (int)key.GetValue(StringTable.apa(-488117209), m_parentForm.Height);
				FormWindowState state = (FormWindowState)key.GetValue(StringTable.apa(-488117222), (int)m_parentForm.WindowState);

				if (!ShouldRestore(new Rectangle(left, top, width, height)))
				{
					// it's not visible, don't restore the position
					key.Close();
					return;
				}

				// Bounds are set before the state, so a maximized form has the saved normal bounds
				// to restore to.
				m_parentForm.SetDesktopBounds(left, top, width, height);
				m_parentForm.WindowState = state;

				EnsureFormVisible(m_parentForm);

				if (m_onLoadState != null)
				{
					m_onLoadState(this, key);
				}
				key.Close();
			}
		}

		/// <summary>
		/// Clamps the form against its screen's working area. Top stays inside the area and at
		/// least 40 px above the bottom, 80 px of the form stays right of the left edge, and Left
		/// stays 60 px short of the right edge. Example with a 0..1920 by 0..1040 area: Top 1020
		/// becomes 1000, a 400-wide form at Left -350 becomes Left -320, and Left 1900 becomes
		/// 1860.
		/// </summary>
		public static void EnsureFormVisible(Form form)
		{
			// This makes sure the titlebar is visible and grabbable
			Rectangle rect = Screen.GetWorkingArea(form);
			if (form.Top < rect.Top)
			{
				form.Top = rect.Top;
			}
			if ((form.Top + 40) > rect.Bottom)
			{
				form.Top = rect.Bottom - 40;
			}
			if ((form.Right - 80) < rect.Left)
			{
				form.Left = rect.Left - form.Width + 80;
			}
			if ((form.Left + 60) > rect.Right)
			{
				form.Left = rect.Right - 60;
			}
        }


        /// <summary>
        /// Returns true when the overlaps with all screens' working areas, summed, cover at least
        /// three quarters of the bounds. Example: 800x600 bounds have an area of 480000 and need
        /// 360000. If only a 400x600 strip lies on a screen, the overlap is 240000 and the window
        /// is not restored. A window spanning two monitors can pass, because the overlaps are
        /// added.
        /// </summary>
        private static bool ShouldRestore(Rectangle bounds)
		{
			int boundsArea = bounds.Width * bounds.Height;
			int totalIntersection = 0;

			foreach (Screen screen in Screen.AllScreens)
			{
				Rectangle intersection = screen.WorkingArea;
				intersection.Intersect(bounds);
				totalIntersection += intersection.Width * intersection.Height;
			}

			// if 3/4 visible, restore
			if (totalIntersection >= ((boundsArea * 3) / 4))
				return true;

			return false;
		}
	}
}
