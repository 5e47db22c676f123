using CadPlugin;

namespace CadPlugin.KHNeu.Models.TextDisplay.PipeTexts
{
    /// <summary>
    /// A free text: only its prefix and suffix are shown
    /// </summary>
    class CustomText : TextOptions
    {
        public CustomText()
        {
            this.Description = "Text";
        }

        public override string GetValue(TextDisplaySourceData data) => "";
    }

    /// <summary>
    /// Displays the pipe output height (E-Höhe) at the start shaft
    /// </summary>
    class PipeOut : TextOptions
    {
        public override bool HasDigits => true;

        public PipeOut()
        {
            this.Description = "E-Höhe";
            this.Digits = 2;
        }

        // The E-Höhe is read from the Z of the pipe's first point.
        public override string GetValue(TextDisplaySourceData data) => data.PipeData.Point1.Z.ToStringInvariant(this.Digits);
    }

    /// <summary>
    /// Displays the number of pipe segments (start and end piece included)
    /// </summary>
    class SegmentsCount : TextOptions
    {
        public SegmentsCount()
        {
            this.Description = "Segments";
            this.DefaultPrefix = "n=";
        }

        public override bool TextExists(TextDisplaySourceData data) => data.CurrentPipe?.UseSegments ?? false;

        public override string GetValue(TextDisplaySourceData data) => System.Linq.Enumerable.Count(data.PipeData.Segments).ToString();
    }
}
