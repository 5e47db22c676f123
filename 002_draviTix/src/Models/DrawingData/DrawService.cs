/*
 * Turns loaded NAS data into CAD entities in a BricsCAD document. LoadFrom must run first. It
 * stores the selected order and wraps drawn parcels and buildings. It sorts drawable polylines
 * into buckets by definition id, following that order plus an "Other" bucket, and keeps all nodes
 * and the Punktkennung nodes. DrawData then opens one transaction and draws, in a fixed sequence,
 * polylines with hatches, parcel and building hatches, blocks and texts, positions, Punktort
 * blocks and Punktkennung texts. Every created entity goes into one CreatedEntitiesCollection, and
 * after the commit that collection drives the draw order.
 */
using CadPlugin.Common;
using MyLog;
using MyUtilities;
using MyUtilities.Geometry;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using _draviTix.CADHelpers;
using _draviTix.Models.Drawing.Drawers;
using _draviTix.Models.NAS;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.Models.NAS.Models.NonDrawables.Core;

#nullable enable

namespace _draviTix.Models.DrawingData;

/// <summary>
/// Draws given NAS Data
/// </summary>
internal class DrawService
{
    /// <summary>
    /// Polyline id
    /// </summary>
    public const string XDataPolylineId = "TALNORIO_ParcelId";

    /// <summary>
    /// Text id
    /// </summary>
    public const string XDataTextId = "TALNORIO_TextId";

    /// <summary>
    /// Text point id
    /// </summary>
    public const string XDataTextPointId = "TALNORIO_TextPointId";

    /// <summary>
    /// Non CAD data id
    /// </summary>
    public const string XDataNASItemId = "TALNORIO_NASId";

    /// <summary>
    /// Hatch id
    /// </summary>
    public const string XDataHatchId = "TALNORIO_PolylineId";

    /// <summary>
    /// Plugin specified number identifier
    /// </summary>
    public const string XDataNumber = "TALNORIO_Number";

    /// <summary>
    /// Guide of line group id
    /// </summary>
    public const string XDataLineGuideId = "TALNORIO_LineGuideId";

    /// <summary>
    /// Line split id
    /// </summary>
    public const string XDataLineSplitId = "TALNORIO_LineSplitId";

    /// <summary>
    /// Text type id (number, description)
    /// </summary>
    public const string XDataTextType = "TALNORIO_TextType";

    /// <summary>
    /// Number
    /// </summary>
    public const string XDataTextType_Number = "ParcelNumber";

    /// <summary>
    /// Description
    /// </summary>
    public const string XDataTextType_Description = "PointDescription";

    /// <summary>
    /// Replaced on each LoadFrom; left empty when the AX_Flurstueck definition is switched off,
    /// which in turn yields no parcel drawers.
    /// </summary>
    private List<CADParcel> parcels = new();
    private List<CADBuilding> buildings = new();
    private List<IPunktkennung> punktkennungs = new();
    /// <summary>
    /// All loaded nodes, read later by DrawPositions and DrawPoint through OfType filters.
    /// </summary>
    private List<NASItem> items = new();
    /// <summary>
    /// Buckets of drawable polylines keyed by definition id, one per entry of the selected order
    /// plus "Other"; DrawPolylines walks them in reverse order.
    /// </summary>
    private Dictionary<string, List<NAS_Polyline_Default>> itemsOrderer = new();
    /// <summary>
    /// Set only by LoadFrom, so LoadFrom must be called before DrawData, which builds its
    /// CreatedEntitiesCollection from it and reads its Order in DrawPolylines.
    /// </summary>
    private SelectedOrder order = null!;

    /// <summary>
    /// Gets parcels
    /// </summary>
    public IEnumerable<CADParcel> Parcels { get => parcels; }

