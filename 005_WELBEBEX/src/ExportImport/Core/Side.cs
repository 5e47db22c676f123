/*
 * Axis side, where Left is 1 and Right is 2, so 0 names neither side.
 */
namespace WELBEBEX.ExportImport.Core
{
    public enum Side
    {
        Left = 1,
        Right
    }
}
