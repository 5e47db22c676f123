/*
 * Builds, once per process, a fixed registry of ColumnID objects, each pairing a column name
 * string with a second value that is usually a Path member from the Isybau2015 type tree. It
 * exposes them three ways: as named static properties, by integer key through IdToColumn, and by
 * name through GetColumnId and GetColumnDescription. The static constructor creates the entries in
 * a fixed sequence. It stores each object in its property and in IdToColumn under a counter that
 * starts at 0 and rises by one per entry, so the keys run from 0 to 212 with no gaps. It then
 * copies every entry into the private NameToColumn map, which the two lookup methods read.
 */
using MyLog;

using System.Collections.Generic;

namespace Inventory;

/// <summary>
/// Every member is static and is filled by the static constructor, so instances carry no data of
/// their own. Callers never call a setup method. The runtime runs the static constructor before the
/// first static member is touched, so the properties, IdToColumn and the name map are already
/// complete when any caller reads them.
/// </summary>
public class IsybauColumns
{
    #region Properties

    /// <summary>
    /// Maps a column index to its ColumnID. Keys follow the order of the Add calls in the static
    /// constructor, not the order of the property declarations below. For example,
    /// SchachtUnterteilUnterteilform is declared before the UntereSchachtzone group but gets key
    /// 36, after that group's keys 28 to 35. The setter is private, yet the getter hands out the
    /// live Dictionary. A caller that adds or removes entries therefore changes what every other
    /// caller sees, and NameToColumn is not rebuilt to match.
    /// </summary>
    public static Dictionary<int, ColumnID> IdToColumn { get; private set; }
    /// <summary>
    /// Private name index, filled once at the end of the static constructor from IdToColumn's
    /// values and read only by GetColumnId. Its keys are whatever each ColumnID reports as Name.
    /// Dictionary.Add throws on a repeated key, so two entries with the same Name would stop type
    /// initialization. The dictionary is built without a custom comparer, so string keys use
    /// ordinal, case-sensitive equality: a name that differs only in letter case is a different
    /// key.
    /// </summary>
    static Dictionary<string, ColumnID> NameToColumn { get; set; }

    /// <summary>
    /// Keys 0 to 6 of IdToColumn, the first entries the constructor registers. Each ColumnID
    /// property here has a public setter. Assigning a new object to one replaces only the property,
    /// while IdToColumn and NameToColumn keep holding the object the static constructor created, so
    /// the property and the maps then disagree.
    /// </summary>
    public static ColumnID AdminLiegenSchaftsnummer { get; set; }
    public static ColumnID AdminLiegenObjektnummer { get; set; }
    public static ColumnID AdminLiegenBezeichnung { get; set; }
    public static ColumnID AdminLiegenStrasse { get; set; }
    public static ColumnID AdminLiegenPLZ { get; set; }
    public static ColumnID AdminLiegenOrt { get; set; }
    public static ColumnID AdminLiegenNutzung { get; set; }

    /// <summary>
    /// Keys 7 to 11, registered directly after the AdminLiegen group. All five take their path from
    /// the Kantes.Profil branch of the Stammdatenkollektivs tree, and their names end in the same
    /// words as the matching Path members, for example KanteProfilID with ProfilIDPath.
    /// </summary>
    public static ColumnID KanteProfilSonder { get; set; }
    public static ColumnID KanteProfilArt { get; set; }
    public static ColumnID KanteProfilID { get; set; }
    public static ColumnID KanteProfilBreite { get; set; }
    public static ColumnID KanteProfilHoehe { get; set; }

    /// <summary>
    /// Keys 12 to 20, all from the Knotens.Schachts.Abdeckung branch. The property name endings do
    /// not always match the path member. SchachtAbdeckungAnzahl is paired with
    /// AnzahlAuflageringePath, SchachtAbdeckungHoehe with HoeheAuflageringePath and
    /// SchachtAbdeckungSchmutz with SchmutzfaengerPath. To see which path a property carries, look
    /// at its Add call in the constructor rather than inferring it from the name.
    /// </summary>
    public static ColumnID SchachtAbdeckungDeckelform { get; set; }
    public static ColumnID SchachtAbdeckungDeckeltyp { get; set; }
    public static ColumnID SchachtAbdeckungLaenge { get; set; }
    public static ColumnID SchachtAbdeckungBreite { get; set; }
    public static ColumnID SchachtAbdeckungKlasse { get; set; }
    public static ColumnID SchachtAbdeckungMaterial { get; set; }
    public static ColumnID SchachtAbdeckungAnzahl { get; set; }
    public static ColumnID SchachtAbdeckungHoehe { get; set; }
    public static ColumnID SchachtAbdeckungSchmutz { get; set; }

    /// <summary>
    /// Keys 21 to 27, from the Knotens.Schachts.Aufbau branch. SchachtAufbauAbdeck is paired with
    /// AbdeckplattePath, and the length, width, height and material entries with the members ending
    /// in Aufbau.
    /// </summary>
    public static ColumnID SchachtAufbauForm { get; set; }
    public static ColumnID SchachtAufbauAbdeck { get; set; }
    public static ColumnID SchachtAufbauKonus { get; set; }
    public static ColumnID SchachtAufbauLaenge { get; set; }
    public static ColumnID SchachtAufbauBreite { get; set; }
    public static ColumnID SchachtAufbauHoehe { get; set; }
    public static ColumnID SchachtAufbauMaterial { get; set; }

    /// <summary>
    /// Declared before the UntereSchachtzone group but registered after it, so these get keys 36 to
    /// 42 while the group below gets 28 to 35. Reordering these declarations has no effect on any
    /// key. Moving or inserting an Add call in the constructor shifts every later key by one.
    /// </summary>
    public static ColumnID SchachtUnterteilUnterteilform { get; set; }
    public static ColumnID SchachtUnterteilLaengeUnterteil { get; set; }
    public static ColumnID SchachtUnterteilBreiteUnterteil { get; set; }
    public static ColumnID SchachtUnterteilHoeheUnterteil { get; set; }
    public static ColumnID SchachtUnterteilMaterialUnterteil { get; set; }
    public static ColumnID SchachtUnterteilGerinneform { get; set; }
    public static ColumnID SchachtUnterteilMaterialGerinne { get; set; }

    /// <summary>
    /// Keys 28 to 35, registered right after SchachtAufbau. The first property name repeats the
    /// group word, as in SchachtUntereSchachtzoneUntereSchachtzoneForm, and the constructor passes
    /// that same full text as its name string. SchachtUntereSchachtzoneUebergangplatte is paired
    /// with UebergangsplattePath.
    /// </summary>
    public static ColumnID SchachtUntereSchachtzoneUntereSchachtzoneForm { get; set; }
    public static ColumnID SchachtUntereSchachtzoneUebergangplatte { get; set; }
    public static ColumnID SchachtUntereSchachtzoneKonus { get; set; }
    public static ColumnID SchachtUntereSchachtzoneLaengeUnten { get; set; }
    public static ColumnID SchachtUntereSchachtzoneBreiteUnten { get; set; }
    public static ColumnID SchachtUntereSchachtzoneHoeheUnten { get; set; }
    public static ColumnID SchachtUntereSchachtzoneMaterialUnten { get; set; }
    public static ColumnID SchachtUntereSchachtzonePodest { get; set; }

    /// <summary>
    /// Keys 43 to 51. These read from the singular Knotens.Schacht branch, not the Knotens.Schachts
    /// branch used by the groups above. KnotenSchachtEinstieg is paired with EinstieghilfePath,
    /// KnotenSchachtMaterial with MaterialSteighilfenPath and KnotenSchachtUebergabe with
    /// UebergabeschachtPath.
    /// </summary>
    public static ColumnID KnotenSchachtFunktion { get; set; }
    public static ColumnID KnotenSchachtTiefe { get; set; }
    public static ColumnID KnotenSchachtEinstieg { get; set; }
    public static ColumnID KnotenSchachtArtEinstieghilfe { get; set; }
    public static ColumnID KnotenSchachtMaterial { get; set; }
    public static ColumnID KnotenSchachtInnenschutz { get; set; }
    public static ColumnID KnotenSchachtAnzahlAnschluesse { get; set; }
    public static ColumnID KnotenSchachtUebergabe { get; set; }
    public static ColumnID KnotenSchachtAnzahlDeckel { get; set; }

