/*
 * Named axis with an Id, which is 0 unless given, that keeps its stations in insertion order with
 * no sorting or duplicate check.
 */
using System.Collections.Generic;

namespace Format066Holder
{
    public class Axis066
    {
        public string Name { get; set; }
        public int Id { get; set; }

        private List<Station066> _stations = new List<Station066>();

        public Axis066(string name) : this(name, 0)
        {
        }

        public Axis066(string name, int id)
        {
            this.Name = name;
            this.Id = id;
        }

        public void AddStation(Station066 station)
        {
            _stations.Add(station);
        }

        public void AddStations(List<Station066> stations)
        {
            _stations.AddRange(stations);
        }

        /// <summary>
        /// Returns the internal list itself, so a caller's changes to it alter the axis.
        /// </summary>
        public List<Station066> GetStations()
        {
            return _stations;
        }

    }
}
