/*
 * Wraps a WinForms Form so the host's window handling can drive it through the GuiInteropHelper
 * overrides. SetHook subscribes to the form's events, and those handlers feed closing, loading,
 * resizing and help requests back into the helper. RemoveBorder and RestoreBorder share saved
 * copies of the form's window chrome, so they must be called as a pair in that order.
 * InvokeDockPanel hands the form to the window manager as a floating dock panel, and Detach lets
 * derived types release that docking through DetachDockable.
 */
namespace Bentley.MstnPlatformNET.WinForms
{
    using Bentley.MstnPlatformNET.GUI;
    using Bentley.Windowing;
    using System;
    using System.Drawing;
    using System.Runtime.ExceptionServices;
    using System.Windows.Forms;

    public partial class WinFormsInteropHelper : GuiInteropHelper
    {
        /// <summary>
        /// The wrapped form; every override reads or changes it directly.
        /// </summary>
        private Form m_form;
        private IntPtr m_ownerIntPtr;
        /// <summary>
        /// These saved values are written only by RemoveBorder and read only by RestoreBorder;
        /// before RemoveBorder runs they hold default values.
        /// </summary>
        private bool m_saveMaximizeBox;
        private bool m_saveMinimizeBox;
        private FormBorderStyle m_saveFormBorderStyle;
        private bool m_saveShowInTaskbar;
        private SizeGripStyle m_saveSizeGripStyle;
        /// <summary>
        /// Set after the first Load so the initial position and size are worked out only once per
        /// helper.
        /// </summary>
        private bool m_layoutUpdated;
        /// <summary>
        /// Holds the content object that the window manager returns from DockPanel.
        /// </summary>
        private Bentley.Windowing.WindowContent m_windowContent;

