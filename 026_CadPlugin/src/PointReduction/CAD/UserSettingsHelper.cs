/*
 * Asks the user for a height delta and a semicolon-separated list of tile sizes and builds
 * UserSettings from them, or returns null when either prompt is not answered with OK.
 */
using Bricscad.EditorInput;
using System;
using System.Linq;
using System.Text;

namespace CadPlugin.PointReduction.CAD
{
    internal class UserSettingsHelper
    {
        /// <summary>
        /// Static, so the last entered values serve as defaults on the next call during the
        /// session.
        /// </summary>
        private static double LastHeightDelta = 0.3;
        private static string LastTableCellWidth = "2";
        public static UserSettings GetUserSettings(Editor ed)
        {
            UserSettings res = new UserSettings();
            PromptDoubleOptions doubleOptions = new PromptDoubleOptions("Delta-Z-Höhe");
            doubleOptions.DefaultValue = LastHeightDelta;
            PromptDoubleResult continueResult = ed.GetDouble(doubleOptions);
            if (continueResult.Status != PromptStatus.OK) return null;
            res.HeightDelta = continueResult.Value;
            LastHeightDelta = res.HeightDelta;

            PromptStringOptions stringOptions = new PromptStringOptions("Kachel-Grösse (2;2): ");
            stringOptions.DefaultValue = LastTableCellWidth;

            PromptResult resp = ed.GetString(stringOptions);
            if (resp.Status != PromptStatus.OK) return null;
            string[] stringValues = resp.StringResult.Split(';');
            if (stringValues?.Any() != true) return null;
            res.FieldLength.Clear();
            double lastVal = -1;
            foreach(var s in stringValues)
            {
                // Parts that fail invariant parsing are skipped. dropFirst is set when a value
                // repeats the previous positive one within 0.0001: "2;2" gives (2, false) then (2,
                // true), and "2;3;3" gives (2, false), (3, false), (3, true).
                if(DoubleHelper.TryParseInvariant(s, out var value))
                {
                    bool dropFirst = lastVal > 0 && Math.Abs(value - lastVal) < 0.0001;
                    res.FieldLength.Add(new PointsTableCellSettings(value, dropFirst));
                    lastVal = value;

                }
            }
            // The raw text is remembered even if some parts were skipped; if none parsed, a single
            // cell of 1 is used and "1" becomes the next default.
            LastTableCellWidth = resp.StringResult;
            if(res.FieldLength.Count == 0)
            {
                res.FieldLength.Add(new PointsTableCellSettings(1, false));
                LastTableCellWidth = "1";
            }
            return res;
        }

    }
}
