// Stand-in for DevExpress.XtraBars.Docking, .Docking2010 and DevExpress.XtraTab (WinForms): dock panels on
// Panel, documents and tabs on TabControl. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;

namespace DevExpress.XtraBars.Docking2010
{
    public enum ButtonStyle { PushButton, CheckButton, Separator }
    public partial interface IButton { IButtonProperties Properties { get; } }
    public partial interface IButtonProperties { string Caption { get; set; } object Tag { get; set; } bool Checked { get; set; } bool Visible { get; set; } bool Enabled { get; set; } }
    public partial class ButtonEventArgs : EventArgs { public ButtonEventArgs(IButton button) { Button = button; } public IButton Button { get; } }
    public delegate void ButtonEventHandler(object sender, ButtonEventArgs e);
    /// <summary>A header button (of a group, dock panel, tab control or flyout).</summary>
    public partial class BaseButton : XtraEditors.ButtonPanel.IBaseButton, IButtonProperties
    {
        public BaseButton() { }
        public BaseButton(string caption, bool useCaption, XtraEditors.ButtonsPanelControl.ButtonImageOptions imageOptions, ButtonStyle style, string toolTip, int width, bool enabled, SuperToolTip superTip, bool useImage, bool isChecked, bool visible, object tag, int groupIndex)
        { Caption = caption; UseCaption = useCaption; if (imageOptions != null) ImageOptions = imageOptions; Style = style; ToolTip = toolTip; Width = width; Enabled = enabled; SuperTip = superTip; Checked = isChecked; Visible = visible; Tag = tag; GroupIndex = groupIndex; }
        public IButtonProperties Properties => this;
        public string Caption { get; set; }
        public bool UseCaption { get; set; } = true;
        public XtraEditors.BaseImageOptions ImageOptions { get; set; } = new XtraEditors.ButtonsPanelControl.ButtonImageOptions();
        public ButtonStyle Style { get; set; }
        public string ToolTip { get; set; }
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public SuperToolTip SuperTip { get; set; }
        public bool Checked { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public int GroupIndex { get; set; } = -1;
    }
    public partial class ButtonCollection : List<IButton> { public void AddRange(IButton[] b) => base.AddRange(b); public IButton this[string caption] => Find(b => b.Properties.Caption == caption); }
    /// <summary>Holds MDI child forms or controls as tabbed documents (a TabControl in the container).</summary>
    public partial class DocumentManager : Component, ISupportInitialize
    {
        public DocumentManager() { }
        public DocumentManager(IContainer c) { c?.Add(this); }
        BaseView view;
        public BaseView View { get => view; set { view = value; if (value != null) value.Manager = this; } }
        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public Form MdiParent { get; set; }
        public Control ContainerControl { get => container; set { container = value; view?.Attach(); } }
        Control container;
        public BarAndDockingController Controller { get; set; }
        public object MenuManager { get; set; }
        public void BeginInit() { }
        public void EndInit() => view?.Attach();
        public event EventHandler DocumentActivate;
        internal void RaiseActivate() => DocumentActivate?.Invoke(this, EventArgs.Empty);
    }
    public partial class ViewCollection : List<BaseView> { public void AddRange(BaseView[] v) => base.AddRange(v); }
    public partial class BaseView : Component
    {
        public DocumentManager Manager { get; internal set; }
        internal virtual void Attach() { }
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing here. In DevExpress they hold back layout updates
        /// until the matching EndUpdate call.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }
    public partial class DocumentEventArgs : EventArgs { public DocumentEventArgs(Views.BaseDocument d) { Document = d; } public Views.BaseDocument Document { get; } }
    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);
    public partial class DocumentCancelEventArgs : CancelEventArgs { public DocumentCancelEventArgs(Views.BaseDocument d) { Document = d; } public Views.BaseDocument Document { get; } }
    public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);
    public partial class WindowsUIButton : BaseButton { }
    public partial class WindowsUIButtonPanel : FlowLayoutPanel { public ButtonCollection Buttons { get; } = new ButtonCollection(); public event ButtonEventHandler ButtonClick; }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public partial class BaseDocument : Component
    {
        public string Caption { get; set; }
        public Control Control { get; set; }
        public Form Form => Control as Form;
        public object Tag { get; set; }
        /// <summary>
        /// IsVisible is always true here. In DevExpress it tells whether the document is actually
        /// shown.
        /// </summary>
        public bool IsVisible => true;
        public XtraEditors.BaseImageOptions ImageOptions { get; } = new XtraEditors.BaseImageOptions();
        public DocumentProperties Properties { get; } = new DocumentProperties();
    }
    public partial class DocumentProperties { public DefaultBoolean AllowClose { get; set; } public DefaultBoolean AllowFloat { get; set; } public DefaultBoolean AllowActivate { get; set; } }
}

