// Stand-in for DevExpress.XtraEditors internals (WinForms): the view-info, painter, popup-form and registration
// types that custom editors derive from. Plain: painting is done by the WinForms controls of the editors stand-in.
// Own code written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public partial class BaseControlViewInfo : ObjectInfoArgs
    {
        public BaseControlViewInfo() { }
        public BaseControlViewInfo(object owner) { Owner = owner; }
        public object Owner { get; }
        protected Control OwnerControl => Owner as Control;
        public Rectangle ClientRect { get; set; }
        public Rectangle ContentRect { get; set; }
        public AppearanceObject PaintAppearance { get; } = new AppearanceObject();
        public virtual void CalcViewInfo(Graphics g) { }
        public virtual void UpdateBoundValues() { }
        protected virtual void UpdateFromOwner() { }
        protected virtual void Assign(BaseControlViewInfo info) { }
        public virtual void Reset() { }
        public virtual void Clear() { }
        protected virtual void CalcContentRect(Rectangle bounds) { ContentRect = bounds; }
        protected virtual bool IsTextToolTipPoint(Point point) => false;
        protected virtual void OnEditValueChanged() { }
        /// <summary>
        /// Always true in this stub; in DevExpress, IsReady is false until the view info has been
        /// calculated for the current state.
        /// </summary>
        public bool IsReady => true;
    }
    public partial class BaseStyleControlViewInfo : BaseControlViewInfo { public BaseStyleControlViewInfo() { } public BaseStyleControlViewInfo(object owner) : base(owner) { } }
    public partial class BaseEditViewInfo : BaseStyleControlViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item) { Item = item; }
        public RepositoryItem Item { get; }
        public object EditValue { get; set; }
        public string DisplayText { get; set; }
        public Rectangle MaskBoxRect { get; set; }
        public bool RefreshDisplayText { get; set; } = true;
        public FormatInfo Format => Item?.DisplayFormat;
        /// <summary>
        /// Gives back the colour it is passed. In DevExpress, system colours are mapped through the
        /// active skin.
        /// </summary>
        public Color GetSystemColor(Color c) => c;
        public bool Focused { get; set; }
        public virtual void Offset(int x, int y) { }
    }
    public partial class TextEditViewInfo : BaseEditViewInfo { public TextEditViewInfo(RepositoryItem item) : base(item) { } }
    public partial class ButtonEditViewInfo : TextEditViewInfo { public ButtonEditViewInfo(RepositoryItem item) : base(item) { } }
    public partial class PopupBaseEditViewInfo : ButtonEditViewInfo { public PopupBaseEditViewInfo(RepositoryItem item) : base(item) { } }
    public partial class BaseListBoxViewInfo : BaseStyleControlViewInfo
    {
        public BaseListBoxViewInfo(object owner) : base(owner) { }
        public partial class ItemInfo { public Rectangle Bounds { get; set; } public Rectangle TextRect { get; set; } public int Index { get; set; } public object Item { get; set; } public string Text { get; set; } public ObjectState State { get; set; } public AppearanceObject PaintAppearance { get; } = new AppearanceObject(); }
        public List<ItemInfo> VisibleItems { get; } = new List<ItemInfo>();
        /// <summary>
        /// VisibleItems stays empty unless a caller fills it, so this gives null for any point. In
        /// DevExpress, the list box's layout pass fills the visible items.
        /// </summary>
        public ItemInfo GetItemInfoByPoint(Point p) => VisibleItems.Find(i => i.Bounds.Contains(p));
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    using DevExpress.XtraEditors.ViewInfo;
    public partial class ControlGraphicsInfoArgs : ObjectInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseControlViewInfo viewInfo, GraphicsCache cache, Rectangle bounds) { ViewInfo = viewInfo; Cache = cache; Bounds = bounds; }
        public BaseControlViewInfo ViewInfo { get; }
        public XPaint Paint { get; } = new XPaint();
    }
    /// <summary>Draws through the Graphics of the paint arguments.</summary>
    public partial class XPaint { public void FillRectangle(Graphics g, Brush b, Rectangle r) => g.FillRectangle(b, r); public void DrawRectangle(Graphics g, Pen p, Rectangle r) => g.DrawRectangle(p, r); }
    public partial class BaseControlPainter : ObjectPainter
    {
        public virtual void Draw(ControlGraphicsInfoArgs info) { DrawContent(info); }
        protected virtual void DrawContent(ControlGraphicsInfoArgs info) { }
        protected virtual void DrawBorder(ControlGraphicsInfoArgs info) { }
    }
    public partial class BaseEditPainter : BaseControlPainter { }
    public partial class TextEditPainter : BaseEditPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info) { DrawTextBoxArea(info); DrawText(info); }
        protected virtual void DrawTextBoxArea(ControlGraphicsInfoArgs info) { }
        protected virtual void DrawText(ControlGraphicsInfoArgs info) { }
    }
    public partial class ButtonEditPainter : TextEditPainter
    {
        protected override void DrawContent(ControlGraphicsInfoArgs info) { base.DrawContent(info); DrawButtons(info); }
        protected virtual void DrawButtons(ControlGraphicsInfoArgs info) { }
    }
    public partial class BaseListBoxPainter : BaseControlPainter { protected virtual void DrawItems(ControlGraphicsInfoArgs info) { } protected virtual void DrawItem(ControlGraphicsInfoArgs info, BaseListBoxViewInfo.ItemInfo item) { } protected virtual void DrawItemCore(ControlGraphicsInfoArgs info, BaseListBoxViewInfo.ItemInfo itemInfo, Repository.ListBoxDrawItemEventArgs e) { } }
}

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The drop-down form of a popup editor.</summary>
    public partial class PopupBaseForm : XtraForm
    {
        public PopupBaseForm(PopupBaseEdit owner) { OwnerEdit = owner; FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; StartPosition = FormStartPosition.Manual; }
        public PopupBaseEdit OwnerEdit { get; }
        public RepositoryItemPopupBase Properties => OwnerEdit?.Properties;
        public virtual object ResultValue => OwnerEdit?.EditValue;
        public virtual void ShowPopupForm() { var c = EmbeddedControl; if (c != null && c.Parent != this) { Controls.Add(c); c.Dock = DockStyle.Fill; } Size = CalcFormSizeCore(); if (OwnerEdit != null) Location = OwnerEdit.PointToScreen(new Point(0, OwnerEdit.Height)); Show(); }
        public virtual void HidePopupForm() => Hide();
        public virtual void ClosePopup(XtraEditors.Controls.PopupCloseMode mode) { OwnerEdit?.ClosePopup(); Hide(); }
        public virtual Size CalcFormSize(Size contentSize) => contentSize;
        public virtual bool AllowMouseClick(Control control, Point mousePosition) => true;
        public virtual void ProcessKeyDown(KeyEventArgs e) { }
        public virtual void ProcessKeyPress(KeyPressEventArgs e) { }
        protected virtual Control EmbeddedControl => null;
        protected virtual Size MinFormSize => Size.Empty;
        protected virtual Size CalcFormSizeCore() => EmbeddedControl?.Size ?? Size;
        public virtual bool FormContainsFocus => ContainsFocus;
    }
    public partial class CustomBlobPopupForm : PopupBaseForm { public CustomBlobPopupForm(PopupBaseEdit owner) : base(owner) { } }
    public partial class PopupContainerForm : PopupBaseForm { public PopupContainerForm(PopupBaseEdit owner) : base(owner) { } }
}

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>A registered editor: its name, editor and settings types.</summary>
    public partial class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, object painter, bool designTimeVisible) { Name = name; EditorType = editorType; PropertiesType = propertiesType; ViewInfoType = viewInfoType; Painter = painter; DesignTimeVisible = designTimeVisible; }
        /// <summary>
        /// The image argument is dropped in this stub. DevExpress keeps it as the editor's toolbox
        /// image.
        /// </summary>
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, object painter, bool designTimeVisible, Image image) : this(name, editorType, propertiesType, viewInfoType, painter, designTimeVisible) { }
        public string Name { get; }
        public Type EditorType { get; }
        public Type PropertiesType { get; }
        public Type ViewInfoType { get; }
        public object Painter { get; }
        public bool DesignTimeVisible { get; }
    }
    public partial class EditorClassInfoCollection : List<EditorClassInfo> { public EditorClassInfo this[string name] => Find(e => e.Name == name); public bool Contains(string name) => this[name] != null; }
    /// <summary>The registered editors (used by RepositoryItem.CreateEditor for custom editors).</summary>
    public partial class EditorRegistrationInfo
    {
        public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();
        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();
    }
    [AttributeUsage(AttributeTargets.Class)] public partial class UserRepositoryItemAttribute : Attribute { public UserRepositoryItemAttribute(string registerMethodName) { RegisterMethodName = registerMethodName; } public string RegisterMethodName { get; } }
}
namespace DevExpress.XtraEditors.ButtonPanel { public partial interface IBaseButton : XtraBars.Docking2010.IButton { } }
namespace DevExpress.XtraReports.Native { public partial interface IDataContainer { object DataSource { get; set; } string DataMember { get; set; } } }
