/*
 * Help form that is placed by its bottom-left corner, follows a scroll offset, refreshes from a
 * DataGridView and can tell whether a window handle is its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Inventory.View.ColumnNameHelp;

public interface IHelpForm
{
    Point BottomLeftLocation { set; }
    void SetScrollOffset(int offset);
    void UpdateData(DataGridView source);
    bool IsMyHandle(IntPtr handle);
}
