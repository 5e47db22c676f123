/*
 * Orders items of type T by a list of column indexes in priority order. getValue reads the value
 * of a given column from an item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace Inventory.View.DGVMultiColumnSorts {

    public class ColumnsComparer<T> : IComparer<T> {

        SortOrder order;
        Func<int, T, object> getValue;
        int[] indexes;

        public ColumnsComparer(SortOrder order, Func<int, T, object> getTValue, ColumnsComparisonOrder columns) {
            indexes = columns.Indexes.ToArray();

            // Rejects an empty list; Compare reads indexes[0] before it checks the length.
            if (indexes.Length == 0)
                throw new ArgumentException("Comparing columns index collection must have at least 1 index.");

            this.order = order;
            this.getValue = getTValue;
        }

        public int Compare(T x, T y) {
            int result = 0;
            int i = 0;
            int modifier = (order == SortOrder.Ascending) ? 1 : -1;

            // Each column is compared in turn, stopping at the first non-zero result. With indexes
            // [2, 0], rows equal in column 2 are decided by column 0.
            do {
                int index = indexes[i];
                object cx = getValue(index, x);
                object cy = getValue(index, y);

                IComparable icx = cx as IComparable;
                IComparable icy = cy as IComparable;

                // The same reference, or null on both sides, counts as equal. Values that are not
                // IComparable act as null, and null sorts first in ascending order. The modifier
                // reverses everything, null placement included.
                if (icx == icy) result = 0;
                else if (icx == null) result = -1;
                else if (icy == null) result = 1;
                else result = icx.CompareTo(icy);

                result *= modifier;
                i++;
            }
            while (result == 0 && i < indexes.Length);

            return result;
        }
    }
}
