/*
 * Walks the first curve in fixed steps and, at each included station, casts a line perpendicular
 * to the curve to find a matching point on the second curve, then draws the connecting short line
 * on its own layer. GetPoints searches for one station: it keeps only crossings on the side where
 * the second curve lies, stops at the first re-crossing of the first curve, colors suspicious
 * jumps, and pulls back lines that are too long. Process carries the previous station and match
 * between iterations and passes each drawn line to the intersection and adjust services; unmatched
 * stations get a point and a cross mark.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CadPlugin.Common;
using SlopeMarker.Marking.PointProcessors;
using System.Collections;
using System.Drawing;
using SlopeMarker.Marking.Models;

namespace SlopeMarker.Marking.Services
{
    
    /// <summary>
    /// This is main end working point
    /// </summary>
    internal class MarkerServiceOLD
    {



        private static string Layer = $"1234_Lines";

        /// <summary>
        /// Shared by every intersection test in this class; each use clears it first, since
        /// IntersectWith appends to it.
        /// </summary>
        private static Point3dCollection helpPointsCollection = new Point3dCollection();



        /// <summary>
        /// With this flag false, the crossing check in GetPoints only recolors the result and keeps
        /// its intersection point.
        /// </summary>
        private static bool UseLastIPWhenIntersects = false;

        /// <summary>
        /// Fraction of the step added past the previous match when a result is pulled back.
        /// Example: step 2 and a previous match at distance 20 give 20.2.
        /// </summary>
        private static double UseLastIPWhenIntersectsScale = 0.1;


        private static bool LimitShortLineLength = true;

        /// <summary>
        /// A new line longer than this many times the previous line is pulled back. Example: a
        /// previous length of 3 and a new length of 7 exceed 6, so the new point is replaced.
        /// </summary>
        private static double LimitShortLineLengthScale = 2d;



        /// <summary>
        /// Outcome of one station search; SetMessage and AddIgnoredPoint return the same object, so
        /// an early return can set a message in one expression. A null FoundPoint means no match.
        /// </summary>
        class Result
        {
            public FoundPoint? FoundPoint { get; set; }
            public string? Message { get; set; }

            public Result AddIgnoredPoint(IEnumerable<IgnoredPoint> items)
            {
                IgnoredPoints.AddRange(items);
                return this;
            }

            public Result SetMessage(string? message)
            {
                Message = message;
                return this;
            }

            public List<IgnoredPoint> IgnoredPoints { get; set; } = new List<IgnoredPoint>();
        }
        class FoundPoint
        {
            public bool Draw { get; set; }
            public Point3d Intersection { get; set; }
            public double IntersectionDistance { get; set; }

            public Color? Color { get; set; }
            public string? TagString { get; set; }
        }

        /// <summary>
        /// Helper method for point search
        /// </summary>
        /// <param name="helpLine1"></param>
        /// <param name="helpLine2"></param>
        /// <param name="pl1"></param>
        /// <param name="pl2"></param>
        /// <param name="point"></param>
        /// <param name="step"></param>
        /// <param name="sideCheck"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        static Result GetPoints(Line helpLine1, Line helpLine2, Curve pl1, Curve pl2, SideCheckOLD sideCheck, Point3d point, double step, double distance, double lastDistanceOther, Point3d? lastPoint, Point3d? lastIp)
        {
            Result r = new Result();

            var ignoredPoints = r.IgnoredPoints;


            MyUtilities.Geometry.Vector2d myNormal;

            //just a safety
            double limitDistance = distance + 0.01d;

            double againstDistanceMax = pl1.GetDistanceAtParameter(pl1.EndParam);

            // Near the end of the curve there is no room for the 0.01 look-ahead, so the station
            // returns with only a message and no match.
            if (limitDistance > againstDistanceMax)
            {
                return r.SetMessage("Distance passed.");
            }

            // A point 0.01 further along gives the local direction of the first curve at this
            // station.
            Point3d nextPoint = pl1.GetPointAtDist(distance + 0.01d);


            myNormal = CADGraphicsConverter
                .FromCADVector(point.GetVectorTo(nextPoint).To2d().GetNormal());

            helpLine1.StartPoint = point;
            // Turning the station's direction by 90 degrees gives the perpendicular; with
            // ExtendThis the help line acts as an unbounded line through the station.
            helpLine1.EndPoint = point.Add(CADGraphicsConverter.ToCADVector(myNormal.Rotate(90).GetAs3d()));
            

            helpPointsCollection.Clear();

            helpLine1.IntersectWith(pl2, Intersect.ExtendThis, helpPointsCollection, (IntPtr)0, (IntPtr)0);


            // All crossings with the second curve, nearest first, so the loop below takes the
            // closest one on the valid side.
            List<Point3d> otherSidePoints = helpPointsCollection
                .Cast<Point3d>()
                .OrderBy(x => x.DistanceTo(point))
                .ToList();

            helpPointsCollection.Clear();

            helpLine1.IntersectWith(pl1, Intersect.ExtendThis, helpPointsCollection, (IntPtr)0, (IntPtr)0);


            // Crossings of the perpendicular with the first curve itself, on the same side as the
            // second curve and more than 0.01 away, so the station itself is dropped.
            List<Point3d> polyline1Points = helpPointsCollection
                .Cast<Point3d>()
                .Where(p =>
                {
                    Vector3d v2 = point.GetVectorTo(p);
                    bool isValid = sideCheck.IsOnValidSide(CADGraphicsConverter.ToCADVector(myNormal.GetAs3d()), v2);

                    return isValid;
                })
                .Where(x => x.DistanceTo(point) > 0.01d)
                .OrderBy(x => x.DistanceTo(point))
                .ToList();


            // The nearest such re-crossing sets how far away a match may lie; without one there is
            // no limit.
            double distanceTaken = polyline1Points.Any() ? polyline1Points.First().DistanceTo(point) : double.MaxValue;

            //second - use closest one
            Color? nextColor = null;
            foreach (Point3d p2 in otherSidePoints)
            {
                Vector3d v2 = point.GetVectorTo(p2);
                bool isValid = sideCheck.IsOnValidSide(CADGraphicsConverter.ToCADVector(myNormal).To3d(0d), v2);

                if (!isValid)
                {
                    ignoredPoints.Add(new IgnoredPoint
                    {
                        Point = p2,
                        Reason = "Side is invalid"
                    });
                    continue;
                }

                double distance2 = CADGraphicsConverter.FromCADPoint(p2).GetDistanceTo(point);
                // A candidate beyond the first curve's re-crossing ends the search with no match
                // and no message, and later candidates are not tried.
                if(distance2> distanceTaken)
                {
                    ignoredPoints.Add(new IgnoredPoint
                    {
                        Point = p2,
                        Reason = $"Limit distance of {distanceTaken:0.000} passed by distance {distance2:0.00}"
                    });

                    //No new points Found!
                    return r;
                }

                double dist = pl2.GetDistAtPoint(p2);

                // Color marks odd progress: going back before the previous match is light green,
                // going more than ten steps ahead is cyan. Example: step 1 and a previous distance
                // of 5 give light green for distance 3 and cyan for 16.
                if (dist < lastDistanceOther)
                {
                    nextColor = Color.LightGreen;
                }

                if (dist > step * 10 + lastDistanceOther)
                {
                    nextColor = Color.Cyan;
                }

                r.FoundPoint = new FoundPoint()
                {
                    Intersection = p2,
                    IntersectionDistance = dist,
                    Color = nextColor
                };
                break;
            }

            //third - limit too long lines
            if (LimitShortLineLength && lastIp.HasValue && r.FoundPoint != null)
            {
                helpPointsCollection.Clear();

                helpLine1.StartPoint = lastPoint.Value;
                helpLine1.EndPoint = lastIp.Value;

                helpLine2.StartPoint = point;
                helpLine2.EndPoint = r.FoundPoint.Intersection;

                if (helpLine2.Length > helpLine1.Length * LimitShortLineLengthScale)
                {
                    r.FoundPoint.Color = Color.MediumPurple;
                    // The match is pulled back to just past the previous match on the second
                    // curve.
                    double distanceToUse = pl2.GetDistAtPoint(lastIp.Value);

                    distanceToUse += step * UseLastIPWhenIntersectsScale;

                    // The pulled-back distance is capped at the length of the second curve, so the
                    // lookup stays on that curve.
                    double otherDistanceMax = pl2.GetDistanceAtParameter(pl2.EndParam);
                    if (distanceToUse > otherDistanceMax) distanceToUse = otherDistanceMax;


                    Point3d otherIP = pl2.GetPointAtDist(distanceToUse);

                    r.FoundPoint.Intersection = otherIP;
                }
            }

            //fourth - adjust if near others
            if (lastIp.HasValue && r.FoundPoint != null)
            {
                helpPointsCollection.Clear();

                helpLine1.StartPoint = lastPoint.Value;
                helpLine1.EndPoint = lastIp.Value;

                helpLine2.StartPoint = point;
                helpLine2.EndPoint = r.FoundPoint.Intersection;

                //check if intersects if last suggested cad points
                helpLine1.IntersectWith(helpLine2, Intersect.OnBothOperands, helpPointsCollection, (IntPtr)0, (IntPtr)0);

                // A crossing with the previous line marks the result purple; the point is moved
                // only when UseLastIPWhenIntersects is set.
                if (helpPointsCollection.Count > 0)
                {
                    r.FoundPoint.Color = Color.MediumPurple;

                    double distanceToUse = pl2.GetDistAtPoint(lastIp.Value);

                    distanceToUse += step * UseLastIPWhenIntersectsScale;

                    double otherDistanceMax = pl2.GetDistanceAtParameter(pl2.EndParam);
                    if (distanceToUse > otherDistanceMax) distanceToUse = otherDistanceMax;


                    Point3d otherIP = pl2.GetPointAtDist(distanceToUse);

                    if (UseLastIPWhenIntersects)
                    {
                        r.FoundPoint.Intersection = otherIP;
                    }
                }
            }

            //final
            if (r.FoundPoint != null)
            {
                return r;
            }
            // Reached only when no candidate lies on the valid side; the early returns above carry
            // their own message or none.
            return r.SetMessage("No intersection points found");
        }

        /// <summary>
        /// Builds the side test at the first spot where the two curves are apart: both curves are
        /// walked from their starts in 0.1 steps while their points lie within 0.01 of each other.
        /// </summary>
        private static SideCheckOLD GetSideAngleCheck(Curve pl1, Curve pl2)
        {
            double distance = 0d;
            Point3d point1;
            Point3d point2;

            while (true)
            {
                point1 = pl1.GetPointAtDist(distance);
                point2 = pl2.GetPointAtDist(distance);

                if (point1.GetDistanceTo(CADGraphicsConverter.FromCADPoint(point2)) < 0.01d)
                {
                    distance += 0.1d;
                }
                else
                {
                    break;
                }
            }

            // The first curve's direction and the vector to the second curve, flattened to the XY
            // plane, fix which side counts as valid.
            Vector3d direction = point1.GetVectorTo(pl1.GetPointAtDist(distance + 0.01d)).GetWithZ(0d);
            Vector3d toOther = point1.GetVectorTo(point2).GetWithZ(0d);

            SideCheckOLD sideCheck = new SideCheckOLD(direction, toOther);
            return sideCheck;
        }


        /// <summary>
        /// Tells which side of the first curve a vector points to, from the sign of the Z part of
        /// its cross product with the curve direction.
        /// </summary>
        private class SideCheckOLD
        {
            private Vector3d relativeZAxis;

            public SideCheckOLD(Vector3d polyline1Direction, Vector3d polyline1to2ReferencePoint)
            {
                // Get the z-axis sign of the polyline1 direction
                this.relativeZAxis = polyline1Direction.GetWithZ(0d).CrossProduct(polyline1to2ReferencePoint.GetWithZ(0d));

                // If both faces are facing to the same side - distances always will be positive 
                // If faces are facing opposite to each other - distances always will be negative
            }

            /// <summary>
            /// True only when both cross products have the same nonzero sign. Example: direction
            /// (1,0) with the other curve at (0,1) gives Z 1; a test vector (0,-2) gives Z -2 and
            /// fails, and a vector along the direction gives 0 and also fails.
            /// </summary>
            public bool IsOnValidSide(Vector3d polyline1Direction, Vector3d testVector)
            {
                
                // Get the z-axis sign of testVector
                Vector3d testZAxis = polyline1Direction.GetWithZ(0d).CrossProduct(testVector.GetWithZ(0d));

                // Compare signs
                if (relativeZAxis.Z > 0 && testZAxis.Z > 0|| relativeZAxis.Z <0 && testZAxis.Z < 0)
                {
                    return true;
                }
                else
                    return false;
            }

        }



        /// <summary>
        /// continues where 2 box points are sortoff
        /// </summary>
        /// <param name="step1"></param>
        /// <param name="comparer"></param>
        public static void Process(
            TransactionWrapper tw,
            Curve pl1,
            Curve pl2,
            double step1,
            HeightComparer comparer,
            MarkGroupManager markMgr)
        {
            // The layer must exist before drawn lines are assigned to it.
            CADLayerHelper.AddLayerIfDoesntExist(tw.Db, Layer);


            //Step 1 - prepare data
            double pl1Distance = pl1.GetDistanceAtParameter(pl1.EndParam);

            // Distance of the current station along the first curve; it grows by step1 on every
            // iteration, whether skipped, failed or drawn, together with the station index.
            double counterD1 = 0;

            Line helpLine1 = tw.CreateEntity<Line>();
            Line helpLine2 = tw.CreateEntity<Line>();
            // Distance along the second curve of the last match, which GetPoints uses to color
            // backward or far jumps; it starts at 0, the second curve's start.
            double lastDistanceOther = 0;
            MarkStartPoint(tw, pl1);
            MarkStartPoint(tw, pl2);

            //Step 2 - statisation for drawing
            LineManager lineManager = new LineManager();
            LineDrawer lineDrawer = new LineDrawer(lineManager, tw, 0.5);
           
            LineAdjustService adjustService = new LineAdjustService(lineManager, tw, pl1, pl2) { StepLimit = step1 * 0.1 };
            IntersectionFixService intersectionFixService = new IntersectionFixService(tw, pl1, pl2);

            int counter = 0;
            Point3d? lastPoint = null;
            Point3d? lastIp = null;
            // The valid side is fixed once, for the whole run, from the curves' starts.
            var sideCheck = GetSideAngleCheck(pl1, pl2);

            //Step 3 - Main loop
            while (counterD1 < pl1Distance)
            {
                // Stations excluded by the mark manager still advance distance and index, so
                // indexes stay tied to positions on the curve.
                if (!markMgr.IsShortLineIncluded(counter))
                {
                    counterD1 += step1;
                    counter++;
                    continue;
                }

                Point3d foundPoint1 = pl1.GetPointAtDist(counterD1);


                Result result;

                // Any exception during the search skips this station without a mark or a drawn
                // line.
                try
                {
                    result = GetPoints(
                        helpLine1, 
                        helpLine2, 
                        pl1, 
                        pl2, 
                        sideCheck, 
                        foundPoint1, 
                        step1, 
                        counterD1, 
                        lastDistanceOther,
                        lastPoint,
                        lastIp);
                }
                catch
                {
                    counterD1 += step1;
                    counter++;
                    continue;
                    
                }

                ShortLineDrawParams shortLine = new ShortLineDrawParams();
                shortLine.Index = counter;
                shortLine.Point = foundPoint1;

                if (result.FoundPoint == null)
                {
                    // An unmatched station gets a point, a cross mark on the first curve and an
                    // entry in the adjust service.
                    DBPoint point1 = tw.CreateEntity<DBPoint>();
                    point1.Position = foundPoint1;
                    MarkNonDrawnPoint(tw, pl1, foundPoint1);


                    shortLine.EndPoint = default;
                    shortLine.IgnoredPoints = result?.IgnoredPoints;

                    adjustService.AddNoEndPoint(foundPoint1, counter);
                }
                else
                {
                    lastDistanceOther = pl2.GetDistAtPoint(result.FoundPoint.Intersection);

                    //OK - got a line and draw it


                    Line line1 = tw.CreateEntity<Line>();
                    line1.StartPoint = foundPoint1;
                    line1.EndPoint = result.FoundPoint.Intersection;
                    line1.Layer = Layer;

                    LineWrapper wrapper = new LineWrapper(line1, counter);
                    intersectionFixService.Add(wrapper);

                    shortLine.EndPoint = result.FoundPoint.Intersection;

                    lastIp = result.FoundPoint.Intersection;


                    // Lines that the fix service reports as crossing go to the adjust service to
                    // be moved; the others are set as valid.
                    if (intersectionFixService.IsLastIntersected)
                    {
                        adjustService.AddLineForAdjusting(wrapper);
                        
                    }
                    else
                    {
                        //adjust previously added line - set valid
                        adjustService.SetValidLine(wrapper);
                    }
                }


                // Unmatched stations are labelled as such; matched ones get their tag, if any.
                string? text = result.FoundPoint == null ? "IP not found" : "";
                text += result.FoundPoint?.TagString;
                markMgr.ShortLineDrawAction(tw, shortLine, text);

                // The last point is updated only together with the last match, so the next length
                // and crossing checks pair a drawn line's start and end.
                if (result.FoundPoint != null) lastPoint = foundPoint1;
                counterD1 += step1;
                counter++;
            }

            // After the loop, the adjust service is disposed and both help lines are erased.
            lineDrawer.DrawShortLines();
            adjustService.Dispose();

            helpLine1.Erase();
            helpLine2.Erase();
        }



        /// <summary>
        /// Normal lines are usually just indication of every 1 m when no short lines
        /// For example rail or overbridge
        /// Also apply color
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="c"></param>
        /// <param name="curveLength"></param>
        /// <param name="distance"></param>
        /// <param name="leftWidth"></param>
        /// <param name="rightWidth"></param>
        /// <param name="color"></param>
        private static ObjectId CreateNormalLine(
            TransactionWrapper tw,
            Curve c,
            double curveLength,
            double distance,
            double leftWidth,
            double rightWidth,
            Color? color
            )
        {
            double deltaD = 0.01;

            double newDistance = distance + deltaD;

            if(newDistance> curveLength)
            {
                var cachedDistance = distance;
                distance = newDistance;
                newDistance = cachedDistance;
            }

            Point3d point1 = c.GetPointAtDist(distance);
            Point3d point2 = c.GetPointAtDist(newDistance);


            // The two samples give the local direction; turning it 90 degrees about Z gives the
            // direction across the curve.
            MyUtilities.Geometry.Vector3d vector = CADGraphicsConverter.FromCADVector(point1.GetVectorTo(point2));

            // Rotate the vector
            vector = vector.Rotate(MyUtilities.Geometry.Vector3d.ZAxis, 90);

            // Normalize the vector
            MyUtilities.Geometry.Vector3d unitVector = vector.GetUnitVector();


            Line mx = tw.CreateEntity<Line>();

            if (color.HasValue)
            {
                mx.Color = Teigha.Colors.Color.FromColor(color.Value);
            }

            // The line reaches leftWidth to one side and rightWidth to the other. Example: widths
            // of 0.5 and 0.5 give a 1-unit line centred on the curve point.
            mx.StartPoint = point1.Add(CADGraphicsConverter.ToCADVector(unitVector) * leftWidth);
            mx.EndPoint = point1.Add(-CADGraphicsConverter.ToCADVector(unitVector) * rightWidth);

            return mx.Id;
        }

        /// <summary>
        /// This methods marks red lane for later indication
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="c"></param>
        private static void MarkStartPoint(TransactionWrapper tw, Curve c)
        {
            // A 1-unit wide, light coral cross line at distance 0 marks where the curve starts.
            double width = 1;
            var color = System.Drawing.Color.LightCoral;
            double maxdistance = c.GetDistanceAtParameter(c.EndParam);


            ObjectId startPointId = CreateNormalLine(tw, c, maxdistance, 0, width / 2, width / 2, color);

        }
        private static void MarkNonDrawnPoint(TransactionWrapper tw, Curve c, Point3d curvePoint)
        {
            // Unmatched stations get a 0.6 wide cross line in the default color.
            double width = 0.6;
            double maxdistance = c.GetDistanceAtParameter(c.EndParam);



            // The mark is drawn at the distance of the given point along the curve.
            ObjectId no = CreateNormalLine(tw, c, maxdistance, c.GetDistAtPoint(curvePoint), width / 2, width / 2, null);
        }

    }
}
