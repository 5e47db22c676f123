/*
 * Wraps a track bar as a zoom control, raising ZoomChanged with the new ZoomValue whenever the bar
 * moves, and moving focus onto the bar while the mouse is over it.
 */
using System.Windows.Forms;
namespace CadPlugin.Inventories.GeometryAssignment.View;

public partial class SliderControl : UserControl, ISliderControl
{
    public SliderControl()
    {
        InitializeComponent();
        // The range is 0 to 15, starting at 4. This runs before the handler is attached, so it
        // raises no ZoomChanged.
        trackBar.Maximum = 15;
        trackBar.Value = 4;
        trackBar.ValueChanged += (_, e) => ZoomChanged?.Invoke(Current);
    }
    public ZoomValue Current { get => new(trackBar.Value); set => trackBar.Value = value.Value; }
    public event Action<ZoomValue>? ZoomChanged;
    private void trackBar_MouseEnter(object sender, EventArgs e)
    {
        trackBar.Focus();
    }

    private void trackBar_MouseLeave(object sender, EventArgs e)
    {
        ParentForm.Focus();
    }
}
