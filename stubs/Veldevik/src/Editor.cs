// Stand-in for the Veldevik code editor (Veldevik.Editor.SyntaxEdit), which no registry serves: a plain editor on a
// WinForms RichTextBox (no syntax colouring) with only the members its callers use: text, selection, lexer hook-up,
// search, comment, key bindings, completion list and events. Own code written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Veldevik.Editor.TextSource;
using Veldevik.Syntax;
using Veldevik.Syntax.CodeCompletion;
using Veldevik.Syntax.Lexer;

namespace Veldevik.Editor.TextSource
{
    [Flags]
    public enum SearchOptions { None = 0, CaseSensitive = 1, WholeWordsOnly = 2, RegularExpressions = 4, BackwardSearch = 8 }

    [Flags]
    public enum BracesOptions { None = 0, Highlight = 1, HighlightBounds = 2 }
}

namespace Veldevik.Drawing
{
    /// <summary>Colours of the editor's visual themes.</summary>
    public static class EditorColors
    {
        public static readonly Color LightBack = SystemColors.Window, LightFore = SystemColors.WindowText;
        public static readonly Color DarkBack = Color.FromArgb(30, 30, 30), DarkFore = Color.FromArgb(220, 220, 220);
    }
}

namespace Veldevik.Editor
{
    [Flags]
    public enum GutterOptions
    {
        None = 0, PaintLineNumbers = 1, PaintLineModificators = 2, PaintBookMarks = 4, PaintLinesBeyondEof = 8,
        PaintLinesOnGutter = 16, ShowLineNumbers = 32, BookmarksOrMarks = 64, ChangedLinesMargin = 128,
    }

    public enum VisualThemeType { Light, Dark }

    /// <summary>Word wrap mode; also set from a bool (true wraps by words).</summary>
    public struct WordWrap : IEquatable<WordWrap>
    {
        private readonly int mode;
        private WordWrap(int mode) { this.mode = mode; }
        public static readonly WordWrap None = new WordWrap(0);
        public static readonly WordWrap ByWords = new WordWrap(1);
        public static implicit operator WordWrap(bool wrap) { return wrap ? ByWords : None; }
        public static bool operator ==(WordWrap a, WordWrap b) { return a.mode == b.mode; }
        public static bool operator !=(WordWrap a, WordWrap b) { return a.mode != b.mode; }
        public bool Equals(WordWrap other) { return mode == other.mode; }
        public override bool Equals(object obj) { return obj is WordWrap w && Equals(w); }
        public override int GetHashCode() { return mode; }
    }

    public class GutterSettings { public GutterOptions Options { get; set; } = GutterOptions.PaintLineNumbers; }

    public class BracesSettings { public BracesOptions BracesOptions { get; set; } }

    public class EditView { public bool ShowLineNumbers { get; set; } }

    public class ScrollingSettings
    {
        private readonly SyntaxEdit owner;
        internal ScrollingSettings(SyntaxEdit owner) { this.owner = owner; }
        public RichTextBoxScrollBars ScrollBars { get { return owner.BoxScrollBars; } set { owner.BoxScrollBars = value; } }
    }

    /// <summary>Key bindings run by the editor before the box handles the key.</summary>
    public class KeyList
    {
        internal readonly Dictionary<Keys, EventHandler> Handlers = new Dictionary<Keys, EventHandler>();
        public void Add(Keys keys, EventHandler handler) { Handlers[keys] = handler; }
    }

    /// <summary>Undo and redo of the text.</summary>
    public class TextSourceHandle
    {
        private readonly SyntaxEdit owner;
        internal TextSourceHandle(SyntaxEdit owner) { this.owner = owner; }
        public void Undo() { owner.Undo(); }
        public void Redo() { owner.Redo(); }
    }

    /// <summary>The editor's selection. SelectionRect is in text units: X column, Y line, Width characters.</summary>
    public class Selection
    {
        private readonly SyntaxEdit owner;
        internal Selection(SyntaxEdit owner) { this.owner = owner; }

        public string SelectedText { get { return owner.SelectedText; } set { owner.SelectedText = value ?? string.Empty; } }
        public string SelectionText { get { return SelectedText; } set { SelectedText = value; } }
        public int SelectionStart { get { return owner.SelectionStart; } set { owner.SelectionStart = Math.Max(0, Math.Min(value, owner.TextLength)); } }
        public int SelectionLength { get { return owner.SelectionLength; } set { owner.SelectionLength = Math.Max(0, value); } }

