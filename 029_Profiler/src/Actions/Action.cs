/*
 * Base for the editing commands. CreateAction maps an ActionCategory to a concrete subclass and
 * sets its ActionType, its IActionData and the category, and the caller then runs Execute.
 * Subclasses switch on Type to pick an operation. Where one class serves several categories, the
 * subclass also switches on Category. The static ConstructionLoading flag is shared by all
 * instances. While it is set, subclasses that check it take the finished object from Data instead
 * of opening an editing window.
 */
using Profiler.Construction;
using Profiler.Enums;

namespace Profiler.Actions
{
    public abstract class Action
    {
        #region Properties


        /// <summary>
        /// Does project is loading
        /// </summary>
        public static bool ConstructionLoading { get; protected set; }


        /// <summary>
        /// These toggles bracket the loading of a project. Actions executed between the two calls
        /// read their object from Data, so EndConstructionLoading must follow or later user actions
        /// would also skip their windows.
        /// </summary>
        internal static void StartConstructionLoading() { ConstructionLoading = true; }
        internal static void EndConstructionLoading() { ConstructionLoading = false; }


        #endregion

        static Action() { ConstructionLoading = false; }


        /// <summary>
        /// Action data class
        /// </summary>
        public IActionData Data { get; protected set; } = null;


        /// <summary>
        /// Category is kept after creation so that a subclass shared by several categories, such as
        /// ActionPoint for POINT and MIDDLE_POINT, can choose its window.
        /// </summary>
        public ActionCategory Category { get; private set; }
        public ActionType Type { get; private set; }

        /// <summary>
        /// Create action
        /// </summary>
        /// <param name="type">Type means what to do</param>
        /// <param name="category">Which kind of action</param>
        /// <param name="data">Data needed for action process adding, edditing or deleting</param>
        public static Action? CreateAction(ActionType type, ActionCategory category, IActionData data)
        {
            Action? action = null;

            switch (category)
            {
                case ActionCategory.POINT:
                case ActionCategory.MIDDLE_POINT:
                    action = new ActionPoint();
                    break;


                case ActionCategory.LINE:
                    action = new ActionLine();
                    break;


                case ActionCategory.ARC:
                    action = new ActionArc();
                    break;


                case ActionCategory.POLYLINE:
                case ActionCategory.ALL_POLYLINES:
                    action = new ActionPolyline();
                    break;


                case ActionCategory.CONDITION:
                    action = new ActionCondition();
                    break;


                case ActionCategory.INTERSECTION_POINT:
                case ActionCategory.ALL_INTERSECTION_POINTS:
                    action = new ActionIntersectionPoint();
                    break;


                // Every selection-style category, from MASTER to CROWN_OF_THE_ROAD, is handled by
                // the one ActionSelect class.
                case ActionCategory.MASTER:
                case ActionCategory.SINGLE:
                case ActionCategory.MULTIPLE:
                case ActionCategory.CONDITIONS_SELECTION:
                case ActionCategory.INTERSECTION_POINT_SELECTION:
                case ActionCategory.LEVELLINES:
                case ActionCategory.CONSTRUCTION:
                case ActionCategory.GROUNDLEVEL:
                case ActionCategory.CROWN_OF_THE_ROAD:
                    action = new ActionSelect();
                    break;


                case ActionCategory.HUMUSLINE:
                    action = new ActionHumusLine();
                    break;


                case ActionCategory.FILE_066:
                    action = new File066Action();
                    break;


                case ActionCategory.CUT_AND_FILL:
                    action = new ActionCutAndFill();
                    break;


                // LOAD_PROJECT and any category not listed throw NotSupportedException, so when
                // the method returns, the result is never null despite its nullable type.
                case ActionCategory.LOAD_PROJECT:
                    throw new NotSupportedException();


                case ActionCategory.APPLY:
                    action = new ActionCutAndFill();
                    break;


                case ActionCategory.CLEAR_STATION:
                    action = new ActionClearStation();
                    break;


                default:
                    throw new NotSupportedException();
            }

            // Data is later cast by the subclass, so it must be the concrete type that subclass
            // expects for the given Type, for example an ID for a delete.
            action.Type = type;
            action.Data = data;
            action.Category = category;


            return action;
        }

        public Action() { }
        /// <summary>
        /// Only Data is stored here; Type and Category keep their default enum values.
        /// </summary>
        protected Action(IActionData data) { this.Data = data; }


        /// <summary>
        /// Execute action
        /// </summary>
        public abstract void Execute();
        
    }
}
