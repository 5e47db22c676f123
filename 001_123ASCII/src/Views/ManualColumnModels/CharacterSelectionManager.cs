/*
 * Edits the column boundaries of one sample row that is shown as a list of characters. A boundary
 * is an EmptyCharacter inserted just before the character that starts a column, and it carries
 * that character's Index. Hovering highlights the segment to the left of a position. Toggling adds
 * or removes a boundary. GetColumnIndexes and GetRowColumns read the boundaries back as start
 * indexes and as split text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime;
using System.Text;

namespace _123ASCII.Views.ManualColumnModels
{
    public class CharacterSelectionManager
    {
        private StringRow row;

        public CharacterSelectionManager(StringRow row)
        {
            this.row = row;
        }

        /// <summary>
        /// Clears every selection as a side effect. It returns the list position of the last
        /// element with the given Index, which is the character rather than the boundary placed
        /// before it, or -1 if there is none.
        /// </summary>
        private int getAbsoluteIndex(int assignedIndex)
        {
            int absoluteIndex = -1;
            for (int i = 0; i < row.Characters.Count; i++)
            {
                IndexedCharacter character = row.Characters[i];
                character.IsSelected = false;

                if (character.Index == assignedIndex) absoluteIndex = i;
            }
            return absoluteIndex;
        }

        public void MouseEnter(int assignedIndex)
        {
            int absoluteIndex = getAbsoluteIndex(assignedIndex);

            // Highlights the characters from the previous element leftwards, stopping at a
            // boundary or at the row start. A result of -1 starts the loop at -2, so nothing is
            // highlighted.
            for (int i = absoluteIndex - 1; i >= 0; i--)
            {
                IndexedCharacter character = row.Characters[i];
                if (!character.HasContent) return;
                character.IsSelected = true;
            }
        }

        public void MouseLeave()
        {
            for (int i = 0; i < row.Characters.Count; i++)
            {
                IndexedCharacter character = row.Characters[i];
                character.IsSelected = false;
            }
        }

        public void ResetColumns()
        {
            // ToList takes a copy first, because removing items from the collection while
            // enumerating it would throw.
            foreach (IndexedCharacter character in row.Characters.Where(x => x.HasContent == false).ToList())
            {
                row.Characters.Remove(character);
            }
        }

        public void ToggleColumn(IndexedCharacter character)
        {
            // Index 0 always starts a column, because GetColumnIndexes adds 0 itself, so it never
            // gets a boundary.
            if (character.Index == 0) return;

            int actualIndex = row.Characters.IndexOf(character);
            if (character.HasContent)
            {
                IndexedCharacter prev = row.Characters[actualIndex - 1];
                // A boundary is inserted only when the previous element is a character, so two
                // boundaries never sit side by side. Clicking a boundary removes it in the else
                // branch.
                if (prev.HasContent)
                {
                    EmptyCharacter empty = new EmptyCharacter
                    {
                        Index = character.Index
                    };
                    row.Characters.Insert(actualIndex, empty);
                }
            }
            else
            {
                row.Characters.RemoveAt(actualIndex);
            }
        }

        /// <summary>
        /// Returns 0 followed by each boundary's Index in list order. For example, "AB CD" with a
        /// boundary before index 3 gives [0, 3].
        /// </summary>
        public IEnumerable<int> GetColumnIndexes()
        {
            List<int> indexes = new List<int>();
            indexes.Add(0);
            for (int i = 0; i < row.Characters.Count; i++)
            {
                IndexedCharacter character = row.Characters[i];
                if (!character.HasContent) indexes.Add(character.Index);
            }
            return indexes;
        }

        /// <summary>
        /// Splits the characters at every boundary. For example, "AB CD" with a boundary before
        /// index 3 gives "AB " and "CD".
        /// </summary>
        public IEnumerable<string> GetRowColumns()
        {
            List<string> columns = new List<string>();
            List<int> indexes = GetColumnIndexes().ToList();

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < row.Characters.Count; i++)
            {
                IndexedCharacter character = row.Characters[i];
                if (character is EmptyCharacter)
                {
                    columns.Add(builder.ToString());
                    builder.Clear();
                }
                else builder.Append(character.Char);
            }
            if (builder.Length > 0) columns.Add(builder.ToString());

            return columns;
        }
    }
}
