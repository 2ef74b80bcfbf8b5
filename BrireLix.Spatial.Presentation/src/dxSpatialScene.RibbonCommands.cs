/*
 * Routes ribbon, menu and dock-panel events of the dxSpatialScene control to scene commands and
 * panel state. Most handlers build a new command object and assign it to SceneView.CurrentCommand.
 * The check-item tools instead pass a check item and a command-building method to
 * ToggleCommandCheck, and a few handlers subscribe to OnEnded before assigning, so a follow-up
 * step (refreshing the layer, resetting the thumbnail, syncing the grid check) is attached
 * whenever the command raises it. BindCommandHandlers gives the long-lived navigation commands the
 * view's engine. The VisibilityChanged handlers keep the panel check items in step with the dock
 * panels.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.Dashboard;
using BrireLix.Spatial.Presentation;
using BrireLix.Spatial.Presentation.Commands;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.DashBoard;

namespace BrireLix.Spatial.Presentation
{
	public partial class dxSpatialScene
    {
        /// <summary>
        /// Gives the six long-lived command instances the same SceneView.Engine; they hold the
        /// engine they were given here, so an engine replaced later reaches them only if this runs
        /// again.
        /// </summary>
        private void BindCommandHandlers()
        {
            sceneTipCommand.Manager = SceneView.Engine;
            rotateCommand.Manager = SceneView.Engine;
            wheelPanCommand.Manager = SceneView.Engine;
            wheelRotateCommand.Manager = SceneView.Engine;
            wheelZoomCommand.Manager = SceneView.Engine;
            defaultPanCommand.Manager = SceneView.Engine;
        }

        #region Layer

        /// <summary>
        /// Runs as the layer list's context menu opens (wired in BuildContextMenu), so the item's
        /// state reflects the selection at that moment rather than when the menu was built.
        /// </summary>
        private void UpdateLayerMenuState(object sender, CancelEventArgs e)
        {
            contextMenuItem.Enabled = layerSetControl.SelectedLayer != null;
            // The null test matters: with no selected layer and no new-object layer, null == null
            // is true, and without it the item would show as checked while also disabled.
            contextMenuItem.Checked = layerSetControl.SelectedLayer == MainScene.NewObjectlayer && layerSetControl.SelectedLayer != null;
        }

        /// <summary>
        /// The handler is subscribed before the command is handed to the view, so
        /// RefreshCurrentLayer is already attached whenever the command raises OnEnded.
        /// </summary>
        private void StartLayerProperties(object sender, EventArgs e)
        {
            LayerPropertiesCommand handler = new LayerPropertiesCommand();
            handler.OnEnded += RefreshCurrentLayer;
            SceneView.CurrentCommand = handler;
        }

        private void ToggleNewObjectLayer(object sender, EventArgs e)
        {
            // change the State of data entry mode
            Layer sel = layerSetControl.SelectedLayer;
            // Acts as a toggle on the engine's new-object layer. If the selection differs from it,
            // the selection becomes the target; if the selection already is the target, it is
            // cleared. With no selection and a non-null target, the first branch assigns null, so
            // the target is cleared either way.
            if (sel != MainScene.Engine.NewObjectlayer)
            {
                MainScene.Engine.NewObjectlayer = sel; //Enable for sketching new objects
            }
            else
            {
                MainScene.Engine.NewObjectlayer = null; //Disable
            }

            // Refreshes the layer list so its display picks up the new target layer.
            layerSetControl.RefreshData();
        }

        /// <summary>
        /// Builds one strip holding the layer control's default items first, then the items from
        /// contextMenu, and installs it as the layer control's context menu.
        /// </summary>
        private void BuildContextMenu()
        {
            List<System.Windows.Forms.ToolStripItem> myItems = new List<System.Windows.Forms.ToolStripItem>();
            // Items are collected into a separate list first because adding a ToolStripItem to
            // another strip takes it away from its current owner; moving items while enumerating
            // the source collection would change that collection mid-loop.
            foreach (System.Windows.Forms.ToolStripItem tsi in layerSetControl.DefaultContextMenuStrip.Items)
            {
                myItems.Add(tsi);
            }

            foreach (System.Windows.Forms.ToolStripItem tsi in contextMenu.Items)
            {
                myItems.Add(tsi);
            }

            System.Windows.Forms.ContextMenuStrip strip = new System.Windows.Forms.ContextMenuStrip();
            // After AddRange the items belong to the new strip, so DefaultContextMenuStrip and
            // contextMenu no longer show them.
            strip.Items.AddRange(myItems.ToArray());
            layerSetControl.ContextMenuStrip = strip;
            // The Opening handler goes on the new strip, the one that is actually shown.
            layerSetControl.ContextMenuStrip.Opening += UpdateLayerMenuState;
        }

        #region Load Layers

        private void OnLoadDataClicked(object sender, ItemClickEventArgs e)
        {
            PromptAndLoadData();
        }

        private void AddLayerFromListItem(object sender, DevExpress.XtraBars.ListItemClickEventArgs e)
        {
            // The file name is read before the entry is removed; removing first would shift later
            // entries down and e.Index would then point at the next one.
            string fileName = listItem1.Strings[e.Index];
            listItem1.Strings.RemoveAt(e.Index);
            // Passes the chosen file as a one-element array, together with the currently selected
            // layer.
            AddLayerFiles(layerSetControl.SelectedLayer, new[] {fileName}, false);
        }
        
        private void OnGoogleMapsLayerClicked(object sender, ItemClickEventArgs e)
        {
            AddGoogleMapsLayer();
        }

        private void OnBingMapsLayerClicked(object sender, ItemClickEventArgs e)
        {
            AddBingMapsLayer();
        }

        #endregion

        #endregion

        #region View Data

        /// <summary>
        /// Occurs when the View data button is clicked.
        /// </summary>
        private void OnViewLayerDataClicked(object sender, ItemClickEventArgs e)
        {
            // Each click hands a new command instance to the view; no state carries over from an
            // earlier click.
            SceneView.CurrentCommand = new ViewLayerDataCommand();
        }

        private void OnViewLayerPivotClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewLayerPivotCommand();
        }

        #endregion

        #region Map Extents

        /// <summary>
        /// Copies the extents of the current visible layers to the clipboard in the specified format.
        /// </summary>
        private void OnCopySceneClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new CopySceneClipboardCommand();
        }

        /// <summary>
        /// Copies the extents of the current visible layers to the clipboard in a text format for the 
        /// addition of Bookmarks      
        /// </summary>
        private void OnCopyBookmarkClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new CopyBookmarkCommand();
        }

        /// <summary>
        /// Pastes the current extents on the clipboard to the current scene.
        /// <para></para>
        /// This applies to the Visible extents which are different to the Camera (above) extents
        /// <para></para>
        /// e.g. this could be 1 x zoom larger than the camera view which is what is actually visible. 
        /// Or different where the dimensions of the form differ from XY.
        /// </summary>
        private void OnPasteBookmarkClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new PasteBookmarkCommand();
        }

        #endregion

        #region Measurement

        private void OnMeasureClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new MeasureCommand();
        }

        #endregion

        #region Settings

        private void OnSceneSettingsClicked(object sender, ItemClickEventArgs e)
        {
            // The argument given here is 0; the preset handler further down passes 5 to the same
            // command type.
            SceneView.CurrentCommand = new SceneSettingsCommand(0);
        }

        #endregion

        private void OnSelectInGridsClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new SelectSelectedInGridsCommand();
        }

        private void OnClusterDesignerClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ClusterDesignerCommand();
        }

        private void OnDynamicAggregationClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new DynamicAggregationCommand();
        }
        
        /// <summary> Spawns the Auto Cluster command  </summary>
        private void OnAutoClusterClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new AutoClusterCommand();
        }
        
        /// <summary> Spawns the Create ID command</summary>
        private void OnCreateIdClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new CreateIDCommand();
        }
        
        /// <summary> Spawns the Extrapolate Survey command, or shows the not supported message</summary>
        private void OnExtrapolateSurveyClicked(object sender, ItemClickEventArgs e)
        {
            // The command is only started when isRendering is true; otherwise the configurable
            // dashboards-not-supported text is shown and nothing else happens.
            if (!isRendering)
            {
                ShowDashboardsNotSupported();
                return;
            }

            SceneView.CurrentCommand = new ExtrapolateSurveyCommand();
        }
        
        /// <summary> Spawns the Join Layer command  </summary>
        private void OnJoinLayerClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new JoinLayerCommand();
        }
        
        /// <summary> Spawns the Distance Cluster command  </summary>
        private void OnDistanceClusterClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new DistanceClusterCommand();
        }
        
        /// <summary> Spawns the Classify by Inclusion command  </summary>
        private void OnClassifyByInclusionClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ClassifyByInclusionCommand();
        }

        private void OnStatsClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new StatsCommand();
        }

        /// <summary> Spawns the Select by Location command</summary>
        private void OnSelectByLocationClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new SelectByLocationCommand();
        }

        #region Layout View

        private void OnSaveLayoutToFileClicked(object sender, ItemClickEventArgs e)
        {
            // ucScene is filled in by the object initializer before the command reaches
            // CurrentCommand, so the command has this control available from the start.
            SceneView.CurrentCommand = new SaveLayoutToFileCommand() { ucScene = this };
        }

        private void OnRestoreLayoutFromFileClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new RestoreLayoutFromFileCommand() { ucScene = this };
        }

        #endregion

        private void OnEnableGridClicked(object sender, ItemClickEventArgs e)
        {
            // Copies the check item's current state to the view, so the grid follows whatever the
            // click toggled it to.
            SceneView.EnableGrid = GridCheckItem.Checked;
        }

        private void OnSceneSettingsPresetClicked(object sender, ItemClickEventArgs e)
        {
            // Uses 5 rather than the 0 passed by OnSceneSettingsClicked.
            SceneSettingsCommand command = new SceneSettingsCommand(5);
            // SyncGridCheck is attached before assignment, so it is in place whenever this command
            // raises OnEnded and the grid check item can be brought in line with the settings.
            command.OnEnded += SyncGridCheck;
            SceneView.CurrentCommand = command;
        }

        private void OnShowSceneTipsClicked(object sender, ItemClickEventArgs e)
        {            
            // Sets the flag on the shared sceneTipCommand instance (bound to the engine in
            // BindCommandHandlers) instead of creating a new command.
            sceneTipCommand.ShowSceneTips = barCheck17.Checked;
        }

        /// <summary> Pastes geometries at cursor position  </summary>
        private void OnPasteAtCursorClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new PasteAtCursorCommand();
        }

        /// <summary> Spawns the Paste Geometries command  </summary>
        private void OnPasteGeometriesClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new PasteGeometriesCommand();
        }

        /// <summary> Copies the current selection to the clipboard  </summary>
        private void OnCopySelectedClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new CopySelectedCommand();
        }

        #region Isolate/hide/show
        
        /// <summary> Isolates the current selection  </summary>
        private void OnIsolateSelectedClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new IsolateSelectedCommand();
        }

        /// <summary> Hides the current selection  </summary>
        private void OnHideSelectionClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new HideSelectionCommand();
        }

        /// <summary> Shows the current hidden objects </summary>
        private void OnResetHiddenClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ResetHiddenCommand();
        }

        #endregion

        private void OnCancelCommandClicked(object sender, ItemClickEventArgs e)
        {
            // AutoEndDrawing is updated first, so it already holds barCheck35's state when the
            // current command is cleared by assigning null.
            AutoEndDrawing = barCheck35.Checked;
            SceneView.CurrentCommand = null;
        }

        private void OnSelectionToolClicked(object sender, ItemClickEventArgs e)
        {
            // Each tool handler passes its own check item and the method that builds its command;
            // ToggleCommandCheck receives both, so the pairing here decides which command each
            // ribbon check drives.
            ToggleCommandCheck(barCheck18, CreateDraw2DPointCommand);
        }

        private void OnTransformToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck19, CreateDraw2DLineCommand);
        }

        private void OnDrawToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck20, CreateDraw2DPolygonCommand);
        }

        private void OnFilterToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck21, CreateFilterCommand);
        }

        private void OnMoveToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck22, CreateDraw3DPointCommand);
        }

        private void OnRotateToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck23, CreateDraw3DLineCommand);
        }

        private void OnScaleToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck24, CreateDraw3DPolygonCommand);
        }

        private void OnMirrorToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck25, CreateMirrorCommand);
        }

        private void OnSnapToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck39, CreateSnapCommand);
        }

        private void OnAlignToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck40, CreateAlignCommand);
        }

        private void OnCutToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck41, CreateSplitPolygonCommand);
        }

        private void OnSplitToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck59, CreateSplitSurfaceCommand);
        }

        private void OnMergeToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck45, CreateSplitLineStringsCommand);
        }

        private void OnSplitInPlaceToggled(object sender, ItemClickEventArgs e)
        {
            // Reads MainScene.CurrentCommand; when the active command is not a SplitPolygonCommand
            // (or none is active), the check item changes but nothing is applied.
            var command = MainScene.CurrentCommand as SplitPolygonCommand;
            if (command != null)
            {
                command.SplitInPlace = SplitInPlaceItem.Checked;
            }
        }

        private void OnDeleteGeometriesClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new DeleteGeometries();
        }

        private void OnUndoClicked(object sender, ItemClickEventArgs e)
        {
            // RefreshScenes follows the undo so the scenes are redrawn with the restored state;
            // Redo below uses the same order.
            SceneView.Engine.UndoStack.Undo();
            SceneView.Engine.RefreshScenes();
        }

        private void OnRedoClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.Engine.UndoStack.Redo();
            SceneView.Engine.RefreshScenes();
        }

        private void OnProjectToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck26, CreateProjectCommand);
        }

        private void OnTrimToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck37, CreateCopyCoordinatesCommand);
        }

        private void OnExtendToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck38, CreateCopyCoordinates2DCommand);
        }

        #region Current View Orientation

        private void OnSetViewOrientationClicked(object sender, ItemClickEventArgs e)
        {
            // Passes the control's angleFormat field so the command receives the format used for
            // angles.
            SceneView.CurrentCommand = new SetViewOrientationCommand(angleFormat);
        }

        #endregion

        private void OnPrintDesignerClicked(object sender, ItemClickEventArgs e)
        {
            // The progress form is shown before the command is assigned and closed right after the
            // assignment returns.
            ShowProgressForm("Please wait", "Please wait...");

            SceneView.CurrentCommand = new PrintDesignerCommand();
            CloseProgressForm();
        }

        #region Dashboards

        public bool AllowDashBoards
        {
            // Stores nothing locally; reads and writes go straight to spatialUIPresenter.
            get { return spatialUIPresenter.AllowDashBoards; }
            set { spatialUIPresenter.AllowDashBoards = value; }
        }

        /// <summary>
        /// The message text that is displayed when dashboards are not supported.
        /// </summary>
        public string DashboardsNotSupportedMessage
        {
            // Backed by scriptText, the same field ShowDashboardsNotSupported displays.
            get { return scriptText; }
            set { scriptText = value; }
        }

        private void ShowDashboardsNotSupported()
        {
            ShowMessage(scriptText, MessageBoxIcon.Information);
        }

        private void NotifyHeaderButtonClicked(object sender, ButtonEventArgs e)
        {
            // Forwards the original sender and arguments unchanged to the presenter.
            spatialUIPresenter.ButtonDashBoardMenuClick(sender, e);
        }

        /// <summary>
        /// Shows the dashboard in a dashboard viewer form.
        /// </summary>
        /// <param name="dashBoard"></param>
        /// <param name="placement"></param>
        /// <returns></returns>
        private frmDashboardViewer ShowDashboard(DashBoardItem dashBoard, WindowPosition placement)
        {
            // A null, empty or whitespace-only Xml means the dashboard has no content, so a
            // message is shown and null returned; callers must expect a null form.
            if (string.IsNullOrWhiteSpace(dashBoard.Xml))
            {
                ShowMessage("The dashboard has not been configured.", MessageBoxIcon.Information);
                return null;
            }

            try
            {
                ShowProgressForm("Please wait", "Please wait...");

                // Obtains the viewer for this dashboard and engine through FindOrCreate.
                frmDashboardViewer form = frmDashboardViewer.FindOrCreate(MainScene.Engine, dashBoard);
                // A null placement skips positioning and leaves the form wherever FindOrCreate
                // left it.
                placement?.Apply(form);

                form.Activate();
                return form;
            }
            finally
            {
                // The finally block closes the progress form on the normal return and also if
                // finding, placing or activating the form throws.
                CloseProgressForm();
            }
        }

        #endregion Dashboards

        #region View

        private void OnViewTopClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewTopCommand();
        }

        private void OnViewPosXClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewPosXCommand();
        }

        private void OnViewNegXClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewNegXCommand();
        }

        private void OnViewPosYClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewPosYCommand();
        }

        private void OnViewNegYClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewNegYCommand();
        }

        private void OnViewBottomClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewBottomCommand();
        }

        private void OnViewOrthoClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewOrthoCommand();
        }

        private void OnViewFromOrthoClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewFromOrthoCommand();
        }

        private void OnViewFromLeftClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewFromLeftCommand();
        }

        private void OnViewFromRightClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewFromRightCommand();
        }

        private void OnViewFromBottomClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewFromBottomCommand();
        }

        private void OnViewFromTopClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewFromTopCommand();
        }

        private void OnViewFromBackClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewFromBackCommand();
        }

        #endregion

        #region Zoom to/fit

        private void OnFlipToolClicked(object sender, ItemClickEventArgs e)
        {
            // These two tools pass lambdas that create a fresh command, rather than named Create
            // methods.
            ToggleCommandCheck(barCheck27, () => new ZoomToLayerCommand());
        }

        private void OnPivotToolClicked(object sender, ItemClickEventArgs e)
        {
            ToggleCommandCheck(barCheck28, () => new ZoomFitLayerCommand());
        }

        private void OnAddLayerClicked(object sender, ItemClickEventArgs e)
        {
            // The two Add Layer buttons differ only in AddLayerCommand's under flag: false here, true in
            // OnAddLayerOptionClicked.
            SceneView.CurrentCommand = new AddLayerCommand(false);
        }

        private void OnAddLayerOptionClicked(object sender, ItemClickEventArgs e)
        {
            // Same command as OnAddLayerClicked, but with true as the constructor argument.
            SceneView.CurrentCommand = new AddLayerCommand(true);
        }

        private void OnZoomFitLayerClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ZoomFitLayerCommand();
        }

        #endregion

        private void OnShowLayerPropertiesClicked(object sender, ItemClickEventArgs e)
        {
            ShowLayerProperties();
        }

        private void OnLayerPropertiesTagClicked(object sender, ItemClickEventArgs e)
        {
            string tabPage = string.Empty;
            string tabSubPage = string.Empty;

            // The Tag is read as "page|subpage", split at the first bar. For example "A|B" gives
            // page "A" and subpage "B"; "A|B|C" gives "A" and "B|C"; "|B" gives "" and "B"; "A"
            // with no bar gives "A" and "". A null or non-string Tag leaves both empty.
            string targetString = e.Item.Tag as string;
            if (targetString != null)
            {
                int index = targetString.IndexOf('|');
                if (index >= 0)
                {
                    tabPage = targetString.Substring(0, index);
                    tabSubPage = targetString.Substring(index + 1);
                }
                else
                {
                    tabPage = targetString;
                    tabSubPage = string.Empty;
                }
            }
            ShowLayerProperties(tabPage, tabSubPage);
        }

        /// <summary>
        /// Shows the current layer properties
        /// </summary>
        public void ShowLayerProperties(string tabPage = "", string tabSubPage = "")
        {
            // Empty strings (the defaults) are passed through as the tab names, so callers without
            // a tab choice use the same path.
            LayerPropertiesCommand command = new LayerPropertiesCommand();
            command.TabPageName = tabPage;
            command.TabSubPageName = tabSubPage;
            // ResetThumbnail is attached before assignment; StartLayerProperties attaches
            // RefreshCurrentLayer instead, so the two entry points differ in their follow-up.
            command.OnEnded += ResetThumbnail;
            SceneView.CurrentCommand = command;
        }

        /// <summary>
        /// Shows the Layer relations dialog
        /// </summary>
        private void OnViewRelationsClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new ViewRelationsCommand();
        }
        
        private void OnOpenDashboardClicked(object sender, ItemClickEventArgs e)
        {
            // This handler only calls SaveSettings.
            SaveSettings();
        }
        
        private void OnLayerVisibilityButtonClicked(object sender, ButtonEventArgs e)
        {
            var buttonCaption = e.Button.Properties.Caption;

            // Matches the button caption exactly and case-sensitively: "Up" moves to the next
            // layer visibility, "Down" to the previous, and any other caption does nothing.
            if (buttonCaption == "Up")
                layerSetControl.NextLayerVisibility();
            else if (buttonCaption == "Down")
                layerSetControl.PreviousLayerVisibility();
        }

        #region IdentifyExtension

        /// <summary>
        /// Carries the properties handler of the identified object to OnIdentifying subscribers;
        /// the setter is private, so subscribers can read the handler but not replace it.
        /// </summary>
        public class IdentifyExtensionArgs : EventArgs
        {
            public IdentifyExtensionArgs(IGeometryPropertiesHandler view)
            {
                PropertiesView = view;
            }

            public IGeometryPropertiesHandler PropertiesView { get; private set; }
        }

        public event EventHandler<IdentifyExtensionArgs> OnIdentifying;

        /// <summary>
        /// Raises the OnIdentifying event for the identified object.
        /// </summary>
        private string RaiseIdentifying(IGeometryPropertiesHandler properties)
        {
            // The null-conditional call makes raising safe with no subscribers. Subscribers run
            // synchronously before the return value is built.
            OnIdentifying?.Invoke(this, new IdentifyExtensionArgs(properties));
            // Returns currentLayoutRegistryKey followed by two newlines, whatever the subscribers
            // did.
            return currentLayoutRegistryKey + "\n\n";
        }

        #endregion

        /// <summary> Toggles the Identify command (the inspect command, whose NotifyInspection raises OnIdentifying)  </summary>
        private void OnGeometryToolClicked(object sender, ItemClickEventArgs e)
        {
            // Pairs barCheck29 with CreateInspectCommand.
            ToggleCommandCheck(barCheck29, CreateInspectCommand);
        }

        public bool AllowDashboardEdits
        {
            // The getter reads only the Edit button; the setter also sets Pin and Size, so the
            // three stay aligned only while they are changed through this property.
            get { return dockPanel2.CustomHeaderButtons["Edit"].Properties.Visible; }
            set
            {
                dockPanel2.CustomHeaderButtons["Edit"].Properties.Visible = value;
                dockPanel2.CustomHeaderButtons["Pin"].Properties.Visible = value;
                dockPanel2.CustomHeaderButtons["Size"].Properties.Visible = value;
            }
        }

        #region Copy offset

        /// <summary>
        /// Handles the ItemClick event of the copy offset menu item.
        /// </summary>
        private void OnCopyOffsetClicked(object sender, ItemClickEventArgs e)
        {
            SceneView.CurrentCommand = new CopyOffsetCommand();
        }

        #endregion

        #region Panels

        private void UpdateDockVisibilityChecks()
        {
            // A check is set only for DockVisibility.Visible; a panel in AutoHide or Hidden state
            // shows unchecked.
            barCheck30.Checked = layerDockPanel.Visibility == DockVisibility.Visible;
            barCheck31.Checked = miniMapDockPanel.Visibility == DockVisibility.Visible;
            barCheck46.Checked = dockPanel2.Visibility == DockVisibility.Visible;
            barCheck48.Checked = dockPanel3.Visibility == DockVisibility.Visible;
        }

        private void OnToggleLeftPanelClicked(object sender, ItemClickEventArgs e)
        {
            // The toggle handlers copy the check state to the panel. The panel's VisibilityChanged
            // then runs UpdateDockVisibilityChecks, which writes back the same value, so check and
            // panel end up matching.
            layerDockPanel.Visibility = barCheck30.Checked? DockVisibility.Visible : DockVisibility.Hidden;
        }

        private void OnToggleDashboardPanelClicked(object sender, ItemClickEventArgs e)
        {
            dockPanel2.Visibility = barCheck46.Checked
                ? DockVisibility.Visible
                : DockVisibility.Hidden;
        }

        private void OnToggleBottomPanelClicked(object sender, ItemClickEventArgs e)
        {
            dockPanel3.Visibility = barCheck48.Checked
                ? DockVisibility.Visible
                : DockVisibility.Hidden;
        }

        private void OnToggleRightPanelClicked(object sender, ItemClickEventArgs e)
        {
            miniMapDockPanel.Visibility =
                barCheck31.Checked ? DockVisibility.Visible : DockVisibility.Hidden;
        }

        /// <summary>
        /// All three VisibilityChanged handlers rebuild all four checks, so it does not matter
        /// which panel raised the event.
        /// </summary>
        private void OnBarVisibilityChanged(object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e)
        {
            UpdateDockVisibilityChecks(); 
        }

        private void OnDashboardVisibilityChanged(object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e)
        {
            UpdateDockVisibilityChecks();
        }

        private void OnPanelVisibilityChanged(object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e)
        {
            UpdateDockVisibilityChecks();
        }

		#endregion
	}
}
