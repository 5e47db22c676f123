/*
 * Runs the dialog that adds, duplicates or edits a condition comparing a property of two named
 * objects with an operator. The object can be one of the fixed lines GroundLevel, HumusLine and
 * CrownOfTheRoad or a station point. The parameter and operation lists fill the dialog's choices,
 * and their positions map to enum values in CreateData and back in GetIndexForParameter and
 * GetIndexForOperation, so those places must keep the same order. The condition field is set only
 * by EditCondition and serves as the edit flag. It limits GetLeftPoints to the edited condition's
 * two points and lets EditCondition report an unchanged condition as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Profiler.Validators;
using Profiler.Enums;
using Profiler.Forms;
using Profiler.Condition;
using Profiler.Construction;
using Profiler.Select;

namespace Profiler.Controllers
{
    public class ControllerConditionWindow
    {
        /// <summary>
        /// Position 0 is HEIGHT, the only entry CreateData and GetIndexForParameter map.
        /// </summary>
        private List<string> parameters = new List<string>() { "HEIGHT" };
        /// <summary>
        /// Order must match the switch in CreateData and GetIndexForOperation, for example position
        /// 3, shown as "!= (&lt;&gt;)", is NOT_EQUAL.
        /// </summary>
        private List<string> operations = new List<string>() { ">", ">=", "==", "!= (<>)", "<=", "<" };
        private List<string> LeftPoints = null;
        private List<string> RightPoints = null;
        /// <summary>
        /// True for add and duplicate, false for edit; Validate runs the name checks only when it
        /// is set.
        /// </summary>
        private bool CheckName;
        /// <summary>
        /// True only between EditCondition setting the field and the next AddCondition or
        /// DuplicateCondition clearing it.
        /// </summary>
        private bool edit { get { return condition != null; } }
        private ConditionSingle condition;


        public virtual ConditionData AddCondition()
        {
            CheckName = true;
            condition = null;
            ConditionData cd = ConditionForm.AddCondition(this);
            return cd;
        }

        public ConditionData DuplicateCondition(string name, DisplaySide side)
        {
            CheckName = true;
            // Clearing the field makes the point lists offer every station point, as when adding.
            condition = null;
            ConditionData cd = ConditionForm.DuplicateCondition(this, Conditions.Instance.GetCondition(name, side));
            return cd;
        }

        public virtual ConditionData EditCondition(string name, DisplaySide side)
        {
            CheckName = false;
            condition = Conditions.Instance.GetCondition(name, side);
            // The stored condition is compared with the form's result: if first point, second
            // point, operation and property all match, null is returned, the same as when the form
            // returns nothing. The name is not compared, so a change of name alone also gives
            // null.
            ConditionData cd = ConditionForm.EditCondition(this, Conditions.Instance.GetCondition(name, side));
            if (cd != null)
                if (cd.FirstPoint == condition.FirstPoint && cd.SecondPoint == condition.SecondPoint
                    && cd.Operation == condition.Operation
                    && cd.Properties == condition.Properties)
                    cd = null;
            return cd;
        }

        private void DeleteCondition(string name, DisplaySide side)
        {

        }

        internal List<string> GetParameters()
        {
            return parameters;
        }
        internal List<string> GetOperations()
        {
            return operations;
        }

        /// <summary>
        /// Every check runs and clears val, so the result is true only when all of them pass.
        /// </summary>
        internal bool Validate(string name, DisplaySide side, int parameterIndex,
                               string point1, int operationIndex, string point2)
        {
            bool val = true;

            // A name is rejected when any of the three checks fails. An empty or blank name
            // is always rejected.
            if (name.Trim() == "") val = false;
            else if (CheckName && (!Provider.Instance.IsConditionNameAllowed(name, side)
                                || Conditions.Instance.DoesConditionExist(name, side)
                                || Provider.Instance.IsConditionNameDefault(name))) val = false;

            //levy boolean
            if (point1 == "") val = false;

            // An index outside the list, such as -1 when nothing is selected, fails here before
            // CreateData would map it.
            if (operationIndex < 0 || operationIndex >= operations.Count) val = false;

            if (parameterIndex < 0 || parameterIndex >= parameters.Count) val = false;

            //pravy boolean
            if (point2 == "") val = false;

            //kontrola ze stejny objekt neni
            if (point1 == point2) val = false;

            //kontrola ze nejsou dva nazvy fixní
            Boolean BothAreFixnames = false;
            switch (point1)
            {
                case "GroundLevel":
                case "HumusLine":
                case "CrownOfTheRoad":
                    BothAreFixnames = true;
                    break;
            }
            switch (point2)
            {
                case "GroundLevel":
                case "HumusLine":
                case "CrownOfTheRoad":
                    if (BothAreFixnames) val = false;
                    break;
            }


            return val;
        }

        /// <summary>
        /// Maps list positions to enums in the same order as the parameter and operations lists. It
        /// expects indices that passed Validate; any other index leaves that field at its default.
        /// </summary>
        internal ConditionData CreateData(string name, DisplaySide side,
                                          int parameterIndex, string point1,
                                          int operationIndex, string point2)
        {

            ConditionData cd = new ConditionData();
            cd.Name = name;
            cd.Side = side;
            cd.FirstPoint = point1;
            cd.SecondPoint = point2;

            switch (parameterIndex)
            {
                case 0:
                    cd.Properties = ComparingProperties.HEIGHT;
                    break;
            }

            switch (operationIndex)
            {
                case 0:
                    cd.Operation = Operations.GREATER;
                    break;
                case 1:
                    cd.Operation = Operations.GREATER_EQUAL;
                    break;
                case 2:
                    cd.Operation = Operations.EQUAL;
                    break;
                case 3:
                    cd.Operation = Operations.NOT_EQUAL;
                    break;
                case 4:
                    cd.Operation = Operations.LESS_EQUAL;
                    break;
                case 5:
                    cd.Operation = Operations.LESS;
                    break;
            }
            return cd;
        }

        /// <summary>
        /// Builds both lists on first call. Each fixed line is offered only when the station has
        /// points for it. In edit mode only the edited condition's two points are added, and only
        /// if that condition is valid in the station; otherwise every station point is split by
        /// side.
        /// </summary>
        internal List<string> GetLeftPoints()
        {
            if (LeftPoints == null)
            {
                LeftPoints = new List<string>();
                RightPoints = new List<string>();

                Station s = Selection.SelectedStation;

                if (s.GetGroundlevelPoints() != null)
                {
                    LeftPoints.Add("GroundLevel");
                    RightPoints.Add("GroundLevel");
                }

                if (s.GetHumuslinePoints() != null)
                {
                    LeftPoints.Add("HumusLine");
                    RightPoints.Add("HumusLine");
                }

                if (s.GetCrownOfTheRoadPoints() != null)
                {
                    LeftPoints.Add("CrownOfTheRoad");
                    RightPoints.Add("CrownOfTheRoad");
                }

                // In edit mode both points go into both lists whatever their side, so the dialog
                // can show the stored pair.
                if (edit)
                {
                    //pridej oba body pro porovnani
                    if (condition.ValidInStation(s))
                    {
                        LeftPoints.Add(condition.FirstPoint);
                        RightPoints.Add(condition.FirstPoint);
                        LeftPoints.Add(condition.SecondPoint);
                        RightPoints.Add(condition.SecondPoint);
                    }
                }
                else
                {
                    //pridej dynamicke nazvy pro porovnani
                    foreach (IPointData pd in Selection.SelectedStation.GetAllPoints())
                    {
                        if (pd.Side != DisplaySide.RIGHT) LeftPoints.Add(pd.Name);
                        if (pd.Side != DisplaySide.LEFT) RightPoints.Add(pd.Name);
                    }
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

        /// <summary>
        /// Inverse of the parameter mapping in CreateData; any value other than HEIGHT throws.
        /// </summary>
        internal int GetIndexForParameter(ComparingProperties comparingProperties)
        {
            switch (comparingProperties)
            {
                case ComparingProperties.HEIGHT:
                    return 0;
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Inverse of the operation mapping in CreateData, for example LESS_EQUAL gives 4, which is
        /// "&lt;=" in the operations list.
        /// </summary>
        internal int GetIndexForOperation(Operations operations)
        {
            switch (operations)
            {
                case Operations.GREATER:
                    return 0;
                case Operations.GREATER_EQUAL:
                    return 1;
                case Operations.EQUAL:
                    return 2;
                case Operations.NOT_EQUAL:
                    return 3;
                case Operations.LESS_EQUAL:
                    return 4;
                case Operations.LESS:
                    return 5;
                default:
                    throw new Exception();
            }

        }


    }
}
