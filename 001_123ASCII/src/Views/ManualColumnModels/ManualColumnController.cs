/*
 * Opens the column editor for one sample row. It returns the chosen column start indexes, or null
 * if the user cancels. Existing indexes are restored by toggling each matching character, which
 * inserts a boundary before it. After that, every change to the character list rebuilds the split
 * preview line and refreshes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace _123ASCII.Views.ManualColumnModels
{
    public class ManualColumnController
    {
        public int[] Start(string row, int[] columnIndexes = null)
        {
            ManualColumnModel model = new ManualColumnModel(row);
            model.FormattedLine = row;
            if(columnIndexes != null && columnIndexes.Length > 0)
            {
                HashSet<int> hash = new HashSet<int>(columnIndexes);
                // ToList takes a copy first, because each toggle inserts into the collection being
                // filtered. An index of 0 is ignored by ToggleColumn.
                List<IndexedCharacter> exchanges = model.Row.Characters.Where(x => hash.Contains(x.Index)).ToList();
                foreach(IndexedCharacter character in exchanges) model.Manager.ToggleColumn(character);
                // The CollectionChanged handler is attached only later, so the restored boundaries
                // need this explicit refresh.
                setFormattedLine();
            }
            ManualColumnWindow window = new ManualColumnWindow();
            window.DataContext = model;

            model.Row.Characters.CollectionChanged += (b, arg) =>
            {
                int focus = -1;
                switch (arg.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // The focus goes to the element before the changed position. A change at
                        // position 4 focuses position 3, and a change at position 0 gives -1,
                        // meaning no focus.
                        focus = arg.NewStartingIndex - 1;
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        focus = arg.OldStartingIndex - 1;
                        break;
                }
                if (focus < 0) focus = -1;

                setFormattedLine();
                window.RefreshMainLine(focus);
            };

            window.RefreshMainLine(-1);
            bool acceptedFormat = window.ShowDialog() == true;

            if (acceptedFormat) return model.Manager.GetColumnIndexes().ToArray();
            else return null;

            void setFormattedLine()
            {
                model.FormattedLine = string.Join("  |  ",
                    model.Manager.GetRowColumns().ToArray());
            }
        }
    }
}
