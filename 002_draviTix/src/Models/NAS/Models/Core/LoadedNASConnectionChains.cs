/*
 * Builds one initialized NASItemChain per loaded node, keyed by node id; a later Initialize call
 * replaces the source and all earlier chains.
 */
using _draviTix.ViewModel.ConnectionChainModels;
using System.Collections.Generic;

namespace _draviTix.Models.NAS.Models.Core
{
    public class LoadedNASConnectionChains
    {
        public Dictionary<string, NASItemChain> Chains { get; } = new Dictionary<string, NASItemChain>();
        public LoadedNAS Source { get; private set; }

        public void Initialize(LoadedNAS source)
        {
            Source = source;
            Chains.Clear();
            foreach (var node in source.Nodes)
            {
                NASItemChain chain = new NASItemChain(node);
                chain.Initialize();
                // Indexer assignment instead of Add, so a repeated id keeps the chain of the last
                // such node rather than throwing.
                Chains[node.Id] = chain;
            }
        }
    }
}
