/*
 * Pairs a group label with the nodes collected under it for display.
 */
using _draviTix.Models.NAS.Models.Core;
using System.Collections.Generic;

namespace _draviTix.ViewModel.PropertySearchModels;
internal class SearchGroup
{
    public string Name { get; set; }
    public List<NASItemNode> Nodes { get; set; }
}
