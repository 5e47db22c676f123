namespace CadPlugin.Inventories.GeometryAssignment.View;

/// <summary>
/// Zoom slider of the geometry assignment form: the current zoom level and its changes.
/// </summary>
public interface ISliderControl
{
    ZoomValue Current { get; set; }
    event Action<ZoomValue>? ZoomChanged;
}
