/*
 * Defines a 2D local frame by two axes and an origin point. It converts points and vectors between
 * that frame and world coordinates through two matrices computed once in the constructor. Vector
 * conversions ignore the origin and change only direction and length.
 */
namespace MyUtilities.Geometry
{
    public class ModelSpace2d
    {
        public Vector2d XAxis { get; private set; }
        public Vector2d YAxis { get; private set; }
        private Matrix2d modelToWorld { get; set; }
        private Matrix2d worldToModel { get; set; }
        /// <summary>
        /// Both axes are normalized before use, so the frame keeps unit length along each axis; the
        /// inverse is computed once here, and a failure to invert, for example with parallel axes,
        /// surfaces in this constructor.
        /// </summary>
        public ModelSpace2d(Vector2d xAxis, Vector2d yAxis, Point2d center)
        {
            this.XAxis = xAxis.GetUnitVector();
            this.YAxis = yAxis.GetUnitVector();
            this.modelToWorld = Matrix2d.Create(this.XAxis, this.YAxis, center);
            this.worldToModel = modelToWorld.CreateInverted();
        }

        public Point2d WorldToModel(Point2d p)
        {
            Point2d result = this.worldToModel.Transform(p);
            return result;
        }

        public Point2d ModelToWorld(Point2d p)
        {
            Point2d result = this.modelToWorld.Transform(p);
            return result;
        }

        public Vector2d WorldToModel(Vector2d p)
        {
            Vector2d result = this.worldToModel.Transform(p);
            return result;
        }

        public Vector2d ModelToWorld(Vector2d p)
        {
            Vector2d result = this.modelToWorld.Transform(p);
            return result;
        }
    }
}
