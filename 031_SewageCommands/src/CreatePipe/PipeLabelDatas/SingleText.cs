/*
 * Holds one label text in two variants, with and without a minus, and exposes the chosen one as
 * SelectedText. The one-string constructor uses the same text for both variants. The two-string
 * constructor starts with the with-minus variant selected. UseShorterText and UseLongerText switch
 * between the without-minus and with-minus variants.
 */
namespace SewageCommands.CreatePipe.PipeLabelDatas;
internal class SingleText
{
    public bool AllowLineBreak { get; private set; } = true;

    public string? SelectedText { get; private set; }
    private string? TextIncludeMinus { get; set; }
    private string? TextExcludeMinus { get; set; }

    public SingleText(string text, bool allowBreak = true)
    {
        TextIncludeMinus = TextExcludeMinus = SelectedText = text;
        this.AllowLineBreak = allowBreak;
    }
    public SingleText(string textWithoutMinus, string textWithMinus, bool allowBreak = true)
    {
        TextIncludeMinus = textWithMinus;
        TextExcludeMinus = textWithoutMinus;
        SelectedText = this.TextIncludeMinus;
        this.AllowLineBreak = allowBreak!;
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
