/*
 * Turns user-picked 3D polylines into sewage-shaft blocks. Start asks for settings through
 * KBlockConfig and loads the block definitions and layers. It then splits the SMP polyline's
 * vertices into ShaftPoints records, pairs the DMP polyline's vertices with those shafts by index,
 * and hands everything to DrawBlocks. DrawBlocks inserts the blocks for every shaft in one
 * transaction through Helpers.CreateBlock. It then calls UpdateSMPShaftBlockValues to copy
 * heights, diameters and pipe angles into that shaft's SMP block attributes. UpdatePipeInValues
 * rebuilds the same inflow attributes from blocks that already exist in the drawing.
 */
using Bricscad.ApplicationServices;
using MyLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageCommands.KBlock
{
    public class CommandKBlock
    {
        /// <summary>
        /// DrawBlocks looks these names up in the block table, so they must be loaded by
        /// initializeBlocksAndLayers first.
        /// </summary>
        public const string SmpBlock = "Schacht_SMP";
        public const string Smp2Block = "Schacht_SMP2";
        public const string DmpBlock = "Schacht_DMP";
        public const string CoverBlock = "Schacht_Abdeckung";
        public const string RapBlockOut = "Schacht_RAP_A";
        public const string RapBlockIn = "Schacht_RAP_E";

        public const string SmpLayer = "123_KBlock_Schacht_SMP";
        public const string Smp2Layer = "123_KBlock_Schacht_SMP";
        public const string DmpLayer = "123_KBlock_Schacht_DMP";
        public const string RapLayer = "123_KBlock_Schacht_RAP";

        /// <summary>
        /// Loads all six block definitions into the drawing. Layer creation can be skipped because
        /// DrawBlocks creates its layers from a KBlockLayerNames object instead.
        /// </summary>
        private static void initializeBlocksAndLayers(Document doc, bool initializeLayers = true)
        {
            BlockLoader.LoadBlockFromFile(doc.Database, SmpBlock);
            BlockLoader.LoadBlockFromFile(doc.Database, Smp2Block);
            BlockLoader.LoadBlockFromFile(doc.Database, DmpBlock);
            BlockLoader.LoadBlockFromFile(doc.Database, CoverBlock);
            BlockLoader.LoadBlockFromFile(doc.Database, RapBlockOut);
            BlockLoader.LoadBlockFromFile(doc.Database, RapBlockIn);

            if (initializeLayers)
                LayerManager.InitializeLayers(doc, 
                    SmpLayer, 
                    Smp2Layer,
                    DmpLayer, 
                    RapLayer);
        }
        private static bool checkSMPPolylineRAPPoints(Document doc, ObjectId plSMPId)
        {
            int numPoints = 0;
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                Polyline3d polySMP = tr.GetObject(plSMPId, OpenMode.ForRead) as Polyline3d;
                var SMPpoints = new List<Point3d>();
                foreach (ObjectId vertId in polySMP)
                {
                    numPoints++;
                }
                tr.Commit();
            }

            if ((numPoints - 4) < 0 || numPoints % 4 != 0)
            {
                MyTraceSource.Warning($"Number of points ({numPoints}) is invalid! \n2 start, 2 end, and n*4 in the middle (4, 8, 12, 16...)");
                return false;
            }

            return true;
        }
        private static bool isDataValid(BlockCreationData d)
        {
            bool hasPipeIn = false;
            bool hasRAP = false;
            bool success = true;

            for (int i = 0; i < d.Shafts.Count; i++)
            {
                var shaft = d.Shafts[i];
                if (i == 0) 
                { 
                    hasPipeIn = shaft.PipeIns.Count > 0;
                    if (hasPipeIn != shaft.RAPout.HasValue)
                    {
                        success = false;
                        break;
                    }

                    hasRAP = shaft.SMP2.HasValue;
                }
                else
                {
                    if (hasPipeIn) { 
                        if(shaft.PipeIns.Count <= 0 || ! shaft.RAPout.HasValue)
                        {
                            success = false;
                            break;
                        }
                    }
                    else
                    {
                        if (shaft.PipeIns.Count > 0 || shaft.RAPout.HasValue)
                        {
                            success = false;
                            break;
                        }
                    }
                }
            }

            return success;
        }
        /// <summary>
        /// Converts metres to a whole-millimetre string, for example 0.3 becomes "300". Null gives
        /// an empty string, so the attribute is written blank.
        /// </summary>
        private static string getMeterAsMilimeter(double? dm)
        {
            if (!dm.HasValue) return "";
            return ((int)Math.Round(dm.Value * 1000)).ToString();
        }
        /// <summary>
        /// Returns the angle at the SMP point between the outflow point and the given inflow point,
        /// from CivilCalculations.PipeOutToInAngleDeg. It is null without an outflow point, so
        /// inflows get no angle in that case.
        /// </summary>
        private static double? getPipeInAngleDeg(ShaftPoints shaft, Point3d pipeInPoint)
        {
            if (!shaft.RAPout.HasValue) return null;
            var c = shaft.SMP;
            var p1 = shaft.RAPout.Value;
            var p2 = pipeInPoint;
            var angle = CivilCalculations.PipeOutToInAngleDeg(c, p1, p2);
            return angle;
        }
        /// <summary>
        /// A null angle becomes an empty string. Otherwise the angle goes through
        /// DoubleHelper.ToStringInvariant with 2 as the digits argument.
        /// </summary>
        private static string getAngleDisplay(double? angle)
        {
            var w = (angle.HasValue ? DoubleHelper.ToStringInvariant(angle.Value, 2) : null) ?? "";
            return w;
        }
        /// <summary>
        /// Inserts the blocks for every shaft, then fills the SMP block's summary attributes. A
        /// flag is needed as well as a point value before a block is inserted, so callers choose
        /// which points get blocks.
        /// </summary>
        public static void DrawBlocks(Document doc, BlockCreationData data, KBlockLayerNames? layers = null)
        {
            initializeBlocksAndLayers(doc, false);

            if (layers == null) layers = new KBlockLayerNames();
            layers.InitializeLayers(doc); // init layers
            // All shafts share one transaction. If CreateBlock rethrows, Commit is never reached
            // and nothing from this call is kept.
            using (var tw = doc.StartTransaction())
            {
                var idSMP = tw.Bt[SmpBlock];
                var idSMP2 = tw.Bt[Smp2Block];
                var idDMP = tw.Bt[DmpBlock];
                var idCover = tw.Bt[CoverBlock];
                var idRAPOut = tw.Bt[RapBlockOut];
                var idRAPIn = tw.Bt[RapBlockIn];

                var name = data.Name;
                // With StartIndex 5 and no prefix or suffix, the shafts are named "5", "6", "7"
                // and so on. A null Name starts numbering at 0.
                int startIndex = name?.StartIndex ?? 0;
                for(int i=0; i < data.Shafts.Count; i++)
                {
                    // This is reset for each shaft, so an inflow angle never lands on the previous
                    // shaft's pipe-in block.
                    BlockReference ? lastPipeInBtr = null;
                    
                    var shaftName = (name?.Prefix) + (startIndex + i).ToString() + (name?.Suffix);
                    var shaft = data.Shafts[i];

                    BlockReference btr;
                    // Stays null when no SMP block is created, and UpdateSMPShaftBlockValues then
                    // leaves this shaft alone.
                    BlockReference ? smpReference = null;
                    if (shaft.CreateBlock_SMP) { 
                        btr = Helpers.CreateBlock(tw, doc.Database, shaftName, shaft.SMP, idSMP);
                        btr.Layer = layers.SMP;
                        smpReference = btr;
                    }
                    
                    if (shaft.SMP2.HasValue)
                    {
                        if (shaft.CreateBlock_SMP2)
                        {
                            btr = Helpers.CreateBlock(tw, doc.Database, shaftName, shaft.SMP2.Value, idSMP2);
                            btr.Layer = layers.SMP2;
                        }
                    }

                    if (shaft.RAPout.HasValue)
                    {
                        if (shaft.CreateBlock_RAPout)
                        {
                            btr = Helpers.CreateBlock(tw, doc.Database, shaftName, shaft.RAPout.Value, idRAPOut);
                            btr.Layer = layers.RAP;

                            // The outflow itself is labelled 0.00, the direction that the pipe-in
                            // angles are measured from.
                            btr.SetAttributeValue(tw, "WINKEL", "0.00");
                            btr.SetAttributeValue(tw, "DURCHMESSER", getMeterAsMilimeter(shaft.RAPOutDiameter));
                        }
                    }

                    for (int pipeInInd = 0; pipeInInd < shaft.PipeIns.Count; pipeInInd++)
                    {
                        // Only the first three inflows of a shaft are drawn; any further ones are
                        // ignored.
                        if (pipeInInd == 3) break;
                        var pipeIn = shaft.PipeIns[pipeInInd];
                        

                        // PIPE
                        if (pipeIn.Point.HasValue)
                        {
                            if (pipeIn.CreateBlock)
                            {
                                btr = Helpers.CreateBlock(tw, doc.Database, shaftName, pipeIn.Point.Value, idRAPIn);
                                btr.SetAttributeValue(tw, "DURCHMESSER", getMeterAsMilimeter(pipeIn.Diameter));
                                btr.Layer = layers.RAP;

                                lastPipeInBtr = btr;
                            }
                        }

                        // SMP
                        if (shaft.RAPout.HasValue)
                        {
                            if (pipeIn.Point.HasValue)
                            {
                                var angle = getPipeInAngleDeg(shaft, pipeIn.Point.Value);
                                var w = getAngleDisplay(angle);

                                // The angle goes to the most recently inserted pipe-in block of
                                // this shaft. It is dropped if none has been inserted yet.
                                if (lastPipeInBtr == null) continue;
                                lastPipeInBtr.SetAttributeValue(tw, "WINKEL", w);
                            }
                        }
                    }
                    if (shaft.DMP.HasValue)
                    {
                        if (shaft.CreateBlock_DMP)
                        {
                            btr = Helpers.CreateBlock(tw, doc.Database, shaftName, shaft.DMP.Value, idDMP);
                            btr.Layer = layers.DMP;
                        }
                    }

                    //align smp atributes
                    UpdateSMPShaftBlockValues(tw, smpReference, shaft);
                }
                tw.Commit();
            }
        }
        /// <summary>
        /// Writes the shaft summary into the SMP block: shaft diameter, outflow height and DN, and
        /// per inflow E1 to E3 DN, height and angle. It also writes the ground level OFG and the
        /// depth from ground to SMP. Attributes whose source value is missing are left untouched.
        /// </summary>
        public static void UpdateSMPShaftBlockValues(TransactionWrapper tw, BlockReference? smp, ShaftPoints shaft)
        {
            if (smp == null) return;

            if (shaft.ShaftDiameter.HasValue)
                smp.SetAttributeValue(tw, "DURCHMESSER", getMeterAsMilimeter(shaft.ShaftDiameter));

            if (shaft.RAPout.HasValue)
            {
                smp.SetAttributeValue(tw, "A-HOEHE", DoubleHelper.ToStringInvariant(shaft.RAPout.Value.Z, 2));
                smp.SetAttributeValue(tw, "A-DN", getMeterAsMilimeter(shaft.RAPOutDiameter));
            }

            for (int pipeInInd = 0; pipeInInd < shaft.PipeIns.Count; pipeInInd++)
            {
                if (pipeInInd == 3) break;
                var pipeIn = shaft.PipeIns[pipeInInd];

                string w;
                // Inflow 0 maps to tag prefix "E1", inflow 2 to "E3".
                var eind = "E" + (pipeInInd + 1);
                // PIPE
                if (pipeIn.Point.HasValue)
                {
                    smp.SetAttributeValue(tw, $"{eind}-DN", getMeterAsMilimeter(pipeIn.Diameter));
                    smp.SetAttributeValue(tw, $"{eind}-HOEHE", DoubleHelper.ToStringInvariant(pipeIn.Point.Value.Z, 2));
                }
                // SMP
                if (shaft.RAPout.HasValue)
                {
                    if (pipeIn.Point.HasValue)
                    {
                        var angle = getPipeInAngleDeg(shaft, pipeIn.Point.Value);
                        w = getAngleDisplay(angle);

                        smp.SetAttributeValue(tw, $"{eind}-WINKEL", w);
                    }
                }
            }
            if (shaft.DMP.HasValue)
            {
                smp.SetAttributeValue(tw, "OFG", DoubleHelper.ToStringInvariant(shaft.DMP.Value.Z, 2));
                // Depth in millimetres, for example DMP Z 102.35 and SMP Z 99.80 give 2.55 m,
                // written as "2550".
                smp.SetAttributeValue(tw, "G-HOEHE-MM", getMeterAsMilimeter(shaft.DMP.Value.Z - shaft.SMP.Z));
            }
        }

        /// <summary>
        /// Recomputes the SMP block's inflow attributes from existing block references instead of
        /// from polyline data. Nothing happens without both an SMP and an outflow block.
        /// </summary>
        public static void UpdatePipeInValues(TransactionWrapper tw, BlockReference? smp, BlockReference? rapOut, params BlockReference[] rapIns)
        {
            if (smp == null || rapOut == null) return;


            // smp, angle
            var pipeAngles = new List<(BlockReference, double angle)> { (smp, 0) };
            pipeAngles.Clear();
            // A temporary ShaftPoints built from the block positions lets getPipeInAngleDeg be
            // reused unchanged.
            var data = new ShaftPoints { SMP = smp.Position, RAPout = rapOut.Position };
            for (int i = 0; i < rapIns.Length; i++)
            {
                var rapIn = rapIns[i];
                var angle = getPipeInAngleDeg(data, rapIn.Position);
                if (!angle.HasValue) {
                    continue;
                }
                pipeAngles.Add((rapIn, angle.Value));
            }
            // Sorting by ascending angle makes E1 the inflow with the smallest angle to the
            // outflow, E2 the next, and so on.
            pipeAngles = pipeAngles.OrderBy(x => x.angle).ToList();

            for (int n = 0; n < pipeAngles.Count; n++)
            {
                // Returns once n reaches 4, so E1 to E4 at most are written.
                if (n > 3) return; // too much!
                var pipeIn = pipeAngles[n];
                var eind = "E" + (n + 1);

                string? diameterStr = pipeIn.Item1.GetAttributeValue(tw, "DURCHMESSER");
                // The diameter is copied only when the inflow block's DURCHMESSER text is an
                // integer; otherwise the SMP attribute is cleared.
                if(!int.TryParse(diameterStr, out var _))
                    diameterStr = "";

                smp.SetAttributeValue(tw, $"{eind}-DN", diameterStr);
                smp.SetAttributeValue(tw, $"{eind}-HOEHE", DoubleHelper.ToStringInvariant(pipeIn.Item1.Position.Z, 2));
                smp.SetAttributeValue(tw, $"{eind}-WINKEL", getAngleDisplay(pipeIn.angle));
            }
        }

        /// <summary>
        /// Entry point of the command. It prompts, parses the polylines into shafts and draws them.
        /// </summary>
        public static void Start(Document doc)
        {
            MyTraceSource.Information("Started 123KBLOCK");
            var myData = KBlockConfig.Create(doc);
            // Null means the user cancelled a prompt or picked neither polyline.
            if (myData == null) return;

            initializeBlocksAndLayers(doc, true);

            // create model
            var data = new BlockCreationData();

            // One shaft exists up front. The parsing loops fill the last shaft and append a new
            // one only after a shaft is complete, so no empty shaft trails the list.
            data.Shafts.Add(new ShaftPoints());

            using (var tw = doc.StartTransaction())
            {
                // read polyline
                if (!myData.Poly3dSMP.IsNull)
                {
                    var poly = tw.GetObjectRead<Polyline3d>(myData.Poly3dSMP);
                    var points = poly.GetPoints(tw).ToList();

                    // Four points plus groups of three means the layout without SMP2. For example,
                    // 7 points give (7-4)%3 = 0, while 8 points give 1, which means SMP2.
                    var HasSMP2 = (points.Count - 4) % 3 != 0;
                    if (!HasSMP2)
                    {
                        // A count that fits both layouts is told apart by points 3 and 4. When
                        // they coincide in plan, within 0.0001, they are SMP and SMP2 of the same
                        // shaft.
                        if (points.Count >= 7)
                        {
                            var pt1 = points[0+3];
                            pt1 = new Point3d(pt1.X, pt1.Y, 0);

                            var pt2 = points[1+3];
                            pt2 = new Point3d(pt2.X, pt2.Y, 0);

                            var dist = pt1.GetVectorTo(pt2).Length;
                            if (dist < 0.0001) HasSMP2 = true;
                        }
                    }
                    for (int i = 0; i < points.Count; i++)
                    {
                        var shaft = data.Shafts.Last();
                        var point = points[i];

                        if (myData.ContainsRAP)
                        {
                            if(HasSMP2)
                            {
                                // With SMP2, i=0 gives index 2 (SMP2) and i=1 gives index 3
                                // (outflow, which closes the shaft). After that each group of four
                                // reads pipe-in, SMP, SMP2, outflow.
                                int index = (i + 2) % 4;
                                switch (index)
                                {
                                    case 0: // pipe in
                                        shaft.PipeIns.Add(new ShaftPipeIn { Point = point, CreateBlock = true });
                                        break;
                                    case 3: // rap out
                                        shaft.RAPout = point;
                                        shaft.CreateBlock_RAPout = true;
                                        break;
                                    case 1: // smp
                                        shaft.SMP = point;
                                        shaft.CreateBlock_SMP = true;
                                        break;
                                    case 2: // smp ...
                                        shaft.SMP2 = point;
                                        shaft.CreateBlock_SMP2 = true;
                                        break;
                                }
                                if (index == 3)
                                {
                                    // No new shaft after the final vertex, so the list does not
                                    // end with an empty shaft.
                                    if (i + 1 == points.Count) break;
                                    data.Shafts.Add(new ShaftPoints());
                                }
                            }
                            else
                            {
                                // Without SMP2, the points run SMP, outflow, then groups of
                                // pipe-in, SMP, outflow. For example, 4 points give shaft 0 (SMP,
                                // outflow) and shaft 1 (pipe-in, SMP).
                                int index = (i + 1) % 3;
                                switch (index)
                                {
                                    case 0: // pipe in
                                        shaft.PipeIns.Add(new ShaftPipeIn { Point = point, CreateBlock = true });
                                        break;
                                    case 2: // rap out
                                        shaft.RAPout = point;
                                        shaft.CreateBlock_RAPout = true;
                                        break;
                                    case 1: // smp
                                        shaft.SMP = point;
                                        shaft.CreateBlock_SMP = true;
                                        break;
                                }
                                if (index == 2)
                                {
                                    if (i + 1 == points.Count) break;
                                    data.Shafts.Add(new ShaftPoints());
                                }
                            }
                        }
                        else
                        {
                            // Without RAP, each vertex is its own shaft with only an SMP point.
                            shaft.SMP = point;
                            shaft.CreateBlock_SMP = true;
                            if (i + 1 == points.Count) break;
                            data.Shafts.Add(new ShaftPoints());
                        }
                    }
                }

                // DMP vertices are matched to shafts by index: vertex 0 to shaft 0, vertex 1 to
                // shaft 1, and so on.
                if (!myData.Poly3dDMP.IsNull)
                {
                    var poly = tw.GetObjectRead<Polyline3d>(myData.Poly3dDMP);
                    var points = new List<Point3d>();
                    foreach (ObjectId vertId in poly)
                    {
                        var vert = tw.GetObjectRead<PolylineVertex3d>(vertId);
                        points.Add(vert.Position);
                    }

                    for (int i = 0; i < points.Count; i++)
                    {
                        // More DMP vertices than shafts shows a message, and the remaining
                        // vertices are skipped.
                        if (data.Shafts.Count <= i)
                        {
                            MessageBox.Show("Zu viele DMP-Höhen Punkte!.");
                            break;
                        }
                        var shaft = data.Shafts[i];
                        var point = points[i];

                        shaft.CreateBlock_DMP = true;
                        shaft.DMP = point;
                    }
                }
            }
            // Only StartIndex is set, so the null prefix and suffix concatenate as empty text and
            // names are plain numbers.
            data.Name = new BlockNameData { StartIndex = myData.StartIndex };
            DrawBlocks(doc, data);
        }
    }
}
