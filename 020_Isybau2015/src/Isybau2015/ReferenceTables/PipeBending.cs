namespace Isybau2015.ReferenceTables;

/// <summary>
/// Definiert die möglichen Biegesteifigkeiten.
/// </summary>
public enum PipeBending
{
    /// <summary>Biegesteif.</summary>
    BIEGESTEIF = 0,

    /// <summary>Biegeweich.</summary>
    BIEGEWEICH = 1
}
