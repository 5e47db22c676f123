namespace CadPlugin.Sewage.Pipe3dProfiles
{
    /// <summary>
    /// Cross-section shapes of pipes (ISYBAU S104/G205 profile types mapped by PipeProfileIsybauConverter).
    /// </summary>
    public enum PipeProfile
    {
        Other,
        Circle,
        Egg,
        EggUnequal,
        Mouth,
        MouthUnequal,
        RectangleArc,
        RectangleClosed,
        RectangleOpen,
        Ring,
        Trapez,
        TrapezDouble,
        /// <summary>Open channel (Rinne/Gerinne edges); drawn with the circle builder like Other.</summary>
        TROUGH
    }
}
