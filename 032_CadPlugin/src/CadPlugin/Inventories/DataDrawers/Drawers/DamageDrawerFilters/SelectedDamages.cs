/*
 * Keeps only damages whose class is in a chosen set and removes stations left with no matching
 * damage.
 */
using CadPlugin.Inventories.Damages;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.Inventories.DataDrawers.Drawers.DamageDrawerFilters
{
    class SelectedDamages : DamageDrawerFilter
    {
        /// <summary>
        /// Being a set, duplicate classes passed in collapse and membership checks are hash
        /// lookups.
        /// </summary>
        private HashSet<DamageClass> selectedClasses { get; set; } = [];
        public SelectedDamages(IEnumerable<DamageClass> selected)
        {
            foreach (var v in selected)
                selectedClasses.Add(v);       
        }

        public override FilteredDrawingData GetFilteredData()
        {
            var filtered = Data.Select(x =>
            {
                FilteredStation station = new FilteredStation() { Station = x.Key };
                station.Damages.AddRange(x.Value.Where(m => selectedClasses.Contains(m.DamageClass)));
                return station;
            })
            .Where(x => x.Damages.Count > 0);

            FilteredDrawingData dat = new FilteredDrawingData();
            dat.Stations.AddRange(filtered);

            return dat;
        }

    }
}
