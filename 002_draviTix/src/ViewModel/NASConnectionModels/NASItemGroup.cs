/*
 * Display group for one definition name: its key, first node's type name, nodes, their ids, and
 * merged input and output entries.
 */
using _draviTix.Models.NAS.Models.Core;

namespace _draviTix.ViewModel.NASConnectionModels
{
    internal class NASItemGroup
    {
        public string Name { get; set; }
        public string LoadType { get; set; }
        public List<NASItemNode> Sources { get; } = new();
        public List<string> NASIds { get; } = new();
        public List<NASItem> Input { get; } = new();
        public List<NASItem> Output { get; } = new();
    }
}
