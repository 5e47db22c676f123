using CadPlugin;

namespace CadPlugin.KHNeu.Models.TextDisplay.ShaftsTexts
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
    /// Displays the cover height (DMP) of the end shaft
    /// </summary>
    class ShaftCover : TextOptions
    {
        public override bool HasDigits => true;

        public ShaftCover()
        {
            this.Description = "Deckelhöhe";
            this.DefaultPrefix = "DH=";
            this.Digits = 2;
        }

        public override string GetValue(TextDisplaySourceData data) => data.Shaft2Data.HeightDMP.ToStringInvariant(this.Digits);
    }

    /// <summary>
    /// Displays the depth of the end shaft (DMP - SMP)
    /// </summary>
    class ShaftDepth : TextOptions
    {
        public override bool HasDigits => true;

        public ShaftDepth()
        {
            this.Description = "Tiefe";
            this.DefaultPrefix = "T=";
            this.Digits = 2;
        }

        public override string GetValue(TextDisplaySourceData data) => (data.Shaft2Data.HeightDMP - data.Shaft2Data.HeightSMP).ToStringInvariant(this.Digits);
    }

    /// <summary>
    /// Displays the angle between the previous pipe and the current one at the start shaft
    /// </summary>
    class ShaftPipeAngle : TextOptions
    {
        public override bool HasDigits => true;

        public ShaftPipeAngle()
        {
            this.Description = "Winkel";
            this.DefaultPrefix = "W=";
            this.Digits = 1;
        }

        public override bool TextExists(TextDisplaySourceData data) => data.PreviousPipe != null;

        public override string GetValue(TextDisplaySourceData data)
        {
            var previous = data.PreviousPipe.Point1.GetVectorTo(data.PreviousPipe.Point2).GetAs2d();
            var current = data.PipeData.Point1.GetVectorTo(data.PipeData.Point2).GetAs2d();
            return previous.GetAngleDeg(current).ToStringInvariant(this.Digits) + "°";
        }
    }

    /// <summary>
    /// Displays the invert height (SMP) of the end shaft
    /// </summary>
    class ShaftPipeOut : TextOptions
    {
        public override bool HasDigits => true;

        public ShaftPipeOut()
        {
            this.Description = "Sohlhöhe";
            this.DefaultPrefix = "SH=";
            this.Digits = 2;
        }

        public override string GetValue(TextDisplaySourceData data) => data.Shaft2Data.HeightSMP.ToStringInvariant(this.Digits);
    }
}
