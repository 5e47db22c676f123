/*
 * Runs one selection step chosen by Category and, for most kinds, records it. Each handler casts
 * Data to the OtherActionData type its category expects, so the caller must set Data to match. The
 * handler then updates the shared Selection state or Provider.Instance, and records the action
 * through Project.Instance.AddAction, sometimes with an ID built from the data. Categories that
 * are not listed in the switch do nothing. The LEVELLINES and CONSTRUCTION handlers only switch
 * the displayed option and record nothing.
 */
using Profiler.Construction;
using Profiler.Controllers;
using Profiler.Enums;
using Profiler.Select;

namespace Profiler.Actions
{
    public partial class ActionSelect : Action
    {
        private ActionCategory category;
        
        public override void Execute()
        {
            switch(Category)
            {
                case ActionCategory.MASTER:
                    master();
                    break;
                case ActionCategory.SINGLE:
                    single();
                    break;
                case ActionCategory.MULTIPLE:
                    multiple();
                    break;
                case ActionCategory.GROUNDLEVEL:
                    gl();
                    break;
                case ActionCategory.CROWN_OF_THE_ROAD:
                    cotr();
                    break;
                case ActionCategory.CONDITIONS_SELECTION:
                    conditions();
                    break;
                case ActionCategory.LEVELLINES:
                    levellines();
                    break;
                case ActionCategory.INTERSECTION_POINT_SELECTION:
                    intersectionPointselection();
                    break;
                case ActionCategory.CONSTRUCTION:
                    construction();
                    break;
            }
        }

        private void master()
        {
            Selection.SetMasterStation();
            Project.Instance.AddAction(this);
        }
        private void single()
        {
            // Data must be an ID here; the same ID selects the station and is stored with the
            // recorded action.
            Selection.SetSingleStation((ID)Data);
            Project.Instance.AddAction(this, (ID)Data);
        }
        private void multiple()
        {
            SingleSelection ss = null;
            // During construction loading, Data already holds the SingleSelection that an earlier
            // run stored below, so no dialog or last selection is consulted.
            if(ConstructionLoading)
                ss = ((OtherActionData<SingleSelection>)Data).value;
            else
            {
                // When the flag is false and a last selection exists, that selection is reused; in
                // every other case ss stays null and the ControllerSelection below supplies one.
                bool take_previous = ((OtherActionData<bool>)Data).value;
                if(!take_previous)
                {
                    if (Selection.LastSelection != null)
                        ss = Selection.LastSelection;
                }
                if(ss == null)
                {
                    ControllerSelection cs = new ControllerSelection();
                    ss = cs.GetSelection();
                }
            }
            // A null selection from the controller leaves the station range and the project
            // unchanged.
            if (ss == null) return;
            
            // Data is replaced by the resolved selection, so a later replay takes the
            // ConstructionLoading branch with the cast above.
            Data = new OtherActionData<SingleSelection>(ss);
            Selection.SetStationsRange(ss);
            Project.Instance.AddAction(this);
        }
        private void levellines()
        {
            Provider.Instance.Displayed = DisplayedOptions.LEVELLINES;
        }
        
        private void construction()
        {
            Provider.Instance.Displayed = DisplayedOptions.CONSTRUCTION;
            // After the display switches to CONSTRUCTION, the selected station is refreshed.
            Selection.SelectedStation.Refresh();
        }
        /// <summary>
        /// Selections by a condition or an intersection point come as a SingleSelection: its
        /// stations become the selected range.
        /// </summary>
        private void conditions()
        {
            Selection.SetStationsRange(((OtherActionData<SingleSelection>)Data).value);
            Project.Instance.AddAction(this);
        }
        private void intersectionPointselection()
        {
            Selection.SetStationsRange(((OtherActionData<SingleSelection>)Data).value);
            Project.Instance.AddAction(this);
        }
        private void cotr()
        {
            int data = ((OtherActionData<int>)Data).value;
            Provider.Instance.SetCrownOfTheRoad(data);
            // The int value fills both parts of the ID, e.g. 5 becomes ID(5, 5).
            ID d = new ID(data, data);
            Project.Instance.AddAction(this, d);
        }
        private void gl()
        {
            int data = ((OtherActionData<int>)Data).value;
            // Data is read a second time here; it is the same value held in data.
            Provider.Instance.SetGroundLevel(((OtherActionData<int>)Data).value);
            ID d = new ID(data, data);
            Project.Instance.AddAction(this, d);
        }
    }
}
