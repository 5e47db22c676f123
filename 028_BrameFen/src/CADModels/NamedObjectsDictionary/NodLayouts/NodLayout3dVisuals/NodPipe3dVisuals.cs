/*
 * Stores and restores the link between a pipe's 3D visual and its Solid3d in a DBDictionary whose
 * id is given at construction. That dictionary has one subdictionary per pipe, keyed by the string
 * form of its PipeId. Each subdictionary holds an "Objects" xrecord whose first value is the
 * solid's object id, or a null id when the pipe was not drawn. The public Save, Load and Delete
 * methods use the caller's transaction when one is passed. Otherwise they start, use and commit
 * their own.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layout3ds;
using BrameFen.CADModels.Layouts.Layouts3dVisuals;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout3dVisuals
{
    internal class NodPipe3dVisuals
    {
        private readonly Document doc;
        private readonly ObjectId pipesDictionaryId;

        public NodPipe3dVisuals(Document doc, ObjectId pipesNodId)
        {
            this.doc = doc;
            pipesDictionaryId = pipesNodId;
        }

        public static readonly string Objects = "Objects"; 
        /// <summary>
        /// Returns quietly when the pipe has no subdictionary. Otherwise it expects the "Objects"
        /// xrecord, which SavePipeInternal writes on every save. A stored null id leaves the pipe
        /// untouched.
        /// </summary>
        private void LoadPipeInternal(PipeEntityLayout3dVisual pipe, TransactionWrapper tw)
        {

            string pipeId = NodLayoutBase.ElementIdToString(pipe.PipeId);
            var pipesDic = tw.GetObjectRead<DBDictionary>(pipesDictionaryId);
            var pipeDic = pipesDic.OpenSubDictionary(tw.Tr, pipeId);
            if (pipeDic is null) return;

            var xRecord = pipeDic.OpenXrecord(tw.Tr, Objects);
            var valuesRxf = xRecord.Data.AsArray();
            ObjectId s3dId = valuesRxf[0].GetObjectId(tw.Db);

            if (s3dId != ObjectId.Null)
            {
                // The true argument lets a solid that was erased after the save be opened. It is
                // then unerased and handed back to the pipe as its existing entity.
                var solid = tw.Tr.GetObject(s3dId, OpenMode.ForWrite, true) as Solid3d;
                solid.Unerase();
                pipe.SetExisting(s3dId);
            }
        }

        private void SavePipeInternal(PipeEntityLayout3dVisual pipe, TransactionWrapper tw)
        {
            string pipeId = NodLayoutBase.ElementIdToString(pipe.PipeId);
            var pipesDic = tw.GetObjectWrite<DBDictionary>(pipesDictionaryId);
            var pipeDic = pipesDic.OpenOrCreateSubDictionary(tw.Tr, pipeId);
            ResultBufferBuilder rb = new ResultBufferBuilder();
            // Writing a null id for an undrawn pipe keeps the record at one value, so Load can
            // read index 0 either way.
            if (pipe.IsDrawn) rb.Add(pipe.Solid3d);
            else rb.AddObjectIdNull(1);
            pipeDic.SetXrecordData(tw.Tr, Objects, rb.GetResultBuffer());
        }

        public void SavePipe(PipeEntityLayout3dVisual pipe, TransactionWrapper? tw = null)
        {
            if (tw is null)
            {
                // With no transaction given, a local one is used and committed only after the save
                // finishes; an exception skips Commit.
                using var tw2 = doc.StartTransaction();
                SavePipeInternal(pipe, tw2);
                tw2.Commit();
            }
            else SavePipeInternal(pipe, tw);
        }

        public void LoadPipe(PipeEntityLayout3dVisual pipe, TransactionWrapper? tw = null)
        {
            if (tw is null)
            {
                using var tw2 = doc.StartTransaction();
                LoadPipeInternal(pipe, tw2);
                tw2.Commit();
            }
            else LoadPipeInternal(pipe, tw);
        }

        public void DeletePipes(IEnumerable<PipeEntity> pes, TransactionWrapper? tw = null)
        {
            Action<TransactionWrapper> method = t =>
            {
                var pipesDic = t.GetObjectWrite<DBDictionary>(pipesDictionaryId);
                foreach (var fe in pes)
                {
                    string pipeId = NodLayoutBase.ElementIdToString(fe.PipeId);
                    // Ids with no entry are skipped, so deleting an unknown or already removed
                    // pipe does nothing.
                    if (pipesDic.Contains(pipeId)) pipesDic.Remove(pipeId);
                }

                // Returns the dictionary to read mode once all removals are done, still inside the
                // same transaction.
                pipesDic.DowngradeOpen();
            };
            if (tw is null)
            {
                using var tw2 = doc.StartTransaction();
                method(tw2);
                tw2.Commit();
            }
            else method(tw);
        }
    }
}
