/*
 * Stores and restores the polyline ids that draw a pipe in a 2D layout. Each pipe has its own
 * sub-dictionary, keyed by ElementIdToString of its PipeId, inside the pipes dictionary given to
 * the constructor. That sub-dictionary may hold a "PipeSingle" and a "PipeDouble" sub-dictionary,
 * each with an "Objects" xrecord: one id for the single pipe, and left, middle and right ids for
 * the double pipe. Saving writes an entry for each drawn variant and removes the entry of an
 * undrawn one. Loading unerases the stored polylines and hands their ids to the pipe layout.
 * Public methods either join the caller's transaction or open and commit their own.
 */
using System;
using System.Collections.Generic;

using Bricscad.ApplicationServices;

using BrameFen.CADModels.NamedObjectsDictionary;
using Teigha.DatabaseServices;

using Exception = System.Exception;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout2ds
{
    using BrameFen.CADModels.Layouts;
    using BrameFen.CADModels.Layouts.Layout2ds;

    internal class NodPipe2d
    {
        public static readonly string PipeSingle = "PipeSingle";
        public static readonly string PipeDouble = "PipeDouble";
        public static readonly string Objects = "Objects";

        private Document doc;
        /// <summary>
        /// This holds only the id of the dictionary with one entry per pipe; every method opens
        /// that dictionary inside the transaction it is given.
        /// </summary>
        private ObjectId pipesDictionaryId;

        public NodPipe2d(Document doc, ObjectId pipesNodId)
        {
            this.doc = doc;
            this.pipesDictionaryId = pipesNodId;
        }

        /// <summary>
        /// The single and double entries are read independently, so a pipe can get back either
        /// variant, both or neither. A pipe with no dictionary is left as it is.
        /// </summary>
        private void LoadPipeInternal(PipeEntityLayout2d pipe, TransactionWrapper tw)
        {
            var pipeIdString = NodLayoutBase.ElementIdToString(pipe.PipeId);

            var masterDictionary = tw.GetObjectRead<DBDictionary>(pipesDictionaryId, false);
            var pipeDictionary = masterDictionary.OpenSubDictionary(tw.Tr, pipeIdString);
            if (pipeDictionary is null) { return; }

            if (pipeDictionary.Contains(PipeSingle))
            {
                var singlePipeDictionary = tw.GetObjectRead<DBDictionary>(pipeDictionary.GetAt(PipeSingle), false);
                if (singlePipeDictionary.Contains(Objects))
                {
                    var reader = singlePipeDictionary.OpenXrecordReader(tw.Tr, Objects);
                    var polylineId = reader.GetObjectId(0);
                    if (polylineId != ObjectId.Null)
                    {
                        // The polyline is opened with erased objects allowed so that a stored but
                        // erased polyline can still be reached and brought back with Unerase.
                        var singlePolyline = tw.Tr.GetObjectRead<Polyline>(polylineId, true);
                        singlePolyline.Unerase();
                        pipe.SinglePipe.FromExistingEntities(polylineId);
                    }
                }
            }
            if (pipeDictionary.Contains(PipeDouble))
            {
                var doublePipeDictionary = tw.GetObjectRead<DBDictionary>(pipeDictionary.GetAt(PipeDouble), false);
                if (doublePipeDictionary.Contains(Objects))
                {
                    var reader = doublePipeDictionary.OpenXrecordReader(tw.Tr, Objects);

                    // Ids are read in the stored order left, middle, right, but
                    // SetExistingEntities below takes them as left, right, middle.
                    var polylineLeftId = reader.GetObjectId(0);
                    var polylineMiddleId = reader.GetObjectId(1);
                    var polylineRightId = reader.GetObjectId(2);

                    // Only the middle id is checked. The left and right ids are then opened
                    // with erased objects allowed.
                    if (polylineMiddleId != ObjectId.Null)
                    {
                        var doublePolyline = tw.GetObjectWrite<Polyline>(polylineLeftId, true);
                        doublePolyline.Unerase();
                        doublePolyline = tw.GetObjectWrite<Polyline>(polylineMiddleId, true);
                        doublePolyline.Unerase();
                        doublePolyline = tw.GetObjectWrite<Polyline>(polylineRightId, true);
                        doublePolyline.Unerase();
                        pipe.DoublePipe.SetExistingEntities(polylineLeftId, polylineRightId, polylineMiddleId);
                    }
                }
            }
        }

        private void SavePipeInternal(PipeEntityLayout2d pipe, TransactionWrapper tw)
        {
            var pipeIdString = NodLayoutBase.ElementIdToString(pipe.PipeId);

            // The dictionary is opened for write because OpenOrCreateSubDictionary may have to add
            // this pipe's entry.
            var masterDictionary = tw.GetObjectWrite<DBDictionary>(pipesDictionaryId, false);
            var pipeDictionary = masterDictionary.OpenOrCreateSubDictionary(tw.Tr, pipeIdString);

            // saveResult creates the variant's sub-dictionary on first use and writes the buffer
            // into its Objects xrecord.
            Action<string, ResultBuffer> saveResult = (entry, buffer) =>
            {
                var doublePipeSubDic = pipeDictionary.OpenOrCreateSubDictionary(tw.Tr, entry);
                doublePipeSubDic.SetXrecordData(tw.Tr, Objects, buffer);
            };
            // Dropping the entry of an undrawn variant means a later load will not unerase and
            // reattach polylines for a variant the pipe no longer shows.
            Action<string> removeResult = entry =>
            {
                if (pipeDictionary.Contains(entry))
                {
                    pipeDictionary.Remove(entry);
                }
            };
            if (pipe.SinglePipe.IsDrawn)
            {
                var rb = new ResultBuffer(pipe.SinglePipe.Polyline.ToTypedValue());
                saveResult(PipeSingle, rb);
            }
            else
            {
                removeResult(PipeSingle);
            }
            if (pipe.DoublePipe.IsDrawn)
            {
                // The order left, middle, right here fixes indexes 0, 1 and 2 for
                // LoadPipeInternal.
                var rbb = new ResultBufferBuilder()
                    .Add(pipe.DoublePipe.PolylineLeft)
                    .Add(pipe.DoublePipe.PolylineMiddle)
                    .Add(pipe.DoublePipe.PolylineRight);
                saveResult(PipeDouble, rbb.GetResultBuffer());
            }
            else
            {
                removeResult(PipeDouble);
            }
        }
        /// <summary>
        /// With no transaction passed in, this opens one and commits it. With the caller's
        /// transaction it only writes, and committing is left to the caller.
        /// </summary>
        public void SavePipe(PipeEntityLayout2d pipe, TransactionWrapper tw = null)
        {
            if (tw is null)
            {
                using (TransactionWrapper innerTw = doc.StartTransaction())
                {
                    SavePipeInternal(pipe, innerTw);
                    innerTw.Commit();
                }
            }
            else
            {
                SavePipeInternal(pipe, tw);
            }
        }
        /// <summary>
        /// Loading also changes the drawing by unerasing polylines, which is why the inner
        /// transaction is committed and not just disposed.
        /// </summary>
        public void LoadPipe(PipeEntityLayout2d pipe, TransactionWrapper tw = null)
        {
            if (tw is null)
            {
                using (TransactionWrapper innerTw = doc.StartTransaction())
                {
                    LoadPipeInternal(pipe, innerTw);
                    innerTw.Commit();
                }
            }
            else
            {
                LoadPipeInternal(pipe, tw);
            }
        }
        /// <summary>
        /// Only the pipes' dictionary entries are removed, not their polylines, and keys that are
        /// absent are skipped. The lambda reads the captured tw, not its parameter. This works only
        /// because the using below assigns tw before the call, so replacing that assignment with a
        /// new variable would leave tw null.
        /// </summary>
        public void DeletePipes(IEnumerable<Layouts.Entities.PipeEntity> pes, TransactionWrapper tw = null)
        {
            Action<TransactionWrapper> doDelete = t =>
            {
                var masterDictionary = tw.GetObjectWrite<DBDictionary>(pipesDictionaryId, false);
                foreach (var pipe in pes)
                {
                    string pipeString = NodLayoutBase.ElementIdToString(pipe.PipeId);
                    if (masterDictionary.Contains(pipeString))
                        masterDictionary.Remove(pipeString);
                }
                // The dictionary goes back to read mode once all removals are done.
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
