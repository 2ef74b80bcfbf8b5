/*
 * Hosts a spatial scene workspace: a main 3D scene and three secondary scenes that share one
 * SceneManager engine, plus a layer panel, toolbars and status bar. Initialize wires engine, layer
 * panel and command events to handlers in this class and registers delegates the engine calls back
 * into, such as record entry, prompts and message boxes. File loading goes through a table of
 * Loading.SourceEntry items that map a path to a loader type and a handler; DispatchSourceLoad
 * picks an entry and each handler builds a Layer and passes it to AddLayer. RefreshViewState and
 * the status handlers copy engine state back into the bar items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Controls.Saving;
using BrireLix.Spatial.Controls.Scripting;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.Presentation.Forms;
using BrireLix.Spatial.Presentation.Properties;
using BrireLix.Spatial.Scripting;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Presentation
{
  public partial class dxSpatialScene : UserControl, BrireLix.Spatial.Controls.Addins.ISpatialUIHost, IUINotify, IBusyNotify, IStoryBoard, IViewState
  {
    #region Constructors and Destructors

    /// <summary>
    ///   Initialises the control and wires up the scene and layer events
    /// </summary>
    private void Initialize(IDictionary<string, object> args)
    {
      // Turns off DevExpress report layout deserialization that carries CodeDom code, before any
      // report or template is loaded further down.
      DevExpress.XtraReports.Configuration.Settings.Default.AllowCodeDomLayoutDeserialization = false;

      new Geometry();
      MainScene.Engine.UIWindowsChanged += RaiseViewsChanged;
      layerSetControl.LayerVisibilityStackChanged += UpdateLayerButtons;

      startupArgs = args;
      currentPath = ProductName;

      // The status is filled once here from the current projection, before ProjectionChanged is
      // subscribed just below, so later changes reach HandleRefreshClick.
      UpdateProjectionStatus();
      SceneView.Engine.ProjectionChanged += HandleRefreshClick;
      SceneView.Engine.MouseMove += OnMouseMoveUpdateStatus;
      SceneView.Engine.OnViewChanged += OnSceneChangedRefresh;
      SceneView.Engine.FocusedSceneChanged += OnLayerChangedRefresh;
      SceneView.Engine.OnDrawingStart += OnSceneEventIgnoredA;
      SceneView.Engine.OnDrawingComplete += OnSceneEventIgnoredB;
      layerSetControl.ObjectDropped += HandleLayerDrop;
      layerSetControl.ObjectDroppedOnThemeItem += ApplyThemeDrop;
      SceneView.Engine.UndoStack.StateChanged += UpdateUndoRedoState;

      BuildContextMenu();
      PopulateLoadSources();
      BindCommandHandlers();

      // From here the engine reports prompts, parameter editing and message boxes through methods
      // of this control instead of its own UI.
      SceneView.Engine.PromptHandler = StatusMessage;
      SceneView.Engine.SnapFilterChanged += UpdateSnapFilterGlyph;

      // Hands the layer panel the same engine that CreateScenes shares with all four scenes, so
      // layer changes and scene drawing act on one model.
      layerSetControl.Manager = SceneView.Engine;
      SceneView.Engine.EditParametersHandler = ParameterEditor.Invoke;
      SceneView.Engine.MessageBoxHandler = PromptOrNotify;

      // Must come after the engine events are wired, because each scene built here subscribes to
      // TrackedStringChanged and uses SceneView.Engine.
      CreateScenes();
      ApplyRenderAttributes();
      // The three buttons are collected into barItems, which other code of this class can then act
      // on as a group.
      barItems.AddRange(new[] { barButton47, barButton33, barButton32 });
      ClusterDesignerCommand.UpdateLayerControl += RefreshLayerPanel;
      AutoClusterCommand.UpdateLayerControl += SyncLayerPanel;
      DistanceClusterCommand.UpdateLayerControl += ReloadLayerPanel;

      SceneView.Engine.HighlightedCountCalculated += UpdateHighlightCount;
      SceneView.Engine.HighlightedChanged += UpdateHighlightCountOnChange;
      // The engine calls AddLayerRecord whenever it needs the user to enter attributes for a new
      // feature, and uses the DataRow it returns.
      SceneView.Engine.AddLayerRecordFunction = AddLayerRecord;
      SceneView.Engine.CurrentLayerChanged += UpdateLayerButtons2;

      // The layer show, hide and zoom items start disabled until a layer selection enables them.
      ShowLayerItem.Enabled = false;
      HideLayerItem.Enabled = false;
      ZoomLayerItem.Enabled = false;
      LoadGlobalBookmarks();

      dashBoardGrid.DataSource = MainScene.Engine.DashBoards;
      gridControl2.DataSource = MainScene.Engine.PrintTemplates;
      // Restores the saved coordinate-copy mode; SaveSettings writes the same checkbox back.
      GeographicCheckItem.Checked = Properties.Settings.Default.CopyCoordsInGeographic;

      // Fills the recent file list from persisted settings; AddRecentFile, hooked to
      // Saving.FileSaved below, keeps it current.
      foreach (string recentFile in Properties.Settings.Default.RecentFiles)
      {
        listItem1.Strings.Add(recentFile);
      }
      // The control passes itself as the engine's busy notifier, which is why it implements
      // IBusyNotify.
      MainScene.Engine.BusyNotify = this;
      UpdateSnapState(SceneView.Engine.SnapType);

      ScriptLanguages.Add(new JavaScriptExecutor(MainScene.Engine));
      Saving.FileSaved += AddRecentFile;
      SaveTargetFiles.Register();

      MainScene.Engine.StoryBoardData = new StoryBoardList();
      StoryBoards.ShowOnOpenChanged += SyncShowOnOpenCheck;

      // The engine reaches add-in services through this delegate instead of holding a list of its
      // own.
      MainScene.Engine.ServiceProviders = GetAddinsOfType;
    }

    /// <summary>
    /// Enables the two layer-panel header buttons that step through the layer visibility history,
    /// each enabled only while a next or previous state exists.
    /// </summary>
    private void UpdateLayerButtons(object sender, EventArgs e)
    {
      ((IBaseButton)layerDockPanel.CustomHeaderButtons[StringLookup.oh(1294272508)]).Properties.Enabled = layerSetControl.HasNextLayerVisibility;
      ((IBaseButton)layerDockPanel.CustomHeaderButtons[StringLookup.oh(1294272491)]).Properties.Enabled = layerSetControl.HasPreviousLayerVisibility;
    }
    /// <summary>
    /// Persists the geographic-coordinates choice and saves all settings at once; the value is read
    /// back in Initialize.
    /// </summary>
    private void SaveSettings()
    {
      Properties.Settings.Default.CopyCoordsInGeographic = GeographicCheckItem.Checked;
      Properties.Settings.Default.Save();
    }
    /// <summary>
    /// Opens the record editor in adding mode for a new feature of the layer; context.BindRow runs
    /// on the form's NewRow event, taking onBind and the geometry so the new row can be bound. On
    /// OK the geometry is added to the layer; on cancel null is returned. The result is the
    /// geometry's Tag as a DataRow, or null if the Tag holds anything else.
    /// </summary>
    private DataRow AddLayerRecord(Layer layer, Geometry geometry, Action<DataRow> onBind)
    {
      AddRecordContext context = new AddRecordContext();
      context.OnBind = onBind;
      context.Geometry = geometry;
      BrireLix.Spatial.Controls.frmEditRecord editForm = new BrireLix.Spatial.Controls.frmEditRecord();
      editForm.AddingMode = true;
      try
      {
        editForm.Text = StringLookup.oh(1294272474) + layer.Description;
        editForm.NewRow += context.BindRow;
        editForm.Layer = layer;
        editForm.CurrentRecordIndex = -1;
        // Only an OK result adds the geometry; any other dialog result leaves the layer unchanged.
        if (editForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
        {
          layer.AddGeometry(context.Geometry, null);
        }
        else
        {
          return null;
        }
      }
      catch (Exception ex)
      {
        // After an error the message is shown and execution continues to the final return
        // statement.
        MessageBox.Show(StringLookup.oh(1294272455) + ex.Message);
      }
      finally
      {
        // The form is disposed on every path, including the early return on cancel.
        editForm.Dispose();
      }

      return context.Geometry.Tag as System.Data.DataRow;
    }
    /// <summary>
    ///   Sets the UI state based on the current SceneManager drawing settings
    /// </summary>
    private void ApplyRenderAttributes()
    {
      barEdit2.EditValue = SceneManager.DrawRenderAttributes.Colour.Color();
      barEdit4.EditValue = SceneManager.DrawRenderAttributes.Width;
      borderColourEdit.EditValue = SceneManager.DrawBorderRenderAttributes.Colour.Color();
      borderWidthEdit.EditValue = SceneManager.DrawBorderRenderAttributes.Width;
      barCheck44.Checked = SceneManager.UserLayerRenderAttributes;
      barEdit1.Visibility = BarItemVisibility.Never;
    }

    /// <summary>
    ///   Creates the scene controls that share the main engine.
    /// </summary>
    private void CreateScenes()
    {
      leftScene.Engine = SceneView.Engine;
      bottomScene.Engine = SceneView.Engine;
      orthoScene.Engine = SceneView.Engine;
      SceneView.CreateSceneControls(SceneView.Parent);
      leftScene.CreateSceneControls(leftScene.Parent);
      bottomScene.CreateSceneControls(bottomScene.Parent);
      orthoScene.CreateSceneControls(orthoScene.Parent);
      SceneView.TrackedStringChanged += OnTrackedStringChanged;
      leftScene.TrackedStringChanged += OnTrackedStringChanged;
      bottomScene.TrackedStringChanged += OnTrackedStringChanged;
      orthoScene.TrackedStringChanged += OnTrackedStringChanged;
    }
    /// <summary>
    /// Checks the depth spread of the line being tracked against the scene's vertical tolerance; a
    /// negative tolerance turns the check off. For example, with a tolerance of 5 an extent of 7.2
    /// shows an error that names the tolerance, while an extent of 3 clears the status line.
    /// </summary>
    private void OnTrackedStringChanged(object sender, SpatialVUScene.TrackEventState state)
    {
      // The scene sits in a SceneHolder field so it can be passed by ref to ComputeDepthExtent.
      SceneHolder holder = new SceneHolder();
      holder.Scene = sender as SpatialVUScene;
      if (holder.Scene.SceneSettings.DrawingVerticalTolerance >= 0)
      {
        if (ComputeDepthExtent(holder.Scene.Engine.TrackedLineString.Vertices, ref holder.Scene) > holder.Scene.SceneSettings.DrawingVerticalTolerance)
        {
          StatusErrorMessage(StringLookup.oh(1294272289) + holder.Scene.SceneSettings.DrawingVerticalTolerance.ToString(StringLookup.oh(1294271593)));
        }
        else
        {
          StatusMessage(string.Empty);
        }
      }
    }
    /// <summary>
    ///   Updates the UI after a change in view parameters.
    /// </summary>
    private void RefreshViewState()
    {
      SpatialVUScene scene = SceneView.Engine?.FocusedScene;
      if (scene == null)
        return;

      try
      {
        // isBusy marks the scale editor being set from code; the finally clears it even if the
        // update throws.
        isBusy = true;
        barEdit7.EditValue = Math.Round(scene.ViewScale);
        RefreshViewScaleChoices();
      }
      finally
      {
        isBusy = false;
      }

      barStatic4.Caption = scene.ViewDip.ToString(angleFormat) + StringLookup.oh(1294279770) + scene.ViewDirection.ToString(angleFormat) + StringLookup.oh(1294279770) + scene.ViewRotation.ToString(angleFormat);
      SuperToolTip tip = new SuperToolTip();
      tip.Items.AddTitle(StringLookup.oh(1294272271));
      tip.Items.Add(StringLookup.oh(1294272358) + scene.ViewDip.ToString(angleFormat) + StringLookup.oh(1294272338) + scene.ViewDirection.ToString(angleFormat) + StringLookup.oh(1294272351) + scene.ViewRotation.ToString(angleFormat));
      tip.Items.Add(StringLookup.oh(1294272328));
      barStatic4.SuperTip = tip;

      UpdateWireframeChecks();
      SyncCheckStates();
      // Exaggeration is shown as a whole percentage clamped to 1..10000, truncating the fraction:
      // 1.5 gives 150, 1.239 gives 123, 0.004 gives 0 and is raised to 1, and 250 gives 25000 and
      // is cut to 10000.
      int zPercent = Math.Max(Math.Min((int)(scene.ZExaggeration * 100), 10000), 1);
      cap.EditValue = zPercent;
      cap.Caption = string.Format(StringLookup.oh(1294272191), zPercent);
    }

    #endregion

    #region Public Methods and Operators
    /// <summary>
    /// Reads and replaces the main scene's context menu; the three secondary scenes keep their own.
    /// </summary>
    public ContextMenuStrip GraphicsContextMenu
    {
      get
      {
        return SceneView.ContextMenuStrip;
      }
      set
      {
        SceneView.ContextMenuStrip = value;
      }
    }
    public ContextMenuStrip LayersContextMenu
    {
      get
      {
        return layerSetControl.ContextMenuStrip;
      }
    }
    /// <summary>
    /// The one engine shared by every scene and by the layer panel.
    /// </summary>
    public SceneManager SceneManager
    {
      get
      {
        return SceneView.Engine;
      }
    }
    public SpatialVUScene MainScene
    {
      get
      {
        return SceneView;
      }
    }
    /// <summary>
    ///   Returns a scene object for the specified index
    /// </summary>
    /// <param name="index">0 for the main scene, 1 to 3 for the other scenes</param>
    /// <returns>Specified scene or null if it doesnt exist</returns>
    public SpatialVUScene GetScene(int index)
    {
      switch (index)
      {
        default:
          return null;
        case 0:
          return SceneView;
        case 1:
          return leftScene;
        case 2:
          return bottomScene;
        case 3:
          return orthoScene;

      }
    }
    public void TileScenes()
    {
    }
    public void Tile2Above()
    {
    }
    public void Tile2Sideways()
    {
    }
    /// <summary>
    /// Each scene sits in a ControlContainer of a dock panel; the requested scene's panel is set to
    /// fill and shown and every other scene's panel is hidden. A scene that is not one of the four
    /// hides all four panels.
    /// </summary>
    public void MaximizeScene(SpatialVUScene scene)
    {
      foreach (Control item in new[] { SceneView, leftScene, bottomScene, orthoScene })
      {
        Control ctl = item as Control;
        ControlContainer cc = ctl.Parent as ControlContainer;
        if (ctl == scene)
        {
          cc.Panel.Dock = DockingStyle.Fill;
          cc.Panel.Visibility = DockVisibility.Visible;
        }
        else
        {
          cc.Panel.Visibility = DockVisibility.Hidden;
        }
      }
    }

    /// <summary>
    /// Uses the same 0–3 numbering as GetScene; any other index does nothing rather than hiding
    /// panels.
    /// </summary>
    public void MaximizeScene(int index)
    {
      switch (index)
      {
        case 0:
          MaximizeScene(SceneView);
          break;
        case 1:
          MaximizeScene(leftScene);
          break;
        case 2:
          MaximizeScene(bottomScene);
          break;
        case 3:
          MaximizeScene(orthoScene);
          break;
      }
    }
    public ucLayerSet LayerControl
    {
      get
      {
        return layerSetControl;
      }
    }
    #endregion

    /// <summary>
    /// Rebuilds the load source table; clearing first keeps repeated calls from adding duplicate
    /// entries. Each entry carries a pattern, a second string, a loader type or null, the handler
    /// that builds the layer, and the flag later read as entry.Prompt. Several file types are added
    /// twice with the same pattern and different handlers, so a matching path yields more than one
    /// match and DispatchSourceLoad asks the user to choose.
    /// </summary>
    private void PopulateLoadSources()
    {
      Loading.Sources.Clear();
      // The first two entries have no loader type; the first uses DispatchSourceLoad, and its
      // pattern is the one DispatchSourceLoad leaves out of its fallback list, so that entry is
      // never offered as a choice.
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294281809), StringLookup.oh(1294272168), null, DispatchSourceLoad, true));

      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272128), StringLookup.oh(1294272242), null, AddLayerFromFile, true));

      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272227), StringLookup.oh(1294272239), typeof(ShapeFileLayerLoader), AddShapeFileLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272221), StringLookup.oh(1294272051), typeof(MapFileLayerLoader), AddMapFileLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272047), StringLookup.oh(1294272029), typeof(KmlFileLayerLoader), LoadLayerWithSuffix, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272113), StringLookup.oh(1294272125), typeof(GpxLayerLoader), LoadLayerFromSource, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272109), StringLookup.oh(1294272068), typeof(GeoJsonFileLayerLoader), LoadPlainLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272952), StringLookup.oh(1294272932), typeof(LandXmlLayerLoader), LoadVolumeLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272920), StringLookup.oh(1294272910), typeof(DWGFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272920), StringLookup.oh(1294273005), typeof(DWGFileLayerLoader), AddProjectedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272820), StringLookup.oh(1294272800), typeof(DGNFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272820), StringLookup.oh(1294272779), typeof(DGNFileLayerLoader), AddProjectedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272854), StringLookup.oh(1294272846), typeof(CsvLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272702), StringLookup.oh(1294272683), typeof(AvroFileLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272643), StringLookup.oh(1294272655), typeof(XyzLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272767), StringLookup.oh(1294272749), typeof(LasFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272705), StringLookup.oh(1294272717), typeof(LogASCIILayerLoader), AddHiddenLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272556), StringLookup.oh(1294272536), typeof(SVUFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272627), StringLookup.oh(1294272611), typeof(SVUGridFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272607), StringLookup.oh(1294272587), typeof(SurpacFileLayerLoader), AddPointLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294272607), StringLookup.oh(1294273440), typeof(SurpacFileLayerLoader), AddLineLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273438), StringLookup.oh(1294273418), typeof(SurpacFileLayerLoader), AddSuffixedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273533), StringLookup.oh(1294273323), typeof(ImageFileLayerLoader), AddFileLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273305), StringLookup.oh(1294273290), typeof(DatamineWireframeFileLayerLoader), AddReplacedPathLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273381), StringLookup.oh(1294273360), typeof(DataminePointFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273381), StringLookup.oh(1294273359), typeof(DatamineBlockModelLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273381), StringLookup.oh(1294273195), typeof(DatamineStringFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273159), StringLookup.oh(1294273267), typeof(MsAccessLayerLoader), AddDataFileLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273262), StringLookup.oh(1294273240), typeof(MsAccessLayerLoader), AddDataFileLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273079), StringLookup.oh(1294273059), typeof(SurferGridLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273079), StringLookup.oh(1294273045), typeof(GRDFileLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273028), StringLookup.oh(1294273136), typeof(ModelMakerPointFileLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273128), StringLookup.oh(1294273136), typeof(ModelMakerPointFileLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273108), StringLookup.oh(1294273136), typeof(ModelMakerPointFileLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273028), StringLookup.oh(1294273088), typeof(ModelMakerDTMFileLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273128), StringLookup.oh(1294273088), typeof(ModelMakerDTMFileLayerLoader), AddDimensionedLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273973), StringLookup.oh(1294273939), typeof(ExternalExcelLayerLoader), AddConnectionLayer, true));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273925), StringLookup.oh(1294274033), typeof(WhittleBlockModelLayerLoader), AddDefinitionLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294274028), StringLookup.oh(1294274009), typeof(VDrawLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273840), StringLookup.oh(1294273852), typeof(DcfFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273814), StringLookup.oh(1294273794), typeof(OffFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273890), StringLookup.oh(1294273902), typeof(ObjFileLayerLoader), AddDimensionedLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273870), StringLookup.oh(1294273722), typeof(HsfFileLayerLoader), AddDimensionedLayer, false));
      // SQLite sources have no fixed loader type because LoadSqliteLayer picks the tile loader or
      // the plain loader after inspecting the file.
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273685), StringLookup.oh(1294273664), null, LoadSqliteLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273786), StringLookup.oh(1294273766), typeof(DBaseFileDataLoader), AddHiddenLayer, false));
      Loading.Sources.Add(new Loading.SourceEntry(StringLookup.oh(1294273381), StringLookup.oh(1294273758), typeof(DatamineFileDataLoader), AddHiddenLayer, false));
    }
    /// <summary>
    /// Chooses a source entry for a path and runs its handler. When nothing matches, every source
    /// except the dispatching entry is offered instead. With two or more candidates a chooser
    /// dialog opens at the layer panel's top-left corner and cancelling ends the load; with exactly
    /// one, it is used without asking. For example, a path that matches both DWG entries shows a
    /// chooser with those two.
    /// </summary>
    private void DispatchSourceLoad(string path, Loading.SourceEntry entry, object target, bool flag)
    {
      List<Loading.SourceEntry> matches = Loading.MatchingSources(path);
      if (matches.Count == 0)
      {
        foreach (var next in Loading.Sources)
        {
          if (next.Pattern != StringLookup.oh(1294281809))
            matches.Add(next);
        }
      }

      Loading.SourceEntry chosen;
      if (matches.Count > 1)
      {
        using (frmChooseLoadType chooser = new frmChooseLoadType
        {
          Entries = matches,
          Location = layerSetControl.PointToScreen(System.Drawing.Point.Empty)
        })
        {
          if (chooser.ShowDialog(layerSetControl) == DialogResult.OK)
          {
            chosen = chooser.SelectedItem;
          }
          else
          {
            return;
          }
        }
      }
      else
      {
        chosen = matches[0];
      }

      // The handler gets the chosen entry, not the dispatching one, so it reads that entry's
      // loader type and prompt flag.
      chosen.Handler(path, chosen, target, flag);
    }
    /// <summary>
    /// Builds a 2-dimension layer whose connection string is a fixed prefix followed by the path,
    /// then opens the file once to test for a given table. If it exists a tile loader is used,
    /// otherwise the plain SQLite loader.
    /// </summary>
    private void LoadSqliteLayer(string path, Loading.SourceEntry entry, object target, bool flag)
    {
      Layer layer = new Layer(SceneView.Engine);
      layer.ConnectionString = StringLookup.oh(1294273589) + path;
      layer.CommandText = string.Empty;
      layer.Description = this.GetLayerDisplayName(path);
      layer.Dimension = 2;
      bool isTileStore = false;
      try
      {
        Community.CsharpSqlite.SQLiteClient.SqliteConnection connection = new Community.CsharpSqlite.SQLiteClient.SqliteConnection(layer.ConnectionString);
        try
        {
          connection.Open();
          if (SqliteLayerLoader.TableExists(StringLookup.oh(1294273555), connection))
          {
            isTileStore = true;
          }
          connection.Close();
        }
        finally
        {
          connection.Dispose();
        }
      }
      catch
      {
      }

      if (isTileStore)
      {
        layer.Loader = Activator.CreateInstance(typeof(SqliteTileLayerLoader)) as ILayerLoader;
      }
      else
      {
        layer.Loader = Activator.CreateInstance(typeof(SqliteLayerLoader)) as ILayerLoader;
      }

      layer.Loader.Layer = layer;
      // The fourth argument is true only for the non-tile case, where the other handlers pass
      // entry.Prompt.
      AddLayer(layer, target as Layer, flag, !isTileStore, false);
    }
    /// <summary>
    /// Creates the entry's loader, points it at the layer and uses the raw path as CommandText,
    /// with dimension 0, line width 4 and border width 1. When the engine has no projection or an
    /// unprojected one, the layer is tagged with lat/long WKT.
    /// </summary>
    private void LoadLayerFromSource(string path, Loading.SourceEntry entry, object target, bool flag)
    {
      Layer layer = new Layer(SceneView.Engine);
      layer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
      layer.Loader.Layer = layer;
      layer.CommandText = path;
      layer.Description = this.GetLayerDisplayName(path);
      layer.Dimension = 0;
      layer.LineWidth = 4;
      layer.BorderWidth = 1;
      if (SceneView.Engine.ProjectionData == null || !SceneView.Engine.ProjectionData.IsProjected)
      {
        layer.ProjectionWKT = CoordinateTransformation.LatLongWKT;
      }

      AddLayer(layer, target as Layer, flag, entry.Prompt, false);
    }
    /// <summary>
    /// Same steps as LoadLayerFromSource, except that a fixed suffix is appended to the path in
    /// CommandText.
    /// </summary>
    private void LoadLayerWithSuffix(string path, Loading.SourceEntry entry, object target, bool flag)
    {
      Layer layer = new Layer(SceneView.Engine);
      layer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
      layer.Loader.Layer = layer;
      layer.CommandText = path + StringLookup.oh(1294273536);
      layer.Description = this.GetLayerDisplayName(path);
      layer.Dimension = 0;
      layer.LineWidth = 4;
      layer.BorderWidth = 1;
      if (SceneView.Engine.ProjectionData == null || !SceneView.Engine.ProjectionData.IsProjected)
      {
        layer.ProjectionWKT = CoordinateTransformation.LatLongWKT;
      }

      AddLayer(layer, target as Layer, flag, entry.Prompt, false);
    }
    /// <summary>
    /// Same steps as LoadLayerFromSource, with the plain path as CommandText and the same lat/long
    /// tagging when the engine is not projected.
    /// </summary>
    private void LoadPlainLayer(string path, Loading.SourceEntry entry, object target, bool flag)
    {
      Layer layer = new Layer(SceneView.Engine);
      layer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
      layer.Loader.Layer = layer;
      layer.CommandText = path;
      layer.Description = this.GetLayerDisplayName(path);
      layer.Dimension = 0;
      layer.LineWidth = 4;
      layer.BorderWidth = 1;
      if (SceneView.Engine.ProjectionData == null || !SceneView.Engine.ProjectionData.IsProjected)
      {
        layer.ProjectionWKT = CoordinateTransformation.LatLongWKT;
      }

      AddLayer(layer, target as Layer, flag, entry.Prompt, false);
    }
    /// <summary>
    /// Sets up a 3-dimension layer with a suffixed path, line width 1 and no border. Unlike the
    /// three handlers above it never sets ProjectionWKT, whatever the engine's projection.
    /// </summary>
    private void LoadVolumeLayer(string path, Loading.SourceEntry entry, object target, bool flag)
    {
      Layer layer = new Layer(SceneView.Engine);
      layer.Loader = Activator.CreateInstance(entry.LoaderType) as ILayerLoader;
      layer.Loader.Layer = layer;
      layer.CommandText = path + StringLookup.oh(1294273619);
      layer.Description = this.GetLayerDisplayName(path);
      layer.Dimension = 3;
      layer.LineWidth = 1;
      layer.BorderWidth = 0;
      AddLayer(layer, target as Layer, flag, entry.Prompt, false);
    }
  }
}
