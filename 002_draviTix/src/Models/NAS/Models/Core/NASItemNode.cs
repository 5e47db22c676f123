/*
 * A node holding its raw XML properties plus two link maps to other nodes, incoming and outgoing,
 * each link carrying a ConnectionType. Links are only added through the two Add methods, while
 * readers get read-only views of the maps.
 */
using System;
using System.Collections.Generic;

namespace _draviTix.Models.NAS.Models.Core
{
    public class NASItemNode : NASItem
    {
        public Dictionary<string, string> AllXMLProperties { get; set; }

        Dictionary<string, Tuple<NASItemNode, ConnectionType>> inputNodes = new Dictionary<string, Tuple<NASItemNode, ConnectionType>>();
        Dictionary<string, Tuple<NASItemNode, ConnectionType>> outputNodes = new Dictionary<string, Tuple<NASItemNode, ConnectionType>>();

        public IReadOnlyDictionary<string, Tuple<NASItemNode, ConnectionType>> InputNodes => inputNodes;

        public IReadOnlyDictionary<string, Tuple<NASItemNode, ConnectionType>> OutputNodes => outputNodes;

        public void AddInputNode(NASItemNode node, ConnectionType connectionType)
        {
            // Keyed by the other node's Id, so linking the same node again replaces its connection
            // type instead of adding a second entry.
            inputNodes[node.Id] = new Tuple<NASItemNode, ConnectionType>(node, connectionType);
        }

        public void AddOutputNode(NASItemNode node, ConnectionType connectionType)
        {
            outputNodes[node.Id] = new Tuple<NASItemNode, ConnectionType>(node, connectionType);
        }


    }
}
