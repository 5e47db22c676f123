/*
 * Makes the pipe and shaft view almost transparent while Shift is held, so the drawing behind it
 * can be seen.
 */
using System.Windows.Forms;

namespace CadPlugin.Sewage.Create
{
    class PipeCreateViewVisibleManager
    {
        private PipeShaftView View;

        public PipeCreateViewVisibleManager(PipeShaftView view)
        {
            View = view;

            view.KeyDown += View_KeyDown;
            view.KeyUp += View_KeyUp;
        }

        private void View_KeyUp(object sender, KeyEventArgs e)
        {
            // The release of any key restores full opacity, not only the release of Shift.
            View.Opacity = 1;
        }

        private void View_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ShiftKey)
            {
                View.Opacity = 0.05;
            }
        }
    }
}
