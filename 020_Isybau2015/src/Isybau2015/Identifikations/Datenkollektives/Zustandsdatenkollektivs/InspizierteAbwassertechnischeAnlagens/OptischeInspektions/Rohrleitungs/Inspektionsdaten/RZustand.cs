/*
 * Models one condition record of a pipe inspection and exposes it through IDamageStation as a
 * distance, an inspection code and two characterizations on an edge object. Most fields follow the
 * same pattern: a raw value, a Formatted string and an IsSet flag, all updated together by the
 * setter. Three values are choice elements held as object. A Set… method first records which
 * alternative is in use, and the object setter then casts and formats the value according to that
 * choice, so the Set… call must come first. Static helpers map element names to these choices, and
 * the Path properties supply the matching names and location.
 */
using Isybau2015.Isybau2015;
using Isybau2015.Isybau2015.Id.Date.Zust.Insp.Opti.Rohr.Insp.RZus;
using Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs;
using Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions;
using Isybau2015.Isybau2015.ReferenceTableEnums;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten;

public class RZustand : IDamageStation
{
    #region properties

    /// <summary>
    /// Backing field for Station, which also serves as the IDamageStation distance.
    /// </summary>
    private double __Station;
    public bool StationIsSet
    {
        get; private set;
    } = false;

    /// <summary>
    /// Holds a boxed int for Timecode, Frame and Videozaehler, or a string for Parameter, depending
    /// on the selection in force when it was assigned.
    /// </summary>
    private object? __AuswahlelementTimecode;

    public bool AuswahlelementTimecodeIsSet
    {
        get; private set;
    } = false;

    private string? __InspektionsKode;

    public bool InspektionsKodeIsSet
    {
        get; private set;
    } = false;

    private string? __Charakterisierung1;

    public bool Charakterisierung1IsSet
    {
        get; private set;
    } = false;

    private string? __Charakterisierung2;

    public bool Charakterisierung2IsSet
    {
        get; private set;
    } = false;

    private bool __Verbindung;

    public bool VerbindungIsSet
    {
        get; private set;
    } = false;

    /// <summary>
    /// Holds a boxed double or a string, depending on Auswahlelement1NumerischSelected at
    /// assignment time. The field for slot 2 below works the same way with its own selector.
    /// </summary>
    private object? __Auswahlelement1Numerisch;

    public bool Auswahlelement1NumerischIsSet
    {
        get; private set;
    } = false;

    private object? __Auswahlelement2Numerisch;

    public bool Auswahlelement2NumerischIsSet
    {
        get; private set;
    } = false;

    private string? __Streckenschaden;

    public bool StreckenschadenIsSet
    {
        get; private set;
    } = false;

    private int __StreckenschadenLfdNr;

    public bool StreckenschadenLfdNrIsSet
    {
        get; private set;
    } = false;

    private int __PositionVon;

    public bool PositionVonIsSet
    {
        get; private set;
    } = false;

    private int __PositionBis;

    public bool PositionBisIsSet
    {
        get; private set;
    } = false;

    private string? __GrundAbbruch;

    public bool GrundAbbruchIsSet
    {
        get; private set;
    } = false;

    private string? __BezeichnungSanierung;

    public bool BezeichnungSanierungIsSet
    {
        get; private set;
    } = false;

    private string? __AuswahlelementSanierung;

    public bool AuswahlelementSanierungIsSet
    {
        get; private set;
    } = false;

    private int __QZustandSanierung;

    public bool QZustandSanierungIsSet
    {
        get; private set;
    } = false;

    private string? __RVerfahrenSanierung;

    public bool RVerfahrenSanierungIsSet
    {
        get; private set;
    } = false;

    private string? __Fotodatei;

    public bool FotodateiIsSet
    {
        get; private set;
    } = false;

    private string? __FotoSpeichermedium;

    public bool FotoSpeichermediumIsSet
    {
        get; private set;
    } = false;

    private string? __Fotonummer;

    public bool FotonummerIsSet
    {
        get; private set;
    } = false;

    private string? __Kommentar;

    public bool KommentarIsSet
    {
        get; private set;
    } = false;

    private int __Gruppe;

    public bool GruppeIsSet
    {
        get; private set;
    } = false;

    #endregion

    #region constructors

