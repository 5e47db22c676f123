/*
 * Asks the user for a start point and then one heading per vehicle in a combination, and returns
 * them as an InitialPosition. Each heading is dragged with a line jig from the previous point. A
 * temporary line is committed for each one so the chain stays visible, and all of these lines are
 * erased once picking ends. If the user stops early, the remaining headings repeat the last one
 * chosen, or point along +Y when none was picked, so Directions is padded up to vehicleCount.
 */
using Autotrack.Models.VehicleModels;
using Autotrack.Views.Jigs;
using Bricscad.ApplicationServices;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Autotrack.Helpers
{
    public class InitialPosition
    {
        public Point2d Start { get; set; }
        public List<Vector2d> Directions { get; } = new List<Vector2d>();
    }

    public class ComplexVehiclePositionSelection
    {
        public static InitialPosition GetPosition(Bricscad.ApplicationServices.Document doc, int vehicleCount)
        {
            using (doc.LockDocument())
            {
                string promptMeWhat = $"Wähle Start-Position:";
                var pOptions = new Bricscad.EditorInput.PromptPointOptions(promptMeWhat);
                pOptions.AllowArbitraryInput = false;
                pOptions.AllowNone = true;
                var result = doc.Editor.GetPoint(pOptions);

                Point2d start = new Point2d();
                // An empty reply is allowed and leaves the start at the origin. Any other non-OK
                // status cancels the whole selection with null.
                if (result.Status == Bricscad.EditorInput.PromptStatus.OK)
                {
                    start = result.Value.GetAs2d();
                }
                else if (result.Status != Bricscad.EditorInput.PromptStatus.None)
                {
                    return null;
                }

                var initialPosition = new InitialPosition();
                initialPosition.Start = start;

                doc.Editor.WriteMessage("* mit ESC in vertikale Richtung\n");
                var lastPoint = start.GetAs3d();
                List<ObjectId> temporary = new List<ObjectId>();
                for (int i = 0; i < vehicleCount; i++)
                {
                    LineJig jig = new LineJig(lastPoint);

                    pOptions = new Bricscad.EditorInput.PromptPointOptions($"Vehicle[{i + 1}]: Select rear point  (length is irrelevant):\n");
                    pOptions.AllowNone = true;
                    var jigOptions = doc.Editor.Drag(jig);
                    if (jigOptions.Status != Bricscad.EditorInput.PromptStatus.OK)
                    {
                        break;
                    }
                    // The vector runs from the picked rear point to the previous point, towards
                    // the vehicle's front. For example, previous (0,0) and picked (0,-5) give
                    // (0,5).
                    initialPosition.Directions.Add(jig.CurrentPosition.To2d().GetVectorTo(lastPoint.GetAs2d()));
                    using (var tr = doc.StartTransaction())
                    {
                        var l = tr.CreateEntity<Line>();
                        l.StartPoint = lastPoint;
                        l.EndPoint = jig.CurrentPosition;
                        temporary.Add(l.Id);
                        tr.Commit();
                    }
                    // The next vehicle's heading starts from this vehicle's rear point, so the
                    // segments form a chain.
                    lastPoint = jig.CurrentPosition;
                }
                doc.Erase(temporary.ToArray());
                var lastDirection = initialPosition.Directions.Any() ? initialPosition.Directions.Last() : Vector2d.YAxis;
                if (initialPosition.Directions.Count != vehicleCount)
                    initialPosition.Directions.AddRange(Enumerable.Repeat<Vector2d>(lastDirection, vehicleCount - initialPosition.Directions.Count));
                return initialPosition;
            }
        }
    }
}
