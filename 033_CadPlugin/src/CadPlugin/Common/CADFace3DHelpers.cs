/*
 * Reads the three or four corners of a Face into a CADFacePoints holder; a fourth corner lying on
 * the third is dropped, leaving P4 null.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using Point3d = Teigha.Geometry.Point3d;

namespace CadPlugin.Common
{
	public class CADFacePoints
	{
		public Point3d P1 { get; set; }
		public Point3d P2 { get; set; }
		public Point3d P3 { get; set; }
		public Point3d? P4 { get; set; }

		public IEnumerable<Point3d> GetPoints()
		{
			var points = new List<Point3d>() { P1, P2, P3 };
			if (P4.HasValue)
				points.Add(P4.Value);

			return points;
		}

	}

	public static class CADFaceHelper
	{
		public static List<Point3d> GetPointsCollection(this Face f)
		{
			List<Point3d> vertices = new List<Point3d>();

			// lastPoint holds the previous vertex, so at index 3 the check compares with the third
			// corner, within 0.00001.
			Point3d lastPoint = new Point3d(0, 0, 0);
			for (short i = 0; i < 4; i++)
			{
				var vertex = f.GetVertexAt(i);

				//If it is the last vertex and it is on the same point as the first one, don't add.
				if (i == 3 && vertex.GetVectorTo(lastPoint).Length < 0.00001)
					break;

				vertices.Add(vertex);
				lastPoint = vertex;
			}

			return vertices;
		}

		public static CADFacePoints GetPoints(this Face f)
		{
			var facePoints = f.GetPointsCollection();

			CADFacePoints cadFacePoints = new CADFacePoints();

			// GetPointsCollection can only skip index 3, so indexes 0 to 2 always exist here.
			cadFacePoints.P1 = facePoints[0];
			cadFacePoints.P2 = facePoints[1];
			cadFacePoints.P3 = facePoints[2];
			if (facePoints.Count >= 4)
				cadFacePoints.P4 = facePoints[3];

			return cadFacePoints;
		}
	}
}
