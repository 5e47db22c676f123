/*
 * Creates and deletes Auftrag and Massnahme entries inside a Stammdatenkollektiv, linked through
 * Auftragskennung. Ids and names come from NameGenerator, and deleting an order first removes
 * every Massnahme carrying its id.
 */
using System;
using System.Collections.Generic;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;

namespace Isybau2015.Isybau2015.Sanierungs
{
    public static class SanierungHelper
    {
        public static Auftrag CreateOrder(this Identifikations.Datenkollektives.Stammdatenkollektiv stamm)
        {
            var af = new Auftrag(stamm);
            // The order is added before GetNextOrderId runs, so Auftrags is never empty for its
            // Max; with existing ids 3 and 7 the new order gets 8.
            stamm.Auftrags.Add(af);

            af.Auftragsdatum = new DateTime(2002, 04, 01);
            af.Auftragskennung = NameGenerator.GetNextOrderId(stamm);

            return af;
        }

        public static Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme CreateMassnahme(this Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen ab,
            Auftrag af)
        {
            var m = new Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme(ab.Sanierung);
            // The name is generated before m is added, so m itself does not count; ab.Sanierung
            // must be non-null here.
            m.BezeichnungMassnahme = NameGenerator.GetNextMassnahmeName(ab);
            ab.Sanierung.Massnahmes.Add(m);
            m.Auftragskennung = af.Auftragskennung;
            m.Lagedaten = new Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens.Lagedaten(m);
            m.Materialkennwerte = new Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens.Materialkennwerte(m);

            return m;
        }

        public static void DeleteOrder(Auftrag af)
        {
            var oId = af.Auftragskennung;
            var stamm = af.Parent;
            // Matches are collected first and removed afterwards, because removing from Massnahmes
            // inside its own foreach would break the enumeration.
            var todel = new List<Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme>();
            foreach (var ab in stamm.AbwassertechnischeAnlagen)
            {
                if ((ab.Sanierung?.Massnahmes.Count ?? 0) > 0)
                {
                    foreach (var m in ab.Sanierung.Massnahmes)
                    {
                        if (m.Auftragskennung == oId)
                            todel.Add(m);
                    }
                }
            }

            todel.ForEach(x => x.Parent.Massnahmes.Remove(x));
            stamm.Auftrags.Remove(af);
            // The order id read at the start is also passed up three Parent levels to
            // OrdersPositions.RemoveOrder.
            af.Parent.Parent.Parent.OrdersPositions.RemoveOrder(oId);
        }

        public static void DeleteMassnahme(Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahme m)
        {
            m.Parent.Massnahmes.Remove(m);
        }

        public static void RemoveObjectFromOrder(this Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen ab, int orderId)
        {
            if (ab.Sanierung == null) return;
            // Only this AbwassertechnischeAnlagen's Massnahmes with that order id are removed; the
            // Auftrag stays.
            ab.Sanierung.Massnahmes.RemoveAll(x => x.Auftragskennung == orderId);
        }
    }
}
