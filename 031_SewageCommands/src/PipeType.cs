/*
 * Drainage kinds offered by SelectPipeType, which defaults to REGENWASSER.
 */
namespace SewageCommands;

public enum PipeType
{
    MISCHWASSER,
    REGENWASSER,
    SCHMUTZWASSER
}
