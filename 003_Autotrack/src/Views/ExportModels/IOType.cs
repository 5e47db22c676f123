namespace Autotrack.Views.ExportModels;

/// <summary>
/// Represents the type of IO operation - Import or Export
/// </summary>
public enum IOType
{
    /// <summary>
    /// Chooses whether a dialog imports or exports.
    /// </summary>
    Import,
    Export
}
