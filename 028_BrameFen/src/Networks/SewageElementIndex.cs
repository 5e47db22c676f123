/*
 * Stores the network's pipes, connection pipes and shafts in three dictionaries keyed by element
 * Id, which share one id space. Each Add either has AssignId pick a fresh id, plus a default name
 * from KsoptDefaults prefixes if AssignDefaultNamesOnAdd is set, or keeps the element's own id and
 * then calls updateNextId so NextId moves past it. ConnectionStartShaft elements draw ids from a
 * separate range starting at fakeShaftOffset. Lookups search the dictionaries by id, and removal
 * or clearing leaves the id counters untouched.
 */
using MyLog;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;

namespace BrameFen.Networks
{
    /// <summary>
    /// Class implementing index for all network's elements
    /// </summary>
    public class SewageElementIndex
    {
        /// <summary>
        /// Id Generator of new objects
        /// </summary>
        private int NextId = 1;

        /// <summary>
        /// Container for Pipes
        /// </summary>
        private Dictionary<int, PipeItem> Pipes = new Dictionary<int, PipeItem>();

        /// <summary>
        /// Container for Connections
        /// </summary>
        private Dictionary<int, ConnectionPipeItem> PipesConnection = new Dictionary<int, ConnectionPipeItem>();

        /// <summary>
        /// Container for shafts
        /// </summary>
        private Dictionary<int, ShaftItem> Shafts = new Dictionary<int, ShaftItem>();


        /// <summary>
        /// Ordinary ids come from NextId, which is kept pointing at an id free in all three
        /// dictionaries: with NextId 5 and ids 6 and 7 taken, the element gets 5 and NextId ends at
        /// 8. With fakeShaft set, ids are fakeShaftOffset plus a rising index, skipping only ids
        /// already present in Shafts.
        /// </summary>
        private void AssignId(SewageElement el, bool fakeShaft = false)
        {
            int newId = 0;
            // The lock covers only choosing the id; the element's Id is set and logged after it.
            lock (this)
            {
                if (fakeShaft)
                {
                    do
                    {
                        newId = fakeShaftOffset + fakeShaftIndex++;
                    } while (Shafts.ContainsKey(newId));
                }
                else
                {
                    newId = NextId++;
                    while (Pipes.ContainsKey(NextId) || Shafts.ContainsKey(NextId) || PipesConnection.ContainsKey(NextId))
                        NextId += 1;
                }


            }
            el.Id = newId;
            MyTraceSource.Information($"Assigned id {newId} to element: {el.Name} of type {el.GetType().Name}");
        }

        /// <summary>
        /// Advances NextId past every id in use, so an element added with its own id equal to
        /// NextId is not handed out again.
        /// </summary>
        private void updateNextId()
        {
            var exists = false;
            do
            {
                exists = Shafts.ContainsKey(NextId);
                exists |= Pipes.ContainsKey(NextId);
                exists |= PipesConnection.ContainsKey(NextId);
                if (exists)
                    NextId++;
            }
            while (exists);
        }

        /// <summary>
        /// Add new pipe into the index/network
        /// </summary>
        /// <param name="p"></param>
        /// <param name="assignId"></param>
        public void Add(PipeItem p, bool assignId)
        {
            if (assignId)
            {
                AssignId(p.Pipe);
                if (AssignDefaultNamesOnAdd)
                {
                    // The id is already set by AssignId, so a pipe with id 12 is named with the
                    // prefix, a space and 12.
                    p.Pipe.Name = $"{KsoptDefaults.Current.PipeNamePrefix} {p.Pipe.Id}";
                }
            }
            // Dictionary.Add throws ArgumentException if another pipe already has this id.
            Pipes.Add(p.Pipe.Id, p);
            if (!assignId)
                updateNextId();
        }


        /// <summary>
        /// Add new connection to the index/network
        /// </summary>
        /// <param name="p"></param>
        /// <param name="assignId"></param>
        public void Add(ConnectionPipeItem p, bool assignId)
        {
            if (assignId)
            {
                AssignId(p.Pipe);
                if (AssignDefaultNamesOnAdd)
                {
                    p.Pipe.Name = $"{KsoptDefaults.Current.PipeConnectionPrefix} {p.Pipe.Id}";
                }
            }
            PipesConnection.Add(p.Pipe.Id, p);

            if (!assignId)
                updateNextId();
        }

        /// <summary>
        /// Start of the id range for ConnectionStartShaft; the shaft name below takes Id modulo
        /// this value, so these shafts are numbered from 0.
        /// </summary>
        private int fakeShaftOffset = 0x4000000;
        int fakeShaftIndex = 0;

