/*
 * Draws a vehicle's left and right wheels as rectangles, each shown as a closed polyline plus a
 * filled solid placed from the vehicle's pose matrix. Init builds the wheel outline centred on the
 * local origin and clears the stored entity ids. Draw then moves each outline by the vehicle pose,
 * a rear offset and a side offset, and turns it by a steering angle worked out from the vehicle's
 * rotation center. It creates the entities on the first call and edits them through their kept ids
 * after that. Delete erases whatever entities are held, and the two backup methods place the
 * wheels the same way but rotate both wheels by Angle directly.
 */
using Utility;
using Teigha.Geometry;
using Color = Teigha.Colors.Color;

namespace DynamicCurves.DcApplication.Vehicles;

public class Wheels
{
    /// <summary>
    /// Ids of the drawn entities. Null means the entity has not been drawn yet, so the next draw
    /// creates it instead of editing it.
    /// </summary>
    private long? _leftWheelPolylineId, _leftWheelSolidId;
    /// <summary>
    /// Wheel outline in wheel-local coordinates, closed by repeating the first of its five points.
    /// It is set only by Init, so Init must run before any draw, or the Select over a null list
    /// throws.
    /// </summary>
    private List<Point3d> _leftWheelPolyline;
    private long? _rightWheelPolylineId, _rightWheelSolidId;
    private List<Point3d> _rightWheelPolyline;
    /// <summary>
    /// Both wheels sit this far along the vehicle's negative x axis, so a positive value puts the
    /// axle behind the vehicle origin.
    /// </summary>
    public double DistanceFromCenter { get; set; }
    public bool IsSteerable { get; set; }
    /// <summary>
    /// Draw uses only its sign and whether it is zero, and forwards it to the vehicle's
    /// rotation-center lookup. The backup methods use it directly as the rotation in radians.
    /// </summary>
    public double Angle { get; set; }
    /// <summary>
    /// The left wheel sits at plus half this distance on the vehicle's y axis and the right wheel
    /// at minus half.
    /// </summary>
    public double DistanceBetweenWheels { get; set; }
    public double Diameter { get; set; }
    public double Width { get; set; }

    /// <summary>
    /// Uses a fixed outline 0.6 long and 0.26 wide and leaves Diameter and Width unchanged.
    /// </summary>
    public void Init()
    {
        _leftWheelPolylineId = null;
        _leftWheelSolidId = null;
        _leftWheelPolyline = new List<Point3d>
        {
            new Point3d(0.3, 0.13, 0),
            new Point3d(0.3, -0.13, 0),
            new Point3d(-0.3, -0.13, 0),
            new Point3d(-0.3, 0.13, 0),
            new Point3d(0.3, 0.13, 0),
        };

        _rightWheelPolylineId = null;
        _rightWheelSolidId = null;
        _rightWheelPolyline = new List<Point3d>
        {
            new Point3d(0.3, 0.13, 0),
            new Point3d(0.3, -0.13, 0),
            new Point3d(-0.3, -0.13, 0),
            new Point3d(-0.3, 0.13, 0),
            new Point3d(0.3, 0.13, 0),
        };
    }

    /// <summary>
    /// Diameter runs along the wheel's x axis and Width across it. For example, 0.6 and 0.26 give
    /// half sizes 0.3 and 0.13, the same outline as the parameterless Init.
    /// </summary>
    public void Init(double diameterPar, double widthPar)
    {
        Diameter = diameterPar;
        Width = widthPar;
        double xPar = Diameter / 2;
        double yPar = Width / 2;

        _leftWheelPolylineId = null;
        _leftWheelSolidId = null;
        _leftWheelPolyline = new List<Point3d>
        {
            new Point3d(xPar, yPar, 0),
            new Point3d(xPar, -yPar, 0),
            new Point3d(-xPar, -yPar, 0),
            new Point3d(-xPar, yPar, 0),
            new Point3d(xPar, yPar, 0),
        };

        _rightWheelPolylineId = null;
        _rightWheelSolidId = null;
        _rightWheelPolyline = new List<Point3d>
        {
            new Point3d(xPar, yPar, 0),
            new Point3d(xPar, -yPar, 0),
            new Point3d(-xPar, -yPar, 0),
            new Point3d(-xPar, yPar, 0),
            new Point3d(xPar, yPar, 0),
        };
    }

