/*
 * Runs the dialog that adds a line between two station points, either new or copied from an
 * existing line, through LineForm. The form calls back into Validate, CreateData and the
 * point-list getters. With no edit path, Validate always checks the name against the selected
 * stations. Point lists are built once from the selected station and cached.
 */
using Profiler.Construction;
using Profiler.Select;
using System.Collections.Generic;
using Profiler.Forms;
using Profiler.Enums;

namespace Profiler.Controllers
{
    public class ControllerLineWindow
    {

        /// <summary>
        /// Filled together on the first GetLeftPoints call and never rebuilt.
        /// </summary>
        private List<string> LeftPoints = null;
        private List<string> RightPoints = null;


        public virtual LineData AddLine()
        {
            LineData ld = LineForm.AddLine(this);
            return ld;
        }

        public LineData AddDuplicateLine(string name, DisplaySide side)
        {
            LineData ld = LineForm.AddLine(this, Selection.SelectedStation.GetLineForEdit(name, side));
            return ld;
        }

        /// <summary>
        /// A name must be non-empty and allowed; both points must be given and must differ, so a
        /// line from P1 to P1 is rejected.
        /// </summary>
        internal bool Validate(string name, DisplaySide side, string startPoint, string endPoint)
        {
            bool val = true;
            if (name == "") val = false;
            else if (!Provider.Instance.IsNameAllowedInSelectedStations(name, side)) val = false;

            if (startPoint == "" || endPoint == "") val = false;
            else if (startPoint == endPoint) val = false;

            return val;
        }

        internal Construction.LineData CreateData(string name, DisplaySide side, string startPoint, string endPoint)
        {
            LineData ld = new LineData() { Name = name, Side = side, StartPoint = startPoint, EndPoint = endPoint };
            return ld;
        }

        internal List<string> GetLeftPoints()
        {
            if (LeftPoints == null)
            {
                LeftPoints = new List<string>();
                RightPoints = new List<string>();

                foreach (IPointData pd in Selection.SelectedStation.GetAllPoints())
                {
                    // A point whose side is neither LEFT nor RIGHT is listed on both sides.
                    if (pd.Side != DisplaySide.RIGHT) LeftPoints.Add(pd.Name);
                    if (pd.Side != DisplaySide.LEFT) RightPoints.Add(pd.Name);
                }
            }
            return LeftPoints;
        }

        internal List<string> GetRightPoints()
        {
            // Fills both caches through GetLeftPoints when this is the first call.
            if (RightPoints == null) GetLeftPoints();
            return RightPoints;
        }



    }


}
