/*
 * Shared enumerations that the actions, construction data and forms switch on.
 */
namespace Profiler.Enums
{
    public enum DisplaySide { LEFT, RIGHT, MIDDLE }
    public enum ObjectType { POINT, LINE, ARC, POLYLINE, CONDITION, INTERSECTIONPOINT}
    public enum Operations { GREATER, LESS, GREATER_EQUAL, EQUAL, LESS_EQUAL, NOT_EQUAL }
    public enum ComparingProperties { HEIGHT}
    public enum PointParameterType { ONE_N, N_ONE, DEGREE, PERCENT, SLOPE_POINTS, SLOPE_LINE }
    public enum SelectionOptions { MASTER, SINGLE, MULTIPLE }
    public enum PointDrawStyle { X, PLUS, CIRCLE }
    public enum AllForms { MainForm, ConstructionLoader, CutAndFill, NewPoint, NewLine, NewArc, NewPolyline, NewCondition, NewIntersectionPoint, ProjectImport, Selection, ConstructionExplorer, Settings, LoadingWindow }
    public enum Languages { English, German }
    /// <summary>
    /// IArcParameter.TypeOfArc reports one of these two values.
    /// </summary>
    public enum ArcType { CONCAVE, CONVEX }
    /// <summary>
    /// File066Action handles only LOAD and SAVE; any other type does nothing there.
    /// </summary>
    public enum ActionType { ADD, EDIT, DELETE, APPLY, REFRESH, SELECT, SAVE, LOAD, CLEAR, DUPLICATE, CREATE}
    /// <summary>
    /// ActionSelect.Execute handles MASTER, SINGLE, MULTIPLE, GROUNDLEVEL, CROWN_OF_THE_ROAD,
    /// CONDITIONS_SELECTION, INTERSECTION_POINT_SELECTION, LEVELLINES and CONSTRUCTION; any other
    /// category does nothing there.
    /// </summary>
    public enum ActionCategory { MASTER, LINE, ARC, CONDITION, INTERSECTION_POINT, ALL_INTERSECTION_POINTS, SINGLE, MULTIPLE,
                                CONDITIONS_SELECTION, INTERSECTION_POINT_SELECTION, LEVELLINES, CONSTRUCTION, GROUNDLEVEL, HUMUSLINE, CROWN_OF_THE_ROAD, CUT_AND_FILL,
                                FILE_066, POINT, MIDDLE_POINT, POLYLINE,ALL_POLYLINES, LOAD_PROJECT, APPLY, CLEAR_STATION, POINT_MOVE}
}
