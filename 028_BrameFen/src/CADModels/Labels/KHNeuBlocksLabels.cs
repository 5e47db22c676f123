/*
 * Draws and keeps up to date five labelled CAD block references for each shaft of a sewage
 * network: the SMP point, the DMP point, the cover, and the inlet and outlet pipe connections.
 * Update loads the block definitions and the label layer, then picks the shafts to label and drops
 * the label sets of shafts that are gone. For each shaft it fills attribute dictionaries from the
 * neighbouring pipes and the shaft, and passes them to BlockLabelData. BlockLabelData creates a
 * block in an empty slot, or moves the existing block and rewrites its attributes. BlockLabelData
 * reads the static LayerName, which CheckBlocks sets, when it creates blocks. When an axis curve
 * is set, AxisContext shifts the cover point horizontally toward it.
 */
using CadPlugin.Common;
using BrameFen.CADModels.AxisSettings;
using BrameFen.Networks;
using BrameFen.SewageElements;
using SewageUtilities.Helpers;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

#nullable enable

namespace BrameFen.CADModels.Labels;
public class KHNeuBlocksLabels{
    public const string SMPBlockName = "Schacht_SMP";
    public const string DMPBlockName = "Schacht_DMP";
    public const string CoverBlockName = "Schacht_Abdeckung";
    public const string RAPInBlockName = "Schacht_RAP_E";
    public const string RAPOutBlockName = "Schacht_RAP_A";
    public const string LayerSuffix = "_KHBlocks";

    private static bool blocksChecked = false;
    /// <summary>
    /// Static, so all instances share it and it holds the layer of the most recent Update. New
    /// blocks are put on this layer, and existing blocks keep their layer.
    /// </summary>
    private static string LayerName = null;

    public IEnumerable<BlockLabelData> Blocks => objects;

    /// <summary>
    /// Update adds an entry only when no entry with that ShaftId exists yet.
    /// </summary>
    private readonly List<BlockLabelData> objects = new();


    public KHNeuBlocksLabels(){
        
    }


    /// <summary>
    /// Replaces the current Ids with the given ones.
    /// </summary>
    public void Assign(IEnumerable<BlockLabelData> ids){
        // A null argument leaves the list empty. The old entries are dropped without erasing their
        // blocks.
        objects.Clear();
        if (ids != null)
            objects.AddRange(ids);
    }

    /// <summary>
    /// Runs at the start of every Update, so the five definitions and the layer exist before any
    /// block is created. For example, layerName "Net1" gives the layer "Net1_KHBlocks".
    /// </summary>
    private void CheckBlocks(TransactionWrapper tw, string layerName){
        CADBlockHelper.LoadBlockFromBlocksFolder(tw.Doc, SMPBlockName);
        CADBlockHelper.LoadBlockFromBlocksFolder(tw.Doc, DMPBlockName);
        CADBlockHelper.LoadBlockFromBlocksFolder(tw.Doc, CoverBlockName);
        CADBlockHelper.LoadBlockFromBlocksFolder(tw.Doc, RAPInBlockName);
        CADBlockHelper.LoadBlockFromBlocksFolder(tw.Doc, RAPOutBlockName);

        var layerNameFinal = layerName + LayerSuffix;
        LayerName = layerNameFinal;
        CADLayerHelper.AddLayerIfDoesntExist(tw.Db, layerNameFinal);
    }

