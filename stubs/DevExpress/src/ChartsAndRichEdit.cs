// Stand-in for DevExpress charts, rich text, pivot grid, diagram, Gantt, dashboard and reports (WinForms):
// plain controls that keep what the code gives them and let it run (no renderers). The rich text control is a
// RichTextBox that loads and saves .rtf and text. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace DevExpress.XtraCharts
{
    public enum ScaleType { Auto, Qualitative, Numerical, DateTime, TimeSpan }
    public enum ChartAnimationMode { OnLoad, OnDataChanged, OnDataLoad, UserDefined }
    public enum FillMode { Empty, Solid, Gradient, Hatch }
    public enum RectangleGradientMode { LeftToRight, RightToLeft, TopToBottom, BottomToTop }
    public enum SeriesSelectionMode { Series, Point, Argument }
    public enum ElementSelectionMode { None, Single, Multiple, Extended }
    public enum ViewType { Bar, Line, Pie, Point, ScatterLine, Area, StackedBar, SideBySideBar = Bar }
    public partial class FillOptionsBase { }
    public partial class RectangleGradientFillOptions : FillOptionsBase { public RectangleGradientMode GradientMode { get; set; } public Color Color2 { get; set; } }
    public partial class FillStyle { public FillMode FillMode { get; set; } public FillOptionsBase Options { get; set; } }
    public partial class ChartElement : ISupportInitialize { public object Tag { get; set; } public void BeginInit() { } public void EndInit() { } }
    public partial class Title : ChartElement { public string Text { get; set; } public bool Visible { get; set; } = true; public Font Font { get; set; } public Color TextColor { get; set; } public StringAlignment Alignment { get; set; } }
    public partial class ChartTitle : Title { }
    public partial class ChartTitleCollection : List<ChartTitle> { public void AddRange(ChartTitle[] t) => base.AddRange(t); }
    public partial class SeriesPoint : ChartElement { public SeriesPoint() { } public SeriesPoint(object argument, params double[] values) { Argument = argument; Values = values; } public SeriesPoint(object argument, params object[] values) { Argument = argument; Values = values.Select(Convert.ToDouble).ToArray(); } public object Argument { get; set; } public double[] Values { get; set; } = new double[0]; public Color Color { get; set; } public double NumericalArgument => Convert.ToDouble(Argument); }
    public partial class SeriesPointCollection : List<SeriesPoint> { public void AddRange(SeriesPoint[] p) => base.AddRange(p); public void AddPoint(object arg, double v) => Add(new SeriesPoint(arg, v)); public void BeginUpdate() { } public void EndUpdate() { } }
    public partial class SeriesViewBase : ChartElement { public Color Color { get; set; } public FillStyle FillStyle { get; } = new FillStyle(); }
    public partial class BarSeriesView : SeriesViewBase { public double BarWidth { get; set; } }
    public partial class SideBySideBarSeriesView : BarSeriesView { }
    public partial class LineSeriesView : SeriesViewBase { public DefaultBoolean MarkerVisibility { get; set; } }
    public partial class ScatterLineSeriesView : LineSeriesView { }
    public partial class PointSeriesView : SeriesViewBase { }
    public partial class SeriesLabelBase : ChartElement { public bool Visible { get; set; } public string TextPattern { get; set; } public DefaultBoolean LineVisibility { get; set; } }
    public partial class SideBySideBarSeriesLabel : SeriesLabelBase { public BarSeriesLabelPosition Position { get; set; } }
    public enum BarSeriesLabelPosition { Auto, Top, Center, TopInside, BottomInside }
    public partial class PointSeriesLabel : SeriesLabelBase { }
    /// <summary>A series of points.</summary>
    public partial class Series : ChartElement
    {
        public Series() { }
        /// <summary>
        /// The view type is ignored, so View stays the side-by-side bar view set below. In
        /// DevExpress this constructor gives the series a view of the named type, such as a line
        /// view for ViewType.Line.
        /// </summary>
        public Series(string name, ViewType type) { Name = name; }
        public string Name { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
        public SeriesViewBase View { get; set; } = new SideBySideBarSeriesView();
        public SeriesLabelBase Label { get; set; } = new SideBySideBarSeriesLabel();
        public ScaleType ArgumentScaleType { get; set; }
        public ScaleType ValueScaleType { get; set; }
        public object DataSource { get; set; }
        public string ArgumentDataMember { get; set; }
        public ValueDataMemberCollection ValueDataMembers { get; } = new ValueDataMemberCollection();
        public string ValueDataMembersSerializable { get => string.Join(";", ValueDataMembers); set { ValueDataMembers.Clear(); if (!string.IsNullOrEmpty(value)) ValueDataMembers.AddRange(value.Split(';')); } }
        public bool Visible { get; set; } = true;
        public bool ShowInLegend { get; set; } = true;
        public DefaultBoolean LabelsVisibility { get; set; }
        public string LegendText { get; set; }
        public string LegendTextPattern { get; set; }
        public string ToolTipPointPattern { get; set; }
    }
    public partial class ValueDataMemberCollection : List<string> { public void AddRange(string[] s) => base.AddRange(s); }
    public partial class SeriesCollection : List<Series> { public void AddRange(Series[] s) => base.AddRange(s); public Series this[string name] => this.FirstOrDefault(s => s.Name == name); }
    public partial class AxisTitle : Title { }
    public partial class AxisBase { public AxisTitle Title { get; } = new AxisTitle(); public bool Visible { get; set; } = true; public DefaultBoolean Visibility { get; set; } public string VisibleInPanesSerializable { get; set; } public AxisRange Range => WholeRange; public AxisRange WholeRange { get; } = new AxisRange(); public AxisRange VisualRange { get; } = new AxisRange(); public AxisLabel Label { get; } = new AxisLabel(); public GridLines GridLines { get; } = new GridLines(); }
    public partial class AxisRange { public object MinValue { get; set; } public object MaxValue { get; set; } public bool Auto { get; set; } = true; public void SetMinMaxValues(object min, object max) { MinValue = min; MaxValue = max; Auto = false; } public bool AlwaysShowZeroLevel { get; set; } }
    public partial class AxisLabel { public string TextPattern { get; set; } public int Angle { get; set; } public bool Visible { get; set; } = true; }
    public partial class GridLines { public bool Visible { get; set; } }
    public partial class AxisX : AxisBase { }
    public partial class AxisY : AxisBase { }
    public partial class Diagram : ChartElement { }
    public partial class XYDiagram : Diagram { public AxisX AxisX { get; } = new AxisX(); public AxisY AxisY { get; } = new AxisY(); public bool Rotated { get; set; } public bool EnableAxisXScrolling { get; set; } public bool EnableAxisXZooming { get; set; } public bool EnableAxisYScrolling { get; set; } public bool EnableAxisYZooming { get; set; } }
    public partial class Legend { public bool Visible { get; set; } = true; public DefaultBoolean Visibility { get; set; } public string Name { get; set; } public int BorderWidth { get; set; } = 1; public Color BorderColor { get; set; } }
    public partial class ChartHitInfo { public Series Series { get; set; } public SeriesPoint SeriesPoint { get; set; } public bool InSeries => Series != null; public bool InSeriesPoint => SeriesPoint != null; public bool InChartTitle { get; set; } }
    /// <summary>A chart (plain: keeps its series and titles; drawn as an empty panel).</summary>
    public partial class ChartControl : Control, ISupportInitialize
    {
        public ChartControl() { BackColor = SystemColors.Window; }
        public SeriesCollection Series { get; } = new SeriesCollection();
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        public Diagram Diagram { get; set; } = new XYDiagram();
        public Legend Legend { get; } = new Legend();
        /// <summary>
        /// The setter only stores the value. A DevExpress chart builds its series and points from
        /// the bound data source.
        /// </summary>
        public object DataSource { get; set; }
        public string SeriesDataMember { get; set; }
        public SeriesTemplate SeriesTemplate { get; } = new SeriesTemplate();
        public ChartAnimationMode AnimationStartMode { get; set; }
        public ElementSelectionMode SelectionMode { get; set; }
        public SeriesSelectionMode SeriesSelectionMode { get; set; }
        public bool RuntimeHitTesting { get; set; }
        public string PaletteName { get; set; }
        public string AppearanceNameSerializable { get; set; }
        public object CrosshairOptions { get; } = new object();
        public DefaultBoolean CrosshairEnabled { get; set; }
        public DefaultBoolean ToolTipEnabled { get; set; }
        public event EventHandler ObjectSelected, ObjectHotTracked, SelectedItemsChanged, CustomDrawSeriesPoint, CustomDrawSeries, BoundDataChanged;
        /// <summary>
        /// Both overloads return an empty hit info whatever the point, so InSeries and
        /// InSeriesPoint are false. DevExpress reports the chart element under the point.
        /// </summary>
        public ChartHitInfo CalcHitInfo(Point p) => new ChartHitInfo();
        public ChartHitInfo CalcHitInfo(int x, int y) => new ChartHitInfo();
        public void RefreshData() => Invalidate();
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// The image is whatever the control paints, at least 1 by 1 pixel even when the control
        /// has zero size. DevExpress renders the chart's series, titles and axes into it.
        /// </summary>
        public void ExportToImage(string path, System.Drawing.Imaging.ImageFormat format) { using (var b = new Bitmap(Math.Max(1, Width), Math.Max(1, Height))) { DrawToBitmap(b, new Rectangle(0, 0, b.Width, b.Height)); b.Save(path, format); } }
        /// <summary>
        /// The DXImageFormat argument is ignored and the stream always gets PNG, unlike DevExpress,
        /// which writes the format asked for.
        /// </summary>
        public void ExportToImage(Stream s, Drawing.DXImageFormat format) => ExportToImage(s, System.Drawing.Imaging.ImageFormat.Png);
        public void ExportToImage(Stream s, System.Drawing.Imaging.ImageFormat format) { using (var b = new Bitmap(Math.Max(1, Width), Math.Max(1, Height))) { DrawToBitmap(b, new Rectangle(0, 0, b.Width, b.Height)); b.Save(s, format); } }
        /// <summary>
        /// Preview and printing do nothing here. DevExpress opens a print preview or sends the
        /// chart to the printer.
        /// </summary>
        public void ShowPrintPreview() { }
        public void ShowRibbonPrintPreview() { }
        public void Print() { }
        public void ClearCache() { }
        public ChartBreadcrumbs Breadcrumbs { get; } = new ChartBreadcrumbs();
        public Title EmptyChartText { get; } = new Title();
        public FillStyle FillStyle { get; } = new FillStyle();
        public Series[] SeriesSerializable { get => Series.ToArray(); set { Series.Clear(); Series.AddRange(value); } }
        public List<object> SelectedItems { get; } = new List<object>();
        public Printing.ChartOptionsPrint OptionsPrint { get; } = new Printing.ChartOptionsPrint();
    }
    public partial class SeriesTemplate : Series { }
    public partial class ChartBreadcrumbs { public DefaultBoolean Visibility { get; set; } }
}
namespace DevExpress.XtraCharts.Printing { public enum PrintImageFormat { Bitmap, Metafile, Png } public partial class ChartOptionsPrint { public PrintImageFormat ImageFormat { get; set; } public object SizeMode { get; set; } } }
namespace DevExpress.XtraCharts.Wizard { public partial class ChartWizard { public ChartWizard(XtraCharts.ChartControl c) { } public void ShowDialog() { } } }

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { PrintLayout, Draft, Simple }
    public enum DocumentLayoutUnit { Document, Twip, Pixel, Point }
    public enum RichEditRulerVisibility { Auto, Visible, Hidden }
    public enum DocumentCapability { Default, Disabled, Enabled, Hidden }
    public enum RichEditScrollbarVisibility { Auto, Visible, Hidden }
    public enum RichEditPageHorizontalAlignment { Left, Center, Right }
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml, Mht, WordML, OpenDocument, Doc }
    public partial class RichEditViews { public SimpleView SimpleView { get; } = new SimpleView(); public DraftView DraftView { get; } = new DraftView(); public PrintLayoutView PrintLayoutView { get; } = new PrintLayoutView(); }
    public partial class RichEditView { public Padding Padding { get; set; } public Color BackColor { get; set; } public bool AllowDisplayLineNumbers { get; set; } public RichEditPageHorizontalAlignment PageHorizontalAlignment { get; set; } public bool WordWrap { get; set; } = true; }
    public partial class SimpleView : RichEditView { }
    public partial class DraftView : RichEditView { }
    public partial class PrintLayoutView : RichEditView { }
    public partial class VerticalRulerOptions { public RichEditRulerVisibility Visibility { get; set; } }
    public partial class HorizontalRulerOptions { public RichEditRulerVisibility Visibility { get; set; } public bool ShowLeftIndent { get; set; } = true; public bool ShowRightIndent { get; set; } = true; public bool ShowTabs { get; set; } = true; }
    public partial class ScrollbarOptions { public RichEditScrollbarVisibility Visibility { get; set; } }
    public partial class RichEditControlOptions
    {
        public VerticalRulerOptions VerticalRuler { get; } = new VerticalRulerOptions();
        public HorizontalRulerOptions HorizontalRuler { get; } = new HorizontalRulerOptions();
        public ScrollbarOptions VerticalScrollbar { get; } = new ScrollbarOptions();
        public ScrollbarOptions HorizontalScrollbar { get; } = new ScrollbarOptions();
        public DocumentCapabilitiesOptions DocumentCapabilities { get; } = new DocumentCapabilitiesOptions();
        public RichEditBehaviorOptions Behavior { get; } = new RichEditBehaviorOptions();
        public DocumentSaveOptions DocumentSaveOptions { get; } = new DocumentSaveOptions();
        public FieldOptions Fields { get; } = new FieldOptions();
        public MailMergeOptions MailMerge { get; } = new MailMergeOptions();
        public object Hyperlinks { get; } = new object();
    }
    public partial class DocumentSaveOptions { public DocumentFormat CurrentFormat { get; set; } public string CurrentFileName { get; set; } }
    public partial class FieldOptions { public bool UseCurrentCultureDateTimeFormat { get; set; } = true; }
    public partial class MailMergeOptions { public bool KeepLastParagraph { get; set; } }
    public partial class DocumentCapabilitiesOptions { public DocumentCapability Hyperlinks { get; set; } public DocumentCapability Tables { get; set; } public DocumentCapability InlinePictures { get; set; } public DocumentCapability FloatingObjects { get; set; } public DocumentCapability Comments { get; set; } public DocumentCapability Bookmarks { get; set; } public DocumentCapability Undo { get; set; } }
    /// <summary>A rich text editor on RichTextBox; loads and saves .rtf and plain text.</summary>
    public partial class RichEditControl : UserControl, ISupportInitialize
    {
        internal readonly RichTextBox Box = new RichTextBox { Dock = DockStyle.Fill, BorderStyle = System.Windows.Forms.BorderStyle.None, DetectUrls = true };
        public RichEditControl() { Controls.Add(Box); Document = new API.Native.Document(this); Box.TextChanged += (s, e) => { ContentChanged?.Invoke(this, EventArgs.Empty); }; Box.LinkClicked += (s, e) => { var a = new HyperlinkClickEventArgs { Text = e.LinkText }; HyperlinkClick?.Invoke(this, a); if (!a.Handled) try { System.Diagnostics.Process.Start(e.LinkText); } catch (Exception) { } }; }
        public API.Native.Document Document { get; }
        public override string Text { get => Box.Text; set => Box.Text = value ?? ""; }
        public string RtfText { get => Box.Rtf; set { try { Box.Rtf = value; } catch (ArgumentException) { Box.Text = value ?? ""; } } }
        /// <summary>
        /// The getter gives plain text, not HTML. The setter strips anything shaped like a tag and
        /// does not decode entities. DevExpress returns and imports real HTML markup.
        /// </summary>
        public string HtmlText { get => Box.Text; set => Box.Text = System.Text.RegularExpressions.Regex.Replace(value ?? "", "<[^>]+>", ""); }
        public bool ReadOnly { get => Box.ReadOnly; set => Box.ReadOnly = value; }
        public RichEditViewType ActiveViewType { get; set; }
        public RichEditViews Views { get; } = new RichEditViews();
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public bool Modified { get => Box.Modified; set => Box.Modified = value; }
        public bool ShowCaretInReadOnly { get; set; }
        public object MenuManager { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public DocumentLayoutUnit LayoutUnit { get; set; }
        public Office.DocumentUnit Unit { get; set; }
        public event EventHandler ContentChanged, DocumentLoaded, SelectionChanged;
        public event HyperlinkClickEventHandler HyperlinkClick;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        /// <summary>
        /// Only a .rtf extension, in any letter case, loads as RTF. Every other file, .docx or
        /// .html included, loads as plain text, whereas DevExpress picks the format from the
        /// extension among all it supports.
        /// </summary>
        public void LoadDocument(string path) => LoadDocument(path, Path.GetExtension(path).Equals(".rtf", StringComparison.OrdinalIgnoreCase) ? DocumentFormat.Rtf : DocumentFormat.PlainText);
        public void LoadDocument(string path, DocumentFormat f) { using (var s = File.OpenRead(path)) LoadDocument(s, f); }
        /// <summary>
        /// Rtf and Html get their own handling. OpenXml, Doc and every other format are read as
        /// plain text, so a binary document appears as raw characters. DocumentLoaded is raised
        /// only after the text is set.
        /// </summary>
        public void LoadDocument(Stream s, DocumentFormat f) { var t = new StreamReader(s).ReadToEnd(); if (f == DocumentFormat.Rtf) RtfText = t; else if (f == DocumentFormat.Html) HtmlText = t; else Text = t; DocumentLoaded?.Invoke(this, EventArgs.Empty); }
        public void SaveDocument(string path, DocumentFormat f) { using (var s = File.Create(path)) SaveDocument(s, f); }
        /// <summary>
        /// Rtf is written as RTF and any other format, Html or OpenXml included, as plain text,
        /// while DevExpress writes the requested format. The writer is flushed but not closed, so
        /// the caller's stream stays open.
        /// </summary>
        public void SaveDocument(Stream s, DocumentFormat f) { var w = new StreamWriter(s); w.Write(f == DocumentFormat.Rtf ? Box.Rtf : Box.Text); w.Flush(); }
        public void CreateNewDocument() => Box.Clear();
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// Both do nothing here, unlike DevExpress, which shows a preview or prints the document.
        /// </summary>
        public void ShowPrintPreview() { }
        public void Print() { }
        public void ScrollToCaret() => Box.ScrollToCaret();
    }
    public partial class HyperlinkClickEventArgs : EventArgs { public string Text { get; set; } public bool Handled { get; set; } public Keys ModifierKeys { get; set; } }
    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);
    public partial class PopupMenuShowingEventArgs : EventArgs { public Utils.Menu.DXPopupMenu Menu { get; set; } }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public partial class RichEditDocumentServer : IDisposable { readonly RichEditControl c = new RichEditControl(); public API.Native.Document Document => c.Document; public string RtfText { get => c.RtfText; set => c.RtfText = value; } public string Text { get => c.Text; set => c.Text = value; } public void LoadDocument(string p) => c.LoadDocument(p); public void SaveDocument(string p, DocumentFormat f) => c.SaveDocument(p, f); public void Dispose() => c.Dispose(); }
}
namespace DevExpress.XtraRichEdit.API.Native
{
    public partial class DocumentPosition { public DocumentPosition(int p) { ToInt = p; } public int ToInt { get; } public override string ToString() => ToInt.ToString(); }
    public partial class DocumentRange { public DocumentRange(int s, int l) { Start = new DocumentPosition(s); End = new DocumentPosition(s + l); Length = l; } public DocumentPosition Start { get; } public DocumentPosition End { get; } public int Length { get; } }
    public partial class CharacterProperties { public string FontName { get; set; } public float? FontSize { get; set; } public bool? Bold { get; set; } public bool? Italic { get; set; } public Color? ForeColor { get; set; } public Color? BackColor { get; set; } }
    public partial class ParagraphProperties { public ParagraphAlignment? Alignment { get; set; } }
    public enum ParagraphAlignment { Left, Right, Center, Justify }
    public partial class Section { public SectionPage Page { get; } = new SectionPage(); public SectionMargins Margins { get; } = new SectionMargins(); }
    public partial class SectionPage { public global::DevExpress.Drawing.Printing.DXPaperKind PaperKind { get; set; } public bool Landscape { get; set; } public float Width { get; set; } public float Height { get; set; } }
    public partial class SectionMargins { public float Left { get; set; } public float Right { get; set; } public float Top { get; set; } public float Bottom { get; set; } }
    /// <summary>The document of a rich text control: its text and the plain edits the callers make.</summary>
    public partial class Document
    {
        readonly RichEditControl owner;
        internal Document(RichEditControl o) { owner = o; }
        public string Text { get => owner.Box.Text; set => owner.Box.Text = value ?? ""; }
        public string RtfText { get => owner.RtfText; set => owner.RtfText = value; }
        public string HtmlText { get => owner.HtmlText; set => owner.HtmlText = value; }
        public DocumentRange Range => new DocumentRange(0, owner.Box.TextLength);
        public List<Section> Sections { get; } = new List<Section> { new Section() };
        public DocumentRange Selection { get => new DocumentRange(owner.Box.SelectionStart, owner.Box.SelectionLength); set => owner.Box.Select(value.Start.ToInt, value.Length); }
        public DocumentPosition CaretPosition { get => new DocumentPosition(owner.Box.SelectionStart); set => owner.Box.SelectionStart = value.ToInt; }
        public Office.DocumentUnit Unit { get; set; }
        public CharacterProperties DefaultCharacterProperties { get; } = new CharacterProperties();
        public ParagraphProperties DefaultParagraphProperties { get; } = new ParagraphProperties();
        public DocumentRange AppendText(string t) { var s = owner.Box.TextLength; owner.Box.AppendText(t); return new DocumentRange(s, t.Length); }
        public DocumentRange InsertText(DocumentPosition p, string t) { owner.Box.Select(p.ToInt, 0); owner.Box.SelectedText = t; return new DocumentRange(p.ToInt, t.Length); }
        public DocumentRange AppendRtfText(string rtf) { var s = owner.Box.TextLength; owner.Box.Select(s, 0); owner.Box.SelectedRtf = rtf; return new DocumentRange(s, owner.Box.TextLength - s); }
        public DocumentRange AppendHtmlText(string html) => AppendText(System.Text.RegularExpressions.Regex.Replace(html ?? "", "<[^>]+>", ""));
        public void Delete(DocumentRange r) { owner.Box.Select(r.Start.ToInt, r.Length); owner.Box.SelectedText = ""; }
        public string GetText(DocumentRange r) => owner.Box.Text.Substring(r.Start.ToInt, Math.Min(r.Length, owner.Box.TextLength - r.Start.ToInt));
        /// <summary>
        /// A new, empty property set is returned that is not tied to the range. The matching End
        /// calls discard what the caller set, so fonts, colours and alignment are not applied. In
        /// DevExpress the end call applies them to the range.
        /// </summary>
        public CharacterProperties BeginUpdateCharacters(DocumentRange r) => new CharacterProperties();
        public void EndUpdateCharacters(CharacterProperties p) { }
        public ParagraphProperties BeginUpdateParagraphs(DocumentRange r) => new ParagraphProperties();
        public void EndUpdateParagraphs(ParagraphProperties p) { }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void LoadDocument(string path, XtraRichEdit.DocumentFormat f) => owner.LoadDocument(path, f);
        public void SaveDocument(string path, XtraRichEdit.DocumentFormat f) => owner.SaveDocument(path, f);
    }
}
namespace DevExpress.XtraRichEdit.Forms.Design
{
    public partial class RepositoryItemBorderLineStyle : XtraEditors.Repository.RepositoryItemComboBox { public RichEditControl Control { get; set; } }
    public partial class RepositoryItemBorderLineWeight : XtraEditors.Repository.RepositoryItemComboBox { public RichEditControl Control { get; set; } }
    public partial class RepositoryItemFloatingObjectOutlineWeight : XtraEditors.Repository.RepositoryItemComboBox { public RichEditControl Control { get; set; } }
}
namespace DevExpress.XtraRichEdit.Design { public partial class RepositoryItemRichEditFontSizeEdit : XtraEditors.Repository.RepositoryItemComboBox { public RichEditControl Control { get; set; } } public partial class RepositoryItemRichEditStyleEdit : XtraEditors.Repository.RepositoryItemComboBox { public RichEditControl Control { get; set; } } }
namespace DevExpress.XtraSpreadsheet.Design { public partial class RepositoryItemSpreadsheetFontSizeEdit : XtraEditors.Repository.RepositoryItemComboBox { public SpreadsheetControl Control { get; set; } } }
namespace DevExpress.Office { public enum DocumentUnit { Document, Inch, Millimeter, Centimeter, Point } public partial interface ISimpleCollection<T> : IEnumerable<T> { int Count { get; } T this[int index] { get; } } }
