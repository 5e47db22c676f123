/*
 * Runs the shaft commands of the network window in the same way as the pipe commands: canExecute
 * checks the drawing flag, the kind of element selected and the selected path, and execute locks
 * the CAD document, disables commands and dispatches. Delete removes the selected main-path shaft
 * through the controller, recalculates and redraws, then removes its terrain point by coordinates
 * saved beforehand. Move drags either a main-path shaft or a connection shaft, applies the move as
 * a plan vector through the controller, then calls LSManager.MoveShaft for that shaft. Exceptions
 * are logged, and commands are re-enabled afterwards.
 */
using MyUtilities.Geometry;
using BrameFen.CADModels;
using BrameFen.CADModels.LSection;
using BrameFen.CADModels.Views;
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using BrameFen.SewageElements;
using System;
using Teigha.Geometry;
using MyLog;
using Bricscad.EditorInput;
using System.Linq;


namespace BrameFen.Views.KSoptModels.KsCommands
{
    public class Shaft_Command : CommandsBase<ShaftCommand>
    {

        public Shaft_Command(CommandHelper h) : base(h) { }

        /// <summary>
        /// If execute_Shaft throws, its own EnableCommands is skipped, so the call after this
        /// try/catch is what re-enables commands in that case.
        /// </summary>
        protected override void execute(ShaftCommand o)
        {
            try
            {
                helper.Enabler.DisableCommands();
                using (helper.Manager.CurrentDocument.LockDocument())
                {
                    execute_Shaft(o);
                }
            }
            catch (Exception ex)
            {
                MyTraceSource.Error($"KSOPT exception: {ex}");
            }
            helper.Enabler.EnableCommands();
        }

        protected override bool canExecute(ShaftCommand o)
        {
            if (helper.Model.IsDrawing)
                return false;

            // Allow DeleteConnection command in specific circumstances.
            bool b = true;
            // Without a selected shaft or a selected main element, only DeleteConnection can be
            // enabled, and only when a connection path is selected.
            if (helper.Model.SelectedElement != MainSelection.Shaft ||
                helper.Model.MainElements.SelectedElement == null)
            {
                b = false;
                if (o == ShaftCommand.DeleteConnection)
                    b = helper.Model.CurrentSelection == CurrentPathSelection.Connection;
            }
            else
            {
                // With a shaft selected, Move and Edit keep their initial true value, Delete also
                // needs the main path, and the two connection commands end up false.
                switch (o)
                {
                    case ShaftCommand.Delete:
                        b = helper.Model.CurrentSelection == CurrentPathSelection.Main &&
                            helper.Model.SelectedElement == MainSelection.Shaft;
                        break;

                    case ShaftCommand.Move:
                        break;

                    case ShaftCommand.AddConnection:
                        b = helper.Model.CurrentSelection == CurrentPathSelection.Main;
                        b = false;
                        break;

                    case ShaftCommand.DeleteConnection:
                        b = helper.Model.CurrentSelection == CurrentPathSelection.Connection;
                        b = false;
                        break;

                    case ShaftCommand.Edit:
                        break;
                }
            }
            return b;
        }

        private void execute_Shaft(ShaftCommand o)
        {
            helper.Enabler.DisableCommands();
            switch (o)
            {
                case ShaftCommand.Delete:
                    deleteShaft();
                    break;
                case ShaftCommand.Move:
                    helper.Enabler.HideWindow();
                    try
                    {
                        // mshaft is read before the move, from the main list or the connection
                        // list to match the selected path. With neither path selected, break
                        // leaves the switch after the finally shows the window again, skipping the
                        // move and LSManager.
                        Shaft mshaft;
                        if (helper.Model.CurrentSelection == CurrentPathSelection.Main)
                        {
                            mshaft = (Shaft)helper.Model.MainElements.SelectedElement.Element;
                            moveShaft();
                        }
                        else if (helper.Model.CurrentSelection == CurrentPathSelection.Connection)
                        {
                            mshaft = (Shaft)helper.Model.ConnectionElements.SelectedConnectionElement.Element;
                            moveConnectionShaft();
                        }
                        else
                            break;

                        // This also runs when the user cancels the drag, because both move methods
                        // simply return in that case.
                        LSManager.MoveShaft(helper.Manager.CurrentDocument, helper.Network, mshaft);
                    }
                    finally { helper.Enabler.ShowWindow(); }
                    break;
                case ShaftCommand.AddConnection:
                    break;
                case ShaftCommand.DeleteConnection:
                    break;
                case ShaftCommand.Edit:
                    break;
            }
            helper.Enabler.EnableCommands();
        }

