/*
 * Carries the left and right station lists parsed from a slope file.
 */
using System.Collections.Generic;

namespace WELBEBEX.Export
{
    class AxisImportResult
    {
        public List<StationData> Left { get; set; }
        public List<StationData> Right { get; set; }

    }
}
