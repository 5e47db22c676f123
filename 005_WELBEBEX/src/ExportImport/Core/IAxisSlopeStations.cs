/*
 * A target that replaces one side's slope stations with a given list.
 */
using WELBEBEX.Export;
using System.Collections.Generic;

namespace WELBEBEX.ExportImport.Core
{
    interface IAxisSlopeStations
    {
        void Replace(List<StationData> data, Side side);
    }
}
