namespace Isybau2015.IsybauStructure.Duplicates;

/// <summary>
/// Gibt die Art des Hauptelements (Kante / Knoten) an.
/// </summary>
public enum MainElementType
{
    /// <summary>
    /// Numbering starts at 1, unlike ObjectType, where Kante is 0, so never cast between the two.
    /// </summary>
    KANTE = 1,
    KNOTEN = 2
}
