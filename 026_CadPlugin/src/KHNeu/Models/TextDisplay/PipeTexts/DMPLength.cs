/*
 * Produces the pipe text showing the plan distance between the two shaft centers, with the prefix
 * D= by default and two decimals.
 */
using CadPlugin;
using CadPlugin.KHNeu.Views.Models;

namespace CadPlugin.KHNeu.Models.TextDisplay.PipeTexts
{
    /// <summary>
    /// Displays the 2D distance between the centers of both shafts
    /// </summary>
    class DMPLength : TextOptions
    {
        public override bool HasDigits => true;

        public DMPLength()
        {
            this.Description = "DMP Length";
            this.DefaultPrefix = "D=";
            this.Digits = 2;
        }

        /// <summary>
        /// Uses the shaft centers rather than the pipe end points, so the shaft radii are included:
        /// centers (0,0) and (3,4) give "5.00".
        /// </summary>
        public override string GetValue(TextDisplaySourceData data)
        {
            var p1 = data.Shaft1Data.Center;
            var p2 = data.Shaft2Data.Center;
            var distance = p1.GetDistanceTo(p2);
            var distanceString = distance.ToStringInvariant(this.Digits);

            return distanceString;
        }
    }
}
