/*
 * Carries one pipe taken from CAD: material, slope, diameter (1000 unless set) and a point list,
 * with a fixed object kind of 1 and a settable geo-object kind that starts as "4".
 */
using Inventory.CAD.Geometry;
using Point = Inventory.CAD.Geometry.Point;
using Inventory.Model.Isybau96.IsybauItems;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs;
using System.Collections.Generic;

namespace Inventory.CAD.CadToInventories.Datas;

public class Pipe : InventoryObject
{
    public string Material { get; set; }
    public double Slope { get; set; }
    public override int ObjektArt => 1;

    public override string GeoobjektArt { get; set; } = "4";

    public int Diameter { get; set; } = 1000;

    /// <summary>
    /// Only the class can replace this list. The constructor creates it empty, so callers add
    /// points to it in place.
    /// </summary>
    public List<Point> Points { get; private set; }

    public Pipe()
    {
        Points = new List<Point>();
    }
}