    /// <summary>
    /// The owning Rohrleitung is fixed here. Before any setter runs, the Formatted strings hold
    /// whatever the initializer call leaves.
    /// </summary>
    public RZustand(Rohrleitung parent)
    {
        Parent = parent;
        PropertiesInitializer.InitializeAll(this, "", "Formatted");
    }

    #endregion

    #region properties

    /// <summary>
    /// The same constant for every record: each RZustand reports Kante whatever its data.
    /// </summary>
    public G100_Objektart ObjektType
    {
        get
        {
            return G100_Objektart.Kante;
        }
    }

    /// <summary>
    /// An alias for Station, so it reads 0.0 before Station is set and gives no sign that the value
    /// is unset.
    /// </summary>
    public double Distance
    {
        get
        {
            return this.Station;
        }
    }

    /// <summary>
    /// Returns the raw code, not InspektionsKodeFormatted, and null if the code was never assigned.
    /// </summary>
    public string InspectionCode
    {
        get
        {
            return this.InspektionsKode;
        }
    }

    public string Ch1
    {
        get
        {
            return this.Charakterisierung1;
        }
    }

    public string Ch2
    {
        get
        {
            return this.Charakterisierung2;
        }
    }

    public Rohrleitung Parent
    {
        get; private set;
    }

    /// <summary>
    /// Must be called before assigning AuswahlelementTimecode, because that setter reads this
    /// choice to decide the cast and the format. Changing the choice later does not reformat a
    /// value already stored.
    /// </summary>
    public void SetAuswahlelement(AuswahlElementTimeCode el)
    {
        this.AuswahlelementTimecodeSelected = el;
    }

    /// <summary>
    /// Selects how Auswahlelement1Numerisch is cast and formatted, so call it before assigning that
    /// property.
    /// </summary>
    public void SetAuswahlelement1(AuswahlElementQuantifizierung el)
    {
        this.Auswahlelement1NumerischSelected = el;
    }

    /// <summary>
    /// The same as SetAuswahlelement1, but for slot 2.
    /// </summary>
    public void SetAuswahlelement2(AuswahlElementQuantifizierung el)
    {
        this.Auswahlelement2NumerischSelected = el;
    }

    /// <summary>
    /// Records the renovation alternative. The AuswahlelementSanierung setter doesn't read it, so
    /// the call order doesn't matter there.
    /// </summary>
    public void SetAuswahlelement(AuswahlElementSanierung el)
    {
        this.AuswahlelementSanierungSelected = el;
    }
    #endregion

    #region properties

    public double Station
    {
        get
        {
            return this.__Station;
        }
        set
        {
            this.__Station = value;
            // Uses the two-number-plus-flag overload with 5 and 2. The numeric quantifications and
            // Bewertung's MassgebendeQuantifizierung use 6 and 2.
            this.StationFormatted = GlobalData.ToString(value, 5, 2, true);
            this.StationIsSet = true;
        }
    }

    public string StationFormatted
    {
        get; private set;
    }

    /// <summary>
    /// Until SetAuswahlelement is called, this holds the enum's default value, and the setter below
    /// acts on that value.
    /// </summary>
    public AuswahlElementTimeCode AuswahlelementTimecodeSelected
    {
        get; private set;
    }

    public object? AuswahlelementTimecode
    {
        get
        {
            return this.__AuswahlelementTimecode;
        }
        set
        {
            int i;
            switch (this.AuswahlelementTimecodeSelected)
            {
                case AuswahlElementTimeCode.Timecode:
                case AuswahlElementTimeCode.Frame:
                case AuswahlElementTimeCode.Videozaehler:
                    // An unboxing cast, so value must be a boxed int. A boxed long, a double or a
                    // string throws InvalidCastException, and null throws NullReferenceException;
                    // in both cases nothing is stored and IsSet is not raised.
                    i = (int)(value!);
                    this.__AuswahlelementTimecode = value;
                    // The second argument depends on the alternative: 8 for Timecode, 10 for
                    // Frame, 5 for Videozaehler. For example, a Frame value of 1234 is passed as
                    // ToString(1234, 10, true).
                    int l = 8;
                    if (this.AuswahlelementTimecodeSelected == AuswahlElementTimeCode.Frame) l = 10;
                    else if (this.AuswahlelementTimecodeSelected == AuswahlElementTimeCode.Videozaehler) l = 5;
                    this.AuswahlelementTimecodeFormatted = GlobalData.ToString(i, l, true);
                    break;
                case AuswahlElementTimeCode.Parameter:
                    this.__AuswahlelementTimecode = value;
                    // A string cast lets null through, so Parameter can store null. The
                    // one-argument overload is used here, as for Kommentar.
                    this.AuswahlelementTimecodeFormatted = GlobalData.ToString((string)value!);
                    break;
                // For any other selection nothing is stored and the previous value and Formatted
                // text stay, yet the IsSet line below still runs.
                default:
                    break;
            }
            this.AuswahlelementTimecodeIsSet = true;
        }
    }

