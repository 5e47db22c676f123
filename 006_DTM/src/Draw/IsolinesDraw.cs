/*
 * Builds contour lines from a triangulated terrain model, draws each one as an elevated polyline,
 * and can later split a drawn contour to insert an elevation label. Draw finds the height range
 * and maps every edge key to the triangles on that edge. It then lists the contour levels and, for
 * each level, walks from triangle to neighbouring triangle across shared edges to collect one
 * continuous contour. The handles of drawn polylines live in _isolinesHandlesList, which the
 * labelling methods read and rewrite and the memento methods save and restore. Labelling reads a
 * polyline, cuts a text-sized gap at the clicked or crossed segment, erases the original, redraws
 * the pieces and writes the height into the gap.
 */
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using DTM.Save;
using Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DTM.Draw
{
    /// <summary>
    /// Draw must run before labelling: both MarkIsoline overloads work only on polylines whose
    /// handles Draw (or an earlier split) recorded, and the static settings below are read at the
    /// time each call runs.
    /// </summary>
    public class IsolinesDraw : DrawBase
    {
        /// <summary>
        /// Lowest and highest vertex heights, set at the start of Draw and used by GenerateStepList
        /// to bound the levels.
        /// </summary>
        private double _zMin;
        private double _zMax;
        /// <summary>
        /// Handles of the contour polylines currently drawn; MarkIsoline removes a split polyline's
        /// handle and adds those of its pieces, while label text handles are not stored here.
        /// </summary>
        public List<long> _isolinesHandlesList = new List<long>();
        /// <summary>
        /// Per-call copies of the static intervals, so GenerateStepList and DrawContour both use
        /// the values in force when Draw began.
        /// </summary>
        private double _mainInterval;
        private double _secondInterval;

        private int _step = 1;

        /// <summary>
        /// Spacing of main contours; levels that are multiples of it go to layer
        /// 123_DGM_Isolinien_I with Color1.
        /// </summary>
        public static double MainInterval = 5;

        /// <summary>
        /// Spacing of secondary contours; every level not on the main spacing goes to layer
        /// 123_DGM_Isolinien_II with Color2.
        /// </summary>
        public static double SecondInterval = 1;

        public static Color Color1 = Color.FromRgb(204, 153, 0);

        public static Color Color2 = Color.FromRgb(102, 102, 153);

        /// <summary>
        /// Decimals in the label, used as the F format, so 15 with 3 decimals gives "15.000"; the
        /// character count of that string also sizes the gap cut for the label.
        /// </summary>
        public static int NumberOfDecimals = 3;

        /// <summary>
        /// Height of label text; it also scales the gap left in the polyline and the label's offset
        /// from the gap end.
        /// </summary>
        public static double TextSize = 1;

        /// <summary>
        /// Draws every contour of dtmObject for all levels and appends each polyline handle;
        /// handles already in the list are kept, not cleared.
        /// </summary>
        public override void Draw(DtmObject dtmObject)
        {
            _mainInterval = MainInterval;

            _secondInterval = SecondInterval;

            // The vertex keyed 0 seeds both extremes, so Vertices must hold that key; the loop
            // then widens the range over every vertex.
            _zMin = dtmObject.Vertices[0].Z;

            _zMax = dtmObject.Vertices[0].Z;

            foreach (var vertex in dtmObject.Vertices)
            {
                if (vertex.Value.Z > _zMax)
                {
                    _zMax = vertex.Value.Z;
                }

                if (vertex.Value.Z < _zMin)
                {
                    _zMin = vertex.Value.Z;
                }
            }

            var dictionaryOfAllFrames = new Dictionary<string, List<int>>(); // this is a dictionary of all frames represented with the key of startPoint#endPoint and value of all triangles that has that frame

            // Each triangle adds its three edges; because keys put the smaller vertex id first, a
            // shared edge seen from both sides lands under one key, giving two ids for inner edges
            // and one for boundary edges, which FolowContourLine uses to tell where a contour
            // leaves the model.
            foreach (var triangle in dtmObject.Triangles)
            {
                AddTrinagleToDictionary(triangle.Value.P0, triangle.Value.P1, triangle.Key, dictionaryOfAllFrames);

                AddTrinagleToDictionary(triangle.Value.P1, triangle.Value.P2, triangle.Key, dictionaryOfAllFrames);

                AddTrinagleToDictionary(triangle.Value.P2, triangle.Value.P0, triangle.Key, dictionaryOfAllFrames);
            }

            // Levels come main spacing first, then secondary, without sorting, e.g. [15, 20, 25,
            // 13, 14, 16, ...]; drawing follows that order.
            List<double> stepList = GenerateStepList();

            // Worklist of triangle ids that may still start a contour at the current level;
            // FolowContourLine removes each triangle it passes through, so one contour is not
            // traced again from another of its triangles.
            List<int> triangleIdsLeft = new List<int>();

            foreach (var trinagle in dtmObject.Triangles)
            {
                triangleIdsLeft.Add(trinagle.Key);
            }

            for (int stepIndex = 0; stepIndex < stepList.Count; stepIndex++)
            {
                double zValue = stepList[stepIndex];

                // Stops at the first level above the highest vertex, since such a level can cross
                // no triangle.
                if (zValue > _zMax)
                {
                    break;
                }

                while (triangleIdsLeft.Count > 0)
                {
                    int id = triangleIdsLeft[0];

                    // The head is removed before tracing so the starting triangle counts as used;
                    // a walk that comes back to it, as on a closed contour, stops there.
                    triangleIdsLeft.RemoveAt(0);

                    // Skips triangles whose height range, inclusive at both ends, does not contain
                    // the level.
                    if (!DoesContureIntersectsTriangle(zValue, dtmObject.Triangles[id]))
                    {
                        continue;
                    }

                    //if all points are on the same height
                    if (dtmObject.Triangles[id].Point0.Z == dtmObject.Triangles[id].Point1.Z &&
                        dtmObject.Triangles[id].Point1.Z == dtmObject.Triangles[id].Point2.Z)
                    {
                        continue;
                    }

                    var contourPointsList = new List<Point3d>();

                    // Two crossing points, each tagged with the key of the edge it lies on; the
                    // contour leaves the triangle through each of those edges.
                    var trianglePoints = GetConturePointsOnTriangle(zValue, dtmObject.Triangles[id]);

                    // The first walk collects the points reached from point 0, e.g. [a, n1, n2];
                    // reversing gives [n2, n1, a], and the second walk appends b and what lies
                    // beyond it, so the list runs end to end as one polyline [n2, n1, a, b, m1].
                    FolowContourLine(zValue, contourPointsList, trianglePoints[0], id, triangleIdsLeft, dictionaryOfAllFrames, dtmObject);

                    contourPointsList.Reverse();

                    FolowContourLine(zValue, contourPointsList, trianglePoints[1], id, triangleIdsLeft, dictionaryOfAllFrames, dtmObject);

                    // A result of two equal points makes no line and is skipped; this occurs, for
                    // example, when a triangle with heights 0, 5 and 10 is cut at level 0, where
                    // both crossing points are its lowest vertex.
                    if (contourPointsList.Count == 2 && contourPointsList[0] == contourPointsList[1])
                    {
                        continue;
                    }

                    // Distinct drops repeated points, which arise where a contour passes exactly
                    // through a vertex and neighbouring triangles report the same point.
                    DrawContour(zValue, contourPointsList.Distinct().ToList());
                }

                // Refills the worklist with every triangle so the next level starts from all of
                // them.
                foreach (var contur in dtmObject.Triangles)
                {
                    triangleIdsLeft.Add(contur.Key);
                }
            }
        }

        private void DrawContour(double zValue, List<Point3d> contourPointsList)
        {
            if (Math.Round(zValue - Math.Floor(zValue / _mainInterval) * _mainInterval, 5) == 0)
            {
                _isolinesHandlesList.Add(Helper.DrawPolylineWithElevation(contourPointsList, "123_DGM_Isolinien_I", Color1, zValue));
            }
            else
            {
                _isolinesHandlesList.Add(Helper.DrawPolylineWithElevation(contourPointsList, "123_DGM_Isolinien_II", Color2, zValue));
            }
        }

        /// <summary>
        /// Collects every multiple of the main and of the secondary interval between _zMin and
        /// _zMax inclusive. temp is _zMin modulo the interval, computed with Floor so negative
        /// heights work (-3.2 with 5 gives 1.8, so the start moves up to 0); a nonzero remainder
        /// lifts the start to the next multiple. Example: _zMin 12.3, _zMax 27, intervals 5 and 1
        /// give 15, 20, 25, then 13 to 27, and Distinct removes the repeated 15, 20 and 25.
        /// </summary>
        private List<double> GenerateStepList()
        {
            var stepList = new List<double>();
            double temp = _zMin - Math.Floor(_zMin / _mainInterval) * _mainInterval;
            double zTemp = _zMin;
            if (temp != 0)
                zTemp += _mainInterval - temp;
            while (zTemp <= _zMax)
            {
                // Rounding each level to 5 decimals keeps floating error from accumulating, so
                // equal levels from both passes compare equal for Distinct and for the
                // main-interval test in DrawContour.
                zTemp = Math.Round(zTemp, 5);
                stepList.Add(zTemp);
                zTemp += _mainInterval;
            }

            temp = _zMin - Math.Floor(_zMin / _secondInterval) * _secondInterval;
            zTemp = _zMin;
            if (temp != 0)
                zTemp += _secondInterval - temp;
            while (zTemp <= _zMax)
            {
                zTemp = Math.Round(zTemp, 5);
                stepList.Add(zTemp);
                zTemp += _secondInterval;
            }

            stepList = stepList.Distinct().ToList();
            return stepList;
        }

        /// <summary>
        /// Walks a contour from one crossing point through neighbouring triangles, appending each
        /// point to contourPointsList. Each step crosses the edge of the current point into the
        /// other triangle on that edge and takes that triangle's crossing point on its other edge.
        /// The walk ends at a boundary edge, which has one triangle, or at a triangle no longer in
        /// trianglesLeftList.
        /// </summary>
        private void FolowContourLine(double zValue, List<Point3d> contourPointsList, IsolineEdgePoint isolinePoint, int triangleId, List<int> trianglesLeftList, Dictionary<string, List<int>> edgesDictionary, DtmObject dtmObject)
        {
            while (true)
            {
                contourPointsList.Add(isolinePoint.Point);

                // A boundary edge: the point has been added, but no triangle lies beyond it.
                if (edgesDictionary[isolinePoint.EdgeKey].Count == 1)
                {
                    return;
                }

                var trianglesIdsOnTheEdge = edgesDictionary[isolinePoint.EdgeKey];

                // An inner edge holds exactly two ids; the one that is not the current triangle is
                // the next one.
                if (triangleId == trianglesIdsOnTheEdge[0])
                {
                    triangleId = trianglesIdsOnTheEdge[1];
                }
                else
                {
                    triangleId = trianglesIdsOnTheEdge[0];
                }
                // isEdge is set when both crossing points are vertices of this triangle forming
                // one of its edges, meaning the contour runs along that edge.
                var trianglePoints = GetConturePointsOnTriangleIsEdge(zValue, dtmObject.Triangles[triangleId], out string isEdge);

                // The entry point matches one of the two by edge key; the other one is where the
                // contour leaves.
                if (isolinePoint.EdgeKey == trianglePoints[0].EdgeKey)
                {
                    isolinePoint = trianglePoints[1];
                }
                else
                {
                    isolinePoint = trianglePoints[0];
                }

                //to repeat triangle twice (if on same triangle point is on edge)
                if (!trianglesLeftList.Contains(triangleId))
                {
                    return;
                }

                trianglesLeftList.Remove(triangleId);
                //also triangles coresponding to edge "isEdge" should be removed
                if (isEdge != "")
                {
                    if (edgesDictionary[isEdge].Count == 2) // all other should have 2 triangles attached
                    {
                        List<int> triangles = edgesDictionary[isEdge];
                        trianglesLeftList.Remove(triangles[0]);
                        trianglesLeftList.Remove(triangles[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Registers triangleId under the edge key with the smaller vertex id first, so edges (7,
        /// 3) and (3, 7) both map to "3#7".
        /// </summary>
        private void AddTrinagleToDictionary(int p1, int p2, int triangleId, Dictionary<String, List<int>> edgesDictionary)
        {
            var edgeKey = p1 < p2 ? p1 + "#" + p2 : p2 + "#" + p1;

            if (!edgesDictionary.ContainsKey(edgeKey))
            {
                edgesDictionary.Add(edgeKey, new List<int>());
            }

            edgesDictionary[edgeKey].Add(triangleId);
        }

        private bool DoesContureIntersectsTriangle(double zValue, TriangleDtm triangle)
        {
            // Finds the triangle's lowest and highest vertex heights; the test below includes both
            // ends, so a level equal to a vertex height counts as crossing.
            var minZ = triangle.Point0.Z;
            var maxZ = triangle.Point0.Z;

            if (triangle.Point1.Z < minZ)
                minZ = triangle.Point1.Z;

            if (triangle.Point2.Z < minZ)
                minZ = triangle.Point2.Z;

            if (triangle.Point1.Z > maxZ)
                maxZ = triangle.Point1.Z;

            if (triangle.Point2.Z > maxZ)
                maxZ = triangle.Point2.Z;

            if (zValue >= minZ && zValue <= maxZ)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// gets 2 points on the edges of the triangle that are on the 2 edges that are intersected with the zValue plane
        /// </summary>
        /// <param name="zValue"></param>
        /// <param name="triangle"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private List<IsolineEdgePoint> GetConturePointsOnTriangle(double zValue, TriangleDtm triangle)
        {
            // Edges are tested in the order P0-P1, P1-P2, P2-P0. The third edge is only tested
            // when the first two did not give two distinct points.
            var points = new List<IsolineEdgePoint>();

            var point = GetConturePointOnEdge(zValue, triangle.P0, triangle.P1, triangle.Point0, triangle.Point1);

            if (point != null)
            {
                points.Add(point);
            }

            point = GetConturePointOnEdge(zValue, triangle.P1, triangle.P2, triangle.Point1, triangle.Point2);

            if (point != null)
            {
                points.Add(point);
            }

            // When the level passes through P1, both first edges report a point at that vertex, so
            // the third edge is still needed if those points compare equal. Example: heights 0, 5,
            // 10 at level 5 give P1 from both edges, and P2-P0 adds its midpoint.
            if (points.Count == 2 && points[0].Point != points[1].Point)
            {
                return points;
            }

            point = GetConturePointOnEdge(zValue, triangle.P2, triangle.P0, triangle.Point2, triangle.Point0);

            if (point != null)
            {
                if (points.Count == 2)
                {
                    // The second point duplicates the first, so it is replaced by the third edge's
                    // point.
                    points.RemoveAt(1);
                }
                points.Add(point);
            }

            if (points.Count != 2)
            {
                throw new Exception("Must be two points!");
            }

            return points;
        }

        /// <summary>
        /// gets 2 points on the edges of the triangle that are on the 2 edges that are intersected with the zValue plane and if one if the points is on the edge of the triangle eg. P0-P1 from triangle (P0, P1, P2). in that case the isEdge out var is reurned with the value P0#P1
        /// </summary>
        /// <param name="zValue"></param>
        /// <param name="triangle"></param>
        /// <param name="isEdge"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private List<IsolineEdgePoint> GetConturePointsOnTriangleIsEdge(double zValue, TriangleDtm triangle, out string isEdge)
        {
            // Uses the same edge order and fallback as GetConturePointsOnTriangle; only the isEdge
            // output is added.
            isEdge = "";
            var points = new List<IsolineEdgePoint>();

            var point = GetConturePointOnEdge(zValue, triangle.P0, triangle.P1, triangle.Point0, triangle.Point1);

            if (point != null)
            {
                points.Add(point);
            }

            point = GetConturePointOnEdge(zValue, triangle.P1, triangle.P2, triangle.Point1, triangle.Point2);

            if (point != null)
            {
                points.Add(point);
            }

            if (points.Count == 2 && points[0].Point != points[1].Point)
            {
                isEdge = ArePointsEdgeOfTriangle(points[0].Point, points[1].Point, triangle);
                return points;
            }

            point = GetConturePointOnEdge(zValue, triangle.P2, triangle.P0, triangle.Point2, triangle.Point0);

            if (point != null)
            {
                if (points.Count == 2)
                {
                    points.RemoveAt(1);
                }
                points.Add(point);
            }

            if (points.Count != 2)
            {
                throw new Exception("Must be two points!");
            }
            // isEdge stays "" unless the two points are both vertices of one edge of this
            // triangle.
            isEdge = ArePointsEdgeOfTriangle(points[0].Point, points[1].Point, triangle);
            return points;
        }

        /// <summary>
        /// returns edge key with teh smaller id first or ""
        /// </summary>
        /// <param name="firstPoint"></param>
        /// <param name="secondPoint"></param>
        /// <param name="triangle"></param>
        /// <returns></returns>
        private string ArePointsEdgeOfTriangle(Point3d firstPoint, Point3d secondPoint, TriangleDtm triangle)
        {
            // Tries the three vertex pairs in both orders, comparing after Helper.ToPoint2d_Em
            // with exact equality, and returns the matching edge key with the smaller id first,
            // e.g. "3#7", so it can index edgesDictionary.
            if (Helper.ToPoint2d_Em(firstPoint) == Helper.ToPoint2d_Em(triangle.Point0) && Helper.ToPoint2d_Em(secondPoint) == Helper.ToPoint2d_Em(triangle.Point1))
            {
                return triangle.P0 < triangle.P1 ? triangle.P0 + "#" + triangle.P1 : triangle.P1 + "#" + triangle.P0;
            }

            if (Helper.ToPoint2d_Em(firstPoint) == Helper.ToPoint2d_Em(triangle.Point1) && Helper.ToPoint2d_Em(secondPoint) == Helper.ToPoint2d_Em(triangle.Point0))
            {
                return triangle.P0 < triangle.P1 ? triangle.P0 + "#" + triangle.P1 : triangle.P1 + "#" + triangle.P0;
            }

            if (Helper.ToPoint2d_Em(firstPoint) == Helper.ToPoint2d_Em(triangle.Point0) && Helper.ToPoint2d_Em(secondPoint) == Helper.ToPoint2d_Em(triangle.Point2))
            {
                return triangle.P0 < triangle.P2 ? triangle.P0 + "#" + triangle.P2 : triangle.P2 + "#" + triangle.P0;
            }

            if (Helper.ToPoint2d_Em(firstPoint) == Helper.ToPoint2d_Em(triangle.Point2) && Helper.ToPoint2d_Em(secondPoint) == Helper.ToPoint2d_Em(triangle.Point0))
            {
                return triangle.P0 < triangle.P2 ? triangle.P0 + "#" + triangle.P2 : triangle.P2 + "#" + triangle.P0;
            }

            if (Helper.ToPoint2d_Em(firstPoint) == Helper.ToPoint2d_Em(triangle.Point1) && Helper.ToPoint2d_Em(secondPoint) == Helper.ToPoint2d_Em(triangle.Point2))
            {
                return triangle.P1 < triangle.P2 ? triangle.P1 + "#" + triangle.P2 : triangle.P2 + "#" + triangle.P1;
            }

            if (Helper.ToPoint2d_Em(firstPoint) == Helper.ToPoint2d_Em(triangle.Point2) && Helper.ToPoint2d_Em(secondPoint) == Helper.ToPoint2d_Em(triangle.Point1))
            {
                return triangle.P1 < triangle.P2 ? triangle.P1 + "#" + triangle.P2 : triangle.P2 + "#" + triangle.P1;
            }

            return "";
        }

        /// <summary>
        /// returns null if the point on the edge doesnt exist. point1.Z should not be the same as point2.Z!
        /// </summary>
        /// <param name="zValue"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        private IsolineEdgePoint GetConturePointOnEdge(double zValue, int p1, int p2, Point3d point1, Point3d point2)
        {
            // Horizontal edges give no point even when they lie at the level; such a contour is
            // found through the triangle's other edges, whose ends are these same vertices.
            if (point1.Z == point2.Z)
            {
                return null;
            }

            var startSegmentZValue = point1.Z;
            var endSegmentZValue = point2.Z;
            var startPoint3d = point1;
            var endPoint3d = point2;

            // Orders the ends so start is the lower one, which makes the range test and the
            // fraction below independent of edge direction.
            if (startSegmentZValue > endSegmentZValue)
            {
                startSegmentZValue = point2.Z;
                endSegmentZValue = point1.Z;
                startPoint3d = point2;
                endPoint3d = point1;
            }

            // The range is inclusive, so a level equal to an end height yields that end vertex.
            if (zValue < startSegmentZValue || zValue > endSegmentZValue)
            {
                return null;
            }

            var isolineEdgePoint = new IsolineEdgePoint();
            //ovaj string oznacava edge
            isolineEdgePoint.EdgeKey = p1 < p2 ? p1 + "#" + p2 : p2 + "#" + p1;
            var direcionVec = new LineInfo3D(endPoint3d, startPoint3d).GetVector3d();
            direcionVec = direcionVec.GetNormal();
            var distance = Math.Sqrt((endPoint3d.X - startPoint3d.X) * (endPoint3d.X - startPoint3d.X) + (endPoint3d.Y - startPoint3d.Y) * (endPoint3d.Y - startPoint3d.Y) + (endPoint3d.Z - startPoint3d.Z) * (endPoint3d.Z - startPoint3d.Z));
            // Moves from the lower end along the unit direction by t times the edge length, where
            // t = (zValue - lower Z) / (higher Z - lower Z). Example: ends (0,0,10) and (4,0,20)
            // at level 12.5 give t = 0.25 and the point (1, 0, 12.5).
            var finalPoint = startPoint3d + (direcionVec * (distance * (zValue - startSegmentZValue) / (endSegmentZValue - startSegmentZValue)));
            isolineEdgePoint.Point = finalPoint;
            return isolineEdgePoint;
        }

        /// <summary>
        /// Splits the contour polyline with the given handle at the segment nearest clickPoint,
        /// leaving a gap, and writes the elevation into that gap; handles not in
        /// _isolinesHandlesList are ignored.
        /// </summary>
        public void MarkIsoline(Point2d clickPoint, long handle)
        {
            if (!_isolinesHandlesList.Contains(handle))
            {
                return;
            }

            var toRemoveHandles = new List<long>();

            // The tuple list literal only fixes the element type; Clear leaves it empty before
            // use.
            var plList = new List<(string Layer, Color ColorOfPl, double Height, List<Point3d> SplitList1, List<Point3d> SplitList2)>() { ("", Color.FromRgb(204, 153, 0), 1.5, new List<Point3d>(), new List<Point3d>()) };

            plList.Clear();

            using (var transaction = Helper.database.TransactionManager.StartTransaction())
            {
                long handleLong = handle;

                var objectId = Helper.database.GetObjectId(false, new Handle(handleLong), 0);
                // Only the layer is read from the opened polyline; the vertices come from
                // PolylineReader.
                var polyline = transaction.GetObject(objectId, OpenMode.ForWrite) as Polyline;

                var polylineList = PolylineReader.ReadAnyPolyline(objectId, out bool isPolylienClosed);

                var clickPoint2d = clickPoint;
                // Throws when no segment lies within about one drawing unit of the click.
                var indexForClickedPoint = GetIndexForClickedPoint(polylineList, clickPoint2d, isPolylienClosed);

                var splitList1 = new List<Point3d>();
                var splitList2 = new List<Point3d>();

                // Open and closed polylines split differently: an open one becomes two pieces, and
                // a closed one becomes one piece running round from one side of the gap to the
                // other.
                if (!isPolylienClosed)
                {
                    SplitIsoline(polylineList, splitList1, splitList2, clickPoint2d, indexForClickedPoint);
                }
                else
                {
                    SplitClosedIsoline(polylineList, splitList1, splitList2, clickPoint2d, indexForClickedPoint);
                }

                // Colour is chosen from the layer name, and the elevation is the first vertex's Z,
                // which every vertex of a drawn contour shares.
                plList.Add((polyline.Layer, polyline.Layer == "123_DGM_Isolinien_I" ? Color1 : Color2, polylineList.First().Z, splitList1, splitList2));

                toRemoveHandles.Add(handleLong);
            }

            // The original is erased and its handle dropped after the transaction is disposed and
            // before the pieces are drawn.
            foreach (long toRemoveHandle in toRemoveHandles)
            {
                Helper.EraseObject(toRemoveHandle);
                _isolinesHandlesList.Remove(toRemoveHandle);
            }

            foreach (var pl in plList)
            {
                // A piece with fewer than two points is not drawn, but its single point still
                // marks a gap end for the label.
                if (pl.SplitList1.Count > 1)
                {
                    _isolinesHandlesList.Add(Helper.DrawPolylineWithElevation(pl.SplitList1, pl.Layer, pl.ColorOfPl, pl.Height));
                }
                if (pl.SplitList2.Count > 1)
                {
                    _isolinesHandlesList.Add(Helper.DrawPolylineWithElevation(pl.SplitList2, pl.Layer, pl.ColorOfPl, pl.Height));
                }

                Vector2d vector = new Vector2d();
                Point2d textPoint2d;
                // Orients the label so it reads left to right; angle1 is the direction from the
                // gap end on SplitList2 to the gap end on SplitList1. Example: ends at (10,0) on
                // list 1 and (12,0) on list 2 give 180 degrees, so the text starts at (10,0) and
                // runs toward (12,0); with the ends swapped the angle is 0, and the else branch
                // starts from the other end.
                var angle1 = (Helper.ToPoint2d_Em(pl.SplitList1.Last()) - Helper.ToPoint2d_Em(pl.SplitList2.First())).Angle;
                if (angle1 > Helper.DegreeToRad(90) && angle1 < Helper.DegreeToRad(270))
                {
                    vector = Helper.ToPoint2d_Em(pl.SplitList2.First()) - Helper.ToPoint2d_Em(pl.SplitList1.Last());
                    vector = vector.GetNormal();
                    // The start is shifted half a text height along the negated perpendicular and
                    // then moved along the reading direction by one unit, or by TextSize when that
                    // is below one.
                    textPoint2d = Helper.ToPoint2d_Em(pl.SplitList1.Last()) +
                    vector.GetPerpendicularVector().Negate() * 0.5 * TextSize;
                    if (TextSize >= 1)
                    {
                        textPoint2d = textPoint2d + vector;
                    }
                    else
                    {
                        textPoint2d = textPoint2d + vector * TextSize;
                    }
                }
                else
                {
                    vector = Helper.ToPoint2d_Em(pl.SplitList1.Last()) - Helper.ToPoint2d_Em(pl.SplitList2.First());
                    vector = vector.GetNormal();
                    textPoint2d = Helper.ToPoint2d_Em(pl.SplitList2.First()) +
                    vector.GetPerpendicularVector().Negate() * 0.5 * TextSize;
                    if (TextSize >= 1)
                    {
                        textPoint2d = textPoint2d + vector;
                    }
                    else
                    {
                        textPoint2d = textPoint2d + vector * TextSize;
                    }
                }

                // The label sits at the contour's elevation.
                var textPoint3d = new Point3d(textPoint2d.X, textPoint2d.Y, pl.Height);

                // The text uses NumberOfDecimals, e.g. "15.000" for 15 with 3, which is the same
                // string whose length sized the gap.
                drawText(DoubleHelper.ToStringInvariant(pl.Height, $"F{NumberOfDecimals}"), textPoint3d, vector, pl.Layer, pl.ColorOfPl);
            }
        }

        /// <summary>
        /// Returns the start index of the segment nearest clickPoint among segments closer than
        /// 1.000001. Segment i runs from vertex i to i + 1, and on a closed polyline the modulo
        /// lets the last segment wrap back to vertex 0.
        /// </summary>
        private int GetIndexForClickedPoint(List<Point3d> polylineList, Point2d clickPoint, bool isClosed)
        {
            var minimalMatchDistance = 1.000001;
            var indexCount = polylineList.Count;
            if (!isClosed)
            {
                indexCount--;
            }
            (double Distance, int Index, bool IsClose) min = (10, 0, false);
            for (int i = 0; i < indexCount; i++)
            {
                var distance = Helper.DistanceFromPointToLineSegment(Helper.ToPoint2d_Em(polylineList[i]), Helper.ToPoint2d_Em(polylineList[(i + 1) % polylineList.Count]), clickPoint);
                if (distance < minimalMatchDistance)
                {
                    if (distance < min.Distance)
                    {
                        min = (distance, i, true);
                    }
                }
            }
            if (min.IsClose)
            {
                return min.Index;
            }

            throw new Exception("Did not find selected isoline!");
        }

        /// <summary>
        /// returns a boolean if isoline was successfuly marked
        /// </summary>
        /// <param name="lineInfo"></param>
        /// <returns></returns>
        public bool MarkIsoline(LineInfo lineInfo)
        {
            // Splits every drawn contour that the line crosses, at the first crossing segment of
            // each, and labels each gap; the result tells whether any contour was crossed.
            bool isSussess = false;
            //first remove all the polylines that lineInfo intersects
            var toRemoveHandles = new List<long>();

            var plList = new List<(string Layer, Color ColorOfPl, double Height, List<Point3d> SplitList1, List<Point3d> SplitList2)>() { ("", Color.FromRgb(204, 153, 0), 1.5, new List<Point3d>(), new List<Point3d>()) };

            plList.Clear();

            using (var transaction = Helper.database.TransactionManager.StartTransaction())
            {
                // This list is enumerated here, so erasing and removing handles waits until after
                // the loop.
                foreach (long handle in _isolinesHandlesList)
                {
                    var objectId = Helper.database.GetObjectId(false, new Handle(handle), 0);
                    var polyline = transaction.GetObject(objectId, OpenMode.ForWrite) as Polyline;

                    var polylineList = PolylineReader.ReadAnyPolyline(objectId, out bool isPolylienClosed);

                    // Polylines that read as null or empty are skipped.
                    if (polylineList == null || polylineList.Count == 0)
                    {
                        continue;
                    }

                    var intersectionPoint = GetIntersectionPointWithIsoline(lineInfo, polylineList, out int indexForIntersectionPoint, isPolylienClosed);
                    //polyline was intersected
                    if (intersectionPoint != null)
                    {
                        isSussess = true;
                        // The null check above guarantees a value for this cast.
                        var intersectionPoint2d = (Point2d)intersectionPoint;
                        var splitList1 = new List<Point3d>();
                        var splitList2 = new List<Point3d>();

                        if (!isPolylienClosed)
                        {
                            SplitIsoline(polylineList, splitList1, splitList2, intersectionPoint2d, indexForIntersectionPoint);
                        }
                        else
                        {
                            SplitClosedIsoline(polylineList, splitList1, splitList2, intersectionPoint2d, indexForIntersectionPoint);
                        }

                        plList.Add((polyline.Layer, polyline.Layer == "123_DGM_Isolinien_I" ? Color1 : Color2, polylineList.First().Z, splitList1, splitList2));

                        toRemoveHandles.Add(handle);
                    }
                }
            }
            foreach (long toRemoveHandle in toRemoveHandles)
            {
                Helper.EraseObject(toRemoveHandle);
                _isolinesHandlesList.Remove(toRemoveHandle);
            }

            foreach (var pl in plList)
            {
                if (pl.SplitList1.Count > 1)
                {
                    _isolinesHandlesList.Add(Helper.DrawPolylineWithElevation(pl.SplitList1, pl.Layer, pl.ColorOfPl, pl.Height));
                }
                if (pl.SplitList2.Count > 1)
                {
                    _isolinesHandlesList.Add(Helper.DrawPolylineWithElevation(pl.SplitList2, pl.Layer, pl.ColorOfPl, pl.Height));
                }

                Vector2d vector = new Vector2d();
                Point2d textPoint2d;
                var angle1 = (Helper.ToPoint2d_Em(pl.SplitList1.Last()) - Helper.ToPoint2d_Em(pl.SplitList2.First())).Angle;
                if (angle1 > Helper.DegreeToRad(90) && angle1 < Helper.DegreeToRad(270))
                {
                    vector = Helper.ToPoint2d_Em(pl.SplitList2.First()) - Helper.ToPoint2d_Em(pl.SplitList1.Last());
                    vector = vector.GetNormal();
                    textPoint2d = Helper.ToPoint2d_Em(pl.SplitList1.Last()) +
                    vector.GetPerpendicularVector().Negate() * 0.5 * TextSize;
                    if (TextSize >= 1)
                    {
                        textPoint2d = textPoint2d + vector;
                    }
                    else
                    {
                        textPoint2d = textPoint2d + vector * TextSize;
                    }
                }
                else
                {
                    vector = Helper.ToPoint2d_Em(pl.SplitList1.Last()) - Helper.ToPoint2d_Em(pl.SplitList2.First());
                    vector = vector.GetNormal();
                    textPoint2d = Helper.ToPoint2d_Em(pl.SplitList2.First()) +
                    vector.GetPerpendicularVector().Negate() * 0.5 * TextSize;
                    if (TextSize >= 1)
                    {
                        textPoint2d = textPoint2d + vector;
                    }
                    else
                    {
                        textPoint2d = textPoint2d + vector * TextSize;
                    }
                }

                var textPoint3d = new Point3d(textPoint2d.X, textPoint2d.Y, pl.Height);

                drawText(DoubleHelper.ToStringInvariant(pl.Height, $"F{NumberOfDecimals}"), textPoint3d, vector, pl.Layer, pl.ColorOfPl);
            }

            return isSussess;
        }

        /// <summary>
        /// Adds a text entity to model space in its own committed transaction, rotated to the angle
        /// of direVector2D and put on layerName after Helper.CreateAndAssignALayer is called for
        /// it; returns the new entity's handle.
        /// </summary>
        private long drawText(string text, Point3d textPoint, Vector2d direVector2D, string layerName, Color color)
        {
            var db = Helper.database;

            Point3d insertionPoint = textPoint;
            using (Transaction transaction = db.TransactionManager.StartTransaction())
            {
                BlockTable blockTableObject = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord blockTableRecorObject = (BlockTableRecord)transaction.GetObject(blockTableObject[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                DBText dbText = new DBText();
                dbText.Position = insertionPoint;
                dbText.Height = TextSize;
                dbText.TextString = text;
                dbText.Rotation = direVector2D.Angle;
                blockTableRecorObject.AppendEntity(dbText);
                transaction.AddNewlyCreatedDBObject(dbText, true);

                Helper.CreateAndAssignALayer(layerName, color);
                dbText.Layer = layerName;

                var result = dbText.ObjectId;

                transaction.Commit();
                return result.Handle.Value;
            }
        }

        /// <summary>
        /// to mark an isolines
        /// </summary>
        /// <param name="polylineList"></param>
        /// <param name="splitList1"></param>
        /// <param name="splitList2"></param>
        /// <param name="intersectionPoint"></param>
        /// <param name="index"></param>
        private void SplitIsoline(List<Point3d> polylineList, List<Point3d> splitList1, List<Point3d> splitList2, Point2d intersectionPoint, int index)
        {
            // Vertices up to and including index, the start of the cut segment, go to splitList1,
            // and the rest go to splitList2, so the intersection lies between splitList1's last
            // point and splitList2's first.
            for (int i = 0; i < polylineList.Count; i++)
            {
                if (i > index)
                {
                    splitList2.Add(polylineList[i]);
                }
                else
                {
                    splitList1.Add(polylineList[i]);
                }
            }

            var zValue = polylineList.First().Z;
            //scale which depends on Text Size (at bigger text size length grows because of the scale acceptance)
            var firstFactor = 1.0;
            if (TextSize > 1)
            {
                firstFactor = 1.0 + (TextSize - 1) / 40.0;
            }
            //scale which depends on Text Size (at smaller text size length reduces because of the scale acceptance)
            var secondFactor = 1.0;
            if (TextSize < 1)
            {
                secondFactor = TextSize;
            }
            // Half the gap: about 0.7 text heights per character plus 2 units, scaled by the two
            // factors. Example: "15.000" (6 characters) at TextSize 1 gives (6 * 0.7 + 2) / 2 =
            // 3.1, cut from each side of the intersection.
            var textLength = (DoubleHelper.ToStringInvariant(zValue, $"F{NumberOfDecimals}").Length * 0.7 * TextSize * firstFactor + 2 * secondFactor) / 2;

            double currLenght = 0;
            Point2d lastValidPoint = intersectionPoint;
            //The manipulation of the list was done for the function to work when there is 1 or 2 points in the list
            try
            {
                // Walks back from the intersection, dropping vertices while the distance covered
                // stays within textLength; once it is exceeded, a new end point is placed
                // textLength along the path from the intersection. Example: intersection (5,0) on
                // segment (0,0)-(10,0) with 3.1 gives 5 > 3.1, so (0,0) + (1,0) * 1.9 = (1.9,0) is
                // appended.
                while (true)
                {
                    currLenght += Helper.ToPoint2d_Em(splitList1.Last()).GetDistanceTo(lastValidPoint);
                    if (currLenght > textLength)
                    {
                        var vector = lastValidPoint - Helper.ToPoint2d_Em(splitList1.Last());
                        vector = vector.GetNormal();
                        var point = Helper.ToPoint2d_Em(splitList1.Last()) + vector * (currLenght - textLength);
                        splitList1.Add(new Point3d(point.X, point.Y, zValue));
                        break;
                    }
                    else
                    {
                        lastValidPoint = Helper.ToPoint2d_Em(splitList1.Last());
                        splitList1.RemoveAt(splitList1.Count - 1);
                    }
                }
            }
            catch (Exception)
            {
                // If every vertex on this side was dropped, Last() throws on the empty list; the
                // first polyline vertex is put back so the label code still has an end point.
                if (splitList1.Count == 0)
                {
                    splitList1.Add(polylineList.First());
                }
            }

            currLenght = 0;
            lastValidPoint = intersectionPoint;
            try
            {
                // The same trimming runs forward from the intersection, inserting the new point at
                // the front of splitList2.
                while (true)
                {
                    currLenght += Helper.ToPoint2d_Em(splitList2.First()).GetDistanceTo(lastValidPoint);
                    if (currLenght > textLength)
                    {
                        var vector = lastValidPoint - Helper.ToPoint2d_Em(splitList2.First());
                        vector = vector.GetNormal();
                        var point = Helper.ToPoint2d_Em(splitList2.First()) + vector * (currLenght - textLength);
                        splitList2.Insert(0, new Point3d(point.X, point.Y, zValue));
                        break;
                    }
                    else
                    {
                        lastValidPoint = Helper.ToPoint2d_Em(splitList2.First());
                        splitList2.RemoveAt(0);
                    }
                }
            }
            catch (Exception)
            {
                if (splitList2.Count == 0)
                {
                    // Likewise restores the last vertex when the forward side ran out.
                    splitList2.Add(polylineList.Last());
                }
            }
        }

        private void SplitClosedIsoline(List<Point3d> polylineList, List<Point3d> splitList1, List<Point3d> splitList2, Point2d intersectionPoint, int index)
        {
            // Rotates the ring so it starts just after the cut segment and ends at its start
            // vertex, putting the intersection between the last and first points. Example: 5
            // vertices with index 1 give [2, 3, 4, 0, 1]; with index 4, the closing segment, the
            // first range is empty and the order stays [0, 1, 2, 3, 4].
            splitList1.AddRange(polylineList.GetRange(index + 1, polylineList.Count - index - 1));
            splitList1.AddRange(polylineList.GetRange(0, index + 1));

            var zValue = polylineList.First().Z;
            //scale which depends on Text Size (at bigger text size length grows because of the scale acceptance)
            var firstFactor = 1.0;
            if (TextSize > 1)
            {
                firstFactor = 1.0 + (TextSize - 1) / 40.0;
            }
            //scale which depends on Text Size (at smaller text size length reduces because of the scale acceptance)
            var secondFactor = 1.0;
            if (TextSize < 1)
            {
                secondFactor = TextSize;
            }

            var textLength = (DoubleHelper.ToStringInvariant(zValue, $"F{NumberOfDecimals}").Length * 0.7 * TextSize * firstFactor + 2 * secondFactor) / 2;

            double currLenght = 0;
            Point2d lastValidPoint = intersectionPoint;
            //The manipulation of the list was done for the function to work when there is 1 or 2 points in the list
            try
            {
                // Trims backward from the intersection at the list's end, as SplitIsoline does.
                while (true)
                {
                    currLenght += Helper.ToPoint2d_Em(splitList1.Last()).GetDistanceTo(lastValidPoint);
                    if (currLenght > textLength)
                    {
                        var vector = lastValidPoint - Helper.ToPoint2d_Em(splitList1.Last());
                        vector = vector.GetNormal();
                        var point = Helper.ToPoint2d_Em(splitList1.Last()) + vector * (currLenght - textLength);
                        splitList1.Add(new Point3d(point.X, point.Y, zValue));
                        break;
                    }
                    else
                    {
                        lastValidPoint = Helper.ToPoint2d_Em(splitList1.Last());
                        splitList1.RemoveAt(splitList1.Count - 1);
                    }
                }
            }
            catch (Exception)
            {
                // If the ring is shorter than the gap, one vertex is kept in each list for the
                // label, and no piece is drawn.
                if (splitList1.Count == 0)
                {
                    splitList1.Add(polylineList.First());
                    splitList2.Add(polylineList.Last());
                    return;
                }
            }

            currLenght = 0;
            lastValidPoint = intersectionPoint;
            try
            {
                // Then trims forward from the intersection at the list's front, still within
                // splitList1.
                while (true)
                {
                    currLenght += Helper.ToPoint2d_Em(splitList1.First()).GetDistanceTo(lastValidPoint);
                    if (currLenght > textLength)
                    {
                        var vector = lastValidPoint - Helper.ToPoint2d_Em(splitList1.First());
                        vector = vector.GetNormal();
                        var point = Helper.ToPoint2d_Em(splitList1.First()) + vector * (currLenght - textLength);
                        splitList1.Insert(0, new Point3d(point.X, point.Y, zValue));
                        break;
                    }
                    else
                    {
                        lastValidPoint = Helper.ToPoint2d_Em(splitList1.First());
                        splitList1.RemoveAt(0);
                    }
                }
            }
            catch (Exception)
            {
                if (splitList1.Count == 0)
                {
                    splitList1.Add(polylineList.First());
                    splitList2.Add(polylineList.Last());
                    return;
                }
            }
            // splitList2 gets only the far gap end as a single point, so it is never drawn, but
            // the label code can use splitList1's last and splitList2's first point just as it
            // does for open lines.
            splitList2.Add(splitList1.First());
        }

        /// <summary>
        /// isClosed is for if polyline is closed and returns an intersection point of the line and the polyline, otherwise null
        /// </summary>
        /// <param name="lineInfo"></param>
        /// <param name="polylinePoints"></param>
        /// <param name="index"></param>
        /// <param name="isClosed"></param>
        /// <returns></returns>
        private Point2d? GetIntersectionPointWithIsoline(LineInfo lineInfo, List<Point3d> polylinePoints, out int index, bool isClosed)
        {
            // Returns the first segment in vertex order that the line crosses, with its start
            // index; later crossings of the same polyline are not used. Closed polylines also test
            // the wrapping segment.
            var indexCount = polylinePoints.Count;
            if (!isClosed)
            {
                indexCount--;
            }

            for (int i = 0; i < indexCount; i++)
            {
                // Helper.DoLineSegmentsIntersect filters segments before
                // LineSegment2d.IntersectWith computes the crossing point.
                if (!Helper.DoLineSegmentsIntersect(lineInfo.StartPoint.X, lineInfo.StartPoint.Y, lineInfo.EndPoint.X, lineInfo.EndPoint.Y, polylinePoints[i].X, polylinePoints[i].Y, polylinePoints[(i + 1) % polylinePoints.Count].X, polylinePoints[(i + 1) % polylinePoints.Count].Y))
                {
                    continue;
                }
                var polylineLineSeg = new LineSegment2d(Helper.ToPoint2d_Em(polylinePoints[i]), Helper.ToPoint2d_Em(polylinePoints[(i + 1) % polylinePoints.Count]));
                var intersectionPoints = polylineLineSeg.IntersectWith(new LineSegment2d(lineInfo.StartPoint2D, lineInfo.EndPoint2D));
                if (intersectionPoints != null && intersectionPoints.Length != 0)
                {
                    index = i;
                    return intersectionPoints[0];
                }
            }

            // index is 0 on a miss, so callers must check for the null result.
            index = 0;
            return null;
        }

        public override void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle)
        {
        }

        #region Memento

        public bool HasMemento(MementoDtmObject memento)
        {
            // True once a handle list has been stored in the memento.
            return memento.IsolinesHandleList != null;
        }

        public override void GetMemento(MementoDtmObject memento)
        {
            // Saves the handle list into the memento.
            memento.IsolinesHandleList = _isolinesHandlesList;
        }

        public override void SetMemento(MementoDtmObject memento)
        {
            // Replaces the handle list with the memento's list, so later marking works on the
            // polylines recorded there.
            _isolinesHandlesList = memento.IsolinesHandleList;
        }

        #endregion
    }
}
