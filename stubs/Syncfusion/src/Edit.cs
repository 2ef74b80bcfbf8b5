// Stand-in for Syncfusion's WinForms code editor (Syncfusion.Windows.Forms.Edit, not served): a plain multi-line text box with
// the members 035's projection screen sets. No syntax colouring; the language configuration is only kept.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Edit.Interfaces;

namespace Syncfusion.Windows.Forms.Edit.Interfaces
{
    /// <summary>A language a configuration describes.</summary>
    public interface IConfigLanguage { string Name { get; } }
}

namespace Syncfusion.Windows.Forms.Edit.Implementation.Config
{
    /// <summary>The editor's language configuration: kept as read, nothing is coloured.</summary>
    public class Config
    {
        private sealed class Language : IConfigLanguage { public string Name { get; set; } }

        public IConfigLanguage DefaultLanguage { get; private set; } = new Language { Name = "Text" };

        /// <summary>A missing configuration (null stream) leaves plain text.</summary>
        public void Open(Stream resourceStream)
        {
            if (resourceStream != null)
                using (var r = new StreamReader(resourceStream))
                    DefaultLanguage = new Language { Name = r.ReadToEnd().Length > 0 ? "Configured" : "Text" };
        }
    }
}

namespace Syncfusion.Windows.Forms.Edit
{
    public class TextChangingEventArgs : EventArgs { }

    public delegate void TextChangingEventHandler(object sender, TextChangingEventArgs e);

    public class StatusBarPanelSettings { public int MinWidth { get; set; } public bool AutoSize { get; set; } }

    public class StatusBarSettings
    {
        public StatusBarPanelSettings StatusPanel { get; } = new StatusBarPanelSettings();
        public StatusBarPanelSettings TextPanel { get; } = new StatusBarPanelSettings();
    }

    public class EditControl : TextBox, ISupportInitialize
    {
        public EditControl() { Multiline = true; ScrollBars = ScrollBars.Both; }

        public Implementation.Config.Config Configurator { get; set; } = new Implementation.Config.Config();
        public IConfigLanguage Language { get; set; }
        public string[] FileExtensions { get; set; }
        public bool SaveOnClose { get; set; }
        public Size CodeSnipptSize { get; set; }
        public bool EnableMD5 { get; set; }
        public Color IndicatorMarginBackColor { get; set; }
        public Font LineNumbersFont { get; set; }
        public bool RenderRightToLeft { get; set; }
        public Point ScrollPosition { get; set; }
        public bool ShowHorizontalSplitters { get; set; }
        public bool ShowLineNumbers { get; set; }
        public bool ShowVerticalSplitters { get; set; }
        public int VisualColumn { get; set; }
        public StatusBarSettings StatusBarSettings { get; } = new StatusBarSettings();

        /// <summary>Raised as the text changes (a text box tells no earlier).</summary>
        public event TextChangingEventHandler TextChanging;

        /// <summary>The caret as (column, line), both from 1.</summary>
        public Point CurrentPosition
        {
            get { int line = GetLineFromCharIndex(SelectionStart); return new Point(SelectionStart - GetFirstCharIndexFromLine(line) + 1, line + 1); }
            set { int start = GetFirstCharIndexFromLine(Math.Max(0, value.Y - 1)); SelectionStart = Math.Max(0, start) + Math.Max(0, value.X - 1); SelectionLength = 0; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            TextChanging?.Invoke(this, new TextChangingEventArgs());
            base.OnTextChanged(e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