    /// <summary>
    /// Keys 52 to 61 for the ten Objektarts.Kante columns. KnotenZulauf and KnotenAblauf each have
    /// a separate Typ column beside them, registered immediately after, so each pair occupies two
    /// adjacent keys, for example 53 and 54.
    /// </summary>
    public static ColumnID ObjektKanteTyp { get; set; }
    public static ColumnID ObjektKanteKnotenZulauf { get; set; }
    public static ColumnID ObjektKanteKnotenZulaufTyp { get; set; }
    public static ColumnID ObjektKanteKnotenAblauf { get; set; }
    public static ColumnID ObjektKanteKnotenAblaufTyp { get; set; }
    public static ColumnID ObjektKanteSohlhoeheZulauf { get; set; }
    public static ColumnID ObjektKanteSohlhoeheAblauf { get; set; }
    public static ColumnID ObjektKanteStrang { get; set; }
    public static ColumnID ObjektKanteLaenge { get; set; }
    public static ColumnID ObjektKanteMaterial { get; set; }
    /// <summary>
    /// ObjektKnotenTyp and ObjektKnotenStrang take keys 62 and 63 from the Objektarts.Knoten
    /// branch. This closes the object-type part of the master-data columns.
    /// </summary>
    public static ColumnID ObjektKnotenTyp { get; set; }
    public static ColumnID ObjektKnotenStrang { get; set; }
    /// <summary>
    /// Keys 64 to 70 from the AbwassertechnischeAnlagens.Lage branch of the Stammdatenkollektivs
    /// tree. The InspizLage columns further down name the same kinds of fields but take them from
    /// the Zustandsdatenkollektivs tree, so both sets exist as separate columns. AbwasserLageUeber
    /// is paired with UeberschwemmungsgebietPath.
    /// </summary>
    public static ColumnID AbwasserLageStrassenschluessel { get; set; }
    public static ColumnID AbwasserLageStrassename { get; set; }
    public static ColumnID AbwasserLageOrtsteilschluessel { get; set; }
    public static ColumnID AbwasserLageOrtsteilname { get; set; }
    public static ColumnID AbwasserLageOberflaeche { get; set; }
    public static ColumnID AbwasserLageKommentar { get; set; }
    public static ColumnID AbwasserLageUeber { get; set; }
    /// <summary>
    /// Keys 71 to 81 from the Geometrie branch. Three of them, AbwaGeometriePunkt,
    /// AbwaGeometrieKante and AbwaGeometriePolygon at keys 78 to 80, are built with a plain string
    /// as the second argument instead of a Path member.
    /// </summary>
    public static ColumnID AbwaGeometrieVorlaeufigeBezeichnung { get; set; }
    public static ColumnID AbwaGeometrieGeoObjektart { get; set; }
    public static ColumnID AbwaGeometrieGeoObjekttyp { get; set; }
    public static ColumnID AbwaGeometrieLagegenauigkeitsklasse { get; set; }
    public static ColumnID AbwaGeometrieHoehengenauigkeitsklasse { get; set; }
    public static ColumnID AbwaGeometrieDatenherkunft { get; set; }
    public static ColumnID AbwaGeometrieKommentar { get; set; }
    /// <summary>
    /// Key 78. Its constructor call passes the literal GeometriePunkt as the second argument, as
    /// its two neighbours do with GeometrieKante and GeometriePolygon, so nothing in the Isybau2015
    /// tree supplies this column's second value.
    /// </summary>
    public static ColumnID AbwaGeometriePunkt { get; set; }
    public static ColumnID AbwaGeometrieKante { get; set; }
    public static ColumnID AbwaGeometriePolygon { get; set; }
    public static ColumnID AbwaGeometrieCRSLage { get; set; }
    /// <summary>
    /// Keys 82 to 90, read from AbwassertechnischeAnlagen, singular, rather than the
    /// AbwassertechnischeAnlagens branch of the groups above. StamAbwasserLISA is paired with
    /// LISA_GUIDPath, StamAbwasserReihen with ReihenfolgeIDPath and StamAbwasserEntwaesse with
    /// EntwaesserungsartPath.
    /// </summary>
    public static ColumnID StamAbwasserObjektbezeichnung { get; set; }
    public static ColumnID StamAbwasserObjektart { get; set; }
    public static ColumnID StamAbwasserAlteObjekt { get; set; }
    public static ColumnID StamAbwasserLISA { get; set; }
    public static ColumnID StamAbwasserReihen { get; set; }
    public static ColumnID StamAbwasserStatus { get; set; }
    public static ColumnID StamAbwasserBaujahr { get; set; }
    public static ColumnID StamAbwasserEntwaesse { get; set; }
    public static ColumnID StamAbwasserKommentar { get; set; }
    /// <summary>
    /// Keys 91 and 92, the two columns read directly from Stammdatenkollektiv. They are registered
    /// after the StamAbwasser group and before the Datenkollektive columns.
    /// </summary>
    public static ColumnID DatenStamKennung { get; set; }
    public static ColumnID DatenStamBeschreibung { get; set; }

    /// <summary>
    /// Keys 93 to 95 from Datenkollektive. IsybauIdentifikation follows at key 96 and takes
    /// Isybau2015.Identifikation.VersionPath. That entry closes the master-data part of the
    /// constructor, and the counter stands at 97 afterwards.
    /// </summary>
    public static ColumnID IdentDatenStatus { get; set; }
    public static ColumnID IdentDatenErstellungs { get; set; }
    public static ColumnID IdentDatenKommentar { get; set; }
    public static ColumnID IsybauIdentifikation { get; set; }
    /// <summary>
    /// Declared here beside the identification columns but registered last, at key 212, with the
    /// plain string Owners as both arguments. Its key therefore sits after every inspection column
    /// rather than next to key 96.
    /// </summary>
    public static ColumnID Owners { get; set; }

    //Hier fängt der Zustandsdatenkolektiv an
    public static ColumnID ZusInspObjektbezeichnung { get; set; }
    /// <summary>
    /// ZusInspObjektbezeichnung above takes key 97 and this one key 98. Both read from
    /// InspizierteAbwassertechnischeAnlagen, while the Inspiz groups below read from
    /// InspizierteAbwassertechnischeAnlagens, with the trailing s.
    /// </summary>
    public static ColumnID ZusInspAnlagentyp { get; set; }
    /// <summary>
    /// Keys 99 to 102. These are the same four field names as the AbwasserLage group at keys 64 to
    /// 67, but taken from the inspection tree, so the two sets have distinct names and distinct
    /// keys.
    /// </summary>
    public static ColumnID InspizLageStrassenschluessel { get; set; }
    public static ColumnID InspizLageStrassenname { get; set; }
    public static ColumnID InspizLageOrtsteilschluessel { get; set; }
    public static ColumnID InspizLageOrtsteilname { get; set; }
    /// <summary>
    /// Keys 103 to 114, twelve columns from the OptischeInspektion branch, registered in the same
    /// order as declared here. InspizOptVideospeichermedium is paired with VideoSpeichermediumPath.
    /// </summary>
    public static ColumnID InspizOptAuftragskennung { get; set; }
    public static ColumnID InspizOptInspektionsdatum { get; set; }
    public static ColumnID InspizOptInspektionsverfahren { get; set; }
    public static ColumnID InspizOptNameUntersucher { get; set; }
    public static ColumnID InspizOptUhrzeit { get; set; }
    public static ColumnID InspizOptWetter { get; set; }
    public static ColumnID InspizOptTemperatur { get; set; }
    public static ColumnID InspizOptReinigung { get; set; }
    public static ColumnID InspizOptWasserhaltung { get; set; }
    public static ColumnID InspizOptVideospeichermedium { get; set; }
    public static ColumnID InspizOptVideoablagereferenz { get; set; }
    public static ColumnID InspizOptBemerkung { get; set; }

