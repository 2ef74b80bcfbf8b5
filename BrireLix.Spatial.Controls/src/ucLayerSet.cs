/*
 * Shows a layer set as a virtual DevExpress tree and draws each row's thumbnail and state icon.
 * The tree's data source is a bare sentinel object. The tree asks VirtualTreeGetChildNodes for the
 * layers under that sentinel and for each layer's child layers or theme entries, then asks
 * VirtualTreeGetCellValue for every column of every node it shows. While listing children, the
 * handlers subscribe to the add and delete events of each collection they read.
 * CustomDrawNodeImages reads the node back through the item column and picks a state icon from the
 * loader error, the scene manager's focused scene and the layer's filter state.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static BrireLix.Spatial.CoordinateTransformation;
using Size = System.Drawing.Size;
using PointF = System.Drawing.PointF;
using Rectangle = System.Drawing.Rectangle;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerSet : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Sentinel that stands for the invisible top of the tree: it is the DataSource, and
        /// VirtualTreeGetChildNodes compares the requested node to it by reference to know when to
        /// return the top-level layers.
        /// </summary>
        object rootObject;
        /// <summary>
        /// When true, the top level lists only layers whose Display flag is set; child layers of a
        /// shown layer are always listed in full.
        /// </summary>
        bool _OnlyShowDisplayLayers;

        /// <summary>
        /// Read by CustomDrawNodeImages for the focused scene; it must be set before any layer row
        /// is drawn, because that handler dereferences it without a null check.
        /// </summary>
        SceneManager _Manager;
        /// <summary>
        /// Layer collection listed at the top level; while it is null the root gets no children and
        /// the tree is empty.
        /// </summary>
        LayerSet _Layers;

        /// <summary>
        /// The six state icons are read from embedded resources once, at construction, and the
        /// Display properties below can replace them.
        /// </summary>
        Image errorImage = Image.FromStream(typeof(ucLayerSet).Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.Images.Error.png"));
        Image invisibleImage = Image.FromStream(typeof(ucLayerSet).Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.Images.invisible.jpg"));
        Image loadingImage = Image.FromStream(typeof(ucLayerSet).Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.Images.loading.jpg"));
        Image visibleImage = Image.FromStream(typeof(ucLayerSet).Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.Images.visible.jpg"));
        Image filteredImage = Image.FromStream(typeof(ucLayerSet).Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.Images.filtered.png"));
        Image filteredUnknownImage = Image.FromStream(typeof(ucLayerSet).Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.Images.filteredunknown.png"));

        bool busyFilteredChanged;

        Point ctxMenuPoint;
        double lastViewScale = -1;

        bool allowEditDescription;
        bool lockColorChanges = false;

        ILayerLoader _loader = null;
        private IContainer components;
        /// <summary>
        /// Runs in virtual mode: its rows and cell values come from the VirtualTree handlers in
        /// this class, not from a bound list.
        /// </summary>
        private TreeList tlMain;
        private ImageList imglSelect;
        private ImageList imglState;
        /// <summary>
        /// Item column whose cell value is the node object itself (a Layer or LayerThemeItem),
        /// which lets the custom draw handler recover the node from any row.
        /// </summary>
        private TreeListColumn tlcItem;
        private TreeListColumn tlcDescription;
        private TreeListColumn tlcLabelColumn;
        private RepositoryItemComboBox repCbColumns;
        private TreeListColumn tlcColourColumn;
        private TreeListColumn tlcImageColumn;
        private TreeListColumn tlcLoader;
        private TreeListColumn tlcError;
        private TreeListColumn tlcLoadTime;
        private TreeListColumn tlcTheme;
        private TreeListColumn tlcDefaultColour;
        private RepositoryItemColorEdit repColourEdit;
        private RepositoryItemComboBox repCbTheme;
        private TreeListColumn tlcSelectedColour;
        private TreeListColumn tlcEditable;
        private RepositoryItemCheckEdit repCheckEdit;
        private TreeListColumn tlcProjection;
        private ContextMenuStrip ctxMultiSelect;
        private ToolStripMenuItem checkAllToolStripMenuItem;
        private ToolStripMenuItem uncheckAllToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem reloadAllToolStripMenuItem;
        private TreeListColumn tlcTransparency;
        private RepositoryItemZoomTrackBar repTransparency;
        private ToolStripMenuItem expandToolStripMenuItem;
        private ToolStripMenuItem contractToolStripMenuItem;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private TreeListColumn tlcMaxScale;
        private TreeListColumn tlcMinScale;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem removeAllToolStripMenuItem;
        private ColorPickEdit ceTheme;
        private TreeListColumn tlcDirty;
        private TreeListColumn tlcDataDirty;
        private TreeListColumn tlcSelected;
        private TreeListColumn tlcTotalCount;
        private TreeListColumn tlcIsGraphics;
        private ToolStripMenuItem SetCurThemeAsDefaulttoolStripMenuItem;
        private ToolStripMenuItem tsHideNonDisplay;
        private ToolStripMenuItem makeInternalToolStripMenuItem;
        private ToolStripMenuItem copyItemsToolStripMenuItem;
        private ToolStripMenuItem tsClear;
        private ToolStripMenuItem tsUseCurrent;
        private ToolStripMenuItem setAsAutoloadingBackgroundLayerToolStripMenuItem;
        private ToolStripMenuItem advancedToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem tsThemes;
        private ToolStripMenuItem manageBookMarksToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuBookmarks;
        private ToolStripMenuItem tsTextLabels;
        private ToolStripSeparator tsSep3;
        private ToolStripMenuItem byLocationToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem flipToolStripMenuItem;
        private ToolStripMenuItem selectSetToolStripMenuItem;
        private ToolStripMenuItem selectRemoveToolStripMenuItem;
        private ToolStripMenuItem selectAddToolStripMenuItem;
        private ToolStripMenuItem selectToolStripMenuItem;
        private ToolStripSeparator tsSep1;
        private ToolStripMenuItem tsSaveAsImage;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem saveLayerDataToDatabaseToolStripMenuItem;
        private ToolStripMenuItem saveLayerDataAsFileToolStripMenuItem;
        private ToolStripMenuItem tsSaveLayerDataTo;
        private ToolStripMenuItem tsSaveLayerData;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem tsSaveLayerAs;
        private ToolStripMenuItem tsSaveLayer;
        private ToolStripMenuItem tsSave;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem tsRemove;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tsZoomFit;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem viewDataToolstripMenu;
        private ToolStripMenuItem tsProperties;
        private ContextMenuStrip ctxDefault;
        private ToolStripMenuItem toolStripPasteLayer;
        private ToolStripSeparator toolStripSeparator4;
        private TreeListColumn tlcVisible;
        private ContextMenuStrip ctxThemeItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem tsZoomFitThemeItem;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem tsRemoveThemeItem;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem tsSelectionThemeItem;
        private ToolStripMenuItem tsAddSelectionThemeItem;
        private ToolStripMenuItem tsRemoveSelectionThemeItem;
        private ToolStripMenuItem tsSetSelectionThemeItem;
        private ToolStripMenuItem tsFlipSelectionThemeItem;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem tsThemeThemeItem;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripMenuItem tsCopyDataThemeItem;
        private ToolStripMenuItem refreshThemeToolStripMenuItem;
        private ToolStripMenuItem isolateToolStripMenuItem;
        private ToolStripMenuItem allOnToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem sortAscendingToolStripMenuItem;
        private ToolStripMenuItem sortDescendingToolStripMenuItem;
        private ToolStripMenuItem tsIsolate;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripCopyLayer;
        private ToolStripMenuItem tsCopyLayerData;
        private ToolStripMenuItem tsCopyThemes;
        private TreeListColumn tlcPublish;
        private TreeListColumn tlcPublishSettingsReadonly;
        private TreeListColumn tlcPublishDataReadonly;
        private TreeListColumn tlcReadonly;
        private TreeListColumn tlcDataReadonly;
        private ToolStripMenuItem zoomToolStripMenuItem;

        public ucLayerSet()
        {
            // The designer components must exist before the menus are rebuilt and the DataSource
            // is assigned.
            this.InitializeComponent();
            rootObject = new object();
            // Assigning a plain object puts the tree in virtual mode with this object as root, so
            // the first child request arrives with e.Node equal to rootObject.
            this.tlMain.DataSource = rootObject;

            // The items are copied into a list first because adding a ToolStripItem to another
            // strip removes it from its current owner, and that would change ctxDefault.Items
            // during the foreach.
            var oldContextMenuItems = new List<ToolStripItem>();

            foreach (ToolStripItem tsi in ctxDefault.Items)
            {
                oldContextMenuItems.Add(tsi);
            }

            var c1 = new ContextMenuStrip();
            c1.Items.AddRange(oldContextMenuItems.ToArray());
            // From here on, ctxDefault refers to the new strip, which now owns all the default
            // items.
            ctxDefault = c1;
            // Making the new strip the control's own context menu shows the default menu on a
            // right-click anywhere on the control.
            this.ContextMenuStrip =  c1;

            // The same snapshot-and-move is done for the multi-select menu, for the same reason.
            List<ToolStripItem> multiSelectItems = new List<ToolStripItem>();

            foreach (ToolStripItem tsi in ctxMultiSelect.Items)
            {
                multiSelectItems.Add(tsi);
            }

            var c2 = new ContextMenuStrip();
            c2.Items.AddRange(multiSelectItems.ToArray());
            ctxMultiSelect = c2;

            this.AllowDrop = true;

            // Filled once here with the items that save, remove, copy, paste or change layer
            // defaults, so they can be handled as one group elsewhere; the same item objects now
            // belong to the rebuilt strips.
            _NonReadOnlyToolstripItems.AddRange(new ToolStripItem[] {
                tsRemove, tsSep1, tsSaveLayer, tsSaveLayerAs, toolStripSeparator9, tsSaveLayerData, tsSaveLayerDataTo, tsSaveAsImage, tsCopyLayerData,
                toolStripSeparator2, copyItemsToolStripMenuItem, tsCopyDataThemeItem, toolStripSeparator8,
                SetCurThemeAsDefaulttoolStripMenuItem, makeInternalToolStripMenuItem, setAsAutoloadingBackgroundLayerToolStripMenuItem,
                selectToolStripMenuItem, toolStripSeparator3, removeAllToolStripMenuItem, toolStripCopyLayer, toolStripPasteLayer
            });
            
            // Each menu gets 16 by 16 image scaling; ctxMultiSelect and c2 are the same strip at
            // this point.
            ctxDefault.ImageScalingSize = new System.Drawing.Size(16, 16);
            c2.ImageScalingSize = new System.Drawing.Size(16, 16);
            ctxMultiSelect.ImageScalingSize = new System.Drawing.Size(16, 16);
            ctxThemeItem.ImageScalingSize = new System.Drawing.Size(16, 16);
            // The row height is based on the control's font as it is at construction.
            UpdateRowHeight();
        }

        [System.ComponentModel.Category("Display")]
        public System.Drawing.Image ErrorImage
        {
            get { return errorImage; }
            // Each image setter invalidates the control so that the next paint uses the new icon;
            // the drawing code reads the backing fields directly.
            set { errorImage = value; Invalidate(); }
        }

        [System.ComponentModel.Category("Display")]
        public System.Drawing.Image InvisibleImage
        {
            get { return invisibleImage; }
            set { invisibleImage = value; Invalidate(); }
        }

        [System.ComponentModel.Category("Display")]
        public System.Drawing.Image LoadingImage
        {
            get { return loadingImage; }
            set { loadingImage = value; Invalidate(); }
        }

        [System.ComponentModel.Category("Display")]
        public System.Drawing.Image VisibleImage
        {
            get { return visibleImage; }
            set { visibleImage = value; Invalidate(); }
        }

        [System.ComponentModel.Category("Display")]
        public System.Drawing.Image FilteredImage
        {
            get { return filteredImage; }
            set { filteredImage = value; Invalidate(); }
        }
        [System.ComponentModel.Category("Display")]
        public System.Drawing.Image FilteredUnknownImage
        {
            get { return filteredUnknownImage; }
            set { filteredUnknownImage = value; Invalidate(); }
        }

        /// <summary>
        /// Scales the image by the smaller of the two width and height ratios, so it fits inside
        /// rect without changing its aspect ratio, and centres it. Example: a 40x40 image in a
        /// 20x16 rectangle gives factors 0.5 and 0.4; 0.4 wins, so the result is 16x16, drawn 2
        /// pixels in from the left and flush top and bottom.
        /// </summary>
        private void DrawImageUniformSized(Graphics g, Image image, Rectangle rect)
        {
            double xFactor = rect.Width / (double)image.Width;
            double yFactor = rect.Height / (double)image.Height;

            double resizeFactor = Math.Min(xFactor, yFactor);

            // The sizes are truncated toward zero, so the drawn image can be up to a pixel smaller
            // than the box on the limiting side.
            int w = (int)(image.Width * resizeFactor);
            int h = (int)(image.Height * resizeFactor);
            Rectangle tr = new Rectangle(rect.Left + (rect.Width - w) / 2, rect.Top + (rect.Height - h) / 2, w, h);

            g.DrawImage(image, tr);
        }
        /// <summary>
        /// Same uniform fit as the Graphics overload, drawing through a DevExpress GraphicsCache as
        /// the tree's custom draw events supply one.
        /// </summary>
        private void DrawImageUniformSized(DevExpress.Utils.Drawing.GraphicsCache g, Image image, Rectangle rect)
        {
            double xFactor = rect.Width / (double)image.Width;
            double yFactor = rect.Height / (double)image.Height;

            double resizeFactor = Math.Min(xFactor, yFactor);

            int w = (int)(image.Width * resizeFactor);
            int h = (int)(image.Height * resizeFactor);
            Rectangle tr = new Rectangle(rect.Left + (rect.Width - w) / 2, rect.Top + (rect.Height - h) / 2, w, h);

            g.DrawImage(image, tr);
        }

        private void tlMain_PopupMenuShowing(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            // Allowing the tree's built-in popup menu to open on every request.
            e.Allow = true;
        }

        /// <summary>
        /// Holds the constructor's list of menu items that modify layers; it is readonly, so the
        /// list itself is never replaced.
        /// </summary>
        readonly List<ToolStripItem> _NonReadOnlyToolstripItems = new List<ToolStripItem>();

        private void tlMain_GetPreviewText(object sender, DevExpress.XtraTreeList.GetPreviewTextEventArgs e)
        {
            // The node is read through the item column, so rows for theme items yield null here
            // and get an empty preview.
            var lay = e.Node?.GetValue(tlcItem) as Layer;

            // A preview line appears only under an expanded layer row whose current theme is not
            // named "Default"; every other case clears it.
            if (lay != null && e.Node.Expanded)
            {
                if (lay.CurrentTheme?.Name != "Default")
                {
                    e.PreviewText = $"{lay.CurrentTheme?.Name}" ?? "";
                }
                else
                {
                    e.PreviewText = "";
                }
            }
            else
            {
                e.PreviewText = "";
            }
        }

        /// <summary>
        /// Sets the row height to 110% of the measured height of "WWW" in the control's font.
        /// Example: a 15-pixel text height gives 16.5, which truncates to 16.
        /// </summary>
        public void UpdateRowHeight()
        {
            // The Graphics object is created for measurement only and is disposed by the using
            // block.
            using (Graphics graphics = this.CreateGraphics())
            {
                SizeF SampleText = graphics.MeasureString("WWW", Font);

                this.tlMain.RowHeight = (int)(SampleText.Height * 1.1f);
            }
        }

        /// <summary>
        /// Draws the thumbnail into the select-image area and a state icon into the state-image
        /// area, both inset by 2 pixels. For a layer the icon is chosen in this priority: loader
        /// error, then loading, then filtered or visible, then invisible.
        /// </summary>
        private void tlMain_CustomDrawNodeImages(object sender, DevExpress.XtraTreeList.CustomDrawNodeImagesEventArgs e)
        {
            object oth = e.Node?.GetValue(tlcItem);

            // Rows with no item value get the default drawing, because e.Handled is left
            // unchanged.
            if(oth == null)
            {
                return;
            }

            var lay = oth as Layer;

            if (lay != null)
            {
                // The thumbnail is created on first draw, sized to the image box minus 2 pixels,
                // and stays on the layer for later paints.
                if(lay.ThumbNail == null)
                {
                    lay.SetDefaultImage(e.SelectRect.Width -2 , e.SelectRect.Height - 2);
                }

                DrawImageUniformSized(e.Cache, lay.ThumbNail, Rectangle.Inflate(e.SelectRect, -2, -2));

                // A loader error is checked first, so the error icon wins even when the layer is
                // hidden or has no data.
                if (lay != null && lay.Loader != null && lay.Loader.Error != null )
                {
                    DrawImageUniformSized(e.Cache, errorImage, Rectangle.Inflate(e.StateRect, -2, -2));
                } 
                else if (_Manager.FocusedScene != null && lay.ActualVisibility(_Manager.FocusedScene) && lay.AutoLoad && lay.Data == null && lay.Loader?.Name != "None")
                {
                    DrawImageUniformSized(e.Cache, loadingImage, Rectangle.Inflate(e.StateRect, -2, -2));
                } else if (_Manager.FocusedScene != null && lay.ActualVisibility(_Manager.FocusedScene))
                {
                    try
                    {
                        var isFilt = lay.IsFiltered();

                        if (isFilt)
                        {
                            DrawImageUniformSized(e.Cache, filteredImage, Rectangle.Inflate(e.StateRect, -2, -2));
                        }
                        else if (!isFilt)
                        {
                            DrawImageUniformSized(e.Cache, visibleImage, Rectangle.Inflate(e.StateRect, -2, -2));
                        }
                        else
                        {
                            DrawImageUniformSized(e.Cache, FilteredUnknownImage, Rectangle.Inflate(e.StateRect, -2, -2));
                        }                        
                    }
                    catch
                    {
                        DrawImageUniformSized(e.Cache, FilteredUnknownImage, Rectangle.Inflate(e.StateRect, -2, -2));
                    }
                }
                else
                {
                    DrawImageUniformSized(e.Cache, invisibleImage, Rectangle.Inflate(e.StateRect, -2, -2));
                }

                // Marking the event handled stops the tree from drawing its own node images over
                // the custom icons.
                e.Handled = true;
            }
            else
            {
                LayerThemeItem it = oth as LayerThemeItem;

                if (it != null)
                {
                    // A theme item's thumbnail is stretched to the inset box rather than fitted
                    // uniformly; with no thumbnail the box stays blank, but the event is still
                    // handled.
                    if (it.ThumbNail != null)
                    {
                        e.Cache.DrawImage(it.ThumbNail, Rectangle.Inflate(e.SelectRect, -2, -2));
                    }
                    e.Handled = true;
                }
                else
                {
                    LayerThemeItem th = oth as LayerThemeItem;

                    if (th != null)
                    {
                        e.Cache.FillRectangle(new SolidBrush(th.Color), Rectangle.Inflate(e.SelectRect, -2, -2));
                        e.Handled = true;
                    }
                    else
                    {
                        // Other node types fall back to the tree's default image drawing.
                        e.Handled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Supplies each cell by matching the requested column against the column fields. Layers
        /// and theme items each answer their own set of columns; any column not listed, and any
        /// other node type, leaves CellData at its default, which gives an empty cell.
        /// </summary>
        private void tlMain_VirtualTreeGetCellValue(object sender, DevExpress.XtraTreeList.VirtualTreeGetCellValueInfo e)
        {
            var lay = e.Node as Layer;

            if (lay != null)
            {
                if (e.Column == tlcDescription)
                {
                    e.CellData = lay.Description;                 
                }
                else if (e.Column == tlcColourColumn)
                {
                    e.CellData = lay.ColourColumn;                           
                }
                else if (e.Column == tlcIsGraphics)
                {
                    e.CellData = lay.Display;
                }
                else if (e.Column == tlcError)
                {
                    // The error cell stays empty unless a loader exists and has an error; it then
                    // shows that error's message.
                    if (lay.Loader != null && lay.Loader.Error != null)
                    {
                        e.CellData = lay.Loader.Error.Message;
                    }
                }
                else if (e.Column == tlcDirty)
                {
                    // The modified flag is computed only while its column is visible, so
                    // IsModified is not called for a hidden column and the cell stays empty.
                    if (e.Column.Visible)
                    {
                        e.CellData = lay.IsModified();
                    }
                }
                else if (e.Column == tlcDataDirty)
                {
                    if (e.Column.Visible)
                    {
                        e.CellData = lay.DataDirty;
                    }
                }
                else if (e.Column == tlcTotalCount)
                {
                    e.CellData = lay.TotalCount;
                }
                else if (e.Column == tlcSelected)
                {
                    e.CellData = lay.HighlightedCount;
                }
                else if (e.Column == tlcVisible)
                {
                    e.CellData = lay.VisibleCount;
                }
                else if (e.Column == tlcImageColumn)
                {
                    e.CellData = lay.ImageColumn;
                }
                else if (e.Column == tlcItem)
                {
                    // The item column returns the layer itself, which is how CustomDrawNodeImages
                    // and GetPreviewText get the node back.
                    e.CellData = lay;
                }
                else if (e.Column == tlcLabelColumn)
                {
                    e.CellData = lay.TextColumn;
                }
                else if (e.Column == tlcLoader)
                {
                    if (lay.Loader != null)
                    {
                        e.CellData = lay.Loader.Name;
                    }
                }
                else if (e.Column == tlcLoadTime)
                {
                    if (lay.Loader != null)
                    {
                        e.CellData = lay.Loader.ElapsedMilliseconds;
                    }
                }
                else if (e.Column == tlcTheme)
                {
                    // Assumes the layer always has a current theme; its Name is read without a
                    // null check.
                    e.CellData = lay.CurrentTheme.Name;
                }
                else if (e.Column == tlcDefaultColour)
                {
                    // Colours are passed through Color() before being handed to the cell, for
                    // display by the colour columns.
                    e.CellData = lay.DefaultColour.Color();
                }
                else if (e.Column == tlcSelectedColour)
                {
                    e.CellData = lay.SelectedColour.Color();
                }
                else if (e.Column == tlcEditable)
                {
                    e.CellData = lay.AllowGraphicEditing;
                }
                else if (e.Column == tlcProjection)
                {
                    // Looks up the description of the layer's actual projection WKT and shows only
                    // its name.
                    var inf = CoordinateTransformation.GetInfo(lay.ActualProjectionWKT());

                    e.CellData = inf.Name;
                }
                else if (e.Column == tlcTransparency)
                {
                    // Transparency is scaled by 10 for the column's track bar. Example: a
                    // transparency of 0.5 is shown as 5.
                    e.CellData = lay.Transparency * 10f;
                }
                else if (e.Column == tlcMaxScale)
                {
                    e.CellData = lay.MaximumScale;
                }
                else if (e.Column == tlcMinScale)
                {
                    e.CellData = lay.MinimumScale;
                }
                else if (e.Column == tlcReadonly)
                {
                    e.CellData = lay.IsReadOnly;
                }
                else if (e.Column == tlcDataReadonly)
                {
                    e.CellData = lay.IsDataReadOnly;
                }
                else if (e.Column == tlcPublish)
                {
                    e.CellData = lay.Publish;
                }
                else if (e.Column == tlcPublishDataReadonly)
                {
                    e.CellData = lay.PublishDataReadOnly;
                }
                else if (e.Column == tlcPublishSettingsReadonly)
                {
                    e.CellData = lay.PublishReadOnly;
                }
            }
            else
            {
                var thm = e.Node as LayerThemeItem;

                if (thm != null)
                {
                    // Theme entries answer only description, item, colour, total count and visible
                    // count; the other columns stay empty on their rows.
                    if (e.Column == tlcDescription)
                    {
                        e.CellData = thm.Description;
                    }           
                    else if (e.Column == tlcItem)
                    {
                        e.CellData = thm;
                    }
                    else if (e.Column == tlcDefaultColour)
                    {
                        e.CellData = thm.Colour.Color();
                    }
                    else if (e.Column == tlcTotalCount)
                    {
                        e.CellData = thm.Count;
                    }
                    else if (e.Column == tlcVisible)
                    {
                        // A hidden theme entry reports 0 visible features, whatever VisibleCount
                        // holds.
                        if (thm.Visible)
                        {
                            e.CellData = thm.VisibleCount;
                        }
                        else
                        {
                            e.CellData = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the child list for a node; e.Children is set only in the branches below, and a
        /// node that matches none of them gets no children.
        /// </summary>
        private void tlMain_VirtualTreeGetChildNodes(object sender, DevExpress.XtraTreeList.VirtualTreeGetChildNodesInfo e)
        {
            if (e.Node == rootObject)
            {
                if (_Layers != null)
                {
                    if (_OnlyShowDisplayLayers)
                    {
                        // Reverse() lists the layers last to first, so the most recently added
                        // layer is shown at the top.
                        e.Children = new List<Layer>(from lay in _Layers.Reverse() where lay.Display select lay);
                    }
                    else
                    {
                        e.Children = new List<Layer>(_Layers.Reverse());
                    }
                       
                    // Removing each handler before adding it keeps exactly one subscription,
                    // however many times the tree asks for the root's children; removing a handler
                    // that was never added does nothing.
                    _Layers.LayerAdded -= layers_LayerAdded;
                    _Layers.LayerDeleted -= layers_LayerDeleted;
                    _Layers.LayerAdded += layers_LayerAdded;
                    _Layers.LayerDeleted += layers_LayerDeleted;
                }
            }
            else
            {
                var lay = e.Node as Layer;

                if (lay != null)
                {
                    // The subscription is made on every layer the tree expands, even if it turns
                    // out to have no child layers, so a later add or delete still reaches this
                    // control.
                    lay.Children.LayerAdded -= layers_LayerAdded;
                    lay.Children.LayerDeleted -= layers_LayerDeleted;

                    lay.Children.LayerAdded += layers_LayerAdded;
                    lay.Children.LayerDeleted += layers_LayerDeleted;

                    // Child layers take priority over theme entries. A layer lists image entries
                    // only when it has no children, colour entries only when there are no image
                    // entries either, and heat-map entries only when it has no colour column.
                    if (lay.Children.Count > 0)
                    {
                        e.Children = new List<Layer>(lay.Children.Reverse());
                    }
                    else if(lay.ImageColumn != "" &&  lay.ImageMap.Count > 0)
                    {
                        e.Children = lay.ImageMap.Values.ToArray();
                    }
                    else if (lay.ColourColumn != "")
                    {
                        // A numeric colour mapper with items is used before a string mapper. When
                        // the colour column is set but both mappers are null or empty, no children
                        // are returned, and the heat-map branch is not tried.
                        if (lay.NumberColourMapper != null && lay.NumberColourMapper.Items.Count > 0)
                        {
                            e.Children = lay.NumberColourMapper.Items.ToArray();
                        }
                        else if (lay.StringColourMapper != null && lay.StringColourMapper.Count > 0)
                        {
                            e.Children = lay.StringColourMapper.ToArray();
                        }
                    }
                    else if(lay.HeatMapColumn != "" && lay.HeatMapColours.Count > 0)
                    {
                        e.Children = lay.HeatMapColours.ToArray();
                    }
                }
            }
        }
    }
}
