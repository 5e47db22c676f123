/*
 * Windows Forms dialog that exposes its order and object-selection controls to a controller
 * through IObjectSelectionView.
 */
using System;
using System.Windows.Forms;

namespace Inventory.View.Orders.ObjectsSelection
{
    public partial class ObjectSelectionView : Form, IObjectSelectionView
    {
        public ObjectSelectionView()
        {
            InitializeComponent();
        }

        public event Action Cancel;

        public event Action ClickOk;

        public RadioButton ExistingOrder => radioButtonExistingOrder;

        public CheckBox IncludePipes => checkBoxPipes;

        public CheckBox IncludeShafts => checkBoxShafts;

        public ComboBox Orders => comboBoxOrders;

        public CheckedListBox Pipes => checkedListBoxPipes;

        public CheckedListBox Shafts => checkedListBoxShafts;

        /// <summary>
        /// Raises ClickOk before closing, so the handler reads the controls while they still hold
        /// the user's choices.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            ClickOk?.Invoke();
            Close();
        }

        /// <summary>
        /// Only closes the form, so no result is written.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
