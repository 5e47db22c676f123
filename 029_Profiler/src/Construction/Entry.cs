/*
 * Holds the construction geometry of one station cross-section: named points, lines, arcs and
 * polylines, kept per display side so that left and right objects can share names. Construction
 * seeds a left, a middle and a right start point plus two lines joining them. After that, every
 * add, edit, lookup and removal goes through name-keyed dictionaries and through insertion-ordered
 * lists that the GetAll methods hand out. Each side point gets a level one above the point it is
 * built from. Refresh recomputes middle points level by level, then side points, lines and
 * polylines, while widening the XMin..YMax bounding box. Draw renders the sides according to the
 * global ConstructionDrawingOptions flags.
 */
using Profiler.Drawing;
using Profiler.Enums;
using Profiler.IntersectionPoint;
using Profiler.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using Format066Holder;

namespace Profiler.Construction
{
    public partial class Entry
    {
        /// <summary>
        /// Level buckets for LEFT and RIGHT only: the key is a point's Level and the value is the
        /// points of that side at that level. Middle points are never placed here, which is why
        /// getPointsOnLevel returns null for MIDDLE.
        /// </summary>
        private Dictionary<DisplaySide, Dictionary<int, List<Point>>> pointsByLevels;

        /// <summary>
        /// Level-0 anchors named "L" and "R", created in CreateBasicPoints and repositioned by
        /// SetCrownOfTheRoad.
        /// </summary>
        private Point LeftStartPoint;
        private Point RightStartPoint;

        /// <summary>
        /// Name lookups per side. Only points has a MIDDLE entry; lines and arcs have LEFT and
        /// RIGHT only, so indexing them with MIDDLE would throw KeyNotFoundException, which is why
        /// their getters test for MIDDLE first. Polylines have no side and live in a single
        /// dictionary keyed by name.
        /// </summary>
        private Dictionary<DisplaySide, Dictionary<string, Point>> points;
        private Dictionary<DisplaySide, Dictionary<string, Line>> lines;
        private Dictionary<DisplaySide, Dictionary<string, Arc>> arcs;
        private Dictionary<string, Polyline> Polylines;

        /// <summary>
        /// Cleared at the start of each Refresh so that the first coordinate passed to
        /// CheckMinAndMaxValues reseeds all four bounds instead of being compared with the previous
        /// ones.
        /// </summary>
        bool borderSet = false;

        public Entry(Station station)
        {
            // Station must be assigned before Initialize, because every ID created while seeding
            // the basic points reads Station.MyID.
            this.Station = station;

            Initialize();
        }

        /// <summary>
        /// Bounding box gathered by the last Refresh from middle points, side points and arc
        /// extents; lines and polylines do not contribute to it.
        /// </summary>
        public double XMin { get; private set; }
        public double XMax { get; private set; }
        public double YMin { get; private set; }
        public double YMax { get; private set; }

        /// <summary>
        /// The containers must exist before CreateBasicPoints writes into them. The closing Refresh
        /// sets the bounds from the start points, so XMin..YMax are valid as soon as construction
        /// ends.
        /// </summary>
        private void Initialize()
        {
            pointsByLevels = new Dictionary<DisplaySide, Dictionary<int, List<Point>>>();
            pointsByLevels.Add(DisplaySide.LEFT, new Dictionary<int, List<Point>>());
            pointsByLevels.Add(DisplaySide.RIGHT, new Dictionary<int, List<Point>>());

            points = new Dictionary<DisplaySide, Dictionary<string, Point>>();
            points.Add(DisplaySide.LEFT, new Dictionary<string, Point>());
            points.Add(DisplaySide.RIGHT, new Dictionary<string, Point>());
            points.Add(DisplaySide.MIDDLE, new Dictionary<string, Point>());

            lines = new Dictionary<DisplaySide, Dictionary<string, Line>>();
            lines.Add(DisplaySide.LEFT, new Dictionary<string, Line>());
            lines.Add(DisplaySide.RIGHT, new Dictionary<string, Line>());

            arcs = new Dictionary<DisplaySide, Dictionary<string, Arc>>();
            arcs.Add(DisplaySide.LEFT, new Dictionary<string, Arc>());
            arcs.Add(DisplaySide.RIGHT, new Dictionary<string, Arc>());

            Polylines = new Dictionary<string, Polyline>();

            // Insertion-ordered lists returned by the GetAll methods; the basic objects are the
            // first entries in them.
            PointsByAdded = new List<IPointData>();
            LinesByAdded = new List<ILineData>();
            ArcsByAdded = new List<IArcData>();
            PolylinesByAdded = new List<IPolylineData>();

            CreateBasicPoints();
            Refresh();
        }

