/*
 * Handles the drawing commands of the KSOPT window: it copies display choices from the view model
 * into the shared settings and redraws, picks colors, zooms, edits attribute sets, selects an
 * axis, and draws a 3D polyline. Every command runs through execute, which disables the other
 * commands and locks the current CAD document before dispatching on the command value. canExecute
 * blocks all commands while the model reports IsDrawing and limits two of them by layout mode.
 * Most branches share one pattern: write the chosen value into helper.Settings, then call
 * UpdateSettings with the current network so the drawing follows the new settings.
 */
using MyLog;
using BrameFen.CADModels;
using BrameFen.CADModels.Layouts;
using BrameFen.CADModels.MainPathCreator;
using BrameFen.Networks;
using System;
using System.Linq;
using Teigha.DatabaseServices;

namespace BrameFen.Views.KSoptModels.KsCommands
{
    using Bricscad.ApplicationServices;
    using BrameFen.Views.KSoptModels;
    using System.Windows.Media;

    public class Draw_Command : CommandsBase<DrawCommand>
    {
        public Draw_Command(CommandHelper h) : base(h)
        {
        }

        /// <summary>
        /// Runs one drawing command with the document locked. An exception is only logged, and the
        /// code after the catch still re-enables the commands and resets IsDrawing, so a failing
        /// command does not leave the window stuck.
        /// </summary>
        protected override void execute(DrawCommand o)
        {
            try
            {
                helper.Enabler.DisableCommands();

                // The document lock is required because the command changes the CAD database from
                // outside a CAD command context. It is released before the commands are
                // re-enabled.
                using (helper.Manager.CurrentDocument.LockDocument())
                {
                    execute_Draw(o);
                }
            }
            catch (Exception e)
            {
                MyTraceSource.Error("KSOPT exception: " + e.ToString());
            }
            helper.Enabler.EnableCommands();
            // IsDrawing is cleared here because canExecute refuses every command while it is true.
            helper.Model.IsDrawing = false;
        }

