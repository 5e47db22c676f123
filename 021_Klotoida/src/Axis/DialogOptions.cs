namespace Klotoida.Axis
{
    /// <summary>
    /// Values of the dialogs' SelectedOption: 0 after Cancel or any other close, 1 after OK.
    /// </summary>
    public static class DialogOptions
    {
        public const int Closed = 0;
        public const int Ok = 1;
    }
}