    /// <summary>
    /// Loads NAS data
    /// </summary>
    /// <param name="data">NAS data</param>
    public void LoadFrom(LoadedNAS data, SelectedOrder order)
    {
        this.order = order;
        processParcels(data);
        processBuildings(data);

        // One empty bucket per id in the selected order; a duplicate id there makes ToDictionary
        // throw.
        itemsOrderer = order.Order
            .Select(x => x.Id)
            .ToDictionary(x => x, x => new List<NAS_Polyline_Default>());
        // Lines whose definition id is not in the order fall into this bucket; assigning by
        // indexer also replaces any bucket an order entry named "Other" had.
        string otherId = "Other";
        itemsOrderer[otherId] = new List<NAS_Polyline_Default>();

        foreach (var line in data.Nodes.OfType<NAS_Polyline_Default>())
        {
            // Only lines that have a draw control and whose definition is switched on are
            // bucketed, so the rest never reach DrawPolylines.
            if ((!line.HasDrawControl) || !NASDefinitionManager.Instance.GetIsDrawn(line.Definition.Name.Id))
                continue;
            string id = line.Definition.Name.Id;
            if (!itemsOrderer.ContainsKey(id))
                itemsOrderer[otherId].Add(line);
            else
                itemsOrderer[id].Add(line);
        }

        items.AddRange(data.Nodes.ToList());
        // The "as" cast gives null for nodes that do not implement IPunktkennung, and the Where
        // drops them.
        punktkennungs = data.Nodes
            .Select(x => x as IPunktkennung)
            .Where(x => x != null)
            .ToList()!;
    }

    private void processParcels(LoadedNAS data)
    {
        // Switching the parcel definition off empties the list rather than leaving earlier
        // parcels, so nothing of parcels is drawn.
        if (!NASDefinitionManager.Instance.GetIsDrawn("AX_Flurstueck"))
        {
            parcels = new();
            return;            
        }

        parcels = data.Nodes
            .OfType<NAS_Flurstueck>()
            .Select(x => new CADParcel
            {
                Source = x,
            })
            .ToList();
    }

    private void processBuildings(LoadedNAS data)
    {
        // Same rule as for parcels: a switched-off AX_Gebaeude definition leaves no buildings and
        // hence no building drawers.
        if (!NASDefinitionManager.Instance.GetIsDrawn("AX_Gebaeude"))
        {
            buildings = new();
            return;
        }

        buildings = data.Nodes
            .OfType<NAS_Gebaude>()
            .Select(x => new CADBuilding
            {
                Source = x,
            })
            .ToList();
    }

    /// <summary>
    /// Draws
    /// </summary>
    /// <param name="doc">CAD document</param>
    /// <param name="debug">true to draw debug</param>
    public async void DrawData(Document doc, bool debug = false)
    {
        // Every drawer below adds its entities here; after the transaction the collection supplies
        // the ids for draw ordering and the hatches grouped per definition.
        CreatedEntitiesCollection collection = new(order);
        using (var tw = doc.StartTransaction())
        {
            // A single block drawer is shared by the parcel block loop and the three DrawPoint
            // calls.
            PrecisionBlockDrawer precisionBlockDrawer = new(tw);

            // Creating the drawers also makes sure their layers exist before anything is drawn.
            List<CADDrawerBuilding> drawerBuildings = CreateBuildingDrawers(debug, tw, collection);
            List<CADDrawerParcel> parcelDrawers = CreateParcelDrawers(debug, tw, collection);
            
            doc.Editor.WriteMessage("NAS drawer: polyline\n");
            DrawPolylines(debug, tw, collection);

            // These debug markers bracket the parcel hatch and block loops in the debugger output.
            System.Diagnostics.Debug.WriteLine("*** SEHException expected in following region (caused by Hatch on invalid polyline)");
            int totalParcels = parcelDrawers.Count;

            doc.Editor.WriteMessage("NAS drawer: parcel (hatch)\n");
            // Each parcel drawer hatches here first, then a separate pass draws the precision
            // blocks.
            for (int i = 0; i < totalParcels; i++)
            {
                parcelDrawers[i].DrawHatch(collection);
            }

            doc.Editor.WriteMessage("NAS drawer: parcel (block)\n");
            for (int i = 0; i < totalParcels; i++)
            {
                parcelDrawers[i].DrawPrecisionBlock(precisionBlockDrawer, collection);
            }
            System.Diagnostics.Debug.WriteLine("*** SEHException region end");

            doc.Editor.WriteMessage("NAS drawer: building (hatch)\n");
            for (int i = 0; i < drawerBuildings.Count; i++)
            {
                drawerBuildings[i].DrawHatch(collection);
            }

            doc.Editor.WriteMessage("NAS drawer: building (text)\n");
            for (int i = 0; i < drawerBuildings.Count; i++)
            {
                drawerBuildings[i].DrawText(collection, debug);
            }

            // must be done in same transaction time
            using (SharedUtilities.Geometry.PointCheck.PointLocationCheck pointCheck = new())
            {
                // The using block disposes the point checker once every parcel text has been
                // placed.
                foreach (var drawer in parcelDrawers)
                    drawer.DrawText(collection, pointCheck, debug);
            }

            doc.Editor.WriteMessage("NAS drawer: positions\n");
            DrawPositions(debug, tw, collection);

            doc.Editor.WriteMessage("NAS drawer: punktAG\n");
            DrawPoint<NAS_AX_PunktortAG>(debug, tw, collection, precisionBlockDrawer);

            doc.Editor.WriteMessage("NAS drawer: punktAU\n");
            DrawPoint<NAS_AX_PunktortAU>(debug, tw, collection, precisionBlockDrawer);

            doc.Editor.WriteMessage("NAS drawer: punktTA\n");
            DrawPoint<NAS_AX_PunktortTA>(debug, tw, collection, precisionBlockDrawer);

            doc.Editor.WriteMessage("NAS drawer: punktKennung\n");
            DrawPunktkennungs(debug, tw, collection);

            doc.Editor.WriteMessage("NAS drawer: draw done\n");
            // Commit comes before the delay; because the method is async void, the caller regains
            // control at this await and continues before the draw order below is applied.
            tw.Commit();
            // Delay to allow CAD to process the new drawings in Teigha.
            // Needed for setting colors and hatches.
            await Task.Delay(1000);
            doc.Editor.WriteMessage("NAS drawer: commit\n");
            doc.Editor.WriteMessage("Thread: \n");
        }

        // The list runs texts, circles, polylines, blocks and then the hatches, in the sequence
        // handed to DrawOrderHelper.OrderFromTop.
        var draw = new List<IEnumerable<ObjectId>>
        {
            collection.Texts,
            collection.Circles,
            collection.Polylines,
            collection.Blocks
        };

        draw.AddRange(collection.GetHatchesTopDown().ToList());
        DrawOrderHelper.OrderFromTop(doc, draw);
        doc.Editor.WriteMessage("NAS drawer: done\n");
    }

