/*
 * Supplies the event handlers, status-bar updates, command factories and helpers for the spatial
 * scene control's menus, ribbon and panels. Mouse, scene, layer, undo and highlight events feed
 * into captions and the enabled or checked state of bar items. Each command factory builds a new
 * handler and copies current checkbox or option values into it at that moment. Several layer-panel
 * helpers do nothing while layerSetControl is null. Two static helpers turn stream-writing actions
 * into text and text back into a readable stream, and the Save*Layout methods have the
 * Action<Stream> shape the first of them takes.
 */
namespace BrireLix.Spatial.Presentation {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using BrireLix.Spatial.Controls;
    using BrireLix.Spatial.Controls.Addins;
    using BrireLix.Spatial.Controls.Commands;
    using BrireLix.Spatial.StoryBoard;
    using BrireLix.Spatial.VU;
    using BrireLix.Spatial.VU.Commands;
    using BrireLix.SQL.Engine;

    public partial class dxSpatialScene : UserControl, ISpatialUIHost, IUINotify, IBusyNotify, IStoryBoard, IViewState {
        #region Static methods --------------------------------------------------------
        /// <summary>
        /// Runs the action against an in-memory stream and returns everything it wrote, decoded as
        /// text; the action must leave the stream open, because it is read afterwards.
        /// </summary>
        internal static string CaptureStreamText(Action<Stream> action) {
            MemoryStream stream = new MemoryStream();
            action(stream);
            // Rewinds after writing; without this the reader starts at the end and returns an
            // empty string.
            stream.Position = 0;
            return new StreamReader(stream).ReadToEnd();
        }

        internal static Stream CreateStreamFromText(string value) {
            MemoryStream result = new MemoryStream();
            StreamWriter writer = new StreamWriter(result);
            writer.Write(value);
            // StreamWriter buffers its output, so without Flush the memory stream could still be
            // empty; the writer is left undisposed so it does not close the returned stream.
            writer.Flush();
            // Rewinds so the caller reads from the first character.
            result.Position = 0;
            return result;
        }
        #endregion

        #region dxSpatialScene interface ----------------------------------------------

        public delegate void StatusMessageDelegate(string text);

        private void HandleRefreshClick(object sender, EventArgs e) {
            UpdateProjectionStatus();
        }

        private void OnMouseMoveUpdateStatus(object sender, MouseEventArgs e) {
            try {
                // Any failure from the scene while reading the mouse position is caught below, and
                // its message replaces the coordinates in the status bar.
                SPoint3D pt = this.SceneView.Engine.ActiveScene.MouseWorldLocation();
                // A zero Z is shown in 2D form: a point (10, 20, 0) gives "X: 10, Y: 20", while
                // (10, 20, 5) gives all three values.
                if (pt.Z != 0) {
                    StatusItem.Caption = String.Format(
                        "X: {0}, Y: {1}, Z: {2}",
                        pt.X, pt.Y, pt.Z);
                }
                else {
                    StatusItem.Caption = String.Format(
                        "X: {0}, Y: {1}",
                        pt.X, pt.Y);
                }
            }
            catch (Exception error) {
                StatusItem.Caption = error.Message;
            }
        }

        private void OnSceneChangedRefresh(SpatialVUScene vu) {
            // Changes in the mini-map scene are ignored; only the main scene's changes refresh the
            // view state.
            if (!vu.IsMiniMap) {
                RefreshViewState();
            }
        }

        private void OnLayerChangedRefresh(object sender, EventArgs e) {
            RefreshViewState();
        }

        private void UpdateUndoRedoState(object sender, EventArgs e) {
            // Mirrors the engine's undo stack, so the Undo and Redo buttons are enabled only while
            // there is something to undo or redo.
            this.UndoItem.Enabled = this.SceneView.Engine.UndoStack.CanUndo;
            this.RedoItem.Enabled = this.SceneView.Engine.UndoStack.CanRedo;
        }

