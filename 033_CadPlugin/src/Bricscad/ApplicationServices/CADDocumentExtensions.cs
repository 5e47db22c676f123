using Bricscad.ApplicationServices;
using Bricscad.Runtime;
using SharedUtilities.Extensions;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = Bricscad.ApplicationServices.Application;

namespace Bricscad.ApplicationServices
{
    public static class CADDocumentExtensions
    {
        /// <summary>
        /// The application window is focused first and the document window last, so the document
        /// window ends up with focus.
        /// </summary>
        public static void SetFocus(this Document doc)
        {
            Application.MainWindow.Focus();
            doc.Window.Focus();
        }

        /// <summary>
        /// The caller disposes the returned wrapper; with commitOnDispose false it calls Commit
        /// explicitly.
        /// </summary>
        public static TransactionWrapper StartTransaction(this Document doc, bool commitOnDispose = false, bool forceOpenOnLockedLayers = false)
        {
            var tr = doc.Database.TransactionManager.StartTransaction();
            return new TransactionWrapper(doc, tr) { CommitOnDispose = commitOnDispose, ForceOpenOnLockedLayers = forceOpenOnLockedLayers };
        }

        /// <summary>
        /// Opens temporary transaction and gets entities count.
        /// Its not recommended to use with transactions already opened,
        /// as it will discard any changes made.
        /// </summary>
        public static int GetEntitiesTotal(this Document doc)
        {
            int result;
            using (var t = doc.StartTransaction())
            {
                result = t.CountEntities().TotalEntities;
                t.Commit();
            }
            return result;
        }

        /// <summary>
        /// Opens temporary transaction and gets entities count.
        /// Its not recommended to use with transactions already opened,
        /// as it will discard any changes made.
        /// </summary>
        public static MyUtilities.Helpers.ObjectsCounter GetEntitiesCounter(this Document doc)
        {
            MyUtilities.Helpers.ObjectsCounter result;
            using (var t = doc.StartTransaction())
            {
                result = t.CountEntities();
                t.Commit();
            }
            return result;
        }

        /// <summary>
        /// The wrapper is created with commitOnDispose true, so no explicit Commit is called here.
        /// </summary>
        public static void Erase(this Document doc, params ObjectId[] ids)
        {
            using (var tw = doc.StartTransaction(true))
                tw.Erase(ids);
        }


    }
}
