/*
 * Passes every station and all of its damages through unfiltered; stations without damages stay in
 * the result as empty stations.
 */
using CadPlugin.Inventories.Damages;
using System.Linq;

namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageDrawerFilters
{
    class AllDamages : DamageDrawerFilter
    {
        public override FilteredDrawingData GetFilteredData()
        {
            // Data pairs each station key with its damages; result order follows Data's
            // enumeration.
            var filtered = Data.Select(x =>
            {
                FilteredStation station = new FilteredStation() { Station = x.Key };
                station.Damages.AddRange(x.Value);
                return station;
            });

            FilteredDrawingData dat = new FilteredDrawingData();
            dat.Stations.AddRange(filtered);

            return dat;
        }
    }
}
