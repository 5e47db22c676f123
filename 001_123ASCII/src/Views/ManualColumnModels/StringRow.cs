/*
 * Turns a text line into an observable list with one IndexedCharacter per char, whose Index equals
 * its position. The column editor later inserts boundary elements into the same list.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace _123ASCII.Views.ManualColumnModels
{
    public class StringRow : Notify
    {
        public ObservableCollection<IndexedCharacter> Characters => _characters;

        private ObservableCollection<IndexedCharacter> _characters = new ObservableCollection<IndexedCharacter>();

        public StringRow(string text)
        {
            // An empty text gives an empty list.
            char[] array = text.ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                IndexedCharacter character = new IndexedCharacter
                {
                    Index = i,
                    Char = array[i]
                };
                _characters.Add(character);
            }
        }
    }
}
