/*
 * Common base for pipe calculators. UpdatePosition reads the planning data and fills the start,
 * end and offset points and the pipe vector. Two static and protected helpers convert between XY
 * vectors and sloped 3D vectors.
 */
using MyUtilities.Geometry;
using MyUtilities.Helpers;

using CadPlugin.PipeEntitiesJigs;

using CadPlugin.Sewage.Create;
using CadPlugin.Sewage.Create.Settings;
using System.Runtime.CompilerServices;
using Teigha.DatabaseServices;
using CadPlugin.Sewage;
using CadPlugin.Sewage.Create.AdditionalSettings;


namespace CadPlugin.Sewage.Plannings
{   
    public abstract class PipeCalculation
    {
        public abstract void UpdatePosition(PipeShaftDataManager data, TerrainCalculator terrainCalc);
        public virtual Point3d StartPoint { get; protected set; }
        public virtual Point3d EndPoint { get; protected set; }
        public virtual Point3d EndPointOffset { get; protected set; }
        public Point3d StartPointOffset { get; protected set; }
        public Vector3d PipeVector { get; protected set; }
        /// <summary>
        /// A positive slope means the pipe falls. XY (3, 4) with slope 0.01 has length 5, so the
        /// result is (3, 4, -0.05).
        /// </summary>
        protected Vector3d GetVectorWithSlope(Vector2d xyVector, double slope)
        {
            var length = xyVector.Length;
            var heightDelta = length * slope;

            var vector = new Vector3d(xyVector.X, xyVector.Y, -heightDelta);
            return vector;
        }
        /// <summary>
        /// Drops the Z of the start-to-end vector.
        /// </summary>
        public static Vector2d GetXYPlaneVector(Point3d start, Point3d end)
        {
            var vector = start.GetVectorTo(end);
            var result = new Vector2d(vector.X, vector.Y);
            return result;
        }
    }
}
