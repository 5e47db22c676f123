/*
 * Finds XML nodes by local name and collects them into a list in the order they are visited. The
 * search is either depth-first by recursion, or breadth-first using a private visitor that keeps
 * the nodes of the current level and the queued next level.
 */
using System.Xml;

namespace _draviTix.Helpers
{
    internal static class XMLHelper
    {
        /// <summary>
        /// Рекурсивное нахождение тегов по имени в иерархии xml
        /// </summary>
        public static List<XmlNode> FindNodes(this XmlNode node, string nodeName, int maximumResults = 1)
        {
            // The walk is depth-first, so a parent's match comes before matches in its children.
            List<XmlNode> result = new List<XmlNode>();
            FindNodesRecursion(node, nodeName, result, maximumResults);
            return result;
        }

        /// <summary>
        /// Рекурсивное нахождение тегов по имени в иерархии xml to order breadth first
        /// </summary>
        public static List<XmlNode> FindNodesByLevels(this XmlNode node, string nodeName, int maximumResults = 1)
        {
            // Matches are returned level by level: shallower matches come first, and within a
            // level they follow document order.
            List<XmlNode> result = new List<XmlNode>();
            var visitor = new ByBreadthVisitor<XmlNode>();
            FindNodesRecursionBreathFirst(node, nodeName, result, maximumResults, visitor);
            return result;
        }

        public static void FindNodesRecursion(XmlNode node, string nodeName, List<XmlNode> result, int maximumResults = 1)
        {
            // When a match brings the count up to the limit, the method returns before visiting
            // that node's children. The recursive calls below pass no limit, so they use the
            // default of 1.
            if (node.LocalName == nodeName)
            {
                result.Add(node);
                if (maximumResults == result.Count)
                {
                    return;
                }
            }
            foreach (XmlNode childNode in node.ChildNodes)
            {
                FindNodesRecursion(childNode, nodeName, result);
            }
        }

        /// <summary>
        /// Breadth-first walk. Each step queues the node's children for the next level, tests the
        /// node, then moves on to the next node of the current level. When the level runs out, it
        /// switches to the queued level.
        /// </summary>
        private static void FindNodesRecursionBreathFirst(XmlNode node, string nodeName, List<XmlNode> result, int count, ByBreadthVisitor<XmlNode> visitor)
        {
            while (true)
            {
                // Children are queued before the node is tested, so they are already part of the
                // next level when this level runs out.
                visitor.AddToNextLevel(node.ChildNodes.Cast<XmlNode>());

                if (node.LocalName == nodeName)
                {
                    result.Add(node);
                }

                // Once the limit is reached, Finish clears both lists. With a limit of 0, or a
                // limit that is never reached, the walk goes on until every level is used up.
                if (count == result.Count)
                {
                    visitor.Finish();
                    return;
                }

                // A null result means the current level is empty. MoveToNextLevel then either
                // swaps in the queued nodes or marks the walk finished when nothing was queued.
                var next = visitor.GetNext();
                if (next == null)
                {
                    visitor.MoveToNextLevel();
                    if (visitor.IsFinished) return;
                    next = visitor.GetNext();
                }

                if (next == null) return;
                node = next;
            }
        }

        /// <summary>
        /// Null items are rejected because GetNext uses null to mean that the current level is
        /// empty.
        /// </summary>
        private class ByBreadthVisitor<T> where T : class
        {
            public bool IsFinished { get; private set; }
            private List<T> Current { get; } = new List<T>();
            private List<T> NextLevel { get; } = new List<T>();
            public void AddToNextLevel(IEnumerable<T> collection)
            {
                if (collection.Any(x => x == null)) throw new InvalidOperationException("Invalid value null");
                NextLevel.AddRange(collection);
            }
            public void AddToNextLevel(T t)
            {
                if (t == null) throw new InvalidOperationException("Invalid value null");
                NextLevel.Add(t);
            }

            public T GetNext()
            {
                // Taking items from the front keeps document order within a level.
                var n = Current.FirstOrDefault(); ;
                if (n != null)
                    Current.Remove(n);
                return n;
            }
            public bool MoveToNextLevel()
            {
                if (!NextLevel.Any())
                {
                    IsFinished = true;
                    return false;
                }
                // Swapping in the next level is only allowed once the current level has been fully
                // drained.
                if (Current.Any())
                    throw new InvalidOperationException("Current queue is not empty");

                Current.AddRange(NextLevel);
                NextLevel.Clear();
                return true;
            }

            public void Finish()
            {
                Current.Clear();
                NextLevel.Clear();
                IsFinished = true;
            }
        }
    }
}
