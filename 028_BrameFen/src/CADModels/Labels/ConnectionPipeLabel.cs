/*
 * Keeps the CAD labels of one connection pipe up to date, with one set of label objects (texts and
 * an optional arrow) for each pipe segment and, for vertical pipes, a single block reference.
 * CreateOrUpdate walks the pipe's segments in order. For each one it builds a PipeDataConnection
 * holding the segment's lengths and a line or arc label position. It then either passes that data
 * to PipeLabelDrawer.UpdateLabels together with the segment's existing objects, or places the
 * block through drawVertical. Entries left over from segments that no longer exist are removed at
 * the end. All calls work on objects opened through the TransactionWrapper passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using MyUtilities.Geometry;
using BrameFen.SewageElements;
using Teigha.Colors;
using CadPlugin.Common;
using BrameFen.Extensions;
using SewageUtilities.PipeLabels;
using SewageUtilities.PipeLabels.LabelPositions;
using Teigha.GraphicsInterface;
using _TALNORIOAttributes;
using static Teigha.Geometry.CADGeometryExtensions;

namespace BrameFen.CADModels.Labels
{
    public class ConnectionPipeLabel
    {
        public const string BlockName = "Anschlusspunkt_AP";

        #region Properties

        public int Id { get; }

        /// <summary>
        /// One entry per pipe segment, matched to pipe.Segments by index. Entries are kept across
        /// calls, so each segment's earlier objects are handed back to the drawer instead of being
        /// rebuilt.
        /// </summary>
        List<PipeLabelDrawer.LabelObjects> segmentObjects { get; } = new();

        public IEnumerable<PipeLabelDrawer.LabelObjects> SegmentLabels => segmentObjects;

        /// <summary>
        /// drawVertical only reads and writes index 0; further ids can only arrive through the
        /// constructor.
        /// </summary>
        List<ObjectId> blocksIds = new();

        public IEnumerable<ObjectId> Blocks => blocksIds;

        #endregion


        public ConnectionPipeLabel(int pipeId)
        {
            Id = pipeId;
        }

        /// <summary>
        /// Used to rebuild the label from stored ids; a null argument simply leaves that list
        /// empty.
        /// </summary>
        public ConnectionPipeLabel(int pipeId, IEnumerable<PipeLabelDrawer.LabelObjects> segmentLabels, List<ObjectId> blocks)
        {
            Id = pipeId;
            if (segmentLabels != null)
                segmentObjects.AddRange(segmentLabels);
            if (blocks != null)
                blocksIds.AddRange(blocks);
        }

        // Creates if doesn't exist or updates
        public void CreateOrUpdate(TransactionWrapper tw, string layerName, Pipe pipe, Shaft start, bool drawIn2d, LabelTextScale scale)
        {
            var count = pipe.Segments.Count();
            for (int i = 0; i < count; i++)
            {
                // Pads the list so index i always exists; extra entries left from a pipe that had
                // more segments are erased after the loop.
                while (i >= segmentObjects.Count)
                    segmentObjects.Add(new PipeLabelDrawer.LabelObjects());

                // Nebeneitung
                var segment = pipe.Segments.ElementAt(i);

                var pipeData = new PipeDataConnection().SetFrom(pipe, segment);

                // Overwrites whatever SetFrom put into the lengths with the values of this segment
                // alone.
                pipeData.Length2d = segment.Length2d;
                pipeData.Length3d = segment.Length3d;

                // Only the first segment is lengthened, by half the start shaft's diameter: with a
                // diameter of 1.0 and a 2d length of 4.2, the label gets 4.7.
                if (i == 0)
                {
                    pipeData.Length2d += start.Diameter / 2;
                    pipeData.Length3d += start.Diameter / 2;
                }

                ILabelPosition position;
                // An arc needs its middle point in addition to the end points to fix its
                // curvature.
                if (segment.IsArc)
                    position = new PipeLabelArc(segment.Start.ToCADPoint(), segment.End.ToCADPoint(), segment.GetMiddlePoint().ToCADPoint(), drawIn2d);
                else
                    position = new PipeLabelLine(segment.Start.ToCADPoint(), segment.End.ToCADPoint(), drawIn2d);
                pipeData.LabelPosition = position;

                pipeData.Scale = scale;

                var o = segmentObjects[i];
                // Vertical pipes get the block instead of drawn labels; o is left as it is, but
                // any texts or arrow it already holds still get the layer below.
                if(pipe.IsVertical())
                {
                    // AP block
                    var bid = drawVertical(tw, pipe);
                    bid.Layer = layerName;
                    // Flattens the block onto Z = 0 after drawVertical has placed it at the pipe's
                    // 3d start.
                    if (drawIn2d)
                        bid.Position = bid.Position.GetOnZ(0);
                }
                else
                    PipeLabelDrawer.UpdateLabels(tw, pipeData, o);

                // The layer is applied after drawing, so both new and reused objects end up on
                // layerName.
                foreach (var txt in o.Texts)
                    tw.GetObjectWrite<Entity>(txt).Layer = layerName;

                if (!o.Arrow.IsNull)
                    tw.GetObjectWrite<Entity>(o.Arrow).Layer = layerName;
            }
            // Trims surplus entries when the pipe now has fewer segments: with 3 entries and 2
            // segments, the last entry's objects are deleted and it is removed.
            while (segmentObjects.Count > count)
            {
                segmentObjects[segmentObjects.Count - 1].DeleteAll(tw);
                segmentObjects.RemoveAt(segmentObjects.Count - 1);
            }
        }

        /// <summary>
        /// Makes sure the block definition is loaded, then reuses the reference stored in slot 0.
        /// If there is none, or opening it throws, a new reference is created at the start point
        /// projected to 2d. The block then gets a label and its attribute values, with the height
        /// taken from the end Z to two decimals. Finally it is moved to the full 3d start point.
        /// </summary>
        private BlockReference drawVertical(TransactionWrapper tw, Pipe p)
        {
            var prop = new Dictionary<string, string>
            {
                { "BEZEICHNUNG", p.Name },
                { "TYPE", "AP" },
                { "HOEHE", p.End.Z.ToStringInvariant(2) },
            };

            if (!tw.DoesBlockNameExist(BlockName))
                tw.Doc.LoadBlockFromBlocksFolder(BlockName);

            BlockReference bid = null;
            if (blocksIds.Any())
            {
                try
                {
                    bid = tw.GetObjectWrite<BlockReference>(blocksIds.First());
                }
                catch
                {
                    bid = null;
                }
            }
            if (bid == null)
                bid = tw.CreateBlockReference(BlockName, p.Start.GetAs2d().ToCADPoint());

            // Creates slot 0 so the first placement can store its id there.
            if (blocksIds.Count == 0)
                blocksIds.Add(ObjectId.Null);
            blocksIds[0] = bid.Id;

            BlockAttributesFacade.CreateLabel(tw.Doc, tw.Db, new[] { bid.Id }, _123AttributesProperties.Content_Owner);
            CADBlockHelper.SetAttributesValues(bid, tw, prop);
            bid.Position = p.Start.ToCADPoint();
            return bid;
        }

        /// <summary>
        /// Yields, segment by segment, the arrow when it is set and then the texts; block ids are
        /// not included.
        /// </summary>
        public IEnumerable<ObjectId> GetAllIds()
        {
            foreach (var obj in segmentObjects)
            {
                if (!obj.Arrow.IsNull)
                    yield return obj.Arrow;

                foreach (var t in obj.Texts)
                    yield return t;
            }
        }

        /// <summary>
        /// Calls DeleteAll on every segment entry; blocksIds is left untouched.
        /// </summary>
        public void Delete(TransactionWrapper tw)
        {
            foreach (var l in segmentObjects)
            {
                l.DeleteAll(tw);
            }

            segmentObjects.Clear();
        }
    }
}
