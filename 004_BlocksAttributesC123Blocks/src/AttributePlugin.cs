/*
 * Keeps the frame, hatch and leader of 123 blocks in step with the drawing. Database events only
 * record ids in the modified and erased sets. The work waits for each document's CommandEnded,
 * where one transaction deletes the helpers of erased blocks and refreshes those of changed ones.
 * The updating flag is set while the plugin writes, so its own changes queue no further updates;
 * the three commands set it the same way.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using BlocksAttributes.C123Blocks;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace BlocksAttributes
{
    /// <summary>
    /// Frame, background hatch and leader around the attributes of 123 blocks: commands to attach,
    /// remove and refresh them, and reactors that refresh a block's helpers after it changed and
    /// delete them with it.
    /// </summary>
    public class AttributePlugin : IExtensionApplication
    {
        /// <summary>
        /// Stops handlers from being attached twice if Initialize runs again.
        /// </summary>
        private static bool initialized;
        /// <summary>
        /// While true, the database handlers record nothing.
        /// </summary>
        private static bool updating;
        /// <summary>
        /// Ids of changed block references, or of changed helper objects. A set, so repeated
        /// changes count once. It is shared by all documents and filtered by database in
        /// UpdateBlocks.
        /// </summary>
        private static readonly HashSet<ObjectId> modified = new HashSet<ObjectId>();
        private static readonly HashSet<ObjectId> erased = new HashSet<ObjectId>();

        public void Initialize()
        {
            if (initialized)
                return;
            initialized = true;
            // Open documents are attached now; later ones through DocumentCreated.
            foreach (Document doc in Application.DocumentManager)
                Attach(doc);
            Application.DocumentManager.DocumentCreated += (s, e) => Attach(e.Document);
        }

        /// <summary>
        /// Nothing is detached; handlers stay attached for the session.
        /// </summary>
        public void Terminate()
        {
        }

        private static void Attach(Document doc)
        {
            doc.Database.ObjectModified += Database_ObjectModified;
            doc.Database.ObjectErased += Database_ObjectErased;
            // The lambda captures doc, so the update works on that document's database.
            doc.CommandEnded += (s, e) => UpdateBlocks(doc);
        }

        private static void Database_ObjectModified(object sender, ObjectEventArgs e)
        {
            if (updating)
                return;
            // A changed attribute is recorded as its owning block.
            if (e.DBObject is AttributeReference att)
                modified.Add(att.OwnerId);
            else if (C123Block.IsObjectsTypeUsed(e.DBObject))
                modified.Add(e.DBObject.ObjectId);
        }

        private static void Database_ObjectErased(object sender, ObjectErasedEventArgs e)
        {
            // Only real erasures of block references are recorded, not un-erasures.
            if (!updating && e.Erased && e.DBObject is BlockReference)
                erased.Add(e.DBObject.ObjectId);
        }

        /// <summary>
        /// After a command: refreshes the helpers of changed blocks (a changed helper leads back to its
        /// block) and deletes those of erased blocks.
        /// </summary>
        private static void UpdateBlocks(Document doc)
        {
            if (modified.Count == 0 && erased.Count == 0)
                return;
            // Set before the transaction, so the refresh's own changes aren't recorded.
            updating = true;
            try
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var data = new TransactionData(doc.Database, tr);
                    // Ids from other databases are skipped.
                    foreach (var id in erased.Where(i => i.Database == doc.Database))
                        C123Block.Delete(data, id);
                    // Erased ids are skipped, and each object is mapped to its block reference, so
                    // a changed helper leads to its block. Distinct makes a block whose attribute
                    // and frame both changed refresh once.
                    var blocks = modified.Where(i => i.Database == doc.Database && !i.IsErased)
                        .Select(i => C123Block.GetBlockReferenceForObject(data, tr.GetObject(i, OpenMode.ForRead)))
                        .Where(br => br != null).Select(br => br.ObjectId).Distinct().ToList();
                    foreach (var id in blocks)
                        C123Block.Load(data, id)?.Refresh();
                    tr.Commit();
                }
            }
            finally
            {
                // The sets are cleared even after an error, so a failing update isn't retried
                // after every command.
                modified.Clear();
                erased.Clear();
                updating = false;
            }
        }

        private static PromptEntityResult SelectBlock(Editor ed, string message)
        {
            var options = new PromptEntityOptions(message);
            options.SetRejectMessage("\nSelect a block reference.");
            // Only block references can be picked.
            options.AddAllowedClass(typeof(BlockReference), true);
            return ed.GetEntity(options);
        }

        /// <summary>Attaches or changes the frame, hatch and leader of a block, chosen in a dialog.</summary>
        [CommandMethod("BLOCKELEMENTS")]
        public static void BlockElements()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var res = SelectBlock(doc.Editor, "\nSelect block: ");
            if (res.Status != PromptStatus.OK)
                return;
            // Set so the changes made below queue no update.
            updating = true;
            try
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var data = new TransactionData(doc.Database, tr);
                    var br = (BlockReference)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                    var initial = new BlockElementsForm.SelectedBlockElements();
                    // When the block already has helpers, the dialog starts with their state;
                    // otherwise with the defaults.
                    var existing = C123Block.Load(data, res.ObjectId);
                    if (existing != null)
                    {
                        initial.Box = existing.BoundingBoxExists;
                        initial.Hatch = existing.HatchExists;
                        initial.Leader = existing.LeaderLineExists;
                    }
                    using (var form = new BlockElementsForm(initial))
                    {
                        // Returning without Commit discards the transaction's changes.
                        if (Application.ShowModalDialog(form) != System.Windows.Forms.DialogResult.OK)
                            return;
                        // Creates the helpers from the chosen options, then draws them.
                        C123Block.Create(data, br, form.Selected).Refresh();
                    }
                    tr.Commit();
                }
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>Removes the helpers of a block and its entry in the drawing.</summary>
        [CommandMethod("BLOCKELEMENTSDELETE")]
        public static void DeleteBlockElements()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var res = SelectBlock(doc.Editor, "\nSelect block: ");
            if (res.Status != PromptStatus.OK)
                return;
            updating = true;
            try
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    C123Block.Delete(new TransactionData(doc.Database, tr), res.ObjectId);
                    tr.Commit();
                }
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>Redraws the helpers of all registered blocks.</summary>
        [CommandMethod("BLOCKELEMENTSREFRESH")]
        public static void RefreshBlockElements()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            updating = true;
            try
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    C123Block.RefreshAllBlocks(new TransactionData(doc.Database, tr));
                    tr.Commit();
                }
            }
            finally
            {
                updating = false;
            }
        }
    }
}
