/*
 * Drives a toolbar for one SpatialVUScene. The Scene setter moves the scene's focus, text, view
 * and mouse-down subscriptions from the old scene to the new one, and those handlers keep the
 * current-scene check, the Previous/Next view buttons, the wireframe combo and the hosting docking
 * panel's caption in step. Button handlers first make the bound scene the engine's focused scene,
 * then act on it: check buttons install or clear a command through ToggleCommand, and the others
 * zoom, step view history, toggle the grid or open the properties dialog. The bookmarks button
 * rebuilds a popup menu from global and layer bookmarks on every click. The settingWireframeMode
 * flag keeps combo updates made in code from being written back to the scene.
 */
namespace BrireLix.Spatial.Controls
{
    using BrireLix.Spatial.VU;
    using BrireLix.Spatial.VU.Commands;
    using BrireLix.Spatial.Controls.Forms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using DevExpress.XtraBars;

    /// <summary>
    /// Toolbar strip bound to one SpatialVUScene; each tool button first makes that scene the
    /// engine's focused scene, then acts on it.
    /// </summary>
    public class ucTitleBar : UserControl
    {
        /// <summary>
        /// The scene this bar controls. It is null until Scene is set, and the handlers that check
        /// it do nothing while it is null.
        /// </summary>
        private SpatialVUScene scene;
        /// <summary>
        /// True only while UpdateWireframeMode writes the combo, so
        /// editWireframeMode_EditValueChanged can tell its own update from a user choice.
        /// </summary>
        private bool settingWireframeMode;
        private IContainer components;
        private System.Windows.Forms.ToolTip toolTip;
        private DevExpress.Utils.ImageCollection wireframeImages;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar toolBar;
        private DevExpress.XtraBars.BarCheckItem btnPanZoom;
        private DevExpress.XtraBars.BarCheckItem btnZoomOut;
        private DevExpress.XtraBars.BarCheckItem btnLength;
        private DevExpress.XtraBars.BarButtonItem btnZoomExtents;
        private DevExpress.XtraBars.BarButtonItem btnZoomExtentsAlt;
        private DevExpress.XtraBars.BarButtonItem btnSceneProperties;
        private DevExpress.XtraBars.BarButtonItem btnPrevView;
        private DevExpress.XtraBars.BarButtonItem btnNextView;
        private DevExpress.XtraBars.BarButtonItem btnGrid;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarEditItem editWireframeMode;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox wireframeImageCombo;
        private DevExpress.XtraBars.BarButtonItem btnGlobalBookmarks;
        private DevExpress.XtraBars.PopupMenu popupGlobalBookmarks;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;

        /// <summary>
        /// A disabled check item that only shows whether this bar's scene is the engine's focused
        /// scene. Engine_FocusedSceneChanged is the only code here that sets it.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem checkCurrentScene;
        private DevExpress.XtraBars.BarCheckItem btnMarqueeZoomIn;

        public ucTitleBar()
        {
            this.InitializeComponent();
            base.Resize += new EventHandler(this.ucTitleBar_Resize);
            base.Tag = "!MAIN_TITLEBAR";
        }

        private void ucTitleBar_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the bound scene's text, or an empty string when no scene is bound.
        /// </summary>
        private string GetSceneText()
        {
            if (this.scene != null)
            {
                return this.scene.Text;
            }
            return "";
        }

