/*
 * Holds one Liegenschaft record of the Admindaten block as seven optional text fields. Each field
 * is kept three ways: the raw value, a copy passed through GlobalData.ToString, and a flag showing
 * whether its setter has run. The static Path members name each field's element, while
 * AbsolutePath and RelativePath locate the record itself, so reading or writing code can address
 * it in the XML. The constructor links the record to its Admindaten parent and seeds every
 * Formatted copy with an empty string.
 */
namespace Isybau2015.Identifikations.Admindatens
{
  public class Liegenschaft
  {
    private string? __Liegenschaftsnummer;
    public string? Liegenschaftsnummer
    {
      get { return __Liegenschaftsnummer; }
      // Every setter here follows one order: store the raw value, recompute the Formatted copy,
      // then set IsSet. IsSet turns true even when null is assigned, and nothing resets it, so it
      // records that a value was supplied, not that one is present.
      set
      {
        __Liegenschaftsnummer = value;
        LiegenschaftsnummerFormatted = GlobalData.ToString(value, 20);
        LiegenschaftsnummerIsSet = true;
      }
    }
    public bool LiegenschaftsnummerIsSet { get; private set; } = false;
    public string? LiegenschaftsnummerFormatted { get; private set; }
    private string? __Objektnummer;
    public string? Objektnummer
    {
      get { return __Objektnummer; }
      set
      {
        __Objektnummer = value;
        ObjektnummerFormatted = GlobalData.ToString(value, 4);
        ObjektnummerIsSet = true;
      }
    }
    public bool ObjektnummerIsSet { get; private set; } = false;
    public string? ObjektnummerFormatted { get; private set; }
    private string? __Liegenschaftsbezeichnung;
    public string? Liegenschaftsbezeichnung
    {
      get { return __Liegenschaftsbezeichnung; }
      set
      {
        __Liegenschaftsbezeichnung = value;
        LiegenschaftsbezeichnungFormatted = GlobalData.ToString(value, 255);
        LiegenschaftsbezeichnungIsSet = true;
      }
    }
    public bool LiegenschaftsbezeichnungIsSet { get; private set; } = false;
    public string? LiegenschaftsbezeichnungFormatted { get; private set; }
    private string? __Liegenschaftsstrasse;
    public string? Liegenschaftsstrasse
    {
      get { return __Liegenschaftsstrasse; }
      set
      {
        __Liegenschaftsstrasse = value;
        LiegenschaftsstrasseFormatted = GlobalData.ToString(value, 40);
        LiegenschaftsstrasseIsSet = true;
      }
    }
    public bool LiegenschaftsstrasseIsSet { get; private set; } = false;
    public string? LiegenschaftsstrasseFormatted { get; private set; }
    private string? __LiegenschaftsPLZ;
    public string? LiegenschaftsPLZ
    {
      get { return __LiegenschaftsPLZ; }
      set
      {
        __LiegenschaftsPLZ = value;
        LiegenschaftsPLZFormatted = GlobalData.ToString(value, 5);
        LiegenschaftsPLZIsSet = true;
      }
    }
    public bool LiegenschaftsPLZIsSet { get; private set; } = false;
    public string? LiegenschaftsPLZFormatted { get; private set; }
    private string? __Liegenschaftsort;
    public string? Liegenschaftsort
    {
      get { return __Liegenschaftsort; }
      set
      {
        __Liegenschaftsort = value;
        LiegenschaftsortFormatted = GlobalData.ToString(value, 40);
        LiegenschaftsortIsSet = true;
      }
    }
    public bool LiegenschaftsortIsSet { get; private set; } = false;
    public string? LiegenschaftsortFormatted { get; private set; }
    private string? __Liegenschaftsnutzung;
    public string? Liegenschaftsnutzung
    {
      get { return __Liegenschaftsnutzung; }
      set
      {
        __Liegenschaftsnutzung = value;
        // Liegenschaftsnutzung is the only field here formatted through the GlobalData.ToString
        // overload without a numeric argument.
        LiegenschaftsnutzungFormatted = GlobalData.ToString(value);
        LiegenschaftsnutzungIsSet = true;
      }
    }
    public bool LiegenschaftsnutzungIsSet { get; private set; } = false;
    public string? LiegenschaftsnutzungFormatted { get; private set; }

    #region Properties

    /// <summary>
    /// The Path members return bare element names with no ns prefix, unlike AbsolutePath.
    /// </summary>
    public static string LiegenschaftsnummerPath { get { return "Liegenschaftsnummer"; } }
    public static string ObjektnummerPath { get { return "Objektnummer"; } }
    public static string LiegenschaftsbezeichnungPath { get { return "Liegenschaftsbezeichnung"; } }
    public static string LiegenschaftsstrassePath { get { return "Liegenschaftsstrasse"; } }
    public static string LiegenschaftsPLZPath { get { return "LiegenschaftsPLZ"; } }
    public static string LiegenschaftsortPath { get { return "Liegenschaftsort"; } }
    public static string LiegenschaftsnutzungPath { get { return "Liegenschaftsnutzung"; } }

    #endregion

    public Liegenschaft(Admindaten parent)
    {
      this.Parent = parent;
      // Because of this seeding, a Formatted property read before its setter runs gives an empty
      // string rather than null, while the matching IsSet flag is still false.
      this.LiegenschaftsnummerFormatted = "";
      this.ObjektnummerFormatted = "";
      this.LiegenschaftsbezeichnungFormatted = "";
      this.LiegenschaftsstrasseFormatted = "";
      this.LiegenschaftsPLZFormatted = "";
      this.LiegenschaftsortFormatted = "";
      this.LiegenschaftsnutzungFormatted = "";

    }

    public Admindaten Parent { get; private set; }
    /// <summary>
    /// AbsolutePath is an XPath from the document root whose steps carry the ns prefix, which the
    /// querying code has to bind to a namespace; RelativePath is the element name alone.
    /// </summary>
    public static string AbsolutePath { get { return "/ns:Identifikation/ns:Admindaten/ns:Liegenschaft"; } }
    public static string RelativePath { get { return "Liegenschaft"; } }
  }
}
