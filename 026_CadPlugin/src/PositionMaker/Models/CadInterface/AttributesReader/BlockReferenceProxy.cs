/*
 * Wraps a block reference with the transaction it was read in. On the first lookup it reads all of
 * the block's attributes into a dictionary, and later lookups are answered from that cache.
 * Lookups use the dictionary's default case-sensitive key comparison and return null for a tag
 * that is not present.
 */
using CadPlugin.Common;
using Teigha.DatabaseServices;
using System.Collections.Generic;

namespace CadPlugin.PositionMaker.Models.CadInterface.AttributesReader
{
    class BlockReferenceProxy
    {
        public BlockReference Br { get; private set; }
        public Transaction Tr { get; private set; }

        private Dictionary<string, string> attributes { get; } = new Dictionary<string, string>();
        private bool attributesAreFetched = false;

        public BlockReferenceProxy(BlockReference br, Transaction tr)
        {
            Br = br;
            Tr = tr;
        }

        public string GetAttributeValue(string attribute)
        {
            if (!attributesAreFetched)
            {
                var blockData = CADBlockHelper.ReadAllBlockAttributes(Br, Tr);
                // The indexer is used rather than Add, so a repeated tag overwrites the earlier
                // value instead of throwing.
                foreach (var e in blockData) attributes[e.Key] = e.Value;
            }

            // Set even when the block has no attributes, so an empty block is not read again on
            // each lookup.
            attributesAreFetched = true;

            if (attributes.ContainsKey(attribute)) return attributes[attribute];
            else return null;
        }
    }
}
