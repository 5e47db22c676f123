/*
 * Holds one route through the sewer network as a start shaft followed by ordered pipe and end
 * shaft steps, and enumerates it flattened, e.g. Start, pipe1, shaft1, pipe2, shaft2.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BrameFen.Isybau.NetworkTrees
{
    internal class NetworkPath : IEnumerable<IObjektChild>
    {
        public Knoten Start { get; }

        private List<Tuple<Kante,Knoten>> path = new List<Tuple<Kante, Knoten>>();

        public NetworkPath(Knoten start)
        {
            Start = start;
        }
        /// <summary>
        /// Appends a step without checking that the pipe starts at the previous shaft, so the order
        /// of calls is the order of the route.
        /// </summary>
        public void Add(Kante pipe, Knoten endShaft)
        {
            this.path.Add(Tuple.Create(pipe,endShaft));
        }

        /// <summary>
        /// Yields lazily, so each enumeration reads the steps as they are at that moment.
        /// </summary>
        public IEnumerable<IObjektChild> GetObjects()
        {
            yield return Start;
            foreach (var path in this.path)
            {
                yield return path.Item1;
                yield return path.Item2;
            }
        }

        public IEnumerator<IObjektChild> GetEnumerator()
        {
            return GetObjects().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetObjects().GetEnumerator();
        }
    }
}
