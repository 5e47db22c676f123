/*
 * Inverts stage data whose end length is below its start length, and on Revert inverts it back and
 * reverses the result points.
 */
using FileConverter.Models.LandXML.Calculations.Stages;

namespace FileConverter.Clothoide.Calculations.Stages
{
    internal class Stage1_Reverse
    {
        /// <summary>
        /// Remembered from Apply; Revert must use the same instance.
        /// </summary>
        bool isReversed = false;
        public void Apply(ClothoideStageData data)
        {
            if (data.EndL < data.StartL)
            {
                isReversed = true;
                data.Invert();
            }
        }

        public void Revert(ClothoideStageData data, ClothoideResult result)
        {
            if (isReversed)
            {
                data.Invert();
                result.ReversePoints();
            }

        }
    }
}
