/*
 * Keeps the pipes and shafts of a layout that uses PipeEntityLayout3dVisual and
 * ShaftEntityLayout3dVisual entities, each kind in its own sub-dictionary under the layout's
 * dictionary. The constructor creates those sub-dictionaries when they are missing and passes only
 * their ObjectIds to NodPipe3dVisuals and NodShaft3dVisuals, which do the per-element storage.
 * Batch saves share one transaction opened here, which is committed after the last element. Single
 * saves reuse the batch path. Every entity passed to load or save is cast to its visual type, and
 * a failed cast throws ArgumentException.
 */
using System.Collections.Generic;
using System.Linq;

using ACRX = Teigha.Runtime;
using ACDB = Teigha.DatabaseServices;

using BrameFen.CADModels.Layouts.Entities;
using Layout3dV = BrameFen.CADModels.Layouts.Layouts3dVisuals;

using Bricscad.ApplicationServices;

using AcRxDictionary = Teigha.DatabaseServices.DBDictionary;

using System;
using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout3dVisuals;
using BrameFen.CADModels.Layouts;
using Document = Bricscad.ApplicationServices.Document;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts
{
    internal class NodLayout3dVisual : NodLayoutBase
    {
        /// <summary>
        /// Helper bound to the pipes sub-dictionary id; it is shared by all pipe operations of this
        /// layout.
        /// </summary>
        private NodPipe3dVisuals pipe;
        private NodShaft3dVisuals shaft;

        public NodLayout3dVisual(Document doc, ACDB.ObjectId layoutId) : base(doc, layoutId)
        {
            // The ids are copied out so the helpers can open the dictionaries in later
            // transactions; the objects opened here are not used after Commit.
            ACDB.ObjectId pipesNodId, shaftsNodId;
            using (var tr = doc.StartTransaction())
            {
                var layoutDict = tr.GetObjectWrite<ACDB.DBDictionary>(layoutId);
                // Creating the entries here means later calls can count on both sub-dictionaries
                // existing.
                var pipesNod = layoutDict.OpenOrCreateSubDictionary(tr.Tr, PipesLayoutNodEntry);
                var shaftsNod = layoutDict.OpenOrCreateSubDictionary(tr.Tr, ShaftsLayoutNodEntry);
                pipesNodId = pipesNod.ObjectId;
                shaftsNodId = shaftsNod.ObjectId;
                tr.Commit();
            }
            pipe = new NodPipe3dVisuals(doc, pipesNodId);
            shaft = new NodShaft3dVisuals(doc, shaftsNodId);
        }

        public override void SavePipe(PipeEntity pe)
        {
            // A one-element sequence routes the single pipe through SavePipes, so it is
            // type-checked and committed the same way as a batch.
            SavePipes(Enumerable.Repeat(pe, 1));
        }
        public override void SaveShaft(ShaftEntity se)
        {
            SaveShafts(Enumerable.Repeat(se, 1));
        }

        public override void LoadPipe(PipeEntity pe)
        {
            var pe_3d = pe as Layout3dV.PipeEntityLayout3dVisual;
            // Any pipe that is not a PipeEntityLayout3dVisual is refused before the helper reads
            // anything into it.
            if (pe_3d is null) throw new ArgumentException("Wrong PipeEntity! " +
                "Required PipeEntityLayout3dVisual, provided " + pe.GetType().Name);
            pipe.LoadPipe(pe_3d);
        }

        public override void LoadShaft(ShaftEntity se)
        {
            var se_3d = se as Layout3dV.ShaftEntityLayout3dVisual;
            if (se_3d is null) throw new ArgumentException("Wrong ShaftEntity! " +
                "Required ShaftEntityLayout3dVisual, provided " + se.GetType().Name);
            shaft.LoadShaft(se_3d);
        }

        public override void SavePipes(IEnumerable<PipeEntity> pipes)
        {
            using (var tw = doc.StartTransaction())
            {
                // The transaction commits only after every element has been cast and saved; a bad
                // element throws before Commit is reached.
                foreach (var p in pipes)
                {
                    var pe_3d = p as Layout3dV.PipeEntityLayout3dVisual;
                    if (pe_3d is null) throw new ArgumentException("Wrong PipeEntity! " +
                        "Required Required PipeEntityLayout3dVisual, provided " + p.GetType().Name);
                    // The helper receives this transaction, so all pipes of the batch are written
                    // in it.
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
                    var se_3d = s as Layout3dV.ShaftEntityLayout3dVisual;
                    if (se_3d is null) throw new ArgumentException("Wrong ShaftEntity! " +
                        "Required Required ShaftEntityLayout3dVisual, provided " + s.GetType().Name);
                    shaft.SaveShaft(se_3d, tw);
                }
                tw.Commit();
            }
        }

        /// <summary>
        /// Deletion skips the type check done by save and load and passes the array straight to the
        /// helper.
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
                // The write open allows OpenOrCreateSubDictionary to add the entry if it does not
                // exist yet.
                var layoutDict = tw.GetObjectWrite<ACDB.DBDictionary>(layoutNodDic);
                var pipesNod = layoutDict.OpenOrCreateSubDictionary(tw.Tr,
                                                     PipesLayoutNodEntry);
                // Every key is converted by ParseElementId; with no saved pipes the returned list
                // is empty.
                foreach (var de in pipesNod)
                    list.Add(ParseElementId(de.Key));
                tw.Commit();
            }
            // The returned list is already filled, so it stays valid after the transaction ends.
            return list;
        }

        public override IEnumerable<int> GetAllShaftIds()
        {
            var list = new List<int>();
            using (var tw = doc.StartTransaction())
            {
                var layoutDict = tw.GetObjectWrite<ACDB.DBDictionary>(layoutNodDic);
                // The shafts entry is opened here, though the local keeps the name pipesNod.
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
