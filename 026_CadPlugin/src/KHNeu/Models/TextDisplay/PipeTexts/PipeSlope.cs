/*
 * Produces the pipe slope text, prefixed N= by default, in percent or per mille according to the
 * selected Scale.
 */
using System;

using CadPlugin;
using CadPlugin.KHNeu.Views.Models;

namespace CadPlugin.KHNeu.Models.TextDisplay.PipeTexts
{
    /// <summary>
    /// Displays the pipe slope
    /// </summary>
    class PipeSlope : TextOptions
    {
        public override bool HasDigits => true;
        public override bool HasScale => true;

        public PipeSlope()
        {
            this.Description = "Neigung";
            this.DefaultPrefix = "N=";
            this.Digits = 2;
            this.Scale = DisplayScale.Percent;
        }

        /// <summary>
        /// CurrentSlope already holds percent, so the percent scale multiplies by 1 and the per
        /// mille scale by 10: 1.5 gives "1.50 %" or "15.00 ‰". The absolute value is shown, so a
        /// falling pipe reads as positive.
        /// </summary>
        public override string GetValue(TextDisplaySourceData data)
        {
            int divider = 0;
            string addon = "";
            switch (this.Scale)
            {
                case DisplayScale.Percent:
                    divider = 1;
                    addon = "%";
                    break;
                case DisplayScale.Permille:
                    divider = 10;
                    addon = "‰";
                    break;
            }

            var slope = data.CurrentPipe.CurrentSlope * divider;
            var slopeAbs = Math.Abs(slope);
            var slopeText = slopeAbs.ToStringInvariant(this.Digits) + " " + addon;
            return slopeText;
        }
    }
}
