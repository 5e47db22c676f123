/*
 * Persists the pipe labels of a LabelManager as a tree in a named drawing section, and rebuilds
 * them from it. Save reconciles the section with the current label ids. It then gives each label a
 * sub-dictionary holding a "Segments" dictionary of segments keyed "0", "1" and so on, each with
 * an "Arrow" xrecord and a "Texts" xrecord of object ids. Load walks that tree in the same order
 * and passes the result to LabelManager.AssignExisting.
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
    public class PipeLabelsNOD : SectionNOD
    {
        private const string PipeSegmentsEntry = "Segments";
        public override string SectionName { get => "PipeLabels"; }

        public PipeLabelsNOD(Document doc) : base(doc)
        {
        }

        public void Save(LabelManager labels)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                var dic = GetDbDictionary(tw);
                // Label ids turn into decimal keys, e.g. 15 into "15", which Load parses back with
                // int.Parse.
                var usedKeys = labels.PipeLabels.Select(x => x.Id.ToString()).ToArray();

                dic.RemoveUnusedEntries(tw, usedKeys);

                foreach (var item in labels.PipeLabels)
                {
                    string key = item.Id.ToString();
                    DBDictionary pipeDic = dic.OpenOrCreateSubDictionary(tw, key);
                    DBDictionary sectionDic = pipeDic.OpenOrCreateSubDictionary(tw, PipeSegmentsEntry);

                    int labelArrowCount = item.SegmentLabels.Count();
                    // Passing exactly the indices 0 to count-1 keeps segment keys contiguous:
                    // going from 4 segments to 2 keeps "0" and "1" and drops "2" and "3". This
                    // matters because Load loops i below sectionDic.Count and fetches key
                    // i.ToString().
                    sectionDic.RemoveUnusedEntries(tw, Enumerable.Range(0, labelArrowCount).Select(x => x.ToString()).ToArray());

                    for (int i = 0; i < labelArrowCount; i++)
                    {
                        var element = item.SegmentLabels.ElementAt(i);
                        string key2 = i.ToString();
                        var value = CADTypedValueHelpers.Create(element.Arrow);

                        var texts = element.Texts.Select(x => CADTypedValueHelpers.Create(x)).ToArray();


                        DBDictionary segmentDic = sectionDic.OpenOrCreateSubDictionary(tw, key2);

                        // Arrow holds one ObjectId and Texts holds one per text, in the order of
                        // element.Texts, which Load keeps when it rebuilds the list.
                        segmentDic.SetXrecordData(tw, "Arrow", value);
                        segmentDic.SetXrecordData(tw, "Texts", texts);
                    }
                }
            }
        }
        public void Load(LabelManager labels)
        {
            List<PipeLabel> loadedLabels = new List<PipeLabel>();

            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                DBDictionary dic = GetDbDictionary(tw);
                foreach (DBDictionaryEntry entry in dic)
                {
                    try
                    {
                        // Any exception while reading one pipe, starting with a key that int.Parse
                        // rejects, discards just that pipe through the catch below.
                        int key = int.Parse(entry.Key);
                        ObjectId valueId = entry.Value;

                        DBDictionary pipeDic = tw.GetObjectRead<DBDictionary>(valueId);
                        DBDictionary sectionDic = tw.GetObjectRead<DBDictionary>(pipeDic.GetAt(PipeSegmentsEntry));

                        List<PipeLabelDrawer.LabelObjects> segmentLabels = new List<PipeLabelDrawer.LabelObjects>();
                        for (int i = 0; i < sectionDic.Count; i++)
                        {
                            string subKey = i.ToString();
                            DBDictionary segmentDic = tw.GetObjectRead<DBDictionary>(sectionDic.GetAt(subKey));

                            var arrowXrec = segmentDic.OpenXrecord(tw, "Arrow");
                            // Only the first value of the Arrow xrecord is used.
                            var arrow = arrowXrec.GetReader().GetObjectId(0);

                            var textsXrecReader = segmentDic.OpenXrecordReader(tw, "Texts");

                            List<ObjectId> texts = new List<ObjectId>();
                            for (int j = 0; j < textsXrecReader.DataCount; j++)
                            {
                                texts.Add(textsXrecReader.GetObjectId(j));
                            }

                            PipeLabelDrawer.LabelObjects labels2 = new PipeLabelDrawer.LabelObjects(texts, arrow);
                            segmentLabels.Add(labels2);
                        }

                        PipeLabel pipeLabel = new PipeLabel(key, segmentLabels);
                        loadedLabels.Add(pipeLabel);
                    }
                    catch
                    {
                        continue;
                    }
                }

                // The collection is passed positionally here, while the other sections select
                // theirs by named argument.
                labels.AssignExisting(loadedLabels);
            }
        }
    }
}
