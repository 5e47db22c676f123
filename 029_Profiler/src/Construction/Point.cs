/*
 * A named construction point placed relative to another point, its FromPoint, on one display side
 * of an entry. Refresh sets Position to the from point's position plus the offset given by a
 * PointParameter, and an intersection defined for the station or an active condition overrides
 * that parameter. Each point registers its name with its from point as a dependent, and
 * DeleteRecursive follows those names to remove the whole subtree together with the lines, arcs
 * and condition links that use it. The basic points A, L and R are never registered or removed,
 * and they derive their parameter from their own position relative to A. PointArc takes its offset
 * from an arc.
 */
using Format066Holder;
using Profiler.Drawing;
using Profiler.Enums;
using Profiler.Settings;
using Profiler.IntersectionPoint;
using Profiler.Condition;

namespace Profiler.Construction
{
    public class Point : ConstructionObjectSimple, IPointData
    {
        private Point2D _position;

        public int Level;

        /// <summary>
        /// This is the stored placement. Refresh replaces it for intersections but builds only a
        /// temporary parameter when a condition applies.
        /// </summary>
        protected PointParameter PointParameter;

        private double ObjectValue;

        public Point(PointData data, Entry entry, ID id)
        {
            myEntry = entry;
            name = data.Name;
            prefix = data.Prefix;
            side = data.Side;
            startPoint = data.FromPoint;
            NamesOfDependingPoints = new Dictionary<string, DisplaySide>();

            PointParameter = data.Parameter;
            PointCondition = data.MyCondition;

            draw = label = true;

            // The basic points A, L and R have no parent to register with.
            if (name != "A" && name != "L" && name != "R")
                entry.GetPoint(data.FromPoint, data.Side).AddDependingPoint(name, side);

            myId = id;

            // The registration is recorded with the condition, so EditPoint, DetachCondition and
            // DeleteRecursive can undo it later.
            if (UseCondition)
                Condition.Conditions.Instance.GetCondition(PointCondition.ConditionName, side).AddPointWhichUsesCondition(MyId);

            // Basic points are skipped here, because their Refresh reads Position, which
            // SetPosition has to set first.
            if (name != "L" && name != "R" && name != "A")
                Refresh();
        }

        protected Point(ArcData data, Entry entry, ID id)
        {
            myEntry = entry;
            myId = id;
            prefix = data.Prefix;
            name = data.Name;
            side = data.Side;
            startPoint = data.FromPoint;
            NamesOfDependingPoints = new Dictionary<string, DisplaySide>();
            draw = label = true;

            if (name != "A" && name != "L" && name != "R")
                entry.GetPoint(data.FromPoint, data.Side).AddDependingPoint(name, side);

            // This is a virtual call from the base constructor, so on a PointArc the overriding
            // Refresh runs before the PointArc constructor body.
            Refresh();
        }

        internal void EditPoint(PointData data)
        {
            // The point leaves the old condition before the data is replaced and joins the new one
            // after Refresh. The name, side and FromPoint stay unchanged.
            if (UseCondition)
                Condition.Conditions.Instance.GetCondition(PointCondition.ConditionName, side).RemovePointWhichUsesCondition(myId);

            prefix = data.Prefix;
            PointParameter = data.Parameter;
            PointCondition = data.MyCondition;

            Refresh();

            if (UseCondition)
                Condition.Conditions.Instance.GetCondition(data.MyCondition.ConditionName, side).AddPointWhichUsesCondition(MyId);
        }

        public Point2D Position { get; protected set; }

        public void SetPosition(Point2D point)
        {
            Position = point;
        }

        protected virtual bool isIntersection => IntersectionPoints.Instance.DoesIntersectionPointExistsInStation(name, myEntry.Station);
        internal virtual bool isArc => false;

        public Dictionary<string, DisplaySide> NamesOfDependingPoints { get; private set; }

        public void AddDependingPoint(string name, DisplaySide side)
        {
            // A second registration under the same name, from either side, turns the entry into
            // MIDDLE.
            if (NamesOfDependingPoints.ContainsKey(name))
            {
                NamesOfDependingPoints[name] = DisplaySide.MIDDLE;
            }
            else NamesOfDependingPoints.Add(name, side);
        }

        public void RemoveDependingPoint(string name, DisplaySide side)
        {
            if (NamesOfDependingPoints.ContainsKey(name))
            {
                // A matching side removes the entry. Removing one side of a MIDDLE entry leaves
                // the other side, so MIDDLE minus LEFT gives RIGHT.
                if (NamesOfDependingPoints[name] == side)
                    NamesOfDependingPoints.Remove(name);
                else if (side == DisplaySide.LEFT)
                    NamesOfDependingPoints[name] = DisplaySide.RIGHT;
                else
                    NamesOfDependingPoints[name] = DisplaySide.LEFT;
            }
        }

