namespace SewageUtilities.Pipes
{
    /// <summary>
    /// Kind of water a pipe carries (ISYBAU Entwässerungsart).
    /// </summary>
    public enum PipeWaterType
    {
        SCHMUTZWASSER,
        REGENWASSER,
        MISCHWASSER,
        /// <summary>Not assigned: no ISYBAU code.</summary>
        Neutral
    }

    /// <summary>
    /// Free-flow or pressure pipe.
    /// </summary>
    public enum PipePressureSystem
    {
        Freispiegelleitung,
        Druckleitung
    }
}
