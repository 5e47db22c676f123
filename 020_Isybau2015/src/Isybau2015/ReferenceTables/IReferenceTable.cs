using System.Collections.Generic;

namespace Isybau2015.ReferenceTables;

/// <summary>
/// Interface zur Definition einer Referenztabelle zum nachschlagen von ISYBAU-Werten.
/// </summary>
public interface IReferenceTable
{
    /// <summary>
    /// Liste der Schlüssel.
    /// </summary>
    public List<string> Keys { get; }
    /// <summary>
    /// Liste der Werte.
    /// </summary>
    public List<ReferencePair> Values { get; }

    /// <summary>
    /// Gibt zu einem Schlüssel den entsprechenden Wert zurück.
    /// </summary>
    /// <param name="key">Der Schlüssel des zu suchenden Werts.</param>
    /// <returns>Der Wert (null wenn die Tabelle keinen Wert zum Schlüssel enthält).</returns>
    public string? GetValue(string key);
}
