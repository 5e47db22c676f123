namespace FileConverter
{
    /// <summary>
    /// Supported input formats.
    /// </summary>
    public enum FileType
    {
        LandXML,
        DA40,
        DA21,
    }
}
