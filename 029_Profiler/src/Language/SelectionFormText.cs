/*
 * Provides the selection form's English labels as public static strings, plus a settable error
 * message object. The labels cover station ranges, conditions, intersection points and existing
 * selections.
 */
namespace Profiler.Language
{
    public class SelectionErrorMessages : ErrorMessagesBase
    {
        /// <summary>
        /// SelectionEmpty is a settable message string, null until assigned.
        /// </summary>
        public virtual string SelectionEmpty { get; set; }
    }

    public class SelectionFormText : TextBase
    {


        public virtual SelectionErrorMessages SelectionErrorMessages { get; set; }

        /// <summary>
        /// Like every label here, FormName is a public, non-readonly static, so assigning it
        /// affects every reader in the process.
        /// </summary>
        public static string FormName = "Create selection";
        public static string NewSelection = "New selection";

        public static string StartId = "Start ID";
        public static string EndId = "EndId";
        public static string FromStation = "From Station";
        public static string ToStation = "To Station";

        public static string Conditions = "Conditions";

        public static string IntersectionPoints = "Intersection Points";

        public static string Stations = "Stations";

        public static string Load = "Load";
        public static string Side = "Side";
        public static string Use = "Use";
        public static string Condition = "Condition";
        public static string IntersectionPoint = "Intersection Point";

        public static string Value = "Value";
        public static string Exists = "Exists";

        public static string Name = "Name";
        public static string ExistingSelection = "Existing selection";

        public static string Preview = "Preview";
        public static string Select = "Select";
        public static string Cancel = "Cancel";

    }
}
