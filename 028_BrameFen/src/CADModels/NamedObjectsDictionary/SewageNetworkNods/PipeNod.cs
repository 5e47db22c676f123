/*
 * Reads and writes one sewage pipe as a sub-dictionary keyed by its id, with xrecords "Data",
 * "Points" and "Parameters" and a "Segments" sub-dictionary holding one entry per segment. Values
 * are stored by position, so the order of the Add calls in Save must match the indexes Load reads.
 * Callers such as the input pipe persistence pass in the dictionary and the transaction to use.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Sewage.Pipe3dProfiles;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using BrameFen.SewageElements;
using Newtonsoft.Json;
using SewageUtilities.Pipes;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.NamedObjectsDictionary.SewageNetworkNods
{
	internal class PipeNod
	{
		private Document doc { get; }
		public PipeNod(Document doc)
		{
			this.doc = doc;
		}
		/// <summary>
		/// Every key must be integer text, otherwise int.Parse throws.
		/// </summary>
		public virtual IEnumerable<int> GetAllIds(Transaction tr, DBDictionary dic)
		{
			foreach (var v in dic)
			{
				int i = int.Parse(v.Key);
				yield return i;
			}
		}
		/// <summary>
		/// Returns null when no entry exists for the id; the "Points" record written by Save is not
		/// read back here.
		/// </summary>
		public virtual Pipe Load(Transaction tr, DBDictionary pipesDic, int id)
		{
			Pipe result = new Pipe();

			DBDictionary pipeDic = pipesDic.OpenSubDictionary(tr, id.ToString());
			if (pipeDic == null)
				return null;

			XrecordReader reader = pipeDic.OpenXrecordReader(tr, "Data");
			result.Id = id;
			result.Name = reader.GetString(0);
			result.Diameter = reader.GetDouble(1);
			result.MinSlope = reader.GetDouble(2);
			result.Material = reader.GetString(3);

			reader = pipeDic.OpenXrecordReader(tr, "Parameters");
			result.Parameters.Diameter = reader.GetDouble(0);
			result.Parameters.DoublePipeDistance = reader.GetDouble(1);
			result.Parameters.Height = reader.GetDouble(2);
			result.Parameters.Profile = (PipeProfile)reader.GetInt(3);
			result.Parameters.WallThickness = reader.GetDouble(4);
			// A value at index 5 that cannot be read as an int falls back to the enum's default
			// value.
			try
			{
				result.Parameters.PipeType = (G200_Kantentyp)reader.GetInt(5);
			}
			catch
			{
				result.Parameters.PipeType = default(G200_Kantentyp);
			}

			// Save always writes seven values, so index 6 is read only when present, which leaves
			// the property unchanged for records holding six.
			if (reader.DataCount > 6)
				result.Entwaesserungsart = (PipeWaterType)reader.GetInt(6);

			DBDictionary segmentDic = pipeDic.OpenSubDictionary(tr, "Segments");
			var segments = new Dictionary<int, PipeSegment>();
			int segCount = 0;
			foreach (var entry in segmentDic)
			{
				segCount++;
				var i = int.Parse(entry.Key);
				var segment = new PipeSegment();
				segments.Add(i, segment);
				DBDictionary dic = tr.GetObjectRead<DBDictionary>(entry.Value, false);
				reader = dic.OpenXrecordReader(tr, "Data");
				// Index 0 is the slope and index 3 the bulge, following Save's order: slope, 2D
				// length, 3D length, bulge, arc flag.
				segment.ChangeSlope(reader.GetDouble(0));
				segment.Bulge = reader.GetDouble(3);
				XrecordReader pointsReader = dic.OpenXrecordReader(tr, "Points");
				segment.Start = pointsReader.GetPoint3d(0).FromCADPoint();
				segment.End = pointsReader.GetPoint3d(1).FromCADPoint();
			}

			// Segments are added in key order 0, 1, 2 and so on, so keys must run without gaps
			// from 0: keys 0 and 2 give a count of 2, and segments[1] then throws.
			for (int i = 0; i < segCount; i++)
				result.AddPipeSegment(segments[i]);
			return result;
		}

		public virtual void Save(Transaction tr, DBDictionary pipesDic, Pipe pipe)
		{
			//save pipe props
			DBDictionary pipeDic = pipesDic.OpenOrCreateSubDictionary(tr, pipe.Id.ToString());
			ResultBufferBuilder builder = new ResultBufferBuilder()
				.Add(pipe.Name)
				.Add(pipe.Diameter)
				.Add(pipe.MinSlope)
				.Add(pipe.Material);

			pipeDic.SetXrecordData(tr, "Data", builder);

			builder = new ResultBufferBuilder()
				.Add(pipe.Start.ToCADPoint())
				.Add(pipe.End.ToCADPoint());

			pipeDic.SetXrecordData(tr, "Points", builder);

			builder = new ResultBufferBuilder()
				.Add(pipe.Parameters.Diameter)
				.Add(pipe.Parameters.DoublePipeDistance)
				.Add(pipe.Parameters.Height)
				.Add((int)pipe.Parameters.Profile)
				.Add(pipe.Parameters.WallThickness)
				.Add((int)pipe.Parameters.PipeType)
				.Add((int)pipe.Entwaesserungsart);

			pipeDic.SetXrecordData(tr, "Parameters", builder);

			// Existing segment entries are reused; higher-numbered old ones beyond the current
			// segment count are removed.
			DBDictionary segmentsDic = pipeDic.OpenOrCreateSubDictionary(tr, "Segments");
			int segIndex = 0;
			foreach (var segment in pipe.Segments)
			{
				var segDic = segmentsDic.OpenOrCreateSubDictionary(tr, segIndex.ToString());
				builder = new ResultBufferBuilder()
					.Add(segment.Slope)
					.Add(segment.Length2d)
					.Add(segment.Length3d)
					.Add(segment.Bulge)
					.Add(segment.IsArc);
				segDic.SetXrecordData(tr, "Data", builder);

				builder = new ResultBufferBuilder()
					.Add(segment.Start.ToCADPoint())
					.Add(segment.End.ToCADPoint());

				segDic.SetXrecordData(tr, "Points", builder);
				++segIndex;
			}
			// Removes leftover entries from a longer earlier save: with 3 segments now and 5
			// before, keys "3" and "4" are removed and the loop stops at "5".
			while (segmentsDic.Contains(segIndex.ToString()))
			{
				// The dictionary is upgraded to write only when a removal is actually needed.
				if (!segmentsDic.IsWriteEnabled)
					segmentsDic.UpgradeOpen();
				segmentsDic.Remove(segIndex.ToString());
				++segIndex;
			}
		}

		public virtual void Delete(Transaction tr, DBDictionary pipesDic, int pipeId)
		{
			pipesDic.Remove(pipeId.ToString());
		}
	}
}
