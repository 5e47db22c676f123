/*
 * Holds a plain rectangle type and an extension that turns 3D extents into a rectangle anchored at
 * its upper-left corner, dropping Z.
 */
namespace SewageCommands
{
    public class RectangleD
    {
        public RectangleD()
        {

        }
        /// <summary>
        /// Height comes before width in the argument order.
        /// </summary>
        public RectangleD(double x, double y, double height, double width)
        { 
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
            public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

       
    }


    public static class Extensions
    {
        public static RectangleD ToRectangle(this Teigha.DatabaseServices.Extents3d ext)
        {
            RectangleD rect = new RectangleD();
            rect.X = ext.MinPoint.X;
            // Extents (1,2)-(4,6) give X 1, Y 6, width 3, height 4.
            rect.Y = ext.MaxPoint.Y;
            rect.Width = ext.MaxPoint.X - ext.MinPoint.X;
            rect.Height = ext.MaxPoint.Y - ext.MinPoint.Y;
            return rect;
        }
    }
}
