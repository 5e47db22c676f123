/*
 * Lets the user drag the next shaft into place while a preview of the pipe, the end shaft circle,
 * a slope arrow and label texts follows the cursor. NextShaftJigManager.SelectNextPoint builds
 * these temporary entities inside a transaction and hands them to NextShaftJigger, which the
 * editor's Drag loop drives through Sampler and then WorldDraw. On each redraw the jigger raises
 * PointUpdated, and the manager's handler recalculates the shaft and pipe through SewageCalculator
 * into the shared DataHistory before the jigger shifts and draws the entities. The manager
 * remembers whether a drag was accepted, so later calls also draw the stored temporary objects.
 */
using System;
using System.Collections.Generic;

using Bricscad.Windows;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Colors;
using Teigha.Geometry;

using GlobalConfig;

using CadPlugin.KHNeu.Models;
using CadPlugin.Common;
using CadPlugin.KHNeu.Models.TextDisplay;


namespace CadPlugin.KHNeu.Views.Models
{
    /// <summary>
    /// Jigg for placing next shaft.
    /// </summary>
    public class NextShaftJigger : DrawJig, IDisposable
    {
        /// <summary>
        /// Raised from WorldDraw with the newest cursor position, before the jigger moves any
        /// entity, so subscribers can reposition the preview first.
        /// </summary>
        public event Action<Teigha.Geometry.Point3d>? PointUpdated;

        private PointMonitor ptMonitor;
        private Matrix3d _ed;

        /// <summary>
        /// Entities shifted by the cursor displacement on every redraw; each of them should also be
        /// in allEntities to be drawn.
        /// </summary>
        private IEnumerable<Teigha.DatabaseServices.Entity> movableEntities;

        /// <summary>
        /// List with all DBObjects to be drawn.
        /// </summary>
        private IEnumerable<Teigha.DatabaseServices.Entity> allEntities;
        /// <summary>
        /// The pipe line whose end point is shifted by the drag displacement on every redraw.
        /// </summary>
        private Teigha.DatabaseServices.Line line;

        public Teigha.Geometry.Point3d CurrentMousePosition { get; private set; }
        /// <summary>
        /// Position of the previous redraw; the next displacement is measured from it, and the
        /// manager reads it after an accepted drag.
        /// </summary>
        public Teigha.Geometry.Point3d LastUsedPosition { get; private set; }

        public NextShaftJigger(
            Editor ed, 
            Teigha.DatabaseServices.Line l, 
            IEnumerable<Teigha.DatabaseServices.Entity> movable, 
            IEnumerable<Teigha.DatabaseServices.Entity> allEntities)
        {
            // Starts at the line end, so the first displacement runs from the pipe end to the
            // cursor.
            LastUsedPosition = l.EndPoint;
            _ed = ed.CurrentUserCoordinateSystem;

            movableEntities = movable;
            this.allEntities = allEntities;

            // Entities are modified during the drag, so any that are open read-only are upgraded
            // to write here, before Drag starts.
            foreach (var a in allEntities)
                if (!a.IsWriteEnabled)
                    a.UpgradeOpen();

            line = l;
            // The point monitor supplies the cursor position used in Sampler; Dispose stops it.
            ptMonitor = PointMonitor.Start(ed);
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            var pProg = new JigPromptPointOptions() { UseBasePoint = true, BasePoint = new Teigha.Geometry.Point3d(0, 0, 0), UserInputControls = UserInputControls.GovernedByOrthoMode | UserInputControls.Accept3dCoordinates };
            
            var r = prompts.AcquirePoint(pProg);

            // Cancel and error end the drag, and Drag then reports a non-OK status to the caller.
            if (r.Status == PromptStatus.Cancel || r.Status == PromptStatus.Error)
                return SamplerStatus.Cancel;

            // An unchanged point returns NoChange, which lets the editor skip the redraw.
            if (r.Value.Equals(CurrentMousePosition))
            {
                return SamplerStatus.NoChange;
            }

            // The stored position comes from the point monitor rather than from the prompt result
            // r.Value.
            var p = ptMonitor.CurrentPoint;
            CurrentMousePosition = p;

            return SamplerStatus.OK;

        }

