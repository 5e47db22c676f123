/*
 * Hands the document to the block attributes manager controller, whose Start carries out the whole
 * command.
 */
using Bricscad;
using Bricscad.ApplicationServices;
using CadPlugin.BlockAttributeManagers;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Bricscad.EditorInput;

namespace CadPlugin.Commands
{
    class BlockAttributeManager
    {
        public static void Invoke(Document doc)
        {
            BlockAttributeManagers.BlockAttributesManagerController.Start(doc);
        }
    }
}