    public string AuswahlelementTimecodeFormatted
    {
        get; private set;
    }

    public string? InspektionsKode
    {
        get
        {
            return this.__InspektionsKode;
        }
        set
        {
            this.__InspektionsKode = value;
            this.InspektionsKodeFormatted = GlobalData.ToString(value, 10);
            this.InspektionsKodeIsSet = true;
        }
    }

    public string InspektionsKodeFormatted
    {
        get; private set;
    }

    public string? Charakterisierung1
    {
        get
        {
            return this.__Charakterisierung1;
        }
        set
        {
            this.__Charakterisierung1 = value;
            this.Charakterisierung1Formatted = GlobalData.ToString(value, 10);
            this.Charakterisierung1IsSet = true;
        }
    }

    public string Charakterisierung1Formatted
    {
        get; private set;
    }

    public string? Charakterisierung2
    {
        get
        {
            return this.__Charakterisierung2;
        }
        set
        {
            this.__Charakterisierung2 = value;
            this.Charakterisierung2Formatted = GlobalData.ToString(value, 10);
            this.Charakterisierung2IsSet = true;
        }
    }

    public string Charakterisierung2Formatted
    {
        get; private set;
    }

    public bool Verbindung
    {
        get
        {
            return this.__Verbindung;
        }
        set
        {
            this.__Verbindung = value;
            // Bool values are formatted through the ToIsybauString extension, not through
            // GlobalData.
            this.VerbindungFormatted = value.ToIsybauString();
            this.VerbindungIsSet = true;
        }
    }

    public string VerbindungFormatted
    {
        get; private set;
    }

    public AuswahlElementQuantifizierung Auswahlelement1NumerischSelected
    {
        get; private set;
    }

    public object? Auswahlelement1Numerisch
    {
        get
        {
            return this.__Auswahlelement1Numerisch;
        }
        set
        {
            switch (this.Auswahlelement1NumerischSelected)
            {
                case AuswahlElementQuantifizierung.QuantifizierungNumerisch:
                    this.__Auswahlelement1Numerisch = value;
                    // Unboxes to double, so an int boxed as object throws InvalidCastException.
                    // For example, assign 5.0, not 5.
                    this.Auswahlelement1NumerischFormatted = GlobalData.ToString((double)value!, 6, 2, true);
                    break;
                case AuswahlElementQuantifizierung.QuantifizierungText:
                    this.__Auswahlelement1Numerisch = value;
                    // The text alternative is cast to string and formatted with 30, so null passes
                    // the cast.
                    this.Auswahlelement1NumerischFormatted = GlobalData.ToString((string)value!, 30);
                    break;
                // With an unhandled selection the old value stays, but IsSet below is still
                // raised.
                default:
                    break;
            }
            this.Auswahlelement1NumerischIsSet = true;
        }
    }

    public string Auswahlelement1NumerischFormatted
    {
        get; private set;
    }

    public AuswahlElementQuantifizierung Auswahlelement2NumerischSelected
    {
        get; private set;
    }

    public object? Auswahlelement2Numerisch
    {
        get
        {
            return this.__Auswahlelement2Numerisch;
        }
        set
        {
            // Same logic as slot 1, but driven by Auswahlelement2NumerischSelected, which only
            // SetAuswahlelement2 changes.
            switch (this.Auswahlelement2NumerischSelected)
            {
                case AuswahlElementQuantifizierung.QuantifizierungNumerisch:
                    this.__Auswahlelement2Numerisch = value;
                    this.Auswahlelement2NumerischFormatted = GlobalData.ToString((double)value!, 6, 2, true);
                    break;
                case AuswahlElementQuantifizierung.QuantifizierungText:
                    this.__Auswahlelement2Numerisch = value;
                    this.Auswahlelement2NumerischFormatted = GlobalData.ToString((string)value!, 30);
                    break;
                default:
                    break;
            }
            this.Auswahlelement2NumerischIsSet = true;
        }
    }