namespace DevExpress.XtraBars.Docking2010.Views.Widget
{
    public partial class ColumnDefinition { public object Length { get; set; } }
    public partial class RowDefinition { public object Length { get; set; } }
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public partial class Document : Views.BaseDocument { }
    public partial class DocumentGroup : Component { public List<Document> Items { get; } = new List<Document>(); }
    /// <summary>Documents as tabs.</summary>
    public partial class TabbedView : Docking2010.BaseView
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        public TabbedView() { tabs.SelectedIndexChanged += (s, e) => { DocumentActivated?.Invoke(this, new DocumentEventArgs(ActiveDocument)); Manager?.RaiseActivate(); }; }
        public TabbedView(IContainer c) : this() { c?.Add(this); }
        public List<Document> Documents { get; } = new List<Document>();
        public List<DocumentGroup> DocumentGroups { get; } = new List<DocumentGroup>();
        public Views.BaseDocument ActiveDocument => tabs.SelectedTab?.Tag as Views.BaseDocument;
        public event DocumentEventHandler DocumentActivated, DocumentClosed, DocumentAdded;
        public event DocumentCancelEventHandler DocumentClosing;
        internal override void Attach()
        {
            var host = Manager?.ContainerControl ?? Manager?.MdiParent;
            if (host != null && tabs.Parent == null) { host.Controls.Add(tabs); tabs.BringToFront(); }
        }
        public Document AddDocument(Control control) => AddDocument(control, control.Text);
        public Document AddDocument(Control control, string caption)
        {
            Attach();
            var d = new Document { Control = control, Caption = caption };
            Documents.Add(d);
            var page = new TabPage(caption) { Tag = d };
            if (control is Form f) { f.TopLevel = false; f.FormBorderStyle = FormBorderStyle.None; f.Visible = true; }
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
            tabs.SelectedTab = page;
            DocumentAdded?.Invoke(this, new DocumentEventArgs(d));
            return d;
        }
        public void ActivateDocument(Control c) { var p = tabs.TabPages.Cast<TabPage>().FirstOrDefault(t => ((Document)t.Tag).Control == c); if (p != null) tabs.SelectedTab = p; }
        public bool CloseDocument(Views.BaseDocument d)
        {
            var a = new DocumentCancelEventArgs(d); DocumentClosing?.Invoke(this, a); if (a.Cancel) return false;
            var p = tabs.TabPages.Cast<TabPage>().FirstOrDefault(t => t.Tag == d); if (p != null) tabs.TabPages.Remove(p);
            Documents.Remove(d as Document); DocumentClosed?.Invoke(this, new DocumentEventArgs(d)); return true;
        }
    }
}

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }
    public partial class VisibilityChangedEventArgs : EventArgs { public VisibilityChangedEventArgs(DockPanel p, DockVisibility v, DockVisibility old) { Panel = p; Visibility = v; OldVisibility = old; } public DockPanel Panel { get; } public DockVisibility Visibility { get; } public DockVisibility OldVisibility { get; } }
    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);
    public partial class DockPanelEventArgs : EventArgs { public DockPanelEventArgs(DockPanel p) { Panel = p; } public DockPanel Panel { get; } }
    public delegate void DockPanelEventHandler(object sender, DockPanelEventArgs e);
    public partial class DockPanelCancelEventArgs : DockPanelEventArgs { public DockPanelCancelEventArgs(DockPanel p) : base(p) { } public bool Cancel { get; set; } }
    public delegate void DockPanelCancelEventHandler(object sender, DockPanelCancelEventArgs e);
    public partial class ActivePanelChangedEventArgs : DockPanelEventArgs { public ActivePanelChangedEventArgs(DockPanel p, DockPanel old) : base(p) { OldPanel = old; } public DockPanel OldPanel { get; } }
    public delegate void ActivePanelChangedEventHandler(object sender, ActivePanelChangedEventArgs e);
    public partial class CustomHeaderButtonImageOptions : XtraEditors.ButtonsPanelControl.ButtonImageOptions { }
    public partial class CustomHeaderButton : BaseButton
    {
        public CustomHeaderButton() { }
        public CustomHeaderButton(string caption, bool useCaption, CustomHeaderButtonImageOptions imageOptions) { Caption = caption; UseCaption = useCaption; if (imageOptions != null) ImageOptions = imageOptions; }
        public CustomHeaderButton(string caption, Image image, int imageIndex, XtraEditors.Controls.ButtonPredefines kind, int width, bool enabled, ButtonStyle style, string toolTip, bool visible, SuperToolTip superTip, int groupIndex, object tag) { Caption = caption; ImageOptions.Image = image; Width = width; Enabled = enabled; Style = style; ToolTip = toolTip; Visible = visible; SuperTip = superTip; GroupIndex = groupIndex; Tag = tag; }
        public CustomHeaderButton(string caption, bool useCaption, CustomHeaderButtonImageOptions imageOptions, ButtonStyle style, string toolTip, int width, bool enabled, SuperToolTip superTip, bool useImage, bool isChecked, bool visible, object tag, int groupIndex) : base(caption, useCaption, imageOptions, style, toolTip, width, enabled, superTip, useImage, isChecked, visible, tag, groupIndex) { }
        public CustomHeaderButton(string caption, bool useCaption, CustomHeaderButtonImageOptions imageOptions, ButtonStyle style, string toolTip, int width, bool enabled, SuperToolTip superTip, bool useImage, bool isChecked, bool visible, SerializableAppearanceObject appearance, object tag, int groupIndex) : this(caption, useCaption, imageOptions, style, toolTip, width, enabled, superTip, useImage, isChecked, visible, tag, groupIndex) { }
    }
    public partial class DockPanelOptions { public bool ShowCloseButton { get; set; } = true; public bool ShowAutoHideButton { get; set; } = true; public bool ShowMaximizeButton { get; set; } = true; public bool AllowFloating { get; set; } = true; public bool FloatOnDblClick { get; set; } = true; public bool AllowDockFill { get; set; } = true; public bool AllowDockLeft { get; set; } = true; public bool AllowDockRight { get; set; } = true; public bool AllowDockTop { get; set; } = true; public bool AllowDockBottom { get; set; } = true; public bool AllowDockAsTabbedDocument { get; set; } = true; }
    public partial class DockingOptions { public bool ShowCloseButton { get; set; } = true; public bool ShowAutoHideButton { get; set; } = true; public bool ShowMaximizeButton { get; set; } = true; public bool HideImmediatelyOnAutoHide { get; set; } public bool FloatOnDblClick { get; set; } = true; public DefaultBoolean AllowDockToCenter { get; set; } public bool ShowCaptionImage { get; set; } public bool ShowCaptionOnMouseHover { get; set; } public bool CloseActiveTabOnly { get; set; } = true; }

    /// <summary>Holds a dock panel's controls.</summary>
    public partial class ControlContainer : Panel { public ControlContainer() { Dock = DockStyle.Fill; } public DockPanel Panel => Parent as DockPanel; }
    /// <summary>Holds auto-hidden panels; each shown as a button that brings its panel back.</summary>
    public partial class AutoHideContainer : FlowLayoutPanel
    {
        public AutoHideContainer() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; FlowDirection = FlowDirection.TopDown; }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!(e.Control is DockPanel p)) return;
            p.Visible = false;
            var b = new Button { Text = p.Text, AutoSize = true, Tag = p };
            b.Click += (s, a) => { p.Visible = !p.Visible; if (p.Visible) { var f = FindForm(); if (f != null && p.Parent == this) { Controls.Remove(p); p.DockTo(p.Dock); f.Controls.Add(p); p.BringToFront(); } } };
            BeginInvoke(new Action(() => Controls.Add(b)));
        }
        public DockingStyle Position { get; set; }
    }
    public partial class AutoHideContainerCollection : List<AutoHideContainer> { public void AddRange(AutoHideContainer[] c) => base.AddRange(c); }

    /// <summary>A dockable panel: a caption bar over its ControlContainer; tabbed panels show one child at a time.</summary>
    public partial class DockPanel : Panel
    {
        readonly Panel header = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ActiveCaption };
        readonly Label caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.ActiveCaptionText };
        readonly Button close = new Button { Dock = DockStyle.Right, Width = 20, Text = "x", FlatStyle = FlatStyle.Flat };
        readonly ToolStrip tabStrip = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden, Visible = false };
        DockingStyle dock = DockingStyle.Left;
        DockVisibility visibility = DockVisibility.Visible;
        bool tabbed;
        public DockPanel()
        {
            header.Controls.Add(caption); header.Controls.Add(close);
            Controls.Add(tabStrip); Controls.Add(header);
            close.Click += (s, e) => Close();
            Width = 200; Height = 200;
        }
        public DockPanel(bool createContainer, DockingStyle dock, DockManager manager) : this()
        {
            Manager = manager;
            if (createContainer) Controls.Add(new ControlContainer());
            DockTo(dock);
        }
        public DockManager Manager { get; set; }
        public Guid ID { get; set; } = Guid.NewGuid();
        public override string Text { get => caption.Text; set { caption.Text = value; base.Text = value; RefreshTabs(); } }
        public string TabText { get; set; }
        public string Hint { get; set; }
        public Size OriginalSize { get; set; }
        public Size FloatSize { get; set; }
        public Point FloatLocation { get; set; }
        public DockingStyle SavedDock { get; set; }
        public int SavedIndex { get; set; }
        public DockPanel SavedParent { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public XtraEditors.BaseImageOptions ImageOptions { get; } = new XtraEditors.BaseImageOptions();
        public ButtonCollection CustomHeaderButtons { get; } = new ButtonCollection();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ControlContainer ControlContainer => Controls.OfType<ControlContainer>().FirstOrDefault();
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public DockPanel ParentPanel => Parent as DockPanel;
        public DockPanel RootPanel => ParentPanel?.RootPanel ?? this;
        public int Count => Controls.OfType<DockPanel>().Count();
        public DockPanel this[int i] => Controls.OfType<DockPanel>().ElementAt(i);
        public int Index => ParentPanel?.Controls.OfType<DockPanel>().ToList().IndexOf(this) ?? 0;
        public bool IsTab => ParentPanel?.Tabbed ?? false;
        public bool FloatVertical { get; set; }
        public bool Tabbed { get => tabbed; set { tabbed = value; RefreshTabs(); } }
        public TabsPosition TabsPosition { get; set; }
        public bool TabsScroll { get; set; }
        DockPanel active;
        public DockPanel ActiveChild { get => active ?? Controls.OfType<DockPanel>().LastOrDefault(); set { active = value; RefreshTabs(); } }
        public int ActiveChildIndex { get => ActiveChild?.Index ?? -1; set => ActiveChild = value >= 0 && value < Count ? this[value] : null; }
        public event DockPanelCancelEventHandler ClosingPanel;
        public event DockPanelEventHandler ClosedPanel;
        public event VisibilityChangedEventHandler VisibilityChanged;
        public event Docking2010.ButtonEventHandler CustomButtonClick, CustomButtonChecked, CustomButtonUnchecked;
        public event EventHandler Expanded, Collapsed;
        public new DockingStyle Dock { get => dock; set => DockTo(value); }
        public DockVisibility Visibility
        {
            get => visibility;
            set
            {
                if (visibility == value) return;
                var old = visibility; visibility = value;
                Visible = value != DockVisibility.Hidden;
                var a = new VisibilityChangedEventArgs(this, value, old);
                VisibilityChanged?.Invoke(this, a);
                Manager?.RaiseVisibilityChanged(a);
            }
        }
        public void DockTo(DockingStyle style)
        {
            dock = style;
            base.Dock = style == DockingStyle.Top ? DockStyle.Top : style == DockingStyle.Bottom ? DockStyle.Bottom : style == DockingStyle.Left ? DockStyle.Left : style == DockingStyle.Right ? DockStyle.Right : style == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None;
        }
        public void DockTo(DockPanel panel) { panel.Controls.Add(this); }
        /// <summary>
        /// The index is ignored here, so the panel is always added at the end of the target panel's
        /// controls. DevExpress inserts it at the given position.
        /// </summary>
        public void DockTo(DockPanel panel, int index) => DockTo(panel);
        public DockPanel DockAsTab(DockPanel panel) { panel.Tabbed = true; panel.Controls.Add(this); return panel; }
        /// <summary>
        /// The index is ignored here as well. DevExpress places the new tab at that position.
        /// </summary>
        public DockPanel DockAsTab(DockPanel panel, int index) => DockAsTab(panel);
        /// <summary>
        /// MakeFloat does nothing here, so the panel stays where it is docked. DevExpress moves the
        /// panel into its own floating window, at the given point for the overload that takes one.
        /// </summary>
        public void MakeFloat() { }
        public void MakeFloat(Point p) { }
        public new void Show() => Visibility = DockVisibility.Visible;
        public new void Hide() => Visibility = DockVisibility.Hidden;
        /// <summary>
        /// These map straight to Hide and Show with no sliding. DevExpress slides auto-hidden
        /// panels in and out of view.
        /// </summary>
        public void HideImmediately() => Hide();
        public void ShowSliding() => Show();
        public void HideSliding() => Hide();
        public void Close()
        {
            var a = new DockPanelCancelEventArgs(this); ClosingPanel?.Invoke(this, a); Manager?.RaiseClosing(a);
            if (a.Cancel) return;
            Hide();
            ClosedPanel?.Invoke(this, new DockPanelEventArgs(this)); Manager?.RaiseClosed(new DockPanelEventArgs(this));
        }
        public DockPanel AddPanel() { var p = new DockPanel(true, DockingStyle.Fill, Manager); p.Text = "Panel"; Controls.Add(p); Manager?.Panels.Add(p); return p; }
        public void Select() => Focus();
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is DockPanel child) { child.Manager = child.Manager ?? Manager; if (tabbed) child.DockTo(DockingStyle.Fill); RefreshTabs(); }
            if (e.Control is ControlContainer c) c.BringToFront();
        }
        protected override void OnControlRemoved(ControlEventArgs e) { base.OnControlRemoved(e); if (e.Control is DockPanel) RefreshTabs(); }
        void RefreshTabs()
        {
            if (tabStrip == null) return;
            var kids = Controls.OfType<DockPanel>().ToList();
            tabStrip.Items.Clear();
            tabStrip.Visible = tabbed && kids.Count > 0;
            if (kids.Count > 0) header.Visible = false;
            if (!tabbed) return;
            var act = ActiveChild;
            foreach (var k in kids)
            {
                k.Visible = k == act && k.visibility != DockVisibility.Hidden;
                if (k == act) k.BringToFront();
                var kk = k;
                var b = new ToolStripButton(k.Text) { Checked = k == act };
                b.Click += (s, e) => ActiveChild = kk;
                tabStrip.Items.Add(b);
            }
        }
        /// <summary>
        /// Restore does nothing here. DevExpress uses it to put a floating or auto-hidden panel
        /// back at its saved dock position.
        /// </summary>
        public void Restore() { }
    }
    public enum TabsPosition { Bottom, Top, Left, Right }
    public partial class DockPanelCollection : List<DockPanel>
    {
        public void AddRange(DockPanel[] p) { foreach (var x in p) if (!Contains(x)) Add(x); }
        public DockPanel this[string name] => this.FirstOrDefault(p => p.Name == name || p.Text == name);
        public DockPanel this[Guid id] => this.FirstOrDefault(p => p.ID == id);
    }
    public partial class ReadOnlyPanelCollection : DockPanelCollection { }

    /// <summary>Holds the dock panels of a form; lays them out, saves and restores their places.</summary>
    public partial class DockManager : Component, ISupportInitialize
    {
        Control form;
        public DockManager() { }
        public DockManager(IContainer container) { container?.Add(this); }
        public Control Form { get => form; set => form = value; }
        public DockPanelCollection Panels { get; } = new DockPanelCollection();
        public DockPanelCollection RootPanels { get; } = new DockPanelCollection();
        /// <summary>
        /// HiddenPanels always returns a new empty collection here, whatever the panels'
        /// visibility. DevExpress lists the panels that are currently hidden.
        /// </summary>
        public DockPanelCollection HiddenPanels => new DockPanelCollection { };
        public AutoHideContainerCollection AutoHideContainers { get; } = new AutoHideContainerCollection();
        public StringCollection2 TopZIndexControls { get; } = new StringCollection2();
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public BarAndDockingController Controller { get; set; }
        public object MenuManager { get; set; }
        public object Images { get; set; }
        public OptionsLayoutBase LayoutOptions { get; } = new OptionsLayoutBase();
        public string LayoutVersion { get; set; }
        /// <summary>
        /// ActivePanel is a plain property here, so setting it neither activates the panel nor
        /// raises ActivePanelChanged, as DevExpress does.
        /// </summary>
        public DockPanel ActivePanel { get; set; }
        public event DockPanelCancelEventHandler ClosingPanel;
        public event DockPanelEventHandler ClosedPanel, RegisterDockPanel, StartDocking, EndDocking, Expanded, Collapsed;
        public event VisibilityChangedEventHandler VisibilityChanged;
        public event ActivePanelChangedEventHandler ActivePanelChanged;
        internal void RaiseClosing(DockPanelCancelEventArgs a) => ClosingPanel?.Invoke(this, a);
        internal void RaiseClosed(DockPanelEventArgs a) => ClosedPanel?.Invoke(this, a);
        internal void RaiseVisibilityChanged(VisibilityChangedEventArgs a) => VisibilityChanged?.Invoke(this, a);
        public void BeginInit() { }
        public void EndInit() { foreach (var p in RootPanels) { p.Manager = this; if (!Panels.Contains(p)) Panels.Add(p); foreach (var c in p.Controls.OfType<DockPanel>()) if (!Panels.Contains(c)) Panels.Add(c); } }
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing here. In DevExpress they suspend panel layout until
        /// EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void ForceInitialize() => EndInit();
        /// <summary>Adds a new panel docked to a side of the form.</summary>
        public DockPanel AddPanel(DockingStyle dock)
        {
            var p = new DockPanel(true, dock, this) { Text = "Panel " + (Panels.Count + 1), Name = "dockPanel" + (Panels.Count + 1) };
            Panels.Add(p); RootPanels.Add(p);
            if (form != null) { form.Controls.Add(p); p.BringToFront(); }
            RegisterDockPanel?.Invoke(this, new DockPanelEventArgs(p));
            return p;
        }
        public DockPanel AddPanel(DockingStyle dock, Control c) { var p = AddPanel(dock); p.ControlContainer.Controls.Add(c); c.Dock = DockStyle.Fill; return p; }
        /// <summary>
        /// The location is ignored here. The panel gets DockingStyle.Float, which maps to
        /// DockStyle.None on the form, instead of the floating window at that point that DevExpress
        /// creates.
        /// </summary>
        public DockPanel AddPanel(Point floatLocation) => AddPanel(DockingStyle.Float);
        public void RemovePanel(DockPanel p) { Panels.Remove(p); RootPanels.Remove(p); p.Parent?.Controls.Remove(p); }
        public void Clear() { foreach (var p in Panels.ToList()) RemovePanel(p); }
        public DockPanel this[string name] => Panels[name];
        IEnumerable<XElement> LayoutEntries() => Panels.Select(p => new XElement("Panel", new XAttribute("ID", p.ID), new XAttribute("Name", p.Name ?? ""), new XAttribute("Text", p.Text ?? ""), new XAttribute("Dock", p.Dock), new XAttribute("Visibility", p.Visibility), new XAttribute("Width", p.Width), new XAttribute("Height", p.Height)));
        void ApplyLayout(IEnumerable<XElement> entries)
        {
            foreach (var e in entries)
            {
                var p = Guid.TryParse(LayoutStore.Attr(e, "ID"), out var id) ? Panels[id] : null;
                p = p ?? Panels[LayoutStore.Attr(e, "Name") ?? ""];
                if (p == null) continue;
                if (Enum.TryParse<DockingStyle>(LayoutStore.Attr(e, "Dock"), out var d) && p.Parent == form) p.DockTo(d);
                if (Enum.TryParse<DockVisibility>(LayoutStore.Attr(e, "Visibility"), out var v)) p.Visibility = v;
                p.Width = LayoutStore.IntAttr(e, "Width", p.Width); p.Height = LayoutStore.IntAttr(e, "Height", p.Height);
            }
        }
        public void SaveLayoutToXml(string path) => LayoutStore.SaveFile(path, "Docking", LayoutEntries());
        public void RestoreLayoutFromXml(string path) => ApplyLayout(LayoutStore.LoadFile(path));
        public void SaveLayoutToStream(Stream s) => LayoutStore.Save(s, "Docking", LayoutEntries());
        public void RestoreLayoutFromStream(Stream s) => ApplyLayout(LayoutStore.Load(s).ToList());
        public void SaveLayoutToRegistry(string path) => LayoutStore.SaveRegistry(path, "Docking", LayoutEntries());
        public void RestoreLayoutFromRegistry(string path) => ApplyLayout(LayoutStore.LoadRegistry(path));
    }
}

