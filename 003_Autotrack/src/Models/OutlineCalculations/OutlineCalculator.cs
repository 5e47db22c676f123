/*
 * Computes the swept outline of a vehicle and any trailers, one point list per side, by merging
 * each new footprint with the outline built so far. Calculate goes through innerCalculate, which
 * first calls GetCurrentLayoutPoints to join every vehicle's position points into one closed ring
 * and split it into a left and a right list. It then runs calculateOutline for both sides on two
 * tasks. Each side keeps its state in its own SingleSideData between calls: settled
 * ProcessedPoints and open LastTestPoints. The three events fire only when diagnostics are on, and
 * the DEBUG define keeps the Debug.WriteLine call compiled in.
 */
#define DEBUG

using Autotrack.debugging;
using Autotrack.Exceptions;
using Autotrack.Helpers;
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.Vehicles;
using Autotrack.Models.VehicleModels;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Point2d = Teigha.Geometry.Point2d;
using Point3d = Teigha.Geometry.Point3d;
using Exception = System.Exception;

namespace Autotrack.Models.OutlineCalculations
{
    public class OutlineCalculator
    {
        /// <summary>
        /// Point-count limit used twice in innerCalculate: a footprint side above it stops the
        /// calculation before merging, and a merged side above it is reset to the fresh footprint.
        /// </summary>
        private const int BIG_POINT_COUNT = 5000;

        private ComplexVehicle complexVehicle;
        /// <summary>
        /// Index i here pairs with leftSideData.Data[i] and rightSideData.Data[i] in
        /// GetCurrentLayoutPoints, so the order of this array fixes which position sources belong
        /// to which vehicle.
        /// </summary>
        private Vehicle[] vehicles;
        /// <summary>
        /// calculateOutline passes this vehicle to SetVehicleNormal for both sides, so the last
        /// vehicle in the chain is the one the behind-vehicle tests refer to.
        /// </summary>
        private Vehicle lastVehicle;
        /// <summary>
        /// Each side's data outlives a single Calculate call; only Restart resets it, and the left
        /// and right tasks each touch only their own side.
        /// </summary>
        private SingleSideData leftSideData;
        private SingleSideData rightSideData;
        private ThreadManager thread;

        /// <summary>
        /// A side's full outline is its ProcessedPoints followed by its LastTestPoints;
        /// GetAllPoints joins the two in that order.
        /// </summary>
        public IReadOnlyList<Point2d> ProcessedPointsLeft => leftSideData.ProcessedPoints;
        public IReadOnlyList<Point2d> ProcessedPointsRight => rightSideData.ProcessedPoints;
        public IReadOnlyList<Point2d> CurrentPointsLeft => leftSideData.LastTestPoints;
        public IReadOnlyList<Point2d> CurrentPointsRight => rightSideData.LastTestPoints;

        /// <summary>
        /// All three events are raised only when DebugEnabled is true: one per vehicle while the
        /// ring is built, one after the split, and one when the merge ends or stops early.
        /// </summary>
        public event Action<LayoutIterationEventArgs> LayoutPointsIteration;
        public event Action<LayoutCreatedEventArgs> LayoutPointsCalculated;
        public event Action<OutlineCalculatedEventArgs> CalculationFinished;

        private bool DebugEnabled { get; set; } = false;

        public OutlineCalculator(ComplexVehicle vehicle)
        {
            thread = myPlugin.DI.Get<ThreadManager>();
            complexVehicle = vehicle;
            // The enumeration order of the ComplexVehicle becomes the per-index order that
            // GetCurrentLayoutPoints walks.
            vehicles = vehicle.ToArray();
            lastVehicle = vehicles.Last();

            leftSideData = new SingleSideData(Side.Left, vehicle);
            rightSideData = new SingleSideData(Side.Right, vehicle);

            // Diagnostics are read once, at construction; changing the setting later has no effect
            // on this instance.
            if (myPlugin.DI.Get<GlobalSettings>().DIAGNOSE_ON)
            {
                DebugEnabled = true;
            }
        }