    public string Auswahlelement2NumerischFormatted
    {
        get; private set;
    }

    public string? Streckenschaden
    {
        get
        {
            return this.__Streckenschaden;
        }
        set
        {
            this.__Streckenschaden = value;
            this.StreckenschadenFormatted = GlobalData.ToString(value, 1);
            this.StreckenschadenIsSet = true;
        }
    }

    public string StreckenschadenFormatted
    {
        get; private set;
    }

    public int StreckenschadenLfdNr
    {
        get
        {
            return this.__StreckenschadenLfdNr;
        }
        set
        {
            this.__StreckenschadenLfdNr = value;
            // The running number is kept apart from the Streckenschaden code and formatted on its
            // own.
            this.StreckenschadenLfdNrFormatted = GlobalData.ToString(value, 3, true);
            this.StreckenschadenLfdNrIsSet = true;
        }
    }

    public string StreckenschadenLfdNrFormatted
    {
        get; private set;
    }

    public int PositionVon
    {
        get
        {
            return this.__PositionVon;
        }
        set
        {
            this.__PositionVon = value;
            this.PositionVonFormatted = GlobalData.ToString(value, 2, true);
            this.PositionVonIsSet = true;
        }
    }

    public string PositionVonFormatted
    {
        get; private set;
    }

    public int PositionBis
    {
        get
        {
            return this.__PositionBis;
        }
        set
        {
            this.__PositionBis = value;
            this.PositionBisFormatted = GlobalData.ToString(value, 2, true);
            this.PositionBisIsSet = true;
        }
    }

    public string PositionBisFormatted
    {
        get; private set;
    }

    public string? GrundAbbruch
    {
        get
        {
            return this.__GrundAbbruch;
        }
        set
        {
            this.__GrundAbbruch = value;
            this.GrundAbbruchFormatted = GlobalData.ToString(value, 2);
            this.GrundAbbruchIsSet = true;
        }
    }

    public string GrundAbbruchFormatted
    {
        get; private set;
    }

    public string? BezeichnungSanierung
    {
        get
        {
            return this.__BezeichnungSanierung;
        }
        set
        {
            this.__BezeichnungSanierung = value;
            this.BezeichnungSanierungFormatted = GlobalData.ToString(value, 5);
            this.BezeichnungSanierungIsSet = true;
        }
    }

    public string BezeichnungSanierungFormatted
    {
        get; private set;
    }

    public AuswahlElementSanierung AuswahlelementSanierungSelected
    {
        get; private set;
    }

    /// <summary>
    /// Stored and formatted the same way whichever renovation alternative is selected.
    /// </summary>
    public string? AuswahlelementSanierung
    {
        get
        {
            return this.__AuswahlelementSanierung;
        }
        set
        {
            this.__AuswahlelementSanierung = value;
            this.AuswahlelementSanierungFormatted = GlobalData.ToString(value, 2);
            this.AuswahlelementSanierungIsSet = true;
        }
    }

    public string AuswahlelementSanierungFormatted
    {
        get; private set;
    }

    public int QZustandSanierung
    {
        get
        {
            return this.__QZustandSanierung;
        }
        set
        {
            this.__QZustandSanierung = value;
            this.QZustandSanierungFormatted = GlobalData.ToString(value, 4, true);
            this.QZustandSanierungIsSet = true;
        }
    }

    public string QZustandSanierungFormatted
    {
        get; private set;
    }

    public string? RVerfahrenSanierung
    {
        get
        {
            return this.__RVerfahrenSanierung;
        }
        set
        {
            this.__RVerfahrenSanierung = value;
            this.RVerfahrenSanierungFormatted = GlobalData.ToString(value, 2);
            this.RVerfahrenSanierungIsSet = true;
        }
    }

    public string RVerfahrenSanierungFormatted
    {
        get; private set;
    }

    public string? Fotodatei
    {
        get
        {
            return this.__Fotodatei;
        }
        set
        {
            this.__Fotodatei = value;
            // The file name gets the largest numeric argument in this class, 255.
            this.FotodateiFormatted = GlobalData.ToString(value, 255);
            this.FotodateiIsSet = true;
        }
    }

    public string FotodateiFormatted
    {
        get; private set;
    }

