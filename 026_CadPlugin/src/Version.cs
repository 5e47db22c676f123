/*
 * Exposes the plugin's major and minor version, read from the executing assembly's version when
 * the class is first used, and keeps Number in step through the property setters.
 */
using System.Reflection;

namespace CadPlugin
{
    class Version
    {
        private static int __Major;
        private static int __Minor;
        public static int Number;

        public static int Major { get => __Major; set { __Major = value; UpdateNumber(); } }
        public static int Minor { get => __Minor; set { __Minor = value; UpdateNumber(); } }

        static Version()
        {
            __Major = 3;
            __Minor = 8;
            Number = 0;
            var name = Assembly.GetExecutingAssembly().GetName();
            Major = name.Version.Major;
            Minor = name.Version.Minor;
        }

        /// <summary>
        /// For version 3.8, Number is 3 * 10 + 8 = 38.
        /// </summary>
        private static void UpdateNumber()
        {
            Number = Major * 10 + Minor;
        }

        public new static string ToString()
        {
            return "TALNORIO " + Major + "." + Minor;
        }
    }
}
