/*
 * Holds the assessment values of an inspected node. Next to each raw value it keeps a preformatted
 * string and a flag that records whether a setter has ever run. Each setter stores the value,
 * rebuilds the matching Formatted property through GlobalData.ToString with arguments chosen per
 * field, and raises the IsSet flag, so the three stay in step as long as values are written
 * through the public setters. The static Path properties give the element name of each value and
 * the XPath-style location of the whole block, whose ns prefix a caller must bind to a namespace.
 */
using Isybau2015.Isybau2015;
using System;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens;

public class Bewertung
{
    #region properties

    /// <summary>
    /// Backing field for Bewertungsverfahren. Its IsSet flag turns true on the first assignment
    /// even when null is assigned, so the flag means "assigned", not "non-empty".
    /// </summary>
    private string? __Bewertungsverfahren;

    /// <summary>
    /// None of the IsSet flags is ever reset to false in this class once a setter has run.
    /// </summary>
    public bool BewertungsverfahrenIsSet
    {
        get; private set;
    } = false;

    /// <summary>
    /// A DateTime can't be null and starts as default(DateTime), so BewertungsdatumIsSet is the
    /// only way to tell an unset date from that value.
    /// </summary>
    private System.DateTime __Bewertungsdatum;

    public bool BewertungsdatumIsSet
    {
        get; private set;
    } = false;

    private string? __MassgebenderSchaden;

    public bool MassgebenderSchadenIsSet
    {
        get; private set;
    } = false;

    /// <summary>
    /// Numeric backing fields start at 0, which is also a valid value, so read the matching IsSet
    /// flag to tell "never set" from "set to zero".
    /// </summary>
    private double __MassgebendeQuantifizierung;

    public bool MassgebendeQuantifizierungIsSet
    {
        get; private set;
    } = false;

    private int __ZahlVorlaeufig;

    public bool ZahlVorlaeufigIsSet
    {
        get; private set;
    } = false;

    private int __Zusatzpunkte;

    public bool ZusatzpunkteIsSet
    {
        get; private set;
    } = false;

    private int __ZahlEndgueltig;

    public bool ZahlEndgueltigIsSet
    {
        get; private set;
    } = false;

    private int __KlasseAutomatisch;

    public bool KlasseAutomatischIsSet
    {
        get; private set;
    } = false;

    private int __KlasseManuell;

    public bool KlasseManuellIsSet
    {
        get; private set;
    } = false;

    #endregion

    #region constructors

    /// <summary>
    /// Parent is required here and can't be replaced later because its setter is private.
    /// </summary>
    public Bewertung(Knoten parent)
    {
        Parent = parent;
        // The Formatted properties have no initializer of their own, so before the first setter
        // call they hold whatever this call leaves.
        PropertiesInitializer.InitializeAll(this, "", "Formatted");
    }

    #endregion

    #region properties

    public Knoten Parent
    {
        get; private set;
    }

    public string? Bewertungsverfahren
    {
        get
        {
            return this.__Bewertungsverfahren;
        }
        set
        {
            this.__Bewertungsverfahren = value;
            // Every setter rebuilds its Formatted copy, so assigning the raw value through the
            // property never leaves a stale string behind.
            this.BewertungsverfahrenFormatted = GlobalData.ToString(value, 1);
            this.BewertungsverfahrenIsSet = true;
        }
    }

    public string BewertungsverfahrenFormatted
    {
        get; private set;
    }

    public System.DateTime Bewertungsdatum
    {
        get
        {
            return this.__Bewertungsdatum;
        }
        set
        {
            this.__Bewertungsdatum = value;
            // The date is formatted with the Date variant of IsybauDateTimeFormat instead of the
            // numeric arguments the other fields use.
            this.BewertungsdatumFormatted = GlobalData.ToString(value, IsybauDateTimeFormat.Date);
            this.BewertungsdatumIsSet = true;
        }
    }

    public string BewertungsdatumFormatted
    {
        get; private set;
    }

    public string? MassgebenderSchaden
    {
        get
        {
            return this.__MassgebenderSchaden;
        }
        set
        {
            this.__MassgebenderSchaden = value;
            this.MassgebenderSchadenFormatted = GlobalData.ToString(value, 10);
            this.MassgebenderSchadenIsSet = true;
        }
    }

    public string MassgebenderSchadenFormatted
    {
        get; private set;
    }

