/*
 * Holds the binding state of the column editor. Row holds the characters, Manager edits that same
 * Row, and FormattedLine shows the resulting columns joined by "  |  ".
 */
namespace _123ASCII.Views.ManualColumnModels
{
    public class ManualColumnModel : Notify
    {
        private StringRow _row;
        public StringRow Row
        {
            get => _row;
            set
            {
                _row = value;
                OnPropertyChanged(nameof(Row));
            }
        }
        public CharacterSelectionManager Manager { get; private set; }

        private string _columnsIndexes;
        public string ColumnIndexes
        {
            get => _columnsIndexes;
            set
            {
                _columnsIndexes = value;
                OnPropertyChanged(nameof(ColumnIndexes));
            }
        }

        private string _formattedLine;
        public string FormattedLine
        {
            get => _formattedLine;
            set
            {
                _formattedLine = value;
                OnPropertyChanged(nameof(FormattedLine));
            }
        }

        public ManualColumnModel(string row)
        {
            Row = new StringRow(row);
            // Manager keeps a reference to this Row instance, so a Row set later through the
            // setter would not reach it.
            Manager = new CharacterSelectionManager(Row);
        }
    }
}
