namespace CadPlugin.Inventories.Damages
{
}