    public double MassgebendeQuantifizierung
    {
        get
        {
            return this.__MassgebendeQuantifizierung;
        }
        set
        {
            this.__MassgebendeQuantifizierung = value;
            // This field uses the two-number-plus-flag overload, with the same arguments 6, 2,
            // true that RZustand passes for its numeric quantifications.
            this.MassgebendeQuantifizierungFormatted = GlobalData.ToString(value, 6, 2, true);
            this.MassgebendeQuantifizierungIsSet = true;
        }
    }

    public string MassgebendeQuantifizierungFormatted
    {
        get; private set;
    }

    public int ZahlVorlaeufig
    {
        get
        {
            return this.__ZahlVorlaeufig;
        }
        set
        {
            this.__ZahlVorlaeufig = value;
            this.ZahlVorlaeufigFormatted = GlobalData.ToString(value, 3, true);
            this.ZahlVorlaeufigIsSet = true;
        }
    }

    public string ZahlVorlaeufigFormatted
    {
        get; private set;
    }

    public int Zusatzpunkte
    {
        get
        {
            return this.__Zusatzpunkte;
        }
        set
        {
            this.__Zusatzpunkte = value;
            this.ZusatzpunkteFormatted = GlobalData.ToString(value, 3, true);
            this.ZusatzpunkteIsSet = true;
        }
    }

    public string ZusatzpunkteFormatted
    {
        get; private set;
    }

    public int ZahlEndgueltig
    {
        get
        {
            return this.__ZahlEndgueltig;
        }
        set
        {
            this.__ZahlEndgueltig = value;
            this.ZahlEndgueltigFormatted = GlobalData.ToString(value, 3, true);
            this.ZahlEndgueltigIsSet = true;
        }
    }

    public string ZahlEndgueltigFormatted
    {
        get; private set;
    }

    public int KlasseAutomatisch
    {
        get
        {
            return this.__KlasseAutomatisch;
        }
        set
        {
            this.__KlasseAutomatisch = value;
            this.KlasseAutomatischFormatted = GlobalData.ToString(value, 1, true);
            this.KlasseAutomatischIsSet = true;
        }
    }

    public string KlasseAutomatischFormatted
    {
        get; private set;
    }

    public int KlasseManuell
    {
        get
        {
            return this.__KlasseManuell;
        }
        set
        {
            this.__KlasseManuell = value;
            this.KlasseManuellFormatted = GlobalData.ToString(value, 0, true);
            this.KlasseManuellIsSet = true;
        }
    }

    public string KlasseManuellFormatted
    {
        get; private set;
    }

    /// <summary>
    /// Empties only the formatted text: KlasseManuell keeps its value and KlasseManuellIsSet stays
    /// true, so any check on the flag still sees the class as set.
    /// </summary>
    public void ClearKlasseManuell()
    {
        this.KlasseManuellFormatted = "";
    }

    #endregion

    /// <summary>
    /// Element names relative to AbsolutePath. Each one matches the name of the property it stands
    /// for.
    /// </summary>
    public static string BewertungsverfahrenPath
    {
        get
        {
            return "Bewertungsverfahren";
        }
    }

    public static string BewertungsdatumPath
    {
        get
        {
            return "Bewertungsdatum";
        }
    }

    public static string MassgebenderSchadenPath
    {
        get
        {
            return "MassgebenderSchaden";
        }
    }

    public static string MassgebendeQuantifizierungPath
    {
        get
        {
            return "MassgebendeQuantifizierung";
        }
    }

    public static string ZahlVorlaeufigPath
    {
        get
        {
            return "ZahlVorlaeufig";
        }
    }

    public static string ZusatzpunktePath
    {
        get
        {
            return "Zusatzpunkte";
        }
    }

    public static string ZahlEndgueltigPath
    {
        get
        {
            return "ZahlEndgueltig";
        }
    }

    public static string KlasseAutomatischPath
    {
        get
        {
            return "KlasseAutomatisch";
        }
    }

    public static string KlasseManuellPath
    {
        get
        {
            return "KlasseManuell";
        }
    }

    /// <summary>
    /// Joins the steps from the document root down to this element. Every step carries the ns
    /// prefix, so evaluating it needs a namespace mapping for ns.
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
                "/ns:Knoten" +
                "/ns:Bewertung";
        }
    }

    /// <summary>
    /// The last step of AbsolutePath, without the prefix.
    /// </summary>
    public static string RelativePath
    {
        get
        {
            return "Bewertung";
        }
    }
}
