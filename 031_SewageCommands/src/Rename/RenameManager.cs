/*
 * Renames shaft blocks by rewriting their BEZEICHNUNG attribute with names built from the pattern
 * set in the naming dialog. Run takes the selected block references, groups them by their current
 * attribute value, shows the dialog with a live preview and, on OK, writes each group's new name
 * in one transaction. GetNames runs the same preview for a plain list of names and returns the
 * pairs instead of writing. In both, a guarded action rebuilds the preview whenever the model
 * raises PropertyChanged, and the dialog settings are saved whether the dialog was confirmed or
 * cancelled.
 */
using MyUtilities;

using MyLog;
using SewageCommands.ShaftRename.Views;
using Teigha.Geometry;
using System.Collections.Generic;
using System.Linq;

using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

using Teigha.DatabaseServices;
using Teigha.Colors;
using SewageCommands.ShaftRename;
using System;



namespace SewageCommands.Rename
{

    /// <summary>
    /// One old-to-new name pair as returned by GetNames.
    /// </summary>
    public class ShaftRenamed
    {
        public string OldName { get; }
        public string NewName { get; }

        public ShaftRenamed(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }
    }
    public class RenameManager
    {
        /// <summary>
        /// Returns null when the dialog is cancelled; otherwise one pair per input name, numbered
        /// in the order the names are enumerated. The input is enumerated again on every refresh.
        /// </summary>
        public static List<ShaftRenamed> GetNames(IEnumerable<string> shaftNames)
        {
            var dialog = new ShaftNameView();


            var model = dialog.Model;


            var nameMgr = new BlockNameBuilder(model);

            var updating = false;
            // Setting SuggestedNames can re-enter this action through the model's PropertyChanged
            // handler; the updating flag makes that nested call return at once instead of looping.
            var refreshPreview = new Action(() =>
                {
                    if (updating)
                        return;
                    updating = true;

                    var suggestedNames = new List<ShaftNameModel.NamePair>();
                    // Numbering restarts from the START-ID value on each refresh, so with start 5
                    // and step 2 the names get 5, 7, 9 every time, not continuing from the last
                    // preview.
                    nameMgr.Reset();
                    foreach (var shaftName in shaftNames)
                    {
                        var previewName = nameMgr.GetNextName();
                        suggestedNames.Add(new ShaftNameModel.NamePair()
                        {
                            SourceName = shaftName,
                            PreviewedName = previewName,
                        });
                    }

                    model.SuggestedNames = suggestedNames;
                    updating = false;
                });

            // Any model change, including edits of single name parts that the model forwards,
            // rebuilds the preview.
            model.PropertyChanged += (_, __) => refreshPreview();
            refreshPreview();
            List<ShaftRenamed> result = null;
            if (dialog.ShowDialog() ?? false)
            {
                result = model.SuggestedNames.Select(x => new ShaftRenamed(x.SourceName, x.PreviewedName)).ToList();
            }
            // Settings are saved even when the dialog was cancelled.
            model.Save();
            return result;
        }
        public static void Run(Document doc)
        {
            // Only block references (INSERT entities) can be selected; a cancelled or empty prompt
            // ends the command.
            var selOptions = new SelectionFilter(new TypedValue[]
            {
                new TypedValue((int)DxfCode.Start, "INSERT"),
            });

            var select = doc.Editor.GetSelection(selOptions);
            if (select.Status != PromptStatus.OK)
                return;
            var entities = select.Value.GetObjectIds().ToList();

            Dictionary<string, List<ObjectId>> blocksGroups;
            using (var tw = doc.StartTransaction())
            {
                // Blocks sharing an attribute value form one group and later all receive the same
                // new name; a group whose value came back null is dropped and is not renamed.
                blocksGroups = entities.Select(x => tw.GetObjectRead<BlockReference>(x))
                    .GroupBy(x => x.GetAttributeValue(tw, "BEZEICHNUNG"))
                    .Where(x => x.Key != null)
                    .ToDictionary(x => x.Key, y => y.Select(p => p.Id).ToList());


            }
            // The old names in sorted order set the initial numbering order; reselectBlockOrder
            // can replace it.
            var blocks = new BlocksCollection()
            {
                BlocksGroups = blocksGroups,
                OrdererBlockNames = blocksGroups.Keys.OrderBy(x => x).ToList(),
            };
            var dialog = new ShaftNameView();
            var model = dialog.Model;


            var nameMgr = new BlockNameBuilder(model);

            var updating = false;
            var refreshPreview = new Action(() =>
                {
                    if (updating)
                        return;
                    updating = true;

                    var suggestedNames = new List<ShaftNameModel.NamePair>();
                    nameMgr.Reset();
                    foreach (var blockName in blocks.OrdererBlockNames)
                    {
                        var previewName = nameMgr.GetNextName();
                        suggestedNames.Add(new ShaftNameModel.NamePair()
                        {
                            SourceName = blockName,
                            PreviewedName = previewName,
                        });
                    }

                    model.SuggestedNames = suggestedNames;
                    updating = false;
                });

            model.PropertyChanged += (_, __) => refreshPreview();
            refreshPreview();
            // After a reselection the preview is rebuilt so numbers follow the new order.
            dialog.ChangeBlockOrder += () =>
            {
                reselectBlockOrder(doc, blocks);
                refreshPreview();
            };
            if (dialog.ShowDialog() ?? false)
            {
                updateNames(doc, blocks, model);
            }
            model.Save();
        }

