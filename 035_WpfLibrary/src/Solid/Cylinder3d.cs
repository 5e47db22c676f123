/*
 * Builds a closed cylinder as a WPF ModelVisual3D from a CylinderModelBuilder's settings. The mesh
 * is made in a local frame whose Z axis runs up the cylinder from the bottom centre. The caps are
 * triangle fans around two centre points, and the side is one quad per step. A transform built
 * from a ModelSpace3d then places that frame at BottomCenter along Direction. Rim points are
 * copied for each face that uses them, so each face can give them its own texture coordinate.
 */
using MyUtilities.Geometry;
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace WpfLibrary.Solid
{
    public class Cylinder3d
    {
        //https://gamedev.stackexchange.com/questions/174891/wpf-drawing-3d-cone-within-a-game-world
        //https://en.wikipedia.org/wiki/Tessellation

        public ModelVisual3D Create(CylinderModelBuilder builder)
        {
            // The local X axis is perpendicular to both Direction and world Z. When Direction is
            // parallel to Z the cross product is near zero, so world X is used instead.
            var tempTransformed = builder.Direction.CrossProduct(Vector3d.ZAxis);
            if (tempTransformed.Length < 0.0001)
                tempTransformed = Vector3d.XAxis;
            var transformedX = tempTransformed;
            // Crossing X with Direction and then negating gives Direction × X, so X, Y and
            // Direction form a right-handed frame.
            var transformedY = transformedX.CrossProduct(builder.Direction);
            transformedY = transformedY.Negate();
            var transformedZ = builder.Direction;

            ModelSpace3d cl3d = new ModelSpace3d(transformedX,
                                                  transformedY,
                                                  transformedZ,
                                                  builder.BottomCenter);

            MeshGeometry3D triangleMesh = new MeshGeometry3D();

            double R = builder.Radius;
            double L = builder.Height;
            double Angle = builder.AngleRad;
            // Positions 0 and 1 are the cap centres, which every cap triangle indexes directly.
            // Positions 2 and 3 are the rim points at angle 0, and the loop starts from them as
            // the previous bottom and top points.
            triangleMesh.Positions.Add(new Point3D(0, 0, 0));
            triangleMesh.TextureCoordinates.Add(new System.Windows.Point(0.5, 0.5));
            triangleMesh.Positions.Add(new Point3D(0, 0, builder.Height));
            triangleMesh.TextureCoordinates.Add(new System.Windows.Point(0.5, 0.5));
            int iold_f = 0;
            int iold_r = 0;
            triangleMesh.Positions.Add(new Point3D(R, 0, 0));
            triangleMesh.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            iold_f = triangleMesh.Positions.Count - 1;
            triangleMesh.Positions.Add(new Point3D(R, 0, L));
            triangleMesh.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            iold_r = triangleMesh.Positions.Count - 1;

            double T = 0;
            // Steps * AngleRad equals 2π when both come from SetStepsCount or from the defaults, 36
            // and 10°.
            for (int i = 1; i <= builder.Steps; i++)
            {
                // T is the angle of the new rim point and T - Angle is that of the previous one.
                // After step i, T = i * Angle, e.g. 10° at step 1 with the defaults.
                T += Angle;

                double Sin1 = System.Math.Sin(T);
                double Sin0 = System.Math.Sin(T - Angle);
                double Cos1 = System.Math.Cos(T);
                double Cos0 = System.Math.Cos(T - Angle);

                double TempCos1 = R * Cos1;
                double TempSin1 = R * Sin1;

                Point3d tempPoint3d = new Point3d(TempCos1, TempSin1, 0);
                triangleMesh.Positions.Add(tempPoint3d.GetAsPoint());
                var iNew_F = triangleMesh.Positions.Count - 1;
                // The previous rim point is copied rather than reused, so that it can carry a cap
                // texture coordinate that differs from its side one.
                triangleMesh.Positions.Add(triangleMesh.Positions[iold_f]);
                var iold_f2 = triangleMesh.Positions.Count - 1;
                // Ordered new, previous, centre, this triangle winds clockwise seen from +Z, so
                // its front face points down, away from the cylinder.
                triangleMesh.TriangleIndices.Add(iNew_F);
                triangleMesh.TriangleIndices.Add(iold_f2);
                triangleMesh.TriangleIndices.Add(0);
                // Cap texture coordinates map the unit circle onto 0..1, e.g. T = 90° gives (0.5,
                // 1).
                triangleMesh.TextureCoordinates.Add(new System.Windows.Point((Cos1 / 2.0) + 0.5, (Sin1 / 2.0) + 0.5));
                triangleMesh.TextureCoordinates.Add(new System.Windows.Point((Cos0 / 2.0) + 0.5, (Sin0 / 2.0) + 0.5));

                Point3d tempPoint3d2 = new Point3d(TempCos1, TempSin1, L);
                triangleMesh.Positions.Add(tempPoint3d2.GetAsPoint());
                var iNew_R = triangleMesh.Positions.Count - 1;
                triangleMesh.Positions.Add(triangleMesh.Positions[iold_r]);
                var iold_r2 = triangleMesh.Positions.Count - 1;
                // The top cap lists the same points as new, centre, previous. This is the reverse
                // winding, so its front faces +Z.
                triangleMesh.TriangleIndices.Add(iNew_R);
                triangleMesh.TriangleIndices.Add(1);
                triangleMesh.TriangleIndices.Add(iold_r2);
                // As for the bottom cap, these coordinates are halved, so the top-cap texture
                // spans 0..1 around the centre.
                triangleMesh.TextureCoordinates.Add(new System.Windows.Point((Cos1 / 2.0) + 0.5, (Sin1 / 2.0) + 0.5));
                triangleMesh.TextureCoordinates.Add(new System.Windows.Point((Cos0 / 2.0) + 0.5, (Sin0 / 2.0) + 0.5));

                //Side surface
                triangleMesh.Positions.Add(triangleMesh.Positions[iNew_R]);
                triangleMesh.Positions.Add(triangleMesh.Positions[iold_r2]);
                triangleMesh.Positions.Add(triangleMesh.Positions[iold_f]);
                triangleMesh.Positions.Add(triangleMesh.Positions[iNew_F]);

                // u runs from (i-1)/Steps to i/Steps, so the side texture wraps once around. With
                // 36 steps, step 1 covers 0 to about 0.028.
                triangleMesh.TextureCoordinates.Add(new System.Windows.Point(i / (double)builder.Steps, 0));
                triangleMesh.TextureCoordinates.Add(new System.Windows.Point((i - 1) / (double)builder.Steps, 0));
                triangleMesh.TextureCoordinates.Add(new System.Windows.Point((i - 1) / (double)builder.Steps, 1));
                triangleMesh.TextureCoordinates.Add(new System.Windows.Point(i / (double)builder.Steps, 1));

                var nPointi = triangleMesh.Positions.Count - 1;
                iNew_R = nPointi - 3;
                iold_r2 = nPointi - 2;
                iNew_F = nPointi -0;
                iold_f2 = nPointi - 1;

                triangleMesh.TriangleIndices.Add(iNew_R);
                triangleMesh.TriangleIndices.Add(iold_f2);
                triangleMesh.TriangleIndices.Add(iNew_F);

                triangleMesh.TriangleIndices.Add(iold_f2);
                triangleMesh.TriangleIndices.Add(iNew_R);
                triangleMesh.TriangleIndices.Add(iold_r2);

                // The side copies of the new rim points become the previous points for the next
                // step; they hold the same positions as the cap vertices.
                iold_f = iNew_F;
                iold_r = iNew_R;
            }

            ModelVisual3D model = new ModelVisual3D();
            model.Content = new GeometryModel3D(triangleMesh, builder.Material);
            //Apply transform
            var nMatrix = cl3d.ModelMatrix;
            var widowMatrix = ((IMatrix3d)nMatrix).Source;
            var matrixTransform = new MatrixTransform3D(widowMatrix);
            model.Transform = matrixTransform;

            return model;
        }
    }
}
