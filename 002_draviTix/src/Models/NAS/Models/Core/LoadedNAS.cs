/*
 * Holds the nodes and error records produced by one load and checks that node ids are unique.
 */
using _draviTix.Infrastructure.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace _draviTix.Models.NAS.Models.Core
{
    public class LoadedNAS
    {
        public List<NASItemNode> Nodes { get; }
        public List<ErrorNode> Errors { get; }

        public LoadedNAS(IEnumerable<NASItemNode> nodes, List<ErrorNode> errors) 
        {
            // Nodes is copied into a new list, so nodes added later, such as link placeholders,
            // don't touch the caller's sequence; Errors keeps the passed list.
            Nodes = nodes.ToList();
            Errors = errors;
        }

        /// <summary>
        /// Counts every id and, if any repeats, throws once with each duplicated id and its total
        /// count; ids a, b, a give (a, 2). A null Id makes the dictionary throw.
        /// </summary>
        public void VerifyIds()
        {
            Dictionary<string, int> idMap = new Dictionary<string, int>();
            bool found = false;

            foreach (var node in Nodes)
            {
                if (idMap.ContainsKey(node.Id))
                {
                    found = true;
                    ++idMap[node.Id];
                }
                else
                    idMap.Add(node.Id, 1);
            }
            if(found)
            {
                List<Tuple<string, int>> duplicateIds = idMap.Where(x => x.Value > 1).Select(x => new Tuple<string, int>(x.Key, x.Value)).ToList();
                throw new DuplicateNASIdException(duplicateIds);
            }
        }

    
    }
}
