namespace CadPlugin
{
    /// <summary>
    /// One label as the settings store it (sewer planning and KHNeu): which text, how it is shown.
    /// </summary>
    [System.Serializable]
    public class LabelPersistence
    {
        public string LabelName { get; set; }
        public string DescriptionText { get; set; }
        public string PrefixText { get; set; }
        public string SuffixText { get; set; }
        public double TextSize { get; set; }
        public bool DrawJig { get; set; }
        public bool DrawFinal { get; set; }
        public int Digits { get; set; }
        public int Scale { get; set; }
        public ColorPersistence Color { get; set; }
    }
}
