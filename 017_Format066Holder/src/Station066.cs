/*
 * Station at a distance along the axis that keeps its levels in a list plus a dictionary from
 * level number to list index, giving GetLevel a direct lookup. AddLevel, RemoveLevel and
 * ClearLevels keep the two in step.
 */
using System;
using System.Collections.Generic;

namespace Format066Holder
{
    public class Station066
    {
        /// <summary>
        /// Value in meters
        /// </summary>
        public double Distance { get; set; }
        public String Name { get; private set; }
        private List<Level066> levels = new List<Level066>();
        private Dictionary<int, int> levelsLevelIndexConnection;
        public int UniqueId { get; set; }

        public Station066(double distance)
        {
            Distance = distance;
            levelsLevelIndexConnection = new Dictionary<int, int>();
            Name = "";
        }

        public Station066(double distance, String name) : this(distance)
        {
            this.Name = name;
        }

        /// <summary>
        /// Returns null when no level with that number was added.
        /// </summary>
        public Level066 GetLevel(int level)
        {
            if (!levelsLevelIndexConnection.ContainsKey(level))
                return null;
            return levels[levelsLevelIndexConnection[level]];
        }

        /// <summary>
        /// A level number already present makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void AddLevel(Level066 level)
        {
            levels.Add(level);
            levelsLevelIndexConnection.Add(level.LevelNumber, levels.Count - 1);
        }

        /// <summary>
        /// Returns the internal list; adding or removing through it bypasses the index map that
        /// GetLevel uses.
        /// </summary>
        public List<Level066> GetLevels()
        {
            return levels;
        }

        public void RemoveLevel(int level)
        {
            if (levelsLevelIndexConnection.ContainsKey(level))
            {
                int index = levelsLevelIndexConnection[level];
                levels.RemoveAt(index);
                levelsLevelIndexConnection.Remove(level);
                // Iterates a copy of the keys so values can be changed inside the loop. Indices
                // above the removed one shift down: with levels 10, 20, 30 at indices 0, 1, 2,
                // removing 20 moves 30 to index 1.
                foreach (int key in new List<int>(levelsLevelIndexConnection.Keys))
                {
                    if (levelsLevelIndexConnection[key] > index)
                        levelsLevelIndexConnection[key]--;
                }
            }
        }

        public void ClearLevels()
        {
            levels.Clear();
            levelsLevelIndexConnection.Clear();
        }
    }
}