        private PointCondition PointCondition { get; set; }

        private bool IsConditionTrue()
        {
            // A missing or disabled condition counts as false, and otherwise the shared Conditions
            // decide for this name, side and station.
            if (PointCondition == null || !PointCondition.UseCondition)
                return false;
            else return Conditions.Instance.ConditionValue(PointCondition.ConditionName, side, myEntry.Station);
        }

        public override void Refresh()
        {
            if (name == "L" || name == "R" || name == "A")
            {
                SetParametersForBasicPoint(name);
            }
            else
            {
                // The new position is relative to the from point's current position, so that point
                // has to be refreshed before this one.
                Point point = myEntry.GetPoint(startPoint, side);
                PointParameter parameter = PointParameter;

                if (isIntersection)
                {
                    Point2D intersection = IntersectionPoints.Instance.GetIntersectionPoint(name, side).CalculatePosition(myEntry.Station);

                    // The parameter is rebuilt only when the intersection has moved or no position
                    // exists yet, and it then runs from the from point to the intersection.
                    if (Position is null || !intersection.Equals(Position))
                        parameter = PointParameter = new PointParameter(point.Position, intersection);
                }
                else if (IsConditionTrue())
                {
                    // Slope-based types are swapped for DEGREE and the condition's value and
                    // length are used. This parameter is temporary, so the stored PointParameter
                    // is still there once the condition turns false.
                    PointParameterType newType = PointParameter.PointParameterType == PointParameterType.SLOPE_LINE || PointParameter.PointParameterType == PointParameterType.SLOPE_POINTS ?
                        PointParameterType.DEGREE : PointParameter.PointParameterType;

                    parameter = new PointParameter(newType, PointCondition.Value, PointCondition.Lenght, 0, false);
                }

                Point2D relativePosition = parameter.GetRelativeCoordinates(myEntry, side);
                Position = point.Position + relativePosition;

                // The actual length and value come from whichever parameter was used.
                ObjectLenght = parameter.Lenght;
                ObjectValue = parameter.Value;
            }
        }

        private void SetParametersForBasicPoint(string name)
        {
            switch (name)
            {
                // A gets zero length and zero value.
                case "A":
                    PointParameter.Lenght = 0;
                    PointParameter.Value = 0;
                    break;

                // L and R take the slope and length from their own position to A on the same side,
                // so Position must already be set.
                case "R":
                    {
                        Point second = myEntry.GetPoint("A", side);
                        double slope = 0;
                        double lenght = 0;
                        Position.SlopeToPoint(second.Position, ref slope, ref lenght);

                        PointParameter.Lenght = lenght;
                        PointParameter.Value = slope;
                    }
                    break;

                case "L":
                    {
                        Point second = myEntry.GetPoint("A", side);
                        double slope = 0;
                        double lenght = 0;
                        Position.SlopeToPoint(second.Position, ref slope, ref lenght);
                        PointParameter.Lenght = lenght;
                        PointParameter.Value = slope;
                    }
                    break;

                // Only A, L and R can reach this switch.
                default: throw new System.NotSupportedException();
            }
        }

        public string Name => name;
        public string Prefix => prefix;
        public DisplaySide Side => side;
        public string FromPoint => startPoint;
        public double LenghtOfCondition => PointCondition == null ? 0 : PointCondition.Lenght;
        public double ValueOfCondition => PointCondition == null ? 0 : PointCondition.Value;

        public double ActualValue => ObjectValue;
        public double ActualLenght => ObjectLenght;

        public bool Drawed => draw;
        public bool Label => label;

        public bool UseSlopeLenght => PointParameter.UseSlopeLenght;
        public bool UseCondition => PointCondition != null && PointCondition.UseCondition;

        public double Delta => PointParameter.Delta;
        public bool UseDeltaHorizontaly => PointParameter.UseDeltaHorizontally;

        public override double GetLenght() => ActualLenght;

        public string ConditionName => PointCondition == null ? null : PointCondition.ConditionName;

        public PointParameterType ParameterType => PointParameter.PointParameterType;
        public double ParameterValue => PointParameter.Value;
        public double ParameterLenght => PointParameter.Lenght;
        /// <summary>
        /// Gives the from and to point names for SLOPE_POINTS, the line name for SLOPE_LINE, and
        /// null otherwise.
        /// </summary>
        public string[] SlopeFrom
        {
            get
            {
                if (ParameterType == PointParameterType.SLOPE_POINTS)
                    return new string[] { PointParameter.FromPoint, PointParameter.ToPoint };
                else if (ParameterType == PointParameterType.SLOPE_LINE)
                    return new string[] { PointParameter.Line };
                else return null;
            }
        }

