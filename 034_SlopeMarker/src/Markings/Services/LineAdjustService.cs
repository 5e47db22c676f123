/*
 * Walks intersection results in order and treats each found one as a segment from its source point
 * to its intersection point. A segment that crosses the previous valid segment, or a result with
 * no intersection, is held in a group; this happens only once a first valid segment exists. When
 * the next non-crossing segment arrives, the held results get intersection points spaced evenly
 * along the other section between the last valid and the current intersection distances. Two
 * helper Line entities are created in the constructor and erased in Dispose, so Dispose should
 * follow the last AddPoint.
 */
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Extensions;
using SlopeMarker.Markings.Models.Calculations;
using SlopeMarker.Markings.Models.Core;

using System.Linq;

using Bricscad.ApplicationServices;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SlopeMarker.Markings.Services
{
    internal class LineAdjustService
    {
        protected readonly TransactionWrapper tw;
        /// <summary>
        /// lastLine holds the segment of the last valid result; currentLine is reused for every
        /// incoming result so no entity is created per point.
        /// </summary>
        private Line lastLine, currentLine;
        private IPlSection sourceSection, otherSection;
        private SectionEntities sectionEntities;


        /// <summary>
        /// Stays null until the first valid segment; before that, crossing or missing results are
        /// dropped and keep their original values.
        /// </summary>
        private LinePointResult lastValid = null;
        private List<LinePointResult> intersectingGroup = [];
        /// <summary>
        /// Reused output buffer for IntersectWith, cleared before each test so old hits are not
        /// counted.
        /// </summary>
        Point3dCollection tempPoints = [];
        /// <summary>
        /// The XY plane through the origin is the plane passed to IntersectWith for the crossing
        /// test.
        /// </summary>
        Plane intersectionPlane = new Plane(Point3d.Origin, Vector3d.ZAxis);

        public LineAdjustService(TransactionWrapper tw, PathSection section, PathSectionSide fromSide, SectionEntities sectionEntities)
        {
            this.tw = tw;
            lastLine = tw.CreateEntity<Line>();
            currentLine = tw.CreateEntity<Line>();
            this.sectionEntities = sectionEntities;

            // AdjustLines measures distances of source points on sourceSection and distances of
            // intersection points on otherSection.
            var (sourceSection, otherSection) = section.GetPlSectionPair(fromSide);

            this.sourceSection = sourceSection;
            this.otherSection = otherSection;
        }

        public void ProcessPoints(IReadOnlyList<LinePointResult> results)
        {
            foreach (var result in results)
            {
                AddPoint(result);
            }
        }

        /// <summary>
        /// Implementation A: adds new point
        /// </summary>
        /// <param name="result"></param>
        public void AddPoint(LinePointResult result)
        {
            if (result.IsPointFound)
            {
                currentLine.StartPoint = result.SourcePoint.Point;
                currentLine.EndPoint = result.IntersectionPoint.Point;

                tempPoints.Clear();
                // OnBothOperands counts only points lying within both segments, so crossings on
                // their extensions are ignored.
                lastLine.IntersectWith(currentLine, Intersect.OnBothOperands, intersectionPlane, tempPoints, IntPtr.Zero, IntPtr.Zero);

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

        protected virtual void AddValidLine(LinePointResult result)
        {
            // A valid segment closes any pending group, using this result's intersection as the
            // upper bound before lastLine moves on to it.
            if (intersectingGroup.Any())
            {
                AdjustLines(result);
            }

            lastLine.StartPoint = result.SourcePoint.Point;
            lastLine.EndPoint = result.IntersectionPoint.Point;
            lastValid = result;
        }

        protected virtual void AddIntersectionLine(LinePointResult result)
        {
            // Without a previous valid result there is no lower bound to interpolate from, so the
            // result is left as it is.
            if (lastValid == null) { return; }

            intersectingGroup.Add(result);
        }

        protected virtual void AddNoEndPoint(LinePointResult result)
        {
            if (lastValid == null) { return; }

            result.SourcePoint.Messages.Add("No IP found!");
            intersectingGroup.Add(result);
        }



        private void AdjustLines(LinePointResult result)
        {
            if (lastValid is null) { return; }
            if (!intersectingGroup.Any()) { return; }

            var sourceDistAtLast = sourceSection.GetSlopeDistanceAtPoint(lastValid.SourcePoint.Point);
            var sourceDistAtCurrent = sourceSection.GetSlopeDistanceAtPoint(result.SourcePoint.Point);


            var otherDistAtLast = otherSection.GetSlopeDistanceAtPoint(lastValid.IntersectionPoint.Point);
            var otherDistAtCurrent = otherSection.GetSlopeDistanceAtPoint(result.IntersectionPoint.Point);

            // The span can be negative when the current intersection lies before the last one; the
            // held points then step backwards along the other section.
            var totalAddition = otherDistAtCurrent - otherDistAtLast;
            // Divides by group count plus 1. For example, 3 held points over a span of 10 give
            // steps of 2.5, placing them at 2.5, 5 and 7.5 past the last valid point.
            var onePointAddition = totalAddition / (intersectingGroup.Count + 1);

            // The first held point sits one step past the last valid intersection, never on it.
            var currentDistance = otherDistAtLast + onePointAddition;

            for (int i = 0; i < intersectingGroup.Count; i++)
            {
                var point = intersectingGroup[i];

                var otherPointForDist = otherSection.GetSlopePointAtDistance(currentDistance);

                var adjPoint = new CalculationPoint(otherPointForDist, currentDistance);
                adjPoint.Messages.Add("Adjusted point " + (point.IsPointFound ? "" : " (new)"));

                // Every held result receives a new intersection point and is marked found,
                // including those that originally had none.
                point.OverrideIntersectionPoint(adjPoint);
                point.IsPointFound = true;
                currentDistance += onePointAddition;
            }


            // Clearing lets the next crossing run start a fresh group.
            intersectingGroup.Clear();
        }

        public void Dispose()
        {
            lastLine.Erase();
            currentLine.Erase();
            lastLine = null; currentLine = null;
        }
    }
}
