/*
 * Shows a map's layer set in a virtual DevExpress tree and keeps the tree and the layers in step
 * in both directions. Assigning Manager hooks scene and layer-set events and assigns Layers. Those
 * event handlers then reload the tree, repaint it or resync its checkboxes, and go through
 * DoInvoke to reach the UI thread. User actions flow the other way: cell edits, checkbox toggles
 * and menu picks write straight to Layer or LayerThemeItem objects. UpdateLayer, SetAllChecks and
 * Manager.RefreshScenes then bring the tree and the map views up to date. The shared fields
 * lastViewScale and busyFilteredChanged keep reloads to real scale changes and skip one reload
 * while a check is being toggled.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Filtering;
using BrireLix.Spatial.VU.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Expression;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using pt=BrireLix.Spatial;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerSet : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised on a double-click over a layer node, with the Layer itself as sender. When
        /// anything is subscribed, it replaces the in-place description edit.
        /// </summary>
        public event EventHandler LayerDoubleClicked;


        #region Layerset form event Handlers

        /// <summary>
        /// In the virtual tree the node objects are the data items themselves, so e.Node is cast
        /// directly to Layer or LayerThemeItem. Each column writes one property. Columns that
        /// change what is drawn then refresh the source and/or the scenes.
        /// </summary>
        private void tlMain_VirtualTreeSetCellValue(object sender, DevExpress.XtraTreeList.VirtualTreeSetCellValueInfo e)    //e.Val contains cell value
        {
            Layer l = e.Node as Layer;
            if (l != null)
            {
                // An edit is dropped only when both the top-level layer and this layer are
                // read-only. If either one is writable, the value is applied.
                if (l.TopLevelLayer.IsReadOnly && l.IsReadOnly)
                    return;

                if (e.Column == tlcColourColumn)
                {
                    // Colour and image columns change how features are coloured or drawn, so the
                    // layer source is refreshed before the scenes are redrawn. Description and
                    // label edits below only need the redraw.
                    l.ColourColumn = e.NewCellData.ToString(); l.RefreshSource();
                    Manager.RefreshScenes();
                }
                else if (e.Column == tlcImageColumn)
                {
                    l.ImageColumn = e.NewCellData.ToString(); l.RefreshSource();
                    Manager.RefreshScenes();
                }
                else if (e.Column == tlcDescription)
                {
                    l.Description = e.NewCellData.ToString();
                    Manager.RefreshScenes();
                }
                else if (e.Column == tlcLabelColumn)
                {
                    l.TextColumn = e.NewCellData.ToString();
                    Manager.RefreshScenes();

                }
                else if (e.Column == tlcTheme)
                {
                    var themeName = e.NewCellData.ToString();
                    // A name that is not among the layer's themes is ignored, and nothing changes.
                    if (l.Themes.ContainsKey(themeName))
                    {
                        // Order matters: the new theme is set, the source is refreshed for it, and
                        // its items are rebuilt. Only then is the tree reloaded and the checkboxes
                        // resynced, because the new theme's items bring their own Visible values.
                        l.CurrentTheme = l.Themes[themeName];
                        l.RefreshSource();
                        l.UpdateTheme(); ;
                        this.UpdateLayer(l); SetAllChecks();    // Need this
                        this.Manager.FireFilteredChanged();
                        this.Manager.RefreshScenes();
                    }
                }
                else if (e.Column == tlcDefaultColour)
                {
                    // The picker gives a System.Drawing.Color; ToArgb packs alpha, red, green and
                    // blue into one int, which SVUColor.FromArgb takes.
                    l.DefaultColour = SVUColor.FromArgb(((Color)e.NewCellData).ToArgb());
                    l.RefreshSource();
                    this.UpdateLayer(l);      // Need this
                    this.Manager.RefreshScenes();
                }
                else if (e.Column == tlcSelectedColour)
                {
                    l.SelectedColour = SVUColor.FromArgb(((Color)e.NewCellData).ToArgb());
                    this.UpdateLayer(l);      // Need this
                    this.Manager.RefreshScenes();
                }
                else if (e.Column == tlcEditable)
                {
                    // These flag columns only store the value on the layer; no scene refresh
                    // follows them.
                    l.AllowGraphicEditing = (bool)e.NewCellData;
                }
                else if (e.Column == tlcTransparency)
                {
                    // The editor's integer is scaled down by ten, so a cell value of 5 becomes a
                    // Transparency of 0.5.
                    l.Transparency = ((int)e.NewCellData) / 10f;

                    this.Manager.RefreshScenes();
                }
                else if (e.Column == tlcMaxScale)
                {
                    // The cell value must be boxed as a double for this cast; the redraw then
                    // applies the new scale limit to the current views.
                    l.MaximumScale = (double)e.NewCellData;

                    this.Manager.RefreshScenes();
                }
                else if (e.Column == tlcMinScale)
                {
                    l.MinimumScale = (double)e.NewCellData;

                    this.Manager.RefreshScenes();
                }
                else if (e.Column == tlcReadonly)
                {
                    l.IsReadOnly = (bool)e.NewCellData;
                }
                else if (e.Column == tlcDataReadonly)
                {
                    l.IsDataReadOnly = (bool)e.NewCellData;
                }
                else if (e.Column == tlcPublish)
                {
                    l.Publish = (bool)e.NewCellData;
                }
                else if (e.Column == tlcPublishDataReadonly)
                {
                    l.PublishDataReadOnly = (bool)e.NewCellData;
                }
                else if (e.Column == tlcPublishSettingsReadonly)
                {
                    l.PublishReadOnly = (bool)e.NewCellData;
                }
            }
            else
            {
                // A theme item
                LayerThemeItem lt = e.Node as LayerThemeItem;
                // A theme item only accepts edits in the default colour column; any other column
                // is ignored.
                if (lt != null)
                {
                    if (e.Column == tlcDefaultColour)
                    {
                        lt.Colour = SVUColor.FromArgb(((Color)e.NewCellData).ToArgb());

                        // The item's colour is part of its parent layer's theme, so the parent
                        // layer is refreshed and its tree row updated.
                        lt.Layer.RefreshSource();
                        this.UpdateLayer(lt.Layer);      // Need this
                        this.Manager.RefreshScenes();
                    }
                }
            }
        }

        /// <summary>
        /// Layer set events may arrive on any thread, so the reload goes through DoInvoke.
        /// </summary>
        private void layers_LayerDeleted(object sender, LayerEventArgs e)
        {
            DoInvoke(() =>
            {
                RefreshAndSetChecks();
            });
        }

        private void layers_LayerAdded(object sender, LayerEventArgs e)
        {
            DoInvoke(() =>
            {
                RefreshAndSetChecks();
            });
        }

        /// <summary>
        /// Invalidate plus Update forces an immediate repaint after the reload. SetAllChecks runs
        /// last so the checkboxes on the reloaded nodes show each item's Visible value.
        /// </summary>
        private void RefreshAndSetChecks()
        {
            this.RefreshDataSource();
            Invalidate();
            Update();
            SetAllChecks();
        }

        /// <summary>
        /// Keeps the tree filling the whole control.
        /// </summary>
        private void ucLayerSet_Resize(object sender, System.EventArgs e)
        {
            tlMain.Width = this.Width;
            tlMain.Height = this.Height;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter first detaches every handler from the previous manager, so no handler stays
        /// attached twice or keeps firing for an old manager. It then attaches the same set to the
        /// new one and assigns Layers, which reloads the tree. A null value only detaches.
        /// </summary>
        public BrireLix.Spatial.VU.SceneManager Manager
        {
            get { return _Manager; }
            set
            {
                if (_Manager != null)
                {
                    _Manager.OnViewChanged -= new pt.VU.SceneManager.ViewEventDelegate(_Scene_OnViewChanged);
                    _Manager.OnDrawingComplete -= new System.EventHandler(this._Scene_OnDrawingComplete);
                    _Manager.OnLayerDataChanged -= new System.EventHandler(this._Scene_OnLayerDataChanged);
                    _Manager.LayerSet.LayerAdded -= new EventHandler<LayerEventArgs>(layers_LayerAdded);
                    _Manager.LayerSet.LayerDeleted -= new EventHandler<LayerEventArgs>(layers_LayerDeleted);
                    _Manager.FocusedSceneChanged -= new EventHandler(_Manager_ActiveSceneChanged);
                    _Manager.FilteredChanged -= new EventHandler(_Manager_FilteredChanged);
                    _Manager.NewObjectLayerChanged -= new EventHandler(_Manager_NewObjectLayerChanged);
                    _Manager.HighlightedChanged -= _Manager_HighlightedChanged;
                    // HighlightedChanged and HighlightedCountCalculated share one handler, so both
                    // lead to a tree refresh.
                    _Manager.HighlightedCountCalculated -= _Manager_HighlightedChanged;
                }

                _Manager = value;

                if (_Manager != null)
                {
                    Layers = _Manager.LayerSet;
                    _Manager.OnViewChanged += new pt.VU.SceneManager.ViewEventDelegate(_Scene_OnViewChanged);
                    _Manager.OnDrawingComplete += new System.EventHandler(this._Scene_OnDrawingComplete);
                    _Manager.OnLayerDataChanged += new System.EventHandler(this._Scene_OnLayerDataChanged);
                    _Manager.LayerSet.LayerAdded += new EventHandler<LayerEventArgs>(layers_LayerAdded);
                    _Manager.LayerSet.LayerDeleted += new EventHandler<LayerEventArgs>(layers_LayerDeleted);
                    _Manager.FocusedSceneChanged += new EventHandler(_Manager_ActiveSceneChanged);
                    _Manager.FilteredChanged += new EventHandler(_Manager_FilteredChanged);
                    _Manager.NewObjectLayerChanged += new EventHandler(_Manager_NewObjectLayerChanged);
                    _Manager.HighlightedChanged += new EventHandler(_Manager_HighlightedChanged);
                    _Manager.HighlightedCountCalculated += _Manager_HighlightedChanged;
                    // The manager reads the tree's selection through this delegate. Theme-item
                    // rows map to null because the cast to Layer fails. The Select is deferred, so
                    // the selection is read when the result is enumerated, not here.
                    _Manager.GetSelectedLayers = () => tlMain.Selection.Select(s => s.GetValue(tlcItem) as Layer);
                }
            }
        }

        private void _Manager_HighlightedChanged(object sender, EventArgs e)
        {
            DoInvoke(() =>
            {
                this.RefreshData();
            });
        }

        private void _Manager_NewObjectLayerChanged(object sender, EventArgs e)
        {
            DoInvoke(() =>
            {
                this.RefreshData();
            });
        }

        /// <summary>
        /// Invoke is synchronous: a caller on a worker thread waits until the action has run on the
        /// UI thread. Any exception on that path, including one thrown by the action, is swallowed.
        /// On the UI thread the action runs directly and its exceptions propagate.
        /// </summary>
        private void DoInvoke(Action action)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(action);
                }
                catch
                {
                    // form may be busy
                }
            }
            else
                action();
        }

        private void _Manager_FilteredChanged(object sender, EventArgs e)
        {
            DoInvoke(() =>
            {
                this.RefreshData();
            });
        }

        /// <summary>
        /// A change of focused scene reloads the tree only when the new scene's ViewScale differs
        /// from the cached one. Example: switching between two scenes both at 1000 causes no
        /// reload. A scene with no focus is ignored.
        /// </summary>
        private void _Manager_ActiveSceneChanged(object sender, EventArgs e)
        {
            DoInvoke(() =>
            {
                if (_Manager.FocusedScene == null)
                    return;
                if (lastViewScale != _Manager.FocusedScene.ViewScale)
                {
                    // We need this. The user cannot see if the scale of a layer changes.
                    RefreshDataSource();
                    lastViewScale = _Manager.FocusedScene.ViewScale;
                }
            });
        }

        /// <summary>
        /// Only data changes raised by an AutoLoad layer reload the tree; other senders are
        /// ignored.
        /// </summary>
        private void _Scene_OnLayerDataChanged(object sender, EventArgs e)
        {
            Layer l = sender as Layer;
            if (l != null)
            {
                if (l.AutoLoad)
                {
                    DoInvoke(() =>
                    {
                        this.RefreshDataSource();
                    });
                }
            }
        }

        private void _Scene_OnDrawingComplete(object sender, EventArgs e)
        {
            // Restores the cursor that was set to a wait cursor before drawing.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// A view change only repaints the tree, without reloading it, and only when the scale
        /// differs from lastViewScale. Rows can then redraw with the scale in effect.
        /// </summary>
        private void _Scene_OnViewChanged(pt.VU.SpatialVUScene scene)
        {
            if (lastViewScale != _Manager.FocusedScene.ViewScale)
            {
                tlMain.Invalidate(true);
                lastViewScale = _Manager.FocusedScene.ViewScale;
            }
        }

        /// <summary>
        /// Setting the layer set reloads the tree at once, even when the value is null. For a
        /// non-null set, it also hooks the engine's highlight and filter events and re-raises the
        /// set's visibility stack changes as LayerVisibilityStackChanged, with this control as
        /// sender.
        /// </summary>
        public pt.VU.LayerSet Layers
        {
            set
            {
                if (_Layers != null)
                {
                    _Layers.Engine.HighlightedChanged -= Engine_HighlightedChanged;
                    _Layers.Engine.FilteredChanged -= Engine_FilteredChanged;
                    _Layers.VisibilityStackChanged -= Layers_VisibilityStackChanged;
                }

                _Layers = value;

                this.RefreshDataSource();

                if (_Layers != null)
                {
                    Layers.Engine.HighlightedChanged += Engine_HighlightedChanged;
                    Layers.Engine.FilteredChanged += Engine_FilteredChanged;
                    Layers.VisibilityStackChanged += Layers_VisibilityStackChanged;
                }
            }
            get
            {
                return _Layers;
            }
        }

        private void Engine_HighlightedChanged(object sender, EventArgs e)
        {
            DoInvoke(() =>
            {
                this.RefreshDataSource();
            });
        }

        private void Layers_VisibilityStackChanged(object sender, EventArgs e)
        {
            LayerVisibilityStackChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Any exception from the tree reload is swallowed, so a failed reload leaves the old rows
        /// in place.
        /// </summary>
        private void RefreshDataSource()
        {
            try
            {
                tlMain.RefreshDataSource();
            }
            catch
            { }

        }

        private void Engine_FilteredChanged(object sender, EventArgs e)
        {
            // The flag is true only while tlMain_AfterCheckNode fires a filter change. During that
            // time this handler does no reload of its own.
            if (busyFilteredChanged)
                return;

            try
            {
                DoInvoke(()=>
                {
                    this.RefreshDataSource();
                });
            }
            catch
            { }

        }


        /// <summary>
        /// Getter returns null when nothing is focused or the focused row is a theme item. The
        /// setter focuses whatever FindNode returns, which is null when the layer has no node in
        /// the tree.
        /// </summary>
        public pt.VU.Layer SelectedLayer
        {
            set
            {
                tlMain.FocusedNode = FindNode(value);
            }
            get
            {
                return tlMain.GetDataRecordByNode(tlMain.FocusedNode) as pt.VU.Layer;
            }
        }

        public pt.VU.LayerThemeItem SelectedThemeItem
        {
            set
            {
                tlMain.FocusedNode = FindNode(value);
            }
            get
            {
                return tlMain.GetDataRecordByNode(tlMain.FocusedNode) as pt.VU.LayerThemeItem;
            }
        }

        public void ExpandLayer(pt.VU.Layer layer)
        {
            DoInvoke(() =>
            {
                TreeListNode node = FindNode(layer);
                if (node != null)
                    node.Expanded = true;
            });
        }
        /// <summary>
        /// Clears the selection and expands every ancestor so the node is shown. It then focuses
        /// and selects only that node.
        /// </summary>
        public void IsolateLayer(pt.VU.Layer layer)
        {
            DoInvoke(() =>
            {
                TreeListNode node = FindNode(layer);
                if (node != null)
                {
                    tlMain.ClearSelection();
                    TreeListNode parent = node.ParentNode;
                    while (parent != null)
                    {
                        parent.Expand();
                        parent = parent.ParentNode;
                    }
                    tlMain.FocusedNode = node;
                    tlMain.SelectNode(node);
                }
            });
        }
        private TreeListNode FindNode(object value)
        {
            return FindNode(tlMain.Nodes, value);
        }
        /// <summary>
        /// Depth-first, parent before children, returning the first node whose item column holds
        /// the very same object. The comparison is by reference because both operands are typed
        /// object.
        /// </summary>
        private TreeListNode FindNode(TreeListNodes nodes, object value)
        {
            foreach (TreeListNode n in nodes)
            {
                if (n.GetValue(tlcItem) == value)
                    return n;

                TreeListNode sub = FindNode(n.Nodes, value);
                if (sub != null)
                    return sub;
            }

            return null;
        }

        #endregion

        #region Form Event Handlers

        /// <summary>
        /// A layer row changes the layer's Visible flag directly. A theme-item row changes the
        /// item's Visible flag and then reapplies filtering and visibility for its parent layer. In
        /// both cases the change sits between PushVisibilityIfEmpty and PushVisibility on the layer
        /// set.
        /// </summary>
        private void tlMain_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            object item = e.Node.GetValue(tlcItem);
            if (item == null)
                return;

            var layer = item as Layer;
            if (layer != null)
            {
                _Layers.PushVisibilityIfEmpty();
                layer.Visible = e.Node.Checked;
                _Layers.PushVisibility();
                _Manager.RefreshScenes();
            }
            else
            {
                var themeItem = item as LayerThemeItem;
                
                if (themeItem != null)
                {
                    // The scroll position is saved here and restored after the filter change, so
                    // the tree does not jump while the user is ticking items.
                    var topIdx = tlMain.TopVisibleNodeIndex;

                    // The theme item's layer is taken from the parent node, so theme-item rows are
                    // expected to sit directly under their layer's row.
                    layer = e.Node.ParentNode.GetValue(tlcItem) as Layer;

                    _Layers.PushVisibilityIfEmpty();
                    themeItem.Visible = e.Node.Checked;
                    _Layers.PushVisibility();

                    pt.VU.Filtering.Manager.UpdateLayerVisibility(layer);

                    if (layer.ActuallyVisible(_Manager.FocusedScene.SceneSettings))
                    {
                        // Grid and raster layers are refreshed from source when a theme item
                        // changes and the layer is visible in the focused scene's settings. Other
                        // layer types only get a redraw.
                        if (layer.Data is GridZ || layer.Loader is pt.VU.IRaster)
                        {
                            layer.RefreshSource();
                        }
                        this.Cursor = Cursors.Default;
                    }

                    try
                    {
                        // The flag makes Engine_FilteredChanged skip its reload while this filter
                        // change is fired. The finally block clears the flag even if a handler
                        // throws.
                        busyFilteredChanged = true;
                        _Manager.FireFilteredChanged();

                    }
                    finally
                    {
                        busyFilteredChanged = false;
                    }

                    tlMain.TopVisibleNodeIndex = topIdx;

                    this._Manager.RefreshScenes();
                }
            }
        }

        private void tlMain_NodesReloaded(object sender, EventArgs e)
        {
            SetAllChecks();
        }

        /// <summary>
        /// Walks nodes parent first, then children. Each level is copied into a List before it is
        /// walked, so proc may reorder the tree's own collection without breaking the loop.
        /// </summary>
        private void ProcessNodes(TreeListNodes nodes, Action<TreeListNode> proc)
        {
            // Need to get list again in case nodes got resorted
            foreach (TreeListNode node in new List<TreeListNode>(nodes))
            {
                proc(node);
                ProcessNodes(node.Nodes, proc);
            }
        }

        /// <summary>
        /// Sets each node's checkbox from the Visible flag of the layer or theme item in column 0.
        /// Nodes holding neither are left unchanged.
        /// </summary>
        private void SetAllChecks()
        {
            ProcessNodes(tlMain.Nodes, node =>
            {
                var l = node.GetValue(0) as Layer;
                if (l != null)
                    node.Checked = l.Visible;
                else
                {
                    var item = node.GetValue(0) as LayerThemeItem;
                    if (item != null)
                        node.Checked = item.Visible;
                }
            });
        }

        /// <summary>
        /// Newly expanded child nodes need their checkboxes set from their items' Visible flags.
        /// </summary>
        private void tlMain_AfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            SetAllChecks();
        }

        /// <summary>
        /// Drops the layer's cached ThumbNail, rebuilds its theme and reloads the tree. A null
        /// layer does nothing.
        /// </summary>
        public void UpdateLayer(Layer layer)
        {
            DoInvoke(()=>
            {
                if (layer != null)
                {
                    layer.ThumbNail = null;
                    layer.UpdateTheme();
                    this.RefreshDataSource();
                }
            });
        }

        public void RefreshData()
        {
            DoInvoke(() =>
            {
                this.RefreshDataSource();
                SetAllChecks();
            });
        }

        /// <summary>
        /// Marks the focused row's description cell in white on dark blue. The description of the
        /// manager's NewObjectlayer is drawn in bold. Any exception is swallowed so painting a cell
        /// never fails.
        /// </summary>
        private void tlMain_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            try
            {
                if (e.Node == tlMain.FocusedNode && e.Column == tlcDescription)
                {
                    e.Appearance.BackColor = Color.DarkBlue;
                    e.Appearance.ForeColor = Color.White;
                }
                var item = (e.Node?.GetValue(tlcItem)) as Layer;
                if (item != null && item == _Manager?.NewObjectlayer && e.Column == tlcDescription)
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                }
            }
            catch { }
        }

        #endregion

        private void tlMain_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (tlMain.FocusedNode == null)
                return;

            // Double-clicks on theme-item rows or empty space do nothing beyond this cast.
            var layer = (tlMain.FocusedNode.GetValue(tlcItem)) as Layer;
            if (layer != null)
            {
                if (LayerDoubleClicked != null)
                    LayerDoubleClicked(layer, new EventArgs());
                else
                {
                    // The flag is true only for the duration of ShowEditor, so the description
                    // editor opens this way and not by other means.
                    allowEditDescription = true;
                    tlMain.ShowEditor();
                    allowEditDescription = false;
                }
            }
        }
        /// <summary>
        /// The menu is rebuilt each time it opens; clearing it first stops items and Click handlers
        /// from piling up. A theme with an empty name is listed as "&lt;Default&gt;", and the
        /// current theme is checked.
        /// </summary>
        private void tsThemes_DropDownOpening(object sender, EventArgs e)
        {
            tsThemes.DropDownItems.Clear();
            if (SelectedLayer == null)
                return;

            foreach (LayerTheme t in SelectedLayer.Themes)
            {
                var mi = tsThemes.DropDownItems.Add(t.Name == "" ? "<Default>" : t.Name) as ToolStripMenuItem;
                if (t == SelectedLayer.CurrentTheme)
                    mi.Checked = true;
                mi.Click += tsi_Theme_Click;
            }
        }

        private void tsi_Theme_Click(object sender, EventArgs e)
        {
            if (SelectedLayer != null)
            {
                var name = (sender as ToolStripMenuItem).Text;
                // Maps the "<Default>" label back to the empty theme name that the menu shows
                // under that label.
                if (name == "<Default>")
                    name = "";
                SelectedLayer.CurrentTheme = SelectedLayer.Themes[name];
                SelectedLayer.UpdateTheme();
                SelectedLayer.RefreshSource();

                UpdateLayer(SelectedLayer);
                ExpandLayer(SelectedLayer);
                SetAllChecks();
                Manager.FireFilteredChanged();
                Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// Builds the label menu from the layer's possible expressions, sorted. VariableItems
        /// groups them into plain items and links. Each link is a submenu of simple items plus one
        /// nested submenu per aggregation. Every leaf's Tag holds its expression, and
        /// "&lt;None&gt;" holds an empty string.
        /// </summary>
        private void tsTextLabels_DropDownOpening(object sender, EventArgs e)
        {
            tsTextLabels.DropDownItems.Clear();
            if (SelectedLayer == null)
                return;

            var noneItem = tsTextLabels.DropDownItems.Add("<None>") as ToolStripMenuItem;
            noneItem.Tag = "";
            // Trimmed, case-insensitive comparison: a TextColumn of "  " checks "<None>".
            if (String.Compare("", SelectedLayer.TextColumn.Trim(), true) == 0)
                noneItem.Checked = true;
            noneItem.Click += tsiTextLabel_Click;

            var expressions = new DataSourceComputedValue(SelectedLayer).PossibleExpressions();
            expressions.Sort();
            VariableItems vi = new VariableItems();
            vi.Load(expressions.Select(x => x.Item1));

            foreach (var item in vi.Items)
                AddVariableMenuItem(tsTextLabels, item.Name, item.Expression);

            foreach (var link in vi.Links)
            {
                var mi = tsTextLabels.DropDownItems.Add(link.Name) as ToolStripMenuItem;
                mi.Image = Properties.Resources.DataBinding;
                foreach (var item in link.SimpleItems)
                    AddVariableMenuItem(mi, item.Name, item.Expression);

                foreach (var ag in link.Aggregations)
                {
                    var mia = mi.DropDownItems.Add(ag.Name) as ToolStripMenuItem;
                    mia.Image = Properties.Resources.TotalSummary;
                    foreach (var item in ag.Items)
                        AddVariableMenuItem(mia, item.Name, item.Expression);
                }
            }
        }

        /// <summary>
        /// Adds one leaf under sub. The leaf is checked when its expression matches the layer's
        /// TextColumn, trimmed and ignoring case.
        /// </summary>
        void AddVariableMenuItem(ToolStripMenuItem sub, string name, string expression)
        {
            var mi = sub.DropDownItems.Add(name) as ToolStripMenuItem;
            mi.Tag = expression;
            mi.Click += tsiTextLabel_Click;
            if (String.Compare(expression, SelectedLayer.TextColumn.Trim(), true) == 0)
                mi.Checked = true;
        }

        private void tsiTextLabel_Click(object sender, EventArgs e)
        {
            if (SelectedLayer != null)
            {
                var item = sender as ToolStripMenuItem;
                // The clicked item's Tag becomes the label expression; "<None>" writes an empty
                // string, which turns labels off.
                SelectedLayer.TextColumn = item.Tag.ToString();
                UpdateLayer(SelectedLayer);
                _Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// With a layer selected, the new layer is added as a child of it, with theme defaults
        /// applied before the dialog opens. With nothing selected, it goes into the top-level set
        /// without those defaults. A cancelled dialog adds nothing.
        /// </summary>
        private void addSubLayerToolstripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Layers.IsReadOnly)
                {
                    MessageBox.Show("This layerset is readonly");
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;

                if (SelectedLayer != null)
                {
                    using (frmLayerProperties frm = new frmLayerProperties())
                    {
                        frm.Layer = new pt.VU.Layer(_Manager);
                        frm.Text = "New Layer";
                        Defaults.SetLayerThemeDefaults(frm.Layer);

                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            SelectedLayer.Children.Add(frm.Layer, false, true);
                            _Manager.RefreshScenes();
                            this.RefreshData();
                            ExpandLayer(SelectedLayer);
                            ExpandLayer(frm.Layer);
                            SelectedLayer = frm.Layer;
                        }
                    }
                }
                else
                {
                    using (frmLayerProperties frm = new frmLayerProperties())
                    {
                        frm.Layer = new pt.VU.Layer(_Manager);
                        frm.Text = "New Layer";
                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            _Manager.LayerSet.Add(frm.Layer, false, true);
                            _Manager.RefreshScenes();
                            this.RefreshData();
                            ExpandLayer(frm.Layer);
                            SelectedLayer = frm.Layer;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Joins the messages of the exception and all its inner exceptions. Example: outer
                // "A" with inner "B" gives "A", then a line " inner exception ", then "B".
                StringBuilder sb = new StringBuilder();

                while (ex != null)
                {
                    if (sb.Length > 0) sb.Append("\r\n inner exception \r\n");
                    sb.Append(ex.Message);
                    ex = ex.InnerException;
                }

                MessageBox.Show(String.Format("Unable to show Add Sub Layer window: {0}", sb));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Adds a sibling layer or, with nothing selected, a top-level layer. hasGrfx is read
        /// before the add, so ZoomFit runs only when the set had no graphics beforehand.
        /// </summary>
        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Layers.IsReadOnly)
                {
                    MessageBox.Show("This layerset is readonly");
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;

                bool hasGrfx = _Manager.LayerSet.HasGraphics();

                if (SelectedLayer != null)
                {
                    using (frmLayerProperties frm = new frmLayerProperties())
                    {
                        frm.Layer = new pt.VU.Layer(_Manager);
                        frm.Text = "New Layer";
                        // While the dialog is open, the new layer borrows the selected layer's
                        // associated path. It is cleared on OK, so a later "Save layer file" sees no
                        // path and goes to Save As.
                        frm.Layer.Path = SelectedLayer.AssociatedPath();
                        Defaults.SetLayerThemeDefaults(frm.Layer);

                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            frm.Layer.Path = "";
                            int idx = SelectedLayer.ParentSet.IndexOf(SelectedLayer);
                            // Inserts directly after the selected layer in its own parent set: a layer
                            // at index 2 puts the new one at index 3.
                            SelectedLayer.ParentSet.Insert(idx + 1, frm.Layer, true);
                            _Manager.RefreshScenes();
                            ExpandLayer(frm.Layer);
                            SelectedLayer = frm.Layer;
                            if (!hasGrfx)
                                _Manager.FocusedScene.ZoomFit();
                        }
                    }
                }
                else
                {
                    using (frmLayerProperties frm = new frmLayerProperties())
                    {
                        frm.Layer = new pt.VU.Layer(_Manager);
                        frm.Text = "New Layer";
                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            _Manager.LayerSet.Add(frm.Layer, false, true);
                            _Manager.RefreshScenes();
                            ExpandLayer(frm.Layer);
                            SelectedLayer = frm.Layer;
                            if (!hasGrfx)
                                _Manager.FocusedScene.ZoomFit();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StringBuilder sb = new StringBuilder();

                while (ex != null)
                {
                    if (sb.Length > 0) sb.Append("\r\n inner exception \r\n");
                    sb.Append(ex.Message);
                    ex = ex.InnerException;
                }

                MessageBox.Show(String.Format("Unable to show Add layer Window: {0}", sb));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Returns the value of the first Geometry-typed column in the row. The method returns null
        /// when that value is DBNull or when the table has no such column. Later Geometry columns
        /// are never looked at.
        /// </summary>
        private Geometry getGeometry(DataRow dr)
        {
            foreach (DataColumn dc in dr.Table.Columns)
                if (dc.DataType == typeof(Geometry))
                {
                    if (dr.IsNull(dc))
                        return null;
                    else
                        return dr[dc] as Geometry;
                }

            return null;
        }

        /// <summary>
        /// Edits the selected layer in place. On OK, filtering and visibility are reapplied, the
        /// views redrawn, the tree row and checkboxes refreshed, and the layer expanded.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SelectedLayer != null)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    using (frmLayerProperties frm = new frmLayerProperties())
                    {
                        frm.Layer = SelectedLayer;
                        frm.Text += " - " + SelectedLayer.Description;

                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            pt.VU.Filtering.Manager.UpdateLayerVisibility(SelectedLayer);
                            Manager.RefreshScenes();

                            UpdateLayer(SelectedLayer);
                            SetAllChecks();
                            ExpandLayer(SelectedLayer);
                        }
                    }
                }
                catch (Exception ex)
                {
                    StringBuilder sb = new StringBuilder();
                    // The stack trace is taken before the loop, because the loop reassigns ex to
                    // its inner exceptions; only the outermost trace is shown.
                    string stackTrace = ex.StackTrace;

                    while (ex != null)
                    {
                        if (sb.Length > 0)
                            sb.Append("\r\n inner exception \r\n");

                        sb.Append("Source: " + ex.Source);
                        sb.Append("\r\nMessage: " + ex.Message);
                        ex = ex.InnerException;
                    }
                    sb.Append("\r\nStack Trace:\r\n");
                    sb.Append(stackTrace);

                    MessageBox.Show(String.Format("Unable to show properties: {0}", sb));
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        /// <summary>
        /// With no layer path, the call is passed to the Save As handler. Otherwise the file is
        /// saved, and any failure is shown with its message. The tree is refreshed after the
        /// attempt whether or not it succeeded.
        /// </summary>
        private void saveLayerFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            pt.VU.Layer layer = SelectedLayer;
            if (layer == null)
                return;

            if (layer.Path == null || layer.Path == "")
                saveLayerFileAsToolStripMenuItem_Click(sender, e);
            else
            {
                try
                {
                    SaveLayer(layer);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Save failed: " + ex.Message);
                }
                RefreshData();
            }

        }
    }
}
