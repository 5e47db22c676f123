/*
 * Backs the dialog for side points. Add, duplicate and edit set CheckName, pass this controller to
 * PointForm, and return the PointData it produces. Validate checks the raw inputs against rules
 * that depend on the parameter type, and CreateData builds the matching PointParameter and
 * optional PointCondition. Lists of point, line and condition names are built lazily per side.
 * Each GetLeft method fills the left and right lists together. FromPointChanged drops only the
 * condition lists, because their filter depends on the chosen from-point.
 */
using System.Collections.Generic;
using Profiler.Condition;
using Profiler.Construction;
using Profiler.Enums;
using Profiler.Forms;
using Profiler.Select;
using Profiler.Settings;

namespace Profiler.Controllers
{
    public class ControllerPointWindow
    {
        /// <summary>
        /// Set to true by both add paths and to false by EditPoint. Validate checks that the name
        /// is free only when it is true.
        /// </summary>
        private bool CheckName;

        /// <summary>
        /// This list and the five below are lazy caches, where null means not yet built. Each
        /// Left/Right pair is filled together by the matching GetLeft method.
        /// </summary>
        private List<string> LeftPoints;

        private List<string> LeftLines;

        private List<string> LeftConditions;

        private List<string> RightPoints;

        private List<string> RightLines;

        private List<string> RightConditions;

        internal ControllerPointWindow()
        {
            LeftPoints = LeftLines = LeftConditions = null;
            RightPoints = RightLines = RightConditions = null;
        }

        public virtual PointData AddPoint()
        {
            CheckName = true;
            PointData tmp = PointForm.AddNewPoint(this);
            return tmp;
        }

        /// <summary>
        /// Opens the add dialog preloaded with an existing point's data. Because this is an add,
        /// CheckName is true and the copy must get a free name.
        /// </summary>
        internal PointData AddPointDuplicate(string name, DisplaySide side)
        {
            CheckName = true;
            PointData tmp = PointForm.AddNewPoint(this, Selection.SelectedStation.GetPointForEdit(name, side));
            return tmp;
        }

        public virtual PointData EditPoint(string name, DisplaySide side)
        {
            CheckName = false;
            PointData tmp = PointForm.EditPoint(Selection.SelectedStation.GetPointForEdit(name, side), this);
            return tmp;
        }

        /// <summary>
        /// Accumulates failures in tmp without returning early. For the two slope types, the length
        /// is checked only when useSlopeLenght is false. The third type branch always needs a
        /// positive length and a parsed value, range-limited for PERCENT (±100) and DEGREE (±90).
        /// </summary>
        public virtual bool Validate(string name, DisplaySide side, string fromPoint, PointParameterType parameter,
            string parValue, string parLenght, string slopeFrom, string slopeTo, string slopeLine, bool useSlopeLenght,
            string condition, bool useCondition, string condValue, string condLenght)
        {
            bool tmp = true;
            if (name == "")
                tmp = false;
            else
                if (CheckName)
                    if (Provider.Instance.IsNameAllowedInSelectedStations(name, side) == false)
                        tmp = false;
            double value = 0;
            if (fromPoint == "")
                tmp = false;
            if (parameter == PointParameterType.SLOPE_LINE)
            {
                // The else binds to the parse check, so the value <= 0 test runs only after a
                // successful parse.
                if(useSlopeLenght == false)
                    if (AppSettings.CheckDoubleFromString(parLenght, ref value) == false) tmp = false;
                    else
                        if(value <= 0) tmp = false;
                if (slopeLine.Trim() == "") tmp = false;
            }
            else
                if (parameter == PointParameterType.SLOPE_POINTS)
                {
                    if (useSlopeLenght == false)
                        if (AppSettings.CheckDoubleFromString(parLenght, ref value) == false) tmp = false;
                        else
                            if (value <= 0) tmp = false;
                    if (slopeFrom.Trim() == "" || slopeTo.Trim() == "") tmp = false;
                    // The two slope points are compared untrimmed, so "A" and "A " count as
                    // different here.
                    if (slopeFrom == slopeTo) tmp = false;
                }
                else
                {
                    if (AppSettings.CheckDoubleFromString(parLenght, ref value) == false) tmp = false;
                    else
                        if (value <= 0) tmp = false;
                    // This reuses value, so the length parsed above is overwritten. For example,
                    // PERCENT with "120" fails and DEGREE with "-45" passes; other types have no
                    // range check.
                    if (AppSettings.CheckDoubleFromString(parValue, ref value) == false) tmp = false;
                    switch (parameter)
                    {
                        case PointParameterType.PERCENT:
                            if (value > 100 || value < -100) tmp = false;
                            break;
                        case PointParameterType.DEGREE:
                            if (value > 90 || value < -90) tmp = false;
                            break;
                    }
                }
            if (useCondition)
            {
                if (condition == "")
                    tmp = false;
                // The same variable is reused here. The parsed condition length is replaced by the
                // condition value, so only condValue is range-checked.
                if (AppSettings.CheckDoubleFromString(condLenght, ref value) == false) tmp = false;
                if (AppSettings.CheckDoubleFromString(condValue, ref value) == false) tmp = false;
                // The condition value's range follows the point's parameter type. Both slope types
                // share the ±90 limit of DEGREE.
                switch (parameter)
                {
                    case PointParameterType.PERCENT:
                        if (value > 100 || value < -100) tmp = false;
                        break;
                    case PointParameterType.DEGREE:
                    case PointParameterType.SLOPE_POINTS:
                    case PointParameterType.SLOPE_LINE:
                        if (value > 90 || value < -90) tmp = false;
                        break;
                }
            }
            return tmp;
        }

