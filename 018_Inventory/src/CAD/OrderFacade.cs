/*
 * Wraps one Auftrag and, for the given display objects, gathers the Massnahmes whose
 * Auftragskennung equals the order's id, grouped per object.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventory.CAD
{
    public class OrderFacade
    {
        public Auftrag Order { get; private set; }

        /// <summary>
        /// Reads through Order, so an order passed in as null fails here on first use.
        /// </summary>
        public int OrderId { get => Order.Auftragskennung; }

        public OrderFacade(Auftrag order)
        {
            Order = order;
        }

        public IEnumerable<ObjectMassnahmes> GetMassnahmesForOrder(IEnumerable<SingleObject> objs)
        {
            var result = new List<ObjectMassnahmes>(); 

            var orderId = OrderId;

            foreach (var item in objs)
            {
                // Objects with no Abwasser, no Sanierung or no matching measure are skipped, so
                // only objects with at least one measure for this order are returned.
                var ms = item.Abwasser?.Sanierung?.Massnahmes.Where(x => x.Auftragskennung == orderId);
                if (ms == null || !ms.Any())
                    continue;
                var om = GetMassnahmesForOrder(item);
                
                result.Add(om);
            }

            return result;
        }

        /// <summary>
        /// Requires obj.Abwasser to be non-null. If the object has no Sanierung, it returns the
        /// object with an empty Massnahmes list.
        /// </summary>
        public ObjectMassnahmes GetMassnahmesForOrder(SingleObject obj)
        {
            var om = new ObjectMassnahmes()
            {
                Object = obj
            };

            var massnahmes = obj.Abwasser.Sanierung?.Massnahmes.Where(x=>x.Auftragskennung == OrderId);

            if (massnahmes != null)
                om.Massnahmes.AddRange(massnahmes);

            return om;
        }

    }
}
