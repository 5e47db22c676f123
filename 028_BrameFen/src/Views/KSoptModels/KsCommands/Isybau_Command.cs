/*
 * Exports the current network to an Isybau XML file and imports a network from one, using standard
 * open and save dialogs. A save error is caught and shown in a message box. A loaded network is
 * added and saved through the manager, the view model's network list is refreshed, and the user is
 * asked whether to switch to the new network. canExecute allows both commands at all times.
 */
using Microsoft.Win32;
using BrameFen.Isybau;
using System;
using System.Linq;
using System.Windows;

namespace BrameFen.Views.KSoptModels.KsCommands
{
    public class Isybau_Command : CommandsBase<IsybauCommand>
    {
        public Isybau_Command(CommandHelper h) : base(h)
        {
        }

        protected override void execute(IsybauCommand o)
        {
            switch (o)
            {
                case IsybauCommand.Save:
                    {
                        // With no current network there is nothing to export, so no dialog is
                        // shown.
                        if (helper.Network == null) break;
                        SaveFileDialog dlg = new SaveFileDialog();
                        dlg.FileName = helper.Network.Name;
                        dlg.Filter = "XML files (*.xml)|*.xml";
                        // The dialog suggests the network's name and asks before overwriting an
                        // existing file.
                        dlg.OverwritePrompt = true;
                        // Show save file dialog box
                        var result = dlg.ShowDialog();
                        if (result == true)
                        {
                            // Save document
                            try
                            {
                                // IsybauExport writes the whole network to the chosen path. Any
                                // exception becomes an error message with its text and is not
                                // rethrown.
                                var exporter = new IsybauExport();
                                exporter.SaveToFile(dlg.FileName, helper.Network);
                            }
                            catch (Exception ex)
                            {
                                System.Windows.MessageBox.Show("Saving failed: " + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    break;
                case IsybauCommand.Load:
                    {
                        // Create OpenFileDialog
                        OpenFileDialog dlg = new OpenFileDialog();
                        dlg.Filter = "XML files (*.xml)|*.xml";
                        dlg.CheckFileExists = true;
                        // Display OpenFileDialog by calling ShowDialog method 
                        var result = dlg.ShowDialog();

                        // Load document if user enters OK.
                        if (result == true)
                        {
                            // Open document 
                            var importer = new IsybauImport();
                            var network = importer.LoadNetworkFromFile(dlg.FileName);
                            // A null result from the importer ends the command without adding a
                            // network.
                            if (network == null) return;
                            helper.Manager.AddAndSaveNewNetwork(network, null);
                            // The network list in the view model is reloaded from the manager so
                            // the new network appears in it.
                            helper.Model.AllNetworks = helper.Manager.NetworksInfo;

                            {
                                var message = "Open new network?";
                                if (System.Windows.MessageBox.Show(message, "", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                    // The new network is found in the manager's list by the
                                    // imported network's Id. First throws if no entry with that Id
                                    // exists.
                                    helper.Enabler.ShowAnotherNetwork(helper.Manager.NetworksInfo.First(x => x.Id == network.Id));
                                }
                            }


                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// No case changes canExec, so both Isybau commands are always enabled.
        /// </summary>
        protected override bool canExecute(IsybauCommand o)
        {
            bool canExec = true;
            switch (o)
            {
                case IsybauCommand.Load:
                    break;
                case IsybauCommand.Save:
                    break;
                default:
                    break;
            }
            return canExec;
        }
    }
}