    public void Draw(Vehicle vehicle)
    {
        var vehiclePosition = vehicle.VehiclePosition;

        //left wheel
        var leftWeelMatrix =
            vehiclePosition * Matrix2d.Displacement(new Vector2d(-DistanceFromCenter, DistanceBetweenWheels / 2));
        var leftWeelAngle = GetLeftWheelAngle(vehicle);
        // Multiplying on the right means that, for each point, the rotation acts first about the
        // wheel's own center at the local origin, then the side and rear offset applies, then the
        // vehicle pose.
        leftWeelMatrix *= Matrix2d.Rotation(leftWeelAngle, new Point2d(0, 0));
        var leftWeelPolygon = _leftWheelPolyline
            .Select(p => p.ToPoint2d_Em().TransformBy(leftWeelMatrix).ToPoint3d_Em()).ToList();
        // Creates the polyline once and keeps its id, so later frames move the same entity instead
        // of adding new ones.
        if (!_leftWheelPolylineId.HasValue)
        {
            _leftWheelPolylineId = leftWeelPolygon.DrawPolylineWithElevation("tockovi", Color.FromRgb(0, 0, 0));
        }
        else
        {
            leftWeelPolygon.EditPolylineWithElevation(Color.FromRgb(0, 0, 0), _leftWheelPolylineId.Value);
        }

        if (!_leftWheelSolidId.HasValue)
        {
            // Corners are passed as 0, 1, 3, 2, so the third and fourth arguments pair each rear
            // corner with the front corner on its own side. The repeated fifth point is not used.
            _leftWheelSolidId = leftWeelPolygon[0].DrawSolid(leftWeelPolygon[1], leftWeelPolygon[3], leftWeelPolygon[2],
                Color.FromRgb(0, 0, 0), "gume");
        }
        else
        {
            leftWeelPolygon[0].EditSolid(leftWeelPolygon[1], leftWeelPolygon[3], leftWeelPolygon[2],
                _leftWheelSolidId.Value);
        }


        //right wheel
        var rightWeelMatrix = vehiclePosition *
                              Matrix2d.Displacement(new Vector2d(-DistanceFromCenter, -DistanceBetweenWheels / 2));
        // The right wheel gets its own angle because its offset from the rotation center differs
        // from the left wheel's.
        var rightWeelAngle = GetRightWheelAngle(vehicle);
        rightWeelMatrix *= Matrix2d.Rotation(rightWeelAngle, new Point2d(0, 0));
        var rightWeelPolygon = _rightWheelPolyline
            .Select(p => p.ToPoint2d_Em().TransformBy(rightWeelMatrix).ToPoint3d_Em()).ToList();
        if (!_rightWheelPolylineId.HasValue)
        {
            _rightWheelPolylineId =
                rightWeelPolygon.DrawPolylineWithElevation("tockovi", Color.FromRgb(0, 0, 0));
        }
        else
        {
            rightWeelPolygon.EditPolylineWithElevation(Color.FromRgb(0, 0, 0), _rightWheelPolylineId.Value);
        }

        if (!_rightWheelSolidId.HasValue)
        {
            _rightWheelSolidId = rightWeelPolygon[0].DrawSolid(rightWeelPolygon[1], rightWeelPolygon[3],
                rightWeelPolygon[2],
                Color.FromRgb(0, 0, 0), "gume");
        }
        else
        {
            rightWeelPolygon[0].EditSolid(rightWeelPolygon[1], rightWeelPolygon[3], rightWeelPolygon[2],
                _rightWheelSolidId.Value);
        }
    }

