/*
 * Opens a modal add-documents dialog and returns the FileData records it built, or null when
 * nothing was confirmed.
 */
using Inventory.Model.Documents;

namespace Inventory.View.DocumentsForms.AddDocuments
{
    internal class AddDocumentsController
    {
        public static FileData[] GetFiles()
        {
            FileData[] result = null;

            AddDocumentsView view = new AddDocumentsView();
            result = view.GetData();

            return result;
        }
    }
}
