/*
 * Bundles everything a TextOptions may read to build a label: the current pipe model, the
 * committed shaft and pipe data, the previous pipe and the second shaft's model.
 */
using CadPlugin.KHNeu.Models.Datas;
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using MyUtilities.Geometry;
using SharedUtilities;

namespace CadPlugin.KHNeu.Models.TextDisplay
{
    public class TextDisplaySourceData
    {
        /// <summary>
        /// pipe has diamter, slope, segments etc
        /// </summary>
        public PipeModel CurrentPipe { get; set; }

        public ShaftData Shaft1Data { get; set; }
        public ShaftData Shaft2Data { get; set; }
        public PipeData PipeData { get; set; }
        public PipeData PreviousPipe { get; set; }

        //altitude, surface points etc
        public ShaftModel Shaft2Model { get; set; }
    }
}
