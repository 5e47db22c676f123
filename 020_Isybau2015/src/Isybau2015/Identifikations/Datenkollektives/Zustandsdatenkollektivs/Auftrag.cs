/*
 * Holds one order entry of a Zustandsdatenkollektiv as twelve values: six strings, four ints and
 * two DateTimes. Each value has a backing field and a setter that recomputes its Formatted string
 * through GlobalData.ToString and raises its IsSet flag. The flags separate values that were never
 * assigned from values assigned a default such as 0. The static *Path members give each element
 * name relative to the Auftrag element, and AbsolutePath places that element under an Auftraege
 * wrapper below the collective.
 */
using Isybau2015.Formatterz;
using Isybau2015.Isybau2015;
using MyLog;
using System;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs
{
    public partial class Auftrag
    {
        /// <summary>
        /// Backing fields for the twelve values. They change only through the property setters, so
        /// each stays in step with its Formatted string and IsSet flag.
        /// </summary>
        private string __Auftragsbezeichnung;
        private string __Auftragsnummer;
        private int __Auftragskennung;
        private DateTime __Auftragsdatum;
        private int __Auftragsart;
        private string __Inspektionsort;
        private int __Inspektionszweck;
        private int __Kodiersystem;
        private string __Auftragnehmer;
        private string __Systemname;
        private string __Version;
        private DateTime __InspektionsdatumEnde;

        /// <summary>
        /// Each flag starts false and turns true on the first setter call, whatever the value. No
        /// shown code resets it, so assigning null or 0 still marks the field as set.
        /// </summary>
        public bool AuftragsbezeichnungIsSet { get; private set; } = false;
        public bool AuftragsnummerIsSet { get; private set; } = false;
        public bool AuftragskennungIsSet { get; private set; } = false;
        public bool AuftragsdatumIsSet { get; private set; } = false;
        public bool AuftragsartIsSet { get; private set; } = false;
        public bool InspektionsortIsSet { get; private set; } = false;
        public bool InspektionszweckIsSet { get; private set; } = false;
        public bool KodiersystemIsSet { get; private set; } = false;
        public bool AuftragnehmerIsSet { get; private set; } = false;
        public bool SystemnameIsSet { get; private set; } = false;
        public bool VersionIsSet { get; private set; } = false;
        public bool InspektionsdatumEndeIsSet { get; private set; } = false;

        /// <summary>
        /// Parent has a public setter, so an Auftrag can be reattached after construction. The
        /// constructor only records the parent and runs InitializeAll.
        /// </summary>
        public Auftrag(Zustandsdatenkollektiv parent)
        {
            Parent = parent;
            this.InitializeAll();
        }

        public Zustandsdatenkollektiv Parent { get; set; }
        public string Auftragsbezeichnung 
        { 
            get => __Auftragsbezeichnung;
            set {
                __Auftragsbezeichnung = value;
                // String fields pass their length as the second argument: 60 for
                // Auftragsbezeichnung and Auftragnehmer; 40 for Auftragsnummer, Inspektionsort and
                // Systemname; 10 for Version. All of them pass emptyIfDefaultValueOrNull: false,
                // unlike the int fields, which pass true.
                AuftragsbezeichnungFormatted = GlobalData.ToString(value, 60, emptyIfDefaultValueOrNull: false);
                AuftragsbezeichnungIsSet = true;
            }
        }
        public string AuftragsbezeichnungFormatted { get; private set; }
        public string Auftragsnummer 
        {
            get => __Auftragsnummer;
            set {
                __Auftragsnummer = value;
                AuftragsnummerFormatted = GlobalData.ToString(value, 40, emptyIfDefaultValueOrNull: false);
                AuftragsnummerIsSet = true;
            }
        }
        public string AuftragsnummerFormatted { get; private set; }
        public int Auftragskennung 
        {
            get => __Auftragskennung;
            set {
                __Auftragskennung = value;
                // Int fields pass emptyIfDefaultValueOrNull: true, so an assigned 0 follows
                // GlobalData's default-value rule. The width is 6 here, 1 for Auftragsart and
                // Inspektionszweck, and 2 for Kodiersystem. Film.Auftragskennung uses the same
                // width and flag.
                AuftragskennungFormatted = GlobalData.ToString(value, 6, emptyIfDefaultValueOrNull: true);
                AuftragskennungIsSet = true;
            }
        }
        public string AuftragskennungFormatted { get; private set; }
        public DateTime Auftragsdatum { 
            get => __Auftragsdatum;
            set {
                __Auftragsdatum = value;
                // Both DateTime fields, Auftragsdatum and InspektionsdatumEnde, use
                // IsybauDateTimeFormat.Date, the format Datenkollektive uses for Erstellungsdatum.
                AuftragsdatumFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date);
                AuftragsdatumIsSet = true;
            }
        }
        public string AuftragsdatumFormatted { get; private set; }
        public int Auftragsart { 
            get => __Auftragsart;
            set {
                __Auftragsart = value;
                AuftragsartFormatted = GlobalData.ToString(value, 1, emptyIfDefaultValueOrNull: true);
                AuftragsartIsSet = true;
            }
        }
        public string AuftragsartFormatted { get; private set; }
        public string Inspektionsort 
        {
            get => __Inspektionsort;
            set {
                __Inspektionsort = value;
                InspektionsortFormatted = GlobalData.ToString(value, 40, emptyIfDefaultValueOrNull: false);
                InspektionsortIsSet = true;
            }
        }
        public string InspektionsortFormatted { get; private set; }
        public int Inspektionszweck 
        {
            get => __Inspektionszweck;
            set {
                __Inspektionszweck = value;
                InspektionszweckFormatted = GlobalData.ToString(value, 1, emptyIfDefaultValueOrNull: true);
                InspektionszweckIsSet = true;
            }
        }
        public string InspektionszweckFormatted { get; private set; }
        public int Kodiersystem 
        { 
            get => __Kodiersystem;
            set {
                __Kodiersystem = value;
                KodiersystemFormatted = GlobalData.ToString(value, 2, emptyIfDefaultValueOrNull: true);
                KodiersystemIsSet = true;
            }
        }
        public string KodiersystemFormatted { get; private set; }
        public string Auftragnehmer 
        {
            get => __Auftragnehmer;
            set {
                __Auftragnehmer = value;
                AuftragnehmerFormatted = GlobalData.ToString(value, 60, emptyIfDefaultValueOrNull: false);
                AuftragnehmerIsSet = true;
            }
        }
        public string AuftragnehmerFormatted { get; private set; }
        public string Systemname 
        {
            get => __Systemname;
            set {
                __Systemname = value;
                SystemnameFormatted = GlobalData.ToString(value, 40, emptyIfDefaultValueOrNull: false);
                SystemnameIsSet = true;
            }
        }
        public string SystemnameFormatted { get; private set; }
        public string Version 
        {
            get => __Version;
            set {
                __Version = value;
                VersionFormatted = GlobalData.ToString(value, 10, emptyIfDefaultValueOrNull: false);
                VersionIsSet = true;
            }
        }
        public string VersionFormatted { get; private set; }
        public DateTime InspektionsdatumEnde 
        {
            get => __InspektionsdatumEnde;
            set {
                __InspektionsdatumEnde = value;
                InspektionsdatumEndeFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date);
                InspektionsdatumEndeIsSet = true;
            }
        }
        public string InspektionsdatumEndeFormatted { get; private set; }

        /// <summary>
        /// Element names relative to the Auftrag element; each one equals the name of its property.
        /// </summary>
        public static string AuftragsbezeichnungPath => "Auftragsbezeichnung";
        public static string AuftragsnummerPath => "Auftragsnummer";
        public static string AuftragskennungPath => "Auftragskennung";
        public static string AuftragsdatumPath => "Auftragsdatum";
        public static string AuftragsartPath => "Auftragsart";
        public static string InspektionsortPath => "Inspektionsort";
        public static string InspektionszweckPath => "Inspektionszweck";
        public static string KodiersystemPath => "Kodiersystem";
        public static string AuftragnehmerPath => "Auftragnehmer";
        public static string SystemnamePath => "Systemname";
        public static string VersionPath => "Version";
        public static string InspektionsdatumEndePath => "InspektionsdatumEnde";

        /// <summary>
        /// Inserts the Auftraege wrapper, so a collective path P becomes P +
        /// "/ns:Auftraege/ns:Auftrag". InspizierteAbwassertechnischeAnlagen, by contrast, sits
        /// directly below the collective.
        /// </summary>
        public static string AbsolutePath => $"{Zustandsdatenkollektiv.AbsolutePath}/ns:Auftraege/ns:{RelativePath}";
        public static new string RelativePath => $"Auftrag";
    }
}
