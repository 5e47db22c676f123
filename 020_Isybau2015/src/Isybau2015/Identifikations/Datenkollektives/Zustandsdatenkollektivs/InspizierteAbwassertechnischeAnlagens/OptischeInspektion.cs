/*
 * Models the optical inspection part of a condition dataset as a tree of mutable objects.
 * OptischeInspektion holds header values and one selected branch, which is either a Knoten or a
 * Rohrleitung. A Rohrleitung carries RGrunddaten, which in turn carries Anschlussdaten. Each child
 * receives its parent in its constructor and keeps it in a read-only Parent, so callers build the
 * tree top-down, creating the parent before the child. Each scalar value is held three ways: a raw
 * backing field, a Formatted string rebuilt by its setter, and an IsSet flag that the setter
 * raises. Static Path members give bare element names and ns:-prefixed absolute paths that follow
 * the same nesting as the classes.
 */
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens
{
    /// <summary>
    /// Head of this subtree. All twelve scalar header values share one raw/Formatted/IsSet pattern.
    /// Auswahlelement links the instance to at most one child branch at a time.
    /// </summary>
    public class OptischeInspektion
    {
        /// <summary>
        /// Parent is assigned before PropertiesInitializer runs, so the initializer already
        /// receives an object with its Parent in place. The parent argument is stored as given,
        /// with no null check. Nothing here registers this instance with the parent; only the
        /// reference upward is kept.
        /// </summary>
        public OptischeInspektion(InspizierteAbwassertechnischeAnlagen parent)
        {
            Parent = parent;
            // This runs inside the constructor, before any caller can assign a property. Any value
            // the caller assigns after construction therefore replaces whatever this call produced
            // for that property.
            global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        /// <summary>
        /// Only the constructor in this class assigns Parent, and the setter is private. The link
        /// to the owning InspizierteAbwassertechnischeAnlagen stays the same for the whole life of
        /// the object.
        /// </summary>
        public InspizierteAbwassertechnischeAnlagen Parent { get; private set; }

        /// <summary>
        /// Starts false, and in this class only the Auftragskennung setter assigns it, always to
        /// true, so once raised it stays raised. It separates an explicit value from the int
        /// default. For example, after Auftragskennung = 0 the getter returns 0 and the flag is
        /// true, while a fresh instance also returns 0 but with the flag false. Every IsSet flag
        /// below works the same way for its own property.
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
                // The setter works in a fixed order: raw field, then formatted string, then flag.
                // If the GlobalData call throws, the raw value has already been replaced, while
                // AuftragskennungFormatted and AuftragskennungIsSet keep their earlier state. The
                // three can then disagree after a failed assignment.
                __Auftragskennung = value;
                // The text is produced once per assignment, not once per read, so reading
                // AuftragskennungFormatted only returns a stored string. Assigning the same number
                // twice repeats the formatting and leaves the flag true.
                this.AuftragskennungFormatted = GlobalData.ToString(value, 6, true);
                AuftragskennungIsSet = true;
            }
        }

        /// <summary>
        /// Has no public setter and changes only as a side effect of the Auftragskennung setter. To
        /// update it, code must assign the raw property. Until that first assignment it holds
        /// whatever the constructor left there.
        /// </summary>
        public string AuftragskennungFormatted { get; private set; }


        public bool InspektionsdatumIsSet { get; private set; } = false;
        private System.DateTime __Inspektionsdatum;
        public System.DateTime Inspektionsdatum
        {
            get
            {
                return __Inspektionsdatum;
            }
            set
            {
                __Inspektionsdatum = value;
                // Inspektionsdatum and Uhrzeit are separate DateTime properties that pass
                // different IsybauDateTimeFormat members. Each backing field still keeps the whole
                // DateTime it was given, so the time part of Inspektionsdatum and the date part of
                // Uhrzeit remain available from the raw getters.
                this.InspektionsdatumFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date);
                InspektionsdatumIsSet = true;
            }
        }

        public string InspektionsdatumFormatted { get; private set; }


        public bool InspektionsverfahrenIsSet { get; private set; } = false;
        private int __Inspektionsverfahren;
        public int Inspektionsverfahren
        {
            get
            {
                return __Inspektionsverfahren;
            }
            set
            {
                __Inspektionsverfahren = value;
                // Inspektionsverfahren, Wetter, Temperatur, Wasserhaltung and VideoSpeichermedium
                // all pass 1 and true to GlobalData, while Auftragskennung passes 6 and true.
                // Changing one of these literals affects only the formatted output of that one
                // property.
                this.InspektionsverfahrenFormatted = GlobalData.ToString(value, 1, true);
                InspektionsverfahrenIsSet = true;
            }
        }

        public string InspektionsverfahrenFormatted { get; private set; }


        public bool NameUntersucherIsSet { get; private set; } = false;
        private string __NameUntersucher;
        public string NameUntersucher
        {
            get
            {
                return __NameUntersucher;
            }
            set
            {
                __NameUntersucher = value;
                // String properties pass the value plus one number (40 here, 30 for
                // Videoablagereferenz) and no boolean. A null string is stored in the raw field as
                // given and still raises NameUntersucherIsSet. Whatever NameUntersucherFormatted
                // holds then comes from GlobalData.ToString.
                this.NameUntersucherFormatted = GlobalData.ToString(value, 40);
                NameUntersucherIsSet = true;
            }
        }

        public string NameUntersucherFormatted { get; private set; }


        public bool UhrzeitIsSet { get; private set; } = false;
        private System.DateTime __Uhrzeit;
        public System.DateTime Uhrzeit
        {
            get
            {
                return __Uhrzeit;
            }
            set
            {
                __Uhrzeit = value;
                // The IsybauDateTimeFormat.Time argument is the only difference from the
                // Inspektionsdatum setter. Setting only one of the two properties leaves the
                // other's flag false, so date and time can be present independently.
                this.UhrzeitFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Time);
                UhrzeitIsSet = true;
            }
        }

        public string UhrzeitFormatted { get; private set; }


        public bool WetterIsSet { get; private set; } = false;
        private int __Wetter;
        public int Wetter
        {
            get
            {
                return __Wetter;
            }
            set
            {
                __Wetter = value;
                this.WetterFormatted = GlobalData.ToString(value, 1, true);
                WetterIsSet = true;
            }
        }

        public string WetterFormatted { get; private set; }


        public bool TemperaturIsSet { get; private set; } = false;
        private int __Temperatur;
        public int Temperatur
        {
            get
            {
                return __Temperatur;
            }
            set
            {
                __Temperatur = value;
                this.TemperaturFormatted = GlobalData.ToString(value, 1, true);
                TemperaturIsSet = true;
            }
        }

        public string TemperaturFormatted { get; private set; }


        public bool ReinigungIsSet { get; private set; } = false;
        private bool __Reinigung;
        public bool Reinigung
        {
            get
            {
                return __Reinigung;
            }
            set
            {
                __Reinigung = value;
                // Reinigung is the only property in this file formatted through the ToIsybauString
                // extension on bool rather than through GlobalData. Assigning false still raises
                // ReinigungIsSet, which is how an explicit false is told apart from a value that
                // was never set.
                this.ReinigungFormatted = value.ToIsybauString();
                ReinigungIsSet = true;
            }
        }

        public string ReinigungFormatted { get; private set; }


        public bool WasserhaltungIsSet { get; private set; } = false;
        private int __Wasserhaltung;
        public int Wasserhaltung
        {
            get
            {
                return __Wasserhaltung;
            }
            set
            {
                __Wasserhaltung = value;
                this.WasserhaltungFormatted = GlobalData.ToString(value, 1, true);
                WasserhaltungIsSet = true;
            }
        }

        public string WasserhaltungFormatted { get; private set; }


        public bool VideoSpeichermediumIsSet { get; private set; } = false;
        private int __VideoSpeichermedium;
        public int VideoSpeichermedium
        {
            get
            {
                return __VideoSpeichermedium;
            }
            set
            {
                __VideoSpeichermedium = value;
                this.VideoSpeichermediumFormatted = GlobalData.ToString(value, 1, true);
                VideoSpeichermediumIsSet = true;
            }
        }

        public string VideoSpeichermediumFormatted { get; private set; }


        public bool VideoablagereferenzIsSet { get; private set; } = false;
        private string __Videoablagereferenz;
        public string Videoablagereferenz
        {
            get
            {
                return __Videoablagereferenz;
            }
            set
            {
                __Videoablagereferenz = value;
                this.VideoablagereferenzFormatted = GlobalData.ToString(value, 30);
                VideoablagereferenzIsSet = true;
            }
        }

        public string VideoablagereferenzFormatted { get; private set; }


        public bool BemerkungIsSet { get; private set; } = false;
        private string __Bemerkung;
        public string Bemerkung
        {
            get
            {
                return __Bemerkung;
            }
            set
            {
                __Bemerkung = value;
                // Bemerkung passes only the value to GlobalData.ToString. The other string
                // properties in this class each also pass a number.
                this.BemerkungFormatted = GlobalData.ToString(value);
                BemerkungIsSet = true;
            }
        }

        public string BemerkungFormatted { get; private set; }

        /// <summary>
        /// Declared as object so that it can refer to either branch. In this class only the two
        /// SetAuswahlelement overloads assign it, so readers must type-test it for Rohrleitung or
        /// Knoten. A later call to either overload replaces the earlier choice. It has no IsSet
        /// flag and no Path member.
        /// </summary>
        public object Auswahlelement { get; private set; }
        /// <summary>
        /// Writes the same property as the Knoten overload, so any Knoten stored earlier is
        /// dropped. Both overloads take a reference type, so an untyped null literal is ambiguous
        /// and does not compile. A null held in a typed Rohrleitung variable is stored as null.
        /// </summary>
        public void SetAuswahlelement(global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung rohr)
        {
            this.Auswahlelement = rohr;
        }
        /// <summary>
        /// Counterpart of the Rohrleitung overload. After this call, a type test of Auswahlelement
        /// for Rohrleitung fails until the other overload is called again.
        /// </summary>
        public void SetAuswahlelement(global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten knoten)
        {
            this.Auswahlelement = knoten;
        }

        /// <summary>
        /// Each property Path returns that property's own name, with no ns: prefix, unlike
        /// AbsolutePath. They exist only for the twelve scalar properties.
        /// </summary>
        public static string AuftragskennungPath { get { return "Auftragskennung"; } }
        public static string InspektionsdatumPath { get { return "Inspektionsdatum"; } }
        public static string InspektionsverfahrenPath { get { return "Inspektionsverfahren"; } }
        public static string NameUntersucherPath { get { return "NameUntersucher"; } }
        public static string UhrzeitPath { get { return "Uhrzeit"; } }
        public static string WetterPath { get { return "Wetter"; } }
        public static string TemperaturPath { get { return "Temperatur"; } }
        public static string ReinigungPath { get { return "Reinigung"; } }
        public static string WasserhaltungPath { get { return "Wasserhaltung"; } }
        public static string VideoSpeichermediumPath { get { return "VideoSpeichermedium"; } }
        public static string VideoablagereferenzPath { get { return "Videoablagereferenz"; } }
        public static string BemerkungPath { get { return "Bemerkung"; } }
        /// <summary>
        /// The ns:-prefixed element chain from Identifikation down to this element. Each child
        /// class below extends it by one segment; for example, Knoten's AbsolutePath is this string
        /// plus "/ns:Knoten". RelativePath is the last segment of the chain without its prefix.
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion"; } }
        public static string RelativePath { get { return "OptischeInspektion"; } }
    }
}

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions
{
    /// <summary>
    /// Node branch that OptischeInspektion can select. Besides three scalar values in the
    /// raw/Formatted/IsSet pattern, it holds a list of KZustand entries and two child objects,
    /// KGrunddaten and Bewertung.
    /// </summary>
    public class Knoten
    {
        /// <summary>
        /// Same steps as the OptischeInspektion constructor, followed by creating KZustands. The
        /// list is assigned after the initializer call, so every new Knoten ends with a fresh empty
        /// list whatever the initializer did.
        /// </summary>
        public Knoten(OptischeInspektion parent)
        {
            Parent = parent;
            global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
            this.KZustands = new System.Collections.Generic.List<global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand>();
        }

        public OptischeInspektion Parent { get; private set; }

        public bool BezugspunktVertikalIsSet { get; private set; } = false;
        private int __BezugspunktVertikal;
        public int BezugspunktVertikal
        {
            get
            {
                return __BezugspunktVertikal;
            }
            set
            {
                __BezugspunktVertikal = value;
                // BezugspunktVertikal, BezugspunktHorizontal and ArtVideoreferenz all pass 1 and
                // true. Each has its own flag, so setting one leaves the other two reported as
                // unset.
                this.BezugspunktVertikalFormatted = GlobalData.ToString(value, 1, true);
                BezugspunktVertikalIsSet = true;
            }
        }

        public string BezugspunktVertikalFormatted { get; private set; }


        public bool BezugspunktHorizontalIsSet { get; private set; } = false;
        private int __BezugspunktHorizontal;
        public int BezugspunktHorizontal
        {
            get
            {
                return __BezugspunktHorizontal;
            }
            set
            {
                __BezugspunktHorizontal = value;
                this.BezugspunktHorizontalFormatted = GlobalData.ToString(value, 1, true);
                BezugspunktHorizontalIsSet = true;
            }
        }

        public string BezugspunktHorizontalFormatted { get; private set; }


        public bool ArtVideoreferenzIsSet { get; private set; } = false;
        private int __ArtVideoreferenz;
        public int ArtVideoreferenz
        {
            get
            {
                return __ArtVideoreferenz;
            }
            set
            {
                __ArtVideoreferenz = value;
                this.ArtVideoreferenzFormatted = GlobalData.ToString(value, 1, true);
                ArtVideoreferenzIsSet = true;
            }
        }

        public string ArtVideoreferenzFormatted { get; private set; }


        /// <summary>
        /// KGrunddaten and Bewertung have public setters, and this constructor does not create them
        /// explicitly, so readers must allow for them being absent. Assigning either raises no
        /// IsSet flag and replaces any object stored before.
        /// </summary>
        public global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.KGrunddaten KGrunddaten { get; set; }
        /// <summary>
        /// The list reference cannot be replaced from outside, but its contents can be changed
        /// through the list. List&lt;T&gt; keeps entries in insertion order, and it accepts
        /// duplicates and null entries.
        /// </summary>
        public System.Collections.Generic.List<global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand> KZustands { get; private set; }
        public global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung Bewertung { get; set; }
        /// <summary>
        /// Path members exist only for the three scalar properties, not for KZustands, KGrunddaten
        /// or Bewertung.
        /// </summary>
        public static string BezugspunktVertikalPath { get { return "BezugspunktVertikal"; } }
        public static string BezugspunktHorizontalPath { get { return "BezugspunktHorizontal"; } }
        public static string ArtVideoreferenzPath { get { return "ArtVideoreferenz"; } }
        /// <summary>
        /// Equals OptischeInspektion.AbsolutePath plus "/ns:Knoten". It differs from Rohrleitung's
        /// path only in the last segment, since both branches sit directly under
        /// OptischeInspektion.
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Knoten"; } }
        public static string RelativePath { get { return "Knoten"; } }
    }

    /// <summary>
    /// Pipe branch that OptischeInspektion can select. It holds six scalar values in the
    /// raw/Formatted/IsSet pattern, an RGrunddaten child, a list of RZustand entries and a
    /// Bewertung.
    /// </summary>
    public class Rohrleitung
    {
        /// <summary>
        /// Follows the Knoten constructor step for step. RZustands is assigned after the
        /// initializer, so every new Rohrleitung starts with an empty list.
        /// </summary>
        public Rohrleitung(OptischeInspektion parent)
        {
            Parent = parent;
            global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
            this.RZustands = new System.Collections.Generic.List<global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand>();
        }

        public OptischeInspektion Parent { get; private set; }

        public bool RohrleitungstypIsSet { get; private set; } = false;
        private int __Rohrleitungstyp;
        public int Rohrleitungstyp
        {
            get
            {
                return __Rohrleitungstyp;
            }
            set
            {
                __Rohrleitungstyp = value;
                this.RohrleitungstypFormatted = GlobalData.ToString(value, 1, true);
                RohrleitungstypIsSet = true;
            }
        }

        public string RohrleitungstypFormatted { get; private set; }


        public bool InspektionsrichtungIsSet { get; private set; } = false;
        private string __Inspektionsrichtung;
        public string Inspektionsrichtung
        {
            get
            {
                return __Inspektionsrichtung;
            }
            set
            {
                __Inspektionsrichtung = value;
                // Kept as a string, not an int. GlobalData receives the string plus 1 and no
                // boolean. The raw value is stored unchanged, so code that compares it sees
                // exactly what was assigned.
                this.InspektionsrichtungFormatted = GlobalData.ToString(value, 1);
                InspektionsrichtungIsSet = true;
            }
        }

        public string InspektionsrichtungFormatted { get; private set; }


        public bool BezugspunktLageIsSet { get; private set; } = false;
        private int __BezugspunktLage;
        public int BezugspunktLage
        {
            get
            {
                return __BezugspunktLage;
            }
            set
            {
                __BezugspunktLage = value;
                this.BezugspunktLageFormatted = GlobalData.ToString(value, 1, true);
                BezugspunktLageIsSet = true;
            }
        }

        public string BezugspunktLageFormatted { get; private set; }


        public bool InspektionslaengeIsSet { get; private set; } = false;
        private double __Inspektionslaenge;
        public double Inspektionslaenge
        {
            get
            {
                return __Inspektionslaenge;
            }
            set
            {
                __Inspektionslaenge = value;
                // Double properties pass two numbers before the boolean, here 5 and 2, where int
                // properties pass one. The raw field keeps the double exactly as assigned, for
                // example 12.345, whatever the formatted string shows.
                this.InspektionslaengeFormatted = GlobalData.ToString(value, 5, 2, true);
                InspektionslaengeIsSet = true;
            }
        }

        public string InspektionslaengeFormatted { get; private set; }


        public bool InspektionsartIsSet { get; private set; } = false;
        private int __Inspektionsart;
        public int Inspektionsart
        {
            get
            {
                return __Inspektionsart;
            }
            set
            {
                __Inspektionsart = value;
                // Inspektionsart, Rohrleitungstyp, BezugspunktLage and ArtVideoreferenz all pass 1
                // and true. ArtVideoreferenz on Rohrleitung and on Knoten are separate properties
                // with separate flags.
                this.InspektionsartFormatted = GlobalData.ToString(value, 1, true);
                InspektionsartIsSet = true;
            }
        }

        public string InspektionsartFormatted { get; private set; }


        public bool ArtVideoreferenzIsSet { get; private set; } = false;
        private int __ArtVideoreferenz;
        public int ArtVideoreferenz
        {
            get
            {
                return __ArtVideoreferenz;
            }
            set
            {
                __ArtVideoreferenz = value;
                this.ArtVideoreferenzFormatted = GlobalData.ToString(value, 1, true);
                ArtVideoreferenzIsSet = true;
            }
        }

        public string ArtVideoreferenzFormatted { get; private set; }


        /// <summary>
        /// Settable from outside. Its constructor needs this Rohrleitung as parent, so a pipe must
        /// exist before its RGrunddaten can be created and assigned here.
        /// </summary>
        public global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten RGrunddaten { get; set; }
        /// <summary>
        /// Works like KZustands on Knoten: only the contents can change, entries keep insertion
        /// order, and duplicates are not rejected.
        /// </summary>
        public System.Collections.Generic.List<global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand> RZustands { get; private set; }
        /// <summary>
        /// Declared with a type from the Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr
        /// namespace, not the Knotens.Bewertung type used by Knoten, despite the shared property
        /// name.
        /// </summary>
        public global::Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung Bewertung { get; set; }
        public static string RohrleitungstypPath { get { return "Rohrleitungstyp"; } }
        public static string InspektionsrichtungPath { get { return "Inspektionsrichtung"; } }
        public static string BezugspunktLagePath { get { return "BezugspunktLage"; } }
        public static string InspektionslaengePath { get { return "Inspektionslaenge"; } }
        public static string InspektionsartPath { get { return "Inspektionsart"; } }
        public static string ArtVideoreferenzPath { get { return "ArtVideoreferenz"; } }
        /// <summary>
        /// Equals OptischeInspektion.AbsolutePath plus "/ns:Rohrleitung". RGrunddaten extends it by
        /// one more segment.
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Rohrleitung"; } }
        public static string RelativePath { get { return "Rohrleitung"; } }
    }
}

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs
{
    /// <summary>
    /// Base data of a pipe. It holds fourteen scalar values in the raw/Formatted/IsSet pattern and
    /// one Anschlussdaten child, and it has no list.
    /// </summary>
    public class RGrunddaten
    {
        /// <summary>
        /// Same constructor pattern as the other classes here, with Rohrleitung as the required
        /// parent. There is no collection to create afterwards.
        /// </summary>
        public RGrunddaten(Rohrleitung parent)
        {
            Parent = parent;
            global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        public Rohrleitung Parent { get; private set; }

        /// <summary>
        /// KnotenZulauf and KnotenAblauf are strings, while KnotenZulaufTyp and KnotenAblaufTyp are
        /// ints. All four have their own flags, so a node name can be set without its type and the
        /// other way round.
        /// </summary>
        public bool KnotenZulaufIsSet { get; private set; } = false;
        private string __KnotenZulauf;
        public string KnotenZulauf
        {
            get
            {
                return __KnotenZulauf;
            }
            set
            {
                __KnotenZulauf = value;
                // KnotenZulauf, KnotenAblauf and Anschlussdaten.Objektbezeichnung each pass 30,
                // the same number as Videoablagereferenz.
                this.KnotenZulaufFormatted = GlobalData.ToString(value, 30);
                KnotenZulaufIsSet = true;
            }
        }

        public string KnotenZulaufFormatted { get; private set; }


        public bool KnotenZulaufTypIsSet { get; private set; } = false;
        private int __KnotenZulaufTyp;
        public int KnotenZulaufTyp
        {
            get
            {
                return __KnotenZulaufTyp;
            }
            set
            {
                __KnotenZulaufTyp = value;
                this.KnotenZulaufTypFormatted = GlobalData.ToString(value, 1, true);
                KnotenZulaufTypIsSet = true;
            }
        }

        public string KnotenZulaufTypFormatted { get; private set; }


        public bool KnotenAblaufIsSet { get; private set; } = false;
        private string __KnotenAblauf;
        public string KnotenAblauf
        {
            get
            {
                return __KnotenAblauf;
            }
            set
            {
                __KnotenAblauf = value;
                this.KnotenAblaufFormatted = GlobalData.ToString(value, 30);
                KnotenAblaufIsSet = true;
            }
        }

        public string KnotenAblaufFormatted { get; private set; }


        public bool KnotenAblaufTypIsSet { get; private set; } = false;
        private int __KnotenAblaufTyp;
        public int KnotenAblaufTyp
        {
            get
            {
                return __KnotenAblaufTyp;
            }
            set
            {
                __KnotenAblaufTyp = value;
                this.KnotenAblaufTypFormatted = GlobalData.ToString(value, 1, true);
                KnotenAblaufTypIsSet = true;
            }
        }

        public string KnotenAblaufTypFormatted { get; private set; }


        public bool HerkunftProfilmasseIsSet { get; private set; } = false;
        private int __HerkunftProfilmasse;
        public int HerkunftProfilmasse
        {
            get
            {
                return __HerkunftProfilmasse;
            }
            set
            {
                __HerkunftProfilmasse = value;
                this.HerkunftProfilmasseFormatted = GlobalData.ToString(value, 1, true);
                HerkunftProfilmasseIsSet = true;
            }
        }

        public string HerkunftProfilmasseFormatted { get; private set; }


        public bool ProfilhoeheIsSet { get; private set; } = false;
        private int __Profilhoehe;
        public int Profilhoehe
        {
            get
            {
                return __Profilhoehe;
            }
            set
            {
                __Profilhoehe = value;
                // Profilhoehe and Profilbreite pass 4 and Profilart passes 2, while the other int
                // properties of RGrunddaten pass 1.
                this.ProfilhoeheFormatted = GlobalData.ToString(value, 4, true);
                ProfilhoeheIsSet = true;
            }
        }

        public string ProfilhoeheFormatted { get; private set; }


        public bool ProfilbreiteIsSet { get; private set; } = false;
        private int __Profilbreite;
        public int Profilbreite
        {
            get
            {
                return __Profilbreite;
            }
            set
            {
                __Profilbreite = value;
                this.ProfilbreiteFormatted = GlobalData.ToString(value, 4, true);
                ProfilbreiteIsSet = true;
            }
        }

        public string ProfilbreiteFormatted { get; private set; }


        public bool ProfilartIsSet { get; private set; } = false;
        private int __Profilart;
        public int Profilart
        {
            get
            {
                return __Profilart;
            }
            set
            {
                __Profilart = value;
                this.ProfilartFormatted = GlobalData.ToString(value, 2, true);
                ProfilartIsSet = true;
            }
        }

        public string ProfilartFormatted { get; private set; }


        public bool HerkunftMaterialIsSet { get; private set; } = false;
        private int __HerkunftMaterial;
        public int HerkunftMaterial
        {
            get
            {
                return __HerkunftMaterial;
            }
            set
            {
                __HerkunftMaterial = value;
                this.HerkunftMaterialFormatted = GlobalData.ToString(value, 1, true);
                HerkunftMaterialIsSet = true;
            }
        }

        public string HerkunftMaterialFormatted { get; private set; }


        public bool MaterialIsSet { get; private set; } = false;
        private string __Material;
        public string Material
        {
            get
            {
                return __Material;
            }
            set
            {
                __Material = value;
                // Among the strings of RGrunddaten, Material passes 4, Innenschutz 7 and Kanalart
                // 2. Changing one literal changes only that property's formatted text.
                this.MaterialFormatted = GlobalData.ToString(value, 4);
                MaterialIsSet = true;
            }
        }

        public string MaterialFormatted { get; private set; }


        public bool InnenschutzIsSet { get; private set; } = false;
        private string __Innenschutz;
        public string Innenschutz
        {
            get
            {
                return __Innenschutz;
            }
            set
            {
                __Innenschutz = value;
                this.InnenschutzFormatted = GlobalData.ToString(value, 7);
                InnenschutzIsSet = true;
            }
        }

        public string InnenschutzFormatted { get; private set; }


        public bool RegeleinzelrohrlaengeIsSet { get; private set; } = false;
        private double __Regeleinzelrohrlaenge;
        public double Regeleinzelrohrlaenge
        {
            get
            {
                return __Regeleinzelrohrlaenge;
            }
            set
            {
                __Regeleinzelrohrlaenge = value;
                // Passes 4 and 2 where Inspektionslaenge passes 5 and 2. The raw double is
                // unaffected by either pair.
                this.RegeleinzelrohrlaengeFormatted = GlobalData.ToString(value, 4, 2, true);
                RegeleinzelrohrlaengeIsSet = true;
            }
        }

        public string RegeleinzelrohrlaengeFormatted { get; private set; }


        public bool ArtAuskleidungIsSet { get; private set; } = false;
        private int __ArtAuskleidung;
        public int ArtAuskleidung
        {
            get
            {
                return __ArtAuskleidung;
            }
            set
            {
                __ArtAuskleidung = value;
                this.ArtAuskleidungFormatted = GlobalData.ToString(value, 1, true);
                ArtAuskleidungIsSet = true;
            }
        }

        public string ArtAuskleidungFormatted { get; private set; }


        public bool KanalartIsSet { get; private set; } = false;
        private string __Kanalart;
        public string Kanalart
        {
            get
            {
                return __Kanalart;
            }
            set
            {
                __Kanalart = value;
                this.KanalartFormatted = GlobalData.ToString(value, 2);
                KanalartIsSet = true;
            }
        }

        public string KanalartFormatted { get; private set; }

        /// <summary>
        /// A single object rather than a list. Assigning a new Anschlussdaten replaces the previous
        /// one, and its constructor requires this RGrunddaten as parent.
        /// </summary>
        public global::Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddatens.Anschlussdaten Anschlussdaten { get; set; }
        /// <summary>
        /// The Path members cover the fourteen scalar properties. Anschlussdaten has none here and
        /// uses its own RelativePath.
        /// </summary>
        public static string KnotenZulaufPath { get { return "KnotenZulauf"; } }
        public static string KnotenZulaufTypPath { get { return "KnotenZulaufTyp"; } }
        public static string KnotenAblaufPath { get { return "KnotenAblauf"; } }
        public static string KnotenAblaufTypPath { get { return "KnotenAblaufTyp"; } }
        public static string HerkunftProfilmassePath { get { return "HerkunftProfilmasse"; } }
        public static string ProfilhoehePath { get { return "Profilhoehe"; } }
        public static string ProfilbreitePath { get { return "Profilbreite"; } }
        public static string ProfilartPath { get { return "Profilart"; } }
        public static string HerkunftMaterialPath { get { return "HerkunftMaterial"; } }
        public static string MaterialPath { get { return "Material"; } }
        public static string InnenschutzPath { get { return "Innenschutz"; } }
        public static string RegeleinzelrohrlaengePath { get { return "Regeleinzelrohrlaenge"; } }
        public static string ArtAuskleidungPath { get { return "ArtAuskleidung"; } }
        public static string KanalartPath { get { return "Kanalart"; } }
        /// <summary>
        /// Equals Rohrleitung.AbsolutePath plus "/ns:RGrunddaten".
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Rohrleitung/ns:RGrunddaten"; } }
        public static string RelativePath { get { return "RGrunddaten"; } }
    }
}

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddatens
{
    /// <summary>
    /// Connection data under RGrunddaten. It holds six scalar values in the raw/Formatted/IsSet
    /// pattern and no child objects.
    /// </summary>
    public class Anschlussdaten
    {
        /// <summary>
        /// Same constructor pattern, with RGrunddaten as the required parent, so the chain
        /// OptischeInspektion, Rohrleitung, RGrunddaten must exist first.
        /// </summary>
        public Anschlussdaten(RGrunddaten parent)
        {
            Parent = parent;
            global::Isybau2015.Isybau2015.PropertiesInitializer.InitializeAll(this, "", "Formatted");
        }

        public RGrunddaten Parent { get; private set; }

        public bool ObjektbezeichnungIsSet { get; private set; } = false;
        private string __Objektbezeichnung;
        public string Objektbezeichnung
        {
            get
            {
                return __Objektbezeichnung;
            }
            set
            {
                __Objektbezeichnung = value;
                this.ObjektbezeichnungFormatted = GlobalData.ToString(value, 30);
                ObjektbezeichnungIsSet = true;
            }
        }

        public string ObjektbezeichnungFormatted { get; private set; }


        public bool KantentypIsSet { get; private set; } = false;
        private int __Kantentyp;
        public int Kantentyp
        {
            get
            {
                return __Kantentyp;
            }
            set
            {
                __Kantentyp = value;
                // Kantentyp passes 0 and true. It is the only int property in this file that
                // passes 0; the others pass 1 or more.
                this.KantentypFormatted = GlobalData.ToString(value, 0, true);
                KantentypIsSet = true;
            }
        }

        public string KantentypFormatted { get; private set; }


        public bool EntfernungIsSet { get; private set; } = false;
        private double __Entfernung;
        public double Entfernung
        {
            get
            {
                return __Entfernung;
            }
            set
            {
                __Entfernung = value;
                // Passes 6 and 2, the largest first number among the three double properties in
                // this file (Inspektionslaenge 5, Regeleinzelrohrlaenge 4).
                this.EntfernungFormatted = GlobalData.ToString(value, 6, 2, true);
                EntfernungIsSet = true;
            }
        }

        public string EntfernungFormatted { get; private set; }


        public bool AnschlussArtIsSet { get; private set; } = false;
        private string __AnschlussArt;
        public string AnschlussArt
        {
            get
            {
                return __AnschlussArt;
            }
            set
            {
                __AnschlussArt = value;
                // AnschlussArt passes 1 and Fixierung passes 2. Both are stored as strings, so any
                // value is accepted and the raw field keeps it unchanged.
                this.AnschlussArtFormatted = GlobalData.ToString(value, 1);
                AnschlussArtIsSet = true;
            }
        }

        public string AnschlussArtFormatted { get; private set; }


        public bool FixierungIsSet { get; private set; } = false;
        private string __Fixierung;
        public string Fixierung
        {
            get
            {
                return __Fixierung;
            }
            set
            {
                __Fixierung = value;
                this.FixierungFormatted = GlobalData.ToString(value, 2);
                FixierungIsSet = true;
            }
        }

        public string FixierungFormatted { get; private set; }


        public bool KommentarIsSet { get; private set; } = false;
        private string __Kommentar;
        public string Kommentar
        {
            get
            {
                return __Kommentar;
            }
            set
            {
                __Kommentar = value;
                // Kommentar passes 0, the only string property in this file with that number.
                // Bemerkung is the only one that passes no number at all.
                this.KommentarFormatted = GlobalData.ToString(value, 0);
                KommentarIsSet = true;
            }
        }

        public string KommentarFormatted { get; private set; }
        public static string ObjektbezeichnungPath { get { return "Objektbezeichnung"; } }
        public static string KantentypPath { get { return "Kantentyp"; } }
        public static string EntfernungPath { get { return "Entfernung"; } }
        public static string AnschlussArtPath { get { return "AnschlussArt"; } }
        public static string FixierungPath { get { return "Fixierung"; } }
        public static string KommentarPath { get { return "Kommentar"; } }
        /// <summary>
        /// Equals RGrunddaten.AbsolutePath plus "/ns:Anschlussdaten", the deepest path in this
        /// file.
        /// </summary>
        public static string AbsolutePath { get { return "/ns:Identifikation/ns:Datenkollektive/ns:Zustandsdatenkollektiv/ns:InspizierteAbwassertechnischeAnlage/ns:OptischeInspektion/ns:Rohrleitung/ns:RGrunddaten/ns:Anschlussdaten"; } }
        public static string RelativePath { get { return "Anschlussdaten"; } }
    }
}
