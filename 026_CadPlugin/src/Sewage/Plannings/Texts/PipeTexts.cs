/*
 * Pipe labels: each subclass reads one value from the pipe in a DisplaySelectedData and formats it
 * with Digits decimals through ToStringInvariant. Its constructor sets the description prefix and
 * the drawing flags. TextDisplaySingle.GetText joins description, value and suffix, and the shared
 * TextExists check makes every label here empty when no pipe is given.
 */
using CadPlugin.Sewage.Plannings;

namespace CadPlugin.Sewage.Plannings.Texts.Pipes
{
    public abstract class PipeText : TextDisplaySingle, ITextDecimals
    {
        public int Digits { get; set; } = 2;
        /// <summary>
        /// This check guards every GetValue below, because they read PipeData without a null check
        /// of their own.
        /// </summary>
        public override bool TextExists(DisplaySelectedData data) => data.PipeData != null;
    }

    public class PipeDiameter : PipeText
    {
        public PipeDiameter() { Description = "DN"; Digits = 0; }
        /// <summary>
        /// The diameter is scaled by 1000 and shown with no decimals, so a diameter of 0.4 reads
        /// "DN 400".
        /// </summary>
        protected override string GetValue(DisplaySelectedData data) => (data.PipeData.Diameter * 1000).ToStringInvariant(Digits);
    }

    public class PipeSlope : PipeText, IDisplayScaled
    {
        public DisplayScale Scale { get; set; } = DisplayScale.Percent;
        public PipeSlope() { Description = "I="; }
        /// <summary>
        /// Slope is a ratio: with two digits, 0.015 reads "I= 1.50 %" in Percent scale and "I=
        /// 15.00 ‰" in Permille.
        /// </summary>
        protected override string GetValue(DisplaySelectedData data) => Scale == DisplayScale.Percent
            ? (data.PipeData.Slope * 100).ToStringInvariant(Digits) + " %"
            : (data.PipeData.Slope * 1000).ToStringInvariant(Digits) + " ‰";
    }

    public class PipeLength2d : PipeText
    {
        public PipeLength2d() { Description = "L="; }
        protected override string GetValue(DisplaySelectedData data) => data.PipeData.Direction.GetAs2d().Length.ToStringInvariant(Digits);
    }

    public class PipeLength3d : PipeText
    {
        public PipeLength3d() { Description = "L3d="; DrawAsFinal = false; }
        protected override string GetValue(DisplaySelectedData data) => data.PipeData.Direction.Length.ToStringInvariant(Digits);
    }

    /// <summary>Height where the pipe leaves the start shaft; drawn at the pipe start.</summary>
    public class PipeOut : PipeText
    {
        public PipeOut() { Description = "A="; DrawInJig = false; }
        protected override string GetValue(DisplaySelectedData data) => data.PipeData.StartPoint.Z.ToStringInvariant(Digits);
    }

    /// <summary>Height where the pipe enters the end shaft; drawn at the pipe end.</summary>
    public class PipeIn : PipeText
    {
        public PipeIn() { Description = "E="; DrawInJig = false; }
        protected override string GetValue(DisplaySelectedData data) => data.PipeData.EndPoint.Z.ToStringInvariant(Digits);
    }
}