        /// <summary>
        /// Assigning the same scene again first unsubscribes and then resubscribes, so the handlers
        /// are never attached twice to one scene.
        /// </summary>
        public SpatialVUScene Scene
        {
            get
            {
                return this.scene;
            }
            // Handlers are detached from the old scene before the new one is stored, so a replaced
            // scene no longer drives this bar and the bar does not keep it reachable through its
            // events.
            set
            {
                // The old scene's Engine is read here; if Engine were swapped on that scene, the
                // unsubscribe would target the new engine and leave the handler on the old one.
                if (this.scene != null)
                {
                    this.scene.Engine.FocusedSceneChanged -= new EventHandler(this.Engine_FocusedSceneChanged);
                    this.scene.TextChanged -= new EventHandler(this.Scene_TextChanged);
                    this.scene.OnViewChanged -= new SpatialVUScene.ViewEventDelegate(this.Scene_OnViewChanged);
                    this.scene.MouseDown -= new MouseEventHandler(this.Scene_MouseDown);
                }
                this.scene = value;
                if (this.scene != null)
                {
                    this.scene.Engine.FocusedSceneChanged += new EventHandler(this.Engine_FocusedSceneChanged);
                    this.scene.TextChanged += new EventHandler(this.Scene_TextChanged);
                    this.scene.OnViewChanged += new SpatialVUScene.ViewEventDelegate(this.Scene_OnViewChanged);
                    this.scene.MouseDown += new MouseEventHandler(this.Scene_MouseDown);
                    // Syncs the wireframe combo and the docking panel caption straight away, since
                    // neither event fires just because the scene was assigned.
                    this.UpdateWireframeMode();
                    this.Scene_TextChanged(this.scene, EventArgs.Empty);
                }
            }
        }

        private void Scene_MouseDown(object sender, MouseEventArgs e)
        {
            // Brings the hosting parent to the front on any mouse press in the scene; this assumes
            // the bar has a parent.
            this.Parent.BringToFront();
        }

        /// <summary>
        /// Setting EditValue raises EditValueChanged, which ignores changes made here.
        /// </summary>
        private void UpdateWireframeMode()
        {
            // With no scene bound, the combo keeps whatever value it already had.
            if (this.scene != null)
            {
                // The edit value is the numeric draw mode as text, which the change handler reads
                // back with Convert.ToInt32; for example, mode 2 gives "2".
                this.settingWireframeMode = true;
                // The finally clears the flag even if reading the mode or setting EditValue
                // throws, so later user choices are not ignored.
                try
                {
                    this.editWireframeMode.EditValue = string.Format("{0}", (int)this.scene.WireframeDrawMode);
                }
                finally
                {
                    this.settingWireframeMode = false;
                }
            }
        }

        /// <summary>
        /// Runs on every view change of the bound scene and refreshes both the history buttons and
        /// the wireframe combo.
        /// </summary>
        private void Scene_OnViewChanged(SpatialVUScene sender)
        {
            this.UpdateViewStateButtons();
            this.UpdateWireframeMode();
        }

        /// <summary>
        /// Assumes the sender is a Control; it copies the scene's text to both the caption and tab
        /// text of the docking panel that hosts it, when there is one.
        /// </summary>
        private void Scene_TextChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;
            // Only a direct parent that is a docking ControlContainer is updated. Any other parent
            // leaves every caption unchanged.
            DevExpress.XtraBars.Docking.ControlContainer container = control.Parent as DevExpress.XtraBars.Docking.ControlContainer;
            if (container != null)
            {
                // Text and TabText are both set, so the panel caption and its tab always show the
                // same scene text.
                container.Panel.Text = control.Text;
                container.Panel.TabText = control.Text;
            }
        }

        private void Engine_FocusedSceneChanged(object sender, EventArgs e)
        {
            // Runs for every scene on the engine, so each title bar recomputes its own check state
            // instead of assuming it gained or lost focus.
            if ((this.scene != null) && (this.scene.Engine?.FocusedScene == this.scene))
            {
                this.checkCurrentScene.Checked = true;
            }
            else
            {
                this.checkCurrentScene.Checked = false;
            }
        }

