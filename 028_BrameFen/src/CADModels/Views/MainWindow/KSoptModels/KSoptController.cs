/*
 * Runs the KSOPT session for a drawing: opening the view for a new network, an existing one chosen
 * from a dialog, or one given by id. Each public entry point records the requested document and
 * hands a builder to internalInvoke. internalInvoke takes a one-slot semaphore so that only one
 * session runs at a time, and brackets the session with BeginUpdate and EndUpdate on the LS COM
 * wrapper. show loads or creates the network and opens a modeless KSoptView whose events redraw,
 * highlight and save settings. The session ends in Cleanup, which releases everything once the
 * last view closes, the builder fails or an unhandled exception is raised.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common.CAD;
using BrameFen.CADModels.LSection;
using BrameFen.CADModels.NetworkHighlights;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.MainPathCreator;
using BrameFen.CADModels.MainPathCreator.PathWithArcs;
using BrameFen.CADModels.MainPathCreator.PathFromBlocks;
using BrameFen.CADModels.Views.MainWindow.Views;
using BrameFen.Controllers;
using System;
using System.Linq;
using System.Collections.Generic;
using SharedUtilities.GlobalDependencyInjection;
using BrameFen.CADModels.SewageColors;
using BrameFen.Calculations;
using BrameFen.Networks;
using BrameFen.Properties;
using BrameFen.CADModels.Layouts;
using BrameFen.SewageElements;
using System.Threading;
using MyLog;
using C123InteropWrapper;
using System.Windows;
using Application = Bricscad.ApplicationServices.Application;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    public class KSoptController
    {
        /// <summary>
        /// Chooses what show does: build a new main path from arcs or from blocks, or open an
        /// existing network.
        /// </summary>
        private enum NetworkOperation
        {
            New_MainPathWithArcs,
            New_Blocks,
            Edit
        }

        /// <summary>
        /// Command names listed here. The static constructor adds underscore-prefixed copies of
        /// whatever entries exist when it runs.
        /// </summary>
        public static List<string> allowedCommands { get; } = new List<string>();
        /// <summary>
        /// The one view of the running session. Event handlers reach it through this field, and
        /// Cleanup sets it to null.
        /// </summary>
        static KSoptView view = null;

        static KSoptController()
        {
            // ToArray takes a snapshot first, because adding to the list while Select still
            // enumerates it would throw.
            allowedCommands.AddRange(allowedCommands.Select(x => "_" + x).ToArray());
        }

        public void CreateNew(Document doc)
        {
            // Recorded in a static field because internalInvoke only copies it into current after
            // it wins the semaphore.
            requested = doc;
            internalInvoke(() => show(doc, NetworkOperation.New_MainPathWithArcs));
        }

        public void CreateNewFromBlocks(Document doc)
        {
            requested = doc;
            internalInvoke(() => show(doc, NetworkOperation.New_Blocks));
        }

        public void EditExisting(Document doc)
        {
            requested = doc;
            internalInvoke(() => show(doc, NetworkOperation.Edit));
        }

        public void EditSelected(Document doc, int networkId)
        {
            requested = doc;
            internalInvoke(() => show(doc, NetworkOperation.Edit, networkId));
        }

        /// <summary>
        /// Loads every network stored in the drawing and rebuilds its longitudinal sections. It
        /// does not take the semaphore or open a view.
        /// </summary>
        public void RefreshAllLS(Document doc)
        {
            var mgr = new DwgDataManager(doc);
            foreach (var info in mgr.NetworksInfo)
            {
                var id = info.Id;
                mgr.LoadNetwork(id);
                LSManager.RefreshLS(doc, mgr.GetNetwork(id));
            }
        }

        /// <summary>
        /// Initial and maximum count 1, so at most one session holds it. Cleanup is the only place
        /// that releases it, once per successful Wait.
        /// </summary>
        static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The document that owns the running session. It is used to hide the view in other
        /// documents and to unlock the document in Cleanup.
        /// </summary>
        static Document current = null;
        static Document requested = null;
      

        /// <summary>
        /// Runs one session builder under the semaphore. On success the semaphore stays held after
        /// return and the view keeps the session alive. If the builder returns false or throws, the
        /// session is torn down at once.
        /// </summary>
        void internalInvoke(Func<bool> a)
        {
            // BeginUpdate runs before the semaphore check, so every early exit below must call
            // EndUpdate to keep the calls balanced.
            using (var n = LSCOMWrapper.CreateWrapper())
            {
                n.Sect.BeginUpdate();
            }


            // Waits at most 20 ms. A session that is still open keeps the count at zero, so a
            // second request is refused instead of blocking.
            var isAvailable = semaphore.Wait(20);
            if (!isAvailable)
            {
                var msg = "KSoptController is already running.";
                MyTraceSource.Warning(msg);
                System.Diagnostics.Debug.WriteLine(msg);
                MessageBox.Show("Can't start KSOPT operation while another one is running.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                using (var n2 = LSCOMWrapper.CreateWrapper())
                {
                    n2.Sect.EndUpdate();
                }
                return;
            }

            current = requested;
            // Both handlers are removed in Cleanup. Adding them only after the Wait succeeds ties
            // their lifetime to the semaphore.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.DocumentManager.DocumentBecameCurrent += DocumentManager_DocumentBecameCurrent;

            try
            {
                new NetworkIdManagerNod(current).LoadLastNetworkId();
                // A false result means no view was opened, for example when the user cancelled, so
                // nothing else would ever release the session.
                bool isSucc = a();
                if (!isSucc)
                    Cleanup();
            }
            catch (Exception ex)
            {
                MyTraceSource.Error("KSOPT - starting exception: " + ex);
                Console.Write("KSOPT - starting exception: " + ex);
                Cleanup();
            }
            finally
            {
                (new NetworkIdManagerNod(current)).SaveLastNetworkId();
            }
        }

        /// <summary>
        /// Keeps the modeless view tied to its drawing. It is hidden while another document is
        /// active and shown again when the session's document returns.
        /// </summary>
        private void DocumentManager_DocumentBecameCurrent(object sender, DocumentCollectionEventArgs e)
        {
            if (view == null) return;
            if (Application.DocumentManager.MdiActiveDocument != current)
                view.Hide();
            else if (view.Visibility != System.Windows.Visibility.Visible)
                view.Show();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Cleanup(e.ExceptionObject);
        }

        /// <summary>
        /// Undoes everything internalInvoke set up. It must run exactly once per session, because
        /// releasing the semaphore when its count is already 1 throws SemaphoreFullException.
        /// </summary>
        void Cleanup(object o = null)
        {
            if (o != null)
            {
                MyTraceSource.Critical("KSOPT exception occured! " + o.ToString());
                System.Windows.Forms.MessageBox.Show("Unhandled exception occured, application will be closed. \nCheck log for more details.");
            }
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            Application.DocumentManager.DocumentBecameCurrent -= DocumentManager_DocumentBecameCurrent;
            view = null;
            DocumentUserLock.Unlock(current);
            semaphore.Release();
            using var n = LSCOMWrapper.CreateWrapper();
            n.Sect.EndUpdate();
        }
        /// <summary>
        /// Gets the network and its settings for the chosen operation, then opens the view. It
        /// returns false when there is nothing to show, so internalInvoke can clean up.
        /// </summary>
        bool show(Document doc, NetworkOperation operation, int? networkId = null)
        {
            NetworkData toDisplay = null;
            var mgr = new DwgDataManager(doc);
            var calc = new PathCalculation();
            var controller = new NetworkController(mgr, calc);
            var highlightNetwork = new HighlightNetwork(mgr);

            SewageNetwork network = null;
            DrawingSettings settings = null;

            if (operation == NetworkOperation.New_MainPathWithArcs || operation == NetworkOperation.New_Blocks)
            {
                ICreateMainPath creator;
                if (operation == NetworkOperation.New_MainPathWithArcs)
                    creator = new MainPathWithArcs(doc);
                else
                    creator = new MainPathBlocks(doc);

                network = controller.CreateNewNetwork(creator);
                if (network == null) return false;

                // Copies block names onto the main path elements by position. For example, names A
                // and B go to the first and second elements, so the network needs at least as many
                // main elements as names.
                if (creator is MainPathBlocks mpb && mpb.MainElementNames != null)
                {
                    var names = mpb.MainElementNames.ToArray();

                    var mainElem = network.GetMainPathElements().ToArray();
                    for (int i = 0; i < names.Length; i++)
                    {
                        mainElem[i].Name = names[i];
                    }
                }

                var sewageColors = GlobalDI.Get<IColors>();
                var jsonSettings = Properties.KSOpt2.Default;
                // Only the layout mode comes from the saved user settings. The pipe draw mode and
                // single-line drawing are fixed for new networks.
                settings = new DrawingSettings
                {
                    LayoutDraw = LayoutModeConverter.FromString(jsonSettings.DrawType),
                    PipeDraw = PipeDrawMode.DoubleLine,
                    Colors = sewageColors,
                    DrawSingleLine = true
                };

                // The network is saved before its settings, so UpdateSettings has a stored network
                // to attach them to.
                mgr.SaveNetwork(network);
                mgr.UpdateSettings(network, settings);
            }
            else if (operation == NetworkOperation.Edit && networkId == null)
            {
                if (!mgr.NetworksInfo.Any())
                {
                    System.Windows.MessageBox.Show("No networks are found.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                bool loop = true;
                int networkIdToLoad = -1;
                // The selection dialog reopens after each deletion, so the list is refreshed.
                // Closing it without a selection ends the operation with false.
                while (loop)
                {
                    loop = false;
                    var selectNetWindow = new SelectNetwork(mgr);
                    // Deleting sets loop, and the dialog closes so that the while loop can open a
                    // new one.
                    selectNetWindow.DeleteNetwork += e =>
                    {
                        deleteNetwork(doc, e.Id, mgr);
                        loop = true;
                        selectNetWindow.Close();
                    };

                    var networkSelected = selectNetWindow.ShowDialog();

                    if (loop) continue;
                    if (selectNetWindow.SelectedData == null)
                        return false;

                    networkIdToLoad = selectNetWindow.SelectedData.Id;
                }
                if (!mgr.HasNetworkBeenLoaded(networkIdToLoad)) mgr.LoadNetwork(networkIdToLoad);
                network = mgr.GetNetwork(networkIdToLoad);
                settings = mgr.GetSettings(networkIdToLoad);
            }
            else
            {
                // Reached only for Edit with a given id, so networkId has a value here.
                if (!mgr.HasNetworkBeenLoaded(networkId.Value)) mgr.LoadNetwork(networkId.Value);
                network = mgr.GetNetwork(networkId.Value);
                settings = mgr.GetSettings(networkId.Value);
            }

            if (network == null) return false;

            // Local function so it can be called again from the view's Closed handler. All the
            // lambdas below capture network and settings by reference, so reassigning them there
            // retargets the handlers.
            KSoptView show()
            {
                doc.Editor.SetImpliedSelection(new Teigha.DatabaseServices.ObjectId[0]);

                toDisplay = null;
                view = new KSoptView();
                view.Title += " - " + doc.Name;
                // A network picked in the view is remembered here and opened once this view has
                // closed.
                view.SelectNetwork += n => toDisplay = n;

                var model = new KSoptModel(calc);
                model.AllNetworks = mgr.NetworksInfo.Except(mgr.NetworksInfo.Where(x => x.Id == network.Id));
                model.RedrawElement += el =>
                {
                    if (el != null)
                    {
                        // Refreshes the element together with its neighbours and their non-main
                        // branches. An element with a previous element but no next one refreshes
                        // both of them plus the branches of each, with nulls removed.
                        List<SewageElement> l = new() { network.GetPrevious(el), el, network.GetNext(el) };
                        l = l.Where(x => x != null).ToList();
                        foreach (var item in l.ToList())
                        {
                            var nonmain = network.GetNonMainElements(item.Id);
                            if (nonmain.Any())
                                l.AddRange(nonmain.SelectMany(x => x));
                        }
                        l = l.Where(x => x != null).ToList();

                        mgr.RefreshVisualElements(network, l);
                    }

                    LSManager.RefreshLS(doc, network);
                };
                model.RedrawAll += () =>
                {
                    mgr.RedrawAll(network);
                    LSManager.RefreshLS(doc, network);
                };
                model.RefreshSelection += el =>
                {
                    if (el != null)
                        mgr.Highlight(network, el.Id, model.TrackSelected, model.ZoomSelected);
                    else
                        mgr.Unhighlight(network);
                };
                model.LabelsChanged += () =>
                {
                    // Copies every label and display option from the model into the shared
                    // settings, then saves them with the network.
                    settings.DrawPipeLabel = model.DrawPipeLabel;
                    settings.DrawShaftLabel = model.DrawShaftLabel;
                    settings.DrawConnectionPipeLabel = model.DrawPipeConnectionLabel;
                    settings.DrawConnectionAPLabel = model.DrawPipeConnectionAPLabel;
                    settings.DrawConnectionStationLabel = model.DrawPipeConnectionStationLabel;
                    settings.LabelScale = model.LabelScale;
                    settings.LabelConnectionScale = model.LabelConnectionScale;
                    settings.DrawKSNeuBlocks = model.DrawKSNeuBlocks;
                    settings.DrawConnStartShaftBlocks = model.DrawConnStartShaftBlocks;
                    settings.NetworkLine.AssignFrom(model.NetworkLine);
                    settings.AlignShaftDMPWithRoadAxis = model.AlignShaftDMPWithRoadAxis;
                    mgr.UpdateSettings(network, settings);
                };

                var commands = new Commands(model, controller, settings, network, mgr, highlightNetwork);

                // Local to each call of show, so each view has its own flag. Once its Closed
                // handler has run, the Closing handler cancels further close attempts on that
                // view.
                var closeWindow = false;
                commands.HideWindowRequest += () =>
                {
                    view.Hide();
                };
                commands.ShowWindowRequest += () =>
                {
                    if (view.Visibility != System.Windows.Visibility.Visible)
                        view.Show();
                };
                commands.ShowAnotherNetworkRequest += net =>
                {
                    // Setting toDisplay before closing makes the Closed handler open the other
                    // network in a new view within the same session.
                    toDisplay = net;
                    view.Close();
                };
                commands.CloseWindow += () => view.Close();

                model.Initialize(commands, settings, network);
                model.NumberOfLSections = LSManager.GetLSCount(doc, network);

                doc.BeginDocumentClose += (_, args) =>
                {
                    // view is the static field, so this closes whichever session view is open when
                    // the document starts closing.
                    view?.Close();
                };

                view.Closing += (a, e) =>
                {
                    if (closeWindow) e.Cancel = true;
                };
                view.Closed += (a, __) =>
                {
                    // The current network is closed before any other one is loaded.
                    mgr.CloseNetwork(network);

                    bool loadAnotherNetwork = toDisplay != null;
                    if (toDisplay != null)
                    {
                        try
                        {
                            if (!mgr.HasNetworkBeenLoaded(toDisplay.Id)) mgr.LoadNetwork(toDisplay.Id);
                            network = mgr.GetNetwork(toDisplay.Id);
                            settings = mgr.GetSettings(toDisplay.Id);
                            // Opening the next view without calling Cleanup keeps the semaphore
                            // and the handlers held for the new network.
                            show();
                        }
                        catch
                        {
                            // If the next network fails to load, the session ends as if no other
                            // network had been requested.
                            loadAnotherNetwork = false;
                        }
                    }

                    if (!loadAnotherNetwork)
                    {
                        Cleanup();
                    }

                    closeWindow = true;

                    var ps = Properties.KSOpt2.Default;
                    // Saves the layout mode last used so that new networks start with it.
                    ps.DrawType = LayoutModeConverter.ToString(settings.LayoutDraw);
                    ps.Save();
                };

                if (view.Visibility == System.Windows.Visibility.Visible)
                    view.Visibility = System.Windows.Visibility.Hidden;

                // The view is shown modeless, owned by the main application window. Initialize
                // binds the model to it after it has been shown.
                Application.ShowModelessWindow(Application.MainWindow.Handle, view);
                view.Initialize(model, network);
                return view;
            }

            show();
            return true;
        }

        /// <summary>
        /// The network is loaded first so its longitudinal sections can be removed before its data
        /// is deleted. It returns true whenever it finishes without throwing.
        /// </summary>
        static bool deleteNetwork(Document doc, int nId, DwgDataManager mgr)
        {
            MyTraceSource.Information($"Delete network {nId} started.");
            if (!mgr.HasNetworkBeenLoaded(nId)) mgr.LoadNetwork(nId);
            var netAdel = mgr.GetNetwork(nId);
            LSManager.RemoveNetwork(doc, netAdel);
            MyTraceSource.Information($"Deleted LS for network {nId}.");
            mgr.DeleteNetwork(nId);
            MyTraceSource.Information($"Deleted network {nId}.");
            return true;
        }
    }
}
