/*
 * A target that replaces one side's width stations; AxisWidthImport calls it once per side.
 */
using WELBEBEX.Export;
using System.Collections.Generic;

namespace WELBEBEX.ExportImport.Core
{
    interface IAxisWidthStations
    {
        void Replace(List<StationData> data, Side side);
    }
}
