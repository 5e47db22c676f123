/*
 * Collects a box's placement, size and material through chained setters that each return the
 * builder, then turns them into a transformed box model. Create derives a local frame from
 * Direction and UpAxis, builds an eight-corner box mesh centred on the local origin with its base
 * at z=0 and its top at z=Height, and positions it by setting the frame's ModelMatrix as the
 * visual's transform, leaving the mesh in local coordinates.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using MyUtilities.Geometry;

namespace WpfLibrary.Solid
{
    public class SquareModelBuilder
    {
        public Point3d BottomCenter { get; private set; } = default;
        public Vector3d Direction { get; private set; } = new Vector3d(0, 0, 1);
        /// <summary>
        /// Null makes Create cross Direction with Vector3d.ZAxis instead.
        /// </summary>
        public Vector3d? UpAxis { get; private set; } = null;
        public double Width { get; private set; } = 1;
        public double Depth { get; private set; } = 1;
        public double Height { get; private set; } = 1;

        public bool CreateBaseCircle { get; private set; } = true;
        public Brush Brush { get; private set; } = Brushes.Black;

        public Material Material { get; private set; } = new DiffuseMaterial(Brushes.Black);


        /// <summary>
        /// origin of plane
        /// </summary>
        /// <param name="bottomCenter"></param>
        /// <returns></returns>
        public SquareModelBuilder SetOrigin(Point3d bottomCenter)
        {
            BottomCenter = bottomCenter;
            return this;
        }

        /// <summary>
        /// where does the z-axis point?
        /// </summary>
        /// <param name="zDirection"></param>
        /// <returns></returns>
        public SquareModelBuilder SetDirection(Vector3d zDirection)
        {
            Direction = zDirection;
            return this;
        }

        public SquareModelBuilder SetUpAxis(Vector3d up)
        {
            UpAxis = up;
            return this;
        }
        public SquareModelBuilder SetWidth(double width)
        {
            Width = width;
            return this;
        }
        public SquareModelBuilder SetDepth(double depth)
        {
            Depth = depth;
            return this;
        }
        public SquareModelBuilder SetHeight(double height)
        {
            // Zero or negative heights are ignored and the previous height is kept, while width
            // and depth take any value.
            if (height > 0)
                Height = height;
            return this;
        }

        public SquareModelBuilder SetDiffuseMaterial(Brush brush)
        {
            Material = new DiffuseMaterial(brush);
            return this;
        }

        public SquareModelBuilder SetMaterial(Material material)
        {
            Material = material;
            return this;
        }

        public SquareModelBuilder IncludeBaseCircle(bool include)
        {
            CreateBaseCircle = include;
            return this;
        }
    }

    public class Square3d
    {
        public ModelVisual3D Create(SquareModelBuilder builder)
        {
            // CreateRotationTransform
            Vector3d x = builder.Direction.CrossProduct(builder?.UpAxis ?? Vector3d.ZAxis);
            // When Direction is parallel to the up vector the cross product vanishes, so world X
            // is used; with the defaults, (0,0,1) crossed with ZAxis gives zero and x becomes
            // (1,0,0).
            if (x.Length < 0.0001)
                x = Vector3d.XAxis;
            Vector3d yaxis = x.CrossProduct(builder.Direction);
            // Negating x × Direction gives Direction × x, so x, y and Direction form a
            // right-handed set; in the default case X × Z is (0,-1,0), negated to (0,1,0), giving
            // the identity axes.
            yaxis = yaxis.Negate();
            ModelSpace3d ms = new ModelSpace3d(x, yaxis, builder.Direction, builder.BottomCenter);

            MeshGeometry3D mesh = new MeshGeometry3D();

            var width = builder.Width;
            var depth = builder.Depth;
            var height = builder.Height;

            // Corners 0–3 form the base at z=0 and 4–7 the top at z=height, each ring
            // counter-clockwise seen from +z starting at (-w/2,-d/2); a 2×4×3 box spans x -1..1, y
            // -2..2, z 0..3.
            mesh.Positions.Add(new Point3D(-width / 2, -depth / 2, 0));
            mesh.Positions.Add(new Point3D(width / 2, -depth / 2, 0));
            mesh.Positions.Add(new Point3D(width / 2, depth / 2, 0));
            mesh.Positions.Add(new Point3D(-width / 2, depth / 2, 0));
            mesh.Positions.Add(new Point3D(-width / 2, -depth / 2, height));
            mesh.Positions.Add(new Point3D(width / 2, -depth / 2, height));
            mesh.Positions.Add(new Point3D(width / 2, depth / 2, height));
            mesh.Positions.Add(new Point3D(-width / 2, depth / 2, height));

            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 0));
            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 1));
            mesh.TextureCoordinates.Add(new System.Windows.Point(1, 0));
            mesh.TextureCoordinates.Add(new System.Windows.Point(0, 0));

            var triangle = new Action<int, int, int>((i1, i2, i3) =>
            {
                mesh.TriangleIndices.Add(i1);
                mesh.TriangleIndices.Add(i2);
                mesh.TriangleIndices.Add(i3);
            });

            // Two triangles per face, wound counter-clockwise seen from outside, which WPF treats
            // as front faces; the base triangle 0,3,2 has normal (0,0,-1). No BackMaterial is set,
            // so the inside is not drawn.
            triangle(0, 3, 2);
            triangle(0, 2, 1);
            triangle(0, 1, 5);
            triangle(0, 5, 4);
            triangle(0, 4, 7);
            triangle(0, 7, 3);
            triangle(1, 2, 6);
            triangle(1, 6, 5);
            triangle(2, 3, 7);
            triangle(2, 7, 6);
            triangle(4, 5, 6);
            triangle(4, 6, 7);

            ModelVisual3D model = new ModelVisual3D();
            model.Content = new GeometryModel3D(mesh, builder.Material);

            // Source supplies the Matrix3D that MatrixTransform3D takes, built from the x, y and
            // Direction axes and BottomCenter.
            var transform = ((IMatrix3d)ms.ModelMatrix).Source;
            MatrixTransform3D xform = new MatrixTransform3D(transform);
            model.Transform = xform;

            return model;
        }
    }
}
