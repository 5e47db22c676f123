/*
 * The text of one table cell, which ExportTable measures and centres.
 */
namespace WELBEBEX.Export
{
    interface IDataItem
    {
        string Item { get; }
    }
}
