/*
 * Adds, edits, duplicates and deletes conditions in the global Conditions store. While a project
 * loads, each operation takes ConditionData from Data; otherwise it gets it from
 * ControllerConditionWindow. A null result skips everything. Otherwise the action records itself
 * with Project.Instance under an ID of the condition's name and side, and delete records the ID it
 * was given.
 */
using Profiler.Construction;
using Profiler.Condition;
using Profiler.Controllers;
using Profiler.Enums;
using Profiler.Select;

namespace Profiler.Actions
{
    public class ActionCondition : Action
    {
        public override void Execute()
        {
            // Unlisted types do nothing.
            switch (Type)
            {
                case ActionType.ADD:
                    add();
                    break;
                case ActionType.EDIT:
                    edit();
                    break;
                case ActionType.DELETE:
                    delete();
                    break;
                case ActionType.DUPLICATE:
                    duplicate();
                    break;
            }
        }

        private void add()
        {
            ConditionData condition = null;


            if (ConstructionLoading)
            {
                condition = (ConditionData)(this.Data);
            }
            else if (Category == ActionCategory.CONDITION)
            {
                // Outside loading, the add window opens only for the CONDITION category.
                ControllerConditionWindow cCondition = new ControllerConditionWindow();

                condition = cCondition.AddCondition();
            }
            

            if (condition == null)
                return;


            Conditions.Instance.AddCondition(condition);
            Project.Instance.AddAction(this, new ID(0, 0, condition.Name, condition.Side));
        }

        private void duplicate()
        {
            ConditionData condition = null;


            if (ConstructionLoading)
            {
                condition = (ConditionData)(Data);
            }
            else
            {
                ControllerConditionWindow cConditin = new ControllerConditionWindow();
                // Data holds the ID of the condition being copied, and the returned copy is then
                // added like a new one.
                ID chars = (ID)Data;

                condition = cConditin.DuplicateCondition(chars.ObjectName, chars.ObjectSide);
            }

            if (condition == null)
                return;


            Conditions.Instance.AddCondition(condition);
            Project.Instance.AddAction(this, new ID(0, 0, condition.Name, condition.Side));
        }

        /// <summary>
        /// While loading, Data holds the ConditionData. Otherwise it holds the ID of the condition
        /// to edit. A cancelled edit records nothing.
        /// </summary>
        private void edit()
        {
            ConditionData condition = null;

            if (ConstructionLoading)
            {
                condition = (ConditionData)Data;
            }
            else
            {
                ID chars = (ID)Data;
                ControllerConditionWindow cCondition = new ControllerConditionWindow();

                condition = cCondition.EditCondition(chars.ObjectName, chars.ObjectSide);
            }


            if (condition == null)
                return;


            // Edit goes through Conditions.Instance.EditCondition instead of AddCondition, passing
            // the edited data returned by the window.
            Conditions.Instance.EditCondition(condition);


            Project.Instance.AddAction(this, new ID(0, 0, condition.Name, condition.Side));
        }


        private void delete()
        {
            ID chars = (ID)Data;


            // Removal is by name and side, the same pair that identifies a condition in every
            // recorded ID.
            Conditions.Instance.DeleteCondition(chars.ObjectName, chars.ObjectSide);


            // The original ID is recorded, so the entry names the deleted condition.
            Project.Instance.AddAction(this, (ID)Data);
        }
    }
}
