/*
 * Records the object ids of the entities a drawing run creates, sorting them by entity kind and
 * sorting hatches by the draw order of their type. The constructor takes the selected order and
 * opens an empty hatch bucket for each ordered type whose Draw flag is set. AddHatch then files
 * each hatch into its type's bucket, or into a shared unordered list. GetHatchesTopDown returns
 * those buckets in the order's sequence, with the unordered hatches last. Every added entity is
 * first switched to the ByLayer color.
 */
using _draviTix.Models.NAS;
using Teigha.DatabaseServices;

namespace _draviTix.Models.DrawingData
{
    public class CreatedEntitiesCollection
    {
        private List<ObjectId> circles {get;} = new List<ObjectId>();
        public IReadOnlyList<ObjectId> Circles => circles;

        private List<ObjectId> polylines { get; } = new List<ObjectId>();
        public IReadOnlyList<ObjectId> Polylines => polylines;

        private List<ObjectId> texts { get; } = new List<ObjectId>();
        public IReadOnlyList<ObjectId> Texts => texts;


        private List<ObjectId> blocks { get; } = new List<ObjectId>();
        public IReadOnlyList<ObjectId> Blocks => blocks;

        private List<ObjectId> lines { get; } = new List<ObjectId>();
        public IReadOnlyList<ObjectId> Lines => lines;

        private List<ObjectId> other { get; } = new List<ObjectId>();
        public IReadOnlyList<ObjectId> Other => other;

        public SelectedOrder Order { get;}

        private Dictionary<string, List<ObjectId>> HatchesDic = new Dictionary<string, List<ObjectId>>();
        private List<ObjectId> UnordererHatches = new List<ObjectId>();

        public CreatedEntitiesCollection(SelectedOrder order)
        {
            Order = order;
            // Only types with Draw set get a bucket, and this dictionary replaces the empty one
            // from the field initializer. ToDictionary throws if two drawn entries share an Id.
            HatchesDic = order.Order.Where(x => x.Draw).ToDictionary(x => x.Id, y => new List<ObjectId>());
        }

        private void SetProperties(Entity e)
        {
            // Color index 256 means ByLayer, so the entity takes its color from its layer.
            e.ColorIndex = 256;
        }

        public void AddHatch(NASType nasType, Hatch hatch)
        {
            SetProperties(hatch);
            var hatchId = hatch.Id;
            // A hatch whose type has no bucket, because the type is not in the order or is not
            // drawn, goes to the unordered list.
            if (HatchesDic.ContainsKey(nasType.Id))
            {
                HatchesDic[nasType.Id].Add(hatchId);
            }
            else
            {
                UnordererHatches.Add(hatchId);
            }
        }

        /// <summary>
        /// Walks Order.Order from the top and skips types with a missing or empty bucket. For
        /// example, with order [A, B] and hatches only for B plus one unknown-type hatch, the
        /// result is [B's hatches, the unordered hatches].
        /// </summary>
        public IEnumerable<IEnumerable<ObjectId>> GetHatchesTopDown()
        {
            List<IEnumerable<ObjectId>> ret = new List<IEnumerable<ObjectId>>();
            foreach (var item in Order.Order)
            {
                if (HatchesDic.TryGetValue(item.Id, out var lst) && lst.Any())
                    ret.Add(HatchesDic[item.Id]);
            }
            if (UnordererHatches.Any())
                ret.Add(UnordererHatches);
            return ret;
        }

        public void Add(params Entity[] ents)
        {
            foreach (var e in ents.Where(x => x != null))
            {
                List<ObjectId> objectIds = null;
                // The first matching type wins, so each non-null entity lands in exactly one list,
                // with Other catching the rest. Null entries were already filtered out above.
                if (e is Circle)
                    objectIds = circles;
                else if (e is Polyline)
                    objectIds = polylines;
                else if (e is MText)
                    objectIds = texts;
                else if (e is BlockReference)
                    objectIds = blocks;
                else if (e is Line)
                    objectIds = lines;
                else
                    objectIds = other;
                if (objectIds != null)
                {
                    SetProperties(e);
                    objectIds.Add(e.Id);
                }
            }
        }

    }
}
