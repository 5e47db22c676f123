/*
 * Common abstract base for the pipes and shafts the reader collects; it requires only a Name.
 */
namespace Inventory.Model.Isybau96
{
    internal abstract class Isybau96Item
    {
        public abstract string Name { get; }
    }

}
