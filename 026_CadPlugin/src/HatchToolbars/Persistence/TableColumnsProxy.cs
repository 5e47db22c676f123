namespace CadPlugin.HatchToolbars.Persistence
{
}
