/*
 * Runs the pipe commands of the network window: canExecute decides from the model's drawing flag,
 * the kind of element selected and the selected path which pipe commands are enabled, and execute
 * locks the CAD document, disables other commands and dispatches to one handler. Split, AddLHP,
 * MoveLHP and DeleteLHP each read the pipe selected on the main path and let the user pick a
 * position with a drag jig. They then apply the change through the controller or the pipe,
 * recalculate the path, redraw and refresh through LSManager. A cancelled drag returns before
 * anything changes, and exceptions are logged while commands are still re-enabled.
 */
using Bricscad.EditorInput;
using MyLog;
using MyUtilities.Geometry;
using BrameFen.CADModels;
using BrameFen.CADModels.LSection;
using BrameFen.CADModels.Views;
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace BrameFen.Views.KSoptModels.KsCommands
{
    public class Pipe_Command : CommandsBase<PipeCommand>
    {
        public Pipe_Command(CommandHelper h) : base(h) { }

        /// <summary>
        /// If execute_Pipe throws, its own EnableCommands is skipped, so the call after this
        /// try/catch is what re-enables commands in that case.
        /// </summary>
        protected override void execute(PipeCommand o)
        {
            try
            {
                helper.Enabler.DisableCommands();
                using (helper.Manager.CurrentDocument.LockDocument())
                {
                    execute_Pipe(o);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as a failed cast of the selected element, are logged here and
                // not rethrown, so the command just ends.
                MyTraceSource.Error($"KSOPT exception: {ex}");
            }
            helper.Enabler.EnableCommands();
        }

        protected override bool canExecute(PipeCommand o)
        {
            // No pipe command may start while the model reports that it is drawing.
            if (helper.Model.IsDrawing)
                return false;

            bool b = true;
            // With anything other than a pipe selected, every command is off except
            // DeleteConnection, which follows whether a connection path is selected.
            if (helper.Model.SelectedElement != MainSelection.Pipe)
            {
                b = false;
                if (o == PipeCommand.DeleteConnection)
                    b = helper.Model.CurrentSelection == CurrentPathSelection.Connection;
            }
            else
            {
                // A pipe is selected here, so the checks below only add conditions on the selected
                // path; Edit is always on.
                switch (o)
                {
                    case PipeCommand.Split:
                        b = helper.Model.CurrentSelection == CurrentPathSelection.Main &&
                            helper.Model.SelectedElement == MainSelection.Pipe;
                        break;

                    case PipeCommand.DeleteDownstream:
                        b = false;
                        break;

                    case PipeCommand.DeleteUpstream:
                        b = false;
                        break;

                    case PipeCommand.AddConnection:
                        b = false;
                        break;

                    case PipeCommand.DeleteConnection:
                        b = helper.Model.CurrentSelection == CurrentPathSelection.Connection;
                        b = false;
                        break;

                    case PipeCommand.Edit:
                        b = true;
                        break;

                    case PipeCommand.AddLHP:
                        b = helper.Model.CurrentSelection == CurrentPathSelection.Main &&
                            helper.Model.SelectedElement == MainSelection.Pipe;
                        break;
                    case PipeCommand.MoveLHP:
                        b = helper.Model.CurrentSelection == CurrentPathSelection.Main &&
                            helper.Model.SelectedElement == MainSelection.Pipe;
                        // Moving needs an existing LHP point on the selected pipe, and the &&
                        // stops HasLHPPoints from being called when the path check has already
                        // failed.
                        b = b && (helper.Model.MainElements.SelectedElement.Element as Pipe).HasLHPPoints();
                        break;
                    case PipeCommand.DeleteLHP:
                        b = helper.Model.CurrentSelection == CurrentPathSelection.Main &&
                            helper.Model.SelectedElement == MainSelection.Pipe;
                        // Deleting has the same condition as moving: the main path must be
                        // selected and the pipe must already have LHP points.
                        b = b && (helper.Model.MainElements.SelectedElement.Element as Pipe).HasLHPPoints();
                        break;
                }
            }
            return b;
        }

        /// <summary>
        /// Dispatches one command while execute holds the document lock.
        /// </summary>
        private void execute_Pipe(PipeCommand o)
        {
            helper.Enabler.DisableCommands();
            switch (o)
            {
                case PipeCommand.Split:
                    // The window is hidden so the user can drag in the drawing, and the finally
                    // shows it again even when the split is cancelled or throws.
                    helper.Enabler.HideWindow();
                    try { splitPipe(); }
                    finally { helper.Enabler.ShowWindow(); }
                    break;
                case PipeCommand.DeleteDownstream:
                    break;
                case PipeCommand.DeleteUpstream:
                    break;
                case PipeCommand.AddConnection:
                    break;
                case PipeCommand.DeleteConnection:
                    break;
                case PipeCommand.Edit:
                    break;
                case PipeCommand.AddLHP:
                    insertPipeLHP();
                    break;
                case PipeCommand.MoveLHP:
                    movePipeLHP();
                    break;
                case PipeCommand.DeleteLHP:
                    deletePipeLHP();
                    break;
            }
            helper.Enabler.EnableCommands();
        }

        /// <summary>
        /// Splits the selected main-path pipe at a station the user drags along it. It then adds a
        /// terrain point for the shaft created there, placed between the shafts that bounded the
        /// old pipe.
        /// </summary>
        void splitPipe()
        {
            // Позволява да напишем кой е селектираният елемент в схемата за мрежата
            Pipe p = (Pipe)helper.Model.MainElements.SelectedElement.Element;
            // The jig starts at the pipe's start point and reports the chosen station in
            // PipeDistance2d.
            PipeStationJig jig = new PipeStationJig(p, CADGraphicsConverter.ToCADPoint(p.Start));

            Bricscad.EditorInput.PromptResult res = helper.Manager.CurrentDocument.Editor.Drag(jig);
            // A cancelled or failed drag leaves the network untouched.
            if (res.Status != Bricscad.EditorInput.PromptStatus.OK)
                return;
            // Първо намиране на индекса на елемента, върху който се намираме
            int indexOfMainElement = 0;
            // Взима се схемата на главния път
            List<SewageElement> mainElements = helper.Network.GetMainPathElements().ToList();
            // Пренаписва се новият
            List<SewageElement> oldMainElements = mainElements.ToList();

            // Counts the elements before the selected pipe, compared by reference, which gives its
            // index on the main path; for shaft, pipe, shaft the index is 1.
            foreach (SewageElement element in oldMainElements)
            {
                if (element == p)
                    break;
                indexOfMainElement++;
            }

            #region Шахти на тръбата
            // The neighbours are read before the split changes the path. The casts rely on the
            // main path alternating shafts and pipes, so index-1 and index+1 are the shafts at
            // each end of the pipe.
            Shaft shaftBeforePipe = (Shaft)mainElements[indexOfMainElement - 1];

            Shaft shaftAfterPipe = (Shaft)mainElements[indexOfMainElement + 1];
            #endregion

            // After the split, the path is recalculated from the shaft before the pipe, and then
            // the main element list and the drawing are refreshed.
            helper.Controller.SplitPipe(helper.Network, p, jig.PipeDistance2d, null);
            helper.Model.RecalculatePath(shaftBeforePipe);
            helper.Model.RefreshMainElements();
            helper.Manager.RedrawAll(helper.Network);

            // Add terrain points
            mainElements = helper.Network.GetMainPathElements().ToList();

            // Element index+1 of the new path is taken as the created shaft: shaft A, pipe, shaft
            // B with the pipe at index 1 becomes A, pipe, new shaft, pipe, B, and index 2 is the
            // new shaft.
            Shaft newShaft = (Shaft)mainElements.ElementAt(indexOfMainElement + 1);
            // The terrain point goes at the new shaft's centre, between the two shafts captured
            // before the split, and the section is refreshed only after it is added.
            LSManager.AddTerrainPoint(helper.Manager.CurrentDocument, helper.Network, shaftBeforePipe, shaftAfterPipe, CADGraphicsConverter.ToCADPoint(newShaft.CenterDMP));
            LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);
        }

        /// <summary>
        /// Adds an LHP point to the selected pipe at the dragged station, then recalculates and
        /// redraws.
        /// </summary>
        private void insertPipeLHP()
        {
            Pipe p = (Pipe)helper.Model.MainElements.SelectedElement.Element;
            PipeStationJig jig = new PipeStationJig(p, CADGraphicsConverter.ToCADPoint(p.Start));

            Bricscad.EditorInput.PromptResult res = helper.Manager.CurrentDocument.Editor.Drag(jig);
            if (res.Status != Bricscad.EditorInput.PromptStatus.OK)
                return;

            // The pipe is changed directly rather than through the controller; the three calls
            // after it recalculate from this pipe and redraw.
            p.InsertLHPPoint(jig.PipeDistance2d);

            // Изчислете и пренарисувайте тръбата
            helper.Model.RecalculatePath(p);
            helper.Manager.RefreshVisualElements(helper.Network, null);
            LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);
        }

        /// <summary>
        /// Moves an existing LHP point in two drags: the first picks the point on the selected
        /// pipe, and the second places it, with the jig given the point's two neighbouring points.
        /// </summary>
        private void movePipeLHP()
        {
            Pipe p = (Pipe)helper.Model.MainElements.SelectedElement.Element;
            PipeLHPSelectionJig jig = new PipeLHPSelectionJig(p, CADGraphicsConverter.ToCADPoint(p.Start));

            Bricscad.EditorInput.PromptResult res = helper.Manager.CurrentDocument.Editor.Drag(jig);
            if (res.Status != Bricscad.EditorInput.PromptStatus.OK)
                return;
            Teigha.Geometry.Point3d selectedLHPPoint = jig.SelectedLHPPoint;
            // The selected element is read again after the first drag and used for every step that
            // follows.
            Pipe pipe = (Pipe)helper.Model.MainElements.SelectedElement.Element;

            #region Вземане на съседните точки около ТТ
            // Both neighbour points start as defaults and are filled in through ref by
            // GetLHPRelatedPoints.
            MyUtilities.Geometry.Point3d point1 = default;
            MyUtilities.Geometry.Point3d point2 = default;

            pipe.GetLHPRelatedPoints(CADGraphicsConverter.FromCADPoint(selectedLHPPoint), ref point1, ref point2);
            #endregion

            // The jig gets the picked point, 0.05 and the neighbours with point2 before point1,
            // matching the end-then-start order moveShaft uses; using disposes the jig on every
            // path, including a cancelled drag.
            using (MoveShaftJig shaftJig = new MoveShaftJig(helper.Manager.CurrentDocument, selectedLHPPoint, 0.05, CADGraphicsConverter.ToCADPoint(point2), CADGraphicsConverter.ToCADPoint(point1)))
            {
                if (helper.Manager.CurrentDocument.Editor.Drag(shaftJig).Status != Bricscad.EditorInput.PromptStatus.OK)
                    return;
                // The new position is taken as dragged, without the Z projection that moveShaft
                // applies, and the controller moves the point from its old location to the new
                // one.
                MyUtilities.Geometry.Point3d mspret = CADGraphicsConverter.FromCADPoint(shaftJig.CurrentPosition);
                helper.Controller.MovePipeLHP(helper.Network, pipe, CADGraphicsConverter.FromCADPoint(selectedLHPPoint), mspret);

                // Изчислете и пренарисувайте тръбата
                helper.Model.RecalculatePath(pipe);
                helper.Manager.RefreshVisualElements(helper.Network, null);
                LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);
            }
        }

        /// <summary>
        /// Deletes the LHP point the user picks on the selected pipe, then recalculates and redraws
        /// in the same way as insertPipeLHP.
        /// </summary>
        private void deletePipeLHP()
        {
            Pipe p = (Pipe)helper.Model.MainElements.SelectedElement.Element;
            PipeLHPSelectionJig jig = new PipeLHPSelectionJig(p, CADGraphicsConverter.ToCADPoint(p.Start));

            Bricscad.EditorInput.PromptResult res = helper.Manager.CurrentDocument.Editor.Drag(jig);
            if (res.Status != Bricscad.EditorInput.PromptStatus.OK)
                return;
            Teigha.Geometry.Point3d selectedLHPPoint = jig.SelectedLHPPoint;
            Pipe pipe = (Pipe)helper.Model.MainElements.SelectedElement.Element;
            // The picked CAD point is converted back to the geometry point type, which identifies
            // the LHP point to remove.
            pipe.DeleteLHPPoint(CADGraphicsConverter.FromCADPoint(selectedLHPPoint));

            // Изчислете и пренарисувайте тръбата
            helper.Model.RecalculatePath(pipe);
            helper.Manager.RefreshVisualElements(helper.Network, null);
            LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);
        }
    }
}
