/*
 * Presents the stations in the current selection as one station. ApplyNewSelection builds, per
 * side, the lists of point, line, arc and polyline names that every selected station has, plus
 * insertion-ordered key maps used for listing. Additions, edits, deletions, refresh and flag
 * changes are forwarded to every selected station, and the name lists are updated alongside so
 * they keep matching. Lookups, drawing, bounds and level line data come from the first selected
 * station, limited to the shared names. With an empty selection most methods return early with
 * null, false or a fixed default, and ApplyNewSelection must run before anything reads the name
 * lists, which are null until then.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;

using Format066Holder;

using Profiler.Drawing;
using Profiler.Enums;
using Profiler.Select;
namespace Profiler.Construction
{
    //1 File for 1 axis, not for 1 X file
    //All stations write same axis
    public class StationMultiple : Station
    {
        #region Private Members
        /// <summary>
        /// Names shared by all selected stations, keyed by side; points get LEFT, RIGHT and MIDDLE
        /// lists, lines and arcs get only LEFT and RIGHT, and polylines use one list with no side.
        /// </summary>
        Dictionary<DisplaySide, List<string>> points;
        Dictionary<DisplaySide, List<string>> lines;
        Dictionary<DisplaySide, List<string>> arcs;
        List<string> polylines;

        /// <summary>
        /// Key-only maps whose values are always null and whose keys are ID(0, 0, name, side), with
        /// MIDDLE for polylines; they keep insertion order for the GetAll methods, while the plain
        /// lists answer membership checks.
        /// </summary>
        OrderedDictionary linesByAdded;
        OrderedDictionary arcsByAdded;
        OrderedDictionary polylinesByAdded;

        /// <summary>
        /// First selected station, or null when the selection is null or empty; nearly every method
        /// checks it to return early, and it supplies the geometry for all reads.
        /// </summary>
        private Station first { get { if (selectedStations == null || selectedStations.Count == 0) return null; else return selectedStations[0]; } }

        /// <summary>
        /// Read from Selection on every access, so the station set follows the live selection, but
        /// the name lists only change when ApplyNewSelection or the add, delete and clear methods
        /// run.
        /// </summary>
        private List<Station> selectedStations { get { return Selection.SelectedStations; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Init a MultipleStation that cannot be used to end calculations on.
        /// </summary>
        public StationMultiple() : base(new ID(Provider.MultipleAxis.MyId, 1, "", DisplaySide.MIDDLE),
            Provider.MultipleAxis)
        {
            // The name lists and ordered maps are left null here and are only created by
            // ApplyNewSelection.
            usedNames = new Dictionary<string, DisplaySide>();
        }
        #endregion
        #region Private Properties
        private OrderedDictionary pointsByAdded
        {
            get;
            set;
        }
        #endregion
        #region Protected Properties
        protected Dictionary<string, DisplaySide> usedNames
        {
            get;
            set;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Rebuilds all name lists as the intersection of the selected stations: the first station
        /// seeds every list and map, and each later station drops any name its GetXForEdit lookup
        /// returns null for. For example, if the first station has left points P1, P2 and P3 and
        /// the second has only P1 and P3, points[LEFT] becomes [P1, P3] and P2's key leaves
        /// pointsByAdded. Order follows the first station, and an empty selection leaves every list
        /// empty.
        /// </summary>
        public void ApplyNewSelection()
        {
            points = new Dictionary<DisplaySide, List<string>>();
            points.Add(DisplaySide.LEFT, new List<string>());
            points.Add(DisplaySide.RIGHT, new List<string>());
            points.Add(DisplaySide.MIDDLE, new List<string>());
            lines = new Dictionary<DisplaySide, List<string>>();
            lines.Add(DisplaySide.LEFT, new List<string>());
            lines.Add(DisplaySide.RIGHT, new List<string>());
            arcs = new Dictionary<DisplaySide, List<string>>();
            arcs.Add(DisplaySide.LEFT, new List<string>());
            arcs.Add(DisplaySide.RIGHT, new List<string>());
            polylines = new List<string>();

            pointsByAdded = new OrderedDictionary();
            linesByAdded = new OrderedDictionary();
            arcsByAdded = new OrderedDictionary();
            polylinesByAdded = new OrderedDictionary();
            // Set once the first station has seeded the lists; every later station only filters
            // them.
            bool flag = false;
            foreach (Station station in selectedStations)
            {
                if (!flag)
                {
                    flag = true;
                    foreach (Point pointData in station.GetAllPoints())
                    {
                        points[pointData.Side].Add(pointData.Name);
                        // The *ByAdded maps are seeded from the first station and are filtered by
                        // later stations together with points, lines, arcs and polylines.
                        pointsByAdded.Add(new ID(0, 0, pointData.Name, pointData.Side), null);
                    }
                    // Lines and arcs are listed under their own side, polylines in the single
                    // side-less list.
                    foreach (Line lineData in station.GetAllLines())
                    {
                        lines[lineData.Side].Add(lineData.Name);
                        linesByAdded.Add(new ID(0, 0, lineData.Name, lineData.Side), null);
                    }
                    foreach (Arc arcData in station.GetAllArcs())
                    {
                        arcs[arcData.Side].Add(arcData.Name);
                        arcsByAdded.Add(new ID(0, 0, arcData.Name, arcData.Side), null);
                    }
                    foreach (Polyline polylineData in station.GetAllPolylines())
                    {
                        polylines.Add(polylineData.Name);
                        polylinesByAdded.Add(new ID(0, 0, polylineData.Name, DisplaySide.MIDDLE), null);
                    }
                }
                else
                {
                    // Surviving names go into a new list that then replaces the old one, since
                    // removing from a list inside a foreach over it would throw.
                    List<string> temp = new List<string>();
                    foreach (string pointData in points[DisplaySide.LEFT])
                    {
                        // A null means this station lacks the name on this side, so the name is
                        // dropped from both the list and the ordered map.
                        if (station.GetPointForEdit(pointData, DisplaySide.LEFT)!=null)
                            temp.Add(pointData);
                        else
                            pointsByAdded.Remove(new ID(0, 0, pointData, DisplaySide.LEFT));
                    }
                    points[DisplaySide.LEFT] = temp;
                    temp = new List<string>();
                    foreach (string pointData in points[DisplaySide.RIGHT])
                    {
                        if (station.GetPointForEdit(pointData, DisplaySide.RIGHT)!=null)
                            temp.Add(pointData);
                        else
                            pointsByAdded.Remove(new ID(0, 0, pointData, DisplaySide.RIGHT));
                    }
                    points[DisplaySide.RIGHT] = temp;
                    temp = new List<string>();
                    // MIDDLE points are filtered as well; lines and arcs have no MIDDLE list to
                    // filter.
                    foreach (string pointData in points[DisplaySide.MIDDLE])
                    {
                        if (station.GetPointForEdit(pointData, DisplaySide.MIDDLE)!=null)
                            temp.Add(pointData);
                        else
                            pointsByAdded.Remove(new ID(0, 0, pointData, DisplaySide.MIDDLE));
                    }
                    points[DisplaySide.MIDDLE] = temp;
                    temp = new List<string>();
                    foreach (string lineData in lines[DisplaySide.LEFT])
                    {
                        if (station.GetLineForEdit(lineData, DisplaySide.LEFT)!=null)
                            temp.Add(lineData);
                        else
                            linesByAdded.Remove(new ID(0, 0, lineData, DisplaySide.LEFT));
                    }
                    lines[DisplaySide.LEFT] = temp;
                    temp = new List<string>();
                    foreach (string lineData in lines[DisplaySide.RIGHT])
                    {
                        if (station.GetLineForEdit(lineData, DisplaySide.RIGHT)!=null)
                            temp.Add(lineData);
                        else
                            linesByAdded.Remove(new ID(0, 0, lineData, DisplaySide.RIGHT));
                    }
                    lines[DisplaySide.RIGHT] = temp;
                    temp = new List<string>();
                    foreach (string arcData in arcs[DisplaySide.LEFT])
                    {
                        if (station.GetArcForEdit(arcData, DisplaySide.LEFT)!=null)
                            temp.Add(arcData);
                        else
                            arcsByAdded.Remove(new ID(0, 0, arcData, DisplaySide.LEFT));
                    }
                    arcs[DisplaySide.LEFT] = temp;
                    temp = new List<string>();
                    foreach (string arcData in arcs[DisplaySide.RIGHT])
                    {
                        if (station.GetArcForEdit(arcData, DisplaySide.RIGHT)!=null)
                            temp.Add(arcData);
                        else
                            arcsByAdded.Remove(new ID(0, 0, arcData, DisplaySide.RIGHT));
                    }
                    arcs[DisplaySide.RIGHT] = temp;
                    temp = new List<string>();
                    // Polylines are matched by name only, without a side.
                    foreach (string polylineData in polylines)
                    {
                        if (station.GetPolylineForEdit(polylineData)!=null)
                            temp.Add(polylineData);
                        else
                            polylinesByAdded.Remove(new ID(0, 0, polylineData, DisplaySide.MIDDLE));
                    }
                    polylines = temp;
                }
            }
            
        }

        /// <summary>
        /// Bounds come from the first station; without a selection the fixed point (-2, -2) is
        /// returned here and (2, 2) by MaxValues.
        /// </summary>
        internal override Point2D MinValues()
        {
            if (first == null) return new Point2D(-2, -2);
            else return first.MinValues();
        }
        internal override Point2D MaxValues()
        {
            if (first == null) return new Point2D(2, 2);
            else return first.MaxValues();

        }
        
        /// <summary>
        /// Draws all Elements of the construction on the provided drawer, if selected.
        /// Also draws the StationLevelSingle.
        /// </summary>
        public override void Draw(IDrawer drawer)
        {
            // Nothing is drawn without a selection; all geometry below is fetched from the first
            // station, but only for names in the shared lists.
            if (first == null) return;

            // In level-line mode only the first station's level lines are drawn and no
            // construction objects.
            if (Provider.Instance.Displayed == DisplayedOptions.LEVELLINES)
            {
                first.StationLevel.Draw(drawer);
            }
            else
            {

                // The left side draws when DrawLeft or DrawBoth is set; within a side every kind
                // of shape is drawn first and all labels come after them.
                if (ConstructionDrawingOptions.DrawLeft || ConstructionDrawingOptions.DrawBoth)
                {
                    DisplaySide side = DisplaySide.LEFT;
                    if (ConstructionDrawingOptions.DrawPoints)
                    {
                        foreach (string point in this.points[side])
                        {
                            (first.GetPointForEdit(point, DisplaySide.LEFT) as Point).Draw(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLines)
                    {
                        foreach (string point in this.lines[side])
                        {
                            (first.GetLineForEdit(point, DisplaySide.LEFT) as Line).Draw(drawer);
                        }
                    }
                    // Each arc is drawn together with the point that has the same name on this
                    // side, also looked up in the first station.
                    if (ConstructionDrawingOptions.DrawArcs)
                    {
                        foreach (string point in this.arcs[side])
                        {
                            (first.GetArcForEdit(point, DisplaySide.LEFT) as Arc).Draw(drawer);
                            (first.GetPointForEdit(point, DisplaySide.LEFT) as Point).Draw(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLabelsPoints)
                    {
                        foreach (string point in this.points[side])
                        {
                            (first.GetPointForEdit(point, DisplaySide.LEFT) as Point).DrawLabel(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLabelsLines)
                    {
                        foreach (string point in this.lines[side])
                        {
                            (first.GetLineForEdit(point, DisplaySide.LEFT) as Line).DrawLabel(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLabelsArcs)
                    {
                        foreach (string point in this.arcs[side])
                        {
                            (first.GetArcForEdit(point, DisplaySide.LEFT) as Arc).DrawLabel(drawer);
                            (first.GetPointForEdit(point, DisplaySide.LEFT) as Point).DrawLabel(drawer);
                        }
                    }
                }

                // Same sequence as the left side, for the right side.
                if (ConstructionDrawingOptions.DrawRight || ConstructionDrawingOptions.DrawBoth)
                {
                    DisplaySide side = DisplaySide.RIGHT;

                    if (ConstructionDrawingOptions.DrawPoints)
                    {
                        foreach (string point in this.points[side])
                        {
                            (first.GetPointForEdit(point, DisplaySide.RIGHT) as Point).Draw(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLines)
                    {
                        foreach (string point in this.lines[side])
                        {

                            (first.GetLineForEdit(point, DisplaySide.RIGHT) as Line).Draw(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawArcs)
                    {
                        foreach (string point in this.arcs[side])
                        {
                            (first.GetArcForEdit(point, DisplaySide.RIGHT) as Arc).Draw(drawer);
                            (first.GetPointForEdit(point, DisplaySide.RIGHT) as Point).Draw(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLabelsPoints)
                    {
                        foreach (string point in this.points[side])
                        {
                            (first.GetPointForEdit(point, DisplaySide.RIGHT) as Point).DrawLabel(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLabelsLines)
                    {
                        foreach (string point in this.lines[side])
                        {
                            (first.GetLineForEdit(point, DisplaySide.RIGHT) as Line).DrawLabel(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLabelsArcs)
                    {
                        foreach (string point in this.arcs[side])
                        {
                            (first.GetArcForEdit(point, DisplaySide.RIGHT) as Arc).DrawLabel(drawer);
                            (first.GetPointForEdit(point, DisplaySide.RIGHT) as Point).DrawLabel(drawer);
                        }
                    }
                }

                // MIDDLE points and polylines draw only when DrawBoth is set; DrawLeft or
                // DrawRight alone skips them.
                if (ConstructionDrawingOptions.DrawBoth)
                {
                    DisplaySide side = DisplaySide.MIDDLE;

                    if (ConstructionDrawingOptions.DrawPoints)
                    {
                        foreach (string point in this.points[side])
                        {
                            (first.GetPointForEdit(point, DisplaySide.MIDDLE) as Point).Draw(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawPolylines)
                    {
                        foreach (string polyline in this.polylines)
                        {
                            (first.GetPolylineForEdit(polyline) as Polyline).Draw(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLabelsPoints)
                    {
                        foreach (string point in this.points[side])
                        {
                            (first.GetPointForEdit(point, DisplaySide.MIDDLE) as Point).DrawLabel(drawer);
                        }
                    }
                    if (ConstructionDrawingOptions.DrawLabelsPolylines)
                    {
                        foreach (string polyline in this.polylines)
                        {
                            (first.GetPolylineForEdit(polyline) as Polyline).DrawLabel(drawer);
                        }
                    }
                }
                // Ground level and humus line come from the first station's level and draw
                // regardless of the side options.
                if (ConstructionDrawingOptions.DrawGroundLevel) first.StationLevel.DrawGroundLevel(drawer);
                if (ConstructionDrawingOptions.DrawHumusLine) first.StationLevel.DrawHumusLine(drawer);
            }
        }
        /// <summary>
        /// Draws all Points of the construction on the provided drawer, that are
        /// not excluded in the other <see cref="ID"/>s. Also draws the selected <see cref="ID"/>s and relevant lines for
        /// security.
        /// </summary>
        public override void Draw(IDrawer drawer, List<ID> objects)
        {
            if (first == null) return;
            foreach (ID objectID in objects)
            {
                first.Draw(drawer, objects);
            }
        }
        /// <summary>
        /// A name is allowed only if every selected station allows it for that side; with no
        /// selection nothing is allowed.
        /// </summary>
        public override bool IsNameAllowed(string name, DisplaySide side)
        {
            if (first == null) return false;
            foreach (Station station in selectedStations)
            {
                if (!station.IsNameAllowed(name, side)) return false;
            }
            return true;
        }
        /// <summary>
        /// Refreshes all selected stations.
        /// </summary>
        public override void Refresh()
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.Refresh();
        }
        internal override void DetachCondition(string condition)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.DetachCondition(condition);
        }
        /// <summary>
        /// Forwards the data to every selected station first, then records the new name in the
        /// shared list and ordered map of the matching data kind; if a station throws, the name
        /// lists stay unchanged.
        /// </summary>
        public override void AddConstructionObject(IActionData data)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.AddConstructionObject(data);
            // Each as-cast yields null when data is not of that type, so only branches for
            // matching types run, and data of any other type is forwarded but not recorded.
            PointData pointData = data as PointData;
            LineData lineData = data as LineData;
            ArcData arcData = data as ArcData;
            PolylineData polylineData = data as PolylineData;
            if (pointData != null)
            {
                points[pointData.Side].Add(pointData.Name);
                pointsByAdded.Add(new ID(0, 0, pointData.Name, pointData.Side), null);
            }
            if (lineData != null)
            {
                lines[lineData.Side].Add(lineData.Name);
                linesByAdded.Add(new ID(0, 0, lineData.Name, lineData.Side), null);
            }
            if (arcData != null)
            {
                arcs[arcData.Side].Add(arcData.Name);
                arcsByAdded.Add(new ID(0, 0, arcData.Name, arcData.Side), null);
            }
            if (polylineData != null)
            {
                // Polyline keys always use MIDDLE, as in ApplyNewSelection, so removals elsewhere
                // build the same key.
                polylines.Add(polylineData.Name);
                polylinesByAdded.Add(new ID(0, 0, polylineData.Name, DisplaySide.MIDDLE), null);
            }
        }

        /// <summary>
        /// Only forwards to the stations; the shared name lists are not touched.
        /// </summary>
        public override void EditConstructionObject(IActionData data)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.EditConstructionObject(data);
        }


        /// <summary>
        /// Removes the name from the shared lists, deletes it in every selected station, then
        /// re-reads the first station to drop any further names it no longer returns, which covers
        /// objects the stations removed along with the deleted one.
        /// </summary>
        public override void DeleteConstructionObject(string name, DisplaySide side)
        {
            if (first == null) return;
            // The type is read from the first station before any station deletes the object, and
            // both switches below depend on it; the id uses the first station's axis and station
            // ids.
            ObjectType objType = first.GetConstructionObjectType(new ID(first.MyID.AxisID, first.MyID.StationId, name, side));
            switch(objType)
            {
                case ObjectType.POINT:
                    points[side].Remove(name);
                    pointsByAdded.Remove(new ID(0, 0, name, side));
                    break;
                case ObjectType.LINE:
                    lines[side].Remove(name);
                    linesByAdded.Remove(new ID(0, 0, name, side));
                    break;
                case ObjectType.ARC:
                    arcs[side].Remove(name);
                    arcsByAdded.Remove(new ID(0, 0, name, side));
                    break;
                case ObjectType.POLYLINE:
                    polylines.Remove(name);
                    polylinesByAdded.Remove(new ID(0, 0, name, DisplaySide.MIDDLE));
                    break;
            }

            // The cleanup below has to run after this, since it checks what the first station
            // still returns once the deletion is done.
            foreach (Station station in selectedStations)
                station.DeleteConstructionObject(name, side);

            List<string> temp;
            switch (objType)
            {
                // Deleting a point or an arc triggers a full recheck: MIDDLE points, then points,
                // lines and arcs on the same side, then all polylines. For example, after deleting
                // left point A, if the first station no longer returns left line L, L leaves
                // lines[LEFT] and linesByAdded.
                case ObjectType.POINT:
                case ObjectType.ARC:
                    temp = new List<string>();
                    foreach (string pointdata in points[DisplaySide.MIDDLE])
                    {
                        if (first.GetPointForEdit(pointdata, DisplaySide.MIDDLE) != null)
                            temp.Add(pointdata);

                    }
                    points[DisplaySide.MIDDLE] = temp;
                    temp = new List<string>();
                    // Missing names are gathered first and removed in a second loop, since
                    // removing from points[side] inside its own foreach would throw.
                    foreach (string point in points[side])
                    {
                        if (first.GetPointForEdit(point, side) == null)
                            temp.Add(point);
                    }
                    foreach (string point in temp)
                    {
                        pointsByAdded.Remove(new ID(0, 0, point, side));
                        points[side].Remove(point);
                    }
                    temp = new List<string>();
                    // lines and arcs have no MIDDLE entry, so for a MIDDLE deletion an empty list
                    // is used and nothing is checked.
                    foreach (string line in lines.ContainsKey(side) ? lines[side] : new List<string>())
                    {
                        if (first.GetLineForEdit(line, side) == null)
                            temp.Add(line);
                    }
                    foreach (string line in temp)
                    {
                        linesByAdded.Remove(new ID(0, 0, line, side));
                        lines[side].Remove(line);
                    }
                    temp = new List<string>();
                    foreach (string arc in arcs.ContainsKey(side) ? arcs[side] : new List<string>())
                    {
                        if (first.GetArcForEdit(arc, side) == null)
                            temp.Add(arc);
                    }
                    foreach (string arc in temp)
                    {
                        arcsByAdded.Remove(new ID(0, 0, arc, side));
                        arcs[side].Remove(arc);
                    }
                    temp = new List<string>();
                    foreach (string polyline in polylines)
                    {
                        if (first.GetPolylineForEdit(polyline) == null)
                            temp.Add(polyline);
                    }
                    foreach (string polyline in temp)
                    {
                        polylinesByAdded.Remove(new ID(0, 0, polyline, DisplaySide.MIDDLE));
                        polylines.Remove(polyline);
                    }
                    break;
                // Deleting a line only rechecks polylines; points and arcs are not revisited.
                case ObjectType.LINE:
                    temp = new List<string>();
                    foreach (string polyline in polylines)
                    {
                        if (first.GetPolylineForEdit(polyline) == null)
                            temp.Add(polyline);
                    }
                    foreach (string polyline in temp)
                    {
                        polylinesByAdded.Remove(new ID(0, 0, polyline, DisplaySide.MIDDLE));
                        polylines.Remove(polyline);
                    }
                    break;
                // A polyline deletion needs no cleanup beyond the removal at the top.
                case ObjectType.POLYLINE:
                    break;
            }
        }

        /// <summary>
        /// Clears the shared objects and all selected stations.
        /// </summary>
        public override void Clear()
        {
            // Clears the shared lists before the stations and, unlike the other methods, does not
            // check first, so it relies on ApplyNewSelection having created the lists.
            points[DisplaySide.LEFT].Clear();
            points[DisplaySide.RIGHT].Clear();
            points[DisplaySide.MIDDLE].Clear();
            lines[DisplaySide.LEFT].Clear();
            lines[DisplaySide.RIGHT].Clear();
            arcs[DisplaySide.LEFT].Clear();
            arcs[DisplaySide.RIGHT].Clear();
            polylines.Clear();
            pointsByAdded.Clear();
            linesByAdded.Clear();
            arcsByAdded.Clear();
            polylinesByAdded.Clear();
            // A null selection skips the stations, but the shared lists are already cleared by
            // then.
            if (selectedStations!=null) 
            {
                foreach (Station station in selectedStations)
                    station.Clear();
            }
        }
        internal override void ApplyPolyline(ID data)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.ApplyPolyline(data);
        }
        /// <summary>
        /// Level lines are added to every selected station; the shared name lists do not track
        /// them.
        /// </summary>
        public override void AddNewLevelline(int level, List<Point2D> points)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.AddNewLevelline(level, points);
        }
        public override void AddNewLevelline(int level, List<Point2D> points, string name)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.AddNewLevelline(level, points, name);
        }

        /// <summary>
        /// Draw and label flag changes are passed unchanged to every selected station, as in the
        /// arc and polyline variants below.
        /// </summary>
        internal override void PointDrawLabelChanged(ID id, bool draw, bool label)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.PointDrawLabelChanged(id, draw, label);
        }

        internal override void LineDrawLabelChanged(ID id, bool draw, bool label)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.LineDrawLabelChanged(id, draw, label);
        }

        internal override void ArcDrawLabelChanged(ID id, bool draw, bool label)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.ArcDrawLabelChanged(id, draw, label);
        }
        internal override void PolylineDrawLabelChanged(ID id, bool draw, bool label)
        {
            if (first == null) return;
            foreach (Station station in selectedStations)
                station.PolylineDrawLabelChanged(id, draw, label);
        }
        /// <summary>
        /// Resolves each key of pointsByAdded in insertion order through the first station, so the
        /// result holds only shared points, ordered as in the first station followed by later
        /// additions; it returns null rather than an empty list when nothing is selected.
        /// </summary>
        public override List<IPointData> GetAllPoints()
        {
            if (first == null) return null;
            List<IPointData> tmp = new List<IPointData>();
            foreach (DictionaryEntry temp in pointsByAdded)
            {
                ID id = (ID)temp.Key;
                tmp.Add(first.GetPointForEdit(id.ObjectName, id.ObjectSide));
            }
            return tmp;
        }

        /// <summary>
        /// Same as GetAllPoints, using linesByAdded.
        /// </summary>
        public override List<ILineData> GetAllLines()
        {
            if (first == null) return null;
            List<ILineData> tmp = new List<ILineData>();
            foreach (DictionaryEntry temp in linesByAdded)
            {
                ID id = (ID)temp.Key;
                tmp.Add(first.GetLineForEdit(id.ObjectName, id.ObjectSide));
            }
            return tmp;
        }

        public override List<IArcData> GetAllArcs()
        {
            if (first == null) return null;
            List<IArcData> tmp = new List<IArcData>();
            foreach (DictionaryEntry temp in arcsByAdded)
            {
                ID id = (ID)temp.Key;
                tmp.Add(first.GetArcForEdit(id.ObjectName, id.ObjectSide));
            }
            return tmp;
        }

        /// <summary>
        /// Polylines are resolved by name alone; the key's MIDDLE side is not used.
        /// </summary>
        public override List<IPolylineData> GetAllPolylines()
        {
            if (first == null) return null;
            List<IPolylineData> tmp = new List<IPolylineData>();
            foreach (DictionaryEntry temp in polylinesByAdded)
            {
                ID id = (ID)temp.Key;
                tmp.Add(first.GetPolylineForEdit(id.ObjectName));
            }
            return tmp;
        }
        /// <summary>
        /// Gets a <see cref="IPointData"/> derived from the <see cref="StationSingle"/> with the specified name, or null if none was found.
        /// </summary>
        /// <param name="name">The name of the requested construction piece</param>
        public override IPointData GetPointForEdit(string name, DisplaySide side)
        {
            // Names missing from the shared list return null even if the first station has them,
            // so callers only reach objects every selected station holds.
            if (first == null) return null;
            if (!points[side].Contains(name)) return null;
            return first.GetPointForEdit(name, side);
        }

        /// <summary>
        /// Gets a <see cref="ILineData"/> derived from the <see cref="StationSingle"/> with the specified name, or null if none was found.
        /// </summary>
        /// <param name="name">The name of the requested construction piece</param>
        public override ILineData GetLineForEdit(string name, DisplaySide side)
        {
            if (first == null) return null;
            if (!lines[side].Contains(name)) return null;
            if (side == DisplaySide.MIDDLE) return null;
            return first.GetLineForEdit(name, side);
        }

        /// <summary>
        /// Gets a <see cref="IArcData"/> derived from the <see cref="StationSingle"/> with the specified name, or null if none was found.
        /// </summary>
        /// <param name="name">The name of the requested construction piece</param>
        public override IArcData GetArcForEdit(string name, DisplaySide side)
        {
            if (first == null) return null;
            // MIDDLE is rejected before arcs is indexed, since arcs holds only LEFT and RIGHT
            // lists.
            if (side == DisplaySide.MIDDLE) return null;
            if (!arcs[side].Contains(name)) return null;
            return first.GetArcForEdit(name, side);
        }

        /// <summary>
        /// Gets a <see cref="IPolylineData"/> derived from the <see cref="StationSingle"/> with the specified name, or null if none was found.
        /// </summary>
        /// <param name="name">The name of the requested construction piece</param>
        public override IPolylineData GetPolylineForEdit(string name)
        {
            if (first == null) return null;
            if (!polylines.Contains(name)) return null;
            return first.GetPolylineForEdit(name);
        }
        public override List<Point2D> GetPositionsOfPLAPObject(ID id)
        {
            if (first == null) return null;
            return first.GetPositionsOfPLAPObject(id);
        }
        /// <summary>
        /// Only the first station is asked whether the condition is used.
        /// </summary>
        public override bool IsConditionUsed(string name)
        {
            if (first == null) return false;
            return first.IsConditionUsed(name);
        }
        
        
        /// <summary>
        /// Get the 2D position of the point in the plan-axis
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override Point2D GetPointPosition(string p, DisplaySide side)
        {
            if (first == null) return null;
            return first.GetPointPosition(p, side);
        }

        /// <summary>
        /// Loads the constructionfile of previous versions for migration
        /// </summary>
        internal override void LoadConstruction(string fileName)
        {
            // The file is parsed once and the resulting node is loaded into the first selected
            // station only.
            if (first == null) return;
            XmlNode data = Construction.LoadConstructionFile(fileName);
            selectedStations[0].LoadConstruction(data, fileName);
        }
        /// <summary>
        /// Saves the Construction to the file plan.w
        /// </summary>
        internal override void SaveConstruction(string file)
        {
            // Saving is delegated to the first station alone.
            if (first == null) return;
            first.SaveConstruction(file);
        }
        /// <summary>
        /// These three level-based point lists all come from the first station, or are null without
        /// a selection.
        /// </summary>
        public override List<Point2D> GetCrownOfTheRoadPoints()
        {
            if (first == null) return null;
            return first.GetCrownOfTheRoadPoints();
        }
        public override List<Point2D> GetGroundlevelPoints()
        {
            if (first == null) return null;
            return first.GetGroundlevelPoints();
        }
        public override List<Point2D> GetHumuslinePoints()
        {
            if (first == null) return null;
            return first.GetHumuslinePoints();
        }
        #endregion
    }
}
