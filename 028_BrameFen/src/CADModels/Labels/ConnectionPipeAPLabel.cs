/*
 * Keeps the block references of one attributed label placed at a pipe's end point, and creates,
 * updates or erases them inside the caller's transaction. CreateOrUpdate reuses the first stored
 * reference or makes a new one, then fills its attributes and moves it to the pipe end. Delete
 * erases every stored reference and empties the list.
 */
using _TALNORIOAttributes;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using SharedUtilities;

namespace BrameFen.CADModels.Labels
{
    public class ConnectionPipeAPLabel
    {
        public const string BlockName = "Anschlusspunkt_AP";

        public int Id { get; }

        public IEnumerable<ObjectId> ObjectsIds => blockIds;
        /// <summary>
        /// Index 0 is the reference that CreateOrUpdate edits; any further ids are touched only by
        /// Delete.
        /// </summary>
        private List<ObjectId> blockIds { get; } = new List<ObjectId>();

        public ConnectionPipeAPLabel(int pipeId)
        {
            Id = pipeId;
        }

        public ConnectionPipeAPLabel(int pipeId, IEnumerable<ObjectId> objectsIds)
        {
            Id = pipeId;
            blockIds.AddRange(objectsIds);
        }

        public void CreateOrUpdate(TransactionWrapper tw, string layerName, Pipe pipe, SewageElement mainElement, ConnectionPosition connPosition, Shaft start, bool drawIn2d)
        {
            // Heights are written with two decimals in invariant culture, so the separator is a
            // dot whatever the user's locale.
            Func<double, string> toStr = (d) => DoubleHelper.ToStringInvariant(d, 2);

            var attribs = new Dictionary<string, string>()
            {
                { "BEZEICHNUNG", pipe.Name },
                { "TYPE", "AP" },
                { "HOEHE", toStr(pipe.End.Z) }
            };

            if (!tw.DoesBlockNameExist(BlockName)) tw.Doc.LoadBlockFromBlocksFolder(BlockName);
            var pt = pipe.End;

            BlockReference br = null;
            if (blockIds.Any()) 
            {
                // Any exception while opening the stored id falls back to creating a fresh
                // reference below.
                try
                {
                    br = tw.GetObjectWrite<BlockReference>(blockIds.First());
                }
                catch { br = null; }
            }
            if (br == null)
            {
                br = tw.CreateBlockReference(BlockName, CADGraphicsConverter.ToCADPoint(pt.GetAs2d()));
                // A replacement id is put before any stale ones, so later updates use it first,
                // and Delete then goes over all of them.
                blockIds.Insert(0, br.Id);
            }

            br.Layer = layerName;
            ObjectId[] blockIds1 = new ObjectId[] { br.Id };
            _TALNORIOAttributes.BlockAttributesFacade.CreateLabel(tw.Doc, tw.Db, blockIds1, _123AttributesProperties.SHAFT);
            br.SetAttributesValues(tw, attribs);

            // The insert point was only 2D; here the full 3D end point is applied, and drawIn2d
            // then drops Z to 0, so an end at (10, 20, 3.5) puts the label at (10, 20, 0).
            br.Position = pt.ToCADPoint();
            
            if (drawIn2d) br.Position = br.Position.GetOnZ(0);
        }

        public IEnumerable<ObjectId> GetAllIds()
        {
            return blockIds;
        }

        public void Delete(TransactionWrapper tw)
        {
            BlockAttributesFacade.DeleteLabel(tw.Doc, tw.Db, blockIds);
            foreach (ObjectId id in blockIds)
            {
                var blockRef = tw.GetObjectWrite<Entity>(id, true);
                blockRef.Erase();
            }
            blockIds.Clear();
        }
    }
}
