/*
 * Stores one block id per connection start-shaft label in a named section of the drawing, and
 * restores the labels from it. Save keys a sub-dictionary by each label id and writes the block id
 * into a "Text" xrecord. Load parses the key back to an int, takes the first value of that xrecord
 * as the ObjectId, and passes the rebuilt list to LabelManager.AssignExisting.
 */
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using BrameFen.CADModels.Labels;
using SewageUtilities.PipeLabels;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods.Labels
{
    public class ConnectionStartShaftLabelsNOD : SectionNOD
    {
        public override string SectionName { get => "ConnectionStartShaftLabelsEntry"; }

        public ConnectionStartShaftLabelsNOD(Document doc) : base(doc)
        {
        }

        public void Save(LabelManager labels)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                var dic = GetDbDictionary(tw);
                // Keys are the label ids as decimal strings, matching the int.Parse in Load.
                // Passing them all to RemoveUnusedEntries reconciles the section with the labels
                // in memory.
                var usedKeys = labels.ConnectionStartShaftLabel.Select(x => x.Id.ToString()).ToArray();

                dic.RemoveUnusedEntries(tw, usedKeys);

                foreach (var item in labels.ConnectionStartShaftLabel)
                {
                    string key = item.Id.ToString();
                    DBDictionary shaftDic = dic.OpenOrCreateSubDictionary(tw, key);

                    var value = item.BlockId.ToTypedValue();
                    // The xrecord name "Text" must match the name Load opens.
                    shaftDic.SetXrecordData(tw, "Text", value);
                }
            }
        }
        public void Load(LabelManager labels)
        {
            List<ConnectionShaftStartLabel> loadedLabels = new List<ConnectionShaftStartLabel>();

            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                DBDictionary dic = GetDbDictionary(tw);
                foreach (var entry in dic)
                {
                    try
                    {
                        // An entry whose key is not an integer, or whose read fails in any other
                        // way, is skipped without a log.
                        int key = int.Parse(entry.Key);
                        ObjectId valueId = entry.Value;

                        DBDictionary shaftDic = tw.GetObjectRead<DBDictionary>(valueId);
                        
                        var reader = shaftDic.OpenXrecordReader(tw, "Text");

                        var shaftId = reader.GetObjectId(0);
                        ConnectionShaftStartLabel label = new ConnectionShaftStartLabel(key, shaftId);
                        loadedLabels.Add(label);
                    }
                    catch
                    {
                        continue;
                    }
                }

                // The named argument selects the start-shaft collection of the manager.
                labels.AssignExisting(connStartShafts: loadedLabels);
            }
        }
    }
}
