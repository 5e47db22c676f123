/*
 * Passes the drawing's named object dictionary, a true flag and the given file name to
 * Nod.InvokeNew inside one transaction, then commits it.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Commands.Private;
using Teigha.DatabaseServices;

namespace CadPlugin.Common
{
    public class NODExport
    {
        public static void ExportNODToFile(Document doc = null, string fileName=null)
        {
            // Without a document argument, the active document is used.
            doc = doc ?? Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            using (TransactionWrapper tr = doc.StartTransaction())
            {
                Nod.InvokeNew(tr, tr.NOD, true, fileName);
                tr.Commit();
            }
        }
    }
}
