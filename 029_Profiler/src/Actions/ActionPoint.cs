/*
 * Adds, edits, duplicates and deletes points on the selected station for the POINT and
 * MIDDLE_POINT categories. Where a window is needed, Category selects ControllerPointWindow or
 * ControllerMiddlePointWindow. During loading, every path except delete takes its PointData from
 * Data instead. A null result ends the step unrecorded. Otherwise the change goes to
 * Selection.SelectedStation and is recorded with Project.Instance under the point's name and side.
 */
using Profiler.Controllers;
using Profiler.Construction;
using Profiler.Enums;
using Profiler.Select;

namespace Profiler.Actions
{
    public class ActionPoint : Action
    {
        public override void Execute()
        {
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
            PointData pointData = null;


            if (ConstructionLoading)
            {
                pointData = (PointData)this.Data;
            }
            else if (Category == ActionCategory.MIDDLE_POINT)
            {
                ControllerMiddlePointWindow cPoint = new ControllerMiddlePointWindow();

                pointData = cPoint.AddPoint();
            }
            else if (Category == ActionCategory.POINT)
            {
                ControllerPointWindow cPoint = new ControllerPointWindow();

                pointData = cPoint.AddPoint();
            }

            // Outside loading, a category other than POINT or MIDDLE_POINT leaves pointData null
            // here, so nothing is added.
            if (pointData == null)
                return;



            Selection.SelectedStation.AddConstructionObject(pointData);

            Project.Instance.AddAction(this, new ID(0, 0, pointData.Name, pointData.Side));
        }

        private void duplicate()
        {
            PointData pointData = null;


            if (ConstructionLoading)
            {
                pointData = (PointData)(Data);
            }
            else
            {
                // Duplicating always uses ControllerPointWindow, whatever the category.
                ControllerPointWindow cPoint = new ControllerPointWindow();
                ID chars = (ID)Data;

                pointData = cPoint.AddPointDuplicate(chars.ObjectName, chars.ObjectSide);
            }

            if (pointData == null)
                return;


            Selection.SelectedStation.AddConstructionObject(pointData);
            Project.Instance.AddAction(this, new ID(0, 0, pointData.Name, pointData.Side));
        }

        private void edit()
        {
            PointData data = null;


            if (ConstructionLoading)
            {
                data = (PointData)Data;
            }
            else if (Category == ActionCategory.MIDDLE_POINT)
            {
                // A middle point is looked up by name alone, while an ordinary point needs both
                // name and side. Any category that is not MIDDLE_POINT takes the ordinary branch.
                ControllerMiddlePointWindow controller = new ControllerMiddlePointWindow();


                data = controller.EditPoint(((ID)Data).ObjectName);
            }
            else
            {
                ControllerPointWindow controller = new ControllerPointWindow();


                data = controller.EditPoint(((ID)Data).ObjectName, ((ID)Data).ObjectSide);
            }

            if (data == null)
                return;


            Selection.SelectedStation.EditConstructionObject(data);
            Project.Instance.AddAction(this, new ID(0, 0, data.Name, data.Side));
        }

        private void delete()
        {
            // Data is read as an ID twice; both casts give the same object, which is recorded
            // unchanged.
            ID id = (ID)Data;

            Selection.SelectedStation.DeleteConstructionObject(id.ObjectName, id.ObjectSide);
            ID chars = (ID)Data;

            Project.Instance.AddAction(this, chars);
        }
    }
}
