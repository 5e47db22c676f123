namespace Isybau2015.Interfaces
{
  /// <summary>
  /// Kind of an inventory object, numbered as Objektart (G100).
  /// </summary>
  public enum InventoryObjectType
  {
    Kante = 1,
    Knoten = 2
  }
}
