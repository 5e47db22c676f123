/*
 * Models a rigid truck with two rear axles that owns a one-axle trailer hitched 8 units behind its
 * origin, at the rearmost axle. Steering is the front wheel angle alone. Update moves only the
 * truck's matrix, along local X or around the turning centre, and leaves the trailer untouched.
 * Draw, Delete and SetVehicleState pass on to the trailer when it exists. Clone copies the truck's
 * state and swaps in a clone of the trailer for the one its constructor built.
 */
using Bricscad.ApplicationServices;
using DynamicCurves.DcApplication.Data;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;

namespace DynamicCurves.DcApplication.Vehicles;

public class TruckWithTrailer : Vehicle
{
    #region Fields 

    private Matrix2d _position;
    private double _turnAngleStep;
    private double _maxTurnAngle;
    private bool _hasTrailer;
    private Trailer _trailer;
    private long? _bodyPolylineId;
    private List<Point3d> _bodyPolyline;

    #endregion

    #region Properties

    public Wheels FrontWheels { get; set; }
    public Wheels RearWheels1 { get; set; }
    public Wheels RearWheels2 { get; set; }
    public override double TurnAngleStep { get => _turnAngleStep; set => _turnAngleStep = value; }
    public override double MaxTurnAngle { get => _maxTurnAngle; set => _maxTurnAngle = value; }
    public override bool HasTrailer => _hasTrailer;
    public override Matrix2d VehiclePosition { get => _position; set => _position = value; }

    #endregion

    #region Ctor

    public TruckWithTrailer()
    {

        _bodyPolylineId = null;
        // Local outline 11.5 long, from x = -9 to x = 2.5, closed by repeating the first point.
        _bodyPolyline = new()
        {
            new Point3d(-9, 1.3, 0),
            new Point3d(2.5, 1.3, 0),
            new Point3d(2.5, -1.3, 0),
            new Point3d(-9, -1.3, 0),
            new Point3d(-9, 1.3, 0),
        };
        _position = Matrix2d.Displacement(new Vector2d(0, 0));

        FrontWheels = new();
        FrontWheels.Angle = 0;
        FrontWheels.DistanceFromCenter = 0;
        FrontWheels.DistanceBetweenWheels = 2.2;
        FrontWheels.IsSteerable = true;
        FrontWheels.Init(0.9, 0.3);

        RearWheels1 = new();
        RearWheels1.Angle = 0;
        RearWheels1.DistanceFromCenter = 6;
        RearWheels1.DistanceBetweenWheels = 2.2;
        RearWheels1.IsSteerable = false;
        RearWheels1.Init(0.9, 0.3);

        RearWheels2 = new();
        RearWheels2.Angle = 0;
        RearWheels2.DistanceFromCenter = 8;
        RearWheels2.DistanceBetweenWheels = 2.2;
        RearWheels2.IsSteerable = false;
        RearWheels2.Init(0.9, 0.3);

        _hasTrailer = true;

        // The connector is linked to the truck here and to the trailer by the TrailerOneAxis
        // constructor. That constructor also fixes the trailer-side distance at 4 and sets the
        // vehicle-side 8 again from its first argument.
        TrailerConnector trailerConnector = new TrailerConnector() { Vehicle = this, ConnectionDistanceVehicle = 8 };
        _trailer = new TrailerOneAxis(8, trailerConnector);
    }

    #endregion

    #region GetVehicleRotationCenter

