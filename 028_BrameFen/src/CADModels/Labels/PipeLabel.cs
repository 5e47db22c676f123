/*
 * Holds the CAD entities of one pipe's label as one object set per pipe segment, identified by the
 * pipe id. CreateOrUpdate first resizes the set list to the current segment count. It then
 * rebuilds each segment's label through PipeLabelDrawer and moves the resulting entities to the
 * given layer. GetAllIds and Delete work on the same list.
 */
using BrameFen.Extensions;
using BrameFen.SewageElements;
using SharedUtilities;
using SewageUtilities.PipeLabels;
using SewageUtilities.PipeLabels.LabelPositions;
using System.Collections.Generic;
using System.Linq;

namespace BrameFen.CADModels.Labels
{
    public class PipeLabel
    {
        private List<PipeLabelDrawer.LabelObjects> segmentObjects { get; } = new List<PipeLabelDrawer.LabelObjects>();
        public int Id { get; }

        public IEnumerable<PipeLabelDrawer.LabelObjects> SegmentLabels => segmentObjects;

        public PipeLabel(int pipeId)
        {
            Id = pipeId;
        }

        public PipeLabel(int pipeId, IEnumerable<PipeLabelDrawer.LabelObjects> segmentLabels)
        {
            Id = pipeId;
            segmentObjects.AddRange(segmentLabels);
        }

        /// <summary>
        /// Создает или Обновляет все элементы надписи с учетом сегментов труб
        /// </summary>
        public void CreateOrUpdate(TransactionWrapper tw, string layerName, Pipe pipe,
            Shaft previous, Shaft next, bool drawIn2d, SewageUtilities.PipeLabels.LabelTextScale scale)
        {
            // When the pipe now has fewer segments, surplus sets are deleted from the end; missing
            // sets are added empty for PipeLabelDrawer to fill.
            var totalSegments = pipe.Segments.Count();

            while (segmentObjects.Count > totalSegments)
            {
                segmentObjects[segmentObjects.Count - 1].DeleteAll(tw);
                segmentObjects.RemoveAt(segmentObjects.Count - 1);
            }

            for (int i = 0; i < totalSegments; i++)
            {
                while (i >= segmentObjects.Count) segmentObjects.Add(new PipeLabelDrawer.LabelObjects());

                var segment = pipe.Segments.ElementAt(i);

                var data = new PipeData().SetFrom(pipe, segment);
                data.Length2d = segment.Length2d;
                data.Length3d = segment.Length3d;

                // Shown lengths run to the shaft centres: half the adjoining shaft diameter is
                // added at the first and last segment. For example, a single segment 10 long
                // between two shafts of diameter 1 gets 10 + 0.5 + 0.5 = 11.
                if (i == 0 && previous != null)
                {
                    data.Length2d += previous.Diameter / 2;
                    data.Length3d += previous.Diameter / 2;
                }

                if (i + 1 == totalSegments && next != null)
                {
                    data.Length2d += next.Diameter / 2;
                    data.Length3d += next.Diameter / 2; 
                }

                ILabelPosition labelPosition;
                // Arc segments place the label by start, end and middle point; straight segments
                // place it by start and end only.
                if (segment.IsArc)
                    labelPosition = new PipeLabelArc(segment.Start.ToCADPoint(), segment.End.ToCADPoint(), segment.GetMiddlePoint().ToCADPoint(), drawIn2d);
                else
                    labelPosition = new PipeLabelLine(segment.Start.ToCADPoint(), segment.End.ToCADPoint(), drawIn2d);

                data.LabelPosition = labelPosition;
                data.Scale = scale;
                var obj = segmentObjects[i];
                PipeLabelDrawer.UpdateLabels(tw, data, obj);

                foreach (var id in obj.Texts)
                    tw.GetObjectWrite<Teigha.DatabaseServices.Entity>(id).Layer = layerName;

                // The arrow is optional; a null id means no arrow exists for this segment.
                if (!obj.Arrow.IsNull)
                    tw.GetObjectWrite<Teigha.DatabaseServices.Entity>(obj.Arrow).Layer = layerName;
            }
        }

        /// <summary>
        /// Lazily yields, for each segment, the arrow id if there is one and then the text ids.
        /// </summary>
        public IEnumerable<Teigha.DatabaseServices.ObjectId> GetAllIds()
        {
            foreach (var obj in segmentObjects)
            {
                if (!obj.Arrow.IsNull)
                    yield return obj.Arrow;
                foreach (var id in obj.Texts)
                    yield return id;
            }
        }

        public void Delete(TransactionWrapper tw)
        {
            foreach (var obj in segmentObjects)
            {
                obj.DeleteAll(tw);
            }
            // Emptied so that a later CreateOrUpdate rebuilds every segment from scratch.
            segmentObjects.Clear();
        }
    }
}
