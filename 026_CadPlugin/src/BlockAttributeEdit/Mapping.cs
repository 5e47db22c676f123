using System.Collections.Generic;
using System.Linq;
using CadPlugin.BlockAttributeEdit.Data;

namespace CadPlugin.BlockAttributeEdit.Mapping
{
    /// <summary>
    /// Table columns of the editor: block name, then every tag of the selected blocks in the order first
    /// seen; a block without a tag has no cell value there.
    /// </summary>
    public class AttributeMapping
    {
        public const string BlockColumn = "Block";
        public List<string> Tags { get; }

        public AttributeMapping(IEnumerable<BlockAttributes> blocks)
        {
            Tags = blocks.SelectMany(b => b.Values.Keys).Distinct().ToList();
        }

        public object[] GetRow(BlockAttributes block)
            => new object[] { block.BlockName }.Concat(Tags.Select(t => block.Values.TryGetValue(t, out var v) ? v : null)).ToArray();
    }
}
