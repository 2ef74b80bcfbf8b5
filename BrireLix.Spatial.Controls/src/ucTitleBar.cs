/*
 * Connects this toolbar to one scene and keeps the two in step in both directions. The Scene
 * setter subscribes to four things: the engine's focus changes, the scene's text, its view changes
 * and its mouse presses. These events drive the focused marker, the next/previous buttons, the
 * wireframe combo and the docking panel caption. Each toolbar click first makes this scene the
 * engine's focused scene and then acts on it. Tool check items install a command that clears
 * itself when it ends. The bookmark popup is rebuilt on every open from the global and layer
 * bookmarks. Most click handlers expect Scene to be assigned already.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class ucTitleBar : UserControl
    {
        /// <summary>
        /// Only the Scene setter assigns this field, so the event subscriptions always belong to
        /// whichever scene is held here.
        /// </summary>
        private VU.SpatialVUScene _Scene;

        private bool _settingWireFrameDisplay;

        public ucTitleBar()
        {
            InitializeComponent();
            Resize += ucTitleBar_Resize;
            Tag = "TitleBar";
        }

        private void ucTitleBar_Resize(object sender, EventArgs e)
        {

        }

        private string Title => Scene != null ? Scene.Text : "Scene Window";

        public VU.SpatialVUScene Scene
        {
            get
            {
                return _Scene;
            }
            set
            {
                // Handlers are detached from the old scene before the switch, so the old scene
                // stops updating this bar. Reassigning the same scene detaches and reattaches,
                // which leaves exactly one subscription of each.
                if (_Scene != null)
                {
                    _Scene.Engine.FocusedSceneChanged -= Engine_FocusedSceneChanged;
                    _Scene.TextChanged -= _Scene_TextChanged;
                    _Scene.OnViewChanged -= _Scene_OnViewChanged;
                    _Scene.MouseDown -= _Scene_MouseDown;
                }
                _Scene = value;
                if (_Scene != null)
                {
                    _Scene.Engine.FocusedSceneChanged += Engine_FocusedSceneChanged;
                    _Scene.TextChanged += _Scene_TextChanged;
                    _Scene.OnViewChanged += _Scene_OnViewChanged;
                    _Scene.MouseDown += _Scene_MouseDown;
                    // No event has fired yet for a newly attached scene, so the wireframe combo
                    // and the panel caption are pushed from its current state right away.
                    SetWireFrameDisplay();
                    _Scene_TextChanged(_Scene, EventArgs.Empty);
                }
            }
        }

        private void _Scene_MouseDown(object sender, MouseEventArgs e)
        {
            // When the user presses inside the scene, its containing control is raised to the
            // front of its siblings.
            this.Parent.BringToFront();
        }

        private void SetWireFrameDisplay()
        {
            // The combo's item values are the strings "0", "1" and "2", so the enum is formatted
            // as its integer text to match one of them. Setting EditValue raises
            // barEditWireFrame_EditValueChanged, which ignores changes made here.
            if (_Scene != null)
            {
                _settingWireFrameDisplay = true;
                try
                {
                    barEditWireFrame.EditValue = string.Format("{0}", (int)_Scene.WireframeDrawMode);
                }
                finally
                {
                    _settingWireFrameDisplay = false;
                }
            }
        }

        private void _Scene_OnViewChanged(VU.SpatialVUScene sender)
        {
            SetNextPrevButtonStatuses();
            SetWireFrameDisplay();
        }

        /// <summary>
        /// The caption only changes when the scene sits directly in a docking ControlContainer.
        /// Both Text and TabText are set so the panel header and its tab agree.
        /// </summary>
        private void _Scene_TextChanged(object sender, EventArgs e)
        {
            Control c = sender as Control;
            DevExpress.XtraBars.Docking.ControlContainer cc = c.Parent as DevExpress.XtraBars.Docking.ControlContainer;
            if (cc != null)
            {
                cc.Panel.Text = c.Text;
                cc.Panel.TabText = c.Text;
            }
        }

        /// <summary>
        /// The marker is checked only when the engine's focused scene is this bar's scene. In every
        /// other case, including no scene, it is cleared. The designer disables it, so it is
        /// display only.
        /// </summary>
        private void Engine_FocusedSceneChanged(object sender, EventArgs e)
        {
            if (_Scene != null)
            {
                if (_Scene.Engine?.FocusedScene == _Scene)
                {
                    barChkFocused.Checked = true;

                    return;
                }
            }
            barChkFocused.Checked = false;
        }

        /// <summary>
        /// Wired to both the control and its top dock area, so a click on the bar's empty space
        /// focuses the scene.
        /// </summary>
        private void ucTitleBar_MouseClick(object sender, MouseEventArgs e)
        {
            if (_Scene != null)
                _Scene.Engine.FocusedScene = _Scene;
        }

        private void SetNextPrevButtonStatuses()
        {
            if (_Scene == null)
                return;

            barButtonNext.Enabled = _Scene.IsANextViewState();
            barButtonPrev.Enabled = _Scene.IsAPreviousViewState();
        }

        /// <summary>
        /// If the item is now checked, a fresh command from cmdMaker becomes the scene's current
        /// command. Its OnEnded unchecks the item and clears the command. Unchecking clears the
        /// command immediately. For example, checking Pan installs a new PanCommand, and clicking
        /// Pan again sets CurrentCommand to null.
        /// </summary>
        private void HandleButton(DevExpress.XtraBars.BarCheckItem btn, Func<VU.Commands.ICommandHandler> cmdMaker)
        {
            if (btn.Checked)
            {
                var cmd = cmdMaker();
                cmd.OnEnded += (s, ev) =>
                {
                    btn.Checked = false;
                    _Scene.CurrentCommand = null;
                };
                _Scene.CurrentCommand = cmd;
            }
            else
                _Scene.CurrentCommand = null;
        }

        public void ShowBookMarkForm()
        {

            // Only one bookmark form exists across the application. If any is open, whichever bar
            // opened it, that form is activated and no new one is made.
            foreach (Form ff in Application.OpenForms)
            {
                if (ff is frmBookMarks)
                {
                    ff.Activate();
                    return;
                }
            }
            frmBookMarks frmBM = new frmBookMarks();
            frmBM.Manager = _Scene.Engine;
            frmBM.BookMarks = _Scene.Engine.GlobalBookMarks;
            // Closing the form saves global bookmarks through the engine's delegate, but only when
            // that delegate is set.
            frmBM.FormClosed += (s, e) =>
            {
                if (_Scene.Engine.SaveGlobalBookmarks != null)
                    _Scene.Engine.SaveGlobalBookmarks();
            };
            frmBM.Show(this);
        }
        private void AddMenuBookmarks(VU.ViewStateList bms, DevExpress.XtraBars.PopupMenu mnu)
        {
            // An empty list adds nothing, not even the "Global" header.
            if (bms.Count == 0)
                return;

            mnu.AddItem(new DevExpress.XtraBars.BarHeaderItem() { Caption = "Global" });
            foreach (VU.LocationBookmark bm in bms)
            {
                string sCaption = bm.Name;


                // The caption is Name, or Description when Name is blank, or "Name - Description"
                // when both are present. For example, Name "North" and Description "Level 3" give
                // "North - Level 3".
                if (string.IsNullOrWhiteSpace(sCaption))
                    sCaption = bm.Description;
                else if (!string.IsNullOrWhiteSpace(bm.Description))
                    sCaption += " - " + bm.Description;

                DevExpress.XtraBars.BarButtonItem bbi = new DevExpress.XtraBars.BarButtonItem() { Caption = sCaption };


                // The handler reads the bookmark from Tag, which is assigned below before the item
                // can be clicked.
                bbi.ItemClick += (s, ee) =>
                {
                    _Scene.SetViewState(ee.Item.Tag as VU.LocationBookmark);
                };
                bbi.Tag = bm;
                mnu.AddItem(bbi);
            }
        }
        private void AddLayerBookmarks(DevExpress.XtraBars.PopupMenu mnu)
        {
            // The first pass counts bookmarks over all layers and their descendants, so the
            // "Layer" header appears only if at least one exists.
            int ix = 0;
            foreach (VU.Layer layer in _Scene.Engine.LayerSet.ItemsPlusDescendentsReverse)
            {
                ix += layer.Bookmarks.Count;
            }

            if (ix > 0)
                mnu.AddItem(new DevExpress.XtraBars.BarHeaderItem() { Caption = "Layer" });

            foreach (VU.Layer layer in _Scene.Engine.LayerSet.ItemsPlusDescendentsReverse)
            {
                foreach (VU.LocationBookmark bm in layer.Bookmarks)
                {
                    string sCaption = bm.Name;
                    if (string.IsNullOrWhiteSpace(sCaption))
                        sCaption = bm.Description;
                    else if (!string.IsNullOrWhiteSpace(bm.Description))
                        sCaption += " - " + bm.Description;

                    // The layer's Description is prefixed, so "North - Level 3" on layer "Pits"
                    // becomes "Pits: North - Level 3".
                    sCaption = layer.Description + ": " + sCaption;

                    DevExpress.XtraBars.BarButtonItem bbi = new DevExpress.XtraBars.BarButtonItem() { Caption = sCaption };


                    bbi.ItemClick += (s, ee) =>
                    {
                        _Scene.SetViewState(ee.Item.Tag as VU.LocationBookmark);
                    };
                    bbi.Tag = bm;
                    mnu.AddItem(bbi);
                }
            }

        }


        private void barCheckSelect_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _Scene.Engine.FocusedScene = _Scene;
            HandleButton(barCheckSelect, () => new VU.Commands.DefaultCommand());
        }


        private void barChkPan_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _Scene.Engine.FocusedScene = _Scene;
            HandleButton(barChkPan, () => new VU.Commands.PanCommand());
        }

        private void barCheckZoomIn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _Scene.Engine.FocusedScene = _Scene;
            HandleButton(barCheckZoomIn, () => new VU.Commands.ZoomBoxCommand());
        }

        private void barCheckZoomOut_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _Scene.Engine.FocusedScene = _Scene;
            HandleButton(barCheckZoomOut, () => new VU.Commands.ZoomOutCommand());
        }

        private void barButtonZoomFit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Scene != null)
            {
                _Scene.Engine.FocusedScene = _Scene;
                Scene.ZoomFit();
            }
        }

        /// <summary>
        /// Order of choice: the engine's selected layers when a current layer exists and the
        /// GetSelectedLayers delegate is set, otherwise the current layer. With no current layer,
        /// the current theme item is used. With neither, only focus changes.
        /// </summary>
        private void barButtonZoomFitLayer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Scene != null)
            {
                _Scene.Engine.FocusedScene = _Scene;
                if (_Scene.Engine.CurrentLayer != null)
                {
                    if (_Scene.Engine.GetSelectedLayers != null)
                    {
                        _Scene.ZoomFit(_Scene.Engine.GetSelectedLayers());
                    }
                    else
                        _Scene.ZoomFit(_Scene.Engine.CurrentLayer);
                }
                else if (_Scene.Engine.CurrentThemeItem != null)
                {
                    _Scene.ZoomFit(_Scene.Engine.CurrentThemeItem);
                }
            }
        }

        private void barButtonSceneProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Scene != null)
            {
                _Scene.Engine.FocusedScene = _Scene;
                frmSceneProperties frm = new frmSceneProperties();
                frm.Scene = _Scene;

                // The dialog is owned by the scene. Only OK notifies the scene of new settings and
                // refreshes every scene in the engine.
                if (frm.ShowDialog(_Scene) == DialogResult.OK)
                {
                    _Scene.NotifySceneSettingsChanged();
                    _Scene.Engine.RefreshScenes();
                }
            }
        }

        private void barButtonPrev_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Scene != null)
            {
                _Scene.Engine.FocusedScene = _Scene;
                _Scene.PreviousViewState();
                // The history position has moved, so the enabled state of both buttons is
                // recomputed.
                SetNextPrevButtonStatuses();
            }
        }

        private void barButtonNext_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Scene != null)
            {
                _Scene.Engine.FocusedScene = _Scene;
                _Scene.NextViewState();
                SetNextPrevButtonStatuses();
            }
        }

        private void barButtonGrid_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Scene != null)
            {
                _Scene.Engine.FocusedScene = _Scene;
                _Scene.EnableGrid = !_Scene.EnableGrid;
            }
        }

        private void barEditWireFrame_EditValueChanged(object sender, EventArgs e)
        {
            if (_settingWireFrameDisplay)
                return;

            _Scene.Engine.FocusedScene = _Scene;

            // EditValue holds one of the item value strings "0" to "2", which is converted to int
            // and then to the enum.
            _Scene.WireframeDrawMode = (VU.Scene.WireframeDrawModeEnum)Convert.ToInt32(barEditWireFrame.EditValue);
        }

        private void barButtonBookMarks_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _Scene.Engine.FocusedScene = _Scene;
            // The menu is cleared and rebuilt on each open so it reflects the current bookmarks.
            // Its order is Manage, then the Global section, then the Layer section.
            popupBookMarks.ItemLinks.Clear();

            DevExpress.XtraBars.BarButtonItem bbi = new DevExpress.XtraBars.BarButtonItem() { Caption = "Manage" };
            bbi.Glyph = BrireLix.Spatial.Controls.Properties.Resources.LayerProperties;

            bbi.ItemClick += (s, ee) =>
              {
                  ShowBookMarkForm();
              };

            popupBookMarks.AddItem(bbi);

            AddMenuBookmarks(_Scene.Engine.GlobalBookMarks, popupBookMarks);
            AddLayerBookmarks(popupBookMarks);

            // The popup opens at the lower left corner of the clicked link's screen bounds,
            // directly beneath the button.
            System.Drawing.Point pt = e.Link.ScreenBounds.Location;
            pt.Offset(0, e.Link.ScreenBounds.Height);
            popupBookMarks.ShowPopup(pt);
        }
    }
}
