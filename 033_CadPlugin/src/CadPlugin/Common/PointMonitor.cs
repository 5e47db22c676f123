using Bricscad.EditorInput;
using Teigha.Geometry;

namespace CadPlugin.Common
{
    /// <summary>
    /// Follows the cursor of an editor: CurrentPoint is its last position, CursorMoved reports each
    /// move, and the tooltip (a fixed message or one asked from the callback) is shown at the cursor.
    /// </summary>
    public class PointMonitor : IDisposable
    {
        private readonly Editor editor;
        private readonly Func<string> tooltip;
        private bool finished;

        private PointMonitor(Editor editor, Func<string> tooltip)
        {
            this.editor = editor;
            this.tooltip = tooltip;
            editor.PointMonitor += Editor_PointMonitor;
        }

        public static PointMonitor Start(Editor editor, Func<string> tooltip = null) => new PointMonitor(editor, tooltip);

        public Point3d CurrentPoint { get; private set; }
        public string TooltipMessage { get; set; }
        public event Action<Point3d> CursorMoved;

        private void Editor_PointMonitor(object sender, PointMonitorEventArgs e)
        {
            CurrentPoint = e.Context.ComputedPoint;
            var text = tooltip?.Invoke() ?? TooltipMessage;
            if (!string.IsNullOrEmpty(text))
                e.AppendToolTipText(text);
            CursorMoved?.Invoke(CurrentPoint);
        }

        public void Finish()
        {
            if (finished)
                return;
            finished = true;
            editor.PointMonitor -= Editor_PointMonitor;
        }

        public void Dispose() => Finish();
    }
}
