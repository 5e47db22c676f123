/*
 * Models one station along an axis. Its distance comes from the station id, and it holds a Level
 * of level lines, an Entry of construction objects (points, lines, arcs, polylines) and a
 * Construction used to load and save construction files. Most public and internal methods forward
 * to entry, StationLevel or construction. Edits to objects call entry.Refresh right after the
 * change. Changes to the crown, ground or humus line update StationLevel first and then pass the
 * change on to entry. Drawing and bounds both depend on Provider.Instance.Displayed: in LEVELLINES
 * mode only level lines count, otherwise entry plus whichever special lines the drawing options
 * enable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Format066Holder;
using Profiler.Drawing;
using Profiler.Enums;
using Profiler.Select;
using Profiler.Settings;
using System.Xml;

namespace Profiler.Construction
{
    /// <summary>
    /// Implements IDrawable through the Draw overloads below, so a drawer can render the station
    /// directly.
    /// </summary>
    public class Station : IDrawable 
    {
        bool refreshingFlag;
        /// <summary>
        /// Created in the constructor with this station as its owner and never reassigned, so every
        /// delegating method below relies on it being non-null.
        /// </summary>
        Entry entry;
        /// <summary>
        /// Created in the constructor with this station and used only for loading construction
        /// files, saving them and listing the loaded ones.
        /// </summary>
        Construction construction;
        
        /// <summary>
        /// Set once in the constructor from the station id divided by 1000, so id 12345 gives a
        /// distance of 12.345.
        /// </summary>
        public double DistanceOfStation
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        int childIdAssigner { get; set; }
        public ID MyID { get; private set; }

        /// <summary>
        /// Starts as an empty Level from the constructor; the protected setter lets derived
        /// stations replace it.
        /// </summary>
        public Level StationLevel
        {
            get;
            protected set;
        }

        /// <summary>
        /// Returns the lower-left corner of the drawing area. In LEVELLINES mode the defaults -12
        /// and -5 survive only when StationLevel is null or has no lines; otherwise the first line
        /// replaces them outright. For example, a single line with XMin 3 yields 3, not -12. In the
        /// other mode the result starts from entry's bounds and is widened by each special line
        /// that is both drawn and present.
        /// </summary>
        internal virtual Point2D MinValues()
        {
            double xmin = -12;
            double ymin = -5;
            bool nastavit = false;

            if (Provider.Instance.Displayed == DisplayedOptions.LEVELLINES)
            {
                if (StationLevel != null)
                {
                    foreach (Levelline a in StationLevel.GetAllLevellines())
                    {
                        // The first line seeds both minima; comparing it against the defaults
                        // would keep -12 or -5 even when every line lies to the right of or above
                        // them.
                        if (!nastavit)
                        {
                            xmin = a.XMin;
                            ymin = a.YMin;
                            nastavit = true;
                        }
                        else
                        {
                            if (a.XMin < xmin) xmin = a.XMin;
                            if (a.YMin < ymin) ymin = a.YMin;
                        }
                    }
                }
                return new Point2D(xmin, ymin);
            }

            //not levellines
            xmin = entry.XMin;
            ymin = entry.YMin;

            // This branch reads the special lines from StationLevel without a null check. The -12
            // and -5 defaults were already overwritten by entry's bounds, so here they never reach
            // the result.
            Levelline CrwOfRoad = StationLevel.GetCrownOfTheRoad();
            Levelline Groundlevel = StationLevel.GetGroundlevel();
            Levelline Humusline = StationLevel.GetHumusline();

            // A special line widens the bounds only if its option is on, so a hidden line cannot
            // stretch the view.
            if (ConstructionDrawingOptions.DrawCrownOfTheRoad && CrwOfRoad != null) {
                double xmincor = CrwOfRoad.XMin;
                double ymincor = CrwOfRoad.YMin;
                if (xmincor < xmin) xmin = xmincor;
                if (ymincor < ymin) ymin = ymincor;
            }
            if (ConstructionDrawingOptions.DrawGroundLevel && Groundlevel != null) {
                double xmingl = Groundlevel.XMin;
                double ymingl = Groundlevel.YMin;
                if (xmingl < xmin) xmin = xmingl;
                if (ymingl < ymin) ymin = ymingl;
            }
            if (ConstructionDrawingOptions.DrawHumusLine && Humusline != null) {
                double xminhl = Humusline.XMin;
                double yminhl = Humusline.YMin;
                if (xminhl < xmin) xmin = xminhl;
                if (yminhl < ymin) ymin = yminhl;
            }

            return new Point2D(xmin, ymin);
        }

        /// <summary>
        /// Mirror of MinValues for the upper-right corner, with defaults 12 and 5 that the first
        /// level line likewise replaces rather than compares against.
        /// </summary>
        internal virtual Point2D MaxValues()
        {
            double xmax = 12;
            double ymax = 5;
            bool nastavit = false;

            if (Provider.Instance.Displayed == DisplayedOptions.LEVELLINES)
            {
                if (StationLevel != null)
                {
                    foreach (Levelline a in StationLevel.GetAllLevellines())
                    {
                        if (!nastavit)
                        {
                            xmax = a.XMax;
                            ymax = a.YMax;
                            nastavit = true;
                        }
                        else
                        {
                            if (a.XMax > xmax) xmax = a.XMax;
                            if (a.YMax > ymax) ymax = a.YMax;
                        }
                    }
                }
                return new Point2D(xmax, ymax);
            }

            //not levellines
            xmax = entry.XMax;
            ymax = entry.YMax;

            Levelline CrwOfRoad = StationLevel.GetCrownOfTheRoad();
            Levelline Groundlevel = StationLevel.GetGroundlevel();
            Levelline Humusline = StationLevel.GetHumusline();

            if (ConstructionDrawingOptions.DrawCrownOfTheRoad && CrwOfRoad != null)
            {
                double xmaxcor = CrwOfRoad.XMax;
                double ymaxcor = CrwOfRoad.YMax;
                if (xmaxcor > xmax) xmax = xmaxcor;
                if (ymaxcor > ymax) ymax = ymaxcor;
            }
            if (ConstructionDrawingOptions.DrawGroundLevel && Groundlevel != null)
            {
                double xmaxgl = Groundlevel.XMax;
                double ymaxgl = Groundlevel.YMax;
                if (xmaxgl > xmax) xmax = xmaxgl;
                if (ymaxgl > ymax) ymax = ymaxgl;
            }
            if (ConstructionDrawingOptions.DrawHumusLine && Humusline != null)
            {
                double xmaxhl = Humusline.XMax;
                double ymaxhl = Humusline.YMax;
                if (xmaxhl > xmax) xmax = xmaxhl;
                if (ymaxhl > ymax) ymax = ymaxhl;
            }

            return new Point2D(xmax, ymax);
        }

        /// <summary>
        /// Static aliases for the level numbers Level reserves for the crown of the road, the
        /// ground level and the humus line.
        /// </summary>
        public static int CrownOfTheRoadLevel { get { return Level.CrownOfTheRoad; } }
        public static int GroundLevel { get { return Level.Groundlevel; } }
        public static int HumusLine { get { return Level.HumusLevel; } }

        /// <summary>
        /// In LEVELLINES mode only StationLevel draws and entry is skipped. Otherwise the ground
        /// and humus lines are drawn according to the options, then the construction objects on top
        /// of them.
        /// </summary>
        public virtual void Draw(IDrawer drawer)
        {
            //drawing only levellines
            if (Provider.Instance.Displayed == DisplayedOptions.LEVELLINES)
            {
                StationLevel.Draw(drawer);
                return;
            }

            //drawing levels and construction
            if (ConstructionDrawingOptions.DrawGroundLevel) StationLevel.DrawGroundLevel(drawer);
            if (ConstructionDrawingOptions.DrawHumusLine) StationLevel.DrawHumusLine(drawer);

            entry.Draw(drawer);
        }

        /// <summary>
        /// Draws only the objects whose IDs are listed, without any level lines.
        /// </summary>
        public virtual void Draw(IDrawer drawer, List<ID> objects)
        {
            entry.Draw(drawer, objects);
        }

        public virtual bool IsNameAllowed(string name, DisplaySide side)
        {
            return entry.IsNameAllowed(name, side);
        }

        public virtual void Refresh()
        {
            entry.Refresh();
        }

        internal virtual void DetachCondition(string condition)
        {
            entry.DetachConditions(condition);
        }

        /// <summary>
        /// Add, edit and delete each call entry.Refresh right after the change, so callers need no
        /// separate refresh step.
        /// </summary>
        public virtual void AddConstructionObject(IActionData data)
        {
            ID id = entry.AddNewObject(data);
            entry.Refresh();
        }

        public virtual void EditConstructionObject(IActionData data)
        {
            entry.EditObject(data);
            entry.Refresh();
        }

        public virtual void DeleteConstructionObject(string name, DisplaySide side)
        {
            entry.DeleteObject(name, side);
            entry.Refresh();
        }

        public virtual void Clear()
        {
            entry.Clear();
        }

        /// <summary>
        /// Saves edited polyline
        /// </summary>
        /// <param name="data">Data received from dialogue</param>
        internal virtual void ApplyPolyline(ID data)
        {
            // The direct cast expects the object named by data.ObjectName to be a Polyline; any
            // other implementation of IPolylineData throws InvalidCastException here.
            Polyline pl = (Polyline)GetPolylineForEdit(data.ObjectName);
            
            List<Point2D> points = pl.GetAbsolutePoints();

            #region levelline
            // Removing an existing line at the polyline's level first turns the add into a
            // replacement. The level is then registered with Selection just as for a new level
            // line.
            if (StationLevel.DoesLevellineExist(pl.Level)) StationLevel.RemoveLevelline(pl.Level);
            StationLevel.AddLevelline(pl.Level, points, pl.Name);
            global::Profiler.Select.Selection.AddLevellineNumber(pl.Level);
            #endregion
        }

        public Construction GetConstruction()
        {
            return construction;
        }

        /// <summary>
        /// A duplicate level throws a plain Exception before anything changes, so StationLevel and
        /// Selection stay untouched.
        /// </summary>
        public virtual void AddNewLevelline(int level, List<Point2D> points, string name)
        {
            if (StationLevel.DoesLevellineExist(level)) throw new Exception();

            StationLevel.AddLevelline(level, points, name);
            Selection.AddLevellineNumber(level);
        }

        /// <summary>
        /// The check is repeated so the default name is built only for free levels. The name is
        /// DefaultLevellineName followed by the level number, so level 3 gets the prefix plus "3".
        /// </summary>
        public virtual void AddNewLevelline(int level, List<Point2D> points)
        {
            if (StationLevel.DoesLevellineExist(level)) throw new Exception();

            string name = BasicObjectsNames.DefaultLevellineName + level.ToString();
            AddNewLevelline(level, points, name);
        }

        /// <summary>
        /// Returns null, not an empty list, when no ground line is set, and the crown and humus
        /// getters below do the same, so callers must test for null.
        /// </summary>
        public virtual List<Point2D> GetGroundlevelPoints()
        {
            Levelline gll = StationLevel.GetGroundlevel();
            if (gll != null) return gll.GetPoints(); else return null;
        }

        public virtual List<Point2D> GetCrownOfTheRoadPoints()
        {
            Levelline cotr = StationLevel.GetCrownOfTheRoad();
            if (cotr != null) return cotr.GetPoints(); else return null;
        }

        public virtual List<Point2D> GetHumuslinePoints()
        {
            Levelline hl = StationLevel.GetHumusline();
            if (hl != null) return hl.GetPoints(); else return null;
        }

        /// <summary>
        /// The level is set first so GetCrownOfTheRoadPoints reads the new line. Its points are
        /// then pushed into entry before the refresh. Ground and humus changes instead only ask
        /// entry to recompute intersection points.
        /// </summary>
        public virtual void SetCrownOfTheRoad(int level)
        {
            StationLevel.SetCrownOfTheRoad(level);
            List<Point2D> cotrp = StationLevel.GetCrownOfTheRoadPoints();
            entry.SetCrownOfTheRoad(cotrp);
            Refresh();
        }

        public virtual void SetGroundLevel(int level)
        {
            StationLevel.SetGroundLevel(level);
            entry.RefreshIntersectionPoints();
            Refresh();
        }

        public virtual void SetHumusLine(int level)
        {
            StationLevel.SetHumusLine(level);
            entry.RefreshIntersectionPoints();
            Refresh();
        }

        public bool DoesLevellineExists(int level)
        {
            return StationLevel.DoesLevellineExist(level);
        }

        /// <summary>
        /// Checks if any polyline in this station uses specified levelline
        /// </summary>
        /// <param name="level">Level of Levelline</param>
        /// <returns>True if level is used by any polyline, otherwise false</returns>
        internal bool DoesPolylineWithLevellineExist(int level)
        {
            return entry.DoesPolylineExists(level);
        }

        /// <summary>
        /// Creates construction, then StationLevel, then entry, each of the two helpers receiving
        /// this station. Name stays null with this overload.
        /// </summary>
        public Station(ID assignedID, Axis parentAxis)
        {
            DistanceOfStation = CreateDistanceFromId(assignedID.StationId) ;
            MyID = assignedID;

            construction = new Construction(this);
            StationLevel = new Level();

            refreshingFlag = false;
            entry = new Entry(this);
        }

        /// <summary>
        /// Runs the two-argument constructor first and then sets Name.
        /// </summary>
        public Station(ID assignedId, Axis parentAxis, string name)
            : this(assignedId, parentAxis)
        {
            Name = name;
        }

        /// <summary>
        /// Objects are looked up by name and side, except polylines, which are looked up by name
        /// only. A failed lookup surfaces from entry or as a null dereference here.
        /// </summary>
        internal virtual void PointDrawLabelChanged(ID id, bool draw, bool label)
        {
            entry.GetPoint(id.ObjectName, id.ObjectSide).SetDrawAndLabel(draw, label);
        }

        internal virtual void LineDrawLabelChanged(ID id, bool draw, bool label)
        {
            entry.GetLine(id.ObjectName, id.ObjectSide).SetDrawAndLabel(draw, label);
        }

        internal virtual void ArcDrawLabelChanged(ID id, bool draw, bool label)
        {
            entry.GetArc(id.ObjectName, id.ObjectSide).SetDrawAndLabel(draw, label);
        }

        internal virtual void PolylineDrawLabelChanged(ID id, bool draw, bool label)
        {
            entry.GetPolyline(id.ObjectName).SetDrawAndLabel(draw, label);
        }

        public virtual List<IPointData> GetAllPoints()
        {
            return entry.GetAllPoints();            
        }

        public virtual List<ILineData> GetAllLines()
        {
            return entry.GetAllLines();
        }

        public virtual List<IArcData> GetAllArcs()
        {
            return entry.GetAllArcs();
        }

        public virtual List<IPolylineData> GetAllPolylines()
        {
            return entry.GetAllPolylines();
        }

        public virtual IPointData GetPointForEdit(string name, DisplaySide side)
        {
            return entry.GetPoint(side, name);
        }

        public virtual List<Point2D> GetPositionsOfPLAPObject(ID id)
        {
            return entry.GetPositionsOfObject(id);
        }

        public virtual ILineData GetLineForEdit(string name, DisplaySide side)
        {
            return entry.GetLine(side, name);
        }

        public virtual IArcData GetArcForEdit(string name, DisplaySide side)
        {
            return entry.GetArc(side, name);
        }

        public virtual IPolylineData GetPolylineForEdit(string name)
        {
            return entry.GetPolyline(name);
        }

        public List<Point2D> GetPositionsOfLevel(int level)
        {
            return StationLevel.GetLevellinePoints(level);
        }

        internal ObjectType GetConstructionObjectType(ID id)
        {
            return entry.GetObjectType(id);
        }

        /// <summary>
        /// Multiplies by 1000 and truncates toward zero, so 12.3456 becomes 12345 and -0.0015
        /// becomes -1. A product that binary floating point leaves just below a whole number
        /// truncates one lower. Distances beyond int.MaxValue / 1000 cannot be represented, and the
        /// cast then gives an unspecified value.
        /// </summary>
        public static int CreateIdFromDistance(double distance)
        {
            return (int)(distance * 1000);
        }

        /// <summary>
        /// Dividing by 1000.0 forces floating-point division, so 12345 gives 12.345; integer
        /// division by 1000 would give 12.
        /// </summary>
        public static double CreateDistanceFromId(int id)
        {
            return id / 1000.0;
        }

        public virtual bool IsConditionUsed(string name)
        {
            return entry.IsConditionUsed(name);
        }

        public virtual Point2D GetPointPosition(string p, DisplaySide side)
        {
            return entry.GetPointPosition(p, side);
        }

        public List<Levelline> GetAllLevellines()
        {
            return StationLevel.GetAllLevellines();
        }
        /// <summary>
        /// The file and XmlNode overloads both hand loading to construction. The XmlNode form takes
        /// an already parsed root along with the file name.
        /// </summary>
        internal virtual void LoadConstruction(string fileName)
        {
            construction.LoadConstruction(fileName);
        }

        internal virtual void SaveConstruction(string file)
        {
            construction.SaveConstruction(file);
        }

        internal virtual void LoadConstruction(XmlNode root, string fileName)
        {
            construction.LoadConstruction(root, fileName);
        }

        internal virtual string[] GetLoadedCnsFiles()
        {
            // Copies the loaded file names into a new array, so callers cannot change
            // construction's list through the result.
            return construction.GetLoadedCnsFiles().ToArray();
        }
    }
}
