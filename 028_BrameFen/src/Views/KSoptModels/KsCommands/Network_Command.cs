/*
 * Runs the network editing commands of the KSOPT window: adding start or end shafts by dragging or
 * from a template block, managing and refreshing longitudinal sections, taking terrain heights
 * from a road axis, renaming shafts, and adding or deleting connections. execute disables the
 * commands, locks the current document and dispatches on the command value. Commands that need
 * picks in the drawing hide the window first, and the finally block shows it again. After a change
 * to the main path, the shaft handlers recalculate the path, refresh the element lists, redraw the
 * network and add a terrain point to the longitudinal sections before refreshing them. While
 * renaming, IsDrawing is set so canExecute refuses every command.
 */
using Bricscad.EditorInput;
using Microsoft.Win32;
using MyLog;
using BrameFen.CADModels;
using BrameFen.CADModels.LSection;
using BrameFen.CADModels.MainPathCreator.PathFromBlocks;
using BrameFen.CADModels.MainPathCreator.PathWithArcs;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.Views;
using BrameFen.Isybau;
using BrameFen.Networks;
using BrameFen.SewageElements;
using BrameFen.Views.KSoptModels;
using BrameFen.Views.LSManagerModels;
using SewageCommands.Rename;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.Views.KSoptModels.KsCommands
{
    using Bricscad.ApplicationServices;
    using BrameFen.CADModels.Axis;
    using Teigha.GraphicsInterface;

    public class Network_Command : CommandsBase<NetworkCommand>
    {
        public Network_Command(CommandHelper h) : base(h)
        {
        }

        /// <summary>
        /// Runs one network command inside a document lock. Exceptions are only logged.
        /// </summary>
        protected override void execute(NetworkCommand o)
        {
            try
            {
                helper.Enabler.DisableCommands();

                using (helper.Manager.CurrentDocument.LockDocument())
                {
                    execute_Network(o);
                }
            }
            catch (Exception e)
            {
                MyTraceSource.Error("KSOPT exception: " + e.ToString());
            }
            finally
            {
                // The finally block shows the window even when a handler that hid it throws. The
                // commands are re-enabled after it.
                helper.Enabler.ShowWindow();
            }
            helper.Enabler.EnableCommands();
        }

        protected override bool canExecute(NetworkCommand o)
        {
            // Every network command is refused while IsDrawing is set, for example during rename.
            if (helper.Model.IsDrawing) return false;

            bool canExec = true;

            switch (o)
            {
                case NetworkCommand.AddShaftStart:
                    break;
                case NetworkCommand.AddShaftStartBlock:
                    break;
                case NetworkCommand.AddShaftEnd:
                    break;
                case NetworkCommand.ManageLS:
                    break;
                case NetworkCommand.RefreshLS:
                    break;
                case NetworkCommand.RefreshTerrainFromAxis:
                    break;
                case NetworkCommand.AppendNetwork:
                    break;
                case NetworkCommand.PrependNetwork:
                    break;
                case NetworkCommand.DeleteNetwork:
                    break;
                case NetworkCommand.AddConnections:
                    {
                        var el = helper.Model.SelectedElement;
                        canExec = true;
                    }
                    break;
                case NetworkCommand.DeleteConnection:
                    // A connection can only be deleted while a connection path is selected, and
                    // deleteConnection relies on that.
                    canExec = helper.Model.ConnectionElements.SelectedConnectionPath != null;
                    break;
                default:
                    break;
            }
            return canExec;
        }

        private void execute_Network(NetworkCommand o)
        {
            switch (o)
            {
                case NetworkCommand.AddShaftStart:
                    // The window is hidden so the user can drag the new shaft in the drawing.
                    helper.Enabler.HideWindow();
                    addStartShaft();
                    break;
                case NetworkCommand.AddShaftStartBlock:
                    helper.Enabler.HideWindow();
                    addStartShaftBlock();
                    break;
                case NetworkCommand.AddShaftEnd:
                    helper.Enabler.HideWindow();
                    addEndShaft();
                    break;
                case NetworkCommand.AddShaftEndBlock:
                    helper.Enabler.HideWindow();
                    // AddShaftEndBlock runs the same drag placement as AddShaftEnd.
                    addEndShaft();
                    break;
                case NetworkCommand.ManageLS:
                    helper.Enabler.HideWindow();
                    LSManagerController.Show(helper.Manager, helper.Network);
                    // After the section manager returns, the section count in the view model is
                    // read again from the document.
                    helper.Model.NumberOfLSections = LSManager.GetLSCount(helper.Manager.CurrentDocument, helper.Network);
                    break;
                case NetworkCommand.RefreshLS:
                    helper.Enabler.HideWindow();
                    // When shaft DMPs follow the road axis, terrain heights are taken from the
                    // axis before the sections are refreshed, so the refresh uses the new heights.
                    if (helper.Settings.AlignShaftDMPWithRoadAxis)
                    {
                        refreshTerrainFromAxis();
                    }
                    LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);
                    helper.Model.NumberOfLSections = LSManager.GetLSCount(helper.Manager.CurrentDocument, helper.Network);
                    break;
                case NetworkCommand.RefreshTerrainFromAxis:
                    refreshTerrainFromAxis();
                    break;
                case NetworkCommand.AppendNetwork:
                    break;
                case NetworkCommand.PrependNetwork:
                    break;
                case NetworkCommand.Rename:
                    rename();
                    break;
                case NetworkCommand.DeleteNetwork:
                    deleteNetwork();
                    break;
                case NetworkCommand.AddConnections:
                    helper.Enabler.HideWindow();
                    addConnections();
                    break;
                case NetworkCommand.DeleteConnection:
                    deleteConnection();
                    break;
                default:
                    break;
            }
        }

        private void deleteNetwork()
        {
        }

        private void addStartShaft()
        {
            var firstShaft = helper.Network.StartShaft;
            // The jig starts at the first shaft's SMP and uses its diameter. The new shaft is
            // created only if the drag ends with OK.
            AddShaftJig jig = new AddShaftJig(CADGraphicsConverter.ToCADPoint(firstShaft.CenterSMP), firstShaft.Diameter);
            var result = helper.Manager.CurrentDocument.Editor.Drag(jig);
            if (result.Status == PromptStatus.OK)
            {
                var pos = jig.CurrentPosition;
                var s = new Shaft();
                s.CenterSMP = CADGraphicsConverter.FromCADPoint(pos);
                // The DMP is the SMP moved up by the new shaft's TotalDepth. For example, an SMP
                // of (10, 20, 5) with a TotalDepth of 2 gives a DMP of (10, 20, 7). Both pipe
                // heights take the Z of the dragged point.
                s.CenterDMP = s.CenterSMP.Add(new MyUtilities.Geometry.Vector3d(0, 0, s.TotalDepth));
                s.PipeInHeight = pos.Z;
                s.PipeOutHeight = pos.Z;
                // The shaft is put in front of the network without a pipe. Its name is built
                // afterwards from its Id, read after the insert.
                helper.Controller.InsertAtBeggining(helper.Network, s, null);
                s.Name = $"{KsoptDefaults.Current.ShaftNamePrefix} {s.Id}";

                helper.Model.RecalculatePath();
                helper.Model.RefreshMainElements();

                helper.Manager.RefreshVisualElements(helper.Network);

                // The terrain point is added with no previous shaft and the network's start shaft
                // as read after the insert, at the new shaft's DMP. The sections are then
                // refreshed.
                LSManager.AddTerrainPoint(helper.Manager.CurrentDocument, helper.Network, null, helper.Network.StartShaft, CADGraphicsConverter.ToCADPoint(s.CenterDMP));
                LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);

            }
        }

        private void addStartShaftBlock()
        {
            var firstShaft = helper.Network.StartShaft;

            // The user picks a template block and then maps its attribute definitions to
            // properties. A null from either step, such as a cancel, ends the command without
            // changes.
            var blockId = MainPathBlocks.SelectTemplateBlock(helper.Manager.CurrentDocument);
            if (blockId == null) return;

            var properties = MainPathBlocks.AssignAttributeDefinitions(helper.Manager.CurrentDocument, blockId.Value);
            if (properties == null) return;

            var assigner = new SewageElementPropertiesAssigner(properties);

            LoadedBlock block;
            // The block is loaded inside a transaction so its attributes can be read. Assigning
            // them to the shaft afterwards uses only the loaded values.
            using (var tr = helper.Manager.CurrentDocument.StartTransaction())
            {
                block = new LoadedBlock(blockId.Value);
                block.Initialize(tr);
                tr.Commit();
            }

            var s = new Shaft();
            assigner.AssignShaft(block, s);

            // A pipe with no name is created, and its values are assigned from the new shaft and
            // the previous first shaft before both are inserted together.
            Pipe p = new Pipe((string)null);
            assigner.AssignPipe(s, firstShaft, p);

            helper.Controller.InsertAtBeggining(helper.Network, s, p);

            // The shaft takes its name from the block attribute only when a name attribute is
            // mapped and the block has it. The pipe then gets the same name.
            if (!string.IsNullOrEmpty(properties.Name) && block.Attributes.ContainsKey(properties.Name))
            {
                s.Name = block.Attributes[properties.Name];
                p.Name = s.Name;
            }

            helper.Model.RecalculatePath();
            helper.Model.RefreshMainElements();

            helper.Manager.RefreshVisualElements(helper.Network);

            LSManager.AddTerrainPoint(helper.Manager.CurrentDocument, helper.Network, null, helper.Network.StartShaft, CADGraphicsConverter.ToCADPoint(s.CenterDMP));
            LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);
        }

        private void addEndShaft()
        {
            // The last main path element is cast to Shaft, so the main path must end with a shaft
            // or the cast throws.
            var lastShaft = (Shaft)helper.Network.GetMainPathElements().Last();
            AddShaftJig jig = new AddShaftJig(CADGraphicsConverter.ToCADPoint(lastShaft.CenterSMP), lastShaft.Diameter);
            var result = helper.Manager.CurrentDocument.Editor.Drag(jig);
            if (result.Status == PromptStatus.OK)
            {
                var pos = jig.CurrentPosition;
                var s = new Shaft();
                s.CenterSMP = CADGraphicsConverter.FromCADPoint(pos);
                s.CenterDMP = s.CenterSMP.Add(new MyUtilities.Geometry.Vector3d(0, 0, s.TotalDepth));
                s.PipeInHeight = pos.Z;
                s.PipeOutHeight = pos.Z;
                helper.Controller.AppendToEnd(helper.Network, s, null);
                s.Name = $"{KsoptDefaults.Current.ShaftNamePrefix} {s.Id}";

                helper.Model.RecalculatePath();
                helper.Model.RefreshMainElements();

                helper.Manager.RefreshVisualElements(helper.Network);

                // The terrain point is placed after the network's last main path shaft as read
                // after the append, with no next shaft.
                LSManager.AddTerrainPoint(helper.Manager.CurrentDocument, helper.Network, helper.Network.GetMainPathShafts().Last(), null, CADGraphicsConverter.ToCADPoint(s.CenterDMP));
                LSManager.RefreshLS(helper.Manager.CurrentDocument, helper.Network);
            }
        }

        private void rename()
        {
            // A null from either the rename parameter selection or the name dialog ends the
            // command with nothing renamed.
            var model = RenameSelector.GetRenameParameters();
            if (model == null) return;

            List<string> names = helper.Network.GetMainPathShafts().Select(x => x.Name).ToList();
            var names_new = SewageCommands.Rename.RenameManager.GetNames(names);
            if (names_new == null) return;

            // IsDrawing stays true during the rename, so canExecute refuses every command until it
            // is reset below.
            helper.Model.IsDrawing = true;

            // The element list is cleared before the shafts are renamed and filled again
            // afterwards from the network.
            helper.Model.MainElements.Elements.Clear();
            Networks.RenameManager.Rename(helper.Network, names_new.Select(x => new RenamedShaft(x.OldName, x.NewName)).ToList(), model);
            helper.Model.RefreshMainElements();

            helper.Model.IsDrawing = false;
        }

        private void addConnections()
        {
            // The path creator is built on the network's existing main path, not a new one, before
            // connections are created along it.
            CADModels.MainPathCreator.ICreateMainPath pathCreator = new CADModels.MainPathCreator.PathWithArcs.MainPathWithArcs(helper.Manager.CurrentDocument);
            pathCreator.UseExistingMainPath(helper.Network);

            helper.Controller.CreateConnections(pathCreator, helper.Network);
            helper.Manager.RedrawAll(helper.Network);

            helper.Model.RefreshMainElements();
            // The connection count is refreshed only when an element is selected.
            helper.Model.MainElements.SelectedElement?.RefreshConnectionCount(helper.Model);

        }

        private void deleteConnection()
        {
            var path = helper.Model.ConnectionElements.SelectedConnectionPath;
            if (path == null) return;

            // The last element of the selected path must be a Pipe. That pipe is passed to the
            // controller for deletion, and the connection paths of the current element are then
            // rebuilt.
            helper.Controller.DeleteConnection((Pipe)path.Elements.Last().Element, helper.Network);
            helper.Model.SetConnectionPathsForCurrentElement();
            helper.Model.MainElements.SelectedElement?.RefreshConnectionCount(helper.Model);
        }



        private void refreshTerrainFromAxis()
        {
            var lss = LSManager.GetAllNetworkLS(helper.Manager.CurrentDocument, helper.Network);

            // A network with no longitudinal sections has no axis to take heights from, so nothing
            // changes.
            if (lss == null || !lss.Any()) return;

            // Only the index of the first section is used to apply the axis heights to the
            // network. The element list is refreshed and the whole network redrawn afterwards.
            CADModels.Axis.AxisOperation.ApplyAxisHeight(helper.Manager.CurrentDocument, lss.First().Index, helper.Network);

            helper.Model.RefreshMainElements();
            helper.Manager.RedrawAll(helper.Network);

        }
    }
}
