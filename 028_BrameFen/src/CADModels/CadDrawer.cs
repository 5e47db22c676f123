/*
 * Keeps the drawing of one sewage network in a BricsCAD document in step with the network data and
 * with options stored in that network's named-object dictionary. The constructor opens or creates
 * the layout data sub-dictionary, then loads settings, labels, network lines and axis settings
 * from their dictionary sections and writes each back at once. The layout object is created only
 * when first needed, chosen by the LayoutDraw mode. Each drawing call then updates the layout's
 * entities, the labels and the network polylines. UpdateSettings changes the single
 * currentSettings object in place and saves every section again. DrawingSettings is the option set
 * that Clone and AssignFrom copy.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods;
using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.SewageColors;
using System.Collections.Generic;
using BrameFen.SewageElements;
using BrameFen.Networks;
using CadPlugin.Common;
using BrameFen.CADModels.AttributeSettings;
using BrameFen.CADModels.Labels;
using SharedUtilities.GlobalDependencyInjection;
using BrameFen.CADModels.NetworkLines;
using BrameFen.CADModels.AxisSettings;

namespace BrameFen.CADModels {
    class CadDrawer {
        public Document Document { get; }
        public ObjectId LayoutId { get; private set; }
        public LayoutModes CurrentMode { get; private set; }
        /// <summary>
        /// Dictionary that holds one sub-dictionary per network; the constructor looks up this
        /// network's entry there.
        /// </summary>
        readonly SewageNetworkNod networkNod;
        /// <summary>
        /// Null until CreateLayout runs, and set back to null by DeleteAllVisibleEntities.
        /// </summary>
        ILayout layout;
        /// <summary>
        /// Hands out a copy, so callers cannot change the options in use; changes must go through
        /// UpdateSettings.
        /// </summary>
        public DrawingSettings Settings => currentSettings.Clone(); 
        /// <summary>
        /// Never replaced after construction; UpdateSettings changes it only through AssignFrom, so
        /// everything handed this instance sees the same object.
        /// </summary>
        readonly DrawingSettings currentSettings;
        readonly ISewageNetwork network;
        readonly EntityDataManager xdata;
        readonly LabelManager labels;
        readonly NetworkPolylineManager polylineManager;
        readonly DwgDataNODManager dwgNodManager;
        /// <summary>
        /// When initialSettings is given, a clone of it wins over the stored settings and is
        /// written to the drawing; otherwise stored settings or defaults are used.
        /// </summary>
        public CadDrawer(Document document,ISewageNetwork network, SewageNetworkNod networkNod,DrawingSettings initialSettings=null) {
            Document = document;
            this.networkNod = networkNod;
            this.network = network;
            xdata = GlobalDI.Get<EntityDataManager>();
            // The network layer must exist before the label manager gets its name.
            labels = new LabelManager(network,document, GetOrCreateNetworkLayer(document, network));
            polylineManager = new NetworkPolylineManager(document);
            var networkDic = networkNod.GetDictionaryForNetwork(network.Id);
            // LayoutId is the ObjectId of the network's layout data sub-dictionary, created here
            // if missing, and not of a CAD layout.
            using (var tr=document.StartTransaction(false)) {
                #region ensure data NODs exist
                var mainNodDict = tr.GetObjectRead<DBDictionary>(networkDic);
                var layoutDataDict = mainNodDict.OpenOrCreateSubDictionary(tr, NodLayoutBase.LayoutDataEntry);
                LayoutId = layoutDataDict.ObjectId;
                #endregion
                tr.Commit();
            }
            // Every settings, label, line and axis section below is reached through this manager,
            // which is rooted at the network's dictionary.
            dwgNodManager = new DwgDataNODManager(document, networkDic);
            
            #region load settings
            var settingsDwgNod = dwgNodManager.GetSection<DrawingSettingsNOD>();
            // Cloned so that later changes to the caller's object do not reach the drawer.
            var iniSettings = initialSettings?.Clone();
            if (iniSettings == null) {
                iniSettings = settingsDwgNod.Load() ?? new DrawingSettings();
            }
            currentSettings = iniSettings;
            // Saved at once, so the stored section matches the settings in use even when they came
            // from defaults or from initialSettings.
            settingsDwgNod.Save(currentSettings);
            labels.UpdateSettings(currentSettings);
            #endregion

            #region load labels
            var labelNod = dwgNodManager.GetSection<LabelsNOD>();
            labelNod.Load(labels);
            //invalidate modified labels after load
            labelNod.Save(labels);
            // Network lines follow the same load-then-save pattern as labels.
            var lineNod = dwgNodManager.GetSection<NetworkLineNOD>();
            lineNod.Load(polylineManager);
            lineNod.Save(polylineManager);
            #endregion

            #region load axis settings
            var axisNod = dwgNodManager.GetSection<AxisSettingsNod>();
            // Stored axis settings are read into currentSettings' own AxisSettings object after
            // the main settings are chosen.
            axisNod.Load(currentSettings.AxisSettings);
            axisNod.Save(currentSettings.AxisSettings);
            #endregion

        }
        /// <summary>
        /// Builds the layout without redrawing, so the entities already in the drawing stay and the
        /// layout restores its state from the dictionary.
        /// </summary>
        public void LoadLayoutFromNod() {
            CreateLayout(redraw: false);
            layout.LoadFromNod();
        }
        /// <summary>
        /// With no layout yet, CreateLayout(redraw: true) first clears all and draws every element
        /// of the network; then the given elements are drawn.
        /// </summary>
        public void DrawElements(IEnumerable<SewageElement> elements) {
            if (layout == null)
                CreateLayout(redraw: true);
            layout.DrawElements(elements);
            labels.Update(elements);
            polylineManager.Update(network, currentSettings.NetworkLine);
        }
        /// <summary>
        /// Labels for the given elements are cleaned before all labels are drawn again.
        /// </summary>
        public void DrawWithDelete(IEnumerable<SewageElement> elements) {
            if (layout == null)
                CreateLayout(redraw: true);
            layout.DrawElementsWithDelete(elements);
            labels.Clean(elements);
            labels.Draw();
            polylineManager.Update(network, currentSettings.NetworkLine);
        }
        public void DeleteAllVisibleEntities() {
            // Null here means all labels and all lines. They go first, so that the layout can
            // delete the network layer they share.
            labels.Delete(null);
            polylineManager.Delete(null);
            layout?.DeleteLayout();
            layout = null;
        }
        /// <summary>
        /// Polylines are rebuilt from the whole network, not deleted, and when no layout exists
        /// only the labels are removed.
        /// </summary>
        public void DeleteVisibleEntities(IEnumerable<SewageElement> elements) {
            layout?.DeleteElements(elements);
            labels.Delete(elements);
            polylineManager.Update(network, currentSettings.NetworkLine);
        }
        /// <summary>
        /// With redraw, all visible entities go first, which also sets layout to null, and then
        /// every network element is drawn by the new layout.
        /// </summary>
        void CreateLayout(bool redraw = true) {
            if (redraw)
                DeleteAllVisibleEntities();
            // Fetched again because DeleteAllVisibleEntities may have removed the layer.
            string networkLayer = GetOrCreateNetworkLayer(Document, network);
            var helper = new LayoutHelper(Document, network.Id, networkLayer, xdata, currentSettings, LayoutId);
            // Picks the layout class from the current mode; with LayoutModes.DIN, for example, a
            // LayoutDIN is built.
            switch (currentSettings.LayoutDraw) {
                case LayoutModes.Layout2d:
                layout = new Layout2d(helper);
                break;
                case LayoutModes.Layout3d:
                layout = new Layout3d(helper);
                break;
                case LayoutModes.Layout3dVisual:
                layout = new Layout3dVisual(helper);
                break;
                case LayoutModes.DIN:
                layout = new LayoutDIN(helper);
                break;
            }
            if (redraw)
                layout.DrawElements(network.GetAllElements());
        }
        /// <summary>
        /// Takes the snapshot before AssignFrom, because currentSettings is changed in place and
        /// the layout needs the old values to decide what to redraw.
        /// </summary>
        public void UpdateSettings(DrawingSettings newSettings) {
           var oldSettings = Settings.Clone();

            //update saved settings
            currentSettings.AssignFrom(newSettings);

            // A missing layout or a changed mode needs a full rebuild; otherwise the existing
            // layout adjusts itself below.
            if (layout == null || oldSettings.LayoutDraw != newSettings.LayoutDraw) {
                CreateLayout(redraw: true);
            }
            //updating settings will result in redrawing needed pipes
            layout.UpdateDrawingSettings(oldSettings, network.GetAllElements());

            layout.RefreshColors(network);

            //save settings
            dwgNodManager.GetSection<DrawingSettingsNOD>().Save(newSettings);
            // Labels get the settings first, then their layout, then are drawn, and only after
            // that saved.
            labels.UpdateSettings(currentSettings);
            labels.UpdateLayout();
            labels.Draw();
            polylineManager.Update(network, newSettings.NetworkLine);

            //save labels nod
            dwgNodManager.GetSection<LabelsNOD>().Save(labels);
            dwgNodManager.GetSection<NetworkLineNOD>().Save(polylineManager);

            //save shaft attributes settings
            currentSettings.MainShaftAttributes.SaveSettings();
            currentSettings.ConnectionShaftAttributes.SaveSettings();
            //save axis settings
            dwgNodManager.GetSection<AxisSettingsNod>().Save(currentSettings.AxisSettings);
        }
        /// <summary>
        /// Returns null when no layout has been created.
        /// </summary>
        public ElementEntities GetEntities(int elementId){
            return  layout?.GetEntities(elementId);
        }

        /// <summary>
        /// One layer per network id, so id 7 gives a layer name ending "_Network_7"; the layer is
        /// added only if missing.
        /// </summary>
        public static string GetOrCreateNetworkLayer(Document doc, ISewageNetwork n) {
            string layer = $"123_KSOpt_Kanal_Objekte_Network_{n.Id}";
            CADLayerHelper.AddLayerIfDoesntExist(doc.Database, layer);
            return layer;
        }
    }
    /// <summary>
    /// Clone and AssignFrom copy the same plain properties and Colors by reference, and fill the
    /// get-only NetworkLine and AxisSettings through their own AssignFrom; the two shaft attribute
    /// modifiers are copied by neither.
    /// </summary>
    public class DrawingSettings : ILayoutSettings {
        /// <summary>
        /// indicates whether drawing pipes as single line or double line
        /// </summary>
        public bool DrawSingleLine { get; set; } = true;
        public PipeDrawMode PipeDraw { get; set; } = PipeDrawMode.SingleLine;
        public LayoutModes LayoutDraw { get; set; } = LayoutModes.Layout2d;
        /// <summary>
        /// Default colour set comes from the global DI container for each new instance.
        /// </summary>
        public IColors Colors { get; set; } = GlobalDI.Get<IColors>();
        /// <summary>
        /// Indicates whether or not to draw labels
        /// </summary>
        public bool DrawPipeLabel { get; set; } = false;
        /// <summary>
        /// Indicates whether or not to draw shaft labels
        /// </summary>
        public bool DrawShaftLabel { get; set; } = false;
        /// <summary>
        /// Indicates whether or not to draw connection pipe labels
        /// </summary>
        public bool DrawConnectionPipeLabel { get; set; } = false;
        /// <summary>
        /// Indicates whether or not to draw aboveground point labels
        /// </summary>
        public bool DrawConnectionAPLabel { get; set; } = false;
        /// <summary>
        /// Indicates whether or not to draw road station labels on connections junction shafts
        /// </summary>
        public bool DrawConnectionStationLabel { get; set; } = false;
        public SewageUtilities.PipeLabels.LabelTextScale LabelScale { get; set; } = SewageUtilities.PipeLabels.LabelTextScale.S1000;
        public SewageUtilities.PipeLabels.LabelTextScale LabelConnectionScale { get; set; } = SewageUtilities.PipeLabels.LabelTextScale.S500;
        /// <summary>
        /// Indicates whether using system colors or colors from network NOD
        /// </summary>
        public SewageColorSource ColorSource { get; set; } = SewageColorSource.Custom;
        /// <summary>
        /// Indicates whether to draw 123_KS_NEU blocks on connection shafts
        /// </summary>
        public bool DrawKSNeuBlocks { get; set; }
        /// <summary>
        /// Indicates whether to draw AA blocks on connection StartShaft
        /// </summary>
        public bool DrawConnStartShaftBlocks { get; set; }
        private bool _alignShaftDMPWithRoadAxis = false;

        public bool AlignShaftDMPWithRoadAxis
        {
            get => _alignShaftDMPWithRoadAxis;
            set => _alignShaftDMPWithRoadAxis = value;
        }

        /// <summary>
        /// Get-only, so copies move its contents rather than the reference.
        /// </summary>
        public NetworkLineSettings NetworkLine { get; } = new NetworkLineSettings();
        public MainShaftAttributeModifier MainShaftAttributes { get; } = new MainShaftAttributeModifier();
        public ConnectionShaftAttributeModifier ConnectionShaftAttributes { get; } = new ConnectionShaftAttributeModifier();
        public AxisSettingsData AxisSettings { get;  } = new AxisSettingsData();
        public void AssignFrom(DrawingSettings newSettings) {
            DrawSingleLine = newSettings.DrawSingleLine;
            PipeDraw = newSettings.PipeDraw;
            LayoutDraw = newSettings.LayoutDraw;
            Colors = newSettings.Colors;
            DrawPipeLabel = newSettings.DrawPipeLabel;
            DrawShaftLabel = newSettings.DrawShaftLabel;
            DrawConnectionPipeLabel = newSettings.DrawConnectionPipeLabel;
            DrawConnectionAPLabel = newSettings.DrawConnectionAPLabel;
            DrawConnectionStationLabel= newSettings.DrawConnectionStationLabel;
            LabelScale = newSettings.LabelScale;
            LabelConnectionScale = newSettings.LabelConnectionScale;
            ColorSource = newSettings.ColorSource;
            DrawKSNeuBlocks = newSettings.DrawKSNeuBlocks;
            DrawConnStartShaftBlocks = newSettings.DrawConnStartShaftBlocks;
            AlignShaftDMPWithRoadAxis = newSettings.AlignShaftDMPWithRoadAxis;
            NetworkLine.AssignFrom(newSettings.NetworkLine);
            AxisSettings.AssignFrom(newSettings.AxisSettings);
        }
        /// <summary>
        /// The new instance builds its own NetworkLine and AxisSettings, which are filled here,
        /// while Colors stays shared with this instance.
        /// </summary>
        public DrawingSettings Clone() {
            var result = new DrawingSettings {
                DrawSingleLine = DrawSingleLine,
                PipeDraw = PipeDraw,
                Colors = Colors,
                LayoutDraw = LayoutDraw,
                DrawPipeLabel = DrawPipeLabel,
                DrawShaftLabel = DrawShaftLabel,
                DrawConnectionPipeLabel = DrawConnectionPipeLabel,
                DrawConnectionAPLabel = DrawConnectionAPLabel,
                DrawConnectionStationLabel = DrawConnectionStationLabel,
                LabelScale = LabelScale,
                LabelConnectionScale = LabelConnectionScale,
                ColorSource = ColorSource,
                DrawKSNeuBlocks = DrawKSNeuBlocks,
                DrawConnStartShaftBlocks = DrawConnStartShaftBlocks,
                AlignShaftDMPWithRoadAxis = AlignShaftDMPWithRoadAxis,
            };
            result.NetworkLine.AssignFrom(NetworkLine);
            result.AxisSettings.AssignFrom(this.AxisSettings);
            return result;
        }
    }
}
