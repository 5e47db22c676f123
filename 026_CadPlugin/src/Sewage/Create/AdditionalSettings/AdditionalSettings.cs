/*
 * Keeps sewage drawing options in one lazily created shared instance and opens a modal settings
 * dialog. The arrow flags start off, while the angle display starts on.
 */
using CadPlugin.Sewage.Plannings;
using System.Drawing;
using System.Windows.Forms;

namespace CadPlugin.Sewage.Create.AdditionalSettings
{
    internal class SettingsController
    {
        private SettingsView view;

        private SettingsController()
        {
            view = new SettingsView();
        }

        internal static void Start()
        {
            var c = new SettingsController();
            // ShowDialog blocks the caller until the dialog is closed.
            c.view.ShowDialog();
        }
    }

    internal class AdditionalSettings
    {
        private static AdditionalSettings __Instance;
        internal TextDisplayOrdered TextOrder { get; private set; }
        internal Color ArrowColor { get; set; }
        internal bool DrawArrowOnPipe { get; set; }
        internal bool DrawArrowInText { get; set; }
        internal bool ShowAngle { get; set; }

        public static AdditionalSettings Instance { get { 
                // The first read creates the object, and later reads return that same object.
                if (__Instance == null) { __Instance = new AdditionalSettings(); }
                return __Instance;
            } }

        private AdditionalSettings() {
            TextOrder = new TextDisplayOrdered();
            // The colour is copied when the instance is built, so later changes to
            // DefaultTextColor do not reach it.
            ArrowColor = DefaultTextColor;
            ShowAngle = true;
        }

        public static Color DefaultTextColor = Color.Black;
    }
}
