/*
 * Three polygon kinds numbered 0 to 2, with Art_1 as the default value.
 */
namespace Inventory.CAD.Geometry
{
    public enum PolygonType : int
    {
        Art_1 = 0,
        Art_2 = 1,
        Art_3 = 2,
    }
}
