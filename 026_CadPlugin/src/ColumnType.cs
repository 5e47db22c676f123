namespace CadPlugin
{
    /// <summary>
    /// What a column of an area or length table shows; stored as its number in the drawing and the
    /// settings, so the values must not change.
    /// </summary>
    public enum ColumnType
    {
        Header = 0,
        Area = 1,
        Length = 2,
        Hoehe = 3,
        Breite = 4,
    }
}
