// Stand-in for DevExpress.XtraLayout, .XtraSplashScreen, .XtraWaitForm and .Utils.Layout (WinForms): layout items
// placed at their designed bounds inside a panel; splash and wait forms as plain forms. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public partial struct Padding
    {
        public Padding(int all) : this(all, all, all, all) { }
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Width => Left + Right;
        public int Height => Top + Bottom;
        public static Padding Empty => new Padding(0);
    }
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
    public enum LayoutType { Horizontal, Vertical }
    public enum LayoutMode { Regular, Flow, Table }
}

namespace DevExpress.XtraLayout
{
    using DevExpress.XtraLayout.Utils;
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }
    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize }
    public enum TextAlignModeGroup { UseParentOptions, AlignLocal, AlignWithChildren, AutoSize, CustomSize }
    public enum TextLocation { Default, Top, Left, Bottom, Right }
    public partial class OptionsTableLayoutItem { public int ColumnIndex { get; set; } public int RowIndex { get; set; } public int ColumnSpan { get; set; } = 1; public int RowSpan { get; set; } = 1; }
    public partial class ColumnDefinition { public ColumnDefinition() { } public ColumnDefinition(double width, System.Windows.Forms.SizeType type) { Width = width; SizeType = type; } public double Width { get; set; } public System.Windows.Forms.SizeType SizeType { get; set; } }
    public partial class RowDefinition { public RowDefinition() { } public RowDefinition(double height, System.Windows.Forms.SizeType type) { Height = height; SizeType = type; } public double Height { get; set; } public System.Windows.Forms.SizeType SizeType { get; set; } }
    public partial class OptionsTableLayoutGroup { public List<ColumnDefinition> ColumnDefinitions { get; } = new ListEx<ColumnDefinition>(); public List<RowDefinition> RowDefinitions { get; } = new ListEx<RowDefinition>(); }
    public partial class ListEx<T> : List<T> { public void AddRange(T[] items) => base.AddRange(items); }
    public partial class LayoutAppearance { public AppearanceObject ItemCaption { get; } = new AppearanceObject(); public AppearanceObject GroupCaption { get; } = new AppearanceObject(); public AppearanceObject Control { get; } = new AppearanceObject(); public AppearanceObject TabCaption { get; } = new AppearanceObject(); }
    public partial class BaseLayoutItemOptionsToolTip { public string ToolTip { get; set; } public string ToolTipTitle { get; set; } public ToolTipIconType ToolTipIconType { get; set; } }
    public partial class OptionsItemText { public int TextToControlDistance { get; set; } = 5; public TextAlignModeGroup TextAlignMode { get; set; } }

    /// <summary>An item of a layout: its bounds in the layout and its caption.</summary>
    public partial class BaseLayoutItem : Component
    {
        public string Name { get; set; }
        public string Text { get; set; } = "";
        public string CustomizationFormText { get; set; }
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public Locations TextLocation { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public Point Location { get; set; }
        public Size Size { get; set; } = new Size(100, 24);
        public int Width { get => Size.Width; set => Size = new Size(value, Size.Height); }
        public int Height { get => Size.Height; set => Size = new Size(Size.Width, value); }
        public Rectangle Bounds => new Rectangle(Location, Size);
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Utils.Padding Padding { get; set; }
        public Utils.Padding Spacing { get; set; }
        LayoutVisibility visibility;
        public LayoutVisibility Visibility { get => visibility; set { visibility = value; Owner?.Arrange(); } }
        public bool Visible => visibility == LayoutVisibility.Always || visibility == LayoutVisibility.OnlyInRuntime;
        public bool AllowHide { get; set; } = true;
        public object Tag { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public BaseLayoutItemOptionsToolTip OptionsToolTip { get; } = new BaseLayoutItemOptionsToolTip();
        public OptionsTableLayoutItem OptionsTableLayoutItem { get; } = new OptionsTableLayoutItem();
        public XtraEditors.BaseImageOptions ImageOptions { get; } = new XtraEditors.BaseImageOptions();
        public LayoutControlGroup Parent { get; internal set; }
        internal LayoutControl Owner => Parent?.Owner ?? (this as LayoutControlGroup)?.OwnerControl;
        public void BeginInit() { }
        public void EndInit() { }
        public void RestoreFromCustomization() => Visibility = LayoutVisibility.Always;
        /// <summary>
        /// This stub only sets Visibility to Never, so the item stays in its group's Items and is
        /// not added to HiddenItems; the DevExpress method moves the item to the customization
        /// form's hidden items list.
        /// </summary>
        public void HideToCustomization() => Visibility = LayoutVisibility.Never;
        /// <summary>Places the item's own controls in the given rectangle of the layout control.</summary>
        internal virtual void Place(LayoutControl host, Rectangle r) { }
    }
    public partial class LayoutControlItem : BaseLayoutItem
    {
        Label caption;
        public LayoutControlItem() { }
        public LayoutControlItem(LayoutControl layout, Control control) { Control = control; layout?.Root.Items.Add(this); }
        public Control Control { get; set; }
        public bool ContentVisible { get; set; } = true;
        internal override void Place(LayoutControl host, Rectangle r)
        {
            var show = Visible && (Parent?.Visible ?? true);
            int tw = 0;
            if (TextVisible && !string.IsNullOrEmpty(Text))
            {
                if (caption == null) { caption = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft }; host.Controls.Add(caption); }
                caption.Text = Text;
                tw = TextSize.Width > 0 ? TextSize.Width : TextRenderer.MeasureText(Text, caption.Font).Width + 2;
                if (TextLocation == Locations.Top) { caption.Bounds = new Rectangle(r.X, r.Y, r.Width, 18); r = new Rectangle(r.X, r.Y + 18, r.Width, Math.Max(0, r.Height - 18)); tw = 0; }
                else { caption.Bounds = new Rectangle(r.X, r.Y, tw, Math.Min(r.Height, 22)); tw += TextToControlDistance; }
                caption.Visible = show;
            }
            else if (caption != null) caption.Visible = false;
            if (Control == null) return;
            if (Control.Parent != host) host.Controls.Add(Control);
            Control.Bounds = new Rectangle(r.X + tw, r.Y, Math.Max(0, r.Width - tw), Math.Max(Control.Height, Math.Min(r.Height, Control.Height)) > 0 && r.Height >= Control.Height ? (Control is TextBoxBase tb && !tb.Multiline ? Control.Height : r.Height) : r.Height);
            Control.Visible = show && ContentVisible;
        }
    }
    public partial class EmptySpaceItem : BaseLayoutItem { public EmptySpaceItem() { TextVisible = false; } }
    public partial class SplitterItem : BaseLayoutItem { public bool AllowHotTrack { get; set; } }
    public partial class SimpleSeparator : BaseLayoutItem { }
    public partial class SimpleLabelItem : BaseLayoutItem
    {
        Label label;
        internal override void Place(LayoutControl host, Rectangle r) { if (label == null) { label = new Label { AutoSize = false }; host.Controls.Add(label); } label.Text = Text; label.Bounds = r; label.Visible = Visible; }
    }
    public partial class LayoutGroupItemCollection : CollectionBase, IEnumerable<BaseLayoutItem>
    {
        readonly LayoutControlGroup group;
        internal LayoutGroupItemCollection(LayoutControlGroup g) { group = g; }
        public BaseLayoutItem this[int i] => (BaseLayoutItem)List[i];
        public int Add(BaseLayoutItem i) => List.Add(i);
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(BaseLayoutItem i) => List.Remove(i);
        public bool Contains(BaseLayoutItem i) => List.Contains(i);
        public BaseLayoutItem FindByName(string n) => InnerList.Cast<BaseLayoutItem>().FirstOrDefault(i => i.Name == n);
        public new IEnumerator<BaseLayoutItem> GetEnumerator() => InnerList.Cast<BaseLayoutItem>().GetEnumerator();
        protected override void OnInsertComplete(int index, object value) { ((BaseLayoutItem)value).Parent = group; group.Owner?.Arrange(); }
    }
    /// <summary>A group of layout items; items sit at their Location relative to the group, or in table cells.</summary>
    public partial class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup() { Items = new LayoutGroupItemCollection(this); }
        internal LayoutControl OwnerControl;
        public LayoutGroupItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public LayoutMode LayoutMode { get; set; }
        public OptionsTableLayoutGroup OptionsTableLayoutGroup { get; } = new OptionsTableLayoutGroup();
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        public bool ExpandButtonVisible { get; set; }
        public bool AllowDrawBackground { get; set; } = true;
        public bool Expanded { get; set; } = true;
        public int Count => Items.Count;
        public LayoutControlItem AddItem(string text, Control control) { var i = new LayoutControlItem { Text = text, Control = control, Location = new Point(0, Items.Cast<BaseLayoutItem>().Select(x => x.Location.Y + x.Size.Height).DefaultIfEmpty(0).Max()) }; Items.Add(i); return i; }
        public LayoutControlItem AddItem() { var i = new LayoutControlItem(); Items.Add(i); return i; }
        public LayoutControlItem AddItem(BaseLayoutItem i) { Items.Add(i); return i as LayoutControlItem; }
        public LayoutControlGroup AddGroup(string text) { var g = new LayoutControlGroup { Text = text }; Items.Add(g); return g; }
        public TabbedControlGroup AddTabbedGroup() { var g = new TabbedControlGroup(); Items.Add(g); return g; }
        internal override void Place(LayoutControl host, Rectangle r)
        {
            // For a nested group with visible borders and caption, this stub moves the content
            // down 20 pixels but draws no frame or caption text, unlike DevExpress, which paints
            // the group border and caption.
            var off = GroupBordersVisible && TextVisible && Parent != null ? 20 : 0;
            var rows = OptionsTableLayoutGroup.RowDefinitions; var cols = OptionsTableLayoutGroup.ColumnDefinitions;
            foreach (var i in Items)
            {
                Rectangle ir;
                if (LayoutMode == LayoutMode.Table && cols.Count > 0 && rows.Count > 0)
                {
                    int x = r.X + Offset(cols.Select(c => (c.Width, c.SizeType)).ToList(), i.OptionsTableLayoutItem.ColumnIndex, r.Width, out var w);
                    int y = r.Y + off + Offset(rows.Select(c => (c.Height, c.SizeType)).ToList(), i.OptionsTableLayoutItem.RowIndex, r.Height - off, out var h);
                    ir = new Rectangle(x, y, w, h);
                }
                else ir = new Rectangle(r.X + i.Location.X, r.Y + off + i.Location.Y, i.Size.Width, i.Size.Height);
                i.Place(host, ir);
            }
        }
        static int Offset(List<(double size, SizeType type)> defs, int index, int total, out int size)
        {
            var abs = defs.Where(d => d.type != SizeType.Percent).Sum(d => d.size);
            var pct = defs.Where(d => d.type == SizeType.Percent).Sum(d => d.size);
            double Len((double size, SizeType type) d) => d.type == SizeType.Percent ? (pct > 0 ? (total - abs) * d.size / pct : 0) : d.size;
            double start = 0; for (int k = 0; k < index && k < defs.Count; k++) start += Len(defs[k]);
            size = index < defs.Count ? (int)Len(defs[index]) : 0;
            return (int)start;
        }
    }
    public partial class TabbedControlGroup : LayoutControlGroup
    {
        public List<LayoutControlGroup> TabPages { get; } = new ListEx<LayoutControlGroup>();
        public LayoutControlGroup SelectedTabPage { get; set; }
        public int SelectedTabPageIndex { get => TabPages.IndexOf(SelectedTabPage); set => SelectedTabPage = value >= 0 && value < TabPages.Count ? TabPages[value] : null; }
        public LayoutControlGroup AddTabPage(string text) { var g = new LayoutControlGroup { Text = text }; TabPages.Add(g); g.Parent = this; return g; }
        /// <summary>
        /// No tab headers are drawn in this stub; only 22 pixels are left free at the top. Pages
        /// other than the selected one get Rectangle.Empty, so their controls are sized to zero but
        /// not hidden, whereas DevExpress shows tab headers and switches pages by hiding them.
        /// </summary>
        internal override void Place(LayoutControl host, Rectangle r) { foreach (var p in TabPages) { p.Parent = this; p.Place(host, p == (SelectedTabPage ?? TabPages.FirstOrDefault()) ? new Rectangle(r.X, r.Y + 22, r.Width, r.Height - 22) : Rectangle.Empty); } }
    }
    public partial class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } public bool ShowPropertyGrid { get; set; } }
    public partial class LayoutControlOptionsView { public bool UseDefaultDragAndDropRendering { get; set; } public bool AlwaysScrollActiveControlIntoView { get; set; } public bool AllowItemSkinning { get; set; } public bool DrawItemBorders { get; set; } }
    /// <summary>A layout: each item's control placed at the item's bounds, with its caption beside it.</summary>
    public partial class LayoutControl : Panel, ISupportInitialize
    {
        LayoutControlGroup root;
        int init;
        public LayoutControl() { Root = new LayoutControlGroup { GroupBordersVisible = false, TextVisible = false }; AutoScroll = true; }
        public LayoutControlGroup Root { get => root; set { root = value; if (value != null) { value.OwnerControl = this; } Arrange(); } }
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public LayoutControlOptionsView OptionsView { get; } = new LayoutControlOptionsView();
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        public LayoutAppearance Appearance { get; } = new LayoutAppearance();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public List<BaseLayoutItem> HiddenItems { get; } = new ListEx<BaseLayoutItem>();
        public bool AllowCustomizationMenu { get; set; } = true;
        public object MenuManager { get; set; }
        public void BeginInit() => init++;
        public void EndInit() { if (--init <= 0) { init = 0; Arrange(); } }
        public void BeginUpdate() => init++;
        public void EndUpdate() => EndInit();
        /// <summary>
        /// In this stub BestFit only re-places items at their stored bounds; the DevExpress method
        /// resizes items to fit their contents.
        /// </summary>
        public void BestFit() => Arrange();
        /// <summary>
        /// The search follows each group's Items but not a TabbedControlGroup's TabPages, so
        /// controls on tab pages give null here; DevExpress finds items on tab pages too.
        /// </summary>
        public LayoutControlItem GetItemByControl(Control c) => All(root).OfType<LayoutControlItem>().FirstOrDefault(i => i.Control == c);
        public BaseLayoutItem GetItemByName(string name) => All(root).FirstOrDefault(i => i.Name == name);
        static IEnumerable<BaseLayoutItem> All(LayoutControlGroup g) { if (g == null) yield break; foreach (var i in g.Items) { yield return i; if (i is LayoutControlGroup sub) foreach (var s in All(sub)) yield return s; } }
        public LayoutControlItem AddItem(string text, Control c) => root.AddItem(text, c);
        /// <summary>
        /// An empty body: no file is written in this stub, while DevExpress saves the layout to the
        /// given XML file.
        /// </summary>
        public void SaveLayoutToXml(string path) { }
        /// <summary>
        /// An empty body: the layout is left as it is in this stub, while DevExpress restores it
        /// from the XML file.
        /// </summary>
        public void RestoreLayoutFromXml(string path) { }
        /// <summary>
        /// An empty body: nothing is written to the stream in this stub, while DevExpress saves the
        /// layout to it.
        /// </summary>
        public void SaveLayoutToStream(System.IO.Stream s) { }
        /// <summary>
        /// An empty body: nothing is read from the stream in this stub, while DevExpress restores
        /// the layout from it.
        /// </summary>
        public void RestoreLayoutFromStream(System.IO.Stream s) { }
        /// <summary>
        /// An empty body: no form opens in this stub, while DevExpress shows the layout
        /// customization form.
        /// </summary>
        public void ShowCustomizationForm() { }
        internal void Arrange() { if (init > 0 || root == null) return; SuspendLayout(); root.Place(this, new Rectangle(0, 0, Math.Max(root.Size.Width, ClientSize.Width), Math.Max(root.Size.Height, ClientSize.Height))); ResumeLayout(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Arrange(); }
    }
}
namespace DevExpress.XtraLayout.Helpers { public partial class FlowLayoutHelper { } }
namespace DevExpress.XtraDataLayout { public partial class DataLayoutControl : XtraLayout.LayoutControl { public object DataSource { get; set; } public void RetrieveFields() { } } }

