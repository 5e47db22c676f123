using CadPlugin.Inventories.Damages;
using System.Linq;

namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageDrawerFilters
{
    class StationHighestDamage : DamageDrawerFilter
    {
        public override FilteredDrawingData GetFilteredData()
        {
            var filtered = Data.Select(x =>
            {
                FilteredStation station = new FilteredStation() { Station = x.Key };
                // Max throws on a station with no damages, so every station must hold at least
                // one.
                var highest = x.Value.Max(y => y.DamageClass);
                // Ties keep all damages of the worst class, not just one.
                station.Damages.AddRange(x.Value.Where(m => m.DamageClass == highest));
                return station;
            });

            FilteredDrawingData dat = new FilteredDrawingData();
            dat.Stations.AddRange(filtered);

            return dat;
        }
    }
}
