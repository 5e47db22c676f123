/*
 * Saves and restores, per shaft id, a list of object ids held by a KHNeuBlocksLabels instance,
 * kept in a "Blocks" dictionary inside a named drawing section. Unlike the other label sections,
 * each shaft is an xrecord stored directly in that dictionary under the shaft id, not a
 * sub-dictionary. Save rebuilds the whole "Blocks" dictionary through SaveItem, and Load reads
 * each entry through LoadItem and hands the list to Assign.
 */
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using BrameFen.CADModels.Labels;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using static BrameFen.CADModels.Labels.KHNeuBlocksLabels;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods.Labels
{
    class KHNeuBlocksLabelsNOD : SectionNOD
    {
        public override string SectionName { get => "KHNeuBlocks"; }

        public KHNeuBlocksLabelsNOD(Document doc) : base(doc)
        {
        }

        public void Save(KHNeuBlocksLabels labels)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                var dic = GetDbDictionary(tw);
                // Dropping the "Blocks" entry before reopening it means every save starts empty,
                // so shafts absent from labels.Blocks do not survive.
                dic.Remove("Blocks");
                var dic2 = dic.OpenOrCreateSubDictionary(tw, "Blocks");

                foreach (var item in labels.Blocks)
                {
                    SaveItem(tw, item, dic2);

                }
            }
        }

        void SaveItem(TransactionWrapper tw, BlockLabelData item, DBDictionary dic)
        {
            var translated = item.Ids.Select(x => x.ToTypedValue()).ToArray();
            // The shaft id as a decimal string is the xrecord key, which LoadItem parses back with
            // int.Parse.
            string key = item.ShaftId.ToString();

            dic.SetXrecordData(tw, key, translated);

        }

        public void Load(KHNeuBlocksLabels labels)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                DBDictionary dic = GetDbDictionary(tw);
                // Either null check returns before Assign is called, leaving labels as it was.
                if (dic == null) return;
                DBDictionary dic2 = dic.OpenOrCreateSubDictionary(tw, "Blocks");
                if (dic2 == null) return;

                List<KHNeuBlocksLabels.BlockLabelData> items = new List<BlockLabelData>();
                foreach (var entry in dic2)
                {
                    var item = LoadItem(tw, entry);
                    items.Add(item);

                }

                labels.Assign(items);
            }
        }
        BlockLabelData LoadItem(TransactionWrapper tw, DBDictionaryEntry entry)
        {
            try
            {
                int shaftId = int.Parse(entry.Key);
                
                Xrecord xrec = tw.GetObjectRead<Xrecord>(entry.Value);
                var reader = xrec.GetReader();
                BlockLabelData item = new BlockLabelData(shaftId);
                // Values are copied by position into the Ids collection built by the
                // BlockLabelData constructor. Any exception, including a non-integer key, is
                // logged with the key and makes the method return null.
                var ids = reader.GetAllAs<ObjectId>().ToArray();
                for (int i = 0; i < ids.Length; i++)
                {
                    item.Ids[i] = ids[i];
                }
                return item;
            }
            catch (System.Exception)
            {
                MyLog.MyTraceSource.Error($"Unable to load from NOD block label for entry {entry.Key}");
            }

            return null;
        }
    }
}