        /// <summary>
        /// This method is used to move the Vvh. Because Vvh has connection (glavna shaft and secondary shaft), we need
        /// to handle some moves differently.
        /// </summary>
        private void moveConnectionShaft()
        {
            // The shaft is the selected connection element, and its input pipe is the second
            // element of the selected connection path, looked up again in the network by Id.
            Shaft vvh = (Shaft)helper.Model.ConnectionElements.SelectedConnectionElement.Element;
            Pipe inputPipe = helper.Network.GetPipeAny(((Pipe)(helper.Model.ConnectionElements.SelectedConnectionPath.Elements.ElementAt(1).Element)).Id);
            // The jig is centred on the shaft and uses its diameter, and it is given the shaft
            // centre and the input pipe's end as its two further points.
            using (MoveShaftJig jig = new MoveShaftJig(helper.Manager.CurrentDocument,
                CADGraphicsConverter.ToCADPoint(vvh.CenterSMP),
                vvh.Diameter,
                CADGraphicsConverter.ToCADPoint(vvh.CenterSMP),
                CADGraphicsConverter.ToCADPoint(inputPipe.End)))
            {
                if (helper.Manager.CurrentDocument.Editor.Drag(jig).Status != PromptStatus.OK)
                    return;

                // Move vvh.
                helper.Controller.MoveConnectionShaft(helper.Network,
                    vvh,
                    inputPipe,
                    vvh.CenterSMP.GetVectorTo(CADGraphicsConverter.FromCADPoint(jig.CurrentPosition).GetOnZ(vvh.CenterSMP.Z)));

                // Recalculation starts from the connection path's end element rather than from the
                // moved shaft, and no LSManager refresh is made here because execute_Shaft does
                // it.
                helper.Model.RecalculatePath(helper.Model.ConnectionElements.SelectedConnectionPath.EndElement);
                helper.Manager.RefreshVisualElements(helper.Network);
            }
        }

        /// <summary>
        /// Moves the selected main-path shaft in plan, with the jig given the far ends of the
        /// adjoining pipe segments.
        /// </summary>
        private void moveShaft()
        {
            Shaft mshaft = (Shaft)helper.Model.MainElements.SelectedElement.Element;

            #region Вземане на крайните точки на съседните тръби около Шахтата
            // Both points default to the shaft centre, and that default stands when the shaft has
            // no input pipe or no output pipe.
            Teigha.Geometry.Point3d statiionPointStartVVH = CADGraphicsConverter.ToCADPoint(mshaft.CenterSMP);
            Teigha.Geometry.Point3d statiionPointEndVVH = CADGraphicsConverter.ToCADPoint(mshaft.CenterSMP);
            Pipe? inputPipe = helper.Network.GetInputPipe(mshaft);
            Pipe? outputPipe = helper.Network.GetOutputPipe(mshaft);
            if(inputPipe != null)
            {
                // Only the input pipe's last segment is used, taking its start, and only the
                // output pipe's first segment, taking its end.
                statiionPointStartVVH = CADGraphicsConverter.ToCADPoint(inputPipe.Segments.Last().Start);
            }
            if(outputPipe != null)
            {
                statiionPointEndVVH = CADGraphicsConverter.ToCADPoint(outputPipe.Segments.First().End);
            }
            #endregion

            using (MoveShaftJig jig = new MoveShaftJig(helper.Manager.CurrentDocument,
                CADGraphicsConverter.ToCADPoint(mshaft.CenterSMP),
                mshaft.Diameter,
                statiionPointEndVVH,
                statiionPointStartVVH))
            {
                if (helper.Manager.CurrentDocument.Editor.Drag(jig).Status != PromptStatus.OK)
                    return;
                MyUtilities.Geometry.Point3d mspret = CADGraphicsConverter.FromCADPoint(jig.CurrentPosition);
                // mspret keeps the shaft's original Z, so the move below stays in plan.
                mspret = mspret.GetOnZ(mshaft.CenterSMP.Z);

                // The controller receives the offset from the old centre: a centre at (10,5,2)
                // dragged to (13,9) gives the vector (3,4,0).
                helper.Controller.MoveMainShaft(helper.Network, mshaft, mshaft.CenterSMP.GetVectorTo(mspret));
                helper.Model.RecalculatePath(mshaft);
                helper.Manager.RefreshVisualElements(helper.Network);
            }
        }

        /// <summary>
        /// Deletes the selected main-path shaft, then rebuilds the main path, redraws and removes
        /// the shaft's terrain point.
        /// </summary>
        private void deleteShaft()
        {
            Shaft mshaft = (Shaft)helper.Model.MainElements.SelectedElement.Element;
            Pipe outputPipe = helper.Network.GetInputPipe(mshaft);
            Pipe inputPipe = helper.Network.GetOutputPipe(mshaft);

            bool bothPipesExist = outputPipe != null && inputPipe != null;

            // The centre is saved before deletion because the terrain point is removed by these
            // coordinates after the shaft is gone.
            Teigha.Geometry.Point3d removeShaftCoords = CADGraphicsConverter.ToCADPoint(mshaft.CenterSMP);
            helper.Controller.DeleteShaft(helper.Network, mshaft);
            // Refresh MainElements
            helper.Model.RefreshMainElements();

            // Recalculate route with new network
            helper.Model.RecalculatePath(null);
            // The main list is refreshed both before and after the path is recalculated from a
            // null start, so the recalculation sees the list without the deleted shaft and the
            // list shown reflects its result.
            helper.Model.RefreshMainElements();

            // Note: helper.Model.RecalculatePath() doesn't necessarely refresh everything
            helper.Manager.RedrawAll(helper.Network);

            // Remove terrain point
            LSManager.RemoveTerrainPoint(helper.Manager.CurrentDocument, helper.Network, removeShaftCoords);
            // The section is refreshed last, after the terrain point has been removed.
            LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);
        }
    }
}
