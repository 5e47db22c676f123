/*
 * Models a single-axle trailer as a closed rectangular outline and one fixed wheel set, placed in
 * the drawing by a 2D matrix. The constructor links itself to the supplied connector. Position and
 * steering angle are the only state that SetVehicleState and Clone carry over. Update either moves
 * the matrix straight along local X or rotates it about the centre from GetVehicleRotationCenter.
 * Draw creates the polyline on its first call and edits that same entity afterwards, and also
 * draws the wheels and the connector.
 */
using DynamicCurves.DcApplication.Data;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Utility;

namespace DynamicCurves.DcApplication.Vehicles;

public class TrailerOneAxis : Trailer
{
    #region Fields 

    /// <summary>
    /// Database id of the drawn body outline. It stays null until the first Draw, so Draw uses it
    /// to choose between creating and editing, and Delete uses it to know whether anything exists
    /// to erase.
    /// </summary>
    private long? _bodyPolylineId;
    /// <summary>
    /// Outline in local coordinates, 8 long and 2.6 wide, running back from the origin along
    /// negative X. The first point is repeated to close it.
    /// </summary>
    private List<Point3d> _bodyPolyline;
    private Matrix2d _position;
    private Trailer _trailer;
    private bool _hasTrailer;
    /// <summary>
    /// Turning angle in radians. Its sign picks the side of the turning centre, and zero means
    /// straight travel.
    /// </summary>
    private double _angle;

    #endregion

    #region Properties

    public Wheels RearWheels { get; set; }
    public TrailerConnector Connector { get; set; }
    public override double ConnectionDistanceTrailer { get => Connector.ConnectionDistanceTrailer; }
    public override double ConnectionDistanceVehicle { get => Connector.ConnectionDistanceVehicle; }
    public override Matrix2d VehiclePosition { get => _position; set => _position = value; }
    public override bool HasTrailer => _hasTrailer;
    public override double TurnAngleStep { get; set; }

    public override double MaxTurnAngle { get; set; }

    #endregion

    #region Ctor

    public TrailerOneAxis(double connectionVehicle, TrailerConnector connector)
    {
        Connector = connector;
        Connector.Trailer = this;
        // Fixed at 4 whatever value the caller passes; the vehicle-side distance comes from the
        // constructor argument connectionVehicle.
        Connector.ConnectionDistanceTrailer = 4;
        Connector.ConnectionDistanceVehicle = connectionVehicle;

        _trailer = null;
        _hasTrailer = false;
        _bodyPolylineId = null;

        _bodyPolyline = new()
        {
            new Point3d(-8, 1.3, 0),
            new Point3d(0,1.3, 0),
            new Point3d(0, -1.3, 0),
            new Point3d(-8, -1.3, 0),
            new Point3d(-8, 1.3, 0),
        };

        VehiclePosition = Matrix2d.Displacement(new Vector2d(0, 0));

        RearWheels = new();
        RearWheels.Angle = 0;
        RearWheels.DistanceFromCenter = 4;
        RearWheels.DistanceBetweenWheels = 2.2;
        RearWheels.IsSteerable = false;
        RearWheels.Init(0.9, 0.3);
    }



    #endregion

    #region GetArticulatedVehicle

    public override Vehicle Clone()
    {
        // The clone gets its own connector and a null polyline id, so drawing it creates separate
        // entities rather than editing this trailer's outline.
        TrailerOneAxis clone = new TrailerOneAxis(ConnectionDistanceVehicle, Connector.Clone());
        clone.SetVehicleState(GetVehicleState());

        return clone;
    }


    #endregion

    #region Delete

    public override void Delete()
    {
        if (_bodyPolylineId.HasValue)
        {
            Helper.EraseObject(_bodyPolylineId.Value);
        }
        RearWheels.Delete();

    }

    #endregion

    #region Draw

