/*
 * Read-only view of one damage observation: its distance, inspection code, the Ch1 and Ch2
 * strings, and whether it is an edge or a node object.
 */
using Isybau2015.Isybau2015.ReferenceTableEnums;

namespace Isybau2015.Identifikations.Datenkollektivs.Zustandsdatenkollektivs.InspizierteAbwassertechnischeAnlagens.OptischeInspektions
{
    public interface IDamageStation
    {
        double Distance { get; }
        string InspectionCode { get; }
        string Ch1 { get; }
        string Ch2 { get; }
        G100_Objektart ObjektType { get; }
    }
}
