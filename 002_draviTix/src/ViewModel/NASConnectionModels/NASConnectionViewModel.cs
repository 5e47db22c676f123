/*
 * Drives the NAS connection window. It loads the source's nodes into sorted groups through
 * NASItemConverter, both on construction and on refresh. It tracks a selected group together with
 * a selected input and output connection item, and keeps these consistent with each other.
 * Commands open a modeless preview window that shares this view model, a modal type-chain view
 * built from the optional connection chains, and a modal property search over the same source. A
 * search result carries its parent group, so choosing one moves the selection to that group and
 * records the result's id. OnClosing closes the preview window if one is open.
 */
using _draviTix.Models.NAS.Models.Core;
using _draviTix.ViewModel.NASConnectionItemModels;
using _draviTix.ViewModel.NASTypeViewChainModels;
using _draviTix.ViewModel.PropertySearchModels;
using System.Windows;
using System.Windows.Input;
using _draviTix.Views;

namespace _draviTix.ViewModel.NASConnectionModels
{
    internal class NASConnectionViewModel : Notify
    {
        /// <summary>
        /// The group list is replaced as a whole on every refresh, not updated in place.
        /// </summary>
        private IEnumerable<NASItemGroup> items;

        public ICommand RefreshCommand { get; }
        public ICommand ToggleItemPreviewCommand { get; }
        public ICommand SelectFromSearchResultsCommand { get; }
        public ICommand OpenConnectionsViewCommand { get; }

        public ICommand OpenPropertiesSearchCommand { get; }

        public IEnumerable<NASItemGroup> Items
        {
            get => items;
            set => OnPropertyChanged(() => items = value);
        }

        private string searchTerm;
        public string SearchTerm { get => searchTerm; set => OnPropertyChanged(() => searchTerm = value); }

        private int searchResultCount;
        public int SearchResultCount { get => searchResultCount; set => OnPropertyChanged(() => searchResultCount = value);
        }

        private List<SearchResultItem> searchResults;
        public List<SearchResultItem> SearchResults
        {
            get => searchResults; set => OnPropertyChanged(() => searchResults = value);
        }

        private SearchResultItem selectedSearchResult;
        public SearchResultItem SelectedSearchResult { get => selectedSearchResult; set => OnPropertyChanged(() => selectedSearchResult = value); }

        private string selectedItemId;
        /// <summary>
        /// Only SelectFromSearchResult writes this, using the chosen result's Id.
        /// </summary>
        public string SelectedItemId { get => selectedItemId; set => OnPropertyChanged(() => selectedItemId = value); }

        private NASItemGroup selectedItem;

        /// <summary>
        /// Selecting a group first resets the input and output selections. It then preselects an
        /// input or output only when the group has exactly one. Both are written to their backing
        /// fields and announced by name, so their setters, which would re-sync the group, do not
        /// run. Example: a group with one input and three outputs ends with that input selected and
        /// no output selected.
        /// </summary>
        public NASItemGroup SelectedItem
        {
            get => selectedItem;
            set
            {
                OnPropertyChanged(() => selectedItem = value);
                selectedInputItem = null;
                selectedOutputItem = null;
                if (value?.Input.Count == 1)
                {
                    selectedInputItem = value.Input[0];
                }
                if (value?.Output.Count == 1)
                {
                    selectedOutputItem = value.Output[0];
                }
                OnPropertyChanged(nameof(SelectedInputItem));
                OnPropertyChanged(nameof(SelectedOutputItem));
            }
        }

        private NASItem selectedInputItem;
        public NASItem SelectedInputItem
        {
            get => selectedInputItem;
            set
            {
                // Keeps the group in step with the chosen item. If the item belongs to another
                // group, that group is selected through the backing field, bypassing the
                // SelectedItem setter so the input and output selections are not reset. A null
                // value gives a null Parent, so clearing the input also clears a selected group.
                if (SelectedItem != value?.Parent)
                {
                    selectedItem = value?.Parent;
                    OnPropertyChanged(nameof(SelectedItem));
                }

                OnPropertyChanged(() => selectedInputItem = value);
            }
        }

        private NASItem selectedOutputItem;
        public NASItem SelectedOutputItem
        {
            get => selectedOutputItem;
            set
            {
                // The same rule holds as for the input item: an output from another group switches
                // the group without clearing the other selection, and null clears the group.
                if (SelectedItem != value?.Parent)
                {
                    selectedItem = value?.Parent;
                    OnPropertyChanged(nameof(SelectedItem));
                }

                OnPropertyChanged(() => selectedOutputItem = value);
            }
        }