        /// <summary>
        /// For each group, looks up the previewed name by the group's old name and writes it to
        /// every block of the group, committing once after all groups.
        /// </summary>
        private static void updateNames(Document doc, BlocksCollection blocks, ShaftNameModel model)
        {
            using (var tw = doc.StartTransaction())
            {
                foreach (var blockGroup in blocks.BlocksGroups)
                {
                    var oldName = blockGroup.Key;
                    var previewed = model.SuggestedNames.First(x => x.SourceName == oldName).PreviewedName;
                    foreach (var blockId in blockGroup.Value)
                    {
                        var block = tw.GetObjectWrite<BlockReference>(blockId);
                        block.SetAttributeValue(tw, "BEZEICHNUNG", previewed);

                    }

                }
                tw.Commit();
            }
        }

        /// <summary>
        /// Lets the user pick blocks one by one to set which names are numbered first. Enter ends
        /// the picking and applies the order; Escape or any other non-OK status returns with the
        /// order unchanged. Example: order A, B, C, D and picks C, A, C give C, A, B, D, since
        /// picked names come first without repeats and the rest keep their previous order.
        /// </summary>
        private static void reselectBlockOrder(Document doc, BlocksCollection blocks)
        {
            var newIds = new List<ObjectId>();
            PromptStatus status;
            while (true)
            {
                PromptEntityOptions peo = new PromptEntityOptions($"Select next block (Enter to continue, Esc to stop):");
                peo.SetRejectMessage("Not a block!");
                peo.AddAllowedClass(typeof(BlockReference), true);
                peo.AllowNone = true;

                PromptEntityResult per = doc.Editor.GetEntity(peo);
                status = per.Status;

                if (status == PromptStatus.OK)
                    newIds.Add(per.ObjectId);
                else
                {
                    // Enter pressed: take the picked blocks, otherwise stop
                    if (status == PromptStatus.None)
                        break;

                    return;
                }
            }
            List<string> newOrderNames;
            using (var tw = doc.StartTransaction())
            {
                // Picked blocks without the attribute or whose name is not one of the selected
                // groups are ignored.
                newOrderNames = newIds
                    .Select(x => tw.GetObjectRead<BlockReference>(x).GetAttributeValue(tw, "BEZEICHNUNG"))
                    .Where(x => x != null && blocks.BlocksGroups.ContainsKey(x)).ToList();
            }
            RemoveDuplicates(newOrderNames);
            var inNewNames = new HashSet<string>(newOrderNames);
            var list = new List<string>(newOrderNames);
            foreach (var name in blocks.OrdererBlockNames)
                if (inNewNames.Contains(name) == false)
                    list.Add(name);

            blocks.OrdererBlockNames = list;
        }

        /// <summary>
        /// Removes repeated strings in place and keeps each first occurrence; j is not advanced
        /// after a removal because the next element has shifted into position j.
        /// </summary>
        private static void RemoveDuplicates(List<string> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                string x = l[i];
                var j = i + 1;
                while (j < l.Count)
                {
                    var y = l[j];
                    if (x == y)
                        l.RemoveAt(j);
                    else
                        j++;
                }
            }
        }
    }
}
