/*
 * Reports Cut when the referent side is the higher side, and Fill in every other case.
 */
using SlopeMarker.Markings.Models;

namespace SlopeMarker.Markings.Services
{
    internal class CutFillService
    {
        public static CutFill Get(PathSectionSide referentSide, PathSectionSide higherSide)
        {
            return referentSide == higherSide ? CutFill.Cut : CutFill.Fill;
        }
    }
}
