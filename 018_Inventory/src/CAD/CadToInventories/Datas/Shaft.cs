/*
 * Carries one shaft taken from CAD: material, diameter (1200 unless set) and a centre point
 * starting at (0, 0), with a fixed object kind of 2 and a settable geo-object kind that starts as
 * "1".
 */
using Inventory.CAD.Geometry;
using Point = Inventory.CAD.Geometry.Point;
using Inventory.Model.Isybau96.IsybauItems;

namespace Inventory.CAD.CadToInventories.Datas
{
    public class Shaft : InventoryObject
    {
        public string Material { get; set; }
        public override int ObjektArt => 2;

        public override string GeoobjektArt { get; set; } = "1";

        public int Diameter { get; set; } = 1200;

        public Point CenterSMP { get; set; } = new Point(0, 0);
    }
}
