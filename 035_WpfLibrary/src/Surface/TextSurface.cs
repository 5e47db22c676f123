/*
 * Builds a flat rectangle in 3D space that shows a line of text. A WPF TextBlock is laid out to
 * measure the text, that size becomes the rectangle in world units, and the block itself is
 * painted onto the rectangle through a VisualBrush. The rectangle's edges follow the builder's up
 * direction and a horizontal axis derived from it. It is shifted so that the builder's origin sits
 * at the chosen alignment point. An optional second copy with reversed winding makes the text
 * visible from behind.
 */
using MyUtilities.Geometry;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace WpfLibrary.Surface
{
    public class TextSurface
    {
        /// <summary>
        /// Maps one of the nine alignments to its row; any value not listed falls back to Center.
        /// </summary>
        private static VerticalAlignment getVertical(Alignment o)
        {
            VerticalAlignment verticalAlignment = VerticalAlignment.Center;
            switch (o)
            {
                case Alignment.TopLeft:
                case Alignment.TopCenter:
                case Alignment.TopRight:
                    verticalAlignment = VerticalAlignment.Top;
                    break;

                case Alignment.MiddleLeft:
                case Alignment.MiddleCenter:
                case Alignment.MiddleRight:
                    verticalAlignment = VerticalAlignment.Center;
                    break;

                case Alignment.BottomLeft:
                case Alignment.BottomCenter:
                case Alignment.BottomRight:
                    verticalAlignment = VerticalAlignment.Bottom;
                    break;
            }
            return verticalAlignment;
        }

        /// <summary>
        /// Maps one of the nine alignments to its column, with Center for any value not listed.
        /// </summary>
        private static HorizontalAlignment getHorizontal(Alignment o)
        {
            HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;
            switch (o)
            {
                case Alignment.TopLeft:
                case Alignment.MiddleLeft:
                case Alignment.BottomLeft:
                    horizontalAlignment = HorizontalAlignment.Left;
                    break;

                case Alignment.TopCenter:
                case Alignment.MiddleCenter:
                case Alignment.BottomCenter:
                    horizontalAlignment = HorizontalAlignment.Center;
                    break;

                case Alignment.TopRight:
                case Alignment.MiddleRight:
                case Alignment.BottomRight:
                    horizontalAlignment = HorizontalAlignment.Right;
                    break;
            }

            return horizontalAlignment;
        }

        /// <summary>
        /// Turns the point the caller aligned to into the top-left corner. A horizontal centre
        /// moves left by half the width along the unit X axis, and right alignment by the full
        /// width. A vertical centre or bottom moves up by half or all of the height, while left and
        /// top need no shift. E.g. BottomRight with width 10, height 2, origin (0,0,0), X axis
        /// (1,0,0) and up (0,0,1) gives (-10,0,2).
        /// </summary>
        private static Point3d AlignPosition(Point3d topLeft, Alignment alignment, Vector3d up, Vector3d xAxis, double width, double height)
        {
            var horizontalAlignment = getHorizontal(alignment);
            var verticalAlignment = getVertical(alignment);
            Vector3d horizontalVector = new Vector3d();
            Vector3d verticalVector = new Vector3d();
            //align the origin to the desired point
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Center:
                    {
                        horizontalVector = xAxis.GetUnitVector().Multiply(-width / 2);
                        break;
                    }
                case HorizontalAlignment.Right:
                    {
                        horizontalVector = xAxis.GetUnitVector().Multiply(-width);
                        break;
                    }
                default: break;
            }
            switch (verticalAlignment)
            {
                case VerticalAlignment.Center:
                    {
                        verticalVector = up.GetUnitVector().Multiply(height / 2);
                        break;
                    }
                case VerticalAlignment.Bottom:
                    {
                        verticalVector = up.GetUnitVector().Multiply(height);
                        break;
                    }
                default: break;
            }
            topLeft = topLeft.Add(horizontalVector).Add(verticalVector);
            return topLeft;
        }

        /// <summary>
        /// The up direction is used unnormalized for the corner offsets; the derived X axis is normalized.
        /// Only a unit-length UpDirection gives a quad of exactly the measured size.
        /// </summary>
        public ModelVisual3D Create(TextSurfaceBuilder b)
        {
            TextBlock t = new TextBlock();
            t.Text = b.Text;
            t.Foreground = b.TextBrush;
            // TextHeight is used both as the font size and as the layout height, so one world unit
            // equals one device-independent pixel of the text.
            t.FontSize = b.TextHeight;
            t.FontFamily = b.Font;
            t.HorizontalAlignment = getHorizontal(b.TextAlignment);
            t.VerticalAlignment = getVertical(b.TextAlignment);
            
            t.Padding = b.Padding;
            // The layout box is 1000 text heights wide and one text height plus the vertical
            // padding tall. The actual size read after Arrange is what sets the rectangle's size.
            var textSize = new System.Windows.Size(b.TextHeight*1000, b.TextHeight+b.Padding.Top+b.Padding.Bottom);
            t.Arrange(new System.Windows.Rect(0, 0, textSize.Width, textSize.Height));
            double mHeight = t.ActualHeight;
            double mWidth = t.ActualWidth;
            t.Height = mHeight;
            t.Width = mWidth;
            var transformedDirection = b.UpDirection;
            // The horizontal axis is perpendicular to both the up direction and world Z. When up
            // is parallel to Z, as with the default, the cross product is near zero and world X is
            // used.
            var xAxis = transformedDirection.CrossProduct(Vector3d.ZAxis);
            if (xAxis.Length < 0.0001)
                xAxis = Vector3d.XAxis;
            xAxis = xAxis.GetUnitVector();

            var origin = b.Origin;
            origin = AlignPosition(origin, b.OriginAlignment, transformedDirection, xAxis, mWidth, mHeight);
            var topLeft = origin;
            // The bottom corners lie one height against the up direction, and the right corners
            // one width along the X axis.
            var bottomLeft = topLeft.Add(transformedDirection.Multiply(-mHeight));
            var topRight = topLeft.Add(xAxis.Multiply(mWidth));
            var bottomRight = topRight.Add(transformedDirection.Multiply(-mHeight));

            var meshGeometry = new MeshGeometry3D();
            meshGeometry.Positions.Add(topLeft.GetAsPoint());
            meshGeometry.Positions.Add(topRight.GetAsPoint());
            meshGeometry.Positions.Add(bottomLeft.GetAsPoint());
            meshGeometry.Positions.Add(bottomRight.GetAsPoint());

            // Both triangles wind so that, with up Z and X axis (1,0,0), the front face points
            // toward -Y, from where the text reads left to right.
            meshGeometry.TriangleIndices.Add(0);
            meshGeometry.TriangleIndices.Add(2);
            meshGeometry.TriangleIndices.Add(1);

            meshGeometry.TriangleIndices.Add(2);
            meshGeometry.TriangleIndices.Add(3);
            meshGeometry.TriangleIndices.Add(1);

            // These texture coordinates put the TextBlock's top-left at the top-left corner, so
            // the text stands upright on the front.
            meshGeometry.TextureCoordinates.Add(new System.Windows.Point(0, 0));
            meshGeometry.TextureCoordinates.Add(new System.Windows.Point(1, 0));
            meshGeometry.TextureCoordinates.Add(new System.Windows.Point(0, 1));
            meshGeometry.TextureCoordinates.Add(new System.Windows.Point(1, 1));

            if (b.ShowBothSides)
            {
                // WPF draws only front faces when no BackMaterial is set. The back is therefore a
                // second set of the same four positions with reversed winding and its own texture
                // coordinates.
                var nMeshcount = meshGeometry.Positions.Count;
                meshGeometry.Positions.Add(topLeft.GetAsPoint());
                meshGeometry.Positions.Add(topRight.GetAsPoint());
                meshGeometry.Positions.Add(bottomLeft.GetAsPoint());
                meshGeometry.Positions.Add(bottomRight.GetAsPoint());

                meshGeometry.TriangleIndices.Add(nMeshcount + 0);
                meshGeometry.TriangleIndices.Add(nMeshcount + 1);
                meshGeometry.TriangleIndices.Add(nMeshcount + 2);

                meshGeometry.TriangleIndices.Add(nMeshcount + 3);
                meshGeometry.TriangleIndices.Add(nMeshcount + 2);
                meshGeometry.TriangleIndices.Add(nMeshcount + 1);

                if (b.FlipBackText)
                {
                    // Swapping u mirrors the texture, which cancels the mirroring caused by
                    // viewing from behind, so the back text reads left to right; without it the
                    // back shows mirror text.
                    meshGeometry.TextureCoordinates.Add(new System.Windows.Point(1, 0));
                    meshGeometry.TextureCoordinates.Add(new System.Windows.Point(0, 0));
                    meshGeometry.TextureCoordinates.Add(new System.Windows.Point(1, 1));
                    meshGeometry.TextureCoordinates.Add(new System.Windows.Point(0, 1));
                }
                else
                {
                    meshGeometry.TextureCoordinates.Add(new System.Windows.Point(0, 0));
                    meshGeometry.TextureCoordinates.Add(new System.Windows.Point(1, 0));
                    meshGeometry.TextureCoordinates.Add(new System.Windows.Point(0, 1));
                    meshGeometry.TextureCoordinates.Add(new System.Windows.Point(1, 1));
                }
            }
            // Apply the mesh to the geometry model.

            var textMaterial = new DiffuseMaterial() { Brush = new VisualBrush(t) };
            ModelVisual3D model = new ModelVisual3D();
            model.Content = new GeometryModel3D(meshGeometry, textMaterial);
            return model;
        }
    }
}
