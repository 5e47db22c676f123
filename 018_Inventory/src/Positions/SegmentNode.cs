/*
 * Inner node of the position tree. It keeps its child segments sorted by CompareIdTo and generates
 * new children from a PositionDefinition down to a SegmentData leaf. It also removes subtrees
 * while pruning ancestors that become empty, sums prices and deep-copies itself.
 */
using System.Collections.Generic;
using System.Linq;

namespace Inventory.Positions
{
    public class SegmentNode : Segment
    {
        private List<Segment> ChildSegments = new();
        public IEnumerable<Segment> Children { get => ChildSegments; }

        public SegmentNode(string id, SegmentNode parent) : base(id, parent)
        {
        }

        /// <summary>
        /// Inserts before the first child that does not compare lower, so children stay sorted and
        /// an equal id goes before the existing ones. Only the added segment's LevelIndex is set to
        /// this level plus one, not that of its descendants.
        /// </summary>
        public void AddChild(Segment seg)
        {
            bool added = false;
            for (int i = 0; i < ChildSegments.Count; ++i)
            {
                var child = ChildSegments[i];
                int compare = seg.CompareIdTo(child);
                if (compare <= 0)
                {
                    // Shorter name (or earlier in alphabet)
                    // Insert before me
                    ChildSegments.Insert(i, seg);
                    added = true;
                    break;
                }
            }
            if (!added)
                ChildSegments.Add(seg);

            seg.LevelIndex = this.LevelIndex + 1;
        }

        /// <summary>
        /// Assumes that this is a SegmentNode (if not, could probably cast Parent to SegmentNode)
        /// </summary>
        /// <returns></returns>
        public Segment CreateNewChild(Definitions.PositionDefinition definition)
        {
            string newId = "";
            // Takes the value after the last, highest-sorted child using the definition of level
            // LevelIndex + 1, or that level's start value when there are no children.
            if (Children.Any())
            {
                newId = this.Children.Last().Id;
                newId = definition.Segments[this.LevelIndex + 1].GetNextValue(newId);
            }
            else
            {
                newId = definition.Segments[this.LevelIndex + 1].StartValue;
            }
            Segment newSeg = null;
            // Intermediate levels remain while the definition has more segments than LevelIndex +
            // 2, so the call recurses until it creates and returns the leaf. Example: a
            // three-segment definition and a node at LevelIndex 0 whose last child is "0003" with
            // increment 1 get a new node "0004". That node holds a leaf with the char segment's
            // start value, and the leaf is returned.
            if (definition.NumberOfSegments > this.LevelIndex + 2)
            {
                // Create another node
                SegmentNode nextLevelParent = new(newId, this);
                this.AddChild(nextLevelParent);
                newSeg = nextLevelParent.CreateNewChild(definition);
            }
            else
            {
                // Create this level data segment
                SegmentData seg = new(newId, this);
                newSeg = seg;
                this.AddChild(seg);
            }
            return newSeg;
        }

        /// <summary>
        /// Deletes this node and all downstream Children
        /// </summary>
        public void DeleteNode()
        {
            // Empties the whole subtree first, then lets the parent detach this node.
            this.DeleteDownstreamNodesRecursively();
            if (Parent != null)
                Parent.ChildNodeDeleted(this);
        }


        /// <summary>
        /// Clears child lists from downstream nodes recursively
        /// </summary>
        private void DeleteDownstreamNodesRecursively()
        {
            foreach (Segment node in ChildSegments)
            {
                if (node is SegmentNode snode)
                {
                    snode.DeleteDownstreamNodesRecursively();
                }
            }
            ChildSegments.Clear();
        }

        /// <summary>
        /// Removing the last child leaves this node empty, so it removes itself from its parent
        /// too, and the pruning climbs as far as ancestors become empty.
        /// </summary>
        public void ChildNodeDeleted(Segment node)
        {
            ChildSegments.Remove(node);
            if (ChildSegments.Count == 0)
            {
                if (Parent != null)
                    Parent.ChildNodeDeleted(this);                
            }
        }

        public override int GetDepth()
        {
            // Depth follows only the first child, so all branches are expected to be equally deep.
            // A node without children throws InvalidOperationException from First.
            return Children.First().GetDepth() + 1;
        }

        public override double GetTotalPrice()
        {
            double total = 0;
            foreach (var child in Children)
            {
                total += child.GetTotalPrice();
            }
            return total;
        }

        /// <summary>
        /// AddChild on the new parent sets a LevelIndex, which is then overwritten with the
        /// original's. Children are cloned with clonedseg as their parent; this class's Clone
        /// attaches the copy through that argument, so the result is not used here. With a null
        /// parent, the copy is a detached root.
        /// </summary>
        public override Segment Clone(SegmentNode parent)
        {
            var clonedseg = new SegmentNode(Id, parent);
            parent?.AddChild(clonedseg);
            clonedseg.LevelIndex = LevelIndex;
            clonedseg.Title = Title;
            clonedseg.Description = Description;
            foreach (var child in Children)
            {
                var clonedchild = child.Clone(clonedseg);
            }
            return clonedseg;
        }
    }
}
