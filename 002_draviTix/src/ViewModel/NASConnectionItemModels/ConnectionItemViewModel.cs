/*
 * Turns the node selected in a NASConnectionViewModel into two lists of its direct input and
 * output links, and lets the view copy a string to the clipboard. It listens to the source's
 * PropertyChanged. A new SelectedItem refreshes the id and the type and then the lists, while a
 * new SelectedItemId refreshes only the id and the lists. The constructor runs the full refresh
 * once, so the view starts in step with the current selection.
 */
using _draviTix.Infrastructure;
using _draviTix.Models.NAS.Models.Core;
using _draviTix.ViewModel.NASConnectionModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace _draviTix.ViewModel.NASConnectionItemModels
{
    /// <summary>
    /// this view model is used to show the connections from a selected nas element.<br/>
    /// it uses the <see cref="NASConnectionViewModel.SelectedItem"/> to determine the NAS element.
    /// </summary>
    internal class ConnectionItemViewModel : Notify
    {
        /// <summary>
        /// One row per link: the linked node's id, its definition name id (null when it has no
        /// definition), and the connection kind as text.
        /// </summary>
        public class ConnectionItem
        {
            public string Id { get; set; }
            public string ItemType { get; set; }
            public string ConnectionType { get; set; }
        }

        private readonly NASConnectionViewModel sourceModel;
        public ConnectionItemViewModel(NASConnectionViewModel source)
        {
            sourceModel = source;
            ToClipboardCommand = new RelayCommand<string>(ToClipboardExecute);
            source.PropertyChanged += Source_PropertyChanged;
            RefreshSource();
        }
        public ICommand ToClipboardCommand { get; }

        private void ToClipboardExecute(string param)
        {
            Clipboard.SetText(param);
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(sourceModel.SelectedItem):
                    RefreshSource();
                    break;
                case nameof(sourceModel.SelectedItemId):
                    RefreshSelectedItem();
                    break;
            }
        }

        private void RefreshSource()
        {
            ItemId = sourceModel.SelectedItemId;
            ItemType = sourceModel.SelectedItem?.Name ?? "-";
            RefreshSelectedItem();
        }

        private void RefreshSelectedItem()
        {
            ItemId = sourceModel.SelectedItemId;

            // The node is looked up by SelectedItemId among the selected group's Sources. With no
            // group, no sources or no matching id, both lists become null, not empty.
            var node = sourceModel.SelectedItem?.Sources?.FirstOrDefault(x => x.Id == sourceModel.SelectedItemId);
            if (node == null)
            {
                InputItems = null;
                OutputItems = null;
                return;
            }
            // Each InputNodes or OutputNodes entry holds a pair as its value: Item1 is the linked
            // node and Item2 the connection kind.
            InputItems = node.InputNodes
                .Select(x => new ConnectionItem() { Id = x.Value.Item1.Id, ItemType = x.Value.Item1.Definition?.Name.Id, ConnectionType = x.Value.Item2.ToString() })
                .ToList();

            OutputItems = node.OutputNodes
                .Select(x => new ConnectionItem() { Id = x.Value.Item1.Id, ItemType = x.Value.Item1.Definition?.Name.Id, ConnectionType = x.Value.Item2.ToString() })
                .ToList();
        }

        private string id;
        /// <summary>
        /// <see cref="NASItem.Id"/>
        /// </summary>
        public string ItemId { get => id; set => OnPropertyChanged(() => id = value); }

        private string type;
        /// <summary>
        /// <see cref="NASItemGroup.Name"/>
        /// </summary>
        public string ItemType { get => type; set => OnPropertyChanged(() => type = value); }

        private List<ConnectionItem> inputItems;
        public List<ConnectionItem> InputItems { get => inputItems; set => OnPropertyChanged(() => inputItems = value); }
        private List<ConnectionItem> outputItems;
        public List<ConnectionItem> OutputItems { get => outputItems; set => OnPropertyChanged(() => outputItems = value); }
    }
}
