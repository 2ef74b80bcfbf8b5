namespace BrireLix.Spatial.SurveyXL.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        public Settings()
        {
        }

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WindowState
        {
            get
            {
                return (string)(this[global::StringTable.bv(-1281910076)]);
            }
            set
            {
                this[global::StringTable.bv(-1281910076)] = value;
            }
        }
    }
}
