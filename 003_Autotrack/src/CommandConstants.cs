namespace Autotrack;

/// <summary>
/// Group and command names of myCommands (constants, as the attributes need them); each name is
/// its method's name without the "Command_" prefix.
/// </summary>
public static class CommandConstants
{
    public const string Group = "Autotrack";
    public const string VehicleSelectorNew = "123DCNeu";
    public const string VehicleSelectorNewDefault = "123DCNeuDefault";
    public const string VehicleSelectorDiagnose = "VehicleSelectorDiagnose";
    public const string VehicleSelectorOutlineDebug = "OutlineDebug";
    public const string VehicleSelectorOutlineDebugContinue = "OutlineDebugContinue";
    public const string VehicleSelectorOutlineDebugStop = "OutlineDebugStop";
}
