/*
 * Declares an empty CAD settings class with only a parameterless constructor.
 */
using MyUtilities;

namespace Inventory.CAD
{
    public class Settings
    {
        public Settings()
        {
        }
    }
}
