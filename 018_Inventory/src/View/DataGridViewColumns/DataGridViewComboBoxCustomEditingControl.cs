/*
 * Provides the combo box that the grid hosts while a custom combo cell is being edited. It
 * exchanges the value with the grid as a string, marks the cell dirty on each change, and opens
 * its drop-down as soon as editing begins.
 */
using Inventory.View.ComboBoxCustom;

namespace Inventory.View.DataGridViewColumns
{
    public class DataGridViewComboBoxCustomEditingControl : DataGridViewComboBoxCustom, IDataGridViewEditingControl
    {
        private DataGridView dgv;
        private int rowIndex;




        /// <summary>
        /// Cell styles are not applied to this control.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        public DataGridView EditingControlDataGridView
        {
            get
            {
                return dgv;
            }
            set
            {
                dgv = value;
            }
        }

        public object EditingControlFormattedValue
        {
            get
            {
                return Value;
            }
            set
            {
                // Null becomes "", so the control always receives a string.
                Value = value != null ? (string)value : "";
            }
        }

        public int EditingControlRowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return valueChanged;
            }
            set
            {
                valueChanged = value;
            }
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // The control handles every key the grid does not claim.
            return !dataGridViewWantsInputKey;
        }


        public Cursor EditingPanelCursor
        {
            get
            {
                return this.DefaultCursor;
            }
        }


        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Starting an edit counts as a change, so the value is read back when the edit ends.
            valueChanged = true;
            EditingControlFormattedValue = Value;

            // Opening the list right away means one pick followed by closing the list ends the
            // edit through the cell's DropDownClosed handler.
            toggleDropDown();//Real easy automatic trigger to Dropdown the DropDownList. //
        }


        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }

        private bool valueChanged = false;
        protected override void OnValueChanged(EventArgs e)
        {
            valueChanged = true;
            // Outside a grid, for example before the grid assigns itself, the change is only
            // recorded.
            if (this.EditingControlDataGridView != null)
                this.EditingControlDataGridView.NotifyCurrentCellDirty(true);

            base.OnValueChanged(e);
        }




    }
}