    //Rohr Tabelle Objektoptikrohrinpektionrohr1 Bis R..
    public static ColumnID OptiRohrRohrleitungstyp { get; set; }
    /// <summary>
    /// OptiRohrRohrleitungstyp above has key 115 and this one key 116, and the six OptiRohr columns
    /// run to 120. The name string the constructor passes for this property is spelled
    /// OptiRohrIsnpektionsrichtung, which is not the same text as the property name. GetColumnId
    /// matches on each ColumnID's Name, so check that text before looking this column up by name.
    /// </summary>
    public static ColumnID OptiRohrInspektionsrichtung { get; set; }
    public static ColumnID OptiRohrBezugspunktLage { get; set; }
    public static ColumnID OptiRohrInspektionsLaenge { get; set; }
    public static ColumnID OptiRohrInspektionsart { get; set; }
    public static ColumnID OptiRohrArtVideoreferenz { get; set; }

    /// <summary>
    /// Keys 121 to 133 from the Rohrleitungs.RGrunddaten branch. Note that it is Rohrleitungs,
    /// while the OptiRohr lines use Rohrleitung. RohrRGrundKanalArt below takes key 134 and is
    /// paired with KanalartPath.
    /// </summary>
    public static ColumnID RohrRGrundKnotenZulauf { get; set; }
    public static ColumnID RohrRGrundKnotenZulaufTyp { get; set; }
    public static ColumnID RohrRGrundKnotenAblauf { get; set; }
    public static ColumnID RohrRGrundKnotenAblaufTyp { get; set; }
    public static ColumnID RohrRGrundHerkunftProfilmasse { get; set; }
    public static ColumnID RohrRGrundProfilhoehe { get; set; }
    public static ColumnID RohrRGrundProfilbreite { get; set; }
    public static ColumnID RohrRGrundProfilart { get; set; }
    public static ColumnID RohrRGrundHerkunftMaterial { get; set; }
    public static ColumnID RohrRGrundMaterial { get; set; }
    public static ColumnID RohrRGrundInnenschutz { get; set; }
    public static ColumnID RohrRGrundRegeleinzelrohrlaenge { get; set; }
    public static ColumnID RohrRGrundArtAuskleidung { get; set; }

    // R.. Aktivität unter R.1 Grunddaten Rohr , SUS WinCan ist hier KanalArt statt ArtKanal
    public static ColumnID RohrRGrundKanalArt { get; set; }
    /// <summary>
    /// Keys 135 to 159, the twenty-five pipe columns under Rohrleitungs.Inspektionsdaten.RZustand.
    /// Several point at path members whose names start with Auswahlelement and carry a suffix after
    /// Path; these are listed at the paired properties below.
    /// </summary>
    public static ColumnID InspRZusStation { get; set; }
    /// <summary>
    /// Key 136. It is paired with AuswahlelementTimecodePathTimeCode rather than a member that
    /// simply ends in Path.
    /// </summary>
    public static ColumnID InspRZusTimecode { get; set; }
    public static ColumnID InspRZusInspektionsKode { get; set; }
    public static ColumnID InspRZusCharakterisierung1 { get; set; }
    public static ColumnID InspRZusCharakterisierung2 { get; set; }
    public static ColumnID InspRZusVerbindung { get; set; }
    /// <summary>
    /// Keys 141 to 144 for Q1Numerisch, Q1Text, Q2Numerisch and Q2Text. Each takes its own
    /// AuswahlelementQuantifizierung member, with suffix 1Numerisch, 1Text, 2Numerisch or 2Text, so
    /// the numeric and text forms are four separate columns.
    /// </summary>
    public static ColumnID InspRZusQ1Numerisch { get; set; }
    public static ColumnID InspRZusQ1Text { get; set; }
    public static ColumnID InspRZusQ2Numerisch { get; set; }
    public static ColumnID InspRZusQ2Text { get; set; }
    public static ColumnID InspRZusStreckenschaden { get; set; }
    public static ColumnID InspRZusStreckenSchadenLfdNr { get; set; }
    public static ColumnID InspRZusPositionVon { get; set; }
    public static ColumnID InspRZusPositionBis { get; set; }
    public static ColumnID InspRZusGrundAbbruch { get; set; }
    public static ColumnID InspRZusBezeichnungSanierung { get; set; }
    /// <summary>
    /// Keys 151 and 152 for BAK and BAL. They take AuswahlelementSanierungPathBAK and
    /// AuswahlelementSanierungPathBAL, the same suffix pattern as the quantification columns.
    /// </summary>
    public static ColumnID InspRZusBAKSanierung { get; set; }
    public static ColumnID InspRZusBALSanierung { get; set; }
    public static ColumnID InspRZusQZustandSanierung { get; set; }
    public static ColumnID InspRZusRVerfahrenSanierung { get; set; }
    public static ColumnID InspRZusFotodatei { get; set; }
    /// <summary>
    /// Key 156. The constructor passes the name string InspRZusfotoSpeichermedium, with a
    /// lower-case f, which differs from this property's name. NameToColumn compares keys
    /// case-sensitively, so the two spellings are different keys.
    /// </summary>
    public static ColumnID InspRZusFotoSpeichermedium { get; set; }
    public static ColumnID InspRZusFotonummer { get; set; }
    public static ColumnID InspRZusKommentar { get; set; }
    public static ColumnID InspRZusGruppe { get; set; }

    /// <summary>
    /// Keys 160 to 167. Unlike the RZustand columns above, these and the RohrBew group reach their
    /// paths through Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr, a different type chain from
    /// the long Identifikations chain used elsewhere. The two Max columns read from
    /// Klassifizierung, while the other six read from Klas.
    /// </summary>
    public static ColumnID RZusKlasDichSZDeAuto { get; set; }
    public static ColumnID RZusKlasDichSKDeAuto { get; set; }
    public static ColumnID RZusKlasStandSZSeAuto { get; set; }
    public static ColumnID RZusKlasStandSKSeAuto { get; set; }
    public static ColumnID RZusKlasBetrSZBeAuto { get; set; }
    public static ColumnID RZusKlasBetrSKBeAuto { get; set; }
    public static ColumnID RZusKlasMaxSZeAuto { get; set; }
    public static ColumnID RZusKlasMaxSKeAuto { get; set; }
    /// <summary>
    /// Keys 168 to 176, from the same short chain under Rohr.Bewertung. The node counterpart,
    /// KnotBew, reaches the same member names through the long chain instead.
    /// </summary>
    public static ColumnID RohrBewBewertungsverfahren { get; set; }
    public static ColumnID RohrBewBewertungsdatum { get; set; }
    public static ColumnID RohrBewMassgebenderSchaden { get; set; }
    public static ColumnID RohrBewMassgebendeQuantifizierung { get; set; }
    public static ColumnID RohrBewZahlVorlaeufig { get; set; }
    public static ColumnID RohrBewZusatzpunkte { get; set; }
    public static ColumnID RohrBewZahlEndgueltig { get; set; }
    public static ColumnID RohrBewKlasseAutomatisch { get; set; }
    public static ColumnID RohrBewKlasseManuell { get; set; }

