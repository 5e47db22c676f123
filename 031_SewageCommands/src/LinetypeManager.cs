using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using MyUtilities;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageCommands
{
    /// <summary>
    /// Provides utility methods and constants for managing linetypes, including loading custom linetype definitions and
    /// mapping pipe types to corresponding drawing line styles.
    /// </summary>
    /// <remarks>The LinetypeManager class is typically used in scenarios involving the creation and
    /// application of specialized linetypes in drawing environments. It centralizes the logic for loading required
    /// linetypes into a database table and for retrieving the appropriate linetype name based on pipe type. This can be
    /// useful for engineering, mapping, or technical drawing applications where standardized linetypes are
    /// needed.</remarks>
    internal class LinetypeManager
    {
        public static readonly string Dashed_21 = "DASHED_21";
        public static readonly string Dashed_21_Arrow = "DASHED_21_arrow";
        public static readonly string Dashed_31p1 = "DASHED_31p1";
        public static readonly string Dashed_31p1_arrow = "DASHED_31p1_arrow";
        public static readonly string ContinuousArrow = "Continuous_arrow";
        
        private class LinetypeWithArrows
        {
            public int TextVertexIndex = 0;
        }

        public class LinetypeSegment
        {
            public double SegmentLength { get; set; }
            public double LineSectionLength { get; set; }
            public double LineMiddleOffset { get; set; }
            public LinetypeSegment()
            {

            }
        }

        /// <summary>
        /// These segments are never assigned in the code, so GetLinetypeSegment returns null for
        /// every pipe type.
        /// </summary>
        private static LinetypeSegment segment_continuous = null;
        private static LinetypeSegment segment_21 = null;
        private static LinetypeSegment segment_31p1 = null;

        /// <summary>
        /// Loads and defines custom linetype records in the specified linetype table for use in engineering drawings.
        /// </summary>
        /// <remarks>This method creates and configures three custom linetypes for pipe drawings.
        /// Each linetype is defined by its dash pattern and dash lengths, which are
        /// scaled according to an internal drawing constant. The method should be called before attempting to reference
        /// these linetypes in drawing entities. All linetype records are added to the provided table and associated with
        /// the given transaction context.</remarks>
        /// <param name="tr">The transaction context used to add and manage linetype records in the database.</param>
        /// <param name="lt">The linetype table to which the custom linetypes will be added if they do not already exist.</param>
        public static void LoadLinetypes(Transaction tr, LinetypeTable lt)
        {
            // Every dash length is divided by this factor, so a 1-unit dash becomes 0.5 drawing
            // units.
            double DRAWINGSCALE = 2;
            if (!lt.Has(Dashed_21))
            {
                lt.UpgradeOpen();
                LinetypeTableRecord ltr = new LinetypeTableRecord();
                ltr.Name = Dashed_21;
                ltr.Comments = Dashed_21 + " , __ __ __ ";
                lt.Add(ltr);
                // The record is added to the table before its dashes are set, and the transaction
                // owns it from then on.
                tr.AddNewlyCreatedDBObject(ltr, true);

                ltr.NumDashes = 2;
                // A positive length draws a dash and a negative length leaves a gap, so this
                // pattern is a 0.5 dash followed by a 0.25 gap.
                ltr.SetDashLengthAt(0, 1 / DRAWINGSCALE);
                ltr.SetDashLengthAt(1, -0.5 / DRAWINGSCALE);
                // Disposing a transaction-resident object closes it, and the transaction still
                // commits it.
                ltr.Dispose();
                lt.DowngradeOpen();
            }
            if (!lt.Has(Dashed_21_Arrow))
            {
                lt.UpgradeOpen();
                LinetypeTableRecord ltr = new LinetypeTableRecord();
                ltr.Name = Dashed_21_Arrow;
                ltr.Comments = Dashed_21_Arrow + " , __ __ __ ";
                lt.Add(ltr);
                tr.AddNewlyCreatedDBObject(ltr, true);

                ltr.NumDashes = 3;
                ltr.SetDashLengthAt(0, 1 / DRAWINGSCALE);
                // Element 1 carries a text glyph at shape scale 3, which is drawn between the dash
                // at element 0 and the dash at element 2.
                ltr.SetTextAt(1, "\\");
                ltr.SetShapeScaleAt(1, 3);
                ltr.SetDashLengthAt(2, 0.5 / DRAWINGSCALE);
                ltr.Dispose();
                lt.DowngradeOpen();
            }

            if (!lt.Has(Dashed_31p1))
            {
                lt.UpgradeOpen();
                LinetypeTableRecord ltr = new LinetypeTableRecord();
                ltr.Name = Dashed_31p1;
                lt.Add(ltr);
                tr.AddNewlyCreatedDBObject(ltr, true);

                ltr.Comments = Dashed_31p1 + " , ___ . ___ . ___ . ";
                ltr.NumDashes = 4;
                ltr.SetDashLengthAt(0, 1 / DRAWINGSCALE);
                // The gap of one third, the 0.05 dot and a second gap form the dash-dot pattern,
                // each scaled down by DRAWINGSCALE.
                ltr.SetDashLengthAt(1, -0.3333333333333333 / DRAWINGSCALE);
                ltr.SetDashLengthAt(2, 0.05 / DRAWINGSCALE);
                ltr.SetDashLengthAt(3, -0.3333333333333333 / DRAWINGSCALE);
                ltr.Dispose();
                lt.DowngradeOpen();
            }
        }



        public static LinetypeSegment GetLinetypeSegment(PipeType pt)
        {
            LinetypeSegment segment = null;
            switch (pt)
            {
                case PipeType.MISCHWASSER:
                    segment = segment_continuous;
                    break;
                case PipeType.REGENWASSER:
                    segment = segment_21;
                    break;
                case PipeType.SCHMUTZWASSER:
                    segment = segment_31p1;
                    break;
            }
            return segment;
        }

        public static string GetLineTypeforPipe(PipeType pt)
        {
            // Pipe types not listed below fall back to the CONTINUOUS linetype.
            string ltype = "CONTINUOUS";
            switch (pt)
            {
                case PipeType.REGENWASSER:
                    ltype = Dashed_21;
                    break;
                // The linetype chosen here does not follow the same mapping as GetLinetypeSegment,
                // which pairs MISCHWASSER with the continuous segment.
                case PipeType.MISCHWASSER:
                    ltype = Dashed_31p1;
                    break;
                case PipeType.SCHMUTZWASSER:
                    ltype = "CONTINUOUS";
                    break;
            }
            return ltype;
        }


    }
}
