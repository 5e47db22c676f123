#nullable enable
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.CADModels.SewageColors;
using BrameFen.Networks;
using BrameFen.SewageElements;
using BrameFen.Views.MainWindow;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    /// <summary>
    /// Turns main window commands on and off and shows the window.
    /// </summary>
    public interface ICommandsEnabler
    {
        /// <summary>
        /// Enables all commands that are not used to show/refresh 3d, 2d or calculated data
        /// </summary>
        void EnableCommands();

        /// <summary>
        /// Disables all commands except "Zoom" and "Load/Save" commands
        /// </summary>
        void DisableCommands();

        void ShowWindow();
        void HideWindow();

        /// <summary>
        /// Changes the window to show another stored network.
        /// </summary>
        void ShowAnotherNetwork(NetworkData data);
    }
}
