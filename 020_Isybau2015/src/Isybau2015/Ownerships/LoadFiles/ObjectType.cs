namespace Isybau2015.Ownerships.LoadFiles;

/// <summary>
/// Typ des AHS-Elements.
/// </summary>
public enum ObjectType
{
    /// <summary>
    /// Kante is 0 here but 1 in MainElementType, so map by name, not number.
    /// </summary>
    Kante = 0,
    Knoten = 1,
}