        /// <summary>
        /// Wraps one vehicle in a one-element array, so the per-index loop in
        /// GetCurrentLayoutPoints takes only its first-vehicle branch.
        /// </summary>
        [Obsolete()]
        public OutlineCalculator(Vehicle vehicle)
        {
            vehicles = Enumerable.Repeat(vehicle, 1).ToArray();
            lastVehicle = vehicles.Last();

            leftSideData = new SingleSideData(Side.Left, vehicle);
            rightSideData = new SingleSideData(Side.Right, vehicle);
        }

        /// <summary>
        /// Restart delegates to both sides. calculateOutline treats a side with an empty
        /// LastTestPoints as a first step and takes the footprint as it is.
        /// </summary>
        public void Restart()
        {
            leftSideData.Restart();
            rightSideData.Restart();
        }

        /// <summary>
        /// Returns a new list each time, so callers can change it without touching the side's
        /// state; any Side other than Left or Right throws NotSupportedException.
        /// </summary>
        public List<Point2d> GetAllPoints(Side side)
        {
            switch (side)
            {
                case Side.Left:
                    return ProcessedPointsLeft.Concat(CurrentPointsLeft).ToList();
                case Side.Right:
                    return ProcessedPointsRight.Concat(CurrentPointsRight).ToList();
                default:
                    throw new NotSupportedException();
            }
        }

        bool checkForDoubles(List<Point2d> pts)
        {
            return false;
        }
        /// <summary>
        /// Logs the message and the stack trace, then rethrows with throw; so the caller still sees
        /// the original exception and its stack.
        /// </summary>
        public void Calculate()
        {
            try
            {
                innerCalculate();
            }
            catch (Exception ex)
            {
                string message = $"Exception occured during Outline calculation!\n{ex.Message}\n{ex.StackTrace}\n";
                MyLog.MyTraceSource.Error(message);
                throw;
            }
        }
        // The WPF message boxes stay out of innerCalculate, so that it also compiles where
        // PresentationFramework is missing (Mono); there only the message itself fails.
        private static void showMessage(string message) => MessageBox.Show(message);
        private static void showWarning(string message, string caption) => MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);

        private void innerCalculate()
        {
            // Both lists come back null when the split point is not found in the merged ring; the
            // method then returns and leaves both sides' state unchanged.
            GetCurrentLayoutPoints(out var leftPoints, out var rightPoints);
            if (leftPoints == null || rightPoints == null)
            {
                Debug.WriteLine("Outline points are null");
                if (DebugEnabled) CalculationFinished?.Invoke(new OutlineCalculatedEventArgs());
                return;
            }

            // An oversized footprint is reported to the user and the log, and no merge runs for
            // this step.
            if (leftPoints.Count > BIG_POINT_COUNT || rightPoints.Count > BIG_POINT_COUNT)
            {
                string message = string.Format("Layout point count increased drastically L/R={0}/{1}\n" +
                                               "Outline at this position may not match vehicle movement",
                    leftPoints.Count, rightPoints.Count);
                showWarning(message, "Outline error");
                MyLog.MyTraceSource.Error(message);
                if (DebugEnabled) CalculationFinished?.Invoke(new OutlineCalculatedEventArgs());
                return;
            }

            // The two merges can run at the same time because each task works only on its own
            // SingleSideData and creates its own polylines.
            Action calcRight = () => calculateOutline(rightSideData, rightPoints);
            ThreadManager thread = myPlugin.DI.Get<ThreadManager>();
            var rightTask = Task.Factory.StartNew(() => calcRight());

            Action calcLeft = new Action(() => calculateOutline(leftSideData, leftPoints));
            Task leftTask = Task.Factory.StartNew(() => calcLeft());
            try
            {
                // WaitAll blocks until both sides finish; if either task throws, it raises an
                // AggregateException that holds the failures.
                Task.WaitAll(new[] { rightTask, leftTask });
                // A merged side above the limit is replaced by the raw footprint for that side, so
                // the next step starts from the current position instead of the grown list.
                if (leftSideData.LastTestPoints.Count > BIG_POINT_COUNT)
                {
                    string message = $"Outline (left) calculation problem.\r\n" +
                        $"Outline could be wrong at current position.";
                    showMessage(message);
                    message = $"Left outline current points are out of range {leftSideData.LastTestPoints.Count}!\r\n";
                    MyLog.MyTraceSource.Error(message);
                    leftSideData.LastTestPoints = leftPoints;
                }
                if (rightSideData.LastTestPoints.Count > BIG_POINT_COUNT)
                {
                    string message = $"Outline (right) calculation problem.\r\n" +
                        $"Outline could be wrong at current position.";
                    showMessage(message);
                    message = $"Right outline current points are out of range {rightSideData.LastTestPoints.Count}!\r\n";
                    MyLog.MyTraceSource.Error(message);
                    rightSideData.LastTestPoints = rightPoints;
                }
            }
            catch (AggregateException ae)
            {
                // The predicate returns false for every inner exception, so Handle throws them
                // again in a new AggregateException once the finally block has run.
                ae.Handle((e) => { return false; });
            }
            finally
            {
                // The finished event fires even when a task failed, carrying whatever
                // LastTestPoints each side holds at that point.
                if (DebugEnabled)
                {
                    var args = new OutlineCalculatedEventArgs()
                    {
                        LeftPoints = leftSideData.LastTestPoints,
                        RightPoints = rightSideData.LastTestPoints
                    };
                    CalculationFinished?.Invoke(args);
                }
            }
        }

