/*
 * Maps a cut or fill type to a drawing colour: Cut gives brown, any other value gives dark green.
 */
using SlopeMarker.Markings.Models;
using Teigha.Colors;

namespace SlopeMarker.ViewModels
{
    class CutFillColorSource
    {
        public static Color CutColor = Color.FromColor(System.Drawing.Color.Brown);
        public static Color FillColor = Color.FromColor(System.Drawing.Color.DarkGreen);

        public static Color GetColor(CutFill type)
        {
            return type == CutFill.Cut ? CutColor : FillColor;
        }
    }
}
