/*
 * Main object kinds, where pipe is 1 and shaft is 2, the same numbers Pipe and Shaft return as
 * ObjektArt.
 */
namespace Inventory.Filters
{
    public enum MainObjects
    {
        PIPE = 1,
        SHAFT = 2,
    }
}