        private void execute_Draw(DrawCommand o)
        {
            switch (o)
            {
                case DrawCommand.DrawType:
                    {
                        // The layout mode chosen in the view model becomes the layout setting, and
                        // UpdateSettings applies it to the current network.
                        helper.Settings.LayoutDraw = helper.Model.CurrentMode;
                        helper.Manager.UpdateSettings(helper.Network, helper.Settings);
                    }
                    break;
                case DrawCommand.PipeColor:
                    {
                        // SelectColor starts from the current color and returns the color that
                        // will be stored. The result is kept in the view model and also in the
                        // settings.
                        helper.Model.PipeColor = CADModels.Views.MainWindow.KSoptModels.Commands.SelectColor(helper.Model.PipeColor);
                        System.Windows.Media.Color mediaColor = helper.Model.PipeColor;
                        // Only the R, G and B channels reach the CAD color, so the alpha of the
                        // media color is dropped.
                        helper.Settings.Colors.PipeColor = Teigha.Colors.Color.FromRgb(mediaColor.R, mediaColor.G, mediaColor.B);
                        helper.Manager.UpdateSettings(helper.Network, helper.Settings);
                    }
                    break;
                case DrawCommand.ShaftColor:
                    {
                        helper.Model.ShaftColor = CADModels.Views.MainWindow.KSoptModels.Commands.SelectColor(helper.Model.ShaftColor);
                        System.Windows.Media.Color mediaColor = helper.Model.ShaftColor;
                        helper.Settings.Colors.ShaftColor = Teigha.Colors.Color.FromRgb(mediaColor.R, mediaColor.G, mediaColor.B);
                        helper.Manager.UpdateSettings(helper.Network, helper.Settings);
                    }
                    break;
                case DrawCommand.DrawPipeLine:
                    break;
                case DrawCommand.PipeDrawMode:
                    {
                        helper.Settings.PipeDraw = helper.Model.CurrentPipeMode;
                        helper.Manager.UpdateSettings(helper.Network, helper.Settings);
                    }
                    break;
                case DrawCommand.TrackSelected:
                    break;

                case DrawCommand.ZoomNetwork:
                    // Zooms the view to the extents of the current network, looked up by its Id.
                    helper.HighlightNetwork.ZoomExtents(helper.Network.Id);
                    break;
                case DrawCommand.Poly3d_SMP:
                    draw3dPolySMP();
                    break;
                case DrawCommand.ColorSource:
                    {
                        helper.Settings.ColorSource = helper.Model.ColorSource;
                        helper.Manager.UpdateSettings(helper.Network, helper.Settings);
                    }
                    break;
                case DrawCommand.ShaftAttributes:
                    {
                        // The attribute window edits the main shaft attribute set in place. That
                        // set is saved and then applied to the network through UpdateSettings.
                        BrameFen.Views.AttributeManagers.AttributeManagerModel.ShowWindow(helper.Settings.MainShaftAttributes);
                        helper.Settings.MainShaftAttributes.SaveSettings();
                        helper.Manager.UpdateSettings(helper.Network, helper.Settings);
                    }
                    break;
                case DrawCommand.ConnectionShaftAttributes:
                    {
                        BrameFen.Views.AttributeManagers.AttributeManagerModel.ShowWindow(helper.Settings.ConnectionShaftAttributes);
                        helper.Settings.ConnectionShaftAttributes.SaveSettings();
                        helper.Manager.UpdateSettings(helper.Network, helper.Settings);
                    }
                    break;
                case DrawCommand.SelectAxis:
                    {
                        // The window is hidden while the user picks an axis in the drawing and
                        // shown again once the selection returns.
                        helper.Enabler.HideWindow();
                        BrameFen.Views.AxisSelectionModels.AxisSelectionModel.SelectAxisShow(helper.Manager.CurrentDocument, helper.Settings.AxisSettings);
                        helper.Enabler.ShowWindow();

                        // Only when blocks are already drawn is the flag set to false and back to
                        // true. This makes its setter run again, now with the new axis settings in
                        // place.
                        if (helper.Model.DrawKSNeuBlocks)
                        {
                            helper.Model.DrawKSNeuBlocks = false;
                            helper.Model.DrawKSNeuBlocks = true;
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Every command is refused while a drawing is in progress. PipeDrawMode and ColorSource
        /// depend on the current layout mode, and all other commands are allowed.
        /// </summary>
        protected override bool canExecute(DrawCommand o)
        {
            if (helper.Model.IsDrawing) return false;
            bool canExec = true;

            switch (o)
            {
                case DrawCommand.DrawType:
                    break;
                case DrawCommand.PipeColor:
                    break;
                case DrawCommand.ShaftColor:
                    break;
                case DrawCommand.DrawPipeLine:
                    break;
                case DrawCommand.PipeDrawMode:
                    {
                        // The pipe draw mode can only be changed in the 2D and 3D layouts. In any
                        // other mode, such as Layout3dVisual, it stays false.
                        canExec = false;
                        switch (helper.Model.CurrentMode)
                        {
                            case LayoutModes.Layout2d:
                            case LayoutModes.Layout3d:
                                canExec = true;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case DrawCommand.TrackSelected:
                    break;

                case DrawCommand.ZoomNetwork:
                    break;
                case DrawCommand.Poly3d_SMP:
                    break;
                case DrawCommand.ColorSource:
                    {
                        // The color source can be changed in Layout3d, Layout3dVisual and
                        // Layout2d. Any other layout mode disables it.
                        canExec = false;
                        switch (helper.Model.CurrentMode)
                        {
                            case LayoutModes.Layout3d:
                            case LayoutModes.Layout3dVisual:
                            case LayoutModes.Layout2d:
                                canExec = true;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case DrawCommand.SelectAxis:
                    break;

                default:
                    break;
            }
            return canExec;
        }

        /// <summary>
        /// Draws the network's single-SMP shaft points as one Polyline3d on the network's layer.
        /// The points are converted to CAD points before the transaction opens.
        /// </summary>
        private void draw3dPolySMP()
        {
            var pts_mp = helper.Network.GetShaftPoints(NetworkShaftPoints.SingleSMP);
            var pts_3dpoly = pts_mp.Select(x => CADGraphicsConverter.ToCADPoint(x)).ToArray();

            using (var tr = helper.Manager.CurrentDocument.StartTransaction())
            {
                var layer_id = CadDrawer.GetOrCreateNetworkLayer(helper.Manager.CurrentDocument, helper.Network);

                var pl = tr.CreateEntity<Teigha.DatabaseServices.Polyline3d>(layer_id);
                pl.AddPoints(pts_3dpoly);

                // Without Commit, disposing the transaction discards the new polyline.
                tr.Commit();
            }


        }
    }
}
