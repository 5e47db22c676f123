/*
 * Persists the connection-pipe station labels of a LabelManager in a named drawing section and
 * reads them back. Save reconciles the section with the current label ids. For each label it
 * writes all station label ids into one "Text" xrecord inside a sub-dictionary keyed by the id.
 * Load parses each key back to an int, reads every value of that xrecord as an ObjectId, and
 * passes the list to LabelManager.AssignExisting.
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
    public class ConnectionPipesStationLabelsNOD : SectionNOD
    {
        private const string PipeSegmentsEntry = "Segments";
        public override string SectionName { get => "ConnectionPipeStationLabelsEntry"; }

        public ConnectionPipesStationLabelsNOD(Document doc) : base(doc)
        {
        }

        public void Save(LabelManager labels)
        {
            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                var dic = GetDbDictionary(tw);
                // Ids become decimal keys ("12" for id 12) so Load can int.Parse them. The full
                // key list lets RemoveUnusedEntries reconcile the section with the labels in
                // memory.
                var usedKeys = labels.ConnectionPipeStationLabels.Select(x => x.Id.ToString()).ToArray();

                dic.RemoveUnusedEntries(tw, usedKeys);

                foreach (var item in labels.ConnectionPipeStationLabels)
                {
                    string key = item.Id.ToString();
                    DBDictionary pipeDic = dic.OpenOrCreateSubDictionary(tw, key);

                    var stationLabels= item.StationLabels.Select(x => x.ToTypedValue()).ToArray();
                    // The xrecord name "Text" must match the name Load opens.
                    pipeDic.SetXrecordData(tw, "Text", stationLabels);
                }
            }
        }
        public void Load(LabelManager labels)
        {
            List<ConnectionPipeStationLabel> loadedLabels = new List<ConnectionPipeStationLabel>();

            using (TransactionWrapper tw = doc.StartTransaction(true))
            {
                DBDictionary dic = GetDbDictionary(tw);
                foreach (var entry in dic)
                {
                    try
                    {
                        // A non-integer key throws here and the catch skips the entry, as it does
                        // any other failure while reading that pipe's record.
                        int key = int.Parse(entry.Key);
                        ObjectId valueId = entry.Value;

                        DBDictionary pipeDic = tw.GetObjectRead<DBDictionary>(valueId);

                        var reader = pipeDic.OpenXrecordReader(tw, "Text");

                        var stationIds = reader.GetAllAs<ObjectId>();

                        ConnectionPipeStationLabel label = new ConnectionPipeStationLabel(key, stationIds);
                        loadedLabels.Add(label);
                    }
                    catch
                    {
                        continue;
                    }
                }

                // The named argument selects the station-label collection of the manager.
                labels.AssignExisting(connStationPipes: loadedLabels);
            }
        }
    }
}
