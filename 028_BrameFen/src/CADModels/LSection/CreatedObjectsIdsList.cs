/*
 * Collects CAD object ids, optionally passing each entity through the Adjust helper first, which
 * may keep it, replace it with several entities or drop it. AddRangeAdjusted reports which of
 * these happened; Dispose releases the helper and clears it.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
using System.Windows;
using System.Windows.Media.Media3D;

namespace BrameFen.CADModels.LSection
{

    public class CreatedObjectsIdsList : List<ObjectId>, IDisposable
    {
        public LSVisualAdjust Adjust
        {
            get;
            set;
        }

        //one element can strech to more elemens
        public AdjustingResult AddRangeAdjusted(TransactionWrapper tw, double? station, params Entity[] entities)
        {
            AdjustingResult res = AdjustingResult.AllIncluded;

            List<Entity> newItems = new List<Entity>();
            foreach (Entity item in entities)
            {
                var newEntities = Adjust.Adjust(tw, item, station);
                if (!newEntities.Any())
                {
                    if (res != AdjustingResult.Intersected)
                        res = newItems.Any() ? AdjustingResult.Intersected : AdjustingResult.AllDiscarded;
                }
                else
                {
                    if (item.Id != newEntities.First().Id || res == AdjustingResult.AllDiscarded)
                        res = AdjustingResult.Intersected;
                }
                newItems.AddRange(newEntities);
            }

            AddRange(newItems.Select(x => x.Id).ToArray());

            return res;
        }

        /// <summary>
        /// The params overload lets callers pass single ids or an array without building another
        /// collection.
        /// </summary>
        public void AddRange(params ObjectId[] ids)
        {
            base.AddRange(ids);
        }

        public void Dispose()
        {
            Adjust?.Dispose();
            Adjust = null;
        }
    }
}
