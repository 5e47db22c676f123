/*
 * Stores and restores the three circle ids drawn for a shaft in a 3D layout: SMP, DMP and cone
 * bottom, at indexes 0 to 2 of an "Objects" xrecord in a per-shaft sub-dictionary. Load reads the
 * raw typed values. If any id is null it erases the circles still alive and rewrites the record as
 * three nulls. Otherwise it unerases all three circles and passes their ids to the shaft layout.
 * Save writes the three ids in the same order, and public methods reuse the caller's transaction
 * or commit their own.
 */
using System;
using System.Collections.Generic;

using Bricscad.ApplicationServices;
using BrameFen.CADModels.Layouts.Entities;
using Teigha.DatabaseServices;

using BrameFen.CADModels.Layouts.Layout2ds;
using BrameFen.CADModels.Layouts.Layout3ds;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout3ds
{
    internal class NodShaft3d
    {
        public static readonly string ObjectsEntry = "Objects";

        private Document doc;
        private ObjectId shaftsDictionaryId;

        public NodShaft3d(Document doc, ObjectId shaftsNodId)
        {
            this.doc = doc;
            this.shaftsDictionaryId = shaftsNodId;
        }

        private void LoadShaftInternal(ShaftEntityLayout3d shaft, TransactionWrapper tw)
        {
            var shaftIdString = NodLayoutBase.ElementIdToString(shaft.ShaftId);

            var masterDictionary = tw.GetObjectRead<DBDictionary>(shaftsDictionaryId, false);
            var shaftDictionary = masterDictionary.OpenSubDictionary(tw.Tr, shaftIdString);
            if (shaftDictionary is null) { return; }

            if (shaftDictionary.Contains(ObjectsEntry))
            {
                var xrecord = shaftDictionary.OpenXrecord(tw.Tr, ObjectsEntry);
                // The typed values are read directly, so the record must hold at least three
                // entries or the indexing below throws.
                var data = xrecord.Data.AsArray();

                var circleSmpId = data[0].GetObjectId(tw.Db);
                var circleDmpId = data[1].GetObjectId(tw.Db);
                var circleConeBottom = data[2].GetObjectId(tw.Db);

                // For example, SMP and DMP set with the cone bottom null gives anyNull true, so
                // both circles are erased and the shaft is not set from this record.
                bool anyNull = circleSmpId == ObjectId.Null ||
                    circleDmpId == ObjectId.Null ||
                    circleConeBottom == ObjectId.Null;

                if (anyNull)
                {
                    if (circleSmpId != ObjectId.Null && !circleSmpId.IsErased)
                    {
                        tw.GetObjectWrite<DBObject>(circleSmpId, false).Erase();
                    }
                    if (circleDmpId != ObjectId.Null && !circleDmpId.IsErased)
                    {
                        tw.GetObjectWrite<DBObject>(circleDmpId, false).Erase();
                    }
                    if (circleConeBottom != ObjectId.Null && !circleConeBottom.IsErased)
                    {
                        tw.GetObjectWrite<DBObject>(circleConeBottom, false).Erase();
                    }
                    // After the reset every id is null, so later loads take this branch again
                    // without erasing anything and without setting the shaft.
                    xrecord.Data = new ResultBuffer(ObjectId.Null.ToTypedValue(),
                        ObjectId.Null.ToTypedValue(),
                        ObjectId.Null.ToTypedValue());
                    return;
                }

                // The circles are opened with erased objects allowed, and all three are then
                // unerased whether or not they were erased.
                var circleSMP = tw.Tr.GetObject(circleSmpId, OpenMode.ForRead, true) as Circle;
                var circleDMP = tw.Tr.GetObject(circleDmpId, OpenMode.ForRead, true) as Circle;
                var circleCB = tw.Tr.GetObject(circleConeBottom, OpenMode.ForRead, true) as Circle;

                circleSMP.Unerase();
                circleDMP.Unerase();
                circleCB.Unerase();

                shaft.SetFromExisting(circleSMP.ObjectId,
                    circleDMP.ObjectId, circleCB.ObjectId);
            }
        }

        private void SaveShaftInternal(ShaftEntityLayout3d shaft, TransactionWrapper tw)
        {
            var shaftIdString = NodLayoutBase.ElementIdToString(shaft.ShaftId);

            var masterDictionary = tw.GetObjectRead<DBDictionary>(shaftsDictionaryId, false);
            var shaftDictionary = masterDictionary.OpenOrCreateSubDictionary(tw.Tr, shaftIdString);
            // The order SMP, DMP, cone bottom must match indexes 0, 1 and 2 in LoadShaftInternal.
            var data = new TypedValue[] {
                shaft.CircleSMP.ToTypedValue(),
                shaft.CircleDMP.ToTypedValue(),
                shaft.CircleConeBottom.ToTypedValue(),
            };
            // The three values are written into the Objects xrecord, which is created first if the
            // shaft has none.
            shaftDictionary.OpenOrCreateXrecord(tw.Tr, ObjectsEntry)
                .SetData(data);
        }

        public void LoadShaft(ShaftEntityLayout3d shaft, TransactionWrapper tw = null)
        {
            if (tw is null)
            {
                using (TransactionWrapper innerTw = doc.StartTransaction())
                {
                    LoadShaftInternal(shaft, innerTw);
                    innerTw.Commit();
                }
            }
            else
            {
                LoadShaftInternal(shaft, tw);
            }
        }
        /// <summary>
        /// With no transaction given, the save runs and commits in its own transaction. Otherwise
        /// it writes into the caller's.
        /// </summary>
        public void SaveShaft(ShaftEntityLayout3d shaft, TransactionWrapper tw = null)
        {
            if (tw is null)
            {
                using (TransactionWrapper innerTw = doc.StartTransaction())
                {
                    SaveShaftInternal(shaft, innerTw);
                    innerTw.Commit();
                }
            }
            else
            {
                SaveShaftInternal(shaft, tw);
            }
        }
        /// <summary>
        /// Removes only the shafts' dictionary entries, not their circles, and skips keys that are
        /// absent. The lambda depends on the captured tw being assigned by the using below before
        /// the call.
        /// </summary>
        public void DeleteShafts(IEnumerable<ShaftEntity> ses, TransactionWrapper tw = null)
        {
            Action<TransactionWrapper> doDelete = t =>
            {
                var masterDictionary = tw.GetObjectWrite<DBDictionary>(shaftsDictionaryId, false);
                foreach (var shaft in ses)
                {
                    string shaftString = NodLayoutBase.ElementIdToString(shaft.ShaftId);
                    if (masterDictionary.Contains(shaftString))
                        masterDictionary.Remove(shaftString);
                }
                // The dictionary is downgraded back to read mode after the removals.
                masterDictionary.DowngradeOpen();
            };
            if (tw is null)
            {
                using (tw = doc.StartTransaction())
                {
                    doDelete(tw);
                    tw.Commit();
                }
            }
            else
                doDelete(tw);
        }
    }
}
