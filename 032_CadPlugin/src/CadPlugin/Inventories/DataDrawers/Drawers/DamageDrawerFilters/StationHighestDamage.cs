/*
 * Reduces each station to the damages sharing its own highest class, keeping all that tie at it;
 * unlike the object-wide filter, every station stays in the result.
 */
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
                // A station with no damages falls back to a default class and keeps no damages.
                var highest = x.Value.Select(y => y.DamageClass).DefaultIfEmpty().Max();
                // The maximum is taken per station, so one station's damages never affect
                // another's.
                station.Damages.AddRange(x.Value.Where(m => m.DamageClass == highest));
                return station;
            });

            FilteredDrawingData dat = new FilteredDrawingData();
            dat.Stations.AddRange(filtered);

            return dat;
        }
    }
}
