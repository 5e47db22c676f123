/*
 * Records id-to-id references during parsing and later turns them into two-way links between
 * loaded nodes. Add can be called concurrently and takes a lock; ApplyConnections then runs on the
 * finished LoadedNAS. Ids without a loaded node get a NAS_NonDrawable_Default placeholder appended
 * to the node list, every reference becomes an output link on the referrer and an input link on
 * the target, and afterwards parcels and buildings claim draw ownership. ConnectionData pairs an
 * id with its type for the lookup helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace _draviTix.Models.NAS.Models.Core
{
    public struct ConnectionData
    {
        public string Id
        {
            get;
            set;
        }

        public ConnectionType ConnectionType
        {
            get;
            set;
        }

        public ConnectionData(string id, ConnectionType connectionType)
        {
            Id = id;
            ConnectionType = connectionType;
        }
    }

    public class NASConnectionsMapper
    {
      
        /// <summary>
        /// Outer key is the referring id, inner key the referenced id, so each pair holds exactly
        /// one connection type.
        /// </summary>
        public Dictionary<string, Dictionary<string, ConnectionType>> References { get; } = new Dictionary<string, Dictionary<string, ConnectionType>>();

        public void Add(string itemId, string referencedItemId, ConnectionType connType = ConnectionType.unknown)
        {
            // The lock on the instance keeps concurrent Add calls from changing the dictionaries
            // at once; the readers below take no lock.
            lock (this)
            {
                if (!References.ContainsKey(itemId))
                {
                    References[itemId] = new Dictionary<string, ConnectionType>();
                }
                // Adding the same pair twice throws ArgumentException, even with a different
                // connection type.
                References[itemId].Add(referencedItemId, connType);
            }
        }

        IEnumerable<string> GetConnectionIdsFor(string itemId)
        {
            if (References.ContainsKey(itemId)) return References[itemId].Keys;
            return Enumerable.Empty<string>();
        }

        IEnumerable<ConnectionData> GetConnectionsFor(string itemId)
        {
            // Returns a new list, so later Add calls don't change what the caller already holds.
            if (References.ContainsKey(itemId)) return References[itemId].Select(x => new ConnectionData(x.Key, x.Value)).ToList();
            return Enumerable.Empty<ConnectionData>();
        }

        public void ApplyConnections(LoadedNAS data)
        {
            //dictionary for faster search

            var nodes = data.Nodes.Where(x => !(x is ErrorNode)).ToDictionary(x => x.Id, x => x);

            foreach (var kvp in References)
            {
                var id = kvp.Key;
                NASItemNode node = null;

                // Unknown ids get a placeholder that is added both to data.Nodes and to the
                // lookup, so each missing id is created only once. Reference a to b with b not
                // loaded gives one default node b, with b in a's outputs and a in b's inputs.
                Func<string, NASItemNode> nameToNode = (itemId) =>
                {
                    if (!nodes.ContainsKey(itemId))
                    {
                        NAS_NonDrawable_Default entry = new NAS_NonDrawable_Default(itemId);
                        data.Nodes.Add(entry);
                        nodes[itemId] = entry;
                        return entry;
                    }
                    else
                    {
                        return nodes[itemId];
                    }
                };

                node = nameToNode(id);

                foreach (var refsKvp in kvp.Value)
                {
                    var refsNode = nameToNode(refsKvp.Key);
                  
                    node.AddOutputNode(refsNode, refsKvp.Value);
                    // Both ends get the same connection type, so each link can be walked from
                    // either node.
                    refsNode.AddInputNode(node, refsKvp.Value);
                }
            }

            //claim ownerships for the geo objects
            foreach (var flurstueck in data.Nodes.OfType<NAS_Flurstueck>())
            {
                // Runs only after every link exists, because ClaimDrawOwnerships reads
                // OutputNodes; the same holds for the building loop below.
                flurstueck.ClaimDrawOwnerships();
            }
            foreach (var gebaeude in data.Nodes.OfType<NAS_Gebaude>())
            {
                gebaeude.ClaimDrawOwnerships();
            }
        }
    }

}
