/*
 * Gives the controller access to the designer-built grid, count label and autocomplete text box
 * through IGlobalDataView; the count label can only be written.
 */
using System.Windows.Forms;

namespace Inventory.View.GlobalDataControl
{
    public partial class GlobalDataView : UserControl, IGlobalDataView
    {
        #region public methods

        public GlobalDataView()
        {
            InitializeComponent();
        }
        #endregion

        #region public properties
        public DataGridView DataGridViewMain { get { return dataGridView; } }

        public string LabelCount { set { labelCount.Text = value; } }
        public TextBox TextBoxAutocomplete { get { return textBoxAutocomplete; } }

        #endregion
    }
}
