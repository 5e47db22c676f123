/*
 * Pairs a polygon point list with a list of island point lists.
 */
using Teigha.Geometry;
using System.Collections.Generic;

namespace DTM
{
    public class PolygonWithIslands
    {
        public List<Point3d> Polygon { get; set; }
        public List<List<Point3d>> Islands { get; set; }
    }
}
