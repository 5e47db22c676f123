/*
 * Exports block reference positions and attribute values as a table to the block export view.
 * InvokeNew lets the user pick several block names and keeps only the attribute tags shared by all
 * of them. It then scans model space for every reference of each name and builds one row per
 * reference: x, y, z, name, then the shared tags, with values stored as int, double or string. It
 * prints per-name counts before handing the header and rows to the exporter. Invoke takes a single
 * pick, builds the header from every tag it meets, and fills prefilled rows in a second pass.
 * AdjustAttributeName is applied both when wrapping picked blocks and when matching row tags, so
 * the two stay comparable.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Teigha.DatabaseServices;

namespace CadPlugin.Commands
{
    class BlockExport
    {
        /// <summary>
        /// When true, tags are lowercased both in BlockWrapper and in row matching; both sides must
        /// go through AdjustAttributeName, or tags differing only in case would not meet.
        /// </summary>
        static bool CaseInvariant { get; set; }
        static string AdjustAttributeName(string attribute) => CaseInvariant ? attribute.ToLowerInvariant() : attribute;

        // The WPF message box stays in a method of its own, so the export runs where WPF is absent (Mono).
        static void ShowMessage(string text) => MessageBox.Show(text);

        /// <summary>
        /// Picks are collected until the user presses Enter, which AllowNone permits, or cancels.
        /// </summary>
        static List<BlockWrapper> GetBlocks(Document doc)
        {
            var BlockList = new List<BlockWrapper>();
            var handles = new HashSet<string>();

            // A repeated block name is rejected, which keeps the names unique; the ToDictionary
            // call that builds blockCount would throw on a duplicate name.
            while (true)
            {
                if (BlockList.Count > 0)
                {
                    var msg = "Selected blocks: " + string.Join(", ", BlockList.Select(x => x.BlockName)) + " \n";
                    doc.Editor.WriteMessage(msg);
                }

                var msgStr = BlockList.Count == 0 ? "Block wählen" : "Nächsten Block wählen";

                var opt = new PromptEntityOptions(msgStr);
                opt.SetRejectMessage("Not a block!");
                opt.AllowNone = true;
                opt.AddAllowedClass(typeof(BlockReference), true);
                var pr = doc.Editor.GetEntity(opt);

                if (pr.Status != PromptStatus.OK)
                    break; // done, user canceled or pressed enter


                using TransactionWrapper tw = doc.StartTransaction();

                // The transaction belongs to one loop pass, so BlockWrapper is initialized inside
                // it and keeps only the id, the name and the tag strings.
                var br = tw.GetObjectRead<BlockReference>(pr.ObjectId);


                if (handles.Contains(br.Name))
                {
                    doc.Editor.WriteMessage("Block is already selected!");
                }
                else
                {
                    handles.Add(br.Name); // temporary hack
                    BlockList.Add(new BlockWrapper(br.Id).Initialize(tw));
                }
            }


            return BlockList;
        }
        public static void InvokeNew(Document doc)
        {
            var blocks = GetBlocks(doc); // opens a new transaction
            if (blocks.Count == 0)
                return;

            //Find unique Attributes among Blocks

            List<string> _uniqueAttributes = null;

            using (doc.StartTransaction())
            {
                // checking that each attribute is present in each block
                for (int i = 0; i < blocks.Count; ++i)
                {
                    var block = blocks[i];

                    // The first block seeds the list, and intersecting it with itself changes
                    // nothing; for example, tags {A,B,C} and {B,C,D} leave {B,C}, in the first
                    // block's order.
                    if (i == 0)
                    {
                        _uniqueAttributes = block.Attributes.ToList();
                    }

                    _uniqueAttributes = _uniqueAttributes.Intersect(block.Attributes).ToList();
                }

            }

            var msg = new StringBuilder();
            msg.AppendLine("Columns that are not present in all blocks are removed:");

            bool warningDisplay = false;
            foreach (var block in blocks)
            {
                var txtSecond = "";

                // The tags are dictionary keys and so are distinct, and the common list is a
                // subset of them, so a different count means this block lost columns.
                if (block.Attributes.Count() != _uniqueAttributes.Count)
                {
                    warningDisplay = true;
                    txtSecond = $"For block '{block.BlockName}', removed columns: ( {string.Join(", ", block.Attributes.Except(_uniqueAttributes))} ) ";
                }
                else
                {
                    txtSecond = $"For '{block.BlockName}' all columns are exported.";
                }

                msg.AppendLine($"{txtSecond}");
            }

            if (warningDisplay)
            {
                ShowMessage(msg.ToString());
            }


            // A tag's index in this list is its column in every row; the common tags follow the
            // four fixed columns.
            var _extractedHeader = new List<string> { "x", "y", "z", "Name" }.Concat(_uniqueAttributes).ToList();
            // Each name starts at 1 to count the picked reference.
            int headerLength = _extractedHeader.Count;
            // Each name starts at 1 to count the picked reference, which is not counted again
            // below.
            var blockCount = blocks.ToDictionary(x => x.BlockName, x => 1);

            var allItemsToPass = new List<List<object>>();
            using (TransactionWrapper transactionWrapper = doc.StartTransaction())
            {
                
                foreach (var block in blocks)
                {
                    // The picked reference is opened only to get its id, so that it is not counted
                    // twice.
                    var sourceBr = transactionWrapper.GetObjectRead<BlockReference>(block.BlockId, false);

                    var blockname = block.BlockName;

                    // Model space is scanned once per picked name; a null result is skipped, so
                    // only references with the same name produce rows.
                    foreach (var id in transactionWrapper.ModelSpace)
                    {
                        var br = transactionWrapper.GetObjectRead<BlockReference>(id);
                        if (br == null) 
                            continue;
                        if (br.Name != blockname) 
                            continue; // skip this block if it isnt our block we are searching for

                        // The picked reference is written as a row like any other, but it is
                        // already counted through the seed value of 1.
                        if (br.Id != sourceBr.Id)
                            blockCount[blockname] += 1;

                        // Columns whose tag this reference lacks stay null, while an attribute
                        // with empty text gives an empty string.
                        var val = new object[headerLength];

                        // set position
                        val[0] = br.Position.X;
                        val[1] = br.Position.Y;
                        val[2] = br.Position.Z; // will be 0 or null if no z 
                        // Name property
                        val[3] = br.Name;

                        // get attribute references for this specific block
                        foreach (var arId in br.AttributeCollection)
                        {
                            var attRef = transactionWrapper.GetObjectRead<AttributeReference>(arId);

                            string tag = AdjustAttributeName(attRef.Tag);

                            int index = _extractedHeader.IndexOf(tag);

                            // Tags outside the common set have no column and are ignored.
                            if (index < 0) // unique attribute
                                continue;

                            val[index] = ""; // set empty value for all without attributes

                            if (!string.IsNullOrEmpty(attRef.TextString))
                            {
                                double result = 0;
                               
                                int intResult = 0;

                                // Parsing tries int, then invariant double, then keeps the text;
                                // for example, "12" gives 12, "12.5" gives 12.5 and "A1" stays
                                // "A1".
                                try
                                {
                                    intResult = int.Parse(attRef.TextString);
                                    val[index] = intResult;
                                    continue;
                                }
                                catch (System.Exception) { }

                                try
                                {
                                    result = DoubleHelper.ParseInvariantDouble(attRef.TextString);
                                    val[index] = result;
                                    continue;
                                }
                                catch (System.Exception) { }

                                {
                                    val[index] = attRef.TextString;
                                }
                            }
                        }

                        allItemsToPass.Add(val.ToList());
                    }
                }

            }

            {
                // With name A found three times and B once, this prints "A : 3", "B : 1" and a
                // total of 4.
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("===========");
                stringBuilder.AppendLine("Exporting blocks:");

                foreach (var item in blockCount)
                {
                    stringBuilder.AppendLine($"{item.Key} : {item.Value} BlockReferences");
                }
                stringBuilder.AppendLine($"Total BlockReferences: {blockCount.Sum(x=>x.Value)}");
                stringBuilder.AppendLine("===========");
                doc.Editor.WriteMessage(stringBuilder.ToString());
            }

            // Rows reach the exporter grouped by picked name, in model space order within each
            // name.
            BlockExportView.Program.StartExporter(_extractedHeader, allItemsToPass);

            doc.Editor.WriteMessage("Befehl erfolgreich beendet");

        }

        /// <summary>
        /// Only one block name is exported here; picking a non-block asks again, and cancelling
        /// ends the command with no output.
        /// </summary>
        public static void Invoke(Document document)
        {
            Editor editor = document.Editor;
            Database database = document.Database;
            BlockReference br;
            PromptEntityOptions entityOptions = new PromptEntityOptions("Block wählen");

            Dictionary<string, int> headerOrder = new Dictionary<string, int>();

            int order = 0;
            string blockname = "";
            while (true)
            {
                PromptEntityResult entityResult = editor.GetEntity(entityOptions);
                if (entityResult.Status != PromptStatus.OK)
                    return;

                using (var tr = database.TransactionManager.StartTransaction())
                {
                    var obj = tr.GetObject(entityResult.ObjectId, OpenMode.ForRead);

                    if ((br = obj as BlockReference) == null)
                    {
                        editor.WriteMessage("Gewähltes Objekt ist keine Block!");
                        continue;
                    }

                    // fix the first 4
                    headerOrder.Add("x", order++);
                    headerOrder.Add("y", order++);
                    headerOrder.Add("z", order++);
                    headerOrder.Add("Name", order++);

                    blockname = br.Name;
                    break;
                }
            }


            var allItemsToPass = new List<List<object>>();

            var blockids = new List<ObjectId>();

            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTableModelSpace = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blockTableRecord = tr.GetObject(blockTableModelSpace[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;


                // The first pass collects matching ids and adds each new tag in order of first
                // appearance; references with tags (A,B) and then (B,C) give x, y, z, Name, A, B,
                // C.
                foreach (var item in blockTableRecord)
                {

                    var entity = tr.GetObject(item, OpenMode.ForRead);

                    BlockReference blockReference2;

                    if ((blockReference2 = entity as BlockReference) == null) continue;
                    if (blockReference2.Name != blockname) continue; // skip this block if it isnt our block we are searching for


                    blockids.Add(item);

                    foreach (var item2 in blockReference2.AttributeCollection)
                    {
                        var entity2 = tr.GetObject(item2, OpenMode.ForRead);

                        AttributeReference attRef = entity2 as AttributeReference;

                        if (!headerOrder.ContainsKey(attRef.Tag))
                        {
                            headerOrder.Add(attRef.Tag, order);
                            ++order;
                        }


                    }

                }

            }


            allItemsToPass = new List<List<object>>();


            int headerLength = headerOrder.Count;
            int valueSize = blockids.Count;
            // A capacity alone leaves a list empty, so the rows are filled with empty strings to
            // make every column index assignable and to leave missing values blank.
            for (int i = 0; i < valueSize; i++)
            {
                List<object> singleRow = new List<object>(headerLength);

                for (int u = 0; u < headerLength; u++)
                    singleRow.Add("");

                allItemsToPass.Add(singleRow);
            }

            // the rows need to be set 

            int valueLine = 0;


            using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
            {

                // The ids are walked in the same order as the rows were made, so valueLine pairs
                // each reference with its row.
                foreach (var item in blockids)
                {
                    // Get fundamental values stored in referenced block reference.
                    var currentBlockReference = tr.GetObject(item, OpenMode.ForRead);
                    BlockReference br2;
                    br2 = currentBlockReference as BlockReference;


                    var valueRow = allItemsToPass[valueLine];

                    valueRow[0] = br2.Position.X;
                    valueRow[1] = br2.Position.Y;
                    valueRow[2] = br2.Position.Z; // will be 0 or null if no z 

                    // Name property
                    valueRow[3] = br2.Name;

                    // get attribute references for this specific block
                    foreach (var item2 in br2.AttributeCollection)
                    {
                        var entity2 = tr.GetObject(item2, OpenMode.ForRead);

                        AttributeReference attRef = entity2 as AttributeReference;

                        // Empty text leaves the prefilled empty string in place.
                        if (attRef.TextString != "")
                        {
                            double result = 0;
                                int intResult = 0;

                            // This uses the same int, then double, then text fallback as
                            // InvokeNew, nested through the catch blocks.
                            try
                                {
                                    intResult = int.Parse(attRef.TextString);
                                    valueRow[headerOrder[attRef.Tag]] = intResult;
                                }
                                catch (System.Exception)
                                {
                                    try
                                    {
                                        result = DoubleHelper.ParseInvariantDouble(attRef.TextString);
                                        valueRow[headerOrder[attRef.Tag]] = result;
                                    }
                                    catch (System.Exception)
                                    {
                                        valueRow[headerOrder[attRef.Tag]] = attRef.TextString;
                                    }
                                }

                        }

                    }

                    valueLine++; // we get all values for now
                }

            }

            // The header follows the dictionary's enumeration order, which has to match the stored
            // indices for values to sit under their own columns.
            var _extractedHeader = new List<string>();
            foreach (var item in headerOrder.Keys)
                _extractedHeader.Add(item);


            BlockExportView.Program.StartExporter(_extractedHeader, allItemsToPass);
            editor.WriteMessage("Befehl erfolgreich beendet");
        }

        /// <summary>
        /// Keeps the id, name and tag-to-value snapshot of one picked reference; BlockName and
        /// Attributes stay null until Initialize runs inside an open transaction.
        /// </summary>
        class BlockWrapper
        {
            public string BlockName { get; private set; }
            public ObjectId BlockId { get; }

            public BlockWrapper(ObjectId blockId)
            {
                this.BlockId = blockId;
            }

            public IEnumerable<string> Attributes => AttributeValues.Keys;

            public Dictionary<string, string> AttributeValues { get; private set; }

            public BlockWrapper Initialize(TransactionWrapper tw) // note: using (var tw = doc.StartTransaction())
            {
                var br = tw.GetObjectRead<BlockReference>(BlockId);
                // If two tags fall on the same key after lowercasing, ToDictionary throws.
                AttributeValues = br.ReadAllBlockAttributes(tw).ToDictionary(x => AdjustAttributeName(x.Key), x => x.Value);
                BlockName = br.Name;
             
                return this;
            }
           
        }

    }
}