    public string? FotoSpeichermedium
    {
        get
        {
            return this.__FotoSpeichermedium;
        }
        set
        {
            this.__FotoSpeichermedium = value;
            this.FotoSpeichermediumFormatted = GlobalData.ToString(value, 5);
            this.FotoSpeichermediumIsSet = true;
        }
    }

    public string FotoSpeichermediumFormatted
    {
        get; private set;
    }

    public string? Fotonummer
    {
        get
        {
            return this.__Fotonummer;
        }
        set
        {
            this.__Fotonummer = value;
            this.FotonummerFormatted = GlobalData.ToString(value, 20);
            this.FotonummerIsSet = true;
        }
    }

    public string FotonummerFormatted
    {
        get; private set;
    }

    public string? Kommentar
    {
        get
        {
            return this.__Kommentar;
        }
        set
        {
            this.__Kommentar = value;
            // Kommentar passes no numeric argument, unlike the other string fields with a
            // Formatted copy.
            this.KommentarFormatted = GlobalData.ToString(value);
            this.KommentarIsSet = true;
        }
    }

    public string KommentarFormatted
    {
        get; private set;
    }

    /// <summary>
    /// A plain property with no Formatted string or IsSet flag, so nothing here records whether it
    /// was assigned.
    /// </summary>
    public Klassifizierung Klassifizierung
    {
        get; set;
    }

    public int Gruppe
    {
        get
        {
            return this.__Gruppe;
        }
        set
        {
            this.__Gruppe = value;
            this.GruppeFormatted = GlobalData.ToString(value, 2, true);
            this.GruppeIsSet = true;
        }
    }

    public string GruppeFormatted
    {
        get; private set;
    }

    #endregion

    /// <summary>
    /// Maps an element name to the kind of quantification. The slot 1 and slot 2 names give the
    /// same result, so the caller must track which slot a name came from to choose
    /// SetAuswahlelement1 or SetAuswahlelement2. Matching is exact and case-sensitive; any other
    /// name, including null, throws System.Exception with the method name as its message.
    /// </summary>
    public static AuswahlElementQuantifizierung GetAuswahlQuantifizierungElement(string s)
    {
        switch (s)
        {
            case "Quantifizierung1Numerisch":
            case "Quantifizierung2Numerisch":
                return AuswahlElementQuantifizierung.QuantifizierungNumerisch;
            case "Quantifizierung1Text":
            case "Quantifizierung2Text":
                return AuswahlElementQuantifizierung.QuantifizierungText;
            default:
                throw new System.Exception("GetAuswahlQuantifizierungElement");
        }
    }

    /// <summary>
    /// Maps the two renovation element names to their enum values. Any other string, or null,
    /// throws System.Exception.
    /// </summary>
    public static AuswahlElementSanierung GetAuswahlSanierungElement(string s)
    {
        switch (s)
        {
            case "BAKZustandSanierung":
                return AuswahlElementSanierung.BAKZustandSanierung;
            case "BALZustandSanierung":
                return AuswahlElementSanierung.BALZustandSanierung;
            default:
                throw new System.Exception("GetAuswahlSanierungElement");
        }
    }

    /// <summary>
    /// Maps the four timecode element names to their alternatives. Any unknown name throws, so a
    /// caller that gets an unexpected element stops before SetAuswahlelement runs.
    /// </summary>
    public static AuswahlElementTimeCode GetAuswahlTimecodeElement(string s)
    {
        switch (s)
        {
            case "Timecode":
                return AuswahlElementTimeCode.Timecode;
            case "Frame":
                return AuswahlElementTimeCode.Frame;
            case "Videozaehler":
                return AuswahlElementTimeCode.Videozaehler;
            case "Parameter":
                return AuswahlElementTimeCode.Parameter;
            default:
                throw new System.Exception("GetAuswahlTimecodeElement");
        }
    }

    /// <summary>
    /// Element names relative to AbsolutePath, mostly equal to the property names.
    /// </summary>
    public static string StationPath
    {
        get
        {
            return "Station";
        }
    }

    /// <summary>
    /// The timecode alternatives' names are exactly the strings GetAuswahlTimecodeElement accepts,
    /// so each one maps back to its enum value.
    /// </summary>
    public static string AuswahlelementTimecodePathTimeCode
    {
        get
        {
            return "Timecode";
        }
    }

