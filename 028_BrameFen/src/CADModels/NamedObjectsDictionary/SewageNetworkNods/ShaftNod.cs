/*
 * Reads and writes a shaft as a sub-dictionary keyed by its id, holding a positional "Data"
 * record, a "Points" record with two centre points, and, for connection start shafts, extra "Fake"
 * and "Kind" entries. Load picks the shaft type from whether "Fake" exists, so the marker written
 * by Save decides which type comes back.
 */
using Bricscad.ApplicationServices;
using BrameFen.SewageElements;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary.SewageNetworkNods
{
	/// <summary>
	/// NOD reading and writing helper
	/// </summary>
	internal class ShaftNod
	{
		private Document doc { get; }
		public ShaftNod(Document doc)
		{
			this.doc = doc;
		}
		public IEnumerable<int> GetAllIds(Transaction tr, DBDictionary dic)
		{
			foreach (var v in dic)
			{
				int i = int.Parse(v.Key);
				yield return i;
			}
		}

		/// <summary>
		/// Returns null when no entry exists for the id.
		/// </summary>
		public Shaft Load(Transaction tr, DBDictionary shaftsDic, int id)
		{
			DBDictionary shaftDic = shaftsDic.OpenSubDictionary(tr, id.ToString());
			if (shaftDic == null)
				return null;

			// read save as fake or real shaft
			Shaft result = shaftDic.Contains("Fake") ? new ConnectionStartShaft() : new Shaft();
			if (result is ConnectionStartShaft CSSresult)
			{
				if (shaftDic.Contains("Kind"))
				{
					XrecordReader shaftKindReader = shaftDic.OpenXrecordReader(tr, "Kind");
					string kind = shaftKindReader.GetString(0);
					// The stored code must match one of the options, or First throws.
					CSSresult.ShaftKind = ConnectionStartShaftOptions.Options.First(x => x.Code == kind);
				}
				else
				{
					// old cases of fake shaft not having the IHKSOplus kind specified
					CSSresult.ShaftKind = ConnectionStartShaftOptions.HR;
				}
			}


			XrecordReader reader = shaftDic.OpenXrecordReader(tr, "Data");
			result.Id = id;
			result.Name = reader.GetString(0);
			result.Diameter = reader.GetDouble(1);
			result.DiameterCover = reader.GetDouble(2);
			result.TotalDepth = reader.GetDouble(3);
			result.PipeInHeight = reader.GetDouble(4);
			result.PipeOutHeight = reader.GetDouble(5);
			result.MinDelta = reader.GetDouble(6);
			result.Material = reader.GetString(7);
			// Index 8 holds the shape written as an int, after the material at index 7 in Save's
			// order.
			try
			{
				result.Shape = (Isybau2015.Isybau2015.ReferenceTableEnums.G305_Aufbauform)reader.GetInt(8);
			}
			catch
			{
				// older drawings may hold this value in another type
				result.Shape = default(Isybau2015.Isybau2015.ReferenceTableEnums.G305_Aufbauform);
			}

			reader = shaftDic.OpenXrecordReader(tr, "Points");
			result.CenterSMP = reader.GetPoint3d(0).FromCADPoint();
			result.CenterDMP = reader.GetPoint3d(1).FromCADPoint();
			return result;
		}

		/// <summary>
		/// Writes into the existing entry for the id if there is one, overwriting the records it
		/// sets.
		/// </summary>
		public void Save(Transaction tr, DBDictionary shaftsDic, Shaft shaft)
		{
			DBDictionary shaftDic = shaftsDic.OpenOrCreateSubDictionary(tr, shaft.Id.ToString());
			// Save a ConnectionStartShaft as special shaft also carrying the corresponding data
			if (shaft is ConnectionStartShaft CSShaft)
			{
				// The empty buffer only marks the entry, since Load checks whether it exists and
				// not what it holds.
				shaftDic.SetXrecordData(tr, "Fake", new ResultBuffer());
				shaftDic.SetXrecordData(tr, "Kind", new ResultBufferBuilder()
					.Add(CSShaft.ShaftKind.Code));
			}
			ResultBufferBuilder builder = new ResultBufferBuilder()
				.Add(shaft.Name)
				.Add(shaft.Diameter)
				.Add(shaft.DiameterCover)
				.Add(shaft.TotalDepth)
				.Add(shaft.PipeInHeight)
				.Add(shaft.PipeOutHeight)
				.Add(shaft.MinDelta)
				.Add(shaft.Material)
				.Add((int)shaft.Shape);
			shaftDic.SetXrecordData(tr, "Data", builder);

			builder = new ResultBufferBuilder()
				.Add(shaft.CenterSMP.ToCADPoint())
				.Add(shaft.CenterDMP.ToCADPoint());
			shaftDic.SetXrecordData(tr, "Points", builder);
		}
	}
}
