/*
 * Bindable row for one longitudinal section: its index, its description and whether it has a
 * sewage row for the network, each raising a change notification when set.
 */
namespace BrameFen.Views.LSManagerModels
{
    class LSectionItem : Notify
    {
        private int _lsIndex;
        public int LSIndex
        {
            get => _lsIndex;
            set => OnPropertyChanged(() => _lsIndex = value);
        }
        private bool _hasSewageRow;
        public bool HasSewageRow
        {
            get => _hasSewageRow;
            set => OnPropertyChanged(() => _hasSewageRow = value);
        }
        private string _name;
        public string Name
        {
            get => _name;
            set => OnPropertyChanged(() => _name = value);
        }
    }
}
