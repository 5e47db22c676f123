using CadPlugin.HatchToolbars.Persistence;

namespace CadPlugin.HatchToolbars.PrefixView
{
    static class PrefixDialogView
    {
        /// <summary>Asks for the label prefix of the attribute; a new prefix is written into its label.</summary>
        public static void ShowDialog(Data.Attribute attribute)
        {
            var prefix = PrefixForm.Ask(attribute.Prefix, DataPersistence.GetPrefixHistory(), DataPersistence.SavePrefixHistory);
            if (prefix != null)
                attribute.SetNewPrefix(prefix, true);
        }
    }
}
