// The add-in's settings, whose designer file is not in the first commit: the address of the licence key service (WCF), read
// by the key dialogs, and the stored Mine Modeller parameters. The address points at this machine; the service is not here (its stand-in always refuses).
namespace BrireLix.MineModeller.Connect.Properties
{
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("http://127.0.0.1:8086/RequestService.svc")]
        public string LicenseServerURL
        {
            get { return (string)this["LicenseServerURL"]; }
            set { this["LicenseServerURL"] = value; }
        }

        /// <summary>The Mine Modeller parameters as text (WindowApp.MineModellerParameters).</summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string MineModellerParameters
        {
            get { return (string)this["MineModellerParameters"]; }
            set { this["MineModellerParameters"] = value; }
        }
    }
}
