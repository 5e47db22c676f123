using KSopt.Exceptions;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using BrameFen.Calculations.Connections.Profiles;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;

namespace BrameFen.Calculations.Connections {
    /// <summary>
    /// Static helpers that turn connection parameters into points and angles on main pipes and
    /// shafts. Angles are in degrees throughout.
    /// </summary>
    public class PipeConnectionCalculation
    {
        /// <summary>
        /// Calculates the angle in degress from mainPipe to connectionPipe
        /// </summary>
        /// <param name="mainPipe">unit vector of main pipe</param>
        /// <param name="connectionPipe">unit vector of connection pipe</param>
        /// <returns></returns>
        public static double GetConnectionPipeAngleDeg(Vector3d mainPipe, Vector3d connectionPipe)
        {
            Vector3d mpVect1;
            Vector3d z;
            // A vertical main pipe has no horizontal direction to build a frame from, so fixed
            // world X and Y axes are used instead of a cross product with Z, which would be zero.
            if (mainPipe.GetUnitVector().GetAs2d().Length < 1e-6) {
                mpVect1 = Vector3d.XAxis;
                z = Vector3d.YAxis;
            } else {
                // Horizontal axis perpendicular to the pipe; z is then the "up" direction of the
                // pipe cross-section, perpendicular to both the pipe and this axis.
                mpVect1 = mainPipe.GetUnitVector().CrossProduct(Vector3d.ZAxis).GetUnitVector();
                z = mpVect1.CrossProduct(mainPipe.GetUnitVector()).GetUnitVector();
            }

            //A-SYSTEM u-koordinate
            var u = mpVect1.CrossProduct(z);
            // The cross product of mpVect1 and z points along the pipe, so negating it makes u run
            // against the main pipe direction.
            u = u.Negate();
            //A-SYSTEM Lokalkoordinatensystem (U-V-W Schachtsystem)

            ModelSpace3d StSysA = new ModelSpace3d(mpVect1, u, z, new Point3d());
            //H-Abschn ger\u00fcckte Strecke in UVW-Richtung
            var vect = connectionPipe.Negate().GetUnitVector().GetAsPoint();
            Point3d newPoint = StSysA.WorldToModel(vect);
            // The component along the pipe axis is dropped, leaving only the position around the
            // pipe cross-section.
            newPoint = new Point3d(newPoint.X, 0, newPoint.Z);//2d geometry
            double angleDeg = 0;

            // This local is never read.
            ModelSpace2d modelSpace2d = new ModelSpace2d(Vector2d.XAxis, Vector2d.YAxis, new Point2d());
            angleDeg = Vector2d.XAxis.GetAngleDeg(new Vector2d(newPoint.X, newPoint.Z));
            return angleDeg;
        }
        /// <summary>
        /// Calculates angle of inout shaft from input pipe
        /// </summary>
        /// <param name="inputPipe"></param>
        /// <returns></returns>
        public static double GetInputShaftAngleDeg(Vector3d inputPipe)
        {
            // Negated so the angle describes the direction from which the pipe enters the shaft; a
            // vertical input pipe gives a zero 2D vector.
            inputPipe = inputPipe.Negate();
            Vector2d vector2d = inputPipe.GetAs2d();
            var x = new Vector2d(1,0);
            double angleDeg = x.GetAngleDeg(vector2d);
            return angleDeg;
        }
        /// <summary>
        /// Calculates the connection point on a main pipe for a network item connection pipe
        /// </summary>
        /// <param name="parameters">splitting parameters</param>
        /// <param name="mainPipe">pipe to split</param>
        /// <returns>3d point on circumference of mainPipe</returns>
        public static Point3d CalculateConnectionPoint(ConnectionPosition parameters, Pipe mainPipe)
        {
            // A distance equal to the pipe length is still allowed and puts the connection at the
            // pipe end.
            if (parameters.Distance2d > mainPipe.Length2d)
                throw new PathException($"Distance of connection {parameters.Distance2d.ToString("0.00")} is longer than pipe length{mainPipe.Length2d} with id {mainPipe.Id}");

            var point = new Point3d();
            var d = 0.01;//starting distance for2d length
            // A short segment of 0.01 on each side of the connection gives the local pipe
            // direction. Near the start (distance at or below 0.06) or at the end, that side is
            // not offset. For example, at distance 0.04 the segment runs from 0.04 to 0.05.
            var startAdd = parameters.Distance2d-d<=0.05? 0 : d;
            var endAdd = parameters.Distance2d+d<mainPipe.Length2d?d:0;

            var a1 = mainPipe.GetPointAtDistance2d(parameters.Distance2d-startAdd);
            var a2 = mainPipe.GetPointAtDistance2d(parameters.Distance2d+endAdd);
            var line = a1.GetVectorTo(a2);
            // If the local segment has no horizontal extent, fixed world axes are used so the
            // cross product does not return a zero vector.
            var top = line.GetAs2d().Length < 1e-6 ? Vector3d.YAxis : line.CrossProduct(Vector3d.ZAxis).GetUnitVector();
            var horizontal = line.GetAs2d().Length < 1e-6 ? Vector3d.XAxis : top.CrossProduct(line).GetUnitVector();

            var center = mainPipe.GetPointAtDistance2d(parameters.Distance2d);
            var profileProperties = new CircleProfileParameters
            {
                AngleDeg = parameters.AngleDeg,
                AxisHorizontal = top,
                AxisVertical = horizontal,
                Center = center,
                Diameter = mainPipe.Diameter
            };
            point = CircleProfile.GetPoint(profileProperties);
            // The point is raised by the radius, which suggests the pipe's stored points lie at
            // the invert rather than the axis.
            point = point.Add(new Vector3d(0, 0, mainPipe.Radius));

            return point;
        }
        /// <summary>
        /// Calculates the input point on a shaft for a network item input pipe
        /// </summary>
        /// <param name="parameters">position parameters</param>
        /// <param name="mainShaft">shaft to connect to</param>
        /// <returns>3d point on circumference of mainShaft</returns>
        public static Point3d  CalculateInputPoint(ConnectionPosition parameters, Shaft mainShaft)
        {
            var startPoint = new Point3d();
            // For a shaft, Distance2d is used as a height above CenterSMP, not as a distance along
            // a pipe.
            var center = mainShaft.CenterSMP.Add(new Vector3d(0, 0, parameters.Distance2d));
            var top = Vector3d.YAxis;
            var horizontal = Vector3d.XAxis;

            var profileProperties = new CircleProfileParameters
            {
                AngleDeg = parameters.AngleDeg,
                AxisHorizontal = horizontal,
                AxisVertical = top,
                Center = center,
                Diameter = mainShaft.Diameter
            };
            startPoint = CircleProfile.GetPoint(profileProperties);
            return startPoint;
        }
    }
}