namespace DevExpress.Utils.Layout
{
    public enum TablePanelEntityStyle { Absolute, Relative, AutoSize }
    public partial class TablePanelColumn { public TablePanelColumn() { } public TablePanelColumn(TablePanelEntityStyle style, float width) { Style = style; Width = width; } public TablePanelEntityStyle Style { get; set; } public float Width { get; set; } public bool Visible { get; set; } = true; }
    public partial class TablePanelRow { public TablePanelRow() { } public TablePanelRow(TablePanelEntityStyle style, float height) { Style = style; Height = height; } public TablePanelEntityStyle Style { get; set; } public float Height { get; set; } public bool Visible { get; set; } = true; }
    public partial class TablePanelColumns : List<TablePanelColumn> { public void AddRange(TablePanelColumn[] c) => base.AddRange(c); }
    public partial class TablePanelRows : List<TablePanelRow> { public void AddRange(TablePanelRow[] r) => base.AddRange(r); }
    /// <summary>A table of cells on TableLayoutPanel; columns and rows taken from the definitions when laid out.</summary>
    public partial class TablePanel : TableLayoutPanel, ISupportInitialize
    {
        public new TablePanelColumns Columns { get; } = new TablePanelColumns();
        public new TablePanelRows Rows { get; } = new TablePanelRows();
        public bool UseSkinIndents { get; set; }
        public DefaultBoolean ShowGrid { get; set; }
        public void BeginInit() { }
        public void EndInit()
        {
            ColumnStyles.Clear(); RowStyles.Clear();
            ColumnCount = Columns.Count; RowCount = Rows.Count;
            foreach (var c in Columns) ColumnStyles.Add(new ColumnStyle(c.Style == TablePanelEntityStyle.Absolute ? SizeType.Absolute : c.Style == TablePanelEntityStyle.AutoSize ? SizeType.AutoSize : SizeType.Percent, c.Width));
            foreach (var r in Rows) RowStyles.Add(new RowStyle(r.Style == TablePanelEntityStyle.Absolute ? SizeType.Absolute : r.Style == TablePanelEntityStyle.AutoSize ? SizeType.AutoSize : SizeType.Percent, r.Height));
        }
        public new void SetColumn(Control c, int col) => base.SetColumn(c, col);
        public new void SetRow(Control c, int row) => base.SetRow(c, row);
        public void SetCell(Control c, int row, int col) { base.SetRow(c, row); base.SetColumn(c, col); }
    }
    public partial class StackPanel : FlowLayoutPanel { public StackPanelDirection LayoutDirection { get; set; } }
    public enum StackPanelDirection { LeftToRight, RightToLeft, TopDown, BottomUp }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>A wait indicator: a marquee bar with a caption and description.</summary>
    public partial class ProgressPanel : Panel
    {
        readonly Label caption = new Label { Dock = DockStyle.Top, Height = 18, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        readonly Label description = new Label { Dock = DockStyle.Top, Height = 18 };
        readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 12 };
        public ProgressPanel() { Controls.Add(bar); Controls.Add(description); Controls.Add(caption); Size = new Size(246, 66); }
        public string Caption { get => caption.Text; set => caption.Text = value; }
        public string Description { get => description.Text; set => description.Text = value; }
        public bool AutoHeight { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();
        public bool ShowDescription { get => description.Visible; set => description.Visible = value; }
        public bool ShowCaption { get => caption.Visible; set => caption.Visible = value; }
        public int ImageHorzOffset { get; set; }
        public WaitAnimationType WaitAnimationType { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
    }
    public enum WaitAnimationType { Default, Ring, Bar, Line }
    /// <summary>A wait form; SetCaption/SetDescription update it, ProcessCommand takes commands.</summary>
    public partial class WaitForm : XtraEditors.XtraForm
    {
        public WaitForm() { FormBorderStyle = FormBorderStyle.None; StartPosition = FormStartPosition.CenterParent; ShowInTaskbar = false; Size = new Size(260, 80); }
        public virtual void SetCaption(string caption) { foreach (var p in Controls.OfType<ProgressPanel>()) p.Caption = caption; }
        public virtual void SetDescription(string description) { foreach (var p in Controls.OfType<ProgressPanel>()) p.Description = description; }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
        public bool ShowOnTopMode { get; set; }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public enum SplashFormStartPosition { Default, Manual }
    public enum ParentFormState { Locked, Unlocked }
    public partial class SplashScreen : XtraEditors.XtraForm { public SplashScreen() { FormBorderStyle = FormBorderStyle.None; StartPosition = FormStartPosition.CenterScreen; } public virtual void ProcessCommand(Enum cmd, object arg) { } }
    public partial class DefaultWaitForm : XtraWaitForm.WaitForm { public DefaultWaitForm() { Controls.Add(new XtraWaitForm.ProgressPanel { Dock = DockStyle.Fill, Caption = "Please Wait", Description = "Loading ..." }); } }
    public partial class OverlayWindowOptions { public Color BackColor { get; set; } public double Opacity { get; set; } public bool FadeIn { get; set; } public bool FadeOut { get; set; } }
    public partial interface IOverlaySplashScreenHandle : IDisposable { void Close(); }
    public partial class SplashScreenInfo { public Type Type { get; set; } public string TypeName => Type?.FullName; }
    /// <summary>Shows splash and wait forms (on the calling thread, as plain non-modal forms).</summary>
    public partial class SplashScreenManager : Component
    {
        static SplashScreenManager defaultManager;
        readonly Control parent;
        readonly Type formType;
        Form shown;
        public SplashScreenManager() { }
        public SplashScreenManager(Control parent, Type formType, bool useFadeIn, bool useFadeOut) { this.parent = parent; this.formType = formType; }
        public SplashScreenManager(Control parent, Type formType, bool useFadeIn, bool useFadeOut, Type parentType) : this(parent, formType, useFadeIn, useFadeOut) { }
        public SplashScreenManager(Control parent, Type formType, bool useFadeIn, bool useFadeOut, int closingDelay) : this(parent, formType, useFadeIn, useFadeOut) { ClosingDelay = closingDelay; }
        public static SplashScreenManager Default => defaultManager;
        /// <summary>
        /// The stored value is never read in this stub, so closing is immediate; DevExpress waits
        /// this many milliseconds before closing the form.
        /// </summary>
        public int ClosingDelay { get; set; }
        public bool IsSplashFormVisible => shown != null && !shown.IsDisposed && shown.Visible;
        public SplashFormStartPosition SplashFormStartPosition { get; set; }
        public Point SplashFormLocation { get; set; }
        public SplashScreenInfo ActiveSplashFormTypeInfo => new SplashScreenInfo { Type = formType };
        public void ShowWaitForm()
        {
            if (IsSplashFormVisible) return;
            shown = (Form)Activator.CreateInstance(formType ?? typeof(DefaultWaitForm));
            defaultManager = this;
            if (parent != null && parent.IsHandleCreated) { var r = parent.RectangleToScreen(parent.ClientRectangle); shown.StartPosition = FormStartPosition.Manual; shown.Location = new Point(r.Left + (r.Width - shown.Width) / 2, r.Top + (r.Height - shown.Height) / 2); }
            shown.Show();
            Application.DoEvents();
        }
        public void CloseWaitForm() { shown?.Close(); shown = null; if (defaultManager == this) defaultManager = null; }
        public void SetWaitFormCaption(string caption) { (shown as XtraWaitForm.WaitForm)?.SetCaption(caption); Application.DoEvents(); }
        public void SetWaitFormDescription(string description) { (shown as XtraWaitForm.WaitForm)?.SetDescription(description); Application.DoEvents(); }
        public void SendCommand(Enum cmd, object arg) { (shown as XtraWaitForm.WaitForm)?.ProcessCommand(cmd, arg); (shown as SplashScreen)?.ProcessCommand(cmd, arg); }
        public static void ShowForm(Type type) => ShowForm(null, type, true, true, false);
        public static void ShowForm(Form parent, Type type) => ShowForm(parent, type, true, true, false);
        public static void ShowForm(Form parent, Type type, bool fadeIn, bool fadeOut) => ShowForm(parent, type, fadeIn, fadeOut, false);
        /// <summary>
        /// throwIfShown and the fade flags are ignored in this stub. Each call also makes a new
        /// manager, so a form already shown does not stop a second one from opening. DevExpress
        /// throws when throwIfShown is true and a splash form is already shown.
        /// </summary>
        public static void ShowForm(Form parent, Type type, bool fadeIn, bool fadeOut, bool throwIfShown) { var m = new SplashScreenManager(parent, type, fadeIn, fadeOut); m.ShowWaitForm(); }
        public static void ShowForm(Form parent, Type type, bool fadeIn, bool fadeOut, ParentFormState state) => ShowForm(parent, type, fadeIn, fadeOut, false);
        public static void ShowDefaultWaitForm() => ShowForm(null, typeof(DefaultWaitForm));
        public static void ShowDefaultWaitForm(string caption, string description) { ShowDefaultWaitForm(); defaultManager?.SetWaitFormCaption(caption); defaultManager?.SetWaitFormDescription(description); }
        public static void CloseForm() => defaultManager?.CloseWaitForm();
        /// <summary>
        /// throwIfNotShown is ignored in this stub, so nothing is thrown when no form is shown;
        /// DevExpress throws in that case when the flag is true.
        /// </summary>
        public static void CloseForm(bool throwIfNotShown) => CloseForm();
        /// <summary>
        /// The delay and parent arguments are ignored in this stub; the form closes at once.
        /// </summary>
        public static void CloseForm(bool throwIfNotShown, int delay, Form parent) => CloseForm();
        public static void CloseDefaultWaitForm() => CloseForm();
        /// <summary>
        /// No overlay is shown in this stub, and the returned handle's Close and Dispose do
        /// nothing. DevExpress covers the owner control with a semi-transparent overlay until the
        /// handle is closed.
        /// </summary>
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner) => new OverlayHandle();
        /// <summary>
        /// Options are ignored in this stub and no overlay appears.
        /// </summary>
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner, OverlayWindowOptions options) => new OverlayHandle();
        public static void CloseOverlayForm(IOverlaySplashScreenHandle h) => h?.Close();
        class OverlayHandle : IOverlaySplashScreenHandle { public void Close() { } public void Dispose() { } }
    }
}
