/*
 * Handles the layer tree tlMain: its context menus, drag and drop, focus and selection events, and
 * layout persistence. Each action becomes calls on the shared _Manager and on the Layer or
 * LayerThemeItem stored in a node's tlcItem cell. Most commands read SelectedLayer or
 * SelectedThemeItem and change a layer's data, themes or highlight flags. They then call the
 * control's refresh helpers, and _Manager.RefreshScenes last to redraw the map. Drops are not
 * applied here: they are resolved to a layer or theme item and passed to hosts through the
 * ObjectDropped events. Layout can be saved and restored through the registry, a stream or XML,
 * and node expansion is kept as a string of flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

#region DevExpress
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
#endregion

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerSet : UserControl
    {

        #region Context menu

        /// <summary>
        /// Collapses every selected node, not just the focused one.
        /// </summary>
        private void contractToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeListNode node in tlMain.Selection)
	        {
                node.Expanded = false;
	        }
        }

        /// <summary>
        /// Opens one dialog for all selected layers. Only cells holding a Layer are collected, so
        /// theme item nodes in the selection are skipped. A read-only layer set stops here before
        /// any dialog is shown.
        /// </summary>
        private void propertiesToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (_Layers.IsReadOnly)
            {
                MessageBox.Show("This layerset is readonly");
                return;
            }
            if (tlMain.Selection.Count > 0)
            {
                List<Layer> list = new List<Layer>();
                foreach (TreeListNode node in tlMain.Selection)
                {
                    if(node.GetValue(tlcItem) is Layer layer) 
                        list.Add(layer);
                }

                frmLayerMultiProperties props = new frmLayerMultiProperties();
                props.Layers = list;
                // The dialog's result is not checked, so the steps below run after it closes
                // whether the user confirmed or cancelled.
                props.ShowDialog(this);
                foreach (Layer layer in list)
                {
                    // Each edited layer's theme is reapplied before the scenes and tree are
                    // refreshed, so both show the new properties.
                    layer.ThumbNail = null; // force regeneration
                    layer.UpdateTheme();
                }
                _Manager.RefreshScenes();
                RefreshDataSource();
            }
        }

        /// <summary>
        /// Copies the tree's contents as text by exporting into an in-memory stream. Position is
        /// reset to 0 before reading because the export leaves the stream at its end, where the
        /// reader would return an empty string.
        /// </summary>
        private void copyItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using var memory = new System.IO.MemoryStream();
            tlMain.ExportToText(memory);
            memory.Position = 0;
            Clipboard.SetText(new System.IO.StreamReader(memory).ReadToEnd());
        }

        /// <summary>
        /// Sets the drag cursor by what is dragged. Tree nodes are always accepted. Dropped files
        /// are refused over a theme item node and accepted over a layer or empty space. Any other
        /// data is accepted everywhere.
        /// </summary>
        private void tlMain_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("DevExpress.XtraTreeList.Nodes.TreeListNode"))
                e.Effect = DragDropEffects.All;
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                if (HitObject(e.X, e.Y) is LayerThemeItem)
                {
                    e.Effect = DragDropEffects.None;
                }
                else
                {
                    e.Effect = DragDropEffects.All;
                }
            }
            else
            {
                if (HitObject(e.X, e.Y) is LayerThemeItem)
                    e.Effect = DragDropEffects.All;
                else
                    e.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Converts the screen coordinates that drag events carry into tree client coordinates.
        /// Returns the Layer or LayerThemeItem in the hit node's tlcItem cell, or null when the
        /// point is over no node.
        /// </summary>
        private object HitObject(int screenX, int screenY)
        {
            TreeListHitInfo info = tlMain.CalcHitInfo(tlMain.PointToClient(new Point(screenX, screenY)));
            if (info.Node == null)
                return null;
            return info.Node.GetValue(tlcItem);
        }

        /// <summary>
        /// Routes a drop by what lies under the pointer. Empty space raises ObjectDropped with a
        /// null layer, a layer node raises it with that layer, and a theme item node raises
        /// ObjectDroppedOnThemeItem. The droppedUnder flag is an exact comparison with Keys.Shift,
        /// so Shift held together with Ctrl or Alt gives false.
        /// </summary>
        private void tlMain_DragDrop(object sender, DragEventArgs e)
        {
            object drop = HitObject(e.X, e.Y);
            if (drop == null)
            {
                FireObjectDropped(null, e.Data, Control.ModifierKeys == Keys.Shift);
            }
            else
            {
                // A node whose cell holds neither type matches neither branch, so such a drop
                // raises no event.
                if (drop is Layer layer)
                    FireObjectDropped(layer, e.Data, Control.ModifierKeys == Keys.Shift);
                else if (drop is LayerThemeItem item)
                    FireObjectDroppedOnThemeItem(item, e.Data);
            }
        }

        /// <summary>
        /// Raises ObjectDropped only when a handler is attached; layer may be null for a drop on
        /// empty space.
        /// </summary>
        private void FireObjectDropped(Layer layer, IDataObject obj, bool droppedUnder)
        {
            if (ObjectDropped != null)
            {
                ObjectDropped(layer, obj, droppedUnder);
            }
        }

        private void FireObjectDroppedOnThemeItem(LayerThemeItem item, IDataObject obj)
        {
            if (ObjectDroppedOnThemeItem != null)
            {
                ObjectDroppedOnThemeItem(item, obj);
            }
        }

        public event ObjectDroppedDelegate ObjectDropped;
        public event ObjectDroppedThemeItemDelegate ObjectDroppedOnThemeItem;

        /// <summary>
        /// Lets hosts reach the menus: the single-item menu is the control's own ContextMenuStrip,
        /// and the multi-select menu is ctxMultiSelect.
        /// </summary>
        public ContextMenuStrip SingleContextMenuStrip 
        {
            get { return this.ContextMenuStrip; }
        }

        public ContextMenuStrip MultiContextMenuStrip 
        {
            get { return this.ctxMultiSelect; }
        }

        /// <summary>
        /// Sets which layer commands are enabled for the current SelectedLayer just before the menu
        /// shows. With no layer, every layer command is disabled and the method returns early.
        /// </summary>
        private void ctxDefault_Opening(object sender, CancelEventArgs e)
        {
            Layer layer = this.SelectedLayer;
            if (layer == null)
            {
                this.tsCopyLayerData.Enabled = false;
                this.tsProperties.Enabled = false;
                this.tsRemove.Enabled = false;
                this.tsSaveLayer.Enabled = false;
                this.tsSaveLayerAs.Enabled = false;
                this.tsSaveLayerData.Enabled = false;
                this.tsSaveLayerDataTo.Enabled = false;
                this.tsTextLabels.Enabled = false;
                this.tsThemes.Enabled = false;
                this.tsZoomFit.Enabled = false;
                this.toolStripMenuBookmarks.Enabled = false;
                return;
            }

            tsUseCurrent.Enabled = layer != null && layer.Parent == null;
            // Copying data, saving data and text labels all need rows, so they follow whether Data
            // is set.
            this.tsCopyLayerData.Enabled = layer.Data != null;
            this.tsProperties.Enabled = true;
            this.tsRemove.Enabled = true;
            // Saving in place is offered only when the layer's parent set has no AssociatedLayer;
            // Save As stays available either way.
            this.tsSaveLayer.Enabled = layer.ParentSet.AssociatedLayer == null;
            this.tsSaveLayerAs.Enabled = true;
            this.tsSaveLayerData.Enabled = layer.Data != null;
            this.tsSaveLayerDataTo.Enabled = layer.Data != null;
            this.tsTextLabels.Enabled = layer.Data != null;
            this.tsThemes.Enabled = true;
            this.tsZoomFit.Enabled = true;
            toolStripMenuBookmarks.Enabled = true;
        }

        /// <summary>
        /// Converts the selected layer to an internal one after three checks. A protected set, a
        /// Loader that is already a NullLayerLoader, or Data that is not a DataTable each stop the
        /// command with no change.
        /// </summary>
        private void makeInternalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FailIfProtected())
                return;

            Layer layer = this.SelectedLayer;
            if (layer != null)
            {
                if (layer.Loader != null && layer.Loader is NullLayerLoader)
                {
                    MessageBox.Show(this, "This layer is already an internal layer");                    
                    return;
                }
                if (!(layer.Data is DataTable))
                {
                    MessageBox.Show(this, "This layer has no data or has data that can not be made internal");
                    return;
                }
                // Only Yes proceeds; No and Cancel both leave the layer as it is. A failure inside
                // MakeInternal is shown in a message instead of propagating.
                if (MessageBox.Show("Are you sure you want to make this an internal layer that is saved with the application/layer set?" + Environment.NewLine + "Note that for Dynamic layers only the currently loaded data is saved.", "", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    try
                    {
                        layer.MakeInternal();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, "Unable to make this layer internal: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Adds every feature of the selected layer to the selection without clearing other layers,
        /// then redraws.
        /// </summary>
        private void selectAddToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Layer layer = this.SelectedLayer;
            if (layer != null)
            {
                
                layer.SelectAll();
                _Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// Removes the selected layer's features from the selection and redraws; other layers keep
        /// their selection.
        /// </summary>
        private void selectRemoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Layer layer = this.SelectedLayer;
            if (layer != null)
            {
                layer.UnSelectAll(true);
                _Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// Replaces the whole selection. _Manager.UnSelectAll clears every layer first, so only
        /// this layer's features end up selected.
        /// </summary>
        private void selectSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Layer layer = this.SelectedLayer;
            if (layer != null)
            {
                _Manager.UnSelectAll();
                layer.SelectAll();
                _Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// Inverts the highlight flag of each geometry in the layer, so selected features become
        /// unselected and the rest become selected. FireHighlightedChanged notifies listeners
        /// before the redraw.
        /// </summary>
        private void flipToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Layer layer = this.SelectedLayer;
            if (layer != null)
            {
                foreach (Geometry geo in layer.AllGeometries)
                {
                    geo.Highlighted = !geo.Highlighted;
                }

                _Manager.FireHighlightedChanged();
                _Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// Opens the select-by-location dialog modally with the manager and the current layer;
        /// SelectedLayer is passed even when it is null.
        /// </summary>
        private void byLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmSelectByLocation frm = new frmSelectByLocation();
            frm.Mananger = _Manager;
            frm.SelectedLayer = this.SelectedLayer;
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Mirrors the tree selection into the layers' IsSelected flags. SetSelected(false, true)
        /// runs on the whole set before the selected nodes' layers are flagged, so the flags match
        /// the current selection. Theme item nodes never flag their layer.
        /// </summary>
        private void tlMain_SelectionChanged(object sender, System.EventArgs e)
        {
            _Manager.LayerSet.SetSelected(false, true);
            foreach (var node in tlMain.Selection)
            {
                if (node != null)
                {
                    if (node.GetValue(tlcItem) is Layer layer)
                        layer.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Publishes the focused node to the manager. Each as-cast yields null for the other type,
        /// so at most one of CurrentLayer and CurrentThemeItem is set and the other is cleared;
        /// losing focus clears both.
        /// </summary>
        private void tlMain_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            TreeListNode e1 = this.tlMain.FocusedNode;
            if (e1 != null)
            {
                this._Manager.CurrentLayer = e1.GetValue(this.tlcItem) as Layer;
                this._Manager.CurrentThemeItem = e1.GetValue(this.tlcItem) as LayerThemeItem;
            }
            else
            {
                this._Manager.CurrentLayer = (Layer) null;
                this._Manager.CurrentThemeItem = (LayerThemeItem) null;
            }
        }

        /// <summary>
        /// Never lets the colour popup's close be cancelled.
        /// </summary>
        private void ColorEditClosed(object sender, CancelEventArgs e)
        {
            e.Cancel = false;
        }

        /// <summary>
        /// Hides the colour editor when focus leaves it; it is only shown floating at the menu
        /// point while a colour is chosen.
        /// </summary>
        private void ColorEditLeft(object sender, EventArgs e)
        {
            this.ceTheme.Visible = false;
        }

        /// <summary>
        /// Accepts the value picked in the popup instead of discarding it, then hides the editor.
        /// </summary>
        private void ColorEditCloseup(object sender, CloseUpEventArgs e)
        {
            e.AcceptValue = true;
            this.ceTheme.Visible = false;
        }

        /// <summary>
        /// Applies a newly chosen colour to the selected theme item. The number colour mapper's
        /// descriptions and icons are regenerated, the layer source is refreshed and its tree node
        /// updated, and then the scenes are redrawn. lockColorChanges suppresses this while
        /// tsThemeThemeItem_Click loads the item's current colour into the editor.
        /// </summary>
        private void ColorEditValueChanged(object sender, EventArgs e)
        {
            if (this.lockColorChanges ||  this.SelectedThemeItem == null)
                return;            
            this.SelectedThemeItem.Color = this.ceTheme.Color;
            this.SelectedThemeItem.Layer.NumberColourMapper.RegenerateDescriptions();
            SelectedThemeItem.Layer.NumberColourMapper.RegenerateIcons();
            SelectedThemeItem.Layer.RefreshSource();
            UpdateLayer(SelectedThemeItem.Layer);
            _Manager.RefreshScenes();
        }

        /// <summary>
        /// Applies the editor's colour on a button press with the same steps as
        /// ColorEditValueChanged, but without the lockColorChanges check.
        /// </summary>
        private void ceTheme_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            if (this.SelectedThemeItem == null)
                return;
            this.SelectedThemeItem.Color = this.ceTheme.Color;
            this.SelectedThemeItem.Layer.NumberColourMapper.RegenerateDescriptions();
            this.SelectedThemeItem.Layer.NumberColourMapper.RegenerateIcons();
            this.SelectedThemeItem.Layer.RefreshSource();
            UpdateLayer(SelectedThemeItem.Layer);
            _Manager.RefreshScenes();
        }

        /// <summary>
        /// Stores the selected layer's CurrentTheme as the default theme settings through Defaults;
        /// does nothing without a selected layer.
        /// </summary>
        private void SetCurThemeAsDefaulttoolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.SelectedLayer != null)
            {
                Defaults.SaveLayerThemeDefaults(this.SelectedLayer.CurrentTheme);
            }
        }

        /// <summary>
        /// Records the selected layer as the background layer of the manager's set;
        /// clearToolStripMenuItem_Click passes null instead to clear it.
        /// </summary>
        private void useCurrentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Defaults.SaveBackgroundLayer(this.SelectedLayer, _Manager.LayerSet);
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Defaults.SaveBackgroundLayer(null, _Manager.LayerSet);
        }

        #endregion

        #region Loaded

        /// <summary>
        /// Restores the hide-non-display choice from user settings and syncs the menu check mark.
        /// Assigning OnlyShowDisplayLayers also refreshes the tree data.
        /// </summary>
        private void ucLayerSet_Load(object sender, EventArgs e)
        {
            OnlyShowDisplayLayers = Spatial.Controls.Properties.Settings.Default.OnlyShowDisplayLayers;
            tsHideNonDisplay.Checked = OnlyShowDisplayLayers;
        }

        // load required bits
        private void Loader_Loaded(object sender, EventArgs e)
        {
            // Remembers the loader that raised the event and detaches from it, so a later Loaded
            // from the same loader does not start another timer. If sender is not an ILayerLoader,
            // _loader becomes null.
            _loader = sender as ILayerLoader;
            if (_loader != null)
            {
                _loader.Loaded -= Loader_Loaded;
            }

            // delay and process on main thread
            System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer();
            // The follow-up work is deferred one second through a Windows Forms timer, whose Tick
            // runs on the UI thread.
            tmr.Interval = 1000;
            tmr.Tick += tmr_Tick;
            tmr.Start();
        }

        /// <summary>
        /// Stopping the timer in its first Tick makes it fire only once.
        /// </summary>
        private void tmr_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Stop();

            // Makes the loaded layer visible before zooming to it.
            if (_loader?.Layer != null)
                _loader.Layer.Visible = true;

            // A layer with no children is fitted alone; otherwise the fit covers its whole subtree
            // of descendants. Both zooms and the final refresh go through the focused scene's
            // DoInvoke.
            if (_loader?.Layer.Children.Count == 0)
            {
                _Manager.FocusedScene.DoInvoke(() => _Manager.FocusedScene.ZoomFit(_loader.Layer));                
            }
            else
            {
                _Manager.FocusedScene.DoInvoke(() => _Manager.FocusedScene.ZoomFitIncludingDescendents(_loader.Layer));
            }

            _Manager.FocusedScene.DoInvoke(() => RefreshAndSetChecks());
        }

        #endregion

        #region RegistryPersistence

        /// <summary>
        /// After every restore, the row height is reapplied and the menu options are set again, so
        /// they do not depend on what the saved layout held. The stream and XML versions repeat the
        /// same steps.
        /// </summary>
        public void RestoreLayoutFromRegistry(string regLayoutKey)
        {
            tlMain.RestoreLayoutFromRegistry(regLayoutKey);
            UpdateRowHeight();
            tlMain.OptionsMenu.EnableColumnMenu = true;
            tlMain.OptionsMenu.ShowExpandCollapseItems = false;
        }

        public void SaveLayoutToRegistry(string regLayoutKey)
        {
            tlMain.SaveLayoutToRegistry(regLayoutKey);
        }

        public void SaveLayoutToStream(System.IO.Stream stream)
        {
            tlMain.SaveLayoutToStream(stream);
        }

        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            tlMain.RestoreLayoutFromStream(stream);
            UpdateRowHeight();
            tlMain.OptionsMenu.EnableColumnMenu = true;
            tlMain.OptionsMenu.ShowExpandCollapseItems = false;
        }

        public void SaveLayoutToXml(string file)
        {
            tlMain.SaveLayoutToXml(file);
        }

        public void RestoreLayoutFromXml(string file)
        {
            tlMain.RestoreLayoutFromXml(file);
            UpdateRowHeight();
            tlMain.OptionsMenu.EnableColumnMenu = true;
            tlMain.OptionsMenu.ShowExpandCollapseItems = false;
        }

        /// <summary>
        /// Encodes expansion as one character per node in NodesIterator.All order: '1' for expanded
        /// and '0' for collapsed. For a root with two leaf children where only the root is open,
        /// the result is "100".
        /// </summary>
        public string GetExpandState()
        {
            System.Text.StringBuilder sb = new StringBuilder();
            foreach (var node in tlMain.NodesIterator.All)
            {
                sb.Append(node.Expanded ? "1" : "0");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads a string from GetExpandState back in the same node order. The flags only line up
        /// when the tree holds the same nodes in the same order as when the string was made.
        /// </summary>
        public void SetExpandedState(string state)
        {
            int i = 0;
            foreach (var node in tlMain.NodesIterator.All)
            {
                // A string shorter than the node count stops here, leaving the remaining nodes
                // untouched.
                if (i >= state.Length)
                    return;
                // Only '1' acts: it expands the node, and any other character leaves the node as
                // it is rather than collapsing it.
                if (state[i] == '1')
                {
                    node.Expand();
                }
                i++;
            }
        }
        #endregion

        #region ReadOnly / Non readonly ToolStrip items

        /// <summary>
        /// Items whose visibility HideNonReadOnlyCommands and ShowNonReadOnlyCommands switch
        /// together.
        /// </summary>
        public List<System.Windows.Forms.ToolStripItem> NonReadOnlyToolstripItems 
        {
            get { return _NonReadOnlyToolstripItems; }
        }

        /// <summary>
        /// Every assignment refreshes the tree data, even when the value is unchanged.
        /// </summary>
        public bool OnlyShowDisplayLayers
        {
            get { return _OnlyShowDisplayLayers; }
            set 
            { 
                _OnlyShowDisplayLayers = value;
                RefreshData();
            }
        }

        public void HideNonReadOnlyCommands()
        {
            foreach (ToolStripItem item in _NonReadOnlyToolstripItems)
            {
                item.Visible = false;
            }
        }

        public void ShowNonReadOnlyCommands()
        {
            foreach (ToolStripItem item in _NonReadOnlyToolstripItems)
            {
                item.Visible = true;
            }
        }

        /// <summary>
        /// Starts the view-data command by making it the manager's CurrentCommand.
        /// </summary>
        private void viewDataToolstripMenu_Click(object sender, EventArgs e)
        {
            Manager.CurrentCommand = new Spatial.Controls.Commands.ViewLayerDataCommand();
        }

        #endregion

        /// <summary>
        /// Reuses an open bookmarks window if it already has a Layer: it points that window at the
        /// selected layer and brings it to the front. Otherwise it creates a new window owned by
        /// this control.
        /// </summary>
        private void manageBookMarksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Layer layer = this.SelectedLayer;
            if (layer == null)
                return;

            Spatial.Controls.Forms.frmBookMarks form;
            foreach (object f in Application.OpenForms)
            {
                if (f is Spatial.Controls.Forms.frmBookMarks)
                {
                    form = f as Spatial.Controls.Forms.frmBookMarks;
                    if (form.Layer != null)
                    {
                        form.Layer = layer;
                        form.Activate();
                        return;
                    }
                }
            }

            // create new
            form = new Spatial.Controls.Forms.frmBookMarks();
            form.Manager = this._Manager;
            form.Layer = layer;
            form.Show(this);
        }

        /// <summary>
        /// Rebuilds the bookmark submenu on every opening. All items after the first fixed entry
        /// are removed; then, if the layer has bookmarks, a separator and one button per bookmark
        /// are added.
        /// </summary>
        private void toolStripMenuBookmarks_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripItemCollection coll = toolStripMenuBookmarks.DropDownItems;
            
            // remove all bookmarks
            while (coll.Count > 1)
            {
                coll.RemoveAt(1);
            }

            // add bookmarkt for this layer
            Layer layer = this.SelectedLayer;
            if (layer != null && layer.Bookmarks.Count > 0)
            {
                coll.Add(new ToolStripSeparator());
                foreach (var mark in layer.Bookmarks)
                {
                    // The label is Name, or Description when Name is blank, or both joined when
                    // both are set. For example, Name "Depot" with Description "North gate" gives
                    // "Depot - North gate".
                    string name = mark.Name;
                    if (string.IsNullOrWhiteSpace(name))
                        name = mark.Description;
                    else if (!string.IsNullOrWhiteSpace(mark.Description))
                        name += " - " + mark.Description;
                    
                    ToolStripButton button = new ToolStripButton(name);
                    button.Tag = mark;
                    // The bookmark travels in the button's Tag, so the handler reads it from the
                    // clicked button when setting the focused scene's view.
                    button.Click += (s, ee) =>
                        {
                            _Manager.FocusedScene.SetViewState((s as ToolStripButton).Tag as LocationBookmark);
                        };
                    coll.Add(button);
                }
            }
        }

        private void tsHideNonDisplay_Click(object sender, EventArgs e)
        {
            OnlyShowDisplayLayers = this.tsHideNonDisplay.Checked;
        }

        /// <summary>
        /// Copies the selected layer as text that toolStripPasteLayer_Click can read back as a new
        /// layer. Protected sets are refused, and a clipboard failure is shown in a message.
        /// </summary>
        private void toolStripCopyLayer_Click(object sender, EventArgs e)
        {
            if (FailIfProtected())
                return;
            Layer layer = this.SelectedLayer;
            if (layer != null)
            {
                try
                {
                    Clipboard.SetText(layer.ToString(true));
                }
                catch(Exception ex)
                {
                    MessageBox.Show("Unable to copy layer: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Copies the layer's themes as text. Pasting that text onto a layer takes the theme branch
        /// of the paste handler and replaces that layer's themes.
        /// </summary>
        private void tsCopyThemes_Click(object sender, EventArgs e)
        {
            if (FailIfProtected())
                return;
            Layer layer = this.SelectedLayer;
            if (layer != null)
            {
                try
                {
                    Clipboard.SetText(layer.Themes.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to copy layer themes: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Pastes layer data or new layer data from clipboard.
        /// </summary>
        private void toolStripPasteLayer_Click(object sender, EventArgs e)
        {
            // Interprets clipboard text three ways. Text starting with an XML declaration that
            // contains "<layer" becomes a copied layer, other XML replaces the selected layer's
            // themes, and anything else is parsed as CSV into a new layer. Each branch reports its
            // own failure, and the outer catch covers reading the clipboard itself.
            try
            {
                string txt = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(txt))
                {
                    MessageBox.Show("There is no data in the clipboard");
                    return;
                }

                // if starts with layer tag then a layer is copy/pasted
                if (txt.StartsWith("<?xml "))
                {
                    try
                    {
                        if (txt.Contains("<layer"))
                        {
                            Layer layer = Layer.FromString(_Manager, txt);
                            layer.MakeNewKeys();
                            // Adds " - copy" to the description; for example, "Roads" becomes
                            // "Roads - copy".
                            layer.Description = layer.Description + " - copy";

                            // With a layer selected, the copy is inserted at that layer's index in
                            // its own parent set; otherwise it is added to the top-level set.
                            Layer sel = this.SelectedLayer;
                            if (sel == null)
                            {
                                _Manager.LayerSet.Add(layer, false, true);
                            }
                            else
                            {
                                int idx = sel.ParentSet.IndexOf(sel);
                                sel.ParentSet.Insert(idx, layer, true);
                            }

                            RefreshData();
                            _Manager.RefreshScenes();
                            
                        }
                        else
                        {
                            // attempt themes
                            Layer layer = SelectedLayer;
                            if (layer == null)
                                return;
                            // Confirmation is asked only when there is something to replace: more
                            // than one theme, or a single theme with active items. A layer with
                            // one empty theme is overwritten without asking.
                            if (layer.Themes.Count > 1 || (layer.Themes.Count == 1 && layer.CurrentTheme.ActiveThemeItems.Count() > 0))
                            {
                                if (MessageBox.Show("Are you sure you want to replace the themes of the current layer with those in the clipboard?","Replace Themes",MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                                    return;
                            }

                            // try set themes
                            layer.Themes.FromString(txt);
                            // After the themes are replaced, the layer's theme, source, tree node,
                            // expansion and check boxes are refreshed. FireFilteredChanged then
                            // notifies listeners before the scenes redraw.
                            layer.UpdateTheme();
                            layer.RefreshSource();
                            UpdateLayer(layer);
                            ExpandLayer(layer);                            
                            SetAllChecks();
                            _Manager.FireFilteredChanged();
                            _Manager.RefreshScenes();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Invalid layer data or themes in clipboard: " + ex.Message);
                    }
                    return;
                }
                else
                {
                    // create CSV layer
                    CsvFile csv = new CsvFile();
                    try
                    {
                        // The clipboard text is encoded as UTF-8, so characters outside ASCII
                        // reach the parser intact.
                        csv.Open(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(Clipboard.GetText())), 512000);
                        // The parser's table supplies only the schema. Rows are pulled by Read
                        // until it returns null and copied into the clone. Load mode suspends
                        // notifications and constraint checks during the copy, and AcceptChanges
                        // leaves every row Unchanged.
                        DataTable table = csv.DataTable.Clone();
                        table.BeginLoadData();
                        DataRow r;
                        while ((r = csv.Read()) != null)
                        {
                            table.Rows.Add(r.ItemArray);
                        }
                        table.EndLoadData();
                        table.AcceptChanges();

                        Layer layer = new Layer(_Manager);
                        layer.Description = "Pasted layer";
                        Layer sel = SelectedLayer;
                        if (sel == null)
                        {
                            _Manager.LayerSet.Add(layer, false, true);
                        }
                        else
                        {
                            int idx = sel.ParentSet.IndexOf(sel);
                            sel.ParentSet.Insert(idx, layer, true);
                        }
                        layer.Data = table;
                    
                        // Zooms only when the pasted layer is the set's only entry, as when
                        // pasting into an empty set.
                        if (_Manager.LayerSet.Count == 1)
                            _Manager.ActiveScene.ZoomFit(layer);

                        RefreshData();
                        _Manager.RefreshScenes();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Invalid CSV data in clipboard: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Paste failed: " + ex.Message);
            }
        }

        #region context menu

        /// <summary>
        /// Refreshes the theme that owns the selected item. A string-mapped item rebuilds the
        /// string theme. A number-mapped item refits the number theme with the current item count,
        /// so five items give five new ranges. Image map items are refused with a message.
        /// </summary>
        private void refreshThemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayerThemeItem item = this.SelectedThemeItem;
            if (item != null)
            {
                Layer layer = item.Layer;
                if (layer.StringColourMapper.Contains(item))
                {
                    // Only Yes proceeds; after the rebuild, the theme, source, tree and scenes are
                    // refreshed in that order.
                    if (MessageBox.Show("Are you sure you want to refresh the current theme?", "Refresh theme", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                    {
                        layer.RefreshStringTheme();
                        layer.UpdateTheme();
                        layer.RefreshSource();
                        RefreshData();
                        _Manager.RefreshScenes();
                    }
                }
                else if (layer.NumberColourMapper.Items.Contains(item))
                {
                    if (MessageBox.Show("Are you sure you want to refresh the current theme?", "Refresh theme", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                    {
                        layer.RefreshNumberThemeBestFit(layer.NumberColourMapper.Items.Count);
                        layer.UpdateTheme();
                        layer.RefreshSource();
                        RefreshData();
                        _Manager.RefreshScenes();
                    }
                }
                else if (layer.ImageMap.ContainsKey(item.StringMapped))
                {
                    MessageBox.Show("Not supported for image display themes. Please use Start->Images");
                }
            }
        }

        /// <summary>
        /// Zooms the focused scene to the selected theme item; nothing happens without a focused
        /// scene or a selected item.
        /// </summary>
        private void tsZoomFitThemeItem_Click(object sender, EventArgs e)
        {
            if (Manager.FocusedScene != null && SelectedThemeItem != null)
            {
                Manager.FocusedScene.ZoomFit(SelectedThemeItem);
            }
        }

        /// <summary>
        /// Removes the item from whichever collection holds it, checked in this order: string
        /// mapper, number mapper, image map. The source, tree and scenes are refreshed afterwards
        /// even if no collection held it.
        /// </summary>
        private void tsRemoveThemeItem_Click(object sender, EventArgs e)
        {
            LayerThemeItem item = SelectedThemeItem;
            if (item != null && MessageBox.Show("Are you sure you want to remove the current theme item?", "Remove item", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                Layer layer = item.Layer;
                if (layer.StringColourMapper.Contains(item))
                {
                    layer.StringColourMapper.Remove(item);
                }
                else if (layer.NumberColourMapper.Items.Contains(item))
                {
                    layer.NumberColourMapper.Items.Remove(item);
                }
                else if (layer.ImageMap.ContainsKey(item.StringMapped))
                {
                    layer.ImageMap.Remove(item.StringMapped);
                }
                layer.RefreshSource();
                RefreshData();
                _Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// Highlights every geometry of the selected theme item and keeps highlights elsewhere.
        /// </summary>
        private void tsAddSelectionThemeItem_Click(object sender, EventArgs e)
        {
            LayerThemeItem item = SelectedThemeItem;
            if (item != null)
            {
                foreach (Geometry geo in item.Geometries)
                {
                    geo.Highlighted = true;
                }
                _Manager.RefreshScenes();
                _Manager.FireHighlightedChanged();
            }
        }

        /// <summary>
        /// Clears the highlight only on this item's geometries; other features keep theirs.
        /// </summary>
        private void tsRemoveSelectionThemeItem_Click(object sender, EventArgs e)
        {
            LayerThemeItem item = SelectedThemeItem;
            if (item != null)
            {
                foreach (Geometry geo in item.Geometries)
                {
                    geo.Highlighted = false;
                }
                _Manager.RefreshScenes();
                _Manager.FireHighlightedChanged();
            }
        }

        /// <summary>
        /// Clears the whole selection through _Manager.UnSelectAll before highlighting the item's
        /// geometries, so only they stay selected.
        /// </summary>
        private void tsSetSelectionThemeItem_Click(object sender, EventArgs e)
        {
            LayerThemeItem item = SelectedThemeItem;
            if (item != null)
            {
                _Manager.UnSelectAll();
                foreach (Geometry geo in item.Geometries)
                {
                    geo.Highlighted = true;
                }
                _Manager.RefreshScenes();
                _Manager.FireHighlightedChanged();
            }
        }

        /// <summary>
        /// Inverts each geometry's highlight within this theme item only.
        /// </summary>
        private void tsFlipSelectionThemeItem_Click(object sender, EventArgs e)
        {
            LayerThemeItem item = SelectedThemeItem;
            if (item != null)
            {
                foreach (Geometry geo in item.Geometries)
                {
                    geo.Highlighted = !geo.Highlighted;
                }
                _Manager.RefreshScenes();
                _Manager.FireHighlightedChanged();
            }
        }

        /// <summary>
        /// Shows the floating colour editor at ctxMenuPoint for the selected item. lockColorChanges
        /// is raised while the editor is loaded with the item's current colour, so
        /// ColorEditValueChanged does not write that colour back and rebuild the layer.
        /// </summary>
        private void tsThemeThemeItem_Click(object sender, EventArgs e)
        {
            LayerThemeItem item = SelectedThemeItem;
            if (item == null)
                return;
            lockColorChanges = true;
            ceTheme.EditValue = item.Color;
            lockColorChanges = false;
            this.ceTheme.Location = this.ctxMenuPoint;
            this.ceTheme.Visible = true;
            ceTheme.ShowPopup();
        }

        /// <summary>
        /// Copies the data rows behind the selected theme item's features as text. A layer without
        /// a DataTable, or a table with no columns, returns silently.
        /// </summary>
        private void tsCopyDataThemeItem_Click(object sender, EventArgs e)
        {
            LayerThemeItem item = SelectedThemeItem;
            if (item == null)
                return;

            // only copy data that is a table
            if (item.Layer.Data is not DataTable tbl)
            {
                return;
            }

            if (tbl.Columns.Count == 0)
                return;
            frmChooseColumns props = new frmChooseColumns();
            IList<string> columns = new List<string>();
            foreach (DataColumn col in tbl.Columns)
            {
                columns.Add(col.ColumnName);
            }

            // The chooser lists the table's columns followed by Length, Area, Volume and Type, all
            // preselected; cancelling the dialog copies nothing.
            columns.Add("Length");
            columns.Add("Area");
            columns.Add("Volume");
            columns.Add("Type");

            props.PossibleColumns = columns;            
            props.SelectedColumns = columns;
            if (props.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            columns = props.SelectedColumns;
            try
            {
                Clipboard.Clear();
                // The clone keeps the source schema, so each ItemArray lines up column by column.
                // Only geometries whose Tag is a DataRow contribute a row.
                DataTable copy = tbl.Clone();
                copy.BeginLoadData();
                foreach (Geometry geo in item.Geometries)
                {
                    DataRow row = geo.Tag as DataRow;
                    if (row != null)
                    {
                        copy.Rows.Add(row.ItemArray);
                    }
                }
                copy.EndLoadData();
                copy.AcceptChanges();

                // Only the columns left selected in the chooser are passed to GetTableDataAsText.
                Clipboard.SetText(GetTableDataAsText(copy, columns).ToString());
                MessageBox.Show("The theme items data has been copied to the clipboard.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to copy data: " + ex.Message);
            }
            finally
            {
                // Restores the wait cursor set above whether the copy succeeded or failed.
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion
    }
}
