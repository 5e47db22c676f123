/*
 * Adapts a node inspection condition record to SingleDamage, reading characterisations, inspection
 * code and formatted numeric values from it on each access, just as the pipe variant does.
 */
using CadPlugin.Inventories.Damages;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten;

namespace CadPlugin.Inventories.DataDrawers.Damages
{
    class SingleDamageShaft : SingleDamage
    {
        public override string Ch1 => kZustand.Charakterisierung1;

        public override string Ch2 => kZustand.Charakterisierung2;

        public override string Code => kZustand.InspektionsKode;

        public override string Q1 => kZustand.Auswahlelement1NumerischFormatted;

        public override string Q2 => kZustand.Auswahlelement2NumerischFormatted;
        /// <summary>
        /// Assigned once by the constructor and not exposed outside the class.
        /// </summary>
        private KZustand kZustand { get; set; }

        public SingleDamageShaft(KZustand kzus) : base() => kZustand = kzus;
    }
}
