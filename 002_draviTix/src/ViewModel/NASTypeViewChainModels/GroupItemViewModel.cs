/*
 * Carries one settable list of item nodes for display as a group.
 */
using _draviTix.Models.NAS.Models.Core;
using System.Collections.Generic;

namespace _draviTix.ViewModel.NASTypeViewChainModels;
internal class GroupItemViewModel
{
    public List<NASItemNode> Items { get; set; }
}
