/*
 * Splits column reordering into a caller-facing contract and a view contract. Callers open the
 * dialog either with flat lists (all columns, the displayed ones, a header and optional fixed
 * columns) or with a ColumnGroupCollection. They get a DialogResult back and can read the
 * resulting column names and listen for FormClosed. The view raises only button, group and closing
 * events and exposes its grid, group combo box and caption.
 */
using Inventory.Model.ColumnsGroups;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Inventory.View.DataGridViewColumnReorderingControl
{
    interface IDataGridViewColumnReordering
    {
        event Action FormClosed;

        IList<string> ResultColumnNameCollection { get; }
        DialogResult OpenForm(IEnumerable<string> allColumns, IList<string> displayedColumns, string headerText, IEnumerable<string> fixedColumns = null);
        DialogResult OpenForm(ColumnGroupCollection columns, string headerText);
    }

    public interface IDataGridViewColumnReorderingView
    {
        event Action ButtonOk_Click;
        event Action CreateNewGroup;
        event Action DeleteGroup;
        event Action ButtonMoveUp_Click;
        event Action ButtonMoveDown_Click;
        event Action ButtonToggle_Click;
        event Action ButtonResetOrder_Click;
        event Action ClosingStarted;

        /// <summary>
        /// Основной dataGridView используемый для отображения колонок
        /// </summary>
        DataGridView DataGridViewMain { get; }

        ComboBox Groups { get; }
        string FormText { set; }
    }
}
