/*
 * Shaft labels: each subclass formats one height of the shaft in a DisplaySelectedData with Digits
 * decimals, and its constructor sets the description and drawing flags. The shared TextExists
 * check leaves every label here empty when no shaft is given.
 */
using CadPlugin.Sewage.Plannings;

namespace CadPlugin.Sewage.Plannings.Texts.Shafts
{
    public abstract class ShaftText : TextDisplaySingle, ITextDecimals
    {
        public int Digits { get; set; } = 2;
        public override bool TextExists(DisplaySelectedData data) => data.ShaftData != null;
    }

    public class ShaftCover : ShaftText
    {
        public ShaftCover() { Description = "DH"; }
        protected override string GetValue(DisplaySelectedData data) => data.ShaftData.CoverHeight.ToStringInvariant(Digits);
    }

    public class ShaftTerrain : ShaftText
    {
        /// <summary>
        /// Terrain and bottom heights are kept out of the final drawing (DrawAsFinal false) but,
        /// with DrawInJig left true, are still shown while placing.
        /// </summary>
        public ShaftTerrain() { Description = "GH"; DrawAsFinal = false; }
        protected override string GetValue(DisplaySelectedData data) => data.ShaftData.TerrainHeight.ToStringInvariant(Digits);
    }

    public class ShaftPipeOut : ShaftText
    {
        public ShaftPipeOut() { Description = "SH"; }
        protected override string GetValue(DisplaySelectedData data) => data.ShaftData.PipeOutHeight.ToStringInvariant(Digits);
    }

    public class ShaftBottom : ShaftText
    {
        public ShaftBottom() { Description = "BH"; DrawAsFinal = false; }
        protected override string GetValue(DisplaySelectedData data) => data.ShaftData.BottomHeight.ToStringInvariant(Digits);
    }

    public class ShaftDepth : ShaftText
    {
        public ShaftDepth() { Description = "T="; }
        /// <summary>
        /// Depth is terrain minus bottom, so terrain 102.50 and bottom 100.00 read "T= 2.50".
        /// </summary>
        protected override string GetValue(DisplaySelectedData data) => (data.ShaftData.TerrainHeight - data.ShaftData.BottomHeight).ToStringInvariant(Digits);
    }
}
