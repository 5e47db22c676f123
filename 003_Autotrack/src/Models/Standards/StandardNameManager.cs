/*
 * Adds and strips the per-standard suffix on vehicle names, which Standard2001 and Standard2020
 * use when they name templates and combinations.
 */
namespace Autotrack.Models.Standards
{
    using System;

    internal class StandardNameManager
    {
        private const string standard2001 = " (2001)";
        private const string standard2020 = "";

        public static string FormatNameForStandard(string name, StandardVersion standard)
        {
            string output = name;

            // Only Standard2001 appends a suffix, and a null name becomes " (2001)" because string
            // concatenation treats null as empty; Standard2020 keeps the name but turns null into
            // an empty string, and any other value returns the name as given.
            switch (standard) 
            {
                case StandardVersion.Standard2001:
                    output += standard2001;
                    break;
                case StandardVersion.Standard2020:
                    output = output ?? "";
                    break;
            }

            return output;
        }

        public static string TryGetNameWithoutStandard(string name)
        {
            string output = name;

            if (name.EndsWith(standard2001))
            {
                output = name.Replace(standard2001, "");
            }
            else if (!string.IsNullOrEmpty(standard2020) && name.EndsWith(standard2020))
            {
                output = name.Replace(standard2020, "");
            }

            return output;
        }
    }
}
