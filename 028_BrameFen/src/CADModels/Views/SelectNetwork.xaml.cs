/*
 * A WPF dialog that lists the drawing's networks and highlights the selected one in the drawing.
 * The SelectedData setter drives the highlight. Closing disposes the highlight and clears the
 * selection unless OK or a double-click ended the dialog, so the caller reads SelectedData
 * afterwards and null means cancelled. Delete passes the network to the caller through the
 * DeleteNetwork event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BrameFen.CADModels;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.NetworkHighlights;


namespace BrameFen.CADModels.Views
{
    /// <summary>
    /// Interaction logic for SelectNetwork.xaml
    /// </summary>
    public partial class SelectNetwork : Window, INotifyPropertyChanged
    {
        private DwgDataManager mgr;
        private HighlightNetwork highlight;

        public IEnumerable<NetworkData> Networks => mgr.NetworksInfo;

        private NetworkData _selectedData;
        /// <summary>
        /// Starts as true, so any close other than OK or a double-click counts as a cancel.
        /// </summary>
        private bool userCanceled = true;

        public NetworkData SelectedData
        {
            get => _selectedData;
            set
            {
                _selectedData = value;
                // A null selection erases the current highlight instead of highlighting.
                if (value != null)
                    highlight.Highlight(value.Id);
                else
                    highlight.EraseCurrent();

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedData)));
            }
        }

        internal SelectNetwork(DwgDataManager manager)
        {
            InitializeComponent();
            this.mgr = manager;
            this.highlight = new HighlightNetwork(this.mgr);
            Loaded += SelectNetwork_Loaded;
            DataContext = this;
            Closing += SelectNetwork_Closing;
        }

        public event System.Action<NetworkData> DeleteNetwork;
        public event PropertyChangedEventHandler PropertyChanged;

        private void SelectNetwork_Loaded(object sender, RoutedEventArgs e)
        {
            // Preselects the first network, or null when there is none.
            SelectedData = Networks.FirstOrDefault();
        }

        private void SelectNetwork_Closing(object sender, CancelEventArgs e)
        {
            highlight.Dispose();
            if (userCanceled)
                SelectedData = null;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            userCanceled = false;
            this.Close();
        }

        private void network_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            userCanceled = false;
            this.Close();
        }

        private void entitySelect_Click(object sender, RoutedEventArgs e)
        {
            // A null result clears the selection and its highlight.
            NetworkData foundNetwork = mgr.GetNetworkForEntity();
            SelectedData = foundNetwork;
            listBox.Focus();
        }

        private void deleteNetwork_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedData != null && DeleteNetwork != null)
            {
                DeleteNetwork.Invoke(SelectedData);
                SelectedData = null;
            }

            // Clearing and reassigning DataContext makes the bindings, including Networks, re-read
            // after a deletion.
            DataContext = null;
            DataContext = this;
        }
    }
}
