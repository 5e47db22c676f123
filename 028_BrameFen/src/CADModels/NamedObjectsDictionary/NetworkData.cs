/*
 * Holds a network's id, name and axis index, plus one lazily created shared counter that hands out
 * new network ids; NetworkIdManagerNod reads and writes that counter's LastId in the drawing.
 */
using BrameFen.Exceptions;
using BrameFen.Networks;
using Newtonsoft.Json;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary
{
    public class NetworkData
    {
        public int Id { get; private set; }
        public string? Name { get; set; }

        public int AxisIndex { get; set; }

        public NetworkData()
        {

        }
        public NetworkData(int id, string? name)
        {
            Id = id;
            Name = name;
        }
    }

    internal class NetworkIdManager
    {
        private static NetworkIdManager _instance;
        public static NetworkIdManager Instance
        { 
            get
            {
                if(_instance == null) _instance = new NetworkIdManager();
                return _instance;
            }
        }
        public int LastId { get; private set; }
        public void SetLastId(int id)
        {
            LastId = id;
        }

        /// <summary>
        /// Post-increment: returns the current LastId, then advances it, so after SetLastId(5) this
        /// returns 5 and leaves LastId at 6.
        /// </summary>
        public int GetNewId() => LastId++;
    }
}
