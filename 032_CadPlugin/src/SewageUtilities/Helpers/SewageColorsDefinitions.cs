/*
 * Maps a drainage type, given as enum or two-letter code, to an RGB drawing colour. The enum
 * overload turns the type into a code and defers to the string overload.
 */
using Teigha.Colors;

namespace SewageUtilities.Helpers
{
    public static class SewageColorsDefinitions
    {
        public static Color GetEntwaesserungsartColor(Pipes.PipeWaterType waterType)
        {
            // Enum values other than the three handled keep this code, which matches no case, and
            // so end up black.
            string entwaesserungsart = "";

            switch (waterType)
            {
                case Pipes.PipeWaterType.REGENWASSER:
                {
                    entwaesserungsart = "KR";
                } break;

                case Pipes.PipeWaterType.MISCHWASSER:
                {
                    entwaesserungsart = "KM";
                } break;

                case Pipes.PipeWaterType.SCHMUTZWASSER:
                {
                    entwaesserungsart = "KS";
                } break;
            }

            var result = GetEntwaesserungsartColor(entwaesserungsart);

            return result;
        }

        public static Color GetEntwaesserungsartColor(string entwaesserungsart) {
            // Black is the result for any code not listed, null included.
            var result = Color.FromColor(System.Drawing.Color.Black);

            switch (entwaesserungsart)
            {
                // The three codes in each group share one colour; KW and GW use the same RGB as
                // the KR group.
                case "KR":
                case "DR":
                case "GR":
                    {
                        result = Color.FromRgb(14, 81, 141);
                    } break;

                case "KM":
                case "DM":
                case "GM":
                    {
                        result = Color.FromRgb(241, 154, 242);
                    } break;

                case "KS":
                case "DS":
                case "GS":
                    {
                        result = Color.FromRgb(210, 146, 134);
                    } break;

                case "KW":
                case "GW":
                    {
                        result = Color.FromRgb(14, 81, 141);
                    } break;
            }

            return result;
        }
    }
}