        protected override bool WorldDraw(Teigha.GraphicsInterface.WorldDraw draw)
        {
            
            var geo = draw.Geometry;
            if (geo != null)
            {
                var p = CurrentMousePosition;

                // Displacement since the last redraw, e.g. last (10,0,0) and cursor (12,1,0) give
                // (2,1,0).
                var draggingVector = LastUsedPosition.GetVectorTo(p);
        
                LastUsedPosition = p;

                // The handler may set positions on the shared entities; the displacement below is
                // then applied on top of whatever it set.
                PointUpdated?.Invoke(p);
                
                line.EndPoint = line.EndPoint.Add(draggingVector);

                Teigha.Geometry.Matrix3d m = Teigha.Geometry.Matrix3d.Displacement(draggingVector);  
                foreach (Teigha.DatabaseServices.Entity ent in movableEntities)
                {
                    ent.TransformBy(m);
                }

                // Draws every entity, including those that are not moved, such as the arrow and
                // the first shaft circle.
                foreach (Teigha.DatabaseServices.Entity ent in allEntities)
                    ent.WorldDraw(draw);


            }

            return true;
        }

        public void Dispose()
        {
            ptMonitor?.Dispose();
        }

    }



    /// <summary>
    /// Runs one interactive placement of the next shaft per SelectNextPoint call, working on the
    /// shared DataHistory, model and calculator passed in.
    /// </summary>
    public class NextShaftJigManager : IDisposable
    {

        Document doc;
        DataHistory mgr;
        KHNeuModels.KHNeuModel model;
        SewageCalculator calc;
        /// <summary>
        /// Serves only as a flag: set after an accepted drag, reset by ClearLastPoint.
        /// </summary>
        Teigha.Geometry.Point3d? lastPoint;

        public NextShaftJigManager(Document doc, DataHistory mgr, KHNeuModels.KHNeuModel model, SewageCalculator calc)
        {
            this.doc = doc;
            this.mgr = mgr;
            this.model = model;
            this.calc = calc;
        }

        public void ClearLastPoint()
        {
            lastPoint = null;
        }


