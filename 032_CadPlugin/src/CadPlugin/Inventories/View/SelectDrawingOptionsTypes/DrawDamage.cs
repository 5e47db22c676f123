/*
 * Which damages to draw: all, highest per pipe, highest per station, or selected classes.
 */
namespace CadPlugin.Inventories.View.SelectDrawingOptionsTypes
{
    public enum DrawDamage
    {
        All,
        HighestPipeClassOnly,
        HighestStationClassOnly,
        SelectedClasses
    }
}
