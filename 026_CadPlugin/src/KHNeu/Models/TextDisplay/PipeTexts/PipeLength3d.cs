/*
 * Produces the pipe text labelled Länge 3D, the straight distance between the pipe's start and end
 * points including the height difference.
 */
using CadPlugin;
using CadPlugin.KHNeu.Views.Models;

namespace CadPlugin.KHNeu.Models.TextDisplay.PipeTexts
{
    /// <summary>
    /// Displays 3D pipe length
    /// </summary>
    class PipeLength3d : TextOptions
    {
        public override bool HasDigits => true;

        public PipeLength3d()
        {
            this.Description = "Länge 3D";
            this.Digits = 2;
        }
        
        /// <summary>
        /// A plan length of 3 with a drop of 4 gives "5.00", whereas PipeLength2d would show 3.00
        /// for the same pipe.
        /// </summary>
        public override string GetValue(TextDisplaySourceData data)
        {
            var distance = data.PipeData.Point1.GetVectorTo(data.PipeData.Point2).Length;
            var distanceString = distance.ToStringInvariant(this.Digits);

            return distanceString;
        }
    }
}
