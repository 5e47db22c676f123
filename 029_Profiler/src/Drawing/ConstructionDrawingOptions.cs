using Profiler.Enums;

namespace Profiler.Drawing
{
    /// <summary>
    /// What the construction view draws: the side shown, the object kinds, their labels and the
    /// main level lines. The defaults match the main window's check boxes (all on, both sides).
    /// </summary>
    public static class ConstructionDrawingOptions
    {
        public static bool DrawLeft { get; private set; } = false;
        public static bool DrawRight { get; private set; } = false;
        public static bool DrawBoth { get; private set; } = true;

        public static bool DrawPoints { get; set; } = true;
        public static bool DrawLines { get; set; } = true;
        public static bool DrawArcs { get; set; } = true;
        public static bool DrawPolylines { get; set; } = true;

        public static bool DrawLabelsPoints { get; set; } = true;
        public static bool DrawLabelsLines { get; set; } = true;
        public static bool DrawLabelsArcs { get; set; } = true;
        public static bool DrawLabelsPolylines { get; set; } = true;

        public static bool DrawCrownOfTheRoad { get; set; } = true;
        public static bool DrawGroundLevel { get; set; } = true;
        public static bool DrawHumusLine { get; set; } = true;

        /// <summary>
        /// LEFT or RIGHT shows that side only; MIDDLE shows both.
        /// </summary>
        public static void SetDrawingSide(DisplaySide side)
        {
            DrawLeft = side == DisplaySide.LEFT;
            DrawRight = side == DisplaySide.RIGHT;
            DrawBoth = side == DisplaySide.MIDDLE;
        }
    }
}