    /// <summary>
    /// When shaftsToUpdate is null, the whole main path is relabelled and stale label sets are
    /// removed. When a list is given, only those shafts are touched and entries for other shafts
    /// stay as they are.
    /// </summary>
    public void Update(TransactionWrapper tw, string layerName, ISewageNetwork network, bool drawIn2d, AxisSettingsData axisData, IEnumerable<Shaft>? shaftsToUpdate = null){
        CheckBlocks(tw, layerName);
        // ToList builds the main path once, because it is enumerated both in RemoveNonExisting and
        // in the loop below.
        var shafts = shaftsToUpdate ?? network.GetMainPathShafts().ToList();

        if (shaftsToUpdate == null)
            RemoveNonExisting(tw, shafts);

        var dicSMP = new Dictionary<string, string>();
        var dicCover = new Dictionary<string, string>();
        var dicRAPIn = new Dictionary<string, string>();
        var dicRAPOut = new Dictionary<string, string>();
        var dicDMP = new Dictionary<string, string>();
        // Converts metres to whole millimetres, so 0.25 gives 250. Math.Round rounds an exact half
        // to the even value.
        var metersToMillimeters = (double dn) => (int)Math.Round(dn * 1000);

        AxisContext axisContext = new(tw, axisData.AxisPlId);

        // The dictionaries are cleared for each shaft, so no key from the previous shaft leaks in.
        // For example, E1-WINKEL would otherwise remain on a shaft that does not have two pipes.
        foreach (var shaft in shafts){
            dicSMP.Clear();
            dicCover.Clear();
            dicRAPIn.Clear();
            dicRAPOut.Clear();
            dicDMP.Clear();

            // A neighbour that is not a Pipe counts as missing, so the matching RAP block is
            // deleted below.
            Pipe prevPipe = network.GetPrevious(shaft) as Pipe;
            Pipe nextPipe = network.GetNext(shaft) as Pipe;
            
            var shaftName = shaft.Name;

            var data = objects.FirstOrDefault(x => x.ShaftId == shaft.Id);
            if (data == null){
                data = new(shaft.Id);
                objects.Add(data);
            }

            BlockReference blockRef;

            // The angle needs both pipes. It is computed in plan view from the inlet pipe's end,
            // through the SMP centre, to the outlet pipe's start. The first returned angle is
            // written with two decimals.
            if (prevPipe != null && nextPipe != null){
                var outputPipes = ShaftHelpers.CalculateOutputAngles(prevPipe.End, shaft.CenterSMP.GetAs2d(),
                    new ShaftOutputPipe(nextPipe.Start));

                // Set before the RAP_A block is created below, so WINKEL is among that block's
                // attributes.
                dicRAPOut["WINKEL"] = outputPipes.First().AngleDeg.ToStringInvariant(2);
                dicSMP["E1-WINKEL"] = dicRAPOut["WINKEL"];
            }

            if (prevPipe != null){
                var pNIn = CADGraphicsConverter.ToCADPoint(prevPipe.End);
                dicRAPIn["BEZEICHNUNG"] = shaftName;
                dicRAPIn["HOEHE"] = pNIn.Z.ToStringInvariant(2);
                dicRAPIn["DURCHMESSER"] = metersToMillimeters(prevPipe.Diameter).ToString();
                dicRAPIn["TYPE"] = "RAP";
                blockRef = data.GetOrCreateBlock(BlockLabelData.IndexType.RAPIn, tw, pNIn, dicRAPIn);
                // The inlet pipe's height and diameter go to E1-* and the outlet's to A-*,
                // matching the assignments below.
                dicSMP["E1-HOEHE"] = dicRAPIn["HOEHE"];
                dicSMP["E1-DN"] = dicRAPIn["DURCHMESSER"];
            } else{
                // Without an inlet pipe the shaft gets no RAP_E label, and any earlier one is
                // erased so it does not stay at an old position.
                data.Delete(BlockLabelData.IndexType.RAPIn, tw);
            }

            if (nextPipe != null){
                var pNOut = CADGraphicsConverter.ToCADPoint(nextPipe.Start);
                dicRAPOut["BEZEICHNUNG"] = shaftName;
                dicRAPOut["HOEHE"] = pNOut.Z.ToStringInvariant(2);
                dicRAPOut["DURCHMESSER"] = metersToMillimeters(nextPipe.Diameter).ToString();
                dicRAPOut["TYPE"] = "RAP";
                blockRef = data.GetOrCreateBlock(BlockLabelData.IndexType.RAPOut, tw, pNOut, dicRAPOut);
                dicSMP["A-HOEHE"] = dicRAPOut["HOEHE"];
                dicSMP["A-DN"] = dicRAPOut["DURCHMESSER"];
            } else{
                data.Delete(BlockLabelData.IndexType.RAPOut, tw);
            }

            // SMP
            var shaftSmpPoint = CADGraphicsConverter.ToCADPoint(shaft.CenterSMP);
            dicSMP["BEZEICHNUNG"] = shaftName;
            dicSMP["HOEHE"] = shaftSmpPoint.Z.ToStringInvariant(2);
            dicSMP["DURCHMESSER"] = metersToMillimeters(shaft.Diameter).ToString();
            dicSMP["MATERIAL"] = shaft.Material;
            dicSMP["OFG"] = shaft.CenterDMP.Z.ToStringInvariant(2);
            // Depth from SMP to DMP in millimetres. For example, a DMP at 102.50 and an SMP at
            // 100.00 give 2500.
            dicSMP["G-HOEHE-MM"] = metersToMillimeters(shaft.CenterDMP.Z - shaft.CenterSMP.Z).ToString();
            dicSMP["TYPE"] = "SMP";
            blockRef = data.GetOrCreateBlock(BlockLabelData.IndexType.SMP, tw, shaftSmpPoint, dicSMP);
            
            // DMP
            var p2 = CADGraphicsConverter.ToCADPoint(shaft.CenterSMP).GetOnZ(shaft.CenterDMP.Z);
            
            // The DMP label sits on the vertical through the SMP centre, at the DMP height, and
            // not at CenterDMP's own x and y.
            dicDMP["BEZEICHNUNG"] = shaftName;
            dicDMP["HOEHE"] = p2.Z.ToStringInvariant(2);
            dicDMP["TYPE"] = "DMP";
            blockRef = data.GetOrCreateBlock(BlockLabelData.IndexType.DMP, tw, p2, dicDMP);

            // COVER
            var p3 = CADGraphicsConverter.ToCADPoint(shaft.CenterDMP);
            // The cover starts at CenterDMP and moves only if an axis curve could be read.
            p3 = axisContext.AdjustCover(shaftSmpPoint, p2, p3, shaft.Diameter, shaft.DiameterCover);
            dicCover["BEZEICHNUNG"] = shaftName;
            dicCover["HOEHE"] = p3.Z.ToStringInvariant(2);
            dicCover["TYPE"] = "DMP";
            blockRef = data.GetOrCreateBlock(BlockLabelData.IndexType.Cover, tw, p3, dicCover);
        }
    }