        public Rectangle SelectionRect
        {
            get
            {
                var start = owner.PositionOf(owner.SelectionStart);
                return new Rectangle(start.X, start.Y, owner.SelectionLength, 1);
            }
            set
            {
                owner.SelectionStart = owner.IndexOf(new Point(value.X, value.Y));
                owner.SelectionLength = Math.Max(0, Math.Min(value.Width, owner.TextLength - owner.SelectionStart));
            }
        }

        public void Cut() { owner.Cut(); }
        public void Copy() { owner.Copy(); }
        public void Paste() { owner.Paste(); }
        public void SelectAll() { owner.SelectAll(); }

        /// <summary>Formatting needs the language engine, which this stand-in lacks: the text stays as it is.</summary>
        public void SmartFormatDocument() { }
    }

    [ToolboxItem(true)]
    public partial class SyntaxEdit : RichTextBox
    {
        private ILexer lexer;
        private VisualThemeType visualThemeType;

        public SyntaxEdit()
        {
            Selection = new Selection(this);
            Scrolling = new ScrollingSettings(this);
            Source = new TextSourceHandle(this);
            AcceptsTab = true;
            DetectUrls = false;
            base.WordWrap = false;
            Font = new Font(FontFamily.GenericMonospace, 9f);
        }

        public SyntaxEdit(IContainer container) : this() { container?.Add(this); }

        public ILexer Lexer { get { return lexer; } set { lexer = value; } }
        public Selection Selection { get; }
        public ScrollingSettings Scrolling { get; }
        public TextSourceHandle Source { get; }
        public KeyList KeyList { get; } = new KeyList();
        public GutterSettings Gutter { get; } = new GutterSettings();
        public BracesSettings Braces { get; } = new BracesSettings();
        public EditView ActiveView { get; } = new EditView();
        public bool HighlightReferences { get; set; }
        public char[] CodeCompletionChars { get; set; } = new[] { '.' };

        public new WordWrap WordWrap
        {
            get { return base.WordWrap ? WordWrap.ByWords : WordWrap.None; }
            set { base.WordWrap = value == WordWrap.ByWords; }
        }

        internal RichTextBoxScrollBars BoxScrollBars { get { return base.ScrollBars; } set { base.ScrollBars = value; } }

        public VisualThemeType VisualThemeType
        {
            get { return visualThemeType; }
            set
            {
                visualThemeType = value;
                BackColor = value == VisualThemeType.Dark ? Veldevik.Drawing.EditorColors.DarkBack : Veldevik.Drawing.EditorColors.LightBack;
                ForeColor = value == VisualThemeType.Dark ? Veldevik.Drawing.EditorColors.DarkFore : Veldevik.Drawing.EditorColors.LightFore;
            }
        }

        /// <summary>Caret position: X column, Y line.</summary>
        public Point Position
        {
            get { return PositionOf(SelectionStart); }
            set { SelectionStart = IndexOf(value); SelectionLength = 0; }
        }

        public event CodeCompletionEvent NeedCodeCompletion;

        internal Point PositionOf(int index)
        {
            int line = GetLineFromCharIndex(index);
            return new Point(index - GetFirstCharIndexFromLine(line), line);
        }

        internal int IndexOf(Point p)
        {
            var lines = Lines;
            if (lines.Length == 0)
                return 0;
            int line = Math.Max(0, Math.Min(p.Y, lines.Length - 1));
            int first = GetFirstCharIndexFromLine(line);
            return first + Math.Max(0, Math.Min(p.X, lines[line].Length));
        }

        /// <summary>Text position (X column, Y line) under a client point.</summary>
        public Point ScreenToText(int x, int y) { return PositionOf(GetCharIndexFromPosition(new Point(x, y))); }

        public void SaveFile(string fileName) { File.WriteAllText(fileName, Text); }

        public new void LoadFile(string fileName) { Text = File.ReadAllText(fileName); }

        public void InsertSnippet(string text) { SelectedText = text ?? string.Empty; }

        /// <summary>Puts the lexer's line comment before every selected line (the caret's line when nothing is selected).</summary>
        public void CommentSelection()
        {
            string prefix = lexer?.GetSingleLineComment();
            if (string.IsNullOrEmpty(prefix))
                prefix = "//";
            int first = GetLineFromCharIndex(SelectionStart);
            int last = GetLineFromCharIndex(SelectionStart + Math.Max(0, SelectionLength - 1));
            var lines = Lines;
            for (int i = first; i <= last && i < lines.Length; i++)
                lines[i] = prefix + lines[i];
            Lines = lines;
            SelectionStart = GetFirstCharIndexFromLine(first);
        }