        /// <summary>
        /// Wired to both the control itself and its top dock control, so a click on the bar makes
        /// this bar's scene the focused one. With no scene bound, nothing happens.
        /// </summary>
        private void TitleBar_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.scene != null)
            {
                this.scene.Engine.FocusedScene = this.scene;
            }
        }

        /// <summary>
        /// Enables Next and Previous from the scene's view history. With no scene bound, both
        /// buttons keep their previous state.
        /// </summary>
        private void UpdateViewStateButtons()
        {
            if (this.scene != null)
            {
                this.btnNextView.Enabled = this.scene.IsANextViewState();
                this.btnPrevView.Enabled = this.scene.IsAPreviousViewState();
            }
        }

        /// <summary>
        /// Checked has already been flipped by the click when this runs. Checking installs a new
        /// handler as the scene's current command; unchecking clears it. When the handler ends, it
        /// unchecks the button, so the button follows the command's lifetime.
        /// </summary>
        private void ToggleCommand(BarCheckItem checkItem, Func<ICommandHandler> createHandler)
        {
            if (checkItem.Checked)
            {
                // A new handler is created through the factory on each check, so the OnEnded
                // subscription below belongs to that instance alone.
                ICommandHandler handler = createHandler();
                // The lambda captures checkItem, so an ending command clears the same button that
                // started it.
                handler.OnEnded += (o, e2) =>
                {
                    checkItem.Checked = false;
                };
                // Replacing CurrentCommand does not uncheck any other tool button from this
                // method; only OnEnded does that.
                this.scene.CurrentCommand = handler;
            }
            else
            {
                // Unchecking sets CurrentCommand to null whatever command is current, including
                // one started from another button.
                this.scene.CurrentCommand = null;
            }
        }

        /// <summary>
        /// Only one bookmark form may be open across the whole application; a second request
        /// activates the existing form.
        /// </summary>
        public void ShowBookMarkForm()
        {
            // The search matches by type across all of Application.OpenForms, so a bookmark form
            // opened from another title bar also counts.
            foreach (Form form in Application.OpenForms)
            {
                if (form is BrireLix.Spatial.Controls.Forms.frmBookMarks)
                {
                    form.Activate();
                    return;
                }
            }
            // The form's Manager and BookMarks both come from the bound scene's engine. It is
            // shown modeless, with this control as owner.
            BrireLix.Spatial.Controls.Forms.frmBookMarks marks = new frmBookMarks()
            {
                Manager = this.scene.Engine,
                BookMarks = this.scene.Engine.GlobalBookMarks
            };
            // Global bookmarks are saved only when the form closes, and only when the engine
            // supplies a save delegate.
            marks.FormClosed += (o, e) =>
            {
                if (this.scene.Engine.SaveGlobalBookmarks != null)
                {
                    this.scene.Engine.SaveGlobalBookmarks();
                }
            };
            marks.Show(this);
        }

        /// <summary>
        /// Adds a header and one button per bookmark to the given menu. The list is enumerated as
        /// LocationBookmark items, and each button keeps its bookmark in Tag.
        /// </summary>
        private void AddGlobalBookmarks(ViewStateList bookmarks, DevExpress.XtraBars.PopupMenu menu)
        {
            // With an empty list, neither the header nor any items are added.
            if (bookmarks.Count != 0)
            {
                int itemCount = 0;
                // The header is added before the loop, so it sits above the bookmark items in the
                // menu.
                menu.AddItem(new DevExpress.XtraBars.BarHeaderItem
                {
                    Caption = "BOOKMARKS"
                });
                foreach (LocationBookmark bookmark in bookmarks)
                {
                    string caption = bookmark.Name;
                    // The caption falls back to the description when the name is blank; a
                    // non-blank description is appended, e.g. "Home : North gate".
                    if (string.IsNullOrWhiteSpace(caption))
                    {
                        caption = bookmark.Description;
                    }
                    else if (!string.IsNullOrWhiteSpace(bookmark.Description))
                    {
                        caption = caption + " : " + bookmark.Description;
                    }
                    DevExpress.XtraBars.BarButtonItem item = new DevExpress.XtraBars.BarButtonItem
                    {
                        Caption = caption
                    };
                    // The bookmark is read back from Tag when clicked, so Tag must stay set to the
                    // LocationBookmark.
                    item.ItemClick += (o, e2) =>
                    {
                        // The bookmark is read from the clicked item's Tag rather than from the
                        // loop variable.
                        this.scene.SetViewState(e2.Item.Tag as LocationBookmark);
                    };
                    item.Tag = bookmark;
                    menu.AddItem(item);
                    itemCount++;
                }
            }
        }

        /// <summary>
        /// Walks LayerSet.ItemsPlusDescendentsReverse twice in the same order: once to count
        /// bookmarks and once to add their menu items.
        /// </summary>
        private void AddLayerBookmarks(DevExpress.XtraBars.PopupMenu menu)
        {
            string caption;
            int bookmarkCount = 0;
            // A first pass counts bookmarks so the header appears only when at least one layer has
            // a bookmark.
            foreach (Layer layer in this.scene.Engine.LayerSet.ItemsPlusDescendentsReverse)
            {
                bookmarkCount += layer.Bookmarks.Count;
            }
            if (bookmarkCount > 0)
            {
                menu.AddItem(new DevExpress.XtraBars.BarHeaderItem
                {
                    Caption = "ALL BOOKMARKS"
                });
            }
            // Layer bookmarks are listed layer by layer in that enumeration's order. When called
            // from btnGlobalBookmarks_ItemClick, they come after the global bookmarks.
            foreach (Layer layer in this.scene.Engine.LayerSet.ItemsPlusDescendentsReverse)
            {
                foreach (LocationBookmark bookmark in layer.Bookmarks)
                {
                    // Uses the same name-or-description caption rule as AddGlobalBookmarks before
                    // the layer prefix is added.
                    caption = bookmark.Name;
                    if (string.IsNullOrWhiteSpace(caption))
                    {
                        caption = bookmark.Description;
                    }
                    else if (!string.IsNullOrWhiteSpace(bookmark.Description))
                    {
                        caption = caption + " : " + bookmark.Description;
                    }
                    // Layer captions are prefixed with the layer description, e.g. "Roads :: Home
                    // : North gate".
                    caption = layer.Description + " :: " + caption;
                    DevExpress.XtraBars.BarButtonItem item = new DevExpress.XtraBars.BarButtonItem
                    {
                        Caption = caption
                    };
                    item.ItemClick += (o, e2) =>
                    {
                        this.scene.SetViewState(e2.Item.Tag as LocationBookmark);
                    };
                    item.Tag = bookmark;
                    menu.AddItem(item);
                }
            }
        }

        /// <summary>
        /// The scene is made focused before ToggleCommand installs or clears the pan command on it.
        /// </summary>
        private void btnPanZoom_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.scene.Engine.FocusedScene = this.scene;
            this.ToggleCommand(this.btnPanZoom, () => (ICommandHandler)new VU.Commands.PanCommand());
        }

        /// <summary>
        /// Same pattern as btnPanZoom_ItemClick, installing a ZoomBoxCommand while the button is
        /// checked.
        /// </summary>
        private void btnMarqueeZoomIn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.scene.Engine.FocusedScene = this.scene;
            this.ToggleCommand(this.btnMarqueeZoomIn, () => (ICommandHandler)new VU.Commands.ZoomBoxCommand());
        }

        /// <summary>
        /// Same pattern as btnPanZoom_ItemClick, installing a ZoomOutCommand while the button is
        /// checked.
        /// </summary>
        private void btnZoomOut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.scene.Engine.FocusedScene = this.scene;
            this.ToggleCommand(this.btnZoomOut, () => (ICommandHandler)new VU.Commands.ZoomOutCommand());
        }

        /// <summary>
        /// Same pattern as btnPanZoom_ItemClick, installing a MeasureCommand while the button is
        /// checked.
        /// </summary>
        private void btnLength_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.scene.Engine.FocusedScene = this.scene;
            this.ToggleCommand(this.btnLength, () => (ICommandHandler)new Commands.MeasureCommand());
        }

        /// <summary>
        /// Calls the parameterless ZoomFit, unlike btnZoomExtentsAlt_ItemClick, which passes
        /// selected layers, a layer or a theme item.
        /// </summary>
        private void btnZoomExtents_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.scene != null)
            {
                this.scene.Engine.FocusedScene = this.scene;
                this.Scene.ZoomFit();
            }
        }

        private void btnZoomExtentsAlt_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.scene != null)
            {
                this.scene.Engine.FocusedScene = this.scene;
                // With a current layer, this fits to the selected layers when the engine provides
                // that delegate, otherwise to the current layer; with no layer, it fits to the
                // current theme item, and otherwise does nothing.
                if (this.scene.Engine.CurrentLayer != null)
                {
                    if (this.scene.Engine.GetSelectedLayers != null)
                    {
                        this.scene.ZoomFit(this.scene.Engine.GetSelectedLayers());
                    }
                    else
                    {
                        this.scene.ZoomFit(this.scene.Engine.CurrentLayer);
                    }
                }
                else if (this.scene.Engine.CurrentThemeItem != null)
                {
                    this.scene.ZoomFit(this.scene.Engine.CurrentThemeItem);
                }
            }
        }

        /// <summary>
        /// Opens the properties dialog as a modal dialog, with the scene as its owner.
        /// </summary>
        private void btnSceneProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.scene != null)
            {
                this.scene.Engine.FocusedScene = this.scene;
                frmSceneProperties properties = new frmSceneProperties
                {
                    Scene = this.scene
                };
                // The scene is notified and all scenes refreshed only when the dialog is
                // confirmed.
                if (properties.ShowDialog(this.scene) == DialogResult.OK)
                {
                    this.scene.NotifySceneSettingsChanged();
                    this.scene.Engine.RefreshScenes();
                }
            }
        }

        private void btnPrevView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.scene != null)
            {
                this.scene.Engine.FocusedScene = this.scene;
                // Buttons are refreshed right after the step because the history position has
                // changed.
                this.scene.PreviousViewState();
                this.UpdateViewStateButtons();
            }
        }

        /// <summary>
        /// Mirrors btnPrevView_ItemClick, stepping forward in the view history and then refreshing
        /// both buttons.
        /// </summary>
        private void btnNextView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.scene != null)
            {
                this.scene.Engine.FocusedScene = this.scene;
                this.scene.NextViewState();
                this.UpdateViewStateButtons();
            }
        }

        /// <summary>
        /// Flips the scene's grid flag on each click. The button itself is a plain button and holds
        /// no checked state.
        /// </summary>
        private void btnGrid_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.scene != null)
            {
                this.scene.Engine.FocusedScene = this.scene;
                this.scene.EnableGrid = !this.scene.EnableGrid;
            }
        }

        /// <summary>
        /// Runs on every EditValue change. Only changes made outside UpdateWireframeMode get past
        /// the flag check and reach the scene.
        /// </summary>
        private void editWireframeMode_EditValueChanged(object sender, EventArgs e)
        {
            if (this.settingWireframeMode)
                return;
            this.scene.Engine.FocusedScene = this.scene;
            // The edit value is turned into an int and cast to the draw mode; the combo item
            // values 0 to 2 must match the enum values.
            this.scene.WireframeDrawMode = (BrireLix.Spatial.VU.Scene.WireframeDrawModeEnum)Convert.ToInt32(this.editWireframeMode.EditValue);
        }

        /// <summary>
        /// Each open lists, in order, a fixed Bookmark Manager entry, then the engine's global
        /// bookmarks, then every layer's bookmarks.
        /// </summary>
        private void btnGlobalBookmarks_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.scene.Engine.FocusedScene = this.scene;
            // The menu is rebuilt on every open, so bookmarks added since the last open are shown
            // and old links are not repeated.
            this.popupGlobalBookmarks.ItemLinks.Clear();
            DevExpress.XtraBars.BarButtonItem item = new DevExpress.XtraBars.BarButtonItem
            {
                Caption = "Bookmark Manager...",
                Glyph = ImageResources.GetBitmap110()
            };
            // Opens the bookmark manager, or activates it when one is already open.
            item.ItemClick += delegate(object e2, DevExpress.XtraBars.ItemClickEventArgs _)
            {
                this.ShowBookMarkForm();
            };
            this.popupGlobalBookmarks.AddItem(item);
            // Global bookmarks come from the engine's GlobalBookMarks list. Layer bookmarks come
            // from every layer the engine's LayerSet enumerates.
            this.AddGlobalBookmarks(this.scene.Engine.GlobalBookMarks, this.popupGlobalBookmarks);
            this.AddLayerBookmarks(this.popupGlobalBookmarks);
            // The popup opens just below the clicked button: its screen location shifted down by
            // its height.
            System.Drawing.Point screenBounds = e.Link.ScreenBounds.Location;
            screenBounds.Offset(0, e.Link.ScreenBounds.Height);
            this.popupGlobalBookmarks.ShowPopup(screenBounds);
        }

        /// <summary>
        /// Disposing the container also disposes the tooltip, the image collection, the bar manager
        /// and the popup menu, since each was created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bar manager, the single top toolbar and its item links, and wires each item's
        /// click to its handler. The top dock control and the control itself both route MouseClick
        /// to TitleBar_MouseClick.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTitleBar));
            DevExpress.Utils.SuperToolTip superTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem item = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem item2 = new DevExpress.Utils.ToolTipItem();
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.wireframeImages = new DevExpress.Utils.ImageCollection(this.components);
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.toolBar = new DevExpress.XtraBars.Bar();
            this.btnPanZoom = new DevExpress.XtraBars.BarCheckItem();
            this.btnZoomOut = new DevExpress.XtraBars.BarCheckItem();
            this.btnLength = new DevExpress.XtraBars.BarCheckItem();
            this.btnZoomExtents = new DevExpress.XtraBars.BarButtonItem();
            this.btnZoomExtentsAlt = new DevExpress.XtraBars.BarButtonItem();
            this.btnSceneProperties = new DevExpress.XtraBars.BarButtonItem();
            this.btnPrevView = new DevExpress.XtraBars.BarButtonItem();
            this.btnNextView = new DevExpress.XtraBars.BarButtonItem();
            this.btnGrid = new DevExpress.XtraBars.BarButtonItem();
            this.editWireframeMode = new DevExpress.XtraBars.BarEditItem();
            this.wireframeImageCombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.btnGlobalBookmarks = new DevExpress.XtraBars.BarButtonItem();
            this.checkCurrentScene = new DevExpress.XtraBars.BarCheckItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.popupGlobalBookmarks = new DevExpress.XtraBars.PopupMenu(this.components);
            this.btnMarqueeZoomIn = new DevExpress.XtraBars.BarCheckItem();
            ((System.ComponentModel.ISupportInitialize)this.wireframeImages).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.barManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.wireframeImageCombo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.popupGlobalBookmarks).BeginInit();
            base.SuspendLayout();
            this.wireframeImages.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("iza.ImageStream");
            this.wireframeImages.Images.SetKeyName(0, "Manipulate_block.png");
            this.wireframeImages.Images.SetKeyName(1, "Manipulate_block.png");
            this.wireframeImages.Images.SetKeyName(2, "Edit_block.png");
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { this.toolBar });
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { this.btnPanZoom, this.btnZoomOut, this.btnLength, this.btnZoomExtents, this.btnZoomExtentsAlt, this.btnSceneProperties, this.btnPrevView, this.btnNextView, this.btnGrid, this.editWireframeMode, this.btnGlobalBookmarks, this.barButtonItem1, this.checkCurrentScene, this.btnMarqueeZoomIn });
            this.barManager.MaxItemId = 0x18;
            this.barManager.OptionsLayout.AllowAddNewItems = false;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.wireframeImageCombo });
            this.barManager.UseAltKeyForMenu = false;
            this.barManager.UseF10KeyForMenu = false;
            this.toolBar.BarName = "Quick Access Toolbar";
            this.toolBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.toolBar.DockCol = 0;
            this.toolBar.DockRow = 0;
            this.toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.toolBar.FloatLocation = new System.Drawing.Point(-3407, -88);
            this.toolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(this.btnPanZoom), new DevExpress.XtraBars.LinkPersistInfo(this.btnMarqueeZoomIn), new DevExpress.XtraBars.LinkPersistInfo(this.btnZoomOut), new DevExpress.XtraBars.LinkPersistInfo(this.btnLength), new DevExpress.XtraBars.LinkPersistInfo(this.btnZoomExtents), new DevExpress.XtraBars.LinkPersistInfo(this.btnZoomExtentsAlt), new DevExpress.XtraBars.LinkPersistInfo(this.btnSceneProperties), new DevExpress.XtraBars.LinkPersistInfo(this.btnPrevView), new DevExpress.XtraBars.LinkPersistInfo(this.btnNextView), new DevExpress.XtraBars.LinkPersistInfo(this.btnGrid), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.editWireframeMode, string.Empty, false, true, true, 0x20), new DevExpress.XtraBars.LinkPersistInfo(this.btnGlobalBookmarks), new DevExpress.XtraBars.LinkPersistInfo(this.checkCurrentScene) });
            this.toolBar.OptionsBar.AllowQuickCustomization = false;
            this.toolBar.OptionsBar.DisableClose = true;
            this.toolBar.OptionsBar.DisableCustomization = true;
            this.toolBar.OptionsBar.DrawDragBorder = false;
            this.toolBar.Text = "Custom 1";
            this.btnPanZoom.Caption = "Zoom In/Out";
            this.btnPanZoom.Id = 0;
            this.btnPanZoom.ImageOptions.Image = ImageResources.GetBitmap063();
            this.btnPanZoom.Name = "btnPanZoom";
            this.btnPanZoom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPanZoom_ItemClick);
            this.btnZoomOut.Caption = "ZoomOut";
            this.btnZoomOut.Id = 1;
            this.btnZoomOut.ImageOptions.Image = ImageResources.GetBitmap220();
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnZoomOut_ItemClick);
            this.btnLength.Caption = "Measure";
            this.btnLength.Id = 2;
            this.btnLength.ImageOptions.Image = ImageResources.GetBitmap221();
            this.btnLength.Name = "btnLength";
            this.btnLength.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLength_ItemClick);
            this.btnZoomExtents.Caption = "Fit to View";
            this.btnZoomExtents.Id = 3;
            this.btnZoomExtents.ImageOptions.Image = ImageResources.GetBitmap218();
            this.btnZoomExtents.Name = "btnZoomExtents";
            this.btnZoomExtents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnZoomExtents_ItemClick);
            this.btnZoomExtentsAlt.Caption = "Fit To View (Selection)";
            this.btnZoomExtentsAlt.Id = 4;
            this.btnZoomExtentsAlt.ImageOptions.Image = ImageResources.GetBitmap219();
            this.btnZoomExtentsAlt.Name = "btnZoomExtentsAlt";
            this.btnZoomExtentsAlt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnZoomExtentsAlt_ItemClick);
            this.btnSceneProperties.Caption = "Properties";
            this.btnSceneProperties.Id = 5;
            this.btnSceneProperties.ImageOptions.Image = ImageResources.GetBitmap167();
            this.btnSceneProperties.Name = "btnSceneProperties";
            this.btnSceneProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSceneProperties_ItemClick);
            this.btnPrevView.Caption = "Previous Zoom Point";
            this.btnPrevView.Id = 6;
            this.btnPrevView.ImageOptions.Image = ImageResources.GetBitmap139();
            this.btnPrevView.Name = "btnPrevView";
            this.btnPrevView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPrevView_ItemClick);
            this.btnNextView.Caption = "Next Zoom Point";
            this.btnNextView.Id = 7;
            this.btnNextView.ImageOptions.Image = ImageResources.GetBitmap126();
            this.btnNextView.Name = "btnNextView";
            this.btnNextView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNextView_ItemClick);
            this.btnGrid.Caption = "Show Grid";
            this.btnGrid.Id = 8;
            this.btnGrid.ImageOptions.Image = ImageResources.GetBitmap095();
            this.btnGrid.Name = "btnGrid";
            this.btnGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnGrid_ItemClick);
            this.editWireframeMode.Caption = "Wireframes...";
            this.editWireframeMode.Edit = this.wireframeImageCombo;
            this.editWireframeMode.Id = 12;
            this.editWireframeMode.Name = "statusZoomLevel";
            this.editWireframeMode.EditValueChanged += new EventHandler(this.editWireframeMode_EditValueChanged);
            this.wireframeImageCombo.AutoHeight = false;
            this.wireframeImageCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this.wireframeImageCombo.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] { new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", "Ext_Topology", 0), new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", "UnConstrained_Move", 1), new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", "fields_parameter", 2) });
            this.wireframeImageCombo.Name = "wireframeImageCombo";
            this.wireframeImageCombo.SmallImages = this.wireframeImages;
            this.btnGlobalBookmarks.Caption = "Bookmarks";
            this.btnGlobalBookmarks.Id = 0x12;
            this.btnGlobalBookmarks.ImageOptions.Image = ImageResources.GetBitmap021();
            this.btnGlobalBookmarks.Name = "btnGlobalBookmarks";
            this.btnGlobalBookmarks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnGlobalBookmarks_ItemClick);
            this.checkCurrentScene.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.checkCurrentScene.Caption = "This is the Current Scene";
            this.checkCurrentScene.Enabled = false;
            this.checkCurrentScene.Id = 0x15;
            this.checkCurrentScene.Name = "checkCurrentScene";
            this.checkCurrentScene.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            item.Text = "Current Scene";
            item2.LeftIndent = 6;
            item2.Text = "This is the engine primary scene. Tools and commands are available from the top-left toolbar panel marked \"Scene Tools\".";
            superTip.Items.Add(item);
            superTip.Items.Add(item2);
            this.checkCurrentScene.SuperTip = superTip;
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Margin = new Padding(2);
            this.barDockControlTop.Size = new System.Drawing.Size(640, 0x18);
            this.barDockControlTop.MouseClick += new MouseEventHandler(this.TitleBar_MouseClick);
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 0x18);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Margin = new Padding(2);
            this.barDockControlBottom.Size = new System.Drawing.Size(640, 0);
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0x18);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Margin = new Padding(2);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 0);
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(0x280, 0x18);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Margin = new Padding(2);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 0);
            this.barButtonItem1.Id = 0x16;
            this.barButtonItem1.Name = "barButtonItem1";
            this.popupGlobalBookmarks.Manager = this.barManager;
            this.popupGlobalBookmarks.Name = "popupGlobalBookmarks";
            this.btnMarqueeZoomIn.Caption = "";
            this.btnMarqueeZoomIn.Id = 0x17;
            this.btnMarqueeZoomIn.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barCheckItem1.ImageOptions.SvgImage");
            this.btnMarqueeZoomIn.Name = "btnMarqueeZoomIn";
            this.btnMarqueeZoomIn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnMarqueeZoomIn_ItemClick);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            this.BackColor = SystemColors.ControlDark;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            base.Controls.Add(this.barDockControlLeft);
            base.Controls.Add(this.barDockControlRight);
            base.Controls.Add(this.barDockControlBottom);
            base.Controls.Add(this.barDockControlTop);
            base.Cursor = Cursors.Default;
            base.Name = "ucTitleBar";
            base.Size = new System.Drawing.Size(640, 0x18);
            base.MouseClick += new MouseEventHandler(this.TitleBar_MouseClick);
            ((System.ComponentModel.ISupportInitialize)this.wireframeImages).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.barManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.wireframeImageCombo).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.popupGlobalBookmarks).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
