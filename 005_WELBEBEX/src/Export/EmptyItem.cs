/*
 * A single-space cell that pads shorter columns to the full row count.
 */
namespace WELBEBEX.Export
{
    class EmptyItem : IDataItem
    {
        public string Item => " ";
    }
}