    /// <summary>
    /// Erases every block held by every entry, then empties the list.
    /// </summary>
    public void DeleteAll(TransactionWrapper tw){
        foreach (var x in objects)
            x.DeleteAll(tw);
        objects.Clear();
    }

    /// <summary>
    /// Keeps the entries whose ShaftId belongs to the given shafts and erases the rest. The loop
    /// iterates a copy, which allows removing from objects inside it.
    /// </summary>
    private void RemoveNonExisting(TransactionWrapper tw, IEnumerable<Shaft> shafts){
        var hs = new HashSet<int>(shafts.Select(x => x.Id));
        foreach (var x in objects.ToList()){
            if (hs.Contains(x.ShaftId))
                continue;
            x.DeleteAll(tw);
            objects.Remove(x);
        }
    }


    /// <summary>
    /// Holds one ObjectId per IndexType, or ObjectId.Null when that label has no block. The enum
    /// value cast to int is the slot index.
    /// </summary>
    public class BlockLabelData{
        public readonly ObjectId[] Ids;
        public int ShaftId { get; }

        public enum IndexType{
            SMP,
            DMP,
            Cover,
            RAPIn,
            RAPOut

        }

        public BlockLabelData(int shaftId){
            ShaftId = shaftId;
            // The array length follows the enum's member count, so a new IndexType gets a slot
            // automatically. It still needs its own case in GetOrCreateBlock.
            Ids = Enumerable.Repeat(ObjectId.Null, Enum.GetValues(typeof(IndexType)).Length).ToArray();
        }



