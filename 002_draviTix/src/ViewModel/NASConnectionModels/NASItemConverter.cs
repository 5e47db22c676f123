/*
 * Turns a loaded NAS into display groups. Nodes are grouped by their definition's name id, and
 * nodes without a definition go under "[none]". Each group gathers its nodes, their ids, and input
 * and output connections merged by the connected node's name. A private accumulator is filled in
 * one pass, then copied into NASItemGroup objects sorted by name, whose items get their Parent
 * set.
 */
using _draviTix.Models.NAS.Models.Core;

namespace _draviTix.ViewModel.NASConnectionModels
{
    internal class NASItemConverter
    {
        /// <summary>
        /// Per-key accumulator that exists only during GetItems.
        /// </summary>
        private class Group
        {
            public string TypeName { get; set; }
            public List<NASItemNode> Sources { get; } = new();
            public List<string> Ids { get; } = new();
            public List<NASItem> Input { get; } = new();
            public List<NASItem> Output { get; } = new();
        }

        public static List<NASItemGroup> GetItems(LoadedNAS nas)
        {
            var groups = new Dictionary<string, Group>();

            for (var i = 0; i < nas.Nodes.Count; i++)
            {
                var curr = nas.Nodes[i];
                var groupKey = curr.Definition?.Name.Id ?? "[none]";
                // Only the runtime type of a group's first node sets its TypeName; later nodes
                // with the same key but another class do not change it.
                var typeName = curr.GetType().Name;
                
                if (!groups.ContainsKey(groupKey))
                {
                    groups.Add(groupKey, new Group() { TypeName = typeName });
                }

                var group = groups[groupKey];
                group.Ids.Add(curr.Id);
                group.Sources.Add(curr);

                var input = group.Input;
                var output = group.Output;

                foreach (var connectedInput in curr.InputNodes)
                {
                    // Connections are merged by the connected node's definition name id, falling
                    // back to its ToString. Example: two nodes of one group that both take input
                    // from nodes named P give one input item P holding both connection keys.
                    var name = connectedInput.Value.Item1?.Definition?.Name.Id ?? connectedInput.Value.Item1.ToString();
                    // Linear search for each connection, using ordinal string equality on the
                    // name.
                    var input_item = input.FirstOrDefault(x => x.NASName == name);
                    if (input_item == null)
                    {
                        input_item = new NASItem() { NASName = name };
                        input.Add(input_item);
                    }

                    input_item.Ids.Add(connectedInput.Key);

                }

                foreach (var connectedOutput in curr.OutputNodes)
                {
                    var name = connectedOutput.Value.Item1?.Definition?.Name.Id ?? connectedOutput.Value.Item1.ToString();
                    var output_item = output.FirstOrDefault(x => x.NASName == name);
                    if (output_item == null)
                    {
                        output_item = new NASItem() { NASName = name };
                        output.Add(output_item);
                    }

                    output_item.Ids.Add(connectedOutput.Key);
                }
                
            }

            
            
            // Name keeps the dictionary key, which the loop below uses to find each group again;
            // OrderBy uses the default string comparer.
            var items = groups.Select(x => new NASItemGroup()
            {
                Name = x.Key,
                LoadType = x.Value.TypeName
            }).OrderBy(x => x.Name).ToList();

            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var group = groups[item.Name];
                item.Sources.AddRange(group.Sources);
                item.NASIds.AddRange(group.Ids);
                item.Input.AddRange(group.Input);
                item.Output.AddRange(group.Output);
                // Back-references are set after copying so the selection setters can find an
                // item's owning group.
                item.Input.ForEach(x => x.Parent = item);
                item.Output.ForEach(x => x.Parent = item);
            }

            return items;
        }
    }
}