    //Zustandsdaten für Knoten
    public static ColumnID OptiKnotBezugspunktVertikal { get; set; }
    /// <summary>
    /// OptiKnotBezugspunktVertikal above is key 177, this one 178 and OptiKnotArtVideoreferenz 179.
    /// They read from OptischeInspektions.Knoten, alongside the OptiRohr group's Rohrleitung
    /// branch.
    /// </summary>
    public static ColumnID OptiKnotBezugspunktHorizontal { get; set; }
    public static ColumnID OptiKnotArtVideoreferenz { get; set; }
    /// <summary>
    /// Keys 180 and 181 from Knotens.KGrunddaten. This is the node side of Innenschutz and
    /// ArtAuskleidung, which the pipe side holds at keys 131 and 133.
    /// </summary>
    public static ColumnID KnotGrundInnenschutz { get; set; }
    public static ColumnID KnotGrundArtAuskleidung { get; set; }
    /// <summary>
    /// Keys 182 to 194 under Knotens.Inspektionsdaten.KZustand. The node set has thirteen columns
    /// against twenty-five for pipes. It adds InspKZusVertikaleLage and InspKZusSchachtbereich and
    /// has no station, timecode, quantification or photo-number columns.
    /// </summary>
    public static ColumnID InspKZusVertikaleLage { get; set; }
    public static ColumnID InspKZusInspektionsKode { get; set; }
    public static ColumnID InspKZusCharakterisierung1 { get; set; }
    public static ColumnID InspKZusCharakterisierung2 { get; set; }
    public static ColumnID InspKZusVerbindung { get; set; }
    public static ColumnID InspKZusStreckenschaden { get; set; }
    public static ColumnID InspKZusStreckenschadenLfdNr { get; set; }
    public static ColumnID InspKZusSchachtbereich { get; set; }
    public static ColumnID InspKZusPositionVon { get; set; }
    public static ColumnID InspKZusPositionBis { get; set; }
    public static ColumnID InspKZusKVerfahrenSanierung { get; set; }
    public static ColumnID InspKZusFotodatei { get; set; }
    public static ColumnID InspKZusKommentar { get; set; }
    /// <summary>
    /// Keys 195 to 202. Unlike the pipe classification columns, these use the long Identifikations
    /// chain through KZustands.Klassifizierungs for the first six and KZustands.Klassifizierung for
    /// the two Max columns.
    /// </summary>
    public static ColumnID KZusKlasDichSZDeAuto { get; set; }
    public static ColumnID KZusKlasDichSKDeAuto { get; set; }
    public static ColumnID KZusKlasStandSZSeAuto { get; set; }
    public static ColumnID KZusKlasStandSKSeAuto { get; set; }
    public static ColumnID KZusKlasBetrSZBeAuto { get; set; }
    public static ColumnID KZusKlasBetrSKBeAuto { get; set; }
    public static ColumnID KZusKlasMaxSZeAuto { get; set; }
    public static ColumnID KZusKlasMaxSKeAuto { get; set; }
    /// <summary>
    /// Keys 203 to 211, the last inspection group registered. Only Owners at 212 follows it in the
    /// constructor.
    /// </summary>
    public static ColumnID KnotBewBewertungsverfahren { get; set; }
    public static ColumnID KnotBewBewertungsdatum { get; set; }
    public static ColumnID KnotBewMassgebenderSchaden { get; set; }
    public static ColumnID KnotBewMassgebendeQuantifizierung { get; set; }
    public static ColumnID KnotBewZahlVorlaeufig { get; set; }
    public static ColumnID KnotBewZusatzpunkte { get; set; }
    public static ColumnID KnotBewZahlEndgueltig { get; set; }
    public static ColumnID KnotBewKlasseAutomatisch { get; set; }
    public static ColumnID KnotBewKlasseManuell { get; set; }

    #endregion
    #region Constructors

