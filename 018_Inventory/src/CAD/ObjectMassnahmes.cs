/*
 * Pairs one display object with its measures (Massnahme). The list starts empty and can only be
 * added to; OrderFacade fills it.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using System;
using System.Collections.Generic;

namespace Inventory.CAD
{
    public class ObjectMassnahmes
    {
        public SingleObject Object { get; set; }
        public List<Massnahme> Massnahmes { get; private set; } = new List<Massnahme>();   
    }
}
