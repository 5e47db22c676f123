/*
 * Collects every path of connected nodes leading into and out of one start node. Initialize walks
 * the graph depth-first twice through a shared recursive method, once along input links and once
 * along output links. An Iterator strategy object supplies the direction: it decides which links
 * to follow and at which end of a chain each node is added. At each branch point the chain built
 * so far is copied, so every end reached yields its own ConnectionChain. InputChains and
 * OutputChains stay empty until Initialize is called.
 */
using System.Collections.Generic;
using _draviTix.Models.NAS.Models.Core;
using System.Linq;
using System.Diagnostics;

namespace _draviTix.ViewModel.ConnectionChainModels
{
    /// <summary>
    /// Ordered node path. Clone gives a new list with the same elements, so extending one branch
    /// leaves the other branches unchanged.
    /// </summary>
    public class ConnectionChain
    {
        public readonly List<NASItemNode> Elements = new List<NASItemNode>();
        public ConnectionChain Clone()
        {
            var clone = new ConnectionChain();
            clone.Elements.AddRange(this.Elements);
            return clone;
        }
    }

    public class NASItemChain
    {
        public NASItemChain(NASItemNode node)
        {
            Node = node;
        }
        public NASItemNode Node { get; }
        public readonly List<ConnectionChain> InputChains = new List<ConnectionChain>();
        public readonly List<ConnectionChain> OutputChains = new List<ConnectionChain>();

        /// <summary>
        /// A chain that grows past 20 nodes, that is, reaches 21, is ended and logged as a loop.
        /// Long chains without any cycle are cut the same way.
        /// </summary>
        const int maxChainLength = 20;
        
        /// <summary>
        /// Both walks include the start node itself. Input chains end with it because inputs are
        /// inserted in front, and output chains begin with it, so one element is stripped from the
        /// matching end. A node with no inputs yields the single chain [Node], which is empty after
        /// stripping and is then filtered out.
        /// </summary>
        public void Initialize()
        {
            InputChains.Clear();
            OutputChains.Clear();

            GetRecursive(Node, new ConnectionChain(), InputChains, Iterator.Input);
            GetRecursive(Node, new ConnectionChain(), OutputChains, Iterator.Output);
            InputChains.ForEach(x => x.Elements.RemoveAt(x.Elements.Count - 1));
            OutputChains.ForEach(x => x.Elements.RemoveAt(0));

            var inputWithItems = InputChains.Where(x => x.Elements.Any()).ToList();
            InputChains.Clear();
            InputChains.AddRange(inputWithItems);
            var outputWithItems = OutputChains.Where(x => x.Elements.Any()).ToList();
            OutputChains.Clear();
            OutputChains.AddRange(outputWithItems);
        }

        /// <summary>
        /// Example: start A has inputs B and C, and neither has inputs. Adding A gives [A]. Two
        /// links exist, so chains holds current and one clone, both [A]. Recursion produces [B, A]
        /// and [C, A], and each is stored as finished. After Initialize strips A they are [B] and
        /// [C].
        /// </summary>
        private void GetRecursive(NASItemNode node, ConnectionChain current, List<ConnectionChain> chainCollection,
            Iterator iterator)
        {
            iterator.Add(node, current);

            bool lengthMaxed = current.Elements.Count > maxChainLength;
            if (lengthMaxed || !iterator.HasNext(node))
            {
                if (lengthMaxed)
                {
                    Debug.WriteLine($"Loop detected!");
                }
                chainCollection.Add(current);
                return;
            }

            // All clones are taken before any recursion, because the first branch keeps extending
            // current in place; cloning later would copy that branch's nodes into its siblings.
            // NextCount is at least one here, since HasNext was true.
            var chains = new ConnectionChain[iterator.NextCount(node)];
            chains[0] = current;
            for (int i = 1; i < chains.Length; i++)
            {
                chains[i] = current.Clone();
            }

            for (int i = 0; i < chains.Length; i++)
            {
                var chain = chains[i];
                var inputItem = iterator.GetAt(node, i);
                GetRecursive(inputItem, chain, chainCollection, iterator);
            }
        }
        public override string ToString()
        {
            return $"{nameof(NASItemChain)}: " +
                   $"Id:{Node.Id}, " +
                   $"In: {InputChains.Count}, " +
                   $"Out:{OutputChains.Count}";
        }

        /// <summary>
        /// The private constructor means only the nested subclasses can derive from it. Input and
        /// Output each hold one shared instance that all walks use.
        /// </summary>
        private abstract class Iterator
        {
            private Iterator()
            {

            }
            public static Iterator Input = new InputIterator();
            public static Iterator Output = new OutputIterator();

            private class InputIterator : Iterator
            {
                public override void Add(NASItemNode node, ConnectionChain chain)
                {
                    chain.Elements.Insert(0, node);
                }

                public override NASItemNode GetAt(NASItemNode node, int index)
                {
                    // Index i selects the i-th entry of InputNodes in its enumeration order. Each
                    // entry's value is a pair whose first item is the linked node.
                    return node.InputNodes.ElementAt(index).Value.Item1;
                }

                public override bool HasNext(NASItemNode node)
                {
                    return node.InputNodes.Any();
                }

                public override int NextCount(NASItemNode node)
                {
                    return node.InputNodes.Count;
                }
            }
            private class OutputIterator : Iterator
            {
                public override void Add(NASItemNode node, ConnectionChain chain)
                {
                    chain.Elements.Add(node);
                }

                public override NASItemNode GetAt(NASItemNode node, int index)
                {
                    return node.OutputNodes.ElementAt(index).Value.Item1;
                }

                public override bool HasNext(NASItemNode node)
                {
                    return node.OutputNodes.Any();
                }

                public override int NextCount(NASItemNode node)
                {
                    return node.OutputNodes.Count;
                }
            }
            public abstract bool HasNext(NASItemNode node);
            public abstract int NextCount(NASItemNode node);
            public abstract NASItemNode GetAt(NASItemNode node, int index);
            public abstract void Add(NASItemNode node, ConnectionChain chain);
        }
    }
}