        public bool IsArc => isArc;
        public bool IsIntersectionPoint => isIntersection;

        public override void Draw(IDrawer drawer)
        {
            if (draw)
                Draw(drawer, AppSettings.Point);
        }

        public override void DrawLabel(IDrawer drawer)
        {
            if (label)
            {
                drawer.DrawString(Position.X, Position.Y, Name, AppSettings.Point, side);
            }
        }

        public void Draw(IDrawer drawer, IStyle style)
        {
            drawer.DrawPoint(Position.X, Position.Y, style, side);
        }

        public override List<Point2D> GetPoints() => new List<Point2D>() { Position };

        public ID MyId => myId;

        internal void SetDrawAndLabel(bool draw, bool label)
        {
            this.draw = draw;
            this.label = label;
        }

        internal void Delete()
        {
            DeleteRecursive();
        }

        private void DeleteRecursive()
        {
            // The loop works on a copy, because each recursive delete calls RemoveDependingPoint
            // on this point and would otherwise change the dictionary during enumeration.
            Dictionary<string, DisplaySide> dic = new Dictionary<string, DisplaySide>(NamesOfDependingPoints);
            foreach (var element in dic)
            {
                // A MIDDLE point with a MIDDLE dependent first tries the MIDDLE point of that
                // name. If none exists, the left and right points with that name are deleted
                // instead.
                if (side == DisplaySide.MIDDLE)
                {
                    if (element.Value == DisplaySide.MIDDLE)
                    {
                        Point p;
                        if ((p = myEntry.GetPoint(element.Key, element.Value)) != null)
                            p.DeleteRecursive();
                        else
                        {
                            myEntry.GetPoint(element.Key, DisplaySide.LEFT).DeleteRecursive();
                            myEntry.GetPoint(element.Key, DisplaySide.RIGHT).DeleteRecursive();
                        }
                    }
                    else
                        myEntry.GetPoint(element.Key, element.Value).DeleteRecursive();
                }
                else
                    myEntry.GetPoint(element.Key, element.Value).DeleteRecursive();
            }

            // Basic points delete their dependents but are never removed themselves.
            if (name == "L" || name == "R" || name == "A")
                return;

            // A MIDDLE point can be used by lines on both sides.
            if (side == DisplaySide.MIDDLE)
            {
                myEntry.DeleteLinesWhichUsePoint(name, DisplaySide.LEFT);
                myEntry.DeleteLinesWhichUsePoint(name, DisplaySide.RIGHT);
            }
            else
                myEntry.DeleteLinesWhichUsePoint(name, side);

            if (isArc)
                myEntry.GetArc(name, side).Delete();

            // Next the point's polyline use, the conditions tied to it at this station and its own
            // condition registration are cleared.
            myEntry.RemoveObjectFromPolylines(MyId);
            Conditions.Instance.RemoveConditionWithPoint(name, side, myEntry.Station);
            
            if (UseCondition)
                Conditions.Instance.GetCondition(PointCondition.ConditionName, side).RemovePointWhichUsesCondition(myId);

            if (name != "L" && name != "R" && name != "A")
            {
                // The point is removed from the entry and then unlinked from its from point's
                // dependents.
                myEntry.RemovePoint(MyId);
                myEntry.GetPoint(FromPoint, side).RemoveDependingPoint(name, side);
            }
        }

        public void DetachCondition(string cond)
        {
            if (UseCondition)
            {
                // Only a condition with this name is detached, and Refresh then places the point
                // by its own parameter again.
                if (PointCondition.ConditionName == cond)
                {
                    PointCondition = null;
                    Condition.Conditions.Instance.GetCondition(cond, side).RemovePointWhichUsesCondition(myId);
                    Refresh();
                }
            }
        }
    }

    public class PointArc : Point
    {
        internal PointArc(ArcData data, Entry entry, ID id) : base(data, entry, id)
        {
        }

        /// <summary>
        /// The arc is refreshed first so ArcPoint is current. The offset is then rebuilt from the
        /// from point to the arc point, and the length is taken from the arc.
        /// </summary>
        public override void Refresh()
        {
            Arc arc = myEntry.GetArc(name, side);
            arc.Refresh();
            Point point = myEntry.GetPoint(FromPoint, side);

            PointParameter = new PointParameter(
            point.Position, arc.ArcPoint);

            Position = point.Position + PointParameter.GetRelativeCoordinates(myEntry, side);
            ObjectLenght = arc.GetLenght();
        }

        internal override bool isArc => true;
        /// <summary>
        /// Arc points never take the intersection path in Refresh, and deleting one also deletes
        /// its arc.
        /// </summary>
        protected override bool isIntersection => false;
    }
}
