/*
 * Named set of position ids. Membership is held in a HashSet, so adding a duplicate has no effect
 * and removing an absent id does nothing. Positions enumerates the live set in no defined order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventory.Positions.Definitions
{
    public class PositionGroup
    {
        private HashSet<string> positionsHash { get; set; } = new();
        public IEnumerable<string> Positions { get => positionsHash; }
        public string Name { get; set; }

        public PositionGroup(string name)
        {
            Name = name;
        }

        public bool HasPosition(string position)
        {
            return positionsHash.Contains(position);
        }

        public void AddPositions(params string[] positions)
        {
            foreach(var pos in positions)
                positionsHash.Add(pos);
        }

        public void DeletePosition(string position)
        {
            positionsHash.Remove(position);
        }
    }
}
