/*
 * Central table of fixed object names used across the program: point names L, A and R, base
 * levelline names, default names, side prefixes, selection names and cut/fill point and condition
 * names. CutAndFillSettings and ForbiddenCharactersAndStrings read these, and
 * ForbiddenCharactersAndStrings also repeats the point and levelline strings literally, so a
 * change here must be mirrored there.
 */
namespace Profiler.Settings
{
    public class BasicObjectsNames
    {
        public const string PointL = "L";
        public const string PointA = "A";
        public const string PointR= "R";        
        public const string GroundLevel = "GroundLevel";
        public const string CrownOfTheRoad = "CrownOfTheRoad";
        public const string HumusLine = "HumusLine";
        public static string DefaultLevellineName { get { return "Levelline"; } }
        public static string DefaultAxisName { get { return "Axis"; } }        
        public static string DefaultStationName { get { return "Station"; } }             
        public static string DefaultLAName { get { return "LA"; } }
        public static string DefaultRAName { get { return "RA"; } }
        public static string LeftPrefix { get { return "-"; } }
        public static string RightPrefix { get { return "+"; } }
        public static string MiddlePrefix { get { return "#"; } }
        /// <summary>
        /// Selection uses these as SelectionName for master and single modes.
        /// </summary>
        public static string MasterSelectionName { get { return "Master"; } }
        public static string SingleSelectionName { get { return "Single"; } }
        public static string Default { get { return "Default"; } }
        public static string CutAndFillPoint1 { get { return "x1"; } }
        public static string CutAndFillPoint2 { get { return "x2"; } }
        public static string CutAndFillConditionForP1 { get { return "BANKETTE"; } }
        /// <summary>
        /// CutAndFillCondition and ConditionNameCutFill both return "CUT/FILL", so either name
        /// matches the same condition.
        /// </summary>
        public static string CutAndFillCondition { get { return "CUT/FILL"; } }
        public static string ConditionNameFillFill { get { return "FILL/FILL"; } }
        public static string ConditionNameFillCut { get { return "FILL/CUT"; } }
        public static string ConditionNameCutFill { get { return "CUT/FILL"; } }
        public static string ConditionNameCutCut { get { return "CutCut"; } }
    }
}
