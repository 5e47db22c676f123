/*
 * Holds the English labels of a simple item selection dialog as public, assignable static strings.
 */
namespace Profiler.Language
{
    public class SimpleItemSelectionForm
    {
        public static string Ok = "OK";
        public static string Cancel = "Cancel";

        public static string SelectLeft = "Select left";
        public static string SelectRight = "Select right";

        public static string Select = "Select";

        public static string None = "None";

    }
}
