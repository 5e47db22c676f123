using System;
using CadPlugin.LinetypeToolbars.Persistence;

namespace CadPlugin.LinetypeToolbars
{
    /// <summary>The linetype toolbar: its stamps are linetype entries, kept in the LinetypeToolbar settings.</summary>
    public class Toolbar : ToolbarForm<SingleLinetypeData>
    {
        /// <summary>
        /// Entries are loaded and saved through DataPersistence. The collapsed state of the buttons
        /// panel is restored here and saved back.
        /// </summary>
        public Toolbar() : base("Längen", DataPersistence.GetLinetypeData, DataPersistence.SaveLinetypeData, () => new SingleLinetypeData(),
            x => new SingleLinetypeData(x), SingleLinetypeViewController.Show, SaveOpened,
            DataPersistence.LoadButtonsPanelCollapsed(), DataPersistence.SaveButtonsPanelCollapsed) { }

        /// <summary>
        /// Another name for the base Selected event; handlers attach directly to it.
        /// </summary>
        public event Action<SingleLinetypeData> LinetypeSelected
        {
            add => Selected += value;
            remove => Selected -= value;
        }

        private static void SaveOpened(bool opened)
        {
            // The open state is saved at once, so it survives a restart.
            Properties.LinetypeToolbar.Default.ToolbarOpened = opened;
            Properties.LinetypeToolbar.Default.Save();
        }
    }
}
