// Stand-in for outside code: the CAD host's COM object model (Bentley.Interop.MicroStationDGN). The host program is not
// rebuilt: one in-memory session (Application) with an active design file and model; elements are kept in the model's
// list and read back, and the command state hands points to the running point tool. Only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Interop.MicroStationDGN
{
    public struct Point3d { public double X; public double Y; public double Z; }
    public struct Matrix3d { public Point3d RowX; public Point3d RowY; public Point3d RowZ; }
    public struct Range3d { public Point3d Low; public Point3d High; }

    public enum MsdDatabaseLinkage { msdDatabaseLinkageOdbc = 1, msdDatabaseLinkageOracle = 2 }
    public enum MsdFontType { msdFontTypeMicroStation = 0, msdFontTypeSHX = 1, msdFontTypeWindowsTrueType = 2 }
    public enum MsdFillMode { msdFillModeNotFilled = 0, msdFillModeFilled = 1 }
    public enum MsdDrawingMode { msdDrawingModeNormal = 0, Normal = 0, msdDrawingModeTemporary = 2 }
    public enum MsdModelChangeType { msdModelChangeTypeCreate = 1, msdModelChangeTypeDelete = 2, msdModelChangeTypeActive = 5 }
    public enum MsdElementType { msdElementTypeCellHeader = 2, msdElementTypeLine = 3, msdElementTypeLineString = 4, msdElementTypeShape = 6, msdElementTypeText = 17, msdElementTypeComplexShape = 14, msdElementTypeEllipse = 15, msdElementTypeMeshHeader = 105 }
    public enum MsdTextJustification
    {
        msdTextJustificationLeftTop, msdTextJustificationLeftCenter, msdTextJustificationLeftBottom,
        msdTextJustificationCenterTop, msdTextJustificationCenterCenter, msdTextJustificationCenterBottom,
        msdTextJustificationRightTop, msdTextJustificationRightCenter, msdTextJustificationRightBottom
    }

    public interface IModelChangeEvents { void ModelChange(ModelReference modelRef, MsdModelChangeType change); }
    public interface ILocateCommandEvents
    {
        void Accept(Element element, ref Point3d point, View view); void Cleanup(); void Dynamics(ref Point3d point, View view, MsdDrawingMode drawMode);
        void LocateFailed(); void LocateFilter(Element element, ref Point3d point, ref bool accepted); void LocateReset(); void Start();
    }
    public interface IPrimitiveCommandEvents
    {
        void Cleanup(); void DataPoint(ref Point3d point, View view); void Dynamics(ref Point3d point, View view, MsdDrawingMode drawMode);
        void Keyin(string keyin); void Reset(); void Start();
    }

    /// <summary>The running session. The first one made is the one the platform hands to add-ins.</summary>
    public partial class Application
    {
        public static Application Running { get; private set; }
        readonly List<IModelChangeEvents> modelChangeHandlers = new List<IModelChangeEvents>();
        public Application() { ActiveDesignFile = new DesignFile(this); CommandState = new CommandState(); ActiveSettings = new Settings { Level = ActiveDesignFile.Levels[1] }; if (Running == null) Running = this; }
        public DesignFile ActiveDesignFile { get; }
        public bool HasActiveDesignFile => ActiveDesignFile != null;
        public ModelReference ActiveModelReference => ActiveDesignFile.Models[1];
        public Settings ActiveSettings { get; }
        public CommandState CommandState { get; }
        public string CommandText { get; private set; }
        public string PromptText { get; private set; }
        public void ShowCommand(string text) { CommandText = text; }
        public void ShowPrompt(string text) { PromptText = text; }
        public void AddModelChangeEventsHandler(IModelChangeEvents handler) { modelChangeHandlers.Add(handler); }
        internal void RaiseModelChange(ModelReference model, MsdModelChangeType change) { foreach (var h in modelChangeHandlers.ToList()) h.ModelChange(model, change); }
        public DatabaseLink CreateDatabaseLink(int mslink, int entity, MsdDatabaseLinkage type, bool isInformation, int displayableAttributeType) => new DatabaseLink { Mslink = mslink, LinkType = type };
        /// <summary>
        /// This stub ignores the template argument, unlike MicroStation, which copies the new
        /// element's settings such as level and colour from the template; the text and ellipse
        /// create calls below ignore it too. So a new element here starts with a null Level and
        /// colour 0.
        /// </summary>
        public LineElement CreateLineElement1(Element template, ref Point3d[] vertices) => new LineElement(vertices);
        public TextElement CreateTextElement1(Element template, string text, ref Point3d origin, ref Matrix3d rotation) => new TextElement(text, origin, rotation);
        public EllipseElement CreateEllipseElement1(Element template, ref Point3d p1, ref Point3d p2, ref Point3d p3, MsdFillMode fill) => new EllipseElement(new[] { p1, p2, p3 });
    }

    public class Settings { public Level Level { get; set; } }

    /// <summary>Keeps the running command and hands it the points a user picks (DataPoint, or Accept for a located element).</summary>
    public class CommandState
    {
        public object Command { get; private set; }
        public bool DynamicsOn { get; private set; }
        Point3d hitPoint;
        public void StartLocate(ILocateCommandEvents command) { Command = command; DynamicsOn = false; command.Start(); }
        public void StartPrimitive(IPrimitiveCommandEvents command, bool suspendable = false) { Command = command; DynamicsOn = false; command.Start(); }
        public void StartDynamics() { DynamicsOn = true; }
        public void StartDefaultCommand() { (Command as IPrimitiveCommandEvents)?.Cleanup(); (Command as ILocateCommandEvents)?.Cleanup(); Command = null; DynamicsOn = false; }
        public Point3d GetHitPoint() => hitPoint;
        /// <summary>What the host does on a data button click at the point in the view.</summary>
        public void PickPoint(Point3d point, View view, Element hit = null)
        {
            hitPoint = point;
            if (Command is IPrimitiveCommandEvents p) p.DataPoint(ref point, view);
            else if (Command is ILocateCommandEvents l) l.Accept(hit, ref point, view);
        }
        /// <summary>What the host does when the cursor moves with dynamics on.</summary>
        public void MoveCursor(Point3d point, View view)
        {
            if (!DynamicsOn) return;
            if (Command is IPrimitiveCommandEvents p) p.Dynamics(ref point, view, MsdDrawingMode.msdDrawingModeTemporary);
            else if (Command is ILocateCommandEvents l) l.Dynamics(ref point, view, MsdDrawingMode.msdDrawingModeTemporary);
        }
    }

    public class DesignFile
    {
        readonly Dictionary<string, object> customProperties = new Dictionary<string, object>();
        internal DesignFile(Application app)
        {
            Application = app;
            Levels = new Levels(); Levels.Add(new Level { Number = 1, Name = "Default" });
            Models = new ModelReferences(); Models.Add(new ModelReference(this));
            Views = new Views(); for (int i = 0; i < 8; i++) Views.Add(new View { IsOpen = i == 0, Rotation = new Matrix3d { RowX = new Point3d { X = 1 }, RowY = new Point3d { Y = 1 }, RowZ = new Point3d { Z = 1 } } });
            Fonts = new Fonts(); Fonts.Add(new Font { Name = "Arial", Type = MsdFontType.msdFontTypeWindowsTrueType });
        }
        internal Application Application { get; }
        public bool IsActive => true;
        public string Path { get; set; } = System.IO.Path.GetTempPath();
        public string Name { get; set; } = "stand-in.dgn";
        public Levels Levels { get; }
        public ModelReferences Models { get; }
        public Views Views { get; }
        public Fonts Fonts { get; }
        public Fence Fence { get; } = new Fence();
        /// <summary>
        /// This stub returns a fixed grey ramp built in ColorTable below, not the design file's own
        /// colour table as MicroStation does.
        /// </summary>
        public ColorTable ExtractColorTable() => new ColorTable();
        public bool CustomPropertyExists(string name) => customProperties.ContainsKey(name);
        public object GetCustomProperty(string name) => customProperties.TryGetValue(name, out var v) ? v : null;
        public void SetCustomProperty(string name, object value) { customProperties[name] = value; }
        public Level AddNewLevel(string name) { var l = new Level { Number = Levels.Count + 1, Name = name }; Levels.Add(l); return l; }
        /// <summary>
        /// This stub does nothing here, unlike MicroStation, which writes level changes to the
        /// file. AddNewLevel has already put the new level into Levels, so later reads see it
        /// without this call.
        /// </summary>
        public void RewriteLevels() { }
    }

    /// <summary>One-based collection, as the host's collections are.</summary>
    public class OneBasedList<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        public T this[int index] => items[index - 1];
        public int Count => items.Count;
        internal void Add(T item) { items.Add(item); }
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
    public class Levels : OneBasedList<Level> { }
    public class Views : OneBasedList<View> { }
    public class Fonts : OneBasedList<Font>
    {
        public Font Find(MsdFontType type, string name, object designFile) => this.FirstOrDefault(f => f.Type == type && f.Name == name) ?? throw new ArgumentException("Font not found: " + name);
    }
    public class ModelReferences : OneBasedList<ModelReference> { }
    public class Attachments : OneBasedList<Attachment> { }
    public class Attachment { public string AttachName { get; set; } public bool IsMissingFile { get; set; } public bool IsMissingModel { get; set; } public Levels Levels { get; set; } public DesignFile DesignFile { get; set; } }

    public class Font { public string Name { get; set; } public MsdFontType Type { get; set; } }

    public class Level
    {
        readonly HashSet<View> hidden = new HashSet<View>();
        static int nextId = 1;
        public long ID { get; } = nextId++;
        public int Number { get; set; }
        public string Name { get; set; }
        public int ElementColor { get; set; }
        /// <summary>The COM indexed property IsEffectivelyDisplayedInView[view].</summary>
        public DisplayedInView IsEffectivelyDisplayedInView => new DisplayedInView(this);
        public struct DisplayedInView { readonly Level level; internal DisplayedInView(Level l) { level = l; } public bool this[View view] => level.get_IsDisplayedInView(view); }
        public bool get_IsDisplayedInView(View view) => !hidden.Contains(view);
        public void set_IsDisplayedInView(View view, bool value) { if (value) hidden.Remove(view); else hidden.Add(view); }
        public bool get_IsEffectivelyDisplayedInView(View view) => get_IsDisplayedInView(view);
    }

    /// <summary>
    /// Redraw has an empty body in this stub; in MicroStation it refreshes the view's display.
    /// </summary>
    public class View { public bool IsOpen { get; set; } public Matrix3d Rotation { get; set; } public Point3d Center { get; set; } public Point3d Extents { get; set; } public void Redraw() { } }

    public class ColorTable
    {
        /// <summary>A plain 256-entry table of packed colours (red in the lowest byte): grey ramp.</summary>
        public int GetColorAtIndex(int index) { int g = Math.Max(0, Math.Min(255, index)); return g + (g << 8) + (g << 16); }
        public int FindClosestColor(int packed) { int r = packed & 255, g = (packed >> 8) & 255, b = (packed >> 16) & 255; return (r + g + b) / 3; }
    }

    public class DatabaseLink { public int Mslink { get; set; } public MsdDatabaseLinkage LinkType { get; set; } }

    public class Fence
    {
        public bool IsDefined { get; set; }
        /// <summary>
        /// This stub always returns an empty enumerator, whatever the arguments and whether
        /// IsDefined is set. MicroStation enumerates the elements inside or overlapping the fence.
        /// </summary>
        public ElementEnumerator GetContents(bool inside, bool overlap) => new ElementEnumerator(Enumerable.Empty<Element>());
    }

    public class ElementScanCriteria
    {
        Range3d? range; Level level;
        public void Reset() { range = null; level = null; }
        public void IncludeOnlyWithinRange(ref Range3d r) { range = r; }
        /// <summary>
        /// This stub ignores the call, so a scan still returns elements on hidden levels. In
        /// MicroStation this limits the scan to displayed elements.
        /// </summary>
        public void IncludeOnlyVisible() { }
        public void IncludeLevel(Level l) { level = l; }
        internal bool Matches(Element e)
        {
            if (level != null && e.Level != level) return false;
            if (range == null) return true;
            var r = range.Value;
            return e.Points().All(p => p.X >= r.Low.X && p.X <= r.High.X && p.Y >= r.Low.Y && p.Y <= r.High.Y && p.Z >= r.Low.Z && p.Z <= r.High.Z);
        }
    }

    public class ElementScanCriteriaClass : ElementScanCriteria { }

    public class ElementEnumerator
    {
        readonly IEnumerator<Element> inner;
        public ElementEnumerator(IEnumerable<Element> elements) { inner = elements.ToList().GetEnumerator(); }
        public bool MoveNext() => inner.MoveNext();
        public Element Current => inner.Current;
    }

    /// <summary>The active model: elements added here get an ID and are read back by Scan.</summary>
    public class ModelReference
    {
        readonly List<Element> elements = new List<Element>();
        readonly HashSet<Element> selected = new HashSet<Element>();
        long nextId = 1;
        internal ModelReference(DesignFile file) { DesignFile = file; }
        public DesignFile DesignFile { get; }
        public Attachments Attachments { get; } = new Attachments();
        public void AddElement(Element element) { element.ID = nextId++; element.FilePosition = element.ID; element.Model = this; elements.Add(element); DesignFile.Application.RaiseModelChange(this, MsdModelChangeType.msdModelChangeTypeCreate); }
        public void RemoveElement(Element element) { elements.Remove(element); selected.Remove(element); DesignFile.Application.RaiseModelChange(this, MsdModelChangeType.msdModelChangeTypeDelete); }
        public void ReplaceElement(Element oldElement, Element newElement)
        {
            int i = elements.IndexOf(oldElement);
            if (i < 0) throw new ArgumentException("Element not in model");
            newElement.ID = oldElement.ID; newElement.FilePosition = oldElement.FilePosition; newElement.Model = this; elements[i] = newElement;
        }
        public ElementEnumerator Scan(ElementScanCriteria criteria = null) => new ElementEnumerator(elements.Where(e => criteria == null || criteria.Matches(e)));
        public bool AnyElementsSelected => selected.Count > 0;
        public ElementEnumerator GetSelectedElements() => new ElementEnumerator(elements.Where(selected.Contains));
        public void SelectElement(Element element, bool displayAsSelected = true) { selected.Add(element); }
        public void UnselectElement(Element element) { selected.Remove(element); }
        public void UnselectAllElements() { selected.Clear(); }
    }

    public class Element
    {
        readonly List<DatabaseLink> links = new List<DatabaseLink>();
        public long ID { get; internal set; }
        public long FilePosition { get; internal set; }
        internal ModelReference Model { get; set; }
        public int Color { get; set; }
        public int LineWeight { get; set; }
        public Level Level { get; set; }
        public virtual MsdElementType Type => MsdElementType.msdElementTypeLine;
        internal virtual IEnumerable<Point3d> Points() => Enumerable.Empty<Point3d>();
        public DatabaseLink[] GetDatabaseLinks(MsdDatabaseLinkage type, int entity) => links.Where(l => l.LinkType == type).ToArray();
        public void AddDatabaseLink(DatabaseLink link) { links.Add(link); }
        public void RemoveAllDatabaseLinks() { links.Clear(); }
        /// <summary>
        /// Rewrite and Redraw have empty bodies in this stub. In MicroStation, Rewrite stores an
        /// element's changes in the design file and Redraw displays it. Here AddElement keeps the
        /// same object in the model's list, so property changes show in later scans without
        /// Rewrite.
        /// </summary>
        public void Rewrite() { }
        public void Redraw(MsdDrawingMode mode = MsdDrawingMode.msdDrawingModeNormal) { }
        /// <summary>The native descriptor lives in the host's own memory; the stand-in has none.</summary>
        public long MdlElementDescrP(bool rewritable = false) => throw new NotSupportedException("Native element descriptors need the host program");
        public bool IsLineElement() => this is LineElement;
        public bool IsTextElement() => this is TextElement;
        public bool IsShapeElement() => this is ShapeElement;
        public bool IsComplexShapeElement() => this is ComplexShapeElement;
        public bool IsCellElement() => this is CellElement;
        public LineElement AsLineElement() => (LineElement)this;
        public TextElement AsTextElement() => (TextElement)this;
        public ShapeElement AsShapeElement() => (ShapeElement)this;
        public ComplexShapeElement AsComplexShapeElement() => (ComplexShapeElement)this;
        public CellElement AsCellElement() => (CellElement)this;
    }

    public class LineElement : Element
    {
        readonly Point3d[] vertices;
        public LineElement(Point3d[] vertices) { this.vertices = (Point3d[])vertices.Clone(); }
        public override MsdElementType Type => vertices.Length > 2 ? MsdElementType.msdElementTypeLineString : MsdElementType.msdElementTypeLine;
        public Point3d[] GetVertices() => (Point3d[])vertices.Clone();
        internal override IEnumerable<Point3d> Points() => vertices;
    }
    public class ShapeElement : LineElement { public ShapeElement(Point3d[] vertices) : base(vertices) { } public override MsdElementType Type => MsdElementType.msdElementTypeShape; }
    public class EllipseElement : LineElement { public EllipseElement(Point3d[] throughPoints) : base(throughPoints) { } public override MsdElementType Type => MsdElementType.msdElementTypeEllipse; }
    public class CellElement : Element
    {
        readonly List<Element> children;
        public CellElement(IEnumerable<Element> children) { this.children = children.ToList(); }
        public override MsdElementType Type => MsdElementType.msdElementTypeCellHeader;
        public ElementEnumerator GetSubElements() => new ElementEnumerator(children);
        internal override IEnumerable<Point3d> Points() => children.SelectMany(c => c.Points());
    }
    public class ComplexShapeElement : CellElement { public ComplexShapeElement(IEnumerable<Element> children) : base(children) { } public override MsdElementType Type => MsdElementType.msdElementTypeComplexShape; }

    public class TextStyle
    {
        public double Height { get; set; } = 1;
        public double Width { get; set; } = 1;
        public double InterCharacterSpacing { get; set; }
        public Font Font { get; set; } = new Font { Name = "Arial", Type = MsdFontType.msdFontTypeWindowsTrueType };
        public MsdTextJustification Justification { get; set; } = MsdTextJustification.msdTextJustificationLeftBottom;
        public int Color { get; set; }
    }

    public class TextElement : Element
    {
        public TextElement(string text, Point3d origin, Matrix3d rotation) { Text = text; Origin = origin; Rotation = rotation; }
        public override MsdElementType Type => MsdElementType.msdElementTypeText;
        public string Text { get; set; }
        public Point3d Origin { get; set; }
        public Matrix3d Rotation { get; set; }
        public TextStyle TextStyle { get; } = new TextStyle();
        /// <summary>Each character takes the style's width plus the spacing; the height is the style's.</summary>
        public void GetTotalTextSize(out double length, out double height) { length = (Text ?? "").Length * (TextStyle.Width + TextStyle.InterCharacterSpacing); height = TextStyle.Height; }
        internal override IEnumerable<Point3d> Points() { yield return Origin; }
    }
}
