// Stand-in for DevExpress.Utils / .Data / .LookAndFeel / .Skins (WinForms): own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// Imitates the DevExpress utility, data, look-and-feel and skin types for WinForms on top of
    /// plain System.Windows.Forms. Appearances paint through a wrapped Graphics, tool tips go to a
    /// ToolTip, image collections to an ImageList, and menus are built into ToolStrip items when
    /// shown. Skins hand back fixed system colours.
    /// </summary>
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum Locations { Default, Left, Top, Right, Bottom }
    public enum ToolTipType { Default, Standard, SuperTip, Flyout }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }
    public enum ImageContentAnimationType { None, NoAnimation, Fade, Slide }

    /// <summary>Text layout options of an appearance.</summary>
    public partial class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
    }

    public partial class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseImage { get; set; }
    }

    /// <summary>Colours, font and text options of a painted element.</summary>
    public partial class AppearanceObject
    {
        Font font; Color fore, back;
        public AppearanceObject() { }
        public AppearanceObject(AppearanceObject source) { if (source != null) Assign(source); }
        public event EventHandler Changed;
        public Font Font { get => font ?? Control.DefaultFont; set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Color ForeColor { get => fore; set { fore = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor { get => back; set { back = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public Image Image { get; set; }
        public TextOptions TextOptions { get; } = new TextOptions();
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public bool IsFontSpecified => font != null;
        public object Tag { get; set; }
        /// <summary>Font size change relative to the default font.</summary>
        public float FontSizeDelta { get => font == null ? 0 : font.Size - Control.DefaultFont.Size; set => Font = new Font(Font.FontFamily, Control.DefaultFont.Size + value, Font.Style); }
        /// <summary>
        /// Copies only the font, colours, second back colour and border colour. TextOptions,
        /// Options, Image and GradientMode stay as they were, whereas the DevExpress Assign copies
        /// the whole appearance.
        /// </summary>
        public void Assign(AppearanceObject source) { font = source.font; fore = source.fore; back = source.back; BackColor2 = source.BackColor2; BorderColor = source.BorderColor; OnChanged(); }
        public void Reset() { font = null; fore = back = Color.Empty; OnChanged(); }
        public Font GetFont() => Font;
        public Color GetForeColor() => fore.IsEmpty ? SystemColors.ControlText : fore;
        public Color GetBackColor() => back.IsEmpty ? SystemColors.Window : back;
        /// <summary>
        /// Returns a default StringFormat that ignores TextOptions, whereas DevExpress builds the
        /// format from the alignment, wrapping and trimming set there.
        /// </summary>
        public StringFormat GetStringFormat() => new StringFormat();
        public Brush GetBackBrush(GraphicsCache cache) => new SolidBrush(GetBackColor());
        /// <summary>
        /// Ignores the bounds and gives a solid brush, whereas DevExpress uses the bounds with
        /// BackColor2 and GradientMode to make a gradient brush.
        /// </summary>
        public Brush GetBackBrush(GraphicsCache cache, Rectangle bounds) => GetBackBrush(cache);
        public Brush GetForeBrush(GraphicsCache cache) => new SolidBrush(GetForeColor());
        public SizeF CalcTextSize(Graphics g, string s, int width) => g.MeasureString(s ?? "", Font, width);
        public SizeF CalcTextSize(GraphicsCache cache, string s, int width) => cache.Graphics.MeasureString(s ?? "", Font, width);
        public void DrawString(GraphicsCache cache, string s, Rectangle bounds) { using (var b = new SolidBrush(GetForeColor())) cache.Graphics.DrawString(s ?? "", Font, b, bounds); }
        public void DrawString(GraphicsCache cache, string s, Rectangle bounds, Brush brush) => cache.Graphics.DrawString(s ?? "", Font, brush, bounds);
        public void DrawString(GraphicsCache cache, string s, Rectangle bounds, StringFormat f) { using (var b = new SolidBrush(GetForeColor())) cache.Graphics.DrawString(s ?? "", Font, b, bounds, f); }
        public void DrawBackground(GraphicsCache cache, Rectangle bounds) { using (var b = new SolidBrush(GetBackColor())) cache.Graphics.FillRectangle(b, bounds); }
        public void FillRectangle(GraphicsCache cache, Rectangle bounds) => DrawBackground(cache, bounds);
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public partial class SerializableAppearanceObject : AppearanceObject
    {
        public SerializableAppearanceObject() { }
        public SerializableAppearanceObject(AppearanceObject source) : base(source) { }
    }

    /// <summary>Display format of a value: a .NET format string applied by FormatType.</summary>
    public partial class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }
        /// <summary>
        /// FormatType is never consulted here, so any non-empty FormatString is applied, whereas
        /// DevExpress applies no format string when FormatType is None.
        /// </summary>
        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            // A format that does not fit the value (a date format on a number) leaves it as plain text.
            if (!string.IsNullOrEmpty(FormatString) && value is IFormattable f) try { return f.ToString(FormatString, Format); } catch (FormatException) { }
            return value.ToString();
        }
        public void Assign(FormatInfo info) { FormatType = info.FormatType; FormatString = info.FormatString; Format = info.Format; }
    }

    /// <summary>Tool tip texts; shown through a plain ToolTip.</summary>
    public partial class ToolTipItem { public string Text { get; set; } public Image Image { get; set; } public ToolTipItemImageOptions ImageOptions { get; } = new ToolTipItemImageOptions(); public int LeftIndent { get; set; } public bool AllowHtmlText { get; set; } public void ResetLeftIndent() { } public ToolTipIconType Icon { get; set; } public AppearanceObject Appearance { get; } = new AppearanceObject(); }
    public partial class ToolTipItemImageOptions { public Image Image { get; set; } public Svg.SvgImage SvgImage { get; set; } public Size SvgImageSize { get; set; } }
    public partial class ToolTipTitleItem : ToolTipItem { }
    public partial class ToolTipSeparatorItem : ToolTipItem { }
    public partial class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public bool AllowHtmlText { get; set; }
        public int MaxWidth { get; set; }
        public override string ToString() => string.Join(Environment.NewLine, Items.ConvertAll(i => i.Text).Where(t => t != null));
        /// <summary>
        /// Only the title and contents become items and the footer in the arguments is dropped,
        /// unlike DevExpress, which adds the footer and its separator too.
        /// </summary>
        public void Setup(SuperToolTipSetupArgs args) { Items.Clear(); if (args.Title.Text != null) Items.Add(new ToolTipTitleItem { Text = args.Title.Text }); if (args.Contents.Text != null) Items.Add(new ToolTipItem { Text = args.Contents.Text }); }
    }
    public partial class ToolTipItemCollection : List<ToolTipItem> { public ToolTipItem Add(string text) { var i = new ToolTipItem { Text = text }; Add(i); return i; } public ToolTipTitleItem AddTitle(string text) { var i = new ToolTipTitleItem { Text = text }; Add(i); return i; } public ToolTipSeparatorItem AddSeparator() { var i = new ToolTipSeparatorItem(); Add(i); return i; } }
    public partial class SuperToolTipSetupArgs { public ToolTipItem Title { get; } = new ToolTipItem(); public ToolTipItem Contents { get; } = new ToolTipItem(); public ToolTipItem Footer { get; } = new ToolTipItem(); public bool ShowFooterSeparator { get; set; } }

    public partial class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public ToolTipControlInfo(object obj, string text, string title) : this(obj, text) { Title = title; }
        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipIconType IconType { get; set; }
        public bool ImmediateToolTip { get; set; }
    }
    public partial class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control c, Point p) { SelectedControl = c; ControlMousePosition = p; }
        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
        public object SelectedObject { get; set; }
    }
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Shows tool tips for the controls given to it, asking GetActiveObjectInfo for the text.</summary>
    public partial class ToolTipController : Component
    {
        readonly ToolTip tip = new ToolTip();
        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }
        public static ToolTipController DefaultController { get; } = new ToolTipController();
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public int InitialDelay { get => tip.InitialDelay; set => tip.InitialDelay = value; }
        public int AutoPopDelay { get => tip.AutoPopDelay; set => tip.AutoPopDelay = value; }
        public int ReshowDelay { get => tip.ReshowDelay; set => tip.ReshowDelay = value; }
        public bool AllowHtmlText { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public bool Rounded { get; set; }
        public bool ShowBeak { get; set; }
        public bool KeepWhileHovered { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public void SetToolTip(Control c, string text) => tip.SetToolTip(c, text);
        /// <summary>
        /// Does nothing in this stub, so no title is shown, whereas DevExpress displays it above
        /// the tip text.
        /// </summary>
        public void SetTitle(Control c, string text) { }
        public void SetSuperTip(Control c, SuperToolTip st) => tip.SetToolTip(c, st?.ToString());
        public void ShowHint(string text, Point p) => tip.Show(text ?? "", Form.ActiveForm ?? new Form(), Form.ActiveForm?.PointToClient(p) ?? p, 3000);
        public void ShowHint(ToolTipControlInfo info) => ShowHint(info.Text, Control.MousePosition);
        public void HideHint() { if (Form.ActiveForm != null) tip.Hide(Form.ActiveForm); }
        /// <summary>Asks the handlers for the tip of the object under the mouse on <paramref name="c"/>.</summary>
        public void Attach(Control c)
        {
            c.MouseMove += (s, e) =>
            {
                var a = new ToolTipControllerGetActiveObjectInfoEventArgs(c, e.Location);
                GetActiveObjectInfo?.Invoke(this, a);
                var t = a.Info?.SuperTip?.ToString() ?? a.Info?.Text;
                if (tip.GetToolTip(c) != (t ?? "")) tip.SetToolTip(c, t);
            };
        }
    }

    public partial class ImageCollectionStreamer { }

    /// <summary>The images of a collection by index and key. An image named past the end (its art not shipped) is a blank placeholder.</summary>
    public partial class Images
    {
        readonly ImageList list;
        internal Images(ImageList list) { this.list = list; }
        public void SetKeyName(int index, string name)
        {
            while (list.Images.Count <= index) list.Images.Add(new Bitmap(list.ImageSize.Width, list.ImageSize.Height));
            list.Images.SetKeyName(index, name);
        }
    }

    /// <summary>A list of images, kept in an ImageList for the WinForms controls.</summary>
    public partial class ImageCollection : Component, ISupportInitialize, IList
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageList ImageList { get; } = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        public Size ImageSize { get => ImageList.ImageSize; set => ImageList.ImageSize = value; }
        public ImageCollectionStreamer ImageStream { get; set; }
        public Images Images => new Images(ImageList);
        public Color TransparentColor { get; set; }
        public void AddImage(Image image) => ImageList.Images.Add(image);
        public void AddImage(Image image, string key) => ImageList.Images.Add(key, image);
        public void InsertGalleryImage(string name, string path, Image image, int index) => ImageList.Images.Add(name, image);
        public void InsertImage(Image image, string name, Type type, string resource, int index) => ImageList.Images.Add(name, image);
        public void BeginInit() { }
        public void EndInit() { }
        public Image this[int index] { get => ImageList.Images[index]; set => ImageList.Images[index] = value; }
        object IList.this[int index] { get => this[index]; set => this[index] = (Image)value; }
        public int Count => ImageList.Images.Count;
        public int Add(object value) { ImageList.Images.Add((Image)value); return Count - 1; }
        public void Clear() => ImageList.Images.Clear();
        public bool Contains(object value) => ImageList.Images.Contains((Image)value);
        public int IndexOf(object value) => ImageList.Images.IndexOf((Image)value);
        /// <summary>
        /// Ignores the index and appends to the end, unlike DevExpress, which places the image at
        /// that position.
        /// </summary>
        public void Insert(int index, object value) => Add(value);
        public void Remove(object value) => ImageList.Images.Remove((Image)value);
        public void RemoveAt(int index) => ImageList.Images.RemoveAt(index);
        public bool IsReadOnly => false;
        public bool IsFixedSize => false;
        public void CopyTo(Array array, int index) { }
        public object SyncRoot => this;
        public bool IsSynchronized => false;
        public IEnumerator GetEnumerator() => ImageList.Images.GetEnumerator();
    }

    /// <summary>Named vector images; each kept with a rendered bitmap.</summary>
    public partial class SvgImageCollection : Component, IEnumerable
    {
        readonly List<KeyValuePair<string, Svg.SvgImage>> items = new List<KeyValuePair<string, Svg.SvgImage>>();
        public SvgImageCollection() { }
        public SvgImageCollection(IContainer container) { container?.Add(this); }
        public Size ImageSize { get; set; } = new Size(16, 16);
        public void Add(string name, Svg.SvgImage image) => items.Add(new KeyValuePair<string, Svg.SvgImage>(name, image));
        public void Add(Svg.SvgImage image) => Add("", image);
        /// <summary>
        /// The uri is ignored and a blank image is added under the name, whereas DevExpress loads
        /// the image from that location.
        /// </summary>
        public void Add(string name, string uri) => Add(name, new Svg.SvgImage());
        public int Count => items.Count;
        public Svg.SvgImage this[int i] => items[i].Value;
        public Svg.SvgImage this[string name] => items.Find(p => p.Key == name).Value;
        public Image GetImage(int i) => i >= 0 && i < items.Count ? items[i].Value?.Render(null, 1) : null;
        /// <summary>
        /// Palette and size are ignored and the image renders at its own size, whereas DevExpress
        /// renders it at the requested size.
        /// </summary>
        public Image GetImage(int i, object palette, Size size) => GetImage(i);
        public IEnumerator GetEnumerator() => items.ConvertAll(p => p.Value).GetEnumerator();
        public int IndexOf(string name) => items.FindIndex(p => p.Key == name);
    }

    public partial struct PointFloat
    {
        public PointFloat(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    /// <summary>A key made of several values, equal when all values are equal.</summary>
    public partial class MultiKey
    {
        readonly object[] keys;
        public MultiKey(params object[] keys) { this.keys = keys; }
        public override bool Equals(object obj) => obj is MultiKey m && StructuralComparisons.StructuralEqualityComparer.Equals(keys, m.keys);
        public override int GetHashCode() => StructuralComparisons.StructuralEqualityComparer.GetHashCode(keys);
    }

    public partial class OptionsLayoutBase
    {
        public static OptionsLayoutBase FullLayout => new OptionsLayoutBase { StoreAllOptions = true, StoreAppearance = true };
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreDataSettings { get; set; } = true;
        public bool StoreVisualOptions { get; set; } = true;
        public string LayoutVersion { get; set; }
    }

    public partial class DeserializationSettings { public static void RegisterTrustedAssembly(System.Reflection.Assembly a) { } public static void RegisterTrustedAssembly(string name) { } }

    /// <summary>Saves and restores the layouts of the controls of a form (plain stand-in: remembers named workspaces in memory).</summary>
    public partial class WorkspaceManager : Component
    {
        public WorkspaceManager() { }
        public WorkspaceManager(IContainer container) { container?.Add(this); }
        public Control TargetControl { get; set; }
        public List<string> Workspaces { get; } = new List<string>();
        public void CaptureWorkspace(string name) { if (!Workspaces.Contains(name)) Workspaces.Add(name); }
        /// <summary>
        /// Workspaces here are only names. ApplyWorkspace restores no layout, SaveWorkspace writes
        /// just the name to the file, and LoadWorkspace only checks that the file exists.
        /// DevExpress captures, saves and restores the layouts of the target's controls.
        /// </summary>
        public bool ApplyWorkspace(string name) => Workspaces.Contains(name);
        public void SaveWorkspace(string name, string path) { CaptureWorkspace(name); System.IO.File.WriteAllText(path, name); }
        public bool LoadWorkspace(string name, string path) { if (!System.IO.File.Exists(path)) return false; CaptureWorkspace(name); return true; }
    }

    /// <summary>A button of a peek form / flyout header.</summary>
    public partial class PeekFormButton : XtraBars.Docking2010.BaseButton
    {
        public PeekFormButton() { }
        public PeekFormButton(string caption, bool useCaption, XtraEditors.ButtonsPanelControl.ButtonImageOptions imageOptions, XtraBars.Docking2010.ButtonStyle style, string toolTip, int width, bool enabled, SuperToolTip superTip, bool useImage, bool isChecked, bool visible, object tag, int groupIndex) : base(caption, useCaption, imageOptions, style, toolTip, width, enabled, superTip, useImage, isChecked, visible, tag, groupIndex) { }
        public PeekFormButton(string caption, bool useCaption, XtraEditors.ButtonsPanelControl.ButtonImageOptions imageOptions, XtraBars.Docking2010.ButtonStyle style, string toolTip, int width, bool enabled, SuperToolTip superTip, bool useImage, bool isChecked, bool visible, object tag, int groupIndex, bool useTag) : this(caption, useCaption, imageOptions, style, toolTip, width, enabled, superTip, useImage, isChecked, visible, tag, groupIndex) { }
    }
    public partial class FlyoutPanelOptions { public Control AnchorControl { get; set; } public Win.PopupToolWindowAnchor AnchorType { get; set; } public bool CloseOnOuterClick { get; set; } public Point Location { get; set; } public bool HorzIndent { get; set; } }
    public partial class FlyoutPanelButtonOptions { public ContentAlignment ButtonPanelContentAlignment { get; set; } public bool ShowButtonPanel { get; set; } public List<object> Buttons { get; } = new List<object>(); public Win.PopupToolWindowAnchor ButtonPanelLocation { get; set; } public int ButtonPanelHeight { get; set; } public AppearanceObject AppearanceButton { get; } = new AppearanceObject(); }
    public partial class FlyoutPanelEventArgs : EventArgs { public bool Cancel { get; set; } }
    public delegate void FlyoutPanelEventHandler(object sender, FlyoutPanelEventArgs e);
    public partial class FlyoutPanelButtonClickEventArgs : EventArgs { public FlyoutPanelButtonClickEventArgs(object button) { Button = button; } public object Button { get; } }
    public delegate void FlyoutPanelButtonClickEventHandler(object sender, FlyoutPanelButtonClickEventArgs e);

    /// <summary>A panel that pops up beside its owner: shown and hidden in place.</summary>
    public partial class FlyoutPanel : XtraEditors.PanelControl
    {
        public FlyoutPanel() { Visible = false; FlyoutPanelState = new FlyoutPanelState(this); }
        public Control OwnerControl { get; set; }
        public FlyoutPanelOptions Options { get; } = new FlyoutPanelOptions();
        public FlyoutPanelButtonOptions OptionsButtonPanel { get; } = new FlyoutPanelButtonOptions();
        public FlyoutPanelBeakOptions OptionsBeakPanel { get; } = new FlyoutPanelBeakOptions();
        public event FlyoutPanelButtonClickEventHandler ButtonClick;
        public event EventHandler Shown;
        public event FlyoutPanelEventHandler Hidden, Hiding, Showing;
        public bool IsPopupOpen => Visible;
        public FlyoutPanelState FlyoutPanelState { get; }
        public void ShowPopup() { var a = new FlyoutPanelEventArgs(); Showing?.Invoke(this, a); if (a.Cancel) return; Visible = true; BringToFront(); Shown?.Invoke(this, EventArgs.Empty); }
        public void ShowBeakForm() => ShowPopup();
        public void ShowBeakForm(Point p) { Location = Parent?.PointToClient(p) ?? p; ShowPopup(); }
        public void HidePopup() { var a = new FlyoutPanelEventArgs(); Hiding?.Invoke(this, a); if (a.Cancel) return; Visible = false; Hidden?.Invoke(this, new FlyoutPanelEventArgs()); }
        public void HideBeakForm() => HidePopup();
    }
    public partial class FlyoutPanelBeakOptions { public Color BorderColor { get; set; } public Color BackColor { get; set; } public bool CloseOnOuterClick { get; set; } }
    /// <summary>The open state of a flyout panel: the panel itself is its form here.</summary>
    public partial class FlyoutPanelState { public FlyoutPanelState(Control form) { Form = form; } public Control Form { get; } }
    public partial class FlyoutPanelControl : XtraEditors.PanelControl { public FlyoutPanel FlyoutPanel { get; set; } }
}

namespace DevExpress.Utils.Win
{
    public enum PopupToolWindowAnchor { Manual, Left, Top, Right, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }
}

namespace DevExpress.Utils.Design
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public partial class ToolboxBitmap24Attribute : Attribute { public ToolboxBitmap24Attribute(string name) { } public ToolboxBitmap24Attribute(Type t, string name) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public partial class ToolboxBitmap32Attribute : Attribute { public ToolboxBitmap32Attribute(string name) { } public ToolboxBitmap32Attribute(Type t, string name) { } }
    public partial interface ISvgPaletteProvider { }
}

namespace DevExpress.Utils.Serializing
{
    public enum XtraSerializationVisibility { Hidden, Visible, Content, Collection, Reference, SimpleCollection, NameCollection }
    public enum XtraSerializationFlags { None = 0, DefaultValue = 1, AutoScaleX = 2, AutoScaleY = 4, Cached = 8, DeserializeCollectionItemBeforeCallSetIndex = 16, SuppressDefaultValue = 32, UseAssign = 64, LoadOnly = 128 }
    [AttributeUsage(AttributeTargets.Property)]
    public partial class XtraSerializablePropertyAttribute : Attribute
    {
        public XtraSerializablePropertyAttribute() { }
        public XtraSerializablePropertyAttribute(int order) { }
        public XtraSerializablePropertyAttribute(bool useCreateItem) { }
        public XtraSerializablePropertyAttribute(XtraSerializationVisibility v) { }
        public XtraSerializablePropertyAttribute(XtraSerializationVisibility v, bool useCreateItem) { }
        public XtraSerializablePropertyAttribute(XtraSerializationVisibility v, int order) { }
        public XtraSerializablePropertyAttribute(XtraSerializationFlags f) { }
        public XtraSerializablePropertyAttribute(XtraSerializationVisibility v, XtraSerializationFlags f) { }
    }
}

namespace DevExpress.Utils.Serializing.Helpers
{
    public partial interface IOneTypeObjectConverter { Type Type { get; } string ToString(object obj); object FromString(string str); }
    public partial class ObjectConverter
    {
        public static ObjectConverter Instance { get; } = new ObjectConverter();
        readonly Dictionary<Type, IOneTypeObjectConverter> converters = new Dictionary<Type, IOneTypeObjectConverter>();
        public void RegisterConverter(IOneTypeObjectConverter c) => converters[c.Type] = c;
        public void UnregisterConverter(Type t) => converters.Remove(t);
        public bool CanConvertToString(Type t) => converters.ContainsKey(t);
    }
}

namespace DevExpress.Utils.Svg
{
    /// <summary>A vector image; holds its source text and renders to a blank bitmap of its size (no SVG renderer here).</summary>
    [Serializable]
    public partial class SvgImage
    {
        public SvgImage() { }
        public SvgImage(System.IO.Stream stream) { using (var r = new System.IO.StreamReader(stream)) Source = r.ReadToEnd(); }
        public string Source { get; private set; }
        public double Width { get; set; } = 16;
        public double Height { get; set; } = 16;
        public static SvgImage FromFile(string path) => new SvgImage { Source = System.IO.File.ReadAllText(path) };
        public static SvgImage FromStream(System.IO.Stream s) => new SvgImage(s);
        public static SvgImage FromResources(string name, System.Reflection.Assembly a) { var s = a.GetManifestResourceStream(name); return s == null ? new SvgImage() : new SvgImage(s); }
        /// <summary>
        /// Gives a blank bitmap of the scaled size, at least 1 by 1, with nothing drawn on it,
        /// whereas DevExpress renders the vector content. For example, 16 by 16 at scale 1.5 gives
        /// an empty 24 by 24 bitmap.
        /// </summary>
        public Image Render(object palette, double scale) => new Bitmap(Math.Max(1, (int)(Width * scale)), Math.Max(1, (int)(Height * scale)));
        public Image Render(Size size, object palette) => new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
        public static implicit operator SvgImage(byte[] data) => data == null ? null : new SvgImage(new System.IO.MemoryStream(data));
    }
    public partial class SvgBitmap
    {
        readonly SvgImage image;
        public SvgBitmap(SvgImage image) { this.image = image; }
        public static SvgBitmap FromFile(string path) => new SvgBitmap(SvgImage.FromFile(path));
        public static SvgBitmap Create(SvgImage image) => new SvgBitmap(image);
        public Image Render(object palette, double scale = 1) => image.Render(palette, scale);
        public Image Render(object palette, double scale, DefaultBoolean a, DefaultBoolean b) => image.Render(palette, scale);
        public Image Render(Size size, object palette) => image.Render(size, palette);
        public SvgImage SvgImage => image;
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Wraps the Graphics an element is painted on.</summary>
    public partial class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics g) { Graphics = g; }
        public GraphicsCache(PaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; }
        /// <summary>
        /// Each call creates a new brush, and Dispose does nothing. DevExpress keeps the brushes
        /// and pens it hands out in the cache and releases them when the cache is disposed.
        /// </summary>
        public Brush GetSolidBrush(Color c) => new SolidBrush(c);
        public Pen GetPen(Color c) => new Pen(c);
        public Pen GetPen(Color c, int width) => new Pen(c, width);
        public Font GetFont(Font f, FontStyle s) => new Font(f, s);
        public void FillRectangle(Brush b, Rectangle r) => Graphics.FillRectangle(b, r);
        public void FillRectangle(Color c, Rectangle r) { using (var b = new SolidBrush(c)) Graphics.FillRectangle(b, r); }
        public void DrawRectangle(Pen p, Rectangle r) => Graphics.DrawRectangle(p, r);
        public void DrawImage(Image i, Rectangle r) => Graphics.DrawImage(i, r);
        public void DrawImage(Image i, Point p) => Graphics.DrawImage(i, p);
        public void DrawString(string s, Font f, Brush b, Rectangle r, StringFormat sf) => Graphics.DrawString(s, f, b, r, sf);
        public void DrawString(string s, Font f, Brush b, RectangleF r) => Graphics.DrawString(s, f, b, r);
        public void DrawLine(Pen p, Point a, Point b) => Graphics.DrawLine(p, a, b);
        public SizeF CalcTextSize(string s, Font f, StringFormat sf, int w) => Graphics.MeasureString(s, f, w, sf);
        public void Dispose() { }
    }
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }
    public partial class ObjectInfoArgs
    {
        public ObjectInfoArgs() { }
        public ObjectInfoArgs(GraphicsCache cache) { Cache = cache; }
        public GraphicsCache Cache { get; set; }
        public Graphics Graphics => Cache?.Graphics;
        public Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
    }
    public partial class StyleObjectInfoArgs : ObjectInfoArgs { public AppearanceObject Appearance { get; set; } = new AppearanceObject(); }
    public partial class BorderObjectInfoArgs : StyleObjectInfoArgs { public BorderObjectInfoArgs() { } public BorderObjectInfoArgs(GraphicsCache c, AppearanceObject a, Rectangle r) { Cache = c; Appearance = a ?? new AppearanceObject(); Bounds = r; } public BorderObjectInfoArgs(GraphicsCache c, Rectangle r, AppearanceObject a, ObjectState s) : this(c, a, r) { State = s; } }
    public partial class ObjectPainter { public virtual void DrawObject(ObjectInfoArgs e) { } }
}

