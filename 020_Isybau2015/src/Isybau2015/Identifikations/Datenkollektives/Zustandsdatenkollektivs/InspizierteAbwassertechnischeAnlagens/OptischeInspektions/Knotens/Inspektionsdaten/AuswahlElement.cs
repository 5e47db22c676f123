/*
 * Selector enums for node inspection data: numeric or text quantification, one of two
 * rehabilitation codes, and four time-code kinds, each numbered from zero in declaration order.
 */
namespace Isybau2015.Identifikations.Datenkollektives.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions.Knotens.Inspektionsdaten
{
    public enum AuswahlElementQuantifizierung
    {
        QuantifizierungNumerisch,
        QuantifizierungText
    }

    public enum AuswahlElementSanierung
    {
        DAKZustandSanierung,
        DALZustandSanierung
    }

    public enum AuswahlElementTimeCode
    {
        Timecode,
        Frame,
        Videozaehler,
        Parameter
    }
}
