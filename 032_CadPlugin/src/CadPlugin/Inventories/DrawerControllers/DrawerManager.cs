using CadPlugin.Inventories.Drawers;

namespace CadPlugin.Inventories.DrawerControllers
{
    /// <summary>
    /// The pipe and shaft drawers of one drawing run, handed to every main drawer and point drawer.
    /// </summary>
    internal class DrawerManager
    {
        public PipeDrawer Pipe { get; }
        public ShaftDrawer Shaft { get; }

        public DrawerManager(PipeDrawer pipe, ShaftDrawer shaft)
        {
            Pipe = pipe;
            Shaft = shaft;
        }
    }
}
