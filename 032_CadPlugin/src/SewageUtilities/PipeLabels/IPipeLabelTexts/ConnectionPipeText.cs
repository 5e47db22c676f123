/*
 * Builds the three label parts of a connection pipe: the diameter times 1000 rounded to an integer
 * (0.25 gives "250 "), the material with a longer " - " form, and the absolute slope in per mille.
 * The diameter part allows no line break after it.
 */
using MyUtilities.Helpers;
using System;
using System.Collections.Generic;

namespace SewageUtilities.PipeLabels.IPipeLabelTexts
{
    public class ConnectionPipeText
    {
        public static ConnectionPipeText Instance { get; } = new ConnectionPipeText();

        public IEnumerable<SingleText> GetTexts(PipeData pipe)
        {
            string t;
            var items = new List<SingleText>();
            //Item 1
            {
                t = ((int)Math.Round(pipe.Diameter * 1000)) + " ";
                items.Add(new SingleText(t, false));
            }

            //Item 2
            {
                t = pipe.Material + " ";
                items.Add(new SingleText(t, t + " - "));

            }

            //Item 3
            {
                t = DoubleHelper.ToStringInvariant(Math.Abs(pipe.SlopePermill), 1) + "‰";
                items.Add(new SingleText(t, true));

            }

            return items;
        }
    }
}