namespace DevExpress.Utils.Menu
{
    public enum DXMenuItemPriority { Low, Normal, High }
    /// <summary>A menu entry; becomes a ToolStripMenuItem when its menu is shown.</summary>
    public partial class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }
        public DXMenuItem(string caption, EventHandler click, Image image, Image largeImage) : this(caption, click, image) { }
        public DXMenuItem(string caption, EventHandler click, Svg.SvgImage svg, DXMenuItemPriority p) : this(caption, click) { SvgImage = svg; }
        public string Caption { get; set; }
        public Image Image { get; set; }
        public Image ImageDisabled { get; set; }
        public Svg.SvgImage SvgImage { get; set; }
        public MenuItemImageOptions ImageOptions { get; } = new MenuItemImageOptions();
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public Keys Shortcut { get; set; }
        public DXMenuItemPriority Priority { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SuperToolTip SuperTip { get; set; }
        public event EventHandler Click;
        public void GenerateClickEvent() => Click?.Invoke(this, EventArgs.Empty);
        internal virtual ToolStripItem Build()
        {
            var t = new ToolStripMenuItem(Caption, Image ?? ImageOptions.Image) { Enabled = Enabled, Visible = Visible, Tag = this };
            t.Click += (s, e) => GenerateClickEvent();
            return t;
        }
    }
    public partial class MenuItemImageOptions { public Image Image { get; set; } public Svg.SvgImage SvgImage { get; set; } public Size SvgImageSize { get; set; } }
    public partial class DXMenuHeaderItem : DXMenuItem
    {
        public DXMenuHeaderItem() { }
        internal override ToolStripItem Build() => new ToolStripLabel(Caption) { Font = new Font(Control.DefaultFont, FontStyle.Bold), Visible = Visible };
    }
    public partial class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption) : base(caption) { }
        public DXMenuCheckItem(string caption, bool check) : base(caption) { Checked = check; }
        public DXMenuCheckItem(string caption, bool check, Image image, EventHandler checkedChanged) : base(caption, null, image) { Checked = check; if (checkedChanged != null) CheckedChanged += checkedChanged; }
        public bool Checked { get; set; }
        public event EventHandler CheckedChanged;
        internal override ToolStripItem Build()
        {
            var t = (ToolStripMenuItem)base.Build();
            t.Checked = Checked;
            t.Click += (s, e) => { Checked = !Checked; CheckedChanged?.Invoke(this, EventArgs.Empty); };
            return t;
        }
    }
    public partial class DXMenuItemCollection : CollectionBase
    {
        public DXMenuItem this[int i] => (DXMenuItem)List[i];
        public int Add(DXMenuItem item) => List.Add(item);
        public void Insert(int index, DXMenuItem item) => List.Insert(index, item);
        public void Remove(DXMenuItem item) => List.Remove(item);
        public bool Contains(DXMenuItem item) => List.Contains(item);
        public int IndexOf(DXMenuItem item) => List.IndexOf(item);
    }
    public partial class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXSubMenuItem(string caption, EventHandler click) : base(caption, click) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
        public event EventHandler BeforePopup;
        internal override ToolStripItem Build()
        {
            var t = (ToolStripMenuItem)base.Build();
            t.DropDownOpening += (s, e) => { BeforePopup?.Invoke(this, EventArgs.Empty); };
            foreach (DXMenuItem i in Items) { if (i.BeginGroup && t.DropDownItems.Count > 0) t.DropDownItems.Add(new ToolStripSeparator()); t.DropDownItems.Add(i.Build()); }
            return t;
        }
    }
    public enum MenuViewType { Menu, RadialMenu }
    /// <summary>A popup menu shown as a ContextMenuStrip.</summary>
    public partial class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
        public DXPopupMenu(EventHandler beforePopup) { if (beforePopup != null) BeforePopup += beforePopup; }
        public MenuViewType MenuViewType { get; set; }
        public event EventHandler CloseUp;
        public void ShowPopup(Control control, Point p)
        {
            var m = BuildStrip();
            m.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            m.Show(control, p);
        }
        internal ContextMenuStrip BuildStrip()
        {
            var m = new ContextMenuStrip();
            foreach (DXMenuItem i in Items) { if (i.BeginGroup && m.Items.Count > 0) m.Items.Add(new ToolStripSeparator()); m.Items.Add(i.Build()); }
            return m;
        }
    }
    public static partial class MenuManagerHelper { public static IDXMenuManager GetMenuManager(object lookAndFeel, Control c) => null; }
    public partial interface IDXMenuManager { void ShowPopupMenu(DXPopupMenu menu, Control control, Point pos); }
    public static partial class DXMenuShowHelper { }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }
    public enum SelectionChangedAction { Add, Remove, Refresh }
    public delegate void OperationCompleted(object result);
    public partial class CustomSummaryEventArgs : EventArgs
    {
        public object TotalValue { get; set; }
        public object FieldValue { get; set; }
        public int RowHandle { get; set; }
        public CustomSummaryProcess SummaryProcess { get; set; }
        public object Item { get; set; }
        public bool IsTotalSummary { get; set; } = true;
        public bool IsGroupSummary => !IsTotalSummary;
        public bool TotalValueReady { get; set; }
        public int GroupLevel { get; set; }
        public int GroupRowHandle { get; set; }
        /// <summary>
        /// Always null in this stub, whereas DevExpress returns the named field's value in the row
        /// being processed.
        /// </summary>
        public object GetValue(string fieldName) => null;
    }
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
    public partial class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs() { }
        public SelectionChangedEventArgs(SelectionChangedAction action, int controllerRow) { Action = action; ControllerRow = controllerRow; }
        public SelectionChangedAction Action { get; }
        public int ControllerRow { get; }
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
    public partial class CurrencyDataController { public static bool DisableThreadingProblemsDetection { get; set; } }
    public partial class UnboundSource : Component { }
}

