using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;

namespace BlocksAttributes
{
    /// <summary>
    /// Block element commands for other modules (028 refreshes the frames, hatches and leaders of
    /// its labels after drawing them).
    /// </summary>
    public static class BlockCommands
    {
        /// <summary>Refreshes the block elements of all blocks of the active drawing (BLOCKELEMENTSREFRESH).</summary>
        public static void AllBlocksRefresh(Document doc, Database db, Editor ed) => AttributePlugin.RefreshBlockElements();
    }
}
