/*
 * A height condition between two named points on one side of a station, or between a point and one
 * of the fixed levels GroundLevel, HumusLine or CrownOfTheRoad. GetValue evaluates the condition
 * for a station by interpolating the level's polyline at the point's X and comparing heights in
 * thousandths. The dependingPoints registry, keyed by axis id, station id and point name, records
 * which points use the condition. AddPointWhichUsesCondition and RemovePointWhichUsesCondition
 * maintain it, and EditCondition and Delete walk it to refresh stations or detach points.
 */
using Format066Holder;
using Profiler.Construction;
using Profiler.Enums;

namespace Profiler.Condition
{
    public class ConditionSingle : IConditionData
    {
        private string name;
        private string firstPointName;
        private string secondPointName;
        private DisplaySide side;
        private ComparingProperties comparing;
        private Operations operation;

        //Condition is on those points and checks his height
        //                  axisID           stationID, pointName, side
        Dictionary<int,     Dictionary<int,  Dictionary<string,    DisplaySide     >>> dependingPoints;

        /// <summary>
        /// Init condition with points
        /// </summary>
        /// <param name="name">Name of the condition</param>
        /// <param name="side"> Side of name of condition</param>
        /// <param name="comparing"> What comparing too </param>
        /// <param name="operation"> Which operation </param>
        /// <param name="firstPoint"> First point to calculate with </param>
        /// <param name="secondPoint"> Second point to calculate with </param>
        public ConditionSingle(string name, DisplaySide side, ComparingProperties comparing, Operations operation, string firstPoint, string secondPoint)
        {
            // A condition belongs to exactly one side, so MIDDLE is rejected with
            // NotSupportedException.
            if (side == DisplaySide.MIDDLE)
                throw new NotSupportedException();

            this.name = name;
            this.side = side;
            this.comparing = comparing;
            this.operation = operation;
            this.firstPointName = firstPoint;
            this.secondPointName = secondPoint;

            // The registry starts empty and is changed only by the add and remove methods below.
            this.dependingPoints = [];
        }

        public void EditCondition(
            ComparingProperties properties,
            Operations operation,
            string p1,
            string p2)
        {
            // The fields are updated before the loop, so every refresh below already sees the new
            // definition.
            comparing = properties;
            this.operation = operation;
            firstPointName = p1;
            secondPointName = p2;


            //Points which uses this condition
            foreach(KeyValuePair<int, Dictionary<int, Dictionary<string, DisplaySide>>> keyValuePair in dependingPoints)
            {
                // Each registered station is fetched through its axis with an ID carrying only the
                // axis and station numbers, then refreshed; point names and sides are not needed
                // here.
                Axis axis = Provider.Instance.GetAxis(keyValuePair.Key);

                //Get station
                foreach(KeyValuePair<int,Dictionary<string,DisplaySide>> keyValuePair2 in keyValuePair.Value)
                {
                    Station station = axis.GetStation(new ID(keyValuePair.Key, keyValuePair2.Key, "", DisplaySide.MIDDLE));

                    station.Refresh();
                }
            }
        }

        /// <summary>
        /// Get value on specific station
        /// </summary>
        /// <param name="station"></param>
        /// <returns>True or false</returns>
        public bool GetValue(Station station)
        {
            //Parser
            string groundlevel = "GroundLevel";
            string humuslevel = "HumusLine";
            string crownOfTheRoad = "CrownOfTheRoad";


            //At first point in condition to set fix level to compare with
            string first = firstPointName;
            string second = secondPointName;
            bool swapped = false;
            // If the first name is a fixed level, the names are swapped so that first is the point
            // and second is the level; swapped keeps the comparison in the original order.
            if (first == groundlevel || first == humuslevel || first == crownOfTheRoad)
            {
                first = secondPointName;
                second = firstPointName;
                swapped = true;
            }


            //Compare point with fix level
            if (second == groundlevel || second == humuslevel || second == crownOfTheRoad)
            {
                // The point is read on the condition's side, and lv receives the chosen level's
                // points.
                Point2D p1 = station.GetPointForEdit(first, this.side).Position;
                List<Point2D> lv = null;

                if (second == groundlevel)
                    lv = station.GetGroundlevelPoints();
                else if (second == humuslevel)
                    lv = station.GetHumuslinePoints();
                else
                    lv = station.GetCrownOfTheRoadPoints();




                // Example with operation LESS and first = GroundLevel: swapped is true, so
                // CompareHeight(levelY, pointY) still tests level < point. Only HEIGHT is
                // compared, and any other ComparingProperties value falls through to false.
                if (this.comparing == ComparingProperties.HEIGHT)
                    return swapped ? CompareHeight(FindYForX(lv, p1.X), p1.Y) : CompareHeight(p1.Y, FindYForX(lv, p1.X));
            }
            //Compare points
            else
            {
                // Both names are ordinary points, read on the condition's side in their original
                // order.
                Point2D p1 = station.GetPointPosition(this.firstPointName, this.side);
                Point2D p2 = station.GetPointPosition(this.secondPointName, this.side);

                if (this.comparing == ComparingProperties.HEIGHT)
                    return CompareHeight(p1.Y, p2.Y);
            }

            return false;
        }

