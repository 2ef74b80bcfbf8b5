// Stand-in for DevExpress.XtraBars.Ribbon (WinForms): the ribbon shown as a TabControl of pages, each page a
// ToolStrip of its groups' items; status bar on StatusStrip. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags] public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }
    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, Office2019, Office365, MacOffice, TabletOffice, OfficeUniversal, Microsoft365 }
    public enum RibbonControlColorScheme { Default, Yellow, Blue, Green, Orange, Purple, Red, DarkBlue, Teal }
    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }
    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }
    public enum CommandLayout { Default, Classic, Simplified }
    public enum RibbonPageGroupItemsLayout { Default, OneRow, TwoRows, ThreeRows }
    public enum RibbonPageGroupState { Auto, Expanded, Collapsed }
    public partial class RibbonCustomizationMenuEventArgs : EventArgs { public BarItemLink Link { get; set; } public PopupMenu CustomizationMenu { get; set; } public bool ShowCustomizationMenu { get; set; } = true; public RibbonHitInfo HitInfo { get; set; } }
    public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);
    public partial class RibbonPageChangingEventArgs : CancelEventArgs { public RibbonPage Page { get; set; } }
    public partial class RibbonHitInfo { public RibbonPage Page { get; set; } public RibbonPageGroup PageGroup { get; set; } public BarItemLink Item { get; set; } public bool InItem => Item != null; }
    public partial class RibbonEmptyAreaImageOptions { public Image Image { get; set; } public Padding ImagePadding { get; set; } }
    public partial class RibbonOptionsTouch { public DefaultBoolean ShowTouchUISelectorInQAT { get; set; } public DefaultBoolean TouchUI { get; set; } }

    public partial class RibbonPageGroup : Component, IBarLinksHolder
    {
        string text = "";
        bool visible = true;
        public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(this); }
        public RibbonPageGroup(string text) : this() { Text = text; }
        public string Text { get => text; set { text = value ?? ""; Page?.Changed(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Visible { get => visible; set { visible = value; Page?.Changed(); } }
        public RibbonPage Page { get; internal set; }
        public BarItemLinkCollection ItemLinks { get; }
        public bool AllowTextClipping { get; set; } = true;
        public bool ShowCaptionButton { get; set; } = true;
        public DefaultBoolean CaptionButtonVisible { get; set; }
        public bool AllowMinimize { get; set; } = true;
        public RibbonPageGroupState State { get; set; }
        public RibbonPageGroupItemsLayout ItemsLayout { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public BarItemLinkAlignment Alignment { get; set; }
        public string KeyTip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public int MergeOrder { get; set; }
        public event RibbonPageGroupEventHandler CaptionButtonClick;
        public void RaiseCaptionButtonClick() => CaptionButtonClick?.Invoke(this, new RibbonPageGroupEventArgs(this));
        void IBarLinksHolder.LinksChanged() => Page?.Changed();
    }
    public partial class RibbonPageGroupEventArgs : EventArgs { public RibbonPageGroupEventArgs(RibbonPageGroup g) { PageGroup = g; } public RibbonPageGroup PageGroup { get; } }
    public delegate void RibbonPageGroupEventHandler(object sender, RibbonPageGroupEventArgs e);
    public partial class RibbonPageGroupCollection : CollectionBase, IEnumerable<RibbonPageGroup>
    {
        readonly RibbonPage page;
        internal RibbonPageGroupCollection(RibbonPage p) { page = p; }
        public RibbonPageGroup this[int i] => (RibbonPageGroup)List[i];
        public RibbonPageGroup this[string text] => InnerList.Cast<RibbonPageGroup>().FirstOrDefault(g => g.Text == text);
        public int Add(RibbonPageGroup g) => List.Add(g);
        public RibbonPageGroup Add() { var g = new RibbonPageGroup(); Add(g); return g; }
        public void AddRange(RibbonPageGroup[] gs) { foreach (var g in gs) Add(g); }
        public void Insert(int i, RibbonPageGroup g) => List.Insert(i, g);
        public void Remove(RibbonPageGroup g) => List.Remove(g);
        public bool Contains(RibbonPageGroup g) => List.Contains(g);
        public int IndexOf(RibbonPageGroup g) => List.IndexOf(g);
        public RibbonPageGroup GetGroupByName(string name) => InnerList.Cast<RibbonPageGroup>().FirstOrDefault(g => g.Name == name);
        public new IEnumerator<RibbonPageGroup> GetEnumerator() => InnerList.Cast<RibbonPageGroup>().GetEnumerator();
        protected override void OnInsertComplete(int index, object value) { ((RibbonPageGroup)value).Page = page; page.Changed(); }
        protected override void OnRemoveComplete(int index, object value) => page.Changed();
        protected override void OnClearComplete() => page.Changed();
    }
    public partial class RibbonPage : Component
    {
        string text = "";
        bool visible = true;
        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { Text = text; }
        public string Text { get => text; set { text = value ?? ""; Changed(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Visible { get => visible; set { visible = value; Changed(); } }
        public RibbonPageGroupCollection Groups { get; }
        public RibbonControl Ribbon { get; internal set; }
        public RibbonPageCategory Category { get; internal set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string KeyTip { get; set; }
        public int MergeOrder { get; set; }
        public bool Selected => Ribbon?.SelectedPage == this;
        public RibbonPageGroup GetGroupByName(string name) => Groups.GetGroupByName(name);
        internal void Changed() => (Ribbon ?? Category?.Ribbon)?.Changed();
    }
    public partial class RibbonPageCollection : CollectionBase, IEnumerable<RibbonPage>
    {
        readonly Action<RibbonPage> added; readonly Action changed;
        internal RibbonPageCollection(Action<RibbonPage> added, Action changed) { this.added = added; this.changed = changed; }
        public RibbonPage this[int i] => (RibbonPage)List[i];
        public RibbonPage this[string text] => InnerList.Cast<RibbonPage>().FirstOrDefault(p => p.Text == text);
        public int Add(RibbonPage p) => List.Add(p);
        public RibbonPage Add(string text) { var p = new RibbonPage(text); Add(p); return p; }
        public void AddRange(RibbonPage[] ps) { foreach (var p in ps) Add(p); }
        public void Insert(int i, RibbonPage p) => List.Insert(i, p);
        public void Remove(RibbonPage p) => List.Remove(p);
        public bool Contains(RibbonPage p) => List.Contains(p);
        public int IndexOf(RibbonPage p) => List.IndexOf(p);
        public RibbonPage GetPageByName(string name) => InnerList.Cast<RibbonPage>().FirstOrDefault(p => p.Name == name);
        public new IEnumerator<RibbonPage> GetEnumerator() => InnerList.Cast<RibbonPage>().GetEnumerator();
        protected override void OnInsertComplete(int index, object value) { added((RibbonPage)value); changed(); }
        protected override void OnRemoveComplete(int index, object value) => changed();
        protected override void OnClearComplete() => changed();
    }
    public partial class RibbonPageCategory : Component
    {
        public RibbonPageCategory() { Pages = new RibbonPageCollection(p => p.Category = this, () => Ribbon?.Changed()); }
        public RibbonPageCategory(string text, Color color) : this() { Text = text; Color = color; }
        public RibbonPageCategory(string text, Color color, bool visible) : this(text, color) { Visible = visible; }
        public string Text { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
        bool visible = true;
        public bool Visible { get => visible; set { visible = value; Ribbon?.Changed(); } }
        public bool AutoStretchPageHeaders { get; set; }
        public RibbonPageCollection Pages { get; }
        public RibbonControl Ribbon { get; internal set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public object Tag { get; set; }
    }
    public partial class RibbonPageCategoryCollection : List<RibbonPageCategory>
    {
        readonly RibbonControl ribbon;
        internal RibbonPageCategoryCollection(RibbonControl r) { ribbon = r; }
        public new void Add(RibbonPageCategory c) { base.Add(c); c.Ribbon = ribbon; ribbon.Changed(); }
        public void AddRange(RibbonPageCategory[] cs) { foreach (var c in cs) Add(c); }
        public RibbonPageCategory this[string text] => this.FirstOrDefault(c => c.Text == text);
    }

    /// <summary>The ribbon: page tabs over a strip of the selected page's group items.</summary>
    public partial class RibbonControl : Control, ISupportInitialize, IBarLinksHolder
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        readonly ToolStrip quick = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Visible = false };
        readonly BarManager manager = new RibbonBarManager();
        int init;
        bool building;
        public RibbonControl()
        {
            Dock = DockStyle.Top; Height = 110;
            Controls.Add(tabs); Controls.Add(quick);
            Pages = new RibbonPageCollection(p => p.Ribbon = this, Changed);
            PageCategories = new RibbonPageCategoryCollection(this);
            QuickToolbarItemLinks = new BarItemLinkCollection(this);
            PageHeaderItemLinks = new BarItemLinkCollection(this);
            CaptionBarItemLinks = new BarItemLinkCollection(this);
            manager.ItemClick += (s, e) => { };
            tabs.SelectedIndexChanged += (s, e) => { if (!building) SelectedPageChanged?.Invoke(this, EventArgs.Empty); };
            ExpandCollapseItem = new BarButtonItem { Caption = "", Visibility = BarItemVisibility.Never };
            SearchEditItem = new BarEditItem { Visibility = BarItemVisibility.Never };
        }
        public BarItems Items => manager.Items;
        public BarManager Manager => manager;
        public RibbonPageCollection Pages { get; }
        public RibbonPageCategoryCollection PageCategories { get; }
        public RibbonPageCollection TotalPageCategory => Pages;
        public BarItemLinkCollection QuickToolbarItemLinks { get; }
        public BarItemLinkCollection PageHeaderItemLinks { get; }
        public BarItemLinkCollection CaptionBarItemLinks { get; }
        public RepositoryItemCollection RepositoryItems => manager.RepositoryItems;
        public BarButtonItem ExpandCollapseItem { get; }
        public BarEditItem SearchEditItem { get; }
        public RibbonStatusBar StatusBar { get; set; }
        public object ApplicationButtonDropDownControl { get; set; }
        public string ApplicationButtonText { get; set; }
        public string ApplicationCaption { get; set; }
        public string ApplicationDocumentCaption { get; set; }
        public Image ApplicationIcon { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public RibbonControlStyle RibbonStyle { get; set; }
        public RibbonControlColorScheme ColorScheme { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public CommandLayout CommandLayout { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; } = true;
        public bool ShowQatLocationSelector { get; set; } = true;
        public DefaultBoolean ShowPageHeadersInFormCaption { get; set; }
        public bool ShowSearchItem { get; set; }
        public DefaultBoolean ShowDisplayOptionsMenuButton { get; set; }
        public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;
        public bool AllowCustomization { get; set; }
        public bool AllowMinimizeRibbon { get; set; } = true;
        public bool AllowKeyTips { get; set; } = true;
        public bool AutoHideEmptyItems { get; set; }
        public bool AutoSizeItems { get; set; }
        public int MaxItemId { get => manager.MaxItemId; set => manager.MaxItemId = value; }
        public int OptionsMenuMinWidth { get; set; }
        public BarShortcut SearchItemShortcut { get; set; }
        public object Images { get => manager.Images; set => manager.Images = value; }
        public object LargeImages { get => manager.LargeImages; set => manager.LargeImages = value; }
        public BarAndDockingController Controller { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public RibbonEmptyAreaImageOptions EmptyAreaImageOptions { get; } = new RibbonEmptyAreaImageOptions();
        public RibbonOptionsTouch OptionsTouch { get; } = new RibbonOptionsTouch();
        public object MdiMergeStyle { get; set; }
        /// <summary>
        /// Setting Minimized only resizes the control to 28 or 110 pixels, and reading it only
        /// checks the tab control's height. In DevExpress, minimizing collapses the ribbon to its
        /// page headers.
        /// </summary>
        public bool Minimized { get => tabs.Height < 40; set { Height = value ? 28 : 110; } }
        public RibbonControl MergedRibbon { get; private set; }
        public string AutoSaveLayoutToXmlPath { get; set; }
        public RibbonQuickToolbar Toolbar => toolbar ?? (toolbar = new RibbonQuickToolbar(QuickToolbarItemLinks) { Find = n => Items.FirstOrDefault(i => (i.Name ?? i.Caption ?? "") == n) });
        RibbonQuickToolbar toolbar;
        /// <summary>
        /// Does nothing in this stub. DevExpress records the current layout as the ribbon's default
        /// one.
        /// </summary>
        public void SetCurrentLayoutAsDefault() { }
        /// <summary>Saves which pages, groups and items are visible.</summary>
        public void SaveLayoutToXml(string path) => LayoutStore.SaveFile(path, "Ribbon", AllPages().Select(p => new System.Xml.Linq.XElement("Page", new System.Xml.Linq.XAttribute("Name", p.Name ?? p.Text ?? ""), new System.Xml.Linq.XAttribute("Visible", p.Visible))).Concat(Items.Select(i => new System.Xml.Linq.XElement("Item", new System.Xml.Linq.XAttribute("Name", i.Name ?? ""), new System.Xml.Linq.XAttribute("Visibility", i.Visibility)))));
        public void RestoreLayoutFromXml(string path) { foreach (var e in LayoutStore.LoadFile(path)) { var n = LayoutStore.Attr(e, "Name"); if (e.Name == "Page") { var p = AllPages().FirstOrDefault(x => (x.Name ?? x.Text) == n); if (p != null) p.Visible = LayoutStore.BoolAttr(e, "Visible", p.Visible); } else { var i = Items[n]; if (i != null && Enum.TryParse<BarItemVisibility>(LayoutStore.Attr(e, "Visibility"), out var v)) i.Visibility = v; } } }
        public event ItemClickEventHandler ItemClick;
        /// <summary>
        /// ApplicationButtonClick is never raised in this stub. DevExpress raises it when the
        /// application button is clicked.
        /// </summary>
        public event EventHandler SelectedPageChanged, Merge, UnMerge, ApplicationButtonClick;
        /// <summary>
        /// Never raised in this stub, so a handler cannot cancel a page switch. DevExpress raises
        /// it before the selected page changes.
        /// </summary>
        public event RibbonPageChangingEventHandler SelectedPageChanging;
        internal void RaiseItemClick(ItemClickEventArgs a) => ItemClick?.Invoke(this, a);
        public RibbonPage SelectedPage
        {
            get => tabs.SelectedTab?.Tag as RibbonPage;
            set { var t = tabs.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == value); if (t != null) tabs.SelectedTab = t; }
        }
        public void BeginInit() => init++;
        public void EndInit() { if (--init <= 0) { init = 0; Build(); } }
        public void BeginUpdate() => init++;
        public void EndUpdate() => EndInit();
        public void ForceInitialize() => Build();
        public void MergeRibbon(RibbonControl other) { MergedRibbon = other; Build(); Merge?.Invoke(this, EventArgs.Empty); }
        public void UnMergeRibbon() { MergedRibbon = null; Build(); UnMerge?.Invoke(this, EventArgs.Empty); }
        /// <summary>
        /// Ignores the point in this stub and returns only the selected page, with no group or
        /// item. DevExpress works out the page, group and item under the point.
        /// </summary>
        public RibbonHitInfo CalcHitInfo(Point p) => new RibbonHitInfo { Page = SelectedPage };
        /// <summary>
        /// This method and the next do nothing in this stub. DevExpress opens and closes the
        /// application button's menu or backstage view.
        /// </summary>
        public void ShowApplicationButtonContentControl() { }
        public void HideApplicationButtonContentControl() { }
        void IBarLinksHolder.LinksChanged() => Changed();
        internal void Changed() { if (init == 0 && IsHandleCreated) Build(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Build(); }
        IEnumerable<RibbonPage> AllPages() => Pages.Concat(PageCategories.Where(c => c.Visible).SelectMany(c => c.Pages.Cast<RibbonPage>())).Concat(MergedRibbon?.AllPages() ?? Enumerable.Empty<RibbonPage>());
        /// <summary>Makes a tab for each visible page, holding a strip of its groups' items.</summary>
        internal void Build()
        {
            if (init > 0) return;
            building = true;
            try
            {
                var selected = SelectedPage;
                foreach (BarItem i in Items) i.Ribbon = this;
                tabs.SuspendLayout();
                foreach (TabPage t in tabs.TabPages.Cast<TabPage>().ToList()) { tabs.TabPages.Remove(t); t.Dispose(); }
                foreach (var p in AllPages().Where(p => p.Visible))
                {
                    var tab = new TabPage(p.Text) { Tag = p };
                    var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(32, 32), AutoSize = false, LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow };
                    foreach (var g in p.Groups.Where(g => g.Visible))
                    {
                        if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                        foreach (var l in g.ItemLinks) l.Item.Ribbon = this;
                        BarLinksHolder.Fill(strip.Items, g.ItemLinks, false, true);
                    }
                    tab.Controls.Add(strip);
                    tabs.TabPages.Add(tab);
                }
                foreach (var i in quick.Items.Cast<ToolStripItem>().ToList()) i.Dispose();
                quick.Items.Clear();
                BarLinksHolder.Fill(quick.Items, QuickToolbarItemLinks.Concat(PageHeaderItemLinks), false);
                // Only Hidden has an effect here, and the quick toolbar stays docked at the top
                // for every other location. DevExpress places it above or below the ribbon as
                // ToolbarLocation says.
                quick.Visible = quick.Items.Count > 0 && ToolbarLocation != RibbonQuickAccessToolbarLocation.Hidden;
                if (selected != null) SelectedPage = selected;
                tabs.ResumeLayout();
            }
            finally { building = false; }
        }
    }
    public delegate void RibbonPageChangingEventHandler(object sender, RibbonPageChangingEventArgs e);
    /// <summary>The quick access toolbar: its links; its layout saved as the names of the linked items.</summary>
    public partial class RibbonQuickToolbar
    {
        internal RibbonQuickToolbar(BarItemLinkCollection links) { ItemLinks = links; }
        public bool ShowCustomizeItem { get; set; } = true;
        public BarItemLinkCollection ItemLinks { get; }
        System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> Entries() => ItemLinks.Select(l => new System.Xml.Linq.XElement("Link", new System.Xml.Linq.XAttribute("Item", l.Item.Name ?? l.Item.Caption ?? ""), new System.Xml.Linq.XAttribute("BeginGroup", l.BeginGroup)));
        public void SaveLayoutToStream(System.IO.Stream s) => LayoutStore.Save(s, "QuickToolbar", Entries());
        public void SaveLayoutToRegistry(string path) => LayoutStore.SaveRegistry(path, "QuickToolbar", Entries());
        internal Func<string, BarItem> Find;
        /// <summary>Links again the items a saved layout names, in its order; a layout that does not read leaves the toolbar as it is.</summary>
        public void RestoreLayoutFromStream(System.IO.Stream s) { var saved = LayoutStore.Load(s).ToList(); if (saved.Count == 0) return; ItemLinks.Clear(); foreach (var e in saved) { var i = Find?.Invoke(LayoutStore.Attr(e, "Item")); if (i != null) ItemLinks.Add(i, LayoutStore.BoolAttr(e, "BeginGroup", false)); } }
    }
    internal class RibbonBarManager : BarManager { }

    /// <summary>The status bar under a ribbon form: a StatusStrip of its item links.</summary>
    public partial class RibbonStatusBar : Control, IBarLinksHolder
    {
        readonly StatusStrip strip = new StatusStrip { Dock = DockStyle.Fill, SizingGrip = false };
        public RibbonStatusBar() { Dock = DockStyle.Bottom; Height = 24; Controls.Add(strip); ItemLinks = new BarItemLinkCollection(this); }
        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public bool ShowSizeGrip { get => strip.SizingGrip; set => strip.SizingGrip = value; }
        void IBarLinksHolder.LinksChanged() { foreach (var i in strip.Items.Cast<ToolStripItem>().ToList()) i.Dispose(); strip.Items.Clear(); BarLinksHolder.Fill(strip.Items, ItemLinks, false); }
    }
    /// <summary>A form with a ribbon.</summary>
    public partial class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public DefaultBoolean AllowMdiBar { get; set; }
        public bool AutoHideRibbon { get; set; }
        public RibbonVisibility RibbonVisibility { get; set; }
    }
    public enum RibbonVisibility { Auto, Visible, Hidden }
    /// <summary>The application menu: a popup menu of links.</summary>
    public partial class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu() { }
        public ApplicationMenu(IContainer c) : base(c) { }
        public bool ShowRightPane { get; set; }
        public int RightPaneWidth { get; set; }
        public PopupControlContainer RightPaneControlContainer { get; set; }
        public PopupControlContainer BottomPaneControlContainer { get; set; }
    }
    public partial class PopupControlContainer : Panel { public RibbonControl Ribbon { get; set; } public BarManager Manager { get; set; } public bool ShowCloseButton { get; set; } public bool ShowSizeGrip { get; set; } public void ShowPopup(Point p) { } public void HidePopup() { } }
    public partial class BackstageViewControl : Control { public RibbonControl Ribbon { get; set; } public List<BackstageViewItemBase> Items { get; } = new List<BackstageViewItemBase>(); public BackstageViewItemBase SelectedTab { get; set; } public Control OwnerControl { get; set; } }
    public partial class BackstageViewItemBase : Component { public string Caption { get; set; } public string Name { get; set; } public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions(); public event EventHandler ItemClick; }
    public partial class BackstageViewTabItem : BackstageViewItemBase { public BackstageViewClientControl ContentControl { get; set; } public bool Selected { get; set; } }
    public partial class BackstageViewButtonItem : BackstageViewItemBase { }
    public partial class BackstageViewClientControl : Panel { }
    public partial class GalleryItem { public GalleryItem() { } public GalleryItem(Image image, string caption, string description) { Image = image; Caption = caption; Description = description; } public string Caption { get; set; } public string Description { get; set; } public Image Image { get; set; } public object Value { get; set; } public object Tag { get; set; } public bool Checked { get; set; } public GalleryItemImageOptions ImageOptions { get; } = new GalleryItemImageOptions(); }
    public partial class GalleryItemImageOptions { public Image Image { get; set; } public Utils.Svg.SvgImage SvgImage { get; set; } }
    public partial class GalleryItemGroup { public string Caption { get; set; } public List<GalleryItem> Items { get; } = new List<GalleryItem>(); }
    public partial class RibbonGalleryBarItem : BarItem { public GalleryControlGallery Gallery { get; } = new GalleryControlGallery(); }
    public partial class GalleryControlGallery { public List<GalleryItemGroup> Groups { get; } = new List<GalleryItemGroup>(); public int ColumnCount { get; set; } public int RowCount { get; set; } public Size ImageSize { get; set; } public bool ShowItemText { get; set; } public event EventHandler<GalleryItemClickEventArgs> ItemClick; }
    public partial class GalleryItemClickEventArgs : EventArgs { public GalleryItem Item { get; set; } }
    public partial class SkinRibbonGalleryBarItem : RibbonGalleryBarItem { }
}
