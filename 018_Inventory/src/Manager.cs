using Isybau2015.IsybauStructure;

namespace Inventory;

/// <summary>
/// The data of one inventory session: the loaded ISYBAU structure, shared by all tabs.
/// </summary>
public class Manager
{
    private static Manager _instance;
    public static Manager Instance => _instance ??= new Manager();

    public IsybauStructureManager IsybauManager { get; } = new IsybauStructureManager();

    /// <summary>
    /// Raised after files were loaded or objects added.
    /// </summary>
    public event Action StructureChanged;

    private Manager()
    {
        IsybauManager.StructureChanged += () => StructureChanged?.Invoke();
    }

    /// <summary>
    /// Starts a new session with no data loaded.
    /// </summary>
    internal static void Reset()
    {
        _instance?.IsybauManager.Dispose();
        _instance = null;
    }
}
