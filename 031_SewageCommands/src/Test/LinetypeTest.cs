/*
 * Creates three linetypes, each a dash, a gap showing the text ">" in the Standard text style, and
 * a closing dash, adds them to the linetype table within the given transaction and returns their
 * ids. Names come from a static counter, so repeated calls give Line_0, Line_1 and so on.
 */
using System.Collections.Generic;


using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;


namespace SewageCommands.Test
{
    internal class LinetypeTest
    {
        private static int linetypeIndex = 0;
        private static Point3d Last = new Point3d();

        public static List<ObjectId> GetLinetypes(Transaction tr, TextStyleTable tt, LinetypeTable lt)
        {
            List<ObjectId> linetypes = new List<ObjectId>();

            // Creates one record, adds it to the linetype table and the transaction, records its
            // id and advances the name counter; the callers then fill in its dashes.
            var newTableRecord = new System.Func<LinetypeTableRecord>(() =>
            {
                var r = new LinetypeTableRecord()
                {
                    Name = $"Line_{linetypeIndex}",
                };

                r.AsciiDescription = $"Description of {r.Name}";
                r.PatternLength = 1;
                // Three dash slots, indexed 0 to 2, are filled below; slot 1 carries the text.
                r.NumDashes = 3;

                r.SetShapeStyleAt(1, tt["Standard"]);
                ObjectId lineId = lt.Add(r);
                tr.AddNewlyCreatedDBObject(r, true);

                linetypes.Add(lineId);
                linetypeIndex++;

                return r;
            });


            var ltSub1 = newTableRecord();
            ltSub1.SetDashLengthAt(0, 0.5);
            // A negative length is a gap, so slot 1 is a 0.2 gap in which the ">" is drawn.
            ltSub1.SetDashLengthAt(1, -0.2);
            ltSub1.SetShapeNumberAt(1, 0);
            ltSub1.SetShapeOffsetAt(1, new Vector2d());
            ltSub1.SetShapeScaleAt(1, 0.1);
            ltSub1.SetShapeIsUcsOrientedAt(1, false);
            ltSub1.SetShapeRotationAt(1, 0); 
            ltSub1.SetTextAt(1, ">");
            ltSub1.SetDashLengthAt(2, 0.5);

            var ltSub2 = newTableRecord();
            ltSub2.SetDashLengthAt(0, 0.3);
            ltSub2.SetDashLengthAt(1, -0.2);
            ltSub2.SetShapeStyleAt(1, tt["Standard"]);
            ltSub2.SetShapeNumberAt(1, 0);
            {
                double scale = 0.3;
                // Shifting the text down by half its scale, 0.15 for 0.3, centres it on the line.
                ltSub2.SetShapeOffsetAt(1, new Vector2d(-0, - scale / 2));
                ltSub2.SetShapeScaleAt(1, scale);
            }
            ltSub2.SetShapeIsUcsOrientedAt(1, false);
            ltSub2.SetShapeRotationAt(1, 0);
            ltSub2.SetTextAt(1, ">");
            ltSub2.SetDashLengthAt(2, 0.8);

            var ltSub3 = newTableRecord();
            ltSub3.SetDashLengthAt(0, 0.3);
            // Same as the second linetype but with a wider 0.4 gap around the text.
            ltSub3.SetDashLengthAt(1, -0.4);
            ltSub3.SetShapeStyleAt(1, tt["Standard"]);
            ltSub3.SetShapeNumberAt(1, 0);
            {
                double scale = 0.3;
                ltSub3.SetShapeOffsetAt(1, new Vector2d(-0, -scale / 2));
                ltSub3.SetShapeScaleAt(1, scale);
            }
            ltSub3.SetShapeIsUcsOrientedAt(1, false);
            ltSub3.SetShapeRotationAt(1, 0);
            ltSub3.SetTextAt(1, ">");
            ltSub3.SetDashLengthAt(2, 0.8);

            return linetypes;
        }
    }
}
