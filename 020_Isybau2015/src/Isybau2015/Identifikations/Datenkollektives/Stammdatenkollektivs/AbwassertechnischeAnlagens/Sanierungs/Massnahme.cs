/*
 * Models a Massnahme record and its two nested groups, Lagedaten and Materialkennwerte, as
 * property bags that each keep a back-reference to their parent. Every data property follows one
 * pattern: the setter stores the raw value, recomputes a companion ...Formatted string (through
 * GlobalData.ToString, or ToIsybauString for the bool), and sets a matching ...IsSet flag to true.
 * The flag therefore records whether a value was ever assigned, even a default such as 0. Static
 * ...Path properties hold each element's name, and AbsolutePath/RelativePath locate each class's
 * own element, so reading and writing code can address elements without repeating string literals.
 * Each constructor stores the parent first and then calls PropertiesInitializer.InitializeAll.
 */
using System;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens;

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs
{
    /// <summary>
    /// One Massnahme entry beneath a Sanierung. The parent is fixed at construction, and the two
    /// nested groups are held through settable properties.
    /// </summary>
    public class Massnahme
    {
        /// <summary>
        /// Nested groups are plain settable references, and each one's own Parent should point back
        /// to this instance. Assigning a group built for a different Massnahme leaves the two links
        /// disagreeing.
        /// </summary>
        public Lagedaten Lagedaten { get; set; }
        public Materialkennwerte Materialkennwerte { get; set; }
        /// <summary>
        /// All flags start false through field initializers, which run before the constructor body,
        /// so they are already false when InitializeAll is called. Setters only ever set a flag to
        /// true, and flags declared with a private setter cannot be cleared from outside.
        /// </summary>
        public bool BezeichnungMassnahmeIsSet { get; private set; } = false;
        public bool AuftragskennungIsSet { get; private set; } = false;
        public bool AusfuehrungsbeginnIsSet { get; private set; } = false;
        public bool AusfuehrungsendeIsSet { get; private set; } = false;
        public bool AbnahmedatumIsSet { get; private set; } = false;
        public bool GewaehrleistungsendeIsSet { get; private set; } = false;
        /// <summary>
        /// Unlike the flags above, this flag and several below have public setters, so callers can
        /// clear or force the flag without touching the value or its Formatted string.
        /// </summary>
        public bool VerfahrensbezeichnungIsSet { get; set; } = false;
        public bool SanierungsumfangIsSet { get; set; } = false;
        public bool BauwerksteilIsSet { get; set; } = false;
        public bool LichteWeite1IsSet { get; set; } = false;
        public bool LichteWeite2IsSet { get; set; } = false;
        public bool Profilkennziffer_BauteilformIsSet { get; set; } = false;
        public bool DichtheitspruefungIsSet { get; private set; } = false;
        public bool AbschreibungszeitraumIsSet { get; private set; } = false;
        public bool KommentarIsSet { get; set; } = false;

        /// <summary>
        /// The parent is assigned before InitializeAll so that Parent is already available by the
        /// time that call runs.
        /// </summary>
        public Massnahme(Sanierung parent)
        {
            Parent = parent;

            // The "Formatted" argument matches the suffix shared by the companion string
            // properties in this class.
            global::Isybau2015.Isybau2015.PropertiesInitializer.@InitializeAll(this, "", "Formatted");
        }

        /// <summary>
        /// Back-reference to the owning Sanierung, set once in the constructor and not changeable
        /// afterwards.
        /// </summary>
        public Sanierung Parent { get; private set; }


        private string __BezeichnungMassnahme;

        public string BezeichnungMassnahme
        {
            get
            {
                return __BezeichnungMassnahme;
            }
            set
            {
                // Order matters: the raw value is stored first, the formatted copy is derived from
                // that same value, and the flag is raised last, so Formatted always reflects the
                // latest assignment. Assigning null still sets the flag to true.
                __BezeichnungMassnahme = value;
                @BezeichnungMassnahmeFormatted = GlobalData.ToString(value, 5);
                @BezeichnungMassnahmeIsSet = true;
            }
        }
        public string @BezeichnungMassnahmeFormatted { get; private set; }

        /// <summary>
        /// Element name only, without the "ns:" prefix; the caller adds the prefix when building an
        /// XPath query.
        /// </summary>
        public static string @BezeichnungMassnahmePath { get { return @"BezeichnungMassnahme"; } }

        private Int32 __Auftragskennung;

        /// <summary>
        /// Int32 setters pass a trailing true to GlobalData.ToString, as do the other Int32 and
        /// Double setters here; string setters pass only the value and one number.
        /// </summary>
        public Int32 Auftragskennung
        {
            get
            {
                return __Auftragskennung;
            }
            set
            {
                __Auftragskennung = value;
                @AuftragskennungFormatted = GlobalData.ToString(value, 6, true);
                @AuftragskennungIsSet = true;
            }
        }
        public string @AuftragskennungFormatted { get; private set; }

        public static string @AuftragskennungPath { get { return @"Auftragskennung"; } }

        private DateTime __Ausfuehrungsbeginn;

        /// <summary>
        /// DateTime starts at DateTime.MinValue, so the IsSet flag, not the value, is what tells an
        /// unassigned date from a real one.
        /// </summary>
        public DateTime Ausfuehrungsbeginn
        {
            get
            {
                return __Ausfuehrungsbeginn;
            }
            set
            {
                __Ausfuehrungsbeginn = value;
                @AusfuehrungsbeginnFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.@Date);
                @AusfuehrungsbeginnIsSet = true;
            }
        }
        public string @AusfuehrungsbeginnFormatted { get; private set; }

        public static string @AusfuehrungsbeginnPath { get { return @"Ausfuehrungsbeginn"; } }

        private DateTime __Ausfuehrungsende;

        public DateTime Ausfuehrungsende
        {
            get
            {
                return __Ausfuehrungsende;
            }
            set
            {
                __Ausfuehrungsende = value;
                @AusfuehrungsendeFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.@Date);
                @AusfuehrungsendeIsSet = true;
            }
        }
        public string @AusfuehrungsendeFormatted { get; private set; }

        public static string @AusfuehrungsendePath { get { return @"Ausfuehrungsende"; } }

        private DateTime __Abnahmedatum;

        public DateTime Abnahmedatum
        {
            get
            {
                return __Abnahmedatum;
            }
            set
            {
                __Abnahmedatum = value;
                @AbnahmedatumFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.@Date);
                @AbnahmedatumIsSet = true;
            }
        }
        public string @AbnahmedatumFormatted { get; private set; }

        public static string @AbnahmedatumPath { get { return @"Abnahmedatum"; } }

        private DateTime __Gewaehrleistungsende;

        public DateTime Gewaehrleistungsende
        {
            get
            {
                return __Gewaehrleistungsende;
            }
            set
            {
                __Gewaehrleistungsende = value;
                @GewaehrleistungsendeFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.@Date);
                @GewaehrleistungsendeIsSet = true;
            }
        }
        public string @GewaehrleistungsendeFormatted { get; private set; }

        public static string @GewaehrleistungsendePath { get { return @"Gewaehrleistungsende"; } }

        private string __Verfahrensbezeichnung;

        public string Verfahrensbezeichnung
        {
            get
            {
                return __Verfahrensbezeichnung;
            }
            set
            {
                __Verfahrensbezeichnung = value;
                @VerfahrensbezeichnungFormatted = GlobalData.ToString(value, 3);
                @VerfahrensbezeichnungIsSet = true;
            }
        }
        public string @VerfahrensbezeichnungFormatted { get; private set; }

        public static string @VerfahrensbezeichnungPath { get { return @"Verfahrensbezeichnung"; } }

        private Int32 __Sanierungsumfang;

        /// <summary>
        /// Setting 0 still marks the value as set: Sanierungsumfang = 0 yields
        /// SanierungsumfangIsSet == true and a formatted string derived from 0.
        /// </summary>
        public Int32 Sanierungsumfang
        {
            get
            {
                return __Sanierungsumfang;
            }
            set
            {
                __Sanierungsumfang = value;
                @SanierungsumfangFormatted = GlobalData.ToString(value, 1, true);
                @SanierungsumfangIsSet = true;
            }
        }
        public string @SanierungsumfangFormatted { get; private set; }

        public static string @SanierungsumfangPath { get { return @"Sanierungsumfang"; } }

        /// <summary>
        /// The backing field and the Formatted property keep their own spelling, which differs from
        /// the public property and its Path. Code that looks these members up by name must use each
        /// spelling exactly as written.
        /// </summary>
        private string __Bauwekrsteil;

        public string Bauwerksteil
        {
            get
            {
                return __Bauwekrsteil;
            }
            set
            {
                // The setter writes BauwekrsteilFormatted and raises BauwerksteilIsSet, pairing
                // members whose names are spelled differently.
                __Bauwekrsteil = value;
                @BauwekrsteilFormatted = GlobalData.ToString(value, 1);
                @BauwerksteilIsSet = true;
            }
        }
        public string @BauwekrsteilFormatted { get; private set; }

        public static string @BauwerksteilPath { get { return @"Bauwerksteil"; } }

        private Int32 __LichteWeite1;

        public Int32 LichteWeite1
        {
            get
            {
                return __LichteWeite1;
            }
            set
            {
                __LichteWeite1 = value;
                @LichteWeite1Formatted = GlobalData.ToString(value, 5, true);
                @LichteWeite1IsSet = true;
            }
        }
        public string @LichteWeite1Formatted { get; private set; }

        public static string @LichteWeite1Path { get { return @"LichteWeite1"; } }

        private Int32 __LichteWeite2;

        public Int32 LichteWeite2
        {
            get
            {
                return __LichteWeite2;
            }
            set
            {
                __LichteWeite2 = value;
                @LichteWeite2Formatted = GlobalData.ToString(value, 5, true);
                @LichteWeite2IsSet = true;
            }
        }
        public string @LichteWeite2Formatted { get; private set; }

        public static string @LichteWeite2Path { get { return @"LichteWeite2"; } }

        private string __Profilkennziffer_Bauteilform;

        public string Profilkennziffer_Bauteilform
        {
            get
            {
                return __Profilkennziffer_Bauteilform;
            }
            set
            {
                __Profilkennziffer_Bauteilform = value;
                @Profilkennziffer_BauteilformFormatted = GlobalData.ToString(value, 2);
                @Profilkennziffer_BauteilformIsSet = true;
            }
        }
        public string @Profilkennziffer_BauteilformFormatted { get; private set; }

        public static string @Profilkennziffer_BauteilformPath { get { return @"Profilkennziffer_Bauteilform"; } }

        private Boolean __Dichtheitspruefung;

        /// <summary>
        /// The bool is formatted with the ToIsybauString extension, not GlobalData.ToString.
        /// Assigning false still sets the flag, so an explicit false is distinguishable from never
        /// assigned.
        /// </summary>
        public Boolean Dichtheitspruefung
        {
            get
            {
                return __Dichtheitspruefung;
            }
            set
            {
                __Dichtheitspruefung = value;
                @DichtheitspruefungFormatted = value.ToIsybauString();
                @DichtheitspruefungIsSet = true;
            }
        }
        public string @DichtheitspruefungFormatted { get; private set; }

        /// <summary>
        /// The returned element name is spelled differently from the property name, so lookups by
        /// this path match the string as written, not the property name.
        /// </summary>
        public static string @DichtheitspruefungPath { get { return @"Dichtheitpruefung"; } }

        private Int32 __Abschreibungszeitraum;

        public Int32 Abschreibungszeitraum
        {
            get
            {
                return __Abschreibungszeitraum;
            }
            set
            {
                __Abschreibungszeitraum = value;
                @AbschreibungszeitraumFormatted = GlobalData.ToString(value, 3, true);
                @AbschreibungszeitraumIsSet = true;
            }
        }
        public string @AbschreibungszeitraumFormatted { get; private set; }

        public static string @AbschreibungszeitraumPath { get { return @"Abschreibungszeitraum"; } }

        private string __Kommentar;

        /// <summary>
        /// Comment text is formatted with the argument 0, which no other property in this file
        /// uses.
        /// </summary>
        public string Kommentar
        {
            get
            {
                return __Kommentar;
            }
            set
            {
                __Kommentar = value;
                @KommentarFormatted = GlobalData.ToString(value, 0);
                @KommentarIsSet = true;
            }
        }
        public string @KommentarFormatted { get; private set; }

        public static string @KommentarPath { get { return @"Kommentar"; } }

        /// <summary>
        /// Full XPath from the document root, with every step under the "ns" prefix, so a namespace
        /// manager that defines "ns" is required to evaluate it.
        /// </summary>
        public static string AbsolutePath { get { return @"/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Sanierung/ns:Massnahme"; } }
        /// <summary>
        /// Unprefixed element name of this class, for use relative to the parent's node.
        /// </summary>
        public static string RelativePath { get { return @"Massnahme"; } }
    }
}

