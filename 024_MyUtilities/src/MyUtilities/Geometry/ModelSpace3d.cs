/*
 * Defines a 3D local frame by three axes and an origin point. It converts points and vectors
 * between that frame and world coordinates through a model-to-world matrix and its inverse, both
 * built once in the constructor. Point conversions include the origin offset, while vector
 * conversions use only the axes.
 */
namespace MyUtilities.Geometry
{
    public class ModelSpace3d
    {       
        /// <summary>
        /// ModelMatrix maps model coordinates to world coordinates, and WorldMatrix is its inverse,
        /// mapping world coordinates back to model coordinates.
        /// </summary>
        public Matrix3d ModelMatrix => modelToWorld;
        public Matrix3d WorldMatrix => worldToModel;
        public Vector3d XAxis { get; private set; }
        public Vector3d YAxis { get; private set; }
        public Vector3d ZAxis { get; private set; }
        private Matrix3d modelToWorld { get; set; }
        private Matrix3d worldToModel { get; set; }
        /// <summary>
        /// The axes are normalized here and again inside Matrix3d.Create; the inverse is computed
        /// once, so a frame whose axes cannot be inverted fails at construction.
        /// </summary>
        public ModelSpace3d(Vector3d xAxis, Vector3d yAxis, Vector3d zAxis, Point3d center)
        {
            this.XAxis = xAxis.GetUnitVector();
            this.YAxis = yAxis.GetUnitVector();
            this.ZAxis = zAxis.GetUnitVector();
            this.modelToWorld = Matrix3d.Create(this.XAxis, this.YAxis, this.ZAxis, center);
            this.worldToModel = modelToWorld.CreateInverted();
        }

        public Point3d WorldToModel(Point3d p)
        {
            Point3d result = this.worldToModel.Transform(p);
            return result;
        }

        public Point3d ModelToWorld(Point3d p)
        {
            Point3d result = this.modelToWorld.Transform(p);
            return result;
        }

        public Vector3d WorldToModel(Vector3d v)
        {
            Vector3d result = this.worldToModel.Transform(v);
            return result;
        }

        public Vector3d ModelToWorld(Vector3d v)
        {
            Vector3d result = this.modelToWorld.Transform(v);
            return result;
        }
    }
}
