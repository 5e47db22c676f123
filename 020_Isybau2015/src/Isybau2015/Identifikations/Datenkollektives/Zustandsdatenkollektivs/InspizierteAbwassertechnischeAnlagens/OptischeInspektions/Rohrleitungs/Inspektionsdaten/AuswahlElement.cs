/*
 * Selector enums for pipe inspection data, matching the node variant except that the
 * rehabilitation choice holds the BAK and BAL variants instead.
 */
namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Rohrleitungs.Inspektionsdaten
{
    public enum AuswahlElementQuantifizierung
    {
        QuantifizierungNumerisch,
        QuantifizierungText
    }

    public enum AuswahlElementSanierung
    {
        BAKZustandSanierung,
        BALZustandSanierung
    }

    public enum AuswahlElementTimeCode
    {
        Timecode,
        Frame,
        Videozaehler,
        Parameter
    }
}
