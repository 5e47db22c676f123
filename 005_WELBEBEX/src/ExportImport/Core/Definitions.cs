/*
 * Marker characters and column separator of the slope text format.
 */
namespace WELBEBEX.ExportImport.Core
{
    internal class Definitions
    {
        public const char LineCommentChar = '#';
        public const char LineStationChar = 's';
        public const char ColumnSeparator = '|';
    }
}
