/*
 * Adds, edits, duplicates and deletes arcs on the currently selected station. While a project is
 * loading, each operation takes an ArcData from Data; otherwise it asks ControllerArcWindow for
 * one. The operation then applies the arc to Selection.SelectedStation and records itself with
 * Project.Instance under an ID built from the arc's name and side. If the window returns null, the
 * operation ends with nothing changed and nothing recorded.
 */
using Profiler.Controllers;
using Profiler.Construction;
using Profiler.Enums;
using Profiler.Select;

namespace Profiler.Actions
{
    public class ActionArc : Action
    {
        /// <summary>
        /// Types other than ADD, EDIT, DELETE and DUPLICATE do nothing.
        /// </summary>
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
            ArcData data = null;

            if (ConstructionLoading)
            {
                data = (ArcData)this.Data;
            }
            else if (Category == ActionCategory.ARC)
            {
                // Outside loading, the add window opens only for the ARC category; any other
                // category leaves data null, so nothing happens.
                ControllerArcWindow cPoint = new ControllerArcWindow();

                data = cPoint.AddArc();
            }

            if (data == null)
                return;


            Selection.SelectedStation.AddConstructionObject(data);

            Project.Instance.AddAction(this, new ID(0, 0, data.Name, data.Side));
        }

        private void duplicate()
        {
            ArcData data = null;


            if (ConstructionLoading)
            {
                data = (ArcData)(Data);
            }
            else
            {
                ControllerArcWindow cArc = new ControllerArcWindow();
                // Outside loading, Data is the ID of the arc being copied, and the window returns
                // the new copy.
                ID chars = (ID)Data;

                data = cArc.AddArcDuplicate(chars.ObjectName, chars.ObjectSide);
            }

            if (data == null)
                return;


            Selection.SelectedStation.AddConstructionObject(data);
            Project.Instance.AddAction(this, new ID(0, 0, data.Name, data.Side));
        }

        /// <summary>
        /// While loading, Data holds the ArcData. Otherwise it holds the ID of the arc to edit.
        /// </summary>
        private void edit()
        {
            ArcData? data = null;

            if (ConstructionLoading)
            {
                data = (ArcData)Data;
            }
            else
            {
                ID id = (ID)Data;

                ControllerArcWindow cArc = new ControllerArcWindow();
                data = cArc.EditArc(id.ObjectName, id.ObjectSide);
            }

            if (data == null)
                return;


            Selection.SelectedStation.EditConstructionObject(data);
            Project.Instance.AddAction(this, new ID(0, 0, data.Name, data.Side));
        }


        private void delete()
        {
            // Delete needs no loading branch because Data is the ID of the arc in both cases, and
            // that ID is recorded unchanged.
            ID id = (ID)Data;


            Selection.SelectedStation.DeleteConstructionObject(id.ObjectName, id.ObjectSide);
            Project.Instance.AddAction(this, (ID)Data);
        }
    }
}