namespace DevExpress.Data.Mask { public partial class RegExMaskManager { } }
namespace DevExpress.Data.Browsing.Design { public partial interface IDataContextService { } }

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }
    /// <summary>The look of a control: only the skin name and style are kept.</summary>
    public partial class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; set; } = "Default";
        public string ActiveSkinName => SkinName;
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
        public event EventHandler StyleChanged;
        public void SetSkinStyle(string skin) { SkinName = skin; StyleChanged?.Invoke(this, EventArgs.Empty); }
        /// <summary>
        /// The palette is ignored and only the skin name is set.
        /// </summary>
        public void SetSkinStyle(string skin, string palette) => SetSkinStyle(skin);
        public void SetDefaultStyle() => SetSkinStyle("Default");
        public UserLookAndFeel ActiveLookAndFeel => this;
        public void Assign(UserLookAndFeel source) { SkinName = source.SkinName; Style = source.Style; UseDefaultLookAndFeel = source.UseDefaultLookAndFeel; }
        /// <summary>
        /// Returns the colour unchanged, whereas DevExpress maps it through the active skin.
        /// </summary>
        public Color TranslateColor(Color c) => c;
    }
    public partial class DefaultLookAndFeel : Component { public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default; }
    public static partial class LookAndFeelHelper { }
}

namespace DevExpress.Skins
{
    public partial class SkinElement { public Color Color => SystemColors.Control; public SkinColors Properties { get; } = new SkinColors(); }
    public partial class SkinColors { public Color GetColor(string name) => SystemColors.Control; }
    public partial class Skin
    {
        public Color GetSystemColor(Color c) => c;
        public Color TranslateColor(Color c) => c;
        public SkinColors Colors { get; } = new SkinColors();
        /// <summary>
        /// Every name gives a fresh element whose colour is SystemColors.Control, unlike
        /// DevExpress, which returns the skin's own element of that name.
        /// </summary>
        public SkinElement this[string name] => new SkinElement();
    }
    public static partial class CommonSkins { public static Skin GetSkin(object lookAndFeel) => new Skin(); public const string SkinTextBorder = "TextBorder"; }
    public static partial class SkinManager { public static void EnableFormSkins() { } public static void EnableMdiFormSkins() { } public static DevExpress.LookAndFeel.UserLookAndFeel Default => DevExpress.LookAndFeel.UserLookAndFeel.Default; }
}
