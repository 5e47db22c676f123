/*
 * Converts points between 3d world coordinates and a 2d view placed around a settable Center3d.
 */
using MyUtilities.Geometry;

namespace BrameFen.Views.ConnectionPositionsViews.Model
{
    interface IWorld2dConverter
    {
        Point3d Center3d { get; set; }

        Point2d ConvertTo2d(Point3d pt);
        Point3d ConvertFrom2d(Point2d pt);
    }
}
