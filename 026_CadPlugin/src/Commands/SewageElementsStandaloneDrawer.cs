/*
 * Two editor commands build sewer solids, each inside one transaction. CreatePipe gathers a main
 * polyline, any number of connection polylines and up to two diameters from prompts. It sweeps a
 * solid cylinder along each path, adds end fittings with CutPeaks and CutValleys, unites the
 * connections into the main solid and then hollows the result by subtracting narrower cylinders
 * along the same paths. CreateShaft builds a fixed-size shaft around the origin from a chain of
 * cylinder, sphere and helix boolean operations, then moves it to the picked point. Both commands
 * return before starting the transaction if a prompt is not answered with OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BlocksAttributes;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using MyLog;
using Teigha.DatabaseServices;
using Teigha.Geometry;

#pragma warning disable LOG002, IDE0079

namespace CadPlugin.Commands
{
    public class SewageElementsStandaloneDrawer
    {
        /// <summary>
        /// Must be plugin command
        /// </summary>
        public static void CreatePipe(Document doc)
        {
            // The inner bore diameter is the outer diameter minus twice the wall, so the 0.6
            // default gives a 0.5 bore.
            double wallThickness = 0.05;
            double connectionWallThickness = 0.05;
            // The cast truncates, so 0.05 × 100 prints as 5; the connection wall thickness is not
            // reported.
            doc.Editor.WriteMessage($"INFO: Pipe wall thickness is {(int)(wallThickness * 100)}cm. \n");

            ObjectId mainPipeId;
            List<ObjectId> connectionPipesIds = new List<ObjectId>();

            PromptEntityOptions peo = new PromptEntityOptions("Select main polyline");
            peo.SetRejectMessage("Not a polyline!");
            peo.AddAllowedClass(typeof(Polyline), true);
            // Any status other than OK, such as Cancel, ends the command before anything is
            // created.
            var res = doc.Editor.GetEntity(peo);
            if (res.Status != PromptStatus.OK) return;
            mainPipeId = res.ObjectId;

            peo = new PromptEntityOptions("Select connection pipe polyline: ");
            peo.SetRejectMessage("Not a polyline!");
            peo.AddAllowedClass(typeof(Polyline), true);
            while (true)
            {
                // AllowNone lets the user finish the list with Enter, which returns
                // PromptStatus.None; picking the same polyline twice adds it twice.
                peo.AllowNone = true;
                res = doc.Editor.GetEntity(peo);
                if (res.Status == PromptStatus.None)
                {
                    break;
                }
                // Cancelling during the connection loop abandons the whole command, including the
                // main pipe already picked.
                if (res.Status != PromptStatus.OK) return;
                connectionPipesIds.Add(res.ObjectId);
            }

            PromptDoubleOptions pdo = new PromptDoubleOptions("Get main diameter (min 0.2m):");
            pdo.DefaultValue = 0.6;
            var resd = doc.Editor.GetDouble(pdo);
            if (resd.Status != PromptStatus.OK) return;
            double mainDiameter = resd.Value;
            // Without connections the second diameter is never asked for and keeps the main value.
            double connectedDiameter = mainDiameter;

            if (connectionPipesIds.Any())
            {
                pdo = new PromptDoubleOptions("Get connection diameter (min 0.2m): ");
                pdo.DefaultValue = 0.4;
                resd = doc.Editor.GetDouble(pdo);
                if (resd.Status != PromptStatus.OK) return;
                connectedDiameter = resd.Value;
            }

            // All reads and solid creation happen in one transaction, and nothing is kept unless
            // Commit is reached.
            using (var tw = doc.StartTransaction())
            {
                var mainPipe = tw.GetObjectRead<Polyline>(mainPipeId);
                List<Polyline> connectionPipes = new List<Polyline>();
                foreach (var item in connectionPipesIds)
                    connectionPipes.Add(tw.GetObjectRead<Polyline>(item));

                // The main pipe is still a full cylinder here and is hollowed only after the
                // connections are united, so the outer walls merge before any bore is cut.
                Solid3d mainSolid = CADSolid3dHelper.CreateCylinderAlongPath(tw, mainPipe, mainDiameter);
                // End fittings are applied to the solid cylinder before hollowing: CutPeaks adds a
                // collar at the path's end and CutValleys a socket at its start.
                CutPeaks(tw, mainSolid, mainPipe, mainDiameter);
                CutValleys(tw, mainSolid, mainPipe, mainDiameter);

                List<Solid3d> connectionSolids = new List<Solid3d>();
                foreach (var line in connectionPipes)
                {
                    Solid3d solid = CreateSolid3DFromPolyline(tw, line, connectedDiameter);
                    connectionSolids.Add(solid);
                    CutPeaks(tw, solid, line, connectedDiameter);
                    CutValleys(tw, solid, line, connectedDiameter);
                }

                // inner cylinders
                Solid3d innerCylinder = CreateSolid3DFromPolyline(tw, mainPipe, mainDiameter - wallThickness * 2);

                List<Solid3d> innerConnectedCylinders = new List<Solid3d>();
                foreach (var line in connectionPipes)
                {
                    Solid3d solid = CreateSolid3DFromPolyline(tw, line, connectedDiameter - connectionWallThickness * 2);
                    innerConnectedCylinders.Add(solid);
                }

                // main solid is merged sum of sewer pipe and connected pipes
                // cut inner cylinders from main solid
                foreach (var item in connectionSolids)
                {
                    // Uniting first and subtracting the connection bores afterwards lets each bore
                    // also cut through the main wall where the paths meet; in the reverse order
                    // the united full connection cylinders would refill those openings.
                    mainSolid.BooleanOperation(BooleanOperationType.BoolUnite, item);
                }
                foreach (var item in innerConnectedCylinders)
                {
                    mainSolid.BooleanOperation(BooleanOperationType.BoolSubtract, item);
                }

                // Subtracting the main bore last removes any part of the connection solids that
                // reaches into the main pipe's interior.
                mainSolid.BooleanOperation(BooleanOperationType.BoolSubtract, innerCylinder);

                tw.Commit();
            }
        }

        /// <summary>
        /// Returns the swept cylinder unchanged; every pipe, bore and fitting solid in this class
        /// is built through it.
        /// </summary>
        internal static Solid3d CreateSolid3DFromPolyline(TransactionWrapper tw, Polyline l, double diameter)
        {
            var mainSolid = CADSolid3dHelper.CreateCylinderAlongPath(tw, l, diameter);

            return mainSolid;
        }

        /// <summary>
        /// Adds a ring collar at the end of the path, with an outer diameter of diameter + 0.05 and
        /// an inner diameter equal to the pipe's, so it is 0.025 thick radially. For a 10-unit path
        /// the collar runs from 9.95 to 10.05, because end is pushed forward by the same 0.05
        /// vector.
        /// </summary>
        internal static void CutPeaks(TransactionWrapper tw, Solid3d solid, Polyline l, double diameter)
        {
            // demoLine is a temporary sweep path, disposed when the block ends.
            using (var demoLine = new Polyline())
            {
                // This is the distance along the path at its last vertex, the full length when the
                // polyline is open.
                double startHeight = l.GetDistanceAtParameter(l.NumberOfVertices - 1);
                var start = l.GetPointAtDist(startHeight - 0.05);
                var end = l.GetPointAtDist(startHeight);

                // makes line double lenght (flat)
                var vector = start.GetVectorTo(end);
                end = end.Add(vector);

                // The temporary path is built from the XY of both points at the start point's Z.
                demoLine.AddPoints(start.To2d(), end.To2d());
                demoLine.Elevation = start.Z;

                Solid3d outerSolid = CreateSolid3DFromPolyline(tw, demoLine, diameter + 0.05);
                Solid3d innerSolid = CreateSolid3DFromPolyline(tw, demoLine, diameter);
                outerSolid.BooleanOperation(BooleanOperationType.BoolSubtract, innerSolid);

                solid.BooleanOperation(BooleanOperationType.BoolUnite, outerSolid);
            }
        }

        /// <summary>
        /// Builds a socket at the start of the path. The outer path runs from 0 to 0.05 and is
        /// united at diameter + 0.04, a collar 0.02 thick. The inner path spans −0.02 to 0.04 and
        /// is subtracted at the full pipe diameter. This opens a recess 0.04 deep and leaves a 0.01
        /// shoulder behind it, and the 0.02 overshoot makes the cut clear the start face.
        /// </summary>
        internal static void CutValleys(TransactionWrapper tw, Solid3d solid, Polyline l, double diameter)
        {
            using (var demoLine = new Polyline())
            {
                var start = l.GetPointAtDist(0);
                var end = l.GetPointAtDist(0.05);
                var direction = start.GetVectorTo(end);

                Point3d validStart;
                Point3d validEnd;

                // makes outer line slightly smaller and downwards
                var newDirection = direction.Negate().GetNormal();
                // Both offsets move against the path direction: start goes 0.02 beyond the pipe
                // end, and end comes 0.01 back toward the start.
                validStart = start.Add(newDirection.MultiplyBy(0.02));

                newDirection = direction.GetNormal().Negate();
                validEnd = end.Add(newDirection.MultiplyBy(0.01));

                demoLine.AddPoints(start.To2d(), end.To2d());
                demoLine.Elevation = start.Z;
                Solid3d outerSolid = CreateSolid3DFromPolyline(tw, demoLine, diameter + 0.04); // wall losses

                // The same temporary polyline is reused for the inner path after the outer solid
                // has been made from its first points.
                demoLine.ReplacePoints(validStart.To2d(), validEnd.To2d());
                Solid3d innerSolid = CreateSolid3DFromPolyline(tw, demoLine, diameter);

                // Uniting before subtracting lets the recess cut through both the new collar and
                // the pipe body.
                solid.BooleanOperation(BooleanOperationType.BoolUnite, outerSolid);
                solid.BooleanOperation(BooleanOperationType.BoolSubtract, innerSolid);
            }
        }

        /// <summary>
        /// Plugin command
        /// </summary>
        public static void CreateShaft(Document doc)
        {
            PromptPointOptions ppo = new PromptPointOptions("Select point:");
            var ppr = doc.Editor.GetPoint(ppo);
            if (ppr.Status != PromptStatus.OK) return;
            var point = ppr.Value;

            // All sizes derive from innerDiameter 3: the body is 4.8 across, the side-cutting
            // cylinders 15 across and the top sphere 7.98 across.
            double innerDiameter = 3;
            double innerDiamterTopLedgeSpace = innerDiameter * 1.6;
            double outerDiameter = innerDiameter * 5;
            double topDiameter = 1.33 * innerDiameter * 2;

            using (var tw = doc.StartTransaction())
            {
                // base line
                Line l = tw.CreateEntity<Line>();
                // The line only supplies the axis from z 0 to 5 for the cylinders; it is not in
                // objectsToDraw, so it stays at the origin.
                l.StartPoint = Point3d.Origin;
                l.EndPoint = new Point3d(0, 0, 5);

                //MainSolid
                var mainSolidWithoutCutout = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(l.StartPoint), CADGraphicsConverter.FromCADPoint(l.EndPoint),
                    innerDiamterTopLedgeSpace);

                // Inner cylinder
                var innerCylinder = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(l.StartPoint), CADGraphicsConverter.FromCADPoint(l.EndPoint),
                    innerDiameter);

                //OuterCylinder
                var outerCylinder = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(l.StartPoint), CADGraphicsConverter.FromCADPoint(l.EndPoint),
                    outerDiameter);

                // Shaft 
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, innerCylinder);

                // 4 cylinders for multi connections
                double distance = (outerDiameter / 2) + innerDiameter / 2 * 1.2 ;

                // distance = 7.5 + 1.5 × 1.2 = 9.3, so each 15-diameter cylinder's near edge sits
                // 1.8 from the axis. That is inside the body's 2.4 outer radius and outside the
                // 1.5 bore, so the four cuts at ±X and ±Y flatten the body on four sides.
                var displacement = new Vector3d(distance, 0, 0);
                outerCylinder.TransformBy(Matrix3d.Displacement(displacement));
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, outerCylinder);

                // A new cylinder is built for each direction because every displacement is
                // measured from the origin; moving the previous one again would place it
                // diagonally.
                displacement = new Vector3d(0, distance, 0);
                outerCylinder = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(l.StartPoint), CADGraphicsConverter.FromCADPoint(l.EndPoint),
                    outerDiameter);
                outerCylinder.TransformBy(Matrix3d.Displacement(displacement));
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, outerCylinder);

                displacement = new Vector3d(-distance, 0, 0);
                outerCylinder = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(l.StartPoint), CADGraphicsConverter.FromCADPoint(l.EndPoint),
                    outerDiameter);
                outerCylinder.TransformBy(Matrix3d.Displacement(displacement));
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, outerCylinder);

                displacement = new Vector3d(0, -distance, 0);
                outerCylinder = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(l.StartPoint), CADGraphicsConverter.FromCADPoint(l.EndPoint),
                    outerDiameter);
                outerCylinder.TransformBy(Matrix3d.Displacement(displacement));
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, outerCylinder);

                // top removal sphere
                var topSphere = tw.CreateEntity<Solid3d>();
                // The sphere has radius 3.99 and is centred at z = 5 − 3.99 = 1.01, so its top
                // touches z 5. Intersecting keeps only what lies inside it: the body narrows above
                // about z 4.2 and ends near 4.71, where the sphere meets the bore.
                topSphere.CreateSphere(topDiameter / 2);
                topSphere.TransformBy(
                    (Matrix3d.Displacement(new Vector3d(0, 0, l.EndPoint.Z - topDiameter / 2))));
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolIntersect, topSphere);

                // The top is read from the extents because the intersection lowered it below 5; a
                // disc 0.08 thick and 4.5 across is then taken off the top.
                var topPoint = new Point3d(0, 0, mainSolidWithoutCutout.GeometricExtents.MaxPoint.Z);
                var topCylinder = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(topPoint.Add(new Vector3d(0, 0, -0.08))),
                    CADGraphicsConverter.FromCADPoint(topPoint), 1.5 * innerDiameter);
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, topCylinder);

                // A horizontal hole of diameter 1 at height 3 runs from the axis 2 units along +X,
                // so it pierces only the +X wall, whose outer face is at 1.8 after flattening.
                var sideCutout = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    new MyUtilities.Geometry.Point3d(0, 0, 3), new MyUtilities.Geometry.Point3d(2, 0, 3), 1);
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, sideCutout);

                // top ring
                topPoint = new Point3d(0, 0, mainSolidWithoutCutout.GeometricExtents.MaxPoint.Z);
                var topRing = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(topPoint),
                    CADGraphicsConverter.FromCADPoint(topPoint).Add(new MyUtilities.Geometry.Vector3d(0, 0, 0.1)),
                    innerDiameter + 0.1);
                // innerCylinder now holds a bore 2 tall that is subtracted from the ring alone.
                innerCylinder = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    CADGraphicsConverter.FromCADPoint(topPoint),
                    CADGraphicsConverter.FromCADPoint(topPoint.Add(new Vector3d(0, 0, 2))), innerDiameter);
                topRing.BooleanOperation(BooleanOperationType.BoolSubtract, innerCylinder);
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolUnite, topRing);

                // bottom filling
                var bottomCylinder = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    new MyUtilities.Geometry.Point3d(), new MyUtilities.Geometry.Point3d(0, 0, 1.5), innerDiameter);
                // Fills the bore solid from z 0 to 1.5.
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolUnite, bottomCylinder);

                // top ledge cutout
                Solid3d topLedge = CADSolid3dHelper.CreateCylinderAlignedTo(tw,
                    new MyUtilities.Geometry.Point3d(-2, 0, 1.5), new MyUtilities.Geometry.Point3d(2, 0, 1.5), 1);
                // The axis of this diameter-1 cylinder lies on the fill's top face, so it cuts a
                // half-round channel across the fill and into both walls.
                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, topLedge);

                var objectsToDraw = new List<Entity>();
                objectsToDraw.Add(mainSolidWithoutCutout);

                // marker points of inner diameter for checks
                var attribText = tw.CreateEntity<DBPoint>();
                // Markers sit at 1.2 × the inner radius (1.8) on the fill's top face, the same
                // distance as the flattened outer faces.
                attribText.Position = new Point3d(innerDiameter / 2 * 1.2, 0, 1.5);
                objectsToDraw.Add(attribText);

                attribText = tw.CreateEntity<DBPoint>();
                attribText.Position = new Point3d(-innerDiameter / 2 * 1.2, 0, 1.5);
                objectsToDraw.Add(attribText);

                var hx = tw.DrawHelix(new Point3d(-1 * innerDiameter, -innerDiameter / 2, 1.5),
                    new Point3d(0, -innerDiameter / 2, 1.5), -1);
                hx.Turns = 1;

                // A sweep of size 1 along the one-turn helix is subtracted from the body, and the
                // helix is erased once the sweep exists.
                var sol = tw.CreateCylinderAlongHelix(hx, 1);
                hx.Erase();

                attribText = tw.CreateEntity<DBPoint>();
                attribText.Position = new Point3d(0, -innerDiameter / 2 * 1.2, 1.5);
                objectsToDraw.Add(attribText);

                mainSolidWithoutCutout.BooleanOperation(BooleanOperationType.BoolSubtract, sol);

                // move to click point
                var displaced = Matrix3d.Displacement(Point3d.Origin.GetVectorTo(point));
                foreach (var entity in objectsToDraw)
                    entity.TransformBy(displaced);

                tw.Commit();
            }
        }


    }
}
