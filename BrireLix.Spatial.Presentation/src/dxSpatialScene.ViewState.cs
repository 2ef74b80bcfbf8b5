/*
 * Saves and restores the state of a four-scene spatial view, and gives host code access to the
 * main scene's engine, layers and geometries. The four scenes are MainScene/SceneView, leftScene,
 * bottomScene and orthoScene. GetViewStateString packs the engine state, the four scene states,
 * the dock layout and the optional script state into one keyed PropertyBag string.
 * SetViewStateString unpacks that string in a fixed order. Ribbon and menu handlers copy
 * check-item states onto the engine or the focused scene, and the Sync methods copy them back onto
 * the check items.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.StoryBoard;
using BrireLix.Spatial.Controls.Addins;

namespace BrireLix.Spatial.Presentation
{
    public partial class dxSpatialScene : UserControl, ISpatialUIHost, IUINotify, IBusyNotify, IStoryBoard, IViewState
    {
        /// <summary>
        /// Keeps the panel menu checks in step with dock visibility by pairing the two arrays by
        /// index: control 0 goes with barCheck52, and so on. A control that is not hosted directly
        /// in a dock ControlContainer leaves its check item unchanged.
        /// </summary>
        private void SyncPanelChecks()
        {
            Control[] values = new Control[] { SceneView, leftScene, bottomScene, orthoScene };
            BarCheckItem[] panelMenuItems = new BarCheckItem[] { barCheck52, barCheck53, barCheck54, barCheck55 };
            int index;
            // The bound 3 matches the four entries in each array, so both arrays must grow
            // together.
            for (index = 0; index <= 3; index++)
            {
                ControlContainer container = values[index].Parent as ControlContainer;
                if (container != null)
                    panelMenuItems[index].Checked = container.Panel.Visibility == DockVisibility.Visible;
            }
        }

        /// <summary>
        /// Showing a dock panel makes its scene both the focused and the active scene of the shared
        /// engine, so later menu actions and Z exaggeration go to that scene. Hiding a panel
        /// changes nothing.
        /// </summary>
        private void OnMainPanelVisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            if (dockPanel4.Visibility == DockVisibility.Visible)
            {
                SceneView.Engine.FocusedScene = SceneView;
                SceneView.Engine.ActiveScene = SceneView;
            }
        }

        private void OnBottomPanelVisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            if (bottomPanel.Visibility == DockVisibility.Visible)
            {
                SceneView.Engine.FocusedScene = leftScene;
                SceneView.Engine.ActiveScene = leftScene;
            }
        }

        private void OnSidePanelVisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            if (dockPanel6.Visibility == DockVisibility.Visible)
            {
                SceneView.Engine.FocusedScene = bottomScene;
                SceneView.Engine.ActiveScene = bottomScene;
            }
        }

        private void OnSecondSidePanelVisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            // This handler reads the visibility from the event arguments rather than from a named
            // panel field.
            if (e.Visibility == DockVisibility.Visible)
            {
                SceneView.Engine.FocusedScene = orthoScene;
                SceneView.Engine.ActiveScene = orthoScene;
            }
        }

        /// <summary>
        /// When the control is not on a form, the result is a WindowPosition as constructed, with
        /// nothing read into it.
        /// </summary>
        public WindowPosition GetPosition()
        {
            WindowPosition position = new WindowPosition();
            Form form = FindForm();
            if (form != null)
                position.GetFrom(form);
            return position;
        }

        /// <summary>
        /// A null position, or a control that is not on a form, leaves the window unchanged.
        /// </summary>
        public void SetPosition(WindowPosition pos)
        {
            Form form = FindForm();
            if (form != null)
                pos?.Apply(form);
        }

        /// <summary>
        /// The key, the description and the type all return the same constant text.
        /// </summary>
        public string GetViewKey()
        {
            return "Dx Spatial Scene";
        }

        public string GetViewDescription()
        {
            return "Dx Spatial Scene";
        }

        public string GetViewType()
        {
            return "Dx Spatial Scene";
        }

        /// <summary>
        /// Builds the saved state as a PropertyBag. The keys are emgr for the engine, sv0 to sv3
        /// for the scenes in a fixed order, layout for the dock layout, and scripting for the
        /// script items. The item's children decide which optional parts are recorded: each flag is
        /// on only when a member with that name is specified.
        /// </summary>
        public string GetViewStateString(ViewStateItem item)
        {
            PropertyBag bag = new PropertyBag();
            ManagerState state = new ManagerState();
            state.FromManager(MainScene.Engine, item.Children.MemberSpecified("UseVisibility"), item.Children.MemberSpecified("UseScrollFactors"), item.Children.MemberSpecified("UseFlightDuration"), item.Children.MemberSpecified("UseSelection"));
            bag["emgr"] = state.ToString();
            SceneState scene = new SceneState();
            scene.FromScene(MainScene);
            // The same three bookmark flags from the item are applied to each of the four scenes,
            // so every scene saves the same kind of bookmark.
            ApplyBookmarkFlags(item, scene);
            bag["sv0"] = scene.ToString();
            SceneState leftState = new SceneState();
            leftState.FromScene(leftScene);
            ApplyBookmarkFlags(item, leftState);
            bag["sv1"] = leftState.ToString();
            SceneState bottomState = new SceneState();
            bottomState.FromScene(bottomScene);
            ApplyBookmarkFlags(item, bottomState);
            bag["sv2"] = bottomState.ToString();
            SceneState orthoState = new SceneState();
            orthoState.FromScene(orthoScene);
            ApplyBookmarkFlags(item, orthoState);
            bag["sv3"] = orthoState.ToString();
            MemoryStream stream = new MemoryStream();
            SaveLayoutToStream(stream);
            // SaveLayoutToStream leaves the stream at its end, so the position is rewound before
            // the layout text is read back.
            stream.Position = 0L;
            StreamReader reader = new StreamReader(stream);
            bag["layout"] = reader.ReadToEnd();
            // Script state is saved only while a scripts form is open. If several are open, the
            // key is written again with the same value.
            foreach (Form form in Application.OpenForms)
            {
                if (form is BrireLix.Spatial.Controls.Scripting.frmScripts)
                    bag["scripting"] = Manager.ScriptItems.GetState();
            }
            return bag.ToString();
        }

        private static void ApplyBookmarkFlags(ViewStateItem item, SceneState sceneState)
        {
            sceneState.Bookmark.UseCenter = item.Children.MemberSpecified("UseCenter");
            sceneState.Bookmark.UseScale = item.Children.MemberSpecified("UseScale");
            sceneState.Bookmark.UseOrientation = item.Children.MemberSpecified("UseOrientation");
        }

        /// <summary>
        /// Restores a string from GetViewStateString. A null or empty state does nothing, and the
        /// window position is not applied either. The steps run in this order: position, dock
        /// layout, the four scenes, the engine state, then scripts.
        /// </summary>
        public void SetViewStateString(string state, WindowPosition pos = null)
        {
            if (!string.IsNullOrEmpty(state))
            {
                if (pos != null)
                    SetPosition(pos);
                PropertyBag bag = new PropertyBag().FromString(state);
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(bag["layout"]);
                // Without the flush the written text could stay in the writer's buffer, and the
                // layout reader would see an empty stream.
                writer.Flush();
                stream.Position = 0L;
                // A failure while restoring the layout is ignored, so the scene, engine and script
                // states are still applied.
                try
                {
                    RestoreLayoutFromStream(stream);
                }
                catch
                {
                }
                // The four scene keys are read without a ContainsKey check, while the engine and
                // script keys are optional.
                SceneState.FromString(bag["sv0"]).Apply(MainScene);
                SceneState.FromString(bag["sv1"]).Apply(leftScene);
                SceneState.FromString(bag["sv2"]).Apply(bottomScene);
                SceneState.FromString(bag["sv3"]).Apply(orthoScene);
                if (bag.ContainsKey("emgr"))
                    ManagerState.FromString(bag["emgr"]).Apply(MainScene.Engine);
                if (bag.ContainsKey("scripting"))
                {
                    Manager.ScriptItems.SetState(bag["scripting"]);
                    // Scripts are registered again after their state is replaced, so the restored
                    // items take effect.
                    RegisterScripts();
                }
            }
        }

        /// <summary>
        /// Renders MainScene at its current pixel size at 96 DPI. For a transparent background, the
        /// back colour is swapped before rendering and put back afterwards.
        /// </summary>
        public System.Drawing.Image GetThumbnail(bool useTransparentBg)
        {
            SpatialVUScene scene = MainScene;
            System.Drawing.Color backColor = scene.BackColor;
            if (useTransparentBg)
                scene.BackColor = System.Drawing.Color.Transparent;
            System.Drawing.Image picture = scene.GetPicture(scene.Width, scene.Height, 96f, 96f);
            if (useTransparentBg)
                scene.BackColor = backColor;
            return picture;
        }

        /// <summary>
        /// Builds a screen-sized image with every open view's thumbnail drawn at that view's window
        /// position. Left and Top are used as fractions of the screen: Left 0.5 on a
        /// 1920-pixel-wide screen gives x = 960. Each thumbnail is disposed after drawing, and the
        /// caller owns the returned bitmap.
        /// </summary>
        public System.Drawing.Image GetAppThumbnail()
        {
            System.Drawing.Rectangle bounds = Screen.FromControl(this).Bounds;
            Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                foreach (IViewState host in OpenViews)
                {
                    using (System.Drawing.Image thumbnail = host.GetThumbnail(true))
                    {
                        WindowPosition position = host.GetPosition();
                        graphics.DrawImageUnscaled(thumbnail, (int)(position.Left * bounds.Width), (int)(position.Top * bounds.Height));
                    }
                }
            }
            return bitmap;
        }

        public void FireSelectedChanged()
        {
            MainScene.Engine.FireHighlightedChanged();
        }

        public void FireFilteredChanged()
        {
            MainScene.Engine.FireFilteredChanged();
        }

        /// <summary>
        /// These counts return 0 when the engine has no current layer.
        /// </summary>
        public int SelectedCount => MainScene.Engine.HighlightedGeometriesCount();

        public int CurrentLayerSelectedCount => MainScene.Engine.CurrentLayer?.HighlightedCount ?? 0;

        public int CurrentLayerVisibleCount => MainScene.Engine.CurrentLayer?.VisibleCount ?? 0;

        public Layer NewObjectLayer
        {
            get { return MainScene.Engine.NewObjectlayer; }
            set { MainScene.Engine.NewObjectlayer = value; }
        }

        /// <summary>
        /// The getter reads the engine's current layer, while the setter goes through
        /// MainScene.CurrentLayer.
        /// </summary>
        public Layer CurrentLayer
        {
            get { return MainScene.Engine.CurrentLayer; }
            set { MainScene.CurrentLayer = value; }
        }

        /// <summary>
        /// These iterators read CurrentLayer only when enumeration starts, not when the property is
        /// read. Unlike the count properties, they do not guard against a missing layer.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Geometry> CurrentLayerSelectedGeometries
        {
            get
            {
                foreach (Geometry geometry in MainScene.Engine.CurrentLayer.HighlightedGeometries())
                    yield return geometry;
            }
        }

        public System.Collections.Generic.IEnumerable<Geometry> CurrentLayerVisibleGeometries
        {
            get
            {
                foreach (Geometry geometry in MainScene.Engine.CurrentLayer.GetVisibleGeometries())
                    yield return geometry;
            }
        }

        public System.Collections.Generic.IEnumerable<Geometry> CurrentLayerGeometries
        {
            get
            {
                foreach (Geometry geometry in MainScene.Engine.CurrentLayer.AllGeometries)
                    yield return geometry;
            }
        }

        /// <summary>
        /// Walks every layer, nested ones included, and yields each layer's highlighted geometries
        /// in layer order.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Geometry> SelectedGeometries
        {
            get
            {
                foreach (Layer layer in MainScene.Engine.LayerSet.ItemsPlusDescendents)
                {
                    foreach (Geometry geometry in layer.HighlightedGeometries())
                        yield return geometry;
                }
            }
        }

        public SceneManager Manager => MainScene.Engine;

        /// <summary>
        /// A short-lived draw command, bound to the engine, carries out the add. The undo comment
        /// is passed straight through.
        /// </summary>
        public bool AddGeometry(Geometry geo, string undoComment = null)
        {
            return new DrawCommandBase { Manager = Manager }.AddNewGeometry(geo, undoComment);
        }

        /// <summary>
        /// With no layer given, the engine's current layer is used. If there is still no layer, the
        /// call does nothing.
        /// </summary>
        public void ReplaceGeometry(Geometry oldGeo, Geometry newGeo, Layer layer = null)
        {
            Layer target = layer ?? Manager.CurrentLayer;
            if (target == null)
                return;
            target.ReplaceGeometry(oldGeo, newGeo);
        }

        public Layer GetLayer(Geometry geometry)
        {
            return Layer.FromObject(geometry);
        }

        /// <summary>
        /// Matching ignores case and covers nested layers. Every match is returned, so the array is
        /// empty when none match and may hold several layers.
        /// </summary>
        public Layer[] FindLayerByDescription(string desc)
        {
            return Manager.LayerSet.ItemsPlusDescendents.Where(l => string.Equals(l.Description, desc, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        public Layer FindLayerByKey(string key)
        {
            return Manager.LayerSet.Lookup(key);
        }

        public IEnumerable<Layer> AllLayers => Manager.LayerSet.ItemsPlusDescendents;

        /// <summary>
        /// The callback is attached before the command becomes current, so it is already in place
        /// when tracking ends. Installing the command replaces whatever command the engine was
        /// running.
        /// </summary>
        public void TrackGeometry(System.Action<Geometry> action, bool fill, string prompt, LineStringZ initial = null)
        {
            GeneralPolyTrackCommand command = new GeneralPolyTrackCommand(Manager, fill, prompt, initial);
            command.Completed = action;
            Manager.CurrentCommand = command;
        }

        /// <summary>
        /// Shows a snap mode on the menu. All three checks are cleared, then the one for the mode
        /// is checked and its icon is copied to the submenu. The caption shows the mode's enum
        /// name, so Vertex gives "Snap [Vertex]".
        /// </summary>
        private void UpdateSnapState(SceneManager.SnapTypeEnum snapType)
        {
            barCheck58.Checked = false;
            barCheck57.Checked = false;
            barCheck56.Checked = false;
            switch (snapType)
            {
                case SceneManager.SnapTypeEnum.Object:
                    barSub7.ImageOptions.SvgImage = barCheck56.ImageOptions.SvgImage;
                    barCheck56.Checked = true;
                    break;
                case SceneManager.SnapTypeEnum.Vertex:
                    barSub7.ImageOptions.SvgImage = barCheck57.ImageOptions.SvgImage;
                    barCheck57.Checked = true;
                    break;
                case SceneManager.SnapTypeEnum.None:
                    barSub7.ImageOptions.SvgImage = barCheck58.ImageOptions.SvgImage;
                    barCheck58.Checked = true;
                    break;
            }
            barSub7.Caption = string.Format("Snap [{0}]", snapType);
        }

        /// <summary>
        /// Each snap handler acts only when its item has just been checked, so unchecking an item
        /// leaves the mode as it is. Here barCheck56 selects Object snapping and clears the other
        /// two checks.
        /// </summary>
        private void OnSnapOffClick(object sender, ItemClickEventArgs e)
        {
            if (barCheck56.Checked)
            {
                SceneView.Engine.SnapType = SceneManager.SnapTypeEnum.Object;
                barSub7.ImageOptions.SvgImage = barCheck56.ImageOptions.SvgImage;
                barCheck58.Checked = false;
                barCheck57.Checked = false;
                barSub7.Caption = string.Format("Snap [{0}]", SceneView.Engine.SnapType);
            }
        }

        private void OnSnapGridClick(object sender, ItemClickEventArgs e)
        {
            if (barCheck57.Checked)
            {
                // barCheck57 selects Vertex snapping.
                SceneView.Engine.SnapType = SceneManager.SnapTypeEnum.Vertex;
                barSub7.ImageOptions.SvgImage = barCheck57.ImageOptions.SvgImage;
                barCheck58.Checked = false;
                barCheck56.Checked = false;
                barSub7.Caption = string.Format("Snap [{0}]", SceneView.Engine.SnapType);
            }
        }

        private void OnSnapPointClick(object sender, ItemClickEventArgs e)
        {
            if (barCheck58.Checked)
            {
                // barCheck58 selects no snapping.
                SceneView.Engine.SnapType = SceneManager.SnapTypeEnum.None;
                barSub7.ImageOptions.SvgImage = barCheck58.ImageOptions.SvgImage;
                barCheck57.Checked = false;
                barCheck56.Checked = false;
                barSub7.Caption = string.Format("Snap [{0}]", SceneView.Engine.SnapType);
            }
        }

        /// <summary>
        /// If the browser cannot be started, the error is shown in a message box instead of being
        /// raised.
        /// </summary>
        private void OnHelpLinkClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                Process.Start(@"https://help.vendor.example/spatial-quickstart-visualization/");
            }
            catch (Exception ex)
            {
                MessageBox.Show("unable to start browser: " + ex.Message);
            }
        }

        private void OnShowStoryBoardClick2(object sender, ItemClickEventArgs e)
        {
            ShowStoryBoard(false);
        }
        private void OnOpenStoryBoardClick(object sender, ItemClickEventArgs e)
        {
            ShowStoryBoard(true);
        }
      
        /// <summary>
        /// Stores the check state of the storyboard item in StoryBoards.ShowOnOpen.
        /// </summary>
        private void OnShowOnOpenClick(object sender, ItemClickEventArgs e)
        {
            StoryBoards.ShowOnOpen = StoryBoardCheckItem.Checked;
        }

        /// <summary>
        /// The display toggles act on whichever scene is focused, not always on MainScene. The
        /// legend, the scale bar and the cross-hair are followed by an explicit Refresh, while the
        /// grid and the axes are not.
        /// </summary>
        private void OnLegendClick(object sender, ItemClickEventArgs e)
        {
            Manager.FocusedScene.Legend.Visible = barCheck61.Checked;
            Manager.FocusedScene.Refresh();
        }

        private void OnScaleBarClick(object sender, ItemClickEventArgs e)
        {
            Manager.FocusedScene.ScaleBar.Visible = barCheck62.Checked;
            Manager.FocusedScene.Refresh();
        }

        private void OnGridClick(object sender, ItemClickEventArgs e)
        {
            Manager.FocusedScene.EnableGrid = barCheck63.Checked;
        }

        private void OnAxesClick(object sender, ItemClickEventArgs e)
        {
            Manager.FocusedScene.ShowAxes = axesCheck.Checked;
        }

        private void OnCrossHairClick(object sender, ItemClickEventArgs e)
        {
            Manager.FocusedScene.DisplayCrossHair = barCheck65.Checked;
            Manager.FocusedScene.Refresh();
        }

        /// <summary>
        /// Works in the opposite direction to the toggle handlers, copying the focused scene's
        /// display flags onto the five check items. It reads Manager.FocusedScene, so it reflects
        /// the scene that has focus at the time of the call.
        /// </summary>
        private void SyncCheckStates()
        {
            barCheck61.Checked = Manager.FocusedScene.Legend.Visible;
            barCheck62.Checked = Manager.FocusedScene.ScaleBar.Visible;
            barCheck63.Checked = Manager.FocusedScene.EnableGrid;
            axesCheck.Checked = Manager.FocusedScene.ShowAxes;
            barCheck65.Checked = Manager.FocusedScene.DisplayCrossHair;
        }
        /// <summary>
        /// The editor holds a percentage, so an entry of 250 sets the active scene's exaggeration
        /// to 2.5. The isUpdatingZoom flag stops the handler from running again while it is already
        /// setting a value.
        /// </summary>
        private void OnZExaggerationChanged(object sender, EventArgs e)
        {
            if (!isUpdatingZoom)
            {
                isUpdatingZoom = true;
                MainScene.Engine.ActiveScene.ZExaggeration = Convert.ToDouble(cap.EditValue) / 100.0;
                isUpdatingZoom = false;
            }
        }

        /// <summary>
        /// Setting 1.0 matches an editor value of 100, which is the true vertical scale.
        /// </summary>
        private void OnResetZExaggerationClick(object sender, ItemClickEventArgs e)
        {
            MainScene.Engine.ActiveScene.ZExaggeration = 1.0;
        }

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base control
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
