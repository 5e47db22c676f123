namespace CadPlugin.Inventories.DrawerControllers
{
    /// <summary>
    /// Marks a point drawer of a main drawer; BlockAssociations finds them by this interface name.
    /// </summary>
    internal interface ICustomDrawer
    {
    }
}
