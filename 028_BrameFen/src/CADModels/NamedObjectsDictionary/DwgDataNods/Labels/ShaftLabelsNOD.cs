/*
 * Stores each shaft label's block id in a named drawing section and restores the labels from it.
 * Save gives each label id a sub-dictionary with one xrecord holding that block id. Load parses
 * the key back to an int, reads the first value as an ObjectId, and passes the list to
 * LabelManager.AssignExisting.
 */
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using BrameFen.CADModels.Labels;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods.Labels
{
    public class ShaftLabelsNOD : SectionNOD
    {
        public override string SectionName { get => "ShaftLabels"; }

        public ShaftLabelsNOD(Document doc) : base(doc)
        {
        }

        public void Save(LabelManager labels)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                var dic = GetDbDictionary(tw);
                // Keys are label ids as decimal strings, and the full list lets
                // RemoveUnusedEntries reconcile the section before writing.
                string[] keys = labels.ShaftLabels.Select(x => x.Id.ToString()).ToArray();

                dic.RemoveUnusedEntries(tw, keys);

                foreach (var item in labels.ShaftLabels)
                {
                    string key = item.Id.ToString();
                    DBDictionary shaftDic = dic.OpenOrCreateSubDictionary(tw, key);

                    var blockId = CADTypedValueHelpers.Create(item.BlockId);
                    // nameof yields "BlockId", and Load uses nameof(ShaftLabel.BlockId) to get the
                    // same string. Renaming that property therefore changes the xrecord name, and
                    // records saved earlier would no longer be found.
                    shaftDic.SetXrecordData(tw, nameof(item.BlockId), blockId);
                }
            }
        }
        public void Load(LabelManager labels)
        {
            List<ShaftLabel> loadedLabels = new List<ShaftLabel>();

            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                DBDictionary dic = GetDbDictionary(tw);
                foreach (var entry in dic)
                {
                    try
                    {
                        // An entry with a non-integer key, or any failed read, is skipped
                        // silently.
                        int key = int.Parse(entry.Key);
                        ObjectId valueId = entry.Value;

                        DBDictionary shaftDic = tw.GetObjectRead<DBDictionary>(valueId);
                        var reader = shaftDic.OpenXrecordReader(tw, nameof(ShaftLabel.BlockId));
                        var id = reader.GetObjectId(0);
                        ShaftLabel valueObj = new ShaftLabel(key, id);
                        loadedLabels.Add(valueObj);
                    }
                    catch
                    {
                        continue;
                    }
                }

                labels.AssignExisting(shafts: loadedLabels);
            }
        }
    }
}