namespace Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens
{
    /// <summary>
    /// Position data for one Massnahme, built with that Massnahme as its parent and following the
    /// same value, Formatted and IsSet pattern.
    /// </summary>
    public class Lagedaten
    {
        public bool StationierungAnfangIsSet { get; set; } = false;
        public bool StationierungEndeIsSet { get; set; } = false;
        public bool DokumentationsrichtungIsSet { get; set; } = false;
        public bool PositionVonIsSet { get; set; } = false;
        public bool PositionBisIsSet { get; set; } = false;
        public bool KommentarIsSet { get; set; } = false;

        /// <summary>
        /// As in Massnahme, Parent is set before InitializeAll runs.
        /// </summary>
        public Lagedaten(Massnahme parent)
        {
            Parent = parent;

            global::Isybau2015.Isybau2015.PropertiesInitializer.@InitializeAll(this, "", "Formatted");
        }

        public Massnahme Parent { get; private set; }


        private Double __StationierungAnfang;

        /// <summary>
        /// Double values use a four-argument overload of GlobalData.ToString; StationierungAnfang
        /// and StationierungEnde pass the same arguments, so both are formatted identically.
        /// </summary>
        public Double StationierungAnfang
        {
            get
            {
                return __StationierungAnfang;
            }
            set
            {
                __StationierungAnfang = value;
                @StationierungAnfangFormatted = GlobalData.ToString(value, 5, 2, true);
                @StationierungAnfangIsSet = true;
            }
        }
        public string @StationierungAnfangFormatted { get; private set; }

