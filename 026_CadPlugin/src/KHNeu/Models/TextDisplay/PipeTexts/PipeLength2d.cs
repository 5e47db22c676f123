using System;
using System.Linq;

using CadPlugin;
using CadPlugin.KHNeu.Views.Models;

namespace CadPlugin.KHNeu.Models.TextDisplay.PipeTexts
{
    /// <summary>
    /// Displays 2D pipe length from start to end of pipe
    /// </summary>
    class PipeLength2d : TextOptions
    {
        /// <summary>
        /// Digits set in the constructor controls how many decimals the value is rounded to.
        /// </summary>
        public override bool HasDigits => true;

        public PipeLength2d()
        {
            this.Description = "Länge 2D";
            this.DefaultPrefix = "L=";
            this.Digits = 2;
        }

        public override string GetValue(TextDisplaySourceData data)
        {
            // Uses only X and Y of the pipe end points, so any height difference is ignored.
            var p1 = data.PipeData.Point1;
            var p2 = data.PipeData.Point2;
            var dx = p2.X - p1.X;
            var dy = p2.Y - p1.Y;
            var distance = Math.Sqrt(dx * dx + dy * dy);
            var distanceString = distance.ToStringInvariant(this.Digits);

            return distanceString;
        }
    }
}
