/*
 * Shaft shapes visible only inside this assembly: Rund is 0 and the default, Eckig is 1.
 */
namespace Inventory.Model.Isybau96.IsybauItems
{
    enum ShaftShape 
    {
        Rund = 0,
        Eckig = 1,
    }
}
