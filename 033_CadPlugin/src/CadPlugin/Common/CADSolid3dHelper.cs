/*
 * Builds Solid3d entities for the plugin by sweeping a profile (a circle, a rectangle or a profile
 * from ComplexSolidProfileManager) along a line, polyline, 3D polyline, spline or helix, and also
 * builds cones and unions of solids. Every builder takes a TransactionWrapper and gets its new
 * solid from CreateEntity, so the solid belongs to that wrapper's transaction. Temporary path
 * entities made through the wrapper are erased once the sweep is done, and free-standing profiles
 * are disposed. Profiles with inner entities are swept once for the outer shape, and each inner
 * entity is swept separately and subtracted to hollow the result. The helix and path builders call
 * FixProfileRotation before moving the profile to the start point, because that rotation turns
 * about the world origin.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MyUtilities.MyMath;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using System.Windows.Forms;
using MyUtilities.Helpers;

namespace CadPlugin.Common
{
    public static class CADSolid3dHelper
    {
        /// <summary>
        /// Turns the two end points into a direction vector and hands off to the vector overload,
        /// so the cylinder runs exactly from start to end.
        /// </summary>
        public static Solid3d CreateCylinderAlignedTo(TransactionWrapper data, MyUtilities.Geometry.Point3d start,
            MyUtilities.Geometry.Point3d end, double diameter)
        {
            var centerVector = start.GetVectorTo(end);
            return CreateCylinderAlignedTo(data, start, centerVector, diameter);
        }

        /// <summary>
        /// Sweeps a circle of the given diameter along a temporary line from start to start plus
        /// centerVector. The line and circle are never added to the database and are disposed when
        /// the method returns; only the swept solid stays in the transaction.
        /// </summary>
        public static Solid3d CreateCylinderAlignedTo(TransactionWrapper tr, MyUtilities.Geometry.Point3d start,
            MyUtilities.Geometry.Vector3d centerVector, double diameter)
        {
            var cyl = tr.CreateEntity<Solid3d>();
            using var axis = new Line();
            axis.StartPoint = CADGraphicsConverter.ToCADPoint(start);
            axis.EndPoint = CADGraphicsConverter.ToCADPoint(start.Add(centerVector));
            using var base1 = new Circle();
            base1.Center = axis.StartPoint;
            base1.Diameter = diameter;
            // The base point is the circle centre, so the profile sits on the path start instead
            // of being offset from it.
            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = axis.StartPoint
            };
            cyl.CreateSweptSolid(base1, axis, sweepBuilder.ToSweepOptions());
            return cyl;
        }

        /// <summary>
        /// Gets a fresh profile, rotates it to suit the helix's starting direction, moves it from
        /// the origin to the helix start, sweeps it along the helix and subtracts each swept inner
        /// entity. The diameter argument is not read here; the profile factory fixes the
        /// cross-section.
        /// </summary>
        public static Solid3d CreateSolidAlongHelix(TransactionWrapper tw, Helix helix, double diameter,
            ComplexSolidProfileManager profileFactory)
        {
            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = helix.StartPoint
            };
            // The parameters 0 and 0.01 give two nearby points at the start of the helix, which
            // FixProfileRotation uses to estimate the direction the helix leaves in.
            var startPoint = helix.GetPointAtParameter(0);
            var afterStartPoint = helix.GetPointAtParameter(0.01);

            var profile = profileFactory.GetProfile();
            FixProfileRotation(profile, startPoint, afterStartPoint);
            // Translation by the start point as a vector only gives the right placement because
            // the profile was built around the origin and rotated there first.
            var baseMatrix = Matrix3d.Displacement(helix.StartPoint.GetAsVector());
            profile.TransformAll(baseMatrix);
            var solid = tw.CreateEntity<Solid3d>();

            try
            {
                solid.CreateSweptSolid(profile.BaseProfileEntity, helix, sweepBuilder.ToSweepOptions());

                foreach (var entity in profile.InnerEntities)
                {
                    // Each hole is a separate solid swept along the same helix. It is subtracted
                    // from the outer solid and then erased, so only the hollow result stays.
                    var innerSolid = tw.CreateEntity<Solid3d>();
                    innerSolid.CreateSweptSolid(entity, helix, sweepBuilder.ToSweepOptions());
                    solid.BooleanOperation(BooleanOperationType.BoolSubtract, innerSolid);
                    innerSolid.Erase();
                }
            }
            catch (Teigha.Runtime.Exception exc)
            {
                string condition =
                    "Error occured while trying to draw Solid3d with Helix." +
                    exc.Message;
                condition += "\nKeep Helix?";
                if (MessageBox.Show(condition, "", MessageBoxButtons.YesNo) ==
                    DialogResult.Yes)
                {
                    // When the user keeps the helix, the clones go into model space through a
                    // separate transaction that commits by itself, not through tw. The clones are
                    // taken here, before the finally block disposes the profile.
                    using var tr = tw.Doc.StartTransaction();
                    {
                        var clonedBase = (Entity)profile.BaseProfileEntity.Clone();
                        var clonedHelix = (Entity)helix.Clone();
                        tr.MS.AppendEntity(clonedBase);
                        tr.MS.AppendEntity(clonedHelix);
                        tr.Tr.AddNewlyCreatedDBObject(clonedBase, true);
                        tr.Tr.AddNewlyCreatedDBObject(clonedHelix, true);
                        tr.Commit();
                    }
                }
            }
            finally
            {
                // Runs on success and on failure. The profile is not used after this point, and
                // the solid that is returned is the only output.
                profile.Dispose();
            }

            return solid;
        }

        /// <summary>
        /// Extension form of the helix sweep that uses a plain circle of the given diameter, with
        /// no rotation step, because a circle looks the same at any angle.
        /// </summary>
        public static Solid3d CreateCylinderAlongHelix(this TransactionWrapper tw, Helix helix, double diameter)
        {
            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = helix.StartPoint
            };
            var circle = new Circle();
            circle.Center = helix.StartPoint;
            circle.Diameter = diameter;
            var solid = tw.CreateEntity<Solid3d>();

            try
            {
                var solid2 = tw.CreateEntity<Solid3d>();

                solid.CreateSweptSolid(circle, helix, sweepBuilder.ToSweepOptions());
            }
            catch (Teigha.Runtime.Exception exc)
            {
                string condition =
                    "Error occured while trying to draw Solid3d with Helix." +
                    exc.Message;
                condition += "\nKeep Helix?";
                if (MessageBox.Show(condition, "", MessageBoxButtons.YesNo) ==
                    DialogResult.Yes)
                {
                    // In this variant the kept circle and helix clones go into model space through
                    // the caller's own transaction, so they are saved only if the caller commits
                    // tw.
                    var cloned = (Circle)circle.Clone();
                    var clonedHelix = (Entity)helix.Clone();
                    tw.MS.AppendEntity(cloned);
                    tw.MS.AppendEntity(clonedHelix);
                    tw.Tr.AddNewlyCreatedDBObject(cloned, true);
                    tw.Tr.AddNewlyCreatedDBObject(clonedHelix, true);
                }
            }
            finally
            {
                // The circle is never in the database, so it is disposed and not erased, whether
                // or not the sweep worked.
                circle.Dispose();
            }
            
            return solid;
        }

        /// <summary>
        /// Creates solid3d from center circle profile placed along path
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="path"></param>
        /// <param name="diameter"></param>
        /// <param name="solidToUpdate">Used for live preview of current track</param>
        /// <returns></returns>
        public static Solid3d CreateCylinderAlongPath(TransactionWrapper tr, Polyline path, double diameter, 
            Solid3d? solidToUpdate = null)
        {
            // Diameters under 0.005 are raised to 0.005; for example 0.001 becomes 0.005, and so
            // does any zero or negative value.
            if (diameter < 0.005)
                diameter = 0.005;

            // When a solid is passed in, the sweep rebuilds that same entity instead of adding a
            // new one, so a live preview can redraw the track on every update.
            var solid = solidToUpdate;
            if(solid == null)
                solid = tr.CreateEntity<Solid3d>();

            var circle = new Circle();
            circle.Center = path.StartPoint;
            circle.Diameter = diameter;
            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = path.StartPoint
            };
            solid.CreateSweptSolid(circle, path, sweepBuilder.ToSweepOptions());
            
            circle.Dispose();
            return solid;
        }

        /// <summary>
        /// Builds a temporary Polyline3d through the points and sweeps a circle along it. An empty
        /// sequence returns null before any entity is created; otherwise the given or new solid is
        /// returned.
        /// </summary>
        public static Solid3d CreateCylinderAlongPath(TransactionWrapper tr, IEnumerable<MyUtilities.Geometry.Point3d> points,
            double diameter, Solid3d? solidToUpdate = null)
        {
            if (!points.Any())
                return null;

            if (diameter < 0.005)
                diameter = 0.005;

            var solid = solidToUpdate;
            if (solid == null)
                solid = tr.CreateEntity<Solid3d>();

            var start = CADGraphicsConverter.ToCADPoint(points.First());
            // The path is made through the wrapper so it lives in the transaction during the
            // sweep, and it is erased in the finally block once it has been used.
            var path = tr.CreateEntity<Polyline3d>();
            foreach (var point in points)
            {
                path.AppendPoint(CADGraphicsConverter.ToCADPoint(point));
            }

            var circle = new Circle();
            circle.Center = start;
            circle.Diameter = diameter;
            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = start
            };
            try
            {
                solid.CreateSweptSolid(circle, path, sweepBuilder.ToSweepOptions());
            }
            catch (System.Exception exc)
            {
                MessageBox.Show("Error with sweeping solid3d" + exc.Message);
            }
            finally
            {
                circle.Dispose();
                path.Erase();
            }

            return solid;
        }

        /// <summary>
        /// Same flow as the 3D polyline version, but the path is a Spline whose fit points are the
        /// given points, so the sweep follows a smooth curve through them.
        /// </summary>
        public static Solid3d CreateCylinderAlongSpline(TransactionWrapper tr, IEnumerable<MyUtilities.Geometry.Point3d> points,
            double diameter, Solid3d? solidToUpdate = null)
        {
            if (!points.Any())
                return null;

            if (diameter < 0.005)
                diameter = 0.005;

            var solid = solidToUpdate;
            if (solid == null)
                solid = tr.CreateEntity<Solid3d>();

            var start = CADGraphicsConverter.ToCADPoint(points.First());
            var path = tr.CreateEntity<Spline>();
            int index = 0;
            foreach (var point in points)
            {
                // Existing fit points are overwritten by index and the rest are inserted at the
                // end. With three points and a new spline holding none, all three are inserted at
                // 0, 1 and 2.
                if (index < path.NumFitPoints)
                    path.SetFitPointAt(index, CADGraphicsConverter.ToCADPoint(point));
                else
                    path.InsertFitPointAt(index, CADGraphicsConverter.ToCADPoint(point));

                index++;
            }

            var circle = new Circle();
            circle.Center = start;
            circle.Diameter = diameter;
            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = start
            };
            try
            {
                solid.CreateSweptSolid(circle, path, sweepBuilder.ToSweepOptions());
            }
            catch (System.Exception exc)
            {
                MessageBox.Show("Error with sweeping solid3d" + exc.Message);
            }
            finally
            {
                circle.Dispose();
                path.Erase();
            }

            return solid;
        }

        /// <summary>
        /// Sweeps a rectangle of lengthX by lengthY, centred on the first point, along a Polyline3d
        /// through all the points. Neither the profile nor the path is added to the database; both
        /// are disposed after the sweep.
        /// </summary>
        public static Solid3d CreateCuboidAlongPath(TransactionWrapper tr, IEnumerable<MyUtilities.Geometry.Point3d> points, double lengthX,
            double lengthY)
        {
            if (!points.Any())
                return null;

            var solid = tr.CreateEntity<Solid3d>();
            var start = CADGraphicsConverter.ToCADPoint(points.First());
            var path = new Polyline3d();
            foreach (var point in points)
            {
                path.AppendPoint(CADGraphicsConverter.ToCADPoint(point));
            }

            // Example: start (10,5,0) with lengthX 4 and lengthY 2 gives the corners (8,6),
            // (12,6), (12,4) and (8,4), all at z = 0, traced clockwise.
            double x_left = start.X;
            double y_left = start.Y;
            double z_left = start.Z;
            var offSetX = lengthX / 2;
            var offSetY = lengthY / 2;

            var profile = new Polyline3d();
            profile.Closed = true;
            var pnts = new Point3d[4];
            pnts[0] = new Point3d(x_left - offSetX, y_left + offSetY, start.Z);
            pnts[1] = new Point3d(x_left + offSetX, y_left + offSetY, start.Z);
            pnts[2] = new Point3d(x_left + offSetX, y_left - offSetY, start.Z);
            pnts[3] = new Point3d(x_left - offSetX, y_left - offSetY, start.Z);

            for (int i = 0; i < 4; i++)
                profile.AppendPoint(pnts[i]);

            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = start
            };
            solid.CreateSweptSolid(profile, path, sweepBuilder.ToSweepOptions());
            System.Diagnostics.Debug.Assert(false, "Check if Polyline needs to be appended and then removed from database");
            profile.Dispose();
            path.Dispose();
            return solid;
        }

        /// <summary>
        /// Finds the angle in degrees from the world X axis to the 2D direction start→next and
        /// turns the whole profile about the Z axis through the origin. A positive angle gives a
        /// half turn of 180 degrees; zero or a negative angle leaves the profile unturned. The
        /// caller must do this before moving the profile off the origin, or the rotation would also
        /// swing its position.
        /// </summary>
        private static void FixProfileRotation(ComplexSolidProfile profile, Point3d start, Point3d next)
        {
            var direction = CADGraphicsConverter.FromCADVector(start.GetAs2d().GetVectorTo(next.GetAs2d()));
            var xAxis = CADGraphicsConverter.FromCADVector(Vector2d.XAxis);
            var angle = xAxis.GetAngleDeg(direction);
            
            var bankAngle = 90 + angle;
            bankAngle = angle > 0 ? 180 : 0;

            var zeroAngleRad = bankAngle.DegreesToRadians();
            var matrix = Matrix3d.Rotation(zeroAngleRad, Vector3d.ZAxis, new Point3d());
            profile.TransformAll(matrix);
        }

        /// <summary>
        /// Needs at least two points, because the second point sets the profile's turn. The path is
        /// a temporary Polyline3d made in the transaction and erased at the end; only the hollowed
        /// solid is returned.
        /// </summary>
        public static Solid3d CreateSolidAlongPath(TransactionWrapper tr, IEnumerable<MyUtilities.Geometry.Point3d> points,
            ComplexSolidProfileManager profileManager)
        {
            if (!points.Any())
                return null;

            var profile = profileManager.GetProfile();
            var start = CADGraphicsConverter.ToCADPoint(points.First());
            FixProfileRotation(profile, CADGraphicsConverter.ToCADPoint(points.First()),
                CADGraphicsConverter.ToCADPoint(points.ElementAt(1)));

            var baseMatrix = Matrix3d.Displacement(start.GetAsVector());
            // Only the outer entity is moved here. Each inner entity gets the same displacement
            // inside the loop just before it is swept.
            profile.BaseProfileEntity.TransformBy(baseMatrix);

            var firstPoint = points.First();
            var lastPoint = points.Last();
            // When the path ends within 0.01 of where it began, the last point is replaced by the
            // first point raised by 0.01 in Z. For example, first (0,0,0) and last (0.004,0,0)
            // gives a last point of (0,0,0.01), so the two ends never meet exactly.
            if (firstPoint.GetVectorTo(lastPoint).Length < 0.01)
            {
                var pointsList = points.ToList();
                pointsList[pointsList.Count - 1] = new MyUtilities.Geometry.Point3d(firstPoint.X, firstPoint.Y, firstPoint.Z + 0.01);
                points = pointsList;
            }

            var solid = tr.CreateEntity<Solid3d>();
            var path = tr.CreateEntity<Polyline3d>();
            foreach (var point in points)
            {
                path.AppendPoint(CADGraphicsConverter.ToCADPoint(point));
            }

            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = start
            };
            // If the outer sweep fails, the error is swallowed and the method goes on to subtract
            // the inner solids from whatever solid results.
            try
            {
                solid.CreateSweptSolid(profile.BaseProfileEntity, path, sweepBuilder.ToSweepOptions());
            }
            catch (System.Exception)
            {
            }

            foreach (var entity in profile.InnerEntities)
            {
                var innerSolid = tr.CreateEntity<Solid3d>();
                entity.TransformBy(baseMatrix);
                innerSolid.CreateSweptSolid(entity, path, sweepBuilder.ToSweepOptions());
                solid.BooleanOperation(BooleanOperationType.BoolSubtract, innerSolid);
                innerSolid.Erase();
            }

            path.Erase();
            return solid;
        }

        /// <summary>
        /// Does the same as the point overload but sweeps along the given Polyline itself. It reads
        /// the polyline's vertices and uses its Elevation as Z to work out the start point and the
        /// profile's turn. The profile is disposed when the method returns, through using.
        /// </summary>
        public static Solid3d CreateSolidAlongPath(TransactionWrapper tr, Polyline path,
            ComplexSolidProfileManager profileManager)
        {
            using var profile = profileManager.GetProfile();
            var points = path.GetPoints()
                .Select(x => CADGraphicsConverter.FromCADPoint(x).GetWithHeight(path.Elevation)).ToList();
            if (!points.Any())
            {
                return null;
            }

            var start = CADGraphicsConverter.ToCADPoint(points.First());
            var startPoint = points.First();
            var startPoint2d = startPoint.GetAs2d();
            // As in FixProfileRotation, the turn is 180 degrees for a positive angle from the X
            // axis to the first segment and 0 otherwise.
            var direction = startPoint2d.GetVectorTo(points.ElementAt(1).GetAs2d());
            var xAxis = CADGraphicsConverter.FromCADVector(Vector2d.XAxis);
            var angle = xAxis.GetAngleDeg(direction);

            var bankAngle = 90 + angle;
            bankAngle = angle > 0 ? 180 : 0;

            var zeroAngleRad = bankAngle.DegreesToRadians();
            var matrix = Matrix3d.Rotation(zeroAngleRad, Vector3d.ZAxis, new Point3d());
            profile.TransformAll(matrix);

            var baseMatrix = Matrix3d.Displacement(start.GetAsVector());
            profile.BaseProfileEntity.TransformBy(baseMatrix);
            var firstPoint = points.First();
            var lastPoint = points.Last();
            // This adjusts the local point list only. The sweep below uses the original polyline,
            // so the change does not reach the path.
            if (firstPoint.GetVectorTo(lastPoint).Length < 0.01)
            {
                var pointsList = points.ToList();
                pointsList[pointsList.Count - 1] = new MyUtilities.Geometry.Point3d(firstPoint.X, firstPoint.Y, firstPoint.Z + 0.01);
                points = pointsList;
            }

            var solid = tr.CreateEntity<Solid3d>();
            var sweepBuilder = new SweepOptionsBuilder
            {
                Align = SweepOptionsAlignOption.AlignSweepEntityToPath,
                BasePoint = start
            };
            solid.CreateSweptSolid(profile.BaseProfileEntity, path, sweepBuilder.ToSweepOptions());
            foreach (var entity in profile.InnerEntities)
            {
                var innerSolid = tr.CreateEntity<Solid3d>();
                entity.TransformBy(baseMatrix);
                innerSolid.CreateSweptSolid(entity, path, sweepBuilder.ToSweepOptions());
                solid.BooleanOperation(BooleanOperationType.BoolSubtract, innerSolid);
                innerSolid.Erase();
            }

            return solid;
        }

        /// <summary>
        /// Builds a new empty solid and unites each input into it in order. An input that fails to
        /// unite is coloured violet, and every input is erased after its attempt, so the returned
        /// solid holds only the parts that united.
        /// </summary>
        public static Solid3d UnionSolids(TransactionWrapper tw, bool eraseSolids = false, params Solid3d[] solids)
        {
            var baseSolid = tw.CreateEntity<Solid3d>();
            foreach (var solid in solids)
            {
                bool erase = true;
                bool uniteProblem = false;
                try
                {
                    baseSolid.BooleanOperation(BooleanOperationType.BoolUnite, solid);
                }
                catch (System.Exception)
                {
                    uniteProblem = true;
                }

                if (uniteProblem)
                    solid.Color = Teigha.Colors.Color.FromColor(Color.Violet);
                
                if (erase)
                    solid.Erase();
            }

            return baseSolid;
        }

        /// <summary>
        /// Builds a frustum with a circular base of bottomDiameter and a top of topDiameter, with
        /// the base at the bottom point. The displacement moves the point (0,0,-height/2) onto
        /// bottom; with height 10 and bottom (1,2,3) the shift is (1,2,8).
        /// </summary>
        public static Solid3d CreateCircularCutCone(TransactionWrapper td, Point3d bottom, double height,
            double bottomDiameter, double topDiameter)
        {
            var db = td.Db;
            var ERD = td.Tr.CreateEntity<Solid3d>(td.MS, null);
            double h = height / 2;

            ERD.CreateFrustum(height, bottomDiameter / 2, bottomDiameter / 2, topDiameter / 2);
            ERD.TransformBy(Matrix3d.Displacement(new Point3d(0, 0, -h).GetVectorTo(bottom)));
            return ERD;
        }

        /// <summary>
        /// Lofts between a bottom and a top circle whose centres need not share an axis, so the
        /// cone can lean. The two circles are made only for the loft and are erased afterwards,
        /// leaving only the solid.
        /// </summary>
        public static Solid3d CreateEccentricCutCone(TransactionWrapper tr, Point3d bottom, Point3d top,
            double bottomDiameter, double topDiameter)
        {
            var baseSolid = tr.CreateEntity<Solid3d>();
            using var circleA = tr.CreateEntity<Circle>();
            using var circleB = tr.CreateEntity<Circle>();
            circleA.Center = bottom;
            circleB.Center = top;
            circleA.Diameter = bottomDiameter;
            circleB.Diameter = topDiameter;
            baseSolid.CreateLoftedSolid(new Entity[] { circleA, circleB }, null, null, new LoftOptions());
            circleA.Erase();
            circleB.Erase();
            return baseSolid;
        }
    }
}
