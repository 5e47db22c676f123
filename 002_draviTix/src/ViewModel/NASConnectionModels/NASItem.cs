/*
 * One named connection entry of a group: the connection keys merged under that name, and the group
 * that owns it.
 */
using _draviTix.Models.NAS.Models.Core;

namespace _draviTix.ViewModel.NASConnectionModels
{
    internal class NASItem
    {
        public string NASName { get; set; }
        public List<string> Ids { get; } = new();
        public NASItemGroup Parent { get; set; }
    }
}