    private List<CADDrawerParcel> CreateParcelDrawers(bool debug, TransactionWrapper tw, CreatedEntitiesCollection created)
    {
        if (!parcels.Any())
            return new();
        // All parcels share the first parcel's definition, so its layers are verified once instead
        // of per parcel.
        var definition = parcels.First().Source.Definition;
        var definitionText = NASDefinitionManager.Instance.ParcelText;
        var guide = NASDefinitionManager.Instance.Guide;
        definition.VerifyLayerExists(tw.Doc);
        definitionText.VerifyLayerExists(tw.Doc);
        guide.VerifyLayerExists(tw.Doc);

        List<CADDrawerParcel> list = parcels
            .Select(p => new CADDrawerParcel(tw, definition, definitionText, guide, p))
            .ToList();

        return list;
    }

    private List<CADDrawerBuilding> CreateBuildingDrawers(bool debug, TransactionWrapper tw, CreatedEntitiesCollection created)
    {
        if (!buildings.Any())
            return new();
        // As with parcels, the first building's definition stands for all buildings.
        var definition = buildings.First().Source.Definition;
        var definitionText = NASDefinitionManager.Instance.BuildingText;
        var guide = NASDefinitionManager.Instance.Guide;
        definition.VerifyLayerExists(tw.Doc);
        definitionText.VerifyLayerExists(tw.Doc);
        guide.VerifyLayerExists(tw.Doc);

        List<CADDrawerBuilding> list = buildings
            .Select(b => new CADDrawerBuilding(tw, definition, definitionText, guide, b))
            .ToList();

        return list;
    }

    /// <summary>
    /// Aligns text rotation to given polyline
    /// </summary>
    /// <param name="pl">Align to this</param>
    /// <param name="text">This text</param>
    public static void AlignText(Polyline pl, MText text)
    {
        // Passing false means the point is taken on the polyline itself, without extending it.
        Teigha.Geometry.Point3d nearestPointOnCurve = pl.GetClosestPointTo(text.Location, false); //very accurate
        double nearestParameter = pl.GetParameterAtPoint(nearestPointOnCurve);
        // Truncating the parameter gives the vertex that starts the segment; for a parameter of
        // 2.7 that is vertex 2, so the vector from it to the nearest point follows segment 2-3.
        Teigha.Geometry.Point3d flr = pl.GetPointAtParameter((int)nearestParameter);

        Teigha.Geometry.Vector2d dir = flr.GetVectorTo(nearestPointOnCurve).To2d();
        var angle = MyUtilities.Geometry.Vector2d.XAxis.GetAngleRad(dir.FromCADVector());
        // The angle is folded into [-π/2, π/2] so the text never reads upside down; for example
        // 3π/4 (135°) becomes -π/4 (-45°).
        if (angle > Math.PI / 2)
            angle -= Math.PI;
        if (angle < -Math.PI / 2)
            angle += Math.PI;
        text.Rotation = angle;
    }

