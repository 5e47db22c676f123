/*
 * Keeps one process-wide registry of named intersection points and computes where each point's two
 * lines cross in a station. Each point is defined by two line names on a left or right side.
 * IntersectionPoints holds one name-keyed map per side plus a list in insertion order across both
 * sides, and add and delete keep the maps and the list in step. IntersectionPointSingle reduces
 * its two lines to point lists, turning a ground level or humus line into a one-sided polyline,
 * and hands both to FindIntersectionPoint. That method returns a true crossing or an extrapolated
 * fallback. Applying a point adds a point of that name and side to the station or refreshes the
 * station.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Format066Holder;
using Profiler.Construction;
using Profiler.Enums;
using System.Diagnostics;

namespace Profiler.IntersectionPoint
{
    public class IntersectionPoints
    {
        /// <summary>
        /// Created lazily by Instance and cleared by Dispose, so every caller shares the same maps
        /// until Dispose runs.
        /// </summary>
        private static IntersectionPoints singleton;
        /// <summary>
        /// Name-keyed entries for the LEFT side; the same name may also appear in
        /// intersectionPointsRight as a separate entry.
        /// </summary>
        Dictionary<string, IntersectionPointSingle> intersectionPointsLeft;
        /// <summary>
        /// Holds entries for every side other than LEFT, because AddIntersectionPoint puts any
        /// non-LEFT point here.
        /// </summary>
        Dictionary<string, IntersectionPointSingle> intersectionPointsRight;

        /// <summary>
        /// Holds the same objects as the two maps, in the order they were added across both sides.
        /// GetAllIntersectionPoints returns this list itself, so callers see later adds and
        /// deletes.
        /// </summary>
        List<IIntersectionPoint> intersectionPointsByAdded;


        public static IntersectionPoints Instance
        {
            get
            {
                if (singleton == null) singleton = new IntersectionPoints();
                return singleton;
            }
        }

        /// <summary>
        /// After Dispose, the next Instance access builds a new, empty registry; references
        /// obtained earlier still point at the old one.
        /// </summary>
        public static void Dispose()
        {
            singleton = null;
        }



        internal List<IIntersectionPoint> GetAllIntersectionPoints()
        {
            return intersectionPointsByAdded;
        }

        /// <summary>
        /// Returns null when the name is missing on that side, and for any side value other than
        /// LEFT or RIGHT.
        /// </summary>
        public IntersectionPointSingle GetIntersectionPoint(string name, DisplaySide side)
        {
            if (side == DisplaySide.LEFT && intersectionPointsLeft.ContainsKey(name))
                return intersectionPointsLeft[name];
            else if (side == DisplaySide.RIGHT && intersectionPointsRight.ContainsKey(name))
                return intersectionPointsRight[name];
            else
                return null;
        }

        /// <summary>
        /// Applies every entry with this name, left and right, to the station, adding or refreshing
        /// the station's point; every path returns null.
        /// </summary>
        public virtual PointData GetPointData(Station station, string pointName)
        {
            if (intersectionPointsLeft.ContainsKey(pointName))
                intersectionPointsLeft[pointName].ApplyIntersectionPoint(station);
            if (intersectionPointsRight.ContainsKey(pointName))
                intersectionPointsRight[pointName].ApplyIntersectionPoint(station);

            return null;
        }

        /// <summary>
        /// Any side other than LEFT is answered from the right map.
        /// </summary>
        public virtual bool DoesIntersectionPointExist(string name, DisplaySide side)
        {
            if (side == DisplaySide.LEFT)
                return intersectionPointsLeft.ContainsKey(name);
            else
                return intersectionPointsRight.ContainsKey(name);

        }

        /// <summary>
        /// Ignores side: when the name exists on the left, only the left entry is checked, even if
        /// a right entry with the same name exists.
        /// </summary>
        internal bool DoesIntersectionPointExistsInStation(string name, Station station)
        {
            if (intersectionPointsLeft.ContainsKey(name))
                return intersectionPointsLeft[name].DoesIntersectionPointExistInStation(station);
            else if (intersectionPointsRight.ContainsKey(name))
                return intersectionPointsRight[name].DoesIntersectionPointExistInStation(station);
            else
                return false;
        }

        private IntersectionPoints()
        {
            intersectionPointsLeft = new Dictionary<string, IntersectionPointSingle>();
            intersectionPointsRight = new Dictionary<string, IntersectionPointSingle>();

            intersectionPointsByAdded = new List<IIntersectionPoint>();

        }




        /// <summary>
        /// A name already present on the same side is ignored without error, so the first
        /// definition wins. Example: adding "P" LEFT twice keeps one left entry, and adding "P"
        /// RIGHT then creates a second, separate entry.
        /// </summary>
        public void AddIntersectionPoint(IntersectionPointData data)
        {
            if ((intersectionPointsLeft.ContainsKey(data.Name)
                && (data.Side == DisplaySide.LEFT))
                || (intersectionPointsRight.ContainsKey(data.Name)
                && data.Side == DisplaySide.RIGHT))
                return;
            IntersectionPointSingle isp = new IntersectionPointSingle(data.Name, data.Side, data.FirstLine, data.SecondLine);
            if (isp.side == DisplaySide.LEFT)
                intersectionPointsLeft.Add(isp.name, isp);
            else
                intersectionPointsRight.Add(isp.name, isp);

            intersectionPointsByAdded.Add(isp);

        }



        /// <summary>
        /// Looks up by name, preferring the entry on the given side, else left first; the edit
        /// window keeps the side fixed, so the map the point sits in is not changed.
        /// </summary>
        public void EditIntersectionPoint(IntersectionPointData data)
        {

            // Trace: with "P" on both sides and Side RIGHT, the right entry is edited; with "P"
            // only on the left, the left entry is edited whatever the side. Debug.Assert fires
            // only in debug builds, so a missing name does nothing in release.
            if (intersectionPointsLeft.ContainsKey(data.Name)
                && !(data.Side == DisplaySide.RIGHT && intersectionPointsRight.ContainsKey(data.Name)))
                intersectionPointsLeft[data.Name].EditIntersectionPoint(data.Name, data.Side, 
                    data.FirstLine, data.SecondLine);
            else if (intersectionPointsRight.ContainsKey(data.Name))
                intersectionPointsRight[data.Name].EditIntersectionPoint(data.Name, data.Side, 
                    data.FirstLine, data.SecondLine);
            else
                Debug.Assert(false, "edit non existing intersection point occured!");

        }

        /// <summary>
        /// The entry on the given side is deleted when a name exists on both sides.
        /// </summary>
        public void DeleteIntersectionPoint(string name, DisplaySide side)
        {
            // Removes the entry from the ordered list before removing it from the map, because the
            // list removal finds the object through the map.
            if (intersectionPointsLeft.ContainsKey(name)
                && !(side == DisplaySide.RIGHT && intersectionPointsRight.ContainsKey(name)))
            {
                intersectionPointsByAdded.Remove(intersectionPointsLeft[name]);
                intersectionPointsLeft.Remove(name);
            }
            else if (intersectionPointsRight.ContainsKey(name))
            {
                intersectionPointsByAdded.Remove(intersectionPointsRight[name]);
                intersectionPointsRight.Remove(name);
            }
            else
                Debug.Assert(false, "deleting non existing intersection point occured!");
        }

    }

    /// <summary>
    /// One intersection point; the read-only properties expose the public fields, which
    /// EditIntersectionPoint overwrites in place.
    /// </summary>
    public class IntersectionPointSingle : IIntersectionPoint
    {
        public string firstLine;
        public string secondLine;
        public string name;
        public DisplaySide side;

        /// <summary>
        /// True only for the three named main level lines; the comparison is exact and
        /// case-sensitive.
        /// </summary>
        public bool IsFirstLineMainLevelline
        {
            get
            {
                if (firstLine == "GroundLevel" ||
                    firstLine == "HumusLine" ||
                    firstLine == "CrownOfTheRoad")
                    return true;
                else
                    return false;
            }
        }
        public bool IsSecondLineMainLevelline
        {
            get
            {
                if (secondLine == "GroundLevel" ||
                    secondLine == "HumusLine" ||
                    secondLine == "CrownOfTheRoad")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// MyID is built here from the constructor's name and side; EditIntersectionPoint later
        /// changes name and side but leaves MyID as constructed.
        /// </summary>
        public IntersectionPointSingle(string name, DisplaySide side, string firstLine, string secondLine)
        {
            this.name = name;
            this.side = side;
            this.firstLine = firstLine;
            this.secondLine = secondLine;
            MyID = new ID(-1, 0, name, side);
        }


        /// <summary>
        /// Overwrites the fields in place; neither MyID nor the registry's maps are touched.
        /// </summary>
        internal void EditIntersectionPoint(string name, DisplaySide side, string firstLine, string secondLine)
        {
            this.name = name;
            this.side = side;
            this.firstLine = firstLine;
            this.secondLine = secondLine;
        }
        /// <summary>
        /// Adds a point with this entry's name and side, built from point "A", when the station has
        /// none; if one already exists, it only asks the station to refresh.
        /// </summary>
        public void ApplyIntersectionPoint(Station station)
        {
            Point2D intersectionPoint = CalculatePosition(station);
            PointData pointData = new PointData
            {
                Name = name,
                Side = side,
                FromPoint = "A",
                Parameter = new PointParameter(PointParameterType.DEGREE, 0, 1, 0, false),
                MyCondition = null
            };

            if (station.GetPointForEdit(pointData.Name, pointData.Side) == null)
                station.AddConstructionObject(pointData);
            else
                station.Refresh();
        }

        /// <summary>
        /// Applies to the stations in list order, one at a time.
        /// </summary>
        public void ApplyIntersectionPoint(List<Station> stations)
        {
            foreach (Station station in stations)
                ApplyIntersectionPoint(station);

        }

        public string Name
        {
            get
            {
                return name;
            }
        }
        public string FirstLine
        {
            get
            {
                return firstLine;
            }
        }

        public string SecondLine
        {
            get
            {
                return secondLine;
            }
        }

        public DisplaySide Side
        {
            get
            {
                return side;
            }
        }

        public ID MyID
        {
            get; private set;
        }

        /// <summary>
        /// Matches only on this entry's own side; the same line name on the other side returns
        /// false.
        /// </summary>
        public bool IsLineUsed(string name, DisplaySide side)
        {
            //if it is same side it could be as a first Line or second line
            if (side == this.side)

                if (firstLine == name || secondLine == name)
                    return true;

            return false;
        }

        /// <summary>
        /// GroundLevel and HumusLine count as present in every station without a lookup. Any other
        /// name, including CrownOfTheRoad, must be found as a line on this side. Both lines must
        /// pass before the point itself is looked up.
        /// </summary>
        internal bool DoesIntersectionPointExistInStation(Station station)
        {

            bool isLine;
            if (firstLine == "GroundLevel" ||
                firstLine == "HumusLine")
                isLine = true;
            else
                isLine = station.GetLineForEdit(firstLine, side) != null;
            if (!isLine) return false;

            if (secondLine == "GroundLevel" ||
                secondLine == "HumusLine")
                isLine = true;
            else
                isLine = station.GetLineForEdit(secondLine, side) != null;
            if (!isLine) return false;

            return (station.GetPointForEdit(name, side) != null);
        }

        /// <summary>
        /// Discards the flag that tells whether the result is a true crossing or a fallback.
        /// </summary>
        public Point2D CalculatePosition(Station station)
        {
            bool find;
            return CalculatePosition(station, out find);
        }
        /// <summary>
        /// Reduces both lines to point lists in station coordinates and lets FindIntersectionPoint
        /// pick the result; isAlternative is true when no true crossing was found.
        /// </summary>
        public Point2D CalculatePosition(Station station, out bool isAlternative)
        {
            List<Point2D> firstLinePoints = null;
            List<Point2D> secondLinePoints = null;

            // Working copies, so the swap below reorders the lines for this calculation only and
            // leaves firstLine and secondLine as stored.
            string firstLone = firstLine;
            string secondLone = secondLine;
            //checking if the second line is a humusline or groundline, because always should be on other side


            if (firstLone == "GroundLevel" ||
                firstLone == "HumusLine")
            {
                // The swap makes a GroundLevel or HumusLine end up second, where it is read as a
                // polyline; the first line is then looked up as a straight two-point line.
                string temp = firstLone;
                firstLone = secondLone;
                secondLone = temp;
            }

            // The first line becomes a two-point segment from the positions of its start and end
            // points on this side.
            ILineData ld = station.GetLineForEdit(firstLone, side);
            IPointData p1 = station.GetPointForEdit(ld.StartPoint, side);
            IPointData p2 = station.GetPointForEdit(ld.EndPoint, side);

            Point2D p1_pointDrawing = new Point2D(p1.Position);
            Point2D p2_pointDrawing = new Point2D(p2.Position);

            firstLinePoints = new List<Point2D>() { p1_pointDrawing, p2_pointDrawing };


            //if it is groundlevel or humusline it will use station functions that returns that main levellines
            //it also checks if it is left or right sidem and it shortens the points lists to the only left or right side
            if (secondLone == "GroundLevel" ||
                secondLone == "HumusLine")
            {
                List<Point2D> points = null;
                if (secondLone == "GroundLevel")
                    points = new List<Point2D>(station.GetGroundlevelPoints());
                else if (secondLone == "HumusLine")
                    points = new List<Point2D>(station.GetHumuslinePoints());

                if (side == DisplaySide.LEFT)
                {
                    // Counts leading points up to the first with X > 0, keeping at least two.
                    // Example with X = -6, -3, 0, 4, 8: the count stops at 3, and because
                    // points[3].X is 4 rather than zero, one more point is kept, leaving -6, -3,
                    // 0, 4.
                    int remove = 0;
                    foreach (Point2D levelPoint in points)
                    {
                        if (levelPoint.X > 0)
                        {
                            break;
                        }
                        remove++;
                    }

                    if (remove < 2)
                        remove = 2;

                    int count = points.Count;

                    if (remove + 1 < count)
                        if (!points[remove].X.IsZero())
                            remove++;

                    // Keeps the first remove points and drops the rest.
                    points.RemoveRange(remove, points.Count - remove);


                    // X is negated, so the kept left part is mirrored; the example becomes 6, 3,
                    // 0, -4.
                    secondLinePoints = new List<Point2D>(points.Count);
                    foreach (Point2D p2d in points)
                    {
                        secondLinePoints.Add(new Point2D(-p2d.X, p2d.Y));
                    }
                }
                else if (side == DisplaySide.RIGHT)
                {
                    // Counts leading points with X < 0, and keeps the last two if fewer would
                    // remain. With X = -6, -3, 0, 4, 8 the count is 2; because points[1].X is -3
                    // rather than zero, one fewer point is dropped, leaving -3, 0, 4, 8.
                    int remove = 0;
                    foreach (Point2D levelPoint in points)
                    {
                        if (levelPoint.X >= 0)
                        {
                            break;
                        }
                        remove++;
                    }

                    if (points.Count - remove <= 1)
                        remove = points.Count - 2;

                    if (remove > 0)
                        if (!points[remove - 1].X.IsZero())
                            remove--;

                    points.RemoveRange(0, remove);
                    secondLinePoints = new List<Point2D>(points.Count);
                    foreach (Point2D p2d in points)
                    {
                        secondLinePoints.Add(new Point2D(p2d));
                    }

                }
                else
                {
                    // Sides other than LEFT and RIGHT are rejected here only when the second line
                    // is a main level line.
                    throw new NotSupportedException();
                }
            }
            else//if it is a levelline, and not main levelline
            {
                //it finds points from levelline
                ld = station.GetLineForEdit(secondLone, side);
                // A second line that is not a main level line is handled like the first: a
                // two-point segment from its end points.
                p1 = station.GetPointForEdit(ld.StartPoint, side);
                p2 = station.GetPointForEdit(ld.EndPoint, side);

                Point2D p1_cordinateMetric = new Point2D(p1.Position);
                Point2D p2_cordinateMetric = new Point2D(p2.Position);

                secondLinePoints = new List<Point2D>() { p1_cordinateMetric, p2_cordinateMetric };


            }

            Point2D point = FindIntersectionPoint(firstLinePoints, secondLinePoints, out isAlternative);

            // Only X is clamped to 0; Y stays as computed.
            if (point.X < 0)
                point.X = 0;
            return point;
        }

        /// <summary>
        /// Expects l with two points and a polyline with at least two. Both lists are reordered in
        /// place by X before the crossing is searched.
        /// </summary>
        public static Point2D FindIntersectionPoint(List<Point2D> l, List<Point2D> polyline, out bool isAlternative)
        {
            Point2D firstPointOfPolyline;
            int firstLinePoint = 0;
            // Picks the end of l that is off the vertical axis (|X| > 0.0001, else the second
            // point). Its X sign, read before sorting, chooses the polyline's first or last point
            // as the last-resort result.
            if (Math.Abs(l[0].X) > 0.0001)
                firstLinePoint = 0;
            else
                firstLinePoint = 1;

            // The polyline is still in the caller's order here, since it is sorted only below.
            firstPointOfPolyline = l[firstLinePoint].X < 0 ? polyline[0] : polyline[polyline.Count - 1];
            Point2D temp = null;

            //sort line, from left to right

            if (l[0].X > l[1].X)
            {
                // The swap puts the smaller X in l[0]; the caller's list is changed.
                temp = l[0];
                l[0] = l[1];
                l[1] = temp;
            }

            //sort polyline, from left to right

            polyline.Sort(delegate (Point2D p1, Point2D p2)
            {
                // Sorts in place by ascending X; List.Sort is unstable, so points with equal X
                // keep no guaranteed order.
                if (p1.X < p2.X)
                    return -1;
                else if (p1.X == p2.X)
                    return 0;
                else
                    return 1;
            });
            temp = null;
            //line equation






            double stdsoddiv = l[1].X - l[0].X;
            // A vertical line would divide by zero, so a zero run becomes 0.0001, giving a very
            // steep but finite slope.
            stdsoddiv = !stdsoddiv.IsZero() ? stdsoddiv : 0.0001;
            double k                       //slope
                = (l[1].Y - l[0].Y) / stdsoddiv;
            double n                       //height
                = (-k) * l[0].X + l[0].Y;



            Point2D location = null;
            double X1, X2, Y1, Y2;
            // Tests each segment of the sorted polyline in turn; the first crossing inside both
            // the segment and l's X range is returned at once.
            for (int i = 0; i < polyline.Count - 1; i++)
            {
                double ymin = polyline[i].Y;
                double ymax = polyline[i + 1].Y;

                if (polyline[i + 1].Y < ymin)
                {
                    ymax = ymin;
                    ymin = polyline[i + 1].Y;
                }

                X1 = polyline[i].X;
                X2 = polyline[i + 1].X;
                Y1 = polyline[i].Y;
                Y2 = polyline[i + 1].Y;

                double poravnanjeynaX1 = k * X1 + n;

                double poravnanjeynaX2 = k * X2 + n;

                //if the polyline line is above or below our inersection line, continue
                //or if the y value is bigger or smaller then line between two points
                if ((poravnanjeynaX1 > ymax && poravnanjeynaX2 > ymax) ||
                     (poravnanjeynaX1 < ymin && poravnanjeynaX2 < ymin))
                {
                    continue;
                }

                stdsoddiv = polyline[i + 1].X - polyline[i].X;
                stdsoddiv = !stdsoddiv.IsZero() ? stdsoddiv : 0.0001;
                double k1 = (polyline[i + 1].Y - polyline[i].Y) / stdsoddiv;


                double n1 = (-k1) * polyline[i].X + polyline[i].Y;

                //there is no solution
                if ((k - k1).IsZero())
                {
                    continue;
                }

                stdsoddiv = k - k1;
                // A slope difference of magnitude at most 0.0001 is replaced by +0.0001 before
                // dividing.
                stdsoddiv = Math.Abs(stdsoddiv) > 0.0001 ? stdsoddiv : 0.0001;
                double X = (n1 - n) / stdsoddiv;

                // Y is taken from l at the X before it is truncated.
                double Y = k * X + n;
                // Truncates X toward zero to three decimals, e.g. 2.34567 becomes 2.345 and
                // -2.34567 becomes -2.345.
                X = (int)(1000 * X) / 1000.0;

                if ((X > X1 && X < X2) || (X < X1 && X > X2) || (X1 == X2 && X == X1))
                {
                    // Example: l from (0,0) to (10,10) gives k = 1 and n = 0; segment (2,6)-(8,6)
                    // gives k1 = 0 and n1 = 6, so X = 6 and Y = 6. That lies inside both, so (6,6)
                    // is returned with isAlternative false.
                    if (l[0].X <= X && l[1].X >= X &&
                        ((Y <= Y1 && (Y >= Y2)) || (Y >= Y1 && Y <= Y2)))
                    {
                        isAlternative = false;
                        return new Point2D(X, Y);
                    }
                    // A crossing within the segment's X span that fails the check above is kept as
                    // a fallback, first one only; later segments can still return an exact hit.
                    if (location == null)
                    {
                        location = new Point2D(X, Y);
                    }
                }
                else
                {
                    continue;
                }
            }



            // Every result from here on is a fallback. Example: l through (0,0) and (10,10) with
            // polyline (20,5),(30,5) crosses no segment. Xleft = 5 lies 15 left of 20 and Xright =
            // 5 is not past 30, so (5,5) is returned.
            isAlternative = true;

            if (location != null) return location;

            int end = polyline.Count - 1;

            X1 = polyline[0].X;
            X2 = polyline[1].X;
            Y1 = polyline[0].Y;
            Y2 = polyline[1].Y;

            // Extends the polyline leftward as a horizontal line at the first point's height;
            // Xleft is where l meets that line.
            double k2 = 0;

            double n2 = (-k2) * X1 + Y1;


            //special condition when we have one horizontal line.
            stdsoddiv = k - k2;
            stdsoddiv = !stdsoddiv.IsZero() ? stdsoddiv : 0.0001;
            double Xleft = (n2 - n) / (stdsoddiv);

            double Yleft = k * Xleft + n;
            //has a soulution, means that it intersects from left, before polyline
            bool doesIntersect = false;
            double offsetLeft = 0;
            Point2D intersectionPointLeft = null;

            // Only a meeting at or left of the first polyline point counts; offsetLeft is its
            // distance from that point.
            if (Xleft <= X1)
            {
                doesIntersect = true;
                offsetLeft = X1 - Xleft;
                intersectionPointLeft = new Point2D(Xleft, Yleft);
            }


            // The right extension is horizontal at the second-to-last point's height and must be
            // met at or past the last point's X.
            X1 = polyline[end - 1].X;
            X2 = polyline[end].X;
            Y1 = polyline[end - 1].Y;
            Y2 = polyline[end].Y;

            //special condition when we have one horizontal line.
            stdsoddiv = X2 - X1;
            stdsoddiv = !stdsoddiv.IsZero() ? stdsoddiv : 0.0001;
            k2 = 0;

            n2 = (-k2) * X1 + Y1;

            stdsoddiv = k - k2;
            stdsoddiv = !stdsoddiv.IsZero() ? stdsoddiv : 0.0001;
            double Xright = (n2 - n) / stdsoddiv;

            double Yright = k * Xright + n;


            //it has a solution, means that it intersects from right, after polyline
            if (Xright >= X2)
            {
                // The extension met closer to the polyline wins, and a tie goes to the left; with
                // neither, the end point chosen at the start is returned.
                if (doesIntersect == false)
                {
                    return new Point2D(Xright, Yright);
                }
                else if (Xright - X2 < offsetLeft)
                    return new Point2D(Xright, Yright);
                else
                    return intersectionPointLeft == null ? firstPointOfPolyline : intersectionPointLeft;
            }
            else
                return intersectionPointLeft == null ? firstPointOfPolyline : intersectionPointLeft;

        }
    }

    public class PointComparer
    {
    }
}
