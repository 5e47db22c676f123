/*
 * Persists the input pipes of a sewage network, where each pipe runs into an end shaft in the
 * network and has its own start shaft stored alongside it. The given dictionary holds "Pipes" with
 * the pipe data, "Connections" with one record per end shaft id listing the input pipe ids that
 * reach it, "StartShafts" with each pipe's start shaft, and the positions written by
 * ConnectionPositionNod. Save fills all of these, and Load reads them back and registers the pipe
 * with the network through AddInputPipe.
 */
using Bricscad.ApplicationServices;
using KSopt.Exceptions;
using MyLog;
using BrameFen.Networks;
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace BrameFen.CADModels.NamedObjectsDictionary.SewageNetworkNods
{
	internal class InputPipeNod
	{
		ConnectionPositionNod positionNod = new ConnectionPositionNod();
		PipeNod pipeNod { get; }
		StartShaftConnectionNod startShaftNod { get; }
		public InputPipeNod(PipeNod pipe, StartShaftConnectionNod startShaft)
		{
			pipeNod = pipe;
			startShaftNod = startShaft;
		}
		/// <summary>
		/// Yields the ids of end shafts that have input pipes, parsed from the "Connections" keys,
		/// and nothing if that entry is absent.
		/// </summary>
		public IEnumerable<int> GetAllMainShaftIds(Transaction tr, DBDictionary inputPipesDictionary)
		{
			if (!inputPipesDictionary.Contains("Connections"))
				yield break;

			DBDictionary dic = inputPipesDictionary.OpenSubDictionary(tr, "Connections");
			foreach (var k in dic)
				yield return int.Parse(k.Key);
		}

		public IEnumerable<int> GetAllInputPipeIds(Transaction tr, DBDictionary inputPipesDictionary)
		{
			// There is no pipes, so return
			if (!inputPipesDictionary.Contains("Pipes"))
				yield break;

			DBDictionary dic = inputPipesDictionary.OpenSubDictionary(tr, "Pipes");
			foreach (var k in dic)
				yield return int.Parse(k.Key);
		}


		/// <summary>
		/// Returns null when the pipe entry is missing, then looks for the end shaft whose
		/// connection record lists this pipe id, so that shaft must already be in the network
		/// before this call.
		/// </summary>
		public Pipe Load(SewageNetwork network, Transaction tr, DBDictionary inputPipesDictionary, int inputPipeId)
		{
			DBDictionary pipesSubDic = inputPipesDictionary.OpenSubDictionary(tr, "Pipes");
			if (pipesSubDic == null)
				return null;

			Pipe inputPipe = pipeNod.Load(tr, pipesSubDic, inputPipeId);
			if (inputPipe == null)
				return null;

			bool connectionFound = false;
			DBDictionary sewageDictionary = inputPipesDictionary.OpenSubDictionary(tr, "Connections");
			foreach (var dicEntry in sewageDictionary)
			{
				var shaftId = int.Parse(dicEntry.Key);
				var reader = sewageDictionary.OpenXrecordReader(tr, dicEntry.Key);

				var data = reader.GetAllAs<int>();
				// The first record that lists the pipe wins and the loop stops there; if no record
				// lists it, a SewageNetworkException is thrown even though the pipe itself was
				// read.
				if (data.Contains(inputPipeId))
				{
					Shaft endShaft = network.GetShaft(shaftId);

					var positioning = positionNod.Load(tr, inputPipesDictionary, inputPipeId);
					if (positioning == null)
					{
						MyTraceSource.Error($"Connection position not found for connection pipe {inputPipeId}");
					}

					Shaft startShaft = startShaftNod.Load(tr, inputPipesDictionary, inputPipeId);
					if (startShaft == null)
					{
						throw new ArgumentException("shaft must exist in NOD");
					}

					network.AddInputPipe(inputPipe, endShaft, (ConnectionPosition)positioning, startShaft, false);
					connectionFound = true;
					break;
				}
			}

			if (!connectionFound)
				throw new SewageNetworkException("Input pipe was loaded, but no associated shaft found.");


			return inputPipe;
		}

		/// <summary>
		/// Returns false and writes nothing when the network has no end shaft for the pipe.
		/// </summary>
		public bool Save(Pipe inputPipe, SewageNetwork network, Transaction tr, DBDictionary inputPipesDictionary)
		{
			Shaft endShaft = network.GetEndShaft(inputPipe);
			if (endShaft == null)
				return false;

			string key = endShaft.Id.ToString();
			// UpgradeOpen makes the dictionary writable before the sub-dictionaries are created or
			// changed under it.
			inputPipesDictionary.UpgradeOpen();
			UpdateConnections(inputPipe, tr, inputPipesDictionary, key);

			//save the input pipe
			startShaftNod.Save(tr, inputPipesDictionary, network.GetConnectionStartShaft(inputPipe), inputPipe.Id);
			positionNod.Save(tr, inputPipesDictionary, network.GetConnectionPosition(inputPipe.Id), inputPipe.Id);

			SavePipe(inputPipe, tr, inputPipesDictionary);

			return true;
		}

		private void SavePipe(Pipe inputPipe, Transaction tr, DBDictionary inputPipesDictionary)
		{
			string pipeId = inputPipe.Id.ToString();

			DBDictionary pipeDictionary = inputPipesDictionary.OpenOrCreateSubDictionary(tr, "Pipes");
			// The old pipe entry is removed first so no sub-entries from an earlier save remain
			// beside the new ones.
			if (pipeDictionary.Contains(pipeId))
				pipeDictionary.Remove(pipeId);

			pipeNod.Save(tr, pipeDictionary, inputPipe);
		}

		private void UpdateConnections(Pipe inputPipe, Transaction tr, DBDictionary inputPipesDictionary, string shaftId)
		{
			DBDictionary connectionsDictionary = inputPipesDictionary.OpenOrCreateSubDictionary(tr, "Connections");
			Xrecord xrec = connectionsDictionary.OpenOrCreateXrecord(tr, shaftId);
			XrecordReader reader = new XrecordReader(xrec);
			List<int> data = reader.GetAllAs<int>().ToList();
			// The id is added only when absent, so repeated saves do not list a pipe twice: [5, 7]
			// stays [5, 7] when pipe 7 is saved again.
			if (!data.Contains(inputPipe.Id))
				data.Add(inputPipe.Id);

			xrec.SetData(new ResultBufferBuilder().Add(data.ToArray()));
		}
	}
}
