/*
 * Keeps the pipes and shafts of a layout that uses PipeEntityLayoutDIN and ShaftEntityLayoutDIN
 * entities, in two sub-dictionaries of the layout's dictionary. The constructor ensures both exist
 * and hands their ObjectIds to NodPipeDIN and NodShaftDIN. For pipes, NodPipeDIN keeps each pipe's
 * drawing ObjectIds in an Xrecord under an entry keyed by the pipe id. Saving opens one
 * transaction here, lets the helper write every element into it and commits at the end. Loading
 * casts the entity and hands it over. Entities of another layout type raise ArgumentException.
 */
using System;
using System.Collections.Generic;

using ACRX = Teigha.Runtime;
using ACDB = Teigha.DatabaseServices;

using BrameFen.CADModels.Layouts.Entities;
using Bricscad.ApplicationServices;

using AcRxDictionary = Teigha.DatabaseServices.DBDictionary;

using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayoutDINs;
using Layout2dVisualNamespace = BrameFen.CADModels.Layouts.LayoutDINs;
using BrameFen.CADModels.Layouts;
using LayoutDINMy = BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayoutDINs;
using Document = Bricscad.ApplicationServices.Document;
using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout3dVisuals;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts
{
    internal class NodLayoutDIN : NodLayoutBase
    {
        /// <summary>
        /// Helper for the pipes sub-dictionary; it holds only the document and that dictionary's
        /// id.
        /// </summary>
        private NodPipeDIN pipe;
        private NodShaftDIN shaft;

        public NodLayoutDIN(Document doc, ACDB.ObjectId layoutId) : base(doc, layoutId)
        {
            // Only these ids outlive the transaction below; the helpers open the dictionaries
            // again in their own calls.
            ACDB.ObjectId pipesNodId, shaftsNodId;
            using (var tr = doc.StartTransaction())
            {
                var layoutDict = tr.GetObjectWrite<ACDB.DBDictionary>(layoutId);
                // Creates the entries when missing, so the layout dictionary is opened for write
                // even when both already exist.
                var pipesNod = layoutDict.OpenOrCreateSubDictionary(tr.Tr, PipesLayoutNodEntry);
                var shaftsNod = layoutDict.OpenOrCreateSubDictionary(tr.Tr, ShaftsLayoutNodEntry);
                pipesNodId = pipesNod.ObjectId;
                shaftsNodId = shaftsNod.ObjectId;
                tr.Commit();
            }
            pipe = new NodPipeDIN(doc, pipesNodId);
            shaft = new NodShaftDIN(doc, shaftsNodId);
        }

        public override void SavePipe(PipeEntity pe)
        {
            // Sending the single pipe as a one-element sequence through SavePipes gives it the
            // batch type check and a committed transaction.
            SavePipes(System.Linq.Enumerable.Repeat(pe, 1));
        }
        public override void SaveShaft(ShaftEntity se)
        {
            SaveShafts(System.Linq.Enumerable.Repeat(se, 1));
        }

        public override void LoadPipe(PipeEntity pe)
        {
            var pe_2d = pe as Layout2dVisualNamespace.PipeEntityLayoutDIN;
            // The entity must be a PipeEntityLayoutDIN from the LayoutDINs namespace; any other
            // type throws before the helper reads its entry.
            if (pe_2d is null) throw new ArgumentException("Wrong PipeEntity! " +
                "Required PipeEntityLayoutDIN, provided " + pe.GetType().Name);
            pipe.LoadPipe(pe_2d);
        }

        public override void LoadShaft(ShaftEntity se)
        {
            var se_2d = se as Layout2dVisualNamespace.ShaftEntityLayoutDIN;
            if (se_2d is null) throw new ArgumentException("Wrong ShaftEntity! " +
                "Required ShaftEntityLayoutDIN, provided " + se.GetType().Name);
            shaft.LoadShaft(se_2d);
        }

        public override void SavePipes(IEnumerable<PipeEntity> pipes)
        {
            using (var tw = doc.StartTransaction())
            {
                // An element that fails the cast throws inside the loop, so Commit below is never
                // reached for that batch.
                foreach (var p in pipes)
                {
                    var pe_2d = p as Layout2dVisualNamespace.PipeEntityLayoutDIN;
                    if (pe_2d is null) throw new ArgumentException("Wrong PipeEntity! " +
                        "Required Required PipeEntityLayoutDIN, provided " + p.GetType().Name);
                    // NodPipeDIN writes into this transaction rather than its own, so the whole
                    // batch commits at once.
                    pipe.SavePipe(pe_2d, tw);
                }
                tw.Commit();
            }
        }
        public override void SaveShafts(IEnumerable<ShaftEntity> shafts)
        {
            using (var tw = doc.StartTransaction())
            {
                foreach (var s in shafts)
                {
                    var se_2d = s as Layout2dVisualNamespace.ShaftEntityLayoutDIN;
                    if (se_2d is null) throw new ArgumentException("Wrong ShaftEntity! " +
                        "Required Required ShaftEntityLayoutDIN, provided " + s.GetType().Name);
                    shaft.SaveShaft(se_2d, tw);
                }
                tw.Commit();
            }
        }

        /// <summary>
        /// No cast is done here; NodPipeDIN.DeletePipes only needs each PipeId to find the entry to
        /// remove.
        /// </summary>
        public override void DeletePipes(params PipeEntity[] pipes)
        {
            pipe.DeletePipes(pipes);
        }
        public override void DeleteShafts(params ShaftEntity[] shafts)
        {
            shaft.DeleteShafts(shafts);
        }

        public override IEnumerable<int> GetAllPipeIds()
        {
            var list = new List<int>();
            using (var tw = doc.StartTransaction())
            {
                // Opened for write since OpenOrCreateSubDictionary may need to add the pipes
                // entry.
                var layoutDict = tw.GetObjectWrite<ACDB.DBDictionary>(layoutNodDic);
                var pipesNod = layoutDict.OpenOrCreateSubDictionary(tw.Tr,
                                                     PipesLayoutNodEntry);
                // Keys are the pipe id strings written by the helpers; each goes through
                // ParseElementId, and an empty dictionary gives an empty list.
                foreach (var de in pipesNod)
                    list.Add(ParseElementId(de.Key));
                tw.Commit();
            }
            // The list is complete before return, so callers do not depend on the closed
            // transaction.
            return list;
        }

        public override IEnumerable<int> GetAllShaftIds()
        {
            var list = new List<int>();
            using (var tw = doc.StartTransaction())
            {
                var layoutDict = tw.GetObjectWrite<ACDB.DBDictionary>(layoutNodDic);
                // Reads the shafts entry; the local name pipesNod is kept from the pipe version.
                var pipesNod = layoutDict.OpenOrCreateSubDictionary(tw.Tr,
                                                     ShaftsLayoutNodEntry);
                foreach (var de in pipesNod)
                    list.Add(ParseElementId(de.Key));
                tw.Commit();
            }
            return list;
        }

        public override void DeleteLayout()
        {
        }
    }
}
