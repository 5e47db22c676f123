/*
 * Holds the processed type groups for the chains window and the chosen group, whose changes pass
 * through OnPropertyChanged.
 */
namespace _draviTix.ViewModel.NASTypeViewChainModels
{
    internal class NASTypeChainViewModel : Notify
    {
        /// <summary>
        /// Fixed at construction; only the selection changes.
        /// </summary>
        public List<NASTypeGroupChainViewModel> Groups { get; }

        private NASTypeGroupChainViewModel selectedGroup;
        public NASTypeGroupChainViewModel SelectedGroup
        {
            get => selectedGroup;
            set => OnPropertyChanged(() => selectedGroup = value);
        }

        public NASTypeChainViewModel(List<NASTypeGroupChainViewModel> groups)
        {
            Groups = groups;
        }
    }
}
