// Stand-in for DevExpress.XtraBars (WinForms): bar items shown as ToolStrip/MenuStrip/ContextMenuStrip items,
// ItemClick raised on click. Own code written from the callers.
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
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemEventFireMode { Default, Immediate, Postponed }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags] public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarStaticItemSize { None, Content, Spring }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum CheckBoxVisibility { None, BeforeText, AfterText }
    public enum MenuDrawMode { Default, SmallImagesText, LargeImagesText, LargeImagesTextDescription }
    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8 }
    public enum ShowTabsInTitleBar { Default, True, False }
    public enum BarMenuMerge { Add, MergeItems, Remove, Replace }

    public partial class ImageUri { public string Uri { get; set; } }
    public partial class BarItemImageOptions : BaseImageOptions { public ImageUri ImageUri { get; } = new ImageUri(); public Image LargeImage { get; set; } public int LargeImageIndex { get; set; } = -1; public DefaultBoolean AllowGlyphSkinning { get; set; } public Image DisabledImage { get; set; } public Image DisabledLargeImage { get; set; } }
    public partial class BarItemAppearance { public AppearanceObject Normal { get; } = new AppearanceObject(); public AppearanceObject Hovered { get; } = new AppearanceObject(); public AppearanceObject Pressed { get; } = new AppearanceObject(); public AppearanceObject Disabled { get; } = new AppearanceObject(); }
    public partial class BarShortcut
    {
        public BarShortcut() { }
        public BarShortcut(Keys key) { Key = key; }
        public BarShortcut(Keys key, Keys second) { Key = key; SecondKey = second; }
        public BarShortcut(Shortcut s) { Key = (Keys)s; }
        public Keys Key { get; }
        public Keys SecondKey { get; }
        public bool IsExist => Key != Keys.None;
        public static BarShortcut Empty { get; } = new BarShortcut();
        public override string ToString() => Key == Keys.None ? "" : new KeysConverter().ConvertToString(Key);
    }
    public partial class BarManagerCategory
    {
        public BarManagerCategory() { }
        public BarManagerCategory(string name) { Name = name; }
        public BarManagerCategory(string name, Guid guid) { Name = name; Guid = guid; }
        public string Name { get; set; }
        public string Caption { get; set; }
        public Guid Guid { get; set; }
        public bool Visible { get; set; } = true;
    }
    public partial class BarManagerCategoryCollection : List<BarManagerCategory>
    {
        public void AddRange(BarManagerCategory[] c) => base.AddRange(c);
        public BarManagerCategory this[string name] => this.FirstOrDefault(c => c.Name == name);
        public int IndexOf(string name) => FindIndex(c => c.Name == name);
    }

    public partial class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
    public partial class ItemCancelEventArgs : CancelEventArgs { public ItemCancelEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; } public BarItem Item { get; } public BarItemLink Link { get; } }
    public delegate void ItemCancelEventHandler(object sender, ItemCancelEventArgs e);
    public partial class ListItemClickEventArgs : EventArgs { public ListItemClickEventArgs(BarListItem item, int index) { Item = item; Index = index; } public BarListItem Item { get; } public int Index { get; } }
    public delegate void ListItemClickEventHandler(object sender, ListItemClickEventArgs e);

    /// <summary>A command of a bar, menu or ribbon; every place it is shown gets its own ToolStripItem.</summary>
    public partial class BarItem : Component
    {
        string caption = "";
        bool enabled = true;
        BarItemVisibility visibility;
        internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();
        public BarItem() { ImageOptions.Changed += (s, e) => Update(); }
        public BarManager Manager { get; set; }
        public RibbonControl Ribbon { get; internal set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Caption { get => caption; set { caption = value ?? ""; Update(); } }
        public string Description { get; set; }
        public string Hint { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public bool Enabled { get => enabled; set { enabled = value; Update(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; Update(); } }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public Image Glyph { get => ImageOptions.Image; set { ImageOptions.Image = value; Update(); } }
        public Image LargeGlyph { get => ImageOptions.LargeImage; set { ImageOptions.LargeImage = value; Update(); } }
        public int ImageIndex { get => ImageOptions.ImageIndex; set => ImageOptions.ImageIndex = value; }
        public int LargeImageIndex { get => ImageOptions.LargeImageIndex; set => ImageOptions.LargeImageIndex = value; }
        public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;
        public DefaultBoolean ShowItemShortcut { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public Guid CategoryGuid { get; set; }
        public BarManagerCategory Category { get; set; }
        public bool CausesValidation { get; set; }
        public BarItemAppearance ItemAppearance { get; } = new BarItemAppearance();
        public BarItemAppearance ItemInMenuAppearance { get; } = new BarItemAppearance();
        public AppearanceObject Appearance => ItemAppearance.Normal;
        public DefaultBoolean AllowHtmlText { get; set; }
        public DefaultBoolean AutoFillWidthInMenu { get; set; }
        public int Width { get; set; }
        public int SmallWithTextWidth { get; set; }
        public int SmallWithoutTextWidth { get; set; }
        public int MergeOrder { get; set; }
        public BarMenuMerge MergeType { get; set; }
        public bool AllowRightClickInMenu { get; set; } = true;
        public BarItemEventFireMode ItemClickFireMode { get; set; }
        public bool CloseSubMenuOnClick { get; set; } = true;
        public List<BarItemLink> Links { get; } = new List<BarItemLink>();
        public bool IsLoading => false;
        public event ItemClickEventHandler ItemClick, ItemDoubleClick, ItemPress;
        public event EventHandler HyperlinkClick;
        /// <summary>Raises ItemClick on the item, then on its manager and ribbon.</summary>
        public void PerformClick() => PerformClick(Links.FirstOrDefault());
        public void PerformClick(BarItemLink link)
        {
            if (!enabled) return;
            var a = new ItemClickEventArgs(this, link);
            OnClick(a);
            ItemPress?.Invoke(this, a);
            ItemClick?.Invoke(this, a);
            Manager?.RaiseItemClick(a);
            Ribbon?.RaiseItemClick(a);
        }
        protected virtual void OnClick(ItemClickEventArgs a) { }
        internal void RaiseDoubleClick() => ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(this, Links.FirstOrDefault()));
        public void Reset() { }
        public void ResetSuperTip() => SuperTip = null;
        public void Refresh() => Update();
        /// <summary>Makes the ToolStripItem that shows the item (in a menu or on a strip).</summary>
        internal virtual ToolStripItem CreateView(BarItemLink link, bool inMenu, bool large)
        {
            ToolStripItem t = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            if (large) { t.TextImageRelation = TextImageRelation.ImageAboveText; t.ImageScaling = ToolStripItemImageScaling.None; }
            t.Click += (s, e) => PerformClick(link);
            return t;
        }
        internal ToolStripItem View(BarItemLink link, bool inMenu, bool large = false)
        {
            var t = CreateView(link, inMenu, large);
            t.Tag = link;
            Views.Add(t);
            t.Disposed += (s, e) => Views.Remove(t);
            UpdateView(t, link);
            return t;
        }
        internal void Update() { foreach (var v in Views.ToArray()) UpdateView(v, v.Tag as BarItemLink); }
        protected virtual void UpdateView(ToolStripItem t, BarItemLink link)
        {
            var large = t.TextImageRelation == TextImageRelation.ImageAboveText;
            t.Text = link?.UserCaption ?? caption;
            t.Enabled = enabled;
            t.Visible = visibility != BarItemVisibility.Never && visibility != BarItemVisibility.OnlyInCustomizing && (link?.Visible ?? true);
            t.Image = large ? ImageOptions.LargeImage ?? ImageOptions.Image : ImageOptions.Image;
            // Only an index into the manager's Images gives a picture, and only when Images is an
            // ImageCollection; LargeImageIndex and the manager's LargeImages never pick an image
            // here, so a large view without LargeImage falls back to the small image, whereas
            // DevExpress takes large glyphs from LargeImages.
            if (t.Image == null && ImageOptions.ImageIndex >= 0 && Manager?.Images is ImageCollection ic && ImageOptions.ImageIndex < ic.Count) t.Image = ic[ImageOptions.ImageIndex];
            // An item with neither picture nor caption shows its Name in this stub rather than an
            // empty box; DevExpress does not draw the component name.
            if (t.Image == null && t.Text.Length == 0) t.Text = Name ?? "";
            t.ToolTipText = SuperTip?.ToString() ?? Hint;
            // WinForms rejects some keys as menu shortcut keys, a plain letter for one, with
            // InvalidEnumArgumentException; the menu then shows no shortcut text, unlike
            // DevExpress, though the manager's key handler still fires the item.
            if (t is ToolStripMenuItem m && ItemShortcut.IsExist) { try { m.ShortcutKeys = ItemShortcut.Key; } catch (InvalidEnumArgumentException) { } }
        }
    }

    public partial class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageIndex = imageIndex; }
        public BarButtonStyle ButtonStyle { get; set; }
        public bool ActAsDropDown { get; set; }
        public bool AllowAllUp { get; set; }
        public int GroupIndex { get; set; }
        public object DropDownControl { get; set; }
        public bool DropDownEnabled { get; set; } = true;
        bool down;
        public bool Down { get => down; set { if (down == value) return; down = value; Update(); DownChanged?.Invoke(this, new ItemClickEventArgs(this, null)); } }
        public event ItemClickEventHandler DownChanged;
        /// <summary>
        /// With AllowAllUp false and a non-zero GroupIndex, a down button stays down when clicked
        /// (Down true gives true || true). Other check buttons sharing that GroupIndex are not
        /// released here, whereas DevExpress keeps at most one button of a group down.
        /// </summary>
        protected override void OnClick(ItemClickEventArgs a) { if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) Down = !Down || !AllowAllUp && GroupIndex != 0; }
        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, bool large)
        {
            // Only a PopupMenu as DropDownControl gives a drop-down view; any other control, such
            // as a popup control container, leaves a plain button here, while DevExpress shows it
            // as the drop-down.
            if (ButtonStyle == BarButtonStyle.DropDown && DropDownControl is PopupMenu pm)
            {
                ToolStripDropDownItem d = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)(ActAsDropDown ? new ToolStripDropDownButton() : (ToolStripDropDownItem)new ToolStripSplitButton());
                d.DropDownItems.Add(new ToolStripSeparator());
                // Opening raises the menu's Popup but not its BeforePopup, so a handler that
                // cancels there has no effect on this drop-down, unlike DevExpress and unlike
                // PopupMenu.ShowPopup below.
                d.DropDownOpening += (s, e) => { pm.RaisePopup(); d.DropDownItems.Clear(); BarLinksHolder.Fill(d.DropDownItems, pm.ItemLinks, true); };
                if (d is ToolStripSplitButton sb) sb.ButtonClick += (s, e) => PerformClick(link);
                if (large) d.TextImageRelation = TextImageRelation.ImageAboveText;
                return d;
            }
            return base.CreateView(link, inMenu, large);
        }
        protected override void UpdateView(ToolStripItem t, BarItemLink link) { base.UpdateView(t, link); if (t is ToolStripButton b) b.Checked = down; else if (t is ToolStripMenuItem m && ButtonStyle == BarButtonStyle.Check) m.Checked = down; }
    }
    public partial class BarLargeButtonItem : BarButtonItem { }
    public partial class BarCheckItem : BarItem
    {
        bool check;
        public BarCheckItem() { }
        public BarCheckItem(BarManager manager, bool check) { Manager = manager; this.check = check; manager?.Items.Add(this); }
        public BarCheckItem(BarManager manager) : this(manager, false) { }
        public bool Checked { get => check; set { if (check == value) return; check = value; Update(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, Links.FirstOrDefault())); } }
        public CheckState CheckState { get => check ? CheckState.Checked : CheckState.Unchecked; set => Checked = value == CheckState.Checked; }
        public CheckBoxVisibility CheckBoxVisibility { get; set; }
        public CheckBoxVisibility CheckBoxVisibilityInMenu { get; set; }
        public XtraEditors.Controls.BorderStyles Border { get; set; }
        public int GroupIndex { get; set; }
        public bool AllowAllUp { get; set; } = true;
        public event ItemClickEventHandler CheckedChanged;
        /// <summary>
        /// Every click toggles the check; GroupIndex and AllowAllUp are not consulted, so check
        /// items sharing a group don't uncheck each other as they do in DevExpress.
        /// </summary>
        protected override void OnClick(ItemClickEventArgs a) => Checked = !Checked;
        protected override void UpdateView(ToolStripItem t, BarItemLink link) { base.UpdateView(t, link); if (t is ToolStripButton b) b.Checked = check; else if (t is ToolStripMenuItem m) m.Checked = check; }
    }
    public partial class BarToggleSwitchItem : BarCheckItem { public bool BindableChecked { get => Checked; set => Checked = value; } public string ShortcutKeyDisplayString { get; set; } }
    public partial class BarStaticItem : BarItem
    {
        public BarStaticItemSize AutoSize { get; set; } = BarStaticItemSize.Content;
        public StringAlignment TextAlignment { get; set; }
        public bool ShowImageInToolbar { get; set; } = true;
        public int LeftIndent { get; set; }
        public int RightIndent { get; set; }
        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, bool large)
        {
            // TextAlignment, LeftIndent and RightIndent are not applied, so text is always
            // middle-left, unlike DevExpress, which applies them. Spring is the one size mode
            // used, and WinForms honours it only on a StatusStrip. The same status label is made
            // in menus too.
            var l = new ToolStripStatusLabel { Spring = AutoSize == BarStaticItemSize.Spring, TextAlign = ContentAlignment.MiddleLeft };
            l.Click += (s, e) => PerformClick(link);
            return l;
        }
    }
    public partial class BarHeaderItem : BarStaticItem
    {
        public DefaultBoolean MultiColumn { get; set; }
        public OptionsMultiColumn OptionsMultiColumn { get; } = new OptionsMultiColumn();
        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, bool large) => new ToolStripLabel { Font = new Font(Control.DefaultFont, FontStyle.Bold) };
    }
    public partial class OptionsMultiColumn { public int ColumnCount { get; set; } public DefaultBoolean ShowItemText { get; set; } public DefaultBoolean LargeImages { get; set; } public DefaultBoolean UseMaxItemWidth { get; set; } }

    /// <summary>An item with an editor (its Edit settings) on the bar; EditValue kept in step with the editor.</summary>
    public partial class BarEditItem : BarItem
    {
        public BarEditItem() { }
        public BarEditItem(BarManager manager) { Manager = manager; manager?.Items.Add(this); }
        public BarEditItem(BarManager manager, RepositoryItem edit) : this(manager) { Edit = edit; }
        object editValue;
        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;
        public int EditHeight { get; set; }
        public object EditValue { get => editValue; set { if (Equals(editValue, value)) return; editValue = value; foreach (var v in Views) if (v is ToolStripControlHost h && h.Control is BaseEdit be && !Equals(be.EditValue, value)) be.EditValue = value; EditValueChanged?.Invoke(this, EventArgs.Empty); } }
        public bool AutoFillWidth { get; set; }
        public Utils.HorzAlignment CaptionAlignment { get; set; }
        /// <summary>
        /// ShowingEditor, ShownEditor and HiddenEditor are never raised in this stub, since the
        /// editor sits in the strip from the start; DevExpress raises them as the in-place editor
        /// opens and closes.
        /// </summary>
        public event EventHandler EditValueChanged, ShownEditor;
        public event ItemClickEventHandler HiddenEditor;
        public event ItemCancelEventHandler ShowingEditor;
        public bool UseEditorPadding { get; set; } = true;
        public BaseEdit ActiveEditor => Views.OfType<ToolStripControlHost>().Select(h => h.Control).OfType<BaseEdit>().FirstOrDefault();
        /// <summary>
        /// Does nothing here; in DevExpress it closes the active in-place editor.
        /// </summary>
        public void HideEditor() { }
        public void ShowEditor() => ActiveEditor?.Focus();
        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, bool large)
        {
            var ed = Edit != null ? Edit.CreateEditor() : new TextEdit();
            if (Edit != null) ed.UseProperties(Edit);
            ed.Width = EditWidth; ed.LoadValue(editValue);
            ed.EditValueChanged += (s, e) => EditValue = ed.EditValue;
            // The caption is not drawn beside the editor, since the caption term adds zero width
            // either way. The host is a fixed 22 pixels high, so EditHeight is unused. The caption
            // shows only as a tooltip when SuperTip and Hint are null, while DevExpress can draw
            // it next to the editor.
            var host = new ToolStripControlHost(ed) { AutoSize = false, Width = EditWidth + (string.IsNullOrEmpty(Caption) ? 0 : 0), Height = 22 };
            host.Tag = link;
            return host;
        }
        protected override void UpdateView(ToolStripItem t, BarItemLink link) { t.Enabled = Enabled; t.Visible = Visibility != BarItemVisibility.Never; t.ToolTipText = SuperTip?.ToString() ?? Hint ?? Caption; }
    }
    public enum BarEditItemCaptionAlignment { Default, Left, Top, Right }

    /// <summary>A sub menu: its links shown in a drop-down.</summary>
    public partial class BarCustomContainerItem : BarItem, IBarLinksHolder
    {
        public BarCustomContainerItem() { ItemLinks = new BarItemLinkCollection(this); }
        public BarCustomContainerItem(BarManager manager, string caption) : this() { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarItemLinkCollection ItemLinks { get; }
        public LinkPersistInfoCollection LinksPersistInfo => ItemLinks.PersistInfo;
        public MenuDrawMode MenuDrawMode { get; set; }
        public DefaultBoolean AllowDrawArrow { get; set; }
        public DefaultBoolean ShowNavigationHeader { get; set; }
        public event EventHandler Popup, CloseUp, GetItemData;
        public void AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public void ClearLinks() => ItemLinks.Clear();
        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);
        public BarItemLink InsertItem(BarItemLink before, BarItem item) => ItemLinks.Insert(before, item);
        void IBarLinksHolder.LinksChanged() { }
        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, bool large)
        {
            ToolStripDropDownItem d = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            if (large) { d.TextImageRelation = TextImageRelation.ImageAboveText; d.ImageScaling = ToolStripItemImageScaling.None; }
            d.DropDownItems.Add(new ToolStripSeparator());
            d.DropDownOpening += (s, e) => { GetItemData?.Invoke(this, EventArgs.Empty); Popup?.Invoke(this, EventArgs.Empty); d.DropDownItems.Clear(); BarLinksHolder.Fill(d.DropDownItems, ItemLinks, true); if (d.DropDownItems.Count == 0) d.DropDownItems.Add(new ToolStripMenuItem("(empty)") { Enabled = false }); };
            d.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            return d;
        }
    }
    public partial class BarSubItem : BarCustomContainerItem { public BarSubItem() { } public BarSubItem(BarManager manager, string caption) : base(manager, caption) { } }
    public partial class BarLinkContainerItem : BarSubItem { }
    public partial class BarLinkContainerExItem : BarLinkContainerItem { }
    public partial class BarButtonGroup : BarSubItem { }
    public partial class BarMdiChildrenListItem : BarSubItem { }
    public partial class BarDockingMenuItem : BarSubItem { }
    public partial class BarToolbarsListItem : BarSubItem { }
    public partial class BarWorkspaceMenuItem : BarSubItem { public WorkspaceManager WorkspaceManager { get; set; } }
    public partial class SkinDropDownButtonItem : BarSubItem { public SkinDropDownButtonItem() { } public SkinDropDownButtonItem(BarManager m) { Manager = m; } }
    public partial class SkinBarSubItem : BarSubItem { }
    public partial class SkinPaletteDropDownButtonItem : BarSubItem { }
    /// <summary>A list of strings in a sub menu; ListItemClick raised with the index.</summary>
    public partial class BarListItem : BarSubItem
    {
        public StringCollection2 Strings { get; } = new StringCollection2();
        public int DataIndex { get; set; } = -1;
        public int ItemIndex { get => DataIndex; set => DataIndex = value; }
        public bool ShowChecks { get; set; }
        public bool ShowNumbers { get; set; }
        public event ListItemClickEventHandler ListItemClick;
        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, bool large)
        {
            var d = (ToolStripDropDownItem)base.CreateView(link, inMenu, large);
            d.DropDownOpening += (s, e) =>
            {
                d.DropDownItems.Clear();
                // ShowNumbers is not applied, so strings appear without the numbers DevExpress
                // puts before them. This handler runs after the base one and replaces whatever
                // ItemLinks that one filled with one entry per string.
                for (int i = 0; i < Strings.Count; i++) { var idx = i; var m = new ToolStripMenuItem(Strings[i]) { Checked = ShowChecks && i == DataIndex }; m.Click += (o, a) => { DataIndex = idx; ListItemClick?.Invoke(this, new ListItemClickEventArgs(this, idx)); }; d.DropDownItems.Add(m); }
            };
            return d;
        }
    }
    public partial class StringCollection2 : List<string> { public void AddRange(object[] s) { foreach (var x in s) Add(Convert.ToString(x)); } }

    /// <summary>A place of an item in a bar, menu or ribbon group.</summary>
    public partial class BarItemLink
    {
        internal BarItemLink(BarItem item, IBarLinksHolder holder) { Item = item; Holder = holder; }
        public BarItem Item { get; }
        public BarItem OwnerItem => Holder as BarItem ?? Item;
        internal IBarLinksHolder Holder { get; }
        public object LinkedObject => Holder;
        internal bool beginGroup;
        bool visible = true;
        public bool BeginGroup { get => beginGroup; set { beginGroup = value; Holder?.LinksChanged(); } }
        public bool Visible { get => visible; set { visible = value; Item.Update(); } }
        public string UserCaption { get; set; }
        public string Caption => UserCaption ?? Item.Caption;
        public int Width { get; set; }
        public BarLinkUserDefines UserDefine { get; set; }
        public BarItemPaintStyle UserPaintStyle { get; set; }
        public RibbonItemStyles UserRibbonStyle { get; set; }
        public string KeyTip { get; set; }
        public object Data { get; set; }
        public Bar Bar => Holder as Bar;
        public bool Enabled => Item.Enabled;
        /// <summary>The screen rectangle of the item as shown (empty when not shown).</summary>
        public Rectangle ScreenBounds
        {
            get
            {
                var v = Item.Views.FirstOrDefault(x => x.Tag == this && x.Owner != null && x.Owner.IsHandleCreated) ?? Item.Views.FirstOrDefault(x => x.Owner != null && x.Owner.IsHandleCreated);
                return v == null ? Rectangle.Empty : v.Owner.RectangleToScreen(v.Bounds);
            }
        }
        public Rectangle Bounds => Item.Views.FirstOrDefault(x => x.Tag == this)?.Bounds ?? Rectangle.Empty;
        /// <summary>
        /// Does nothing in this stub; DevExpress moves the keyboard focus to the link.
        /// </summary>
        public void Focus() { }
        public void ShowPopup() { (Item.Views.FirstOrDefault(x => x.Tag == this) as ToolStripDropDownItem)?.ShowDropDown(); }
    }
    public partial class BarEditItemLink : BarItemLink { internal BarEditItemLink(BarItem i, IBarLinksHolder h) : base(i, h) { } public void PostEditor() { (Item as BarEditItem)?.ActiveEditor?.DoValidate(); } public void HideEditor() { } public void ShowEditor() => (Item as BarEditItem)?.ShowEditor(); }
    public partial class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) : this(item) { BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, bool beginGroup, int width) : this(item, beginGroup) { Width = width; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool a, bool b, int width) : this(item, beginGroup) { Caption = caption; Width = width; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup) : this(item, beginGroup) { Caption = caption; }
        /// <summary>
        /// The paint style argument is dropped, so the link keeps the item's paint style;
        /// DevExpress stores it as the link's own.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, bool beginGroup, BarItemPaintStyle ps) : this(item, beginGroup) { }
        public LinkPersistInfo(BarItem item, bool beginGroup, bool a, bool b, int width) : this(item, beginGroup) { Width = width; }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
        public string Caption { get; }
        public int Width { get; }
    }
    public partial class LinkPersistInfoCollection
    {
        readonly BarItemLinkCollection links;
        internal LinkPersistInfoCollection(BarItemLinkCollection l) { links = l; }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) { var l = links.Add(i.Item, i.BeginGroup); l.UserCaption = i.Caption; l.Width = i.Width; } }
        public void Add(LinkPersistInfo i) => AddRange(new[] { i });
        public void Clear() => links.Clear();
    }
    internal interface IBarLinksHolder { void LinksChanged(); }
    /// <summary>The links of a bar, menu, sub menu or ribbon group.</summary>
    public partial class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        readonly List<BarItemLink> list = new List<BarItemLink>();
        readonly IBarLinksHolder holder;
        internal BarItemLinkCollection(IBarLinksHolder holder) { this.holder = holder; PersistInfo = new LinkPersistInfoCollection(this); }
        internal LinkPersistInfoCollection PersistInfo { get; }
        public int Count => list.Count;
        public BarItemLink this[int i] => list[i];
        public BarItemLink Add(BarItem item) => Insert(list.Count, item, false);
        public BarItemLink Add(BarItem item, bool beginGroup) => Insert(list.Count, item, beginGroup);
        /// <summary>
        /// Key tips given to these overloads are dropped and KeyTip stays null, where DevExpress
        /// sets the link's KeyTip.
        /// </summary>
        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip) => Add(item, beginGroup);
        public BarItemLink Add(BarItem item, string keyTip) => Add(item);
        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip) => Add(item, beginGroup);
        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip, bool a) => Add(item, beginGroup);
        public void AddRange(BarItem[] items) { foreach (var i in items) Insert(list.Count, i, false); }
        public BarItemLink Insert(int index, BarItem item) => Insert(index, item, false);
        public BarItemLink Insert(BarItemLink before, BarItem item) => Insert(Math.Max(0, list.IndexOf(before)), item, false);
        BarItemLink Insert(int index, BarItem item, bool beginGroup)
        {
            var l = item is BarEditItem ? new BarEditItemLink(item, holder) : new BarItemLink(item, holder);
            list.Insert(Math.Min(index, list.Count), l);
            item.Links.Add(l);
            l.beginGroup = beginGroup;
            holder?.LinksChanged();
            return l;
        }
        public void Remove(BarItemLink l) { if (list.Remove(l)) { l.Item.Links.Remove(l); holder?.LinksChanged(); } }
        public void RemoveAt(int i) => Remove(list[i]);
        public void Remove(BarItem item) { foreach (var l in list.Where(x => x.Item == item).ToList()) Remove(l); }
        public void Clear() { foreach (var l in list) l.Item.Links.Remove(l); list.Clear(); holder?.LinksChanged(); }
        public bool Contains(BarItemLink l) => list.Contains(l);
        public int IndexOf(BarItemLink l) => list.IndexOf(l);
        public IEnumerator<BarItemLink> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
    internal static class BarLinksHolder
    {
        /// <summary>Adds a view of each visible link to the items, with separators for groups.</summary>
        public static void Fill(ToolStripItemCollection items, IEnumerable<BarItemLink> links, bool inMenu, bool large = false)
        {
            foreach (var l in links)
            {
                if (l.BeginGroup && items.Count > 0) items.Add(new ToolStripSeparator());
                var v = l.Item.View(l, inMenu, large && (l.Item.RibbonStyle & RibbonItemStyles.Large) != 0);
                if (!inMenu && l.Item.Alignment == BarItemLinkAlignment.Right) v.Alignment = ToolStripItemAlignment.Right;
                items.Add(v);
            }
        }
    }

    public partial class BarItems : CollectionBase, IEnumerable<BarItem>
    {
        readonly BarManager manager;
        internal BarItems(BarManager m) { manager = m; }
        public BarItem this[int i] => (BarItem)List[i];
        public BarItem this[string name] => InnerList.Cast<BarItem>().FirstOrDefault(i => i.Name == name);
        public int Add(BarItem i) => List.Contains(i) ? List.IndexOf(i) : List.Add(i);
        public void AddRange(BarItem[] items) { foreach (var i in items) if (i != null) Add(i); }
        public void Remove(BarItem i) => List.Remove(i);
        public bool Contains(BarItem i) => List.Contains(i);
        public BarItem FindById(int id) => InnerList.Cast<BarItem>().FirstOrDefault(i => i.Id == id);
        public new IEnumerator<BarItem> GetEnumerator() => InnerList.Cast<BarItem>().GetEnumerator();
        protected override void OnInsertComplete(int index, object value) { var i = (BarItem)value; if (i.Manager == null) i.Manager = manager; manager.OnItemAdded(i); }
    }

    public partial class OptionsBar { public bool AllowQuickCustomization { get; set; } = true; public bool DrawDragBorder { get; set; } = true; public bool UseWholeRow { get; set; } public bool MultiLine { get; set; } public bool DrawBorder { get; set; } = true; public bool AllowRename { get; set; } public bool DisableCustomization { get; set; } public bool DisableClose { get; set; } public bool RotateWhenVertical { get; set; } = true; public bool DrawSizeGrip { get; set; } public bool AllowCollapse { get; set; } public bool Hidden { get; set; } }
    /// <summary>A toolbar (or the main menu / status bar) of a BarManager, shown as a ToolStrip.</summary>
    public partial class Bar : Component, IBarLinksHolder
    {
        ToolStrip strip;
        bool visible = true;
        public Bar() { ItemLinks = new BarItemLinkCollection(this); }
        public Bar(BarManager manager) : this() { Manager = manager; manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }
        public BarManager Manager { get; set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public LinkPersistInfoCollection LinksPersistInfo => ItemLinks.PersistInfo;
        public bool Visible { get => visible; set { visible = value; if (strip != null) strip.Visible = value; } }
        public bool IsMainMenu => Manager?.MainMenu == this;
        public bool IsStatusBar => Manager?.StatusBar == this;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public object Tag { get; set; }
        public void AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public BarItemLink InsertItem(BarItemLink before, BarItem item) => ItemLinks.Insert(before, item);
        public void RemoveLink(BarItemLink l) => ItemLinks.Remove(l);
        public void ClearLinks() => ItemLinks.Clear();
        /// <summary>
        /// ApplyDockRowCol, BeginUpdate, EndUpdate and Reset do nothing here, so DockRow and
        /// DockCol never order the strips as they do in DevExpress.
        /// </summary>
        public void ApplyDockRowCol() { }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void Reset() { }
        void IBarLinksHolder.LinksChanged() { if (strip != null) Fill(); }
        internal ToolStrip Strip => strip;
        internal ToolStrip Build()
        {
            if (strip == null)
            {
                strip = IsMainMenu ? new MenuStrip() : IsStatusBar ? new StatusStrip() : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                strip.Visible = visible;
                // Left, Right and Bottom map to the matching WinForms dock and every other style
                // to Top, so a bar with DockStyle None is docked at the top rather than floating
                // at FloatLocation as in DevExpress.
                strip.Dock = DockStyle == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : DockStyle == BarDockStyle.Left ? System.Windows.Forms.DockStyle.Left : DockStyle == BarDockStyle.Right ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.Top;
            }
            Fill();
            return strip;
        }
        void Fill() { strip.SuspendLayout(); var old = strip.Items.Cast<ToolStripItem>().ToList(); strip.Items.Clear(); foreach (var o in old) o.Dispose(); BarLinksHolder.Fill(strip.Items, ItemLinks, IsMainMenu); strip.ResumeLayout(); }
    }
    public partial class Bars : List<Bar>
    {
        readonly BarManager manager;
        internal Bars(BarManager m) { manager = m; }
        public new void Add(Bar b) { if (Contains(b)) return; base.Add(b); b.Manager = manager; manager.OnBarAdded(b); }
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name);
    }

    /// <summary>The strip area on a side of the form where the bars stand.</summary>
    public partial class BarDockControl : Panel
    {
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; CausesValidation = false; }
        public BarManager Manager { get; set; }
        public BarDockControl(BarDockStyle style) : this() { }
    }
    public partial class StandaloneBarDockControl : BarDockControl { public bool IsVertical { get; set; } }
    public partial class BarAndDockingController : Component
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer c) { c?.Add(this); }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public BarPropertiesBar PropertiesBar { get; } = new BarPropertiesBar();
        public BarAppearances AppearancesBar { get; } = new BarAppearances();
        public BarAppearances AppearancesRibbon { get; } = new BarAppearances();
        public BarAppearances AppearancesDocking { get; } = new BarAppearances();
        public BarPropertiesBar PropertiesDocking { get; } = new BarPropertiesBar();
        public BarPropertiesBar PropertiesRibbon { get; } = new BarPropertiesBar();
        public static BarAndDockingController Default { get; } = new BarAndDockingController();
    }
    public partial class BarPropertiesBar { public bool AllowLinkLighting { get; set; } public DefaultBoolean ScaleIcons { get; set; } public Size DefaultGlyphSize { get; set; } public Size DefaultLargeGlyphSize { get; set; } public bool AllowHtmlText { get; set; } }
    public partial class BarAppearances { public AppearanceObject ItemsFont { get; } = new AppearanceObject(); public AppearanceObject Bar { get; } = new AppearanceObject(); public AppearanceObject Panel { get; } = new AppearanceObject(); public AppearanceObject PanelCaption { get; } = new AppearanceObject(); public AppearanceObject PageHeader { get; } = new AppearanceObject(); public AppearanceObject Item { get; } = new AppearanceObject(); public AppearanceObject SubMenu { get; } = new AppearanceObject(); }

    public partial class OptionsLayoutBar : OptionsLayoutBase { public bool AllowAddNewItems { get; set; } = true; public bool AllowRemoveOldItems { get; set; } public bool AddNewGroups { get; set; } }
    /// <summary>Holds the bars and items of a form; builds the strips when initialised.</summary>
    public partial class BarManager : Component, ISupportInitialize
    {
        Control form;
        int init;
        bool built;
        public BarManager() { Items = new BarItems(this); Bars = new Bars(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public Control Form { get => form; set { form = value; if (init == 0) Build(); } }
        public BarItems Items { get; }
        public Bars Bars { get; }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public BarManagerCategoryCollection Categories { get; } = new BarManagerCategoryCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool ShowFullMenus { get; set; }
        public bool ShowScreenTipsInToolbars { get; set; } = true;
        public bool ShowShortcutInScreenTips { get; set; } = true;
        public bool UseAltKeyForMenu { get; set; } = true;
        public bool UseF10KeyForMenu { get; set; } = true;
        public bool CloseButtonAffectAllTabs { get; set; }
        public bool TransparentEditors { get; set; }
        public bool AutoSaveInRegistry { get; set; }
        public string RegistryPath { get; set; }
        public BarAndDockingController Controller { get; set; }
        public Docking.DockManager DockManager { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public OptionsLayoutBar OptionsLayout { get; } = new OptionsLayoutBar();
        public bool IsLoading => init > 0;
        public bool IsCustomizing => false;
        public bool IsDesignMode => false;
        public event ItemClickEventHandler ItemClick, ItemPress, ItemDoubleClick;
        public event EventHandler HighlightedLinkChanged, StartCustomization, EndCustomization, Merge, UnMerge;
        public event QueryShowPopupMenuEventHandler QueryShowPopupMenu;
        internal void RaiseItemClick(ItemClickEventArgs a) { ItemPress?.Invoke(this, a); ItemClick?.Invoke(this, a); }
        public void BeginInit() => init++;
        public void EndInit() { if (--init <= 0) { init = 0; Build(); } }
        public void BeginUpdate() => init++;
        public void EndUpdate() => EndInit();
        public void ForceInitialize() => Build();
        public void ForceLinkCreate() => Build();
        internal void OnItemAdded(BarItem i) { if (i.Id == 0 && MaxItemId > 0) i.Id = MaxItemId++; }
        internal void OnBarAdded(Bar b) { if (built) Place(b); }
        /// <summary>Puts each bar's strip into its dock control (or the form), and hooks the item shortcuts.</summary>
        internal void Build()
        {
            if (form == null || init > 0) return;
            foreach (var b in Bars) Place(b);
            // Item shortcuts work here only when Form is a Form, through its KeyDown with
            // KeyPreview, which this stub turns on; a Form property holding another kind of
            // control gets no shortcut handling.
            if (!built && form is Form f) { f.KeyPreview = true; f.KeyDown += OnKey; }
            built = true;
        }
        void Place(Bar b)
        {
            var s = b.Build();
            if (s.Parent != null) return;
            Control host = b.DockStyle == BarDockStyle.Standalone ? b.StandaloneBarDockControl : DockControls.FirstOrDefault(d => d.Dock == s.Dock && !(d is StandaloneBarDockControl));
            if (host == null) { host = form; }
            host.Controls.Add(s);
            if (host == form) { int maxFill = -1; for (int i = 0; i < host.Controls.Count; i++) if (host.Controls[i] != s && host.Controls[i].Dock == System.Windows.Forms.DockStyle.Fill) maxFill = i; if (maxFill >= 0) host.Controls.SetChildIndex(s, maxFill + 1); } else { s.Dock = host.Dock == System.Windows.Forms.DockStyle.Left || host.Dock == System.Windows.Forms.DockStyle.Right ? host.Dock : System.Windows.Forms.DockStyle.Top; s.SendToBack(); }
            if (b.IsMainMenu && form is Form f && s is MenuStrip ms) f.MainMenuStrip = ms;
        }
        void OnKey(object sender, KeyEventArgs e)
        {
            // Only Key is compared with the pressed keys, so a two-key shortcut fires on its first
            // key alone, while DevExpress waits for SecondKey; the first enabled match in Items
            // order wins.
            foreach (BarItem i in Items) if (i.ItemShortcut.IsExist && i.ItemShortcut.Key == e.KeyData && i.Enabled) { i.PerformClick(); e.Handled = true; return; }
        }
        /// <summary>
        /// Always null in this stub, even after SetPopupContextMenu; DevExpress returns the menu
        /// assigned to the control.
        /// </summary>
        public PopupMenu GetPopupContextMenu(Control c) => null;
        public int GetNewItemId() { MaxItemId = Math.Max(MaxItemId, Items.Select(i => i.Id).DefaultIfEmpty(-1).Max() + 1); return MaxItemId++; }
        /// <summary>The link of the bar editor that has the focus.</summary>
        public BarEditItemLink ActiveEditItemLink => Items.OfType<BarEditItem>().Where(i => i.Views.Any(v => v is ToolStripControlHost h && h.Control.ContainsFocus)).SelectMany(i => i.Links).OfType<BarEditItemLink>().FirstOrDefault();
        /// <summary>
        /// The menu shows at the pointer when the right button is released over the control. Each
        /// call adds another MouseUp handler and none is removed, whereas DevExpress keeps one menu
        /// per control that a later call replaces.
        /// </summary>
        public void SetPopupContextMenu(Control c, PopupMenu menu) { if (c != null) c.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) menu?.ShowPopup(c.PointToScreen(e.Location)); }; }
        // layout: each bar's visibility and dock, and each item's visibility
        IEnumerable<XElement> LayoutEntries() => Bars.Select(b => new XElement("Bar", new XAttribute("Name", b.BarName ?? ""), new XAttribute("Visible", b.Visible), new XAttribute("Dock", b.DockStyle)))
            .Concat(Items.Select(i => new XElement("Item", new XAttribute("Name", i.Name ?? ""), new XAttribute("Visibility", i.Visibility))));
        /// <summary>
        /// Restore applies only each bar's Visible and each item's Visibility, looked up by name,
        /// whereas DevExpress restores positions too. Nothing reads back the Dock that saving
        /// writes, unknown names are skipped, and a Visibility that doesn't parse leaves the item
        /// as it is.
        /// </summary>
        void ApplyLayout(IEnumerable<XElement> entries)
        {
            foreach (var e in entries)
            {
                var n = LayoutStore.Attr(e, "Name");
                if (e.Name == "Bar") { var b = Bars[n]; if (b != null) b.Visible = LayoutStore.BoolAttr(e, "Visible", b.Visible); }
                else if (e.Name == "Item") { var i = Items[n]; if (i != null && Enum.TryParse<BarItemVisibility>(LayoutStore.Attr(e, "Visibility"), out var v)) i.Visibility = v; }
            }
        }
        public void SaveLayoutToXml(string path) => LayoutStore.SaveFile(path, "Bars", LayoutEntries());
        public void RestoreLayoutFromXml(string path) => ApplyLayout(LayoutStore.LoadFile(path));
        public void SaveLayoutToStream(Stream s) => LayoutStore.Save(s, "Bars", LayoutEntries());
        public void RestoreLayoutFromStream(Stream s) => ApplyLayout(LayoutStore.Load(s).ToList());
        public void SaveLayoutToRegistry(string path) => LayoutStore.SaveRegistry(path, "Bars", LayoutEntries());
        public void RestoreLayoutFromRegistry(string path) => ApplyLayout(LayoutStore.LoadRegistry(path));
        public void SaveToRegistry() { if (RegistryPath != null) SaveLayoutToRegistry(RegistryPath); }
        public void RestoreFromRegistry() { if (RegistryPath != null) RestoreLayoutFromRegistry(RegistryPath); }
        internal void RaiseQueryShowPopupMenu(QueryShowPopupMenuEventArgs a) => QueryShowPopupMenu?.Invoke(this, a);
    }
    public partial class QueryShowPopupMenuEventArgs : CancelEventArgs { public PopupMenu Menu { get; set; } public Control Control { get; set; } public Point Position { get; set; } }
    public delegate void QueryShowPopupMenuEventHandler(object sender, QueryShowPopupMenuEventArgs e);

    /// <summary>A popup menu of bar items, shown as a ContextMenuStrip.</summary>
    public partial class PopupMenu : Component, IBarLinksHolder
    {
        ContextMenuStrip open;
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(this); }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }
        public BarManager Manager { get; set; }
        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public LinkPersistInfoCollection LinksPersistInfo => ItemLinks.PersistInfo;
        public string MenuCaption { get; set; }
        public bool ShowCaption { get; set; }
        public MenuDrawMode MenuDrawMode { get; set; }
        public DefaultBoolean ShowNavigationHeader { get; set; }
        public bool Opened => open != null && open.Visible;
        public bool Visible => Opened;
        public string Name { get; set; }
        public object Tag { get; set; }
        public int MinWidth { get; set; }
        public event EventHandler Popup, CloseUp;
        public event CancelEventHandler BeforePopup;
        internal void RaisePopup() => Popup?.Invoke(this, EventArgs.Empty);
        public void AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public BarItemLink InsertItem(BarItemLink before, BarItem item) => ItemLinks.Insert(before, item);
        public void ClearLinks() => ItemLinks.Clear();
        public void RemoveLink(BarItemLink l) => ItemLinks.Remove(l);
        void IBarLinksHolder.LinksChanged() { }
        public void ShowPopup(Point screenPoint) => ShowPopup(Manager, screenPoint);
        /// <summary>
        /// The manager argument is ignored, as is the owner of the overload below, and MinWidth and
        /// MenuDrawMode are not applied, while DevExpress shows the menu through the given manager.
        /// A new ContextMenuStrip is built each time from the current links, with the caption as a
        /// bold label when ShowCaption is set.
        /// </summary>
        public void ShowPopup(BarManager manager, Point screenPoint)
        {
            var c = new CancelEventArgs(); BeforePopup?.Invoke(this, c); if (c.Cancel) return;
            Popup?.Invoke(this, EventArgs.Empty);
            open = new ContextMenuStrip();
            if (ShowCaption && !string.IsNullOrEmpty(MenuCaption)) { open.Items.Add(new ToolStripLabel(MenuCaption) { Font = new Font(Control.DefaultFont, FontStyle.Bold) }); open.Items.Add(new ToolStripSeparator()); }
            BarLinksHolder.Fill(open.Items, ItemLinks, true);
            open.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            open.Show(screenPoint);
        }
        public void ShowPopup(Point p, object owner) => ShowPopup(p);
        public void HidePopup() => open?.Close();
    }

    public partial class PageClosingEventArgs : CancelEventArgs { public TabFormPage Page { get; set; } }
    public partial class PageCreatedEventArgs : EventArgs { public TabFormPage Page { get; set; } }
    public partial class TabFormSelectedPageChangedEventArgs : EventArgs { public TabFormPage Page { get; set; } public TabFormPage PrevPage { get; set; } }
    public partial class TabFormPage : Component { public string Text { get; set; } public Control ContentContainer { get; set; } = new Panel { Dock = DockStyle.Fill }; public object Tag { get; set; } public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions(); public string Name { get; set; } }
    public partial class TabFormPageCollection : List<TabFormPage> { public void AddRange(TabFormPage[] p) => base.AddRange(p); }
    /// <summary>Tabs in a form's title area: a TabControl of pages.</summary>
    public partial class TabFormControl : Control
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        public TabFormControl() { Dock = DockStyle.Top; Height = 28; Controls.Add(tabs); }
        public TabFormPageCollection Pages { get; } = new TabFormPageCollection();
        public TabFormPage SelectedPage { get; set; }
        public BarManager Manager { get; set; }
        public TabForm TabForm { get; set; }
        public bool AllowMoveTabs { get; set; }
        public bool ShowAddPageButton { get; set; }
        /// <summary>
        /// TitleItemLinks, TabLeftItemLinks and TabRightItemLinks have no holder here and are never
        /// shown, unlike DevExpress, which draws them in the title area.
        /// </summary>
        public BarItemLinkCollection TitleItemLinks { get; } = new BarItemLinkCollection(null);
        public BarItemLinkCollection TabLeftItemLinks { get; } = new BarItemLinkCollection(null);
        public BarItemLinkCollection TabRightItemLinks { get; } = new BarItemLinkCollection(null);
        public int MaxTabWidth { get; set; }
        public bool ShowTabCloseButtons { get; set; } = true;
        public ShowTabsInTitleBar ShowTabsInTitleBar { get; set; }
        public DefaultBoolean ShowToolTips { get; set; }
        public Utils.Animation.TransitionOptions Transition { get; } = new Utils.Animation.TransitionOptions();
        public BarItems Items => (Manager ??= new BarManager()).Items;
        public event EventHandler<TabFormSelectedPageChangedEventArgs> SelectedPageChanged;
        public event EventHandler<PageCreatedEventArgs> PageCreated;
        public event EventHandler<PageClosingEventArgs> PageClosing;
        /// <summary>
        /// Pages live only in Pages: the inner TabControl never gets a tab for them, and SelectPage
        /// and ClosePage don't touch it either. Nothing here shows the pages that DevExpress draws
        /// as tabs.
        /// </summary>
        public void AddNewPage() { var p = new TabFormPage { Text = "Page " + (Pages.Count + 1) }; Pages.Add(p); PageCreated?.Invoke(this, new PageCreatedEventArgs { Page = p }); }
        public void ClosePage(TabFormPage p) { var a = new PageClosingEventArgs { Page = p }; PageClosing?.Invoke(this, a); if (!a.Cancel) Pages.Remove(p); }
        public void SelectPage(TabFormPage p) { var prev = SelectedPage; SelectedPage = p; SelectedPageChanged?.Invoke(this, new TabFormSelectedPageChangedEventArgs { Page = p, PrevPage = prev }); }
    }
    public partial class TabFormContentContainer : Panel { }
    public partial class TabForm : XtraForm { public TabFormControl TabFormControl { get; set; } public ShowTabsInTitleBar ShowTabsInTitleBar { get; set; } }
}

namespace DevExpress.XtraBars.ToolbarForm
{
    /// <summary>A form with bars in its title: the bars shown in a strip at the top.</summary>
    public partial class ToolbarForm : XtraForm { public ToolbarFormControl ToolbarFormControl { get; set; } }
    public partial class ToolbarFormManager : BarManager { public ToolbarFormManager() { } public ToolbarFormManager(IContainer c) : base(c) { } }
    public partial class ToolbarFormControl : Control, IBarLinksHolder
    {
        readonly ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
        public ToolbarFormControl() { Dock = DockStyle.Top; Height = 28; Controls.Add(strip); TitleItemLinks = new BarItemLinkCollection(this); }
        public ToolbarFormManager Manager { get; set; }
        public ToolbarForm ToolbarForm { get; set; }
        public BarItemLinkCollection TitleItemLinks { get; }
        void IBarLinksHolder.LinksChanged() { foreach (var i in strip.Items.Cast<ToolStripItem>().ToList()) i.Dispose(); strip.Items.Clear(); BarLinksHolder.Fill(strip.Items, TitleItemLinks, false); }
    }
}
