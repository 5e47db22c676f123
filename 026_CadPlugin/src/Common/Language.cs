/*
 * Shared English label strings for ratio, percent and crown-of-the-road text.
 */
namespace CadPlugin.Common
{
    internal static class Language
    {
        public static string Ratio = "Ratio";
        public static string Percent = "Percent";
        public static string CrownOfTheRoadLabel = "Crown of the road";
    }
}
