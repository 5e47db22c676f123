using Bricscad.EditorInput;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Utility;
using DynamicCurves.DcApplication.Dialogs;

namespace DynamicCurves
{
    // Each CommandMethod is a command that can be executed from the Bricscad command line.
    // The attribute-string is the command name that will be used to invoke the command from the command line.
    public class MyCommands
    {
        /// <summary>
        /// Opens the dynamic curves dialog for the active document.
        /// </summary>
        [CommandMethod("DCD")]
        public void CommandDC()
        {
            Editor ed = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            Database dbCurrent = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

            // The Helper statics must point at the active document before the dialog opens,
            // because the readers and drawing helpers use them and not the document directly.
            Utility.Helper.editor = ed;
            Utility.Helper.database = dbCurrent;

            DcDialog dcDialog = new ();
            // The dialog is modal, so the command returns only after it closes.
            dcDialog.ShowDialog();
        }
        
        


    }

    /// <summary>
    /// Load and unload hooks are empty; all work starts from the DCD command.
    /// </summary>
    public class MyPlugin : Teigha.Runtime.IExtensionApplication
    {
        void Teigha.Runtime.IExtensionApplication.Initialize()
        {
        }

        void Teigha.Runtime.IExtensionApplication.Terminate()
        {
        }        
    }
}
