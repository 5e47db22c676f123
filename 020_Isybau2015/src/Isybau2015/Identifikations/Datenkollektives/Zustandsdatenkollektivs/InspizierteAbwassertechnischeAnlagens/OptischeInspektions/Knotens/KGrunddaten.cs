/*
 * Holds two basic values of an inspected node. Each value is stored together with a preformatted
 * string and an IsSet flag, and its setter updates all three at once. The static Path properties
 * name the elements and the block's prefixed location under the node.
 */
using Isybau2015.Isybau2015;

namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens;

public class KGrunddaten
{
    #region properties

    /// <summary>
    /// Assigning null still raises InnenschutzIsSet, so the flag records an assignment, not a
    /// non-empty value.
    /// </summary>
    private string? __Innenschutz;

    public bool InnenschutzIsSet
    {
        get; private set;
    } = false;

    /// <summary>
    /// Starts at 0, so ArtAuskleidungIsSet is what tells an unset value from an explicit 0.
    /// </summary>
    private int __ArtAuskleidung;

    public bool ArtAuskleidungIsSet
    {
        get; private set;
    } = false;

    #endregion

    #region constructors

    /// <summary>
    /// The owning Knoten is fixed here and can't be changed afterwards.
    /// </summary>
    public KGrunddaten(Knoten parent)
    {
        Parent = parent;
        // Before any setter runs, the Formatted strings hold whatever this call leaves.
        PropertiesInitializer.InitializeAll(this, "", "Formatted");
    }

    #endregion

    #region properties

    public Knoten Parent
    {
        get; private set;
    }

    public string? Innenschutz
    {
        get
        {
            return this.__Innenschutz;
        }
        set
        {
            this.__Innenschutz = value;
            this.InnenschutzFormatted = GlobalData.ToString(value, 7);
            this.InnenschutzIsSet = true;
        }
    }

    public string InnenschutzFormatted
    {
        get; private set;
    }

    public int ArtAuskleidung
    {
        get
        {
            return this.__ArtAuskleidung;
        }
        set
        {
            this.__ArtAuskleidung = value;
            this.ArtAuskleidungFormatted = GlobalData.ToString(value, 1, true);
            this.ArtAuskleidungIsSet = true;
        }
    }

    public string ArtAuskleidungFormatted
    {
        get; private set;
    }

    #endregion

    public static string InnenschutzPath
    {
        get
        {
            return "Innenschutz";
        }
    }

    public static string ArtAuskleidungPath
    {
        get
        {
            return "ArtAuskleidung";
        }
    }

    /// <summary>
    /// The ns prefix on each step needs a namespace mapping when the path is evaluated.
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
                "/ns:KGrunddaten";
        }
    }

    public static string RelativePath
    {
        get
        {
            return "KGrunddaten";
        }
    }
}