        public void SelectNextPoint(CadPlugin.KHNeu.Models.TerrainHeights.ITerrainHeight terrainCalc)
        {

            KHNeuModels.TempObjects? tobj = null;

            // Once a drag has been accepted, the objects stored in the history are drawn as
            // temporary geometry and disposed at the end.
            if (lastPoint != null)
                tobj = new KHNeuModels.TempObjects(doc);
            if (tobj != null)
                tobj.DrawEntities(mgr);

            // Locked layers are opened as well, so the preview entities can be edited during the
            // drag.
            using (TransactionWrapper tr = doc.StartTransaction(forceOpenOnLockedLayers: true))
            {

                Teigha.Geometry.Point3d point1_2d = (mgr.Shaft1.Center.ToCADPoint().GetAs3d());
                Teigha.Geometry.Point3d point3_2d = (mgr.Shaft2.Center.ToCADPoint().GetAs3d());
                // Unit vector from shaft 1 to shaft 2, used to trim the pipe to the shaft rims.
                var vector = point1_2d.GetVectorTo(point3_2d).GetNormal();
                var l = new Teigha.DatabaseServices.Line();

                //Shaft 2
                var circle1_end = new Teigha.DatabaseServices.Circle();
                circle1_end.Radius = mgr.Shaft2.Diameter / 2.0;
                circle1_end.Center = point3_2d;

                //2D-Pipe
                l.StartPoint = point1_2d.Add(vector * model.Shaft1.Diameter / 2.0);
                l.EndPoint = point3_2d.Add(vector.Negate() * model.Shaft2.Diameter / 2.0);


                var entities = new List<Teigha.DatabaseServices.Entity>();

                // Entities that follow the cursor displacement in the jigger; entities holds
                // everything that is drawn.
                var alwaysDrawn = new List<Teigha.DatabaseServices.Entity>();

                entities.Add(l);
                Teigha.DatabaseServices.Circle? circ = null;
                // The start shaft circle is shown only for the first pipe, and it is never moved.
                if (mgr.IsFirstPipe)
                {
                    circ = new Teigha.DatabaseServices.Circle();
                    circ.Radius = mgr.Shaft1.Diameter / 2.0;
                    circ.Center = point1_2d;
                    entities.Add(circ);
                }

                alwaysDrawn.Add(circle1_end);

                entities.Add(circle1_end);


                Teigha.DatabaseServices.Polyline arrow = new Teigha.DatabaseServices.Polyline();

                arrow.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.CornflowerBlue);

                double[] arrowWidths = new double[4];
                // Rebuilds the arrow from the current pipe points. It starts 0.10 back from Point2
                // toward Point1 and is 0.80 long, and its tip is always at the lower end. If
                // Point1 is lower, a 0.05-wide shaft runs 0.3, then a head narrows from 0.18 to 0
                // toward Point1. Otherwise, including equal heights, the head widens from 0 at the
                // start to 0.18 over 0.5, then a 0.05-wide shaft follows.
                Action updateArrow = () =>
                {
                    var pipeDir = mgr.Pipe.Point2.GetVectorTo(mgr.Pipe.Point1).GetAs2d().GetUnitVector().ToCADVector();
                    var peakPoint = mgr.Pipe.Point2.GetAs2d().ToCADPoint();
                    var arrowBackwardsLength = 0.10;
                    var arrowShaftLength = 0.80;
                    peakPoint = peakPoint.Add(pipeDir * arrowBackwardsLength);


                    var lw0 = 0.05;
                    var lw1 = 0.18;

                    double arrowShaftWidth;

                    if(mgr.Pipe.Point1.Z < mgr.Pipe.Point2.Z)
                    {
                        arrowWidths[0] = lw0;
                        arrowWidths[1] = lw0;
                        arrowWidths[2] = lw1;
                        arrowWidths[3] = 0.0;

                        arrowShaftWidth = 0.3;
                    }
                    else
                    {
                        arrowWidths[0] = 0.0;
                        arrowWidths[1] = lw1;
                        arrowWidths[2] = lw0;
                        arrowWidths[3] = lw0;

                        arrowShaftWidth = 0.5;
                    }

                    arrow.ReplacePoints(new PolylineVertex<Teigha.Geometry.Point2d>[] {
                        new PolylineVertex<Teigha.Geometry.Point2d>(peakPoint, arrowWidths[0], arrowWidths[1]),
                        new PolylineVertex<Teigha.Geometry.Point2d>(peakPoint.Add(pipeDir * arrowShaftWidth), arrowWidths[2], arrowWidths[3]),
                        new PolylineVertex<Teigha.Geometry.Point2d>(peakPoint.Add(pipeDir * arrowShaftLength)),
                    });
                };
                updateArrow();


                // The arrow is drawn but not moved by the jigger; only updateArrow repositions it.
                entities.Add(arrow);

                var data = new TextDisplaySourceData()
                {
                    CurrentPipe = model.Pipe,
                    PipeData = mgr.Pipe,
                    PreviousPipe = this.mgr.GetLastCreatedPipe(),
                    Shaft1Data = mgr.Shaft1,
                    Shaft2Data = mgr.Shaft2,
                    Shaft2Model = model.Shaft2
                };
                
                // The texts are created at the shaft 2 center and refreshed after each
                // recalculation; they are both drawn and moved with the cursor.
                var textManager = new JigTextManager(tr, data);
                textManager.Initialize(point3_2d);

                alwaysDrawn.AddRange(textManager.Texts);
                entities.AddRange(textManager.Texts);
                    
                using(NextShaftJigger jigger = new NextShaftJigger(doc.Editor, l, alwaysDrawn, entities))
                {
                    Action<Teigha.Geometry.Point3d> onPointUpdated = (Teigha.Geometry.Point3d p) =>
                    {
                        var oldPos = mgr.Shaft1.Center;
                        var newPos = p.FromCADPoint().GetAs2d();
                        // Cursor points within 0.5 of the start shaft center skip the
                        // recalculation, so the preview keeps its last computed geometry.
                        if (oldPos.GetDistanceTo(newPos) < 0.5)
                            return;


                        // Without segments, a point-based terrain height source gets the cursor
                        // point; other source types are left untouched by the null-conditional
                        // call.
                        if (!this.model.Pipe.UseSegments)
                            (terrainCalc as CadPlugin.KHNeu.Models.TerrainHeights.TerrainHeightCalculators.SelectedPoint)?.SetPoint(p.FromCADPoint());

                        // Writes the new shaft and pipe data into mgr; the lines below copy the
                        // results back into the preview.
                        calc.CalculateNextShaft(terrainCalc, mgr, model.Shaft1, 
                            model.Pipe, 
                            model.Shaft2, p.FromCADPoint());


                        l.StartPoint = mgr.Pipe.Point1.ToCADPoint();
                        l.EndPoint = mgr.Pipe.Point2.ToCADPoint();
                        circle1_end.Center = mgr.Shaft2.Center.ToCADPoint().To3d();
                        updateArrow();
                        textManager.Update();
                    };
                    jigger.PointUpdated += onPointUpdated;

                    var dragRes = doc.Editor.Drag(jigger);

                    // The texts are finished whether the drag was accepted or cancelled.
                    textManager.Finish();

                    // Only an accepted drag records a point, which switches on the temporary
                    // objects for the next call.
                    if (dragRes.Status == PromptStatus.OK)
                        lastPoint = jigger.LastUsedPosition;
                }

                // The preview entities are disposed after the drag.
                l.Dispose();
                circ?.Dispose();
                circle1_end?.Dispose();
            }

            tobj?.Dispose();

        }

        public void Dispose()
        {
        }

    }
}
