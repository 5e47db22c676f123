/*
 * Builds block-creation data from the committed DataHistory elements and hands it to
 * CommandKBlock.DrawBlocks, unless Settings disables final blocks. For each shaft it records the
 * SMP, DMP and diameter. It then attaches the neighbouring pipes as inlet or outlet depending on
 * the water direction. For upstream runs it reverses the shaft list before drawing.
 */
using CadPlugin.Common;
using Bricscad.ApplicationServices;
using CadPlugin.KHNeu.Models.Datas;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using MyUtilities.Geometry;
using SewageCommands.KBlock;
using SharedUtilities;
using System;
using System.Linq;

namespace CadPlugin.KHNeu.Models.TextDisplay
{
    /// <summary>
    /// Draws the final shaft blocks
    /// </summary>
    class BlockDrawerManager
    {
        public static void DrawFinalBlocks(Document doc, DataHistory mgr)
        {
            if (Settings.Instance.EndDrawBlocks == false) return;

            var s = Settings.Instance;

            BlockCreationData blockData = new BlockCreationData();
            blockData.Name = new BlockNameData() { StartIndex = 1, Prefix = "SH" };

            var datas = mgr.Elements.ToList();
            // Steps by two because shafts are at even indices, with the pipe between two shafts at
            // the odd index.
            for (int i = 0; i < datas.Count; i += 2)
            {
                var shaft = (ShaftData)datas[i];
                ShaftPoints shaftData = new ShaftPoints()
                {
                    SMP = CADGraphicsConverter.ToCADPoint(shaft.GetSMP()),
                    DMP = CADGraphicsConverter.ToCADPoint(shaft.GetDMP()),
                    ShaftDiameter = shaft.Diameter
                };

                // Every shaft gets exactly one inlet entry; its point and diameter are set only
                // when an adjacent pipe supplies them.
                shaftData.PipeIns.Add(new ShaftPipeIn());

                // IsDrawn switches only the SMP, SMP2 and DMP blocks; the inlet and RAP outlet
                // blocks are enabled in both branches.
                if (shaft.IsDrawn)
                {
                    shaftData.CreateBlock_SMP = true;
                    shaftData.CreateBlock_SMP2 = true;
                    shaftData.CreateBlock_DMP = true;
                    shaftData.PipeIns[0].CreateBlock = true;
                    shaftData.CreateBlock_RAPout = true;
                }
                else
                {
                    shaftData.CreateBlock_SMP = false;
                    shaftData.CreateBlock_SMP2 = false;
                    shaftData.CreateBlock_DMP = false;
                    shaftData.PipeIns[0].CreateBlock = true;
                    shaftData.CreateBlock_RAPout = true;
                }

                // The first shaft has no preceding pipe. Downstream, the preceding pipe's Point2
                // becomes this shaft's inlet; upstream, the same point becomes its outlet.
                if (i > 0)
                {
                    var prevPipe = (PipeData)datas[i - 1];
                    if (mgr.WaterDirection == WaterDirection.Downstream)
                    {
                        shaftData.PipeIns[0].Point = CADGraphicsConverter.ToCADPoint(prevPipe.Point2);
                        shaftData.PipeIns[0].Diameter = prevPipe.Diameter;
                    }
                    else
                    {
                        shaftData.RAPout = CADGraphicsConverter.ToCADPoint(prevPipe.Point2);
                        shaftData.RAPOutDiameter = prevPipe.Diameter;
                    }
                }
                // The last shaft has no following pipe. Downstream, the next pipe's Point1 is the
                // outlet; upstream, it is the inlet.
                if (i + 1 < datas.Count)
                {
                    var nextPipe = (PipeData)datas[i + 1];
                    if (mgr.WaterDirection == WaterDirection.Downstream)
                    {
                        shaftData.RAPout = CADGraphicsConverter.ToCADPoint(nextPipe.Point1);
                        shaftData.RAPOutDiameter = nextPipe.Diameter;
                    }
                    else
                    {
                        shaftData.PipeIns[0].Point = CADGraphicsConverter.ToCADPoint(nextPipe.Point1);
                        shaftData.PipeIns[0].Diameter = nextPipe.Diameter;
                    }
                }

                blockData.Shafts.Add(shaftData);
            }

            // Reverses the shaft list for upstream runs, so it is passed to DrawBlocks in the
            // opposite order to the element list.
            if (mgr.WaterDirection == WaterDirection.Upstream)
                blockData.Shafts.Reverse();

            KBlockLayerNames layerNames = new KBlockLayerNames()
            {
                SMP = "123_KHNeu_Schacht_SMP",
                SMP2 = "123_KHNeu_Schacht_SMP",
                DMP = "123_KHNeu_Schacht_DMP",
                RAP = "123_KHNeu_Schacht_RAP",
            };

            CommandKBlock.DrawBlocks(doc, blockData, layerNames);
        }
    }
}
