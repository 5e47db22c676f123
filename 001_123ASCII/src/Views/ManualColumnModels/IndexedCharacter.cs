/*
 * Represents one character of the sample row in the manual column editor, with change-notifying
 * properties for binding. Index is the character's position in the source text, not its position
 * in the list, because boundary elements share the Index of the character they precede. IsSelected
 * is the hover highlight that CharacterSelectionManager sets and clears.
 */
using System;

namespace _123ASCII.Views.ManualColumnModels
{
    public class IndexedCharacter : Notify
    {
        private bool _isIncluded;
        private bool _isSelected;

        private char _char;
        private int _index;

        /// <summary>
        /// CharacterSelectionManager uses false here to tell boundary elements apart from real
        /// characters.
        /// </summary>
        public virtual bool HasContent => true;

        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                OnPropertyChanged(nameof(Index));
            }
        }

        public char Char
        {
            get { return _char; }
            set
            {
                _char = value;
                OnPropertyChanged(nameof(Char));
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsIncluded
        {
            get { return _isIncluded; }
            set
            {
                _isIncluded = value;
                OnPropertyChanged(nameof(IsIncluded));
            }
        }
    }
}
