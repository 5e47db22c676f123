using System.Windows.Forms;

namespace Inventory.View.MainFormViews.Sanierung
{
    /// <summary>
    /// View for the list of renovation orders.
    /// </summary>
    public interface ISanierungView
    {
        DataGridView DGVOrderList { get; }
        /// <summary>
        /// Names of the grid columns that act as edit, delete and draw-to-drawing buttons.
        /// </summary>
        string EditColumnName { get; }
        string DeleteColumnName { get; }
        string DrawToCadColumnName { get; }
        ComboBox Stammdaten { get; }
    }
}
