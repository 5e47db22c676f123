/*
 * Names and manages the CAD layers that inventory objects are drawn on. A single lazily created
 * LayerManager builds tables that map drainage type and object kind to layer names, plus fixed
 * status and rehabilitation layers. Initialize creates all of these layers in a drawing, and
 * GetMainDataLayer and GetStatusDataLayer choose layers for one object. Clean removes plugin
 * layers left without model-space entities. The set of known names is static and shared by all
 * calls.
 */
using CadPlugin.Common;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using Teigha.DatabaseServices;

#pragma warning disable CA1416 // references only windows functionality in debug mode

namespace CadPlugin.Inventories.DataDrawers.Drawers.Layers;

/// <summary>
/// Pair of layer names for status drawing, one for the highest object classification and one for
/// station damages; the one-argument constructor uses the same name for both.
/// </summary>
internal class StatusDataLayers
{
    public readonly string HighestObjectClass;
    public readonly string Station;

    public StatusDataLayers(string singleLayer) : this(singleLayer, singleLayer)
    {
    }

    public StatusDataLayers(string highest, string station)
    {
        HighestObjectClass = highest;
        Station = station;
    }
}

internal class LayerManager
{
    private static LayerManager _Instance;

    /// <summary>
    /// Created on first access; the constructor is private, so this property is the only way to get
    /// an instance.
    /// </summary>
    public static LayerManager Instance
    {
        get
        {
            if (_Instance == null) _Instance = new LayerManager();
            return _Instance;
        }
    }

    /// <summary>
    /// Fallback for objects whose kind or element class is not recognised.
    /// </summary>
    private const string UnknownLayer = "TALNORIO_inventary_others";

    /// <summary>
    /// Each table maps an object-kind key to a layer name for one drainage group, and the Label
    /// tables hold the same names with the "_label" suffix. Keys 0 to 3 are edge kinds and 5 to 7
    /// node kinds; key 4 is never filled.
    /// </summary>
    private Dictionary<int, string> mainLayersRW = new();
    private Dictionary<int, string> mainLayersMW = new();
    private Dictionary<int, string> mainLayersSW = new();
    private Dictionary<int, string> mainLayersOthers = new();
    private Dictionary<int, string> mainLayersRWLabel = new();
    private Dictionary<int, string> mainLayersMWLabel = new();
    private Dictionary<int, string> mainLayersSWLabel = new();
    private Dictionary<int, string> mainLayersOthersLabel = new();
    private readonly StatusDataLayers UnknownLayers = new(UnknownLayer);

    private StatusDataLayers pipeLayers;
    private StatusDataLayers shaftLayers;


    private const string StatusPipeHighestObjectLayer = "123_Kanal_Zustand_Klassifizierung";
    private const string StatusPipeDamageLayer = "123_Kanal_Zustand";
    public const string SanierungConceptLayerPipe = "123_sanierung_konzept_kante";
    public const string SanierungProcedureLayerPipe = "123_sanierung_verfahren_kante";

    public const string SanierungConceptLayerShaft = "123_sanierung_konzept_knoten";
    public const string SanierungProcedureLayerShaft = "123_sanierung_verfahren_knoten";

    /// <summary>
    /// The shaft status names equal the pipe ones, so pipes and shafts share status layers and the
    /// set stores each name once.
    /// </summary>
    private const string StatusShaftHighestObjectLayer = "123_Kanal_Zustand_Klassifizierung";
    private const string StatusShaftDamageLayer = "123_Kanal_Zustand";
    private const string LabelSuffix = "_label";

    /// <summary>
    /// Static, so it is shared by every use of the instance; Clean only considers names held in
    /// this set.
    /// </summary>
    static HashSet<string> allLayers;

