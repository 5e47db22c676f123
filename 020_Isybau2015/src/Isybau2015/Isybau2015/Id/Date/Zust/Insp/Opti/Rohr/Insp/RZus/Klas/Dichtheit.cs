/*
 * Holds the Dichtheit part of a Klassifizierung as five int codes, each kept with a ready-made
 * string and an IsSet flag. A setter stores the value, rebuilds the matching Formatted string with
 * GlobalData.ToString, and only then raises the flag. Because flags and strings have private
 * setters, assigning the typed property is the only way to change them from outside. Path statics
 * give element names below this node, while AbsolutePath and RelativePath place it beneath
 * Klassifizierung.
 */
namespace Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas
{
    public class Dichtheit
    {
        /// <summary>
        /// The Klassifizierung parent is stored first, then PropertiesInitializer.InitializeAll
        /// gets the object, an empty string and the suffix Formatted.
        /// </summary>
        public Dichtheit(Klassifizierung parent)
        {
            this.Parent = parent;
            PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        public Klassifizierung Parent { get; private set; }

        /// <summary>
        /// Each IsSet flag starts false, so an explicit 0 is distinguishable from a code never
        /// assigned.
        /// </summary>
        public bool SKDvAutoIsSet { get; private set; } = false;
        private int __SKDvAuto;
        public int SKDvAuto
        {
            get
            {
                return __SKDvAuto;
            }
            set
            {
                __SKDvAuto = value;
                // SKDvAuto, SKDvManu and SKDeAuto use length 1 with the flag true; SZDvAuto and
                // SZDeAuto use length 3.
                SKDvAutoFormatted = GlobalData.ToString(value, 1, true);
                SKDvAutoIsSet = true;
            }
        }
        public string SKDvAutoFormatted { get; private set; }
        public bool SKDvManuIsSet { get; private set; } = false;
        private int __SKDvManu;
        public int SKDvManu
        {
            get
            {
                return __SKDvManu;
            }
            set
            {
                // Only SKDv has a manual counterpart here, and nothing in this class relates
                // SKDvManu to SKDvAuto.
                __SKDvManu = value;
                SKDvManuFormatted = GlobalData.ToString(value, 1, true);
                SKDvManuIsSet = true;
            }
        }
        public string SKDvManuFormatted { get; private set; }
        public bool SZDvAutoIsSet { get; private set; } = false;
        private int __SZDvAuto;
        public int SZDvAuto
        {
            get
            {
                return __SZDvAuto;
            }
            set
            {
                __SZDvAuto = value;
                SZDvAutoFormatted = GlobalData.ToString(value, 3, true);
                SZDvAutoIsSet = true;
            }
        }
        public string SZDvAutoFormatted { get; private set; }
        public bool SZDeAutoIsSet { get; private set; } = false;
        private int __SZDeAuto;
        public int SZDeAuto
        {
            get
            {
                return __SZDeAuto;
            }
            set
            {
                __SZDeAuto = value;
                SZDeAutoFormatted = GlobalData.ToString(value, 3, true);
                SZDeAutoIsSet = true;
            }
        }
        public string SZDeAutoFormatted { get; private set; }
        public bool SKDeAutoIsSet { get; private set; } = false;
        private int __SKDeAuto;
        public int SKDeAuto
        {
            get
            {
                return __SKDeAuto;
            }
            set
            {
                __SKDeAuto = value;
                SKDeAutoFormatted = GlobalData.ToString(value, 1, true);
                SKDeAutoIsSet = true;
            }
        }
        public string SKDeAutoFormatted { get; private set; }

        public static string SKDvAutoPath { get { return "SKDvAuto"; } }
        public static string SKDvManuPath { get { return "SKDvManu"; } }
        public static string SZDvAutoPath { get { return "SZDvAuto"; } }
        public static string SZDeAutoPath { get { return "SZDeAuto"; } }
        public static string SKDeAutoPath { get { return "SKDeAuto"; } }

        /// <summary>
        /// AbsolutePath runs from Identifikation to Klassifizierung and then Dichtheit;
        /// RelativePath is that last step without ns:.
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Rohrleitung/ns:Inspektionsdaten/ns:RZustand/ns:Klassifizierung/ns:Dichtheit"; } }
        public static string RelativePath { get { return "Dichtheit"; } }
    }
}
