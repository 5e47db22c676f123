/*
 * Message filter that swallows every left, right and middle mouse button message and every
 * key-down message before it is dispatched, and records in a public flag when Escape is pressed.
 * All other messages pass through unchanged.
 */
using System.Windows.Forms;

namespace SewageCommands
{
    public class MouseClickMessageFilter : IMessageFilter
    {
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_RBUTTONDBLCLK = 0x0206;
        public const int WM_MBUTTONDOWN = 0x0207;
        public const int WM_MBUTTONUP = 0x0208;
        public const int WM_MBUTTONDBLCLK = 0x0209;

        /// <summary>
        /// Becomes true on the first Escape key-down and stays true; nothing in this class resets
        /// it, so a caller reusing the filter must clear it.
        /// </summary>
        public bool bCanceled = false;

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                case WM_LBUTTONUP:
                case WM_LBUTTONDBLCLK:
                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                case WM_RBUTTONDBLCLK:
                case WM_MBUTTONDOWN:
                case WM_MBUTTONUP:
                case WM_MBUTTONDBLCLK:
                    System.Diagnostics.Debug.WriteLine("down");
                    // Returning true consumes the message, so the control under the cursor never
                    // receives the click.
                    return true;
                case WM_KEYDOWN:
                    // Masking with Keys.KeyCode keeps only the key-code bits of the value carried
                    // in WParam.
                    Keys keyCode = (Keys)(int)m.WParam & Keys.KeyCode;
                    if (m.Msg == WM_KEYDOWN && keyCode == Keys.Escape)
                    {
                        bCanceled = true;
                    }
                    return true;
            }            
            return false;
        }
    }
}
