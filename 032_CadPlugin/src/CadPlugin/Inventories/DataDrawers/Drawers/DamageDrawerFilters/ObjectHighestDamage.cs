/*
 * Keeps only the damages whose class equals the highest class found across all stations, and drops
 * stations holding none of that class.
 */
using System.Linq;
using CadPlugin.Inventories.Damages;

namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageDrawerFilters
{
    class ObjectHighestDamage : DamageDrawerFilter
    {
        public override FilteredDrawingData GetFilteredData()
        {
            DamageClass highest = DamageClass.ClassNotSet;
            if (Data.Any())
                highest = Data.Max(x => x.Value.Any() ? x.Value.Max(y => y.DamageClass) : DamageClass.ClassNotSet);

            var filtered = Data
                .Where(q => q.Value.FirstOrDefault(r => r.DamageClass == highest) != null)
                .Select(x =>
            {
                FilteredStation station = new FilteredStation() { Station = x.Key };
                station.Damages.AddRange(x.Value.Where(m => m.DamageClass == highest));
                return station;
            });

            FilteredDrawingData dat = new FilteredDrawingData();
            dat.Stations.AddRange(filtered);

            return dat;
        }
    }
}
