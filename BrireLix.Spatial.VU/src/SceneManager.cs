/*
 * Acts as the hub that ties layers, scene views, editing, tracking, selection, commands, undo and
 * settings together for the spatial viewer; this partial class holds its shared state. Every scene
 * sits in _SceneList, and most setters push their change to those scenes or repaint them.
 * Transient drawing goes through RefreshDynamics, which calls each DrawDynamics subscriber for the
 * main scenes. The vertex-edit and tracking setters add and remove their own draw handlers on that
 * event, so turning a mode on makes it visible on the next refresh. Changes reach callers through
 * events, and the projection setter rescales and recentres every scene.
 */
using DevExpress.XtraPrinting;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.DashBoard;
using BrireLix.Spatial.VU.Printing;
using BrireLix.Spatial.VU.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Point = System.Drawing.Point;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace BrireLix.Spatial.VU
{
  public partial class SceneManager
  {
    /// <summary>
    /// Static, so all SceneManager instances share it. KnownLayerLoaders hands out this same list,
    /// so adding through the property changes this field.
    /// </summary>
    private static List<Assembly> knownLayerLoaders = new List<Assembly>();
    private LayerSet layerSet;
    private Layer workLayer;
    private PrintTemplateItem currentPrintTemplate;
    private bool enableConstraints = true;
    private DashBoardList dashBoards = new DashBoardList();
    private PrintTemplateList printTemplates = new PrintTemplateList();
    private System.Xml.Serialization.IXmlSerializable storyBoardData;
    private bool storyBoardDirty;
    /// <summary>
    /// Holds both main scenes and print-preview scenes, told apart by PrintPreviewScene.
    /// RefreshScenes, LayerDataChanged, the projection setter and the cursor setters loop over
    /// every entry.
    /// </summary>
    protected internal SceneList _SceneList = new SceneList();
    /// <summary>
    /// Null whenever ProjectionWKT is set to a blank string. ViewInputScaleFactor then falls back
    /// to 1.
    /// </summary>
    private CoordinateTransformation.CoordinateSystemData projectionData;
    private int srid;
    private string projectionWKT = string.Empty;
    private Layer currentLayer;
    private LayerThemeItem currentThemeItem;
    public Func<IEnumerable<Layer>> GetSelectedLayers;
    public EditObjectOperations EditObjectOperations;
    private bool skeletonEditing = true;
    private Brush editBrush = new SolidBrush(Color.FromArgb(64, (int) byte.MaxValue, 0, 0));
    private Pen editPen = new Pen(Color.Gray, 3f);
    private Font editHandleNumberFont = new Font("Arial", 8f, GraphicsUnit.Point);
    private Brush editHandleNumberBrush = new SolidBrush(Color.Gray);
    private bool drawEditVertexNumbers = false;
    /// <summary>
    /// -1 means no vertex is hooked. Each vertex-edit method returns early while this is negative.
    /// </summary>
    private int hookedEditVertex = -1;
    /// <summary>
    /// The MaxEditHandles setter keeps this within 2 to 500.
    /// </summary>
    private int maxEditHandles = 50;
    /// <summary>
    /// The other end of the range that DeleteEditVertexRange removes together with the hooked
    /// vertex. -1 means none is selected.
    /// </summary>
    private int selectedEditVertex = -1;
    private Geometry editGeometry = (Geometry) null;
    private Image editVertexHandleImage = (Image) null;
    private Image editVertexSelectedHandleImage = (Image) null;
    private Layer newObjectLayer = (Layer) null;
    private SPoint3D? baseWorldLocation;
    private SpatialVUScene mainScene;
    private SpatialVUScene activeScene;
    private SpatialVUScene focusedScene;
    private ScriptItemList scriptItems = new ScriptItemList();
    private Func<SPoint3D, SPoint3D> snapFilter;
    private LineStringZ trackedLineString;
    private bool fillTrackLineString;
    private LineStringZ followedLineString;
    private SPoint3D followedStartPoint;
    /// <summary>
    /// Set by the FollowedLineString setter to the tracked line's vertex count at the moment
    /// following begins.
    /// </summary>
    private int followedStartIndex;
    private bool trackingLineStringActive;
    private SPoint3D trackedGeometryBasePoint;
    /// <summary>
    /// This list object is kept for the life of the manager. The TrackedGeometry and
    /// TrackedGeometries setters replace its contents, not the reference.
    /// </summary>
    private List<Geometry> trackedGeometries = new List<Geometry>();
    private bool trackingGeometryActive;
    private RenderAttributesSet trackedGeometryRenderSet = new RenderAttributesSet()
    {
      Working = new RenderAttributes(SVUColor.Gray, 3f),
      WorkingBorder = new RenderAttributes(SVUColor.Black, 1f)
    };
    private Geometry lastSelected;
    private BrireLix.Spatial.VU.Commands.ICommandHandler defaultCommand = new BrireLix.Spatial.VU.Commands.DefaultCommand();
    /// <summary>
    /// When CurrentCommand is assigned null, it falls back to defaultCommand.
    /// </summary>
    private BrireLix.Spatial.VU.Commands.ICommandHandler currentCommand = new BrireLix.Spatial.VU.Commands.DefaultCommand();
    private Action<string> promptHandler;
    private Func<string, bool, bool> messageBoxHandler;
    private Action<string, ParameterSet, IEnumerable<string>> editParametersHandler;
    private UndoStack undoStack = new UndoStack();
    /// <summary>
    /// Strict threshold for undo. A geometry with this many vertices or more is recorded with state
    /// Ignored instead of the requested state.
    /// </summary>
    private int maxUndoVertexCount = 100000;
    private bool isReadOnly;
    private Cursor snapCursor;
    private Cursor defaultCursor = Cursors.Cross;
    private Cursor cursor = Cursors.Cross;
    private ViewStateList globalBookMarks = new ViewStateList();
    public SceneManager.SaveGlobalBookMarksDelegate SaveGlobalBookmarks;
    private bool escapeKeyCancelRequested;
    private bool userLayerRenderAttributes = true;
    private RenderAttributes drawRenderAttributes = new RenderAttributes()
    {
      Width = 1f,
      Colour = SVUColor.Red
    };
    private RenderAttributes drawBorderRenderAttributes = new RenderAttributes()
    {
      Width = 0.0f,
      Colour = SVUColor.Black
    };
    public Func<Layer, Geometry, Action<DataRow>, DataRow> AddLayerRecordFunction;
    private ParameterSet parameters = new ParameterSet();
    private string appName = "Views";
    private ParameterSet localSettings = new ParameterSet();
    private int tipDelay = 3000;
    private int hookResolution = 3;
    private int snapResolution = 3;
    private SceneManager.SnapTypeEnum snapType;
    private DataSet dataSet = new DataSet();
    private string basePath = string.Empty;
    private Dictionary<string, string> uiSettings = new Dictionary<string, string>((IEqualityComparer<string>) new CaseInsensitiveComparer());
    private PropertyBag addinPropertyBag = new PropertyBag();
    private IBusyNotify busyNotify;
    public Func<Type, IEnumerable<object>> ServiceProviders;

    /// <summary>
    /// The layer set is built before anything else. The projection data is taken from the initial
    /// empty WKT. A failure while loading local settings is swallowed so that construction still
    /// completes. Because LoadLocalSettings clears the set before reading, a failed load leaves it
    /// empty, and the LocalSettings getter then tries again on first read.
    /// </summary>
    public SceneManager()
    {
      this.layerSet = new LayerSet(this, null);
      this.projectionData = CoordinateTransformation.GetInfo(this.projectionWKT);
      this.busyNotify = (IBusyNotify) new DefaultBusyNotify(this);
      try
      {
        this.LoadLocalSettings();
      }
      catch
      {
      }
    }

    public static IList<Assembly> KnownLayerLoaders => (IList<Assembly>) SceneManager.knownLayerLoaders;

    public LayerSet LayerSet => this.layerSet;

    public IEnumerable<Layer> AllLayers => this.layerSet.ItemsPlusDescendents;

    /// <summary>
    /// Created lazily on first read. WorkLayerSetup checks the field directly, so asking it never
    /// creates the layer.
    /// </summary>
    public Layer WorkLayer
    {
      get
      {
        if (this.workLayer == null)
          this.CreateWorkLayer();
        return this.workLayer;
      }
    }

    public bool WorkLayerSetup => this.workLayer != null;

    /// <summary>
    /// Accepts two XML roots. "VUData" becomes one layer named from its "name" attribute.
    /// "VULayers" becomes an unnamed container whose children are read from the element, with the
    /// file name as its description. Any other root throws SpatialVUException. Image paths are
    /// resolved against the file's folder. Background layers go to index 0 of LayerSet and others
    /// are appended. Relations are applied to the dataset only after the layer has been added.
    /// </summary>
    public Layer LoadLayerFile(string path)
    {
      XmlDocument xmlDocument = new XmlDocument();
      xmlDocument.Load(path);
      Layer layer;
      if (xmlDocument.DocumentElement.Name == "VUData")
      {
        layer = new Layer(this, XmlHelper.Attribute(xmlDocument.DocumentElement, "name", string.Empty), (LayerSet) null, true);
        layer.ReadXML(xmlDocument.DocumentElement);
      }
      else
      {
        if (!(xmlDocument.DocumentElement.Name == "VULayers"))
          throw new SpatialVUException("SvuSceneReadFileError");
        layer = new Layer(this, string.Empty, (LayerSet) null, false);
        layer.Children.ReadXML(xmlDocument.DocumentElement);
        layer.Description = Path.GetFileName(path);
      }
      layer.SourcePath = path;
      layer.MakeImagePathsAbsolute(Path.GetDirectoryName(path));
      layer.MakeImagePathsAbsolute(Path.GetDirectoryName(path));
      layer.SetBaseline(false);
      if (layer.IsBackgroundLayer)
        this.LayerSet.Insert(0, layer, true);
      else
        this.LayerSet.Add(layer, false, true);
      layer.Relations.ApplyToDataSet();
      return layer;
    }

    /// <summary>
    /// Every assignment acts, even when the value is unchanged. True re-applies the relations of
    /// each layer enumerated from LayerSet, and false removes them.
    /// </summary>
    public bool EnableConstraints
    {
      get => this.enableConstraints;
      set
      {
        this.enableConstraints = value;
        if (this.enableConstraints)
        {
          foreach (Layer layer in this.LayerSet)
            layer.Relations.ApplyToDataSet();
        }
        else
        {
          foreach (Layer layer in this.LayerSet)
            layer.Relations.RemoveFromDataSet();
        }
      }
    }

    /// <summary>
    /// Constraints are removed while the non-auto-load layers load and are applied again
    /// afterwards. A null return means both steps succeeded. A load error takes precedence: when
    /// the load fails, any error from re-applying is swallowed and the load error is returned. When
    /// only the re-apply fails, its exception is returned.
    /// </summary>
    public Exception LoadOfflineLayers(Func<string, bool> notifier = null)
    {
      this.EnableConstraints = false;
      Exception e = this.layerSet.LoadNonAutoLoad(true, notifier);
      if (e == null)
      {
        try
        {
          this.EnableConstraints = true;
        }
        catch (Exception ex)
        {
          return ex;
        }
      }
      else
      {
        try
        {
          this.EnableConstraints = true;
        }
        catch
        {
        }
      }
      return e;
    }

    public DashBoardList DashBoards => this.dashBoards;

    public PrintTemplateList PrintTemplates => this.printTemplates;

    public PrintTemplateItem CurrentPrintTemplate
    {
      get => this.currentPrintTemplate;
      set => this.currentPrintTemplate = value;
    }

    /// <summary>
    /// Only a different reference marks the storyboard dirty. Reassigning the same object leaves
    /// StoryBoardDirty unchanged until MakeStoryBoardClean resets it.
    /// </summary>
    public System.Xml.Serialization.IXmlSerializable StoryBoardData
    {
      get => this.storyBoardData;
      set
      {
        if (this.storyBoardData == value)
          return;
        this.storyBoardData = value;
        this.storyBoardDirty = true;
      }
    }

    public bool StoryBoardDirty => this.storyBoardDirty;

    public void MakeStoryBoardClean() => this.storyBoardDirty = false;

    /// <summary>
    /// Raises CurrentLayerChanged, the same event as CurrentLayer. There is no equality check, so
    /// assigning the current value still notifies listeners.
    /// </summary>
    public LayerThemeItem CurrentThemeItem
    {
      get => this.currentThemeItem;
      set
      {
        this.currentThemeItem = value;
        EventHandler currentLayerChanged = this.CurrentLayerChanged;
        if (currentLayerChanged == null)
          return;
        currentLayerChanged((object) this, EventArgs.Empty);
      }
    }

    public Layer CurrentLayer
    {
      get => this.currentLayer;
      set
      {
        this.currentLayer = value;
        EventHandler currentLayerChanged = this.CurrentLayerChanged;
        if (currentLayerChanged == null)
          return;
        currentLayerChanged((object) this, EventArgs.Empty);
      }
    }

    public event EventHandler CurrentLayerChanged;

    public SceneList SceneList => this._SceneList;

    public void RefreshScenes()
    {
      foreach (SpatialVUScene scenes in this._SceneList)
        scenes.Refresh();
    }

    public event EventHandler OnDrawingComplete;

    internal void RaiseDrawingComplete(object sender)
    {
      EventHandler onDrawingComplete = this.OnDrawingComplete;
      if (onDrawingComplete == null)
        return;
      onDrawingComplete(sender, EventArgs.Empty);
    }

    public event EventHandler OnProjectLoaded;

    public void FireOnProjectLoaded()
    {
      EventHandler onProjectLoaded = this.OnProjectLoaded;
      if (onProjectLoaded == null)
        return;
      onProjectLoaded((object) this, EventArgs.Empty);
    }

    public event EventHandler OnDrawingStart;

    internal void RaiseDrawingStart(object sender)
    {
      EventHandler onDrawingStart = this.OnDrawingStart;
      if (onDrawingStart == null)
        return;
      onDrawingStart(sender, new EventArgs());
    }

    public event SceneManager.ViewEventDelegate OnViewChanged;

    internal void RaiseViewChanged(SpatialVUScene sender)
    {
      SceneManager.ViewEventDelegate onViewChanged = this.OnViewChanged;
      if (onViewChanged == null)
        return;
      onViewChanged(sender);
    }

    /// <summary>
    /// Both LastScene and FirstScene search only print-preview scenes and return null when there
    /// are none. MainScenes returns the remaining scenes.
    /// </summary>
    public SpatialVUScene LastScene() => this._SceneList.FindLast((Predicate<SpatialVUScene>) (a => a.PrintPreviewScene));

    public SpatialVUScene FirstScene() => this._SceneList.Find((Predicate<SpatialVUScene>) (a => a.PrintPreviewScene));

    public IList<SpatialVUScene> MainScenes() => this._SceneList.FindAll((Predicate<SpatialVUScene>) (a => !a.PrintPreviewScene));

    public event SceneManager.DrawDynamicsDelegate DrawDynamics;

    public event SceneManager.DrawPrintDynamicsDelegate DrawPrintDynamics;

    public event SceneManager.DrawDXDynamicsDelegate DrawDXDynamics;

    public void FireDrawPrintDynamics(SceneSettings s, Graphics g)
    {
      SceneManager.DrawPrintDynamicsDelegate printDynamics = this.DrawPrintDynamics;
      if (printDynamics == null)
        return;
      printDynamics(s, g);
    }

    public void FireDrawDXDynamics(SceneSettings s, IGraphics g)
    {
      SceneManager.DrawDXDynamicsDelegate dxDynamics = this.DrawDXDynamics;
      if (dxDynamics == null)
        return;
      dxDynamics(s, g);
    }

    /// <summary>
    /// Does nothing when DrawDynamics has no subscribers. With scn null, every main scene is
    /// redrawn and print-preview scenes are left out. EndDynamicDraw runs even when
    /// StartDynamicDraw returned no Graphics. The using block disposes the Graphics after
    /// EndDynamicDraw. Exceptions from the scenes or from handlers are swallowed, so a failing
    /// handler only leaves the transient overlay stale.
    /// </summary>
    public void RefreshDynamics(SpatialVUScene scn = null)
    {
      try
      {
        if (this.DrawDynamics == null)
          return;
        if (scn == null)
        {
          foreach (SpatialVUScene mainScene in (IEnumerable<SpatialVUScene>) this.MainScenes())
          {
            using (Graphics g = mainScene.StartDynamicDraw())
            {
              if (g != null)
                this.DrawDynamics(mainScene, g);
              mainScene.EndDynamicDraw();
            }
          }
        }
        else
        {
          using (Graphics g = scn.StartDynamicDraw())
          {
            if (g != null)
              this.DrawDynamics(scn, g);
            scn.EndDynamicDraw();
          }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Invalidate is marshalled onto each scene's own thread with a blocking Invoke when the caller
    /// is on another thread. OnLayerDataChanged is then raised on the calling thread, with the
    /// layer as sender.
    /// </summary>
    public void LayerDataChanged(Layer layer)
    {
      foreach (SpatialVUScene scenes in this._SceneList)
      {
        if (scenes.InvokeRequired)
          scenes.Invoke((Delegate) new Action(scenes.Invalidate));
        else
          scenes.Invalidate();
      }
      this.FireLayerDataChanged((object) layer, EventArgs.Empty);
    }

    public void FireLayerDataChanged(object sender, EventArgs args)
    {
      EventHandler onLayerDataChanged = this.OnLayerDataChanged;
      if (onLayerDataChanged == null)
        return;
      onLayerDataChanged(sender, args);
    }

    public event EventHandler OnLayerDataChanged;

    public event SceneManager.LayerColumnDataChangedDelegate LayerColumnDataChanged;

    public void FireLayerColumnDataChanged(Layer layer, IEnumerable<string> columns)
    {
      SceneManager.LayerColumnDataChangedDelegate columnDataChanged = this.LayerColumnDataChanged;
      if (columnDataChanged == null)
        return;
      columnDataChanged(layer, columns);
    }

    /// <summary>
    /// The reciprocal of the projection's input scale factor. For example, a factor of 0.5 gives
    /// 2.0, and no projection gives 1.0.
    /// </summary>
    public double ViewInputScaleFactor => this.projectionData == null ? 1.0 : 1.0 / this.projectionData.GetInputScalefactor();

    public int SRID
    {
      get => this.srid;
      set => this.srid = value;
    }

    /// <summary>
    /// The value must be non-null because it is trimmed. Values that differ only in case or
    /// surrounding spaces count as unchanged and do nothing. SRID is not touched here.
    /// ProjectionChanged is raised after the scenes are refreshed, whether the new value is blank
    /// or a real projection.
    /// </summary>
    public string ProjectionWKT
    {
      get => this.projectionWKT;
      set
      {
        if (string.Compare(this.projectionWKT.Trim(), value.Trim(), true) == 0)
          return;
        string oldProjectionWKT = this.projectionWKT;
        this.projectionWKT = value;
        if (this.projectionWKT.Trim() == string.Empty)
        {
          // With a blank projection there is no input scaling, so every scene's factor returns to
          // 1.
          this.projectionData = (CoordinateTransformation.CoordinateSystemData) null;
          this.layerSet.ClearInputData(true);
          this.layerSet.RefreshCoordinateTransforms(true);
          foreach (SpatialVUScene scenes in this._SceneList)
          {
            // The scale is read before the factor changes and written back afterwards. Each scene
            // then re-derives its view under the new factor while keeping the same nominal scale.
            double viewScale = scenes.ViewScale;
            scenes.ViewScaleInputFactor = 1.0;
            scenes.ViewScale = viewScale;
          }
          this.RefreshScenes();
        }
        else
        {
          this.projectionData = CoordinateTransformation.GetInfo(this.projectionWKT);
          // A scale factor of 2, for example, sets each scene's ViewScaleInputFactor to 0.5.
          double scalefactor = this.projectionData.GetInputScalefactor();
          this.layerSet.ClearInputData(true);
          this.layerSet.RefreshCoordinateTransforms(true);
          foreach (SpatialVUScene scenes in this._SceneList)
          {
            double viewScale = scenes.ViewScale;
            SPoint3D center = scenes.Center;
            // Only when there was an earlier projection can the old centre be carried over. It is
            // transformed from the old WKT to the new one and applied together with the old scale.
            if (oldProjectionWKT.Trim() != string.Empty)
            {
              try
              {
                CoordinateTransformation coordinateTransformation = new CoordinateTransformation(oldProjectionWKT, this.ProjectionWKT);
                scenes.ViewScaleInputFactor = 1.0 / scalefactor;
                scenes.SetViewScalePosition(viewScale, coordinateTransformation.Transform3D(center));
                continue;
              }
              catch
              {
                scenes.ViewScaleInputFactor = 1.0 / scalefactor;
                scenes.ViewScale = viewScale;
                continue;
              }
            }
            scenes.ViewScaleInputFactor = 1.0 / scalefactor;
            scenes.ViewScale = viewScale;
          }
          this.RefreshScenes();
        }
        EventHandler projectionChanged = this.ProjectionChanged;
        if (projectionChanged == null)
          return;
        projectionChanged((object) this, new EventArgs());
      }
    }

    public CoordinateTransformation.CoordinateSystemData ProjectionData => this.projectionData;

    public event EventHandler ProjectionChanged;

    public bool SkeletonEditing
    {
      get => this.skeletonEditing;
      set => this.skeletonEditing = value;
    }

    public Brush EditBrush
    {
      get => this.editBrush;
      set => this.editBrush = value;
    }

    public Pen EditPen
    {
      get => this.editPen;
      set => this.editPen = value;
    }

    public Font EditHandleNumberFont
    {
      get => this.editHandleNumberFont;
      set => this.editHandleNumberFont = value;
    }

    public Brush EditHandleNumberBrush
    {
      get => this.editHandleNumberBrush;
      set => this.editHandleNumberBrush = value;
    }

    public bool DrawEditVertexNumbers
    {
      get => this.drawEditVertexNumbers;
      set => this.drawEditVertexNumbers = value;
    }

    /// <summary>
    /// The Delete flag is set and EditObjectChanged is raised even when the geometry is not
    /// vertex-editable or the deletion reports failure. Scenes are repainted only when a vertex was
    /// actually removed. The hooked index is not reset here.
    /// </summary>
    public void DeleteEditVertex()
    {
      if (this.hookedEditVertex < 0 || this.editGeometry == null)
        return;
      IVertexEditable baseObject = this.editGeometry.BaseObject() as IVertexEditable;
      if (baseObject != null && baseObject.DeleteEditableVertex(this.hookedEditVertex))
        this.RefreshDynamics();
      this.EditObjectOperations.Delete = true;
      this.RaiseEditObjectChanged((EditObjectChangedEventArgs) null);
    }

    /// <summary>
    /// Needs both a hooked and a selected vertex. The geometry must be vertex-editable, because
    /// baseObject is used without a null check.
    /// </summary>
    public void DeleteEditVertexRange()
    {
      if (this.hookedEditVertex < 0 || this.editGeometry == null)
        return;
      int selectedEditVertex = this.selectedEditVertex;
      int editHookedVertexIndex = this.hookedEditVertex;
      if (selectedEditVertex == -1)
        return;
      // Orders the pair so that deletion starts from the lower index.
      if (selectedEditVertex < editHookedVertexIndex)
      {
        int lower = selectedEditVertex;
        selectedEditVertex = editHookedVertexIndex;
        editHookedVertexIndex = lower;
      }
      IVertexEditable baseObject = this.editGeometry.BaseObject() as IVertexEditable;
      // Deletes at the same lower index each time, because every removal shifts the later vertices
      // down by one. For example, hooked 5 and selected 2 deletes index 2 four times, which
      // removes the original vertices 2, 3, 4 and 5. The loop stops early if a deletion returns
      // false.
      for (int index = editHookedVertexIndex; index <= selectedEditVertex && baseObject.DeleteEditableVertex(editHookedVertexIndex); ++index)
      {
      }
      this.EditObjectOperations.Delete = true;
      this.RaiseEditObjectChanged((EditObjectChangedEventArgs) null);
      this.RefreshDynamics();
    }

    /// <summary>
    /// Uses the activeScene field directly, not the ActiveScene property, so the first-vertex case
    /// needs an active scene to have been set.
    /// </summary>
    public void InsertEditVertexBefore()
    {
      if (this.hookedEditVertex < 0 || this.editGeometry == null)
        return;
      IVertexEditable baseObject = this.editGeometry.BaseObject() as IVertexEditable;
      SPoint3D editableVertex1 = baseObject.GetEditableVertex(this.hookedEditVertex);
      SPoint3D p;
      // For an inner vertex the new point is the midpoint with the previous vertex: (100,0) after
      // (90,0) gives (95,0). Before vertex 0 there is nothing to average, so the point is placed
      // one twentieth of the active scene's world width back along the view's X axis.
      if (this.hookedEditVertex > 0)
      {
        SPoint3D editableVertex2 = baseObject.GetEditableVertex(this.hookedEditVertex - 1);
        p = (editableVertex1 + editableVertex2) / 2.0;
      }
      else
        p = editableVertex1 - this.activeScene.ViewXVector * this.activeScene.WorldWidth / 20.0;
      baseObject.InsertEditableVertexBefore(p, this.hookedEditVertex);
      this.EditObjectOperations.InsertVertexBefore = true;
      this.RaiseEditObjectChanged((EditObjectChangedEventArgs) null);
      this.RefreshDynamics();
    }

    public void InsertEditVertexAfter()
    {
      if (this.hookedEditVertex < 0 || this.editGeometry == null)
        return;
      IVertexEditable baseObject = this.editGeometry.BaseObject() as IVertexEditable;
      SPoint3D editableVertex1 = baseObject.GetEditableVertex(this.hookedEditVertex);
      SPoint3D p;
      // With a following vertex the midpoint is used: (10,0) then (14,0) gives (12,0).
      if (this.hookedEditVertex + 1 < baseObject.EditableVertexCount)
      {
        SPoint3D editableVertex2 = baseObject.GetEditableVertex(this.hookedEditVertex + 1);
        p = (editableVertex1 + editableVertex2) / 2.0;
      }
      else if (this.hookedEditVertex > 0)
      {
        SPoint3D editableVertex3 = baseObject.GetEditableVertex(this.hookedEditVertex - 1);
        // After the last vertex, half of the last segment is extended past its end: previous (6,0)
        // and last (10,0) give 10 + 4/2, which is (12,0). A single-vertex geometry falls through
        // to a step of one twentieth of the world width along the view's X axis.
        p = editableVertex1 + (editableVertex1 - editableVertex3) / 2.0;
      }
      else
        p = editableVertex1 + this.activeScene.ViewXVector * this.activeScene.WorldWidth / 20.0;
      baseObject.InsertEditableVertexAfter(p, this.hookedEditVertex);
      this.EditObjectOperations.InsertVertexAfter = true;
      this.RaiseEditObjectChanged((EditObjectChangedEventArgs) null);
      this.RefreshDynamics();
    }

    public void ReverseEditVertices()
    {
      if (this.editGeometry == null)
        return;
      // The Z variants are tested first. Geometries of any other type are left as they are, but
      // the change event and the repaint still happen.
      if (this.EditGeometry.BaseObject() is LineStringZ baseObject1)
        baseObject1.Reverse();
      else if (this.EditGeometry.BaseObject() is LineString baseObject2)
        baseObject2.Reverse();
      else if (this.EditGeometry.BaseObject() is MultiLineStringZ baseObject3)
        baseObject3.Reverse();
      else if (this.EditGeometry.BaseObject() is MultiLineString baseObject4)
        baseObject4.Reverse();
      this.RaiseEditObjectChanged((EditObjectChangedEventArgs) null);
      this.RefreshDynamics();
    }

    /// <summary>
    /// Acts only for undoable operations while an edit geometry exists. An Unchanged backing row is
    /// marked Modified so the edit shows up in the table's row state. The event is raised and the
    /// operation flags reset only when EditObjectChanged has subscribers; otherwise the flags keep
    /// accumulating.
    /// </summary>
    internal void NotifyEditObjectChanged(EditObjectOperations operations)
    {
      if (!this.IsUndoableOperation(operations) || this.EditGeometry == null)
        return;
      DataRow tag = this.EditGeometry.Tag as DataRow;
      if (tag != null && tag.RowState == DataRowState.Unchanged)
        tag.SetModified();
      if (this.EditObjectChanged != null)
      {
        EditObjectChangedEventArgs e = new EditObjectChangedEventArgs(operations);
        this.RaiseEditObjectChanged(e);
        this.EditObjectOperations = new EditObjectOperations();
      }
    }

    /// <summary>
    /// True when any of Added, Delete, InsertVertexAfter, InsertVertexBefore or Move is set.
    /// </summary>
    private bool IsUndoableOperation(EditObjectOperations operations)
    {
      if (operations.Added)
        return true;
      if (operations.Delete)
        return true;
      if (operations.InsertVertexAfter)
        return true;
      if (operations.InsertVertexBefore)
        return true;
      return operations.Move;
    }

    /// <summary>
    /// A null argument means the currently accumulated EditObjectOperations are reported.
    /// </summary>
    private void RaiseEditObjectChanged(EditObjectChangedEventArgs e)
    {
      if (e == null)
        e = new EditObjectChangedEventArgs(this.EditObjectOperations);
      SceneManager.ChangedEditObjectOperations editObjectChanged = this.EditObjectChanged;
      if (editObjectChanged != null)
        editObjectChanged(e.Operation);
    }

    public event SceneManager.ChangedEditObjectOperations EditObjectChanged;

    public int HookedEditVertex
    {
      get => this.hookedEditVertex;
      set
      {
        int editHookedVertexIndex = this.hookedEditVertex;
        // The value is capped at the last vertex index. For example, 7 on a four-vertex geometry
        // becomes 3. Negative values pass through unchanged, a vertex count of 0 gives -1, and no
        // vertex-editable geometry forces -1.
        this.hookedEditVertex = this.editGeometry == null || !(this.editGeometry.BaseObject() is IVertexEditable baseObject) ? -1 : Math.Min(value, baseObject.EditableVertexCount - 1);
        // The repaint is skipped only when nothing was hooked before or after.
        if (editHookedVertexIndex == -1 && this.hookedEditVertex == -1)
          return;
        this.RefreshDynamics();
      }
    }

    public int MaxEditHandles
    {
      get => this.maxEditHandles;
      // For example, 1000 is stored as 500 and 0 is stored as 2.
      set => this.maxEditHandles = Math.Max(Math.Min(value, 500), 2);
    }

    public int SelectedEditVertex => this.selectedEditVertex;

    /// <summary>
    /// Uses the same clamping as HookedEditVertex, but always repaints.
    /// </summary>
    public void SetSelectedEditVertex(int value)
    {
      this.selectedEditVertex = this.editGeometry == null || !(this.editGeometry.BaseObject() is IVertexEditable baseObject) ? -1 : Math.Min(value, baseObject.EditableVertexCount - 1);
      this.RefreshDynamics();
    }

    public Geometry EditGeometry => this.editGeometry;

    /// <summary>
    /// Assigning the current geometry does nothing. Otherwise both vertex indices are cleared and
    /// line-string tracking is switched off.
    /// </summary>
    public void SetEditGeometry(Geometry value)
    {
      if (value == this.editGeometry)
        return;
      this.hookedEditVertex = -1;
      this.selectedEditVertex = -1;
      // In skeleton mode the geometry being replaced is made visible again, because it was hidden
      // while it was drawn as dynamics.
      if (this.editGeometry != null && this.skeletonEditing)
        this.editGeometry.Visible = true;
      this.editGeometry = value;
      // The handler is removed before it may be added again, so it is never subscribed twice.
      // Removing a delegate that is not subscribed does nothing.
      this.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(this.DrawEditGeometryDynamics);
      this.TrackingLineStringActive = false;
      if (this.editGeometry != null && this.skeletonEditing)
      {
        // The new geometry is hidden from normal rendering and drawn only through
        // DrawEditGeometryDynamics as the transient overlay.
        this.editGeometry.Visible = false;
        this.DrawDynamics += new SceneManager.DrawDynamicsDelegate(this.DrawEditGeometryDynamics);
        this.RefreshDynamics();
      }
      else
        this.RefreshScenes();
    }

    public Image EditVertexHandleImage
    {
      get
      {
        // Loaded once from an embedded resource of the scene assembly. Setting null makes the next
        // read load it again. The selected-handle image below works the same way.
        if (this.editVertexHandleImage == null)
          this.editVertexHandleImage = Image.FromStream(typeof (SpatialVUScene).Assembly.GetManifestResourceStream("BrireLix.Spatial.VU.VUImages.VertexHandle.png"));
        return this.editVertexHandleImage;
      }
      set => this.editVertexHandleImage = value;
    }

    public Image EditVertexSelectedHandleImage
    {
      get
      {
        if (this.editVertexSelectedHandleImage == null)
          this.editVertexSelectedHandleImage = Image.FromStream(typeof (SpatialVUScene).Assembly.GetManifestResourceStream("BrireLix.Spatial.VU.VUImages.VertexHandleSelected.png"));
        return this.editVertexSelectedHandleImage;
      }
      set => this.editVertexSelectedHandleImage = value;
    }

    /// <summary>Description given to the layer made for new objects when there is none.</summary>
    public string NewObjectLayerName { get; set; } = "New Objects";

    /// <summary>
    /// NewObjectLayerChanged is raised on every assignment, including the same value.
    /// </summary>
    public Layer NewObjectlayer
    {
      get => this.newObjectLayer;
      set
      {
        this.newObjectLayer = value;
        EventHandler newObjectLayerChanged = this.NewObjectLayerChanged;
        if (newObjectLayerChanged == null)
          return;
        newObjectLayerChanged((object) this, EventArgs.Empty);
      }
    }

    public event EventHandler NewObjectLayerChanged;

    private void DrawEditGeometryDynamics(SpatialVUScene scene, Graphics g) => scene.DrawEditGeometry(g);

    public event EventHandler BaseWorldLocationChanged;

    public SPoint3D? BaseWorldLocation
    {
      get => this.baseWorldLocation;
      set
      {
        this.baseWorldLocation = value;
        EventHandler baseWorldLocationChanged = this.BaseWorldLocationChanged;
        if (baseWorldLocationChanged == null)
          return;
        baseWorldLocationChanged((object) this, new EventArgs());
      }
    }

    public SpatialVUScene MainScene
    {
      get
      {
        // A disposed scene is reported as null, but the field keeps its reference.
        return this.mainScene != null && this.mainScene.IsDisposed ? (SpatialVUScene) null : this.mainScene;
      }
      set => this.mainScene = value;
    }

    /// <summary>
    /// Clamps the index into range. For example, with three scenes 7 becomes 2 and -4 becomes 0.
    /// Only an empty list falls through to ActiveScene: the index becomes 0, which is not below a
    /// Count of 0.
    /// </summary>
    public SpatialVUScene GetByIndexOrActive(int index)
    {
      if (index >= this._SceneList.Count)
        index = this._SceneList.Count - 1;
      if (index < 0)
        index = 0;
      return index >= this._SceneList.Count ? this.ActiveScene : this._SceneList[index];
    }

    public SpatialVUScene ActiveScene
    {
      get
      {
        // Falls back to the focused scene when the active one is missing or disposed, and then to
        // the first listed scene or null. FocusedScene uses the same chain in the opposite order.
        // The setter compares against the raw field, not this fallback, and raises
        // ActiveSceneChanged only on change.
        SpatialVUScene scene = this.activeScene == null || this.activeScene.IsDisposed ? (SpatialVUScene) null : this.activeScene;
        if (scene == null)
        {
          scene = this.focusedScene == null || this.focusedScene.IsDisposed ? (SpatialVUScene) null : this.focusedScene;
          if (scene == null)
            scene = this._SceneList.FirstOrDefault<SpatialVUScene>();
        }
        return scene;
      }
      set
      {
        if (this.activeScene == value)
          return;
        this.activeScene = value;
        EventHandler activeSceneChanged = this.ActiveSceneChanged;
        if (activeSceneChanged == null)
          return;
        activeSceneChanged((object) this, EventArgs.Empty);
      }
    }

    public event EventHandler ActiveSceneChanged;

    public ScriptItemList ScriptItems
    {
      get => this.scriptItems;
      set => this.scriptItems = value;
    }

    public SpatialVUScene FocusedScene
    {
      get
      {
        SpatialVUScene scene = this.focusedScene != null && this.focusedScene.IsDisposed ? (SpatialVUScene) null : this.focusedScene;
        if (scene == null)
        {
          scene = this.activeScene != null && this.activeScene.IsDisposed ? (SpatialVUScene) null : this.activeScene;
          if (scene == null)
            scene = this._SceneList.FirstOrDefault<SpatialVUScene>();
        }
        return scene;
      }
      set
      {
        if (this.focusedScene == value)
          return;
        this.focusedScene = value;
        EventHandler focusedSceneChanged = this.FocusedSceneChanged;
        if (focusedSceneChanged == null)
          return;
        focusedSceneChanged((object) this, EventArgs.Empty);
      }
    }

    public event EventHandler FocusedSceneChanged;

    /// <summary>
    /// Reads the raw activeScene field, without the fallback chain. When no active scene is set it
    /// returns a default SPoint3D.
    /// </summary>
    public SPoint3D MouseWorldLocation() => this.activeScene?.MouseWorldLocation() ?? new SPoint3D();

    public Func<SPoint3D, SPoint3D> SnapFilter
    {
      get => this.snapFilter;
      set
      {
        this.snapFilter = value;
        EventHandler snapFilterChanged = this.SnapFilterChanged;
        if (snapFilterChanged == null)
          return;
        snapFilterChanged((object) this, new EventArgs());
      }
    }

    public event EventHandler SnapFilterChanged;

    public event SceneManager.SnapEventHandler SnapEvent;

    internal void RaiseSnap(SpatialVUScene scene, SceneManager.SnapData snapData)
    {
      SceneManager.SnapEventHandler snapEvent = this.SnapEvent;
      if (snapEvent == null)
        return;
      snapEvent(scene, snapData);
    }

    private void DrawTrackedGeometryDynamics(SpatialVUScene scene, Graphics g) => scene.DrawTrackedGeometries(g);

    private void DrawTrackedLineStringDynamics(SpatialVUScene scene, Graphics g) => scene.DrawTrackedLineString(g);

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public LineStringZ TrackedLineString
    {
      get => this.trackedLineString;
      set
      {
        this.trackedLineString = value;
        this.RefreshDynamics();
      }
    }

    public bool FillTrackLineString
    {
      get => this.fillTrackLineString;
      set
      {
        this.fillTrackLineString = value;
        this.RefreshDynamics();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public LineStringZ FollowedLineString
    {
      get => this.followedLineString;
      set
      {
        // The start index is captured only when following begins, that is when no followed line is
        // set yet. It records how many vertices the tracked line already had; with 4 tracked
        // vertices it is 4. Replacing an existing followed line keeps the earlier index.
        if (this.followedLineString == null)
          this.followedStartIndex = this.trackedLineString == null ? 0 : ((Geometry) this.trackedLineString).VertexCount;
        this.followedLineString = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SPoint3D FollowedStartPoint
    {
      get => this.followedStartPoint;
      set => this.followedStartPoint = value;
    }

    public int FollowedStartIndex
    {
      get => this.followedStartIndex;
      set => this.followedStartIndex = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool TrackingLineStringActive
    {
      get => this.trackingLineStringActive;
      set
      {
        this.trackingLineStringActive = value;
        // Every assignment drops the followed line, whether tracking is turned on or off.
        this.followedLineString = (LineStringZ) null;
        if (this.trackingLineStringActive)
        {
          // Turning tracking on starts an empty tracked line and clears BaseWorldLocation, which
          // raises BaseWorldLocationChanged. Turning it off keeps the tracked vertices.
          this.trackedLineString = new LineStringZ();
          this.BaseWorldLocation = new SPoint3D?();
        }
        // Removing the handler first keeps it subscribed at most once. Every scene, including
        // print-preview ones, is told the new state.
        this.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(this.DrawTrackedLineStringDynamics);
        if (this.trackingLineStringActive)
          this.DrawDynamics += new SceneManager.DrawDynamicsDelegate(this.DrawTrackedLineStringDynamics);
        foreach (SpatialVUScene scenes in this._SceneList)
          scenes.SetTrackingLineStringActive(value);
      }
    }

    public event SceneManager.DrawRefreshDelegate DrawRefreshLineString;

    internal void RaiseDrawRefreshLineString(Graphics g, Point[] pt)
    {
      SceneManager.DrawRefreshDelegate drawRefreshLineString = this.DrawRefreshLineString;
      if (drawRefreshLineString == null)
        return;
      drawRefreshLineString(g, pt);
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Geometry TrackedGeometry
    {
      set
      {
        // Setting null simply leaves the tracked list empty.
        this.trackedGeometries.Clear();
        if (value != null)
          this.trackedGeometries.Add(value);
        this.RefreshDynamics();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEnumerable<Geometry> TrackedGeometries
    {
      get => (IEnumerable<Geometry>) this.trackedGeometries;
      set
      {
        this.trackedGeometries.Clear();
        // The value must be non-null. Its items are copied into the owned list.
        this.trackedGeometries.AddRange(value);
        this.RefreshDynamics();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SPoint3D TrackedGeometryBasePoint
    {
      get => this.trackedGeometryBasePoint;
      set
      {
        this.trackedGeometryBasePoint = value;
        this.RefreshDynamics();
      }
    }

    public RenderAttributesSet TrackedGeometryRenderSet
    {
      get => this.trackedGeometryRenderSet;
      set
      {
        this.trackedGeometryRenderSet = value;
        this.RefreshDynamics();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool TrackingGeometryActive
    {
      get => this.trackingGeometryActive;
      set
      {
        this.trackingGeometryActive = value;
        this.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(this.DrawTrackedGeometryDynamics);
        if (this.trackingGeometryActive)
          this.DrawDynamics += new SceneManager.DrawDynamicsDelegate(this.DrawTrackedGeometryDynamics);
        // Only main scenes are told about the new state, whereas TrackingLineStringActive informs
        // print-preview scenes too.
        foreach (SpatialVUScene mainScene in (IEnumerable<SpatialVUScene>) this.MainScenes())
          mainScene.SetTrackingGeometryActive(value);
        this.RefreshDynamics();
      }
    }

    public event SceneManager.DrawRefreshDelegate DrawRefreshTrackedGeometry;

    public event EventHandler<MouseEventArgs> MouseClick;

    public event EventHandler<MouseEventArgs> MouseDoubleClick;

    public event EventHandler<MouseEventArgs> MouseMove;

    public event EventHandler<MouseEventArgs> MouseDown;

    public event EventHandler<MouseEventArgs> MouseUp;

    public event EventHandler<MouseEventArgs> MouseWheel;

    public event EventHandler<KeyPressEventArgs> KeyPress;

    public event EventHandler Click;

    public event EventHandler DoubleClick;

    /// <summary>
    /// Like the other raisers in this class, the delegate is copied to a local before the null
    /// check, so a handler removed in between cannot cause a call through a null delegate.
    /// </summary>
    internal void RaiseMouseClick(object sender, MouseEventArgs e)
    {
      EventHandler<MouseEventArgs> mouseClick = this.MouseClick;
      if (mouseClick == null)
        return;
      mouseClick(sender, e);
    }

    internal void RaiseMouseDoubleClick(object sender, MouseEventArgs e)
    {
      EventHandler<MouseEventArgs> mouseDoubleClick = this.MouseDoubleClick;
      if (mouseDoubleClick == null)
        return;
      mouseDoubleClick(sender, e);
    }

    internal void RaiseKeyPress(object sender, KeyPressEventArgs e)
    {
      EventHandler<KeyPressEventArgs> keyPress = this.KeyPress;
      if (keyPress == null)
        return;
      keyPress(sender, e);
    }

    internal void RaiseMouseMove(object sender, MouseEventArgs e)
    {
      EventHandler<MouseEventArgs> mouseMove = this.MouseMove;
      if (mouseMove == null)
        return;
      mouseMove(sender, e);
    }

    internal void RaiseMouseDown(object sender, MouseEventArgs e)
    {
      EventHandler<MouseEventArgs> mouseDown = this.MouseDown;
      if (mouseDown == null)
        return;
      mouseDown(sender, e);
    }

    internal void RaiseMouseUp(object sender, MouseEventArgs e)
    {
      EventHandler<MouseEventArgs> mouseUp = this.MouseUp;
      if (mouseUp == null)
        return;
      mouseUp(sender, e);
    }

    internal void RaiseClick(object sender, EventArgs e)
    {
      EventHandler click = this.Click;
      if (click == null)
        return;
      click(sender, e);
    }

    internal void RaiseDoubleClick(object sender, EventArgs e)
    {
      EventHandler doubleClick = this.DoubleClick;
      if (doubleClick == null)
        return;
      doubleClick(sender, e);
    }

    internal void RaiseMouseWheel(object sender, MouseEventArgs e)
    {
      EventHandler<MouseEventArgs> mouseWheel = this.MouseWheel;
      if (mouseWheel == null)
        return;
      mouseWheel(sender, e);
    }

    public void EnableContextMenu(bool enable)
    {
      foreach (SpatialVUScene scenes in this._SceneList)
        scenes.EnableContextMenu = enable;
    }

    /// <summary>
    /// rowRanges is a flat list of inclusive start and end pairs. For example, [1,3,10,12] matches
    /// row numbers 1 to 3 and 10 to 12, so the list must have an even length. Rows are matched only
    /// when the table maps to a displayed layer. HighlightedChanged is raised and the scenes
    /// repaint either way.
    /// </summary>
    public void UnHighlightRanges(List<int> rowRanges, DataTable dt, int rowNoColIndex)
    {
      int rangeIndex;
      using (WaitCursor waitCursor = new WaitCursor((Control) null))
      {
        Layer layer = Layer.FromObject((object) dt);
        if (layer != null && layer.Display)
        {
          foreach (DataRow row in (InternalDataCollectionBase) dt.Rows)
          {
            // Deleted and detached rows are skipped, because reading their values through the
            // indexer throws.
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
              continue;
            // The row number comes from the given column and is converted with Convert.ToInt32. A
            // DBNull value there throws.
            int rowNo = Convert.ToInt32(row[rowNoColIndex]);
            for (rangeIndex = 0; rangeIndex < rowRanges.Count; rangeIndex += 2)
            {
              if (rowRanges[rangeIndex] <= rowNo && rowRanges[rangeIndex + 1] >= rowNo)
              {
                Geometry geometry = row.GetGeometry();
                if (geometry != null)
                  geometry.Highlighted = false;
              }
            }
          }
        }
        this.FireHighlightedChanged();
        this.RefreshScenes();
      }
    }

    public void HighLightRanges(List<int> rowRanges, DataTable dt, int rowNoColindex, bool add = false)
    {
      // When add is false, the whole selection is cleared first. That clears LastSelected and
      // raises HighlightedChanged once before the final raise. Unlike UnHighlightRanges, this
      // method does not repaint the scenes.
      if (!add)
        this.UnSelectAll();
      Layer layer = Layer.FromObject((object) dt);
      if (layer != null && layer.Display)
      {
        foreach (DataRow row in (InternalDataCollectionBase) dt.Rows)
        {
          if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
          {
            int rowNo = Convert.ToInt32(row[rowNoColindex]);
            for (int rangeIndex = 0; rangeIndex < rowRanges.Count; rangeIndex += 2)
            {
              if (rowRanges[rangeIndex] <= rowNo && rowRanges[rangeIndex + 1] >= rowNo)
              {
                Geometry geometry = row.GetGeometry();
                if (geometry != null)
                  geometry.Highlighted = true;
              }
            }
          }
        }
      }
      this.FireHighlightedChanged();
    }

    /// <summary>
    /// SelectAll and FlipSelection skip non-selectable layers, but UnSelectAll clears every layer.
    /// LastSelected is cleared by unselecting and flipping, but not by selecting all.
    /// </summary>
    public void SelectAll()
    {
      foreach (Layer layer in this.LayerSet.ItemsPlusDescendents)
      {
        if (layer.Selectable)
          layer.SelectAll();
      }
      this.FireHighlightedChanged();
    }

    public void UnSelectAll()
    {
      foreach (Layer layer in this.LayerSet.ItemsPlusDescendents)
        layer.UnSelectAll(false);
      this.LastSelected = (Geometry) null;
      this.FireHighlightedChanged();
    }

    public void FlipSelection()
    {
      foreach (Layer layer in this.LayerSet.ItemsPlusDescendents)
      {
        if (layer.Selectable)
          layer.FlipSelection();
      }
      this.LastSelected = (Geometry) null;
      this.FireHighlightedChanged();
    }

    public Geometry LastSelected
    {
      get => this.lastSelected;
      set => this.lastSelected = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BrireLix.Spatial.VU.Commands.ICommandHandler DefaultCommand
    {
      get => this.defaultCommand;
      set => this.defaultCommand = value;
    }

    public BrireLix.Spatial.VU.Commands.ICommandHandler CurrentCommand
    {
      get => this.currentCommand;
      set
      {
        // The outgoing command is detached before the new one is attached, so only the current
        // command holds this manager.
        if (this.currentCommand != null)
          this.currentCommand.Manager = (SceneManager) null;
        this.currentCommand = value;
        // Assigning null reinstates defaultCommand. The later null check can only succeed when
        // defaultCommand itself is null.
        if (this.currentCommand == null)
          this.currentCommand = this.defaultCommand;
        this.Prompt(string.Empty);
        if (this.currentCommand == null)
          return;
        this.currentCommand.Manager = this;
        // The UI reset is requested with the new command as requestor.
        this.ResetUI((object) this.currentCommand);
      }
    }

    public event EventHandler CommandStarted;

    public event EventHandler CommandEnded;

    internal void RaiseCommandStarted(BrireLix.Spatial.VU.Commands.ICommandHandler command)
    {
      EventHandler commandStarted = this.CommandStarted;
      if (commandStarted == null)
        return;
      commandStarted((object) command, EventArgs.Empty);
    }

    internal void RaiseCommandEnded(BrireLix.Spatial.VU.Commands.ICommandHandler command)
    {
      EventHandler commandEnded = this.CommandEnded;
      if (commandEnded == null)
        return;
      commandEnded((object) command, EventArgs.Empty);
    }

    public Action<string> PromptHandler
    {
      get => this.promptHandler;
      set => this.promptHandler = value;
    }

    public void Prompt(string text)
    {
      Action<string> handler = this.promptHandler;
      if (handler == null)
        return;
      handler(text);
    }

    public Func<string, bool, bool> MessageBoxHandler
    {
      get => this.messageBoxHandler;
      set => this.messageBoxHandler = value;
    }

    public void MessageBox(string message)
    {
      Func<string, bool, bool> handler = this.messageBoxHandler;
      if (handler == null)
        return;
      handler(message, false);
    }

    public bool MessageBoxYesNo(string message)
    {
      Func<string, bool, bool> handler = this.messageBoxHandler;
      // The handler is called with true to request a yes/no answer. It must be set, because
      // reading Value of the empty nullable throws InvalidOperationException.
      return (handler != null ? handler(message, true) : new bool?()).Value;
    }

    public Action<string, ParameterSet, IEnumerable<string>> EditParametersHandler
    {
      get => this.editParametersHandler;
      set => this.editParametersHandler = value;
    }

    /// <summary>
    /// Local settings are written to disk after the handler returns, and only when the edited set
    /// is the localSettings instance itself. The check is by reference, and it is made even when no
    /// handler is set.
    /// </summary>
    public void EditParameters(
      string title,
      ParameterSet mapper,
      IEnumerable<string> ParametersToEdit)
    {
      Action<string, ParameterSet, IEnumerable<string>> handler = this.editParametersHandler;
      if (handler != null)
        handler(title, mapper, ParametersToEdit);
      if (mapper != this.localSettings)
        return;
      this.SaveLocalSettings();
    }

    public void EditLocalSettings(string title, IEnumerable<string> ParametersToEdit)
    {
      this.EditParameters(title, this.localSettings, ParametersToEdit);
    }

    public void EditLocalSettings(string title, string[] ParametersToEdit)
    {
      this.EditParameters(title, this.localSettings, (IEnumerable<string>) ParametersToEdit);
    }

    public void EditLocalSettings(string title, object[] ParametersToEdit)
    {
      // Each element is cast to string as the sequence is enumerated, so a non-string element
      // throws InvalidCastException inside the handler or the save.
      this.EditParameters(title, this.localSettings, ((IEnumerable) ParametersToEdit).Cast<string>());
    }

    public void EditParameters(string title, IEnumerable<string> ParametersToEdit)
    {
      this.EditParameters(title, this.parameters, ParametersToEdit);
    }

    public void LayerEditParameters(string title, Layer layer, IEnumerable<string> ParametersToEdit)
    {
      this.EditParameters(title, layer.Parameters, ParametersToEdit);
    }

    public void LayerEditGlobalParameters(
      string title,
      Layer layer,
      IEnumerable<string> ParametersToEdit)
    {
      this.EditParameters(title, layer.GlobalParameters, ParametersToEdit);
    }

    public event EventHandler<SceneManager.ResetUIEventArgs> ResetUIRequested;

    /// <summary>
    /// Each subscriber gets this manager as sender and the requestor inside ResetUIEventArgs.
    /// </summary>
    public void ResetUI(object requestor)
    {
      EventHandler<SceneManager.ResetUIEventArgs> resetUIRequested = this.ResetUIRequested;
      if (resetUIRequested == null)
        return;
      resetUIRequested((object) this, new SceneManager.ResetUIEventArgs(requestor));
    }

    [Category("Edit")]
    public int MaxUndoVertexCount
    {
      get => this.maxUndoVertexCount;
      set => this.maxUndoVertexCount = value;
    }

    public UndoStack UndoStack => this.undoStack;

    /// <summary>
    /// Splits the geometries by vertex count and records each non-empty group as its own entry, so
    /// one call can add two undo entries. With the default limit of 100000, geometries of 10 and
    /// 200000 vertices give one row under the requested state and one under Ignored. A Tag that is
    /// not a DataRow is recorded as a null row.
    /// </summary>
    public void SetUndoRows(UndoItem.State state, IEnumerable<Geometry> items, string desc)
    {
      List<DataRow> keptRows = new List<DataRow>();
      List<DataRow> ignoredRows = new List<DataRow>();
      foreach (Geometry geometry in items)
      {
        if (geometry.VertexCount < this.maxUndoVertexCount)
          keptRows.Add(geometry.Tag as DataRow);
        else
          ignoredRows.Add(geometry.Tag as DataRow);
      }
      if (keptRows.Count > 0)
        this.undoStack.Add(state, (IEnumerable<DataRow>) keptRows, desc);
      if (ignoredRows.Count <= 0)
        return;
      this.undoStack.Add(UndoItem.State.Ignored, (IEnumerable<DataRow>) ignoredRows, desc);
    }

    /// <summary>
    /// Uses the same strict threshold, so exactly maxUndoVertexCount vertices counts as Ignored.
    /// </summary>
    public void SetUndoRow(UndoItem.State state, Geometry geo, string desc)
    {
      if (geo.VertexCount < this.maxUndoVertexCount)
        this.undoStack.Add(state, geo.Tag as DataRow, desc);
      else
        this.undoStack.Add(UndoItem.State.Ignored, geo.Tag as DataRow, desc);
    }

    public void SetUndoRows(UndoItem.State state, IEnumerable<DataRow> items, string desc)
    {
      // The sequence is copied once, so an empty input adds no entry and a lazy sequence is
      // enumerated only once.
      List<DataRow> dataRowList = new List<DataRow>(items);
      if (dataRowList.Count <= 0)
        return;
      this.undoStack.Add(state, (IEnumerable<DataRow>) dataRowList, desc);
    }

    public void SetUndoRow(UndoItem.State state, DataRow dr, string desc)
    {
      this.undoStack.Add(state, dr, desc);
    }

    [Browsable(false)]
    public bool IsReadOnly
    {
      get => this.isReadOnly;
      set => this.isReadOnly = value;
    }

    public void CheckModifiable()
    {
      if (this.isReadOnly)
        throw new SpatialVUException("SvuSceneReadOnlyExistingProject");
    }

    /// <summary>
    /// Each assignment is copied to every scene. Cursor below does the same, while DefaultCursor
    /// stays local to the manager.
    /// </summary>
    [Category("Selection")]
    private Cursor SnapCursor
    {
      get => this.snapCursor;
      set
      {
        this.snapCursor = value;
        foreach (SpatialVUScene scenes in this._SceneList)
          scenes.SnapCursor = value;
      }
    }

    public Cursor DefaultCursor
    {
      get => this.defaultCursor;
      set => this.defaultCursor = value;
    }

    [Category("Selection")]
    public Cursor Cursor
    {
      get => this.cursor;
      set
      {
        this.cursor = value;
        foreach (SpatialVUScene scenes in this._SceneList)
          scenes.Cursor = value;
      }
    }

    [Browsable(false)]
    public bool AllowSaveState
    {
      set
      {
        foreach (SpatialVUScene scenes in this._SceneList)
          scenes.AllowSaveState = value;
      }
    }

    public ViewStateList GlobalBookMarks
    {
      get => this.globalBookMarks;
      set => this.globalBookMarks = value;
    }

    public event EventHandler FilteredChanged;

    public void FireFilteredChanged()
    {
      EventHandler filteredChanged = this.FilteredChanged;
      if (filteredChanged == null)
        return;
      filteredChanged((object) this, EventArgs.Empty);
    }

    public event EventHandler HighlightedChanged;

    public void FireHighlightedChanged()
    {
      if (this.SceneList.Count <= 0)
        return;
      // Raised through the first scene's DoInvoke, so handlers run however that scene dispatches
      // them. With no scenes the event is not raised at all.
      this.SceneList[0].DoInvoke(new Action(this.fireHighlightedEvent));
    }

    public event EventHandler HighlightedCountCalculated;

    public void FireHighlightedCountCalculated()
    {
      // Requires at least one scene, because index 0 is read without a count check.
      this.SceneList[0].DoInvoke(new Action(this.fireCountEvent));
    }

    /// <summary>
    /// Counts only layers whose EffectiveVisibility is true, descendants included. Highlighted
    /// objects on hidden layers are therefore left out. Both list methods below filter the same
    /// way, and the editable one also requires AllowGraphicEditing.
    /// </summary>
    public int HighlightedGeometriesCount()
    {
      int count = 0;
      foreach (Layer layer in this.LayerSet.ItemsPlusDescendents)
      {
        if (layer.EffectiveVisibility)
          count += layer.HighlightedCount;
      }
      return count;
    }

    public IList<Geometry> HighlightedGeometries()
    {
      List<Geometry> geometryList = new List<Geometry>();
      foreach (Layer layer in this.LayerSet.ItemsPlusDescendents)
      {
        if (layer.EffectiveVisibility)
          geometryList.AddRange((IEnumerable<Geometry>) layer.HighlightedGeometries());
      }
      return (IList<Geometry>) geometryList;
    }

    public IList<Geometry> HighlightedEditableGeometries()
    {
      List<Geometry> geometryList = new List<Geometry>();
      foreach (Layer layer in this.LayerSet.ItemsPlusDescendents)
      {
        if (layer.EffectiveVisibility && layer.AllowGraphicEditing)
          geometryList.AddRange((IEnumerable<Geometry>) layer.HighlightedGeometries());
      }
      return (IList<Geometry>) geometryList;
    }

    public bool EscapeKeyCancelRequested
    {
      get => this.escapeKeyCancelRequested;
      set => this.escapeKeyCancelRequested = value;
    }

    public bool UserLayerRenderAttributes
    {
      get => this.userLayerRenderAttributes;
      set => this.userLayerRenderAttributes = value;
    }

    public RenderAttributes DrawRenderAttributes
    {
      get => this.drawRenderAttributes;
      set => this.drawRenderAttributes = value;
    }

    public RenderAttributes DrawBorderRenderAttributes
    {
      get => this.drawBorderRenderAttributes;
      set => this.drawBorderRenderAttributes = value;
    }

    /// <summary>
    /// NewObjectlayer must be set. Undo is recorded and the geometry refreshed only when
    /// AddGeometry returns a non-null result.
    /// </summary>
    public void AddNewGeometry(Geometry geo, string undoComment)
    {
      if (this.newObjectLayer.AddGeometry(geo, null) != null)
      {
        this.SetUndoRow(UndoItem.State.Added, geo, undoComment);
        this.newObjectLayer.RefreshGeometry(geo);
      }
    }

    public void AddNewGeometries(IEnumerable<Geometry> lst, string undoComment)
    {
      // The results of AddGeometry are not checked. lst is enumerated twice, once to add and once
      // for undo, so a lazy sequence is produced twice.
      foreach (Geometry geo in lst)
        this.newObjectLayer.AddGeometry(geo, null);
      this.SetUndoRows(UndoItem.State.Added, lst, undoComment);
    }

    /// <summary>
    /// Delegates to AddLayerRecordFunction and returns null when no function is installed.
    /// </summary>
    public DataRow AddLayerRecord(Layer layer, Geometry geo, Action<DataRow> action)
    {
      if (this.AddLayerRecordFunction != null)
        return this.AddLayerRecordFunction(layer, geo, action);
      return null;
    }

    public ParameterSet Parameters
    {
      get => this.parameters;
      set => this.parameters = value;
    }

    public string AppName
    {
      get => this.appName;
      set => this.appName = value;
    }

    /// <summary>
    /// The settings file lives under the user's application-data folder, and its name comes from
    /// AppName. The default "Views" gives "Views.settings.xml", so changing AppName switches to
    /// another file.
    /// </summary>
    public string LocalSettingsFolder()
    {
      return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Geo Analytics");
    }

    public string LocalSettingsPath()
    {
      return Path.Combine(this.LocalSettingsFolder(), this.AppName + ".settings.xml");
    }

    public ParameterSet LocalSettings
    {
      get
      {
        // An empty set counts as not loaded. When no file exists, every read of this property goes
        // back to disk.
        if (this.localSettings.Count == 0)
          this.LoadLocalSettings();
        return this.localSettings;
      }
      set => this.localSettings = value;
    }

    public void LoadLocalSettings()
    {
      // The set is cleared first, so a missing file leaves it empty and a malformed file throws
      // after it has been emptied.
      this.localSettings.Clear();
      string path = this.LocalSettingsPath();
      if (!File.Exists(path))
        return;
      XmlDocument document = new XmlDocument();
      document.Load(path);
      this.localSettings.ReadXml((XmlNode) document.DocumentElement);
    }

    public void SaveLocalSettings()
    {
      if (!Directory.Exists(this.LocalSettingsFolder()))
        Directory.CreateDirectory(this.LocalSettingsFolder());
      // File.Create overwrites any earlier settings file. The folder is created first because
      // File.Create does not create directories.
      using (FileStream fileStream = File.Create(this.LocalSettingsPath()))
      {
        using (XmlWriter w = XmlWriter.Create((Stream) fileStream))
        {
          this.localSettings.WriteXml(w);
          w.Close();
        }
        fileStream.Close();
      }
    }

    [Category("View")]
    public int TipDelay
    {
      get => this.tipDelay;
      set => this.tipDelay = value;
    }

    [Category("Selection")]
    public int HookResolution
    {
      get => this.hookResolution;
      set => this.hookResolution = value;
    }

    [Category("View")]
    public SceneManager.SnapTypeEnum SnapType
    {
      get => this.snapType;
      set => this.snapType = value;
    }

    [Category("View")]
    public int SnapResolution
    {
      get => this.snapResolution;
      set => this.snapResolution = value;
    }

    /// <summary>
    /// The work layer is not added to LayerSet here. It is snappable but not selectable. Its
    /// svu_objectstamp column is what ClearWorkLayer matches when clearing one application's
    /// objects.
    /// </summary>
    private void CreateWorkLayer()
    {
      this.workLayer = new Layer(this);
      DataTable dataTable = new DataTable();
      dataTable.Columns.Add("Geometry", typeof (Geometry));
      dataTable.Columns.Add("svu_objectrowid", typeof (int));
      dataTable.Columns.Add("svu_objectstamp", typeof (string));
      this.workLayer.Data = (object) dataTable;
      this.workLayer.Selectable = false;
      this.workLayer.Snapable = true;
      this.workLayer.DefaultColour = SVUColor.Gray;
      this.workLayer.LineWidth = 2.0;
    }

    public void ClearWorkLayer(string app = null)
    {
      // Reading WorkLayer creates the work layer if it does not exist yet.
      if (!(this.WorkLayer.Data is DataTable data))
        return;
      if (app == null)
      {
        // With no app given, all rows are removed at once.
        data.Clear();
      }
      else
      {
        // A snapshot list is taken so rows can be deleted while looping. Only rows whose stamp
        // equals app exactly, with case counting, are deleted.
        foreach (DataRow row in data.Rows.Cast<DataRow>().ToList())
        {
          if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && row["svu_objectstamp"] != DBNull.Value && (string) row["svu_objectstamp"] == app)
            row.Delete();
        }
        // AcceptChanges removes the deleted rows from the table. It also commits any other pending
        // changes in the table.
        data.AcceptChanges();
      }
      this.RefreshScenes();
    }

    public DataSet DataSet
    {
      get => this.dataSet;
      set => this.dataSet = value;
    }

    public string BasePath
    {
      get => this.basePath;
      set => this.basePath = value;
    }

    public IDictionary<string, string> UISettings => (IDictionary<string, string>) this.uiSettings;

    public PropertyBag AddinPropertyBag => this.addinPropertyBag;

    public IBusyNotify BusyNotify
    {
      get => this.busyNotify;
      set => this.busyNotify = value;
    }

    public event EventHandler UIWindowsChanged;

    public void FireUIWindowsChanged()
    {
      EventHandler uiWindowsChanged = this.UIWindowsChanged;
      if (uiWindowsChanged == null)
        return;
      uiWindowsChanged((object) this, EventArgs.Empty);
    }

    public string HttpPostJson(string url, string arguments, string userName, string pwd, object body)
    {
      using (HttpClient httpClient = new HttpClient())
      {
        // ServicePointManager settings are process-wide, so each call resets the allowed protocols
        // for every connection in the process.
        System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
        httpClient.BaseAddress = new Uri(url);
        httpClient.DefaultRequestHeaders.Accept.Clear();
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // Basic authentication encodes "user:password" as ASCII and then Base64. For example, user
        // "a" with password "b" becomes "YTpi".
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes(userName + ":" + pwd)));
        // body is serialized as JSON with the default options of System.Net.Http.Json.
        var responseTask = HttpClientJsonExtensions.PostAsJsonAsync<object>(httpClient, arguments, body, (JsonSerializerOptions) null, new CancellationToken());
        responseTask.Wait();
        using (responseTask.Result)
        {
          // A non-success status throws SpatialVUException carrying the response body text, with
          // Source set to "HttpClient". On success the body is returned as a string.
          if (!responseTask.Result.IsSuccessStatusCode)
          {
            Task<string> errorTextTask = responseTask.Result.Content.ReadAsStringAsync();
            errorTextTask.Wait();
            throw new SpatialVUException(errorTextTask.Result){
              Source = "HttpClient"
            };
          }
          Task<string> bodyTask = responseTask.Result.Content.ReadAsStringAsync();
          bodyTask.Wait();
          return bodyTask.Result;
        }
      }
    }

    public string HttpGet(string url, string arguments, string userName, string pwd)
    {
      System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
      using (HttpClient httpClient = new HttpClient()
      {
        BaseAddress = new Uri(url)
      })
      {
        httpClient.DefaultRequestHeaders.Accept.Clear();
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes(userName + ":" + pwd)));
        Task<HttpResponseMessage> responseTask = httpClient.GetAsync(arguments);
        responseTask.Wait();
        using (responseTask.Result)
        {
          // Unlike HttpPostJson, a failed status throws HttpRequestException directly from
          // EnsureSuccessStatusCode, without the response body.
          responseTask.Result.EnsureSuccessStatusCode();
          Task<string> bodyTask = responseTask.Result.Content.ReadAsStringAsync();
          bodyTask.Wait();
          return bodyTask.Result;
        }
      }
    }

    private void fireHighlightedEvent() => this.HighlightedChanged?.Invoke((object) this, EventArgs.Empty);

    private void fireCountEvent()
    {
      this.HighlightedCountCalculated?.Invoke((object) this, EventArgs.Empty);
    }

    public delegate void DrawDynamicsDelegate(SpatialVUScene scene, Graphics g);

    public delegate void DrawPrintDynamicsDelegate(SceneSettings s, Graphics g);

    public delegate void DrawDXDynamicsDelegate(SceneSettings s, IGraphics g);

    public delegate void ViewEventDelegate(SpatialVUScene sender);

    public delegate void LayerColumnDataChangedDelegate(
      Layer layer,
      IEnumerable<string> columns);

    public delegate void DrawRefreshDelegate(Graphics g, Point[] pt);

    /// <summary>
    /// CurrentCommand passes the newly active command as Requestor.
    /// </summary>
    public class ResetUIEventArgs : System.EventArgs
    {
      private object requestor;

      public ResetUIEventArgs(object requestor) => this.requestor = requestor;

      public object Requestor => this.requestor;
    }

    public delegate void SaveGlobalBookMarksDelegate();

    /// <summary>
    /// None is the zero value, so the snapType field starts as None.
    /// </summary>
    public enum SnapTypeEnum
    {
      None,
      Vertex,
      Object,
    }

    /// <summary>
    /// Carried by SnapEvent through RaiseSnap. It pairs the raw input point with the snapped point,
    /// and Snapped tells whether a snap took place.
    /// </summary>
    public class SnapData
    {
      private SPoint3D inputPoint;
      private SPoint3D snapPoint;
      private bool snapped;

      public SnapData()
      {
      }

      public SPoint3D InputPoint
      {
        get => this.inputPoint;
        set => this.inputPoint = value;
      }

      public SPoint3D SnapPoint
      {
        get => this.snapPoint;
        set => this.snapPoint = value;
      }

      public bool Snapped
      {
        get => this.snapped;
        set => this.snapped = value;
      }
    }

    public delegate void SnapEventHandler(SpatialVUScene scene, SceneManager.SnapData snapData);

    public delegate void ChangedEditObjectOperations(EditObjectOperations e);
  }
}
