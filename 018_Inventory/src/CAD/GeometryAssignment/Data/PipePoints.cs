/*
 * Holds the two RAP and two SMP points that Pipe.ApplyPoints computes and Pipe.CreateGeometry
 * reads.
 */
using MyUtilities.Geometry;
namespace Inventory.CAD.GeometryAssignment.Data
{
	public class PipePoints
	{
		public Point3d StartPointRAP { get; set; }
		public Point3d EndPointRAP { get; set; }

		public Point3d StartPointSMP { get; set; }
		public Point3d EndPointSMP { get; set; }
	}
}
