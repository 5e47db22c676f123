/*
 * Inserts a prebuilt block for a composite vehicle and lets the user place it. DrawBlock checks
 * that a block exists for the builder, loads the block definition from its external drawing, and
 * builds attribute values from the truck and trailer dimensions through formatAttribute.
 * adjustAttributes then adds or overrides type-specific values. A block reference is created
 * inside a transaction and dragged with a jig, and the transaction is committed only when the drag
 * ends with OK, so a cancel discards the reference.
 */
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.Common.CAD;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Autotrack.Models.Blocks.Drawings
{
    public class BlockDrawManager
    {
        public void DrawBlock(Bricscad.ApplicationServices.Document doc, ComplexBuilder builder, Teigha.Geometry.Point2d? startPosition = null)
        {
            VehicleBlockManager blockManager = new VehicleBlockManager();
            if (!blockManager.BlocksExist(builder))
            {
                string msg = $"Block for {builder.Name} does not exist!";
                msg = $"Block für {builder.Name} existiert nicht!";
                MessageBox.Show(msg, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The reference starts at the origin, which is also handed to the jig as its base
            // point.
            Teigha.Geometry.Point2d globalPosition = new Teigha.Geometry.Point2d();

            var drawingPath = blockManager.GetBlockPath(builder);
            var blockName = blockManager.GetBlockName(builder);

            CADBlockHelper.LoadBlockFromOutside(doc.Database, Path.GetDirectoryName(drawingPath) + "\\", blockName);
            // Tags for the truck unit: F is the front length, WB the Ackermann wheelbase, R the
            // rear length and L the total length of the combination.
            var attributes = new Dictionary<string, string>()
                {
                    {"F" , formatAttribute( builder.TruckBuilder.Dimensions.FrontLength)  },
                    {"WB" , formatAttribute( builder.TruckBuilder.Dimensions.AckermannWheelbase) },
                    {"R" , formatAttribute( builder.TruckBuilder.Dimensions.RearLength) },
                    {"L" , formatAttribute(builder.GetTotalLength()) },
                };
            // Trailers use the same tags with a 1-based suffix. For example, the second trailer
            // fills F2, WB2 and R2.
            for (int i = 0; i < builder.TrailerBuilders.Count; i++)
            {
                var dim = builder.TrailerBuilders[i].Dimensions;
                int index = i + 1;
                attributes.Add("F" + index, formatAttribute(dim.FrontLength));
                attributes.Add("WB" + index, formatAttribute(dim.AckermannWheelbase));
                attributes.Add("R" + index, formatAttribute(dim.RearLength));
            }
            adjustAttributes(builder, attributes);

            using (var tw = doc.StartTransaction())
            {
                var br = CADBlockHelper.CreateBlockReference(tw, blockName, globalPosition, attributes);

                DefaultDrawJig jig = new DefaultDrawJig(globalPosition.GetAs3d(), new BlockReference[] { br });

                var jigResult = doc.Editor.Drag(jig);
                if (jigResult.Status != Bricscad.EditorInput.PromptStatus.OK)
                {
                    // Aborting drops the uncommitted block reference when the drag is cancelled.
                    tw.Abort();
                    return;
                }

                tw.Commit();
            }
        }

        private string formatAttribute(double d)
        {
            return d.ToStringInvariant(2);
        }

        private void adjustAttributes(ComplexBuilder b, Dictionary<string, string> attributes)
        {
            var atts = attributes;
            // Tag T holds the rear attach distance, negated for a box truck. Other truck builder
            // types add no T.
            if (b.TruckBuilder is VehicleBuilders.Builders.TruckBuilders.TruckBuilder)
            {
                var mass = b.TruckBuilder.Dimensions.RearAttachDistance;
                atts.Add("T", formatAttribute(mass));
            }
            else if (b.TruckBuilder is VehicleBuilders.Builders.TruckBuilders.TruckBoxBuilder)
            {
                var mass = -b.TruckBuilder.Dimensions.RearAttachDistance;
                atts.Add("T", formatAttribute(mass));
            }

            for (int i = 0; i < b.TrailerBuilders.Count; i++)
            {
                var t = b.TrailerBuilders[i];
                int index = i + 1;
                // A plain trailer adds its connection length under C plus its index, for example
                // C1 for the first trailer.
                if (t is VehicleBuilders.Builders.TrailerBuilders.TrailerBuilder)
                {
                    var mass = ((TrailerDimensions)t.Dimensions).ConnectionLength;
                    atts.Add("C" + index, formatAttribute(mass));
                }
                else if (t is VehicleBuilders.Builders.TrailerBuilders.BusTrailerBuilder)
                {
                    // A bus trailer instead overwrites the rear length of the unit in front of it
                    // with that rear length plus the absolute value of its own front length. For
                    // the first trailer this is the truck's R; for the third trailer it is R2. For
                    // example, rear 1.50 and front -0.75 give 2.25.
                    var prevDim = i > 0 ? b.TrailerBuilders[i - 1].Dimensions : b.TruckBuilder.Dimensions;
                    string fillAttribute = "R";
                    if (i > 0) fillAttribute += (index - 1).ToString();
                    atts[fillAttribute] = formatAttribute(prevDim.RearLength + Math.Abs(t.Dimensions.FrontLength));
                }
            }
        }
    }
}
