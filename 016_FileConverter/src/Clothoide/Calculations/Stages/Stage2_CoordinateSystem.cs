/*
 * Moves clothoid stage data into a local frame whose origin is the clothoid's zero-length point
 * and whose X axis is its tangent there, so the curve can be computed in its own space. Apply
 * builds that frame from the start point, start direction, A and StartL, converts points and
 * directions into it, and mirrors Y for a clockwise turn. Revert must run on the same instance
 * after the points are computed: it undoes the mirror, then maps the data and the result points
 * back to world coordinates.
 */
using CadPlugin.Common;
using FileConverter.Models.LandXML.Calculations.Stages;
using Teigha.Geometry;

namespace FileConverter.Clothoide.Calculations.Stages
{
    /// <summary>
    /// This class moves StartDirection to align with the first quadrant while keeping the same clothoid shape.
    /// </summary>
    internal class Stage2_CoordinateSystem
    {
        /// <summary>
        /// True when start-to-end turns clockwise (negative Z of the cross product); it picks the
        /// rotation sign here and the Y mirror in Apply and Revert.
        /// </summary>
        bool invertedX = false;
        public MyUtilities.Geometry.ModelSpace3d LocalWorld { get; private set; }
        public void Apply(ClothoideStageData data)
        {
            invertedX = data.StartDirection.CrossProduct(data.EndDirection).Z < 0;

            // Stays 0 when StartL is 0, so the start direction itself becomes the local X axis.
            double theta = 0;
            if (data.StartL > 0)
            {
                theta = ClothoideHelper.GetTheta(data.A, data.StartL);
            }

            Vector3d startDirectionLocal;
            // Turning back by theta against the curve's sense gives the tangent at length 0.
            if (invertedX)
                startDirectionLocal = data.StartDirection.RotateBy(theta, Vector3d.ZAxis);
            else
                startDirectionLocal = data.StartDirection.RotateBy(-theta, Vector3d.ZAxis);
            startDirectionLocal = startDirectionLocal.GetNormal();
            var startDirectionPerpendicularLocal = startDirectionLocal.RotateBy(Math.PI / 2, Vector3d.ZAxis);
            startDirectionPerpendicularLocal = startDirectionPerpendicularLocal.GetNormal();

            Vector3d startDirectionInverted = new Vector3d();
            // Offset from the start point back to the clothoid origin: the StartL point in
            // clothoid space, mirrored for a clockwise turn, laid along the local axes and
            // negated. With StartL = 0 it stays zero.
            if (data.StartL > 0)
            {
                var p = FileConverter.Models.LandXML.Calculations.Stage3_Calculation.GetPointInClothoideSpace(data.A, data.StartL).To3d();
                if (invertedX)
                    p = new(p.X, -p.Y, p.Z);
                var halfTurned = startDirectionLocal * p.X;
                startDirectionInverted = halfTurned.Add(startDirectionPerpendicularLocal * p.Y);
                startDirectionInverted = startDirectionInverted.Negate();
            }

            LocalWorld = new MyUtilities.Geometry.ModelSpace3d(CADGraphicsConverter.FromCADVector(startDirectionLocal), CADGraphicsConverter.FromCADVector(startDirectionPerpendicularLocal), MyUtilities.Geometry.Vector3d.ZAxis, CADGraphicsConverter.FromCADPoint(data.StartPoint.Add(startDirectionInverted)));

            data.StartPoint = CADGraphicsConverter.ToCADPoint(LocalWorld.WorldToModel(CADGraphicsConverter.FromCADPoint(data.StartPoint)));
            data.EndPoint = CADGraphicsConverter.ToCADPoint(LocalWorld.WorldToModel(CADGraphicsConverter.FromCADPoint(data.EndPoint)));
            data.StartDirection = CADGraphicsConverter.ToCADVector(LocalWorld.WorldToModel(CADGraphicsConverter.FromCADVector(data.StartDirection)));
            data.EndDirection = CADGraphicsConverter.ToCADVector(LocalWorld.WorldToModel(CADGraphicsConverter.FromCADVector(data.EndDirection)));

            // The mirror works on local Y, so it must follow the conversion above.
            if (invertedX)
            {
                InvertAroundAxisX(data);
            }
        }

        static void InvertAroundAxisX(ClothoideStageData data)
        {
            var start = data.StartPoint;
            data.StartPoint = new(start.X, -start.Y, start.Z);
            var end = data.EndPoint;
            data.EndPoint = new(end.X, -end.Y, end.Z);

            var startD = data.StartDirection;
            data.StartDirection = new(startD.X, -startD.Y, startD.Z);
            var endD = data.EndDirection;
            data.EndDirection = new(endD.X, -endD.Y, endD.Z);
        }

        public void Revert(ClothoideStageData data, ClothoideResult result)
        {
            // Undoes Apply in reverse order: mirror back while still local, then leave the frame;
            // result points are taken as local, mirrored coordinates.
            if (invertedX)
            {
                InvertAroundAxisX(data);
                result.ReplacePoints(x => new(x.X, -x.Y, x.Z));
            }

            data.StartPoint = CADGraphicsConverter.ToCADPoint(LocalWorld.ModelToWorld(CADGraphicsConverter.FromCADPoint(data.StartPoint)));
            data.EndPoint = CADGraphicsConverter.ToCADPoint(LocalWorld.ModelToWorld(CADGraphicsConverter.FromCADPoint(data.EndPoint)));
            data.StartDirection = CADGraphicsConverter.ToCADVector(LocalWorld.ModelToWorld(CADGraphicsConverter.FromCADVector(data.StartDirection)));
            data.EndDirection = CADGraphicsConverter.ToCADVector(LocalWorld.ModelToWorld(CADGraphicsConverter.FromCADVector(data.EndDirection)));
            result.ReplacePoints(x => CADGraphicsConverter.ToCADPoint(LocalWorld.ModelToWorld(CADGraphicsConverter.FromCADPoint(x))));

        }

    }
}
