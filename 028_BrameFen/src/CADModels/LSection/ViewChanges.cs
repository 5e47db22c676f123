/*
 * Declares the row kinds of a longitudinal section and the three outcomes an adjusting step can
 * report.
 */
using Newtonsoft.Json.Linq;
using BrameFen.SewageElements;

namespace BrameFen.CADModels.LSection
{
    public enum SewageRowType
    {
        ShaftName,
        Depth,
        SMP,
        PipeLength2d,
        PipeData,
        PipeSlope,
        RAP,
    }

    public enum AdjustingResult
    {
        AllIncluded,
        AllDiscarded,
        Intersected
    }
}
