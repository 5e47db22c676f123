/*
 * Stores connection-pipe AP labels in the "ConnectionPipeAPLabels" section, one subdictionary per
 * label keyed by its numeric Id, each holding an Xrecord "Blocks" with the label's ObjectIds. Save
 * prunes and rewrites these subdictionaries; Load rebuilds label objects from them and passes them
 * to LabelManager.AssignExisting.
 */
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using RDB = Teigha.DatabaseServices;
using GE = Teigha.Geometry;
using BrameFen.CADModels.Labels;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods.Labels
{
    public class ConnectionPipesAPLabelsNOD : SectionNOD
    {
        const string PipeSegmentsEntry = "Segments";
        public override string SectionName => "ConnectionPipeAPLabels";

        public ConnectionPipesAPLabelsNOD(Bricscad.ApplicationServices.Document doc) : base(doc)
        {

        }

        public void Save(LabelManager labels)
        {
            using (var tw = doc.StartTransaction(true))
            {
                RDB.DBDictionary labelDic = GetDbDictionary(tw);
                var usedSections = labels.ConnectionPipeAPLabels
                                                .Select(x => x.Id.ToString())
                                                .ToArray();
                // Entries whose key is not a current label Id are removed first, so labels deleted
                // since the last save do not come back on load.
                labelDic.RemoveUnusedEntries(tw, usedSections);

                foreach (var label in labels.ConnectionPipeAPLabels)
                {
                    // Label Id 12 becomes subdictionary "12", which Load turns back into 12 with
                    // int.Parse.
                    var ks = label.Id.ToString();
                    RDB.DBDictionary subDic = labelDic.OpenOrCreateSubDictionary(tw, ks);

                    var ids = label.ObjectsIds.Select(x => x.ToTypedValue()).ToArray();

                    subDic.SetXrecordData(tw, "Blocks", ids);
                }
            }
        }

        public void Load(LabelManager labels)
        {
            List<ConnectionPipeAPLabel> connPipesAP = new List<ConnectionPipeAPLabel>();
            using (var tw = doc.StartTransaction(true))
            {
                RDB.DBDictionary labelDic = GetDbDictionary(tw);

                foreach (RDB.DBDictionaryEntry entry in labelDic)
                {
                    try
                    {
                        // An entry with a non-numeric key or an unreadable "Blocks" record throws
                        // and is skipped by the empty catch, so one bad entry does not stop the
                        // rest.
                        int id = int.Parse(entry.Key);
                        RDB.DBDictionary ksDic = tw.GetObjectRead<RDB.DBDictionary>(entry.Value);

                        var attribs = ksDic.OpenXrecordReader(tw, "Blocks").GetAllAs<RDB.ObjectId>();
                        connPipesAP.Add(new ConnectionPipeAPLabel(id, attribs));
                    }
                    catch
                    {
                        
                    }
                }

                // Only the fourth argument carries data; the other five are passed as null.
                labels.AssignExisting(null, null, null, connPipesAP, null, null);
            }
        }
    }
}
