/*
 * Keeps the single CAD block reference that labels one shaft, creating it on first use and reusing
 * it on later calls. CreateOrUpdate collects attribute values from the shaft, makes sure the block
 * definition is loaded, then opens or creates the reference. It scales, layers and places it,
 * rotates it for rectangular shafts, and finally writes the attributes and registers the label.
 * BlockId is the state the members share: CreateOrUpdate sets it, GetAllIds yields it only when
 * set, and Delete erases the entity and resets it. Every CAD access goes through the caller's
 * TransactionWrapper.
 */
using CadPlugin.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using _TALNORIOAttributes;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using BrameFen.SewageElements;
using MyUtilities.Geometry;
using BrameFen.Networks;
using BrameFen.CADModels.AttributeSettings;
using BrameFen.Isybau;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using static Teigha.Geometry.CADGeometryExtensions;


namespace BrameFen.CADModels.Labels
{
    public class ShaftLabel
    {
        public const string BlockName = "AW_Schacht";
        /// <summary>
        /// Block used instead of BlockName when the shaft shape is eckig.
        /// </summary>
        private const string blockNameRect = "AW_Schacht_Eckig";
        public int Id { get; }
        /// <summary>
        /// Stays null until CreateOrUpdate runs, unless an existing id was passed to the
        /// constructor.
        /// </summary>
        public ObjectId BlockId { get; private set; }

        public ShaftLabel(int shaftId)
        {
            Id = shaftId;
        }

        public ShaftLabel(int shaftId, ObjectId existingBlockId)
        {
            Id = shaftId;
            BlockId = existingBlockId;
        }

        public void CreateOrUpdate(TransactionWrapper tw, string layerName, Shaft shaft, ISewageNetwork network, MainShaftAttributeModifier attributesModifier, Teigha.Colors.Color nameColor = null, bool is2d = false)
        {
            Func<double, string> toStringD = d => d.ToStringInvariant(2);
            Dictionary<string, string> attributesValues = new Dictionary<string, string>();
            var attributeModifier = attributesModifier.AttributeModifier;

            attributeModifier.AddAttribute(attributesValues, "BEZEICHNUNG", shaft.Name);
            attributeModifier.AddAttribute(attributesValues, "DECKELHOEHE", shaft.CenterDMP.Z);
            attributeModifier.AddAttribute(attributesValues, "SOHLHOEHE", shaft.CenterSMP.Z);
            attributeModifier.AddAttribute(attributesValues, "TIEFE", shaft.TotalDepth);
            attributeModifier.AddAttribute(attributesValues, "E", shaft.PipeInHeight);
            attributeModifier.AddAttribute(attributesValues, "A", shaft.PipeOutHeight);
            attributeModifier.AddAttribute(attributesValues, "DURCHMESSER", shaft.Diameter);
            var waterType = ShaftEntwaesserungsart.GetWaterTypeForShaft(shaft, network);
            attributeModifier.AddAttribute(attributesValues, "ENTWAESSERUNGS-ART", waterType.ToIsybauString());

            // Only the eckig shape picks the rectangular block; every other shape uses the round
            // one.
            string blockName = shaft.Shape == G305_Aufbauform.eckig ? blockNameRect : BlockName;
            // The block definition is loaded from the blocks folder only when the drawing does not
            // already contain it.
            if (!CADBlockHelper.DoesBlockNameExist(tw,blockName) )
                CADBlockHelper.LoadBlockFromBlocksFolder(tw.Doc, blockName);


            Point3d point = shaft.CenterSMP;

            BlockReference blockRef = null;
            if (!BlockId.IsNull)
            {
                // If opening the stored id throws for any reason, the failure is swallowed and a
                // fresh block reference is created below.
                try
                {
                    blockRef = tw.GetObjectWrite<BlockReference>(BlockId);
                }
                catch
                {
                    blockRef = null;
                }
            }

            if (blockRef == null)
            {
                // Inserted at the 2D projection of the shaft point; the full 3D position is
                // assigned further down.
                blockRef = CADBlockHelper.CreateBlockReference(tw, blockName, point.GetAs2d().ToCADPoint(), null);
            }


            // Colour overrides per attribute; only BEZEICHNUNG gets one, and only when a nameColor
            // is given.
            Dictionary<string, Teigha.Colors.Color> additionalAttribute = new Dictionary<string, Teigha.Colors.Color>();

            if (nameColor != null)
                additionalAttribute.Add("BEZEICHNUNG", nameColor);

            CADBlockHelper.UpdateBlockReference(tw, blockRef, null, additionalAttribute);

            // Scaled to the shaft diameter so the symbol's size follows the shaft.
            CADBlockHelper.ScaleBlockReferenceTo(tw.Tr, blockRef, shaft.Diameter);

            // Stored so that the next call updates this same reference instead of inserting
            // another.
            BlockId = blockRef.Id;
            blockRef.Layer = layerName;

            blockRef.Position = point.ToCADPoint();
            // In 2D mode X and Y are kept and Z is set to 0.
            if (is2d)
                blockRef.Position = blockRef.Position.GetOnZ(0);

            attributeModifier.AdjustAttributeVisibility(blockRef,tw);
            // The incoming pipe's last segment is preferred; without an incoming pipe, the
            // outgoing pipe's first segment is used. If neither yields a segment, the block keeps
            // its current rotation.
            if (shaft.Shape == G305_Aufbauform.eckig)
            {
                PipeSegment adjacentSegment = null;

                Pipe adjacentPipe = network.GetPrevious(shaft) as Pipe;
                if (adjacentPipe == null)
                {
                    adjacentPipe = network.GetNext(shaft) as Pipe;
                    adjacentSegment = adjacentPipe?.Segments.FirstOrDefault();
                }
                else
                    adjacentSegment = adjacentPipe.Segments.LastOrDefault();

                if (adjacentSegment != null)
                {
                    var direction = adjacentSegment.Start.GetVectorTo(adjacentSegment.End).GetAs2d();
                    // The block is aligned to the segment direction turned by -90, not to the pipe
                    // axis itself.
                    direction = direction.Rotate(-90);
                    blockRef.Rotate(tw, BlockRotationParameters.CreateAlignDirection(direction.ToCADVector(), true));
                }
            }
            // Attribute values are written only after the block has been scaled, placed and
            // rotated.
            CADBlockHelper.SetAttributesValues(blockRef, tw, attributesValues);


            BlockAttributesFacade.CreateLabel(tw.Doc, tw.Db, new[] { BlockId },
                _123AttributesProperties.UpdateNameDependent |
                _123AttributesProperties.EvaluateAttributes |
                _123AttributesProperties.ConvertMultiRowToSingleRow);
        }

        public IEnumerable<ObjectId> GetAllIds()
        {
            // Yields an empty sequence when no block exists yet.
            if (BlockId.IsNull)
                yield break;

            yield return BlockId;
        }

        public void Delete(TransactionWrapper tw)
        {
            if (!BlockId.IsNull)
            {
                // The label registration is removed before the entity is erased.
                BlockAttributesFacade.DeleteLabel(tw.Doc, tw.Db, new[] { BlockId });
                Entity entity = tw.GetObjectWrite<Entity>(BlockId, true);
                entity.Erase();
            }
            // Reset even when it was already null, so the next CreateOrUpdate inserts a new block.
            BlockId = ObjectId.Null;
        }
    }
}