    #region DrawerMethods
    private void DrawPositions(bool debug, TransactionWrapper tw, CreatedEntitiesCollection created)
    {
        // Only nodes of NAS_Position_Default take part; with none of them the method returns
        // before any lookup.
        List<NAS_Position_Default> list = items
            .OfType<NAS_Position_Default>()
            .ToList();
        if (!list.Any())
            return;

        // The keys hold every distinct definition id whether it is drawn or not. The check below
        // reads the stored bool for each key.
        Dictionary<string, bool> positionDefinition = list
            .Select(x => x.Definition?.Name.Id ?? "")
            .Distinct()
            .ToDictionary(x => x, x => NASDefinitionManager.Instance.GetIsDrawn(x));

        HashSet<string> layerSet = new();
        foreach (var item in list)
        {
            // draw switch
            if (!positionDefinition.TryGetValue(item.Definition.Name.Id ?? "", out bool drawn) || !drawn)
                continue;
            // Items without a position are skipped, so only located positions become circles.
            var position = item.Position;
            if (position == null)
                continue;
            var layerName = item.Definition.LayerName;
            // layers
            if (!layerSet.Contains(layerName))
            {
                item.Definition.VerifyLayerExists(tw.Doc);
                layerSet.Add(layerName);
            }

            Circle ent = tw.CreateEntity<Circle>(layerName);
            ent.Center = item.Position.Value.ToCADPoint();
            // Every position becomes a circle of fixed diameter 0.5 on its definition's layer.
            ent.Diameter = 0.5;
            created.Add(ent);
        }
    }

    private void DrawPunktkennungs(bool debug, TransactionWrapper tw, CreatedEntitiesCollection created)
    {
        var punkts = this.punktkennungs;

        if (punkts == null)
            return;
        // Nodes without a definition map to the empty key, which carries whatever GetIsDrawn
        // returns for it.
        Dictionary<string, bool> punktDefinitions = punkts
            .Select(x => (x as NASItem)?.Definition?.Name.Id ?? "")
            .Distinct()
            .ToDictionary(x => x, x => NASDefinitionManager.Instance.GetIsDrawn(x));

        // Every IPunktkennung here must also be a NASItemNode, or this cast and the one in the
        // loop throw.
        var groupLayers = punkts
            .Select(x => (NASItemNode)x)
            .GroupBy(x => x.Definition.LayerName ?? "[none]");
        var color = System.Drawing.Color.Red;

        // Each layer used by a Punktkennung is created if missing and set to red, whether or not
        // its items end up drawn.
        foreach (var group in groupLayers)
        {
            CADLayerHelper.AddLayerIfDoesntExist(tw.Db, group.Key);
            var layerId = tw.LayerTable[group.Key];
            var layer = tw.GetObjectWrite<LayerTableRecord>(layerId);
            layer.Color = Teigha.Colors.Color.FromColor(color);
        }

        for (int i = 0; i < punkts.Count; i++)
        {
            var punkt = punkts[i];
            NASItemNode node = (NASItemNode)punkt;
            
            if (!punktDefinitions.TryGetValue(node.Definition.Name.Id ?? "", out bool drawn) || !drawn)
                continue;

            // The text position comes from the first input node that implements
            // IPunktkennungPosition and has a non-null Position; with none, the item is skipped.
            IPunktkennungPosition? position = node.InputNodes.Values
                .Select(x => x.Item1 as IPunktkennungPosition)
                .FirstOrDefault(x => x?.Position != null);
            ItemDefinition definition = node.Definition;
            if (position?.Position is not MyUtilities.Geometry.Point3d pos)
            {
                continue;
            }

            var text = tw.CreateEntity<MText>(definition.LayerName);
            text.Location = pos.ToCADPoint();
            string str = punkt.Punktkennung ?? "";
            // Only the last six characters are kept, e.g. "1234567890" becomes "567890"; shorter
            // or null identifiers stay whole or become empty.
            if (str.Length > 6)
                str = str.Substring(str.Length - 6);
            // The \Q20; MText code slants the following characters by 20 degrees.
            str = @"\Q20;" + str;
            text.Contents = str;
            // The entity color index set here overrides the red given to the layer above.
            text.ColorIndex = 192;
            text.TextHeight = 1;
            created.Add(text);
        }
    }

