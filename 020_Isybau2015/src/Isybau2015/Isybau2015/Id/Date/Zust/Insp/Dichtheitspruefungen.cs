/*
 * Holds one Dichtheitspruefungen record beneath an InspizierteAbwassertechnischeAnlagen parent,
 * keeping each value both typed and as a ready-made string. Every setter stores the raw value,
 * recomputes the matching Formatted string, and then raises its IsSet flag, so the three change
 * together. The Formatted string comes from GlobalData.ToString, or from
 * IsybauBoolStringExtension.ToIsybauString for the boolean. Formatted strings and IsSet flags have
 * private setters, so outside code changes them only by assigning the typed property. Static Path
 * properties give each value's element name, while AbsolutePath and RelativePath locate the record
 * itself.
 */
namespace Isybau2015.Isybau2015.Id.Date.Zust.Insp
{
    public class Dichtheitspruefungen
    {
        /// <summary>
        /// Parent is assigned first; the object then goes to PropertiesInitializer.InitializeAll
        /// with an empty string and the suffix Formatted, and until a setter runs each Formatted
        /// string holds what that call left.
        /// </summary>
        public Dichtheitspruefungen(Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen parent)
        {
            this.Parent = parent;
            PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        public Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen Parent { get; private set; }

        /// <summary>
        /// An int left at 0 cannot be told apart from an explicit 0, so the IsSet flags record
        /// whether a value was ever assigned; they start false and no code here resets them.
        /// </summary>
        public bool AuftragskennungIsSet { get; private set; } = false;
        private int __Auftragskennung;
        public int Auftragskennung
        {
            get
            {
                return __Auftragskennung;
            }
            set
            {
                __Auftragskennung = value;
                // Width 6 goes to GlobalData.ToString together with the flag true (FormatterInt
                // names that argument StringLength); the other int codes below use the same
                // pattern with widths 1 or 0.
                AuftragskennungFormatted = GlobalData.ToString(value, 6, true);
                AuftragskennungIsSet = true;
            }
        }
        public string AuftragskennungFormatted { get; private set; }
        public bool PruefgrundIsSet { get; private set; } = false;
        private int __Pruefgrund;
        public int Pruefgrund
        {
            get
            {
                return __Pruefgrund;
            }
            set
            {
                __Pruefgrund = value;
                PruefgrundFormatted = GlobalData.ToString(value, 1, true);
                PruefgrundIsSet = true;
            }
        }
        public string PruefgrundFormatted { get; private set; }
        public bool PruefvorschriftIsSet { get; private set; } = false;
        private int __Pruefvorschrift;
        public int Pruefvorschrift
        {
            get
            {
                return __Pruefvorschrift;
            }
            set
            {
                __Pruefvorschrift = value;
                PruefvorschriftFormatted = GlobalData.ToString(value, 0, true);
                PruefvorschriftIsSet = true;
            }
        }
        public string PruefvorschriftFormatted { get; private set; }
        public bool PruefdatumIsSet { get; private set; } = false;
        private System.DateTime __Pruefdatum;
        public System.DateTime Pruefdatum
        {
            get
            {
                return __Pruefdatum;
            }
            set
            {
                __Pruefdatum = value;
                // Dates go through the IsybauDateTimeFormat.Date overload, so that format alone
                // decides how Pruefdatum appears in PruefdatumFormatted.
                PruefdatumFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date);
                PruefdatumIsSet = true;
            }
        }
        public string PruefdatumFormatted { get; private set; }
        public bool GeraetefuehrerIsSet { get; private set; } = false;
        private string __Geraetefuehrer;
        public string Geraetefuehrer
        {
            get
            {
                return __Geraetefuehrer;
            }
            set
            {
                __Geraetefuehrer = value;
                // Strings use the two-argument overload with length 40; unlike the int and double
                // calls, there is no flag argument.
                GeraetefuehrerFormatted = GlobalData.ToString(value, 40);
                GeraetefuehrerIsSet = true;
            }
        }
        public string GeraetefuehrerFormatted { get; private set; }
        public bool PruefverfahrenIsSet { get; private set; } = false;
        private int __Pruefverfahren;
        public int Pruefverfahren
        {
            get
            {
                return __Pruefverfahren;
            }
            set
            {
                __Pruefverfahren = value;
                PruefverfahrenFormatted = GlobalData.ToString(value, 1, true);
                PruefverfahrenIsSet = true;
            }
        }
        public string PruefverfahrenFormatted { get; private set; }
        public bool PruefumfangIsSet { get; private set; } = false;
        private int __Pruefumfang;
        public int Pruefumfang
        {
            get
            {
                return __Pruefumfang;
            }
            set
            {
                __Pruefumfang = value;
                PruefumfangFormatted = GlobalData.ToString(value, 0, true);
                PruefumfangIsSet = true;
            }
        }
        public string PruefumfangFormatted { get; private set; }
        public bool PruefergebnisIsSet { get; private set; } = false;
        private bool __Pruefergebnis;
        public bool Pruefergebnis
        {
            get
            {
                return __Pruefergebnis;
            }
            set
            {
                __Pruefergebnis = value;
                // The boolean goes through IsybauBoolStringExtension.ToIsybauString, and
                // PruefergebnisIsSet separates an explicit false from a value never set.
                PruefergebnisFormatted = IsybauBoolStringExtension.ToIsybauString(value);
                PruefergebnisIsSet = true;
            }
        }
        public string PruefergebnisFormatted { get; private set; }
        public bool PrueflaengeIsSet { get; private set; } = false;
        private double __Prueflaenge;
        public double Prueflaenge
        {
            get
            {
                return __Prueflaenge;
            }
            set
            {
                __Prueflaenge = value;
                // The double overload receives 6 and 2 as its size arguments plus the flag true.
                PrueflaengeFormatted = GlobalData.ToString(value, 6, 2, true);
                PrueflaengeIsSet = true;
            }
        }
        public string PrueflaengeFormatted { get; private set; }

        /// <summary>
        /// Each Path value is the bare element name of the matching property, read relative to this
        /// record's node.
        /// </summary>
        public static string AuftragskennungPath { get { return "Auftragskennung"; } }
        public static string PruefgrundPath { get { return "Pruefgrund"; } }
        public static string PruefvorschriftPath { get { return "Pruefvorschrift"; } }
        public static string PruefdatumPath { get { return "Pruefdatum"; } }
        public static string GeraetefuehrerPath { get { return "Geraetefuehrer"; } }
        public static string PruefverfahrenPath { get { return "Pruefverfahren"; } }
        public static string PruefumfangPath { get { return "Pruefumfang"; } }
        public static string PruefergebnisPath { get { return "Pruefergebnis"; } }
        public static string PrueflaengePath { get { return "Prueflaenge"; } }

        /// <summary>
        /// AbsolutePath starts at the Identifikation root with the ns: prefix on every step;
        /// RelativePath is its last step without the prefix.
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:Dichtheitspruefungen"; } }
        public static string RelativePath { get { return "Dichtheitspruefungen"; } }
    }
}
