/*
 * Adapts a pipe inspection condition record to SingleDamage by passing its characterisations,
 * inspection code and formatted numeric values straight through as the damage's text fields.
 */
using CadPlugin.Inventories.Damages;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;

namespace CadPlugin.Inventories.DataDrawers.Damages
{
    class SingleDamagePipe : SingleDamage
    {
        public override string Ch1 => rZustand.Charakterisierung1;

        public override string Ch2 => rZustand.Charakterisierung2;

        public override string Code => rZustand.InspektionsKode;

        public override string Q1 => rZustand.Auswahlelement1NumerischFormatted;

        public override string Q2 => rZustand.Auswahlelement2NumerischFormatted;
        /// <summary>
        /// Set once by the constructor; every override reads from it on each access.
        /// </summary>
        public RZustand rZustand { get; private set; }

        public SingleDamagePipe(RZustand rzus) : base() => rZustand = rzus;
    }
}
