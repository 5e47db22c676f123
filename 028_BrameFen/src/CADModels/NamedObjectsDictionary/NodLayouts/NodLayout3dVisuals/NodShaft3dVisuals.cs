/*
 * Keeps the Solid3d of each shaft's 3D visual linked to its shaft through a DBDictionary given at
 * construction. That dictionary has one subdictionary per shaft, keyed by the string form of its
 * ShaftId, with an "Objects" xrecord inside it. Saving writes the shaft's solid there. Loading
 * reads the first stored id back, unerases that solid and passes its id to the shaft as the
 * existing solid. Deleting drops whole shaft subdictionaries. Each public method uses the caller's
 * transaction when given one and otherwise runs in its own, committed at the end.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layouts3dVisuals;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout3dVisuals
{
    internal class NodShaft3dVisuals
    {
        private readonly Document doc;
        private readonly ObjectId shaftsDictionaryId;

        public NodShaft3dVisuals(Document doc, ObjectId shaftsNodId)
        {
            this.doc = doc;
            shaftsDictionaryId = shaftsNodId;
        }

        public static readonly string ObjectsEntry = "Objects";
        /// <summary>
        /// A missing subdictionary and a missing "Objects" entry both leave the shaft unchanged, as
        /// does a stored null id.
        /// </summary>
        private void LoadShaftInternal(ShaftEntityLayout3dVisual shaft, TransactionWrapper tw)
        {

            string shaftId = NodLayoutBase.ElementIdToString(shaft.ShaftId);
            var shaftsDic = tw.GetObjectRead<DBDictionary>(shaftsDictionaryId);
            var shaftDic = shaftsDic.OpenSubDictionary(tw.Tr, shaftId);
            if (shaftDic is null) return;
            if (shaftDic.Contains(ObjectsEntry))
            {
                var xRecord = shaftDic.OpenXrecord(tw.Tr, ObjectsEntry);
                var valuesRxf = xRecord.Data.AsArray();
                ObjectId s3dId = valuesRxf[0].GetObjectId(tw.Db);

                if (s3dId != ObjectId.Null)
                {
                    // The true argument lets an erased solid be opened; its id is then given to
                    // the shaft through SetExisting.
                    var solid = tw.Tr.GetObject(s3dId, OpenMode.ForRead, true) as Solid3d;
                    solid.Unerase();
                    shaft.SetExisting(s3dId);
                }
            }
        }

        private void SaveShaftInternal(ShaftEntityLayout3dVisual shaft, TransactionWrapper tw)
        {
            string shaftId = NodLayoutBase.ElementIdToString(shaft.ShaftId);
            var shaftsDic = tw.GetObjectRead<DBDictionary>(shaftsDictionaryId);
            var shaftDic = shaftsDic.OpenOrCreateSubDictionary(tw.Tr, shaftId);

            // The record holds only the solid, which LoadShaftInternal reads back from index 0.
            var rb = new ResultBufferBuilder().Add(shaft.Solid3d);
            shaftDic.SetXrecordData(tw.Tr, ObjectsEntry, rb);
        }

        public void LoadShaft(ShaftEntityLayout3dVisual shaft, TransactionWrapper? tw = null)
        {
            if (tw is null)
            {
                using var tw2 = doc.StartTransaction();
                LoadShaftInternal(shaft, tw2);
                tw2.Commit();
            }
            else LoadShaftInternal(shaft, tw);
        }

        public void SaveShaft(ShaftEntityLayout3dVisual shaft, TransactionWrapper tw = null)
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
                // Removing an entry takes the shaft's whole subdictionary with it, so a later
                // LoadShaft returns at the null check.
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
                // Without a caller transaction, all removals are committed here together.
                using var tw2 = doc.StartTransaction();
                method(tw2);
                tw2.Commit();
            }
            else method(tw);
        }
    }
}
