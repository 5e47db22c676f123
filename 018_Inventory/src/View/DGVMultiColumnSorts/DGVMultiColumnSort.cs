/*
 * Adds multi-column sorting to a DataGridView. A plain header click sorts by that column through
 * the callback. Holding Ctrl starts a selection: each header click is appended to selectedOrder,
 * and pressing Space sends the collected order to the callback. Releasing Ctrl ends the selection
 * and clears the list. The keys are detected by an application-wide message filter, so Ctrl and
 * Space are seen even when the grid does not have focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace Inventory.View.DGVMultiColumnSorts {

    public class DGVMultiColumnSort : IDisposable {

        //delegate that performs actual sort algorithm
        private Action<ColumnsComparisonOrder> callback;

        //hooking Ctrl and Space buttons
        private MyMessageFilter messageFilter;

        public DataGridView DataGridView { get; private set; }

        private readonly List<int> selectedOrder = new List<int>();

        public DGVMultiColumnSort(DataGridView dgv, Action<ColumnsComparisonOrder> sortMethod) {
            callback = sortMethod;
            DataGridView = dgv;

            // Only the columns present at construction get the custom header, which gets the
            // manager and the old header text.
            foreach (DataGridViewColumn column in dgv.Columns) {
                column.HeaderCell = new DGVColumnCustomHeader(this) { Value = column.HeaderText };
            }

            dgv.ColumnHeaderMouseClick += Dgv_ColumnHeaderMouseClick;

            messageFilter = new MyMessageFilter(this);
            Application.AddMessageFilter(messageFilter);

            // Nothing stores this object. Its subscriptions to this manager's events keep it
            // reachable.
            new CursorTooltip(this);
        }

        private class MyMessageFilter : IMessageFilter {
            const int WM_KEYDOWN = 0x100;
            const int WM_KEYUP = 0x101;

            private DGVMultiColumnSort manager;

            public MyMessageFilter(DGVMultiColumnSort mgr) {
                this.manager = mgr;
            }

            /// <summary>
            /// WParam carries the virtual key code, and its low 16 bits are taken as Keys. The
            /// filter always returns false, so every key still reaches its normal target.
            /// </summary>
            public bool PreFilterMessage(ref Message m) {
                uint keyDown = 0;
                Keys key;

                switch (m.Msg) {
                    case WM_KEYDOWN:
                        keyDown = (uint)m.WParam;
                        key = (Keys)((int)keyDown & 0xFFFF);
                        if (key == Keys.ControlKey) {
                            // Held-down Ctrl repeats WM_KEYDOWN. The property setter acts only on
                            // an actual change, so repeats do not restart the selection.
                            manager.SelectingInProgress = true;
                        }
                        if (key == Keys.Space) {
                            if (manager.SelectingInProgress) {
                                manager.PerformMultiSort();
                            }
                        }
                        break;
                    case WM_KEYUP:
                        keyDown = (uint)m.WParam;
                        key = (Keys)((int)keyDown & 0xFFFF);
                        if (key == Keys.ControlKey) {
                            manager.SelectingInProgress = false;
                        }
                        break;
                }
                return false;
            }
        }

        /// <summary>
        /// Stops key hooking, and the filter instance is no longer used. After this, DataGridView
        /// is null, so a later Ctrl change would fail when the setter invalidates headers.
        /// </summary>
        public void Dispose() {
            Application.RemoveMessageFilter(messageFilter);
            messageFilter = null;
            DataGridView = null;
        }

        /// <summary>
        /// Called when user starts multicolumn sorting
        /// </summary>
        public event Action StartMultiSelection;
        private void OnStartMultiSelection() {
            if (StartMultiSelection != null) StartMultiSelection();
        }

        /// <summary>
        /// Called when user finishes multicolumn sorting
        /// </summary>
        public event Action StopMultiSelection;
        private void OnStopMultiSelection() {
            if (StopMultiSelection != null) StopMultiSelection();
        }

        private void Dgv_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            System.Diagnostics.Debug.WriteLine(@"Header click");
            if (!SelectingInProgress) {
                System.Diagnostics.Debug.WriteLine(@"Sorting single column");
                // A single-element order holding only the clicked column.
                callback(new ColumnsComparisonOrder(Enumerable.Repeat(e.ColumnIndex, 1)));
            } else {
                System.Diagnostics.Debug.WriteLine(@"Selecting multiple for sort");
                //add index to the sorting list
                selectedOrder.Add(e.ColumnIndex);
            }
        }

        public void PerformMultiSort() {
            if (SelectingInProgress) {
                // The callback receives the live list, which is cleared when Ctrl is released.
                if (selectedOrder.Count > 0)
                    callback(new ColumnsComparisonOrder(selectedOrder));
            }
        }

        private bool __selectingInProgress;
        public bool SelectingInProgress {
            get { return __selectingInProgress; }
            set {
                // XOR is true only on a real transition: false to true raises Start, and true to
                // false raises Stop.
                bool changed = __selectingInProgress ^ value;
                __selectingInProgress = value;
                if (changed && value) OnStartMultiSelection();
                if (changed && !value) OnStopMultiSelection();
                // clear when value modified
                if (changed) {
                    foreach (var i in selectedOrder)
                        DataGridView.InvalidateCell(i, -1); //invalidate all affected columns headers
                    selectedOrder.Clear();
                }
            }
        }

        public bool IsColumnIncluded(int column) {
            return selectedOrder.Contains(column);
        }

        public string GetColumnText(int column) {
            if (!IsColumnIncluded(column)) throw new ArgumentException("Column <" + column + "> not selected for sorting!");
            // Zero-based position as text. With the order [3, 1], column 3 gives "0" and column 1
            // gives "1".
            return selectedOrder.FindIndex(x => x == column) + "";
        }
    }
}
