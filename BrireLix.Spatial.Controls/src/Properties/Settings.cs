// The part's user settings (the Settings.settings designer file is not in the sources): each value the forms
// remember between runs, typed from the code that reads and writes it, saved per user by ApplicationSettingsBase.
namespace BrireLix.Spatial.Controls.Properties
{
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// One instance is built when the class is first used, and Synchronized marks it so that
        /// reads and writes through the indexer are locked. Several threads can then share it
        /// without tearing a value. Changed values live only in this object's memory until Save is
        /// called on it, and only then are they written to the per-user store.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());
        /// <summary>
        /// Every caller gets this same object, so a value assigned in one form is visible to every
        /// other form at once, even before any save.
        /// </summary>
        public static Settings Default => defaultInstance;

        /// <summary>
        /// Each property passes a key string equal to its own name to the base indexer. If the
        /// property is renamed without changing that key, or the other way round, access throws
        /// because no setting with that key is declared. UserScopedSetting makes the value writable
        /// and saved per user. The empty default means an unset string reads as an empty string,
        /// not null.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string BackgroundLayer { get => (string)this["BackgroundLayer"]; set => this["BackgroundLayer"] = value; }
        /// <summary>
        /// BackgroundLayerPath is stored apart from BackgroundLayer, so the two strings are saved
        /// and reset independently and nothing here keeps them consistent.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string BackgroundLayerPath { get => (string)this["BackgroundLayerPath"]; set => this["BackgroundLayerPath"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string Last2DText { get => (string)this["Last2DText"]; set => this["Last2DText"] = value; }
        /// <summary>
        /// Last2DText and Last3DText are separate keys, so each keeps its own last value across
        /// runs.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string Last3DText { get => (string)this["Last3DText"]; set => this["Last3DText"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastAutoClusterField { get => (string)this["LastAutoClusterField"]; set => this["LastAutoClusterField"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastAutoClusterAggregationField { get => (string)this["LastAutoClusterAggregationField"]; set => this["LastAutoClusterAggregationField"] = value; }
        /// <summary>
        /// The getter returns whatever text was last assigned and saved. This class parses and
        /// checks nothing, so any structure in LastAggregationSettings is up to the code that reads
        /// it.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastAggregationSettings { get => (string)this["LastAggregationSettings"]; set => this["LastAggregationSettings"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastClusterAggregations { get => (string)this["LastClusterAggregations"]; set => this["LastClusterAggregations"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastClusterField { get => (string)this["LastClusterField"]; set => this["LastClusterField"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastConsolidationSettings { get => (string)this["LastConsolidationSettings"]; set => this["LastConsolidationSettings"] = value; }
        /// <summary>
        /// LastPaletteSet, like the other strings, falls back to empty when the user store has no
        /// entry for it.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastPaletteSet { get => (string)this["LastPaletteSet"]; set => this["LastPaletteSet"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastShiftTransform { get => (string)this["LastShiftTransform"]; set => this["LastShiftTransform"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastTransformGroup { get => (string)this["LastTransformGroup"]; set => this["LastTransformGroup"] = value; }
        /// <summary>
        /// The string is kept exactly as assigned, with no trimming or validation on either get or
        /// set.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastUsedLoadProjectionWKT { get => (string)this["LastUsedLoadProjectionWKT"]; set => this["LastUsedLoadProjectionWKT"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string DefaultLayerThemeXML { get => (string)this["DefaultLayerThemeXML"]; set => this["DefaultLayerThemeXML"] = value; }
        /// <summary>
        /// TilerOutputConnectionString is held and written to the user store as the plain string it
        /// was given. No transformation is applied by this class.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string TilerOutputConnectionString { get => (string)this["TilerOutputConnectionString"]; set => this["TilerOutputConnectionString"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastClientLogo { get => (string)this["LastClientLogo"]; set => this["LastClientLogo"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastPublisherLogo { get => (string)this["LastPublisherLogo"]; set => this["LastPublisherLogo"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastPublisherWebsite { get => (string)this["LastPublisherWebsite"]; set => this["LastPublisherWebsite"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastPublishFile { get => (string)this["LastPublishFile"]; set => this["LastPublishFile"] = value; }
        /// <summary>
        /// LastMachineLock is a user-scoped string like the rest. Its value is per user, not shared
        /// by all users of the machine.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string LastMachineLock { get => (string)this["LastMachineLock"]; set => this["LastMachineLock"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("")]
        public string ProfileGridSettings { get => (string)this["ProfileGridSettings"]; set => this["ProfileGridSettings"] = value; }
        /// <summary>
        /// From here on the settings are value types. The default text is converted to the property
        /// type when the setting is first read, and the getter's cast unboxes the stored object, so
        /// that object must be exactly an int.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("0")]
        public int LastAutoClusterAggregation { get => (int)this["LastAutoClusterAggregation"]; set => this["LastAutoClusterAggregation"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("0")]
        public int LastCircleType { get => (int)this["LastCircleType"]; set => this["LastCircleType"] = value; }
        /// <summary>
        /// LastSaveIndex starts at 1, not 0, when no user value has been saved.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("1")]
        public int LastSaveIndex { get => (int)this["LastSaveIndex"]; set => this["LastSaveIndex"] = value; }
        /// <summary>
        /// TilerOutputIndex starts at 0 and is saved independently of TilerOutputConnectionString,
        /// so the two can disagree.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("0")]
        public int TilerOutputIndex { get => (int)this["TilerOutputIndex"]; set => this["TilerOutputIndex"] = value; }
        /// <summary>
        /// LastImageDPI reads as 96 until a user value has been saved.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("96")]
        public int LastImageDPI { get => (int)this["LastImageDPI"]; set => this["LastImageDPI"] = value; }
        /// <summary>
        /// The Boolean defaults are the text "False", which Boolean conversion turns into false.
        /// Every bool setting below therefore starts off unset as false.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool AutoHideOnFilter { get => (bool)this["AutoHideOnFilter"]; set => this["AutoHideOnFilter"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool AutoQueryExcel { get => (bool)this["AutoQueryExcel"]; set => this["AutoQueryExcel"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool LastRect3D { get => (bool)this["LastRect3D"]; set => this["LastRect3D"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool LastRectDraw2Lines { get => (bool)this["LastRectDraw2Lines"]; set => this["LastRectDraw2Lines"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool LastRectDraw3Lines { get => (bool)this["LastRectDraw3Lines"]; set => this["LastRectDraw3Lines"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool LastRectDrawClosed { get => (bool)this["LastRectDrawClosed"]; set => this["LastRectDrawClosed"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool LastRectDrawPolygon { get => (bool)this["LastRectDrawPolygon"]; set => this["LastRectDrawPolygon"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool LastSelectCopy { get => (bool)this["LastSelectCopy"]; set => this["LastSelectCopy"] = value; }
        /// <summary>
        /// LastWasShift and the LastRect flags are independent keys, so nothing here stops several
        /// of them from being true at the same time.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool LastWasShift { get => (bool)this["LastWasShift"]; set => this["LastWasShift"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool OnlyShowDisplayLayers { get => (bool)this["OnlyShowDisplayLayers"]; set => this["OnlyShowDisplayLayers"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool DefaultProfileDistanceType3D { get => (bool)this["DefaultProfileDistanceType3D"]; set => this["DefaultProfileDistanceType3D"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool ProfileAngle { get => (bool)this["ProfileAngle"]; set => this["ProfileAngle"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool ProfileAngleDegrees { get => (bool)this["ProfileAngleDegrees"]; set => this["ProfileAngleDegrees"] = value; }
        /// <summary>
        /// The four profile flags above and below are stored separately, and each one defaults to
        /// false on first use.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool ProfileElevation { get => (bool)this["ProfileElevation"]; set => this["ProfileElevation"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("False")]
        public bool ProfileSlope { get => (bool)this["ProfileSlope"]; set => this["ProfileSlope"] = value; }
        /// <summary>
        /// For the double settings the default text is converted to double in the same way.
        /// LastCircleRadius starts at 1.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("1")]
        public double LastCircleRadius { get => (double)this["LastCircleRadius"]; set => this["LastCircleRadius"] = value; }
        /// <summary>
        /// LastLeftOffset and LastRightOffset both start at 0 and are saved independently of each
        /// other.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("0")]
        public double LastLeftOffset { get => (double)this["LastLeftOffset"]; set => this["LastLeftOffset"] = value; }
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("0")]
        public double LastRightOffset { get => (double)this["LastRightOffset"]; set => this["LastRightOffset"] = value; }
        /// <summary>
        /// ProfileInterval starts at 1, and nothing in the setter prevents zero or negative values
        /// from being stored.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("1")]
        public double ProfileInterval { get => (double)this["ProfileInterval"]; set => this["ProfileInterval"] = value; }
        /// <summary>
        /// LastAutoClusterLimit starts at 1 and, like every setter here, accepts any double it is
        /// given.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("1")]
        public double LastAutoClusterLimit { get => (double)this["LastAutoClusterLimit"]; set => this["LastAutoClusterLimit"] = value; }
        /// <summary>
        /// The default is an XML-serialized ArrayOfString with no entries. On first use the getter
        /// therefore returns an empty StringCollection rather than null, and it returns null only
        /// after null has been assigned.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection StandardProjectionWKTs { get => (global::System.Collections.Specialized.StringCollection)this["StandardProjectionWKTs"]; set => this["StandardProjectionWKTs"] = value; }
        /// <summary>
        /// KnownLoaderDlls uses the same empty-list default. A collection assigned through the
        /// setter reaches the user store only when Save is called afterwards.
        /// </summary>
        [global::System.Configuration.UserScopedSetting, global::System.Configuration.DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection KnownLoaderDlls { get => (global::System.Collections.Specialized.StringCollection)this["KnownLoaderDlls"]; set => this["KnownLoaderDlls"] = value; }
    }
}
