/*
 * Prompts for one block reference and opens the rotation window with the document and the picked
 * id. Pressing Enter, which AllowNone permits, or cancelling prints Canceled and ends the command.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.BlockRotations;
using Teigha.DatabaseServices;

namespace CadPlugin.Commands
{
    public static class BlockRotationCommand
    {
        public static void Run(Document doc)
        {

           

            var opt = new PromptEntityOptions("Wähle Block");
            opt.SetRejectMessage("Not a BlockReference!");
            opt.AddAllowedClass(typeof(Teigha.DatabaseServices.BlockReference), true);
            opt.AllowNone = true;
            PromptEntityResult pr = doc.Editor.GetEntity(opt);
            if (pr.Status != PromptStatus.OK)
            {
                doc.Editor.WriteMessage("Canceled");
                return;
            }

            BlockRotateViewModel.ShowWindow(doc, pr.ObjectId);
        }
    }
}