        /// <summary>
        /// Builds the combined footprint ring vehicle by vehicle. Each vehicle contributes its left
        /// positions in source order, then its right positions reversed, so the ring runs out along
        /// the left and back along the right. From the second vehicle on, its ring is merged with
        /// the ring built so far by walking their intersection points. splitPt tracks the first
        /// right-side point of the ring, and the final loop cuts the ring there.
        /// </summary>
        private void GetCurrentLayoutPoints(out List<Point2d> leftPoints, out List<Point2d> rightPoints)
        {
            List<Point2d> result = new List<Point2d>();
            leftPoints = rightPoints = null;
            Point2d splitPt = new Point2d();

            for (int i = 0; i < leftSideData.Data.Count; i++)
            {
                List<Point2d> combined = null;
                SingleVehicleData leftData = leftSideData.Data[i];
                Point2d[] leftPositions = GetPositions(leftData, vehicles[i]);
                Vehicle currentVehicle = vehicles[i];
                if (i == 0)
                {
                    result.AddRange(leftPositions);
                    var rightPositions = GetPositions(rightSideData.Data[i], vehicles[i]).ToList();

                    // Before the reversal, the last right position becomes the first right point
                    // in the ring, which marks where the left run ends.
                    splitPt = rightPositions[rightPositions.Count - 1];

                    rightPositions.Reverse();
                    result.AddRange(rightPositions.ToArray());

                    combined = new List<Point2d>(result);
                    if (i + 1 < leftSideData.Data.Count)
                    {
                        // When another vehicle follows and this one is attached behind, two points
                        // are pushed rearward from the last left point and the last right point
                        // along the reversed heading, so the ring covers the hitch. For example,
                        // with RearAttachDistance 1.5 and RearLength 0.5, the offset is 1.5 - 0.5
                        // + 0.02 = 1.02; with RearLength -0.3 it is 1.5 + 0.3 + 0.02 = 1.82.
                        if (currentVehicle.Dimensions.IsAttachBehindVehicle)
                        {
                            var dim = currentVehicle.Dimensions;
                            double rearDist = Math.Abs(dim.RearAttachDistance);
                            if (dim.RearLength < 0) rearDist += Math.Abs(dim.RearLength);
                            else rearDist -= dim.RearLength;

                            var dir = currentVehicle.Position.Direction;
                            dir = dir.Negate();
                            var vec = dir.GetUnitVector() * (rearDist + 0.02);
                            var opposite = rightPositions.First().Add(CADGraphicsConverter.ToCADVector(vec));
                            splitPt = opposite;
                            // Both inserts use the same index, so leftRear ends up before
                            // opposite. The ring then goes from the last left point to leftRear,
                            // then opposite, then the right side; opposite becomes the new split
                            // point.
                            combined.Insert(leftPositions.Length, opposite);
                            var leftRear = leftPositions.Last().Add(CADGraphicsConverter.ToCADVector(vec));
                            combined.Insert(leftPositions.Length, leftRear);
                        }
                    }
                    result = combined;
                }
                else
                {
                    Polyline currentPl = new Polyline();
                    Polyline previousPl = new Polyline();
                    try
                    {

                        // previousPl holds the ring merged from all earlier vehicles; currentPl
                        // will hold this vehicle's own closed ring.
                        previousPl.AddPoints(result.ToArray());
                        combined = new List<Point2d>();
                        combined.AddRange(leftPositions);

                        var rightPositions = GetPositions(rightSideData.Data[i], currentVehicle);
                        // Enumerable.Reverse returns a reversed copy, so rightPositions keeps its
                        // source order. Later uses of First and Last therefore still refer to the
                        // first and last right positions as given.
                        combined.AddRange(rightPositions.Reverse().ToArray());

                        //Move outline by FrontLength (if negative)
                        splitPt = rightPositions.Last();
                        // A negative FrontLength extends the front: one point is placed ahead of
                        // the first left position and one ahead of the first right position, at
                        // |FrontLength| + 0.02 along the heading. They are added at the ring's
                        // start and end.
                        if (currentVehicle.Dimensions.FrontLength < 0)
                        {
                            var dist = Math.Abs(currentVehicle.Dimensions.FrontLength);
                            var vec = currentVehicle.Position.Direction.GetUnitVector() * (dist + 0.02);
                            combined.Insert(0, combined.First().Add(CADGraphicsConverter.ToCADVector(vec)));
                            combined.Add(rightPositions.First().Add(CADGraphicsConverter.ToCADVector(vec)));
                        }
                        if (i + 1 < leftSideData.Data.Count)
                        {
                            if (currentVehicle.Dimensions.IsAttachBehindVehicle)
                            {
                                var dim = currentVehicle.Dimensions;
                                double rearDist = Math.Abs(dim.RearAttachDistance);
                                if (dim.RearLength < 0) rearDist += Math.Abs(dim.RearLength);
                                else rearDist -= dim.RearLength;

                                var dir = currentVehicle.Position.Direction;
                                dir = dir.Negate();
                                var vec = dir.GetUnitVector() * (rearDist + 0.02);
                                var opposite = rightPositions.Last().Add(CADGraphicsConverter.ToCADVector(vec));
                                splitPt = opposite;
                                combined.Insert(leftPositions.Length, opposite);
                                var leftRear = leftPositions.Last().Add(CADGraphicsConverter.ToCADVector(vec));
                                combined.Insert(leftPositions.Length, leftRear);
                            }
                        }

                        currentPl.AddPoints(combined);
                        currentPl.Closed = true;
                        // The trailer ring must cross the ring built so far; the crossing points
                        // are where the two outlines are stitched together.
                        var intersection = PolylineIntersection.IntersectWith(previousPl, currentPl, Intersect.OnBothOperands);
                        if (intersection.Count == 0)
                        {
                            if (currentVehicle.Dimensions.FrontLength < 0)
                            {
                                var dist = Math.Abs(currentVehicle.Dimensions.FrontLength) + 0.1;
                                var vecToPrev = leftPositions.ElementAt(1).GetVectorTo(leftPositions.ElementAt(0)).GetNormal();
                                var p1 = leftPositions.ElementAt(0).Add(vecToPrev * dist);
                                combined.Insert(0, p1);
                                var p2 = rightPositions.ElementAt(0).Add(vecToPrev * dist);
                                combined.Add(p2);
                            }
                        }
                        // Without any crossing there is no place to join the two rings, so the
                        // calculation stops with NotSupportedException.
                        if (intersection.Count == 0)
                            throw new NotSupportedException("Trailer must have intersection to front vehicle!");

                        {
                            Polyline[] plPair = new[] { previousPl, currentPl };
                            result = new List<Point2d>();

                            Point2d[] intersectionPoints = null;
                            // Sorting and trimming run through the UI thread, just as the polyline
                            // disposal does below; the result is taken out through
                            // intersectionPoints.
                            thread.RunOnUiThread(() =>
                            {
                                intersectionPoints = SortIntersectionPoints(previousPl, intersection);
                                intersectionPoints = removeExtraIntersectionPoints(currentPl, intersectionPoints);
                            });
                            // The walk alternates between polylines: even crossings follow
                            // previousPl and odd ones follow currentPl. Each step copies the
                            // active polyline's vertices from just after the previous crossing up
                            // to the current crossing, then adds the crossing point. The first
                            // step copies previousPl's vertices 0 to pIdx - 1.
                            for (int pi = 0; pi < intersectionPoints.Length; pi++)
                            {
                                Point2d p = intersectionPoints[pi];
                                int iter = pi % 2;
                                var pl = plPair[iter];
                                // The integer part of the parameter is the segment index, so
                                // (int)param + 1 is the first vertex after the crossing.
                                double param = pl.GetParameterAtPoint(p.To3d());
                                int pIdx = (int)param + 1;
                                int start = pIdx;
                                int end = 0;
                                if (pi > 0)
                                {
                                    //Continue from previous intersecion
                                    var prev = intersectionPoints[pi - 1];
                                    var previousParam = pl.GetParameterAtPoint(prev.To3d());
                                    int idx = (int)previousParam + 1;
                                    end = idx;
                                    end = end % pl.NumberOfVertices;
                                    // This counts how many vertices lie between the two crossings,
                                    // wrapping past the end of the closed ring when needed. With
                                    // 10 vertices, a previous parameter of 8.5 (idx 9) and a
                                    // current one of 1.2 (pIdx 2) give start = 10 + 2 - 9 = 3, so
                                    // vertices 9, 0 and 1 are copied. Without wrapping, 2.4 and
                                    // 6.7 give 7 - 3 = 4, copying vertices 3 to 6.
                                    if (param < previousParam)
                                    {
                                        start = pl.NumberOfVertices + pIdx - idx;
                                    }
                                    else start -= idx;
                                }
                                if (pi == 0 && pIdx == end) pIdx = (end + 1) % pl.NumberOfVertices;

                                for (int i2 = 0; i2 < start; i2++)
                                {
                                    result.Add(pl.GetPoint2dAt(end));
                                    end = (end + 1) % pl.NumberOfVertices;
                                }
                                // A crossing that lies within 0.0001 of the last added vertex is
                                // skipped, so no near-duplicate points are added.
                                if (result.Last().GetVectorTo(p).Length > 0.0001)
                                    result.Add(p);

                                checkForDoubles(result);
                            }
                            // After the last crossing, the polyline that would be next in the
                            // alternation supplies its remaining vertices up to its end without
                            // wrapping. With two crossings this is previousPl again.
                            int otherIdx = intersectionPoints.Length % 2;
                            var otherPl = plPair[otherIdx];
                            Point2d prev2 = intersectionPoints[intersectionPoints.Length - 1];
                            double param2 = otherPl.GetParameterAtPoint(prev2.To3d());
                            int idx2 = (int)param2;
                            int pIdx2 = idx2 + 1;
                            for (int k = pIdx2; k < otherPl.NumberOfVertices; k++)
                                result.Add(otherPl.GetPoint2dAt(k));
                        }
                    }
                    finally
                    {
                        // Both polylines are disposed on the UI thread even when the stitching
                        // throws.
                        ThreadManager thread = myPlugin.DI.Get<ThreadManager>();
                        thread.RunOnUiThread(() =>
                        {
                            currentPl.Dispose();
                            previousPl.Dispose();
                        });
                    }
                }

                // Diagnostic snapshot for this vehicle: its own ring, the merged ring and the
                // current split point.
                if (DebugEnabled)
                {
                    LayoutIterationEventArgs ea = new LayoutIterationEventArgs()
                    {
                        Iteration = i,
                        IsLast = i == leftSideData.Data.Count - 1,
                        CurrentPoints = combined.ToList(),
                        Points = result.ToList(),
                        SplitPoint = splitPt
                    };
                    LayoutPointsIteration?.Invoke(ea);
                }
            }

            //Find split point and split outline
            for (int i = 0; i < result.Count; i++)
            {
                Point2d currentPt = result[i];
                if (currentPt == splitPt)
                {
                    leftPoints = result.Take(i).ToList();
                    rightPoints = result.Skip(i).ToList();
                    break;
                }
            }
            // Reversing the left list makes it run back from the split point to the ring's start,
            // so both sides begin at the split point.
            leftPoints?.Reverse();

            if (DebugEnabled)
            {
                LayoutErrorEventArgs layoutError = null;
                // A missing left list is reported as a layout error that carries the merged ring
                // and the split point, so the failed split can be inspected.
                if (leftPoints == null)
                {
                    layoutError = new LayoutErrorEventArgs()
                    {
                        Points = result.ToList(),
                        SplitPoint = splitPt
                    };
                }
                LayoutCreatedEventArgs ea = new LayoutCreatedEventArgs()
                {
                    LeftPoints = leftPoints?.ToList(),
                    RightPoints = rightPoints?.ToList(),
                    Error = layoutError
                };

                LayoutPointsCalculated?.Invoke(ea);
            }
        }

