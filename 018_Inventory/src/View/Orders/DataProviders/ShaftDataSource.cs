/*
 * Supplies the S103 entries that are not pipe codes as combo box items, through one lazily created
 * shared instance.
 */
using Isybau2015.ReferenceTables.S;
using MyUtilities.Forms.ComboBox2Types;

namespace Inventory.View.Orders.DataProviders
{
    internal class ShaftDataSource : ComboBoxDataSource
    {
        private static ShaftDataSource _Instance;
        public static ShaftDataSource Instance
        {
            get
            {
                if (_Instance == null) _Instance = new ShaftDataSource();
                return _Instance;
            }
        }

        private IEnumerable<ComboBoxDisplayItem> bauwerksteil;

        public override IEnumerable<ComboBoxDisplayItem> GetBauwerksteil()
        {
            if (bauwerksteil == null)
            {
                // Keeps the complement of PipeDataSource's filter, so each S103 entry lands in
                // exactly one of the two sources. Built once, then the cached array is returned.
                bauwerksteil = S103.Instance.Values.Where(x => !IsPipeBauwerksteil(x.Key)).Select(x => new ComboBoxDisplayItem(x.Key, x.Value)).ToArray();
            }
            return bauwerksteil;
        }
    }
}
