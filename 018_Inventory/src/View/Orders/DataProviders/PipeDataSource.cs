/*
 * Supplies the pipe entries of the S103 reference table as combo box items, through one lazily
 * created shared instance.
 */
using Isybau2015.ReferenceTables.S;
using MyUtilities.Forms.ComboBox2Types;

namespace Inventory.View.Orders.DataProviders
{
    internal class PipeDataSource : ComboBoxDataSource
    {
        private static PipeDataSource _Instance;
        public static PipeDataSource Instance
        {
            get
            {
                if (_Instance == null) _Instance = new PipeDataSource();
                return _Instance;
            }
        }

        private IEnumerable<ComboBoxDisplayItem> bauwerksteil;

        public override IEnumerable<ComboBoxDisplayItem> GetBauwerksteil()
        {
            if (bauwerksteil == null)
            {
                // Built on the first call and cached as an array. Later calls return that same
                // array, so later changes to S103 do not show up here.
                bauwerksteil = S103.Instance.Values.Where(x => IsPipeBauwerksteil(x.Key)).Select(x => new ComboBoxDisplayItem(x.Key, x.Value)).ToArray();
            }
            return bauwerksteil;
           
        }
    }
}