    /// <summary>
    /// Finds the steering angle as the angle between the vehicle's lateral direction and the line
    /// from the rotation center to this wheel's center, so the wheel's length stays square to that
    /// line.
    /// </summary>
    private double GetLeftWheelAngle(Vehicle vehicle)
    {
        // Straight ahead: the wheel is left unrotated and the rotation center is never requested.
        if (Angle == 0)
        {
            return 0;
        }

        Vector2d steerVector;
        // A positive Angle compares against the vehicle's negative y direction, a negative Angle
        // against its positive y direction.
        if (Angle > 0)
        {
            steerVector = vehicle.VehiclePosition.CoordinateSystem2d.Yaxis.GetNormal().Negate();
        }
        else
        {
            steerVector = vehicle.VehiclePosition.CoordinateSystem2d.Yaxis.GetNormal();
        }

        // The rotation center is returned in vehicle-local coordinates and moved into world space
        // so it can be compared with the world-space wheel center.
        var rotationCenter =
            vehicle.GetVehicleRotationCenter(Angle, out _).TransformBy(vehicle.VehiclePosition);

        var leftWeelCoordinateSystem =
            vehicle.VehiclePosition * Matrix2d.Displacement(new Vector2d(-DistanceFromCenter,
                DistanceBetweenWheels / 2));

        // Despite the name, this vector points from the rotation center to the wheel.
        var wheelToRotationCenter =
            leftWeelCoordinateSystem.CoordinateSystem2d.Origin - rotationCenter;
        // GetAngleTo gives an unsigned angle between 0 and pi. Example with no scaling in the
        // pose: wheel at local (-1, 0.8), center at (0, 4), Angle positive; the vector (-1, -3.2)
        // against (0, -1) gives about 0.30 rad.
        var angle = steerVector.GetAngleTo(wheelToRotationCenter);

        // Restores the turn direction that the unsigned angle lost.
        return angle * Math.Sign(Angle);
    }

    /// <summary>
    /// Same computation as the left wheel at the mirrored side offset. With the example above, the
    /// right wheel at (-1, -0.8) gives the vector (-1, -4.8), about 0.20 rad, a smaller angle than
    /// the left wheel's.
    /// </summary>
    private double GetRightWheelAngle(Vehicle vehicle)
    {
        if (Angle == 0)
        {
            return 0;
        }

        Vector2d steerVector;
        if (Angle > 0)
        {
            steerVector = vehicle.VehiclePosition.CoordinateSystem2d.Yaxis.GetNormal().Negate();
        }
        else
        {
            steerVector = vehicle.VehiclePosition.CoordinateSystem2d.Yaxis.GetNormal();
        }

        var rotationCenter =
            vehicle.GetVehicleRotationCenter(Angle, out _).TransformBy(vehicle.VehiclePosition);

        var rightWeelCoordinateSystem =
            vehicle.VehiclePosition * Matrix2d.Displacement(new Vector2d(-DistanceFromCenter,
                -DistanceBetweenWheels / 2));

        var wheelToRotationCenter =
            rightWeelCoordinateSystem.CoordinateSystem2d.Origin - rotationCenter;
        var angle = steerVector.GetAngleTo(wheelToRotationCenter);

        return angle * Math.Sign(Angle);
    }
    

    /// <summary>
    /// Erases each of the four entities whose id is held.
    /// </summary>
    public void Delete()
    {
        if (_leftWheelPolylineId != null)
        {
            _leftWheelPolylineId.Value.EraseObject();
        }

        if (_leftWheelSolidId != null)
        {
            _leftWheelSolidId.Value.EraseObject();
        }

        if (_rightWheelPolylineId != null)
        {
            _rightWheelPolylineId.Value.EraseObject();
        }

        if (_rightWheelSolidId != null)
        {
            _rightWheelSolidId.Value.EraseObject();
        }
    }