    /// <summary>
    /// The runtime runs this once, before the first use of any static member, and lets only one
    /// thread execute it. It fills IdToColumn in a fixed sequence and then derives NameToColumn, so
    /// both maps and the properties are complete before any caller reads them. If any step throws,
    /// for example on a repeated key in either Add, the runtime wraps the error in
    /// TypeInitializationException, and every later access to this class fails the same way for the
    /// life of the process.
    /// </summary>
    static IsybauColumns()
    {
        //IdentData
        int SpaltenZahl = 0;
        // Created here, so IdToColumn is never null once the class is reachable. Its private
        // setter means only this constructor can replace it.
        IdToColumn = new Dictionary<int, ColumnID>();
        // Each line creates a ColumnID, stores it in the matching property through the assignment
        // expression, and adds that same object to IdToColumn under the current counter value. The
        // property and the dictionary entry therefore share one object. AdminLiegenSchaftsnummer
        // lands at key 0.
        IdToColumn.Add(SpaltenZahl, AdminLiegenSchaftsnummer = new ColumnID("AdminLiegenSchaftsnummer", Isybau2015.Identifikations.Admindatens.Liegenschaft.LiegenschaftsnummerPath));
        // The increment after every Add keeps the keys consecutive. Without it, the next Add would
        // reuse the same key and throw ArgumentException, stopping type initialization. Inserting
        // a new entry in the middle shifts every later key by one; for example, Owners would move
        // from 212 to 213.
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AdminLiegenObjektnummer = new ColumnID("AdminLiegenObjektnummer", Isybau2015.Identifikations.Admindatens.Liegenschaft.ObjektnummerPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AdminLiegenBezeichnung = new ColumnID("AdminLiegenBezeichnung", Isybau2015.Identifikations.Admindatens.Liegenschaft.LiegenschaftsbezeichnungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AdminLiegenStrasse = new ColumnID("AdminLiegenStrasse", Isybau2015.Identifikations.Admindatens.Liegenschaft.LiegenschaftsstrassePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AdminLiegenPLZ = new ColumnID("AdminLiegenPLZ", Isybau2015.Identifikations.Admindatens.Liegenschaft.LiegenschaftsPLZPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AdminLiegenOrt = new ColumnID("AdminLiegenOrt", Isybau2015.Identifikations.Admindatens.Liegenschaft.LiegenschaftsortPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AdminLiegenNutzung = new ColumnID("AdminLiegenNutzung", Isybau2015.Identifikations.Admindatens.Liegenschaft.LiegenschaftsnutzungPath));
        SpaltenZahl++;

        //Datenkollektivs
        IdToColumn.Add(SpaltenZahl, KanteProfilSonder = new ColumnID("KanteProfilSonder", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Profil.SonderprofilVorhandenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KanteProfilArt = new ColumnID("KanteProfilArt", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Profil.ProfilartPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KanteProfilID = new ColumnID("KanteProfilID", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Profil.ProfilIDPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KanteProfilBreite = new ColumnID("KanteProfilBreite", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Profil.ProfilbreitePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KanteProfilHoehe = new ColumnID("KanteProfilHoehe", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Profil.ProfilhoehePath));
        SpaltenZahl++;

        // Counter 12 after the five KanteProfil entries. SchachtAbdeckungDeckelform gets key 12
        // and SchachtAbdeckungSchmutz key 20.
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungDeckelform = new ColumnID("SchachtAbdeckungDeckelform", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.DeckelformPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungDeckeltyp = new ColumnID("SchachtAbdeckungDeckeltyp", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.DeckeltypPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungLaenge = new ColumnID("SchachtAbdeckungLaenge", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.LaengeDeckelPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungBreite = new ColumnID("SchachtAbdeckungBreite", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.BreiteDeckelPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungKlasse = new ColumnID("SchachtAbdeckungKlasse", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.AbdeckungsklassePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungMaterial = new ColumnID("SchachtAbdeckungMaterial", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.MaterialAbdeckungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungAnzahl = new ColumnID("SchachtAbdeckungAnzahl", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.AnzahlAuflageringePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungHoehe = new ColumnID("SchachtAbdeckungHoehe", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.HoeheAuflageringePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAbdeckungSchmutz = new ColumnID("SchachtAbdeckungSchmutz", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Abdeckung.SchmutzfaengerPath));
        SpaltenZahl++;

        // Counter 21. The seven Aufbau entries take keys 21 to 27.
        IdToColumn.Add(SpaltenZahl, SchachtAufbauForm = new ColumnID("SchachtAufbauForm", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau.AufbauformPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAufbauAbdeck = new ColumnID("SchachtAufbauAbdeck", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau.AbdeckplattePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAufbauKonus = new ColumnID("SchachtAufbauKonus", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau.KonusPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAufbauLaenge = new ColumnID("SchachtAufbauLaenge", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau.LaengeAufbauPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAufbauBreite = new ColumnID("SchachtAufbauBreite", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau.BreiteAufbauPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAufbauHoehe = new ColumnID("SchachtAufbauHoehe", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau.HoeheAufbauPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtAufbauMaterial = new ColumnID("SchachtAufbauMaterial", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Aufbau.MaterialAufbauPath));
        SpaltenZahl++;

        // UntereSchachtzone is registered before Unterteil, the reverse of the declaration order,
        // so it takes keys 28 to 35.
        IdToColumn.Add(SpaltenZahl, SchachtUntereSchachtzoneUntereSchachtzoneForm = new ColumnID("SchachtUntereSchachtzoneUntereSchachtzoneForm", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.UntereSchachtzone.UntereSchachtzoneFormPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUntereSchachtzoneUebergangplatte = new ColumnID("SchachtUntereSchachtzoneUebergangplatte", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.UntereSchachtzone.UebergangsplattePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUntereSchachtzoneKonus = new ColumnID("SchachtUntereSchachtzoneKonus", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.UntereSchachtzone.KonusPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUntereSchachtzoneLaengeUnten = new ColumnID("SchachtUntereSchachtzoneLaengeUnten", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.UntereSchachtzone.LaengeUntenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUntereSchachtzoneBreiteUnten = new ColumnID("SchachtUntereSchachtzoneBreiteUnten", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.UntereSchachtzone.BreiteUntenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUntereSchachtzoneHoeheUnten = new ColumnID("SchachtUntereSchachtzoneHoeheUnten", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.UntereSchachtzone.HoeheUntenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUntereSchachtzoneMaterialUnten = new ColumnID("SchachtUntereSchachtzoneMaterialUnten", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.UntereSchachtzone.MaterialUntenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUntereSchachtzonePodest = new ColumnID("SchachtUntereSchachtzonePodest", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.UntereSchachtzone.PodestPath));
        SpaltenZahl++;

        // Unterteil follows and takes keys 36 to 42.
        IdToColumn.Add(SpaltenZahl, SchachtUnterteilUnterteilform = new ColumnID("SchachtUnterteilUnterteilform", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Unterteil.UnterteilformPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUnterteilLaengeUnterteil = new ColumnID("SchachtUnterteilLaengeUnterteil", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Unterteil.LaengeUnterteilPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUnterteilBreiteUnterteil = new ColumnID("SchachtUnterteilBreiteUnterteil", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Unterteil.BreiteUnterteilPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUnterteilHoeheUnterteil = new ColumnID("SchachtUnterteilHoeheUnterteil", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Unterteil.HoeheUnterteilPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUnterteilMaterialUnterteil = new ColumnID("SchachtUnterteilMaterialUnterteil", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Unterteil.MaterialUnterteilPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUnterteilGerinneform = new ColumnID("SchachtUnterteilGerinneform", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Unterteil.GerinneformPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, SchachtUnterteilMaterialGerinne = new ColumnID("SchachtUnterteilMaterialGerinne", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schachts.Unterteil.MaterialGerinnePath));
        SpaltenZahl++;

        // Keys 43 to 51, read through the singular Knotens.Schacht branch rather than
        // Knotens.Schachts.
        IdToColumn.Add(SpaltenZahl, KnotenSchachtFunktion = new ColumnID("KnotenSchachtFunktion", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.SchachtFunktionPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotenSchachtTiefe = new ColumnID("KnotenSchachtTiefe", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.SchachttiefePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotenSchachtEinstieg = new ColumnID("KnotenSchachtEinstieg", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.EinstieghilfePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotenSchachtArtEinstieghilfe = new ColumnID("KnotenSchachtArtEinstieghilfe", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.ArtEinstieghilfePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotenSchachtMaterial = new ColumnID("KnotenSchachtMaterial", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.MaterialSteighilfenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotenSchachtInnenschutz = new ColumnID("KnotenSchachtInnenschutz", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.InnenschutzPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotenSchachtAnzahlAnschluesse = new ColumnID("KnotenSchachtAnzahlAnschluesse", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.AnzahlAnschluessePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotenSchachtUebergabe = new ColumnID("KnotenSchachtUebergabe", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.UebergabeschachtPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotenSchachtAnzahlDeckel = new ColumnID("KnotenSchachtAnzahlDeckel", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens.Schacht.AnzahlDeckelPath));
        SpaltenZahl++;

        // Keys 52 to 61 for the Kante columns. The two Knoten columns that follow end the
        // object-type block at 63.
        IdToColumn.Add(SpaltenZahl, ObjektKanteTyp = new ColumnID("ObjektKanteTyp", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.KantenTypPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteKnotenZulauf = new ColumnID("ObjektKanteKnotenZulauf", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.KnotenZulaufPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteKnotenZulaufTyp = new ColumnID("ObjektKanteKnotenZulaufTyp", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.KnotenZulaufTypPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteKnotenAblauf = new ColumnID("ObjektKanteKnotenAblauf", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.KnotenAblaufPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteKnotenAblaufTyp = new ColumnID("ObjektKanteKnotenAblaufTyp", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.KnotenAblaufTypPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteSohlhoeheZulauf = new ColumnID("ObjektKanteSohlhoeheZulauf", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.SohlhoeheZulaufPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteSohlhoeheAblauf = new ColumnID("ObjektKanteSohlhoeheAblauf", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.SohlhoeheAblaufPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteStrang = new ColumnID("ObjektKanteStrang", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.StrangPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteLaenge = new ColumnID("ObjektKanteLaenge", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.LaengePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKanteMaterial = new ColumnID("ObjektKanteMaterial", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante.MaterialPath));
        SpaltenZahl++;
        // Keys 62 and 63. The Objektarts.Knoten branch supplies KnotenTypPath and StrangPath.
        IdToColumn.Add(SpaltenZahl, ObjektKnotenTyp = new ColumnID("ObjektKnotenTyp", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten.KnotenTypPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, ObjektKnotenStrang = new ColumnID("ObjektKnotenStrang", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten.StrangPath));
        SpaltenZahl++;

        // Counter 64. The seven Lage columns take keys 64 to 70.
        IdToColumn.Add(SpaltenZahl, AbwasserLageStrassenschluessel = new ColumnID("AbwasserLageStrassenschluessel", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage.StrassenschluesselPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwasserLageStrassename = new ColumnID("AbwasserLageStrassename", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage.StrassennamePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwasserLageOrtsteilschluessel = new ColumnID("AbwasserLageOrtsteilschluessel", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage.OrtsteilschluesselPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwasserLageOrtsteilname = new ColumnID("AbwasserLageOrtsteilname", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage.OrtsteilnamePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwasserLageOberflaeche = new ColumnID("AbwasserLageOberflaeche", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage.LageOberflaechePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwasserLageKommentar = new ColumnID("AbwasserLageKommentar", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage.KommentarLagePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwasserLageUeber = new ColumnID("AbwasserLageUeber", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Lage.UeberschwemmungsgebietPath));
        SpaltenZahl++;

        // Counter 71. The eleven Geometrie columns take keys 71 to 81.
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieVorlaeufigeBezeichnung = new ColumnID("AbwaGeometrieVorlaeufigeBezeichnung", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie.VorlaeufigeBezeichnungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieGeoObjektart = new ColumnID("AbwaGeometrieGeoObjektart", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie.GeoObjektartPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieGeoObjekttyp = new ColumnID("AbwaGeometrieGeoObjekttyp", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie.GeoObjekttypPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieLagegenauigkeitsklasse = new ColumnID("AbwaGeometrieLagegenauigkeitsklasse", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie.LagegenauigkeitsklassePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieHoehengenauigkeitsklasse = new ColumnID("AbwaGeometrieHoehengenauigkeitsklasse", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie.HoehengenauigkeitsklassePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieDatenherkunft = new ColumnID("AbwaGeometrieDatenherkunft", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie.DatenherkunftPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieKommentar = new ColumnID("AbwaGeometrieKommentar", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie.KommentarPath));
        SpaltenZahl++;
        // Keys 78 to 80 pass a literal string where the other entries pass a Path member from the
        // Isybau2015 types. These three columns therefore carry that fixed text as their second
        // argument.
        IdToColumn.Add(SpaltenZahl, AbwaGeometriePunkt = new ColumnID("AbwaGeometriePunkt", "GeometriePunkt"));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieKante = new ColumnID("AbwaGeometrieKante", "GeometrieKante"));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, AbwaGeometriePolygon = new ColumnID("AbwaGeometriePolygon", "GeometriePolygon"));
        SpaltenZahl++;
        // Key 81, back to a Path member after the three literal entries.
        IdToColumn.Add(SpaltenZahl, AbwaGeometrieCRSLage = new ColumnID("AbwaGeometrieCRSLage", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Geometrie.CRSLagePath));
        SpaltenZahl++;

        // Keys 82 to 90, read from AbwassertechnischeAnlagen, singular.
        IdToColumn.Add(SpaltenZahl, StamAbwasserObjektbezeichnung = new ColumnID("StamAbwasserObjektbezeichnung", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.ObjektbezeichnungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, StamAbwasserObjektart = new ColumnID("StamAbwasserObjektart", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.ObjektartPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, StamAbwasserAlteObjekt = new ColumnID("StamAbwasserAlteObjekt", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.AlteObjektbezeichnungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, StamAbwasserLISA = new ColumnID("StamAbwasserLISA", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.LISA_GUIDPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, StamAbwasserReihen = new ColumnID("StamAbwasserReihen", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.ReihenfolgeIDPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, StamAbwasserStatus = new ColumnID("StamAbwasserStatus", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.StatusPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, StamAbwasserBaujahr = new ColumnID("StamAbwasserBaujahr", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.BaujahrPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, StamAbwasserEntwaesse = new ColumnID("StamAbwasserEntwaesse", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.EntwaesserungsartPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, StamAbwasserKommentar = new ColumnID("StamAbwasserKommentar", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagen.KommentarPath));
        SpaltenZahl++;

        // Keys 91 and 92 from Stammdatenkollektiv.
        IdToColumn.Add(SpaltenZahl, DatenStamKennung = new ColumnID("DatenStamKennung", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv.KennungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, DatenStamBeschreibung = new ColumnID("DatenStamBeschreibung", Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektiv.BeschreibungPath));
        SpaltenZahl++;

        // Keys 93 to 95, then IsybauIdentifikation at 96 from Isybau2015.Identifikation. The
        // counter is 97 after this block.
        IdToColumn.Add(SpaltenZahl, IdentDatenStatus = new ColumnID("IdentDatenStatus", Isybau2015.Identifikations.Datenkollektive.DatenstatusPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, IdentDatenErstellungs = new ColumnID("IdentDatenErstellungs", Isybau2015.Identifikations.Datenkollektive.ErstellungsdatumPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, IdentDatenKommentar = new ColumnID("IdentDatenKommentar", Isybau2015.Identifikations.Datenkollektive.KommentarPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, IsybauIdentifikation = new ColumnID("IsybauIdentifikation", Isybau2015.Identifikation.VersionPath));
        SpaltenZahl++;

        //Zustandsdatenkolektiv
        IdToColumn.Add(SpaltenZahl, ZusInspObjektbezeichnung = new ColumnID("ZusInspObjektbezeichnung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen.ObjektbezeichnungPath));
        SpaltenZahl++;
        // ZusInspObjektbezeichnung above took key 97, so this one is 98.
        IdToColumn.Add(SpaltenZahl, ZusInspAnlagentyp = new ColumnID("ZusInspAnlagentyp", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagen.AnlagentypPath));
        SpaltenZahl++;

        // Keys 99 to 102 from the inspection tree's Lage branch.
        IdToColumn.Add(SpaltenZahl, InspizLageStrassenschluessel = new ColumnID("InspizLageStrassenschluessel", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.Lage.StrassenschluesselPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizLageStrassenname = new ColumnID("InspizLageStrassenname", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.Lage.StrassennamePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizLageOrtsteilschluessel = new ColumnID("InspizLageOrtsteilschluessel", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.Lage.OrtsteilschluesselPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizLageOrtsteilname = new ColumnID("InspizLageOrtsteilname", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.Lage.OrtsteilnamePath));
        SpaltenZahl++;

        // Keys 103 to 114 from OptischeInspektion.
        IdToColumn.Add(SpaltenZahl, InspizOptAuftragskennung = new ColumnID("InspizOptAuftragskennung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.AuftragskennungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptInspektionsdatum = new ColumnID("InspizOptInspektionsdatum", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.InspektionsdatumPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptInspektionsverfahren = new ColumnID("InspizOptInspektionsverfahren", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.InspektionsverfahrenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptNameUntersucher = new ColumnID("InspizOptNameUntersucher", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.NameUntersucherPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptUhrzeit = new ColumnID("InspizOptUhrzeit", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.UhrzeitPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptWetter = new ColumnID("InspizOptWetter", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.WetterPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptTemperatur = new ColumnID("InspizOptTemperatur", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.TemperaturPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptReinigung = new ColumnID("InspizOptReinigung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.ReinigungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptWasserhaltung = new ColumnID("InspizOptWasserhaltung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.WasserhaltungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptVideospeichermedium = new ColumnID("InspizOptVideospeichermedium", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.VideoSpeichermediumPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptVideoablagereferenz = new ColumnID("InspizOptVideoablagereferenz", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.VideoablagereferenzPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspizOptBemerkung = new ColumnID("InspizOptBemerkung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektion.BemerkungPath));
        SpaltenZahl++;

        //Rohr Datenkollektiv
        IdToColumn.Add(SpaltenZahl, OptiRohrRohrleitungstyp = new ColumnID("OptiRohrRohrleitungstyp", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung.RohrleitungstypPath));
        SpaltenZahl++;
        // Key 116. The name string passed here reads OptiRohrIsnpektionsrichtung, which is not the
        // property's own name, OptiRohrInspektionsrichtung. Look up this column by whatever text
        // its ColumnID reports as Name, not by the property name.
        IdToColumn.Add(SpaltenZahl, OptiRohrInspektionsrichtung = new ColumnID("OptiRohrIsnpektionsrichtung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung.InspektionsrichtungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, OptiRohrBezugspunktLage = new ColumnID("OptiRohrBezugspunktLage", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung.BezugspunktLagePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, OptiRohrInspektionsLaenge = new ColumnID("OptiRohrInspektionsLaenge", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung.InspektionslaengePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, OptiRohrInspektionsart = new ColumnID("OptiRohrInspektionsart", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung.InspektionsartPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, OptiRohrArtVideoreferenz = new ColumnID("OptiRohrArtVideoreferenz", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitung.ArtVideoreferenzPath));
        SpaltenZahl++;
        // Keys 121 to 134 from Rohrleitungs.RGrunddaten. Note Rohrleitungs here versus Rohrleitung
        // in the OptiRohr lines above.
        IdToColumn.Add(SpaltenZahl, RohrRGrundKnotenZulauf = new ColumnID("RohrRGrundKnotenZulauf", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.KnotenZulaufPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundKnotenZulaufTyp = new ColumnID("RohrRGrundKnotenZulaufTyp", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.KnotenZulaufTypPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundKnotenAblauf = new ColumnID("RohrRGrundKnotenAblauf", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.KnotenAblaufPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundKnotenAblaufTyp = new ColumnID("RohrRGrundKnotenAblaufTyp", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.KnotenAblaufTypPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundHerkunftProfilmasse = new ColumnID("RohrRGrundHerkunftProfilmasse", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.HerkunftProfilmassePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundProfilhoehe = new ColumnID("RohrRGrundProfilhoehe", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.ProfilhoehePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundProfilbreite = new ColumnID("RohrRGrundProfilbreite", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.ProfilbreitePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundProfilart = new ColumnID("RohrRGrundProfilart", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.ProfilartPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundHerkunftMaterial = new ColumnID("RohrRGrundHerkunftMaterial", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.HerkunftMaterialPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundMaterial = new ColumnID("RohrRGrundMaterial", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.MaterialPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundInnenschutz = new ColumnID("RohrRGrundInnenschutz", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.InnenschutzPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundRegeleinzelrohrlaenge = new ColumnID("RohrRGrundRegeleinzelrohrlaenge", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.RegeleinzelrohrlaengePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrRGrundArtAuskleidung = new ColumnID("RohrRGrundArtAuskleidung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.ArtAuskleidungPath));
        SpaltenZahl++;
        // Key 134, paired with KanalartPath.
        IdToColumn.Add(SpaltenZahl, RohrRGrundKanalArt = new ColumnID("RohrRGrundKanalArt", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.RGrunddaten.KanalartPath));
        SpaltenZahl++;

        // Keys 135 to 159 from Rohrleitungs.Inspektionsdaten.RZustand, in the same order as
        // declared.
        IdToColumn.Add(SpaltenZahl, InspRZusStation = new ColumnID("InspRZusStation", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.StationPath));
        SpaltenZahl++;
        // Key 136 uses a member named AuswahlelementTimecodePathTimeCode rather than one ending in
        // Path. The same pattern appears for the quantification and BAK/BAL entries below.
        IdToColumn.Add(SpaltenZahl, InspRZusTimecode = new ColumnID("InspRZusTimecode", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.AuswahlelementTimecodePathTimeCode));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusInspektionsKode = new ColumnID("InspRZusInspektionsKode", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.InspektionsKodePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusCharakterisierung1 = new ColumnID("InspRZusCharakterisierung1", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.Charakterisierung1Path));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusCharakterisierung2 = new ColumnID("InspRZusCharakterisierung2", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.Charakterisierung2Path));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusVerbindung = new ColumnID("InspRZusVerbindung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.VerbindungPath));
        SpaltenZahl++;
        // Keys 141 to 144, one Auswahlelement member per numeric or text quantification.
        IdToColumn.Add(SpaltenZahl, InspRZusQ1Numerisch = new ColumnID("InspRZusQ1Numerisch", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.AuswahlelementQuantifizierungPath1Numerisch));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusQ1Text = new ColumnID("InspRZusQ1Text", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.AuswahlelementQuantifizierungPath1Text));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusQ2Numerisch = new ColumnID("InspRZusQ2Numerisch", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.AuswahlelementQuantifizierungPath2Numerisch));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusQ2Text = new ColumnID("InspRZusQ2Text", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.AuswahlelementQuantifizierungPath2Text));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusStreckenschaden = new ColumnID("InspRZusStreckenschaden", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.StreckenschadenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusStreckenSchadenLfdNr = new ColumnID("InspRZusStreckenSchadenLfdNr", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.StreckenschadenLfdNrPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusPositionVon = new ColumnID("InspRZusPositionVon", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.PositionVonPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusPositionBis = new ColumnID("InspRZusPositionBis", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.PositionBisPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusGrundAbbruch = new ColumnID("InspRZusGrundAbbruch", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.GrundAbbruchPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusBezeichnungSanierung = new ColumnID("InspRZusBezeichnungSanierung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.BezeichnungSanierungPath));
        SpaltenZahl++;
        // Keys 151 and 152.
        IdToColumn.Add(SpaltenZahl, InspRZusBAKSanierung = new ColumnID("InspRZusBAKSanierung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.AuswahlelementSanierungPathBAK));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusBALSanierung = new ColumnID("InspRZusBALSanierung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.AuswahlelementSanierungPathBAL));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusQZustandSanierung = new ColumnID("InspRZusQZustandSanierung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.QZustandSanierungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusRVerfahrenSanierung = new ColumnID("InspRZusRVerfahrenSanierung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.RVerfahrenSanierungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusFotodatei = new ColumnID("InspRZusFotodatei", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.FotodateiPath));
        SpaltenZahl++;
        // Key 156. The constructor passes the name string InspRZusfotoSpeichermedium, with a
        // lower-case f.
        IdToColumn.Add(SpaltenZahl, InspRZusFotoSpeichermedium = new ColumnID("InspRZusfotoSpeichermedium", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.FotoSpeichermediumPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusFotonummer = new ColumnID("InspRZusFotonummer", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.FotonummerPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusKommentar = new ColumnID("InspRZusKommentar", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.KommentarPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspRZusGruppe = new ColumnID("InspRZusGruppe", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten.RZustand.GruppePath));
        SpaltenZahl++;

        // Keys 160 to 167, reached through the Isybau2015.Isybau2015.Id chain.
        IdToColumn.Add(SpaltenZahl, RZusKlasDichSZDeAuto = new ColumnID("RZusKlasDichSZDeAuto", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas.Dichtheit.SZDeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RZusKlasDichSKDeAuto = new ColumnID("RZusKlasDichSKDeAuto", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas.Dichtheit.SKDeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RZusKlasStandSZSeAuto = new ColumnID("RZusKlasStandSZSeAuto", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas.Standsicherheit.SZSeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RZusKlasStandSKSeAuto = new ColumnID("RZusKlasStandSKSeAuto", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas.Standsicherheit.SKSeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RZusKlasBetrSZBeAuto = new ColumnID("RZusKlasBetrSZBeAuto", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas.Betriebssicherheit.SZBeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RZusKlasBetrSKBeAuto = new ColumnID("RZusKlasBetrSKBeAuto", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klas.Betriebssicherheit.SKBeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RZusKlasMaxSZeAuto = new ColumnID("RZusKlasMaxSZeAuto", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klassifizierung.MaxSZeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RZusKlasMaxSKeAuto = new ColumnID("RZusKlasMaxSKeAuto", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus.Klassifizierung.MaxSKeAutoPath));
        SpaltenZahl++;
        // Keys 168 to 176 from Rohr.Bewertung, on the same short chain.
        IdToColumn.Add(SpaltenZahl, RohrBewBewertungsverfahren = new ColumnID("RohrBewBewertungsverfahren", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.BewertungsverfahrenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrBewBewertungsdatum = new ColumnID("RohrBewBewertungsdatum", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.BewertungsdatumPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrBewMassgebenderSchaden = new ColumnID("RohrBewMassgebenderSchaden", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.MassgebenderSchadenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrBewMassgebendeQuantifizierung = new ColumnID("RohrBewMassgebendeQuantifizierung", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.MassgebendeQuantifizierungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrBewZahlVorlaeufig = new ColumnID("RohrBewZahlVorlaeufig", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.ZahlVorlaeufigPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrBewZusatzpunkte = new ColumnID("RohrBewZusatzpunkte", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.ZusatzpunktePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrBewZahlEndgueltig = new ColumnID("RohrBewZahlEndgueltig", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.ZahlEndgueltigPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrBewKlasseAutomatisch = new ColumnID("RohrBewKlasseAutomatisch", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.KlasseAutomatischPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, RohrBewKlasseManuell = new ColumnID("RohrBewKlasseManuell", Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Bewertung.KlasseManuellPath));
        SpaltenZahl++;
        //Knotendatenkollektiv
        IdToColumn.Add(SpaltenZahl, OptiKnotBezugspunktVertikal = new ColumnID("OptiKnotBezugspunktVertikal", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten.BezugspunktVertikalPath));
        SpaltenZahl++;
        // Key 178. The node block started at 177 on the line above.
        IdToColumn.Add(SpaltenZahl, OptiKnotBezugspunktHorizontal = new ColumnID("OptiKnotBezugspunktHorizontal", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten.BezugspunktHorizontalPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, OptiKnotArtVideoreferenz = new ColumnID("OptiKnotArtVideoreferenz", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knoten.ArtVideoreferenzPath));
        SpaltenZahl++;
        // Keys 180 and 181 from Knotens.KGrunddaten.
        IdToColumn.Add(SpaltenZahl, KnotGrundInnenschutz = new ColumnID("KnotGrundInnenschutz", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.KGrunddaten.InnenschutzPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotGrundArtAuskleidung = new ColumnID("KnotGrundArtAuskleidung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.KGrunddaten.ArtAuskleidungPath));
        SpaltenZahl++;
        // Keys 182 to 194 from Knotens.Inspektionsdaten.KZustand.
        IdToColumn.Add(SpaltenZahl, InspKZusVertikaleLage = new ColumnID("InspKZusVertikaleLage", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.VertikaleLagePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusInspektionsKode = new ColumnID("InspKZusInspektionsKode", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.InspektionsKodePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusCharakterisierung1 = new ColumnID("InspKZusCharakterisierung1", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.Charakterisierung1Path));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusCharakterisierung2 = new ColumnID("InspKZusCharakterisierung2", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.Charakterisierung2Path));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusVerbindung = new ColumnID("InspKZusVerbindung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.VerbindungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusStreckenschaden = new ColumnID("InspKZusStreckenschaden", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.StreckenschadenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusStreckenschadenLfdNr = new ColumnID("InspKZusStreckenschadenLfdNr", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.StreckenschadenLfdNrPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusSchachtbereich = new ColumnID("InspKZusSchachtbereich", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.SchachtbereichPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusPositionVon = new ColumnID("InspKZusPositionVon", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.PositionVonPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusPositionBis = new ColumnID("InspKZusPositionBis", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.PositionBisPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusKVerfahrenSanierung = new ColumnID("InspKZusKVerfahrenSanierung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.KVerfahrenSanierungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusFotodatei = new ColumnID("InspKZusFotodatei", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.FotodateiPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, InspKZusKommentar = new ColumnID("InspKZusKommentar", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustand.KommentarPath));
        SpaltenZahl++;
        // Keys 195 to 202 through the long Identifikations chain, unlike the pipe classification
        // entries.
        IdToColumn.Add(SpaltenZahl, KZusKlasDichSZDeAuto = new ColumnID("KZusKlasDichSZDeAuto", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SZDeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KZusKlasDichSKDeAuto = new ColumnID("KZusKlasDichSKDeAuto", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Dichtheit.SKDeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KZusKlasStandSZSeAuto = new ColumnID("KZusKlasStandSZSeAuto", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SZSeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KZusKlasStandSKSeAuto = new ColumnID("KZusKlasStandSKSeAuto", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Standsicherheit.SKSeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KZusKlasBetrSZBeAuto = new ColumnID("KZusKlasBetrSZBeAuto", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SZBeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KZusKlasBetrSKBeAuto = new ColumnID("KZusKlasBetrSKBeAuto", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierungs.Betriebssicherheit.SKBeAutoPath));
        SpaltenZahl++;
        // Keys 201 and 202 read from Klassifizierung, while the six entries before them read from
        // Klassifizierungs.
        IdToColumn.Add(SpaltenZahl, KZusKlasMaxSZeAuto = new ColumnID("KZusKlasMaxSZeAuto", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung.MaxSZeAutoPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KZusKlasMaxSKeAuto = new ColumnID("KZusKlasMaxSKeAuto", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten.KZustands.Klassifizierung.MaxSKeAutoPath));
        SpaltenZahl++;
        // Keys 203 to 211 from Knotens.Bewertung.
        IdToColumn.Add(SpaltenZahl, KnotBewBewertungsverfahren = new ColumnID("KnotBewBewertungsverfahren", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.BewertungsverfahrenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotBewBewertungsdatum = new ColumnID("KnotBewBewertungsdatum", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.BewertungsdatumPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotBewMassgebenderSchaden = new ColumnID("KnotBewMassgebenderSchaden", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.MassgebenderSchadenPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotBewMassgebendeQuantifizierung = new ColumnID("KnotBewMassgebendeQuantifizierung", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.MassgebendeQuantifizierungPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotBewZahlVorlaeufig = new ColumnID("KnotBewZahlVorlaeufig", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.ZahlVorlaeufigPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotBewZusatzpunkte = new ColumnID("KnotBewZusatzpunkte", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.ZusatzpunktePath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotBewZahlEndgueltig = new ColumnID("KnotBewZahlEndgueltig", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.ZahlEndgueltigPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotBewKlasseAutomatisch = new ColumnID("KnotBewKlasseAutomatisch", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.KlasseAutomatischPath));
        SpaltenZahl++;
        IdToColumn.Add(SpaltenZahl, KnotBewKlasseManuell = new ColumnID("KnotBewKlasseManuell", Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Bewertung.KlasseManuellPath));
        SpaltenZahl++;

        // Key 212, added last. Both arguments are the literal Owners.
        IdToColumn.Add(SpaltenZahl, Owners = new ColumnID("Owners", "Owners"));
        // Leaves the counter at 213, equal to IdToColumn.Count. The variable is not read after
        // this line.
        SpaltenZahl++;

        // Built only after IdToColumn is complete, so every column registered above can be found
        // by name. An entry added to IdToColumn later from outside is not.
        NameToColumn = new Dictionary<string, ColumnID>();
        // Iterates the key-value pairs of IdToColumn. Only Value is used; the integer key is not
        // carried into the name map.
        foreach (var Spalte in IdToColumn)
        {
            // Dictionary.Add throws ArgumentException if two ColumnID objects report the same
            // Name, and ArgumentNullException if a Name is null. Either would fail the whole
            // static constructor, so every new column needs a non-null Name that no other entry
            // uses.
            NameToColumn.Add(Spalte.Value.Name, Spalte.Value);
        }

    }

    #endregion
    #region Methods

    /// <summary>
    /// Looks up a column by name in NameToColumn. Returns the ColumnID object that IdToColumn also
    /// holds, or null when no column has that exact, case-sensitive Name; a name that differs only
    /// in letter case returns null. A null columnName makes ContainsKey throw ArgumentNullException
    /// rather than return null.
    /// </summary>
    public static ColumnID GetColumnId(string columnName)
    {
        // The ContainsKey check keeps the indexer from throwing KeyNotFoundException for unknown
        // names and turns that case into a null result.
        if (NameToColumn.ContainsKey(columnName))
            return NameToColumn[columnName];
        else
            return null;
    }

    /// <summary>
    /// Returns the TooltipText of the named column, or null when GetColumnId finds nothing. A null
    /// result therefore means either that no column has that name or that the column's TooltipText
    /// is itself null.
    /// </summary>
    public static string? GetColumnDescription(string columnName)
    {
        // Reuses GetColumnId, so the same case-sensitive match and the same ArgumentNullException
        // for a null name apply here.
        ColumnID column = GetColumnId(columnName);
        // Guards the member access. Without it, an unknown name would raise NullReferenceException
        // instead of returning null.
        if (column != null)
            return column.TooltipText;
        else
                return null;
  
    }
    #endregion
}
