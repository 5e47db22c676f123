/*
 * Describes a clothoid segment by its start and end points and the travel direction at each end.
 */
using Teigha.Geometry;

namespace FileConverter.Axis.Models;

internal interface IClothoideDataSource
{
    Point3d StartPoint { get; set; }
    Point3d EndPoint { get; set; }

    Vector3d StartDir { get; set; }
    Vector3d EndDir { get; set; }
}