        /// <summary>
        /// Seeds the fixed skeleton: "L" at (10, 1) on the left, "A" at (0, 0) in the middle and
        /// "R" at (10, -1) on the right, all at level 0. It also adds a default left line from L to
        /// A and a default right line from R to A. addAnyPoint counts levels up from these start
        /// points. A is stored in points only, not in pointsByLevels.
        /// </summary>
        private void CreateBasicPoints()
        {
            PointData pointData;
            ID id;

            pointData = new PointData() { Name = "L", Prefix = "", Side = DisplaySide.LEFT, FromPoint = "", Parameter = new PointParameter(PointParameterType.DEGREE, 0, 10.0d, 0.0d, false), MyCondition = new PointCondition("", 0, 0, false) };
            id = new ID(Station.MyID.AxisID, Station.MyID.StationId, pointData.Name, pointData.Side);
            LeftStartPoint = new Point(pointData, this, id);
            LeftStartPoint.Level = 0;
            LeftStartPoint.SetPosition(new Point2D(10.0d, 1));
            pointsByLevels[DisplaySide.LEFT].Add(0, new List<Point>() { LeftStartPoint });
            points[DisplaySide.LEFT].Add(LeftStartPoint.Name, LeftStartPoint);
            PointsByAdded.Add(LeftStartPoint);

            pointData = new PointData() { Name = "A", Prefix = "", Side = DisplaySide.MIDDLE, FromPoint = "", Parameter = new PointParameter(PointParameterType.DEGREE, 0, 0, 0, false), MyCondition = new PointCondition("", 0, 0, false) };
            id = new ID(Station.MyID.AxisID, Station.MyID.StationId, pointData.Name, pointData.Side);
            MiddleStartPoint = new Point(pointData, this, id);
            MiddleStartPoint.Level = 0;

            MiddleStartPoint.SetPosition(new Point2D(0, 0));
            points[DisplaySide.MIDDLE].Add(MiddleStartPoint.Name, MiddleStartPoint);
            PointsByAdded.Add(MiddleStartPoint);

            pointData = new PointData() { Name = "R", Prefix = "", Side = DisplaySide.RIGHT, FromPoint = "", Parameter = new PointParameter(PointParameterType.DEGREE, 0, 10.0d, 0.0d, false), MyCondition = new PointCondition("", 0, 0, false) };
            id = new ID(Station.MyID.AxisID, Station.MyID.StationId, pointData.Name, pointData.Side);
            RightStartPoint = new Point(pointData, this, id);
            RightStartPoint.Level = 0;
            RightStartPoint.SetPosition(new Point2D(10.0d, -1));
            pointsByLevels[DisplaySide.RIGHT].Add(0, new List<Point>() { RightStartPoint });

            PointsByAdded.Add(RightStartPoint);

            points[DisplaySide.RIGHT].Add(RightStartPoint.Name, RightStartPoint);

            LineData lineData;
            Line line;
            lineData = new LineData() { Name = BasicObjectsNames.DefaultLAName, Side = DisplaySide.LEFT, StartPoint = LeftStartPoint.Name, EndPoint = MiddleStartPoint.Name };
            id = new ID(Station.MyID.AxisID, Station.MyID.StationId, lineData.Name, lineData.Side);
            line = new Line(lineData, this, id);
            lines[DisplaySide.LEFT].Add(line.Name, line);
            LinesByAdded.Add(line);

            lineData = new LineData() { Name = BasicObjectsNames.DefaultRAName, Side = DisplaySide.RIGHT, StartPoint = RightStartPoint.Name, EndPoint = MiddleStartPoint.Name };
            id = new ID(Station.MyID.AxisID, Station.MyID.StationId, lineData.Name, lineData.Side);
            line = new Line(lineData, this, id);
            lines[DisplaySide.RIGHT].Add(line.Name, line);
            LinesByAdded.Add(line);
        }

        /// <summary>
        /// The middle start point "A"; addAnyPoint treats points whose FromPoint is "A" specially
        /// when they are also intersection points.
        /// </summary>
        Point MiddleStartPoint { get; set; }
        List<IPointData> PointsByAdded { get; set; }
        List<ILineData> LinesByAdded { get; set; }
        List<IArcData> ArcsByAdded { get; set; }
        List<IPolylineData> PolylinesByAdded { get; set; }
        public virtual Station Station { get; private set; }

