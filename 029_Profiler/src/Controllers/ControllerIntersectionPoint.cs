/*
 * Runs the dialog that adds, duplicates or edits an intersection point defined by two named lines.
 * It follows the same pattern as the other controllers: each entry method sets CheckName and the
 * ip field before the form opens, and the form calls back into Validate, CreateData and the
 * line-list getters. The ip field is set only when editing and serves as the edit flag. It limits
 * the line lists to the edited point's own lines and lets EditIntersectionPoint return null for an
 * unchanged pair.
 */
using System;
using System.Collections.Generic;
using Profiler.Enums;
using Profiler.IntersectionPoint;
using Profiler.Construction;
using Profiler.Settings;
using Profiler.Forms;
using Profiler.Select;

namespace Profiler.Controllers
{
    public class ControllerIntersectionPoint
    {
        private List<string> LeftLines = null;
        private List<string> RightLines = null;
        private bool CheckName;
        /// <summary>
        /// True only while ip holds the point being edited.
        /// </summary>
        private bool edit { get { return ip != null; } }
        private IntersectionPointSingle ip;

        public virtual IntersectionPointData AddIntersectionPoint()
        {
            CheckName = true;
            ip = null;
            IntersectionPointData ipd = IntersectionPointForm.AddIntersectionPoint(this);
            return ipd;
        }

        public IntersectionPointData DuplicateIntersectionPoint(string name, DisplaySide side)
        {
            // Clearing ip makes the line lists offer every station line, as when adding.
            ip = null;
            CheckName = true;
            IntersectionPointData ipd = IntersectionPointForm.DuplicateIntersectionPoint(IntersectionPoints.Instance.GetIntersectionPoint(name, side), this);
            return ipd;
        }

        internal IntersectionPointData EditIntersectionPoint(string name, DisplaySide side)
        {
            CheckName = false;
            ip = IntersectionPoints.Instance.GetIntersectionPoint(name, side);

            IntersectionPointData ipd = IntersectionPointForm.EditIntersectionPoint(ip, this);

            //throw away possibility
            if (ipd != null)
                if ((ipd.FirstLine == ip.FirstLine && ipd.SecondLine == ip.SecondLine)
                    || (ipd.FirstLine == ip.SecondLine && ipd.SecondLine == ip.FirstLine))
                    ipd = null;

            return ipd;
        }

        /// <summary>
        /// Builds both lists on first call. GroundLevel and HumusLine are offered only when the
        /// station has points for them. In edit mode the edited point's lines go into both lists if
        /// they still exist on its side; otherwise station lines are split by exact side.
        /// </summary>
        internal List<string> GetLeftLines()
        {
            if (LeftLines == null)
            {
                LeftLines = new List<string>();
                RightLines = new List<string>();

                Station s = Selection.SelectedStation;

                if (s.GetGroundlevelPoints() != null)
                {
                    LeftLines.Add("GroundLevel");
                    RightLines.Add("GroundLevel");
                }

                if (s.GetHumuslinePoints() != null)
                {
                    LeftLines.Add("HumusLine");
                    RightLines.Add("HumusLine");
                }

                if (edit)
                {
                    //pridej nazvy pro editaci
                    if (ip.FirstLine != "GroundLevel" &&
                        ip.FirstLine != "HumusLine")
                    {
                        ILineData a1 = s.GetLineForEdit(ip.FirstLine, ip.Side);
                        if (a1 != null)
                        {
                            LeftLines.Add(ip.FirstLine);
                            RightLines.Add(ip.FirstLine);
                        }
                    }

                    if (ip.SecondLine != "GroundLevel" &&
                        ip.SecondLine != "HumusLine")
                    {
                        ILineData a2 = s.GetLineForEdit(ip.SecondLine, ip.Side);
                        if (a2 != null)
                        {
                            LeftLines.Add(ip.SecondLine);
                            RightLines.Add(ip.SecondLine);
                        }
                    }

                }
                else
                {
                    //pridej dynamicke nazvy pro porovnani
                    foreach (ILineData pd in s.GetAllLines())
                        if (pd.Side == DisplaySide.LEFT) LeftLines.Add(pd.Name);
                        else if (pd.Side == DisplaySide.RIGHT) RightLines.Add(pd.Name);


                }
            }

            return LeftLines;
        }


        internal List<string> GetRightLines()
        {
            // Fills both caches through GetLeftLines when this is the first call.
            if (RightLines == null) GetLeftLines();
            return RightLines;
        }



        internal IntersectionPointData CreateData(string name, DisplaySide displaySide, string firstLine, string secondLine)
        {
            IntersectionPointData ipd = new IntersectionPointData();
            ipd.Name = name;
            ipd.Side = displaySide;
            ipd.FirstLine = firstLine;
            ipd.SecondLine = secondLine;
            return ipd;
        }

        /// <summary>
        /// Every check runs and clears val. The same line twice is rejected, and so is any pair of
        /// fixed names, for example GroundLevel with HumusLine; a fixed name with a station line
        /// passes.
        /// </summary>
        internal bool Validate(string name, DisplaySide displaySide, string firstLine, string secondLine)
        {
            bool val = true;

            if (name == "") val = false;
            else if (CheckName && !Provider.Instance.IsIntersectionPointAllowed(name, displaySide)) val = false;

            //levy boolean
            if (firstLine == "") val = false;

            //pravy boolean
            if (secondLine == "") val = false;

            //kontrola ze stejny objekt neni
            if (secondLine == firstLine) val = false;

            //kontrola ze nejsou dva nazvy fixní
            Boolean BothAreFixnames = false;
            switch (firstLine)
            {
                case "GroundLevel":
                case "HumusLine":
                case "CrownOfTheRoad":
                    BothAreFixnames = true;
                    break;
            }
            switch (secondLine)
            {
                case "GroundLevel":
                case "HumusLine":
                case "CrownOfTheRoad":
                    if (BothAreFixnames) val = false;
                    break;
            }


            return val;
        }
    }
}
