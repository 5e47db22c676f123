/*
 * Turns the entity behind one id into the single boundary loop of a solid, non-associative hatch
 * in the given colour. It either reuses a hatch passed in or creates a new one. If any step
 * throws, the hatch is erased and null is returned.
 */
using System;
using System.Drawing;
using Teigha.DatabaseServices;

namespace _draviTix.CADHelpers
{
    class HatchHelper
    {
        /// <summary>
        /// The fill defaults to black.
        /// </summary>
        public static Hatch? TryCreateHatch(TransactionWrapper tw, ObjectId id)
            => TryCreateHatch(tw, id, Color.Black);

        public static Hatch? TryCreateHatch(TransactionWrapper tw, ObjectId id, Color fillColor, Hatch? existingHatch = null)
        {
            var hatch = existingHatch;
            hatch ??= tw.CreateEntity<Hatch>(null);
            try
            {
                hatch.Color = Teigha.Colors.Color.FromColor(fillColor);
                // All loops are removed first, so a reused hatch ends up with only the new
                // boundary.
                while (hatch.NumberOfLoops > 0)
                    hatch.RemoveLoopAt(0);
                hatch.Associative = false;
                hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
                ObjectIdCollection lineIds = new ObjectIdCollection();
                lineIds.Add(id);
                hatch.AppendLoop(HatchLoopTypes.Polyline, lineIds);
                hatch.EvaluateHatch(true);
                return hatch;
            }
            catch
            {
                // Errors from Erase are swallowed, so the caller still gets null rather than an
                // exception.
                try
                {
                    hatch.Erase();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
            }
            return null;
        }
    }
}
