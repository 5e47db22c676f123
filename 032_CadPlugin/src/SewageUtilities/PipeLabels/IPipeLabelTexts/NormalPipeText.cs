/*
 * Builds the four label parts of an ordinary pipe: rounded diameter times 1000, material, absolute
 * horizontal length and absolute slope in per mille. Material and length start in their long form
 * ending in " - ", and the layout swaps an item to its short form when a line break follows it.
 */
using System;
using System.Collections.Generic;
using MyUtilities.Helpers;

namespace SewageUtilities.PipeLabels.IPipeLabelTexts
{
    public class NormalPipeText
    {
        public static NormalPipeText Instance { get; } = new NormalPipeText();

        public IEnumerable<SingleText> GetTexts(PipeData pipe)
        {
            string t;
            var items = new List<SingleText>();
            //Item 1
            {
                t = ((int)Math.Round(pipe.Diameter * 1000)) + " "; //Not dependent on prefix
                items.Add(new SingleText(t, false));
            }

            //Item 2
            {
                t = pipe.Material + " ";
                items.Add(new SingleText(t, t + " - "));

            }

            //Item 3
            {
                // The ?? turns a null from the helper into an empty item instead of a null text.
                t = (DoubleHelper.ToStringInvariant(Math.Abs(pipe.Length2d), 2)) ?? "";
                items.Add(new SingleText(t, t + " - "));

            }

            //Item 4
            {
                t = DoubleHelper.ToStringInvariant(Math.Abs(pipe.SlopePermill), 1) + "‰";
                items.Add(new SingleText(t, true));
            }


            return items;
        }
    }
}
