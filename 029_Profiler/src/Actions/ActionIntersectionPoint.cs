/*
 * Adds, edits, duplicates, deletes and applies intersection points, which live in the global
 * IntersectionPoints store rather than on a station. For add, edit and duplicate,
 * ConstructionLoading decides whether the IntersectionPointData comes from Data or from
 * ControllerIntersectionPoint. A null result stops the step, and a success is recorded with
 * Project.Instance under an ID of name and side. APPLY writes stored points into the selected
 * station, for one point or for all of them depending on Category.
 */
using Profiler.Controllers;
using Profiler.Enums;
using Profiler.IntersectionPoint;
using Profiler.Construction;
using Profiler.Select;

namespace Profiler.Actions
{
    public class ActionIntersectionPoint : Action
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
                case ActionType.APPLY:
                    // APPLY is split by Category; any other category makes it a no-op.
                    if (Category == ActionCategory.INTERSECTION_POINT)
                        applyIntersectionPoint();
                    else if(Category == ActionCategory.ALL_INTERSECTION_POINTS)
                        applyAllIntersectionPoints();
                    break;
                case ActionType.DUPLICATE:
                    duplicate();
                    break;
            }
        }

        private void add()
        {
            IntersectionPointData ip = null;


            if (ConstructionLoading)
            {
                ip = (IntersectionPointData)(Data);
            }
            else if (Category == ActionCategory.INTERSECTION_POINT)
            {
                // Only the INTERSECTION_POINT category opens the add window; outside loading,
                // ALL_INTERSECTION_POINTS and other categories leave ip null.
                ControllerIntersectionPoint cipws = new ControllerIntersectionPoint();


                ip = cipws.AddIntersectionPoint();
            }

            if (ip == null)
                return;


            IntersectionPoints.Instance.AddIntersectionPoint(ip);



            Project.Instance.AddAction(this, new ID(0, 0, ip.Name, ip.Side));
        }

        private void duplicate()
        {
            IntersectionPointData ip = null;


            if (ConstructionLoading)
            {
                ip = (IntersectionPointData)(Data);
            }
            else
            {
                ControllerIntersectionPoint cipws = new ControllerIntersectionPoint();
                // Data is the ID of the point being copied.
                ID chars = (ID)Data;


                ip = cipws.DuplicateIntersectionPoint(chars.ObjectName, chars.ObjectSide);
            }


            if (ip == null)
                return;


            // A duplicate is stored through the same AddIntersectionPoint call as a new point.
            IntersectionPoints.Instance.AddIntersectionPoint(ip);



            Project.Instance.AddAction(this, new ID(0, 0, ip.Name, ip.Side));
        }

        /// <summary>
        /// While loading, Data holds the IntersectionPointData. Otherwise it holds the ID of the
        /// point to edit.
        /// </summary>
        private void edit()
        {
            IntersectionPointData ip = null;

            if (ConstructionLoading)
            {
                ip = (IntersectionPointData)(Data);
            }
            else
            {
                ControllerIntersectionPoint c = new ControllerIntersectionPoint();
                ID chars = (ID)Data;

                ip = c.EditIntersectionPoint(chars.ObjectName, chars.ObjectSide);
            }


            if (ip == null)
                return;


            IntersectionPoints.Instance.EditIntersectionPoint(ip);


            Project.Instance.AddAction(this, new ID(0, 0, ip.Name, ip.Side));
        }

        private void delete()
        {
            ID chars = (ID)Data;


            // The ID recorded below is the one received, naming the deleted point.
            IntersectionPoints.Instance.DeleteIntersectionPoint(chars.ObjectName, chars.ObjectSide);

            Project.Instance.AddAction(this, (ID)Data);
        }


        private void applyIntersectionPoint()
        {
            ID chars = (ID)Data;
            // The point is looked up by name and side in the store and applied to the selected
            // station. The station is refreshed before the action is recorded with the same ID.
            var ip = IntersectionPoints.Instance.GetIntersectionPoint(chars.ObjectName, chars.ObjectSide);

            ip.ApplyIntersectionPoint(Selection.SelectedStation);
            Selection.SelectedStation.Refresh();
            Project.Instance.AddAction(this, (ID)Data);
        }
        /// <summary>
        /// Records a single action with no data, so replaying it applies every intersection point
        /// once, and refreshes the station only once at the end.
        /// </summary>
        private void applyAllIntersectionPoints()
        {
            // Each stored entry is cast to IntersectionPointSingle before it is applied, so the
            // store is expected to hold only that type.
            foreach(var v in IntersectionPoints.Instance.GetAllIntersectionPoints())
            {
                ((IntersectionPointSingle)v).ApplyIntersectionPoint(Selection.SelectedStation);
            }
            Project.Instance.AddAction(this, null);
            Selection.SelectedStation.Refresh();
        }
    }
}
