/*
 * Produces the pipe text labelled A-Höhe, the height of the pipe's end point formatted with Digits
 * decimals (two by default).
 */
using CadPlugin;
using CadPlugin.KHNeu.Views.Models;

namespace CadPlugin.KHNeu.Models.TextDisplay.PipeTexts
{
    /// <summary>
    /// Displays the pipe input height (A-Höhe)
    /// </summary>
    class PipeIn : TextOptions
    {
        public override bool HasDigits => true;

        public PipeIn()
        {
            this.Description = "A-Höhe";
            this.Digits = 2;
        }

        /// <summary>
        /// Reads only PipeData.Point2, the pipe end at the downstream shaft, so an end Z of 99.5
        /// gives "99.50".
        /// </summary>
        public override string GetValue(TextDisplaySourceData data)
        {
            var distance = data.PipeData.Point2.Z;
            var distanceString = distance.ToStringInvariant(this.Digits);
            return distanceString;
        }
    }
}
