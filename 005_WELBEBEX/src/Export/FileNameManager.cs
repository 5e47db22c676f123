/*
 * Builds default file names from an axis name. For "A1", CreateForWidth gives "WidthFile-A1.wdh"
 * and CreateForSlope gives "Slopefile-A1.slp".
 */
namespace WELBEBEX.Export
{
    class FileNameManager
    {
        public const string SlopeFileExtension = "slp";
        public const string WidthFileExtension = "wdh";

        public static string CreateForSlope(string axisName)
        {
            var name = $"Slopefile-{axisName}.{SlopeFileExtension}";

            return name;
        }

        public static string CreateForWidth(string axisName)
        {
            var name = $"WidthFile-{axisName}.{WidthFileExtension}";

            return name;
        }
    }
}