    /// <summary>
    /// Places both wheels like Draw but takes a pose matrix and turns both wheels by the same Angle
    /// instead of a per-wheel steering angle.
    /// </summary>
    public void DrawBackup2(Matrix2d vehiclePosition)
    {
        //left wheel
        var leftWeelMatrix =
            vehiclePosition * Matrix2d.Displacement(new Vector2d(-DistanceFromCenter, DistanceBetweenWheels / 2));
        leftWeelMatrix *= Matrix2d.Rotation(Angle, new Point2d(0, 0));
        var leftWeelPolygon = _leftWheelPolyline
            .Select(p => p.ToPoint2d_Em().TransformBy(leftWeelMatrix).ToPoint3d_Em()).ToList();
        if (!_leftWheelPolylineId.HasValue)
        {
            _leftWheelPolylineId = leftWeelPolygon.DrawPolylineWithElevation("tockovi", Color.FromRgb(0, 0, 0));
        }
        else
        {
            leftWeelPolygon.EditPolylineWithElevation(Color.FromRgb(0, 0, 0), _leftWheelPolylineId.Value);
        }


        if (!_leftWheelSolidId.HasValue)
        {
            _leftWheelSolidId = leftWeelPolygon[0].DrawSolid(leftWeelPolygon[1], leftWeelPolygon[3], leftWeelPolygon[2],
                Color.FromRgb(0, 0, 0), "gume");
        }
        else
        {
            leftWeelPolygon[0].EditSolid(leftWeelPolygon[1], leftWeelPolygon[3], leftWeelPolygon[2],
                _leftWheelSolidId.Value);
        }

        //right wheel
        var rightWeelMatrix = vehiclePosition *
                              Matrix2d.Displacement(new Vector2d(-DistanceFromCenter, -DistanceBetweenWheels / 2));
        rightWeelMatrix *= Matrix2d.Rotation(Angle, new Point2d(0, 0));
        var rightWeelPolygon = _rightWheelPolyline
            .Select(p => p.ToPoint2d_Em().TransformBy(rightWeelMatrix).ToPoint3d_Em()).ToList();
        if (!_rightWheelPolylineId.HasValue)
        {
            _rightWheelPolylineId =
                rightWeelPolygon.DrawPolylineWithElevation("tockovi", Color.FromRgb(0, 0, 0));
        }
        else
        {
            rightWeelPolygon.EditPolylineWithElevation(Color.FromRgb(0, 0, 0), _rightWheelPolylineId.Value);
        }

        if (!_rightWheelSolidId.HasValue)
        {
            _rightWheelSolidId = rightWeelPolygon[0].DrawSolid(rightWeelPolygon[1], rightWeelPolygon[3],
                rightWeelPolygon[2],
                Color.FromRgb(0, 0, 0), "gume");
        }
        else
        {
            rightWeelPolygon[0].EditSolid(rightWeelPolygon[1], rightWeelPolygon[3], rightWeelPolygon[2],
                _rightWheelSolidId.Value);
        }
    }

    /// <summary>
    /// Erases any existing wheel entities, then draws fresh outline polylines each call instead of
    /// editing them. Both wheels turn by Angle directly.
    /// </summary>
    public void DrawBackup(Matrix2d vehiclePosition)
    {
        if (_leftWheelPolylineId != null)
        {
            _leftWheelPolylineId.Value.EraseObject();
        }

        if (_leftWheelSolidId != null)
        {
            _leftWheelSolidId.Value.EraseObject();
        }

        var leftWeelMatrix =
            vehiclePosition * Matrix2d.Displacement(new Vector2d(-DistanceFromCenter, DistanceBetweenWheels / 2));
        leftWeelMatrix *= Matrix2d.Rotation(Angle, new Point2d(0, 0));
        var leftWeelPolygon = _leftWheelPolyline
            .Select(p => p.ToPoint2d_Em().TransformBy(leftWeelMatrix).ToPoint3d_Em()).ToList();
        // Uses DrawPolyline without the string argument, and no solid is drawn here.
        _leftWheelPolylineId = leftWeelPolygon.DrawPolyline(Color.FromRgb(0, 0, 0));

        if (_rightWheelPolylineId != null)
        {
            _rightWheelPolylineId.Value.EraseObject();
        }

        if (_rightWheelSolidId != null)
        {
            _rightWheelSolidId.Value.EraseObject();
        }

        var rightWeelMatrix = vehiclePosition *
                              Matrix2d.Displacement(new Vector2d(-DistanceFromCenter, -DistanceBetweenWheels / 2));
        rightWeelMatrix *= Matrix2d.Rotation(Angle, new Point2d(0, 0));
        var rightWeelPolygon = _rightWheelPolyline.Select(p => p.ToPoint2d_Em().TransformBy(rightWeelMatrix).ToPoint3d_Em()).ToList();
        _rightWheelPolylineId = rightWeelPolygon.DrawPolyline(Color.FromRgb(0, 0, 0));
    }
}
