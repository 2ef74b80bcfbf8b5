namespace BrireLix.Instruments.InstrumentIQ.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.3.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        // The port InstrumentIQLink's ExternalInterface.Get() connects to on loopback.
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("31415")]
        public int ListenerPort {
            get {
                return ((int)(this["ListenerPort"]));
            }
        }

        // The main window's placement, options, last files and histories, read at start and
        // written back as they change and when it closes.
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AlwaysOnTop {
            get {
                return ((bool)(this["AlwaysOnTop"]));
            }
            set {
                this["AlwaysOnTop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100,100")]
        public global::System.Windows.Point WindowTopLeft {
            get {
                return ((global::System.Windows.Point)(this["WindowTopLeft"]));
            }
            set {
                this["WindowTopLeft"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1100,700")]
        public global::System.Windows.Size WindowSize {
            get {
                return ((global::System.Windows.Size)(this["WindowSize"]));
            }
            set {
                this["WindowSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DMS {
            get {
                return ((bool)(this["DMS"]));
            }
            set {
                this["DMS"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoOpenUSB {
            get {
                return ((bool)(this["AutoOpenUSB"]));
            }
            set {
                this["AutoOpenUSB"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OnlyOpenUSBIfDefaultExists {
            get {
                return ((bool)(this["OnlyOpenUSBIfDefaultExists"]));
            }
            set {
                this["OnlyOpenUSBIfDefaultExists"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultImportFolder {
            get {
                return ((string)(this["DefaultImportFolder"]));
            }
            set {
                this["DefaultImportFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultUSBSubFolder {
            get {
                return ((string)(this["DefaultUSBSubFolder"]));
            }
            set {
                this["DefaultUSBSubFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastSettings {
            get {
                return ((string)(this["LastSettings"]));
            }
            set {
                this["LastSettings"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastPointsFile {
            get {
                return ((string)(this["LastPointsFile"]));
            }
            set {
                this["LastPointsFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int LastOpenObsFilterIndex {
            get {
                return ((int)(this["LastOpenObsFilterIndex"]));
            }
            set {
                this["LastOpenObsFilterIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CsvSettings {
            get {
                return ((string)(this["CsvSettings"]));
            }
            set {
                this["CsvSettings"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection SettingsFileHistory {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["SettingsFileHistory"]));
            }
            set {
                this["SettingsFileHistory"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection PointsFileHistory {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["PointsFileHistory"]));
            }
            set {
                this["PointsFileHistory"] = value;
            }
        }

        // Empty rather than null: the main window fills this collection in place and never
        // assigns a new one.
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection CsvSettingsFileHistory {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["CsvSettingsFileHistory"]));
            }
            set {
                this["CsvSettingsFileHistory"] = value;
            }
        }

        // How many recent files each history keeps.
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int MaxHistory {
            get {
                return ((int)(this["MaxHistory"]));
            }
        }
    }
}
