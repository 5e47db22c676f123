/*
 * Draws one tire as a closed rectangular polyline, optionally with an associative hatch, and keeps
 * it in place on the vehicle across frames. The first Draw calls Initialize, which builds the
 * rectangle around the origin with its long side on Y, moves it to the vehicle position plus the
 * source offset, and records that pose. Each later Draw applies only the change from the recorded
 * pose: a rotation about the old centre, then a move to the new point. The same matrix is applied
 * to the hatch. Delete erases both entities and clears their ids, so the next Draw rebuilds them.
 */
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using MyUtilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Point2d = Teigha.Geometry.Point2d;
using Vector2d = Teigha.Geometry.Vector2d;
using Vector3d = Teigha.Geometry.Vector3d;
using Matrix3d = Teigha.Geometry.Matrix3d;

namespace Autotrack.Models.Drawing.VehicleDrawers.Parts
{
    public class Wheel : Drawer
    {
        /// <summary>
        /// A Null polylineId is what makes Draw call Initialize. hatchId stays Null when fill is
        /// off.
        /// </summary>
        private ObjectId polylineId;
        private ObjectId hatchId;

        // Position and direction of the wheel. These are the global position and direction,
        // not local position and direction.
        public Point2d CurrentPosition { get; private set; }
        /// <summary>
        /// This must match the entity's actual orientation, because Draw rotates by the angle from
        /// this value to the new direction.
        /// </summary>
        public Vector2d CurrentDirection { get; private set; }

        public WheelSide Side { get; }

        protected IPositionSource positionSource { get; }

        public Wheel(Vehicle vehicle, IPositionSource source, WheelSide side) : base(vehicle)
        {
            positionSource = source;
            Side = side;
        }

        private void Initialize(TransactionWrapper tw)
        {
            Polyline polyline = tw.CreateEntity<Polyline>(getSettings().Layers.Vehicle);
            polyline.Closed = true;

            double length = 0;
            double width = 0;
            // Only Front and Rear set sizes; any other value leaves both at 0.
            switch (Side)
            {
                case WheelSide.Front:
                    length = Vehicle.Dimensions.FrontTireLength;
                    width = Vehicle.Dimensions.FrontTireWidth;
                    break;
                case WheelSide.Rear:
                    length = Vehicle.Dimensions.RearTireLength;
                    width = Vehicle.Dimensions.RearTireWidth;
                    break;
            }

            MyUtilities.Geometry.Point2d userPosition = Vehicle.Position.Position.Add(
                CADGraphicsConverter.FromCADVector(positionSource.Offset));
            Vector2d offsetX = Vector2d.XAxis.MultiplyBy(width);
            // Build wheel with X-axis pointing left, towards left wheel
            var points = new List<PolylineVertex<Point2d>>();
            // Corners run (-w/2,-l/2), (-w/2,l/2), (w/2,l/2), (w/2,-l/2), centred on the origin.
            // For example, width 0.3 and length 1 give x from -0.15 to 0.15 and y from -0.5 to
            // 0.5. Only the second vertex carries an extra value, -0.3.
            Point2d point = new Point2d(-width / 2.0, -length / 2.0);
            points.Add(new PolylineVertex<Point2d>(point));
            point = point.Add(Vector2d.YAxis.MultiplyBy(length));
            points.Add(new PolylineVertex<Point2d>(point, -0.3));
            point = point.Add(offsetX);
            points.Add(new PolylineVertex<Point2d>(point));
            point = point.Add(Vector2d.YAxis.MultiplyBy(-length));
            points.Add(new PolylineVertex<Point2d>(point));
            polyline.AddPoints(points.ToArray());

            // Move the wheel to the correct position
            Matrix3d displacement = Matrix3d.Displacement(
                CADGraphicsConverter.ToCADVector(userPosition.GetAsVector()).To3d());
            polyline.TransformBy(displacement);

            // Update current position with its global position and direction
            CurrentPosition = CADGraphicsConverter.ToCADPoint(userPosition);
            // The rectangle is built with its length along Y and is not rotated here, so Y is
            // recorded as its direction; the first Draw turns it to the heading.
            CurrentDirection = Vector2d.YAxis;
            polylineId = polyline.ObjectId;

            GlobalSettings gs = myPlugin.DI.Get<GlobalSettings>();
            // The hatch exists only when some fill is selected. Fill types other than the two
            // hatch cases keep the default pattern.
            if (gs.FillType != VehicleFillType.None)
            {
                polyline.Color = Color.FromColor(gs.ColorSettings.TireColor);

                // Initialize hatch
                Hatch hatch = tw.CreateEntity<Hatch>(gs.Layers.Vehicle);
                switch (gs.FillType)
                {
                    case VehicleFillType.CustomHatch:
                    case VehicleFillType.SolidHatch:
                        hatch.SetHatchPattern(HatchPatternType.UserDefined, "_U");
                        hatch.PatternAngle = Math.PI / 2.0;
                        hatch.PatternScale = 1;
                        hatch.PatternDouble = false;
                        hatch.PatternSpace = 0.05;
                        break;
                }

                // The hatch is associative with the polyline as its single boundary loop, and it
                // is evaluated immediately.
                hatch.Associative = true;
                hatch.AppendLoop(HatchLoopTypes.Default, new ObjectIdCollection(new ObjectId[] { polyline.Id }));
                hatch.Color = Color.FromColor(gs.ColorSettings.TireHatchColor);
                hatch.EvaluateHatch(true);
                hatchId = hatch.Id;
            }
        }