        public static string @StationierungAnfangPath { get { return @"StationierungAnfang"; } }

        private Double __StationierungEnde;

        public Double StationierungEnde
        {
            get
            {
                return __StationierungEnde;
            }
            set
            {
                __StationierungEnde = value;
                @StationierungEndeFormatted = GlobalData.ToString(value, 5, 2, true);
                @StationierungEndeIsSet = true;
            }
        }
        public string @StationierungEndeFormatted { get; private set; }

        public static string @StationierungEndePath { get { return @"StationierungEnde"; } }

        private string __Dokumentationsrichtung;

        /// <summary>
        /// Stored as a string and formatted with the argument 1.
        /// </summary>
        public string Dokumentationsrichtung
        {
            get
            {
                return __Dokumentationsrichtung;
            }
            set
            {
                __Dokumentationsrichtung = value;
                @DokumentationsrichtungFormatted = GlobalData.ToString(value, 1);
                @DokumentationsrichtungIsSet = true;
            }
        }
        public string @DokumentationsrichtungFormatted { get; private set; }

        public static string @DokumentationsrichtungPath { get { return @"Dokumentationsrichtung"; } }

        private Int32 __PositionVon;

        /// <summary>
        /// PositionVon and PositionBis are formatted with the same arguments, and nothing here
        /// checks how the two values relate to each other.
        /// </summary>
        public Int32 PositionVon
        {
            get
            {
                return __PositionVon;
            }
            set
            {
                __PositionVon = value;
                @PositionVonFormatted = GlobalData.ToString(value, 2, true);
                @PositionVonIsSet = true;
            }
        }
        public string @PositionVonFormatted { get; private set; }

