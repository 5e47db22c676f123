/*
 * Builds cut and fill slope lines along one or both sides of an open polyline over a triangulated
 * terrain mesh, then draws them into model space. For each side, every polyline segment is
 * projected onto the mesh, upward for the cut list and downward for the fill list. The angle is
 * either fixed or interpolated along the polyline's length. The per-segment results are sorted and
 * then joined at each corner, trimmed where they cross or bridged by an interpolated arc where
 * they do not. The joined line is split wherever a base segment meets the mesh. The pieces are
 * drawn alternately on two layers, and optionally as one continuous polyline on a third. Settings
 * come from SlopeDialog, and every mesh query scans the DtmObject's triangles or edges linearly.
 */
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Windows.Forms;
using Utility;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace DTM
{
    /// <summary>
    /// Slope generator for open polylines; CreateSlope is its only public member and the rest are
    /// private helpers.
    /// </summary>
    public class OpenLineSlope : SlopeBase
    {
        /// <summary>
        /// Runs the full build once for each side set in SlopeDialog. With both sides set, two
        /// independent sets of lines are drawn, each in its own transaction; with neither set,
        /// nothing happens.
        /// </summary>
        public override void CreateSlope(DtmObject dtmObject)
        {
            if (SlopeDialog.IsLeft)
            {
                CreateSlopeFromParam(dtmObject, SlopeDialog.CutStartAngle, SlopeDialog.CutEndAngle, SlopeDialog.FillStartAngle, SlopeDialog.FillEndAngle, SlopeDialog.InterpolationStep, SlopeDialog.RadiusStep, false, SlopeDialog.PolylineId);

            }

            if (SlopeDialog.IsRight)
            {
                CreateSlopeFromParam(dtmObject, SlopeDialog.CutStartAngle, SlopeDialog.CutEndAngle, SlopeDialog.FillStartAngle, SlopeDialog.FillEndAngle, SlopeDialog.InterpolationStep, SlopeDialog.RadiusStep, true, SlopeDialog.PolylineId);
            }
        }

        /// <summary>
        /// Produces and draws the slope lines for one side. Cut and fill lists are indexed by base
        /// segment: cuts[i] and fills[i] both belong to the segment from polylinePoints[i] to
        /// polylinePoints[i+1]. Both projection methods return exactly one list per segment, which
        /// keeps those indexes aligned.
        /// </summary>
        private void CreateSlopeFromParam(DtmObject dtmObject, double startAngleCut, double endAngleCut, double startAngleFill, double endAngleFill, double angleInterpolation, double radiusStep, bool isRight, ObjectId polylineId)
        {
            List<Point3d> polylinePoints = PolylineReader.ReadAnyPolyline(polylineId);
            List<Point3d> mergingPoints = new List<Point3d>();
            // The right side flips the rotation sign used by the projection methods, so the same
            // angles tilt the projection plane to the other side of each segment.
            double angleSign = 1;
            if (isRight)
            {
                angleSign = -1;
            }

            List<List<Point3d>> polylinesCut = new List<List<Point3d>>();
            List<List<Point3d>> cuts = new List<List<Point3d>>();
            List<List<Point3d>> fills = new List<List<Point3d>>();

            // Equal start and end angles must take the single-angle path, because with equal
            // angles the changing-angle sampling loop exits before taking any sample.
            if (startAngleCut == endAngleCut)
            {
                cuts = ProjectMultislopeSameAngle(dtmObject, polylinePoints, startAngleCut, angleSign, true);
            }
            else
            {
                cuts = ProjectMultislopeChangingAngle(dtmObject, polylinePoints, startAngleCut, endAngleCut, angleInterpolation, angleSign, true);
            }

            if (startAngleFill == endAngleFill)
            {
                fills = ProjectMultislopeSameAngle(dtmObject, polylinePoints, startAngleFill, angleSign, false);
            }
            else
            {
                fills = ProjectMultislopeChangingAngle(dtmObject, polylinePoints, startAngleFill, endAngleFill, angleInterpolation, angleSign, false);
            }

            // Each pass gathers every point that belongs to one base segment. These are its cut
            // and fill projections plus the spots where the segment itself meets the mesh; those
            // spots are also stored in mergingPoints so the final line can be split there.
            for (int i = 0; i < cuts.Count; i++)
            {
                List<Point3d> polyline = cuts[i].Concat(fills[i]).ToList();
                // The segment is passed reversed, from polylinePoints[i+1] to polylinePoints[i],
                // the same way the projection methods build their LineInfo3D.
                List<Point3d> insertionPoints = LineSegmentAndMeshIntersections(dtmObject, new LineInfo3D(polylinePoints[(i + 1) % polylinePoints.Count], polylinePoints[i]));
                if (insertionPoints.Count > 0)
                {
                    polyline.AddRange(insertionPoints);
                    mergingPoints.AddRange(insertionPoints);
                }

                // Fewer than two points means neither projection nor the base segment reached the
                // mesh for this segment, so the whole build is aborted.
                if (polyline.Count < 2)
                {
                    throw new Exception("Cant create slope!");
                }
                // Points are ordered by distance to a reference point 10000 units from
                // polylinePoints[i] along the segment's direction line; for points near the
                // segment this approximates ordering by position along it. Distinct then drops
                // exact repeats, such as base-segment crossings that the changing-angle path has
                // already included.
                Point2d startEquivalent = polylinePoints[i].ToPoint2d_Em();
                Vector2d vector = new LineInfo3D(polylinePoints[(i + 1) % polylinePoints.Count], polylinePoints[i]).GetVector2d();
                vector = vector.Negate();
                Point2d refPoint = startEquivalent + vector.GetNormal() * 10000;
                polyline = polyline.OrderBy(o => o.ToPoint2d_Em().GetDistanceTo(refPoint)).Distinct().ToList();

                polylinesCut.Add(polyline);
            }

            List<Point3d> connectedPolyline = new List<Point3d>();

            // Joins the per-segment lines in order. The last line is appended unchanged. Each
            // earlier line is joined to its successor either at their plan-view crossing or
            // through an arc. When they cross, line2 is written back into polylinesCut so the next
            // pass starts from its trimmed form.
            for (int i = 0; i < polylinesCut.Count; i++)
            {
                if (i == polylinesCut.Count - 1)
                {
                    connectedPolyline.AddRange(polylinesCut[i]);
                    continue;
                }

                List<Point3d> line1 = polylinesCut[i];
                List<Point3d> line2 = polylinesCut[(i + 1) % polylinesCut.Count];

                bool doIntersect = false;
                Point3d intersectionPoint = new Point3d();

                // Every segment of line1 is tested against every segment of line2, in plan view
                // only.
                for (int j = 0; j < line1.Count - 1; j++)
                {
                    for (int k = 0; k < line2.Count - 1; k++)
                    {
                        if (Helper.DoLineSegmentsIntersect(line1[j].X, line1[j].Y, line1[j + 1].X, line1[j + 1].Y, line2[k].X, line2[k].Y, line2[k + 1].X, line2[k + 1].Y))
                        {
                            doIntersect = true;
                            // The corner point is taken from the 3D lines through the two crossing
                            // segments, so it carries an elevation even though the crossing test
                            // ignored Z.
                            intersectionPoint = new Line3d(line1[j], line1[j + 1]).GetClosestPointTo(new Line3d(line2[k], line2[k + 1])).First().Point;
                            break;
                        }
                    }
                }

                // No crossing means the two lines leave a gap at the corner. The gap is bridged by
                // an arc built from line1's last segment and line2's first segment, stepped by
                // radiusStep. Each arc step is split where it crosses mesh edges.
                if (!doIntersect)
                {
                    List<Point3d> interpolatedArc = CreateAndInterpolateArcNew(new LineInfo3D(line1[line1.Count - 1], line1[line1.Count - 2]), new LineInfo3D(line2[0], line2[1]), dtmObject, radiusStep);

                    connectedPolyline.AddRange(line1);

                    // An arc of two points or fewer adds nothing beyond the straight gap, so that
                    // case falls back to one straight connection between line1's last point and
                    // line2's first point.
                    if (interpolatedArc.Count > 2)
                    {
                        for (int j = 0; j < interpolatedArc.Count - 1; j++)
                        {
                            connectedPolyline.Add(interpolatedArc[j]);

                            List<Point3d> intersections = LineSegmentAndMeshIntersectionPoints(dtmObject, new LineInfo3D(interpolatedArc[j], interpolatedArc[j + 1]));
                            // With two or more crossings, the order in which edges are
                            // enumerated is not the order along the arc step, so the points are
                            // sorted along it.
                            if (intersections.Count > 1)
                            {
                                Point2d startEquivalentIntersection = interpolatedArc[j].ToPoint2d_Em();
                                Vector2d vectorIntersection = interpolatedArc[j].ToPoint2d_Em() - interpolatedArc[j + 1].ToPoint2d_Em();
                                Point2d refPoint = startEquivalentIntersection + vectorIntersection.GetNormal() * 10000;
                                intersections = intersections.OrderBy(o => o.ToPoint2d_Em().GetDistanceTo(refPoint)).ToList();

                            }
                            connectedPolyline.AddRange(intersections);
                        }

                        // The loop adds the start of each arc step but stops before the arc's last
                        // point, which is added here exactly once.
                        connectedPolyline.Add(interpolatedArc.Last());
                    }
                    else
                    {
                        List<Point3d> intersections = LineSegmentAndMeshIntersectionPoints(dtmObject, new LineInfo3D(line1.Last(), line2.First()));

                        // Same ordering as for the arc steps: the reference point lies 10000 units
                        // behind line1's last point, pointing away from line2's first point. For a
                        // gap from (0,0) to (10,0) it is (-10000,0), so crossings at x=7 and x=3
                        // get distances 10007 and 10003, and x=3 comes first.
                        if (intersections.Count > 1)
                        {
                            Point2d seg1StartIntersectionSearchStart = line1.Last().ToPoint2d_Em();

                            Vector2d vectorIntersection = line1.Last().ToPoint2d_Em() - line2.First().ToPoint2d_Em();

                            Point2d refPoint = seg1StartIntersectionSearchStart + vectorIntersection.GetNormal() * 10000;

                            intersections = intersections.OrderBy(o => o.ToPoint2d_Em().GetDistanceTo(refPoint)).ToList();

                        }

                        connectedPolyline.AddRange(intersections);
                    }
                }
                else
                {
                    // The lines cross, so both are trimmed back to the crossing. A point at
                    // distance d from the crossing is kept only if it is closer to crossing +
                    // refVector*d/2 than to the crossing itself. This holds exactly when the angle
                    // between refVector and the direction from the crossing to the point is under
                    // acos(1/4), about 75.5 degrees.
                    Point2d refPoint = intersectionPoint.ToPoint2d_Em();
                    Vector2d refVector = line1.First().ToPoint2d_Em() - line1.Last().ToPoint2d_Em();
                    refVector = refVector.GetNormal();

                    // For line1, refVector points from its last point back toward its first, so
                    // the part beyond the crossing is dropped. The crossing itself (d = 0) fails
                    // the strict test and is appended afterwards instead.
                    line1 = line1.Where(el => (el.ToPoint2d_Em().GetDistanceTo(refPoint) > el.ToPoint2d_Em().GetDistanceTo(refPoint + refVector * (el.ToPoint2d_Em().GetDistanceTo(refPoint) / 2)))).ToList();
                    line1.Add(intersectionPoint);
                    refVector = line2.Last().ToPoint2d_Em() - line2.First().ToPoint2d_Em();
                    refVector = refVector.GetNormal();

                    // For line2, refVector points from its first point toward its last, so the
                    // part before the crossing is dropped and the crossing becomes its first
                    // point. The stored line is replaced so that later passes use the trimmed
                    // version.
                    polylinesCut[(i + 1) % polylinesCut.Count] = line2.Where(el => (el.ToPoint2d_Em().GetDistanceTo(refPoint) > el.ToPoint2d_Em().GetDistanceTo(refPoint + refVector * (el.ToPoint2d_Em().GetDistanceTo(refPoint) / 2)))).ToList();
                    polylinesCut[(i + 1) % polylinesCut.Count].Insert(0, intersectionPoint);
                    connectedPolyline.AddRange(line1);
                }

            }
            // Removes repeated points, such as a corner shared by the end of one line and the
            // start of the next. Distinct keeps the first occurrence of each point, so the order
            // is preserved.
            connectedPolyline = connectedPolyline.Distinct().ToList();

            #region Split at merging points

            // Splits the joined line at every point that exactly matches a stored base-segment
            // crossing. Each new piece starts with that same point, so consecutive pieces share an
            // endpoint.
            List<List<Point3d>> polylines = new List<List<Point3d>>();

            int currentListIndex = 0;
            polylines.Add(new List<Point3d>());
            foreach (Point3d connectedPolylinePoint in connectedPolyline)
            {
                polylines[currentListIndex].Add(connectedPolylinePoint);

                if (mergingPoints.Contains(connectedPolylinePoint))
                {
                    currentListIndex++;
                    polylines.Add(new List<Point3d>());
                    polylines[currentListIndex].Add(connectedPolylinePoint);
                }
            }
            #endregion



            // IsPointUp is true when the terrain lies below the first base point. After the
            // negation, the first piece goes to the cut layer when that point is at or below the
            // terrain or outside the mesh, and to the fill layer when it is above.
            bool isPointUp = !IsPointUp(dtmObject, polylinePoints[0]);
            bool createSeparateCuttingFilling = SlopeDialog.CreateSeparate;
            bool createdContinuous = SlopeDialog.CreateContinuous;
            string cutLayerName = "torvolio_DGM_Einschnitt";
            string fillLayerName = "torvolio_DGM_Damm";
            string contLayerName = "torvolio_DGM_EinschnittDamm";
            // The three layers are created before the transaction opens: red for cut, green for
            // fill and blue for the continuous line.
            Helper.CreateAndAssignALayer(cutLayerName, Color.FromRgb(255, 0, 0));
            Helper.CreateAndAssignALayer(fillLayerName, Color.FromRgb(0, 255, 0));
            Helper.CreateAndAssignALayer(contLayerName, Color.FromRgb(0, 0, 255));


            using (var tr = Helper.database.TransactionManager.StartTransaction())
            {
                // Open the Block table record Model space for write
                BlockTable bt = tr.GetObject(Helper.database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // Draw custom polylines
                if (createdContinuous)
                {

                    // Each piece after the first repeats the previous piece's last point as its
                    // first, so skipping every piece's first point and re-inserting the very first
                    // point gives one line without repeats. This requires the first piece to be
                    // non-empty.
                    List<Point3d> contiuousPolylinePoints = polylines.SelectMany(x => x.Skip(1)).ToList();
                    contiuousPolylinePoints.Insert(0, polylines.First().First());
                    Helper.DrawPolyline(tr, btr, contLayerName, contiuousPolylinePoints);
                }

                if (createSeparateCuttingFilling)
                {
                    foreach (List<Point3d> polyline in polylines)
                    {
                        if (isPointUp)
                        {
                            Helper.DrawPolyline(tr, btr, cutLayerName, polyline);
                        }
                        else
                        {
                            Helper.DrawPolyline(tr, btr, fillLayerName, polyline);
                        }
                        // The layer flips at every split point, starting from the choice made from
                        // the first base point.
                        isPointUp = !isPointUp;
                    }
                }


                tr.Commit();
            }
        }

        /// <summary>
        /// Projects every base segment onto the mesh at one fixed angle. The dialog angle becomes a
        /// rotation of 90 minus that angle about the segment's 3D direction through its first
        /// point; a 30 degree setting turns the plane 60 degrees. The sign comes from angleSign and
        /// upSign, so left versus right and cut versus fill each tilt the opposite way. One list is
        /// returned per segment, and it is empty when ProjectLineToMesh finds nothing.
        /// </summary>
        private List<List<Point3d>> ProjectMultislopeSameAngle(DtmObject dtmObject, List<Point3d> polylinePoints, double startAngle, double angleSign, bool projectUp)
        {
            double angleCutRad = Helper.DegreeToRad(90 - startAngle);
            List<List<Point3d>> cuttingLinesPoints = new List<List<Point3d>>();
            double upSign = 1;

            if (!projectUp)
            {
                upSign = -1;
            }

            for (int i = 0; i < polylinePoints.Count - 1; i++)
            {
                List<Point3d> singleLinePoints = new List<Point3d>();
                Vector3d vector = polylinePoints[(i + 1) % polylinePoints.Count] - polylinePoints[i];
                Matrix3d rotationMatrix = Matrix3d.Rotation(angleCutRad * angleSign * upSign, vector, polylinePoints[i]);
                var points = ProjectLineToMesh(dtmObject, rotationMatrix, new LineInfo3D(polylinePoints[(i + 1) % polylinePoints.Count], polylinePoints[i]), projectUp);
                if (points.Count > 0)
                {
                    singleLinePoints.AddRange(points);
                }

                cuttingLinesPoints.Add(singleLinePoints);
            }

            return cuttingLinesPoints;
        }


        /// <summary>
        /// Projects every base segment with an angle that changes linearly with 3D distance along
        /// the whole polyline. The first pass gives each segment a start angle and an end angle
        /// from the cumulative length. It also gives each segment a split count in proportion to
        /// its share of that length. The second pass projects each segment with those values.
        /// </summary>
        private List<List<Point3d>> ProjectMultislopeChangingAngle(DtmObject dtmObject, List<Point3d> polylinePoints, double startAngle, double endAngle, double angleInterpolation, double angleSign, bool projectUp)
        {
            double totalPolylineLength = 0;
            for (int i = 0; i < polylinePoints.Count - 1; i++)
            {
                totalPolylineLength += Helper.DistanceBetween3dPoints(polylinePoints[i], polylinePoints[i + 1]);
            }

            double distSoFar = 0;
            List<(double StartAngle, double EndAngle, int SplitCount)> angleIntrapolation = new()
            {
                (1, 1, 1)
            };
            angleIntrapolation.Clear();

            // Example: start 30, end 50, angleInterpolation 2, segment lengths 10 and 30. That
            // gives a total of 40, diff 20 and groups 10. Segment 0 runs from 30 to 35 with
            // Math.Round(2.5) = 2 splits. Segment 1 runs from 35 to 50 with Math.Round(7.5) = 8
            // splits, because Math.Round rounds halves to even by default.
            bool decrease = startAngle > endAngle;
            double diff = Math.Abs(startAngle - endAngle);
            double groups = diff / angleInterpolation;

            for (int i = 0; i < polylinePoints.Count - 1; i++)
            {
                double startSegAngle = 0;
                double endSegAngle = 0;

                if (!decrease)
                {
                    startSegAngle = startAngle + diff * (distSoFar / totalPolylineLength);
                    endSegAngle = startAngle + diff * ((distSoFar + Helper.DistanceBetween3dPoints(polylinePoints[i], polylinePoints[i + 1])) / totalPolylineLength);

                }
                else
                {
                    startSegAngle = startAngle - diff * (distSoFar / totalPolylineLength);
                    endSegAngle = startAngle - diff * ((distSoFar + Helper.DistanceBetween3dPoints(polylinePoints[i], polylinePoints[i + 1])) / totalPolylineLength);
                }

                double splitDistRelation = Helper.DistanceBetween3dPoints(polylinePoints[i], polylinePoints[i + 1]) / totalPolylineLength;


                // At least one split is kept per segment, so even a very short segment is sampled
                // at both its start and end angle.
                int splitCount = Math.Max(1, (int)Math.Round(groups * splitDistRelation));

                angleIntrapolation.Add((startSegAngle, endSegAngle, splitCount));

                distSoFar += Helper.DistanceBetween3dPoints(polylinePoints[i], polylinePoints[i + 1]);
            }

            List<List<Point3d>> cuttingLinesPoints = new List<List<Point3d>>();
            for (int i = 0; i < polylinePoints.Count - 1; i++)
            {
                List<Point3d> singleLinePoints = new List<Point3d>();
                singleLinePoints = (ProjectPolylineChangingAngle(dtmObject, new LineInfo3D(polylinePoints[(i + 1) % polylinePoints.Count], polylinePoints[i]), angleIntrapolation[i].StartAngle, angleIntrapolation[i].EndAngle, angleIntrapolation[i].SplitCount, angleSign, projectUp));
                cuttingLinesPoints.Add(singleLinePoints);
            }
            return cuttingLinesPoints;
        }

        /// <summary>
        /// Samples one segment with the angle stepping from start to end. Sample k lies
        /// k*movementStep along the segment vector from lineSegment.EndPoint, which is the
        /// segment's first vertex as the caller passes it. It is projected after a rotation by the
        /// current angle about the segment direction through that vertex. The segment's own mesh
        /// crossings are added next, then the mesh-edge crossings between consecutive sorted
        /// points.
        /// </summary>
        private List<Point3d> ProjectPolylineChangingAngle(DtmObject dtmObject, LineInfo3D lineSegment, double startAngleDegree, double endAngleDegree, int splitCount, double angleSign, bool projectUp)
        {
            double startAngleRad = Helper.DegreeToRad(90 - startAngleDegree);
            double endAngeRad = Helper.DegreeToRad(90 - endAngleDegree);
            List<Point3d> points = new List<Point3d>();

            double upSign = 1;

            if (!projectUp)
            {
                upSign = -1;
            }


            Vector3d vectorAlongLine = lineSegment.GetVector3d();
            double currentAngle = startAngleRad;
            bool decreaseAngle = startAngleRad > endAngeRad;
            // Angles here are 90 minus the dialog angles, so a rising dialog angle gives a falling
            // rotation; the step carries the sign of that change.
            double angleStep = Math.Abs(startAngleRad - endAngeRad) / splitCount;
            if (decreaseAngle)
            {
                angleStep *= -1;
            }

            double distAlongLine = 0;
            double movementStep = Helper.DistanceBetween3dPoints(lineSegment.StartPoint, lineSegment.EndPoint) / splitCount;
            Vector3d vectorToPointOnLine = lineSegment.GetVector3d().GetNormal();

            while (true)
            {
                // The half-step margin keeps floating-point drift from dropping or adding the last
                // sample, which gives splitCount + 1 samples with both ends included. Example:
                // rotations from 60 to 55 degrees with 5 splits step by -1. The samples are 60,
                // 59, 58, 57, 56 and 55, and the loop stops at 54 because 54.5 < 55.
                if ((decreaseAngle && currentAngle - (angleStep / 2) < endAngeRad)
                    || (!decreaseAngle && currentAngle - (angleStep / 2) >= endAngeRad))
                {
                    break;
                }

                Point3d currentPoint = lineSegment.EndPoint + distAlongLine * vectorToPointOnLine;
                Matrix3d rotationMatrix = Matrix3d.Rotation(currentAngle * angleSign * upSign, vectorAlongLine, lineSegment.EndPoint);

                Point3d? intersectingPoint = ProjectPointToMeshWithTransformation(dtmObject, rotationMatrix, currentPoint, projectUp);

                if (intersectingPoint != null)
                {
                    points.Add(intersectingPoint.Value);
                }


                currentAngle += angleStep;
                distAlongLine += movementStep;
            }

            var intersections = LineSegmentAndMeshIntersections(dtmObject, lineSegment);


            if (intersections.Count > 0)
            {
                points.AddRange(intersections);
            }
            // With fewer than two points there is nothing to order or connect, so the points are
            // returned as found.
            if (points.Count < 2)
            {
                return points;
            }
            // Orders the points by distance to a reference point 10000 units from the segment's
            // first vertex along the negated segment vector, so projections and crossings follow
            // one direction along the segment.
            Point2d startEquivalentIntersection = lineSegment.EndPoint2D;
            Vector2d vector = lineSegment.GetVector2d();

            vector = vector.Negate();
            Point2d refPoint = startEquivalentIntersection + vector.GetNormal() * 10000;

            points = points.OrderBy(o => o.ToPoint2d_Em().GetDistanceTo(refPoint)).ToList();

            // Crossings between consecutive points are appended after all the sorted points rather
            // than interleaved with them; CreateSlopeFromParam sorts the combined list again
            // before using it.
            List<Point3d> intersectionPoints = new List<Point3d>();
            for (int i = 0; i < points.Count - 1; i++)
            {
                List<Point3d> localIntersectionPoints = LineSegmentAndMeshIntersectionPoints(dtmObject, new LineInfo3D(points[i], points[i + 1]));
                // Only three or more crossings are re-sorted here, so a single pair keeps the
                // order of the mesh edge list.
                if (localIntersectionPoints.Count > 2)
                {
                    Point2d startEquivalentIntersections = points[i].ToPoint2d_Em();
                    Vector2d vectorIntersection = points[i].ToPoint2d_Em() - points[i + 1].ToPoint2d_Em();
                    refPoint = startEquivalentIntersections + vectorIntersection.GetNormal() * 10000;

                    localIntersectionPoints = localIntersectionPoints.OrderBy(o => o.ToPoint2d_Em().GetDistanceTo(refPoint)).ToList();
                }
                intersectionPoints.AddRange(localIntersectionPoints);
            }
            points.AddRange(intersectionPoints);
            return points;
        }

        private List<Point3d> LineSegmentAndMeshIntersectionPoints(DtmObject dtmObject, LineInfo3D lineInfo)
        {
            // Finds where the segment crosses mesh edges in plan view and lifts each crossing onto
            // the edge's 3D line. The points come back in edge-list order, not in order along the
            // segment.
            LineSegment2d lineSegment2d = new LineSegment2d(lineInfo.StartPoint2D, lineInfo.EndPoint2D);

            List<Point3d> allIntersections = new List<Point3d>();
            EdgeDtm[] edges = dtmObject.EdgesArray;

            foreach (EdgeDtm edge in edges)
            {
                // The boolean crossing test runs first; the exact 2D intersection is computed only
                // for edges that pass it.
                if (!Helper.DoLineSegmentsIntersect(
                  lineInfo.StartPoint.X, lineInfo.StartPoint.Y,
                  lineInfo.EndPoint.X, lineInfo.EndPoint.Y,
                  edge.Point1.X, edge.Point1.Y,
                  edge.Point2.X, edge.Point2.Y))
                {
                    continue;
                }

                var intersections = lineSegment2d.IntersectWith(new LineSegment2d(edge.Point1.ToPoint2d_Em(), edge.Point2.ToPoint2d_Em()));
                if (intersections == null || intersections.Length == 0)
                {
                    continue;
                }

                // A vertical line through the 2D crossing passes through the edge's 3D line at
                // that spot, so the closest point on the edge gives the crossing at the edge's
                // interpolated elevation.
                Line3d l1 = new Line3d(Helper.ToPoint3d_Em(intersections[0]), Vector3d.ZAxis);
                Line3d edgeLine3d = new Line3d(edge.Point1, edge.Point2);
                var closestPointsOnLines = edgeLine3d.GetClosestPointTo(l1);

                if (closestPointsOnLines == null || closestPointsOnLines.Length == 0)
                {
                    throw new System.Exception("Ne intersection, but it should be!");
                }

                allIntersections.Add(closestPointsOnLines[0].Point);
            }

            return allIntersections;
        }

        /// <summary>
        /// Projects one point onto the mesh along a tilted direction. The point and each triangle
        /// are moved into the rotated frame, and a vertical line through the point is intersected
        /// with the plane of the first triangle that contains it in plan and lies on the requested
        /// side. The hit is then rotated back with the inverse matrix. Returns null when no
        /// triangle qualifies, and that sample is then left out.
        /// </summary>
        private Point3d? ProjectPointToMeshWithTransformation(DtmObject dtmObject, Matrix3d rotationMatrix, Point3d point, bool projectUp)
        {
            Point3d point1 = point.TransformBy(rotationMatrix);
            KeyValuePair<int, TriangleDtm>[] trianglesArr = dtmObject.Triangles.ToArray();
            foreach (KeyValuePair<int, TriangleDtm> triangleKVPair in trianglesArr)
            {
                Point3d tPoint0 = triangleKVPair.Value.Point0.TransformBy(rotationMatrix);
                Point3d tPoint1 = triangleKVPair.Value.Point1.TransformBy(rotationMatrix);
                Point3d tPoint2 = triangleKVPair.Value.Point2.TransformBy(rotationMatrix);

                if (Helper.PointInTriangle(point1.ToPoint2d_Em(), tPoint0.ToPoint2d_Em(), tPoint1.ToPoint2d_Em(), tPoint2.ToPoint2d_Em()))
                {
                    Line3d l1 = new Line3d(point1, Vector3d.ZAxis);
                    Plane plane = new Plane(tPoint0, tPoint1, tPoint2);
                    var l2 = l1.IntersectWith(plane);
                    if (l2 == null || l2.Length == 0)
                    {
                        throw new System.Exception("Line to triangle - No intersection, but it should be!");
                    }

                    if (projectUp && l2[0].Z < point1.Z) //če projeciram gor mora biti tudi presečišče višje od točke
                        continue;
                    // Downward projection likewise needs the hit at or below the point. A rejected
                    // triangle does not end the search; later triangles are still tried.
                    if (!projectUp && l2[0].Z > point1.Z)
                        continue;

                    return l2[0].TransformBy(rotationMatrix.Inverse());
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether the terrain surface lies strictly below the given point, using the first
        /// triangle that contains it in plan view. A point outside every triangle, or exactly on
        /// the surface, gives false.
        /// </summary>
        private bool IsPointUp(DtmObject dtmObject, Point3d point)
        {
            KeyValuePair<int, TriangleDtm>[] trianglesArr = dtmObject.Triangles.ToArray();
            foreach (KeyValuePair<int, TriangleDtm> triangleKVPair in trianglesArr)
            {
                Point3d tPoint0 = triangleKVPair.Value.Point0;
                Point3d tPoint1 = triangleKVPair.Value.Point1;
                Point3d tPoint2 = triangleKVPair.Value.Point2;

                if (Helper.PointInTriangle(point.ToPoint2d_Em(), tPoint0.ToPoint2d_Em(), tPoint1.ToPoint2d_Em(), tPoint2.ToPoint2d_Em()))
                {
                    Line3d l1 = new Line3d(point, Vector3d.ZAxis);
                    Plane plane = new Plane(tPoint0, tPoint1, tPoint2);
                    var l2 = l1.IntersectWith(plane);
                    if (l2 == null || l2.Length == 0)
                    {
                        throw new System.Exception("Line to triangle - No intersection, but it should be!");
                    }

                    if (l2[0].Z < point.Z)
                    {
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }
    }
}
