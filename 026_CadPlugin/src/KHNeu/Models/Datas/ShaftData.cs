/*
 * Holds a shaft's 2D center and two heights, DMP and SMP. It can produce 3D points at either
 * height and includes a copy constructor that duplicates all four properties.
 */
using CadPlugin.Common;

using MyUtilities.Geometry;


using Teigha.DatabaseServices;

namespace CadPlugin.KHNeu.Models.Datas
{
    public class ShaftData : Data
    {
        public Point2d Center { get; set; }
        public double HeightDMP { get; set; }
        public double HeightSMP { get; set; }
        public bool IsDrawn { get; set; } = true;

        public ShaftData() { }

        public ShaftData(ShaftData d)
        {
            Center = d.Center;
            HeightDMP = d.HeightDMP;
            HeightSMP = d.HeightSMP;
            IsDrawn = d.IsDrawn;
        }

        /// <summary>
        /// Each method returns the same XY center, lifted to the matching height.
        /// </summary>
        public Point3d GetSMP() => Center.GetWithHeight(HeightSMP);
        public Point3d GetDMP() => Center.GetWithHeight(HeightDMP);
    }

}
