/*
 * Turns a grid of terrain points into textured WPF geometry. Each method builds a MeshGeometry3D
 * from the grid and asks the AltitudeTerrainMap for an image made from the same points. It lays
 * that image over the mesh with an ImageBrush, using the points' own X and Y values as texture
 * coordinates. A back material is added only when a back brush is given. Two methods mesh every
 * grid cell, while the third covers only the grid's outer corners with a single rectangle.
 */
using MyUtilities.Geometry;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace WpfLibrary.Terrain3d
{
    public class TerrainModel
    {
        public TerrainModel()
        {

        }

        /// <summary>
        /// Builds one quad per grid cell and gives each cell four new positions rather than sharing
        /// them with neighbours. An R×C grid therefore yields (R-1)(C-1)×4 positions and half that
        /// many triangles; e.g. 3×3 gives 16 positions and 8 triangles. A grid with fewer than two
        /// rows or columns gives an empty mesh.
        /// </summary>
        public GeometryModel3D GenerateModel(AltitudeTerrainMap terrainColorMap, Point3d[,] points, Brush backBrush = null)
        {
            MeshGeometry3D triangleMesh = new MeshGeometry3D();
            int length1 = points.GetLength(0);
            int length2 = points.GetLength(1);
            // Add the positions to the mesh, in order by row from front to back.
            for (int iRow = 1; iRow < length1; iRow++)
            {
                for (int iCol = 1; iCol < length2; iCol++)
                {
                    // p1 and p4 are the cell's corners on the earlier row, and p2 and p3 those on
                    // the later row, with p1 and p2 in the earlier column.
                    Point3D p1 = points[iRow - 1, iCol - 1].GetAsPoint();
                    Point3D p4 = points[iRow - 1, iCol - 0].GetAsPoint();
                    Point3D p2 = points[iRow - 0, iCol - 1].GetAsPoint();
                    Point3D p3 = points[iRow - 0, iCol - 0].GetAsPoint();

                    int nPointsOld = 0;
                    triangleMesh.Positions.Add(p1);           
                    // nPointsOld is p1's index, so +0 to +3 address p1, p4, p2 and p3. The two
                    // triangles are p1, p2, p4 and p2, p3, p4, which share the p2-p4 diagonal and
                    // have the same winding.
                    nPointsOld = triangleMesh.Positions.Count - 1;
                    triangleMesh.Positions.Add(p4);
                    triangleMesh.Positions.Add(p2);
                    triangleMesh.Positions.Add(p3);
                    // First triangle
                    triangleMesh.TriangleIndices.Add(nPointsOld + 0);
                    triangleMesh.TriangleIndices.Add(nPointsOld + 2);
                    triangleMesh.TriangleIndices.Add(nPointsOld + 1);
                    // Second triangle
                    triangleMesh.TriangleIndices.Add(nPointsOld + 2);
                    triangleMesh.TriangleIndices.Add(nPointsOld + 3);
                    triangleMesh.TriangleIndices.Add(nPointsOld + 1);

                    // Texture coordinates are the raw X and Y of each point, not 0..1 values. With
                    // RelativeToBoundingBox units the brush is stretched over the bounding box of
                    // these coordinates, so the image spans the grid's X-Y extent.
                    triangleMesh.TextureCoordinates.Add(new Point(p1.X, p1.Y));
                    triangleMesh.TextureCoordinates.Add(new Point(p4.X, p4.Y));
                    triangleMesh.TextureCoordinates.Add(new Point(p2.X, p2.Y));
                    triangleMesh.TextureCoordinates.Add(new Point(p3.X, p3.Y));
                }
            }

            var nRun = System.Diagnostics.Stopwatch.StartNew();
            nRun.Stop();
            Console.WriteLine($"Terrain defined in {nRun.ElapsedMilliseconds}");

            // The image is built from the same point grid as the mesh.
            var bmp = terrainColorMap.CreateFromTerrain(points);
            ImageBrush imageBrush = new ImageBrush();
            imageBrush.ImageSource = bmp;
            imageBrush.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
            imageBrush.Viewport = new Rect(0, 0, 1, 1);

            // Apply the mesh to the geometry model.
            DiffuseMaterial M = new DiffuseMaterial(imageBrush);

            GeometryModel3D model = new GeometryModel3D(triangleMesh, M);
            // Without a back brush no BackMaterial is set, and the underside of the surface is not
            // drawn.
            if (backBrush != null)
            {
                DiffuseMaterial backMaterial = new DiffuseMaterial(backBrush);
                model.BackMaterial = backMaterial;
            }

            return model;
        }

        /// <summary>
        /// Builds one rectangle from the grid's four corner points, each passed through GetOnZ with
        /// -2, and textures it with the full terrain image. The grid needs at least one row and one
        /// column; an empty grid throws on points[0, 0].
        /// </summary>
        public GeometryModel3D GenerateHeight2dProjection(AltitudeTerrainMap terrainColorMap, Point3d[,] points, Brush backBrush = null)
        {
            MeshGeometry3D triangleMesh = new MeshGeometry3D();
            int length1 = points.GetLength(0);
            int length2 = points.GetLength(1);

            // Add the positions to the mesh, in order by row from front to back.

            var i_a = points[0, 0];
            var i_b = points[length1 - 1, 0];
            var i_c = points[0, length2 - 1];
            var i_d = points[length1 - 1, length2 - 1];
            double Height = -2;
            var p1 = i_a.GetOnZ(Height).GetAsPoint();
            var p2 = i_b.GetOnZ(Height).GetAsPoint();
            var p3 = i_c.GetOnZ(Height).GetAsPoint();
            var p4 = i_d.GetOnZ(Height).GetAsPoint();

            int nPointsOld = 0;
            // Positions are added as [0,0], [0,last], [last,0], [last,last], the same order as a
            // cell's p1, p4, p2, p3 in GenerateModel, so the two triangles wind the same way.
            triangleMesh.Positions.Add(p1);
            nPointsOld = triangleMesh.Positions.Count - 1;
            triangleMesh.Positions.Add(p3);
            triangleMesh.Positions.Add(p2);
            triangleMesh.Positions.Add(p4);
            // First triangle
            triangleMesh.TriangleIndices.Add(nPointsOld + 0);
            triangleMesh.TriangleIndices.Add(nPointsOld + 2);
            triangleMesh.TriangleIndices.Add(nPointsOld + 1);
            // Second triangle
            triangleMesh.TriangleIndices.Add(nPointsOld + 2);
            triangleMesh.TriangleIndices.Add(nPointsOld + 3);
            triangleMesh.TriangleIndices.Add(nPointsOld + 1);

            // As in GenerateModel, the corners' own X and Y serve as texture coordinates, so the
            // image stretches across the rectangle's bounding box.
            triangleMesh.TextureCoordinates.Add(new Point(p1.X, p1.Y));
            triangleMesh.TextureCoordinates.Add(new Point(p3.X, p3.Y));
            triangleMesh.TextureCoordinates.Add(new Point(p2.X, p2.Y));
            triangleMesh.TextureCoordinates.Add(new Point(p4.X, p4.Y));

            var nRun = System.Diagnostics.Stopwatch.StartNew();
            nRun.Stop();
            Console.WriteLine($"Terrain defined in {nRun.ElapsedMilliseconds}");

            var bmp = terrainColorMap.CreateFromTerrain(points);
            ImageBrush imageBrush = new ImageBrush();
            imageBrush.ImageSource = bmp;
            imageBrush.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
            imageBrush.Viewport = new Rect(0, 0, 1, 1);

            // Apply the mesh to the geometry model.
            DiffuseMaterial M = new DiffuseMaterial(imageBrush);

            GeometryModel3D model = new GeometryModel3D(triangleMesh, M);
            if (backBrush != null)
            {
                DiffuseMaterial backMaterial = new DiffuseMaterial(backBrush);
                model.BackMaterial = backMaterial;
            }


            return model;
        }

        /// <summary>
        /// Builds the same one-quad-per-cell mesh as GenerateModel, with the same vertex order,
        /// triangles and texture coordinates.
        /// </summary>
        public GeometryModel3D GenerateRectanglePoints(AltitudeTerrainMap terrainColorMap, Point3d[,] points, Brush backBrush = null)
        {
            MeshGeometry3D triangleMesh = new MeshGeometry3D();
            int length1 = points.GetLength(0);
            int length2 = points.GetLength(1);

            // Add the positions to the mesh, in order by row from front to back.


            for (int iRow = 1; iRow < length1; iRow++)
            {
                for (int iCol = 1; iCol < length2; iCol++)
                {
                    var p1 = points[iRow - 1, iCol - 1].GetAsPoint();
                    var p4 = points[iRow - 1, iCol - 0].GetAsPoint();
                    var p2 = points[iRow - 0, iCol - 1].GetAsPoint();
                    var p3 = points[iRow - 0, iCol - 0].GetAsPoint();

                    int nPointsOld = 0;
                    triangleMesh.Positions.Add(p1);
                    nPointsOld = triangleMesh.Positions.Count - 1;
                    triangleMesh.Positions.Add(p4);
                    triangleMesh.Positions.Add(p2);
                    triangleMesh.Positions.Add(p3);
                    // First triangle
                    triangleMesh.TriangleIndices.Add(nPointsOld + 0);
                    triangleMesh.TriangleIndices.Add(nPointsOld + 2);
                    triangleMesh.TriangleIndices.Add(nPointsOld + 1);
                    // Second triangle
                    triangleMesh.TriangleIndices.Add(nPointsOld + 2);
                    triangleMesh.TriangleIndices.Add(nPointsOld + 3);
                    triangleMesh.TriangleIndices.Add(nPointsOld + 1);

                    triangleMesh.TextureCoordinates.Add(new Point(p1.X, p1.Y));
                    triangleMesh.TextureCoordinates.Add(new Point(p4.X, p4.Y));
                    triangleMesh.TextureCoordinates.Add(new Point(p2.X, p2.Y));
                    triangleMesh.TextureCoordinates.Add(new Point(p3.X, p3.Y));

                }
            }

            var nRun = System.Diagnostics.Stopwatch.StartNew();
            nRun.Stop();
            Console.WriteLine($"Terrain defined in {nRun.ElapsedMilliseconds}");

            // Again the image is made from the full point grid and stretched over the bounding box
            // of the texture coordinates.
            var bmp = terrainColorMap.CreateFromTerrain(points);
            ImageBrush imageBrush = new ImageBrush();
            imageBrush.ImageSource = bmp;
            imageBrush.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
            imageBrush.Viewport = new Rect(0, 0, 1, 1);

            // Apply the mesh to the geometry model.
            DiffuseMaterial M = new DiffuseMaterial(imageBrush);

            GeometryModel3D model = new GeometryModel3D(triangleMesh, M);
            if (backBrush != null)
            {
                DiffuseMaterial backMaterial = new DiffuseMaterial(backBrush);
                model.BackMaterial = backMaterial;
            }


            return model;
        }
    }
}