        /// <summary>
        /// Merges one side's new footprint (pl1) with that side's open outline (pl2). The merged
        /// points become the new LastTestPoints, and points found behind the vehicle move to
        /// ProcessedPoints. On the first step, when no open points exist, the footprint is taken as
        /// it is.
        /// </summary>
        private void calculateOutline(SingleSideData data, List<Point2d> pts)
        {
            data.SetVehicleNormal(lastVehicle);

            if (data.LastTestPoints.Count == 0)
            {
                data.LastTestPoints = pts;
            }
            else
            {
                using (Polyline pl1 = new Polyline())
                using (Polyline pl2 = new Polyline())
                {
                    pl1.AddPoints(pts);
                    pl2.AddPoints(data.LastTestPoints);

                    Point3dCollection intersections = PolylineIntersection.IntersectWith(pl1, pl2, Intersect.OnBothOperands);
                    int pl2v = pl2.NumberOfVertices;
                    Point2d firstPt = pl2.GetPoint2dAt(0);
                    Point2d secondPt = pl2.GetPoint2dAt(1);
                    int pl1v = pl1.NumberOfVertices;
                    Point2d firstPt1 = pl1.GetPoint2dAt(0);

                    var vecPl2Up = firstPt.GetVectorTo(secondPt);
                    var vecPl2Pl1 = firstPt.GetVectorTo(firstPt1);
                    var angleAtIntersect = CADGraphicsConverter.FromCADVector(vecPl2Up).GetAngleDeg(CADGraphicsConverter.FromCADVector(vecPl2Pl1));

                    var resultPts = new List<Point2d>();
                    // When the two polylines do not cross, all old open points are kept and the
                    // new footprint's last point is appended if it is farther than 0.0001. Points
                    // that have fallen behind, judged from the footprint's first point, are then
                    // settled.
                    if (intersections.Count == 0)
                    {
                        var vecPl1 = CADGraphicsConverter.FromCADVector(firstPt1.GetVectorTo(pl2.GetPoint2dAt(0)));
                        //Pl1 First point is outside of Pl2
                        for (int i = 0; i < pl2.NumberOfVertices; i++)
                            resultPts.Add(pl2.GetPoint2dAt(i));

                        checkForDoubles(resultPts);
                        var nextPoint = pl1.GetPoint2dAt(pl1.NumberOfVertices - 1);
                        if (resultPts.Last().GetVectorTo(nextPoint).Length > 0.0001)
                            resultPts.Add(pl1.GetPoint2dAt(pl1.NumberOfVertices - 1));
                        checkForDoubles(resultPts);

                        postProcessPointsBehind(resultPts, data, firstPt1);
                    }
                    else
                    {
                        bool firstPlIsMoreOut = false;
                        // This decides which polyline the walk starts on: the new footprint when
                        // its segment lies further out, otherwise the old open points.
                        firstPlIsMoreOut = data.IsSegmentPl1MoreOut(pl1, pl2, intersections);

                        // True for an even crossing count when pl1 starts the walk, or an odd
                        // count when pl2 does. When false, the footprint's last point is appended
                        // after the tail.
                        bool evenIntersectCount = ((intersections.Count % 2) == (firstPlIsMoreOut ? 0 : 1));

                        // When the footprint starts the walk, the old first point is kept as the
                        // head; it is moved to ProcessedPoints after the merge.
                        if (firstPlIsMoreOut) resultPts.Add(pl2.GetPoint2dAt(0));
                        checkForDoubles(resultPts);

                        Polyline[] polylines = null;
                        if (firstPlIsMoreOut) polylines = new[] { pl1, pl2 };
                        else polylines = new[] { pl2, pl1 };

                        // The walk alternates between polylines, starting with the outer one. Each
                        // crossing copies the active polyline's vertices from after the previous
                        // crossing's segment through the start of this crossing's segment, then
                        // the crossing itself. For example, a first parameter of 3.6 copies
                        // vertices 0 to 3; next, on the other polyline, parameters 1.2 and 5.5
                        // copy vertices 2 to 5.
                        for (int ic = 0; ic < intersections.Count; ic++)
                        {
                            Point3d p = intersections[ic];
                            int iter = ic % 2;
                            var pl = polylines[iter];
                            double param = pl.GetParameterAtPoint(p);
                            int vtx = (int)param;
                            int ipt = 0;
                            if (ic > 0)
                            {
                                //Start after previous intersection coordinate
                                var prev = intersections[ic - 1];
                                // Every crossing lies on both polylines, so the previous
                                // crossing's parameter can be measured on the polyline that is
                                // active now.
                                var paramPrev = pl.GetParameterAtPoint(prev);
                                ipt = (int)paramPrev + 1;
                            }
                            for (int j = ipt; j <= vtx; j++)
                            {
                                resultPts.Add(pl.GetPoint2dAt(j));
                            }
                            if (resultPts.Last().GetVectorTo(p.To2d()).Length > 0.0001) resultPts.Add(p.To2d());
                            checkForDoubles(resultPts);
                        }

                        {
                            // The polyline at index crossing-count mod 2 finishes the outline from
                            // the vertex after the last crossing to its end.
                            int idx = intersections.Count % 2;
                            var pl = polylines[idx];
                            var p = intersections[intersections.Count - 1];
                            double param = pl.GetParameterAtPoint(p);
                            int vtx = (int)param;
                            int ipt = vtx + 1;
                            for (int j = ipt; j < polylines[idx].NumberOfVertices; j++)
                            {
                                resultPts.Add(polylines[idx].GetPoint2dAt(j));
                            }

                            if (!evenIntersectCount) resultPts.Add(pl1.GetPoint2dAt(pl1.NumberOfVertices - 1));
                            checkForDoubles(resultPts);

                            if (firstPlIsMoreOut)
                            {
                                data.ProcessedPoints.Add(resultPts[0]);
                                resultPts.RemoveAt(0);
                            }
                            else
                            {
                                postProcessPointsBehind(resultPts, data, firstPt1);
                                int count = resultPts.Count - 1;
                                // This halving search looks for a point further along that is
                                // already behind the vehicle. Starting at Count - 1, the index is
                                // halved while it is above 3. With 40 points it tests indices 19,
                                // 9, 4 and 2. A hit at index 19 settles at least the first 20
                                // points and then keeps settling while the tests hold. Any
                                // exception ends the search.
                                while (count > 3)
                                {
                                    try
                                    {
                                        count /= 2;
                                        bool demarcationPtBehind = data.IsPointBehindVehicle(firstPt1, resultPts[count]);
                                        if (demarcationPtBehind)
                                        {
                                            postProcessPointsBehind(resultPts, data, firstPt1, count + 1);
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // A single remaining point cannot form an outline segment; the exception
                    // reaches innerCalculate through the task and WaitAll.
                    if (resultPts.Count == 1)
                    {
                        throw new OuterPathCalculationException("Next layout points count is 1. Must be 2 or more!");
                    }

                    data.LastTestPoints = resultPts;
                }
            }
        }

        /// <summary>
        /// Evaluates each of the side's position sources against the given vehicle, in source
        /// order.
        /// </summary>
        private Point2d[] GetPositions(SingleVehicleData data, Vehicle v)
        {
            return data.PositionSources.Select(y => y.GetPosition(v)).ToArray();
        }

        /// <summary>
        /// Orders the crossings by their parameter along pl, which is the order in which one meets
        /// them when following that polyline from its first vertex.
        /// </summary>
        private Point2d[] SortIntersectionPoints(Polyline pl, Point3dCollection points)
        {
            var pts = points.Cast<Point3d>().ToList();
            List<Tuple<double, Point2d>> indexedPoints = new List<Tuple<double, Point2d>>();
            foreach (var p in pts)
            {
                indexedPoints.Add(new Tuple<double, Point2d>(pl.GetParameterAtPoint(p), p.To2d()));
            }
            var sortedPoints = indexedPoints.OrderBy(x => x.Item1).Select(x => x.Item2).ToArray();

            return sortedPoints;
        }

        /// <summary>
        /// Moves leading points into ProcessedPoints while the point after the head is behind the
        /// vehicle as seen from referentPoint, and never leaves fewer than 2 points. The first
        /// minimumPoints passes move a point without testing. A NotSupportedException from the test
        /// ends the loop quietly; other exceptions propagate.
        /// </summary>
        private void postProcessPointsBehind(List<Point2d> points, SingleSideData data, Point2d referentPoint, int minimumPoints = 0)
        {
            int idx = 0;
            while (points.Count > 2)
            {
                try
                {
                    if (idx < minimumPoints || data.IsPointBehindVehicle(referentPoint, points[1]))
                    {
                        data.ProcessedPoints.Add(points[0]);
                        points.RemoveAt(0);
                    }
                    else return;
                }
                catch (NotSupportedException nsEx)
                {
                    return;
                }
                idx++;
            }
        }

        /// <summary>
        /// Keeps a pair of crossings as it is. For any other count, it drops the first and the last
        /// crossing when they sit on a vertex of the current ring, meaning their parameter is at or
        /// just above a whole number within 1e-6. For example, parameters 3.0, 4.5, 7.2 and 9.0
        /// leave only 4.5 and 7.2.
        /// </summary>
        private Point2d[] removeExtraIntersectionPoints(Polyline currentPolyline, Point2d[] intersections)
        {
            if (intersections.Length == 2) return intersections;
            double param = currentPolyline.GetParameterAtPoint(intersections[0].To3d());
            int start = 0;
            int end = intersections.Length;
            if (Math.Abs(param - (int)param) < 0.000001) start++;
            param = currentPolyline.GetParameterAtPoint(intersections[intersections.Length - 1].To3d());
            if (Math.Abs(param - (int)param) < 0.000001) end--;
            Point2d[] result = new Point2d[end - start];
            for (int re = 0; start < end; start++, re++)
            {
                result[re] = intersections[start];
            }

            return result;
        }
    }
}
