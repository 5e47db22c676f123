/*
 * Represents the Klassifizierung node of an RZustand. It holds two int summary codes, MaxSZeAuto
 * and MaxSKeAuto, each with a Formatted string and an IsSet flag kept in step by its setter, and
 * it links to Dichtheit, Standsicherheit and Betriebssicherheit sub-nodes. Path statics name the
 * two codes, and AbsolutePath and RelativePath locate the node.
 */
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas;

namespace Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus
{
    public class Klassifizierung
    {
        public Klassifizierung(Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand parent)
        {
            this.Parent = parent;
            PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        public Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand Parent { get; private set; }

        public bool MaxSZeAutoIsSet { get; private set; } = false;
        private int __MaxSZeAuto;
        public int MaxSZeAuto
        {
            get
            {
                return __MaxSZeAuto;
            }
            set
            {
                __MaxSZeAuto = value;
                // MaxSZeAuto passes length 3 and MaxSKeAuto length 1 to GlobalData.ToString,
                // mirroring the SZ and SK widths in Dichtheit and Betriebssicherheit; nothing here
                // computes them from those nodes.
                MaxSZeAutoFormatted = GlobalData.ToString(value, 3, true);
                MaxSZeAutoIsSet = true;
            }
        }
        public string MaxSZeAutoFormatted { get; private set; }
        public bool MaxSKeAutoIsSet { get; private set; } = false;
        private int __MaxSKeAuto;
        public int MaxSKeAuto
        {
            get
            {
                return __MaxSKeAuto;
            }
            set
            {
                __MaxSKeAuto = value;
                MaxSKeAutoFormatted = GlobalData.ToString(value, 1, true);
                MaxSKeAutoIsSet = true;
            }
        }
        public string MaxSKeAutoFormatted { get; private set; }
        /// <summary>
        /// The three sub-node properties are public and settable and are not created in this
        /// constructor; they hold whatever InitializeAll or a caller assigns.
        /// </summary>
        public Dichtheit Dichtheit { get; set; }
        public Standsicherheit Standsicherheit { get; set; }
        public Betriebssicherheit Betriebssicherheit { get; set; }

        public static string MaxSZeAutoPath { get { return "MaxSZeAuto"; } }
        public static string MaxSKeAutoPath { get { return "MaxSKeAuto"; } }

        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Rohrleitung/ns:Inspektionsdaten/ns:RZustand/ns:Klassifizierung"; } }
        public static string RelativePath { get { return "Klassifizierung"; } }
    }
}