        /// <summary>
        /// Source of all nodes; it is read again on every refresh and handed to the property
        /// search.
        /// </summary>
        private readonly LoadedNAS source;
        /// <summary>
        /// May be null; it is only read when the connection-chains view is opened.
        /// </summary>
        private readonly LoadedNASConnectionChains? connectionChains;

        public LoadedNASConnectionChains? ConnectionChains => connectionChains;

        public NASConnectionViewModel(LoadedNAS source, LoadedNASConnectionChains? connectionChains = null)
        {
            this.source = source;
            this.connectionChains = connectionChains;
            RefreshCommand = new RelayCommand(o => RefreshItems());
            ToggleItemPreviewCommand = new RelayCommand(o => TogglePreview());
            SelectFromSearchResultsCommand = new RelayCommand(o => SelectFromSearchResult());
            OpenConnectionsViewCommand = new RelayCommand(o => OpenConnectionsView());
            OpenPropertiesSearchCommand = new RelayCommand(o => OpenPropertiesSearch());

            searchService = new SearchService(this);
            RefreshItems();
        }

        private SearchService searchService;

        private void RefreshItems()
        {
            var items = NASItemConverter.GetItems(this.source);
            Items = items;
        }

        /// <summary>
        /// The open preview window, or null when none is shown; the Closing handler clears it, so
        /// it is null again however the window was closed.
        /// </summary>
        private NASConnectionItemView previewWindow;
        /// <summary>
        /// Last bounds of the preview, saved on close and reapplied on the next open; it stays null
        /// until a preview has been closed once.
        /// </summary>
        private Rect? previewWindowPosition;

        /// <summary>
        /// Only one preview exists at a time: an open one is closed, otherwise a new one is bound
        /// to a ConnectionItemViewModel over this instance.
        /// </summary>
        private void TogglePreview()
        {
            if (previewWindow != null)
            {
                previewWindow.Close();
                previewWindow = null;
            }
            else
            {
                previewWindow = new NASConnectionItemView();
                previewWindow.DataContext = new ConnectionItemViewModel(this);

                if (previewWindowPosition is { } position)
                {
                    previewWindow.Left = position.X;
                    previewWindow.Top = position.Y;
                    previewWindow.Width = position.Width;
                    previewWindow.Height = position.Height;
                }

                // Runs on every close, whether from the toggle, OnClosing or the user. It reads
                // the field while it still holds this window, because Close runs before the field
                // is nulled, then clears it.
                previewWindow.Closing += (_, __) =>
                {
                    previewWindowPosition = new Rect(previewWindow.Left, previewWindow.Top, previewWindow.Width,
                        previewWindow.Height);
                    previewWindow = null;
                };

                previewWindow.Show();
            }
        }

        /// <summary>
        /// Does nothing without a selected result. Going through the SelectedItem setter resets the
        /// input and output selections before the id is recorded.
        /// </summary>
        public void SelectFromSearchResult()
        {
            if (SelectedSearchResult is not { } result)
                return;

            SelectedItem = result.ParentGroup;
            SelectedItemId = result.Id;
        }

        /// <summary>
        /// Builds type chains from the chains given to the constructor and shows them modally; the
        /// view model lives only for that dialog.
        /// </summary>
        private void OpenConnectionsView()
        {
            var connectionsView = new NASTypeChainsView();
            var chains = NASTypeChainProcessor.Process(ConnectionChains);
            var chainViewModel = new NASTypeChainViewModel(chains);
            connectionsView.DataContext = chainViewModel;
            connectionsView.ShowDialog();
        }

        /// <summary>
        /// A new property search view model over the same loaded source is created for each call
        /// and shown modally.
        /// </summary>
        private void OpenPropertiesSearch()
        {
            PropertySearchView view = new PropertySearchView();
            PropertySearchViewModel viewModel = new PropertySearchViewModel(source);
            view.DataContext = viewModel;
            view.ShowDialog();
        }

        /// <summary>
        /// Closing the preview fires its Closing handler, which stores the bounds; the explicit
        /// null keeps the field cleared even when no window was open.
        /// </summary>
        public void OnClosing()
        {
            previewWindow?.Close();
            previewWindow = null;
            
        }
    }

    /// <summary>
    /// One search hit. Id becomes SelectedItemId and ParentGroup becomes SelectedItem when the hit
    /// is chosen; NASType is not read in this class.
    /// </summary>
    internal class SearchResultItem
    {
        public string Id { get; set; }
        public string NASType { get; set; }
        public NASItemGroup ParentGroup { get; set; }
    }
}
