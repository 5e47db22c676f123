/*
 * Adds, duplicates and deletes lines on the selected station, taking LineData from Data while
 * loading or from ControllerLineWindow otherwise. A null result records nothing, and each success
 * is recorded with Project.Instance under the line's name and side.
 */
using Profiler.Controllers;
using Profiler.Construction;
using Profiler.Enums;
using Profiler.Select;

namespace Profiler.Actions
{
    public class ActionLine : Action
    {
        public override void Execute()
        {
            switch (Type)
            {
                case ActionType.ADD:
                    add();
                    break;
                case ActionType.DELETE:
                    delete();
                    break;
                case ActionType.DUPLICATE:
                    duplicate();
                    break;
                // Lines have no EDIT case here, so an EDIT action, like any other unlisted type,
                // throws NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }

        private void add()
        {
            LineData? data = null;

            if (ConstructionLoading)
            {
                data = (LineData)this.Data;
            }
            else if(Category == ActionCategory.LINE)
            {
                // The add window opens only for the LINE category.
                ControllerLineWindow cPoint = new ControllerLineWindow();
                data = cPoint.AddLine();
            }

            if (data == null)
                return;

            Selection.SelectedStation.AddConstructionObject(data);
            Project.Instance.AddAction(this, new ID(0, 0, data.Name, data.Side));
        }

        private void duplicate()
        {
            LineData data = null;


            if (ConstructionLoading)
            {
                data = (LineData)(Data);
            }
            else
            {
                ControllerLineWindow lineController = new ControllerLineWindow();
                // Outside loading, Data is the ID of the line being copied.
                ID chars = (ID)Data;
                data = lineController.AddDuplicateLine(chars.ObjectName, chars.ObjectSide);
            }

            if (data == null)
                return;


            Selection.SelectedStation.AddConstructionObject(data);
            Project.Instance.AddAction(this, new ID(0, 0, data.Name, data.Side));
        }

        private void delete()
        {
            // Deletion uses the received ID for both the station lookup and the recorded entry.
            ID id = (ID)Data;

            Selection.SelectedStation.DeleteConstructionObject(id.ObjectName, id.ObjectSide);
            Project.Instance.AddAction(this, (ID)Data);
        }
    }
}
