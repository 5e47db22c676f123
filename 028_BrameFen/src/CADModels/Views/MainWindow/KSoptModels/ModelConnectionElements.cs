/*
 * Acts as the view model for the connection paths of the main element currently selected in
 * ModelElements. On each selection change it builds one ConnectionInputPath per connection pipe of
 * a pipe, or per input pipe of a shaft. Each path holds a start-shaft wrapper and a pipe wrapper,
 * and the first path becomes selected. It listens to PropertyChanged of every wrapper it creates
 * and forwards user edits as SelectedConnectionElementPropertyChanged, except while
 * RefreshProperties re-raises notifications. Assigning ConnectionPaths also makes KSoptModel
 * refresh its statistics.
 */
using BrameFen.CADModels.Labels;
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;
using BrameFen.Networks;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    public class ModelConnectionElements : INotifyPropertyChanged
    {
        private ConnectionInputPath selectedConnectionPath;
        private SewageElementWrapper selectedConnectionElement;
        private SewageElementWrapper currentMainElement;
        private ModelElements mainElementsModel;
        private KSoptModel model;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised with the edited wrapper and the property name; RefreshDataManager subscribes to
        /// decide on redrawing.
        /// </summary>
        public event Action<SewageElementWrapper, string> SelectedConnectionElementPropertyChanged;

        public ConnectionInputPath SelectedConnectionPath
        {
            get => selectedConnectionPath;
            set {
                selectedConnectionPath = value;
                OnPropertyChanged(nameof(SelectedConnectionPath));
            }
        }

        public SewageElementWrapper SelectedConnectionElement
        {
            get => selectedConnectionElement;
            set {
                selectedConnectionElement = value;
                OnPropertyChanged(nameof(SelectedConnectionElement));
            }
        }

        public ObservableCollection<ConnectionInputPath> ConnectionPaths
        {
            get => connectionInputPaths;
            set {
                connectionInputPaths = value;
                OnPropertyChanged(nameof(ConnectionPaths));
                // Every assignment, including null, triggers RefreshStats, so model must already
                // be set.
                model.RefreshStats();
            }
        }


        private ObservableCollection<ConnectionInputPath> connectionInputPaths = new ObservableCollection<ConnectionInputPath>();
        /// <summary>
        /// True only while RefreshProperties runs, so the notifications it causes are not forwarded
        /// as edits.
        /// </summary>
        private bool refreshRunning = false;

        /// <summary>Initializes a new instance of the <see cref="ModelConnectionElements"/> class.</summary>
        public ModelConnectionElements(ModelElements mainElementsModel, KSoptModel model)
        {
            this.mainElementsModel = mainElementsModel;
            this.model = model;
            mainElementsModel.SelectedMainChanged += MainElementsModel_SelectedMainChanged;
        }


        private void MainElementsModel_SelectedMainChanged(SewageElement obj)
        {
            // The selection is read from the model, not from the event argument.
            currentMainElement = mainElementsModel.SelectedElement;
            // The old path is cleared before the rebuild so bindings let go of it.
            SelectedConnectionPath = null;
            RefreshConnectionsForCurrentMainElement();
        }

        public void RefreshConnectionsForCurrentMainElement()
        {
            //reset values
            if (ConnectionPaths != null)
            {
                // Handlers are removed from the old wrappers first; otherwise discarded wrappers
                // would keep forwarding edits.
                foreach (var path in ConnectionPaths)
                {
                    foreach (var ele in path.Elements)
                    {
                        ele.PropertyChanged -= OnSelectedElementPropertyChanged;
                    }
                }
            };
            SelectedConnectionElement = null;


            // This is null when nothing is selected or the element is neither Pipe nor Shaft; the
            // paths then become null and nothing is subscribed.
            var connections = GetConnectionsForCurrent();
            if (connections != null)
            {
                // An empty result gives an empty collection, and FirstOrDefault then leaves no
                // path selected.
                ConnectionPaths = new ObservableCollection<ConnectionInputPath>(connections);
                SelectedConnectionPath = ConnectionPaths.FirstOrDefault();
            }
            else
            {
                ConnectionPaths = null;
                SelectedConnectionPath = null;
            }


            if (connections != null)
            {
                // Wrappers of all paths are subscribed, not only those of the selected one.
                foreach (var path in connections)
                {
                    foreach (var ele in path.Elements)
                    {
                        ele.PropertyChanged += OnSelectedElementPropertyChanged;
                    }
                }
            }

        }

        public void RefreshProperties()
        {
            refreshRunning = true;
            try
            {
                // Only the selected path's wrappers are refreshed. Any exception is caught, so the
                // flag below is always reset.
                if (selectedConnectionPath?.Elements != null)
                {
                    foreach (var ele in selectedConnectionPath.Elements)
                    {
                        ele.RefreshProperties();
                    }
                }
            }
            catch (Exception e)
            {
            }
            refreshRunning = false;
        }

        /// <summary>
        /// Both branches build paths the same way: a path named after info.Name whose elements are
        /// the start shaft first, then the pipe. ToList matters because the result is enumerated
        /// twice, once into ConnectionPaths and once for subscribing. A deferred Select would
        /// create new wrappers each time, so the subscribed wrappers would differ from the
        /// displayed ones.
        /// </summary>
        private IEnumerable<ConnectionInputPath> GetConnectionsForCurrent()
        {
            var ele = currentMainElement;
            if(ele == null)
            {
                return null;
            }
            SewageNetwork network = model.CurrentNetwork;
            if (ele.Element is Pipe pipe)
            {
                var infos = network.GetConnectionPipes(pipe);
                return infos.Select(info =>
                {
                    var connSh = network.GetConnectionStartShaft(info);
                    ConnectionInputPath path = new ConnectionInputPath(network, pipe, info.Name);
                    path.Elements = new SewageElementWrapper[] {
                        new StartShaftConnectionWrapper(connSh),
                        new PipeConnectionWrapper(path, info)
                    };
                    return path;
                }).ToList();
            }
            else if (ele.Element is Shaft shaft)
            {
                var infos = network.GetInputPipes(shaft);
                return infos.Select(info =>
                {
                    var connSh = network.GetConnectionStartShaft(info);
                    ConnectionInputPath path = new ConnectionInputPath(network, shaft, info.Name);
                    path.Elements = new SewageElementWrapper[] {
                        new StartShaftConnectionWrapper(connSh),
                        new PipeConnectionWrapper(path, info)
                    };
                    return path;
                }).ToList();
            }
            return null;
        }

        private void OnSelectedElementPropertyChanged(object o, PropertyChangedEventArgs a)
        {
            if (refreshRunning)
            {//refreshing goes trough same events and we do not need to apply change
                return;
            }
            // The cast holds because only SewageElementWrapper instances are ever subscribed.
            SelectedConnectionElementPropertyChanged?.Invoke((SewageElementWrapper)o, a.PropertyName);
        }

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
