// Stand-in for the VSTO runtime (Microsoft.Office.Tools.Common), not served: a custom task pane is a WinForms form
// holding the add-in's control; its dock position is only remembered (there is no Excel window to dock to).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
    /// <summary>
    /// Each pane owns a form that holds the add-in's control; the form's visibility backs Visible
    /// and VisibleChanged, a user's close only hides the form, and DockPositionChanged fires only
    /// when the position really changes.
    /// </summary>
    public class CustomTaskPane : IDisposable
    {
        private readonly Form _form = new Form { ShowInTaskbar = false, Width = 300, Height = 500 };
        private MsoCTPDockPosition _dock = MsoCTPDockPosition.msoCTPDockPositionRight;

        internal CustomTaskPane(UserControl control, string title)
        {
            Control = control;
            _form.Text = title;
            control.Dock = DockStyle.Fill;
            _form.Controls.Add(control);
            _form.VisibleChanged += (s, e) => VisibleChanged?.Invoke(this, EventArgs.Empty);
            _form.FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; _form.Hide(); } };
        }

        public UserControl Control { get; }
        public string Title => _form.Text;
        public bool Visible { get => _form.Visible; set => _form.Visible = value; }
        public int Width { get => _form.Width; set => _form.Width = value; }
        public int Height { get => _form.Height; set => _form.Height = value; }

        public MsoCTPDockPosition DockPosition
        {
            get => _dock;
            set { if (_dock == value) return; _dock = value; DockPositionChanged?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler VisibleChanged;
        public event EventHandler DockPositionChanged;

        public void Dispose() => _form.Dispose();
    }

    public class CustomTaskPaneCollection : IDisposable, System.ComponentModel.ISupportInitialize
    {
        private readonly List<CustomTaskPane> _panes = new List<CustomTaskPane>();

        public CustomTaskPane Add(UserControl control, string title)
        {
            var pane = new CustomTaskPane(control, title);
            _panes.Add(pane);
            return pane;
        }

        public bool Remove(CustomTaskPane customTaskPane)
        {
            customTaskPane.Dispose();
            return _panes.Remove(customTaskPane);
        }

        public void BeginInit() { }
        public void EndInit() { }
        public int Count => _panes.Count;
        public CustomTaskPane this[int index] => _panes[index];

        public void Dispose()
        {
            foreach (var p in _panes) p.Dispose();
            _panes.Clear();
        }
    }
}
