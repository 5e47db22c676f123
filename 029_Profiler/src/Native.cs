namespace Profiler
{
    /// <summary>
    /// Win32 window message numbers the main window's message filters listen for.
    /// </summary>
    internal static class Native
    {
        internal enum Message
        {
            WM_KEYDOWN = 0x0100,
            WM_LBUTTONDOWN = 0x0201
        }
    }
}