    public override void Draw()
    {
        var transformedPoly = _bodyPolyline.Select(p => Helper.ToPoint3d_Em(Helper.ToPoint2d_Em(p).TransformBy(_position))).ToList();

        if (_bodyPolylineId == null)
        {
            _bodyPolylineId = Helper.DrawPolylineWithElevation(transformedPoly, "auto", Color.FromRgb(255, 0, 0), 0);
        }
        else
        {
            Helper.EditPolylineWithElevation(transformedPoly, Color.FromRgb(255, 0, 0), _bodyPolylineId.Value);
        }

        RearWheels.Draw(this);
        Connector.Draw();
    }

    #endregion

    #region GetVehicleState

    public override VehicleState GetVehicleState()
    {
        return new VehicleState()
        {
            Angle = _angle,
            Position = _position,
            BodyPolygon = _bodyPolyline.Select(p => Helper.ToPoint3d_Em(Helper.ToPoint2d_Em(p).TransformBy(_position))).ToList(),
        };
    }

    #endregion 

    #region GetVehicleRotationCenter

    public override Point2d GetVehicleRotationCenter(double angle, out double r)
    {
        double absAngle = System.Math.Abs(angle);
        // With the constructor values L = 4 + 4 = 8, so an angle of 0.5 rad gives r = 8 / tan(0.5)
        // ≈ 14.64 and a centre at local (-4, 14.64). A zero angle would make r infinite; Update
        // never calls this when the angle is zero.
        double L = (RearWheels.DistanceFromCenter + ConnectionDistanceTrailer);
        r = L / System.Math.Tan(absAngle);

        Vector2d yaxis;

        if (angle > 0)
            yaxis = Vector2d.YAxis;
        else
            yaxis = Vector2d.YAxis.Negate();

        yaxis = yaxis.GetNormal();
        Point2d p = new(0, 0);
        Point2d midPoint = p + (Vector2d.XAxis.Negate()).GetNormal() * RearWheels.DistanceFromCenter;

        return midPoint + yaxis * r;
    }

    private Point2d GetRotationPoint(out double r)
    {
        return GetVehicleRotationCenter(_angle, out r);
    }

    #endregion

    #region GetVehicleTrailer

    public override Trailer GetVehicleTrailer()
    {
        return null;
    }

    #endregion

    #region SetVehicleState

    public override void SetVehicleState(VehicleState state)
    {
        _position = state.Position;
        _angle = state.Angle;
    }

    #endregion

    #region Update

    public override void Update(double movementStep)
    {
        if (_angle == 0)
        {
            _position *= Matrix2d.Displacement(Vector2d.XAxis * movementStep);
        }
        else
        {
            var rotationPoint = GetRotationPoint(out var rotationPointRadius);
            // Despite the name, this is the turn in radians: the step divided by the distance from
            // the local origin to the centre. For example, a step of 1 with the centre at (-4,
            // 14.64) gives 1 / 15.18 ≈ 0.066.
            double arcLength = movementStep / rotationPoint.GetDistanceTo(new Point2d(0, 0));
            if (_angle < 0) { arcLength *= -1; }
            // Post-multiplying applies the rotation in the trailer's local frame, which is why the
            // centre is given in local coordinates. A negative angle turns clockwise about a
            // centre on the negative Y side.
            _position *= Matrix2d.Rotation(arcLength, rotationPoint);

        }
    }

    #endregion

    #region SetVehicleAngle

    public override void SetVehicleAngle(double angle)
    {
        _angle = angle;
    }


    #endregion


    public override Point2d GetConnectionPoint()
    {
        // World point ConnectionDistanceTrailer (4) ahead of the trailer's origin along its
        // heading.
        return VehiclePosition.CoordinateSystem2d.Origin + VehiclePosition.CoordinateSystem2d.Xaxis.GetNormal() * ConnectionDistanceTrailer;
    }

    public override Point2d GetConnectionPointFromVehicle(Matrix2d position)
    {
        Point2d origin = position.CoordinateSystem2d.Origin;
        Vector2d angle = position.CoordinateSystem2d.Xaxis.Negate();

        // World point ConnectionDistanceVehicle behind the origin of the given matrix. When that
        // matrix is the towing vehicle's position, this is the hitch, 8 units back for
        // TruckWithTrailer.
        return origin + angle.GetNormal() * ConnectionDistanceVehicle;
    }
}
