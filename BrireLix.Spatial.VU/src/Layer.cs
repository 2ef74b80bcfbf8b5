/*
 * Models one map layer that owns its records (Data), a loader, a set of themes and a child
 * LayerSet. Visibility, snapability and selectability are worked out by walking up through each
 * parent set's AssociatedLayer. Every constructor runs Initialise, which builds the child set, the
 * relation and column lists and a theme set holding a single "Default" theme, so these are never
 * null afterwards. Writes to Data and SummaryData go through RunWithLock on a shared lock object,
 * retrying in 250 ms slices until the loader reports cancellation. GenerateThumbnail draws an
 * image or a small point, line, area or box symbol chosen by Dimension, and ImageItems spaces
 * repeated images along a polyline for line legends.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using BrireLix.Spatial;
using BrireLix.Spatial.VU.LayerParameters;
using BrireLix.Spatial.VU.Relations;
using BrireLix.Spatial.VU.Columns;
using BrireLix.Spatial.VU.MethodBehaviours;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU.Layers;
using System.Linq;
using BrireLix.Spatial.VU.ViewStates;
using BrireLix.Spatial.VU.Renderers;
using BrireLix.Spatial.Encodings;
using BrireLix.Spatial.Algorithms;
using BrireLix.Spatial.VU.DatabaseQueryService;
using BrireLix.Spatial.VU.LayerControl;
using BrireLix.Spatial.VU.Scene;
using SVUFile;
using System.Data.OleDb;
using BrireLix.Spatial.Vegetation;
using Acornima;
using Jint;
using Npgsql;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// A class that defines a layer of spatial data and how to draw it
	/// </summary>
	/// <remarks>
	/// Layers connect to data sources via ILayerLoader, which can come from either
	/// shape files, SQL Server, the SVU format or you own soltution
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public partial class Layer : LayerBase, IDisposable, IModifyDetectable
	{
		#region Fields
		private LayerThemeSet themeSet;
		private LayerTheme Theme;
		private LayerSet parentSet;
		private LayerSet childSet;
		/// <summary>
		/// Backs MaxDynamicRecords and starts at 20000 records.
		/// </summary>
		private int dynamicRecordLimit = 20000;
		private SceneManager Scene;
		private int index;
		private bool isSystem;
		private bool isDependent;
		private bool dynamicLoadTheme;
		private string key;
		private bool isVisible = true;
		/// <summary>
		/// Backs Display; when it is false, GenerateThumbnail draws dataImage instead of a geometry
		/// symbol.
		/// </summary>
		private bool ProcessingEnabled = true;
		private bool legendVisible = true;
		/// <summary>
		/// Backs Dimension; GenerateThumbnail draws a point for 0, a line for 1, an area for 2 and
		/// a box for 3, and uses lastThumbNail for any other value.
		/// </summary>
		private int DominantDimension;
		/// <summary>
		/// Set to null by the DataImage, EmptyLayerImage and LayerImage setters and by the Data
		/// setter, without being disposed.
		/// </summary>
		private Image thumbNail;
		/// <summary>
		/// A clone made by SetDefaultImage, so disposing thumbNail later does not affect it; it is
		/// the fallback image for an unknown Dimension.
		/// </summary>
		private Image lastThumbNail;
		private Image dataImage = ImageResources.GetDataImage();
		private Image emptyLayerImage = ImageResources.GetEmptyLayerImage();
		private Image layerImage;
		private bool autoLoadEnabled = true;
		private bool fitOnAutoLoad;
		/// <summary>
		/// Backs DynamicLoad.
		/// </summary>
		private bool ThemeLocked;
		private bool isVolatile;
		private bool isSnapable = true;
		private bool isSelectable = true;
		/// <summary>
		/// Starts as BoundingBox.Null, and ClearData, ClearDataRows and ClearInputData set it back
		/// to Null.
		/// </summary>
		[NonSerialized]
		private BoundingBox currentlyCoveredBoundsField = BoundingBox.Null;
		[NonSerialized]
		private BoundingBox staticBoundsField = BoundingBox.Null;
		private Octree<Geometry> geometryIndex;
		private object data;
		/// <summary>
		/// Every non-null write to data or summaryData goes through RunWithLock on this object;
		/// reads and null writes do not take it.
		/// </summary>
		private object dataLock = new object();
		private object summaryData;
		/// <summary>
		/// Starts as a NullLayerLoader rather than null, so Initialise can always give it a
		/// back-reference to this layer.
		/// </summary>
		private ILayerLoader Loader2 = new NullLayerLoader();
		private int editorColumnCount = 1;
		private object tag;
		private object uiItemLink;
		private string defaultKey = StringDecoder.Decode(-100295939);
		private string descriptionText = string.Empty;
		private string categoryText = string.Empty;
		private string extraText = string.Empty;
		private ParameterSet parameters = new ParameterSet();
		private ParameterSet defaultParameters = new ParameterSet();
		private BoundingBox cachedBounds;
		private Frustrum frustum;
		private DataSourceComputedValue dataSourceValue;
		private DataSourceComputedValue secondDataSourceValue;
		private List<int> dependentIndices = new List<int>();
		private EventHandler modifiedHandler;
		private bool isDirty;
		private string ColumnSpecsSummary = new GeoColumnSpecs().ToString();
		private BoundingBox Extent;
		private Geometry lastGeometry;
		private Dictionary<string, string> attributes = new Dictionary<string, string>();
		private List<Geometry> geometries = new List<Geometry>();
		/// <summary>
		/// Set to 2 when a GridZ is assigned to Data.
		/// </summary>
		private int version;
		private string SourceWkt = string.Empty;
		private AffineTransformGroup transformGroup = new AffineTransformGroup();
		private CoordinateTransformation OutputTransformation;
		private CoordinateTransformation inverseProjection;
		private bool pendingReindex;
		private bool pendingRedraw;
		private bool pendingReload;
		private bool isModified;
		private AttachedProperty<BrireLix.Spatial.VU.Scene.SceneSettings, IList<Geometry>> sceneAttachment = new AttachedProperty<BrireLix.Spatial.VU.Scene.SceneSettings, IList<Geometry>>();
		private bool pendingSave;
		private EventHandler dataChangedHandler;
		private bool isSelected;
		private bool isLoadedFlag;
		private bool isInitialised;
		private bool isEnabled = true;
		private bool isRendered = true;
		private bool isPickable = true;
		private bool isUpdating;
		private string nameText = string.Empty;
		private string sourcePath = string.Empty;
		private string queryText = string.Empty;
		private string filterText = string.Empty;
		private Jint.Engine scriptEngine;
		private BrireLix.Spatial.VU.Relations.RelationList relationList;
		private BrireLix.Spatial.VU.Columns.ColumnPropertiesList columnPropertiesList;
		private BrireLix.Spatial.VU.Layers.CalculatedColumnList calculatedColumns = new BrireLix.Spatial.VU.Layers.CalculatedColumnList();
		private PropertyBag propertyStore = new PropertyBag();
		private SVUFile.ProtectionData protection = new SVUFile.ProtectionData(false);
		private ViewStateList viewStates = new ViewStateList();
		private GridZ gridIndex;
		/// <summary>
		/// Built once in the static constructor and keyed through CaseInsensitiveComparer, mapping
		/// type names to double, float, string, int and long.
		/// </summary>
		private static Dictionary<string, Type> typeByName;
		#endregion Fields

		#region Constructor
		/// <summary>
		/// Runs once, before the first Layer is created or any static member is used.
		/// </summary>
		static Layer()
		{
			typeByName = new Dictionary<string, Type>(new CaseInsensitiveComparer())
			{
				[StringDecoder.Decode(-100295904)] = typeof(double),
				[StringDecoder.Decode(-100295979)] = typeof(float),
				[StringDecoder.Decode(-100295974)] = typeof(string),
				[StringDecoder.Decode(-100295985)] = typeof(int),
				[StringDecoder.Decode(-100298856)] = typeof(long)
			};
		}

		/// <summary>
		/// Leaves key and parentSet null, so the layer belongs to no set until one adds it.
		/// </summary>
		public Layer(SceneManager engine)
		{
			Scene = engine;
            Initialise();
		}

        /// <summary>
        /// Initialise runs first so the child set and themes exist before the parent set sees the
        /// layer; the key is assigned before Add so the set receives the layer with its key already
        /// in place. With a null parentSet the layer stays standalone.
        /// </summary>
        public Layer(SceneManager engine, string key, LayerSet parentSet, bool fireEvents)
        {
            Scene = engine;
            Initialise();
            this.parentSet = parentSet;
            this.key = key;
            if (this.parentSet is object)
            {
                this.parentSet.Add(this, suppressModify: false, fireEvents);
            }
        }
        /// <summary>
        /// Recurses through each parent set's associated layer and joins keys with dots, outermost
        /// first. For example, a layer "roads" in the child set of a top-level layer "transport"
        /// returns "transport.roads".
        /// </summary>
        public string FullKey()
        {
            if (ParentSet != null && ParentSet.AssociatedLayer != null)
            {
                return ParentSet.AssociatedLayer.FullKey() + "." + Key;
            }
            return Key;
        }
        #endregion

        /// <summary>
        /// Replacing the set does not change CurrentTheme, so the current theme may not be a member
        /// of the new set.
        /// </summary>
        [Browsable(false)]
        public LayerThemeSet Themes
		{
			get { return themeSet; }
			set { themeSet=value; }
		}
		[Browsable(false)]
		public LayerTheme CurrentTheme
		{
			get { return Theme; }
			// Only a different instance marks the layer modified; assigning the same theme again
			// changes nothing.
			set { if (!ReferenceEquals(Theme,value)) { Theme=value; isModified=true; } }
		}
        [Browsable(false)]
		public LayerSet ParentSet { get { return parentSet; } }

		/// <summary>
		/// Only reassigns the field; it neither adds the layer to the new set nor removes it from
		/// the old one.
		/// </summary>
		internal void SetParentSet(LayerSet set)
		{
			parentSet=set;
		}

		[Browsable(false)]
		public Layer Parent => parentSet?.AssociatedLayer;

		[Browsable(false)]
		public string ParentKey => Parent?.Key;

		[Browsable(false)]
		public LayerSet Children => childSet;

		[Category("Performance")]
		[Description("Maximum number of records loaded for this layer when loading in dynamic mode")]
        public int MaxDynamicRecords
        {
            get { return dynamicRecordLimit; }
            set { SetValue(ref dynamicRecordLimit, value); }
        }

        /// <summary>
        /// Engine this layer is managed by
        /// </summary>
        [Browsable(false)]
		public SceneManager Engine { get { return Scene; } }

		/// <summary>
		/// Passes the engine on to the child set, so the whole subtree ends up sharing the same
		/// SceneManager.
		/// </summary>
		internal void AttachEngine(SceneManager engine)
		{
			Scene=engine;
			Children.AttachEngine(engine);
		}

		/// <summary>
		/// Index of the layer within the Set - cannot be assigned directly
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get { return index; }
		}

		/// <summary>
		/// Internal so that the owning set controls the value; Index has no public setter.
		/// </summary>
		internal void SetIndex(int value)
		{
			index=value;
		}

        [Browsable(false)]
        public bool IsSystem
        {
            get { return isSystem; }
			set { SetValue(ref isSystem, value); }
        }

        [Browsable(false)]
        public bool IsDependent
        {
			get { return isDependent; }
			set { SetValue(ref isDependent, value); }
        }

        /// <summary>
        /// Counts ancestor layers: a top-level layer returns 0, and a child of a top-level layer
        /// returns 1. The walk stops at the first parent set with no associated layer.
        /// </summary>
        public int Depth()
		{
			int count=0;
			var l=this;
			while (l.ParentSet!=null)
			{
				l=l.ParentSet.AssociatedLayer;
				if (l==null)
					break;
				count++;
			}
			return count;
		}

		/// <summary>
		/// Get a list of all children of a layer. This includes the parent, 
		/// but not child layes below this
		/// </summary>
		[Browsable(false)]
		public IEnumerable<Layer> Ascendents
		{
			// Lazily yields this layer first and then each ancestor up to the top level, nearest
			// first.
			get
			{
				var cur=this;
				while (cur!=null)
				{
					yield return cur;
					cur=cur.ParentSet?.AssociatedLayer;
				}
			}
		}
        #region Layer
        /// <summary>
        /// Relies on Scene already being set, because the child set is created with it; both
        /// constructors assign Scene before calling this method.
        /// </summary>
        private void Initialise()
        {
            childSet = new LayerSet(Scene, this);

            relationList = new RelationList(this);
            columnPropertiesList = new ColumnPropertiesList(this);
            if (Loader2 is object)
            {
                Loader2.Layer = this;
            }

            // The "Default" theme is both the current theme and the only member of the new theme
            // set.
            themeSet = new LayerThemeSet(this);
            Theme = new LayerTheme(this, "Default", themeSet);
            themeSet.Add(Theme);

            SetDefaultParameters();
        }

        /// <summary>
        /// Load all themed data from the database at once, rather than doing it
        /// one record at a time (slow)
        /// </summary>
        public bool DynamicLoadTheme { get { return dynamicLoadTheme; } set { SetValue<bool>(ref dynamicLoadTheme, value); } }

        #endregion Layer

        #region Presentation

        /// <summary>
        /// Key which uniquely identifies a Layer
        /// </summary>
        [Category("Layer")]
        [Description("Internal key of this layer")]
        public string Key
		{
			get
			{
				return key;
			}
			// The duplicate check runs before Rename, so a rejected key leaves both the set and
			// the field unchanged.
			set
			{
				//	Can't set key to one that already exists
				if (parentSet!=null && value!=key && parentSet.ContainsKey(value))
					throw new SpatialVUException("Cannot change key to existing one");
				if (parentSet!=null)
					parentSet.Rename(key, value);
				key=value;
				isModified=true;
			}
		}

		/// <summary>
		/// Is the layer displayed?
		/// </summary>
		[Category("Display")]
		[Description("Layer visibility")]
		public bool Visible { get { return isVisible; } set { isVisible=value; } }

        /// <summary>
        /// Is the layer just a data layer or also a display layer
        /// </summary>
        [Category("Display")]
        [Description("Is this a display layer, or just a data layer")]
        public bool Display { get { return ProcessingEnabled; } set { SetValue(ref ProcessingEnabled, value); } }

        /// <summary>
        /// Is the layer displayed in the legend
        /// </summary>
        public bool ShowInLegend { get { return legendVisible; } set { SetValue(ref legendVisible, value); } }

        /// <summary>
        /// What kind of geometry are the items in teh layer
        /// </summary>
        [Category("Display")]
		[Description("Most representative dimension of elements in layer")]
		public int Dimension { get { return DominantDimension; } set { DominantDimension=value; } }

		/// <summary>
		/// Layer thumbnail displayed in layer list
		/// </summary>
		[Category("Display")]
		[Description("Thumbnail displayed in layer list")]
		public Image ThumbNail
		{
			get { return thumbNail; }
			set { thumbNail=value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Image LastThumbNail => lastThumbNail;

        /// <summary>
        /// Mixes the two colours channel by channel with the given weights, truncating each result.
        /// For example, opaque red at 0.25 and opaque blue at 0.75 give A=255, R=63, G=0, B=191.
        /// Weights that push a channel above 255 make Color.FromArgb throw ArgumentException.
        /// </summary>
        private Color BlendColours(Color c1, double v1, Color c2, double v2)
        {
            return Color.FromArgb((int)(v1 * c1.A + v2 * c2.A), (int)(v1 * c1.R + v2 * c2.R), (int)(v1 * c1.G + v2 * c2.G), (int)(v1 * c1.B + v2 * c2.B));
        }

		/// <summary>
		/// Sets a default layer image of a plus symbol of width and height input
		/// </summary>
		public void SetDefaultImage(int width, int height)
		{
            // The symbol is drawn through GenerateThumbnail before thumbNail is replaced, so the
            // drawing sees the layer's current settings.
            Bitmap b = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(b))
            {
	            GenerateThumbnail(0, 0, width, height, g);
            }
            thumbNail?.Dispose();
			thumbNail = b;
			// A separate clone is kept, so the default branch of GenerateThumbnail can still
			// redraw it if thumbNail is disposed.
			lastThumbNail?.Dispose();
			lastThumbNail = b.Clone() as Image;
		}

		public static void SetPenStyle(Pen pen, LinePattern lp, float dash, float space)
		{
			// lp1 to lp4 choose a dash style; lpEmpty, lpNone and any other value leave the pen's
			// style as it is.
			switch (lp)
			{
				case LinePattern.lp1:
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
					break;
				case LinePattern.lp2:
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					break;
				case LinePattern.lp3:
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
					break;
				case LinePattern.lp4:
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					break;
				case LinePattern.lpEmpty:
					break;
                default:
                    break;
            }
			// Every pattern except lpNone and lpEmpty, including values no case matches, gets a
			// two-element dash/space pattern.
			if (lp!=LinePattern.lpNone && lp!=LinePattern.lpEmpty)
				pen.DashPattern = new float[]{dash, space};
		}

		[Category("Display")]
		public Image DataImage
		{
			get { return dataImage; }
			// Clearing thumbNail drops the cached thumbnail rather than disposing it.
			set { dataImage=value; isModified=true; thumbNail=null; }
		}

		public Image EmptyLayerImage
		{
			get { return emptyLayerImage; }
            set { emptyLayerImage=value; isModified=true; thumbNail=null; }
		}


		public Image LayerImage
		{
			get { return layerImage; }
			set { layerImage=value; isModified=true; thumbNail=null; }
		}

		/// <summary>
		/// Fits the image inside the box without changing its aspect ratio and centres it. For
		/// example, a 100x50 image in a 32x32 box gives s=0.32, so it is drawn 32x16 with 8 pixels
		/// above and below.
		/// </summary>
		private void DrawScaledImage(Image n, int left, int top, int width, int height, Graphics g)
		{
			var s=Math.Min((double)width/(double)n.Width, (double)height/(double)n.Height);
			int w=(int)(n.Width*s), h=(int)(n.Height*s);
			left=left+(width-w)/2;
			top=top+(height-h)/2;
			g.DrawImage(n, new Rectangle(left, top, w, h));	
		}


        /// <summary>
        /// Generate a thumbnail of specified width and height that represents the 
        /// settings of this layer
        /// </summary>
        public Bitmap GenerateThumbnail(int width, int height)
		{
			// The caller owns and must dispose the returned bitmap; unlike SetDefaultImage,
			// nothing is stored on the layer.
			Bitmap b=new Bitmap(width, height);
            using (var g = Graphics.FromImage(b))
            {
	            GenerateThumbnail(0, 0, width, height, g);
            }
			return b;
		}

		/// <summary>
		/// Show thumbnail for a layer using the settings of this layer
		/// </summary>
		public void GenerateThumbnail(int left, int top, int width, int height, Graphics g)
		{
			// The order of precedence is LayerImage first, then the empty image, then dataImage
			// when the layer is not a display layer, and finally a symbol chosen by Dimension.
			if (layerImage!=null)
			{
				DrawScaledImage(layerImage, left, top, width, height, g);
				return;
			}

			// The layer counts as empty only while its loader is a NullLayerLoader and no data has
			// been assigned.
			if (emptyLayerImage!=null &&
				Loader2 is NullLayerLoader && data==null)
			{
				DrawScaledImage(emptyLayerImage, left, top, width, height, g);
				return;
			}

            if (!Display)
            {
                DrawScaledImage(dataImage, left, top, width, height, g);
                return;
            }

            switch (DominantDimension)
			{
				case 0:		//	Its a point
					// A non-empty default image is stretched into the box with a one-pixel inset
					// on each side.
					if (DefaultImage!=null && (!DefaultImage.IsEmpty))
					{
						g.DrawImage(DefaultImage.Image, new Rectangle(left+1, top+1, width-2, height-2));
					}
					else
					{
                        // j is the outer diameter, capped at one less than the box's smaller side,
                        // and i is the inner diameter. For example, LineWidth 6 and BorderWidth 2
                        // in a 16x16 box give j=10 and i=6, so the border disc sits at offset 3
                        // and the fill disc at offset 5.
                        int j = (int)LineWidth + (int)(2 * BorderWidth);
                        j = Math.Min(j, Math.Min(width, height)-1);
                        int bw = (int)BorderWidth;
                        int i = j - 2 * bw;
                        if (bw>0)
	                        using (var bb0 = new SolidBrush(BorderColor))
	                            g.FillEllipse(bb0, new Rectangle(left+(width-j)/2, top+(height-j)/2, j, j));
                        using (var fb0 = new SolidBrush(DefaultColour.Color()))
                            g.FillEllipse(fb0, new Rectangle(left+(width-i)/2, top+(height-i)/2, i, i));
                    }
					break;
				case 1:		//	Line
					// Three points that run from bottom-left, through a third of the way across,
					// to top-right.
					var pt=new Point[] {
						new Point(left+1, top+height-1),
						new Point(left+width/3, top+height/3),
						new Point(left+width-1, top+1)};
					if (BorderWidth>0.0)
					{
						// The border pen is wider by twice BorderWidth and is drawn first, so the
						// main stroke covers its middle and leaves a border on each side.
						using (var bp=new Pen(BorderColor, ((float)BorderWidth)*2f+(float)LineWidth))
						{
							SetPenStyle(bp, BorderPattern, BorderDashLength, BorderDashSpaceLength);
							g.DrawLines(bp, pt);
						}
					}
					using (Pen p=new Pen(DefaultColour.Color(), (float)LineWidth))
						g.DrawLines(p, pt);

					// Repeated copies of the default image are placed along the same three-point
					// line, each one turned by its own direction vectors.
					if (ImageGap>0.0 && (!DefaultImage.IsEmpty))
					{
						var i=DefaultImage;
                        var pp=new PointF[3];

						foreach (var li in ImageItems(pt, i, new Rectangle(left, top, width, height), g.DpiX, 1))
                        {
                            // Converts the image size from the image's own resolution to the
                            // device DPI, then turns it into a placement offset: it is halved when
                            // centred, zeroed for left or bottom placement, and kept whole
                            // otherwise.
                            var w=(float)(li.Image.Image.Width*g.DpiX/li.Image.Image.HorizontalResolution);
                            var h=(float)(li.Image.Image.Height*g.DpiY/li.Image.Image.VerticalResolution);
							switch (li.Layer.HorizontalPlacement)
							{
								case HorizontalPlacement.hpCenter:
									w/=2f;
									break;
								case HorizontalPlacement.hpLeft:
									w=0f;
									break;
							}
							switch (li.Layer.VerticalPlacement)
							{
								case VerticalPlacement.vpCenter:
									h/=2f;
									break;
								case VerticalPlacement.vpBottom:
									h=0f;
									break;
							}
							li.Shift(-w, -h);
                            var target=new RectangleF(li.Position.X, li.Position.Y, i.Image.Width, i.Image.Height);
                            // Items whose Vx or Vy is empty are not drawn.
                            if (!li.Vx.IsEmpty && !li.Vy.IsEmpty)
                            {
								pp[0]=new PointF(li.Position.X, li.Position.Y);
								pp[1]=new PointF(li.Position.X+li.Vx.X*i.Image.Width, 
                                    li.Position.Y+li.Vx.Y*i.Image.Width);
								pp[2]=new PointF(li.Position.X+li.Vy.X*i.Image.Height, 
                                    li.Position.Y+li.Vy.Y*i.Image.Height);
                                try
                                {
                                    // The Matrix maps the image rectangle onto the parallelogram
                                    // pp and is combined with the current transform; the saved
                                    // transform is restored after drawing.
                                    using (var m = new System.Drawing.Drawing2D.Matrix(target, pp))
                                    {
                                    	var gm=g.Transform;
										m.Multiply(gm, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		                                g.Transform = m;
                                    	g.DrawImageUnscaled(i.Image, (int)li.Position.X, (int)li.Position.Y);
		                                g.ResetTransform();
        			                    g.Transform=gm;
        			                    gm.Dispose();
                                     }
                                }
                                catch {}
                              }
                        }
					}
					break;
				case 2:		//	Polygon
					// The last point repeats the first, so DrawLines outlines the whole shape.
					var pp1=new Point[] { 
						new Point(left+1, top+1),
						new Point(left+width/3, top+height-2),
						new Point(left+width-1, top+height-1),
						new Point(left+width-1, top+3),
						new Point(left+1, top+1)};
					// With UseImageAsFill set and a default image present, the area is tiled with
					// the image instead of a solid colour.
					if (UseImageAsFill && !DefaultImage.IsEmpty)
					{
						using (var tb2=new TextureBrush(DefaultImage.Image))
							g.FillPolygon(tb2, pp1);
					}
					else
					{
						using (var sb2=new SolidBrush(DefaultColour.Color()))
							g.FillPolygon(sb2, pp1);
					}
					if (BorderWidth>0.0)
					{
						using (var bp=new Pen(BorderColor, (float)BorderWidth))
							g.DrawLines(bp, pp1);
					}
					break;
				case 3:		//	Volume
                    // Three faces (front, right side and top) form a box in an oblique view; all
                    // are filled in the default colour and edged in dark grey.
                    using (var vb=new SolidBrush(DefaultColour.Color()))
                    using (var vp=new Pen(Color.DarkGray))
                    {
                    var pp2=new PointF[] {
						new PointF(left+width/10f, top+height*7/8f),
						new PointF(left+width*7/10f, top+height*7/8f),
						new PointF(left+width*7/10f, top+height*3/8f),
						new PointF(left+width/10f, top+height*3/8f),
						new PointF(left+width/10f, top+height*7/8f)};
					g.FillPolygon(vb, pp2);
					g.DrawLines(vp, pp2);
					pp2=new PointF[] {
						new PointF(left+width*7/10f, top+height*7/8f),
						new PointF(left+width*9/10f, top+height*5/8f),
						new PointF(left+width*9/10f, top+height/8f),
						new PointF(left+width*7/10f, top+height*3/8f),
						new PointF(left+width*7/10f, top+height*7/8f)};
					g.FillPolygon(vb, pp2);
					g.DrawLines(vp, pp2);
					pp2=new PointF[] {
						new PointF(left+width*7/10f, top+height*3/8f),
						new PointF(left+width*9/10f, top+height/8f),
						new PointF(left+width*3/10f, top+height/8f),
						new PointF(left+width/10f, top+height*3/8f),
						new PointF(left+width*7/10f, top+height*3/8f)};
					g.FillPolygon(vb, pp2);
					g.DrawLines(vp, pp2);
                    }
					break;
				default:
					// For an unknown Dimension, the last default image is reused if there is one;
					// otherwise nothing is drawn.
					if (lastThumbNail!=null)
					{
						DrawScaledImage(lastThumbNail, left, top, width, height, g);
					}
					break;
			}
		}

		/// <summary>
		/// Convert points to centimetres
		/// </summary>
		private double ToCentimetres(double l, double dpi)
		{
			// Worked example: l=254 at 96 dpi gives 254/10/2.54*96 = 960.
			return l/10d/2.54*dpi;
		}

		internal IEnumerable<ImageItem> ImageItems(Point[] pa, ImageWrapper di, Rectangle rect, double dpi, float sf)
		{
			// gap starts at the image width and is the spacing still to be walked before the next
			// item is placed.
			double gap=di.Image.Width;
			var i=0;
			Point[] pa1=new Point[2];
			// vx and vy hold the last direction angle in degrees; they start at 1 and 0, so the
			// first segment always computes fresh direction vectors.
			double vx=1, vy=0;

			double CALCULATE_DISTANCE(Point pt1, Point pt2)
			{
                // Euclidean pixel distance divided by the image's HorizontalResolution; for
                // example, (0,0) to (30,40) at 96 gives 50/96, about 0.52.
                var d = Math.Sqrt((double)(pt2.X - pt1.X) * (pt2.X - pt1.X) + (pt2.Y - pt1.Y) * (pt2.Y - pt1.Y)) / di.Image.HorizontalResolution;
                return d;
			}

			// Steps d multiplied by the image's HorizontalResolution from pt1 along the direction
			// (dx, dy), truncating to whole pixels; pt2 is not used. For example, dx=3, dy=4, d=1
			// at 96 gives pt1 plus (57,76).
			Point GET_POINT_ON_LINE(double dx, double dy, double d, Point pt1, Point pt2)
			{
                var dist = d * di.Image.HorizontalResolution;
                var ang = Math.Atan2(dy, dx);
				return new Point((int)(dist * Math.Cos(ang) + pt1.X), 
                    (int)(dist * Math.Sin(ang) + pt1.Y));
			}

            // fx starts at 0 and is not changed here, so each pass starts with case 0, which
            // places an item on the first vertex.
            int fx = 0;
            // Image width and height divided by dpi times def.CENTIMETRES_PER_INCH; half of each
            // is subtracted when an item is shifted.
            var l1 = di.Image.Width/(dpi*def.CENTIMETRES_PER_INCH);
            var l2 = di.Image.Height/(dpi*def.CENTIMETRES_PER_INCH);

            ImageItem ii;
            do
			{
				//	Do first image
				ii = null;
				i = 0;
				// An empty point array ends the iteration without producing any items.
				if (pa.Length == 0)
					break;
				var p1 = pa[0];

				switch (fx)
				{
					case 0:
						ii = new ImageItem(di, pa[0], new PointF(), new PointF(), this);
						break;
					case 1:
						if (CALCULATE_DISTANCE(pa[0], pa[pa.Length - 1]) >= gap)
						{
							pa1[0] = new Point((pa[1].X + pa[0].X) / 2, (pa[1].Y + pa[0].Y) / 2);
							pa1[1] = new Point((pa[pa.Length - 1].X + pa[pa.Length - 2].X) / 2, (pa[pa.Length - 1].Y + pa[pa.Length - 2].Y) / 2);
							ii = new ImageItem(di, pa1[0], new PointF(), new PointF(), this);
						}
						break;
					default:
						if (CALCULATE_DISTANCE(pa[0], pa[pa.Length - 1]) >= gap)
						{
							pa1[0] = new Point((pa[1].X + pa[0].X) / 2, (pa[1].Y + pa[0].Y) * fx / 2);
							pa1[1] = new Point((pa[pa.Length - 1].X + pa[pa.Length - 2].X) * fx / 2, (pa[pa.Length - 1].Y + pa[pa.Length - 2].Y) / 2);
							ii = new ImageItem(di, pa1[0], new PointF(), new PointF(), this);
						}
						break;
				}
				if (ii == null)
					yield break;
				yield return ii;
				var dx = pa[1].X - p1.X;
				var dy = pa[1].Y - p1.Y;
				var d = CALCULATE_DISTANCE(p1, pa[1]);
                double X = 0, Y;
				// When the first segment is longer than one gap, an extra item is placed half a
				// gap along it.
				if (d > gap) //	First point falls on large gaps midpoint
				{
					p1 = GET_POINT_ON_LINE(dx, dy, gap * 0.5, p1, pa[1]);
					ii = new ImageItem(di, p1, new PointF(), new PointF(), this);
					ii.Shift((float)ToCentimetres(ii.Position.X, dpi) - l1 / 2f, (float)ToCentimetres(ii.Position.Y, dpi) - l2 / 2f);
                    var v = Math.Atan2(dy, dx) * 180 / Math.PI;
					// Direction vectors are rebuilt only when the segment angle differs from the
					// last one, so items along the same segment can be left with empty Vx and Vy.
					if (v != vx || Math.Abs(v - vy) > 3)
					{
                        vx = v;
						vy = Math.Atan2(dy, dx) * 180 / Math.PI;
						var ly1 = (float)((dy > 0) ? -1 * ToCentimetres(ii.Image.Image.Height, dpi) : ToCentimetres(ii.Image.Image.Height, dpi));
						var ly2 = (float)((dy > 0) ? 1 * ToCentimetres(ii.Image.Image.Height, dpi) : -1 * ToCentimetres(ii.Image.Image.Height, dpi));
						X = -(float)(Math.Cos(vx * Math.PI / 180) * ly1 *
                            Math.Sin(vy * Math.PI / 180) * ly2);
						Y = (float)(-Math.Sin(vx * Math.PI / 180) * ly1 *
                            Math.Cos(vy * Math.PI / 180) * ly2);
						ii.Vx = new PointF((float)(Math.Cos(vx * Math.PI / 180)), (float)Math.Sin(vx * Math.PI / 180));
						ii.Vy = new PointF((float)Math.Sin(vy * Math.PI / 180), (float)(Math.Cos(vy * Math.PI / 180)));
					}
				}
				// Walks the polyline while the end is still at least one gap away and there is a
				// next vertex. When the rest of a segment is shorter than the gap, it moves to the
				// next vertex and reduces the gap by the length it used up.
				while (CALCULATE_DISTANCE(p1, pa[pa.Length - 1]) >= gap && i + 1 < pa.Length)
				{
					var gf = 0.0;
					var par = CALCULATE_DISTANCE(p1, pa[i + 1]);
					if (par <= gap)
					{
						dx = pa[i + 1].X - pa[i].X;
						dy = pa[i + 1].Y - pa[i].Y;
						d = CALCULATE_DISTANCE(p1, pa[i + 1]);
						p1 = pa[i + 1];
						gap -= par;
						i++;
					}
					dx = pa[i + 1].X - pa[i].X;
					dy = pa[i + 1].Y - pa[i].Y;
					p1=GET_POINT_ON_LINE(dx, dy, gap, p1, pa[i + 1]);
					pa1[0]=p1;
					d=CALCULATE_DISTANCE(p1, pa[i + 1]);
					if (d < gap)
					{
						gap -= d;
						p1 = pa[i + 1];
						i++;
					}
					// Stops before a placement would read past the last vertex.
					if (i >= pa.Length)
						break;
					gf=gap;
					ii = new ImageItem(di, p1, new PointF(), new PointF(), this);
					ii.Shift((float)ToCentimetres(ii.Position.X, dpi) - l1 / 2f, (float)ToCentimetres(ii.Position.Y, dpi) - l2 / 2f);
                    var v = Math.Atan2(dy, dx) * 180.0 / Math.PI;
					if (v != vx || Math.Abs(v - vy) > 3)
					{
						vx = v;
						vy = Math.Atan2(dy, dx) * 180 / Math.PI;
                        var ly1 = (float)((dy > 0) ? -1 * ToCentimetres(ii.Image.Image.Height, dpi) : ToCentimetres(ii.Image.Image.Height, dpi));
						var ly2 = (float)((dy > 0) ? 1 * ToCentimetres(ii.Image.Image.Height, dpi) : -1 * ToCentimetres(ii.Image.Image.Height, dpi));

                        X = -(float)(Math.Cos(vx * Math.PI / 180) * ly1 *
                            Math.Sin(vy * Math.PI / 180) * ly2);
						Y = (float)(-Math.Sin(vx * Math.PI / 180) * ly1 *
                            Math.Cos(vy * Math.PI / 180) * ly2);
						ii.Vx = new PointF((float)(Math.Cos(vx * Math.PI / 180)), (float)Math.Sin(vx * Math.PI / 180));
						ii.Vy = new PointF((float)Math.Sin(vy * Math.PI / 180), (float)(Math.Cos(vy * Math.PI / 180)));
                    }

                    yield return ii;
					gap = gf;
				}
				// After the pass the image is replaced by ImageForPoints(sf) and the half-size
				// offsets are recomputed; the walk runs once.
				di = new ImageWrapper(this.ImageForPoints(sf));
				l1 = di.Image.Width / (dpi * def.CENTIMETRES_PER_INCH);
				l2 = di.Image.Height / (dpi * def.CENTIMETRES_PER_INCH);
			} while (false);
		}
		#endregion Presentation

		#region Layer State

        /// <summary>
        /// Test if the layer is visible in the current view - so at right
        /// scales etc
        /// </summary>
        public bool ActuallyVisible()
		{
			// True as soon as any scene in the engine's list passes the check; an empty list
			// returns false.
			foreach (var sc in Scene.SceneList)
			{
				if (ActuallyVisible(sc.SceneSettings))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Scale limits are inclusive: with MinimumScale 1000 and MaximumScale 50000, a ViewScale
		/// of 50000 is visible and 50001 is not. A null scene falls back to the first scene in
		/// SceneList, and the result is false when there is none.
		/// </summary>
		public bool ActuallyVisible(BrireLix.Spatial.VU.Scene.SceneSettings scene)
        {
			if (!EffectiveVisibility) return false;
			if (scene != null)
			{
				return MinimumScale <= scene.RenderProps.ViewScale && MaximumScale >= scene.RenderProps.ViewScale;
			}
            else
            {
				return Scene!=null && Scene.SceneList.Count>0 && MinimumScale<=Scene.SceneList[0].ViewScale && MaximumScale>=Scene.SceneList[0].ViewScale;
            }
        }

		/// <summary>
		/// Is this layer automatically loaded at program startup
		/// </summary>
		[Category("Data")]
		[Description("Is the layer loaded automatically. If cleared data is not laoded for this layer")]
		public bool AutoLoad { get { return autoLoadEnabled; } set { SetValue(ref autoLoadEnabled, value); } }

		/// <summary>
		/// Zoom to fit to the layer when its first loaded
		/// </summary>
		[Category("Data")]
		[Description("Zoom display to fit this layers data after it is loaded. Should only be set for one layer in its set")]
		public bool FitOnAutoLoad { get { return fitOnAutoLoad; } set { SetValue(ref fitOnAutoLoad, value); } }

		/// <summary>
		/// Should the layer be loaded dynamically (only the items visible in the 
		/// current scene are loaded)
		/// </summary>
		[Category("Data")]
		[Description("Load dynamically depending on area of scene being viewed. This requires that the layer be loading shape files, SVU files or a SQL Database. For SQL Databases the query has to be setup appropriately")]
		public bool DynamicLoad { get { return ThemeLocked; } set { SetValue(ref ThemeLocked, value); } }

		/// <summary>
		/// Is the layer always redisplayed, even for quick paints
		/// </summary>
		[Category("Data")]
		[Description("Load layer every time the screen is refreshed. Advanced use only")]
		public bool Volatile { get { return isVolatile; } set { SetValue(ref isVolatile, value); } }

		/// <summary>
		/// Is the layer visible (taking into account scale)
		/// </summary>
		public bool ActualVisibility(SpatialVUScene scene)
		{
			// Uses the same inclusive scale bounds as ActuallyVisible, read from the given
			// SpatialVUScene, which must not be null.
			if (!EffectiveVisibility) return false;
			if (scene.ViewScale<MinimumScale || scene.ViewScale>MaximumScale) return false;
			return true;
		}

		[Browsable(false)]
        public bool EffectiveVisibility
        {
			// The layer is hidden if it or any ancestor is hidden; the walk stops at the first
			// hidden layer.
			get
			{
				//	We are visible if all the parents are
				Layer l = this;
				if (!l.Visible)
					return false;
				while (l.ParentSet?.AssociatedLayer!=null)
				{
					l=l.ParentSet.AssociatedLayer;
					if (!l.Visible)
						return false;
				}
				return true;
			}
        }

		#endregion Layer State

		#region User Intereactions

		/// <summary>
		/// Should text be displayed with items of the layer(If a text layer)
		/// </summary>
		[Category("Text")]
		[Description("Is the text annotation displaye for this layer")]
		public bool TextVisible { get { return Theme.TextVisible; } set { Theme.TextVisible = value; } }

		/// <summary>
		/// Is the layer snappable in Editing mode - so vertices in this layer for instance
		/// are 'snapped' to
		/// </summary>
		[Category("Interaction")]
		[Description("Can vertices in this layer be snapped to if vertex snap is turned on")]
		public bool Snapable { get { return isSnapable; } set { SetValue(ref isSnapable, value); } }

		[Browsable(false)]
		public bool EffectiveSnapability
		{
			// Combines Snapable over the layer and all its ancestors with a logical AND, stopping
			// early at the first false.
			get
			{
				var l=this;
                var b = l.Snapable;
                while (b && l.ParentSet!=null && l.ParentSet.AssociatedLayer!=null)
				{
					l=l.ParentSet.AssociatedLayer;
					if (l!=null)
						b=b && l.Snapable;
				}
				return b;
			}
		}

		[Browsable(false)]
        public bool EffectiveSelectability
        {
            // Combines Selectable over the layer and all its ancestors with a logical AND,
            // stopping early at the first false.
            get
            {
                var l = this;
                var b = l.Selectable;
                while (b && l.ParentSet!=null && l.ParentSet.AssociatedLayer!=null)
                {
                    l=l.ParentSet.AssociatedLayer;
                    if (l!=null)
                        b=b && l.Selectable;
                }
                return b;
            }
        }

		/// <summary>
		/// Can items in the layer be selected
		/// </summary>
		[Category("Interaction")]
		[Description("Can items in this layer be hooked(Selected)")]
		public bool Selectable { get { return isSelectable; } set { SetValue(ref isSelectable, value); } }

		#endregion User Intereactions
		#region Data
		[Browsable(false)]
        public BoundingBox CurrentlyCoveredBounds { get { return currentlyCoveredBoundsField; } set { currentlyCoveredBoundsField=value; } }

		[Browsable(false)]
        public BoundingBox StaticBounds { get { return staticBoundsField; } set { staticBoundsField=value; } }

		/// <summary>
		/// Clear all the object in the layer
		/// </summary>
		public void ClearData()
		{
			// Assigning null takes the Data setter's branch that skips the lock and leaves
			// isModified and the thumbnail alone.
			Data=null;
			if (Loader!=null)
			{
				Loader.ClearErrors();
				Loader.ClearCacheing();
			}
			CurrentlyCoveredBounds=BoundingBox.Null;
			ResetComputations();
			// Requires Scene to be set, since highlight listeners are notified on it directly.
			Scene.FireHighlightedChanged();
		}

        /// <summary>
        /// Clear out all the records in the layer
        /// </summary>
        public void ClearDataRows()
        {
            // Keeps the table, data set or list, so its schema survives, and removes only the
            // rows; data of any other type is dropped entirely. Unlike ClearData, this raises no
            // highlight change.
            if (Data is DataTable t)
                t.Rows.Clear();
            else if (Data is DataSet s)
            {
                foreach (DataTable table in s.Tables)
                    table.Rows.Clear();
            }
            else if (Data is System.Collections.IList l)
                l.Clear();
            else
                Data = null;
            if (Loader is object)
            {
                Loader.ClearErrors();
                Loader.ClearCacheing();
            }
            CurrentlyCoveredBounds = BoundingBox.Null;
            ResetComputations();
        }

		/// <summary>
		/// Clear out all the records in the layer that come from the original
		/// source - used for layers that are created in memory
		/// </summary>
		public void ClearInputData()
        {
            // With a real loader the data can be loaded again, so it is dropped. With a
            // NullLayerLoader the records exist only in memory and are kept, and only the index is
            // rebuilt. A null loader leaves everything untouched.
            if (Loader != null && !(Loader is NullLayerLoader))
            {
                Data = null;
                if (Loader != null)
                {
                    Loader.ClearErrors();
                    Loader.ClearCacheing();
                }
                CurrentlyCoveredBounds = BoundingBox.Null;
            }
            else if (Loader != null && Loader is NullLayerLoader)
            {
				ReIndex();
            }
        }

		/// <summary>
		/// Schema of data stored in layer, GridZ and IRowSet are converted
		/// to Data.Datatable object with appropriate storage but no records
		/// </summary>
		[Browsable(false)]
        public object DataSchema
        {
			get {
				var d=data;
				if (d==null)
				{
	                // Any failure while loading the schema is swallowed, so the property returns
	                // null rather than throwing.
	                try
	                {
	                    if (Loader2 != null)
	                    {
	                        d = Loader2.LoadSchema();
	                    }
	                }
	                catch (Exception)
	                {
					}
				}
				// A GridZ is converted to its schema table.
				if (d is GridZ)
				{
        	        d=(d as GridZ).DataSchema();
				}
				else if (d is IRowSet s)
				{
					// An IRowSet becomes an empty DataTable with matching column names and types.
					var t=new DataTable();
            	    foreach (IColumn r in s.Table.Columns)
                	    t.Columns.Add(r.Name, r.Type);
					return t;
				}
				// Any other type, including a loaded DataTable with its rows, is returned as is,
				// so changes to it affect the layer's own data.
				return d;
			}
        }

		/// <summary>
		/// Tries to take the lock for up to timeout milliseconds at a time and keeps retrying until
		/// it succeeds. Cancellation is checked before each try, right after the lock is taken and
		/// after each timeout, so the action never runs once cancellation is pending. The lock is
		/// released in finally only if it was taken. If the lock never frees and the loader is
		/// never cancelled, the caller waits indefinitely.
		/// </summary>
		private void RunWithLock(object lockObject, Action a, int timeout)
		{
			bool lockWasTaken=false;
			try
			{
				while (!lockWasTaken)
				{
					if (Loader2?.IsCancellationPending==true) return;
					Monitor.TryEnter(lockObject, timeout, ref lockWasTaken);
                    if (lockWasTaken)
					{
						if (Loader2?.IsCancellationPending==true) return;
						a();
						return;
					}
					if (Loader2?.IsCancellationPending==true) return;
				}
			}
			finally
			{
				if (lockWasTaken) Monitor.Exit(lockObject);
			}
		}

		[Browsable(false)]
		public object Data
		{
			get { return data; }
			set
			{
                // A null value is stored without the lock and without setting isModified or
                // clearing the thumbnail.
                if (value == null)
                {
                    data = value;
                    return;
                }
                RunWithLock(dataLock, () =>
                {
	                var d=value; 
	                if (d is GridZ z)
	                {
                        version = 2;
                        var s = z.DataSchema();
                        // Names the GridZ schema table after the layer key.
                        s.TableName = Key;
                    }
                    data= d;
                    isModified=true;
                    thumbNail=null;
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
				var l=this;
				// Returns this layer itself when it is already top level.
				while (!l.IsTopLevel)
					l=l.parentSet.AssociatedLayer;
				return l;
			}
		}

		[Browsable(false)]
		public LayerSet TopLevelLayerSet
		{
			get
			{
				// Climbs from set to owning layer to that layer's set until it reaches a set with
				// no associated layer; the result is null for a layer in no set.
				var l=ParentSet;
				if (l==null)
					return null;
                while (l.AssociatedLayer != null)
					l=l.AssociatedLayer.ParentSet;
				return l;
			}
		}


		public int RecordCount()
		{
			// For a DataTable the count includes rows marked Deleted. A DataSet, a GridZ or any
			// other non-list object counts as 0.
			if (data is DataTable t)
				return t.Rows.Count;
			if (data is System.Collections.IList l)
				return l.Count;
			return 0;
		}

		public bool IsDeleted(int recordNo)
		{
			// recordNo indexes the rows directly, so an out-of-range number throws. Data that is
			// not a DataTable always reports false.
			if (data is DataTable t)
				return t.Rows[recordNo].RowState==DataRowState.Deleted;
			return false;
		}

		[Browsable(false)]
        public object SummaryData 
		{ 
			get { return summaryData; }
			// Runs SetSummaryData under the same lock and cancellation rules as Data, even when
			// the value is null.
			set { RunWithLock(dataLock, ()=>SetSummaryData(value), 250); }
		}

		[Browsable(false)]
		public ILayerLoader Loader 
		{
			get { return Loader2; }
			// Unlike Initialise, this does not give the new loader a back-reference to the layer;
			// a null loader is accepted, and the clearing methods check for it.
			set { Loader2=value; isModified=true; }
		}

		/// <summary>
		/// Nortmally you want one row per form, but sometimes with a lot of columns you may want them across the form, in which case you can set the number of
		/// columns to display on that row
		/// </summary>
		[Category("Data")]
		[Description("Number of columns in edit form")]
		public int EditorColumns { get { return editorColumnCount; } set { SetValue(ref editorColumnCount, value); } }
		#endregion Data

		#region Tag
		/// <summary>
		/// An object which can be set by you to associate data with the layer
		/// </summary>
		[Browsable(false)]
		public object Tag { get { return tag; } set { tag=value; } }

		/// <summary>
		/// A link from the layer in the scene to the UI element that shows the layer(Normally in the layer tree)
		/// </summary>
		[Browsable(false)]
		public object UIItemLink { get { return uiItemLink; } set { uiItemLink=value; } }
		#endregion Tag
    }
}
