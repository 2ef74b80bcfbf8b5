using System.Configuration;

namespace BrireLix.Spatial.VU.Properties
{
	/// <summary>The assembly's user settings.</summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		/// <summary>Lowest log level written (Log.LevelType: Info 0 … Fatal 3).</summary>
		[UserScopedSetting, DefaultSettingValue("0")]
		public int LogLevel
		{
			get => (int)this[nameof(LogLevel)];
			set => this[nameof(LogLevel)] = value;
		}

		/// <summary>Largest shapefile (bytes) that the shapefile loader reads whole; larger ones load by view.</summary>
		[UserScopedSetting, DefaultSettingValue("50000000")]
		public int ShapeFileMaxStaticLoadSizeBytes
		{
			get => (int)this[nameof(ShapeFileMaxStaticLoadSizeBytes)];
			set => this[nameof(ShapeFileMaxStaticLoadSizeBytes)] = value;
		}

		/// <summary>Average screen size in metres, for scale-dependent loading.</summary>
		[UserScopedSetting, DefaultSettingValue("0.3")]
		public double AvgScreenSizeMetres
		{
			get => (double)this[nameof(AvgScreenSizeMetres)];
			set => this[nameof(AvgScreenSizeMetres)] = value;
		}

		/// <summary>The WMS servers the user has saved (empty at first).</summary>
		[UserScopedSetting]
		public System.Collections.Specialized.StringCollection WMSServerList
		{
			get => (System.Collections.Specialized.StringCollection)(this[nameof(WMSServerList)] ?? (this[nameof(WMSServerList)] = new System.Collections.Specialized.StringCollection()));
			set => this[nameof(WMSServerList)] = value;
		}
	}
}
