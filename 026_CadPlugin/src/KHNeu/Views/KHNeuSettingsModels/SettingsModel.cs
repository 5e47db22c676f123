using System.Collections.Generic;

namespace CadPlugin.KHNeu.Views.KHNeuSettingsModels
{
    /// <summary>
    /// The settings window's model: the number formats a label's decimals are chosen from.
    /// </summary>
    public class SettingsModel : Notify
    {
        /// <summary>Index = number of decimals.</summary>
        public static List<string> Digits { get; } = new List<string> { "0", "0.0", "0.00", "0.000", "0.0000", "0.00000" };
    }
}
