/*
 * Base for sources that supply Bauwerksteil entries to a combo box, split into pipe codes and all
 * other codes.
 */
using MyUtilities.Forms.ComboBox2Types;

namespace Inventory.View.Orders.DataProviders
{
    internal abstract class ComboBoxDataSource
    {
        public abstract IEnumerable<ComboBoxDisplayItem> GetBauwerksteil();

        /// <summary>
        /// Only A, E, G and Z count as pipe codes. Any other value, null included, gives false.
        /// </summary>
        protected bool IsPipeBauwerksteil(string parameter)
        {
            switch (parameter)
            {
                case "A":
                case "E":
                case "G":
                case "Z":
                    return true;

                default:
                    return false;
            }
        }
    }
}