    public override Point2d GetVehicleRotationCenter(double angle, out double r)
    {
        double absAngle = System.Math.Abs(angle);
        // The midpoint of the rear axles at 6 and 8 gives L = 7. An angle of 0.3 rad gives r = 7 /
        // tan(0.3) ≈ 22.63 and a centre at local (-7, 22.63). Update never calls this with a zero
        // angle.
        double L = (RearWheels2.DistanceFromCenter + RearWheels1.DistanceFromCenter) / 2;
        r = L / System.Math.Tan(absAngle);

        Vector2d yaxis;

        if (angle > 0)
            yaxis = Vector2d.YAxis;
        else
            yaxis = Vector2d.YAxis.Negate();

        yaxis = yaxis.GetNormal();
        Point2d p = new(0, 0);
        Point2d midPoint = p + (Vector2d.XAxis.Negate()).GetNormal() * ((RearWheels2.DistanceFromCenter + RearWheels1.DistanceFromCenter) / 2);

        return midPoint + yaxis * r;
    }

    #endregion

    #region GetVehicleState

    public override VehicleState GetVehicleState()
    {
        // TrailerState is not assigned here, so the trailer's pose is not part of this snapshot.
        return new VehicleState()
        {
            Angle = FrontWheels.Angle,
            Position = _position,
            BodyPolygon = _bodyPolyline.Select(p => Helper.ToPoint3d_Em(Helper.ToPoint2d_Em(p).TransformBy(_position))).ToList(),
        };


    }

    #endregion

    #region SetVehicleAngle

    public override void SetVehicleAngle(double angle)
    {
        FrontWheels.Angle = angle;
    }

    #endregion

    #region SetVehicleState

    public override void SetVehicleState(VehicleState state)
    {
        _position = state.Position;
        FrontWheels.Angle = state.Angle;

        // The trailer state is optional. Applying it changes only the trailer's position and
        // angle, so the trailer's next Draw edits its existing outline.
        if(_trailer != null && state.TrailerState != null)
        {
            _trailer.SetVehicleState(state.TrailerState);
        }
    }

    #endregion

    #region Update

    public override void Update(double movementStep)
    {
        if (FrontWheels.Angle == 0)
        {
            _position *= Matrix2d.Displacement(Vector2d.XAxis * movementStep);
        }
        else
        {
            var rotationPoint = GetRotationPoint(out var rotationPointRadius);
            // Turn in radians from the front axle's distance to the centre: √(7² + 22.63²) ≈
            // 23.69, so a step of 1 turns about 0.042 rad.
            double arcLength = movementStep / rotationPoint.GetDistanceTo(new Point2d(0, 0));
            if (FrontWheels.Angle < 0) { arcLength *= -1; }
            _position *= Matrix2d.Rotation(arcLength, rotationPoint);
        }
    }

    private Point2d GetRotationPoint(out double r)
    {
        return GetVehicleRotationCenter(FrontWheels.Angle, out r);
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
        FrontWheels.Draw(this);
        RearWheels1.Draw(this);
        RearWheels2.Draw(this);

        if (_trailer != null)
        {


            // The trailer's Draw does not refresh the screen itself; the single UpdateScreen below
            // covers both.
            _trailer.Draw();
        }

        Application.UpdateScreen();
    }
    #endregion

    #region Delete

    public override void Delete()
    {
        if (_bodyPolylineId.HasValue)
        {
            Helper.EraseObject(_bodyPolylineId.Value);
        }
        FrontWheels.Delete();
        RearWheels1.Delete();
        RearWheels2.Delete();

        if (_trailer != null)
        {
            _trailer.Delete();
        }

    }
    #endregion

    #region GetArticulatedVehicle

    public override Vehicle Clone()
    {
        TruckWithTrailer clone = new TruckWithTrailer();
        // This does not carry the trailer over, since GetVehicleState leaves TrailerState unset.
        // The trailer is copied separately below.
        clone.SetVehicleState(GetVehicleState());

        if (_trailer != null)
        {
            // Replaces the trailer that the clone's constructor created. That trailer was never
            // drawn, so no drawing entities are left behind.
            clone._trailer = _trailer.Clone() as Trailer;
        }

        return clone;
    }

    #endregion

    #region GetVehicleTrailer

    public override Trailer GetVehicleTrailer()
    {
        return _trailer;
    }

    #endregion
}
