/*
 * Backs the dialog for adding and editing middle points. AddPoint and EditPoint set CheckName,
 * then pass this controller to MiddlePointForm's static methods and return whatever PointData the
 * form gives back. Validate and CreatePointData turn the dialog's raw strings into a checked
 * PointData. GetPoints supplies the names of the selected station's middle points.
 */
using System.Collections.Generic;
using Profiler.Construction;
using Profiler.Enums;
using Profiler.Forms;
using Profiler.Select;
using Profiler.Settings;

namespace Profiler.Controllers
{
    public class ControllerMiddlePointWindow
    {
        /// <summary>
        /// True while adding and false while editing. Validate checks that the name is free only
        /// when this is true, so an edited point may keep its own name.
        /// </summary>
        private bool CheckName;

        public virtual MiddlePointForm AxisPointForm { get; set; }

        public virtual PointData AddPoint()
        {
            CheckName = true;
            PointData tmp = MiddlePointForm.AddMiddlePoint(this);
            return tmp;
        }

        public virtual PointData EditPoint(string name)
        {
            CheckName = false;
            PointData tmp = MiddlePointForm.EditMiddlePoint(Selection.SelectedStation.GetPointForEdit(name, DisplaySide.MIDDLE), this);
            return tmp;
        }

        internal List<string> GetPoints()
        {
            List<string> tmp = new List<string>();
            List<IPointData> pointDatas = Selection.SelectedStation.GetAllPoints();
            foreach (IPointData point in pointDatas)
            {
                if (point.Side == DisplaySide.MIDDLE)
                    tmp.Add(point.Name);
            }
            return tmp;
        }

        /// <summary>
        /// Sets tmp to false for each failing rule and never returns early, so every rule is
        /// evaluated. The name must be non-empty and, when adding, allowed for the middle side. The
        /// from-point must be non-empty. The length must parse and be above zero, so "0" or "-2.5"
        /// is rejected.
        /// </summary>
        internal bool Validate(string name, string fromPoint, string lenght)
        {
            bool tmp = true;
            if (name == "")
                tmp = false;
            else
                if (CheckName)
                    if (Provider.Instance.IsNameAllowedInSelectedStations(name, DisplaySide.MIDDLE) == false)
                        tmp = false;
            if (fromPoint == "")
                tmp = false;
            double value = 0;
            if (AppSettings.CheckDoubleFromString(lenght, ref value) == false) tmp = false;
            if (value <= 0) tmp = false;

            return tmp;
        }

        /// <summary>
        /// Middle points always get a DEGREE parameter whose fourth argument is 0 and last flag is
        /// false. The angle goes through int.Parse, so it must be an integer string such as "15".
        /// </summary>
        internal PointData CreatePointData(string name, string angle, string fromPoint, string lenght)
        {
            PointData tmp = new PointData();
            tmp.Name = name;
            tmp.Side = DisplaySide.MIDDLE;
            tmp.FromPoint = fromPoint;
            double value = AppSettings.GetDoubleFromString(lenght);
            tmp.Parameter = new PointParameter(PointParameterType.DEGREE, int.Parse(angle), value, 0, false);
            return tmp;
        }
    }
}
