/*
 * Builds a LandXML spiral section for a clothoid from A and its start and end lengths. CreateBasic
 * computes the curve in the clothoid's own space, with the origin at length 0 and the X axis as
 * the tangent there, including end points, tangent directions, PI and radii. Create then mirrors
 * it into a quadrant, flips it end for end when the lengths were given in descending order, and
 * finally maps points, PI and directions into a world frame anchored at the start point and
 * oriented by axisX.
 */
using FileConverter.Axis.Models;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using MyLandXMLSection = FileConverter.Axis.Models.LandXMLSection;
using MyLandXMLSectionSpiral = FileConverter.Axis.Models.LandXMLSectionSpiral;

namespace FileConverter.Clothoide
{
    /// <summary>
    /// This class generates a clothoide section from its parameter A and start and end length.
    /// </summary>
    internal class ClothoideGenerator
    {
        /// <summary>
        /// Creates clothoide placed at the start point, oriented by axisX and mirrored into the given quadrant.
        /// </summary>
        public static LandXMLSectionSpiral Create(
            Point3d start,
            Vector2d axisX,
            double A,
            double startL,
            double endL,
            Quadrant quadrant = Quadrant.Q1
        )
        {
            // Descending lengths are swapped so CreateBasic sees ascending ones, and the flag
            // restores the original order after mirroring. Example: startL 40, endL 10 is built as
            // 10 to 40 and then inverted.
            bool reversed = startL > 0 && startL > endL;
            if (reversed)
                (startL, endL) = (endL, startL);

            var section = CreateBasic(A, startL, endL);

            bool mirrorX = false;
            bool mirrorY = false;
            // Q2 negates X, Q4 negates Y, Q3 both; Q1 leaves the section as built.
            switch (quadrant)
            {
                case Quadrant.Q1:
                    break;
                case Quadrant.Q2:
                    mirrorY = true;
                    break;
                case Quadrant.Q3:
                    mirrorY = true;
                    mirrorX = true;
                    break;
                case Quadrant.Q4:
                    mirrorX = true;
                    break;
            }
            Mirror(section, mirrorX, mirrorY);

            if (reversed)
            {
                // Swapping the ends alone would leave the directions pointing backwards, so Invert
                // also negates them. The radii swap with the ends.
                Invert(section);
                var p = section.ClothoideParameters;
                (double startR, bool startInfinity) = (p.StartRadius, p.IsStartRadiusInfinity);
                p.SetStartRadius(p.EndRadius, p.IsEndRadiusInfiniti);
                p.SetEndRadius(startR, startInfinity);
            }

            // Frame X is axisX, Y is axisX turned by +90 degrees, origin the start point;
            // mirroring and inversion happen before this, so the quadrant is relative to axisX.
            var modelspace = new MyUtilities.Geometry.ModelSpace3d(
                CADGraphicsConverter.FromCADVector(axisX.To3d()),
                CADGraphicsConverter.FromCADVector(axisX.RotateBy(Math.PI / 2).To3d()),
                CADGraphicsConverter.FromCADVector(Vector3d.ZAxis),
                CADGraphicsConverter.FromCADPoint(start)
            );
            // Points, PI and directions go through the same frame. The station values are left
            // in the clothoid's own space.
            section.StartPoint = CADGraphicsConverter.ToCADPoint(modelspace.ModelToWorld(CADGraphicsConverter.FromCADPoint(section.StartPoint)));
            section.EndPoint = CADGraphicsConverter.ToCADPoint(modelspace.ModelToWorld(CADGraphicsConverter.FromCADPoint(section.EndPoint)));
            section.PI = CADGraphicsConverter.ToCADPoint(modelspace.ModelToWorld(CADGraphicsConverter.FromCADPoint(section.PI)));
            section.StartDirection = CADGraphicsConverter.ToCADVector(modelspace.ModelToWorld(CADGraphicsConverter.FromCADVector(section.StartDirection)));
            section.EndDirection = CADGraphicsConverter.ToCADVector(modelspace.ModelToWorld(CADGraphicsConverter.FromCADVector(section.EndDirection)));
            return section;
        }

