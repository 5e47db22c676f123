/*
 * Carries one grid row's segment and its new checkbox state to listeners.
 */
using Inventory.Positions;

namespace Inventory.View.Orders.SanierungPositionsControls
{
    public class PositionSelectionEventArgs
    {
        public SegmentData Segment;
        public bool IsSelected;
    }
}