        /// <summary>
        /// In yes/no mode returns true only when the user picks Yes; in notify mode it shows an
        /// information box and always returns true.
        /// </summary>
        bool PromptOrNotify(string message, bool isYesNo) {
            if (isYesNo) {
                return (ShowMessage(message, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
                    DialogResult.Yes);
            }
            else {
                ShowMessage(message, MessageBoxIcon.Information);
                return true;
            }
        }

        private void RefreshLayerPanel(Layer layer) {
            // With no layer panel nothing is refreshed; a null layer refreshes the panel's data
            // without updating any single layer.
            if (layerSetControl != null) {
                layerSetControl.RefreshData();
                if (layer != null)
                    layerSetControl.UpdateLayer(layer);
            }
        }
        #endregion

        #region dxSpatialScene message form interface ---------------------------------

        private void SyncLayerPanel(Layer layer) {
            if (layerSetControl != null) {
                layerSetControl.RefreshData();
                if (layer != null)
                    layerSetControl.UpdateLayer(layer);
            }
        }

        private void ReloadLayerPanel(Layer layer) {
            if (layerSetControl != null) {
                layerSetControl.RefreshData();
                if (layer != null)
                    layerSetControl.UpdateLayer(layer);
            }
        }

        private void UpdateHighlightCount(object sender, EventArgs e) {
            // Shows the engine's current count as text, for example 3 highlighted geometries give
            // "3 highlighted".
            this.HighlightCountItem.Caption = this.SceneView.Engine.HighlightedGeometriesCount().ToString() + " highlighted";
        }

        private void UpdateHighlightCountOnChange(object sender, EventArgs e) {
            this.HighlightCountItem.Caption = this.SceneView.Engine.HighlightedGeometriesCount().ToString() + " highlighted";
        }

        /// <summary>
        /// Sets the three layer buttons from the current layer: with no layer all are disabled, a
        /// displayed layer enables Hide and Zoom, and a hidden layer enables only Show.
        /// </summary>
        private void UpdateLayerButtons2(object sender, EventArgs e) {
            if (this.SceneView.Engine.CurrentLayer == null) {
                this.ShowLayerItem.Enabled = false;
                this.HideLayerItem.Enabled = false;
                this.ZoomLayerItem.Enabled = false;
                return;
            }
            if (this.SceneView.Engine.CurrentLayer.Display) {
                this.ShowLayerItem.Enabled = false;
                this.HideLayerItem.Enabled = true;
                this.ZoomLayerItem.Enabled = true;
                return;
            }
            this.ShowLayerItem.Enabled = true;
            this.HideLayerItem.Enabled = false;
            this.ZoomLayerItem.Enabled = false;
        }
        #endregion

        #region Events ----------------------------------------------------------------

        private void AddRecentFile(string path) {
            AddRecentOpenedFile(path);
        }

        private void SyncShowOnOpenCheck(object sender, EventArgs e) {
            // Keeps the check item in step with the story boards' show-on-open setting.
            this.StoryBoardCheckItem.Checked = StoryBoards.ShowOnOpen;
        }

        private void OnOpenFileClick(object sender, ItemClickEventArgs e) {
            // Removes the last used file path from the recent-files list when this item is
            // clicked.
            RemoveRecentFile(LastFilePath);
        }

        private bool IsToggleLink(BarItemLink link) {
            // True only for the link that belongs to the customization button.
            return link.Item == CustomizationButton;
        }
        #endregion

        #region File menu events ------------------------------------------------------

        /// <summary>
        /// Builds a new inspect command each call, wiring in IsolateLayer and the identifying
        /// notification so the command can report inspections back to this control.
        /// </summary>
        private ICommandHandler CreateInspectCommand() {
            // Inspect
            return new InspectCommand {
                IsolateLayer = IsolateLayer,
                NotifyInspection = this.RaiseIdentifying
            };
        }

        #endregion

        #region Insert menu events -----------------------------------------------------

        private void AddSqlTable(SQLTable table, bool flag) {
            // Adds the table to the layer currently selected in the layer panel, so
            // layerSetControl must exist when this is called.
            AddTable(layerSetControl.SelectedLayer, false, table, flag);
        }
        #endregion

        #region Window menu events -----------------------------------------------------

        private void SaveRibbonLayout(Stream s) {
            MainRibbon.Manager.SaveLayoutToStream(s);
        }

        private void SaveLayerPanelLayout(Stream s) {
            this.layerSetControl.SaveLayoutToStream(s);
        }

        private void SaveDockLayout(Stream s) {
            this.dockManager.SaveLayoutToStream(s);
        }
        #endregion

        #region Presentation events ----------------------------------------------------

        private void RefreshCurrentLayer(object sender, EventArgs e) {
            layerSetControl.UpdateLayer(this.MainScene.CurrentLayer);
        }

        private void SyncGridCheck(object sender, EventArgs e) {
            this.GridCheckItem.Checked = SceneView.EnableGrid;
        }

        /// <summary>
        /// Each drawing factory returns a new command with AutoEndDrawing read at creation time.
        /// </summary>
        private ICommandHandler CreateDraw2DPointCommand() {
            return new Draw2DPoint() {
                AutoEnd = AutoEndDrawing
            };
        }
        private ICommandHandler CreateDraw2DLineCommand() {
            return new Draw2DLineString() {
                AutoEnd = AutoEndDrawing
            };
        }
        private ICommandHandler CreateDraw2DPolygonCommand() {
            return new Draw2DPolygon() {
                AutoEnd = AutoEndDrawing
            };
        }
        private ICommandHandler CreateDraw3DPointCommand() {
            return new Draw3DPoint() {
                AutoEnd = AutoEndDrawing
            };
        }
        private ICommandHandler CreateDraw3DLineCommand() {
            return new Draw3DLineString() {
                AutoEnd = AutoEndDrawing
            };
        }
        private ICommandHandler CreateDraw3DPolygonCommand() {
            return new Draw3DPolygon() {
                AutoEnd = AutoEndDrawing
            };
        }
        private ICommandHandler CreateSplitPolygonCommand() {
            // The split-in-place checkbox state is copied when the command is created; checking or
            // unchecking it later does not change an existing command.
            return new SplitPolygonCommand() {
                SplitInPlace = this.SplitInPlaceItem.Checked
            };
        }
        private ICommandHandler CreateSplitSurfaceCommand() {
            return new SplitSurfaceCommand() {
                SplitInPlace = this.SplitInPlaceItem.Checked
            };
        }
        private ICommandHandler CreateSplitLineStringsCommand() {
            return new SplitLineStringsCommand() {
                SplitInPlace = this.SplitInPlaceItem.Checked
            };
        }
        private ICommandHandler CreateCopyCoordinatesCommand() {
            return new CopyCoordinatesCommand() {
                Geographic = this.GeographicCheckItem.Checked
            };
        }
        private ICommandHandler CreateCopyCoordinates2DCommand() {
            // Same as the full copy command except TwoD is set; the geographic option is taken
            // from its checkbox at creation.
            return new CopyCoordinatesCommand() {
                TwoD = true,
                Geographic = this.GeographicCheckItem.Checked
            };
        }
        #endregion

        #region Lower panel events -----------------------------------------------------

        private void ResetThumbnail(object sender, EventArgs e) {
            // Prefers the scene's current layer; only when there is none does it fall back to the
            // layer of the engine's current theme item, and with neither nothing happens.
            if (this.MainScene.CurrentLayer != null) {
                this.MainScene.CurrentLayer.ThumbNail = null;
                // The thumbnail is cleared before UpdateTheme, and the panel refreshes afterwards
                // so it shows the layer after the theme update.
                this.MainScene.CurrentLayer.UpdateTheme();
                this.layerSetControl.RefreshData();
            }
            else if (this.MainScene.Engine.CurrentThemeItem?.Layer != null) {
                this.MainScene.Engine.CurrentThemeItem.Layer.ThumbNail = null;
                this.MainScene.Engine.CurrentThemeItem.Layer.UpdateTheme();
                this.layerSetControl.RefreshData();
            }
        }

        private void RunScriptItemClick(object sender, ItemClickEventArgs e) {
            // The bar item's Tag carries the script; if the Tag holds anything else, the cast
            // yields null and null is passed on.
            BrireLix.Spatial.VU.ScriptItem script = e.Item.Tag as BrireLix.Spatial.VU.ScriptItem;
            ExecuteScript(script);
        }

        private void OnStoryBoardFormClosing(object sender, FormClosingEventArgs e) {
            // Drops the reference once the story board form closes, so the field no longer points
            // to a closing form.
            storyBoardForm = null;
        }
        #endregion
        #region Support methods --------------------------------------------------------

        /// <summary>
        /// Get the extension collection for this type of extension
        /// </summary>
        /// <param name="extensionType">The type of which we seem to want instances</param>
        /// <returns>A collection of objects which are to host the extension, or <b>null</b> if no such extension
        /// is registered/supported.</returns>
        /// <remarks>
        /// The client (UI host) is responsible for instantiating all (multiple, ideally) object
        /// implementations of the required type as it's hard for the extension to do this (have
        /// no idea what links together multiple instances)
        /// </remarks>
        private IEnumerable<object> GetAddinsOfType(Type extensionType) {
            // Matches the add-ins that are, derive from or implement extensionType. With no match
            // the sequence is empty. The query is lazy and reads addinEntries when it is enumerated.
            return this.addinEntries.Select(e => e.Addin).Where(e => extensionType.IsInstanceOfType(e));
        }

        /// <summary>
        /// Calculate the depth extent of the points along the view direction.
        /// </summary>
        static double ComputeDepthExtent(IEnumerable<SPoint3D> points, ref SpatialVUScene me) {
            // Starts from the extreme values so the first point sets both bounds.
            double minZ = double.MaxValue;
            double maxZ = double.MinValue;
            foreach (var pt in points) {
                // The depth of a point is its dot product with the view's Z vector, that is, its
                // position along the viewing direction.
                double z = pt.Dot(me.ViewZVector);
                minZ = Math.Min(minZ, z);
                maxZ = Math.Max(maxZ, z);
            }
            // minZ still at MaxValue means no points were enumerated, so an empty sequence gives
            // 0; otherwise depths 2, 5 and 3 give 5 - 2 = 3, and a single point gives 0.
            if (minZ == double.MaxValue) {
                return 0;
            }
            else {
                return maxZ - minZ;
            }
        }
        #endregion

        #region Extension event handlers -----------------------------------------------

        /// <summary>
        /// Sequential layout marshals the fields in declaration order, so reordering or inserting
        /// fields changes the native layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct FileGroupDescriptor {
            public uint Flags;
            public Guid ItemId;
            public System.Drawing.Size ThumbnailSize;
            public System.Drawing.Point Location;
            public uint Reserved;
            public System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME AccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME WriteTime;
            public uint Attributes;
            public uint Index;
            /// <summary>
            /// Marshalled as an inline fixed buffer of 260 characters whose character width follows
            /// CharSet.Auto.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string FileName;
        }
        #endregion
    }
}