        /// <summary>
        /// Parses every numeric string with GetDoubleFromString, relying on Validate having
        /// accepted them. The PointParameter constructor overload is chosen by parameter type, and
        /// delta and useDeltaHorizontal are passed to all three.
        /// </summary>
        public PointData CreateData(string name, DisplaySide side, string prefix, string fromPoint, PointParameterType parameter,
            string parValue, string parLenght, string slopeFrom, string slopeTo,  string slopeLine, string delta, bool useSlopeLenght, string condition,
            bool useCondition, string condValue, string condLenght, bool useDeltaHorizontal)
        {
            PointData tmp = new PointData();
            tmp.Name = name;
            tmp.Prefix = prefix;
            tmp.Side = side;
            tmp.FromPoint = fromPoint;
            if (parameter == PointParameterType.SLOPE_LINE)
                tmp.Parameter = new PointParameter(slopeLine, useSlopeLenght, AppSettings.GetDoubleFromString(parLenght), AppSettings.GetDoubleFromString(delta), useDeltaHorizontal);
            else
                if (parameter == PointParameterType.SLOPE_POINTS)
                    tmp.Parameter = new PointParameter(slopeFrom, slopeTo, useSlopeLenght, AppSettings.GetDoubleFromString(parLenght), AppSettings.GetDoubleFromString(delta), useDeltaHorizontal);
                else
                    tmp.Parameter = new PointParameter(parameter, AppSettings.GetDoubleFromString(parValue), AppSettings.GetDoubleFromString(parLenght), AppSettings.GetDoubleFromString(delta), useDeltaHorizontal);
            // Stays null unless useCondition is true.
            tmp.MyCondition = null;
            if (useCondition)
                tmp.MyCondition = new PointCondition(condition, AppSettings.GetDoubleFromString(condLenght), AppSettings.GetDoubleFromString(condValue), useCondition);
            return tmp;
        }

