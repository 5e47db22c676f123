/*
 * Stores and restores the pipes and shafts of a layout that uses PipeEntityLayout3d and
 * ShaftEntityLayout3d entities, in two sub-dictionaries of the layout's dictionary. The
 * constructor makes sure both sub-dictionaries exist. It then gives their ObjectIds to a NodPipe3d
 * and a NodShaft3d, which do the per-element reads and writes. Saves open one transaction here and
 * pass it down, so a batch is committed together; loads and deletes are handed to the helpers
 * without one. Each entity is cast to its 3d type first, and any other type raises
 * ArgumentException.
 */
using System.Collections.Generic;
using System.Linq;

using ACRX = Teigha.Runtime;
using ACDB = Teigha.DatabaseServices;

using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layout3ds;

using Bricscad.ApplicationServices;

using AcRxDictionary = Teigha.DatabaseServices.DBDictionary;

using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout3ds;

using BrameFen.CADModels.Layouts;

using Document = Bricscad.ApplicationServices.Document;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts
{
    internal class NodLayout3d : NodLayoutBase
    {
        /// <summary>
        /// Reads and writes pipe entries under the pipes sub-dictionary; it is built once in the
        /// constructor and reused by every call.
        /// </summary>
        private NodPipe3d pipe;
        private NodShaft3d shaft;

        public NodLayout3d(Document doc, ACDB.ObjectId layoutId) : base(doc, layoutId)
        {
            // Only the ObjectIds leave the transaction: the dictionaries opened in it are not
            // touched after Commit, while the ids stay usable by the helpers.
            ACDB.ObjectId pipesNodId, shaftsNodId;
            using (var tr = doc.StartTransaction())
            {
                var layoutDict = tr.GetObjectWrite<ACDB.DBDictionary>(layoutId);
                // Adds the entry on first use, so a new layout gets empty pipes and shafts
                // dictionaries; this is why the layout dictionary is opened for write.
                var pipesNod = layoutDict.OpenOrCreateSubDictionary(tr.Tr, PipesLayoutNodEntry);
                var shaftsNod = layoutDict.OpenOrCreateSubDictionary(tr.Tr, ShaftsLayoutNodEntry);
                pipesNodId = pipesNod.ObjectId;
                shaftsNodId = shaftsNod.ObjectId;
                tr.Commit();
            }
            pipe = new NodPipe3d(doc, pipesNodId);
            shaft = new NodShaft3d(doc, shaftsNodId);
        }

        public override void SavePipe(PipeEntity pe)
        {
            // Wrapping the single pipe in a one-element sequence sends it through SavePipes, so it
            // gets the same type check and a committed transaction of its own.
            SavePipes(Enumerable.Repeat(pe, 1));
        }
        public override void SaveShaft(ShaftEntity se)
        {
            SaveShafts(Enumerable.Repeat(se, 1));
        }

        public override void LoadPipe(PipeEntity pe)
        {
            var pe_3d = pe as PipeEntityLayout3d;
            // A pipe of another layout type is rejected before the helper is called, so nothing is
            // read into it.
            if (pe_3d is null) throw new System.ArgumentException("Wrong PipeEntity! " +
                "Required PipeEntityLayout3d, provided " + pe.GetType().Name);
            pipe.LoadPipe(pe_3d);
        }

        public override void LoadShaft(ShaftEntity se)
        {
            var se_3d = se as ShaftEntityLayout3d;
            if (se_3d is null) throw new System.ArgumentException("Wrong ShaftEntity! " +
                "Required ShaftEntityLayout3d, provided " + se.GetType().Name);
            shaft.LoadShaft(se_3d);
        }

        public override void SavePipes(IEnumerable<PipeEntity> pipes)
        {
            using (var tw = doc.StartTransaction())
            {
                // If an element fails the cast, the exception leaves the loop before Commit, so
                // this transaction is not committed.
                foreach (var p in pipes)
                {
                    var pe_3d = p as PipeEntityLayout3d;
                    if (pe_3d is null) throw new System.ArgumentException("Wrong PipeEntity! " +
                        "Required Required PipeEntityLayout3d, provided " + p.GetType().Name);
                    // Passing tw makes the helper write into this transaction instead of opening
                    // its own.
                    pipe.SavePipe(pe_3d, tw);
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
                    var se_3d = s as ShaftEntityLayout3d;
                    if (se_3d is null) throw new System.ArgumentException("Wrong ShaftEntity! " +
                        "Required Required ShaftEntityLayout3d, provided " + s.GetType().Name);
                    shaft.SaveShaft(se_3d, tw);
                }
                tw.Commit();
            }
        }

        /// <summary>
        /// Unlike save and load, nothing checks the entity type here; the array goes to the helper
        /// as it is.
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
                // Opened for write because OpenOrCreateSubDictionary may have to add the entry
                // when no pipe has been saved yet.
                var layoutDict = tw.GetObjectWrite<ACDB.DBDictionary>(layoutNodDic);
                var pipesNod = layoutDict.OpenOrCreateSubDictionary(tw.Tr,
                                                     PipesLayoutNodEntry);
                // Each key is turned into an int by ParseElementId; an empty dictionary gives an
                // empty list.
                foreach (var de in pipesNod)
                    list.Add(ParseElementId(de.Key));
                tw.Commit();
            }
            // The list is filled completely before it is returned, so callers can enumerate it
            // after the transaction has closed.
            return list;
        }

        public override IEnumerable<int> GetAllShaftIds()
        {
            var list = new List<int>();
            using (var tw = doc.StartTransaction())
            {
                var layoutDict = tw.GetObjectWrite<ACDB.DBDictionary>(layoutNodDic);
                // Same lookup as GetAllPipeIds but on the shafts entry, although the local is
                // still named pipesNod.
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
