/*
 * Persists connection-pipe labels of a LabelManager as a tree in a named section of the drawing,
 * and rebuilds them from it. Save reconciles the section with the current label ids. For each
 * label it then writes a sub-dictionary holding a "Blocks" xrecord and a "Segments" dictionary of
 * numbered segments, each with an "Arrow" and a "Texts" xrecord of object ids. Load walks the same
 * tree and hands the labels to LabelManager.AssignExisting, so both methods must agree on every
 * key.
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
    public class ConnectionPipesLabelsNOD : SectionNOD
    {
        private const string PipeSegmentsEntry = "Segments";
        public override string SectionName { get => "ConnectionPipeLabels"; }

        public ConnectionPipesLabelsNOD(Document doc) : base(doc)
        {
        }

        public void Save(LabelManager labels)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                var dic = GetDbDictionary(tw);
                // Label ids become decimal keys, e.g. 7 becomes "7", which Load turns back into
                // numbers with int.Parse. Passing the full list to RemoveUnusedEntries reconciles
                // the section with the labels in memory before anything is written.
                var usedKeys = labels.ConnectionPipeLabels.Select(x => x.Id.ToString()).ToArray();

                dic.RemoveUnusedEntries(tw, usedKeys);

                foreach (var item in labels.ConnectionPipeLabels)
                {
                    string key = item.Id.ToString();
                    DBDictionary pipeDic = dic.OpenOrCreateSubDictionary(tw, key);
                    DBDictionary sectionDic = pipeDic.OpenOrCreateSubDictionary(tw, PipeSegmentsEntry);

                    int labelArrowCount = item.SegmentLabels.Count();
                    // Segment keys run from "0" to count-1, and the same range is passed here, so
                    // a pipe going from 3 segments to 2 keeps "0" and "1" and loses "2". Load
                    // depends on this: it loops i below sectionDic.Count and fetches key
                    // i.ToString().
                    sectionDic.RemoveUnusedEntries(tw, Enumerable.Range(0, labelArrowCount).Select(x => x.ToString()).ToArray());

                    for (int i = 0; i < labelArrowCount; i++)
                    {
                        var element = item.SegmentLabels.ElementAt(i);
                        string key2 = i.ToString();
                        // The arrow and the texts are stored as ObjectId typed values, which Load
                        // reads back with GetObjectId.
                        var value = CADTypedValueHelpers.Create(element.Arrow);
                        var texts = element.Texts.Select(x => CADTypedValueHelpers.Create(x)).ToArray();


                        DBDictionary segmentDic = sectionDic.OpenOrCreateSubDictionary(tw, key2);

                        segmentDic.SetXrecordData(tw, "Arrow", value);
                        segmentDic.SetXrecordData(tw, "Texts", texts);

                        var blocks = item.Blocks.Select(x => x.ToTypedValue()).ToArray();

                        pipeDic.SetXrecordData(tw, "Blocks", blocks);
                    }
                }
            }
        }
        public void Load(LabelManager labels)
        {
            List<ConnectionPipeLabel> loadedLabels = new List<ConnectionPipeLabel>();

            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                DBDictionary dic = GetDbDictionary(tw);
                foreach (var entry in dic)
                {
                    try
                    {
                        // A key that int.Parse rejects throws here and the catch skips that entry;
                        // any other failure while reading one pipe's tree also drops just that
                        // pipe.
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
                            // Only the first value of the Arrow xrecord is read.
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

                        var reader = pipeDic.OpenXrecordReader(tw, "Blocks");
                        // Every value of the pipe-level Blocks xrecord is read as an ObjectId.
                        var blockIds = reader.GetAllAs<ObjectId>().ToList();

                        ConnectionPipeLabel pipeLabel = new ConnectionPipeLabel(key, segmentLabels, blockIds);
                        loadedLabels.Add(pipeLabel);
                    }
                    catch
                    {
                        continue;
                    }
                }

                // The named argument chooses the connection-pipe collection in the manager.
                labels.AssignExisting(connPipes: loadedLabels);
            }
        }
    }
}
