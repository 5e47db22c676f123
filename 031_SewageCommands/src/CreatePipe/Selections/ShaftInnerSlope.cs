/*
 * Whether the shaft has an inner slope; this decides whether RAP points get selected.
 */
namespace SewageCommands.CreatePipe.Selections;
internal enum ShaftInnerSlope
{
    Exists,
    NoInnerSlope

}