        /// <summary>
        /// Dispatches on the runtime type of data, and the first cast that succeeds wins. An arc
        /// registers two objects under the same name and side: the Arc, and a PointArc built from
        /// the same ArcData, which goes into points. The returned ID is the arc's. Any other
        /// IActionData type throws a plain Exception. A name already present in the target
        /// dictionary makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public virtual ID AddNewObject(IActionData data)
        {
            PointData pdata = data as PointData;
            LineData ldata = data as LineData;
            ArcData adata = data as ArcData;
            PolylineData polyldata = data as PolylineData;
            ID myid = null;

            if (pdata != null)
            {
                Point p = addPoint(pdata);
                PointsByAdded.Add(p);
                myid = p.MyId;
            }
            else if (ldata != null)
            {
                Line l = addLine(ldata);
                LinesByAdded.Add(l);
                myid = l.MyId;
            }
            else if (adata != null)
            {
                Arc arc = addArc(adata);
                // Because the companion point shares the arc's name, GetObjectType checks arcs
                // before points, and Draw(drawer, objects) checks arcs independently of points.
                Point p = addArcPoint(adata, arc.MyId);
                ArcsByAdded.Add(arc);
                PointsByAdded.Add(p);
                myid = arc.MyId;
            }
            else if (polyldata != null)
            {
                Polyline poly = addPolyline(polyldata);
                PolylinesByAdded.Add(poly);
                myid = poly.MyId;
            }
            else throw new Exception();
            return myid;
        }

        /// <summary>
        /// Uses the same type dispatch as AddNewObject, but the object must already exist. The edit
        /// helpers look it up by Name and Side, so an unknown name yields null and the following
        /// Edit call throws NullReferenceException.
        /// </summary>
        public virtual void EditObject(IActionData data)
        {
            PointData pdata = data as PointData;
            LineData ldata = data as LineData;
            ArcData adata = data as ArcData;
            PolylineData polyldata = data as PolylineData;

            if (pdata != null)
            {
                editPoint(pdata);
            }
            else if (ldata != null)
            {
                editLine(ldata);
            }
            else if (adata != null)
            {
                editArc(adata);
            }
            else if (polyldata != null)
            {
                editPolyline(polyldata);
            }
            else throw new Exception();
        }

        /// <summary>
        /// Middle points are refreshed in ascending Level order, so a middle point is recomputed
        /// after the lower-level points it may depend on. Each pass of the while loop scans every
        /// middle point and handles those at the current level, and the loop stops once as many
        /// points as the dictionary held have been handled. Example: A at level 0 and B at level 1
        /// give count 2; pass 0 handles A (i=1), pass 1 handles B (i=2), and the loop ends. Side
        /// points, lines and arc extents follow, and polylines are refreshed last, after every
        /// point and line.
        /// </summary>
        public virtual void Refresh()
        {
            int i = 0;
            int count = points[DisplaySide.MIDDLE].Count;
            int level = 0;
            borderSet = false;
            while (i < count)
            {
                foreach (KeyValuePair<string, Point> kvp in points[DisplaySide.MIDDLE])
                    if (kvp.Value.Level == level)
                    {
                        kvp.Value.Refresh();
                        double x = kvp.Value.Position.X;
                        double y = kvp.Value.Position.Y;

                        CheckMinAndMaxValues(x, y);
                        i++;
                    }
                level++;
            }
            foreach (KeyValuePair<DisplaySide, Dictionary<int, List<Point>>> kvp in pointsByLevels)
            {
                // pointsByLevels never gets a MIDDLE entry, so this test only guards against one
                // being added.
                if (kvp.Key == DisplaySide.MIDDLE) continue;
                foreach (KeyValuePair<int, List<Point>> kkvp in kvp.Value)
                {
                    foreach (Point p in kkvp.Value)
                    {
                        p.Refresh();
                        CheckMinAndMaxValues(p.Position.X, p.Position.Y);
                    }
                }
            }
            foreach (KeyValuePair<DisplaySide, Dictionary<string, Line>> kvp in lines)
            {
                foreach (KeyValuePair<string, Line> kkvp in kvp.Value) kkvp.Value.Refresh();
            }

            foreach (KeyValuePair<DisplaySide, Dictionary<string, Arc>> kvp in arcs)
            {
                foreach (KeyValuePair<string, Arc> kkvp in kvp.Value)
                {
                    // Each arc widens the box by two corners, its minimum and maximum x/y, rather
                    // than by a single position.
                    CheckMinAndMaxValues(kkvp.Value.MinX, kkvp.Value.MinY);
                    CheckMinAndMaxValues(kkvp.Value.MaxX, kkvp.Value.MaxY);
                }
            }
            foreach (KeyValuePair<string, Polyline> kvp in Polylines) kvp.Value.Refresh();
        }

        /// <summary>
        /// Grows the bounding box to include (x, y); the first call after borderSet is cleared
        /// collapses the box onto that point. Example: feeding (0, 0), (10, 1) and (10, -1) gives X
        /// 0..10 and Y -1..1. The else branches suffice because, once min ≤ max holds, a value
        /// cannot be both below the minimum and above the maximum.
        /// </summary>
        private void CheckMinAndMaxValues(double x, double y)
        {
            if (!borderSet)
            {
                XMin = x;
                XMax = x;
                YMin = y;
                YMax = y;
                borderSet = true;
                return;
            }

            if (XMin > x) XMin = x;
            else if (XMax < x) XMax = x;

            if (YMin > y) YMin = y;
            else if (YMax < y) YMax = y;
        }

