/*
 * Creates or selects a humus line through Provider.Instance and records the step. Unlike the
 * object actions, it does not check ConstructionLoading and always reads its input from Data.
 */
using Profiler.Construction;
using Profiler.Enums;

namespace Profiler.Actions
{
    internal class ActionHumusLine : Action
    {
        public override void Execute()
        {
            switch (Type)
            {
                case ActionType.CREATE:
                    create();
                    break;
                case ActionType.SELECT:
                    hl();
                    break;
            }
        }

        internal void create()
        {
            double value = ((OtherActionData<double>)Data).value;

            // The new line's id fills both ID number fields, and the value, formatted for display,
            // becomes the name.
            int id = Provider.Instance.CreateHumusLine(value);

            Construction.Project.Instance.AddAction(this, new ID(id, id, Settings.AppSettings.FormatDoubleForDisplay(value), DisplaySide.MIDDLE));
        }

        private void hl()
        {
            // Here Data wraps the int id of an existing line.
            int id = ((OtherActionData<int>)Data).value;

            Provider.Instance.SetHumusLine(((OtherActionData<int>)Data).value);

            Construction.Project.Instance.AddAction(this, new ID(id, id, "", DisplaySide.MIDDLE));
        }
    }
}
