using System.Collections.Specialized;
using System.Configuration;

namespace SpatialXL.Properties
{
	/// <summary>The add-in's user settings.</summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		/// <summary>Lowest log level written (Log.LevelType: Info 0 … Fatal 3).</summary>
		[UserScopedSetting, DefaultSettingValue("0")]
		public int LogLevel { get => (int)this[nameof(LogLevel)]; set => this[nameof(LogLevel)] = value; }

		/// <summary>The scene list settings saved from the last scene (empty: defaults).</summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string SettingsXML { get => (string)this[nameof(SettingsXML)]; set => this[nameof(SettingsXML)] = value; }

		/// <summary>Largest shapefile (bytes) that the shapefile loader reads whole.</summary>
		[UserScopedSetting, DefaultSettingValue("50000000")]
		public int MaxStaticLoadShapeFileSizeBytes { get => (int)this[nameof(MaxStaticLoadShapeFileSizeBytes)]; set => this[nameof(MaxStaticLoadShapeFileSizeBytes)] = value; }

		/// <summary>The colour last picked for colouring selected rows in Excel, and whether "none" was ticked.</summary>
		[UserScopedSetting, DefaultSettingValue("Yellow")]
		public System.Drawing.Color LastColourInExcel { get => (System.Drawing.Color)this[nameof(LastColourInExcel)]; set => this[nameof(LastColourInExcel)] = value; }

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool LastColourInExcelNone { get => (bool)this[nameof(LastColourInExcelNone)]; set => this[nameof(LastColourInExcelNone)] = value; }

		/// <summary>Classify by inclusion: the columns last chosen for the sheet columns (in order), the tab last used (0 layers, 1 shapefiles) and the shapefiles listed.</summary>
		[UserScopedSetting]
		public StringCollection LastClassifyColumns { get => (StringCollection)this[nameof(LastClassifyColumns)] ?? (StringCollection)(this[nameof(LastClassifyColumns)] = new StringCollection()); set => this[nameof(LastClassifyColumns)] = value; }

		[UserScopedSetting, DefaultSettingValue("0")]
		public int LastClassifyTab { get => (int)this[nameof(LastClassifyTab)]; set => this[nameof(LastClassifyTab)] = value; }

		[UserScopedSetting]
		public StringCollection LastClassifyShapefile { get => (StringCollection)this[nameof(LastClassifyShapefile)] ?? (StringCollection)(this[nameof(LastClassifyShapefile)] = new StringCollection()); set => this[nameof(LastClassifyShapefile)] = value; }

		/// <summary>The map pane: floating window (true) or docked pane, and its saved layout (TaskPaneHost.GetXML).</summary>
		[UserScopedSetting, DefaultSettingValue("False")]
		public bool TaskPanePoppedOut { get => (bool)this[nameof(TaskPanePoppedOut)]; set => this[nameof(TaskPanePoppedOut)] = value; }

		[UserScopedSetting, DefaultSettingValue("")]
		public string TaskPaneSettings { get => (string)this[nameof(TaskPaneSettings)]; set => this[nameof(TaskPaneSettings)] = value; }

		/// <summary>The licence parameters as last saved by the About box (Parameters.ToString()).</summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string LicenseSettings { get => (string)this[nameof(LicenseSettings)]; set => this[nameof(LicenseSettings)] = value; }
	}
}