        /// <summary>
        /// Repositions the three start points from a list of at least three coordinates in L, A, R
        /// order; null falls back to the DefaultValues positions. The left point's X sign is
        /// flipped before use, so an X of 3.5 in the first entry places L at -3.5, while the R
        /// entry is applied as given.
        /// </summary>
        public void SetCrownOfTheRoad(List<Point2D> points)
        {
            if (points == null)
            {
                points = new List<Point2D>(3);
                Point2D zeroPoint = new Point2D(DefaultValues.PointL);
                points.Add(zeroPoint);
                points.Add(new Point2D(DefaultValues.PointA));
                points.Add(new Point2D(DefaultValues.PointR));
            }

            Point2D leftPoint = new(points[0]);
            leftPoint.X *= -1;
            LeftStartPoint.SetPosition(leftPoint);
            MiddleStartPoint.SetPosition(points[1]);
            RightStartPoint.SetPosition(points[2]);
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException when no point of that side has
        /// reached the requested level.
        /// </summary>
        private List<Point> getPointsOnLevel(int level, DisplaySide side)
        {
            if (side == DisplaySide.MIDDLE) return null;
            return pointsByLevels[side][level];
        }

        /// <summary>
        /// Looks on the given side first and then in the middle, so a side point hides a middle
        /// point of the same name. With side MIDDLE, both checks read the same dictionary. Returns
        /// null when no point has the name.
        /// </summary>
        public Point GetPoint(string name, DisplaySide side)
        {
            if (points[side].ContainsKey(name)) return points[side][name];
            else if (points[DisplaySide.MIDDLE].ContainsKey(name)) return points[DisplaySide.MIDDLE][name];
            return null;
        }

        public Line GetLine(string name, DisplaySide side)
        {
            if (side == DisplaySide.MIDDLE) return null;
            if (lines[side].ContainsKey(name)) return lines[side][name];
            return null;
        }

        public Arc GetArc(string name, DisplaySide side)
        {
            if (side == DisplaySide.MIDDLE) return null;
            if (arcs[side].ContainsKey(name)) return arcs[side][name];
            return null;
        }

        public Polyline GetPolyline(string name)
        {
            if (Polylines.ContainsKey(name)) return Polylines[name];
            return null;
        }

        /// <summary>
        /// Checks the middle before the side, the reverse of GetPoint(string, DisplaySide). When a
        /// side point and a middle point share a name, the two overloads therefore return different
        /// objects.
        /// </summary>
        public IPointData GetPoint(DisplaySide side, string name)
        {
            if (points[DisplaySide.MIDDLE].ContainsKey(name)) return points[DisplaySide.MIDDLE][name];
            else if (points[side].ContainsKey(name)) return points[side][name];

            return null;
        }

        /// <summary>
        /// Returns the field itself, so callers see later additions and removals. The list starts
        /// with L, A and R in that order.
        /// </summary>
        public List<IPointData> GetAllPoints()
        {
            return PointsByAdded;
        }

        public List<ILineData> GetAllLines()
        {
            return LinesByAdded;
        }

        public List<IArcData> GetAllArcs()
        {
            return ArcsByAdded;
        }

        public List<IPolylineData> GetAllPolylines()
        {
            return PolylinesByAdded;
        }

        public ILineData GetLine(DisplaySide side, string name)
        {
            if (side == DisplaySide.MIDDLE) return null;
            if (lines[side].ContainsKey(name)) return lines[side][name];
            return null;
        }

        public IArcData GetArc(DisplaySide side, string name)
        {
            if (side == DisplaySide.MIDDLE) return null;
            if (arcs[side].ContainsKey(name)) return arcs[side][name];
            return null;
        }

        public IPolylineData GetPolyline(string name, bool unused)
        {
            if (Polylines.ContainsKey(name)) return Polylines[name];
            return null;
        }

        public virtual void Clear()
        {
            LeftStartPoint.Delete();
            RightStartPoint.Delete();
            MiddleStartPoint.Delete();
        }

        /// <summary>
        /// The middle has no arc dictionary, so MIDDLE answers false without indexing.
        /// </summary>
        public virtual bool ArcExists(string name, DisplaySide side)
        {
            if (side == DisplaySide.MIDDLE) return false;
            return arcs[side].ContainsKey(name);
        }

        private Arc addArc(ArcData data)
        {
            // Every object's ID combines the station's axis and station IDs with the object's own
            // name and side; polylines are the exception and always use MIDDLE.
            ID id = new ID(Station.MyID.AxisID, Station.MyID.StationId, data.Name, data.Side);
            Arc a = new Arc(data, this, id);
            arcs[data.Side].Add(a.Name, a);
            return a;
        }

        private Line addLine(LineData data)
        {
            ID id = new ID(Station.MyID.AxisID, Station.MyID.StationId, data.Name, data.Side);
            Line l = new Line(data, this, id);
            lines[data.Side].Add(l.Name, l);
            return l;
        }

        private Point addPoint(PointData data)
        {
            ID id = new ID(Station.MyID.AxisID, Station.MyID.StationId, data.Name, data.Side);

            Point p = new Point(data, this, id);
            addAnyPoint(p);
            return p;
        }

        /// <summary>
        /// The arc's companion point. It is constructed before the side check, so a MIDDLE arc
        /// throws SideNotSupportedException before this point reaches points or pointsByLevels.
        /// </summary>
        private Point addArcPoint(ArcData data, ID id)
        {
            ID objectID = new ID(Station.MyID.AxisID, Station.MyID.StationId, data.Name, data.Side);
            Point p = new PointArc(data, this, objectID);
            if (p.Side == DisplaySide.MIDDLE) throw new SideNotSupportedException();
            addAnyPoint(p);
            return p;
        }

        /// <summary>
        /// Sets the point's level and files it. The level is one more than the level of FromPoint,
        /// which must resolve through GetPoint on the point's side or in the middle; an unknown
        /// FromPoint leaves fp null, and reading its Level throws NullReferenceException.
        /// </summary>
        private void addAnyPoint(Point p)
        {
            Point fp = GetPoint(p.FromPoint, p.Side);
            p.Level = fp.Level + 1;
            // A side point built from "A" that is also a registered intersection point takes its
            // level from its two intersecting lines instead. The level is the highest level among
            // those lines' end points plus one, and the lines named GroundLevel, HumusLine and
            // CrownOfTheRoad are skipped. Example: if the first line joins points at levels 2 and
            // 3 and the second is GroundLevel, the level becomes 4. If both lines are skipped,
            // level stays -1 and the A-based level 1 is kept.
            if (p.FromPoint == "A" && p.Side != DisplaySide.MIDDLE)
            {
                if (IntersectionPoints.Instance.DoesIntersectionPointExist(p.Name, p.Side))
                {
                    int level = -1;
                    IntersectionPointSingle ip = IntersectionPoints.Instance.GetIntersectionPoint(p.Name, p.Side);
                    string LineName = ip.firstLine;
                    if (LineName != "GroundLevel" && LineName != "HumusLine" && LineName != "CrownOfTheRoad")
                    {
                        Line l = GetLine(LineName, p.Side);
                        Point temp = this.GetPoint(l.StartPoint, l.Side);
                        Point temp2 = this.GetPoint(l.EndPoint, l.Side);
                        if (temp.Level > level) level = temp.Level;
                        if (temp2.Level > level) level = temp2.Level;
                    }
                    LineName = ip.secondLine;
                    if (LineName != "GroundLevel" && LineName != "HumusLine" && LineName != "CrownOfTheRoad")
                    {
                        Line l = GetLine(LineName, p.Side);
                        Point temp = GetPoint(l.StartPoint, l.Side);
                        Point temp2 = GetPoint(l.EndPoint, l.Side);
                        if (temp.Level > level) level = temp.Level;
                        if (temp2.Level > level) level = temp2.Level;
                    }

                    if (level != -1) p.Level = level + 1;
                }
            }

            // Middle points go only into points. Side points also go into the bucket for their
            // level, which is created on first use.
            if (p.Side == DisplaySide.MIDDLE)
            {
                points[p.Side].Add(p.Name, p);
            }
            else
            {
                points[p.Side].Add(p.Name, p);
                if (!pointsByLevels[p.Side].ContainsKey(p.Level)) pointsByLevels[p.Side].Add(p.Level, new List<Point>());
                pointsByLevels[p.Side][p.Level].Add(p);
            }
        }

        private Polyline addPolyline(PolylineData data)
        {
            // Polylines have no side, so their ID always carries MIDDLE whatever the data says.
            ID id = new ID(Station.MyID.AxisID, Station.MyID.StationId, data.Name, DisplaySide.MIDDLE);
            Polyline pl = new Polyline(data, this, id);

            Polylines.Add(pl.Name, pl);

            return pl;
        }

        private void editLine(LineData data)
        {
            Line l = GetLine(data.Name, data.Side);
            l.EditLine(data);
        }

        private void editPoint(PointData data)
        {
            Point p = GetPoint(data.Name, data.Side);

            p.EditPoint(data);
        }

        /// <summary>
        /// The PointArc that shares the arc's name is refreshed after the edit, so it is recomputed
        /// against the changed arc. GetPoint searches the arc's side first, which is where that
        /// point was filed.
        /// </summary>
        private void editArc(ArcData data)
        {
            Arc arc = GetArc(data.Name, data.Side);

            arc.EditArc(data);
            var p = GetPoint(data.Name, data.Side);
            p.Refresh();
        }

        private void editPolyline(PolylineData data)
        {
            Polyline pl = GetPolyline(data.Name);
            pl.EditPolyline(data);
        }

        /// <summary>
        /// Only LEFT and RIGHT points are searched, and a point counts only while its UseCondition
        /// flag is set, even if its ConditionName matches.
        /// </summary>
        public bool IsConditionUsed(string name)
        {
            foreach (KeyValuePair<string, Point> kvp in points[DisplaySide.LEFT])
            {
                if (!kvp.Value.UseCondition) continue;
                if (kvp.Value.ConditionName == name) return true;
            }
            foreach (KeyValuePair<string, Point> kvp in points[DisplaySide.RIGHT])
            {
                if (!kvp.Value.UseCondition) continue;
                if (kvp.Value.ConditionName == name) return true;
            }
            return false;
        }

        /// <summary>
        /// Every side point receives the call, and matching against the condition name is left to
        /// DetachCondition; middle points are not visited.
        /// </summary>
        internal void DetachConditions(string condition)
        {
            foreach (KeyValuePair<string, Point> kvp in points[DisplaySide.LEFT])
            {
                kvp.Value.DetachCondition(condition);
            }
            foreach (KeyValuePair<string, Point> kvp in points[DisplaySide.RIGHT])
            {
                kvp.Value.DetachCondition(condition);
            }
        }

        /// <summary>
        /// Looks in the middle first, then on the given side; a name found in neither throws
        /// KeyNotFoundException.
        /// </summary>
        internal Point2D GetPointPosition(string p, DisplaySide side)
        {
            if (points[DisplaySide.MIDDLE].ContainsKey(p)) return points[DisplaySide.MIDDLE][p].Position;
            return points[side][p].Position;
        }

        /// <summary>
        /// Left objects are drawn when DrawLeft or DrawBoth is set, and right objects when
        /// DrawRight or DrawBoth is set. Middle points and polylines are drawn only with DrawBoth.
        /// Within each group, every shape is issued to the drawer before any label.
        /// </summary>
        public void Draw(IDrawer drawer)
        {
            if (ConstructionDrawingOptions.DrawLeft || ConstructionDrawingOptions.DrawBoth)
            {
                DisplaySide side = DisplaySide.LEFT;

                if (ConstructionDrawingOptions.DrawPoints)
                {
                    foreach (KeyValuePair<string, Point> kvp in points[side]) kvp.Value.Draw(drawer);
                }
                if (ConstructionDrawingOptions.DrawLines)
                {
                    foreach (KeyValuePair<string, Line> kvp in lines[side]) kvp.Value.Draw(drawer);
                }
                if (ConstructionDrawingOptions.DrawArcs)
                {
                    foreach (KeyValuePair<string, Arc> kvp in arcs[side]) kvp.Value.Draw(drawer);
                }

                if (ConstructionDrawingOptions.DrawLabelsPoints)
                {
                    foreach (KeyValuePair<string, Point> kvp in points[side]) kvp.Value.DrawLabel(drawer);
                }
                if (ConstructionDrawingOptions.DrawLabelsLines)
                {
                    foreach (KeyValuePair<string, Line> kvp in lines[side]) kvp.Value.DrawLabel(drawer);
                }
                if (ConstructionDrawingOptions.DrawLabelsArcs)
                {
                    foreach (KeyValuePair<string, Arc> kvp in arcs[side]) kvp.Value.DrawLabel(drawer);
                }
            }
            if (ConstructionDrawingOptions.DrawRight || ConstructionDrawingOptions.DrawBoth)
            {
                DisplaySide side = DisplaySide.RIGHT;

                if (ConstructionDrawingOptions.DrawPoints)
                {
                    foreach (KeyValuePair<string, Point> kvp in points[side]) kvp.Value.Draw(drawer);
                }
                if (ConstructionDrawingOptions.DrawLines)
                {
                    foreach (KeyValuePair<string, Line> kvp in lines[side]) kvp.Value.Draw(drawer);
                }
                if (ConstructionDrawingOptions.DrawArcs)
                {
                    foreach (KeyValuePair<string, Arc> kvp in arcs[side]) kvp.Value.Draw(drawer);
                }
                if (ConstructionDrawingOptions.DrawLabelsPoints)
                {
                    foreach (KeyValuePair<string, Point> kvp in points[side]) kvp.Value.DrawLabel(drawer);
                }
                if (ConstructionDrawingOptions.DrawLabelsLines)
                {
                    foreach (KeyValuePair<string, Line> kvp in lines[side]) kvp.Value.DrawLabel(drawer);
                }
                if (ConstructionDrawingOptions.DrawLabelsArcs)
                {
                    foreach (KeyValuePair<string, Arc> kvp in arcs[side]) kvp.Value.DrawLabel(drawer);
                }
            }

            if (ConstructionDrawingOptions.DrawBoth)
            {
                if (ConstructionDrawingOptions.DrawPoints)
                {
                    foreach (KeyValuePair<string, Point> kvp in points[DisplaySide.MIDDLE]) kvp.Value.Draw(drawer);
                }
                if (ConstructionDrawingOptions.DrawPolylines)
                {
                    foreach (KeyValuePair<string, Polyline> kvp in Polylines) kvp.Value.Draw(drawer);
                }

                if (ConstructionDrawingOptions.DrawLabelsPoints)
                {
                    foreach (KeyValuePair<string, Point> kvp in points[DisplaySide.MIDDLE]) kvp.Value.DrawLabel(drawer);
                }
                if (ConstructionDrawingOptions.DrawLabelsPolylines)
                {
                    foreach (KeyValuePair<string, Polyline> kvp in Polylines) kvp.Value.DrawLabel(drawer);
                }
            }
        }

        /// <summary>
        /// Draws only the listed objects. For a side ID, a point wins over a line of the same name,
        /// while arcs are checked separately, so an arc ID draws both its companion PointArc and
        /// the arc. For a middle ID, a name that is not a middle point is treated as a polyline
        /// without a check, and it must exist or the indexer throws KeyNotFoundException.
        /// </summary>
        public void Draw(IDrawer drawer, List<ID> objects)
        {
            foreach (ID id in objects)
            {
                if (id.ObjectSide != DisplaySide.MIDDLE)
                {
                    if (points[id.ObjectSide].ContainsKey(id.ObjectName)) points[id.ObjectSide][id.ObjectName].Draw(drawer);
                    else if (lines[id.ObjectSide].ContainsKey(id.ObjectName)) lines[id.ObjectSide][id.ObjectName].Draw(drawer);

                    if (arcs[id.ObjectSide].ContainsKey(id.ObjectName)) arcs[id.ObjectSide][id.ObjectName].Draw(drawer);
                }
                else
                {
                    if (points[DisplaySide.MIDDLE].ContainsKey(id.ObjectName)) points[DisplaySide.MIDDLE][id.ObjectName].Draw(drawer);
                    else Polylines[id.ObjectName].Draw(drawer);
                }
            }
        }

        /// <summary>
        /// Calls Station.Refresh at most once, and only when some registered intersection point's
        /// name and side resolve to a point here. Because of the GetPoint fallback, a middle point
        /// of that name also matches.
        /// </summary>
        public void RefreshIntersectionPoints()
        {
            foreach (IIntersectionPoint p in IntersectionPoints.Instance.GetAllIntersectionPoints())
                if (GetPoint(p.Name, p.Side) != null)
                {
                    this.Station.Refresh();
                    break;
                }
        }

        /// <summary>
        /// The kind comes from GetObjectType, so an unknown ID throws there before any dictionary
        /// is indexed; polylines are found by name alone.
        /// </summary>
        internal List<Point2D> GetPositionsOfObject(ID id)
        {
            ObjectType type = GetObjectType(id);
            switch (type)
            {
                case ObjectType.POINT:
                    return points[id.ObjectSide][id.ObjectName].GetPoints();
                case ObjectType.LINE:
                    return lines[id.ObjectSide][id.ObjectName].GetPoints();
                case ObjectType.ARC:
                    return arcs[id.ObjectSide][id.ObjectName].GetPoints();
                case ObjectType.POLYLINE:
                    return Polylines[id.ObjectName].GetPoints();
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Arcs are checked before points because each arc has a PointArc of the same name in
        /// points; checked the other way round, an arc ID would come back as POINT. MIDDLE IDs skip
        /// the arc and line checks, since those dictionaries have no MIDDLE entry. An ID matching
        /// nothing throws a plain Exception.
        /// </summary>
        internal ObjectType GetObjectType(ID id)
        {
            if (id.ObjectSide != DisplaySide.MIDDLE)
                if (arcs[id.ObjectSide].ContainsKey(id.ObjectName)) return ObjectType.ARC;
            if (points[id.ObjectSide].ContainsKey(id.ObjectName)) return ObjectType.POINT;
            else
            {
                if (id.ObjectSide != DisplaySide.MIDDLE)
                    if (lines[id.ObjectSide].ContainsKey(id.ObjectName)) return ObjectType.LINE;
                if (Polylines.ContainsKey(id.ObjectName)) return ObjectType.POLYLINE;
            }
            throw new Exception();
        }

        /// <summary>
        /// Matching lines are collected first and deleted afterwards, so lines[side] is not being
        /// enumerated while Delete runs.
        /// </summary>
        internal void DeleteLinesWhichUsePoint(string name, DisplaySide side)
        {
            List<Line> l = new List<Line>();
            foreach (Line li in lines[side].Values)
                if (li.UsesPoint(name)) l.Add(li);

            foreach (Line li in l)
            {
                li.Delete();
            }
        }

        /// <summary>
        /// Iterates over a snapshot of the polylines so the dictionary is not enumerated while
        /// Delete runs. A polyline left with fewer than two objects after id is dropped is deleted;
        /// for example, one that joined exactly two objects loses one and goes.
        /// </summary>
        internal void RemoveObjectFromPolylines(ID id)
        {
            List<Polyline> l = new List<Polyline>(Polylines.Values.ToList());

            foreach (Polyline p in l)
            {
                p.RemoveObjectIfUsed(id);
                if (p.Objects.Count < 2) p.Delete();
            }
        }

        /// <summary>
        /// The level bucket is found through the point's Level, so the point is taken out of its
        /// bucket before it leaves points; the reverse order would make the bucket lookup throw
        /// KeyNotFoundException. Middle points have no bucket.
        /// </summary>
        internal void RemovePoint(ID id)
        {
            PointsByAdded.Remove(points[id.ObjectSide][id.ObjectName]);
            if (id.ObjectSide != DisplaySide.MIDDLE)
                pointsByLevels[id.ObjectSide][points[id.ObjectSide][id.ObjectName].Level].Remove(points[id.ObjectSide][id.ObjectName]);
            else
                points[id.ObjectSide].Remove(id.ObjectName);

            points[id.ObjectSide].Remove(id.ObjectName);
        }

        /// <summary>
        /// Both removals index the dictionaries directly, so the ID must name an existing object on
        /// that side or KeyNotFoundException is thrown.
        /// </summary>
        internal void RemoveLine(ID id)
        {
            LinesByAdded.Remove(lines[id.ObjectSide][id.ObjectName]);
            lines[id.ObjectSide].Remove(id.ObjectName);
        }

        internal void RemoveArc(ID id)
        {
            ArcsByAdded.Remove(arcs[id.ObjectSide][id.ObjectName]);
            arcs[id.ObjectSide].Remove(id.ObjectName);
        }

        internal void RemovePolyline(ID id)
        {
            PolylinesByAdded.Remove(Polylines[id.ObjectName]);
            Polylines.Remove(id.ObjectName);
        }

        /// <summary>
        /// Lookup order is side points, polylines, lines, then arcs. An arc's name first matches
        /// its companion PointArc in points, so for an arc only that point's Delete is called here.
        /// </summary>
        public virtual void DeleteObject(string name, DisplaySide side)
        {
            if (points[side].ContainsKey(name)) points[side][name].Delete();
            else if (Polylines.ContainsKey(name)) Polylines[name].Delete();
            else if (lines[side].ContainsKey(name)) lines[side][name].Delete();
            else if (arcs[side].ContainsKey(name)) arcs[side][name].Delete();
        }

        /// <summary>
        /// A name is free when no point on that side and no polyline uses it. A MIDDLE name must
        /// also be unused by the points, lines and arcs of both LEFT and RIGHT. A side name is
        /// checked against that side only, so left and right may reuse each other's names.
        /// </summary>
        internal bool IsNameAllowed(string name, DisplaySide side)
        {
            if (points[side].ContainsKey(name)) return false;
            else if (Polylines.ContainsKey(name)) return false;
            else
            {
                if (side == DisplaySide.MIDDLE)
                {
                    if (NameUsed(name, DisplaySide.LEFT)) return false;
                    if (NameUsed(name, DisplaySide.RIGHT)) return false;
                }
                else
                {
                    if (NameUsed(name, side)) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks points, lines and arcs of one side; it is only ever called with LEFT or RIGHT,
        /// because lines and arcs have no MIDDLE dictionary.
        /// </summary>
        private bool NameUsed(string name, DisplaySide side)
        {
            if (points[side].ContainsKey(name)) return true;
            else if (lines[side].ContainsKey(name)) return true;
            else if (arcs[side].ContainsKey(name)) return true;

            return false;
        }

        /// <summary>
        /// True as soon as any polyline's Level equals levelline; false when there are no
        /// polylines.
        /// </summary>
        internal bool DoesPolylineExists(int levelline)
        {
            foreach (KeyValuePair<string, Polyline> kvp in Polylines)
            {
                if (kvp.Value.Level == levelline) return true;
            }
            return false;
        }
    }
}
