/*
 * Holds the Bewertung of one Rohrleitung from an OptischeInspektion, keeping each value typed and
 * as a ready-made string. Each setter stores the raw value, recomputes its Formatted string
 * through GlobalData.ToString, and then sets its IsSet flag. As a result, assigning the typed
 * property is the only way outside code changes the text or the flag. ClearKlasseManuell is the
 * one member that alters a Formatted string without going through a setter. Static Path properties
 * name each value's element, and AbsolutePath and RelativePath locate the Bewertung node itself.
 */
namespace Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr
{
    public class Bewertung
    {
        /// <summary>
        /// The constructor stores the Rohrleitung parent before calling
        /// PropertiesInitializer.InitializeAll with an empty string and the suffix Formatted; each
        /// Formatted string holds what that call left until its setter runs.
        /// </summary>
        public Bewertung(Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung parent)
        {
            this.Parent = parent;
            PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        public Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung Parent { get; private set; }

        /// <summary>
        /// IsSet flags start false and are raised only by the setters, so they separate an explicit
        /// 0 or default date from a value never assigned.
        /// </summary>
        public bool BewertungsverfahrenIsSet { get; private set; } = false;
        private int __Bewertungsverfahren;
        public int Bewertungsverfahren
        {
            get
            {
                return __Bewertungsverfahren;
            }
            set
            {
                __Bewertungsverfahren = value;
                // Bewertungsverfahren, KlasseAutomatisch and KlasseManuell pass length 1 with the
                // flag true, while ZahlVorlaeufig, Zusatzpunkte and ZahlEndgueltig pass length 3.
                BewertungsverfahrenFormatted = GlobalData.ToString(value, 1, true);
                BewertungsverfahrenIsSet = true;
            }
        }
        public string BewertungsverfahrenFormatted { get; private set; }
        public bool BewertungsdatumIsSet { get; private set; } = false;
        private System.DateTime __Bewertungsdatum;
        public System.DateTime Bewertungsdatum
        {
            get
            {
                return __Bewertungsdatum;
            }
            set
            {
                __Bewertungsdatum = value;
                BewertungsdatumFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date);
                BewertungsdatumIsSet = true;
            }
        }
        public string BewertungsdatumFormatted { get; private set; }
        public bool MassgebenderSchadenIsSet { get; private set; } = false;
        private string __MassgebenderSchaden;
        public string MassgebenderSchaden
        {
            get
            {
                return __MassgebenderSchaden;
            }
            set
            {
                __MassgebenderSchaden = value;
                // MassgebenderSchaden uses the string overload with length 10 and no flag
                // argument.
                MassgebenderSchadenFormatted = GlobalData.ToString(value, 10);
                MassgebenderSchadenIsSet = true;
            }
        }
        public string MassgebenderSchadenFormatted { get; private set; }
        /// <summary>
        /// The flag and backing field are spelled MassgebendeQuantizifierung, while the property,
        /// its Formatted string and its Path use MassgebendeQuantifizierung; code reading the flag
        /// must use the name as it stands here.
        /// </summary>
        public bool MassgebendeQuantizifierungIsSet { get; private set; } = false;
        private double __MassgebendeQuantizifierung;
        public double MassgebendeQuantifizierung
        {
            get
            {
                return __MassgebendeQuantizifierung;
            }
            set
            {
                __MassgebendeQuantizifierung = value;
                // The double overload gets 6 and 2 as size arguments plus the flag true.
                MassgebendeQuantifizierungFormatted = GlobalData.ToString(value, 6, 2, true);
                MassgebendeQuantizifierungIsSet = true;
            }
        }
        public string MassgebendeQuantifizierungFormatted { get; private set; }
        public bool ZahlVorlaeufigIsSet { get; private set; } = false;
        private int __ZahlVorlaeufig;
        public int ZahlVorlaeufig
        {
            get
            {
                return __ZahlVorlaeufig;
            }
            set
            {
                __ZahlVorlaeufig = value;
                // No code here derives ZahlEndgueltig from ZahlVorlaeufig and Zusatzpunkte; each
                // of the three is set and formatted on its own.
                ZahlVorlaeufigFormatted = GlobalData.ToString(value, 3, true);
                ZahlVorlaeufigIsSet = true;
            }
        }
        public string ZahlVorlaeufigFormatted { get; private set; }
        public bool ZusatzpunkteIsSet { get; private set; } = false;
        private int __Zusatzpunkte;
        public int Zusatzpunkte
        {
            get
            {
                return __Zusatzpunkte;
            }
            set
            {
                __Zusatzpunkte = value;
                ZusatzpunkteFormatted = GlobalData.ToString(value, 3, true);
                ZusatzpunkteIsSet = true;
            }
        }
        public string ZusatzpunkteFormatted { get; private set; }
        public bool ZahlEndgueltigIsSet { get; private set; } = false;
        private int __ZahlEndgueltig;
        public int ZahlEndgueltig
        {
            get
            {
                return __ZahlEndgueltig;
            }
            set
            {
                __ZahlEndgueltig = value;
                ZahlEndgueltigFormatted = GlobalData.ToString(value, 3, true);
                ZahlEndgueltigIsSet = true;
            }
        }
        public string ZahlEndgueltigFormatted { get; private set; }
        public bool KlasseAutomatischIsSet { get; private set; } = false;
        private int __KlasseAutomatisch;
        public int KlasseAutomatisch
        {
            get
            {
                return __KlasseAutomatisch;
            }
            set
            {
                __KlasseAutomatisch = value;
                // KlasseAutomatisch and KlasseManuell are independent; nothing here picks one of
                // them or fills one from the other.
                KlasseAutomatischFormatted = GlobalData.ToString(value, 1, true);
                KlasseAutomatischIsSet = true;
            }
        }
        public string KlasseAutomatischFormatted { get; private set; }
        public bool KlasseManuellIsSet { get; private set; } = false;
        private int __KlasseManuell;
        public int KlasseManuell
        {
            get
            {
                return __KlasseManuell;
            }
            set
            {
                __KlasseManuell = value;
                KlasseManuellFormatted = GlobalData.ToString(value, 1, true);
                KlasseManuellIsSet = true;
            }
        }
        public string KlasseManuellFormatted { get; private set; }
        /// <summary>
        /// Empties only KlasseManuellFormatted; KlasseManuell and KlasseManuellIsSet keep their
        /// values, and the next assignment to KlasseManuell rebuilds the text.
        /// </summary>
        public void ClearKlasseManuell()
        {
            KlasseManuellFormatted = "";
        }

        /// <summary>
        /// Path values are bare element names read relative to the Bewertung node.
        /// </summary>
        public static string BewertungsverfahrenPath { get { return "Bewertungsverfahren"; } }
        public static string BewertungsdatumPath { get { return "Bewertungsdatum"; } }
        public static string MassgebenderSchadenPath { get { return "MassgebenderSchaden"; } }
        public static string MassgebendeQuantifizierungPath { get { return "MassgebendeQuantifizierung"; } }
        public static string ZahlVorlaeufigPath { get { return "ZahlVorlaeufig"; } }
        public static string ZusatzpunktePath { get { return "Zusatzpunkte"; } }
        public static string ZahlEndgueltigPath { get { return "ZahlEndgueltig"; } }
        public static string KlasseAutomatischPath { get { return "KlasseAutomatisch"; } }
        public static string KlasseManuellPath { get { return "KlasseManuell"; } }

        /// <summary>
        /// AbsolutePath runs from the Identifikation root down through Rohrleitung with an ns:
        /// prefix on each step; RelativePath is the last step alone.
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Rohrleitung/ns:Bewertung"; } }
        public static string RelativePath { get { return "Bewertung"; } }
    }
}