namespace DevExpress.XtraTab
{
    public enum TabHeaderLocation { Top, Bottom, Left, Right }
    public enum TabOrientation { Default, Horizontal, Vertical }
    [Flags] public enum TabButtons { None = 0, Prev = 1, Next = 2, Close = 4, Default = 8 }
    public enum ClosePageButtonShowMode { Default, InActiveTabPageHeader, InAllTabPageHeaders, InAllTabPagesAndTabControlHeader, InActiveTabPageAndTabControlHeader, InTabControlHeader, InActiveTabPageHeaderAndOnMouseHover }
    public partial class TabPageChangedEventArgs : EventArgs { public TabPageChangedEventArgs(XtraTabPage prev, XtraTabPage page) { PrevPage = prev; Page = page; } public XtraTabPage PrevPage { get; } public XtraTabPage Page { get; } }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    public partial class TabPageChangingEventArgs : TabPageChangedEventArgs { public TabPageChangingEventArgs(XtraTabPage prev, XtraTabPage page) : base(prev, page) { } public bool Cancel { get; set; } }
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
    public partial class TabPageAppearance { public AppearanceObject Header { get; } = new AppearanceObject(); public AppearanceObject HeaderActive { get; } = new AppearanceObject(); public AppearanceObject PageClient { get; } = new AppearanceObject(); public AppearanceObject HeaderHotTracked { get; } = new AppearanceObject(); public AppearanceObject HeaderDisabled { get; } = new AppearanceObject(); }
    public partial class XtraTabPageImageOptions : XtraEditors.BaseImageOptions { }