        private IEnumerable<Match> Matches(string text, SearchOptions options, Regex regex)
        {
            if (regex == null)
            {
                if (string.IsNullOrEmpty(text))
                    return Enumerable.Empty<Match>();
                var pattern = (options & SearchOptions.RegularExpressions) != 0 ? text : Regex.Escape(text);
                if ((options & SearchOptions.WholeWordsOnly) != 0)
                    pattern = @"\b" + pattern + @"\b";
                regex = new Regex(pattern, (options & SearchOptions.CaseSensitive) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            return regex.Matches(Text).Cast<Match>().Where(m => m.Length > 0);
        }

        /// <summary>Selects the next match after the caret (wrapping round); false when there is none.</summary>
        public bool Find(string text, SearchOptions options, Regex regex)
        {
            var all = Matches(text, options, regex).ToList();
            if (all.Count == 0)
                return false;
            int from = SelectionStart + SelectionLength;
            var m = all.FirstOrDefault(x => x.Index >= from) ?? all[0];
            Select(m.Index, m.Length);
            ScrollToCaret();
            return true;
        }

        public bool Find(string text) { return Find(text, SearchOptions.None, null); }

        /// <summary>Marks every match with a highlight background; returns how many.</summary>
        public int HighlightAll(string text, SearchOptions options, Regex regex)
        {
            int start = SelectionStart, length = SelectionLength, count = 0;
            SelectAll();
            SelectionBackColor = BackColor;
            foreach (var m in Matches(text, options, regex))
            {
                Select(m.Index, m.Length);
                SelectionBackColor = Color.Yellow;
                count++;
            }
            Select(start, length);
            return count;
        }

        /// <summary>A small find box over the editor.</summary>
        public void DisplaySearchDialog()
        {
            using (var form = new Form { Text = "Find", FormBorderStyle = FormBorderStyle.FixedToolWindow, Width = 320, Height = 90, StartPosition = FormStartPosition.CenterParent })
            {
                var box = new TextBox { Left = 8, Top = 8, Width = 210, Text = SelectedText };
                var next = new Button { Left = 226, Top = 6, Width = 75, Text = "Find Next" };
                next.Click += (s, e) => Find(box.Text);
                form.AcceptButton = next;
                form.Controls.Add(box);
                form.Controls.Add(next);
                form.ShowDialog(FindForm());
            }
        }

        /// <summary>The completion members the lexer offers at the caret (afterDot: as after a '.').</summary>
        public IListMembers GetMemberListAtCursor(bool afterDot)
        {
            var args = new CodeCompletionArgs { KeyChar = afterDot ? '.' : '\0', StartPosition = Position };
            (lexer as SyntaxParser)?.CodeCompletion(Text, null, Position, false, args);
            return args.Provider ?? new ListMembers();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (KeyList.Handlers.TryGetValue(keyData, out var handler))
            {
                handler(this, EventArgs.Empty);
                return true;
            }
            if (keyData == (Keys.Space | Keys.Control))
            {
                ShowCodeCompletion('\0');
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && CodeCompletionChars != null && Array.IndexOf(CodeCompletionChars, e.KeyChar) >= 0)
                BeginInvoke((Action)(() => ShowCodeCompletion(e.KeyChar)));
        }

        /// <summary>Asks NeedCodeCompletion (then the lexer) for members and lists them in a menu at the caret.</summary>
        protected virtual void ShowCodeCompletion(char keyChar)
        {
            var args = new CodeCompletionArgs { KeyChar = keyChar, StartPosition = Position };
            NeedCodeCompletion?.Invoke(this, args);
            if (args.Provider == null)
                (lexer as SyntaxParser)?.CodeCompletion(Text, null, Position, false, args);
            if (!args.NeedShow || args.Provider == null || args.Provider.Count == 0)
                return;
            var menu = new ContextMenuStrip();
            foreach (var member in args.Provider)
            {
                var m = member;
                menu.Items.Add(m.DisplayText ?? m.InsertText, null, (s, e) => SelectedText = m.InsertText ?? string.Empty);
            }
            menu.Show(this, GetPositionFromCharIndex(SelectionStart) + new Size(0, Font.Height));
        }
    }
}
