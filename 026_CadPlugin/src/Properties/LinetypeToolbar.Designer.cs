namespace CadPlugin.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed partial class LinetypeToolbar : global::System.Configuration.ApplicationSettingsBase {
        
        private static LinetypeToolbar defaultInstance = ((LinetypeToolbar)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LinetypeToolbar())));
        
        public static LinetypeToolbar Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::CadPlugin.LinetypeToolbars.SingleLinetypeData> LinetypeDataCollection {
            get {
                return ((global::System.Collections.Generic.List<global::CadPlugin.LinetypeToolbars.SingleLinetypeData>)(this["LinetypeDataCollection"]));
            }
            set {
                this["LinetypeDataCollection"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SingleLinetypeDialogHeight {
            get {
                return ((int)(this["SingleLinetypeDialogHeight"]));
            }
            set {
                this["SingleLinetypeDialogHeight"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SingleLinetypeDialogWidth {
            get {
                return ((int)(this["SingleLinetypeDialogWidth"]));
            }
            set {
                this["SingleLinetypeDialogWidth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SingleLinetypeDialogPositionX {
            get {
                return ((int)(this["SingleLinetypeDialogPositionX"]));
            }
            set {
                this["SingleLinetypeDialogPositionX"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SingleLinetypeDialogPositionY {
            get {
                return ((int)(this["SingleLinetypeDialogPositionY"]));
            }
            set {
                this["SingleLinetypeDialogPositionY"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ButtonsPanelCollapsed {
            get {
                return ((bool)(this["ButtonsPanelCollapsed"]));
            }
            set {
                this["ButtonsPanelCollapsed"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CsvSaveFolder {
            get {
                return ((string)(this["CsvSaveFolder"]));
            }
            set {
                this["CsvSaveFolder"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection UserPrefixHistory {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["UserPrefixHistory"]));
            }
            set {
                this["UserPrefixHistory"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::CadPlugin.LinetypeToolbars.Persistence.TableColumnsProxy> SelectedColumn {
            get {
                return ((global::System.Collections.Generic.List<global::CadPlugin.LinetypeToolbars.Persistence.TableColumnsProxy>)(this["SelectedColumn"]));
            }
            set {
                this["SelectedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowTableSumRow {
            get {
                return ((bool)(this["ShowTableSumRow"]));
            }
            set {
                this["ShowTableSumRow"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ToolbarOpened {
            get {
                return ((bool)(this["ToolbarOpened"]));
            }
            set {
                this["ToolbarOpened"] = value;
            }
        }
    }
}
