/*
 * Runs the arc dialog for adding, duplicating and editing arcs on the selected station, and checks
 * and builds the arc from what the user enters. Each entry method sets CheckName first and then
 * hands itself to ArcForm, which calls back into Validate, CreateData and the point-list getters
 * while the dialog is open. Validate reads CheckName to decide whether the name must also pass the
 * station-wide name check, which editing skips. The form's parameter array has two shapes: two
 * entries describe an arc by width and height, and three describe it by width and two angles in
 * degrees.
 */
using System;
using System.Collections.Generic;
using Profiler.Construction;
using Profiler.Settings;
using Profiler.Validators;
using Profiler.Enums;
using Profiler.Select;
using Profiler.Forms;

namespace Profiler.Controllers
{
    public class ControllerArcWindow
    {
        /// <summary>
        /// Filled together on the first GetLeftPoints call and never rebuilt, so the lists show the
        /// station's points as they were on first use.
        /// </summary>
        private List<string> LeftPoints = null;
        private List<string> RightPoints = null;
        public virtual ValidatorArc ValidatorLine { get; set; }
        /// <summary>
        /// True for add and duplicate, false for edit, where the arc keeps a name that already
        /// exists.
        /// </summary>
        private bool CheckName;

        public virtual ArcData AddArc()
        {
            CheckName = true;
            ArcData arc = ArcForm.AddArc(this);
            return arc;
        }

        public virtual ArcData AddArcDuplicate(string name, DisplaySide side)
        {
            CheckName = true;
            // The existing arc is only a template for the form; the name is still checked, so the
            // copy needs a new allowed name.
            ArcData arc = ArcForm.AddArc(this, Selection.SelectedStation.GetArcForEdit(name, side));
            return arc;
        }

        public virtual ArcData EditArc(string name, DisplaySide side)
        {
            CheckName = false;
            ArcData arc = ArcForm.EditArc(Selection.SelectedStation.GetArcForEdit(name, side), this);
            return arc;
        }

        /// <summary>
        /// Every check runs and clears val instead of returning early, so one failure anywhere
        /// makes the result false. Input with more than two parameters must have at least three
        /// entries, because the angle branch reads index 2.
        /// </summary>
        internal bool Validate(string name, DisplaySide side, string fromPoint, string numberOfPoints, string[] parameter)
        {
            bool val = true;

            if (name == "") val = false;
            else if (CheckName && !Provider.Instance.IsNameAllowedInSelectedStations(name, side)) val = false;

            if (fromPoint == "") val = false;

            int tmp = 0;
            if (!Int32.TryParse(numberOfPoints, out tmp)) val = false;
            else
                if (tmp < 1) val = false;

            double d_width = 0.0;
            double c_height = 0.0;

            // Width must be at least twice the height: width 10 and height 4 give 10 - 8 = 2 and
            // pass, while height 6 gives -2 and fails. This test runs only if every earlier check
            // passed.
            if (parameter.Length == 2)
            {
                if (!AppSettings.CheckDoubleFromString(parameter[0], ref d_width)) val = false;
                if (!AppSettings.CheckDoubleFromString(parameter[1], ref c_height)) val = false;
                if (val)
                    if (d_width - c_height * 2 < 0) val = false;

            }
            else
            {
                double n_original_angle = 0.0;
                if (!AppSettings.CheckDoubleFromString(parameter[0], ref d_width)) val = false;
                if (!AppSettings.CheckDoubleFromString(parameter[1], ref c_height)) val = false;
                if (!AppSettings.CheckDoubleFromString(parameter[2], ref n_original_angle)) val = false;

                if (val)
                {
                    if (d_width.IsZero()) val = false;
                    // Both angles are shifted down by 180 before the range test, so inputs 90 and
                    // 180 are tested as -90 and 0.
                    c_height -= 180;
                    n_original_angle -= 180;

                    if (!IsAngleValid(c_height, n_original_angle)) val = false;
                }
            }
            return val;
        }

        /// <summary>
        /// Expects input that has already passed Validate, since Int32.Parse and
        /// GetDoubleFromString are called without guards. Angle mode also looks up fromPoint on the
        /// given side to take its position.
        /// </summary>
        internal ArcData CreateData(string name, DisplaySide side, string fromPoint,
                                         string numberOfPoints, string[] parameter, bool isConvex)
        {

            ArcData arc = new ArcData();
            arc.Name = name;
            arc.Side = side;
            arc.FromPoint = fromPoint;
            arc.NumberOfPoints = Int32.Parse(numberOfPoints);

            if (parameter.Length == 2)
            {
                arc.Parameter = new ArcDepthParameters(AppSettings.GetDoubleFromString(parameter[0])
                                       , AppSettings.GetDoubleFromString(parameter[1])
                                       , arc.NumberOfPoints);
            }
            else
            {
                arc.Parameter = new ArcAngleParameters
                        (AppSettings.GetDoubleFromString(parameter[0])
                       , Angle.CreateFromDegrees(AppSettings.GetDoubleFromString(parameter[1]))
                       , Angle.CreateFromDegrees(AppSettings.GetDoubleFromString(parameter[2]))
                       , Int32.Parse(numberOfPoints), Selection.SelectedStation.GetPointForEdit(fromPoint, side).Position
                       , isConvex ? ArcType.CONVEX : ArcType.CONCAVE);
            }
            return arc;
        }


        /// <summary>
        /// The span end - start must be between 0.5 and 360 degrees, and cos(start) must not exceed
        /// cos(end). For -90 and 0 the span is 90 and cos(-90) = 0 is not above cos(0) = 1, so it
        /// passes; for 20 and 120, 0.94 exceeds -0.5, so it fails.
        /// </summary>
        internal bool IsAngleValid(double start, double end)
        {
            Double diff = end - start;
            if (diff > 360 || diff < 0.5) return false;
            else if (Math.Cos(start * Math.PI / 180) > Math.Cos(end * Math.PI / 180)) return false;
            else return true;
        }

        internal List<string> GetLeftPoints()
        {
            if (LeftPoints == null)
            {
                LeftPoints = new List<string>();
                RightPoints = new List<string>();

                foreach (IPointData pd in Selection.SelectedStation.GetAllPoints())
                {
                    // A point whose side is neither LEFT nor RIGHT passes both tests and is listed
                    // on both sides.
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
