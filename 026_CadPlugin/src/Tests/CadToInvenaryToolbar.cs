/*
 * Writes the fixed text "123" to the active drawing's command line and does nothing else.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Commands;
using Teigha.Runtime;

namespace CadPlugin.Tests
{
    class CadToInvenaryToolbar
    {
        public static void Start()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            doc.Editor.WriteMessage("123");
        }
    }
}