    public static string AuswahlelementTimecodePathFrame
    {
        get
        {
            return "Frame";
        }
    }

    public static string AuswahlelementTimecodePathVideozaehler
    {
        get
        {
            return "Videozaehler";
        }
    }

    public static string AuswahlelementTimecodePathParameter
    {
        get
        {
            return "Parameter";
        }
    }

    public static string InspektionsKodePath
    {
        get
        {
            return "InspektionsKode";
        }
    }

    public static string Charakterisierung1Path
    {
        get
        {
            return "Charakterisierung1";
        }
    }

    public static string Charakterisierung2Path
    {
        get
        {
            return "Charakterisierung2";
        }
    }

    public static string VerbindungPath
    {
        get
        {
            return "Verbindung";
        }
    }

    /// <summary>
    /// These four names are the inputs GetAuswahlQuantifizierungElement recognizes. The 1 or 2 in
    /// the name is the only place the slot is encoded.
    /// </summary>
    public static string AuswahlelementQuantifizierungPath1Numerisch
    {
        get
        {
            return "Quantifizierung1Numerisch";
        }
    }

    public static string AuswahlelementQuantifizierungPath1Text
    {
        get
        {
            return "Quantifizierung1Text";
        }
    }

    public static string AuswahlelementQuantifizierungPath2Numerisch
    {
        get
        {
            return "Quantifizierung2Numerisch";
        }
    }

    public static string AuswahlelementQuantifizierungPath2Text
    {
        get
        {
            return "Quantifizierung2Text";
        }
    }

    public static string StreckenschadenPath
    {
        get
        {
            return "Streckenschaden";
        }
    }

    public static string StreckenschadenLfdNrPath
    {
        get
        {
            return "StreckenschadenLfdNr";
        }
    }

    public static string PositionVonPath
    {
        get
        {
            return "PositionVon";
        }
    }

    public static string PositionBisPath
    {
        get
        {
            return "PositionBis";
        }
    }

    public static string GrundAbbruchPath
    {
        get
        {
            return "GrundAbbruch";
        }
    }

    public static string BezeichnungSanierungPath
    {
        get
        {
            return "BezeichnungSanierung";
        }
    }

    /// <summary>
    /// Matches the strings accepted by GetAuswahlSanierungElement.
    /// </summary>
    public static string AuswahlelementSanierungPathBAK
    {
        get
        {
            return "BAKZustandSanierung";
        }
    }

    public static string AuswahlelementSanierungPathBAL
    {
        get
        {
            return "BALZustandSanierung";
        }
    }

    public static string QZustandSanierungPath
    {
        get
        {
            return "QZustandSanierung";
        }
    }

    public static string RVerfahrenSanierungPath
    {
        get
        {
            return "RVerfahrenSanierung";
        }
    }

    public static string FotodateiPath
    {
        get
        {
            return "Fotodatei";
        }
    }

    public static string FotoSpeichermediumPath
    {
        get
        {
            return "FotoSpeichermedium";
        }
    }

    public static string FotonummerPath
    {
        get
        {
            return "Fotonummer";
        }
    }

    public static string KommentarPath
    {
        get
        {
            return "Kommentar";
        }
    }

    /// <summary>
    /// The element name for Klassifizierung, which, unlike the other fields, has no Formatted or
    /// IsSet companion.
    /// </summary>
    public static string KlassifizierungPath
    {
        get
        {
            return "Klassifizierung";
        }
    }

    public static string GruppePath
    {
        get
        {
            return "Gruppe";
        }
    }

    /// <summary>
    /// Goes through Rohrleitung and Inspektionsdaten, unlike the node blocks that sit directly
    /// under Knoten. Each step needs the ns namespace mapping when evaluated.
    /// </summary>
    public static string AbsolutePath
    {
        get
        {
            return "/ns:Identifikation" +
                "/ns:Datenkollektive" +
                "/ns:Zustandsdatenkollektiv" +
                "/ns:InspizierteAbwassertechnischeAnlage" +
                "/ns:OptischeInspektion" +
                "/ns:Rohrleitung" +
                "/ns:Inspektionsdaten" +
                "/ns:RZustand";
        }
    }

    /// <summary>
    /// The last step of AbsolutePath, without the prefix.
    /// </summary>
    public static string RelativePath
    {
        get
        {
            return "RZustand";
        }
    }
}
