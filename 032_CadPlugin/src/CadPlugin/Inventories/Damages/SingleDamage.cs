namespace CadPlugin.Inventories.Damages
{
    using Inventories.Config;
}