        /// <summary>
        /// Interpolates the level's height at x from the segment around it; before the first point
        /// or past the last, the first or last segment is extended. Example: with points (0,10) and
        /// (10,20), x = 5 gives index 0, k = 1 and n = 10, so the result is 15; x = 12 extends the
        /// same segment and gives 22.
        /// </summary>
        private double FindYForX(List<Point2D> points, double x)
        {
            if (points == null)
                throw new ArgumentNullException();

            int index = 0;

            // On the LEFT side x is negated before the search, so a left-side X of 5 is looked up
            // at -5.
            if (this.side == DisplaySide.LEFT)
                x *= -1;

            if (x < points[0].X)
            {
                //Before first point
                index = 0;
            }
            else if (x > points[points.Count - 1].X)
            {
                //After las point
                index = points.Count - 2;
            }
            else
            {
                // Expects points in ascending X; the first i whose next X is at least x selects
                // segment i.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    if (x <= points[i + 1].X)
                    {
                        index = i;
                        break;
                    }
                }
            }


            double x1 = points[index].X;
            double x2 = points[index + 1].X;

            double y1 = points[index].Y;
            double y2 = points[index + 1].Y;

            double dx = x2 - x1;
            // A segment whose dx is zero by IsZero uses 0.0001 instead, so the slope stays finite.
            dx = !dx.IsZero() ? dx : 0.0001;

            double k = (y2 - y1) / dx;
            double n = -k * x1 + y1;

            return k * x + n;
        }

        private bool CompareHeight(double y1, double y2)
        {
            // Heights are truncated to whole thousandths before comparing, so 1.2345 and 1.2349
            // both become 1234 and count as EQUAL. Truncation goes toward zero, so -1.2349 becomes
            // -1234.
            int number1 = (int)(y1 * 1000);
            int number2 = (int)(y2 * 1000);

            switch (operation)
            {
                case Operations.EQUAL:
                    return number1 == number2;
                case Operations.GREATER:
                    return number1 > number2;
                case Operations.GREATER_EQUAL:
                    return number1 >= number2;
                case Operations.LESS:
                    return number1 < number2;
                case Operations.LESS_EQUAL:
                    return number1 <= number2;
                case Operations.NOT_EQUAL:
                    return number1 != number2;
                default:
                    // An operation outside the six listed throws a plain Exception.
                    throw new Exception();
            }
        }


        /// <summary>
        /// Checks does contains condition points in station
        /// </summary>
        /// <param name="station">Station to check</param>
        /// <returns>True or false</returns>
        public bool ValidInStation(Station station)
        {
            //Parser
            string groundlevel = "GroundLevel";
            string humuslevel = "HumusLine";
            string crownOfTheRoad = "CrownOfTheRoad";


            // Fixed level names are never looked up. A point name counts as present when
            // GetPointForEdit on the condition's side returns non-null.
            if (firstPointName != groundlevel && firstPointName != humuslevel && firstPointName != crownOfTheRoad)
            {
                if (station.GetPointForEdit(firstPointName, side) == null)
                    return false;
            }

            if (secondPointName != groundlevel && secondPointName != humuslevel && secondPointName != crownOfTheRoad)
            {
                if (station.GetPointForEdit(secondPointName, side) == null)
                    return false;
            }


            return true;
        }

        /// <summary>
        /// Checks condition is used in specific station
        /// </summary>
        /// <param name="station">Station to check</param>
        /// <returns>True or false</returns>
        public bool UsedInStation(Station station)
        {
            //Check dict has axis key
            if (!dependingPoints.ContainsKey(station.MyID.AxisID))
                return false;


            //Check dict has station key
            if (!dependingPoints[station.MyID.AxisID].ContainsKey(station.MyID.StationId))
                return false;


            //Check dict count is bigger than zero
            return dependingPoints[station.MyID.AxisID][station.MyID.StationId].Count > 0;
        }

