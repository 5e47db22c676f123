/*
 * Places and refreshes the block reference that stands for a connection start shaft. A static
 * table maps each shaft kind code to a block name. CreateOrUpdate looks up that name and loads the
 * definition if needed, giving up with a logged warning when either step throws. It then reuses
 * the stored block if its name still matches, or otherwise deletes it and creates a new one. After
 * that it scales the block to the shaft's diameter, places it, fills its attributes and attaches a
 * label. BlockId is the only state shared by CreateOrUpdate, GetAllIds and Delete.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using MyUtilities.Geometry;
using BrameFen.SewageElements;
using Teigha.Colors;
using CadPlugin.Common;
using MyLog;
using _TALNORIOAttributes;

using BrameFen.Networks;
using BrameFen.CADModels.AttributeSettings;
using static Teigha.Geometry.CADGeometryExtensions;

namespace BrameFen.CADModels.Labels
{
    public class ConnectionShaftStartLabel
    {
        /// <summary>
        /// Kind code to block name; a code missing here makes GetBlockName throw. "AP" maps to the
        /// same name as ConnectionPipeLabel.BlockName.
        /// </summary>
        static Dictionary<string, string> blockNames;
        public static Dictionary<string, string> BlockNames => blockNames;

        static ConnectionShaftStartLabel()
        {
            blockNames = new Dictionary<string, string>()
            {
                { "AP", "Anschlusspunkt_AP" },
                { "ER", "Shaft_Entwaesserungsrinne_ER" },
                { "GA", "Shaft_Gebaeudeanschluss_GA" },
                { "RR", "Shaft_Regenfallrohr_RR" },
                { "SE", "Shaft_Strasseneinlauf_SE" },
                { "NN", "Shaft_Anschlusspunkt_NN" },
                { "AV", "Shaft_Versickerungsanlage_AV" },
                { "RV", "Shaft_Rohrende_Verschlossen_RV" },
                { "EG", "Shaft_Gebaeudeentwaesserungspunkt_EG" },
                { "BA", "Shaft_Bodenablauf_BA" },
                { "ZG", "Shaft_ZuAblauf_Gerinne_ZG" },
                { "DR", "Shaft_Drainage_Anfang_DR" },
                { "GP", "Shaft_GerinnePunkt_Allgemein_GP" },
                { "HR", "Schacht_HA" },
            };
        }

        public int Id { get; }

        /// <summary>
        /// Shaft block reference id
        /// </summary>
        public ObjectId BlockId { get; private set; }


        public ConnectionShaftStartLabel(int shaftId)
        {
            Id = shaftId;
        }


        public ConnectionShaftStartLabel(int shaftId, ObjectId blockId)
        {
            Id = shaftId;
            BlockId = blockId;
        }


        /// <summary>
        /// Throws NotSupportedException for an unknown code; CreateOrUpdate catches it together
        /// with any block-loading failure.
        /// </summary>
        private string GetBlockName(ConnectionStartShaft shaft)
        {
            string name = "";

            if (blockNames.ContainsKey(shaft.ShaftKind.Code))
            {
                name = blockNames[shaft.ShaftKind.Code];
            }
            else
            {
                throw new NotSupportedException("Not supported StartShaftType (doesn't have block name): '" + shaft.ShaftKind.Code + "'");
            }

            return name;
        }


        // Creates if doesn't exist or updates
        public void CreateOrUpdate(TransactionWrapper tw, string layerName, ConnectionStartShaft shaft, 
            ISewageNetwork network, ConnectionShaftAttributeModifier attributesModifier, Color nameColor = null, bool is2d = false)
        {
            string blockName = "";
            try
            {
                blockName = GetBlockName(shaft);
                if (!tw.DoesBlockNameExist(blockName))
                {
                    tw.Doc.LoadBlockFromBlocksFolder(blockName);
                }
            }
            catch (Exception)
            {
                // A failure only logs a warning and returns, leaving BlockId and any existing
                // block unchanged.
                var message = $"Block '{blockName}' for StartConnShaft '{shaft.Name}' with type '{shaft.ShaftKind.Description}' not found!";
                MyTraceSource.Warning(message);
                return;
            }

            // Construct the attribute dict from the shaft's properties
            var attributesDict = new Dictionary<string, string>();
            // The modifier chosen by kind code is used both to fill the attribute dictionary and,
            // later, to adjust which attributes are visible.
            var modifier = attributesModifier.GetForCode(shaft.ShaftKind.Code);
            modifier.AddAttribute(attributesDict, "BEZEICHNUNG", shaft.Name);
            modifier.AddAttribute(attributesDict, "SMP", shaft.CenterSMP.Z);
            modifier.AddAttribute(attributesDict, "GOK", shaft.CenterDMP.Z);
            modifier.AddAttribute(attributesDict, "DMP", shaft.CenterDMP.Z);
            modifier.AddAttribute(attributesDict, "ART", shaft.ShaftKind.Code);

            MyUtilities.Geometry.Point3d pos = shaft.CenterSMP;

            BlockReference block = null;
            // When the shaft's kind has changed, the stored block has a different name, so it is
            // deleted (which also resets BlockId) and a new one is created. A lookup that throws
            // is treated the same as having no block.
            if(!BlockId.IsNull)
            {
                try
                {
                    block = tw.GetObjectWrite<BlockReference>(BlockId);
                    if (block.Name != blockName)
                    {
                        Delete(tw);
                        block = null;
                    }
                }
                catch
                {
                    block = null;
                }
            }

            if(block == null)
            {
                // Created at the 2d centre and moved to the full 3d SMP point further down.
                block = tw.CreateBlockReference(blockName, pos.GetAs2d().ToCADPoint());
            }

            var disabledProperties = new Dictionary<string, Color>();
            // A given nameColor is passed for BEZEICHNUNG in the disabled-properties map of
            // UpdateBlockReference.
            if(nameColor != null)
                disabledProperties.Add("BEZEICHNUNG", nameColor);
            CADBlockHelper.UpdateBlockReference(tw, block, null, disabledProperties);
            CADBlockHelper.ScaleBlockReferenceTo(tw.Tr, block,
                shaft.Diameter, false);

            // Stored before the label is created, because CreateLabel below is given BlockId.
            BlockId = block.Id;
            block.Layer = layerName;
            
            block.Position = pos.ToCADPoint();
            // In 2d mode the block is flattened to Z = 0 after being placed at the 3d centre.
            if(is2d)
                block.Position = block.Position.GetOnZ(0);
            modifier.AdjustAttributeVisibility(block, tw);

            // Values are written after the visibility adjustment.
            CADBlockHelper.SetAttributesValues(block, tw, attributesDict);

            //  LABELS

            BlockAttributesFacade.CreateLabel(tw.Doc, tw.Db, new[] { BlockId }, _123AttributesProperties.Content_OwnerPosition | _123AttributesProperties.Content_Owner);
        }

        /// <summary>
        /// Yields zero or one id, depending on whether a block is stored.
        /// </summary>
        public IEnumerable<ObjectId> GetAllIds()
        {
            if (BlockId.IsNull)
                yield break;
            yield return BlockId;
        }


        /// <summary>
        /// Removes the label before erasing the block. BlockId is reset in every case, so a second
        /// call does nothing.
        /// </summary>
        public void Delete(TransactionWrapper tw)
        {
            if(!BlockId.IsNull)
            {
                BlockAttributesFacade.DeleteLabel(tw.Doc, tw.Db, new[] { BlockId });
                tw.GetObjectWrite<Entity>(BlockId, true).Erase();
            }

            BlockId = ObjectId.Null;
        }
    }
}
