namespace Inventory.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Last used path for photo and video files in Status tab.")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MediaFolder
        {
            get
            {
                return ((string)(this["MediaFolder"]));
            }
            set
            {
                this["MediaFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("List of column names for right dgv (stations) in Status tab - only columns which are here are displayed, in the order from the list.")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Generic.List<string> Status_RightDGVDisplayedColumns
        {
            get
            {
                return ((global::System.Collections.Generic.List<string>)(this["Status_RightDGVDisplayedColumns"]));
            }
            set
            {
                this["Status_RightDGVDisplayedColumns"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("List of column names for left dgv (objects) in Status tab - only columns which are here are displayed, in the order from the list.")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Generic.List<string> Status_LeftDGVDisplayedColumns
        {
            get
            {
                return ((global::System.Collections.Generic.List<string>)(this["Status_LeftDGVDisplayedColumns"]));
            }
            set
            {
                this["Status_LeftDGVDisplayedColumns"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Last size of the form for reordering columns.")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Size ColumnReorderingLastSize
        {
            get
            {
                return ((global::System.Drawing.Size)(this["ColumnReorderingLastSize"]));
            }
            set
            {
                this["ColumnReorderingLastSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("True only for first execution of an applications new version (all settings from previous versions are loaded to current one)")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired
        {
            get
            {
                return ((bool)(this["UpgradeRequired"]));
            }
            set
            {
                this["UpgradeRequired"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("List of column names Global tab - only columns which are here are displayed, in the order from the list.")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Generic.List<string> Global_MainDGVDisplayedColumns
        {
            get
            {
                return ((global::System.Collections.Generic.List<string>)(this["Global_MainDGVDisplayedColumns"]));
            }
            set
            {
                this["Global_MainDGVDisplayedColumns"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("List of column names Main tab - only columns which are here are displayed, in the order from the list.")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Generic.List<string> Main_MainDGVDisplayedColumns
        {
            get
            {
                return ((global::System.Collections.Generic.List<string>)(this["Main_MainDGVDisplayedColumns"]));
            }
            set
            {
                this["Main_MainDGVDisplayedColumns"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Last used folder for file load in FileManager")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Last_FileManager_LoadFolder
        {
            get
            {
                return ((string)(this["Last_FileManager_LoadFolder"]));
            }
            set
            {
                this["Last_FileManager_LoadFolder"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Files that were loaded last time application was closed")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Generic.List<string> LastLoadedFiles
        {
            get
            {
                return ((global::System.Collections.Generic.List<string>)(this["LastLoadedFiles"]));
            }
            set
            {
                this["LastLoadedFiles"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastDocumentsDirectory
        {
            get
            {
                return ((string)(this["LastDocumentsDirectory"]));
            }
            set
            {
                this["LastDocumentsDirectory"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastUserTypedDocumentsProject
        {
            get
            {
                return ((string)(this["LastUserTypedDocumentsProject"]));
            }
            set
            {
                this["LastUserTypedDocumentsProject"] = value;
            }
        }
    }
}
