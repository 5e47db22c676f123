using System;
using CadPlugin.HatchToolbars.Persistence;

namespace CadPlugin.HatchToolbars
{
    /// <summary>The hatch toolbar: its stamps are hatch entries, kept in the HatchToolbar settings.</summary>
    public class Toolbar : ToolbarForm<SingleHatchData>
    {
        /// <summary>
        /// The collapsed state is read once, when the toolbar is built.
        /// </summary>
        public Toolbar() : base("Flächen", DataPersistence.GetHatchData, DataPersistence.SaveHatchData, () => new SingleHatchData(),
            x => new SingleHatchData(x), SingleHatchViewController.Show, SaveOpened,
            DataPersistence.LoadButtonsPanelCollapsed(), DataPersistence.SaveButtonsPanelCollapsed) { }

        /// <summary>
        /// HatchSelected only forwards to the base Selected event.
        /// </summary>
        public event Action<SingleHatchData> HatchSelected
        {
            add => Selected += value;
            remove => Selected -= value;
        }

        private static void SaveOpened(bool opened)
        {
            // The flag is saved at once, so the next start can reopen the toolbar.
            Properties.HatchToolbar.Default.ToolbarOpened = opened;
            Properties.HatchToolbar.Default.Save();
        }
    }
}
