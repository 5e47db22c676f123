/*
 * Keeps the 3D polylines drawn for a pipe layout linked to their pipe through a DBDictionary given
 * at construction. Each pipe gets a subdictionary keyed by the string form of its PipeId. Inside
 * it are up to two variant subdictionaries, "PipeSingle" and "PipeDouble", each with an "Objects"
 * xrecord of polyline ids: one for the single pipe, and left, middle and right for the double
 * pipe. Saving writes the variant that is drawn and removes the one that is not. Loading unerases
 * the stored polylines and hands their ids back to the pipe's SinglePipe or DoublePipe. Public
 * methods run in the caller's transaction or in one of their own, committed at the end.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layout3ds;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout3ds
{
    internal class NodPipe3d
    {
        private readonly Document doc;
        private readonly ObjectId pipesDictionaryId;

        public NodPipe3d(Document doc, ObjectId pipesNodId)
        {
            this.doc = doc;
            pipesDictionaryId = pipesNodId;
        }
        public static readonly string PipeSingle = "PipeSingle";
        public static readonly string PipeDouble = "PipeDouble";
        public static readonly string Objects = "Objects";
        /// <summary>
        /// The two variants are read independently, so a pipe may get back its single polyline, its
        /// three double polylines, both or neither.
        /// </summary>
        private void LoadPipeInternal(PipeEntityLayout3d pipe, TransactionWrapper tw)
        {
            string pipeId = NodLayoutBase.ElementIdToString(pipe.PipeId);
            var pipesDic = tw.GetObjectRead<DBDictionary>(pipesDictionaryId);
            var pipeDic = pipesDic.OpenSubDictionary(tw.Tr, pipeId);
            if (pipeDic is null) return;

            if (pipeDic.Contains(PipeSingle))
            {
                var pipe3dSDic = tw.GetObjectRead<DBDictionary>(pipeDic.GetAt(PipeSingle));
                if (pipe3dSDic.Contains(Objects))
                {
                    var xRecord = pipe3dSDic.OpenXrecord(tw.Tr, Objects);
                    var valuesRxf = xRecord.Data.AsArray();
                    ObjectId p3d = valuesRxf[0].GetObjectId(tw.Db);

                    if (p3d != ObjectId.Null)
                    {
                        // The true argument lets an erased polyline be opened; its id is then
                        // given to SinglePipe as the existing entity.
                        var pl = tw.Tr.GetObject(p3d, OpenMode.ForRead, true) as Polyline3d;
                        pl.Unerase();
                        pipe.SinglePipe.FromExistingEntities(p3d);
                    }
                }
            }
            if(pipeDic.Contains(PipeDouble))
            {
                var pipe3dDDic = tw.GetObjectRead<DBDictionary>(pipeDic.GetAt(PipeDouble));
                if (pipe3dDDic.Contains(Objects))
                {
                    var xRecord = pipe3dDDic.OpenXrecord(tw.Tr, Objects);
                    var valuesRxf = xRecord.Data.AsArray();
                    ObjectId p3dL = valuesRxf[0].GetObjectId(tw.Db);
                    ObjectId p3dM = valuesRxf[1].GetObjectId(tw.Db);
                    ObjectId p3dR = valuesRxf[2].GetObjectId(tw.Db);

                    // Only the middle id decides, since SavePipeInternal writes the three ids
                    // together in one record.
                    if (p3dM != ObjectId.Null)
                    {
                        tw.GetObjectWrite<Polyline3d>(p3dL, true).Unerase();
                        tw.GetObjectWrite<Polyline3d>(p3dM, true).Unerase();
                        tw.GetObjectWrite<Polyline3d>(p3dR, true).Unerase();
                        // The ids are stored as left, middle, right (indexes 0, 1, 2) but passed
                        // here in the order left, right, middle.
                        pipe.DoublePipe.SetExistingEntities(p3dL, p3dR, p3dM);
                    }
                }
            }
        }

        private void SavePipeInternal(PipeEntityLayout3d pipe, TransactionWrapper tw)
        {
            string pipeId = NodLayoutBase.ElementIdToString(pipe.PipeId);
            var pipesDic = tw.GetObjectWrite<DBDictionary>(pipesDictionaryId);
            var pipeDic = pipesDic.OpenOrCreateSubDictionary(tw.Tr, pipeId);

            // Creates the variant subdictionary on the first save and overwrites its "Objects"
            // xrecord on later ones.
            Action<string, ResultBuffer> method = (string entry, ResultBuffer buffer) =>
            {
                var pipe3dDic = pipeDic.OpenOrCreateSubDictionary(tw.Tr, entry);
                pipe3dDic.SetXrecordData(tw.Tr, Objects, buffer);
            };
            // Removing an undrawn variant's entry makes LoadPipeInternal skip that variant
            // entirely.
            Action<string> method2 = (string entry) =>
            {
                if (pipeDic.Contains(entry))
                {
                    pipeDic.Remove(entry);
                }
            };

            if (pipe.SinglePipe.IsDrawn)
            {
                // A one-value buffer holding the single polyline, read back at index 0.
                var rbPipe3dSingle = new ResultBuffer(pipe.SinglePipe.Polyline3d.ToTypedValue());
                method(PipeSingle, rbPipe3dSingle);
            }
            else method2(PipeSingle);

            if (pipe.DoublePipe.IsDrawn)
            {
                // This order fixes the read order in LoadPipeInternal: index 0 is left, 1 is
                // middle, 2 is right.
                ResultBufferBuilder rbPipe3dDouble = new ResultBufferBuilder();
                rbPipe3dDouble
                    .Add(pipe.DoublePipe.Polyline3dLeft)
                    .Add(pipe.DoublePipe.Polyline3dMiddle)
                    .Add(pipe.DoublePipe.Polyline3dRight);

                method(PipeDouble, rbPipe3dDouble.GetResultBuffer());
            }
            else method2(PipeDouble);
        }

        public void SavePipe(PipeEntityLayout3d pipe, TransactionWrapper? tw = null)
        {
            if (tw is null)
            {
                using var tw2 = doc.StartTransaction();
                SavePipeInternal(pipe, tw2);
                tw2.Commit();
            }
            else SavePipeInternal(pipe, tw);
        }

        public void LoadPipe(PipeEntityLayout3d pipe, TransactionWrapper? tw = null)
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
                    // Pipes without an entry are skipped; each removal takes both variant
                    // subdictionaries with it.
                    if (pipesDic.Contains(pipeId)) pipesDic.Remove(pipeId);
                }

                // Returns the dictionary to read mode once the removals are done.
                pipesDic.DowngradeOpen();
            };
            if (tw is null)
            {
                // With no caller transaction, all removals commit together here.
                using var tw2 = doc.StartTransaction();
                method(tw2);
                tw2.Commit();
            }
            else method(tw);
        }
    }
}
