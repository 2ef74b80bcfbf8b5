/*
 * Holds one named display theme for a layer and reads and writes it as XML. The theme covers text
 * and label styling, images, lines and borders, colour mappings, charts and heat maps. Each
 * constructor runs Init, which binds new string and linear colour mappers and a default heat map
 * colour list to the layer. Many setters route changes through Layer.SetValue, while the placement
 * setters call Layer.SetModified only when the value changes. ReadXML fills the theme from a Theme
 * or LayerTheme node using the Read* helpers and many SelectSingleNode lookups, and WriteXML
 * leaves out many values that equal the reader's fallbacks. ToString and FromString wrap that pair
 * for string round trips, and ReadNumberMapper builds number colour mappers by reflection from an
 * assembly name and a class name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using BrireLix.Spatial.ViewRenderer;
using System.Linq;
using BrireLix.Spatial.VU.Aggregation;

namespace BrireLix.Spatial.VU
{
	#region LayerTheme
	/// <summary>
	/// ExpandableObjectConverter lets a property grid show the theme's public properties as an
	/// expandable node.
	/// </summary>
	[Serializable]
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class LayerTheme : IXmlPersistable
	{
		/// <summary>
		/// Builds a theme with field defaults and Init's mappers only, with no name and no parent
		/// theme set, so a later Name assignment writes the field directly.
		/// </summary>
		public LayerTheme(Layer layer)
		{
			Init(layer);
		}
		/// <summary>
		/// Copies most settings of iLayerTheme into a theme bound to layer. TextFormat, the
		/// thickness and image size column settings, transparency, the scene tip, the theme scales,
		/// both grid modes, the border pattern, the number format string, the heat map settings,
		/// the column specs and the drape set are not copied, so they keep this instance's initial
		/// values.
		/// </summary>
		public LayerTheme(Layer layer, LayerTheme iLayerTheme)
		{
			Init(layer);
			// _ParentThemeSet is still null at this point, so the Name setter assigns the field
			// and no theme set is told about a rename.
			Name = iLayerTheme.Name;
			_AnnotationPriority = iLayerTheme.AnnotationPriority;
			_TextBackgroundColor = iLayerTheme.TextBackgroundColor;
			_TextBorderColor = iLayerTheme.TextBorderColor;
			_TextBorderWidth = iLayerTheme.TextBorderWidth;
			_TextPadding = iLayerTheme.TextPadding;
			_TextVisible = iLayerTheme.TextVisible;
			_TextHaloColour = iLayerTheme.TextHaloColour;
			_TextHaloWidth = iLayerTheme.TextHaloWidth;
			_ColourColumn = iLayerTheme.ColourColumn;
			_TextColumn = iLayerTheme.TextColumn;
			_ImageColumn = iLayerTheme.ImageColumn;
			_MinimumScale = iLayerTheme.MinimumScale;
			_MaximumScale = iLayerTheme.MaximumScale;
			_MinimumScaleText = iLayerTheme.MinimumScaleText;
			_MaximumScaleText = iLayerTheme.MaximumScaleText;

			// These go through the properties, so the values land in this theme's own render
			// attribute objects from the field initialisers rather than sharing the source's
			// objects as Clone does. LinePatternLength and LineDashLength both map to DashLength,
			// so copying one copies both.
			LineWidth = iLayerTheme.LineWidth;
			LinePattern = iLayerTheme.LinePattern;
			LinePatternLength = iLayerTheme.LinePatternLength;
			LineSpaceLength = iLayerTheme.LineSpaceLength;
			SelectedThickness = iLayerTheme.SelectedThickness;
			FillSelected = iLayerTheme.FillSelected;

			DefaultColour = iLayerTheme.DefaultColour;
			SelectedColour = iLayerTheme.SelectedColour;

			_ImageGap = iLayerTheme.ImageGap;
			_AlignImageAlongObject = iLayerTheme.AlignImageAlongObject;
			_UseImageAsFill = iLayerTheme.UseImageAsFill;
			_showEndImageIfClosed = iLayerTheme.ShowEndImageIfClosed;
			_AlignEndImage = iLayerTheme.AlignEndImage;
			_AlignStartImage = iLayerTheme.AlignStartImage;
			_Font = iLayerTheme.Font;
			_FontColour = iLayerTheme.FontColour;
			_VerticalPlacement = iLayerTheme.VerticalPlacement;
			_HorizontalPlacement = iLayerTheme.HorizontalPlacement;
			_TextVerticalPlacement = iLayerTheme.TextVerticalPlacement;
			_TextHorizontalPlacement = iLayerTheme.TextHorizontalPlacement;

			// The nine priorities are copied one at a time into this theme's own
			// TextPlacementArray instead of sharing the source's array.
			TextPlacements.TopLeft = iLayerTheme.TextPlacements.TopLeft;
			TextPlacements.TopCenter = iLayerTheme.TextPlacements.TopCenter;
			TextPlacements.TopRight = iLayerTheme.TextPlacements.TopRight;
			TextPlacements.MiddleLeft = iLayerTheme.TextPlacements.MiddleLeft;
			TextPlacements.MiddleCenter = iLayerTheme.TextPlacements.MiddleCenter;
			TextPlacements.MiddleRight = iLayerTheme.TextPlacements.MiddleRight;
			TextPlacements.BottomLeft = iLayerTheme.TextPlacements.BottomLeft;
			TextPlacements.BottomCenter = iLayerTheme.TextPlacements.BottomCenter;
			TextPlacements.BottomRight = iLayerTheme.TextPlacements.BottomRight;

			_TextUniquelabel = iLayerTheme._TextUniquelabel;
			_AlignText = iLayerTheme.AlignText;

			BorderWidth = iLayerTheme.BorderWidth;
			BorderColor = iLayerTheme.BorderColor;
			BorderDashLength = iLayerTheme.BorderDashLength;
			BorderDashSpaceLength = iLayerTheme.BorderDashSpaceLength;

            // The string mapper created by Init is kept and refilled with the source's items. The
            // number mapper on the next line replaces Init's instance with the source's own
            // object, so later edits to that mapper show in both themes.
            StringColourMapper.Clear();
			foreach(LayerThemeItem lti in iLayerTheme.StringColourMapper)
			{
				StringColourMapper.Add(lti);
			}
            NumberColourMapper = iLayerTheme.NumberColourMapper;

            // Entries go into this theme's own dictionary, keyed as in the source, so adding or
            // removing image map entries later does not affect the source.
            ImageMap.Clear();
			foreach(KeyValuePair<string, LayerThemeItem> kvp in iLayerTheme.ImageMap)
			{
				ImageMap.Add(kvp.Key, kvp.Value);
			}

			_ChartHeight = iLayerTheme.ChartHeight;
			_ChartWidth = iLayerTheme.ChartWidth;
			_ChartVisible = iLayerTheme.ChartVisible;
			_ChartProvider = iLayerTheme.ChartProvider;
			_StartImage = iLayerTheme.StartImage;
			_EndImage = iLayerTheme.EndImage;
			_DefaultImage = iLayerTheme.DefaultImage;
			_SelectedImage = iLayerTheme.SelectedImage;
			_VerticalPlacement = iLayerTheme.VerticalPlacement;
			_TextVerticalPlacement = iLayerTheme.TextVerticalPlacement;
			_TextHorizontalPlacement = iLayerTheme.TextHorizontalPlacement;
			_HorizontalPlacement = iLayerTheme.HorizontalPlacement;
		}
		/// <summary>
		/// Used when a theme belongs to a theme set: the name and the parent are stored straight
		/// into the fields, so ChangeName is not called for the initial name.
		/// </summary>
		public LayerTheme(Layer layer, string Name, LayerThemeSet parentThemeSet)
		{
			Init(layer);
			_Name = Name;
			_ParentThemeSet = parentThemeSet;
		}
		/// <summary>
		/// Called by every constructor. The heat map list built here replaces the one from the
		/// field initialiser, so the theme uses the list that carries the AddingNew handler from
		/// DefaultHeatMapColours. Every mapper and item receives the same layer that the theme
		/// stores.
		/// </summary>
		void Init(Layer layer)
		{
			_StringColourMapper = new StringThemeMapper(layer);
			_NumberColourMapper = new LinearColourMapper(layer);
			_HeatMapColours = DefaultHeatMapColours(layer);
			_Layer = layer;
		}

		/// <summary>
		/// UpgradeColumnExp leaves a column value unbracketed when it contains any of these
		/// characters, and returns it as it stands.
		/// </summary>
		private static char[] EVIL_CHARS = new char[] { '\r', '\n', '.', '[', ']', '[', ']', '/', '+', '-', '=', '?', '/', '<', '>', '\'', '"' };
		public const string DefaultThemeName = "Default";
		#region Text Rendering
		/// <summary>
		/// Setters in this region pass their backing field by ref to Layer.SetValue, so the layer
		/// given to the constructor must not be null before any of them is used. ReadXML assigns
		/// several of these fields directly and so skips that call.
		/// </summary>
		bool _TextVisible = true;
		public bool TextVisible
		{
			get { return _TextVisible; }
			set { Layer.SetValue<bool>(ref _TextVisible, value); }
		}
		int _TextBorderWidth = 0;
		public int TextBorderWidth
		{
			get { return _TextBorderWidth; }
			set { Layer.SetValue<int>(ref _TextBorderWidth, value); }
		}
		int _TextPadding = 0;
		public int TextPadding
		{
			get { return _TextPadding; }
			set { Layer.SetValue<int>(ref _TextPadding, value); }
		}

		Color _TextBorderColor = Color.Black;
		public Color TextBorderColor
		{
			get { return _TextBorderColor; }
			set { Layer.SetValue<Color>(ref _TextBorderColor, value); }
		}

		int _TextHaloWidth = 0;
		public int TextHaloWidth
		{
			get { return _TextHaloWidth; }
			set { Layer.SetValue<int>(ref _TextHaloWidth, value); }
		}

		Color _TextHaloColour = Color.White;
		public Color TextHaloColour
		{
			get { return _TextHaloColour; }
			set { Layer.SetValue<Color>(ref _TextHaloColour, value); }
		}

		Color _TextBackgroundColor = Color.Transparent;
		public Color TextBackgroundColor
		{
			get { return _TextBackgroundColor; }
			set { Layer.SetValue<Color>(ref _TextBackgroundColor, value); }
		}

		bool _UseThemeColorForTextBackground = false;
		public bool UseThemeColourForTextBackGround
		{
			get { return _UseThemeColorForTextBackground; }
			set { Layer.SetValue<bool>(ref _UseThemeColorForTextBackground, value); }
		}


		Font _Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular);
		public Font Font
		{
			get { return _Font; }
			set { Layer.SetValue<Font>(ref _Font, value); }
		}

		Color _FontColour = Color.Black;
		public Color FontColour
		{
			get { return _FontColour; }
			set { Layer.SetValue<Color>(ref _FontColour, value); }
		}

		/// <summary>
		/// Default number format. ReadXML replaces it with the trimmed TextFormat element text, or
		/// with an empty string when that element is missing. WriteXML writes it only when it is
		/// not blank.
		/// </summary>
		string _TextFormat = "0,0";
		public string TextFormat
		{
			get { return _TextFormat; }
			set { Layer.SetValue<string>(ref _TextFormat, value); }
		}

		/// <summary>
		/// These values are saved as the text and attributes of a single ThicknessColumn element.
		/// When that element exists but has no MaxValue attribute, ReadXML uses 100, while the
		/// field itself starts at 0.
		/// </summary>
		string _ThickNessColumn = string.Empty;
		float _MinThickness = 0.5f;
        float _MaxThickness = 3.0f;
		public string ThicknessColumn
		{
			get { return _ThickNessColumn; }
			set { Layer.SetValue<string>(ref _ThickNessColumn, value); }
		}

		public float MinThickness
		{
			get { return _MinThickness; }
			set { Layer.SetValue(ref _MinThickness, value); }
		}
		public float MaxThickness
		{
			get { return _MaxThickness; }
			set { Layer.SetValue(ref _MaxThickness, value); }
		}

		double _ThicknessMinValue = 0;
		public double ThicknessMinValue
		{
			get { return _ThicknessMinValue; }
			set { Layer.SetValue(ref _ThicknessMinValue, value); }
		}
		double _ThicknessMaxValue = 0;
		public double ThicknessMaxValue
		{
			get { return _ThicknessMaxValue; }
			set { Layer.SetValue(ref _ThicknessMaxValue, value); }
		}

		/// <summary>
		/// These are stored in the same way as the thickness settings, as the text and the From,
		/// To, MinValue and MaxValue attributes of an ImageSizeColumn element. The MaxValue
		/// fallback on reading is again 100.
		/// </summary>
		string _ImageSizeColumn = string.Empty;
		float _ImageScaleFrom = 0.5f;
		float _ImageScaleTo = 1.5f;
		public string ImageSizeColumn
		{
			get { return _ImageSizeColumn; }
			set { Layer.SetValue<string>(ref _ImageSizeColumn, value); }
		}
		public float ImageScaleFrom
		{
			get { return _ImageScaleFrom; }
			set { Layer.SetValue<float>(ref _ImageScaleFrom, value); }
		}

		public float ImageScaleTo
		{
			get { return _ImageScaleTo; }
			set { Layer.SetValue<float>(ref _ImageScaleTo, value); }
		}

		double _ImageScaleMinValue = 0;
		public double ImageScaleMinValue
		{
			get { return _ImageScaleMinValue; }
			set { Layer.SetValue(ref _ImageScaleMinValue, value); }
		}
		double _ImageScaleMaxValue = 0;
		public double ImageScaleMaxValue
		{
			get { return _ImageScaleMaxValue; }
			set { Layer.SetValue(ref _ImageScaleMaxValue, value); }
		}
		/// <summary>
		/// Saved as the NumberXSample attribute of an allNodes_Transparency element, and only when
		/// it is not zero. ReadXML leaves the value unchanged when that element is missing.
		/// </summary>
		float _Transparency = 0.0f;
		public float Transparency
		{
			get { return _Transparency; }
			set { Layer.SetValue(ref _Transparency, value); }

		}

		#endregion Text Rendering

		Layer _Layer;
		/// <summary>
		/// Set only by Init. It is used by every SetValue-based setter, by WriteXML for the Current
		/// attribute, and as the owner passed to new mappers and items.
		/// </summary>
		public Layer Layer => _Layer;

		LayerThemeSet _ParentThemeSet;
		/// <summary>
		/// A plain setter: changing the parent notifies neither theme set and only decides where
		/// later Name changes are routed.
		/// </summary>
		public LayerThemeSet ParentThemetSet
		{
			get { return _ParentThemeSet; }
			set { _ParentThemeSet = value; }

		}
		/// <summary>
		/// Internal, so other code in the assembly can assign the name without going through the
		/// Name setter, as Clone and the constructors here do.
		/// </summary>
		internal string _Name = string.Empty;
		public string Name
		{
			get { return _Name; }
			// When a parent is set, the change is handed entirely to ChangeName and this setter
			// does not write _Name itself. Without a parent, the field is assigned directly.
			// ReadXML with readName true takes this path.
			set { if (_ParentThemeSet != null) { _ParentThemeSet.ChangeName(this, value); } else { _Name = value; } }
		}
		// Cinema charts
		bool _ChartVisible = false;
		public bool ChartVisible
		{
			get { return _ChartVisible; }
			set { Layer.SetValue<bool>(ref _ChartVisible, value); }
		}

		int _ChartWidth = 32;
		public int ChartWidth
		{
			get { return _ChartWidth; }
			set { Layer.SetValue<int>(ref _ChartWidth, value); }
		}
		int _ChartHeight = 32;
		public int ChartHeight
		{
			get { return _ChartHeight; }
			set { Layer.SetValue<int>(ref _ChartHeight, value); }
		}
		/// <summary>
		/// A plain assignment without Layer.SetValue. ReadXML builds the provider from a
		/// NewtonChart child of CinemaChart and sets it to null when either element is missing.
		/// </summary>
		IChartProvider _ChartProvider;
		public IChartProvider ChartProvider
		{
			get { return _ChartProvider; }
			set { _ChartProvider = value; }
		}

		#region Image rendering
		bool _showEndImageIfClosed = false;
		public bool ShowEndImageIfClosed
		{
			get { return _showEndImageIfClosed; }
			set { Layer.SetValue<bool>(ref _showEndImageIfClosed, value); }
		}
		bool _AlignEndImage = false;
		public bool AlignEndImage
		{
			get { return _AlignEndImage; }
			set { Layer.SetValue<bool>(ref _AlignEndImage, value); }
		}
		bool _AlignStartImage = false;
		public bool AlignStartImage
		{
			get { return _AlignStartImage; }
			set { Layer.SetValue<bool>(ref _AlignStartImage, value); }
		}

		/// <summary>
		/// Each image starts as an empty ImageWrapper. ReadXML replaces all four with fresh
		/// wrappers on every read, and WriteXML writes each one only when it is not IsEmpty.
		/// </summary>
		ImageWrapper _StartImage = new ImageWrapper();
		public ImageWrapper StartImage
		{
			get { return _StartImage; }
			set { Layer.SetValue<ImageWrapper>(ref _StartImage, value); }
		}

		ImageWrapper _EndImage = new ImageWrapper();
		public ImageWrapper EndImage
		{
			get { return _EndImage; }
			set { Layer.SetValue<ImageWrapper>(ref _EndImage, value); }
		}
		ImageWrapper _DefaultImage = new ImageWrapper();
		public ImageWrapper DefaultImage
		{
			get { return _DefaultImage; }
			set { Layer.SetValue<ImageWrapper>(ref _DefaultImage, value); }
		}
		ImageWrapper _SelectedImage = new ImageWrapper();
		public ImageWrapper SelectedImage
		{
			get { return _SelectedImage; }
			set { Layer.SetValue<ImageWrapper>(ref _SelectedImage, value); }
		}



		double _ImageGap = 0;
		public double ImageGap
		{
			get { return _ImageGap; }
			set { Layer.SetValue<double>(ref _ImageGap, value); }
		}

		bool _AlignImageAlongObject = false;
		public bool AlignImageAlongObject
		{
			get { return _AlignImageAlongObject; }
			set { Layer.SetValue<bool>(ref _AlignImageAlongObject, value); }
		}


        bool _UseImageAsFill = false;
        public bool UseImageAsFill
        {
            get { return _UseImageAsFill; }
            set { Layer.SetValue<bool>(ref _UseImageAsFill, value); }
        }

        /// <summary>
        /// Saved as the text of a SceneTip element, with ShowSceneTip as its replaceLabels
        /// attribute. WriteFontSettings writes the element and ReadXML reads it, clearing both
        /// values when it is missing.
        /// </summary>
        bool _ShowSceneTip;
        string _SceneTip = string.Empty;
		public string SceneTip
		{
			get { return _SceneTip; }
			set { Layer.SetValue(ref _SceneTip, value); }
		}

		public bool ShowSceneTip
		{
			get { return _ShowSceneTip; }
			set { Layer.SetValue(ref _ShowSceneTip, value); }
		}

		#endregion Image rendering
		#region Rendering

		/// <summary>
		/// Default line style: red, solid, width 6. LineWidth, LinePattern, the dash and space
		/// lengths, DefaultColour and GridDisplay all read and write this object rather than fields
		/// of their own.
		/// </summary>
		RenderAttributes _DefaultRenderAttributes = new RenderAttributes()
		{
			Colour = SVUColor.Red,
            Pattern = LinePattern.Solid,
			Width = 6
		};
		public RenderAttributes DefaultRenderAttributes { get { return _DefaultRenderAttributes; } set { _DefaultRenderAttributes = value; } }

		/// <summary>
		/// Border style, starting as black, solid and width 1. ReadXML sets BorderWidth to 0 when
		/// there is no Border element, and WriteXML writes Border only for a non-zero width.
		/// </summary>
		RenderAttributes _BorderRenderAttributes = new RenderAttributes()
		{
			Colour = SVUColor.Black,
			Pattern = LinePattern.Solid,
            Width = 1
		};
        public RenderAttributes BorderRenderAttributes { get { return _BorderRenderAttributes; } set { _BorderRenderAttributes = value; } }

        /// <summary>
        /// Selection style: yellow, solid, width 12. SelectedColour, SelectedGridDisplay and
        /// SelectedThickness map onto this object.
        /// </summary>
        RenderAttributes _SelectedRenderAttributes = new RenderAttributes()
        {
            Colour = SVUColor.Yellow,
            Pattern = LinePattern.Solid,
            Width = 12
        };
        public RenderAttributes SelectedRenderAttributes { get { return _SelectedRenderAttributes; } set { _SelectedRenderAttributes = value; } }

        LinePattern _LinePattern = LinePattern.Solid;

        /// <summary>
        /// Setters from here to the end of the region write straight into the render attributes and
        /// do not call Layer.SetValue.
        /// </summary>
        public SVUColor DefaultColour
		{
			get { return _DefaultRenderAttributes.Colour; }
			set { _DefaultRenderAttributes.Colour = value; }
		}
		public SVUColor SelectedColour
		{
			get { return _SelectedRenderAttributes.Colour; }
			set { _SelectedRenderAttributes.Colour = value; }
		}

		public GridZ.PresentationStyles GridDisplay
		{
		    get { return _DefaultRenderAttributes.GridDisplay; }
		    set { _DefaultRenderAttributes.GridDisplay = value; }
        }
		public GridZ.PresentationStyles SelectedGridDisplay
		{
			get { return _SelectedRenderAttributes.GridDisplay; }
			set { _SelectedRenderAttributes.GridDisplay = value; }
		}
		/// <summary>
		/// The width is stored as a float, so the double is narrowed on set and widened on get. For
		/// example, setting 0.1 returns about 0.1000000015.
		/// </summary>
		public double SelectedThickness
		{
			get { return _SelectedRenderAttributes.Width; }
			set { _SelectedRenderAttributes.Width = (float)value; }
		}
		/// <summary>
		/// A plain auto-property that does not go through Layer.SetValue. WriteLineSettings writes
		/// it on every save.
		/// </summary>
		public bool FillSelected { get; set; }
		public double LineWidth
		{
			get { return _DefaultRenderAttributes.Width; }
			set { _DefaultRenderAttributes.Width = (float)value; }
		}
		public LinePattern LinePattern
		{
			get { return _DefaultRenderAttributes.Pattern; }
			set { _DefaultRenderAttributes.Pattern = value; }
		}
		public float LineSpaceLength
		{
			get { return _DefaultRenderAttributes.LineSpaceLength; }
			set { _DefaultRenderAttributes.LineSpaceLength = value; }
		}
		/// <summary>
		/// LineDashLength and LinePatternLength read and write the same DashLength value, so
		/// setting either one changes both.
		/// </summary>
		public float LineDashLength
		{
			get { return _DefaultRenderAttributes.DashLength; }
			set { _DefaultRenderAttributes.DashLength = value; }
		}
		public float LinePatternLength
		{
			get { return _DefaultRenderAttributes.DashLength; }
			set { _DefaultRenderAttributes.DashLength = value; }
		}

		public LinePattern BorderPattern
		{
			get { return _BorderRenderAttributes.Pattern; }
			set { _BorderRenderAttributes.Pattern = value; }
		}
		public float BorderDashLength
		{
			get { return _BorderRenderAttributes.DashLength; }
			set { _BorderRenderAttributes.DashLength = value; }
		}
		public float BorderDashSpaceLength
		{
			get { return _BorderRenderAttributes.LineSpaceLength; }
			set { _BorderRenderAttributes.LineSpaceLength = value; }
		}
		public double BorderWidth
		{
			get { return _BorderRenderAttributes.Width; }
			set { _BorderRenderAttributes.Width = (float)value; }
		}
		/// <summary>
		/// The stored value is an SVUColor, converted to and from System.Drawing.Color on each
		/// access.
		/// </summary>
		public Color BorderColor
		{
			get { return _BorderRenderAttributes.Colour.Color(); }
			set { _BorderRenderAttributes.Colour = value.SVUColor(); }
		}
		#endregion Rendering
		#region Colours
		StringThemeMapper _StringColourMapper;
		/// <summary>
		/// Replaced only by assignment here or by Clone. ReadXML clears and refills the existing
		/// instance instead of creating a new one.
		/// </summary>
		public StringThemeMapper StringColourMapper
		{
			get { return _StringColourMapper; }
			set { _StringColourMapper = value; }
		}
		INumberColourMapper _NumberColourMapper;
		/// <summary>
		/// ReadXML replaces the mapper only when a NumberColourMapper element is present, and
		/// otherwise keeps the current one. WriteXML writes the mapper whenever it is not null, and
		/// Init always creates one.
		/// </summary>
		public INumberColourMapper NumberColourMapper
		{
			get { return _NumberColourMapper; }
			set { _NumberColourMapper = value; }
		}

        /// <summary>
        /// Written only when it differs from "0,0". That is also ReadXML's fallback, so the default
        /// value round-trips without an element.
        /// </summary>
        private string _NumberColourMapperFormatString = "0,0";
		public string NumberColourMapperFormatString
		{
            get { return _NumberColourMapperFormatString; }
			set { Layer.SetValue<string>(ref _NumberColourMapperFormatString, value); }
		}
		/// <summary>
		/// Keys are the StringMapped values of the image map items, looked up with the comparer
		/// given here. ReadXML throws when a key repeats.
		/// </summary>
		Dictionary<string, LayerThemeItem> _ImageMap = new Dictionary<string, LayerThemeItem>(new CaseInsensitiveComparer());
        /// <summary>
        /// The setter casts its value to Dictionary&lt;string, LayerThemeItem&gt;, so any other
        /// IDictionary implementation throws InvalidCastException.
        /// </summary>
        public IDictionary<string, LayerThemeItem> ImageMap { get { return _ImageMap; } set { _ImageMap = (Dictionary<string, LayerThemeItem>)value; } }

		/// <summary>
		/// ReadXML passes ColourColumn, TextColumn and ImageColumn, as well as the thickness, image
		/// size and heat map columns, through UpgradeColumnExp.
		/// </summary>
		string _ImageColumn = string.Empty;
		public string ImageColumn
		{
			get { return _ImageColumn; }
			set { Layer.SetValue<string>(ref _ImageColumn, value); }
		}
		public string ColourColumn
		{
			get { return _ColourColumn; }
			set { Layer.SetValue<string>(ref _ColourColumn, value); }
		}

		string _ColourColumn = string.Empty;
		string _TextColumn = string.Empty;
		public string TextColumn
		{
			get { return _TextColumn; }
			set { Layer.SetValue<string>(ref _TextColumn, value); }
		}

		/// <summary>
		/// Both fields start at 0. ReadXML falls back to 0.6E9 (600,000,000) for MaximumThemeScale,
		/// which is the same constant WriteXML compares against before writing that element.
		/// </summary>
		double _minimumThemeScale = 0.0;
		double _maximumThemeScale = 0.0;
		public double MinimumThemeScale
		{
			get { return _minimumThemeScale; }
			set { Layer.SetValue(ref _minimumThemeScale, value); }
		}
		public double MaximumThemeScale
		{
			get {
				return _maximumThemeScale;
			}
			set { Layer.SetValue(ref _maximumThemeScale, value); }
		}
		// Colour Column scales
		private double _MinimumScale = 0;

		public double MinimumScale
		{
			get { return _MinimumScale; }
			set { Layer.SetValue( ref _MinimumScale, value); }
		}

		private double _MaximumScale = 6E9;
		public double MaximumScale
		{
			get { return _MaximumScale; }
			set { Layer.SetValue(ref _MaximumScale, value); }
		}

		double _MinimumScaleText = 0;
		double _MaximumScaleText = 0.6E9;
		public double MinimumScaleText
		{
			get { return _MinimumScaleText; }
			set { Layer.SetValue(ref _MinimumScaleText, value); }
		}

		public double MaximumScaleText
		{
			get { return _MaximumScaleText; }
			set { Layer.SetValue(ref _MaximumScaleText, value); }
		}

        /// <summary>
        /// Unlike the SetValue-based setters, these compare first and call Layer.SetModified only
        /// on a change. VerticalPlacement and HorizontalPlacement are saved twice, as Placement and
        /// as ImagePlacement.
        /// </summary>
        private VerticalPlacement _VerticalPlacement = VerticalPlacement.VCenter;

        public VerticalPlacement VerticalPlacement
        {
            get { return _VerticalPlacement; }
            set { if (_VerticalPlacement != value) { _VerticalPlacement = value; Layer.SetModified(); } }
        }
		private HorizontalPlacement _HorizontalPlacement = HorizontalPlacement.Center;

		public HorizontalPlacement HorizontalPlacement
		{
			get { return _HorizontalPlacement; }
			set { if (_HorizontalPlacement != value) { _HorizontalPlacement = value; Layer.SetModified(); } }
		}

		/// <summary>
		/// Written as an attribute of Theme only when it is not zero, and ReadXML's fallback is
		/// also 0.
		/// </summary>
		int _AnnotationPriority = 0;

		public int AnnotationPriority
		{
			get { return _AnnotationPriority; }
			set { Layer.SetValue(ref _AnnotationPriority, value); }
		}





		/// <summary>
		/// There is no initialiser, so a new theme starts at the enum's zero value until ReadXML or
		/// a caller sets it.
		/// </summary>
		VerticalPlacement _TextVerticalPlacement;
		public VerticalPlacement TextVerticalPlacement
		{
			get { return _TextVerticalPlacement; }
			set { if (_TextVerticalPlacement != value) { _TextVerticalPlacement = value; Layer.SetModified(); } }
		}

		HorizontalPlacement _TextHorizontalPlacement;
		public HorizontalPlacement TextHorizontalPlacement
		{
			get { return _TextHorizontalPlacement; }
			set { if (_TextHorizontalPlacement != value) { _TextHorizontalPlacement = value; Layer.SetModified(); } }
		}


		bool _AlignText = false;
		public bool AlignText
		{
			get { return _AlignText; }
			set { Layer.SetValue(ref _AlignText, value); }
		}

		/// <summary>
		/// Written as a UniqueLabels element only when true. ReadXML compares the Enabled attribute
		/// with "true" ignoring case, so "TRUE" enables it and any other text, including an empty
		/// one, disables it.
		/// </summary>
		bool _TextUniquelabel = false;
		public bool UniqueTextLabels
		{
			get { return _TextUniquelabel; }
			set { Layer.SetValue(ref _TextUniquelabel, value); }
		}

		/// <summary>
		/// Holds nine per-position priorities that round-trip through the LabelLocationPriority
		/// element. Both the reader and the writer use the attribute names CenterLeft, Center and
		/// MiddleRight for MiddleLeft, MiddleCenter and MiddleRight.
		/// </summary>
		TextPlacementArray _TextPlacements = new TextPlacementArray();
		public TextPlacementArray TextPlacements
		{
			get { return _TextPlacements; }
			set { _TextPlacements = value; }
		}
		#endregion Colours
		#region HeatMaps
		string _HeatMapColumn = string.Empty;
		public string HeatMapColumn
		{
			get { return _HeatMapColumn; }
			set { Layer.SetValue<string>(ref _HeatMapColumn, value); }
		}
		/// <summary>
		/// The field initialisers give Sum and 300 by 300 cells, but ReadXML always overwrites
		/// these values. They come from the HeatMap element with Mean and 50 as fallbacks, or
		/// become Count with 50 by 50 cells when that element is missing.
		/// </summary>
		AggregationEnum _HeatMapAggregation = AggregationEnum.Sum;
		public AggregationEnum HeatMapAggregation
		{
			get { return _HeatMapAggregation; }
			set { if (_HeatMapAggregation != value) { _HeatMapAggregation = value; Layer.SetModified(); } }
		}
		int _HeatMapXCells = 300;
		public int HeatMapXCells
		{
			get { return _HeatMapXCells; }
			set { Layer.SetValue<int>(ref _HeatMapXCells, value); }
		}
		int _HeatMapYCells = 300;
		public int HeatMapYCells
		{
			get { return _HeatMapYCells; }
			set { Layer.SetValue<int>(ref _HeatMapYCells, value); }
		}



		BindingList<LayerThemeItem> _HeatMapColours = new BindingList<LayerThemeItem>();
		/// <summary>
		/// Returns a fresh, editable list with three items, light green, yellow and red, each owned
		/// by the given layer.
		/// </summary>
		public static BindingList<LayerThemeItem> DefaultHeatMapColours(Layer layer)
		{
			var newList = new BindingList<LayerThemeItem>(new List<LayerThemeItem>() {
                new LayerThemeItem(layer) { Color = Color.LightGreen },
                new LayerThemeItem(layer) { Color = Color.Yellow },
                new LayerThemeItem(layer) { Color = Color.Red }

            });
			newList.AllowEdit = true;
			newList.AllowNew = true;
			newList.AllowRemove = true;
			// BindingList.AddNew raises AddingNew. Supplying NewObject here creates a white item
			// for the same layer, so the list does not rely on a parameterless constructor.
			newList.AddingNew += (s, e) =>
				{
					var li = new LayerThemeItem(layer) { Color = Color.White };
					e.NewObject = li;

				};
			return newList;
		}
		/// <summary>
		/// Keeps the existing list object, so bindings to HeatMapColours and its AddingNew handler
		/// survive, and refills it with the three default items for this theme's layer. The
		/// temporary list from DefaultHeatMapColours is discarded along with its own handler.
		/// </summary>
		public void SetDefaultHeatMapColours()
		{
			_HeatMapColours.Clear();
			foreach (var c in DefaultHeatMapColours(_Layer))
			{
				_HeatMapColours.Add(c);
			}
		}
		/// <summary>
		/// Getter only, so callers edit the list in place. ReadXML, Clone and
		/// SetDefaultHeatMapColours likewise refill the list rather than replace it.
		/// </summary>
		public BindingList<LayerThemeItem> HeatMapColours { get { return _HeatMapColours; } }
		#endregion HeatMaps

		#region Serialization

		/// <summary>
		/// Creates the number colour mapper described by node. The Type attribute names the
		/// assembly and the Class attribute names the type, and both pass through
		/// Helpers.ChangeNamespace. The type is looked up ignoring case and must be a concrete
		/// INumberColourMapper. The new mapper then reads its own settings from the same node.
		/// Missing attributes, an assembly that cannot be loaded, or a type that is not found or
		/// not suitable raise SpatialVUException.
		/// </summary>
		public static INumberColourMapper ReadNumberMapper(Layer layer, XmlNode node)
		{
			string assemblyName = Helpers.ChangeNamespace(XmlHelper.Attribute(node, "Type", string.Empty));
			string className = Helpers.ChangeNamespace(XmlHelper.Attribute(node, "Class", string.Empty));
			if (assemblyName == string.Empty || className == string.Empty)
			{
				throw new SpatialVUException("Invalid NumberColourMapper xml specifications");
			}
			Assembly ass = Helpers.LoadAssemblyAnyVersion(assemblyName);
			if (ass == null)
			{
				throw new SpatialVUException("Cant find assembly containing NumberColorMapper Assembly is :" + assemblyName);
			}
			Type mapperType = FindImplementingType<INumberColourMapper>(ass, className, true);
			// The layer is passed as the only constructor argument, so the mapper type needs a
			// constructor that accepts a Layer. Without one, Activator throws its own exception
			// rather than SpatialVUException.
			INumberColourMapper gco = mapperType == null ? null : Activator.CreateInstance(mapperType,
								BindingFlags.Default, null, new Object[] { layer }, System.Threading.Thread.CurrentThread.CurrentCulture, new Object[0]) as INumberColourMapper;
			if (gco == null)
			{
				throw new SpatialVUException("Cant create assembly of type : " + className + " from assembly " + assemblyName);
			}
			gco.ReadXML(node, false);
			return gco;
		}
		/// <summary>
		/// Returns the named type only when it exists, is neither abstract nor an interface, and is
		/// assignable to T, and returns null otherwise. With throwOnError false, Assembly.GetType
		/// returns null for an unknown name instead of throwing.
		/// </summary>
		private static Type FindImplementingType<T>(Assembly ass, string className, bool ignoreCase)
		{
			Type type = ass.GetType(className, false, ignoreCase);
			if (type == null || type.IsAbstract || type.IsInterface || !typeof(T).IsAssignableFrom(type))
			{
				return null;
			}
			return type;
		}
		/// <summary>
		/// Parses st as a whole document and uses its root element as the mapper node. Malformed
		/// XML makes LoadXml throw XmlException.
		/// </summary>
		public static INumberColourMapper ReadNumberMapper(Layer layer, string st)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(st);
			return ReadNumberMapper(layer, xmlDoc.DocumentElement);
		}
		/// <summary>
		/// This overload also reads the name and the Current flag.
		/// </summary>
		public void ReadXML(XmlNode xn)
		{
			ReadXML(xn, true);
		}

		/// <summary>
		/// Normalises a stored column reference to bracketed form. Null, empty or whitespace gives
		/// an empty string, and a value with none of EVIL_CHARS is wrapped: Sales becomes [Sales],
		/// and " Sales" becomes "[ Sales]" because nothing is trimmed. A value containing any of
		/// them, such as Price-Discount, is returned unchanged.
		/// </summary>
		public static string UpgradeColumnExp(string col)
		{
			if (string.IsNullOrWhiteSpace(col))
			{
				return string.Empty;
			}
			// A value already in brackets is rebuilt unchanged. An expression such as [a]+[b] also
			// starts with [ and ends with ], so it takes this branch and is returned as it was.
			if (col.StartsWith("[") && col.EndsWith("]"))
			{
				return "[" + col.Substring(1, col.Length - 2) + "]";
			}
			if (col.IndexOfAny(EVIL_CHARS) == -1)
			{
				return "[" + col + "]";
			}
			return col;
		}
		/// <summary>
		/// Accepts a Theme or LayerTheme element, compared ignoring case, and throws
		/// SpatialVUException for any other name. Children are found by name, so their order in the
		/// XML does not matter. A missing element is handled in one of three ways. Some values
		/// reset to a fallback (border width, scene tip, images, chart provider, heat map column
		/// and cells) and some are cleared (string mapper, image map). The rest keep their current
		/// value (font, text background, halo, transparency, number mapper, drape set, heat map
		/// colours).
		/// </summary>
		public void ReadXML(XmlNode xn, bool readName)
		{
			if (xn.Name.ToLower() != "theme" && xn.Name.ToLower() != "layertheme")
			{
				throw new SpatialVUException("Invalid theme format");
			}
			if (readName)
			{
				// Goes through the Name setter, so when the theme has a parent theme set,
				// ChangeName handles the rename.
				Name = XmlHelper.Attribute(xn, "Name", string.Empty);
				// Only a true Current attribute changes anything. Reading a theme with Current
				// false does not clear the layer's current theme.
				if (XmlHelper.AttributeBool(xn, "Current", false))
				{
					if (_Layer != null) _Layer.CurrentTheme = this;
				}
			}
			AnnotationPriority = XmlHelper.AttributeInt(xn, "AnnotationPriority", 0);
			// Column references are normalised with UpgradeColumnExp, so Sales in the XML is
			// stored as [Sales].
			ColourColumn = UpgradeColumnExp(XmlHelper.InnerText(xn, "ColourColumn", string.Empty));
			TextColumn = UpgradeColumnExp(XmlHelper.InnerText(xn, "TextColumn", string.Empty));
			// A missing TextFormat element gives an empty string rather than the field default
			// "0,0".
			TextFormat = XmlHelper.InnerText(xn, "TextFormat", string.Empty).Trim();
			ImageColumn = UpgradeColumnExp(XmlHelper.InnerText(xn, "ImageColumn", string.Empty));
			MinimumThemeScale = XmlHelper.InnerDouble(xn, "MinimumThemeScale", 0);
			// 0.6E9 is 600,000,000, the same value WriteXML treats as the default and leaves
			// unwritten.
			MaximumThemeScale = XmlHelper.InnerDouble(xn, "MaximumThemeScale", 0.6E9);
			MinimumScale = XmlHelper.InnerDouble(xn, "MinimumScale", 0);
			MaximumScale = XmlHelper.InnerDouble(xn, "MaximumScale", 0.6E9);
			MinimumScaleText = XmlHelper.InnerDouble(xn, "MinimumScaleText", 0);
			MaximumScaleText = XmlHelper.InnerDouble(xn, "MaximumScaleText", 0.6E9);
            NumberColourMapperFormatString = XmlHelper.InnerText(xn, "NumberColourMapperFormatString", "0,0");

			// These four helpers set separate properties, so their order among themselves does not
			// affect the result.
			ReadLineSettings(xn);
			ReadColourSettings(xn);
			ReadImageSettings(xn);
			ReadFontSettings(xn);

			XmlNode gridNode = xn.SelectSingleNode("GridMode");
			if (gridNode != null)
			{
				// Missing attributes fall back to HiddenLine and FillShaded. Names are parsed
				// ignoring case, and an unknown name makes Enum.Parse throw ArgumentException.
				string st = XmlHelper.Attribute(gridNode, "Current", "HiddenLine");
				GridDisplay = (GridZ.PresentationStyles)Enum.Parse(typeof(GridZ.PresentationStyles), st, true);
				st = XmlHelper.Attribute(gridNode, "Selected", "FillShaded");
				SelectedGridDisplay = (GridZ.PresentationStyles)Enum.Parse(typeof(GridZ.PresentationStyles), st, true);
			}

			XmlNode placementNode = xn.SelectSingleNode("Placement");
			if (placementNode != null)
			{
				// These assign the backing fields directly. When an ImagePlacement element exists,
				// the block further down sets the same two values again through the properties.
				_VerticalPlacement = XmlHelper.VerticalPlacementFromString(XmlHelper.Attribute(placementNode, "Vertical", "Center"));
				_HorizontalPlacement = XmlHelper.HorizontalPlacementFromString(XmlHelper.Attribute(placementNode, "Horizontal", "Center"));
			}

			// The XPath union matches either element name, and SelectSingleNode takes the first
			// match in document order. The switch further down reads the same node again and
			// assigns the properties, so its result is what the theme keeps.
			XmlNode placementNodeText = xn.SelectSingleNode("PlacementText|TextPlacement");
			if (placementNodeText != null)
			{
				_TextVerticalPlacement = XmlHelper.VerticalPlacementFromString(XmlHelper.Attribute(placementNodeText, "Vertical", "Center"));
				_TextHorizontalPlacement = XmlHelper.HorizontalPlacementFromString(XmlHelper.Attribute(placementNodeText, "Horizontal", "Center"));
			}


			XmlNode locationPriorityNode = xn.SelectSingleNode("LabelLocationPriority");
			if (locationPriorityNode != null)
			{
				_TextPlacements.TopLeft = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "TopLeft", string.Empty));
				_TextPlacements.TopCenter = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "TopCenter", string.Empty));
				_TextPlacements.TopRight = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "TopRight", string.Empty));
				_TextPlacements.MiddleLeft = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "CenterLeft", string.Empty));
				_TextPlacements.MiddleCenter = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "Center", string.Empty));
				_TextPlacements.MiddleRight = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "MiddleRight", string.Empty));
				_TextPlacements.BottomLeft = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "BottomLeft", string.Empty));
				_TextPlacements.BottomCenter = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "BottomCenter", string.Empty));
				_TextPlacements.BottomRight = Helpers.PlacementPriorityFromString(XmlHelper.Attribute(locationPriorityNode, "BottomRight", string.Empty));
			}

			XmlNode UniqueLabelNode = xn.SelectSingleNode("UniqueLabels");
			if (UniqueLabelNode != null)
			{
				UniqueTextLabels = string.Compare("true", XmlHelper.Attribute(UniqueLabelNode, "Enabled", string.Empty), true) == 0;
			}
			XmlNode alignTextNode = xn.SelectSingleNode("LabelAlignment");
			if (alignTextNode != null)
			{
				// The attribute has the same name as its element, LabelAlignment, which matches
				// what WriteXML writes.
				_AlignText = XmlHelper.AttributeBool(alignTextNode, "LabelAlignment", false);
			}
			XmlNode sceneTipNode = xn.SelectSingleNode("SceneTip");
			if(sceneTipNode != null)
            {
				// The tip is the element's inner text, which WriteFontSettings writes.
				_SceneTip = sceneTipNode.InnerText;
				_ShowSceneTip = XmlHelper.AttributeBool(sceneTipNode, "replaceLabels", false);
            }
            else
            {
				_SceneTip = string.Empty;
				_ShowSceneTip = false;
            }
			XmlNode backgroundNode = xn.SelectSingleNode("TextBackground");
			if (backgroundNode != null)
			{
				// These defaults apply only when TextBackground exists but lacks an attribute:
				// width 1, a light grey background, a black border and padding 1. Without the
				// element, none of these values changes.
				_TextBorderWidth = XmlHelper.AttributeInt(backgroundNode, "Width", 1);
				_TextBackgroundColor = Helpers.AttributeColor(backgroundNode, "BackgroundColor", Color.LightGray);
				_TextBorderColor = Helpers.AttributeColor(backgroundNode, "BorderColor", Color.Black);
				_TextPadding = XmlHelper.AttributeInt(backgroundNode, "Padding", 1);
				UseThemeColourForTextBackGround= XmlHelper.AttributeBool(backgroundNode, "UseThemeColour", false);
			}

			XmlNode haloNode = xn.SelectSingleNode("TextHalo");
			if (haloNode != null)
			{
				// When TextHalo exists, a missing width gives 1 and a missing colour gives white.
				// Without the element, both values stay as they are.
				_TextHaloWidth = XmlHelper.AttributeInt(haloNode, "Width", 1);
				_TextHaloColour = Helpers.AttributeColor(haloNode, "Color", Color.White);
			}
			XmlNode visibleNode = xn.SelectSingleNode("TextVisible");
			if (visibleNode != null)
			{
				// Text is hidden only when the element is present with Visible false, which is the
				// only case in which WriteXML writes it.
				_TextVisible = XmlHelper.AttributeBool(visibleNode, "Visible", true);
			}
			XmlNode borderNode = xn.SelectSingleNode("Border");
			if (borderNode != null)
			{
				// When Border exists, missing attributes give the default pattern, width 0, black,
				// and dash and space lengths of 1.
				BorderPattern = XmlHelper.AttributeLinePattern(borderNode, "Pattern", default(LinePattern));
				BorderWidth = XmlHelper.AttributeDouble(borderNode, "Width", 0);
				BorderColor = Helpers.AttributeColor(borderNode, "Color", Color.Black);
				BorderDashLength= XmlHelper.AttributeSingle(borderNode, "DashLength", 1);
				BorderDashSpaceLength = XmlHelper.AttributeSingle(borderNode, "DashSpaceLength", 1);
			}
			else
			{
				// WriteXML writes Border only for a non-zero width, so a saved theme without a
				// border reads back with width 0.
				BorderWidth = 0;
			}
			XmlNode transparencyNode = xn.SelectSingleNode("allNodes_Transparency");

            if (transparencyNode != null)
            {
		        // The attribute is read as a double and narrowed to float.
		        Transparency = (float)XmlHelper.AttributeDouble(transparencyNode, "NumberXSample", 0.0);
			}
            XmlNode stringMapNode = xn.SelectSingleNode("StringColourMapping");
			// The string mapper is cleared on every read, so a theme read without
			// StringColourMapping ends up with no string mappings.
			StringColourMapper.Clear();
			if (stringMapNode != null)
			{
				StringColourMapper.ReadXml(stringMapNode);
			}
			XmlNode numberMapNode = xn.SelectSingleNode("NumberColourMapper");
			if (numberMapNode != null)
			{
				// Without the element, the current number mapper stays in place.
				NumberColourMapper =ReadNumberMapper(_Layer, numberMapNode);
			}

			// Each ImageMapItem under ImageMap becomes a new item whose image wrapper reads itself
			// from the item node. Visible defaults to true, and Description is copied from
			// StringMapped.
			XmlNodeList imageMapNodes = xn.SelectNodes("ImageMap/ImageMapItem");
			ImageMap.Clear();
			foreach (XmlNode node in imageMapNodes)
			{
				LayerThemeItem ali = new LayerThemeItem(_Layer);
				ali.ImageWrapper = new ImageWrapper();
				ali.ImageWrapper.ReadXML(node);
				ali.StringMapped = XmlHelper.Attribute(node, "StringMapped", string.Empty);
				ali.Visible = XmlHelper.AttributeBool(node, "Visible", true);
				ali.Description = ali.StringMapped;
				if (ImageMap.ContainsKey(ali.StringMapped))
				{
					// A StringMapped value the dictionary's comparer already holds aborts the
					// read. Everything read above has already been applied, so the theme is left
					// partly updated.
					throw new SpatialVUException("Duplicate string values in ImageMap String=" + ali.StringMapped + " found while configuring theme " + Name);
				}
				ImageMap.Add(ali.StringMapped, ali);
			}

			XmlNode chartProviderNode = xn.SelectSingleNode("CinemaChart");
			if (chartProviderNode != null)
			{
				// Width, height and visibility are read whenever CinemaChart exists, even when it
				// has no NewtonChart child and the provider ends up null.
				ChartWidth = XmlHelper.AttributeInt(chartProviderNode, "Width", 32);
				ChartHeight = XmlHelper.AttributeInt(chartProviderNode, "Height", 32);
				ChartVisible = XmlHelper.AttributeBool(chartProviderNode, "Visible", false);
				XmlNode chartProviderNode2 = chartProviderNode.SelectSingleNode("NewtonChart");
				if (chartProviderNode2 != null)
				{
					// Unlike ReadNumberMapper, this lookup matches the class name case-sensitively
					// and builds the type with its parameterless constructor.
					string asm = Helpers.ChangeNamespace(XmlHelper.Attribute(chartProviderNode2, "Type", string.Empty));
					string cls = Helpers.ChangeNamespace(XmlHelper.Attribute(chartProviderNode2, "Class", string.Empty));
					if (asm == string.Empty || cls == string.Empty)
					{
						throw new SpatialVUException("Invalid chart provider xml specifications");
					}
					Assembly ass = Helpers.LoadAssemblyAnyVersion(asm);
					Type chartType = FindImplementingType<IChartProvider>(ass, cls, false);
					ChartProvider = chartType == null ? null : Activator.CreateInstance(chartType) as IChartProvider;
					if (ChartProvider == null)
					{
						throw new SpatialVUException("Cant create chart provider of type : " + cls + " from assembly " + asm);
					}
					// The provider reads its own settings from the NewtonChart node. WriteXML
					// likewise lets the provider write inside CinemaChart.
					ChartProvider.ReadXML(chartProviderNode2);
				}
				else
				{
					ChartProvider = null;
				}
			}
			else
			{
				ChartProvider = null;
			}

			XmlNode startNode = xn.SelectSingleNode("StartImage");
			// Each image is replaced by a fresh wrapper before reading, so an image missing from
			// the XML ends up empty instead of keeping the old one.
			StartImage = new ImageWrapper();
			if (startNode != null)
			{
				StartImage.ReadXML(startNode);
			}
			XmlNode endNode = xn.SelectSingleNode("EndImage");
			EndImage = new ImageWrapper();
			if (endNode != null)
			{
				EndImage.ReadXML(endNode);
			}
			XmlNode defaultNode = xn.SelectSingleNode("DefaultImage");
			DefaultImage = new ImageWrapper();
			if (defaultNode != null)
			{
				DefaultImage.ReadXML(defaultNode);
			}
			XmlNode selectedNode = xn.SelectSingleNode("SelectedImage");
			SelectedImage = new ImageWrapper();
			if (selectedNode != null)
			{
				SelectedImage.ReadXML(selectedNode);
			}


			// Only top and bottom, or left and right, compared in lower case, pick a side. Any
			// other text, including VCenter and Center as WriteXML writes them, gives the centre
			// values.
			XmlNode imagePlacement = xn.SelectSingleNode("ImagePlacement");
			if (imagePlacement != null)
			{
				switch (XmlHelper.Attribute(imagePlacement, "Vertical", "Center").ToLower())
				{
					case "top":
						VerticalPlacement = VerticalPlacement.Top;
						break;
					case "bottom":
						VerticalPlacement = VerticalPlacement.Bottom;
						break;
					default:
						VerticalPlacement = VerticalPlacement.VCenter;
						break;
				}
				switch (XmlHelper.Attribute(imagePlacement, "Horizontal", "Center").ToLower())
				{
					case "left":
						HorizontalPlacement = HorizontalPlacement.Left;
						break;
					case "right":
						HorizontalPlacement = HorizontalPlacement.Right;
						break;
					default:
						HorizontalPlacement = HorizontalPlacement.Center;
						break;
				}
			}
			// Uses the same mapping as ImagePlacement and applies it through the properties, so
			// Layer.SetModified runs when a value changes.
			XmlNode textPlacement = xn.SelectSingleNode("PlacementText|TextPlacement");
			if (textPlacement != null)
			{
				switch (XmlHelper.Attribute(textPlacement, "Vertical", "Center").ToLower())
				{
					case "top":
						TextVerticalPlacement = VerticalPlacement.Top;
						break;
					case "bottom":
						TextVerticalPlacement = VerticalPlacement.Bottom;
						break;
					default:
						TextVerticalPlacement = VerticalPlacement.VCenter;
						break;
				}
				switch (XmlHelper.Attribute(textPlacement, "Horizontal", "Center").ToLower())
				{
					case "left":
						TextHorizontalPlacement = HorizontalPlacement.Left;
						break;
					case "right":
						TextHorizontalPlacement = HorizontalPlacement.Right;
						break;
					default:
						TextHorizontalPlacement = HorizontalPlacement.Center;
						break;
				}
			}
			// Min and Max fall back to 0.5 and 3, MinValue to 0 and MaxValue to 100. The values
			// are read as floats, and the two value bounds are widened into double fields.
			XmlNode thicknessNode = xn.SelectSingleNode("ThicknessColumn");
			if (thicknessNode != null)
			{
				_ThickNessColumn = UpgradeColumnExp(thicknessNode.InnerText);
				_MinThickness = XmlHelper.AttributeSingle(thicknessNode, "Min", 0.5f);
				_MaxThickness = XmlHelper.AttributeSingle(thicknessNode, "Max", 3.0f);
				_ThicknessMinValue = XmlHelper.AttributeSingle(thicknessNode, "MinValue", 0.0f);
                _ThicknessMaxValue = XmlHelper.AttributeSingle(thicknessNode, "MaxValue", 100.0f);
			}
			XmlNode imageSizeNode = xn.SelectSingleNode("ImageSizeColumn");
			if (imageSizeNode != null)
			{
				_ImageSizeColumn = UpgradeColumnExp(imageSizeNode.InnerText);
				_ImageScaleFrom = XmlHelper.AttributeSingle(imageSizeNode, "From", 0.5f);
				_ImageScaleTo = XmlHelper.AttributeSingle(imageSizeNode, "To", 1.5f);
				_ImageScaleMinValue = XmlHelper.AttributeSingle(imageSizeNode, "MinValue", 0.0f);
                _ImageScaleMaxValue = XmlHelper.AttributeSingle(imageSizeNode, "MaxValue", 100.0f);
			}
			var columnSpecsNode = xn.SelectSingleNode("ColumnSpecs");
			// Without ColumnSpecs, only GeoType is reset to Default, and the other column spec
			// settings stay as they were.
			if (columnSpecsNode != null)
				{_ColumnSpecs.ReadXML(columnSpecsNode);} else{_ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Default;}
			XmlNode heatMapNode = xn.SelectSingleNode("HeatMap");
			if (heatMapNode != null)
			{
                _HeatMapColumn = UpgradeColumnExp(XmlHelper.Attribute(heatMapNode, "Column", string.Empty));
				// This Enum.Parse overload is case-sensitive, so the text must match an
				// AggregationEnum member exactly, as HeatMapAggregation.ToString writes it. An
				// unknown name throws ArgumentException, and a missing attribute gives Mean.
				_HeatMapAggregation = (AggregationEnum)Enum.Parse(typeof(AggregationEnum), XmlHelper.Attribute(heatMapNode, "Aggregation", "Mean"));
				_HeatMapXCells = XmlHelper.AttributeInt(heatMapNode, "XCells", 50);
				_HeatMapYCells = XmlHelper.AttributeInt(heatMapNode, "YCells", 50);
				// The colours are replaced only when HeatMap exists. A HeatMap element with no
				// HeatMapColour children leaves the list empty.
				_HeatMapColours.Clear();
				foreach (XmlNode hmi in heatMapNode.SelectNodes("HeatMapColour"))
				{
					// The colour is read as an SVUColor, red when the attribute is missing, and
					// converted to a Color. WriteXML converts it back through its ARGB value.
					_HeatMapColours.Add(new LayerThemeItem(_Layer)
					{
                        Color = XmlHelper.AttributeSVUColor(hmi, "Colour", SVUColor.Red).Color(),
						Visible = XmlHelper.AttributeBool(hmi, "Visible", true),
						Description = XmlHelper.InnerText(hmi, string.Empty, string.Empty)
					});
				}
			}
			else
			{
				// Without HeatMap, the column is cleared and the aggregation and grid size are
				// reset, but the colour list keeps its items.
				_HeatMapColumn = string.Empty;
				_HeatMapXCells = 50;
				_HeatMapYCells = 50;
				_HeatMapAggregation = AggregationEnum.Count;
			}

			XmlNode drapeNode = xn.SelectSingleNode("DrapeSettings");
			if (drapeNode != null)
			{
				// A new DrapeSet is created and filled when the element exists. Otherwise the
				// existing set stays.
				drapeSet = new DrapeSet();
				drapeSet.ReadXML(drapeNode);
			}
			
		}

        /// <summary>
        /// Builds a new Font only when a Font element exists, and otherwise keeps the current font
        /// and colour. The style combines bits 1, 2 and 4, which are FontStyle Bold, Italic and
        /// Underline, so Bold and Underline both true gives 5. Size must be present and greater
        /// than zero, because the Font constructor throws ArgumentException otherwise.
        /// </summary>
        private void ReadFontSettings(XmlNode xn)
        {
            XmlNode fontNode = xn.SelectSingleNode("Font");

            if (fontNode != null)
            {
                Font = new Font(XmlHelper.Attribute(fontNode, "FamilyName", "Arial"),
                                (float)XmlHelper.AttributeDouble(fontNode, "Size", 0.0),
                                (FontStyle)((XmlHelper.AttributeBool(fontNode, "Bold", false) ? 1 : 0) |
                                (XmlHelper.AttributeBool(fontNode, "Italic", false) ? 2 : 0) |
                                (XmlHelper.AttributeBool(fontNode, "Underline", false) ? 4 : 0)));
                // SandyBrown applies only when Font exists without a Color attribute.
                FontColour = Helpers.AttributeColor(fontNode, "Color", Color.SandyBrown);
            }
        }

        /// <summary>
        /// Each value comes from a child element's text, with 0 or false when that element is
        /// missing. The values go through the properties and therefore through Layer.SetValue.
        /// WriteXML itself writes AlignEndImage and AlignStartImage, and they are found here by
        /// name.
        /// </summary>
        private void ReadImageSettings(XmlNode xn)
        {
            ImageGap = XmlHelper.InnerDouble(xn, "ImageGap", 0);
            AlignImageAlongObject = XmlHelper.InnerBool(xn, "AlignImageAlong", false);
            UseImageAsFill = XmlHelper.InnerBool(xn, "UseImageAsFill", false);
            ShowEndImageIfClosed = XmlHelper.InnerBool(xn, "ShowWhenClosed", false);
            AlignEndImage = XmlHelper.InnerBool(xn, "AlignEndImage", false);
            AlignStartImage = XmlHelper.InnerBool(xn, "AlignStartImage", false);
        }

        /// <summary>
        /// Two spellings are accepted for each colour. Colour is tried first, and if it yields
        /// White, whether written that way or missing, DefaultColour is read instead with White
        /// again as the fallback. For example, Colour blue with DefaultColour red gives blue, and
        /// DefaultColour red alone gives red. SelectedColour works the same way, with Purple as the
        /// fallback and SelectedColor as the other spelling.
        /// </summary>
        private void ReadColourSettings(XmlNode xn)
        {
            DefaultColour = XmlHelper.InnerSVUColor(xn, "Colour", SVUColor.White);
            if ((int)DefaultColour == (int)SVUColor.White)
            {
                DefaultColour = XmlHelper.InnerSVUColor(xn, "DefaultColour", SVUColor.White);
            }

            SelectedColour = XmlHelper.InnerSVUColor(xn, "SelectedColour", SVUColor.Purple);
            if ((int)SelectedColour == (int)SVUColor.Purple)
            {
                SelectedColour = XmlHelper.InnerSVUColor(xn, "SelectedColor", SVUColor.Purple);
            }
        }

        /// <summary>
        /// A Width element sets LineWidth first. When a Thickness element is present, it overrides
        /// LineWidth with its own Width attribute and also sets the pattern, pattern length and
        /// space length, with the lengths defaulting to 1. So Width 2 plus a Thickness element
        /// without a Width attribute leaves LineWidth at 0.
        /// </summary>
        private void ReadLineSettings(XmlNode xn)
        {
            LineWidth = XmlHelper.InnerDouble(xn, "Width", 0);

            XmlNode thicknessNode = xn.SelectSingleNode("Thickness");
            if (thicknessNode != null)
            {
                LineWidth = XmlHelper.AttributeDouble(thicknessNode, "Width", 0);
                LinePattern = XmlHelper.AttributeLinePattern(thicknessNode, "Pattern", default(LinePattern));
                LinePatternLength = XmlHelper.AttributeSingle(thicknessNode, "PatternLength", 1);
                LineSpaceLength = XmlHelper.AttributeSingle(thicknessNode, "SpaceLength", 1);
            }

            SelectedThickness = XmlHelper.InnerDouble(xn, "SelectedWidth", 0);
            FillSelected = XmlHelper.InnerBool(xn, "FillSelected", false);
        }

        /// <summary>
        /// Writes the width twice, as a Width element and inside Thickness, and only when it is not
        /// zero, so ReadLineSettings's fallback of 0 restores the skipped case. The pattern and its
        /// lengths are not saved when the width is 0.
        /// </summary>
        private void WriteLineSettings(XmlWriter xw)
        {
            if (this.LineWidth != 0)
            {
                xw.WriteStartElement("Width");
                xw.WriteString(NumberFormatter.ToString(LineWidth));
                xw.WriteEndElement();

                xw.WriteStartElement("Thickness");
                xw.WriteAttributeString("Width", NumberFormatter.ToString(LineWidth));
                xw.WriteAttributeString("Pattern", XmlHelper.LinePatternToString(LinePattern));
                xw.WriteAttributeString("PatternLength", NumberFormatter.ToString(LinePatternLength));
                xw.WriteAttributeString("SpaceLength", NumberFormatter.ToString(LineSpaceLength));
                xw.WriteEndElement();
            }
            // Written on every call as True or False from bool.ToString, which ReadLineSettings
            // reads back as a bool.
            xw.WriteStartElement("FillSelected");
            xw.WriteString(FillSelected.ToString());
            xw.WriteEndElement();
            if (this.SelectedThickness != 0)
            {
                xw.WriteStartElement("SelectedWidth");
                xw.WriteString(NumberFormatter.ToString(SelectedThickness));
                xw.WriteEndElement();
            }
        }

        private void WriteColourSettings(XmlWriter xw)
        {
            xw.WriteStartElement("Colour");
            xw.WriteString(XmlHelper.ColorToString(DefaultColour));
            xw.WriteEndElement();

            // The selected colour is written unless it is Purple.
            if ((int)SelectedColour != (int)SVUColor.Purple)
            {
                xw.WriteStartElement("SelectedColour");
                xw.WriteString(XmlHelper.ColorToString(SelectedColour));
                xw.WriteEndElement();
            }
        }

        private void WriteFontSettings(XmlWriter xw)
        {
            // The Font element is skipped only when the font is the family and size above, regular
            // in style and black. In every other case it is written together with its colour.
            if ((Font.Name != "Microsoft Sans Serif") || (Font.Size != 8.0f) || (Font.Style != FontStyle.Regular) || (FontColour != Color.Black))
            {
                xw.WriteStartElement("Font");
                xw.WriteAttributeString("FamilyName", Font.Name);
                xw.WriteAttributeString("Size", NumberFormatter.ToString(Font.Size));
                xw.WriteAttributeString("Italic", Font.Italic.ToString());
                xw.WriteAttributeString("Bold", Font.Bold.ToString());
                xw.WriteAttributeString("Underline", Font.Underline.ToString());
                xw.WriteAttributeString("Color", Helpers.ColorToString(FontColour));
                xw.WriteEndElement();
            }
            // The scene tip is written here alongside the font settings. Only a non-empty tip is
            // saved, and ReadXML treats a missing element as an empty tip with ShowSceneTip false.
            if (_SceneTip != string.Empty)
            {
				xw.WriteStartElement("SceneTip");
				xw.WriteAttributeString("replaceLabels", _ShowSceneTip.ToString()) ;
                xw.WriteString(_SceneTip);
                xw.WriteEndElement();
            }
        }

        /// <summary>
        /// Each element is written only for a non-default value, meaning a non-zero gap or a true
        /// flag, which matches the 0 and false fallbacks in ReadImageSettings.
        /// </summary>
        private void WriteImageSettings(XmlWriter xw)
        {
            if (_ImageGap != 0)
            {
                xw.WriteStartElement("ImageGap");
                xw.WriteString(NumberFormatter.ToString(_ImageGap));
                xw.WriteEndElement();
            }
            if (AlignImageAlongObject)
            {
                xw.WriteStartElement("AlignImageAlong");
                xw.WriteString(AlignImageAlongObject.ToString());
                xw.WriteEndElement();
            }
            if (ShowEndImageIfClosed)
            {
                xw.WriteStartElement("ShowWhenClosed");
                xw.WriteString(ShowEndImageIfClosed.ToString());
                xw.WriteEndElement();
            }
            if (UseImageAsFill)
            {
                xw.WriteStartElement("UseImageAsFill");
                xw.WriteString(UseImageAsFill.ToString());
                xw.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one Theme element. Many settings are left out when they equal the reader's
        /// fallback. GridMode, Placement, LabelLocationPriority, ImagePlacement, TextPlacement,
        /// ThicknessColumn and ImageSizeColumn are always written, and the column specs writer is
        /// always called. Layer must not be null, because the Current attribute compares
        /// Layer.CurrentTheme with this theme. The element order differs from ReadXML's, which does
        /// not matter because the reader finds children by name.
        /// </summary>
        public void WriteXML(XmlWriter xw, bool serializeData = true)
		{
			xw.WriteStartElement("Theme");
			if (AnnotationPriority != 0)
			{
				xw.WriteAttributeString("AnnotationPriority", AnnotationPriority.ToString());
			}
			// The raw field is written, even when it is empty.
			xw.WriteAttributeString("Name", _Name);
			// Current is "True" only for the layer's current theme. ReadXML with readName true
			// makes the theme current again from this attribute.
			xw.WriteAttributeString("Current", (_Layer.CurrentTheme == this) ? "True" : "False");
			if (MinimumThemeScale != 0)
			{
				xw.WriteStartElement("MinimumThemeScale");
				xw.WriteString(NumberFormatter.ToString(MinimumThemeScale));
				xw.WriteEndElement();
			}
			// 600000000 equals 0.6E9, ReadXML's fallback, so only other values are saved.
			if (MaximumThemeScale != 600000000)
			{
				xw.WriteStartElement("MaximumThemeScale");
				xw.WriteString(NumberFormatter.ToString(MaximumThemeScale));
				xw.WriteEndElement();
			}
			if (MinimumScale != 0)
			{
				xw.WriteStartElement("MinimumScale");
				xw.WriteString(NumberFormatter.ToString(MinimumScale));
				xw.WriteEndElement();
			}
			if (MaximumScale != 600000000)
			{
				xw.WriteStartElement("MaximumScale");
				xw.WriteString(NumberFormatter.ToString(MaximumScale));
				xw.WriteEndElement();
			}
			// The text scale is written only when it differs from its default of 0.
			if (MinimumScaleText != 0)
			{
				xw.WriteStartElement("MinimumScaleText");
				xw.WriteString(NumberFormatter.ToString(MinimumScaleText));
				xw.WriteEndElement();
			}
			if (MaximumScaleText != 600000000)
			{
				xw.WriteStartElement("MaximumScaleText");
				xw.WriteString(NumberFormatter.ToString(MaximumScaleText));
				xw.WriteEndElement();
			}
            if (NumberColourMapperFormatString != "0,0")
            {
                xw.WriteStartElement("NumberColourMapperFormatString");
                xw.WriteString(NumberColourMapperFormatString);
                xw.WriteEndElement();
            }
            // Columns are compared after trimming, so a whitespace-only column is not written.
            // UpgradeColumnExp would turn such a value into an empty string on reading anyway.
            if (ColourColumn.Trim() != string.Empty)
			{
				xw.WriteStartElement("ColourColumn");
				xw.WriteString(ColourColumn);
				xw.WriteEndElement();
			}
			if (TextColumn.Trim() != string.Empty)
			{
				xw.WriteStartElement("TextColumn");
				xw.WriteString(TextColumn);
				xw.WriteEndElement();
			}
			if (TextFormat.Trim() != string.Empty)
			{
				xw.WriteStartElement("TextFormat");
				xw.WriteString(TextFormat);
				xw.WriteEndElement();
			}
			if (ImageColumn.Trim() != string.Empty)
			{
				xw.WriteStartElement("ImageColumn");
				xw.WriteString(ImageColumn);
				xw.WriteEndElement();
			}

            WriteImageSettings(xw);
            WriteLineSettings(xw);
            WriteColourSettings(xw);
            WriteFontSettings(xw);

            // GridMode uses the enum member names, which ReadXML parses back ignoring case.
            xw.WriteStartElement("GridMode");
			xw.WriteAttributeString("Current", GridDisplay.ToString());
			xw.WriteAttributeString("Selected", SelectedGridDisplay.ToString());
			xw.WriteEndElement();

			// These values are written here as Placement and again below as ImagePlacement. On
			// reading, ImagePlacement is applied last and decides the result.
			xw.WriteStartElement("Placement");
			xw.WriteAttributeString("Horizontal", HorizontalPlacement.ToString());
			xw.WriteAttributeString("Vertical", VerticalPlacement.ToString());
			xw.WriteEndElement();
			xw.WriteStartElement("LabelLocationPriority");
			xw.WriteAttributeString("TopLeft", TextPlacements.TopLeft.ToString());
			xw.WriteAttributeString("TopCenter", TextPlacements.TopCenter.ToString());
			xw.WriteAttributeString("TopRight", TextPlacements.TopRight.ToString());
			xw.WriteAttributeString("CenterLeft", TextPlacements.MiddleLeft.ToString());
			xw.WriteAttributeString("Center", TextPlacements.MiddleCenter.ToString());
			xw.WriteAttributeString("MiddleRight", TextPlacements.MiddleRight.ToString());
			xw.WriteAttributeString("BottomLeft", TextPlacements.BottomLeft.ToString());
			xw.WriteAttributeString("BottomCenter", TextPlacements.BottomCenter.ToString());
			xw.WriteAttributeString("BottomRight", TextPlacements.BottomRight.ToString());
			xw.WriteEndElement();

			// The element is written when any of the three values differs from its default, and it
			// then carries all five values, including the padding and the border colour.
			if (TextBorderWidth != 0 || TextBackgroundColor != Color.Transparent || UseThemeColourForTextBackGround )
			{
				xw.WriteStartElement("TextBackground");
				xw.WriteAttributeString("Width", TextBorderWidth.ToString());
				xw.WriteAttributeString("BackgroundColor", Helpers.ColorToString(TextBackgroundColor));
				xw.WriteAttributeString("BorderColor", Helpers.ColorToString(TextBorderColor));
				xw.WriteAttributeString("Padding", TextPadding.ToString());
				xw.WriteAttributeString("UseThemeColour", UseThemeColourForTextBackGround.ToString());
				xw.WriteEndElement();
			}
			// The default halo colour is White, which never equals Color.Empty, so this element is
			// written unless the width is 0 and the colour has been set to Color.Empty.
			if (TextHaloWidth != 0 || TextHaloColour != Color.Empty)
			{
				xw.WriteStartElement("TextHalo");
				xw.WriteAttributeString("Width", TextHaloWidth.ToString());
				xw.WriteAttributeString("Color", Helpers.ColorToString(TextHaloColour));
				xw.WriteEndElement();
			}
			if (!TextVisible)
			{
				xw.WriteStartElement("TextVisible");
				xw.WriteAttributeString("Visible", TextVisible.ToString());
				xw.WriteEndElement();
			}
			if (UniqueTextLabels)
			{
				xw.WriteStartElement("UniqueLabels");
				xw.WriteAttributeString("Enabled", UniqueTextLabels.ToString());
				xw.WriteEndElement();
			}
			if (AlignText)
			{
				xw.WriteStartElement("LabelAlignment");
				xw.WriteAttributeString("LabelAlignment", AlignText.ToString());
				xw.WriteEndElement();
			}
			if (BorderWidth != 0)
			{
				xw.WriteStartElement("Border");
				xw.WriteAttributeString("Width", NumberFormatter.ToString(BorderWidth));
				xw.WriteAttributeString("Color", Helpers.ColorToString(BorderColor));
				xw.WriteAttributeString("Pattern", XmlHelper.LinePatternToString(BorderPattern));
				xw.WriteAttributeString("DashLength", NumberFormatter.ToString(BorderDashLength));
				xw.WriteAttributeString("DashSpaceLength", NumberFormatter.ToString(BorderDashSpaceLength));
				xw.WriteEndElement();
			}

			// The value is written under the NumberXSample attribute, which is where ReadXML looks
			// for it.
			if (Transparency !=0)
            {
				xw.WriteStartElement("allNodes_Transparency");
				xw.WriteAttributeString("NumberXSample", NumberFormatter.ToString(_Transparency));
				xw.WriteEndElement();
			}

			// The mapper writes its own element. ReadXML looks for it under the name
			// StringColourMapping.
			if (StringColourMapper.Count>0)
			{
				StringColourMapper.WriteXml(xw);
			}
			// Init always creates a number mapper, so this is skipped only after
			// NumberColourMapper has been set to null. ReadNumberMapper needs the Type and Class
			// attributes to read the mapper back.
			if (NumberColourMapper != null)
			{
				NumberColourMapper.WriteXML(xw);
			}
			if (ChartProvider != null)
			{
				xw.WriteStartElement("CinemaChart");
				xw.WriteAttributeString("Width", ChartWidth.ToString());
				xw.WriteAttributeString("Height", ChartHeight.ToString());
				xw.WriteAttributeString("Visible", ChartVisible.ToString());
				ChartProvider.WriteXML(xw);
				xw.WriteEndElement();
			}
			// Each item is written with its dictionary key as StringMapped, so the reader's
			// duplicate check sees the same keys.
			if (ImageMap.Count > 0)
			{
				xw.WriteStartElement("ImageMap");
				foreach (KeyValuePair<string, LayerThemeItem> kvp in ImageMap)
				{
					xw.WriteStartElement("ImageMapItem");
					xw.WriteAttributeString("StringMapped", kvp.Key);
					xw.WriteAttributeString("Visible", kvp.Value.Visible.ToString());
					kvp.Value.ImageWrapper.WriteXML(xw, true);
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
			}
			if (StartImage != null && !StartImage.IsEmpty)
			{
				xw.WriteStartElement("StartImage");
				StartImage.WriteXML(xw, true);
				xw.WriteEndElement();
			}
			if (EndImage != null && !EndImage.IsEmpty)
			{
				xw.WriteStartElement("EndImage");
				EndImage.WriteXML(xw, true);
				xw.WriteEndElement();
			}
			if (AlignEndImage)
			{
				xw.WriteStartElement("AlignEndImage");
				xw.WriteString(AlignEndImage.ToString());
				xw.WriteEndElement();
			}
			if (AlignStartImage)
			{
				xw.WriteStartElement("AlignStartImage");
				xw.WriteString(AlignStartImage.ToString());
				xw.WriteEndElement();
			}
			if (DefaultImage != null && !DefaultImage.IsEmpty)
			{
				xw.WriteStartElement("DefaultImage");
				DefaultImage.WriteXML(xw, true);
				xw.WriteEndElement();
			}
			if (SelectedImage != null && !SelectedImage.IsEmpty)
			{
				xw.WriteStartElement("SelectedImage");
				SelectedImage.WriteXML(xw, true);
				xw.WriteEndElement();
			}

			// This element is always written, so on reading the image placement is always set
			// through the properties.
			xw.WriteStartElement("ImagePlacement");
			xw.WriteAttributeString("Vertical", VerticalPlacement.ToString());
			xw.WriteAttributeString("Horizontal", HorizontalPlacement.ToString());
			xw.WriteEndElement();

			// Written under the name TextPlacement. ReadXML accepts either this name or
			// PlacementText.
			xw.WriteStartElement("TextPlacement");
			xw.WriteAttributeString("Vertical", TextVerticalPlacement.ToString());
			xw.WriteAttributeString("Horizontal", TextHorizontalPlacement.ToString());
			xw.WriteEndElement();

			// This element is always written, with empty text when no column is set.
			// UpgradeColumnExp turns that back into an empty string.
			xw.WriteStartElement("ThicknessColumn");
			xw.WriteAttributeString("Min", NumberFormatter.ToString(_MinThickness));
			xw.WriteAttributeString("Max", NumberFormatter.ToString(_MaxThickness));
			xw.WriteAttributeString("MinValue", NumberFormatter.ToString(_ThicknessMinValue));
			xw.WriteAttributeString("MaxValue", NumberFormatter.ToString(_ThicknessMaxValue));
			xw.WriteString(_ThickNessColumn);
			xw.WriteEndElement();

			xw.WriteStartElement("ImageSizeColumn");
			xw.WriteAttributeString("From", NumberFormatter.ToString(_ImageScaleFrom));
			xw.WriteAttributeString("To", NumberFormatter.ToString(_ImageScaleTo));
			xw.WriteAttributeString("MinValue", NumberFormatter.ToString(_ImageScaleMinValue));
			xw.WriteAttributeString("MaxValue", NumberFormatter.ToString(_ImageScaleMaxValue));
			xw.WriteString(_ImageSizeColumn);
			xw.WriteEndElement();
			_ColumnSpecs.WriteXML(xw,true);
			// The heat map settings, including the colours, are saved only when a column is set. A
			// theme saved without the element reads back as Count with 50 by 50 cells.
			if (HeatMapColumn.Trim() != string.Empty)
			{
				xw.WriteStartElement("HeatMap");
				xw.WriteAttributeString("Column", HeatMapColumn);
				xw.WriteAttributeString("Aggregation", HeatMapAggregation.ToString());
				xw.WriteAttributeString("XCells", _HeatMapXCells.ToString());
				xw.WriteAttributeString("YCells", _HeatMapYCells.ToString());
				foreach (LayerThemeItem hmi in _HeatMapColours)
				{
					xw.WriteStartElement("HeatMapColour");
					
						// The Color is converted to an SVUColor through its ARGB value, the form
						// AttributeSVUColor reads back.
						xw.WriteAttributeString("Colour", SVUColor.FromArgb(hmi.Color.ToArgb()).ToString());
					
					xw.WriteAttributeString("Visible", hmi.Visible.ToString());
					xw.WriteString(hmi.Description);
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
			}
			// Only a non-empty drape set is written. When the element is absent, ReadXML keeps the
			// existing set.
			if (drapeSet.Count > 0)
			{ drapeSet.WriteXML(xw,true); }
			xw.WriteEndElement();
		}
		/// <summary>
		/// Read the theme from its XML string
		/// </summary>
		/// <param name="st"></param>
		public void FromString(string st)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(st);
			ReadXML(xmlDoc.DocumentElement);
		}
		/// <summary>
		/// Returns the full Theme XML produced by WriteXML, so FromString(theme.ToString())
		/// restores the written settings, including the name and the Current flag. Because ToString
		/// is overridden this way, string concatenation and debugger displays show a theme as XML
		/// rather than as its name.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter xw = XmlWriter.Create(sb))
			{
				WriteXML(xw);
				xw.Close();
			}
			return sb.ToString();
		}
		#endregion Serialization
		/// <summary>
		/// The clone is a new theme on the same layer with "_clone" appended to the name.
		/// Reference-type members are shared with the source: render attributes, images, the image
		/// map, both colour mappers, text placements, the drape set and the chart provider. Edits through either
		/// theme therefore show in both. Heat map colours are copied as new items, and column specs
		/// are copied by a string round trip.
		/// </summary>
		public LayerTheme Clone()
		{
			// The new theme runs Init, so it starts with its own mappers and heat map list. The
			// mappers are then replaced by the source's, while the heat map list object is kept
			// and refilled.
			var node = new LayerTheme(_Layer);
			node._AlignEndImage = this._AlignEndImage;
			node._AlignImageAlongObject = this._AlignImageAlongObject;
			node._AlignStartImage = this._AlignStartImage;
			node._AlignText = this._AlignText;
			node._AnnotationPriority = this._AnnotationPriority;
			node._BorderRenderAttributes = this._BorderRenderAttributes;
			node._ChartHeight = this._ChartHeight;
			node._ChartProvider = this._ChartProvider;
			node._ChartVisible = this._ChartVisible;
			node._ChartWidth = this._ChartWidth;
			node._ColourColumn = this._ColourColumn;
			node._DefaultImage = this._DefaultImage;
			node._DefaultRenderAttributes = this._DefaultRenderAttributes;
			node._EndImage = this._EndImage;
			node._Font = this._Font;
			node._FontColour = this._FontColour;
			node._HorizontalPlacement = this._HorizontalPlacement;
			node._ImageColumn = this._ImageColumn;
			node._ImageGap = this._ImageGap;
			node._ImageMap = this._ImageMap;
			node._ImageScaleFrom = this._ImageScaleFrom;
			node._ImageScaleMaxValue = this._ImageScaleMaxValue;
			node._ImageScaleMinValue = this._ImageScaleMinValue;
			node._ImageScaleTo = this._ImageScaleTo;
			node._ImageSizeColumn = this._ImageSizeColumn;
			node._LinePattern = this._LinePattern;
			node._MaximumScale = this._MaximumScale;
			node._MaximumScaleText = this._MaximumScaleText;
			node._maximumThemeScale = this._maximumThemeScale;
			node._MinimumScale = this._MinimumScale;
			node._MinimumScaleText = this._MinimumScaleText;
			node._minimumThemeScale = this._minimumThemeScale;
			// This assigns the field, so ChangeName is not called even though the clone gets the
			// same parent theme set.
			node._Name = this._Name + "_clone";
			node._NumberColourMapper = this._NumberColourMapper;
			node._ParentThemeSet = this._ParentThemeSet;
			node._SceneTip = this._SceneTip;
			node._SelectedImage = this._SelectedImage;
			node._SelectedRenderAttributes = this._SelectedRenderAttributes;
			node._showEndImageIfClosed = this._showEndImageIfClosed;
			node._ShowSceneTip = this._ShowSceneTip;
			node._StartImage = this._StartImage;
			node._StringColourMapper = this._StringColourMapper;
			node._TextBackgroundColor = this._TextBackgroundColor;
			node._TextBorderColor = this._TextBorderColor;
			node._TextBorderWidth = this._TextBorderWidth;
			node._TextColumn = this._TextColumn;
			node._TextFormat = this._TextFormat;
			node._TextHaloColour = this._TextHaloColour;
			node._TextHaloWidth = this._TextHaloWidth;
			node._TextHorizontalPlacement = this._TextHorizontalPlacement;
			node._TextPadding = this._TextPadding;
			node._TextPlacements = this._TextPlacements;
			node._TextUniquelabel = this._TextUniquelabel;
			node._TextVerticalPlacement = this._TextVerticalPlacement;
			node._TextVisible = this._TextVisible;
			node._Transparency = this._Transparency;
			node._UseImageAsFill = this._UseImageAsFill;
			node._VerticalPlacement = this._VerticalPlacement;
			node._UseThemeColorForTextBackground = this._UseThemeColorForTextBackground;
			node._HeatMapAggregation = this._HeatMapAggregation;
			node._HeatMapColumn = this._HeatMapColumn;
			node._HeatMapXCells = this._HeatMapXCells;
			node._HeatMapYCells = this._HeatMapYCells;
			node._ThickNessColumn = this._ThickNessColumn;
			node._MinThickness = this._MinThickness;
			node._MaxThickness = this._MaxThickness;
			node._ThicknessMinValue = this._ThicknessMinValue;
			node._ThicknessMaxValue = this._ThicknessMaxValue;
			node._NumberColourMapperFormatString = this._NumberColourMapperFormatString;
			node.FillSelected = this.FillSelected;
			node.drapeSet = this.drapeSet;
			// Clearing first removes the three default colours Init added, so the clone ends up
			// with exactly the source's colours, for example two items when the source has two.
			node._HeatMapColours.Clear();
			foreach (var hmItem in this._HeatMapColours)
			{
				node.HeatMapColours.Add(new LayerThemeItem(_Layer)
				{
					Color = hmItem.Color,
					Visible = hmItem.Visible,
					Description = hmItem.Description
				});
			}
			node.ColumnSpecs.FromString(this.ColumnSpecs.ToString());
			return node;
		}
		/// <summary>
		/// Returns the items of the first non-empty source in this order: the string mapper, the
		/// number mapper, the image map values, and then the heat map colours, but those only when
		/// a heat map column is set. If none qualifies, it returns an empty sequence. For example,
		/// a theme with two string mappings and three image map entries yields the two string
		/// items. The result is the collection itself, not a copy.
		/// </summary>
		public IEnumerable<LayerThemeItem> ActiveThemeItems
        {
            get
			{
				if(this.StringColourMapper != null&&this.StringColourMapper.Count>0)
					return this.StringColourMapper ;
				if(this.NumberColourMapper != null&&this.NumberColourMapper.Count() > 0)
					return this.NumberColourMapper ;
				if(this.ImageMap != null&& this.ImageMap.Count > 0)
					return this.ImageMap.Values ;
				if(this._HeatMapColours != null && this._HeatMapColours.Count>0 && !string.IsNullOrEmpty(this._HeatMapColumn))
				return this._HeatMapColours ;
				return Enumerable.Empty<LayerThemeItem>();
			}
        }

		/// <summary>
		/// Hidden from property grids by Browsable(false). When ColumnSpecs is missing, ReadXML
		/// resets only GeoType.
		/// </summary>
		GeoColumnSpecs _ColumnSpecs = new GeoColumnSpecs();
        [Browsable(false)]
        public GeoColumnSpecs ColumnSpecs
        {
            get { return _ColumnSpecs; }
            set { _ColumnSpecs = value; }
        }
		/// <summary>
		/// The property is read-only, but ReadXML replaces this instance when DrapeSettings is
		/// present, so references taken earlier still point to the old set.
		/// </summary>
		DrapeSet drapeSet = new DrapeSet();
		public DrapeSet DrapeSet => drapeSet;

    }

	#endregion LayerTheme
}