        public static string @PositionVonPath { get { return @"PositionVon"; } }

        private Int32 __PositionBis;

        public Int32 PositionBis
        {
            get
            {
                return __PositionBis;
            }
            set
            {
                __PositionBis = value;
                @PositionBisFormatted = GlobalData.ToString(value, 2, true);
                @PositionBisIsSet = true;
            }
        }
        public string @PositionBisFormatted { get; private set; }

        public static string @PositionBisPath { get { return @"PositionBis"; } }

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
                @KommentarFormatted = GlobalData.ToString(value, 0);
                @KommentarIsSet = true;
            }
        }
        public string @KommentarFormatted { get; private set; }

        public static string @KommentarPath { get { return @"Kommentar"; } }

        /// <summary>
        /// The Massnahme AbsolutePath with one more "ns:Lagedaten" step, so the two must be changed
        /// together.
        /// </summary>
        public static string AbsolutePath { get { return @"/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Sanierung/ns:Massnahme/ns:Lagedaten"; } }
        public static string RelativePath { get { return @"Lagedaten"; } }
    }

    /// <summary>
    /// Material data for one Massnahme. Its first three flags can be set publicly; the rest change
    /// only through their value setters.
    /// </summary>
    public class Materialkennwerte
    {
        public bool MaterialPrimaerIsSet { get; set; } = false;
        public bool MaterialVerbund1IsSet { get; set; } = false;
        public bool MaterialVerbund2IsSet { get; set; } = false;
        /// <summary>
        /// From here on the flags have private setters, so only assigning the value marks these
        /// properties as set.
        /// </summary>
        public bool MaterialstaerkeIsSet { get; private set; } = false;
        public bool BelastungIsSet { get; private set; } = false;
        public bool ChemBestaendigkeitIsSet { get; private set; } = false;
        public bool RingsteifigkeitIsSet { get; private set; } = false;
        public bool BiegeEModulIsSet { get; private set; } = false;
        public bool BiegefestigkeitIsSet { get; private set; } = false;
        public bool WanddickeIsSet { get; private set; } = false;
        public bool WasserdurchlaessigkeitIsSet { get; private set; } = false;

        public Materialkennwerte(Massnahme parent)
        {
            Parent = parent;

            global::Isybau2015.Isybau2015.PropertiesInitializer.@InitializeAll(this, "", "Formatted");
        }

        public Massnahme Parent { get; private set; }


        private string __MaterialPrimaer;

        /// <summary>
        /// MaterialPrimaer, MaterialVerbund1 and MaterialVerbund2 share one formatting call,
        /// differing only in the value passed.
        /// </summary>
        public string MaterialPrimaer
        {
            get
            {
                return __MaterialPrimaer;
            }
            set
            {
                __MaterialPrimaer = value;
                @MaterialPrimaerFormatted = GlobalData.ToString(value, 4);
                @MaterialPrimaerIsSet = true;
            }
        }
        public string @MaterialPrimaerFormatted { get; private set; }

        public static string @MaterialPrimaerPath { get { return @"MaterialPrimaer"; } }

        private string __MaterialVerbund1;

        public string MaterialVerbund1
        {
            get
            {
                return __MaterialVerbund1;
            }
            set
            {
                __MaterialVerbund1 = value;
                @MaterialVerbund1Formatted = GlobalData.ToString(value, 4);
                @MaterialVerbund1IsSet = true;
            }
        }
        public string @MaterialVerbund1Formatted { get; private set; }

        public static string @MaterialVerbund1Path { get { return @"MaterialVerbund1"; } }

        private string __MaterialVerbund2;

        public string MaterialVerbund2
        {
            get
            {
                return __MaterialVerbund2;
            }
            set
            {
                __MaterialVerbund2 = value;
                @MaterialVerbund2Formatted = GlobalData.ToString(value, 4);
                @MaterialVerbund2IsSet = true;
            }
        }
        public string @MaterialVerbund2Formatted { get; private set; }

        public static string @MaterialVerbund2Path { get { return @"MaterialVerbund2"; } }

        private Int32 __Materialstaerke;

        public Int32 Materialstaerke
        {
            get
            {
                return __Materialstaerke;
            }
            set
            {
                __Materialstaerke = value;
                @MaterialstaerkeFormatted = GlobalData.ToString(value, 4, true);
                @MaterialstaerkeIsSet = true;
            }
        }
        public string @MaterialstaerkeFormatted { get; private set; }

        public static string @MaterialstaerkePath { get { return @"Materialstaerke"; } }

        private string __Belastung;

        /// <summary>
        /// Belastung and ChemBestaendigkeit are strings, formatted with the arguments 6 and 60.
        /// </summary>
        public string Belastung
        {
            get
            {
                return __Belastung;
            }
            set
            {
                __Belastung = value;
                @BelastungFormatted = GlobalData.ToString(value, 6);
                @BelastungIsSet = true;
            }
        }
        public string @BelastungFormatted { get; private set; }

        public static string @BelastungPath { get { return @"Belastung"; } }

        private string __ChemBestaendigkeit;

        public string ChemBestaendigkeit
        {
            get
            {
                return __ChemBestaendigkeit;
            }
            set
            {
                __ChemBestaendigkeit = value;
                @ChemBestaendigkeitFormatted = GlobalData.ToString(value, 60);
                @ChemBestaendigkeitIsSet = true;
            }
        }
        public string @ChemBestaendigkeitFormatted { get; private set; }

        public static string @ChemBestaendigkeitPath { get { return @"ChemBestaendigkeit"; } }

        private Double __Ringsteifigkeit;

        /// <summary>
        /// Each Double here uses its own pair of middle arguments (5,3 / 7,1 / 6,1 / 5,2), so
        /// copying a setter to add a new value means choosing that pair deliberately.
        /// </summary>
        public Double Ringsteifigkeit
        {
            get
            {
                return __Ringsteifigkeit;
            }
            set
            {
                __Ringsteifigkeit = value;
                @RingsteifigkeitFormatted = GlobalData.ToString(value, 5, 3, true);
                @RingsteifigkeitIsSet = true;
            }
        }
        public string @RingsteifigkeitFormatted { get; private set; }

        public static string @RingsteifigkeitPath { get { return @"Ringsteifigkeit"; } }

        private Double __BiegeEModul;

        public Double BiegeEModul
        {
            get
            {
                return __BiegeEModul;
            }
            set
            {
                __BiegeEModul = value;
                @BiegeEModulFormatted = GlobalData.ToString(value, 7, 1, true);
                @BiegeEModulIsSet = true;
            }
        }
        public string @BiegeEModulFormatted { get; private set; }

        public static string @BiegeEModulPath { get { return @"BiegeEModul"; } }

        private Double __Biegefestigkeit;

        public Double Biegefestigkeit
        {
            get
            {
                return __Biegefestigkeit;
            }
            set
            {
                __Biegefestigkeit = value;
                @BiegefestigkeitFormatted = GlobalData.ToString(value, 6, 1, true);
                @BiegefestigkeitIsSet = true;
            }
        }
        public string @BiegefestigkeitFormatted { get; private set; }

        public static string @BiegefestigkeitPath { get { return @"Biegefestigkeit"; } }

        private Double __Wanddicke;

        public Double Wanddicke
        {
            get
            {
                return __Wanddicke;
            }
            set
            {
                __Wanddicke = value;
                @WanddickeFormatted = GlobalData.ToString(value, 5, 2, true);
                @WanddickeIsSet = true;
            }
        }
        public string @WanddickeFormatted { get; private set; }

        public static string @WanddickePath { get { return @"Wanddicke"; } }

        private Int32 __Wasserdurchlaessigkeit;

        /// <summary>
        /// Int32 value formatted with the same arguments as Sanierungsumfang in Massnahme.
        /// </summary>
        public Int32 Wasserdurchlaessigkeit
        {
            get
            {
                return __Wasserdurchlaessigkeit;
            }
            set
            {
                __Wasserdurchlaessigkeit = value;
                @WasserdurchlaessigkeitFormatted = GlobalData.ToString(value, 1, true);
                @WasserdurchlaessigkeitIsSet = true;
            }
        }
        public string @WasserdurchlaessigkeitFormatted { get; private set; }

        public static string @WasserdurchlaessigkeitPath { get { return @"Wasserdurchlaessigkeit"; } }

        /// <summary>
        /// Two extra element names with no backing property or flag in this class.
        /// </summary>
        public static string @KnotenTypPath { get { return @"KnotenTyp"; } }
        public static string @StrangPath { get { return @"Strang"; } }

        /// <summary>
        /// Same prefix as Lagedaten.AbsolutePath, with the last step "ns:Materialkennwerte" instead
        /// of "ns:Lagedaten".
        /// </summary>
        public static string AbsolutePath { get { return @"/ns:Identifikation/ns:Datenkollektive/ns:Stammdatenkollektiv/ns:AbwassertechnischeAnlage/ns:Sanierung/ns:Massnahme/ns:Materialkennwerte"; } }
        public static string RelativePath { get { return @"Materialkennwerte"; } }
    }
}