    private void DrawPoint<T>(bool debug, TransactionWrapper tw, CreatedEntitiesCollection created,
        PrecisionBlockDrawer precisionBlockDrawer)
        where T : NAS_AX_Punktort
    {
        // T selects one Punktort kind per call, so the AG, AU and TA points are filtered
        // separately.
        var punkts = items
            .OfType<T>()
            .ToList();
        if (!punkts.Any())
            return;

        Dictionary<string, bool> punktDefinitions = punkts
            .Select(x => ((NASItem)x)?.Definition?.Name.Id ?? "")
            .Distinct()
            .ToDictionary(x => x, x => NASDefinitionManager.Instance.GetIsDrawn(x));

        HashSet<string> layerSet = new();
        Dictionary<string, string> blockLayers = new();
        foreach (T item in punkts)
        {
            if (item.Position == null)
                continue;
            // Points without a position or with a switched-off definition are skipped before the
            // shared block drawer is called.
            if (!punktDefinitions.TryGetValue(item.Definition.Name.Id ?? "", out bool drawn) || !drawn)
                continue; //draw switch

            precisionBlockDrawer.DrawBlock(item, created);
        }
    }

    private void DrawPolylines(bool debug, TransactionWrapper tw, CreatedEntitiesCollection created)
    {
        Dictionary<string, bool> drawableLines = itemsOrderer
            .ToDictionary(x => x.Key, x => NASDefinitionManager.Instance.GetIsDrawn(x.Key));

        HashSet<string> layerSet = new();

        // The array has one slot per bucket; the order ids fill it from the start and "Other"
        // takes the last slot.
        string[] order = new string[itemsOrderer.Keys.Count];
        int i;
        for (i = 0; i < this.order.Order.Count; i++)
        {
            var label = this.order.Order[i];
            order[i] = label.Id;
        }
        order[order.Length - 1] = "Other";

        // Walking backwards draws "Other" first and the first order entry last; for an order [A,
        // B] the array is [A, B, Other] and the buckets run Other, B, A.
        for (int k = order.Length-1; k >= 0; k--)
        {
            string key = order[k];
            var list = itemsOrderer[key];

            if (!drawableLines.ContainsKey(key ?? ""))
                continue; //draw switch
            foreach (var item in list)
            {
                // Besides the bucket check, each line's own definition flag can still keep it from
                // being drawn.
                if (!item.Definition.Name.Draw)
                    continue;

                var definition = item.Definition;

                // 1: make layer
                var layer = definition.LayerName;
                if (!layerSet.Contains(layer))
                {
                    item.Definition.VerifyLayerExists(tw.Doc);
                    layerSet.Add(layer);
                }

                // 2: create hatch
                Hatch hatch = tw.CreateEntity<Hatch>(null);
                
                // 3: draw
                var pl = Drawers.PolylineDrawer.Create(tw, layer, definition.Color, item.Segments);
                // Both the polyline and, on success, its hatch carry the NAS id of the source
                // item.
                pl.SaveNASId(tw, item);
                created.Add(pl);
                pl.Color = Teigha.Colors.Color.FromColor(definition.Color);

                // 4: hatch
                hatch = HatchHelper.TryCreateHatch(tw, pl.Id, definition.HatchColor, hatch);
                if (hatch != null)
                {
                    hatch.Layer = definition.LayerNameHatch;
                    hatch.SaveNASId(tw, item);
                    // Hatches are stored per definition name, which lets the collection later
                    // return them grouped top-down.
                    created.AddHatch(definition.Name, hatch);
                }
                else
                {
                    // On a failed hatch the polyline can be moved to the definition's
                    // invalid-polyline layer, which is verified first, and a warning naming the
                    // item id can be logged.
                    if (MyCommands.SeparateInvalidPolylines)
                    {
                        definition.VerifyPolylineErrorLayerExists(tw.Doc);
                        pl.Layer = definition.LayerNameInvalidPolyline;
                    }
                    if (MyCommands.WriteLog)
                        MyTraceSource.Warning($"Invalid points. '{item.Id}'");
                }
            }
        }
    }
    #endregion
}
