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
	}
}