        /// <summary>
        /// Missing axis, station and point levels are created as needed. A name registered a second
        /// time becomes MIDDLE, meaning both sides, whatever side the second call gives; for
        /// example, P1 added as LEFT and then as RIGHT is stored as MIDDLE.
        /// </summary>
        public void AddPointWhichUsesCondition(ID id)
        {
            /*
             * Key Value Pair struckture:
             *      - Key:      Axis ID
             *      - Value:    Station ID, (Point Name, Point Side)
             */

            int axisID = id.AxisID;
            int stationId = id.StationId;
            string pointName = id.ObjectName;


            //Add axis key
            if (!dependingPoints.ContainsKey(axisID))
            {
                dependingPoints.Add(axisID, []);
                dependingPoints[axisID].Add(stationId, []);
                dependingPoints[axisID][stationId].Add(pointName, id.ObjectSide);
            }
            //Add station key
            else if (!dependingPoints[axisID].ContainsKey(stationId))
            {
                dependingPoints[axisID].Add(stationId, []);
                dependingPoints[axisID][stationId].Add(pointName, id.ObjectSide);
            }
            //Add point key
            else if (!dependingPoints[axisID][stationId].ContainsKey(pointName))
            {
                dependingPoints[axisID][stationId].Add(pointName, id.ObjectSide);
            }
            else
            {
                dependingPoints[axisID][stationId][pointName] = DisplaySide.MIDDLE;
            }
        }

        public void RemovePointWhichUsesCondition(ID id)
        {
            try
            {
                // A missing axis, station or point key makes this lookup throw, and the catch
                // swallows it, so removing an unregistered point does nothing.
                DisplaySide side = dependingPoints[id.AxisID][id.StationId][id.ObjectName];

                // MIDDLE narrows to the other side: removing LEFT leaves RIGHT, and any other side
                // leaves LEFT. A single stored side is removed only when it matches. An emptied
                // station entry stays in place, which is why UsedInStation checks the count.
                if (side == DisplaySide.MIDDLE)
                {
                    if (id.ObjectSide == DisplaySide.LEFT)
                        dependingPoints[id.AxisID][id.StationId][id.ObjectName] = DisplaySide.RIGHT;
                    else
                        dependingPoints[id.AxisID][id.StationId][id.ObjectName] = DisplaySide.LEFT;
                }
                else if (side == id.ObjectSide)
                    dependingPoints[id.AxisID][id.StationId].Remove(id.ObjectName);
            }
            catch (Exception) { }
        }


        #region Properties


        public string Name { get { return this.name; } }
        public string FirstPoint { get { return this.firstPointName; } }
        public string SecondPoint { get { return this.secondPointName; } }
        public DisplaySide Side { get { return this.side; } }
        public ComparingProperties Comparing { get { return this.comparing; } }
        public Operations Operation { get { return this.operation; } }


        /// <summary>
        /// Returns the same value as Comparing.
        /// </summary>
        public ComparingProperties Properties { get { return this.comparing; } }

        internal void DeleteConditionInStation(Station station)
        {
            // Calls station.DetachCondition with the condition name once for each point registered
            // at that station. The station must be registered, or the indexer throws.
            foreach(KeyValuePair<string, DisplaySide> keyValuePair in this.dependingPoints[station.MyID.AxisID][station.MyID.StationId])
            {
                station.DetachCondition(name);
            }
        }

        #endregion

        internal bool IsPointUsed(string name, DisplaySide side)
        {
            // True when name matches either point and side equals the condition's side.
            if (name == firstPointName || name == secondPointName)
                if (side == this.side)
                    return true;

            return false;
        }

        internal void Delete()
        {
            foreach(KeyValuePair<int, Dictionary<int, Dictionary<string, DisplaySide>>> keyValueDict1 in this.dependingPoints)
            {
                Axis axis = Provider.Instance.GetAxis(keyValueDict1.Key);

                foreach(KeyValuePair<int, Dictionary<string, DisplaySide>> keyValueDict2 in keyValueDict1.Value)
                {
                    Station station = axis.GetStation(new ID(keyValueDict1.Key, keyValueDict2.Key, "", DisplaySide.MIDDLE));
                    // The inner dictionary is copied before iterating, so the loop stays valid if
                    // detaching changes the stored entries.
                    Dictionary<string, DisplaySide> dict = new(keyValueDict2.Value);

                    foreach(KeyValuePair<string, DisplaySide> keyValuePair in dict)
                    {
                        // Each registered point is fetched with its stored side, which may be
                        // MIDDLE, and loses the condition. The station is refreshed once, after
                        // all its points.
                        station.GetPointForEdit(keyValuePair.Key, keyValuePair.Value).DetachCondition(name);
                    }
                    station.Refresh();
                }
            }
        }
    }
}
