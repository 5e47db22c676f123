/*
 * Builds a tree of shafts and pipes from AbwassertechnischeAnlagen records and lists routes
 * through it. CreateFromAbwasser walks downstream from a chosen start shaft, and AddPipe hangs
 * each followed pipe under its start shaft's tree node and the pipe's end shaft under the pipe.
 * The two dictionaries index those nodes by designation, serve the visited checks and are what
 * Dispose releases. GetNetworkPaths then walks the tree depth first and turns each leaf into a
 * NetworkPath.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knotens;
using MyLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrameFen.Isybau.NetworkTrees
{
    internal class NetworkTree : IDisposable
    {
        public Knoten Start { get => initialNode.Item; }
        ITreeNode<Knoten> initialNode { get; set; }
        /// <summary>
        /// Tree nodes of shafts already in the network, keyed by Objektbezeichnung; a shaft found
        /// here counts as upstream for the circular check.
        /// </summary>
        Dictionary<string, ITreeNode<Knoten>> shafts = new Dictionary<string, ITreeNode<Knoten>>();
        Dictionary<string, ITreeNode<Kante>> pipes = new Dictionary<string, ITreeNode<Kante>>();
        public NetworkTree()
        {

        }

        public void CreateFromAbwasser(IEnumerable<AbwassertechnischeAnlagen> objs, string startShaft)
        {
            // Only Schacht nodes and Haltung edges count; ToDictionary throws on a repeated
            // Objektbezeichnung. This local shafts shadows the field, and lines below use one or
            // the other.
            var shafts = objs.Where(x => x.Auswahlelement is Knoten node && node.Auswahlelement is Schacht).
                ToDictionary(x => x.Objektbezeichnung, x => x);
            var pipes = objs.Where(x => x.Auswahlelement is Kante kante && kante.Auswahlelement is Haltung). ToDictionary(x =>x.Objektbezeichnung, x => x);

            // An unknown startShaft makes the dictionary indexer throw KeyNotFoundException.
            this.initialNode = new TreeNode<Knoten>(null, (Knoten)shafts[startShaft].Auswahlelement);
            this.shafts.Add(startShaft, this.initialNode);
            List < Kante > notSeenPipes = pipes.Values.Select(x=>(Kante)x.Auswahlelement).ToList();
            bool multiOutputFound = false;
            bool circularFound = false;

            string currentShaft = startShaft;
            var currentNode = Start;
            // Each pass removes at least one pipe or breaks, so the loop always ends.
            while(notSeenPipes.Count >0)
            {
                List<Kante> outputPipes = new List<Kante>();
                foreach (var pipe in notSeenPipes)
                {
                    if (currentShaft == pipe.KnotenZulauf) outputPipes.Add(pipe);
                }
                if(outputPipes.Count>1)
                {
                    // Multiple output points of pipes are not allowed.
                    multiOutputFound = true;
                    var msg = $"Shaft {currentShaft} has multiple" +
                        $"output pipes {string.Join(", ", outputPipes.Select(x => x.Parent.Objektbezeichnung).ToArray())}";
                    MyTraceSource.Warning(msg);

                }
                if (outputPipes.Count == 0)
                {
                    // No none-visited pipes are connected to current shaft.
                    break;
                }
                // All outgoing pipes are marked seen, not just the one followed, so branches not
                // chosen are never visited later.
                foreach (var p in outputPipes) notSeenPipes.Remove(p);

                // Only the first output is followed, so each shaft gets at most one pipe child and
                // the tree is a single chain.
                var selectedPipe = outputPipes.First();
                // Reads the field: an end shaft already in the tree means the pipe leads back
                // upstream.
                bool shaftAdded = this.shafts.ContainsKey(selectedPipe.KnotenAblauf);
                if (!shaftAdded)
                {
                    // Reads the local dictionary; a KnotenAblauf that is not a loaded Schacht ends
                    // the walk.
                    var endShaft = shafts.ContainsKey(selectedPipe.KnotenAblauf) ? (Knoten)shafts[selectedPipe.KnotenAblauf].Auswahlelement : null;

                    if (endShaft != null && endShaft.Auswahlelement is Schacht) AddPipe(selectedPipe, endShaft);
                    else
                    {
                        break;
                    }
                    currentNode = endShaft;
                    currentShaft = endShaft.Parent.Objektbezeichnung;
                }
                else
                {
                    // Circular reference not allowed.
                    circularFound = true;
                    // The walk stays at the same shaft; its outputs are already removed, so the
                    // next pass finds none and stops.
                    var msg = $"Circular reference detected! Pipe {selectedPipe.Parent.Objektbezeichnung} goes int" +
                        $"shaft {selectedPipe.KnotenAblauf} which exists in upstream path.";
                    MyTraceSource.Warning(msg);
                }
            }
            if(multiOutputFound | circularFound)
            {
                string msg = multiOutputFound ? "Shaft(s) with multiple output pipes exist.\r\n":"";
                msg += circularFound? "Pipes which input to upstream shafts exist.\r\n": "";
                msg += "Check log file for details.";
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Logs and returns false when the start shaft is not in the tree or the end shaft already
        /// is; throws ArgumentException when the end shaft's designation differs from KnotenAblauf
        /// or the pipe was added before. Otherwise links start shaft, pipe and end shaft as parent
        /// and children and indexes both.
        /// </summary>
        private bool AddPipe(Kante pipe, Knoten endShaft)
        {
            if (!shafts.ContainsKey(pipe.KnotenZulauf))
            {
                MyTraceSource.Information($"Pipe {pipe.Parent.Objektbezeichnung} is not " +
                    $"added to Network because start shaft {pipe.KnotenZulauf} was not loaded!");
                return false;
            }
            if (pipe.KnotenAblauf != endShaft.Parent.Objektbezeichnung) throw new ArgumentException("Pipe end shaft and provided end shaft do not match.");
            if (pipes.ContainsKey(pipe.Parent.Objektbezeichnung)) throw new ArgumentException("Pipe " + pipe.Parent.Objektbezeichnung + " has already been added to network!");
            if (shafts.ContainsKey(endShaft.Parent.Objektbezeichnung))
            {
                MyTraceSource.Information($"Adding pipe {pipe.Parent.Objektbezeichnung} " +
                    $"with end shaft {pipe.KnotenAblauf} would create circular dependency. Not added.");
                return false;
            }

            var startNode = shafts[pipe.KnotenZulauf];
            var pipeNode = new TreeNode<Kante>(startNode, pipe);
            var endShaftNode = new TreeNode<Knoten>(pipeNode, endShaft);

            // Setting up parent child hierarchy
            startNode.Children.Add(pipeNode);  // Set as child of start shaft
            pipeNode.Children.Add(endShaftNode); // Set as child of pipe

            pipes.Add(pipe.Parent.Objektbezeichnung, pipeNode);
            shafts.Add(endShaft.Parent.Objektbezeichnung, endShaftNode);
            return true;
        }

        private class PathsFound
        {
            public IEnumerable<NetworkPath> AllPaths { get => allPaths; }
            List<NetworkPath> allPaths { get; } = new List<NetworkPath>();
            public void AddPath(NetworkPath p)
            {
                this.allPaths.Add(p);
            }
        }

        /// <summary>
        /// maxCount 0 or less means no limit. Returns null before CreateFromAbwasser has set a
        /// root, and an empty sequence when the root holds no shaft.
        /// </summary>
        public IEnumerable<NetworkPath> GetNetworkPaths(int maxCount = 0)
        {
            if (initialNode == null) return null;
            var pathManager = new NetworkPathManager(Start);
            var pathsFound = new PathsFound();
            if (initialNode.Item != null) LoadPathsRecursively(pathManager, pathsFound, this.initialNode, maxCount);
            return pathsFound.AllPaths;
        }

        /// <summary>
        /// Depth first: a node without children snapshots the steps pushed so far as one path. A
        /// pipe child pushes itself with its first child, the end shaft AddPipe attached, before
        /// the recursion descends into it.
        /// </summary>
        private void LoadPathsRecursively(NetworkPathManager mgr, PathsFound paths, ITreeNode<IObjektChild> currentNode, int maxNetworks)
        {
            if(currentNode.Children.Count == 0)
            {
                paths.AddPath(mgr.GetCurrentNetworkPath());
                return;
            }
            foreach(var child in currentNode.Children)
            {
                if(child.Item is Kante pipe)
                {
                    mgr.Push((Kante)child.Item,(Knoten)child.Children[0].Item);
                }
                LoadPathsRecursively(mgr, paths, child, maxNetworks);
                // Once the count hits the limit each enclosing level returns too; with maxNetworks
                // 2 nothing more is visited after the second path is added.
                if (maxNetworks > 0 && maxNetworks == paths.AllPaths.Count()) return;
            }
        }

        public void Dispose()
        {
            // The root is released here too, because it is registered in shafts.
            foreach(var p in pipes)
            {
                p.Value.Dispose();
            }
            foreach (var s in shafts)
            {
                s.Value.Dispose();
            }
        }
    }
}
