/*
 * One type group's padded input and output rows; HasAnyChain is false when both lists are null or
 * empty.
 */
namespace _draviTix.ViewModel.NASTypeViewChainModels
{
    internal class NASTypeGroupChainViewModel
    {
        public string GroupName { get; set; }
        public bool HasAnyChain => Inputs?.Any() == true || Outputs?.Any() == true;
        public List<GroupItemViewModel> Inputs { get; set; }
        public List<GroupItemViewModel> Outputs { get; set; }
    }
}
