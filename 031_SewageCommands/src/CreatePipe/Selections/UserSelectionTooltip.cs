/*
 * Shows a pop-up drop-down holding a panel with a text box and makes it follow the cursor while
 * the user picks. ShowTooltip subscribes to the editor's PointMonitor, and each event re-shows the
 * pop-up at the cursor's screen position. Whenever the pop-up turns invisible, the VisibleChanged
 * handler unsubscribes again. The content is built once on first show. Dispose disposes the
 * drop-down and host, after which ShowTooltip throws.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SewageCommands.CreatePipe.Selections;
internal class UserSelectionTooltip : IDisposable
{
    private ToolStripDropDown dropDown;
    private ToolStripControlHost host;
    public bool IsDisposed = false;
    public bool IsDisplayed = false;
    private Editor ed;

    public UserSelectionTooltip(Editor ed)
    {
        // create the dropdown pop-up window
        dropDown = new ToolStripDropDown
        {
            AutoSize = false,
            BackColor = Color.Gray,
            Padding = new Padding(1, 1, 1, 1),
        };
        IsDisposed = false;
        IsDisplayed = false;
        this.ed = ed;
        // Unsubscribing here ties the cursor tracking to visibility, so hiding by any route stops
        // the PointMonitor updates.
        dropDown.VisibleChanged += (_, e) =>
        {
            if (!dropDown.Visible)
                ed.PointMonitor -= Ed_PointMonitor;
        };
    }

    public void ShowTooltip()
    {
        if (IsDisposed) throw new ObjectDisposedException("Custom tooltip is disposed.");
        // Returning early while displayed keeps PointMonitor from being subscribed twice.
        if (IsDisplayed) return;

        // show the popup window
        // check if we built the content yet
        if (host == null)
        {
            // create the content of our tooltip
            Panel panel = new Panel { Width = 140, Height = 40 };
            var tbox = new TextBox();
            panel.Controls.Add(tbox);
            tbox.Dock = DockStyle.Fill;
            tbox.Text = "Test";
            host = new ToolStripControlHost(panel);
            host.AutoSize = false;
            host.BackColor = Color.Blue;
            host.Margin = new Padding(0, 0, 0, 0);
            dropDown.Items.Add(host);
            // The first show uses a fixed screen position until the first PointMonitor event moves
            // it to the cursor.
            dropDown.Show(new Point(150, 150));
        }
        else
        {
            // populated already, so let's just display it
            dropDown.Visible = true;
        }
        ed.PointMonitor += Ed_PointMonitor;
        IsDisplayed = true;
    }


    private void Ed_PointMonitor(object sender, PointMonitorEventArgs e)
    {
        // The pop-up is placed at the current cursor position, which is already in screen pixels.
        Point pt1 = System.Windows.Forms.Cursor.Position;
        dropDown.Show(pt1);
    }

    public void HideTooltip()
    {
        // Setting Visible to false fires VisibleChanged, which removes the PointMonitor handler.
        if (IsDisplayed)
            dropDown.Visible = false;
        IsDisplayed = false;
    }

    public void Dispose()
    {
        // Items are cleared first, so the host is no longer owned by the drop-down and is disposed
        // on its own below.
        dropDown.Items.Clear();
        dropDown?.Dispose();
        host?.Dispose();
        IsDisposed = true;
    }
}
