/*
 * Keeps a layer's place in a tree of layer sets, along with its display and interaction flags, its
 * themes, its loaded data and its list thumbnail. Each constructor runs Initialize. Initialize
 * builds the child set, the relation and column lists, and a theme set whose "Default" theme
 * becomes current. The keyed constructor then adds the layer to its parent set. Hierarchy members
 * climb from ParentSet to its AssociatedLayer, repeating upward, to build full keys, depth and the
 * effective visibility, snapping and selection flags. Writes to Data and SummaryData go through a
 * lock-retry loop that gives up when the loader is cancelling; a Data write also resets cached
 * values and infers Dimension from the data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using BrireLix.Spatial;
using System.ComponentModel;
using BrireLix.Spatial.VU.Relations;

namespace BrireLix.Spatial.VU
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class Layer : IXmlPersistable, IDisposable, IModifyDetectable
    {
        /// <summary>
        /// Theme set of this layer. Initialize creates it holding one "Default" theme, which also
        /// becomes currentTheme.
        /// </summary>
        private LayerThemeSet themeSet = null;
        /// <summary>
        /// TextVisible, ChartWidth and ChartHeight read and write through this theme, so they
        /// follow whichever theme is current.
        /// </summary>
        private LayerTheme currentTheme = null;
        /// <summary>
        /// Set that contains this layer; its AssociatedLayer is the parent layer. It is null for a
        /// detached layer, and Key then skips its uniqueness check.
        /// </summary>
        private LayerSet parentSet = null;
        /// <summary>
        /// Layers nested under this one. Initialize creates the set with this layer as its
        /// associated layer, and SetEngine passes a new engine on to it.
        /// </summary>
        private LayerSet childSet = null;
        private SceneManager engine = null;
        /// <summary>
        /// Assigned only through SetIndex; nothing in this file computes it.
        /// </summary>
        private int index = 0;

        private bool isSystem = false;
        private bool isDependent = false;
        private bool dynamicLoadTheme = false;

        /// <summary>
        /// Unique within parentSet when the Key setter is used; the keyed constructor writes it
        /// directly.
        /// </summary>
        private string key = null;

        /// <summary>
        /// Record cap for dynamic loading; 20000 until set.
        /// </summary>
        private int maxDynamicRecords = 20000;
        private bool visible = true;
        private bool display = true;
        private bool showInLegend = true;

        /// <summary>
        /// Holds one of the GeoDataDimension values that GenerateThumbnail switches on; the Data
        /// setter overwrites it whenever data is assigned.
        /// </summary>
        private int dimension;

        /// <summary>
        /// Cached list thumbnail. SetDefaultImage disposes the old one before replacing it, and the
        /// three image setters drop the reference.
        /// </summary>
        private System.Drawing.Image thumbNail = null;
        /// <summary>
        /// Separate copy of the last default image. GenerateThumbnail redraws it when the dimension
        /// matches no glyph.
        /// </summary>
        private System.Drawing.Image lastThumbNail = null;

        /// <summary>
        /// Drawn when Display is false.
        /// </summary>
        private System.Drawing.Image dataImage = ImageResources.uf();
        /// <summary>
        /// Drawn when the layer has a NullLayerLoader and no data.
        /// </summary>
        private System.Drawing.Image emptyLayerImage = ImageResources.va();
        /// <summary>
        /// When set, it takes priority over every other thumbnail choice.
        /// </summary>
        private System.Drawing.Image layerImage = null;

        private bool autoLoad = true;

        private bool fitOnAutoLoad = false;
        private bool dynamicLoad = false;
        private bool isVolatile = false;
        private bool snapable = true;
        private bool selectable = true;
        /// <summary>
        /// Extent that the currently loaded data covers; each Clear method resets it to
        /// BoundingBox.Null.
        /// </summary>
        [NonSerialized]
        private BoundingBox currentlyCoveredBounds = BoundingBox.Null;

        [NonSerialized]
        private BoundingBox staticBounds = BoundingBox.Null;
        private Octree<Geometry> geometryOctree = null;

        /// <summary>
        /// Loaded data. The code here handles DataTable, DataSet, IList, GridZ, Tabular.IRowSet,
        /// ImageAllocation, and any object with an int indexer.
        /// </summary>
        Object data = null;
        Object summaryData = null;

        /// <summary>
        /// Lock for writes to data and summaryData through ExecuteWhenLocked; the getters read the
        /// fields without it.
        /// </summary>
        private Object dataLock = new Object();
        /// <summary>
        /// Starts as a NullLayerLoader. That type marks a layer with no source: GenerateThumbnail
        /// shows the empty image for it, and ClearInputData re-indexes it instead of dropping its
        /// data.
        /// </summary>
        private ILayerLoader loader = new NullLayerLoader();
        private int editorColumns = 1;

        Object tag = null;
        Object uiItemLink = null;

        private string defaultKey = StringTable.apa(-488141802);
        private string description = string.Empty;
        private string category = string.Empty;
        private string notes = string.Empty;
        private ParameterSet parameters = new ParameterSet();
        private ParameterSet defaultParameters = new ParameterSet();
        private BoundingBox extent;
        private Frustrum frustum;
        private DataSourceComputedValue dataComputedValue;
        private DataSourceComputedValue summaryComputedValue;
        private List<int> geometryIndexes = new List<int>();
        private EventHandler themeChanged;
        private bool isLoading;
        private string columnSpecs = new GeoColumnSpecs().ToString();
        private BoundingBox bounds;
        private Geometry sampleGeometry;
        private Dictionary<string, string> columnMap = new Dictionary<string, string>();
        private List<Geometry> geometries = new List<Geometry>();
        private int geometryCount;
        private string sourceProjectionWkt = string.Empty;
        private AffineTransformGroup inputTransform = new AffineTransformGroup();
        private BrireLix.Spatial.SqlServer.CoordinateTransformation coordinateTransform;
        private CoordinateTransformation inverseTransform;
        private bool isDirty;
        private bool isRefreshing;
        private bool isReindexing;
        /// <summary>
        /// Set by CurrentTheme, Key, Loader and the three image setters whenever they change
        /// something.
        /// </summary>
        private bool isThemeDirty;
        private AttachedProperty<Scene.SceneSettings, IList<Geometry>> sceneGeometryProperty = new AttachedProperty<Scene.SceneSettings, IList<Geometry>>();
        private bool isSelectedChangedPending;
        private EventHandler layerChanged;
        private bool isDataLoaded;
        private bool isSummaryLoaded;
        private bool isEditable;
        private bool isVisibleInScene = true;
        private bool isDrawn = true;
        private bool isInteractive = true;
        private bool isCancelled;
        private string sourcePath = string.Empty;
        private string sourceName = string.Empty;
        private string sourceType = string.Empty;
        private string sourceQuery = string.Empty;
        private Jint.Engine scriptEngine;
        private RelationList relationList;
        private BrireLix.Spatial.VU.Columns.ColumnPropertiesList columnPropertiesList;
        private BrireLix.Spatial.VU.Layers.CalculatedColumnList calculatedColumns = new BrireLix.Spatial.VU.Layers.CalculatedColumnList();
        private PropertyBag propertyBag = new PropertyBag();
        private SVUFile.ProtectionData protectionData = new SVUFile.ProtectionData(false);
        private ViewStateList viewStates = new ViewStateList();
        private GridZ gridZ;
        /// <summary>
        /// Case-insensitive map from type names to the CLR types double, float, string, int and
        /// long; the static constructor fills it with exactly these five entries.
        /// </summary>
        private static Dictionary<string, Type> typeByName;

        /// <summary>
        /// Runs once, before the type is first used, so the map is filled before any instance
        /// exists.
        /// </summary>
        static Layer()
        {
            typeByName = new Dictionary<string, Type>(new CaseInsensitiveComparer())
            {
                [StringTable.apa(-488141365)] = typeof(double),
                [StringTable.apa(-488141762)] = typeof(float),
                [StringTable.apa(-488141775)] = typeof(string),
                [StringTable.apa(-488141788)] = typeof(int),
                [StringTable.apa(-488138381)] = typeof(long)
            };
        }

        /// <summary>
        /// Leaves the layer detached, with no parent set and a null key.
        /// </summary>
        public Layer(SceneManager engine)
        {
            // The engine has to be assigned before Initialize, because Initialize passes it to the
            // new child LayerSet.
            this.engine = engine;
            Initialize();
        }

        /// <summary>
        /// Setup and intialise a new layer.
        /// </summary>
        /// <param name="engine">the GeoScene management for this layer</param>
        /// <param name="key">layer item key</param>
        /// <param name="parentSet">the containing layer set</param>
        public Layer(SceneManager engine, string key, LayerSet parentSet, bool fireEvents)
        {
            // Same order as the other constructor: engine first, then Initialize.
            this.engine = engine;
            Initialize();
            // Parent and key are written to the fields after Initialize. This bypasses the Key
            // setter's duplicate check and Rename, so the parent set receives the layer with its
            // key already in place.
            this.parentSet = parentSet;
            this.key = key;
            if (this.parentSet != null)
            {
                this.parentSet.Add(this, false, fireEvents);
            }
        }

        /// <summary>
        /// Joins keys from the top-level ancestor down, separated by "/". For example, "roads"
        /// under "transport" gives "transport/roads". The recursion ends at a layer whose set has
        /// no associated layer.
        /// </summary>
        public string FullKey()
        {
            if (ParentSet != null && ParentSet.AssociatedLayer != null)
            {
                return ParentSet.AssociatedLayer.FullKey() + "/" + this.Key;
            }
            return this.Key;
        }

        [Browsable(false)]
        public LayerThemeSet Themes
        {
            get
            {
                return themeSet;
            }
            set
            {
                themeSet = value;
            }
        }

        [Browsable(false)]
        public LayerTheme CurrentTheme
        {
            get
            {
                return currentTheme;
            }
            set
            {
                // The comparison is by reference, so assigning the same theme again leaves
                // isThemeDirty as it was.
                if (!object.ReferenceEquals(currentTheme, value))
                {
                    currentTheme = value;
                    isThemeDirty = true;
                }
            }
        }

        [Browsable(false)]
        public LayerSet ParentSet => parentSet;

        /// <summary>
        /// Changes only this back link. The layer is not added to or removed from any set, and its
        /// key is not checked against the new set.
        /// </summary>
        internal void SetParentSet(LayerSet set)
        {
            parentSet = set;
        }

        [Browsable(false)]
        public Layer Parent
        {
            // Null both for a detached layer and for a layer in a top-level set, whose
            // AssociatedLayer is null.
            get
            {
                if (parentSet == null)
                {
                    return null;
                }
                return parentSet.AssociatedLayer;
            }
        }

        /// <summary>
        /// Key of first container layer (for UI)
        /// </summary>
        [Browsable(false)]
        public string ParentKey
        {
            get
            {
                // Null when there is no parent layer.
                var l = Parent;
                return l == null ? null : l.Key;
            }
        }

        [Browsable(false)]
        public LayerSet Children => childSet;

        [Category("Performance")]
        [Description("Maximum number of records loaded for this layer when loading in dynamic mode")]
        public int MaxDynamicRecords
        {
            get { return maxDynamicRecords; }
            set { this.SetValue(ref maxDynamicRecords, value); }
        }

        [Browsable(false)]
        public SceneManager Engine => engine;

        /// <summary>
        /// childSet always exists after Initialize, so the engine reaches the nested layers without
        /// a null check.
        /// </summary>
        internal void SetEngine(SceneManager mgr)
        {
            this.engine = mgr;
            childSet.AttachEngine(mgr);
        }

        [Browsable(false)]
        public int Index => index;

        internal void SetIndex(int i)
        {
            index = i;
        }

        [Browsable(false)]
        public bool IsSystem
        {
            get { return isSystem; }
            set { this.SetValue(ref isSystem, value); }
        }

        [Browsable(false)]
        public bool IsDependent
        {
            get { return isDependent; }
            set { this.SetValue(ref isDependent, value); }
        }

        /// <summary>
        /// Counts parent layers: a top-level layer gives 0 and a child of a top-level layer gives
        /// 1. The loop stops at the first set with no AssociatedLayer.
        /// </summary>
        public int Depth()
        {
            int d = 0;
            var tl = this;
            while (tl.parentSet != null)
            {
                tl = tl.parentSet.AssociatedLayer;
                if (tl == null)
                {
                    break;
                }
                d++;
            }
            return d;
        }

        /// <summary>
        /// Yields lazily, nearest parent first, up to the top-level layer; a top-level layer yields
        /// nothing.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Layer> Ascendents
        {
            get
            {
                var l = Parent;
                while (l != null)
                {
                    yield return l;
                    l = l.Parent;
                }
            }
        }

        /// <summary>
        /// The child set, relation list and column list all receive this layer. The loader's Layer
        /// is pointed back here. The theme set must exist before the default theme, which is added
        /// to it and made current. SetDefaultParameters runs last.
        /// </summary>
        private void Initialize()
        {
            childSet = new LayerSet(engine, this);
            relationList = new RelationList(this);
            columnPropertiesList = new BrireLix.Spatial.VU.Columns.ColumnPropertiesList(this);
            // loader is always a NullLayerLoader at this point, from its field initializer.
            if (loader != null)
                loader.Layer = this;

            themeSet = new LayerThemeSet(this);
            currentTheme = new LayerTheme(this, "Default", themeSet);
            themeSet.Add(currentTheme);
            SetDefaultParameters();
        }

        public bool DynamicLoadTheme
        {
            get { return dynamicLoadTheme; }
            set { this.SetValue(ref dynamicLoadTheme, value); }
        }

        /// <summary>
        /// Layer items key.
        /// </summary>
        [Category("Layer")]
        [Description("Internal key of this layer")]
        public string Key
        {
            get { return key; }
            set
            {
                // Keys must be unique within the parent set. The check runs before the rename, so
                // a clash leaves the key unchanged; setting a key to its own value does not throw.
                if (parentSet != null && value != key && parentSet.ContainsKey(value))
                {
                    throw new SpatialVUException("A Layer with this key already exists");
                }

                // Rename runs while key still holds the old value, so the set can find the entry
                // under its old key and re-register it under the new one.
                if (parentSet != null)
                {
                    parentSet.Rename(key, value);
                }
                key = value;
                // Any accepted key change, including setting the same value, marks the theme
                // dirty.
                isThemeDirty = true;
            }
        }

        /// <summary>
        /// Visibility required of this layer. 
        /// </summary>
        [Category("Display")]
        [Description("Layer visibility")]
        public bool Visible
        {
            get { return visible; }
            set
            {
                // Child layers pick this up without being notified, because EffectiveVisibility
                // reads every ancestor's Visible each time it is asked.
                visible = value;
            }
        }

        [Category("Display")]
        [Description("Is this a display layer, or just a data layer")]
        public bool Display
        {
            get { return display; }
            set { this.SetValue(ref display, value); }
        }

        public bool ShowInLegend
        {
            get { return showInLegend; }
            set { this.SetValue(ref showInLegend, value); }
        }

        /// <summary>
        /// Most representitive dimension of elements in layer.
        /// </summary>
        [Category("Display")]
        [Description("Most representative dimension of elements in layer")]
        public int Dimension
        {
            get { return dimension; }
            set
            {
                // The Data setter also writes this, so a value set here lasts only until the next
                // data assignment.
                dimension = value;
            }
        }

        /// <summary>
        /// Thumbnail displayed beside layer in layer list.
        /// </summary>
        [Category("Display")]
        [Description("Thumbnail displayed in layer list")]
        public System.Drawing.Image ThumbNail
        {
            get { return thumbNail; }
            set
            {
                thumbNail = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public System.Drawing.Image LastThumbNail => lastThumbNail;

        private System.Drawing.Color BlendColours(System.Drawing.Color col1, double d1, System.Drawing.Color col2, double d2)
        {
            return System.Drawing.Color.FromArgb((int)(d1 * col1.A + d2 * col2.A), (int)(d1 * col1.R + d2 * col2.R),
                (int)(d1 * col1.G + d2 * col2.G), (int)(d1 * col1.B + d2 * col2.B));
        }

        /// <summary>
        /// Initialise the thumbnail image.
        /// </summary>
        /// <param name="width">width in pixels.</param>
        /// <param name="height">height in pixels.</param>
        public void SetDefaultImage(int width, int height)
        {
            // Draws the layer at the origin into a new bitmap. It then disposes and replaces the
            // cached thumbnail and keeps an independent clone in lastThumbNail, which the default
            // branch of GenerateThumbnail can redraw.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                GenerateThumbnail(0, 0, width, height, g);
            }
            if (thumbNail != null)
                thumbNail.Dispose();

            thumbNail = bmp;
            // The previous copy is disposed before the new clone replaces it.
            lastThumbNail?.Dispose();
            lastThumbNail = bmp.Clone() as System.Drawing.Image;
        }

        /// <summary>
        /// Solid and Null leave the pen's dash settings untouched. Every other pattern gets the
        /// two-element pattern {dash, space}, which GDI+ reads in multiples of the pen width. For
        /// example, dash 3 and space 1 on a 2-pixel pen give 6-pixel dashes with 2-pixel gaps.
        /// </summary>
        public static void SetPenStyle(System.Drawing.Pen pen, LinePattern lp, float dash, float space)
        {
            switch (lp)
            {
                case LinePattern.Dot:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    break;
                case LinePattern.Dash:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    break;
                case LinePattern.DashDot:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                    break;
                case LinePattern.DashDotDot:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                    break;
            }
            if (lp != LinePattern.Solid && lp != LinePattern.Null)
            {
                pen.DashPattern = new float[] { dash, space };
            }
        }

        /// <summary>
        /// Image displayed on UI for layer item if not display layer.
        /// </summary>
        [Category("Display")]
        public System.Drawing.Image DataImage
        {
            get { return dataImage; }
            set
            {
                dataImage = value;
                isThemeDirty = true;
                // Only the cached thumbnail reference is dropped here; the same holds for the two
                // setters below.
                thumbNail = null;
            }
        }

        /// <summary>
        /// Image displayed on UI for layer item if reading display but view is empty.
        /// </summary>
        public System.Drawing.Image EmptyLayerImage
        {
            get { return emptyLayerImage; }
            set
            {
                emptyLayerImage = value;
                isThemeDirty = true;
                thumbNail = null;
            }
        }

        /// <summary>
        /// Image displayed on UI for layer item in place of a generated thumbnail.
        /// </summary>
        public System.Drawing.Image LayerImage
        {
            get { return layerImage; }
            set
            {
                layerImage = value;
                isThemeDirty = true;
                thumbNail = null;
            }
        }

        /// <summary>
        /// Fits the image inside the box without changing its aspect ratio, then centres it. For
        /// example, a 100x50 image in a 40x40 box gives factor min(0.4, 0.8) = 0.4, so it is drawn
        /// at 40x20 and moved down by (40-20)/2 = 10.
        /// </summary>
        private void DrawScaledImage(System.Drawing.Image image, int left, int top, int width, int height, System.Drawing.Graphics g)
        {
            double factor = Math.Min((double)width / (double)image.Width, (double)height / (double)image.Height);
            int w = (int)(image.Width * factor);
            int h = (int)(image.Height * factor);
            left += (width - w) / 2;
            top += (height - h) / 2;
            g.DrawImage(image, new System.Drawing.Rectangle(left, top, w, h));
        }

        /// <summary>
        /// Create a thumbnail image for this layer.
        /// </summary>
        /// <param name="width">width of the thumbnail image</param>
        /// <param name="height">height of the thumbnail image</param>
        /// <returns>a bitmap representing this layer</returns>
        public System.Drawing.Bitmap GenerateThumbnail(int width, int height)
        {
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                GenerateThumbnail(0, 0, width, height, g);
            }
            return bmp;
        }

        /// <summary>
        /// drqw the user interface thumbnail image for this layer.
        /// </summary>
        public void GenerateThumbnail(int left, int top, int width, int height, System.Drawing.Graphics g)
        {
            // Priority order: an explicit layer image first; then the empty image for a
            // source-less layer with no data; then the data image for non-display layers;
            // otherwise a glyph chosen by dimension.
            if (layerImage != null)
            {
                DrawScaledImage(layerImage, left, top, width, height, g);
            }
            else if (emptyLayerImage != null && loader != null && loader is NullLayerLoader && data == null)
            {
                DrawScaledImage(emptyLayerImage, left, top, width, height, g);
            }
            else if (!display)
            {
                DrawScaledImage(dataImage, left, top, width, height, g);
            }
            else
            {
                // dimension is compared with the GeoDataDimension constants. Any value outside
                // Point, Line, Surface and Volume falls to the default branch.
                switch (dimension)
                {
                    case GeoDataDimension.Point:
                        if (DefaultImage != null && !DefaultImage.IsEmpty)
                        {
                            g.DrawImage(DefaultImage.Image, new System.Drawing.Rectangle(left + 1, top + 1, width - 2, height - 2));
                        }
                        else
                        {
                            // The outer disk is the point size plus a border on each side, capped
                            // to fit the box. For example, LineWidth 6 and BorderWidth 2 give w =
                            // 10 and an inner disk wi = 6. In a 16x16 box the outer disk starts at
                            // offset (16-10)/2 = 3.
                            int w = (int)LineWidth + (int)(2.0 * BorderWidth);
                            w = Math.Min(w, Math.Min(width, height) - 1);
                            int bw = (int)BorderWidth;
                            int wi = w - (2 * bw);

                            // The border disk is drawn first, so the fill disk on top leaves only
                            // a ring of border colour.
                            if (bw > 0)
                            {
                                using (var borderBrush = new System.Drawing.SolidBrush(BorderColor))
                                    g.FillEllipse(borderBrush, new System.Drawing.Rectangle(left + (width - w) / 2, top + (height - w) / 2, w, w));
                            }
                            using (var fillBrush = new System.Drawing.SolidBrush(DefaultColour.Color()))
                                g.FillEllipse(fillBrush, new System.Drawing.Rectangle(left + (width - wi) / 2, top + (height - wi) / 2, wi, wi));
                        }
                        break;
                    case GeoDataDimension.Line:
                        // A three-point polyline from the bottom-left corner, through a point a
                        // third of the way in, to the top-right corner.
                        System.Drawing.Point[] points = {
                            new System.Drawing.Point(left + 1, top+height - 1),
                            new System.Drawing.Point(left + width / 3, top + height / 3),
                            new System.Drawing.Point(left + width - 1, top + 1) };

                        // The border is drawn first with a pen of LineWidth + 2·BorderWidth, so
                        // BorderWidth shows on each side of the line drawn on top. For example,
                        // LineWidth 2 and BorderWidth 1 give a 4-pixel border pen.
                        if (BorderWidth > 0)
                        {
                            using (System.Drawing.Pen bpen = new System.Drawing.Pen(BorderColor, (float)(BorderWidth * 2.0 + LineWidth)))
                            {
                                SetPenStyle(bpen, BorderPattern, BorderDashLength, BorderDashSpaceLength);
                                g.DrawLines(bpen, points);
                            }
                        }
                        using (System.Drawing.Pen pen = new System.Drawing.Pen(DefaultColour.Color(), (float)LineWidth))
                            g.DrawLines(pen, points);
                        // Images are repeated along the sample line only when the layer has a
                        // positive ImageGap and a non-empty default image.
                        if (ImageGap > 0.0 && DefaultImage != null && !DefaultImage.IsEmpty)
                        {
                            var image = DefaultImage;
                            System.Drawing.PointF[] sd = new System.Drawing.PointF[3];
                            var rect = new System.Drawing.Rectangle(left, top, width, height);
                            foreach (var ii in GetImageItems(points, image, rect, g.DpiX, 1f))
                            {
                                // Converts the image size to device pixels by the ratio of
                                // graphics DPI to image resolution. For example, a 32-pixel image
                                // at 96 dpi stays 32 pixels on a 96 dpi surface.
                                float w = (float)(ii.Image.Image.Width * g.DpiX / ii.Image.Image.HorizontalResolution);
                                float h = (float)(ii.Image.Image.Height * g.DpiY / ii.Image.Image.VerticalResolution);
                                // The offset passed to Shift (negated) is the full width for
                                // Right, half for Center and zero for Left. Vertically it is the
                                // full height for Top, half for VCenter and zero for Bottom.
                                switch (ii.Layer.HorizontalPlacement)
                                {
                                    case HorizontalPlacement.Center:
                                        w = w / 2.0F;
                                        break;
                                    case HorizontalPlacement.Left:
                                        w = 0.0F;
                                        break;
                                    case HorizontalPlacement.Right:
                                        break;
                                }
                                switch (ii.Layer.VerticalPlacement)
                                {
                                    case VerticalPlacement.VCenter:
                                        h = h / 2.0F;
                                        break;
                                    case VerticalPlacement.Bottom:
                                        h = 0.0F;
                                        break;
                                    case VerticalPlacement.Top:
                                        break;
                                }
                                ii.Shift(-w, -h);

                                // box is the source rectangle in image pixels. The three points in
                                // sd are where its upper-left, upper-right and lower-left corners
                                // land: the item position, then one image width along Vx and one
                                // image height along Vy. The matrix therefore rotates and shears
                                // the image to follow the line.
                                System.Drawing.RectangleF box =
                                    new System.Drawing.RectangleF(ii.Position.X, ii.Position.Y,
                                    image.Image.Width, image.Image.Height);
                                // Items without both direction vectors are not drawn.
                                if (!ii.Vx.IsEmpty && !ii.Vy.IsEmpty)
                                {
                                    sd[0] = new System.Drawing.PointF(ii.Position.X, ii.Position.Y);
                                    sd[1] = new System.Drawing.PointF(ii.Position.X + ii.Vx.X * image.Image.Width,
                                        ii.Position.Y + ii.Vx.Y * image.Image.Width);
                                    sd[2] = new System.Drawing.PointF(ii.Position.X + ii.Vy.X * image.Image.Height,
                                        ii.Position.Y + ii.Vy.Y * image.Image.Height);
                                    try
                                    {
                                        using (var matrix = new System.Drawing.Drawing2D.Matrix(box, sd))
                                        {
                                            var saved = g.Transform;
                                            // The new matrix is combined with the current
                                            // transform before being applied, and the saved
                                            // transform is put back once the image is drawn.
                                            matrix.Multiply(saved,
                                                System.Drawing.Drawing2D.MatrixOrder.Prepend);
                                            g.Transform = matrix;
                                            g.DrawImageUnscaled(image.Image, (int)ii.Position.X, (int)ii.Position.Y);
                                            g.ResetTransform();
                                            g.Transform = saved;
                                            saved.Dispose();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        break;
                    case GeoDataDimension.Surface:
                        // A closed outline of four corners, with the first point repeated at the
                        // end, so DrawLines below closes the border.
                        System.Drawing.Point[] corners = {
                            new System.Drawing.Point(left + 1, top + 1),
                            new System.Drawing.Point(left + width / 3, top + height - 2),
                            new System.Drawing.Point(left + width - 1 , top + height - 1),
                            new System.Drawing.Point( left + width - 1, top + 3 ),
                            new System.Drawing.Point( left + 1, top + 1 ) };
                        // A texture fill is used only when UseImageAsFill is set and a non-empty
                        // default image exists; otherwise the default colour fills the shape.
                        if (UseImageAsFill && DefaultImage != null && !DefaultImage.IsEmpty)
                        {
                            using (var textureBrush = new System.Drawing.TextureBrush(DefaultImage.Image))
                                g.FillPolygon(textureBrush, corners);
                        }
                        else
                        {
                            using (var fillBrush = new System.Drawing.SolidBrush(DefaultColour.Color()))
                                g.FillPolygon(fillBrush, corners);
                        }
                        if (BorderWidth > 0)
                        {
                            using (var bpen = new System.Drawing.Pen(BorderColor, (float)BorderWidth))
                                g.DrawLines(bpen, corners);
                        }
                        break;
                    case GeoDataDimension.Volume:
                        // Draws a box in three faces (front, right side, top) with one brush and
                        // dark gray edges, each placed by fractions of the area. In a 40x40 area
                        // the front face spans x 4 to 28 and y 15 to 35.
                        using (var faceBrush = new System.Drawing.SolidBrush(DefaultColour.Color()))
                        using (var edgePen = new System.Drawing.Pen(System.Drawing.Color.DarkGray))
                        {
                        System.Drawing.PointF[] offsetPoints = {
                            new System.Drawing.PointF(left + width / 10f, top + height * 7f / 8f ),
                            new System.Drawing.PointF(left + width * 7f / 10f, top + height * 7f / 8f ),
                            new System.Drawing.PointF(left + width * 7f / 10f, top + height * 3f / 8f ),
                            new System.Drawing.PointF(left + width / 10f, top + height * 3f / 8f ),
                            new System.Drawing.PointF(left + width / 10f, top + height * 7f / 8f )};

                        g.FillPolygon(faceBrush, offsetPoints);
                        g.DrawLines(edgePen, offsetPoints);

                        offsetPoints = new System.Drawing.PointF[]{
                            new System.Drawing.PointF(left + width * 7f / 10f, top + height * 7f / 8f ),
                            new System.Drawing.PointF(left + width * 9f / 10f, top + height * 5f / 8f ),
                            new System.Drawing.PointF(left + width * 9f / 10f, top + height / 8f ),
                            new System.Drawing.PointF(left + width * 7f / 10f, top + height * 3f / 8f ),
                            new System.Drawing.PointF(left + width * 7f / 10f, top + height * 7f / 8f )};
                        g.FillPolygon(faceBrush, offsetPoints);
                        g.DrawLines(edgePen, offsetPoints);

                        offsetPoints = new System.Drawing.PointF[]{
                            new System.Drawing.PointF(left + width * 7f / 10f, top + height * 3f / 8f ),
                            new System.Drawing.PointF(left + width * 9f / 10f, top + height / 8f ),
                            new System.Drawing.PointF(left + width * 3f / 10f, top + height / 8f ),
                            new System.Drawing.PointF(left + width / 10f, top + height * 3f / 8f ),
                            new System.Drawing.PointF(left + width * 7f / 10f, top + height * 3f / 8f )};
                        g.FillPolygon(faceBrush, offsetPoints);
                        g.DrawLines(edgePen, offsetPoints);
                        }
                        break;
                    // Reached for Unknown and any other unmatched dimension. It redraws the last
                    // default thumbnail when one exists, and otherwise draws nothing.
                    default:
                        if (lastThumbNail != null)
                            DrawScaledImage(lastThumbNail, left, top, width, height, g);
                        break;
                }
            }
        }

        private double MillimetresToPixels(double dist, double dpcm)
        {
            return (dist / 10.0 / 2.54) * dpcm;
        }

        /// <summary>
        /// Lazy: the ImagePolyline is built only when enumeration starts, and its items are then
        /// yielded in order.
        /// </summary>
        internal IEnumerable<ImageItem> GetImageItems(System.Drawing.Point[] coords, ImageWrapper image, 
            System.Drawing.Rectangle graphicsClip, double dpi, float imageMargin)
        {
            var poly = new ImagePolyline(this, coords, image, graphicsClip,
                                dpi, imageMargin);
            foreach (ImageItem ii in poly.items_)
            {
                yield return ii;
            }
        }

        /// <summary>Projection (WKT) of the layer's source data; empty means the scene's.</summary>
        public string ProjectionWKT { get => sourceProjectionWkt; set => sourceProjectionWkt = value ?? string.Empty; }
        /// <summary>
        /// Stored on its own; nothing here keeps it in step with ProjectionWKT.
        /// </summary>
        public int SRID { get; set; }
        /// <summary>Display and edit settings of the layer's columns (grid editors, lookups, formats).</summary>
        public BrireLix.Spatial.VU.Columns.ColumnPropertiesList ColumnProperties => columnPropertiesList;
        /// <summary>Scripts the data grid and record editor run when a row changed and before a row is edited.</summary>
        public string RowChangedScript { get; set; } = string.Empty;
        public string RowBeforeEditScript { get; set; } = string.Empty;
        /// <summary>Saved layouts of the layer's data grid and pivot.</summary>
        public string GridLayout { get; set; } = string.Empty;
        public string PivotGridLayout { get; set; } = string.Empty;
        /// <summary>
        /// Starts as new ProtectionData(false).
        /// </summary>
        public SVUFile.ProtectionData Protection => protectionData;
        /// <summary>Size in pixels of the charts drawn for the layer's features (the current theme's).</summary>
        public int ChartWidth { get => CurrentTheme.ChartWidth; set => CurrentTheme.ChartWidth = value; }
        /// <summary>
        /// Like ChartWidth, this delegates to CurrentTheme, so changing the current theme changes
        /// the values reported.
        /// </summary>
        public int ChartHeight { get => CurrentTheme.ChartHeight; set => CurrentTheme.ChartHeight = value; }
        /// <summary>Raised after RefreshSource reloaded the layer from its source.</summary>
        public event EventHandler SourceRefreshed;

        /// <summary>The description indented by two spaces for each parent layer (for layer lists).</summary>
        public string IndentedDescription
        {
            get
            {
                int depth = 0;
                // The same climb as Depth. For example, a layer with two parent layers gets four
                // leading spaces.
                for (var set = ParentSet; set?.AssociatedLayer != null; set = set.AssociatedLayer.ParentSet)
                    depth++;
                return new string(' ', 2 * depth) + Description;
            }
        }

        /// <summary>
        /// Extents of the layer's geometries (all, or only the highlighted ones) measured from origin
        /// along the axes vx, vy, vz: each vertex becomes (d·vx, d·vy, d·vz) with d its offset from origin.
        /// </summary>
        public BoundingBox OrientedBounds(SPoint3D origin, SPoint3D vx, SPoint3D vy, SPoint3D vz, bool selectedOnly)
        {
            // Starts from Null and unions each projected vertex. Geometries without vertex
            // enumeration are skipped, so the result stays Null if none qualify. For example, with
            // origin (1,1,0), vx = (0,1,0) and vy = (1,0,0), the vertex (5,2,0) has d = (4,1,0)
            // and becomes (1,4,0). AllGeometries is copied into a list before the loop.
            var box = BoundingBox.Null;
            foreach (Geometry g in selectedOnly ? HighlightedGeometries() : new List<Geometry>(AllGeometries))
            {
                if (!(g is IVertexEnumerable ve)) continue;
                foreach (SPoint3D p in ve.Vertices)
                {
                    SPoint3D d = p - origin;
                    box = box.UnionPoint(new SPoint3D(d.Dot(vx), d.Dot(vy), d.Dot(vz)));
                }
            }
            return box;
        }

        /// <summary>
        /// Does this layer have any data features visible in the current view.
        /// </summary>
        /// <returns>true if one or more data features visible</returns>
        public bool ActuallyVisible()
        {
            // True as soon as any scene of the engine shows the layer.
            foreach (SpatialVUScene sc in engine.SceneList)
            {
                if (ActuallyVisible(sc.SceneSettings))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does this layer have any data features visible in a specified scene.
        /// </summary>
        /// <param name="scene">a scene display vector</param>
        /// <returns>true if one or more data features visible</returns>
        public bool ActuallyVisible(Scene.SceneSettings scene)
        {
            // Hidden ancestors make the layer invisible whatever the scale.
            if (!EffectiveVisibility)
            {
                return false;
            }
            // Both scale limits are inclusive: with MinimumScale 1000 and MaximumScale 50000, a
            // view scale of exactly 1000 is visible. Without a scene, the engine's first scene is
            // used, and the result is false when there is no engine or no scene.
            if (scene != null)
            {
                return ((MinimumScale <= scene.RenderProps.ViewScale) && (MaximumScale >= scene.RenderProps.ViewScale));
            }
            else
            {
                return engine != null && engine.SceneList.Count > 0 &&
                  (MinimumScale <= engine.SceneList[0].ViewScale && MaximumScale >= engine.SceneList[0].ViewScale);
            }
        }

        /// <summary>
        /// Data autoload required automatically during zoom and scroll. 
        /// </summary>
        [Category("Data")]
        [Description("Is the layer loaded automatically. If cleared data is not laoded for this layer")]
        public bool AutoLoad
        {
            get { return autoLoad; }
            set { this.SetValue(ref autoLoad, value); }
        }

        /// <summary>
        /// Zoom the display to fit this layer's data after it is loaded.
        /// </summary>
        [Category("Data")]
        [Description("Zoom display to fit this layers data after it is loaded. Should only be set for one layer in its set")]
        public bool FitOnAutoLoad
        {
            get { return fitOnAutoLoad; }
            set { this.SetValue(ref fitOnAutoLoad, value); }
        }

        /// <summary>
        /// Data Dynamic load required when Zoomed.
        /// </summary>
        [Category("Data")]
        [Description("Load dynamically depending on area of scene being viewed. This requires that the layer be loading shape files, SVU files or a SQL Database. For SQL Databases the query has to be setup appropriately")]
        public bool DynamicLoad
        {
            get { return dynamicLoad; }
            set { this.SetValue(ref dynamicLoad, value); }
        }

        /// <summary>
        /// Is data automatically refreshed each time the screen is refreshed.
        /// </summary>
        [Category("Data")]
        [Description("Load layer every time the screen is refreshed. Advanced use only")]
        public bool Volatile
        {
            get { return isVolatile; }
            set { this.SetValue(ref isVolatile, value); }
        }

        /// <summary>
        /// Test visibility over within a specific view.
        /// </summary>
        /// <param name="scene">scene display vector</param>
        /// <returns>true if visible</returns>
        public bool ActualVisibility(SpatialVUScene scene)
        {
            // The same inclusive scale test as ActuallyVisible, applied to a scene object
            // directly; scene must not be null.
            if (!EffectiveVisibility)
            {
                return false;
            }
            if (scene.ViewScale < this.MinimumScale || scene.ViewScale > this.MaximumScale)
            {
                return false;
            }
            return true;
        }

        [Browsable(false)]
        public bool EffectiveVisibility
        {
            // False if this layer or any ancestor has Visible cleared.
            get
            {
                var l = this;
                if (!l.Visible)
                {
                    return false;
                }
                while (l.ParentSet?.AssociatedLayer != null)
                {
                    l = l.ParentSet.AssociatedLayer;
                    if (!l.Visible)
                        return false;
                }
                return true;
            }
        }

        [Category("Text")]
        [Description("Is the text annotation displaye for this layer")]
        public bool TextVisible
        {
            get { return currentTheme.TextVisible; }
            set { currentTheme.TextVisible = value; }
        }

        [Category("Interaction")]
        [Description("Can vertices in this layer be snapped to if vertex snap is turned on")]
        public bool Snapable
        {
            get { return snapable; }
            set { this.SetValue(ref snapable, value); }
        }

        [Browsable(false)]
        public bool EffectiveSnapability
        {
            get
            {
                // ANDs Snapable up the ancestor chain and stops climbing once the result is false.
                var l = this;
                var r = l.Snapable;
                while (r && l.ParentSet?.AssociatedLayer != null)
                {
                    l = l.ParentSet.AssociatedLayer;
                    if (l != null)
                    {
                        r = r && l.Snapable;
                    }
                }
                return r;
            }
        }

        [Browsable(false)]
        public bool EffectiveSelectability
        {
            get
            {
                // Same climb as EffectiveSnapability, for Selectable.
                var l = this;
                var r = l.Selectable;
                while (r && l.ParentSet?.AssociatedLayer != null)
                {
                    l = l.ParentSet.AssociatedLayer;
                    if (l != null)
                    {
                        r = r && l.Selectable;
                    }
                }
                return r;
            }
        }

        [Category("Interaction")]
        [Description("Can items in this layer be hooked(Selected)")]
        public bool Selectable
        {
            get { return selectable; }
            set { this.SetValue(ref selectable, value); }
        }

        [Browsable(false)]
        public BoundingBox CurrentlyCoveredBounds
        {
            get { return currentlyCoveredBounds; }
            set
            {
                currentlyCoveredBounds = value;
            }
        }

        [Browsable(false)]
        public BoundingBox StaticBounds
        {
            get { return staticBounds; }
            set { staticBounds = value; }
        }

        /// <summary>
        /// Remove all loaded data from the layer and clear loader cacheing and error messages.
        /// </summary>
        public void ClearData()
        {
            // Assigning null stores immediately, without the data lock. The method ends with
            // FireHighlightedChanged, so it needs a non-null engine.
            this.Data = null;
            if (Loader != null)
            {
                Loader.ClearErrors();
                Loader.ClearCacheing();
            }
            CurrentlyCoveredBounds = BoundingBox.Null;
            cni();
            engine.FireHighlightedChanged();
        }

        /// <summary>
        /// Remove all loaded rows from the layer and clear loader cacheing and error messages.
        /// </summary>
        public void ClearDataRows()
        {
            // Keeps the data's structure (columns, tables, the list object) and removes only its
            // contents. Data of any other type is dropped entirely.
            if (Data is DataTable dt)
            {
                dt.Rows.Clear();
            }
            else if (Data is DataSet ds)
            {
                foreach (DataTable dtb in ds.Tables)
                {
                    dtb.Rows.Clear();
                }
            }
            else if (Data is System.Collections.IList lx)
            {
                lx.Clear();
            }
            else
            {
                Data = null;
            }
            if (Loader != null)
            {
                Loader.ClearErrors();
                Loader.ClearCacheing();
            }
            CurrentlyCoveredBounds = BoundingBox.Null;
            // Unlike ClearData, this method does not fire the engine's highlighted-changed event.
            cni();
        }

        /// <summary>
        /// Clear input data only.
        /// </summary>
        public void ClearInputData()
        {
            // Only a layer with a real loader loses its data here. A NullLayerLoader layer keeps
            // its data and is re-indexed instead, and a null loader does nothing.
            if (loader != null && !(loader is NullLayerLoader))
            {
                this.Data = null;
                if (Loader != null)
                {
                    Loader.ClearErrors();
                    Loader.ClearCacheing();
                }
                CurrentlyCoveredBounds = BoundingBox.Null;
            }
            else if (loader != null && loader is NullLayerLoader)
            {
                // regenerate index
                this.ReIndex();
            }
        }

        [Browsable(false)]
        public object DataSchema
        {
            get
            {
                // Uses the loaded data when present and otherwise asks the loader for a schema; a
                // loader exception is swallowed and leaves null. A GridZ is replaced by its
                // schema. An IRowSet becomes an empty DataTable with the same column names and
                // types. Anything else, such as a DataTable, is returned as is.
                var d = data;
                if (d == null)
                {

                    try
                    {
                        if (loader != null)
                        {
                            d = loader.LoadSchema();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                if (d is GridZ g)
                {
                    d = g.DataSchema();
                }
                else if (d is Tabular.IRowSet rs)
                {
                    var tb = new DataTable();
                    foreach (Tabular.IColumn c in rs.Table.Columns)
                    {
                        tb.Columns.Add(c.Name, c.Type);
                    }
                    return tb;
                }
                return d;
            }
        }

        /// <summary>
        /// Retries Monitor.TryEnter in slices of tout milliseconds until the lock is taken.
        /// Cancellation is checked before each attempt, after a timeout and after gaining the lock,
        /// and a cancelled call returns without running action. With tout 250 and the lock held for
        /// one second, about four attempts are made. With no loader it waits until the lock frees.
        /// </summary>
        private void ExecuteWhenLocked(object lck, Action action, int tout)
        {
            bool lt = false;
            try
            {
                while (!lt)
                {
                    if (loader?.IsCancellationPending ?? false)
                    {
                        return;
                    }
                    // With the ref-bool overload, lt tells exactly whether the lock was taken, so
                    // the finally block releases only a lock actually held, even if action throws.
                    Monitor.TryEnter(lck, tout, ref lt);
                    if (lt)
                    {
                        if (loader?.IsCancellationPending ?? false)
                        {
                            return;
                        }
                        action();
                        break;
                    }
                    else if (loader?.IsCancellationPending ?? false)
                    {
                        return;
                    }
                }
            }
            finally
            {
                if (lt)
                {
                    Monitor.Exit(lck);
                }
            }
        }

        /// <summary>
        /// Main data.
        /// </summary>
        [Browsable(false)]
        public object Data
        {
            get { return data; }
            set
            {
                // Null is stored at once, without the lock and without the resets and dimension
                // inference below.
                if (value == null)
                {
                    data = null;
                    return;
                }

                ExecuteWhenLocked(dataLock, () =>
                {
                    data = value;
                    // The table leads back to its layer (Layer.FromObject) for undo, filters and relations. A loaded table
                    // with a stored (binary) geometry column, or one the layer's column specification reads, gets its
                    // Geometry objects (ImportData); a table of plain values stays as it is.
                    if (data is DataTable table)
                    {
                        if (ColumnSpecs.GeoType != GeoColumnSpecs.GeoTypeEnum.Default || table.Columns.Cast<DataColumn>().Any(c => c.DataType == typeof(byte[])))
                            ImportData(table, false);
                        else
                            SetTableLayer(table);
                    }
                    // Values derived from the previous data are cleared together with the new
                    // assignment.
                    bounds = BoundingBox.Null;
                    sampleGeometry = null;
                    geometryCount = -1;
                    // Dimension is inferred by data type: a grid is a surface, an image allocation
                    // a point, and a list follows its first element.
                    if (data is GridZ)
                    {
                        Dimension = GeoDataDimension.Surface;
                    }
                    else if (data is ImageAllocation)
                    {
                        Dimension = GeoDataDimension.Point;
                    }
                    else if (data is System.Collections.IList)
                    {
                        var l = data as System.Collections.IList;
                        // Only the first element decides; an empty list or a null first element
                        // gives Unknown.
                        var f = l.Count > 0 ? l[0] : null;
                        if (f == null)
                        {
                            Dimension = GeoDataDimension.Unknown;
                        }
                        else if (f is Geometry dgf)
                        {
                            Dimension = dgf.Dimension;
                        }
                        else if (f is BrireLix.Spatial.Feature && (f as BrireLix.Spatial.Feature).Geometry is BrireLix.Spatial.SqlServer.Geometry dgf2)
                        {
                            Dimension = dgf2.Dimension;
                        }
                    }
                    else
                    {
                        // Other data types are probed through an int indexer by reflection;
                        // element 0 is read, and an indexer that throws, as for an empty
                        // collection of this kind, gives Unknown like an empty list.
                        var meth = data.GetType().GetMethod("get_Item", new Type[] { typeof(int) });
                        if (meth != null)
                        {
                            object ff = null;
                            try
                            {
                                ff = meth.Invoke(data, new object[] { 0 });
                            }
                            catch (System.Reflection.TargetInvocationException)
                            {
                                Dimension = GeoDataDimension.Unknown;
                            }
                            // When the indexer threw, ff stays null and Dimension stays Unknown.
                            // An element that is not a FeatureBase with a Geometry leaves
                            // Dimension as it was.
                            if (ff is BrireLix.Spatial.FeatureBase)
                            {
                                if ((ff as BrireLix.Spatial.FeatureBase).Geometry is Geometry dgf)
                                {
                                    Dimension = dgf.Dimension;
                                }
                            }
                        }
                    }
                }, 250);
            }
        }

        [Browsable(false)]
        public bool IsTopLevel => parentSet == null || parentSet.AssociatedLayer == null;

        [Browsable(false)]
        public Layer TopLevelLayer
        {
            get
            {
                // Climbs to the nearest ancestor with no parent layer; a top-level layer returns
                // itself.
                var r = this;
                while (!r.IsTopLevel)
                {
                    r = r.parentSet.AssociatedLayer;
                }
                return r;
            }
        }

        [Browsable(false)]
        public LayerSet TopLevelLayerSet
        {
            get
            {
                // The set holding the top-level ancestor; null for a detached top-level layer.
                var r = this.ParentSet;
                while (r?.AssociatedLayer != null)
                {
                    r = r.AssociatedLayer.ParentSet;
                }
                return r;
            }
        }

        public int RecordCount()
        {
            // For a DataTable the count includes rows marked Deleted, which IsDeleted tells apart.
            // Data other than a table or list, such as a DataSet or a grid, counts as 0.
            if (data is DataTable dt)
            {
                return dt.Rows.Count;
            }
            else if (data is System.Collections.IList l)
            {
                return l.Count;
            }
            return 0;
        }

        public bool IsDeleted(int recordNo)
        {
            // Always false for non-table data. For a table, recordNo must be a valid row index, or
            // the indexer throws.
            return data is DataTable dt && dt.Rows[recordNo].RowState == DataRowState.Deleted;
        }

        /// <summary>
        /// Summary data derived from the main data.
        /// </summary>
        [Browsable(false)]
        public object SummaryData
        {
            get { return summaryData; }
            set
            {
                // Unlike Data, a null value here also goes through the lock.
                ExecuteWhenLocked(dataLock, () =>
                {
                    summaryData = value;
                }, 250);
            }
        }

        /// <summary>
        /// Loader for this layers data.
        /// </summary>
        [Browsable(false)]
        public ILayerLoader Loader
        {
            get { return loader; }
            set
            {
                // null is accepted; the methods here that use the loader check it for null first.
                loader = value;
                isThemeDirty = true;
            }
        }

        /// <summary>
        /// Columns on the data entry form.
        /// </summary>
        [Category("Data")]
        [Description("Number of columns in edit form")]
        public int EditorColumns
        {
            get { return editorColumns; }
            set { this.SetValue(ref editorColumns, value); }
        }

        /// <summary>
        /// General purpose pointer to external object.
        /// </summary>
        [Browsable(false)]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Used for GUI to link from the UI tree.
        /// </summary>
        [Browsable(false)]
        public object UIItemLink
        {
            get { return uiItemLink; }
            set { uiItemLink = value; }
        }
    }
}
