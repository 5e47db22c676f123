/*
 * Carries the column indexes to sort by, in priority order. The sequence is kept by reference, not
 * copied.
 */
using System.Collections.Generic;
namespace Inventory.View.DGVMultiColumnSorts {
    public class ColumnsComparisonOrder {

        public IEnumerable<int> Indexes { get; private set; }

        public ColumnsComparisonOrder(IEnumerable<int> indexes) {
            this.Indexes = indexes;
        }
    }
}
