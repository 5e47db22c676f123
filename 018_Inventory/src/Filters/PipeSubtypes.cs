/*
 * Pipe subtype filter, where ALL takes -1 so it cannot collide with the subtypes 0 and 1.
 */
namespace Inventory.Filters
{
    public enum PipeSubtypes
    {
        ALL = -1,
        HALTUNG = 0,
        LEITUNG = 1
    };
}