        /// <summary>
        /// Add new shaft into the index/network
        /// </summary>
        /// <param name="s"></param>
        /// <param name="assignId"></param>
        public void Add(ShaftItem s, bool assignId)
        {
            if (assignId)
            {
                AssignId(s.Shaft, s.Shaft is ConnectionStartShaft);

                // ConnectionStartShaft names carry an [F] marker: the first one, with id
                // fakeShaftOffset, is named prefix [F] 0, while an ordinary shaft with id 12 is
                // named prefix 12.
                var customName = (s.Shaft is ConnectionStartShaft) ? "[F] " : "";
     
                if (AssignDefaultNamesOnAdd)
                {

                    s.Shaft.Name = $"{KsoptDefaults.Current.ShaftNamePrefix} {customName}{s.Shaft.Id % fakeShaftOffset}"; ;
                }
            }
            Shafts.Add(s.Shaft.Id, s);

            if (!assignId)
                updateNextId();
        }

        /// <summary>
        /// Only consulted when Add is called with assignId true; elements keeping their own id keep
        /// their name.
        /// </summary>
        public bool AssignDefaultNamesOnAdd { get; set; } = true;

        /// <summary>
        /// Get a network element from the index
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public INetworkItem GetItem(int id)
        {
            // Checks pipes, then connections, then shafts, and returns null when the id is in none
            // of them.
            INetworkItem el = null;
            if (Pipes.ContainsKey(id))
            {
                el = Pipes[id];
            }
            else if (PipesConnection.ContainsKey(id))
            {
                el = PipesConnection[id];
            }
            else if (Shafts.ContainsKey(id))
            {
                el = Shafts[id];
            }
            return el;
        }

        /// <summary>
        /// Get a network element from the index
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetElement<T>(int id) where T : INetworkItem
        {
            INetworkItem el = null;
            var t = typeof(T);
            // PipeItem and ShaftItem match only exactly, while ConnectionPipeItem also accepts
            // derived types; a known type with a missing id returns null.
            if (t == typeof(PipeItem))
            {
                if (Pipes.ContainsKey(id))
                {
                    el = Pipes[id];
                }
            }
            else if (typeof(ConnectionPipeItem).IsAssignableFrom(t))
            {
                if (PipesConnection.ContainsKey(id))
                {
                    el = PipesConnection[id];
                }
            }
            else if (t == typeof(ShaftItem))
            {
                if (Shafts.ContainsKey(id))
                {
                    el = Shafts[id];
                }
            }
            else
            {
                // Any other T, such as INetworkItem itself, searches only pipes and shafts, and
                // throws NotSupportedException when neither has the id, even if a connection does.
                if (Pipes.ContainsKey(id))
                {
                    el = Pipes[id];
                }
                else if (Shafts.ContainsKey(id))
                {
                    el = Shafts[id];
                }
                else
                    throw new NotSupportedException($"Class {t} is not supported in index");
            }
            return (T)el;
        }

        public bool ElementExists(int id)
        {
            return Pipes.ContainsKey(id) || PipesConnection.ContainsKey(id) || Shafts.ContainsKey(id);
        }

        /// <summary>
        /// Yields lazily in the order pipes, shafts, connections; adding or removing while
        /// enumerating makes the dictionary enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<INetworkItem> GetAllElements()
        {
            foreach (var p in Pipes.Values)
                yield return p;
            foreach (var p in Shafts.Values)
                yield return p;
            foreach (var p in PipesConnection.Values)
                yield return p;
        }

        /// <summary>
        /// Accepts only the exact three item types; anything else throws NotSupportedException as
        /// soon as the method is called, not on enumeration.
        /// </summary>
        public IEnumerable<T> GetAllElementsOf<T>() where T : INetworkItem
        {
            if (typeof(T) == typeof(PipeItem))
                return Pipes.Values.Cast<T>();
            else if (typeof(T) == typeof(ShaftItem))
                return Shafts.Values.Cast<T>();
            else if (typeof(T) == typeof(ConnectionPipeItem))
                return PipesConnection.Values.Cast<T>();
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// Remove the specified element without any additional network manipulation
        /// </summary>
        /// <param name="id"></param>
        public void RemoveElement(int id)
        {
            // An unknown id is a no-op; NextId is never lowered, so ids below it that are freed
            // here are not handed out again.
            Pipes.Remove(id);
            PipesConnection.Remove(id);
            Shafts.Remove(id);
        }

        /// <summary>
        /// Removes all elements from the network
        /// </summary>
        public void DeleteAll()
        {
            // NextId and fakeShaftIndex keep their values, so ids after clearing continue from the
            // old counters.
            Pipes.Clear();
            Shafts.Clear();
            PipesConnection.Clear();
        }

        /// <summary>
        /// Checks if element name in network exists
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool NameExists(string name)
        {
            // Linear scan using case-sensitive ordinal string equality across all three
            // containers.
            foreach (var pipe in Pipes.Values)
            {
                if (pipe.Pipe.Name == name)
                    return true;
            }

            foreach (var shaft in Shafts.Values)
            {
                if (shaft.Shaft.Name == name)
                    return true;
            }

            foreach (var pipe in PipesConnection.Values)
            {
                if (pipe.Pipe.Name == name)
                    return true;
            }
            return false;
        }
    }
}
