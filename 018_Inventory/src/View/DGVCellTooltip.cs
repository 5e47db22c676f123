/*
 * Shows a tooltip for DataGridView cells, with text supplied by the owner. The constructor hooks
 * the cell mouse enter and leave events. On entering a data cell, the handler asks
 * TooltipMessageRequired for a message through DGVCellTooltipEventArgs. It sets that message on
 * one ToolTip shared by all instances.
 */
using System;
using System.Windows.Forms;

namespace Inventory.View;

class DGVCellTooltipEventArgs : EventArgs
{
    public int RowIndex {get; private set;}
    public int ColumnIndex {get; private set;}
    public string Message {get; set;} = "";

    public DGVCellTooltipEventArgs(int row, int column)
    {
        RowIndex = row;
        ColumnIndex = column;
    }
}

class DGVCellTooltip
{
    DataGridView dgv;
    public Action<DGVCellTooltipEventArgs>? TooltipMessageRequired;
    static ToolTip tooltip = new ToolTip();

    int currentRowIndex = -1;
    int currentColumnIndex = -1;
    bool insideCell = false;

    public DGVCellTooltip(DataGridView dataGridView)
    {
        dgv = dataGridView;
        dgv.CellMouseEnter += new DataGridViewCellEventHandler(Dgv_CellMouseEnter);
        dgv.CellMouseLeave += new DataGridViewCellEventHandler(Dgv_CellMouseLeave);
    }

    private void Dgv_CellMouseEnter(object? sender, DataGridViewCellEventArgs e)
    {
        currentRowIndex = e.RowIndex;
        currentColumnIndex = e.ColumnIndex;
        // Header cells have index -1 and return here, keeping the previous tooltip text.
        if (e.ColumnIndex == -1 || e.RowIndex == -1) return;
        insideCell = true;


        string tip = "";
        var args = new DGVCellTooltipEventArgs(currentRowIndex, currentColumnIndex);
        TooltipMessageRequired?.Invoke(args);
        // With no subscriber, the default empty message is set.
        tip = args.Message ?? "";
        tooltip.SetToolTip(dgv, tip);
    }

    private void Dgv_CellMouseLeave(object? sender, DataGridViewCellEventArgs e)
    {
        insideCell = false;
    }
}
