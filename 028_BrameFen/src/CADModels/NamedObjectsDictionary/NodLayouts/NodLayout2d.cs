/*
 * Stores 2D layout pipes and shafts in a layout's dictionary, with one sub-dictionary for pipes
 * and one for shafts. The constructor makes sure both sub-dictionaries exist and hands their ids
 * to NodPipe2d and NodShaft2d, which do the per-entity reading, writing and deleting. The public
 * methods check that each entity is the 2D layout kind and forward it to those helpers, and batch
 * saves into one transaction. Listing ids reads the sub-dictionary keys directly.
 */
using BrameFen.CADModels.NamedObjectsDictionary.NodLayouts.NodLayout2ds;
using BrameFen.CADModels.Layouts.Entities;
using BrameFen.CADModels.Layouts.Layout2ds;
using System;
using System.Collections.Generic;
using System.Linq;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.NodLayouts
{
	internal class NodLayout2d : NodLayoutBase
	{
		NodPipe2d pipe;
		NodShaft2d shaft;
		public NodLayout2d(Document doc, ObjectId layoutId) : base(doc, layoutId)
		{
			ObjectId pipesId;
			ObjectId shaftsId;
			// The sub-dictionaries are created and committed before the helpers are built, so the
			// ids the helpers receive already refer to stored objects.
			using (var tr = doc.StartTransaction())
			{

				DBDictionary sObjs = tr.GetObjectWrite<DBDictionary>(layoutId, false);
				DBDictionary pipesDic = sObjs.OpenOrCreateSubDictionary(tr.Tr, PipesLayoutNodEntry);
				DBDictionary shaftsDic = sObjs.OpenOrCreateSubDictionary(tr.Tr, ShaftsLayoutNodEntry);

				pipesId = pipesDic.ObjectId;
				shaftsId = shaftsDic.ObjectId;
				tr.Commit();
			}

			pipe = new NodPipe2d(doc, pipesId);
			shaft = new NodShaft2d(doc, shaftsId);
		}

		public override void SavePipe(PipeEntity pe)
		{
			// A single save goes through the batch path, so it runs in its own transaction exactly
			// like a one-item list.
			SavePipes(Enumerable.Repeat(pe, 1));
		}

		public override void SaveShaft(ShaftEntity se)
		{
			SaveShafts(Enumerable.Repeat(se, 1));
		}

		public override void LoadPipe(PipeEntity pe)
		{
			PipeEntityLayout2d pe2d = pe as PipeEntityLayout2d;
			if (pe2d == null)
				throw new ArgumentException("Wrong PipeEntity! Required PipeEntityLayout2d, provided " + pe.GetType().Name);

			pipe.LoadPipe(pe2d);
		}

		public override void LoadShaft(ShaftEntity se)
		{
			ShaftEntityLayout2d se2d = se as ShaftEntityLayout2d;
			if (se2d == null)
				throw new ArgumentException("Wrong ShaftEntity! Required ShaftEntityLayout2d, provided " + se.GetType().Name);
			shaft.LoadShaft(se2d);
		}

		public override void SavePipes(IEnumerable<PipeEntity> pipes)
		{
			// One transaction covers the whole list, and a non-2D entity throws out of the loop
			// before Commit is reached.
			using (var tr = doc.StartTransaction())
			{
				foreach (PipeEntity pe in pipes)
				{
					PipeEntityLayout2d pe2d = pe as PipeEntityLayout2d;
					if (pe2d == null)
						throw new ArgumentException("Wrong PipeEntity! Required PipeEntityLayout2d, provided " + pe.GetType().Name);
					pipe.SavePipe(pe2d, tr);
				}
				tr.Commit();
			}
		}

		public override void SaveShafts(IEnumerable<ShaftEntity> shafts)
		{
			using (var tr = doc.StartTransaction())
			{
				foreach (ShaftEntity se in shafts)
				{
					ShaftEntityLayout2d se2d = se as ShaftEntityLayout2d;
					if (se2d == null)
						throw new ArgumentException("Wrong ShaftEntity! Required ShaftEntityLayout2d, provided " + se.GetType().Name);

					shaft.SaveShaft(se2d, tr);
				}
				tr.Commit();
			}
		}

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
			List<int> result = new List<int>();
			using (var tr = doc.StartTransaction())
			{
				// Opened for write because OpenOrCreateSubDictionary may add the pipes entry when
				// it is missing, in which case the loop finds nothing and the result is empty.
				DBDictionary sObjs = tr.GetObjectWrite<DBDictionary>(layoutNodDic, false);
				DBDictionary pipesDic = sObjs.OpenOrCreateSubDictionary(tr.Tr, PipesLayoutNodEntry);
				foreach (var entry in pipesDic)
				{
					// Each key is turned into an int by ParseElementId, and the list follows the
					// dictionary's key order.
					result.Add(ParseElementId(entry.Key));
				}
				tr.Commit();
			}
			return result;
		}

		public override IEnumerable<int> GetAllShaftIds()
		{
			List<int> result = new List<int>();
			using (var tr = doc.StartTransaction())
			{
				DBDictionary sObjs = tr.GetObjectWrite<DBDictionary>(layoutNodDic, false);
				DBDictionary shaftsDic = sObjs.OpenOrCreateSubDictionary(tr.Tr, ShaftsLayoutNodEntry);
				foreach (var entry in shaftsDic)
				{
					result.Add(ParseElementId(entry.Key));
				}
				tr.Commit();
			}
			return result;
		}

		public override void DeleteLayout()
		{
			//not supported
		}
	}
}