        /// <summary>
        /// A new block takes its attributes from dic when it is created. An existing block is moved
        /// to point and gets dic through SetAttributesValues.
        /// </summary>
        public BlockReference GetOrCreateBlock(IndexType index, TransactionWrapper tw, Point3d point,
            Dictionary<string, string> dic = null){
            var blockName = "";
            switch (index){
                case IndexType.SMP:
                    blockName = SMPBlockName;
                    break;
                case IndexType.DMP:
                    blockName = DMPBlockName;
                    break;
                case IndexType.Cover:
                    blockName = CoverBlockName;
                    break;
                case IndexType.RAPIn:
                    blockName = RAPInBlockName;
                    break;
                case IndexType.RAPOut:
                    blockName = RAPOutBlockName;
                    break;
            }

            // An id that was erased outside this class is not null, but it is recreated here
            // rather than going to the update path below.
            var id = Ids[(int)index];
            if (id.IsNull || id.IsErased){
                var block = CADBlockHelper.CreateBlockReference(tw, blockName, point.To2d(), dic);
                CADBlockHelper.SetPosition(block, point);
                // This is the static name set by the latest CheckBlocks, so new blocks go on the
                // current Update's layer.
                block.Layer = LayerName;
                Ids[(int)index] = block.Id;
                return block;
            }

            // This path does not set the layer; it only moves the block and rewrites its
            // attributes.
            var blockRef = tw.GetObjectWrite<BlockReference>(id);
            CADBlockHelper.SetPosition(blockRef, point);
            CADBlockHelper.SetAttributesValues(blockRef, tw, dic);
            return blockRef;
        }


        

        public void Delete(IndexType index, TransactionWrapper tw){
            var id = Ids[(int)index];
            // The slot is reset before the check, so it is Null in every case and the next
            // GetOrCreateBlock creates a fresh block.
            Ids[(int)index] = ObjectId.Null;
            if (id.IsErased || id.IsNull)
                return;

            tw.GetObjectWrite<Entity>(id).Erase();
        }

        public void DeleteAll(TransactionWrapper tw){
            for (int i = 0; i < Ids.Length; i++){
                var x = Ids[i];
                Ids[i] = ObjectId.Null;

                if (x.IsNull || x.IsErased)
                    continue;

                tw.GetObjectWrite<Entity>(x).Erase();
            }
                
        }

    }

    /// <summary>
    /// Reads the optional axis curve once per Update and serves all shafts of that Update.
    /// </summary>
    private class AxisContext{
        public TransactionWrapper tw { get; }
        public Curve? Polyline { get; }


        private bool polylineExists { get; }


        public AxisContext(TransactionWrapper tw, ObjectId plId){
            this.tw = tw;
            // A null or erased id, or an object that cannot be opened as a Curve, leaves Polyline
            // null. The failure only goes to debug output, and covers then stay at CenterDMP.
            if (!plId.IsNull && !plId.IsErased){
                try{
                    Polyline = tw.GetObjectRead<Curve>(plId);
                } catch{
                    Polyline = null;
                    System.Diagnostics.Debug.WriteLine($"Object selected as Axis polyline can't be used. ObjectId: {plId}");
                }
            }
            
            polylineExists = Polyline != null;
        }


        /// <summary>
        /// Puts the cover on a horizontal line from the SMP centre toward the closest point of the
        /// axis, at the cover's own height.
        /// </summary>
        public Point3d AdjustCover(Point3d smpPoint, Point3d dmpPoint, Point3d currentCover, double shaftDiameter, double coverDiameter){
            if (!polylineExists)
                return currentCover;
            var tmpSmp = smpPoint.GetOnZ(currentCover.Z);
            var closest = Polyline.GetClosestPointTo(tmpSmp, false);
            // A horizontal unit vector pointing from the shaft centre toward the axis.
            var normalAxis = tmpSmp.GetVectorTo(closest).GetWithZ(0).GetNormal();
            var currentCoverWithZ = smpPoint.GetVectorTo(currentCover).GetWithZ(0);


            // This offset keeps the cover's rim 0.1 inside the shaft wall on the axis side. For
            // example, shaft 1.0 and cover 0.6 give 0.5 - 0.1 - 0.3 = 0.1, which puts the cover
            // edge at 0.4 from the centre and the wall at 0.5. A cover wider than the shaft minus
            // 0.2 gives a negative value, which moves the cover away from the axis.
            double dist = shaftDiameter / 2.0 - 0.1 - coverDiameter / 2.0;


            var newPoint = tmpSmp.Add(normalAxis * dist);
            newPoint = newPoint.GetOnZ(currentCover.Z);
            return newPoint;
        }


        
    }
}
