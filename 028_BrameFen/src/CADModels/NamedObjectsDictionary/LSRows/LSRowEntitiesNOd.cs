/*
 * Records, for each network and LS id, which drawing entities belong to that row. They are kept as
 * an xrecord at C123KSOPT / LSRows / <network id> / LSData / "LS-<lsId>" in the named objects
 * dictionary. SaveEntities writes that xrecord in its own committed transaction. DeleteAllEntities
 * walks every xrecord under the network's LSData dictionary, erases each referenced object that is
 * still live and then removes the entry.
 */
using System.Collections.Generic;
using System.Linq;

using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

using BrameFen.CADModels.NamedObjectsDictionary.LSRows;
using BrameFen.Networks;

namespace BrameFen.CADModels.NamedObjectsDictionary.LSRows
{
    public class LSRowEntitiesNod
    {
        public const string LsEntry = "LSRows";
        public const string LsData = "LSData";

        public static void SaveEntities(Document doc, SewageNetwork network, int lsId, IEnumerable<ObjectId> entities)
        {
            string appRegFolder = "C123KSOPT";

            string fullEntry = LsEntry;

            string networkDictionaryName = network.Id.ToString();

            // One key per LS id: lsId 7 gives "LS-7", so saving the same lsId again puts a new
            // xrecord at that key through SetAt.
            string lsDataDictionary = $"LS-{lsId}";
            using (TransactionWrapper tw = doc.StartTransaction())
            {
                var resultBufferBuilder = new ResultBufferBuilder();
                resultBufferBuilder.Add(entities.ToArray());
                var xrecord = new Xrecord();
                xrecord.SetData(resultBufferBuilder.GetResultBuffer());
                var ldd = tw.NOD.OpenOrCreateSubDictionary(tw, appRegFolder, fullEntry, networkDictionaryName, LsData);
                ldd.SetAt(lsDataDictionary, xrecord);
                // The new xrecord is attached to the dictionary by SetAt and must also be added to
                // the transaction so the transaction manages it.
                tw.Tr.AddNewlyCreatedDBObject(xrecord, true);
                tw.Commit();
            }
        }

        public static void DeleteAllEntities(Document doc, SewageNetwork network)
        {
            string appRegFolder = "C123KSOPT";

            string fullEntry = LsEntry;

            string networkDictionaryName = network.Id.ToString();
            using (TransactionWrapper tw = doc.StartTransaction())
            {
                // The path is only opened, never created: if a network never saved rows this
                // yields null, nothing is erased, and the transaction still commits.
                var rbShaftEntitiesDictionary = tw.NOD.OpenSubDictionary(tw, appRegFolder, fullEntry, networkDictionaryName, LsData);

                if (rbShaftEntitiesDictionary is not null)
                {
                    rbShaftEntitiesDictionary.UpgradeOpen();
                    // The entries are copied into a list first, because the loop removes keys from
                    // the same dictionary it enumerates.
                    var idsData = rbShaftEntitiesDictionary.Cast<DBDictionaryEntry>().ToList();
                    foreach (var item in idsData)
                    {
                        var reader = rbShaftEntitiesDictionary.OpenXrecordReader(tw.Tr, item.Key);
                        var count = reader.DataCount;

                        for (int i = 0; i < count; i++)
                        {
                            var currentId = reader.GetObjectId(i);

                            // Null and already erased ids are skipped, so only live objects are
                            // opened for write and erased.
                            if (currentId.IsNull)
                                continue;
                            if (currentId.IsErased)
                                continue;

                            tw.GetObjectWrite<DBObject>(currentId, false).Erase();
                        }
                        // The entry is removed after its entities are erased, which leaves the
                        // network's LSData dictionary empty when the loop ends.
                        rbShaftEntitiesDictionary.Remove(item.Key);
                    }
                }
                tw.Commit();
            }
        }
    }
}
