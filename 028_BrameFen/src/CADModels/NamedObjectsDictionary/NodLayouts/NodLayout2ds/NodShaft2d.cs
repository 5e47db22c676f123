/*
 * Stores and restores the two circle ids, SMP and DMP, drawn for a shaft in a 2D layout. They sit
 * in an "Objects" xrecord inside a per-shaft sub-dictionary of the shafts dictionary passed in.
 * Save writes both ids in that order. Load needs both: if either is missing it erases whichever
 * circle still exists and resets the record to two null ids. Otherwise it unerases any erased
 * circle and hands the ids to the shaft layout. Public methods reuse the caller's transaction or
 * open and commit their own.
 */
using System;
using System.Collections.Generic;

using Bricscad.ApplicationServices;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layout2ds;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout2ds
{
    internal class NodShaft2d
    {
        public static readonly string ObjectsEntry = "Objects";

        private Document doc;
        private ObjectId shaftsDictionaryId;

        public NodShaft2d(Document doc, ObjectId shaftsNodId)
        {
            this.doc = doc;
            this.shaftsDictionaryId = shaftsNodId;
        }

        private void LoadShaftInternal(ShaftEntityLayout2d shaft, TransactionWrapper tw)
        {
            var shaftIdString = NodLayoutBase.ElementIdToString(shaft.ShaftId);

            var masterDictionary = tw.GetObjectRead<DBDictionary>(shaftsDictionaryId, false);
            var shaftDictionary = masterDictionary.OpenSubDictionary(tw.Tr, shaftIdString);
            if (shaftDictionary is null) { return; }

            if (shaftDictionary.Contains(ObjectsEntry))
            {
                var reader = shaftDictionary.OpenXrecordReader(tw.Tr, ObjectsEntry);
                // Index 0 is the SMP circle and index 1 the DMP circle, the order
                // SaveShaftInternal writes.
                var circleSmpId = reader.GetObjectId(0);
                var circleDmpId = reader.GetObjectId(1);

                // A half-filled record is discarded. For example, SMP set with DMP null erases the
                // SMP circle, writes back two null ids and returns without SetFromExisting, so the
                // shaft keeps its previous state.
                if (circleSmpId == ObjectId.Null || circleDmpId == ObjectId.Null)
                {
                    if (circleSmpId != ObjectId.Null && !circleSmpId.IsErased)
                    {
                        tw.GetObjectWrite<DBObject>(circleSmpId, false).Erase();
                    }
                    if (circleDmpId != ObjectId.Null && !circleDmpId.IsErased)
                    {
                        tw.GetObjectWrite<DBObject>(circleDmpId, false).Erase();
                    }
                    var rb = new ResultBufferBuilder().AddObjectIdNull(2);
                    reader.Xrecord.SetData(rb);
                    return;
                }
                // Only erased circles are reopened with erased objects allowed and unerased; live
                // circles are passed on unchanged.
                if (circleSmpId.IsErased)
                    tw.GetObjectWrite<Circle>(circleSmpId, true).Unerase();
                if (circleDmpId.IsErased)
                    tw.GetObjectWrite<Circle>(circleDmpId, true).Unerase();
                shaft.SetFromExisting(circleSmpId, circleDmpId);
            }
        }

        private void SaveShaftInternal(ShaftEntityLayout2d shaft, TransactionWrapper tw)
        {
            var shaftIdString = NodLayoutBase.ElementIdToString(shaft.ShaftId);

            var masterDictionary = tw.GetObjectRead<DBDictionary>(shaftsDictionaryId, false);
            var shaftDictionary = masterDictionary.OpenOrCreateSubDictionary(tw.Tr, shaftIdString);
            // The SMP then DMP order must match the indexes LoadShaftInternal reads.
            var data = new ResultBufferBuilder()
                .Add(shaft.CircleSMP)
                .Add(shaft.CircleDMP)
                ;
            shaftDictionary
                .SetXrecordData(tw.Tr, ObjectsEntry, data.GetResultBuffer());
        }

        /// <summary>
        /// The inner transaction is committed because loading can erase or unerase circles and
        /// rewrite the record.
        /// </summary>
        public void LoadShaft(ShaftEntityLayout2d shaft, TransactionWrapper tw = null)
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
        /// With the caller's transaction the data is only written, and committing is left to the
        /// caller.
        /// </summary>
        public void SaveShaft(ShaftEntityLayout2d shaft, TransactionWrapper tw = null)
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
        /// Removes only the shafts' dictionary entries, not the circles, and skips keys that are
        /// absent. As in the pipe version, the lambda uses the captured tw, which the using below
        /// assigns before doDelete runs.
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
