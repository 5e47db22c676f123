/*
 * Builds an outline around points sampled from the body polygons of every vehicle state, including
 * any nested trailer states, and draws it as a polyline. Each polygon edge is sampled into points,
 * the points are bucketed as indices into a uniform grid, and a boundary is traced from a start
 * point by repeatedly stepping to a nearby point chosen by turning angle until it nears an end
 * point. A trace that runs too long gives up, and the grid cell size and search radius are widened
 * before another try. When the path of the body crosses itself, a second trace starting after the
 * crossing can replace the first outline. The grid, its bounds and both ratios are instance fields
 * shared by these steps, so CreateGrid must run on a point list before any lookup into it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using DynamicCurves.DcApplication.Data;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;
using Utility;

namespace DynamicCurves.DcApplication.Logic
{
    /// <summary>
    /// Holds the grid, bounds and last outline between calls; the two ratios grow on each failed
    /// trace and are never reset, so a reused instance starts later runs with the widened values.
    /// </summary>
    public class HorizontalSweptPath
    {
        /// <summary>
        /// Overwritten by CreateGrid with VehicleMovementStep times _gridCellRatio before any grid
        /// lookup uses it.
        /// </summary>
        private double _gridCellSize = 1;
        /// <summary>
        /// Cell size and neighbour search radius, both in movement steps. GetClosePoints scans only
        /// the 3×3 block of cells around the reference point, so the radius (2.9 steps) has to stay
        /// below the cell size (3 steps) for every point inside it to be reachable; a retry grows
        /// both by 0.5, which keeps that gap.
        /// </summary>
        private double _gridCellRatio = 3;
        private double _closePointRation = 2.9; // Shuld be little higher then "_gridCellRatio"
        /// <summary>
        /// Spacing of sampled edge points as a fraction of the movement step: 0.8 puts a point
        /// every 0.8 steps along each edge.
        /// </summary>
        private double _lineToPointsRation = 0.8; // How many points to Generate From Line

        #region TESTING

        /// <summary>
        /// Buffer written out by TestLogStates.
        /// </summary>
        private StringBuilder _textToLog =  new StringBuilder();
        /// <summary>
        /// When true, the trace loop stops and returns the points gathered so far, without the
        /// closing end and start points.
        /// </summary>
        private bool _stopFlagTest = false;

        #endregion
        // Data for Boundary generation:
        private List<int>[,] _pointsGrid { get; set; } // Grid with all possible points from all vehicles states

        // Output data:
        private List<Point3d> _swepthPathPolygon; // output

        // Vars for generating output:
        private double _xMin, _xMax, _yMin, _yMax, _xGridMax, _yGridMax;

        #region Horizontal Swept Path Generation

        /// <summary>
        /// Runs the point-set trace and writes the elapsed milliseconds to the debug output; the
        /// outline stays in the instance for Draw, and exceptions from the trace pass through.
        /// </summary>
        public void GenerateHorizontalSweptPath(List<VehicleState> vehicleStateList)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            #region Method Test

            HorizontalSweptPathFromPointSet(vehicleStateList);

            #endregion


            stopwatch.Stop();
            System.Diagnostics.Debug.WriteLine("Time: " + stopwatch.ElapsedMilliseconds);
        }

        #region Point Set Method

        /// <summary>
        /// Samples the edges of every state's body polygon, and of the first and second trailer
        /// polygons, into one point list, then traces the outer outline and tries the inner one.
        /// Trailer depth and edge counts are read from the first state only, so every state needs
        /// the same polygon sizes and trailer depth.
        /// </summary>
        private void HorizontalSweptPathFromPointSet(List<VehicleState> vehicleStateList)
        {
            List<Point3d> vehicleSetPoints = new List<Point3d>();
            // Edges are consecutive vertex pairs up to Count - 1, so no edge joins the last vertex
            // back to the first. Points are grouped by edge index across all states, not by state,
            // and the grid stores indices into this order.
            for (int bodyPointI = 0; bodyPointI < vehicleStateList[0].BodyPolygon.Count - 1; bodyPointI++)
            { 
                foreach (VehicleState vehicleState in vehicleStateList)
                {
                    vehicleSetPoints.AddRange(GeneratePointsFromLine(new LineInfo3D(vehicleState.BodyPolygon[bodyPointI], vehicleState.BodyPolygon[bodyPointI + 1])));
                }
            }

            if (vehicleStateList[0].TrailerState != null)
            {
                for (int bodyPointI = 0; bodyPointI < vehicleStateList[0].TrailerState.BodyPolygon.Count - 1; bodyPointI++)
                {
                    foreach (VehicleState vehicleState in vehicleStateList)
                    {
                        vehicleSetPoints.AddRange(GeneratePointsFromLine(new LineInfo3D(vehicleState.TrailerState.BodyPolygon[bodyPointI], vehicleState.TrailerState.BodyPolygon[bodyPointI + 1])));
                    }
                }
            }

            if (vehicleStateList[0].TrailerState != null && vehicleStateList[0].TrailerState.TrailerState != null)
            {
                for (int bodyPointI = 0; bodyPointI < vehicleStateList[0].TrailerState.TrailerState.BodyPolygon.Count - 1; bodyPointI++)
                {
                    foreach (VehicleState vehicleState in vehicleStateList)
                    {
                        vehicleSetPoints.AddRange(GeneratePointsFromLine(new LineInfo3D(vehicleState.TrailerState.TrailerState.BodyPolygon[bodyPointI], vehicleState.TrailerState.TrailerState.BodyPolygon[bodyPointI + 1])));
                    }
                }
            }

            // Each failed trace widens cell size and search radius by 0.5 steps. The first try
            // plus five retries makes six traces before the exception, the last with ratios 5.5
            // and 5.4.
            int tryCount = 0;
            while (!GenerateBoundary(vehicleStateList, vehicleSetPoints))
            {
                tryCount++;
                if (tryCount > 5)
                {
                    throw new System.Exception("Boundary problem!");
                }

                _gridCellRatio += 0.5;
                _closePointRation += 0.5;
            }
            // Runs only after the outer trace has succeeded, on the same point list; its outcome
            // decides whether the outer outline is replaced.
            GenerateInnerBoundary(vehicleStateList, vehicleSetPoints);
        }

        /// <summary>
        /// Builds the grid, then traces from vertex 0 of the first state's polygon toward vertex
        /// Count - 2 of that polygon, starting with the vector from vertex 1 to vertex 0. Returns
        /// false when the trace gives up, which leaves _swepthPathPolygon null and lets the caller
        /// retry.
        /// </summary>
        private bool GenerateBoundary(List<VehicleState> vehicleStateList, List<Point3d> pointList)
        { 
            // Generate Grid
            CreateGrid(pointList);

            // Get the first Reference Points
            Vector2d startingDirVc = vehicleStateList[0].BodyPolygon[0].ToPoint2d_Em() - vehicleStateList[0].BodyPolygon[1].ToPoint2d_Em();
            Point3d startingRefPoint = vehicleStateList[0].BodyPolygon[0];
            Point3d endPoint = vehicleStateList[0].BodyPolygon[vehicleStateList[0].BodyPolygon.Count - 2];
            // A trailer overrides the vehicle's reference points and a second trailer overrides
            // them again, so the deepest unit in the chain is used.
            if (vehicleStateList[0].TrailerState != null)
            {
                startingDirVc = vehicleStateList[0].TrailerState.BodyPolygon[0].ToPoint2d_Em() - vehicleStateList[0].TrailerState.BodyPolygon[1].ToPoint2d_Em();
                startingRefPoint = vehicleStateList[0].TrailerState.BodyPolygon[0];
                endPoint = vehicleStateList[0].TrailerState.BodyPolygon[vehicleStateList[0].TrailerState.BodyPolygon.Count - 2];

            }

            if (vehicleStateList[0].TrailerState != null && vehicleStateList[0].TrailerState.TrailerState != null)
            {
                startingDirVc = vehicleStateList[0].TrailerState.TrailerState.BodyPolygon[0].ToPoint2d_Em() - vehicleStateList[0].TrailerState.TrailerState.BodyPolygon[1].ToPoint2d_Em();
                startingRefPoint = vehicleStateList[0].TrailerState.TrailerState.BodyPolygon[0];
                endPoint = vehicleStateList[0].TrailerState.TrailerState.BodyPolygon[vehicleStateList[0].TrailerState.TrailerState.BodyPolygon.Count - 2];
            }
            // Generate Polygon Boundary
            _swepthPathPolygon = GeneratePolygonBoundaryFromPoints(pointList, startingDirVc, startingRefPoint, endPoint);
            
            if (_swepthPathPolygon == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks for a place where the track of vertex 0 across consecutive states crosses itself.
        /// If one is found, traces a second outline from 50 states after the crossing to 100 states
        /// after it and puts it in place of the outer outline on success. Returns true, keeping the
        /// outer outline, when no crossing qualifies, and false when the second trace gives up.
        /// </summary>
        private bool GenerateInnerBoundary(List<VehicleState> vehicleStateList, List<Point3d> pointList)
        {
            
            // Generate Grid
            CreateGrid(pointList);

            // Get the first Reference Points
            Vector2d startingDirVc = vehicleStateList[0].BodyPolygon[0].ToPoint2d_Em() - vehicleStateList[0].BodyPolygon[1].ToPoint2d_Em();
            Point3d startingRefPoint = vehicleStateList[0].BodyPolygon[0];
            Point3d endPoint = vehicleStateList[0].BodyPolygon[vehicleStateList[0].BodyPolygon.Count - 2];
            bool isIntersection = false;
            // The loop bounds only keep the i and i+1 lookups in range. The offsets of +50, +51
            // and +100 below need that many further states, so crossings without them are skipped.
            for (int vehicleI1 = 0; vehicleI1 < vehicleStateList.Count - 3; vehicleI1++)
            {
                // vehicleI2 starts two states later so a segment is never tested against itself or
                // its direct neighbour, which shares an end point with it.
                for (int vehicleI2 = vehicleI1 + 2; vehicleI2 < vehicleStateList.Count - 1; vehicleI2++)
                {
                    VehicleState firstVehicleState = vehicleStateList[vehicleI1];
                    VehicleState secondVehicleState = vehicleStateList[vehicleI2];
                    VehicleState nextFirst = vehicleStateList[vehicleI1 + 1];
                    VehicleState nextSecond = vehicleStateList[vehicleI2 + 1];
                    if (vehicleI1 + 100 < vehicleStateList.Count && vehicleI2 + 50 < vehicleStateList.Count &&
                        Helper.DoLineSegmentsIntersect(firstVehicleState.BodyPolygon[0].ToPoint2d_Em(), nextFirst.BodyPolygon[0].ToPoint2d_Em(),
                            secondVehicleState.BodyPolygon[0].ToPoint2d_Em(), nextSecond.BodyPolygon[0].ToPoint2d_Em()))
                    {
                        // Picks the side of the body to trace from. If state i2+50's vertex 0 is
                        // farther from state i1+50's vertex 0 than from its vertex Count - 2, the
                        // trace starts at vertex 0, otherwise at vertex Count - 2. The direction
                        // is the step of vertex 0, or of the last vertex, from state i1+50 to
                        // i1+51.
                        if (vehicleStateList[vehicleI2 + 50].BodyPolygon[0].ToPoint2d_Em()
                                .GetDistanceTo(vehicleStateList[vehicleI1 + 50].BodyPolygon[0].ToPoint2d_Em())
                            > vehicleStateList[vehicleI2 + 50].BodyPolygon[0].ToPoint2d_Em()
                                .GetDistanceTo(vehicleStateList[vehicleI1 + 50].BodyPolygon[vehicleStateList[vehicleI1 + 50].BodyPolygon.Count - 2].ToPoint2d_Em()))
                        {
                            startingRefPoint = vehicleStateList[vehicleI1 + 50].BodyPolygon[0];
                            endPoint = vehicleStateList[vehicleI1 + 100].BodyPolygon[0];
                            startingDirVc = vehicleStateList[vehicleI1 + 51].BodyPolygon[0].ToPoint2d_Em() - vehicleStateList[vehicleI1 + 50].BodyPolygon[0].ToPoint2d_Em();
                        }
                        else
                        {
                            startingRefPoint = vehicleStateList[vehicleI1 + 50].BodyPolygon[vehicleStateList[vehicleI1 + 50].BodyPolygon.Count - 2];
                            // Indexes state i1+100's polygon with state i1+50's vertex count,
                            // relying on equal polygon sizes.
                            endPoint = vehicleStateList[vehicleI1 + 100].BodyPolygon[vehicleStateList[vehicleI1 + 50].BodyPolygon.Count - 2];
                            startingDirVc = vehicleStateList[vehicleI1 + 51].BodyPolygon.Last().ToPoint2d_Em() - vehicleStateList[vehicleI1 + 50].BodyPolygon.Last().ToPoint2d_Em();
                        }
                        isIntersection = true;
                        // break leaves only the inner loop. The outer loop goes on, so a crossing
                        // at a later vehicleI1 overwrites these points and the last qualifying one
                        // is used.
                        break;
                    }
                }
            }

            if (!isIntersection)
            {
                return true;
            }

            // Generate Polygon Boundary
            List<Point3d> innerPolygon = GeneratePolygonBoundaryFromPoints(pointList, startingDirVc, startingRefPoint, endPoint);
            if (innerPolygon == null)
            {
                return false;
            }
            _swepthPathPolygon = innerPolygon;

            return true;
        }
        #endregion

        #region Grid Methods
        /// <summary>
        /// Drops points whose X and Y, multiplied by 100 and truncated toward zero, match a key
        /// already in the dictionary, keeping the first point of each 0.01 cell. Truncation merges
        /// the two cells around zero: X = 0.004 and X = -0.004 both give 0. The dictionary is
        /// filled in place, so passing the same one again also drops points seen in earlier calls.
        /// </summary>
        private List<Point3d> CleanPointsByRoundDict(Dictionary<Tuple<int, int>, bool> pointDictionary, List<Point3d> pointList)
        {
            List<Point3d> newPointList = new List<Point3d>();
            foreach (Point3d point in pointList)
            {
                Tuple<int, int> pointTuple = new Tuple<int, int>((int)(point.X * 100), (int)(point.Y * 100));
                
                if (!pointDictionary.ContainsKey(pointTuple))
                {
                    pointDictionary.Add(pointTuple, true);
                    newPointList.Add(point);
                }
            }

            return newPointList;
        }

        /// <summary>
        /// Removes, in place, later points that share a grid cell with an earlier point and meet
        /// the epsilon test below. The grid must have been built by CreateGrid from this same list,
        /// because its cells hold indices into it.
        /// </summary>
        private void CleanPoints(List<Point3d> pointList)
        {
            double epsilon = 0.001;
            List<int> deleteList = new List<int>();
            for (int i = 0; i < pointList.Count; i++)
            {
                int pointGridX = (int)((pointList[i].X - _xMin) / _gridCellSize);
                int pointGridY = (int)((pointList[i].Y - _yMin) / _gridCellSize);
                List<int> gridPoints = _pointsGrid[pointGridX, pointGridY];

                for (int j = 0; j < gridPoints.Count; j++)
                {
                    // Only indices above i are compared, so each pair in a cell is checked once,
                    // from its lower index.
                    if (gridPoints[j] <= i)
                    {
                        continue;
                    }

                    if (Math.Abs(pointList[i].X - pointList[gridPoints[j]].X) > epsilon &&
                        Math.Abs(pointList[i].Y - pointList[gridPoints[j]].Y) > epsilon)
                    {
                        deleteList.Add(gridPoints[j]);
                    }
                }

            }

            // Indices are de-duplicated and removed from highest to lowest, so no RemoveAt shifts
            // an index still waiting to be removed.
            deleteList = deleteList.Distinct().ToList();
            deleteList.Sort();
            deleteList.Reverse();

            foreach (int i in deleteList)
            {
                pointList.RemoveAt(i);
            }
        }
        /// <summary>
        /// Sizes a grid over the padded bounding box of the points and stores each point's list
        /// index in its cell; empty cells stay null. An empty list throws at pointList[0].
        /// </summary>
        private void CreateGrid(List<Point3d> pointList)
        {
            _gridCellSize = VehicleAi.VehicleMovementStep * _gridCellRatio;

            _xMin = pointList[0].X;
            _xMax = pointList[0].X;
            _yMin = pointList[0].Y;
            _yMax = pointList[0].Y;

            foreach (Point3d point in pointList)
            {
                if (point.X > _xMax)
                {
                    _xMax = point.X;
                }

                if (point.X < _xMin)
                {
                    _xMin = point.X;
                }

                if (point.Y > _yMax)
                {
                    _yMax = point.Y;
                }

                if (point.Y < _yMin)
                {
                    _yMin = point.Y;
                }
            }

            // The one-unit pad keeps every point strictly inside, so each cell index is at least 0
            // and below the dimension. Example with cell size 0.5 and X from 0 to 10: bounds -1 to
            // 11 give ceil(12 / 0.5) = 24 columns and _xGridMax 23, and X = 10 falls in column
            // (int)(11 / 0.5) = 22.
            _xMin -= 1;
            _yMin -= 1;
            _xMax += 1;
            _yMax += 1;

            _pointsGrid = new List<int>[(int)Math.Ceiling((_xMax - _xMin) / _gridCellSize), (int)Math.Ceiling((_yMax - _yMin) / _gridCellSize)];
            // Last valid cell indices, which GetPointsFromGridCells uses to reject neighbours
            // beyond the edge.
            _xGridMax = (int)Math.Ceiling((_xMax - _xMin) / _gridCellSize) - 1;
            _yGridMax = (int)Math.Ceiling((_yMax - _yMin) / _gridCellSize) - 1;

            for (int i = 0; i < pointList.Count; i++)
            {
                int pointGridX = (int)((pointList[i].X - _xMin) / _gridCellSize);
                int pointGridY = (int)((pointList[i].Y - _yMin) / _gridCellSize);
                if (_pointsGrid[pointGridX, pointGridY] == null)
                {
                    _pointsGrid[pointGridX, pointGridY] = new List<int>();
                }
                _pointsGrid[pointGridX, pointGridY].Add(i);
            }
        }

        /// <summary>
        /// Traces a chain of points from startingRefPoint. Each step collects the neighbours within
        /// VehicleMovementStep × _closePointRation, picks one by angle against the current
        /// direction and moves there. The chain closes by appending endPoint and startingRefPoint
        /// once it comes within two movement steps of endPoint. It returns null once it holds more
        /// points than a twentieth of the list, for example more than 200 for 4000 points.
        /// </summary>
        private List<Point3d> GeneratePolygonBoundaryFromPoints(List<Point3d> pointList, Vector2d startingDirVec,
            Point3d startingRefPoint, Point3d endPoint)
        {
            List<Point3d> outputPoints = new List<Point3d>();

            Vector2d dirVec = startingDirVec;
            Point3d refPoint = startingRefPoint;
            outputPoints.Add(refPoint);

            while (true)
            {
                // A reference point with no neighbour in range leaves the list empty, and the
                // First() call in GetNexPointByAngle then throws.
                List<Point3d> closePointList = GetClosePoints(pointList, refPoint, VehicleAi.VehicleMovementStep * _closePointRation);
                
                Point3d nextPoint = GetNexPointByAngle(closePointList, dirVec, refPoint);

                #region TESTING


                if (_stopFlagTest)
                {
                    break;
                }

                #endregion

                outputPoints.Add(nextPoint);

                // The new direction points from the new point back to the one just left, so the
                // next angle test measures turns against the edge just walked.
                dirVec =  refPoint.ToPoint2d_Em() - nextPoint.ToPoint2d_Em();
                refPoint = nextPoint;

                // The closing test runs before the budget test, so a step that reaches the end on
                // the last allowed point still succeeds.
                if (refPoint.ToPoint2d_Em().GetDistanceTo(endPoint.ToPoint2d_Em()) <
                    VehicleAi.VehicleMovementStep * 2 || outputPoints.Count > pointList.Count)
                {

                    outputPoints.Add(endPoint);
                    outputPoints.Add(startingRefPoint);
                    break;
                }
                
                if (outputPoints.Count > pointList.Count / 20)
                {
                    return null;
                }
            }
            return outputPoints;
        }

        /// <summary>
        /// Returns the neighbour with the smallest GetRelativeAngle score above 45°. Example with
        /// dirVec at 180°: a neighbour at 90° scores 90°, one at 0° scores 180° and one at 270°
        /// scores 270°, so the 90° one wins, while one at 160° scores 20° and is passed over.
        /// </summary>
        private Point3d GetNexPointByAngle(List<Point3d> closePoints, Vector2d dirVec, Point3d refPoint)
        {
            Point3d output = closePoints.First();
            double smallestAngle = GetRelativeAngle(output.ToPoint2d_Em() - refPoint.ToPoint2d_Em(), dirVec);
            // A first candidate below 45° is only a fallback: setting its score to 2π lets any
            // later candidate above 45° replace it, but if none does it is still returned.
            if (smallestAngle < Helper.DegreeToRad(45))
            {
                smallestAngle = Math.PI * 2;
            }
            for (int i = 1; i < closePoints.Count; i++)
            {
                double angle = GetRelativeAngle(closePoints[i].ToPoint2d_Em() - refPoint.ToPoint2d_Em(), dirVec);
                if (angle < smallestAngle && angle > Helper.DegreeToRad(45))
                {
                    smallestAngle = angle;
                    output = closePoints[i];
                }
            }

            return output;
        }

        /// <summary>
        /// Angle of vec2 minus angle of vec1, raised by 360° when negative. Example: vec2 at 30°
        /// and vec1 at 300° give -270°, returned as 90°.
        /// </summary>
        private double GetRelativeAngle(Vector2d vec1, Vector2d vec2)
        {
            double angle1 = vec1.Angle;
            double angle2 = vec2.Angle;
            double differenceY_Inverted_Angle = angle2 - angle1;
            if (differenceY_Inverted_Angle < 0)
            {
                differenceY_Inverted_Angle += Helper.DegreeToRad(360);
            }

            return differenceY_Inverted_Angle;
        }

        /// <summary>
        /// Keeps the points from the 3×3 cell block around refPoint that are nearer than
        /// maxDistance, and drops any within 1e-6 so the reference point and coincident copies of
        /// it are never picked as the next step.
        /// </summary>
        private List<Point3d> GetClosePoints(List<Point3d> pointList, Point3d refPoint, double maxDistance)
        {
            List<Point3d> outputPointList = new List<Point3d>();
            Point2d refPoint2d = refPoint.ToPoint2d_Em();
            // Get All points from Surrounding Grid cells
            List<Point3d> containerPoints = GetPointsFromSurroundingGridCells(pointList, refPoint);

            foreach (Point3d point in containerPoints)
            {
                double distance = refPoint2d.GetDistanceTo(point.ToPoint2d_Em());

                if (distance < maxDistance && distance > 0.000001)
                {
                    outputPointList.Add(point);
                }
            }


            return outputPointList;
        }
        
        /// <summary>
        /// Applies the same distance filter as GetClosePoints to the whole list without the grid,
        /// checking every point.
        /// </summary>
        private List<Point3d> GetClosePointsNoGrid(List<Point3d> pointList, Point3d refPoint, double maxDistance)
        {
            List<Point3d> outputPointList = new List<Point3d>();
            Point2d refPoint2d = refPoint.ToPoint2d_Em();

            foreach (Point3d point in pointList)
            {
                double distance = refPoint2d.GetDistanceTo(point.ToPoint2d_Em());

                if (distance < maxDistance && distance > 0.000001)
                {
                    outputPointList.Add(point);
                }
            }


            return outputPointList;
        }

        

        /// <summary>
        /// Gathers the points of refPoint's own cell and its eight neighbours; cells off the grid
        /// come back empty, so reference points on the border need no special case.
        /// </summary>
        private List<Point3d> GetPointsFromSurroundingGridCells(List<Point3d> pointList, Point3d refPoint)
        {
            List<Point3d> containerPoints = new List<Point3d>();

            Point2d refPoint2d = refPoint.ToPoint2d_Em();

            int pointGridX = (int)((refPoint.X - _xMin) / _gridCellSize);
            int pointGridY = (int)((refPoint.Y - _yMin) / _gridCellSize);

            // Check A cell
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX, pointGridY));
            // Check B Cells
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX - 1, pointGridY - 1));
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX - 1, pointGridY));
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX - 1, pointGridY + 1));
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX, pointGridY - 1));
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX, pointGridY + 1));
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX + 1, pointGridY - 1));
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX + 1, pointGridY));
            containerPoints.AddRange(GetPointsFromGridCells(pointList, pointGridX + 1, pointGridY + 1));



            return containerPoints;
        }
        /// <summary>
        /// Maps the indices stored in one cell back to points from pointList, which must be the
        /// list the grid was built from. Returns an empty list for an index outside 0.._xGridMax or
        /// 0.._yGridMax, or for a null cell.
        /// </summary>
        private List<Point3d> GetPointsFromGridCells(List<Point3d> pointList, int gridPointX, int gridPointY)
        {
            List<Point3d> resultPoints = new List<Point3d>();
            if (gridPointX < 0 || gridPointX > _xGridMax || gridPointY < 0 || gridPointY > _yGridMax)
            {
                return resultPoints;
            }
            if (_pointsGrid[gridPointX, gridPointY] == null)
            {
                return resultPoints;
            }
            foreach (int i in _pointsGrid[gridPointX, gridPointY])
            {
                resultPoints.Add(pointList[i]);
            }

            return resultPoints;
        }
        #endregion

        #region Point From Line Generation

        /// <summary>
        /// Places points from EndPoint2D at whole multiples of VehicleMovementStep ×
        /// _lineToPointsRation along the line's normalized 2D vector, stopping once a point would
        /// be farther from EndPoint2D than the line length, then appends StartPoint. Example with
        /// spacing 0.3 and length 1: points at 0, 0.3, 0.6 and 0.9, then 1.2 ends the loop, and
        /// StartPoint makes five points.
        /// </summary>
        private List<Point3d> GeneratePointsFromLine(LineInfo3D line)
        {
            List<Point3d> outputPointList = new List<Point3d>();
            Vector2d direction = line.GetVector2d().GetNormal() * VehicleAi.VehicleMovementStep * _lineToPointsRation;

            int directionMultiple = 0;
            double currentLength = line.StartPoint2D.GetDistanceTo(line.EndPoint2D);
            Point2d startPoint = line.EndPoint2D;
            while (true)
            {
                Point2d newPoint = startPoint + (direction * directionMultiple);

                if (newPoint.GetDistanceTo(startPoint) > currentLength)
                {
                    break;
                }
                outputPointList.Add(newPoint.ToPoint3d_Em());
                directionMultiple++;
            }

            outputPointList.Add(line.StartPoint);
            return outputPointList;
        }

        #endregion

        #endregion

        /// <summary>
        /// Draws whatever outline the last generation left, through Helper with the "swept-path"
        /// string and RGB 0, 50, 255.
        /// </summary>
        public void Draw()
        {
            Helper.DrawPolylineWithElevation(this._swepthPathPolygon, "swept-path", Color.FromRgb(0, 50, 255), 0);
        }

        #region Test

        /// <summary>
        /// Overwrites a fixed local file with the buffered log text.
        /// </summary>
        private void TestLogStates()
        {
            string filePath = @"I:\Obvario projekti\DynamicCurves\DynamicCurves\bin\Debug\LogFile.txt";

            System.IO.File.WriteAllText(filePath, _textToLog.ToString());
        }

        #endregion
    }
}
