/*
 * Keeps, for each DIN pipe, the drawing ObjectIds that make it up. They sit in a sub-dictionary of
 * the pipes dictionary, keyed by the pipe's id string and holding an Xrecord named Objects.
 * SavePipe writes that list, or a single null id when the pipe is not drawn. LoadPipe reads the
 * list back, unerases the entities and hands the ids to the pipe. Each public method either joins
 * a caller's transaction or opens and commits its own, and DeletePipes removes whole pipe entries.
 */
using ACRX = Teigha.Runtime;
using ACDB = Teigha.DatabaseServices;
using System.Collections.Generic;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.LayoutDINs;

using Bricscad.ApplicationServices;

using AcRxDictionary = Teigha.DatabaseServices.DBDictionary;

using Document = Bricscad.ApplicationServices.Document;
using Acad = Bricscad.ApplicationServices.Application;
using System.Linq;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayoutDINs
{
    internal class NodPipeDIN
    {
        /// <summary>
        /// Key of the Xrecord inside each pipe's entry that holds the entity ids.
        /// </summary>
        public static readonly string Objects = "Objects";

        private Document doc;
        /// <summary>
        /// Id of the pipes sub-dictionary set up by the owning layout; only the id is kept, so each
        /// call opens the dictionary in its transaction.
        /// </summary>
        private ACDB.ObjectId pipesDictionaryId;

        public NodPipeDIN(Document doc, ACDB.ObjectId pipesNodId)
        {
            this.doc = doc;
            pipesDictionaryId = pipesNodId;
        }

        void LoadPipeInternal(PipeEntityLayoutDIN pipe, TransactionWrapper tw)
        {
            var peId = NodLayoutBase.ElementIdToString(pipe.PipeId);
            var pipesDict = tw.GetObjectRead<ACDB.DBDictionary>(pipesDictionaryId);
            var pipeNod = pipesDict.OpenSubDictionary(tw.Tr, peId);
            // A pipe that was never saved has no entry and is left unchanged.
            if (pipeNod is null) return;
            var rec = pipeNod.OpenXrecord(tw.Tr, Objects);
            var buff = rec.Data.AsArray();
            var objs = rec.GetReader().GetAllAs<ACDB.ObjectId>();
            // A pipe saved while not drawn holds one null id, so a null first entry means there is
            // nothing to restore and SetExisting is not called.
            if (objs != null && objs.Any() && !objs.First().IsNull)
            {
                foreach (var item in objs)
                {
                    var entity = tw.GetObjectWrite<ACDB.Entity>(item, true);
                    entity.Unerase(); //<------ Восстановление, если объект был в блоке, который удалён.
                }
                pipe.SetExisting(objs);
            }
        }

        void SavePipeInternal(PipeEntityLayoutDIN pipe, TransactionWrapper tw)
        {
            var peId = NodLayoutBase.ElementIdToString(pipe.PipeId);
            var pipesDict = tw.GetObjectWrite<ACDB.DBDictionary>(pipesDictionaryId);
            // Adds the pipe's entry on first save, which is why the dictionary is opened for
            // write.
            var pipeNod = pipesDict.OpenOrCreateSubDictionary(tw.Tr, peId);
            var bufferBuilder = new ACDB.ResultBufferBuilder();

            // A drawn pipe stores one typed value per object; otherwise one null ObjectId with
            // code 1 is stored, which the load path treats as empty.
            if (pipe.IsDrawn)
                bufferBuilder.Add(pipe.Objects.Select(x => x.ToTypedValue()).ToArray()); //здесь или Add или AddObjectIdNull
            else
                bufferBuilder.AddObjectIdNull(code: 1);

            pipeNod.SetXrecordData(tw.Tr, Objects, bufferBuilder.GetResultBuffer());
        }

        public void SavePipe(PipeEntityLayoutDIN pipe, TransactionWrapper tw = null)
        {
            // Without a transaction the save runs and commits in its own; with one, committing is
            // left to the caller, as the layout batch saves do.
            if (tw is null)
            {
                using (var t = doc.StartTransaction())
                {
                    SavePipeInternal(pipe, t);
                    t.Commit();
                }
            }
            else
            {
                SavePipeInternal(pipe, tw);
            }
        }

        public void LoadPipe(PipeEntityLayoutDIN pipe, TransactionWrapper tw = null)
        {
            if (tw is null)
            {
                using (var t = doc.StartTransaction())
                {
                    LoadPipeInternal(pipe, t);
                    t.Commit();
                }
            }
            else
            {
                LoadPipeInternal(pipe, tw);
            }
        }

        public void DeletePipes(IEnumerable<PipeEntity> pes, TransactionWrapper tw = null)
        {
            // The local function reads the captured tw rather than its parameter, so the branch
            // below assigns the new transaction to tw before calling it.
            void del(TransactionWrapper t)
            {
                var pipesDict = tw.GetObjectWrite<ACDB.DBDictionary>(pipesDictionaryId);
                foreach (var p in pes)
                {
                    var peId = NodLayoutBase.ElementIdToString(p.PipeId);
                    // Ids with no entry are skipped, so deleting an unsaved or already deleted
                    // pipe changes nothing.
                    if (pipesDict.Contains(peId))
                        pipesDict.Remove(peId);
                }
                // Returns the dictionary to read mode once the removals are done.
                pipesDict.DowngradeOpen();
            }
            if (tw == null)
                using (var _tw = doc.StartTransaction())
                {
                    tw = _tw;
                    del(tw);
                    tw.Commit();
                }
            else
                del(tw);
        }
    }
}