    private LayerManager()
    {
        // Fills one table. For example, entw "RW" with suffix "_label" gives key 5 =
        // "123_RW_Schacht_label", and the others group "_Sonstige" yields names such as
        // "123__Sonstige_Haltung".
        var act = (Dictionary<int, string> dic, string suffix, string entw) =>
        {
            dic.Add(0, $"123_{entw}_Haltung" + suffix);
            dic.Add(1, $"123_{entw}_Leitung" + suffix);
            dic.Add(2, $"123_{entw}_Rinne" + suffix);
            dic.Add(3, $"123_{entw}_Gerinne" + suffix);
            dic.Add(5, $"123_{entw}_Schacht" + suffix);
            dic.Add(6, $"123_{entw}_Anschlussspunkte" + suffix);
            dic.Add(7, $"123_{entw}_Bauwerk" + suffix);
        };

        var labelSuffix = "";

        act(mainLayersRW, labelSuffix, "RW");
        act(mainLayersMW, labelSuffix, "MW");
        act(mainLayersSW, labelSuffix, "SW");
        act(mainLayersOthers, labelSuffix, "_Sonstige");

        labelSuffix = LabelSuffix;

        act(mainLayersRWLabel, labelSuffix, "RW");
        act(mainLayersMWLabel, labelSuffix, "MW");
        act(mainLayersSWLabel, labelSuffix, "SW");
        act(mainLayersOthersLabel, labelSuffix, "_Sonstige");


        pipeLayers = new StatusDataLayers(StatusPipeHighestObjectLayer, StatusPipeDamageLayer);
        shaftLayers = new StatusDataLayers(StatusShaftHighestObjectLayer, StatusShaftDamageLayer);

        // Filled here only while still null; Initialize later replaces it with a set built from
        // the same sources.
        if (allLayers == null)
        {
            allLayers = new HashSet<string>(mainLayersRW.Values.Concat(mainLayersSW.Values).Concat(mainLayersMW.Values)
                .Concat(mainLayersOthers.Values)
                .Concat(mainLayersSWLabel.Values).Concat(mainLayersRWLabel.Values).Concat(mainLayersMWLabel.Values)
                .Concat(mainLayersOthersLabel.Values)
                .Distinct().ToArray());
            allLayers.Add(UnknownLayer);
            allLayers.Add(StatusPipeDamageLayer);
            allLayers.Add(StatusPipeHighestObjectLayer);

            allLayers.Add(SanierungConceptLayerPipe);
            allLayers.Add(SanierungConceptLayerShaft);
            allLayers.Add(SanierungProcedureLayerPipe);
            allLayers.Add(SanierungProcedureLayerShaft);

            if (!allLayers.Contains(StatusPipeDamageLayer))
                allLayers.Add(StatusPipeDamageLayer);
            if (!allLayers.Contains(StatusPipeHighestObjectLayer))
                allLayers.Add(StatusPipeHighestObjectLayer);
        }
    }

    public void Initialize(Database db)
    {
        // Starts from the fixed status and rehabilitation names and adds every table value; the
        // HashSet drops duplicates such as the shared status names.
        allLayers = new HashSet<string>()
        {
            UnknownLayer, SanierungProcedureLayerPipe, SanierungProcedureLayerShaft, SanierungConceptLayerPipe,
            SanierungConceptLayerShaft, StatusPipeHighestObjectLayer, StatusPipeDamageLayer, StatusShaftHighestObjectLayer,
            StatusShaftDamageLayer
        };
        allLayers = new HashSet<string>(allLayers.Concat(mainLayersRW.Select(x1 => x1.Value))
            .Concat(mainLayersMW.Select(x2 => x2.Value))
            .Concat(mainLayersSW.Select(x3 => x3.Value))
            .Concat(mainLayersOthers.Select(x4 => x4.Value))
            .Concat(mainLayersRWLabel.Select(x4 => x4.Value))
            .Concat(mainLayersMWLabel.Select(x4 => x4.Value))
            .Concat(mainLayersSWLabel.Select(x4 => x4.Value))
            .Concat(mainLayersOthersLabel.Select(x4 => x4.Value)));
        foreach (var layer in allLayers) CADLayerHelper.AddLayerIfDoesntExist(db, layer);
    }

