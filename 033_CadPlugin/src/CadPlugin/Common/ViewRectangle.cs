namespace CadPlugin.Common
{
    /// <summary>A view: its width and height around a centre point (WCS).</summary>
    public class ViewRectangle
    {
        public ViewRectangle(double width, double height, MyUtilities.Geometry.Point3d center)
        {
            Width = width;
            Height = height;
            Center = center;
        }

        public double Width { get; }
        public double Height { get; }
        public MyUtilities.Geometry.Point3d Center { get; }
    }
}
