// The application's user settings (Properties.Settings), which the designer file of the first commit is missing:
// every member the screens read and write, kept per user by ApplicationSettingsBase. Default and GetInstance()
// are the same instance (the screens use both names).
namespace BrireLix.Survey.MineModeller.Properties
{
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks the settings object so that access through its indexer can be shared
        /// between threads. The instance is created once, on first use of the class.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Changes made through either name land in the same object, so a single Save call writes
        /// them all.
        /// </summary>
        public static Settings Default => defaultInstance;

        public static Settings GetInstance() => defaultInstance;

        /// <summary>
        /// Every property below is a per-user setting read and written through the base indexer
        /// under its own name. The key string must equal the property name, because the base class
        /// builds its list of settings from these properties, and an unknown key throws when it is
        /// looked up.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int ActiveView
        {
            // The default text is converted to the property type when no saved value exists, so
            // "0" reads back as the int 0, and the getter then unboxes it.
            get { return (int)this["ActiveView"]; }
            // A set changes only the in-memory value and raises the base class's change events.
            // The value reaches the user's configuration only when Save is called.
            set { this["ActiveView"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("10")]
        public int AnnotationAutoColoursCount
        {
            get { return (int)this["AnnotationAutoColoursCount"]; }
            set { this["AnnotationAutoColoursCount"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string AnnotationCalc
        {
            // Returns the saved or default text unchanged, because the property type is string.
            get { return (string)this["AnnotationCalc"]; }
            set { this["AnnotationCalc"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int AnnotationColorApply
        {
            get { return (int)this["AnnotationColorApply"]; }
            set { this["AnnotationColorApply"] = value; }
        }

        /// <summary>
        /// Colour defaults are given as text and converted by the Color type converter, which
        /// accepts known colour names such as "Black".
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Black")]
        public System.Drawing.Color AnnotationColour
        {
            // Color is a struct, so the cast unboxes a copy, and changing the returned value does
            // not change the setting until it is assigned back.
            get { return (System.Drawing.Color)this["AnnotationColour"]; }
            set { this["AnnotationColour"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string AnnotationColours
        {
            get { return (string)this["AnnotationColours"]; }
            set { this["AnnotationColours"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Arial")]
        public string AnnotationFont
        {
            get { return (string)this["AnnotationFont"]; }
            set { this["AnnotationFont"] = value; }
        }

        /// <summary>
        /// The default "0.00" is kept as text, not parsed as a number, because the property type is
        /// string.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0.00")]
        public string AnnotationFormat
        {
            get { return (string)this["AnnotationFormat"]; }
            set { this["AnnotationFormat"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Annotation")]
        public string AnnotationLayer
        {
            get { return (string)this["AnnotationLayer"]; }
            set { this["AnnotationLayer"] = value; }
        }

        /// <summary>
        /// Double defaults are parsed with the invariant culture, so "1" becomes 1.0 whatever the
        /// user's decimal separator is.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("1")]
        public double AnnotationSize
        {
            get { return (double)this["AnnotationSize"]; }
            set { this["AnnotationSize"] = value; }
        }

        /// <summary>
        /// Bool defaults are parsed from "True" or "False" text. This one starts as false.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool ChangeInstrumentHeightSign
        {
            get { return (bool)this["ChangeInstrumentHeightSign"]; }
            set { this["ChangeInstrumentHeightSign"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool ChangeReflectorHeightSign
        {
            get { return (bool)this["ChangeReflectorHeightSign"]; }
            set { this["ChangeReflectorHeightSign"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string ConnectionString
        {
            // Starts empty and holds only what a screen assigns and saves.
            get { return (string)this["ConnectionString"]; }
            set { this["ConnectionString"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Contours")]
        public string ContourLayer
        {
            get { return (string)this["ContourLayer"]; }
            set { this["ContourLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string CurrentName
        {
            // Like the other string settings with an empty default, it holds whatever text was
            // last saved.
            get { return (string)this["CurrentName"]; }
            set { this["CurrentName"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string DAL
        {
            get { return (string)this["DAL"]; }
            set { this["DAL"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Datamine")]
        public string DataMineImportLayer
        {
            get { return (string)this["DataMineImportLayer"]; }
            set { this["DataMineImportLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string ImportSurpacProj
        {
            get { return (string)this["ImportSurpacProj"]; }
            set { this["ImportSurpacProj"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string ImportXYZProj
        {
            get { return (string)this["ImportXYZProj"]; }
            set { this["ImportXYZProj"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool KeepPointsAfterPillarCreation
        {
            // Starts as false, so callers see false until the user changes and saves it.
            get { return (bool)this["KeepPointsAfterPillarCreation"]; }
            set { this["KeepPointsAfterPillarCreation"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastAreaPlotHeightsLayer
        {
            get { return (string)this["LastAreaPlotHeightsLayer"]; }
            set { this["LastAreaPlotHeightsLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastAreaPlotPillarLayer
        {
            get { return (string)this["LastAreaPlotPillarLayer"]; }
            set { this["LastAreaPlotPillarLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool LastAreaReportFixedHeight
        {
            get { return (bool)this["LastAreaReportFixedHeight"]; }
            set { this["LastAreaReportFixedHeight"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public double LastAreaReportHeight
        {
            // Has a default of 0, so a first read before any save returns 0.0.
            get { return (double)this["LastAreaReportHeight"]; }
            set { this["LastAreaReportHeight"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public double LastContourTension
        {
            get { return (double)this["LastContourTension"]; }
            set { this["LastContourTension"] = value; }
        }

        /// <summary>
        /// This setting has no DefaultSettingValue, so the stored value starts as null.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        public System.Collections.Specialized.StringCollection LastCsvPegColumns
        {
            // On the first read a null value is replaced by a new empty collection written back
            // through the indexer. Later reads therefore return that same non-null collection,
            // which callers can add to directly, and the write also raises the usual change
            // events.
            get { return (System.Collections.Specialized.StringCollection)this["LastCsvPegColumns"] ?? (System.Collections.Specialized.StringCollection)(this["LastCsvPegColumns"] = new System.Collections.Specialized.StringCollection()); }
            set { this["LastCsvPegColumns"] = value; }
        }

        /// <summary>
        /// The default is a one-character string holding a comma, not a char, and callers receive
        /// it as stored.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue(",")]
        public string LastCsvPegDelimeter
        {
            get { return (string)this["LastCsvPegDelimeter"]; }
            set { this["LastCsvPegDelimeter"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastCsvPegFile
        {
            get { return (string)this["LastCsvPegFile"]; }
            set { this["LastCsvPegFile"] = value; }
        }

        /// <summary>
        /// Starts as true, unlike most bool settings in this class.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool LastCsvPegHeaderOn
        {
            get { return (bool)this["LastCsvPegHeaderOn"]; }
            set { this["LastCsvPegHeaderOn"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastDoubleButtonSetupPegType
        {
            get { return (string)this["LastDoubleButtonSetupPegType"]; }
            set { this["LastDoubleButtonSetupPegType"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool LastExportZerosIfMissing
        {
            get { return (bool)this["LastExportZerosIfMissing"]; }
            set { this["LastExportZerosIfMissing"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastFieldBook
        {
            get { return (string)this["LastFieldBook"]; }
            set { this["LastFieldBook"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastFieldBookPage
        {
            get { return (string)this["LastFieldBookPage"]; }
            set { this["LastFieldBookPage"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("1")]
        public int LastNumBacksights
        {
            // The default text "1" is parsed to the int 1.
            get { return (int)this["LastNumBacksights"]; }
            set { this["LastNumBacksights"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastPegGroup
        {
            get { return (string)this["LastPegGroup"]; }
            set { this["LastPegGroup"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastPolarPegType
        {
            get { return (string)this["LastPolarPegType"]; }
            set { this["LastPolarPegType"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastSingleButtonSetupPegType
        {
            get { return (string)this["LastSingleButtonSetupPegType"]; }
            set { this["LastSingleButtonSetupPegType"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastTraversePegType
        {
            get { return (string)this["LastTraversePegType"]; }
            set { this["LastTraversePegType"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("http://127.0.0.1:8086/RequestService.svc")]
        public string LicenseServerURL
        {
            // Holds the service address as plain text, and the default applies until another value
            // is assigned and saved.
            get { return (string)this["LicenseServerURL"]; }
            set { this["LicenseServerURL"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("ModelMaker")]
        public string ModelMakerImportLayer
        {
            get { return (string)this["ModelMakerImportLayer"]; }
            set { this["ModelMakerImportLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int OffsetsMeasureFrom
        {
            get { return (int)this["OffsetsMeasureFrom"]; }
            set { this["OffsetsMeasureFrom"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0.05")]
        public double PegVarianceLimit
        {
            // "0.05" is parsed with the invariant culture, so it reads back as 0.05 under any
            // locale.
            get { return (double)this["PegVarianceLimit"]; }
            set { this["PegVarianceLimit"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Red")]
        public System.Drawing.Color PillarGridColour
        {
            // Unlike PlotGridColour, this colour is held as a Color, so its default goes through
            // the colour converter.
            get { return (System.Drawing.Color)this["PillarGridColour"]; }
            set { this["PillarGridColour"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("20")]
        public double PillarsCenterToCenter
        {
            // Parses to 20.0 when nothing has been saved.
            get { return (double)this["PillarsCenterToCenter"]; }
            set { this["PillarsCenterToCenter"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("1")]
        public int PillarsNumRoadways
        {
            get { return (int)this["PillarsNumRoadways"]; }
            set { this["PillarsNumRoadways"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("-16777216")]
        public int PlotGridColour
        {
            get { return (int)this["PlotGridColour"]; }
            set { this["PlotGridColour"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Grid")]
        public string PlotGridLayer
        {
            get { return (string)this["PlotGridLayer"]; }
            set { this["PlotGridLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("-16777216")]
        public int PlotGridTextColour
        {
            // Has the same int representation and the same default as PlotGridColour.
            get { return (int)this["PlotGridTextColour"]; }
            set { this["PlotGridTextColour"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public string PlotGridTextFormat
        {
            // The default "0" stays text because the property type is string, and it is not the
            // number 0.
            get { return (string)this["PlotGridTextFormat"]; }
            set { this["PlotGridTextFormat"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool PlotGridTextShow
        {
            get { return (bool)this["PlotGridTextShow"]; }
            set { this["PlotGridTextShow"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("2")]
        public double PlotGridTextSize
        {
            get { return (double)this["PlotGridTextSize"]; }
            set { this["PlotGridTextSize"] = value; }
        }

        /// <summary>
        /// This is an int setting whose default is 0.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0")]
        public int PlotGridThickness
        {
            get { return (int)this["PlotGridThickness"]; }
            set { this["PlotGridThickness"] = value; }
        }

        /// <summary>
        /// The X and Y intervals are separate settings with equal defaults of 100, so changing one
        /// leaves the other alone.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("100")]
        public double PlotGridXInterval
        {
            get { return (double)this["PlotGridXInterval"]; }
            set { this["PlotGridXInterval"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("100")]
        public double PlotGridYInterval
        {
            get { return (double)this["PlotGridYInterval"]; }
            set { this["PlotGridYInterval"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool RibbonMinimised
        {
            get { return (bool)this["RibbonMinimised"]; }
            set { this["RibbonMinimised"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        public System.Collections.Specialized.StringCollection StandardProjectionWKTs
        {
            // Returns the stored collection itself, so items added by a caller appear on later
            // reads of this property.
            get { return (System.Collections.Specialized.StringCollection)this["StandardProjectionWKTs"] ?? (System.Collections.Specialized.StringCollection)(this["StandardProjectionWKTs"] = new System.Collections.Specialized.StringCollection()); }
            set { this["StandardProjectionWKTs"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Surfaces")]
        public string SurfaceCreationLayer
        {
            get { return (string)this["SurfaceCreationLayer"]; }
            set { this["SurfaceCreationLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Surpac")]
        public string SurpacImportLayer
        {
            get { return (string)this["SurpacImportLayer"]; }
            set { this["SurpacImportLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("Tape Offsets")]
        public string TapeOffsetLayer
        {
            get { return (string)this["TapeOffsetLayer"]; }
            set { this["TapeOffsetLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("0.05")]
        public double TapeOffsetTolerance
        {
            // Parses to 0.05, the same default as PegVarianceLimit, but it is a separate setting.
            get { return (double)this["TapeOffsetTolerance"]; }
            set { this["TapeOffsetTolerance"] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("XYZ")]
        public string XyzImportLayer
        {
            // This is the last setting, and it follows the same indexer pattern with a string
            // default of "XYZ".
            get { return (string)this["XyzImportLayer"]; }
            set { this["XyzImportLayer"] = value; }
        }
    }
}
