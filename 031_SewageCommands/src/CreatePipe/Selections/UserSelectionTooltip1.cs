/*
 * Shows a follow-the-cursor tooltip by hooking the editor's point monitor and appending
 * DisplayedText on every mouse move. The guard flag stops a double subscription, and disposing
 * unhooks the handler.
 */
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;

namespace SewageCommands.CreatePipe.Selections;

/// <summary>
/// Allows monitoring mouse point. And allows tooltip creation on the mouse pointer.
/// </summary>
internal class UserSelectionTooltip1 : IDisposable
{
    private Editor ed;
    private bool displayedTooltip = false;
    /// <summary>
    /// This is read on each monitor event, so changing it updates the shown tooltip.
    /// </summary>
    public string DisplayedText = "test;";

    public UserSelectionTooltip1(Editor e)
    {
        ed = e;
    }

    public void ShowTooltip()
    {
        // Without this guard, a second call would add the handler again and show the text twice.
        if (displayedTooltip) return;

        ed.PointMonitor += Ed_PointMonitor;
        displayedTooltip = true;
    }

    void Ed_PointMonitor(object sender, PointMonitorEventArgs e)
    {
        e.AppendToolTipText(DisplayedText);
    }

    public void HideTooltip()
    {
        ed.PointMonitor -= Ed_PointMonitor;
        displayedTooltip = false;
    }
    public void Dispose()
    {
        HideTooltip();
    }
}
