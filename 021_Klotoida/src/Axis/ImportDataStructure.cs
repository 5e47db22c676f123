/*
 * Plain record of one imported axis element: radii at both ends, a parameter, a length, two
 * directions, two end points and an entity type.
 */
using Utility;
using System;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Klotoida.Axis
{
    public class ImportDataStructure
    {
        public int LoadIndex { get; set; }

        public int LoadIndexType { get; set; }

        public double RadiusBegining;

        public double RadiusEnd;

        public double ClothParam;

        public double Length;

        public Vector2d DirectionFirst;

        public Vector2d DirectionSecond;

        public Point2d FirstPoint;
        public Point2d EndPoint;

        public EntityType Type;


        /// <summary>
        /// The LineInfo starts at EndPoint and ends at FirstPoint, so its direction runs from
        /// EndPoint back to FirstPoint.
        /// </summary>
        public LineInfo GetLineInfo()
        {
            return new LineInfo(Helper.ToPoint3d_Em(EndPoint), Helper.ToPoint3d_Em(FirstPoint));
        }


    }
}
