/*
 * Walks a stream of section results in order and holds back each found result whose line from
 * source point to intersection point crosses the last accepted line, along with results that have
 * no intersection point. Each found result is tested by intersecting two reused helper Line
 * entities. When a later result no longer crosses, the held results get intersection points spread
 * evenly along the other section, between the last accepted intersection and the new one. Results
 * that arrive before any result is accepted are left untouched. Dispose erases the helper lines,
 * so it belongs after the last AddPoint.
 */
using System.Linq;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using SlopeMarker.Marking.Models;
using SlopeMarker.Marking.Models.PlSections.Core;
using SlopeMarker.Marking.Services;

namespace SlopeMarker.Marking.PointProcessors
{
   
    /// <summary>
    /// Purpose of this processor is adjust too close intersections - applicable for tangent spaces where slope is nearly 90 degrees
    /// </summary>
    internal class LineAdjustProcessor : ILineAdjustProcessor
    {
        protected readonly TransactionWrapper tw;

        private Line lastLine;
        private Line currentLine;

        private IPlSection sourceSection;
        private IPlSection otherSection;
        private SectionEntities sectionEntities;


        private Result lastValid = null;
        /// <summary>
        /// Results held since the last accepted one, in arrival order; AdjustLines hands out points
        /// from near to far in this order and empties the list when done.
        /// </summary>
        private List<Result> intersectingGroup = new List<Result>();

        private Point3dCollection tempPoints = new Point3dCollection();
        /// <summary>
        /// The XY plane at the origin serves as the projection plane, so the crossing test is done
        /// in plan view and a height difference between the lines does not hide a crossing.
        /// </summary>
        private Plane intersectionPlane = new Plane(Point3d.Origin, Vector3d.ZAxis);

        public LineAdjustProcessor(
            TransactionWrapper tw, 
            IPlSection source, 
            IPlSection other, SectionEntities sectionEntities)
        {
            this.tw = tw;
            lastLine = tw.CreateEntity<Line>();
            currentLine = tw.CreateEntity<Line>();

            sourceSection = source;
            otherSection = other;

            this.sectionEntities = sectionEntities;
        }

        public void AddPoint(Result result)
        {
            if (result.IsPointFound)
            {
                currentLine.StartPoint = result.SourcePoint.Point;
                currentLine.EndPoint = result.IntersectionPoint.Point;

                // The collection is reused, so it is emptied first; otherwise an earlier crossing
                // would count again.
                tempPoints.Clear();

                // Only a crossing lying on both segments counts, so lines that merely point toward
                // each other are still accepted.
                lastLine.IntersectWith(
                            currentLine,
                            Intersect.OnBothOperands,
                            intersectionPlane,
                            tempPoints, 
                            IntPtr.Zero, 
                            IntPtr.Zero);

                if (tempPoints.Count > 0)
                {
                    AddIntersectionLine(result);
                }
                else
                {
                    AddValidLine(result);
                }
            }
            else
            {
                AddNoEndPoint(result);
            }
        }


        protected virtual void AddValidLine(Result result)
        {
            if (intersectingGroup.Any())
            {
                AdjustLines(result);
            }

            lastLine.StartPoint = result.SourcePoint.Point;
            lastLine.EndPoint = result.IntersectionPoint.Point;

            lastValid = result;
        }

        protected virtual void AddIntersectionLine(Result result)
        {
            // Until one result has been accepted there is no lower bound to spread points from, so
            // such results are not held.
            if (lastValid == null) 
                return;
            intersectingGroup.Add(result);
        }

        protected virtual void AddNoEndPoint(Result result)
        {
            if (lastValid == null) 
                return;
            result.SourcePoint.Messages.Add("No IP found!");
            intersectingGroup.Add(result);
        }


        private void AdjustLines(Result result)
        {
            if (lastValid == null) return;
            if (!intersectingGroup.Any()) return;

            double sourceDistanceOnLast = sourceSection.GetSlopeDistanceAtPoint(lastValid.SourcePoint.Point);
            double sourceDistanceOnLatest = sourceSection.GetSlopeDistanceAtPoint(result.SourcePoint.Point);

            // The slope distances on the other section of the last accepted intersection and of
            // the new one bound the range the held results are spread over.
            double otherDistanceOnLast = otherSection.GetSlopeDistanceAtPoint(lastValid.IntersectionPoint.Point);
            double otherDistanceOnLaest = otherSection.GetSlopeDistanceAtPoint(result.IntersectionPoint.Point);


            double otherDiffenceDelta = otherDistanceOnLaest - otherDistanceOnLast;

            // The span is cut into count plus 1 parts. Example: the span runs from 0 to 9 with 2
            // held results, so the ends fall at 3 and 6.
            double otherStep = otherDiffenceDelta / (intersectingGroup.Count+1);

            double nextOtherDistance = otherDistanceOnLast + otherStep;

            for (int i = 0; i < intersectingGroup.Count; i++)
            {
                var item = intersectingGroup[i];

                Point3d pt = otherSection.GetSlopePointAtDistance(nextOtherDistance);

                var points = new CalculationPoint(pt, nextOtherDistance);
                // Results that had no intersection point before get the extra " (new)" text in
                // their message.
                points.Messages.Add("Adjusted point " + (item.IsPointFound ? "" : " (new)"));

                item.OverrideIntersectionPoint(points);
                item.IsPointFound = true;

                nextOtherDistance += otherStep;
            }

            // Emptying the group keeps these results from being moved again when the next accepted
            // result arrives.
            intersectingGroup.Clear();
        }

        

        public void Dispose()
        {
            lastLine.Erase();
            currentLine.Erase();

            lastLine = null;
            currentLine = null;
        }
    }
}
