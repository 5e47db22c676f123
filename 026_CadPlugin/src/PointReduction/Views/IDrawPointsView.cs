namespace CadPlugin.PointReduction.Views
{
    /// <summary>
    /// The dialog after the reduction: which points to draw; null when cancelled.
    /// </summary>
    public interface IDrawPointsView
    {
        DrawResult? Result { get; }
    }
}
