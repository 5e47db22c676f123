namespace CadPlugin.Properties {
    
    
    /// <summary>
    /// User settings of the sewer pipe planning (last used pipe and shaft values, labels, arrows).
    /// </summary>
    internal sealed partial class SewageCreate : global::System.Configuration.ApplicationSettingsBase {
        
        private static SewageCreate defaultInstance = ((SewageCreate)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SewageCreate())));
        
        public static SewageCreate Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.005")]
        public double PipeMinSlope {
            get {
                return ((double)(this["PipeMinSlope"]));
            }
            set {
                this["PipeMinSlope"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.4")]
        public double PipeDiameter {
            get {
                return ((double)(this["PipeDiameter"]));
            }
            set {
                this["PipeDiameter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double PipeSegment {
            get {
                return ((double)(this["PipeSegment"]));
            }
            set {
                this["PipeSegment"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double PipeSESegment {
            get {
                return ((double)(this["PipeSESegment"]));
            }
            set {
                this["PipeSESegment"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PipeSegmentsUsed {
            get {
                return ((bool)(this["PipeSegmentsUsed"]));
            }
            set {
                this["PipeSegmentsUsed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public double PipeAngle {
            get {
                return ((double)(this["PipeAngle"]));
            }
            set {
                this["PipeAngle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAnglePipe {
            get {
                return ((bool)(this["ShowAnglePipe"]));
            }
            set {
                this["ShowAnglePipe"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double ShaftStartDiameter {
            get {
                return ((double)(this["ShaftStartDiameter"]));
            }
            set {
                this["ShaftStartDiameter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.025")]
        public double ShaftStartInnerSlope {
            get {
                return ((double)(this["ShaftStartInnerSlope"]));
            }
            set {
                this["ShaftStartInnerSlope"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ShaftStartCoverDelta {
            get {
                return ((double)(this["ShaftStartCoverDelta"]));
            }
            set {
                this["ShaftStartCoverDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        public double ShaftStartPipeOutDelta {
            get {
                return ((double)(this["ShaftStartPipeOutDelta"]));
            }
            set {
                this["ShaftStartPipeOutDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ShaftStartBottomDelta {
            get {
                return ((double)(this["ShaftStartBottomDelta"]));
            }
            set {
                this["ShaftStartBottomDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        public double ShaftStartMinDelta {
            get {
                return ((double)(this["ShaftStartMinDelta"]));
            }
            set {
                this["ShaftStartMinDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double ShaftEndDiameter {
            get {
                return ((double)(this["ShaftEndDiameter"]));
            }
            set {
                this["ShaftEndDiameter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.025")]
        public double ShaftEndInnerSlope {
            get {
                return ((double)(this["ShaftEndInnerSlope"]));
            }
            set {
                this["ShaftEndInnerSlope"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ShaftEndCoverDelta {
            get {
                return ((double)(this["ShaftEndCoverDelta"]));
            }
            set {
                this["ShaftEndCoverDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ShaftEndBottomDelta {
            get {
                return ((double)(this["ShaftEndBottomDelta"]));
            }
            set {
                this["ShaftEndBottomDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ShaftEndMinDelta {
            get {
                return ((double)(this["ShaftEndMinDelta"]));
            }
            set {
                this["ShaftEndMinDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShaftEndMinDeltaUsed {
            get {
                return ((bool)(this["ShaftEndMinDeltaUsed"]));
            }
            set {
                this["ShaftEndMinDeltaUsed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::CadPlugin.LabelPersistence> PipeLabels {
            get {
                return ((global::System.Collections.Generic.List<global::CadPlugin.LabelPersistence>)(this["PipeLabels"]));
            }
            set {
                this["PipeLabels"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::CadPlugin.LabelPersistence> ShaftLabels {
            get {
                return ((global::System.Collections.Generic.List<global::CadPlugin.LabelPersistence>)(this["ShaftLabels"]));
            }
            set {
                this["ShaftLabels"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::CadPlugin.ColorPersistence PipeArrowColor {
            get {
                return ((global::CadPlugin.ColorPersistence)(this["PipeArrowColor"]));
            }
            set {
                this["PipeArrowColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DrawPipeDirectionArrow {
            get {
                return ((bool)(this["DrawPipeDirectionArrow"]));
            }
            set {
                this["DrawPipeDirectionArrow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DrawPipeDirectionArrowText {
            get {
                return ((bool)(this["DrawPipeDirectionArrowText"]));
            }
            set {
                this["DrawPipeDirectionArrowText"] = value;
            }
        }
    }
}
