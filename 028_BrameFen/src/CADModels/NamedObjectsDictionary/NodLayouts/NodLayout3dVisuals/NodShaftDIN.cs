/*
 * Records a list of entity ids for each DIN shaft layout in a DBDictionary given at construction.
 * Entries are keyed by the string form of the ShaftId, with an "Objects" xrecord per shaft. Saving
 * always writes a single null object id into that record. Loading reads every stored value as an
 * ObjectId. When the list is non-empty and its first id is not null, every listed entity is
 * unerased and the shaft is marked existing. Each public method uses the caller's transaction when
 * given one and otherwise starts and commits its own.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.LayoutDINs;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout3dVisuals
{
    internal class NodShaftDIN
    {
        private readonly Document doc;
        private readonly ObjectId shaftsDictionaryId;

        public NodShaftDIN(Document doc, ObjectId shaftsNodId)
        {
            this.doc = doc;
            shaftsDictionaryId = shaftsNodId;
        }

        public static readonly string ObjectsEntry = "Objects";
        /// <summary>
        /// Only the first id is tested. A record like [id1, id2] unerases both entities, while a
        /// record starting with a null id, as SaveShaftInternal writes, changes nothing.
        /// </summary>
        private void LoadShaftInternal(ShaftEntityLayoutDIN shaft, TransactionWrapper tw)
        {

            string shaftId = NodLayoutBase.ElementIdToString(shaft.ShaftId);
            var shaftsDic = tw.GetObjectRead<DBDictionary>(shaftsDictionaryId);
            var shaftDic = shaftsDic.OpenSubDictionary(tw.Tr, shaftId);
            if (shaftDic is null) return;
            if (shaftDic.Contains(ObjectsEntry))
            {
                var xRecord = shaftDic.OpenXrecord(tw.Tr, ObjectsEntry);
                var pids = xRecord.GetReader().GetAllAs<ObjectId>();

                if (pids != null && pids.Any() && !pids.First().IsNull)
                {
                    foreach (var s3dId in pids)
                        tw.GetObjectWrite<Entity>(s3dId, true).Unerase();
                    shaft.SetExisting();
                }
            }
        }

        private void SaveShaftInternal(ShaftEntityLayoutDIN shaft, TransactionWrapper tw)
        {
            string shaftId = NodLayoutBase.ElementIdToString(shaft.ShaftId);
            var shaftsDic = tw.GetObjectRead<DBDictionary>(shaftsDictionaryId);
            var shaftDic = shaftsDic.OpenOrCreateSubDictionary(tw.Tr, shaftId);

            // The record holds one null id and no entity, so a later load finds a null first id
            // and leaves the shaft as it is.
            var rb = new ResultBufferBuilder().AddObjectIdNull(1);
            shaftDic.SetXrecordData(tw.Tr, ObjectsEntry, rb);
        }

        public void LoadShaft(ShaftEntityLayoutDIN shaft, TransactionWrapper? tw = null)
        {
            if (tw is null)
            {
                using var tw2 = doc.StartTransaction();
                LoadShaftInternal(shaft, tw2);
                tw2.Commit();
            }
            else LoadShaftInternal(shaft, tw);
        }

        public void SaveShaft(ShaftEntityLayoutDIN shaft, TransactionWrapper tw = null)
        {
            if (tw is null)
            {
                using var tw2 = doc.StartTransaction();
                SaveShaftInternal(shaft, tw2);
                tw2.Commit();
            }
            else SaveShaftInternal(shaft, tw);
        }

        public void DeleteShafts(IEnumerable<ShaftEntity> ses, TransactionWrapper tw = null)
        {
            Action<TransactionWrapper> method = t =>
            {
                // Missing ids are skipped; only shafts that have an entry lose their
                // subdictionary.
                var shaftsDic = t.GetObjectWrite<DBDictionary>(shaftsDictionaryId);
                foreach (var se in ses)
                {
                    string shaftId = NodLayoutBase.ElementIdToString(se.ShaftId);
                    if (shaftsDic.Contains(shaftId)) shaftsDic.Remove(shaftId);
                }

                shaftsDic.DowngradeOpen();
            };
            if (tw is null)
            {
                // Uses its own transaction when none is passed, committed after all removals.
                using var tw2 = doc.StartTransaction();
                method(tw2);
                tw2.Commit();
            }
            else method(tw);
        }
    }
}
