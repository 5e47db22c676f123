/*
 * Positions control filled from outside with a file name, group names, a selected group or
 * disabled groups, and SegmentData positions with their selection. It reports group changes by
 * name and position changes through PositionSelectionEventArgs.
 */
using Inventory.Positions;
using System;
using System.Collections.Generic;

namespace Inventory.View.Orders.SanierungPositionsControls
{
    public interface ISanierungPositionsControl
    {
        void SetFileName(string fullFilePath);
        void ClearFileName();
        void SetGroupNames(IEnumerable<string> groups);
        void SetSelectedGroup(string name);
        void DisableGroups();
        void SetPositions(IEnumerable<SegmentData> data);
        void SetSelectedPositions(IEnumerable<string> positions);

        event Action<string> GroupChanged;
        event Action<PositionSelectionEventArgs> PositionSelectionStateChanged;
    }
}