        /// <summary>
        /// The default is the vehicle's heading; derived classes can return another direction.
        /// </summary>
        protected virtual Vector2d GetNewDirection()
            => CADGraphicsConverter.ToCADVector(Vehicle.Position.Direction);

        public override void Draw(TransactionWrapper tw)
        {
            if (polylineId.IsNull)
                Initialize(tw);

            Point2d userPosition = positionSource.GetPosition(Vehicle);
            // Only a delta is used, because the entity already sits at CurrentPosition.
            Vector2d userVector = CurrentPosition.GetVectorTo(userPosition);

            // Move tire to new position
            Matrix3d displacement = Matrix3d.Displacement(userVector.To3d());
            Vector2d dir = GetNewDirection();
            double angle = CADGraphicsConverter.FromCADVector(CurrentDirection).GetAngleRad(CADGraphicsConverter.FromCADVector(dir));
            // PostMultiplyBy makes the rotation act first, about the old centre, and the
            // displacement second, so the wheel turns in place and then moves. Rotating after the
            // move would swing the wheel around its old centre.
            displacement = displacement.PostMultiplyBy(Matrix3d.Rotation(angle, Vector3d.ZAxis, CurrentPosition.To3d()));

            Polyline poly = tw.GetObjectWrite<Polyline>(polylineId);
            poly.TransformBy(displacement);
            // Returns the polyline to read mode after the write.
            poly.DowngradeOpen();

            if (!hatchId.IsNull)
            {
                Hatch hatch = tw.GetObjectWrite<Hatch>(hatchId);
                hatch.TransformBy(displacement);
                hatch.DowngradeOpen();
            }

            // Recording the new pose keeps the next delta correct; without it, each call would
            // reapply the whole change measured from the old pose.
            CurrentPosition = userPosition;
            CurrentDirection = dir;
        }

        public override IEnumerable<ObjectId> GetObjectIds()
        {
            if (polylineId.IsNull)
                yield break;

            yield return polylineId;
            if (!hatchId.IsNull)
                yield return hatchId;
        }

        public override void Delete(Document doc)
        {
            // Clearing the ids makes the next Draw rebuild the wheel through Initialize.
            doc.Erase(polylineId, hatchId);
            polylineId = ObjectId.Null;
            hatchId = ObjectId.Null;
        }

        public override void Dispose()
        {
        }
    }
}
