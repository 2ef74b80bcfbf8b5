// Stand-in for outside code (DevExpress WinForms): the members the SVUColor popup editor of 026 calls that the
// rest of the stand-in lacks: a border painter of the look and feel, the designer attributes, the list box's
// draw-item arguments under their editors namespace, and the localized colour tab captions.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    [AttributeUsage(AttributeTargets.Class)] public partial class DefaultBindingPropertyExAttribute : Attribute { public DefaultBindingPropertyExAttribute(string name) { Name = name; } public string Name { get; } }
    [AttributeUsage(AttributeTargets.Class)] public partial class ToolboxTabNameAttribute : Attribute { public ToolboxTabNameAttribute(string name) { Name = name; } public string Name { get; } }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Draws a plain one-pixel border: dark for a pressed state, light otherwise.</summary>
    public partial class BorderPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            if (e?.Graphics == null) return;
            var r = e.Bounds; r.Width -= 1; r.Height -= 1;
            e.Graphics.DrawRectangle(e.State == ObjectState.Pressed ? SystemPens.ControlDark : SystemPens.ControlLight, r);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public partial class LookAndFeelPainters { public BorderPainter Border { get; } = new BorderPainter(); }
    public partial class UserLookAndFeel { public LookAndFeelPainters Painter { get; } = new LookAndFeelPainters(); }
}

namespace DevExpress.XtraEditors
{
    public partial class ListBoxDrawItemEventArgs : Repository.ListBoxDrawItemEventArgs { }
}

namespace DevExpress.XtraEditors.Drawing
{
    using DevExpress.XtraEditors.ViewInfo;
    public partial class BaseListBoxPainter { protected virtual void DrawItemCore(ControlGraphicsInfoArgs info, BaseListBoxViewInfo.ItemInfo itemInfo, ListBoxDrawItemEventArgs e) { } }
}

namespace DevExpress.Utils
{
    /// <summary>A memory stream (the print cache's image round trip).</summary>
    public partial class MRUMemoryStream : System.IO.MemoryStream { }
}

namespace DevExpress.XtraPrinting
{
    /// <summary>A bitmap with a Graphics drawing on it.</summary>
    public partial class BitmapGraphicsHelper : IDisposable
    {
        public BitmapGraphicsHelper(int width, int height) { MemSafeBitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height)); Graphics = Graphics.FromImage(MemSafeBitmap); }
        public Bitmap MemSafeBitmap { get; }
        public Graphics Graphics { get; }
        public void Dispose() => Graphics.Dispose();
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum StringId { ColorTabCustom, ColorTabWeb, ColorTabSystem }
    /// <summary>The editors' captions (English).</summary>
    public partial class Localizer
    {
        public static Localizer Active { get; set; } = new Localizer();
        public virtual string GetLocalizedString(StringId id) => id == StringId.ColorTabCustom ? "Custom" : id == StringId.ColorTabWeb ? "Web" : "System";
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using System.Collections.Generic;
    using DevExpress.Drawing;
    using DevExpress.Utils;
    public partial class RepositoryItem
    {
        readonly Dictionary<MultiKey, DXImage> printImages = new Dictionary<MultiKey, DXImage>();
        protected virtual void OnPropertiesChanged() => FireChanged();
        protected Controls.ConvertEditValueEventArgs DoFormatEditValue(object value) { var a = new Controls.ConvertEditValueEventArgs(value); if (AllowFormatEditValue) FormatEditValue?.Invoke(GetEventSender(), a); return a; }
        protected DXImage GetCachedPrintImage(MultiKey key, XtraPrinting.PrintingSystemBase ps) { DXImage i; return printImages.TryGetValue(key, out i) ? i : null; }
        protected DXImage AddImageToPrintCache(MultiKey key, Image image, XtraPrinting.PrintingSystemBase ps) => printImages[key] = new DXImage(image);
        protected XtraPrinting.PanelBrick CreatePanelBrick(PrintCellHelperInfo info, bool sides) => new XtraPrinting.PanelBrick { Rect = info?.Rectangle ?? Rectangle.Empty };
        /// <summary>The inner rectangle relative to the panel's.</summary>
        protected RectangleF GetInPanelrect(Rectangle panel, Rectangle inner) => new RectangleF(inner.X - panel.X, inner.Y - panel.Y, inner.Width, inner.Height);
    }
}

namespace DevExpress.XtraEditors
{
    public partial class BaseEdit
    {
        protected object fEditValue { get => editValue; set => editValue = value; }
        protected object fOldEditValue;
        /// <summary>The settings of a custom editor: RepositoryItem + the editor's class name, beside the editor (null when none).</summary>
        protected Repository.RepositoryItem CreateRepositoryItemByName()
        {
            var t = GetType();
            var rt = t.Assembly.GetType(t.Namespace + ".RepositoryItem" + t.Name);
            return rt != null && typeof(Repository.RepositoryItem).IsAssignableFrom(rt) ? (Repository.RepositoryItem)Activator.CreateInstance(rt) : null;
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    using DevExpress.Utils;
    public partial class BaseControlViewInfo
    {
        public AppearanceObject Appearance { get; set; }
        protected void UpdatePaintAppearance() { if (Appearance != null) PaintAppearance.Assign(Appearance); }
    }
    public partial class BaseEditViewInfo
    {
        protected string fDisplayText { get => DisplayText; set => DisplayText = value; }
        protected Rectangle fMaskBoxRect { get => MaskBoxRect; set => MaskBoxRect = value; }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    using DevExpress.Utils;
    public partial class TextEditPainter
    {
        protected virtual void DrawString(ControlGraphicsInfoArgs info, Rectangle bounds, string text, AppearanceObject appearance)
        {
            if (info?.Graphics == null || string.IsNullOrEmpty(text)) return;
            using (var brush = new SolidBrush(appearance == null || appearance.ForeColor.IsEmpty ? SystemColors.WindowText : appearance.ForeColor))
                info.Graphics.DrawString(text, appearance?.Font ?? Control.DefaultFont, brush, bounds);
        }
    }
}

namespace DevExpress.XtraTab
{
    using System.Linq;
    /// <summary>What the tab control's layout knows: how many pages show.</summary>
    public partial class XtraTabViewInfo
    {
        readonly XtraTabControl owner;
        public XtraTabViewInfo(XtraTabControl owner) { this.owner = owner; }
        public int VisiblePagesCount => owner.TabPages.Count(p => p.PageVisible);
    }
    public partial class XtraTabControl
    {
        XtraTabViewInfo viewInfo;
        public XtraTabViewInfo ViewInfo => viewInfo ?? (viewInfo = new XtraTabViewInfo(this));
        /// <summary>The control's size for a page client area of the given size: the header above it.</summary>
        public Size CalcSizeByPageClient(Size client) => new Size(client.Width + 4, client.Height + (ShowTabHeader == DevExpress.Utils.DefaultBoolean.False ? 4 : ItemSize.Height + 8));
    }
}
