/*
 * Builds a solid-fill hatch whose single outer boundary is the entity given by id. It either
 * creates a new hatch in the supplied block table record and transaction, or rewrites an existing
 * hatch in place. Any exception while configuring the hatch erases it and returns null.
 */
using Bricscad.ApplicationServices;

namespace DTM.Extensions
{
    internal class HatchHelper
    {
        /// <summary>
        /// Shortcut that always creates a new black hatch, never reusing one.
        /// </summary>
        public static Teigha.DatabaseServices.Hatch? TryCreateHatch(Teigha.DatabaseServices.Transaction tw, Teigha.DatabaseServices.BlockTableRecord btr, Teigha.DatabaseServices.ObjectId id) => TryCreateHatch(tw, btr, id, System.Drawing.Color.Black, null);

        public static Teigha.DatabaseServices.Hatch? TryCreateHatch(Teigha.DatabaseServices.Transaction tw, Teigha.DatabaseServices.BlockTableRecord btr, Teigha.DatabaseServices.ObjectId id, System.Drawing.Color fillColor, Teigha.DatabaseServices.Hatch? existingHatch = null)
        {
            var hatch = existingHatch;
            if (hatch == null)
            {
                hatch = new Teigha.DatabaseServices.Hatch();
                btr.AppendEntity(hatch);
                // Registering the new hatch with the transaction makes it commit or roll back
                // together with the caller's other changes.
                tw.AddNewlyCreatedDBObject(hatch, true);
            }
            try
            {
                hatch.Color = Teigha.Colors.Color.FromColor(fillColor);

                while (hatch.NumberOfLoops > 0) hatch.RemoveLoopAt(0);

                hatch.Associative = false;
                hatch.SetHatchPattern(Teigha.DatabaseServices.HatchPatternType.PreDefined, "SOLID");

                var ids = new Teigha.DatabaseServices.ObjectIdCollection();
                ids.Add(id);
                hatch.AppendLoop(Teigha.DatabaseServices.HatchLoopTypes.Outermost, ids);

                hatch.EvaluateHatch(true);
                return hatch;
            }
            catch
            {
                // This also runs for a hatch passed in as existingHatch, so a failed refill erases
                // that hatch too.
                hatch.Erase();
            }

            return null;
        }
    }
}
