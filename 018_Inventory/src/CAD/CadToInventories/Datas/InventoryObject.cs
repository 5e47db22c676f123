/*
 * Abstract base for the exported objects: a name plus the object and geo-object kinds that each
 * subclass supplies.
 */
namespace Inventory.CAD.CadToInventories.Datas
{
	public abstract class InventoryObject
	{
		public abstract int ObjektArt { get; }
		public string Name { get; set; }

		public abstract string GeoobjektArt { get; set; }

		protected InventoryObject()
		{
		}
	}
}
