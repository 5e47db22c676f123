/*
 * Shaft subtype filter, where ALL takes -1 so it cannot collide with the subtypes 0 to 2.
 */
namespace Inventory.Filters
{
    public enum ShaftSubtypes
    {
        ALL = -1,
        SCHACHT = 0,
        ANSCHLUSSPUNKT = 1,
        BAUWERK = 2,
    }
}