    /// <summary>A tab page; PageVisible takes it out of (or back into) its tab control.</summary>
    public partial interface IXtraTabPage { string Text { get; } }
    public partial class XtraTabPage : TabPage, IXtraTabPage
    {
        internal XtraTabControl Owner;
        bool pageVisible = true;
        public XtraTabPage() { UseVisualStyleBackColor = true; }
        public XtraTabPage(string text) : this() { Text = text; }
        public bool PageVisible
        {
            get => pageVisible;
            set
            {
                if (pageVisible == value) return;
                pageVisible = value;
                var o = Owner ?? Parent as XtraTabControl; if (o == null) return;
                Owner = o;
                if (!value) o.RawPages.Remove(this);
                else { var order = o.TabPages.All; var idx = order.Where(p => p.pageVisible).ToList().IndexOf(this); o.RawPages.Insert(Math.Max(0, Math.Min(idx, o.RawPages.Count)), this); }
            }
        }
        public bool PageEnabled { get => Enabled; set => Enabled = value; }
        public XtraTabPageImageOptions ImageOptions { get; } = new XtraTabPageImageOptions();
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public TabPageAppearance Appearance { get; } = new TabPageAppearance();
        public SuperToolTip SuperTip { get; set; }
        /// <summary>
        /// ShowCloseButton is only stored here. DevExpress uses it to decide whether the page
        /// header shows a close button.
        /// </summary>
        public DefaultBoolean ShowCloseButton { get; set; }
        public string Tooltip { get; set; }
        public ToolTipIconType TooltipIconType { get; set; }
        public int TabPageWidth { get; set; }
        public XtraTabControl TabControl => Owner ?? Parent as XtraTabControl;
    }
    /// <summary>The pages of an XtraTabControl, hidden pages included.</summary>
    public partial class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        readonly XtraTabControl owner;
        readonly List<XtraTabPage> all = new List<XtraTabPage>();
        internal XtraTabPageCollection(XtraTabControl o) { owner = o; }
        internal List<XtraTabPage> All => all;
        public int Count => all.Count;
        public XtraTabPage this[int i] => all[i];
        public XtraTabPage Add(XtraTabPage p) { all.Add(p); p.Owner = owner; if (p.PageVisible) owner.RawPages.Add(p); return p; }
        public XtraTabPage Add(string text) => Add(new XtraTabPage(text));
        public XtraTabPage Add() => Add(new XtraTabPage());
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public void Insert(int i, XtraTabPage p) { all.Insert(i, p); p.Owner = owner; if (p.PageVisible) owner.RawPages.Insert(Math.Min(i, owner.RawPages.Count), p); }
        public void Remove(XtraTabPage p) { all.Remove(p); owner.RawPages.Remove(p); }
        public void RemoveAt(int i) => Remove(all[i]);
        public void Clear() { all.Clear(); owner.RawPages.Clear(); }
        public bool Contains(XtraTabPage p) => all.Contains(p);
        public int IndexOf(XtraTabPage p) => all.IndexOf(p);
        public IEnumerator<XtraTabPage> GetEnumerator() => all.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => all.GetEnumerator();
    }
    /// <summary>Tabs on a TabControl.</summary>
    public partial class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage prev;
        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }
        internal TabPageCollection RawPages => base.TabPages;
        public new XtraTabPageCollection TabPages { get; }
        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set { if (value != null && base.TabPages.Contains(value)) SelectedTab = value; } }
        public int SelectedTabPageIndex { get => SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage); set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; } }
        public TabHeaderLocation HeaderLocation { get => Alignment == TabAlignment.Bottom ? TabHeaderLocation.Bottom : Alignment == TabAlignment.Left ? TabHeaderLocation.Left : Alignment == TabAlignment.Right ? TabHeaderLocation.Right : TabHeaderLocation.Top; set => Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top; }
        /// <summary>
        /// HeaderOrientation is only stored here and does not change how tab headers are drawn,
        /// unlike DevExpress.
        /// </summary>
        public TabOrientation HeaderOrientation { get; set; }
        DefaultBoolean showHeader = DefaultBoolean.Default;
        public DefaultBoolean ShowTabHeader { get => showHeader; set { showHeader = value; if (value == DefaultBoolean.False) { Appearance = TabAppearance.FlatButtons; ItemSize = new Size(0, 1); SizeMode = TabSizeMode.Fixed; } else { Appearance = TabAppearance.Normal; SizeMode = TabSizeMode.Normal; ItemSize = new Size(0, 18); } } }
        /// <summary>
        /// HeaderButtons and ClosePageButtonShowMode are only stored here, so no such header
        /// buttons appear. In DevExpress they choose which header buttons are shown.
        /// </summary>
        public TabButtons HeaderButtons { get; set; }
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
        public TabPageAppearance AppearancePage { get; } = new TabPageAppearance();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public XtraEditors.Controls.BorderStyles BorderStylePage { get; set; }
        public Buttons.CustomHeaderButtonCollection CustomHeaderButtons { get; } = new Buttons.CustomHeaderButtonCollection();
        public object Images { get; set; }
        public Utils.Animation.TransitionOptions Transition { get; } = new Utils.Animation.TransitionOptions();
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        public event EventHandler CloseButtonClick;
        public event ViewInfo.HeaderButtonEventHandler HeaderButtonClick;
        public event ViewInfo.CustomHeaderButtonEventHandler CustomHeaderButtonClick;
        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            var a = new TabPageChangingEventArgs(prev, e.TabPage as XtraTabPage); SelectedPageChanging?.Invoke(this, a); e.Cancel |= a.Cancel;
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var now = SelectedTabPage; SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, now)); prev = now;
        }
        public bool SelectPageByCaption(string caption) { var p = TabPages.FirstOrDefault(t => t.Text == caption && t.PageVisible); if (p != null) SelectedTabPage = p; return p != null; }
        public void MakePageVisible(XtraTabPage p) => SelectedTabPage = p;
        public ViewInfo.XtraTabHitInfo CalcHitInfo(Point p)
        {
            // Only tab headers are hit-tested here, so a point inside a page gives HitTest None,
            // not PageClient as in DevExpress.
            for (int i = 0; i < base.TabPages.Count; i++) if (GetTabRect(i).Contains(p)) return new ViewInfo.XtraTabHitInfo { Page = base.TabPages[i] as XtraTabPage, HitTest = global::DevExpress.XtraTab.ViewInfo.XtraTabHitTest.PageHeader };
            return new ViewInfo.XtraTabHitInfo();
        }
        internal void RaiseCustomHeaderButtonClick(Buttons.CustomHeaderButton b) => CustomHeaderButtonClick?.Invoke(this, new ViewInfo.CustomHeaderButtonEventArgs(b, SelectedTabPage));
        protected virtual bool AllowTabFocus => true;
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing here. In DevExpress they suspend repainting of the
        /// tab control until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }
}

