/*
 * Prompts the user to pick objects, with a DXF start filter that admits only block references
 * (INSERT), and returns their ids.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;

namespace CadPlugin.Common
{
    public class CADSelectionHelper
    {
        public static List<ObjectId> SelectBlockReferences(bool includeAnyBlockElement = false)
        {
            TypedValue[] tvs = new TypedValue[] { new TypedValue((int)DxfCode.Start, "INSERT") };
            SelectionFilter filter = new(tvs);
            var res = Application.DocumentManager.MdiActiveDocument.Editor.GetSelection(filter);
            // A cancelled or failed prompt returns null rather than an empty list.
            if (res.Status != Bricscad.EditorInput.PromptStatus.OK)
                return null;

            var ids = res.Value.GetObjectIds();
            return ids.ToList();
        }
    }
}
