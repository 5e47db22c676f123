/*
 * Shows a hint near the mouse while multi-column selection is active. It subscribes to the
 * manager's start and stop events. Start creates a ToolTip and follows the grid's mouse moves;
 * stop detaches the handler and disposes the ToolTip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Inventory.View.DGVMultiColumnSorts {

    /// <summary>
    /// Simple tooltip to inform user about some actions
    /// </summary>
    public class CursorTooltip {

        private DGVMultiColumnSort mgr;
        private ToolTip tooltip;
        private bool lastPointSet = false;
        private Point lastPoint = default(Point);

        public CursorTooltip(DGVMultiColumnSort mgr) {
            this.mgr = mgr;
            mgr.StartMultiSelection += Mgr_StartMultiSelection;
            mgr.StopMultiSelection += Mgr_StopMultiSelection;
        }

        private void Mgr_StartMultiSelection() {
            tooltip = new ToolTip();
            this.mgr.DataGridView.MouseMove += DataGridView_MouseMove;
        }

        private void Mgr_StopMultiSelection() {
            this.mgr.DataGridView.MouseMove -= DataGridView_MouseMove;
            tooltip.Dispose();
            tooltip = null;
            // Clearing the flag makes the first move of the next selection show the hint without
            // comparing against a stale point.
            lastPointSet = false;
        }

        private void DataGridView_MouseMove(object sender, MouseEventArgs e) {
            bool show = true;
            // The hint is offset 15 pixels right and down so it does not sit under the cursor.
            Point newPoint = new Point(e.X + 15, e.Y + 15);
            if (lastPointSet) {
                // Moves of under 2 pixels on both axes are ignored. From a last point of (40, 40),
                // a new point of (41, 39) does not re-show the tooltip, while (42, 40) does.
                if (Math.Abs(newPoint.X - lastPoint.X) < 2
                    && Math.Abs(newPoint.Y - lastPoint.Y) < 2)
                    show = false;
            }
            if (show) {
                lastPointSet = true;
                lastPoint = newPoint;
                tooltip.Show("Press space-bar to sort", this.mgr.DataGridView, lastPoint);
            }
        }
    }
}