        public WinFormsInteropHelper(Form form)
        {
            // The flag stays false only if an assignment throws, so the finally block disposes the
            // base only when construction fails.
            bool succeeded = false;
            try
            {
                this.m_form = form;
                this.m_ownerIntPtr = IntPtr.Zero;
                succeeded = true;
            }
            finally
            {
                if (!succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        public override void Detach()
        {
            base.Detach();
            // Runs after the base detach, so derived docking cleanup sees an already detached
            // helper.
            this.DetachDockable();
        }

        public override void SetHelpInfo(string chmFile, string helpTag)
        {
            base.SetHelpInfo(chmFile, helpTag);
            // Any earlier handler is removed first, so help is shown once per request however
            // often this is called.
            this.m_form.HelpRequested -= new HelpEventHandler(this.ShowHelpEventHandler);
            this.m_form.HelpRequested += new HelpEventHandler(this.ShowHelpEventHandler);
        }

        /// <summary>
        /// Loads the named Windows icon at 16x16, builds a 20x20 System.Drawing.Icon from it for
        /// the form, then disposes the wrapper; the return value is 0 on every path that does not
        /// throw.
        /// </summary>
        public override int SetIcon(string iconName)
        {
            int num = 0;
            
            Size size = new Size(16, 16);
            Size iconSize = size;
            Icon icon = new Icon(iconName, IconType.WindowsIcon, IconStyle.Normal, ColorIndex.Default, ref iconSize);
            if (icon != null)
            {
                this.m_form.Icon = new System.Drawing.Icon(icon.GetIcon(), 20, 20);
                icon.Dispose();
            }
            return num;
        }

        public System.Windows.Forms.Form Form
        {
            get { return this.m_form; }
        }

        public override IntPtr Handle
        {
            get { return this.m_form.Handle; }
        }

        public override IntPtr Owner
        {
            get { return this.m_ownerIntPtr; }
        }

        protected override bool IsResizable()
        {
            int num;
            // A form counts as resizable only with the Sizable or SizableToolWindow border style;
            // other styles, None included, are fixed.
            if ((this.m_form.FormBorderStyle != FormBorderStyle.Sizable) && (this.m_form.FormBorderStyle != FormBorderStyle.SizableToolWindow))
            {
                num = 0;
            }
            else
            {
                num = 1;
            }
            return (((byte)num) != 0);
        }

        protected override void SetHook()
        {
            // The five event handlers close the loop back to the helper: Closed detaches, Load
            // sets the first layout, and SizeChanged pushes sizes to the native window.
            HookController.SetMessageHook();
            this.m_form.Closed += new EventHandler(this.ClosedEventHandler);
            this.m_form.GotFocus += new EventHandler(this.GotFocusEventHandler);
            this.m_form.SizeChanged += new EventHandler(this.SizeChangedEventHandler);
            this.m_form.TextChanged += new EventHandler(this.TextChangedEventHandler);
            this.m_form.Load += new EventHandler(this.FormLoadEventHandler);
        }

        /// <summary>
        /// Saves each chrome setting before clearing it, so that RestoreBorder can put back exactly
        /// what the form had.
        /// </summary>
        protected override void RemoveBorder()
        {
            this.m_saveMaximizeBox = this.m_form.MaximizeBox;
            this.m_saveMinimizeBox = this.m_form.MinimizeBox;
            this.m_saveFormBorderStyle = this.m_form.FormBorderStyle;
            this.m_saveShowInTaskbar = this.m_form.ShowInTaskbar;
            this.m_saveSizeGripStyle = this.m_form.SizeGripStyle;
            this.m_form.MaximizeBox = false;
            this.m_form.MinimizeBox = false;
            this.m_form.FormBorderStyle = FormBorderStyle.None;
            this.m_form.ShowInTaskbar = false;
            this.m_form.SizeGripStyle = SizeGripStyle.Hide;
        }

        protected override void RestoreBorder()
        {
            this.m_form.MaximizeBox = this.m_saveMaximizeBox;
            this.m_form.MinimizeBox = this.m_saveMinimizeBox;
            this.m_form.FormBorderStyle = this.m_saveFormBorderStyle;
            this.m_form.ShowInTaskbar = this.m_saveShowInTaskbar;
            this.m_form.SizeGripStyle = this.m_saveSizeGripStyle;
        }

        protected override string GetLongName()
        {
            string name;
            // For example, type MyApp.SettingsForm with Name "main" gives MyApp.SettingsForm.main;
            // a null or empty Name leaves only the type name.
            string str = this.m_form.GetType().ToString();
            name = this.m_form.Name;
            if ((name != null) && (name.Length > 0))
            {
                str = str + "." + name;
            }
            return str;
        }

        protected override void SetInitialPositionAndSize(ref Point position, ref Size size)
        {
            // Manual start position makes WinForms keep the Left and Top set here instead of
            // placing the form itself.
            this.m_form.StartPosition = FormStartPosition.Manual;
            this.m_form.Left = position.X;
            this.m_form.Top = position.Y;
            // Fixed-size forms keep their own size, and only resizable forms take the requested
            // width and height.
            if (this.IsResizable())
            {
                if (Bentley.MstnPlatformNET.WinForms.Utils.DPIHeightFactor != 1.0)
                {
                    // With display scaling in effect, turning off autoscaling stops WinForms from
                    // rescaling the size that is set next.
                    this.m_form.AutoScaleMode = AutoScaleMode.None;
                }
                this.m_form.Width = size.Width;
                this.m_form.Height = size.Height;
            }
            GC.KeepAlive(this);
        }

        protected override void GetClientPoints(ref Point clientOrigin, ref Point clientCorner)
        {
            int num;
            int num2;
            Point point;
            // Modal or absolutely positioned forms report screen coordinates; others report them
            // converted into the form's client coordinates.
            if (this.Modal || this.AbsolutePosition)
            {
                Point point4 = new Point(this.m_form.Left, this.m_form.Top);
                clientOrigin = point4;
                // The corner is inclusive: Left 100, Top 50, Width 300, Height 200 give a corner
                // of (399, 249).
                num2 = this.m_form.Top - 1;
                num = this.m_form.Left - 1;
                Point point2 = new Point(this.m_form.Width + num, this.m_form.Height + num2);
                clientCorner = point2;
            }
            else
            {
                Point point3 = new Point(this.m_form.Left, this.m_form.Top);
                point = this.m_form.PointToClient(point3);
                clientOrigin = point;
                num2 = this.m_form.Top - 1;
                num = this.m_form.Left - 1;
                Point point5 = new Point(this.m_form.Width + num, this.m_form.Height + num2);
                point = this.m_form.PointToClient(point5);
                clientCorner = point;
            }
        }

        /// <summary>
        /// Docks the form as a floating panel, passing minSize for both size arguments, with a
        /// border style that follows IsResizable; the return value is 0 on every path that does not
        /// throw.
        /// </summary>
        protected virtual int InvokeDockPanel(string cacheName, Size minSize)
        {
            Bentley.Windowing.WindowManager mgr = Bentley.Windowing.WindowManager.GetForMicroStation();
            FormBorderStyle style;
            if (!this.IsResizable())
            {
                style = FormBorderStyle.FixedDialog;
            }
            else
            {
                style = FormBorderStyle.Sizable;
            }
            
            m_windowContent = mgr.DockPanel(this.m_form, cacheName, this.m_form.Text, DockLocation.Floating, minSize, minSize, style);
            return 0;
        }

        /// <summary>
        /// Empty hook that Detach calls; derived types override it to undo their docking.
        /// </summary>
        protected virtual void DetachDockable()
        {
        }

        private void ClosedEventHandler(object sender, EventArgs args)
        {
            this.Detach();
        }

        private unsafe void SizeChangedEventHandler(object sender, EventArgs args)
        {
            // Only tool settings attachments mirror the form's new width and height into the
            // native host window.
            if (Bentley.MstnPlatformNET.GUI.AttachmentType.ToolSettings == this.AttachmentType)
            {
                NativeMethods.mdlNativeWindow_setSize((IntPtr)this.MSWindowPtr, this.m_form.Width, this.m_form.Height);
            }
            GC.KeepAlive(this);
        }

        private void FormLoadEventHandler(object sender, EventArgs args)
        {
            // Later Load events skip layout, so a reloaded form keeps its current placement.
            if (!this.m_layoutUpdated)
            {
                this.DetermineInitialPositionAndSize();
                this.m_layoutUpdated = true;
            }
        }

        private void ShowHelpEventHandler(object sender, HelpEventArgs args)
        {
            // Help opens only when no modifier key is held; marking the event handled keeps it
            // from reaching parent controls.
            if (Control.ModifierKeys == Keys.None)
            {
                HHInterop.HtmlHelp_DisplayTopic(this.m_form.Handle, this.m_chmFile, this.m_helpTag);
                args.Handled = true;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // Both branches forward the disposing flag to the base unchanged; this class releases
            // nothing of its own here.
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
