/*
 * Models a rigid truck with steerable front wheels at the origin, two fixed rear axles, and a
 * steerable rear axle 10.5 units back. The front wheel angle is the steering input. Whenever it is
 * set, directly or through SetVehicleState, the rear steerable angle is recomputed so those wheels
 * stay tangent to a circle around the same turning centre. Update moves the position matrix along
 * local X or rotates it about that centre. Draw renders the outline and all four wheel sets, then
 * refreshes the screen.
 */
using Bricscad.ApplicationServices;
using DynamicCurves.DcApplication.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Utility;

namespace DynamicCurves.DcApplication.Vehicles;

public class Truck2MovingAxis : Vehicle
{
    #region Fields 

    private Matrix2d _position;
    private double _turnAngleStep;
    private double _maxTurnAngle;
    private bool _hasTrailer;
    private long? _bodyPolylineId;
    /// <summary>
    /// Local outline 13.3 long, running from x = -11.5 to a tapered front end at x = 1.8, closed by
    /// repeating the first point.
    /// </summary>
    private List<Point3d> _bodyPolyline;

    #endregion

    #region Properties

    public Wheels FrontWheels { get; set; }
    public Wheels RearWheels1 { get; set; }
    public Wheels RearWheels2 { get; set; }
    public Wheels RearSteerableWheels { get; set; }
    public override double TurnAngleStep { get => _turnAngleStep; set => _turnAngleStep = value; }
    public override double MaxTurnAngle { get => _maxTurnAngle; set => _maxTurnAngle = value; }
    public override bool HasTrailer => _hasTrailer;
    public override Matrix2d VehiclePosition { get => _position; set => _position = value; }
    #endregion

    #region Ctor

    public Truck2MovingAxis()
    {
        _bodyPolylineId = null;
        _bodyPolyline = new()
        {
            new Point3d(-11.5, 1.3, 0),
            new Point3d(1.2,1.3, 0),
            new Point3d(1.8, 0.9, 0),
            new Point3d(1.8, -0.9, 0),
            new Point3d(1.2, -1.3, 0),
            new Point3d(-11.5, -1.3, 0),
            new Point3d(-11.5, 1.3, 0),
        };
        _position = Matrix2d.Displacement(new Vector2d(0, 0));
        _hasTrailer = false;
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
        RearWheels2.DistanceFromCenter = 7.8;
        RearWheels2.DistanceBetweenWheels = 2.2;
        RearWheels2.IsSteerable = false;
        RearWheels2.Init(0.9, 0.3);
        RearSteerableWheels = new();
        RearSteerableWheels.Angle = 0;
        RearSteerableWheels.DistanceFromCenter = 10.5;
        RearSteerableWheels.DistanceBetweenWheels = 2.2;
        RearSteerableWheels.IsSteerable = true;
        RearSteerableWheels.Init(0.9, 0.3);
    }

    #endregion

    #region GetVehicleRotationCenter

    public override Point2d GetVehicleRotationCenter(double angle, out double r)
    {
        double absAngle = System.Math.Abs(angle);
        // The fixed rear axles at 6 and 7.8 act as one virtual axle at their midpoint, L = 6.9.
        // For an angle of 0.3 rad, r = 6.9 / tan(0.3) ≈ 22.31 and the centre is local (-6.9,
        // 22.31). A zero angle divides by zero, so callers check for it first.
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
        RearSteerableWheels.Angle = GetRearWheelsAngle(angle);
    }

    private double GetRearWheelsAngle(double angle)
    {
        // Straight travel has no finite turning centre, so the rear wheels are simply
        // straightened.
        if (angle == 0) return 0;

        Vector2d realativeYAxis;
        double L;

        if (angle > 0)
        {
            // Points from the turning centre back toward the vehicle's long axis, in world
            // coordinates, so it can be compared with the world vector built below.
            realativeYAxis = VehiclePosition.CoordinateSystem2d.Yaxis.GetNormal().Negate();
        }
        else
        {
            realativeYAxis = VehiclePosition.CoordinateSystem2d.Yaxis.GetNormal();
        }

        var rotationPoint = GetVehicleRotationCenter(angle, out L);
        var rp = rotationPoint.TransformBy(VehiclePosition);
        // Matrix whose origin is the world position of the rear steerable axle, 10.5 units behind
        // the vehicle origin.
        var actualFixPoint = VehiclePosition * Matrix2d.Displacement(new Vector2d(-RearSteerableWheels.DistanceFromCenter, 0));

        var actualVecDistance = actualFixPoint.CoordinateSystem2d.Origin - rp;

        // GetAngleTo gives an unsigned angle, so the sign comes from the steering input and is
        // flipped to turn the rear wheels opposite to the front. Example: angle 0.3 puts the
        // centre at local (-6.9, 22.31) and the axle at (-10.5, 0). The vector (-3.6, -22.31)
        // makes about 0.160 rad with negative Y, so the result is -0.160.
        return realativeYAxis.GetAngleTo(actualVecDistance) * Math.Sign(angle) * -1;
    }
    #endregion

    #region SetVehicleState

    public override void SetVehicleState(VehicleState state)
    {
        _position = state.Position;
        FrontWheels.Angle = state.Angle;
        // The rear angle is computed from VehiclePosition, so it uses the position assigned just
        // above.
        RearSteerableWheels.Angle = GetRearWheelsAngle(state.Angle);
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
            // Turn in radians, found as the step over the front axle's distance from the centre.
            // At angle 0.3 that distance is √(6.9² + 22.31²) ≈ 23.35, so a step of 1 turns about
            // 0.043 rad.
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
        RearSteerableWheels.Draw(this);

        // Refreshes the display once, after the outline and all wheel sets have been updated.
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
        RearSteerableWheels.Delete();

    }
    #endregion

    #region GetArticulatedVehicle

    public override Vehicle Clone()
    {
        Truck2MovingAxis clone = new Truck2MovingAxis();
        // Going through SetVehicleState recomputes the clone's rear steerable angle from the
        // copied front angle and position.
        clone.SetVehicleState(GetVehicleState());
        return clone;
    }



    #endregion

    #region GetVehicleTrailer

    public override Trailer GetVehicleTrailer()
    {
        return null;
    }

    #endregion

}