        /// <summary>
        /// Builds both condition lists at once. levelvalue is the Level of the from-point selected
        /// in PointForm's combo box. It is looked up first as a middle point, then on the form's
        /// side, and stays 0 if nothing is selected or found. The cut-and-fill condition for P1 is
        /// listed first on each side where it exists and is valid in the station.
        /// </summary>
        internal List<string> GetLeftConditions()
        {
            if (LeftConditions == null)
            {
                LeftConditions = new List<string>();
                RightConditions = new List<string>();
                List<IConditionData> allconds = Condition.Conditions.Instance.GetConditions();
                // Reads the live state of PointForm.Instance, so the form must exist before this
                // runs.
                int level = PointForm.Instance.ComboBoxFromPoint.SelectedIndex;
                int levelvalue = 0;
                if (level >= 0)
                {
                    string p1 = (string)PointForm.Instance.ComboBoxFromPoint.SelectedItem;
                    IPointData me = Selection.SelectedStation.GetPointForEdit(p1, DisplaySide.MIDDLE);
                    if (me != null)
                        levelvalue = ((Point)me).Level;
                    else
                    {
                        me = Selection.SelectedStation.GetPointForEdit(p1, PointForm.Instance.Side);
                        if (me != null)
                            levelvalue = ((Point)me).Level;
                    }
                }
                if(Condition.Conditions.Instance.DoesConditionExist(BasicObjectsNames.CutAndFillConditionForP1, DisplaySide.LEFT))
                    if (Condition.Conditions.Instance.GetCondition(BasicObjectsNames.CutAndFillConditionForP1, DisplaySide.LEFT).ValidInStation(Selection.SelectedStation))
                        LeftConditions.Add(BasicObjectsNames.CutAndFillConditionForP1);
                if (Condition.Conditions.Instance.DoesConditionExist(BasicObjectsNames.CutAndFillConditionForP1, DisplaySide.RIGHT))
                    if (Condition.Conditions.Instance.GetCondition(BasicObjectsNames.CutAndFillConditionForP1, DisplaySide.RIGHT).ValidInStation(Selection.SelectedStation))
                        RightConditions.Add(BasicObjectsNames.CutAndFillConditionForP1);
                // A condition is kept only if each of its two points found on its side has a Level
                // no higher than levelvalue. A point not found does not exclude the condition. For
                // example, with levelvalue 2, points at levels 1 and 3 exclude it, while 1 and 2
                // keep it. A condition must also be valid in the selected station. Any condition
                // whose side is not LEFT goes to the right list.
                foreach (IConditionData item in allconds)
                    if (item.Side == DisplaySide.LEFT)
                    {
                        Point pFrom = (Point)Selection.SelectedStation.GetPointForEdit(item.FirstPoint, DisplaySide.LEFT);
                        bool condFrom = true;
                        if (pFrom != null)
                            condFrom = pFrom.Level <= levelvalue;
                        Point pTo = (Point)Selection.SelectedStation.GetPointForEdit(item.SecondPoint, DisplaySide.LEFT);
                        bool condTo = true;
                        if (pTo != null)
                            condTo = pTo.Level <= levelvalue;
                        if (condFrom && condTo)
                            if (Condition.Conditions.Instance.GetCondition(item.Name, item.Side).ValidInStation(Selection.SelectedStation))
                                LeftConditions.Add(item.Name);
                    }
                    else
                    {
                        Point pFrom = (Point)Selection.SelectedStation.GetPointForEdit(item.FirstPoint, DisplaySide.RIGHT);
                        bool condFrom = true;
                        if (pFrom != null)
                            condFrom = pFrom.Level <= levelvalue;
                        Point pTo = (Point)Selection.SelectedStation.GetPointForEdit(item.SecondPoint, DisplaySide.RIGHT);
                        bool condTo = true;
                        if (pTo != null)
                            condTo = pTo.Level <= levelvalue;
                        if (condFrom && condTo)
                            if (Condition.Conditions.Instance.GetCondition(item.Name, item.Side).ValidInStation(Selection.SelectedStation))
                                RightConditions.Add(item.Name);
                    }
            }
            return LeftConditions;
        }

        /// <summary>
        /// GetLeftConditions fills RightConditions as a side effect, so it is called just for that.
        /// </summary>
        internal List<string> GetRightConditions()
        {
            if (RightConditions == null) GetLeftConditions();
            return RightConditions;
        }

        /// <summary>
        /// Conditions are filtered by the from-point's level, so they must be rebuilt after it
        /// changes. Point and line caches are kept.
        /// </summary>
        internal void FromPointChanged()
        {
            LeftConditions = RightConditions = null;
        }

        internal List<string> GetRightPoints()
        {
            if (RightPoints == null) GetLeftPoints();
            return RightPoints;
        }

        /// <summary>
        /// Uses exclusion tests, so a middle point lands in both lists. For example, a MIDDLE point
        /// "M1" appears on the left and on the right.
        /// </summary>
        internal List<string> GetLeftPoints()
        {
            if (LeftPoints == null)
            {
                LeftPoints = new List<string>();
                RightPoints = new List<string>();
                List<IPointData> pointDatas = Selection.SelectedStation.GetAllPoints();
                foreach (IPointData point in pointDatas)
                {
                    if (point.Side != DisplaySide.RIGHT)
                        LeftPoints.Add(point.Name);
                    if (point.Side != DisplaySide.LEFT)
                        RightPoints.Add(point.Name);
                }
            }
            return LeftPoints;
        }

        /// <summary>
        /// Lines are split strictly, and every line whose side is not LEFT goes to the right list.
        /// </summary>
        internal List<string> GetLeftLines()
        {
            if (LeftLines == null)
            {
                LeftLines = new List<string>();
                RightLines = new List<string>();
                List<ILineData> pointDatas = Selection.SelectedStation.GetAllLines();
                foreach (ILineData line in pointDatas)
                    if (line.Side == DisplaySide.LEFT)
                        LeftLines.Add(line.Name); 
                    else
                        RightLines.Add(line.Name); 
            }
            return LeftLines;
        }

        internal List<string> GetRightLines()
        {
            if (RightLines == null) GetLeftLines();
            return RightLines;
        }
    }
}
