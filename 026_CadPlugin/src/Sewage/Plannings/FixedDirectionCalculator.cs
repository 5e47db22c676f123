/*
 * Computes a pipe that must follow a fixed 3D direction. The cursor's XY position is projected
 * onto that direction to give the length, and the height follows the slope implied by the
 * direction.
 */
using MyUtilities.Geometry;
using CadPlugin.PipeEntitiesJigs;

using CadPlugin.Sewage.Create;
using CadPlugin.Sewage.Create.Settings;

namespace CadPlugin.Sewage.Plannings
{
    public class FixedDirectionCalculator : PipeCalculation
    {       
        public Vector3d Direction { get; private set; }              
        public double FixedSlope { get; private set; }

        /// <summary>
        /// FixedSlope is the drop per horizontal unit: direction (3, 4, -0.1) gives 0.1 / 5 = 0.02.
        /// A purely vertical direction gets double.MaxValue when it points down, and
        /// double.MinValue otherwise, including for a zero vector.
        /// </summary>
        public FixedDirectionCalculator(Vector3d direction)
        {
            Direction = direction;
            var planeVector = new Vector2d(direction.X, direction.Y);
            if (planeVector.IsZeroLength())
                FixedSlope = direction.Z < 0 ? double.MaxValue : double.MinValue;
            else
                FixedSlope = -direction.Z / planeVector.Length;
        }

        public override void UpdatePosition(PipeShaftDataManager mgr, TerrainCalculator terrainCalc)
        {
            var data = mgr.Data;
            // target for the segment
            var target = new Point2d(data.EndPoint.X, data.EndPoint.Y);

            var startPoint = data.Pipe.StartPoint;
            var vector = new Point2d(startPoint.X, startPoint.Y).GetVectorTo(new Point2d(target.X, target.Y));
            var fixedVector = new Vector2d(Direction.X, Direction.Y);

            var angle = vector.GetAngleRad(fixedVector);

            // This is the length of the XY vector from the pipe start to the target, measured
            // along the fixed direction, that is, its scalar projection. Only PipeVector,
            // EndPointOffset and EndPoint are set here, and EndPoint equals EndPointOffset.
            var length = vector.Length * System.Math.Cos(angle);
            var resultVector = fixedVector.GetUnitVector().Multiply(length);

            var resultVector3d = GetVectorWithSlope(resultVector, this.FixedSlope);

            PipeVector = resultVector3d;
            EndPointOffset = data.Pipe.StartPoint.Add(resultVector3d);

            EndPoint = this.EndPointOffset;
        }        
    }
}
