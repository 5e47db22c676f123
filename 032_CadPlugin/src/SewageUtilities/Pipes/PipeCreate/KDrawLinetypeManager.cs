/*
 * Defines KDraw's custom dashed linetypes and maps pipe water types to linetype names.
 * LoadLinetypes adds missing definitions to the linetype table inside the caller's transaction.
 * The names returned by GetLineTypeforPipe are later resolved through that table, so LoadLinetypes
 * has to run first for the dashed names to be found. GetLinetypeSegment returns whatever segment
 * description is stored for a water type.
 */
using Bricscad.ApplicationServices;
using SewageUtilities.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageUtilities.Pipes.PipeCreate;

public class KDrawLinetypeManager
{
    public static readonly string ContinuousArrow = "Continuous_arrow";
    public static readonly string Dashed_21 = "DASHED_21";
    public static readonly string Dashed_21_Arrow = "DASHED_21_arrow";
    public static readonly string Dashed_31p1 = "DASHED_31p1";
    public static readonly string Dashed_31p1_arrow = "DASHED_31p1_arrow";
    private static LinetypeSegment segment_continuous;
    private static LinetypeSegment segment_21;
    private static LinetypeSegment segment_31p1;

    public static void LoadLinetypes(Transaction tr, LinetypeTable lt)
    {
        // Every dash and gap length is divided by this factor, e.g. DASHED_21 becomes a 0.5 dash
        // and a 0.25 gap.
        double scaleModifier = 2;

        loadSimple(Dashed_21, "__ __ __ ", 1 / scaleModifier, 0.5 / scaleModifier, false, 0, 2);
        loadSimple(Dashed_21_Arrow, "__ __ __ ", 1 / scaleModifier, 0.5 / scaleModifier, true, 0, 3);
        // DASHED_31p1 has four elements: a 0.5 line, a gap of 1/6 (about 0.167), a 0.025 dot, then
        // the same gap again.
        loadSimple(Dashed_31p1, "___ . ___ . ___ . ", 1 / scaleModifier, (1 / 3d) / scaleModifier, false, 0.05 / scaleModifier, 4);

        void loadSimple(string name, string pattern, double linePart1, double linePart2, bool arrows, double inbetweenPart, int dashCount)
        {
            // Existing definitions are kept as they are, so changing a pattern here does not alter
            // drawings that already contain the linetype.
            if (!lt.Has(name))
            {
                lt.UpgradeOpen();
                var ltr = new LinetypeTableRecord();
                ltr.Name = name;
                lt.Add(ltr);
                tr.AddNewlyCreatedDBObject(ltr, true);

                ltr.Comments = name + " , " + pattern;

                // The dash count is set first so that the indexes written below exist.
                ltr.NumDashes = dashCount;
                ltr.SetDashLengthAt(0, linePart1);
                if (!arrows)
                {
                    // Negative lengths are gaps and positive lengths are drawn, following the
                    // usual linetype convention.
                    ltr.SetDashLengthAt(1, -linePart2);
                    if (dashCount >= 3)
                        ltr.SetDashLengthAt(2, inbetweenPart); // the dot
                    if (dashCount >= 4)
                        ltr.SetDashLengthAt(3, -linePart2);
                }
                else
                {
                    // In the arrow variant the second element carries a backslash text at shape
                    // scale 3 instead of a gap, and the third element is a positive 0.25 dash.
                    ltr.SetTextAt(1, "\\");
                    ltr.SetShapeScaleAt(1, 3);
                    ltr.SetDashLengthAt(2, linePart2);
                }

                ltr.Dispose();
                lt.DowngradeOpen();
            }
        }
    }

    /// <summary>
    /// Returns the stored segment for the three known water types and null for any other type.
    /// </summary>
    public static LinetypeSegment? GetLinetypeSegment(PipeWaterType pt) => pt switch
    {
        PipeWaterType.MISCHWASSER => segment_continuous,
        PipeWaterType.REGENWASSER => segment_21,
        PipeWaterType.SCHMUTZWASSER => segment_31p1,
        _ => null
    };

    /// <summary>
    /// Rain water maps to DASHED_21 and mixed water to DASHED_31p1; foul water and every other type
    /// map to the standard CONTINUOUS linetype.
    /// </summary>
    public static string GetLineTypeforPipe(PipeWaterType pt) => pt switch
    {
        PipeWaterType.REGENWASSER => Dashed_21,
        PipeWaterType.MISCHWASSER => Dashed_31p1,
        PipeWaterType.SCHMUTZWASSER => "CONTINUOUS",
        _ => "CONTINUOUS",
    };

    public class LinetypeSegment
    {
        public double SegmentLength { get; set; }

        /// <summary>
        /// Part of line which contains no dashes
        /// </summary>
        public double LineSectionLength { get; set; }

        /// <summary>
        /// offset {-, +, auto}
        /// </summary>
        public double LineMiddleOffset { get; set; }
    }

    private class LinetypeWithArrows()
    {
        public int TextVertexIndex = 0;
    }
}
