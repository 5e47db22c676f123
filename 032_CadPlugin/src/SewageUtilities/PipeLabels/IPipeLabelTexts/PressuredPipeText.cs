/*
 * Builds the four label parts of a pressure pipe: rounded diameter times 1000, material, "PN" with
 * the absolute pipe pressure, and the absolute horizontal length. It shows no slope, and the
 * length is passed precision argument 1 rather than 2. Material and pressure carry a " - " long
 * form.
 */
using System;
using System.Collections.Generic;
using MyUtilities.Helpers;

namespace SewageUtilities.PipeLabels.IPipeLabelTexts
{
    public class PressuredPipeText
    {
        public static PressuredPipeText Instance { get; } = new PressuredPipeText();

        public IEnumerable<SingleText> GetTexts(PipeDataPressure pipe)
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
                t = "PN " + DoubleHelper.ToStringInvariant(Math.Abs(pipe.PipePressure), 1);
                items.Add(new SingleText(t, t + " - "));
            }

            //Item 4
            {
                t = DoubleHelper.ToStringInvariant(Math.Abs(pipe.Length2d), 1);

                items.Add(new SingleText(t, true));
            }
            return items;
        }
    }
}