    /// <summary>
    /// Deletes all empty layers used by this plugin.
    /// </summary>
    public void Clean(Database db)
    {
        System.Diagnostics.Debug.WriteLine("Starting layers cleaning.");
        // Every known layer starts as unused and is marked used once any model-space entity lies
        // on it. Entities in other blocks or layouts are not examined, so a layer used only there
        // counts as empty.
        var d = allLayers.ToDictionary(x => x, y => false);

        using (var tr = db.TransactionManager.StartTransaction())
        {
            var bt = tr.GetObjectRead<BlockTable>(db.BlockTableId);
            var btr = tr.GetObjectRead<BlockTableRecord>(bt[BlockTableRecord.ModelSpace]);
            foreach (var objId in btr)
            {
                var dbEnt = tr.GetObjectRead<Entity>(objId);
                // Null results are skipped rather than counted.
                if (dbEnt == null) continue;
                if (d.ContainsKey(dbEnt.Layer)) d[dbEnt.Layer] = true;
            }

            tr.Commit();
        }


        // Only names from allLayers with no model-space entity are passed for deletion; other
        // layers in the drawing are not passed.
        CADLayerHelper.DeleteLayers(db, d.Where(x => !x.Value).Select(x => x.Key).ToArray());
        System.Diagnostics.Debug.WriteLine("Finished layers cleaning");
    }

    public string GetMainDataLayer(AbwassertechnischeAnlagen ab, bool labelLayer = false)
    {
        string layer = UnknownLayer;


        // Starts from the RW table, which the R codes keep. M codes switch to MW and S codes to
        // SW, matched case-insensitively through ToUpper; any other or missing code uses the
        // others table.
        var dic = labelLayer ? mainLayersRWLabel : mainLayersRW;
        string EntwName = (ab?.Entwaesserungsart ?? "").ToUpper();
        switch (EntwName)
        {
            case "KR":
            case "DR":
            case "GR":
                break;
            case "KM":
            case "DM":
            case "GM":
                dic = labelLayer ? mainLayersMWLabel : mainLayersMW;
                break;
            case "KS":
            case "DS":
            case "GS":
                dic = labelLayer ? mainLayersSWLabel : mainLayersSW;
                break;

            default:
                dic = labelLayer ? mainLayersOthersLabel : mainLayersOthers;
                break;
        }

        // Edges key the table by their type and nodes by their type plus 5. For example, a Kante
        // with KantenTyp 0 or an unlisted value keeps the default type, integer 0, so drainage
        // "km" with labelLayer gives "123_MW_Haltung_label". If Auswahlelement is not of the
        // expected class, the result stays UnknownLayer.
        switch (ab.Objektart)
        {
            case (int)G100_Objektart.Kante:
                var k = ab.Auswahlelement as Kante;
                if (k != null)
                {
                    G200_Kantentyp type = default;
                    switch (k.KantenTyp)
                    {
                        case 0:
                            break;
                        case 1:
                            type = G200_Kantentyp.Haltung;
                            break;
                        case 2:
                            type = G200_Kantentyp.Leitung;
                            break;
                        case 3:
                            type = G200_Kantentyp.Rinne;
                            break;
                    }

                    layer = dic[(int)type];
                }

                break;
            case (int)G100_Objektart.Knoten:
                var k2 = ab.Auswahlelement as Knoten;
                if (k2 != null)
                {
                    G300_Knotentyp type = default;
                    switch (k2.KnotenTyp)
                    {
                        case 0:
                            break;
                        case 1:
                            type = G300_Knotentyp.Schacht;
                            break;
                        case 2:
                            type = G300_Knotentyp.Anschlusspunkt;
                            break;
                    }

                    layer = dic[(int)type + 5];
                }

                break;
            default:
                return UnknownLayer;
        }

        return layer;
    }


    /// <summary>
    /// Edges get the pipe pair and nodes the shaft pair; anything else gets a pair whose two names
    /// are both the fallback layer.
    /// </summary>
    public StatusDataLayers GetStatusDataLayer(AbwassertechnischeAnlagen ab)
    {
        switch (ab.Objektart)
        {
            case (int)G100_Objektart.Kante:
                return pipeLayers;
            case (int)G100_Objektart.Knoten:
                return shaftLayers;
            default:
                return UnknownLayers;
        }
    }
}
