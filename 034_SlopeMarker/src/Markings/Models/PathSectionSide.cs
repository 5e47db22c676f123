namespace SlopeMarker.Markings.Models
{
    /// <summary>
    /// Chooses which edge of a path section is the source; the other edge is the target.
    /// </summary>
    public enum PathSectionSide
    {
        /// <summary>
        /// This represents the left side of the geometric path.
        /// </summary>
        Left,
        /// <summary>
        /// This represents the right side of the geometric path.
        /// </summary>
        Right
    }
}
