/*
 * Gathers the WPF commands and window requests used by the main sewage-network window. The
 * constructor builds one CommandHelper from the model, controller, settings, network, data manager
 * and highlight. It hands that helper to every command object and to the context-menu collection,
 * so they share its state and can call back into this class through ICommandsEnabler.
 * DisableCommands and EnableCommands flip the model's IsDrawing flag, force WPF to re-query
 * CanExecute, and start or finish the DocumentUserLock temporary allowance, so they are used as a
 * matching pair. The show, hide and another-network methods only raise events for the window to
 * act on.
 */
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;
using BrameFen.Controllers;
using BrameFen.Views.KSoptModels.KsCommands;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BrameFen.CADModels.NamedObjectsDictionary;
using BrameFen.Networks;
using BrameFen.SewageElements;
using CadPlugin.Common.CAD;
using BrameFen.CADModels.NetworkHighlights;

using Draw = System.Windows.Media;
using Forms = System.Windows.Forms;
using Shapes = System.Windows.Shapes;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    class Commands : ICommandsEnabler
    {
        public ICommand Help { get; }

        public ICommand Pipe_Command { get; }

        public ICommand Shaft_Command { get; }
        public ICommand Network_Command { get; }


        public event System.Action HideWindowRequest, ShowWindowRequest;
        public event System.Action<NetworkData> ShowAnotherNetworkRequest;

        public event System.Action CloseWindow;

        public ICommand Draw_Command { get; }

        public ICommand Isybau_Command { get; }

        public ContextMenu_CommandCollection ContextMenuCommands { get; }

        public ICommand Context_Command { get; }

        private CommandHelper helper { get; }

        public Commands(KSoptModel m,
                        NetworkController controller,
                        DrawingSettings settings,
                        SewageNetwork network,
                        DwgDataManager mgr,
                        HighlightNetwork highlightNetwork)
        {
            // The helper has to exist before the command objects below, since each one is built
            // around it; passing this lets the commands disable, enable, hide or show through the
            // interface.
            helper = new CommandHelper(this,
                                       m,
                                       controller,
                                       settings,
                                       network,
                                       mgr,
                                       highlightNetwork);

            // Only the Command property of each command object is kept; the objects themselves are
            // not stored in fields.
            Help = new RelayCommand(execute_HelpCommand);
            Pipe_Command = new Pipe_Command(helper).Command;
            Shaft_Command = new Shaft_Command(helper).Command;
            Network_Command = new Network_Command(helper).Command;
            Draw_Command = new Draw_Command(helper).Command;
            Isybau_Command = new Isybau_Command(helper).Command;
            ContextMenuCommands = new ContextMenu_CommandCollection(helper);
        }


        public void DisableCommands()
        {
            helper.Model.IsDrawing = true;
            // Without this requery, bound buttons keep their old CanExecute state until WPF
            // re-checks on its own, so they would not follow the new IsDrawing value at once.
            CommandManager.InvalidateRequerySuggested();

            //[СDB2016]Разрешено перехватывать COMMANDWILLSTART без явной регистрации
            DocumentUserLock.TemporaryAllowStarted();
        }

        public void EnableCommands()
        {
            helper.Model.IsDrawing = false;
            CommandManager.InvalidateRequerySuggested();

            //[СDB2016]END Разрешено перехватывать COMMANDWILLSTART без явной регистрации
            DocumentUserLock.TemporaryAllowFinished();
        }

        /// <summary>
        /// With no subscriber, the null-conditional call does nothing.
        /// </summary>
        public void ShowWindow() => ShowWindowRequest?.Invoke();
        public void HideWindow() => HideWindowRequest?.Invoke();

        public void ShowAnotherNetwork(NetworkData d) => ShowAnotherNetworkRequest?.Invoke(d);

        public static Color SelectColor(Color color)
        {
            // The dialog starts at the given RGB; the incoming alpha is not passed, and the
            // three-argument System.Drawing FromArgb makes the starting colour opaque.
            var dialog = new Forms.ColorDialog()
            {
                Color = System.Drawing.Color.FromArgb(color.R, color.G, color.B)
            };
            dialog.ShowDialog();

            // The colour is read whichever button closed the dialog, so cancelling returns the
            // starting RGB.
            var t = dialog.Color;

            var result = Color.FromArgb(t.A, t.R, t.G, t.B);

            return result;
        }

        /// <summary>
        /// This command will open KSoft help file.
        /// If Ksoft is installed in non-standard directory, 
        /// it is necessary to modify the "Help.chm" key value in registry 
        /// Software/talnorio key in CurrentUser registry directory.
        /// </summary>
        private void execute_HelpCommand()
        {
            string chmPath = "";
            using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\talnorio"))
            {
                // A missing key leaves rk null, and the ?. turns that into a null path.
                chmPath = (string)rk?.GetValue("Help.chm");
            }

            string fileToOpen = @"C:\Windows\hh.exe";

            string argument = "ms-its:" + chmPath;
            System.Diagnostics.Process.Start(fileToOpen, argument);
        }
    }
}
