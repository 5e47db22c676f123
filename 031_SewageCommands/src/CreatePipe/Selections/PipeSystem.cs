/*
 * Pipe system choices; only Druckleitung makes UserSelectOptions prompt for a pressure.
 */
namespace SewageCommands.CreatePipe.Selections;
internal enum PipeSystem
{
    Freispiegelleitung,
    Druckleitung
}
