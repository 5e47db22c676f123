/*
 * Shows text at the cursor by writing it into the TooltipMessage of the PointMonitor set as
 * MovementSource; each change of text or visibility pushes the current state there.
 */
namespace CadPlugin.Common
{
    /// <summary>
    /// Text shown at the cursor while visible; the cursor is followed by its movement source.
    /// </summary>
    public class Tooltip : IDisposable
    {
        private bool visible;
        private string displayedText;

        public static Tooltip GetTooltip() => new Tooltip();

        public PointMonitor MovementSource { get; set; }
        public bool IsTransparent { get; set; } = true;

        public string DisplayedText
        {
            get => displayedText;
            set { displayedText = value; Refresh(); }
        }

        public void SetVisible(bool visible)
        {
            this.visible = visible;
            Refresh();
        }

        private void Refresh()
        {
            // Without a source nothing is shown; a source assigned later gets the text only at the
            // next change.
            if (MovementSource != null)
                MovementSource.TooltipMessage = visible ? displayedText : null;
        }

        public void Dispose() => SetVisible(false);
    }
}
