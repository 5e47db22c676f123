/*
 * Keeps the steps of the route being walked as a stack: Push appends a pipe and its end shaft, Pop
 * drops the latest, and GetCurrentNetworkPath copies the steps into a new NetworkPath.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using System;
using System.Collections.Generic;

namespace BrameFen.Isybau.NetworkTrees
{
    /// <summary>
    /// Helper class for managing selected path
    /// </summary>
    internal class NetworkPathManager
    {
        public Knoten Start { get; }
        List<Tuple<Kante, Knoten>> path = new List<Tuple<Kante, Knoten>>();
        public NetworkPathManager(Knoten start)
        {
            Start = start;
        }

        public void Push(Kante pipe, Knoten endShaft)
        {
            path.Add(new Tuple<Kante, Knoten>(pipe, endShaft));
        }
        public void Pop()
        {
            // Popping with no steps left does nothing instead of throwing.
            if (path.Count == 0) return;
            path.RemoveAt(path.Count-1);
        }

        public NetworkPath GetCurrentNetworkPath()
        {
            var result = new NetworkPath(Start);
            // Copying means later Push or Pop calls leave the returned path unchanged.
            foreach(var p in this.path) { result.Add(p.Item1, p.Item2); }
            return result;
        }
    }
}
