using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using Teigha.DatabaseServices;

namespace CadPlugin.BlockAttributeEdit.Data
{
    /// <summary>
    /// One selected block reference: its attribute values by tag, and the tags edited since reading.
    /// </summary>
    public class BlockAttributes
    {
        public ObjectId Id { get; set; }
        public string BlockName { get; set; }
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();
        public HashSet<string> Changed { get; } = new HashSet<string>();

        public void SetValue(string tag, string value)
        {
            if (!Values.ContainsKey(tag) || Values[tag] == value) return;
            Values[tag] = value;
            Changed.Add(tag);
        }
    }

    /// <summary>
    /// Reads the attributes of the selected blocks, edits them in memory (cell by cell or by search and
    /// replace) and writes the changed ones back to the drawing.
    /// </summary>
    public class Manager
    {
        private readonly Document doc;
        public List<BlockAttributes> Blocks { get; } = new List<BlockAttributes>();

        public Manager(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>Asks for block references; keeps the earlier selection when nothing is picked.</summary>
        public void SelectBlocks()
        {
            var ids = CADSelectionHelper.SelectBlockReferences();
            if (ids == null || ids.Count == 0) return;

            Blocks.Clear();
            using var tw = doc.StartTransaction();
            foreach (var id in ids)
            {
                var br = tw.GetObjectRead<BlockReference>(id);
                var block = new BlockAttributes { Id = id, BlockName = br.Name };
                foreach (var pair in br.ReadAllBlockAttributes(tw))
                    block.Values[pair.Key] = pair.Value;
                Blocks.Add(block);
            }
        }

        /// <summary>Replaces the text in the values of one tag (all tags when null); returns the values changed.</summary>
        public int Replace(string tag, string find, string replace)
        {
            int count = 0;
            if (string.IsNullOrEmpty(find)) return count;
            foreach (var block in Blocks)
                foreach (var key in block.Values.Keys.Where(k => tag == null || k == tag).ToList())
                {
                    var value = block.Values[key];
                    if (!value.Contains(find)) continue;
                    block.SetValue(key, value.Replace(find, replace));
                    count++;
                }
            return count;
        }

        /// <summary>Writes the edited values into the attribute references.</summary>
        public void Save()
        {
            int count = 0;
            using (var tw = doc.StartTransaction())
            {
                foreach (var block in Blocks.Where(b => b.Changed.Count > 0))
                {
                    var br = tw.GetObjectRead<BlockReference>(block.Id);
                    foreach (ObjectId attId in br.AttributeCollection)
                    {
                        var att = tw.GetObjectWrite<AttributeReference>(attId);
                        if (!block.Changed.Contains(att.Tag)) continue;
                        att.TextString = block.Values[att.Tag];
                        count++;
                    }
                    block.Changed.Clear();
                }
                tw.Commit();
            }
            doc.Editor.WriteMessage($"\n{count} Attribute geändert.");
        }
    }
}
