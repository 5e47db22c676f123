/*
 * Adds, edits, deletes and applies polylines on the selected station. Add and edit clear
 * SelectedObjects before and after obtaining PolylineData, which comes from Data while loading or
 * from ControllerPolylineWindow otherwise. A null result records nothing. IDs recorded for
 * polylines always use DisplaySide.MIDDLE, and APPLY works on one polyline by ID or on all of them
 * depending on Category.
 */
using Profiler.Controllers;
using Profiler.Enums;
using Profiler.Select;
using Profiler.Construction;

namespace Profiler.Actions
{
    public class ActionPolyline : Action
    {
        public override void Execute()
        {
            // DUPLICATE and any other unlisted type do nothing.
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
                case ActionType.APPLY:
                    if (Category == ActionCategory.POLYLINE)
                        applyPolyline();
                    else if(Category == ActionCategory.ALL_POLYLINES)
                        applyAllPolylines();

                    break;
            }
        }

        private void add()
        {
            PolylineData data = null;


            // The shared selection is emptied on both sides of the window call, so the window
            // starts, and the action ends, with nothing selected.
            SelectedObjects.ClearObjects();
            if (ConstructionLoading)
            {
                data = (PolylineData)this.Data;
            }
            else
            {
                ControllerPolylineWindow controller = new ControllerPolylineWindow();

                data = controller.AddPolyline();
            }
            SelectedObjects.ClearObjects();


            if (data == null)
                return;


            Selection.SelectedStation.AddConstructionObject(data);

            // The side is fixed to MIDDLE rather than taken from data.
            Project.Instance.AddAction(this, new ID(0, 0, data.Name, DisplaySide.MIDDLE));
        }

        private void edit()
        {
            PolylineData data = null;

            SelectedObjects.ClearObjects();
            if (ConstructionLoading)
            {
                data = (PolylineData)Data;
            }
            else
            {
                ControllerPolylineWindow controller = new ControllerPolylineWindow();
                // When editing, polylines are identified by name only.
                data = controller.EditPolyline(((ID)Data).ObjectName);
            }
            SelectedObjects.ClearObjects();


            if (data == null)
                return;


            Selection.SelectedStation.EditConstructionObject(data);

            Project.Instance.AddAction(this, new ID(0, 0, data.Name, DisplaySide.MIDDLE));
        }

        private void delete()
        {
            ID id = (ID)Data;

            Selection.SelectedStation.DeleteConstructionObject(id.ObjectName, id.ObjectSide);
            ID chars = (ID)Data;

            Project.Instance.AddAction(this, chars);
        }


        private void applyPolyline()
        {
            ID chars = (ID)Data;


            Selection.SelectedStation.ApplyPolyline(chars);


            Project.Instance.AddAction(this, chars);
        }
        private void applyAllPolylines()
        {
            // Each polyline is applied through its own MyId, and the action is recorded once with
            // a null ID.
            foreach(var v in Selection.SelectedStation.GetAllPolylines())
                Selection.SelectedStation.ApplyPolyline(v.MyId);


            Project.Instance.AddAction(this, null);
        }
    }
}
