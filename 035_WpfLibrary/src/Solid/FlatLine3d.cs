/*
 * Builds one flat quadrilateral as a ModelVisual3D, spanning from start to end and widened by the
 * thickness vector, drawn from both sides. The brush overload only wraps the brush in a
 * DiffuseMaterial and delegates to the material overload.
 */
using System.Windows.Media.Media3D;
using System.Windows.Media;
using MyUtilities.Geometry;

namespace WpfLibrary.Solid
{
    public class FlatLine3d
    {
        public ModelVisual3D Create(Point3d start, Point3d end, Vector3d thickness, Brush brush)
        {
            DiffuseMaterial diff = new DiffuseMaterial(brush);

            return Create(start, end, thickness, diff);
        }

        public ModelVisual3D Create(Point3d start, Point3d end, Vector3d thickness, Material material)
        {
            MeshGeometry3D mesh = new MeshGeometry3D();

            // Define las posiciones de los puntos que forman el plano
            mesh.Positions.Add(start.GetAsPoint());
            // Corners go start, start+thickness, end+thickness, end; for start (0,0,0), end
            // (10,0,0) and thickness (0,1,0) that gives (0,0,0), (0,1,0), (10,1,0), (10,0,0).
            mesh.Positions.Add(start.Add(thickness).GetAsPoint());
            mesh.Positions.Add(end.Add(thickness).GetAsPoint());
            mesh.Positions.Add(end.GetAsPoint());

            // Define las coordenadas de textura
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 0));
            // Texture v runs from 0 at the start edge to 1 at the end edge, and u is 1 on the
            // start-end line and 0 on the thickness-offset line.
            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 1));

            // Define los índices de los triángulos que forman el plano
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(1);

            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(3);
            mesh.TriangleIndices.Add(2);

            // The same two triangles again with reversed winding, so each side of the quad has
            // front-facing triangles.
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(1);
            mesh.TriangleIndices.Add(2);

            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(3);


            // Crea un objeto 3D a partir de la malla y el material
            ModelVisual3D model = new ModelVisual3D();

            var geometry = new GeometryModel3D(mesh, material);
            geometry.BackMaterial = material;

            model.Content = geometry;

            return model;
        }
    }
}