        /// <summary>
        /// Only points, directions and PI change; ClothoideParameters are left as they are.
        /// </summary>
        static void Mirror(MyLandXMLSectionSpiral section, bool mirrorX, bool mirrorY)
        {
            // mirrorY flips across the Y axis and so negates X; mirrorX negates Y. Example: (3, 1)
            // with both set becomes (-3, -1).
            double multX = mirrorY ? -1 : 1;
            double multY = mirrorX ? -1 : 1;

            var start = section.StartPoint;
            section.StartPoint = new(multX * start.X, multY * start.Y, start.Z);
            var end = section.EndPoint;
            section.EndPoint = new(multX * end.X, multY * end.Y, end.Z);

            var startD = section.StartDirection;
            section.StartDirection = new(multX * startD.X, multY * startD.Y, startD.Z);
            var endD = section.EndDirection;
            section.EndDirection = new(multX * endD.X, multY * endD.Y, endD.Z);

            var pi = section.PI;
            section.PI = new(multX * pi.X, multY * pi.Y, pi.Z);
        }

        static void Invert(MyLandXMLSection section)
        {
            (section.StartPoint, section.EndPoint) = (section.EndPoint, section.StartPoint);
            (section.StartDirection, section.EndDirection) = (section.EndDirection, section.StartDirection);
            section.StartDirection = section.StartDirection.Negate();
            section.EndDirection = section.EndDirection.Negate();
        }

        /// <summary>
        /// Creates clothoide in its own coordinate space, end length must not be smaller than start length.
        /// </summary>
        public static LandXMLSectionSpiral CreateBasic(double A, double startL, double endL)
        {
            // Descending lengths are refused here; Create swaps them before calling. Start lengths
            // up to 0.0001 count as the origin and pass this check.
            if (startL > 0.0001 && startL > endL)
            {
                throw new NotImplementedException("Reverse Euler spiral is not yet implemented");
            }

            // Both angles come from the radii, and the section's Theta is the angle turned between
            // the two ends.
            var startR = ClothoideHelper.GetR(A, startL);
            var endR = ClothoideHelper.GetR(A, endL);
            var startTheta = ClothoideHelper.GetTheta(A, null, startR);
            var endTheta = ClothoideHelper.GetTheta(A, null, endR);
            var theta = endTheta - startTheta;

            // Each end direction is the X axis rotated by that end's tangent angle, giving a unit
            // tangent.
            var startDir = Vector2d.XAxis;
            var endDir = Vector2d.XAxis;

            startDir = startDir.RotateBy(startTheta);
            endDir = endDir.RotateBy(endTheta);

            ClothoideParameters cParams = new()
            {
                A = A,
                L = endL - startL,
                Theta = theta
            };

            Point2d startP = new();
            // A start length up to 0.0001 uses the clothoid origin (0, 0) directly.
            if (startL > 0.0001)
            {
                startP = FileConverter.Models.LandXML.Calculations.Stage3_Calculation.GetPointInClothoideSpace(A, startL);
            }
            Point2d endP = FileConverter.Models.LandXML.Calculations.Stage3_Calculation.GetPointInClothoideSpace(A, endL);

            using Line l1 = new Line(startP.To3d(), (startP + startDir).To3d());
            using Line l2 = new Line(endP.To3d(), (endP + endDir).To3d());
            Point3dCollection intersections = [];
            l1.IntersectWith(l2, Intersect.ExtendBoth, intersections, IntPtr.Zero, IntPtr.Zero);

            // Equal start and end angles give parallel or coinciding tangents with no single
            // crossing, which throws.
            if (intersections.Count != 1)
            {
                throw new NotSupportedException("Lines do not have intersection!");
            }

            Point3d pi = intersections[0];

            var section = new LandXMLSectionSpiral
            {
                StartDirection = startDir.To3d(),
                EndDirection = endDir.To3d(),
                StartPoint = startP.To3d(),
                EndPoint = endP.To3d(),
                Length = cParams.L,
                PI = pi,
                ClothoideParameters = cParams,
                StationStart = 0,
                StationEnd = cParams.L
            };
            // A radius below 0.0001 is stored with the infinity flag set.
            section.ClothoideParameters.SetStartRadius(startR, startR < 0.0001);
            section.ClothoideParameters.SetEndRadius(endR, endR < 0.0001);
            return section;
        }
    }
}