namespace DevExpress.XtraTab.Buttons
{
    public partial class CustomHeaderButton : XtraEditors.Controls.EditorButton
    {
        public CustomHeaderButton() { }
        public CustomHeaderButton(XtraEditors.Controls.ButtonPredefines kind) : base(kind) { }
        public CustomHeaderButton(XtraEditors.Controls.ButtonPredefines kind, string caption, int width, bool enabled, bool visible, XtraEditors.Controls.EditorButtonImageOptions imageOptions, SerializableAppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip) : base(kind, caption) { Width = width; Enabled = enabled; Visible = visible; if (imageOptions != null) ImageOptions.Image = imageOptions.Image; ToolTip = toolTip; Tag = tag; SuperTip = superTip; }
    }
    public partial class CustomHeaderButtonCollection : List<CustomHeaderButton> { public void AddRange(CustomHeaderButton[] b) => base.AddRange(b); }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public enum XtraTabHitTest { None, PageHeader, PageClient, PageHeaderButtons }
    public partial class XtraTabHitInfo { public XtraTabPage Page { get; set; } public XtraTabHitTest HitTest { get; set; } public bool InPageControl => HitTest != XtraTabHitTest.None; }
    public partial class HeaderButtonEventArgs : EventArgs { public HeaderButtonEventArgs(TabButtons b, XtraTabPage p) { Button = b; ActivePage = p; } public TabButtons Button { get; } public XtraTabPage ActivePage { get; } public bool Handled { get; set; } }
    public delegate void HeaderButtonEventHandler(object sender, HeaderButtonEventArgs e);
    public partial class CustomHeaderButtonEventArgs : EventArgs { public CustomHeaderButtonEventArgs(Buttons.CustomHeaderButton b, XtraTabPage p) { Button = b; ActivePage = p; } public Buttons.CustomHeaderButton Button { get; } public XtraTabPage ActivePage { get; } }
    public delegate void CustomHeaderButtonEventHandler(object sender, CustomHeaderButtonEventArgs e);
    public partial class ClosePageButtonEventArgs : EventArgs { public object Page { get; set; } public object PrevPage { get; set; } }
}

namespace DevExpress.Utils.Animation
{
    public partial class Transition { public object Control { get; set; } public object TransitionType { get; set; } }
    public partial class TransitionOptions { public DefaultBoolean AllowTransition { get; set; } public object TransitionType { get; set; } }
    public partial class PushTransition { public object Parameters { get; } = new object(); }
}
