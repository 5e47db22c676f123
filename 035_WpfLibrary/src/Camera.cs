/*
 * Provides an orbiting perspective camera and the input handling that drives it. CameraWrapper
 * keeps the camera as a spherical position around a target point in a Z-up frame. Every change
 * (zoom, orbit, new target, new up axis) rebuilds the WPF PerspectiveCamera through Refresh. An
 * inner UpManager maps between that frame and the displayed one when Y is chosen as up.
 * DefaultCameraMovement turns keys, mouse drags and wheel changes into CameraWrapper calls, and
 * its Camera property must be set before any input arrives.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using MyUtilities.MyMath;
using Calc = MyUtilities.Helpers.Calculations;

namespace WpfLibrary;

public class DefaultCameraMovement : ICameraMove {
    private Point lastPoint = default;
    /// <summary>
    /// StartMoving sets this and StopMoving clears it; while it is false, Move ignores every point.
    /// </summary>
    private bool orbiting = false;

    public CameraWrapper Camera { get; set; }

    public void Orbit(CameraOrbit orbit) {
        switch (orbit) {
            case CameraOrbit.Clockwise: break;
            case CameraOrbit.CounterClockwise: break;
            case CameraOrbit.Up: break;
            case CameraOrbit.Down: break;
        }
    }

    public void KeyPressed(Key key) {
        switch (key) {
            case Key.Up:
                Camera.Orbit(CameraOrbit.Up);
                break;
            case Key.Down:
                Camera.Orbit(CameraOrbit.Down);
                break;
            case Key.Left:
                Camera.Orbit(CameraOrbit.Clockwise);
                break;
            case Key.Right:
                Camera.Orbit(CameraOrbit.CounterClockwise);
                break;
            case Key.Add:
            case Key.OemPlus:
                Camera.ZoomIn();
                break;
            case Key.Subtract:
            case Key.OemMinus:
                Camera.ZoomOut();
                break;
        }
    }

    public void StartMoving(Point pt) {
        orbiting = true;
        lastPoint = pt;
    }

    public void Move(Point pt) {
        if (!orbiting)
            return;

        Point currPos = pt;
        // Every three pixels of drag turn the camera by one degree. Movement is measured from the
        // previous point, so each call applies only the new part: dragging 30 pixels right orbits
        // counter-clockwise by 10 degrees and lowers theta.
        if (lastPoint.X < currPos.X)
            Camera.Orbit(CameraOrbit.CounterClockwise, (currPos.X - lastPoint.X) / 3.0);
        else if (lastPoint.X > currPos.X)
            Camera.Orbit(CameraOrbit.Clockwise, (lastPoint.X - currPos.X) / 3.0);
        // Screen Y grows downward, so dragging down orbits Up, which lowers phi.
        if (lastPoint.Y < currPos.Y) {
            Camera.Orbit(CameraOrbit.Up, (currPos.Y - lastPoint.Y) / 3.0);
        } else if (lastPoint.Y > currPos.Y) {
            Camera.Orbit(CameraOrbit.Down, (lastPoint.Y - currPos.Y) / 3.0);
        }
        lastPoint = currPos;
    }
    
    /// <summary>
    /// A positive change (wheel turned forward) zooms in and a negative one zooms out; zero does
    /// nothing, and the magnitude is ignored beyond its sign.
    /// </summary>
    public void Zoom(double change) {
        if (change > 0)
            Camera.ZoomIn();
        else if (change < 0)
            Camera.ZoomOut();
    }

    public void StopMoving() {
        orbiting = false;
    }
}

public class CameraWrapper {
    /// <summary>
    /// Held in the Z-up frame: SetTarget converts incoming points with ToReal, and Refresh converts
    /// back with ToCurrentUp.
    /// </summary>
    public Point3D Target { get; private set; } = default;

    public void Refresh() {
        //The idea is basically to use spherical
        //coordinates to place the camera around
        //the center. To fulfill this, both the
        //up and the look direction must be placed
        //carefully.
        Point3d position = new SphericalCoordinateSystem(Target.GetAsPoint3d()).Convert(CameraPosition);
        // The spherical position is computed in the Z-up frame, so both it and the target are
        // mapped to the chosen up axis before being assigned. The look direction is then the
        // vector from the camera to the target.
        position = upManager.ToCurrentUp(position);
        Point3D target = Target;
        target = upManager.ToCurrentUp(target);

        Camera.Position = position.GetAsPoint();
        Camera.LookDirection = Camera.Position.GetVectorTo(target);
        Camera.UpDirection = upManager.UpVector;
    }

    public PerspectiveCamera Camera { get; private set; } = new PerspectiveCamera {
        // Field of View of the camera, default is 60
        FieldOfView = 60,
    };

    /// <summary>
    /// Radius 5, theta π/2 and phi π/4, in the (r, theta, phi) order that Zoom and Orbit also use.
    /// </summary>
    public SphericalPoint CameraPosition { get; private set; }
        = new SphericalPoint(5, Math.PI/2, Math.PI/4);

    /// <summary>
    /// Degrees per keyboard step for Up and Down; DeltaTheta does the same for Clockwise and
    /// CounterClockwise.
    /// </summary>
    public double DeltaPhi { get; set; } = 1;

    public double DeltaTheta { get; set; } = 1;

    /// <summary>
    /// Radius change per zoom step; ZoomIn subtracts it, moving the camera closer.
    /// </summary>
    public double DeltaR { get; set; } = 0.1;

    public void ZoomIn() {
        Zoom(-DeltaR);
    }

    public void ZoomOut() {
        Zoom(DeltaR);
    }

    public void Zoom(double d) {
        double r = CameraPosition.R;
        r += d;
        // A radius at or near zero is replaced by DeltaR, so zooming in stops one step from the
        // target: with r = 0.1 and DeltaR = 0.1, ZoomIn gives 0, which is reset to 0.1.
        if (r < 0.00001)
            r = DeltaR;
        CameraPosition = new SphericalPoint(r, CameraPosition.Theta, CameraPosition.Phi);
        Refresh();
    }

    public void SetTarget(Point3D p) {
        Target = upManager.ToReal(p);
        Refresh();
    }

    public void SetPosition(Point3D p) {
        Point3D target = upManager.ToReal(p);

        // The new position is measured relative to the current Target, so when both change,
        // SetTarget should be called first.
        CameraPosition = new SphericalCoordinateSystem(Target.GetAsPoint3d()).Convert(target.GetAsPoint3d());
        Refresh();
    }

    private class UpManager {
        public UpAxis UpAxis { get; private set; } //does not need init
        public Vector3D UpVector { get; private set; }

        public UpManager() {
            UpAxis = UpAxis.AxisZ;
            UpVector = new Vector3D(0, 0, 1);
        }

        public void SetUp(UpAxis up) {
            UpAxis = up;
            switch (up) {
                case UpAxis.AxisY:
                    UpVector = new Vector3D(0, 1, 0);
                    break;
                case UpAxis.AxisZ:
                    UpVector = new Vector3D(0, 0, 1);
                    break;
            }
        }

        public Point3D ToCurrentUp(Point3D p) {
            Point3d pt = ToCurrentUp(new Point3d(p.X, p.Y, p.Z));
            return new Point3D(pt.X, pt.Y, pt.Z);
        }

        public Point3d ToCurrentUp(Point3d p) {
            Point3d result = p;
            switch (UpAxis) {
                // Maps Z-up coordinates to Y-up, so (1, 2, 3) becomes (1, 3, -2); ToReal undoes
                // this and returns (1, 2, 3).
                case UpAxis.AxisY: result = new(p.X, p.Z, -p.Y); break;
                case UpAxis.AxisZ: break;
            }
            return result;
        }
        
        public Point3D ToReal(Point3D p) {
            Point3d pt = ToReal(new Point3d(p.X, p.Y, p.Z));
            return new Point3D(pt.X, pt.Y, pt.Z);
        }

        public Point3d ToReal(Point3d p) {
            Point3d result = p;
            switch (UpAxis) {
                case UpAxis.AxisY: result = new(p.X, -p.Z, p.Y); break;
                case UpAxis.AxisZ: break;
            }
            return result;
        }
    }
    UpManager upManager = new UpManager();

    public void SetUpDirection(UpAxis up) {
        // Only the mapping changes. Target and CameraPosition keep their Z-up values, so the same
        // view is redrawn around the new up axis.
        upManager.SetUp(up);
        Camera.UpDirection = upManager.UpVector;
        Refresh();
    }

    public void Orbit(CameraOrbit orbit) {
        double deltaDegrees = 0;
        switch (orbit) {
            case CameraOrbit.Clockwise:
            case CameraOrbit.CounterClockwise:
                deltaDegrees = DeltaTheta;
                break;
            case CameraOrbit.Up:
            case CameraOrbit.Down:
                deltaDegrees = DeltaPhi;
                break;
        }
        Orbit(orbit, deltaDegrees);
    }

    public void Orbit(CameraOrbit orbit, double angleDeg) {
        double theta = CameraPosition.Theta;
        double phi = CameraPosition.Phi;
        double r = CameraPosition.R;
        theta = theta.RadiansToDegrees();
        phi = phi.RadiansToDegrees();

        switch (orbit) {
            case CameraOrbit.Clockwise:
                theta += angleDeg;
                break;
            case CameraOrbit.CounterClockwise:
                theta -= angleDeg;
                break;
            case CameraOrbit.Down:
                // Phi stays strictly between 0 and 180 degrees. A step that would reach either
                // pole is dropped whole rather than clamped: phi 45 with Up 50 stays 45.
                if (phi + angleDeg < 180)
                    phi += angleDeg;
                break;
            case CameraOrbit.Up:
                if (phi - angleDeg > 0)
                    phi -= angleDeg;
                break;
        }
        // Only values above 360 wrap, so 365 becomes 5.
        if (theta > 360)
            theta -= 360;
        theta = theta.DegreesToRadians();
        phi = phi.DegreesToRadians();
        CameraPosition = new SphericalPoint(r, theta, phi);
        Refresh();
    }
}
