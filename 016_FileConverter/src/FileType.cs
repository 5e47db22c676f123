namespace FileConverter
{
    /// <summary>
    /// Supported input formats.
    /// </summary>
    public enum FileType
    {
        LandXML,
        D40,
        D21,
        /// <summary>A D40 axis with its D21 profile, given together as one source.</summary>
        Format021,
    }
}
