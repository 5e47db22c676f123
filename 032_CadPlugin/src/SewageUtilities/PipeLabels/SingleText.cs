/*
 * Holds one label item with a long and a short text; the layout calls UseShorterText on an item
 * before a line break. SelectedText starts as the long form.
 */
namespace SewageUtilities.PipeLabels
{
    public class SingleText
    {
        public string SelectedText { get; private set; }
        private string TextIncludeMinus { get; set; }
        private string TextExcludeMinus { get; set; }
        public bool AllowLineBreak { get; private set; } = true;

        public SingleText(string text, bool allowBreak = true)
        {
            SelectedText = TextIncludeMinus = TextExcludeMinus = text;
            AllowLineBreak = allowBreak;
        }

        /// <summary>
        /// The short text comes first, the long second; with the one-text constructor both forms
        /// are equal, so switching changes nothing.
        /// </summary>
        public SingleText(string textWithoutMinus, string textWithMinus, bool allowBreak = true)
        {
            TextIncludeMinus = textWithMinus;
            TextExcludeMinus = textWithoutMinus;
            SelectedText = TextIncludeMinus;
            AllowLineBreak = allowBreak;
        }

        public void UseShorterText()
        {
            SelectedText = TextExcludeMinus;
        }

        public void UseLongerText()
        {
            SelectedText = TextIncludeMinus;
        }
    }

}
