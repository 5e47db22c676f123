/*
 * Holds the Betriebssicherheit part of a Klassifizierung as five int codes, each stored with a
 * ready-made string and an IsSet flag. Every setter stores the value, recomputes its Formatted
 * string through GlobalData.ToString, then raises its IsSet flag. Flags and strings have private
 * setters, so assignment is the only outside path to them. Path statics name each element relative
 * to this node, and AbsolutePath and RelativePath place the node under Klassifizierung.
 */
namespace Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas
{
    public class Betriebssicherheit
    {
        /// <summary>
        /// Parent is set before PropertiesInitializer.InitializeAll receives the object with an
        /// empty string and the suffix Formatted.
        /// </summary>
        public Betriebssicherheit(Klassifizierung parent)
        {
            this.Parent = parent;
            PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        public Klassifizierung Parent { get; private set; }

        /// <summary>
        /// IsSet flags start false, which lets a stored 0 be told apart from a value never
        /// assigned.
        /// </summary>
        public bool SKBvAutoIsSet { get; private set; } = false;
        private int __SKBvAuto;
        public int SKBvAuto
        {
            get
            {
                return __SKBvAuto;
            }
            set
            {
                __SKBvAuto = value;
                // The SK values (SKBvAuto, SKBvManu, SKBeAuto) pass length 1 with the flag true;
                // the SZ values (SZBvAuto, SZBeAuto) pass length 3.
                SKBvAutoFormatted = GlobalData.ToString(value, 1, true);
                SKBvAutoIsSet = true;
            }
        }
        public string SKBvAutoFormatted { get; private set; }
        public bool SKBvManuIsSet { get; private set; } = false;
        private int __SKBvManu;
        public int SKBvManu
        {
            get
            {
                return __SKBvManu;
            }
            set
            {
                // SKBvManu is the only Manu value; no code here compares it with SKBvAuto or
                // chooses between them.
                __SKBvManu = value;
                SKBvManuFormatted = GlobalData.ToString(value, 1, true);
                SKBvManuIsSet = true;
            }
        }
        public string SKBvManuFormatted { get; private set; }
        public bool SZBvAutoIsSet { get; private set; } = false;
        private int __SZBvAuto;
        public int SZBvAuto
        {
            get
            {
                return __SZBvAuto;
            }
            set
            {
                __SZBvAuto = value;
                SZBvAutoFormatted = GlobalData.ToString(value, 3, true);
                SZBvAutoIsSet = true;
            }
        }
        public string SZBvAutoFormatted { get; private set; }
        public bool SZBeAutoIsSet { get; private set; } = false;
        private int __SZBeAuto;
        public int SZBeAuto
        {
            get
            {
                return __SZBeAuto;
            }
            set
            {
                __SZBeAuto = value;
                SZBeAutoFormatted = GlobalData.ToString(value, 3, true);
                SZBeAutoIsSet = true;
            }
        }
        public string SZBeAutoFormatted { get; private set; }
        public bool SKBeAutoIsSet { get; private set; } = false;
        private int __SKBeAuto;
        public int SKBeAuto
        {
            get
            {
                return __SKBeAuto;
            }
            set
            {
                __SKBeAuto = value;
                SKBeAutoFormatted = GlobalData.ToString(value, 1, true);
                SKBeAutoIsSet = true;
            }
        }
        public string SKBeAutoFormatted { get; private set; }

        public static string SKBvAutoPath { get { return "SKBvAuto"; } }
        public static string SKBvManuPath { get { return "SKBvManu"; } }
        public static string SZBvAutoPath { get { return "SZBvAuto"; } }
        public static string SZBeAutoPath { get { return "SZBeAuto"; } }
        public static string SKBeAutoPath { get { return "SKBeAuto"; } }

        /// <summary>
        /// AbsolutePath ends in Klassifizierung then Betriebssicherheit, matching the parent type;
        /// RelativePath is that final step without ns:.
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Rohrleitung/ns:Inspektionsdaten/ns:RZustand/ns:Klassifizierung/ns:Betriebssicherheit"; } }
        public static string RelativePath { get { return "Betriebssicherheit"; } }
    }
}
