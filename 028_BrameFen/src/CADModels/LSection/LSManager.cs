/*
 * Connects sewage networks in the drawing to LS sections held behind a COM wrapper. Public methods
 * open their own wrapper with LSCOMWrapper.CreateWrapper and dispose it, while the overloads that
 * take a COM123CADWrapper reuse the caller's. Most wrapper queries act on one active section, so
 * each method calls SetActiveLSect before reading, and several remember the section active on
 * entry and restore it at the end. A network enters a section as a terrain built from a 3D
 * polyline through its main-path shafts, plus a sewage row tied to that terrain. Later shaft and
 * terrain-point edits are pushed into each section that GetAllNetworkLS reports, and the shared
 * LSDrawer redraws the section graphics.
 */
using CadPlugin.Common;
using C123InteropWrapper;
using BrameFen.Networks;
using BrameFen.SewageElements;
using Teigha.Geometry;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;
using BrameFen.CADModels.LSection.LSDrawers;

namespace BrameFen.CADModels.LSection
{
	public class LSManager
	{
		/// <summary>
		/// Layer names that CheckLayers creates when they are absent; RefreshLS, AddNewLS and
		/// AddToExistingLS call it before changing anything.
		/// </summary>
		public const string LSDataLayer = "123_Lschnitt_KSOpt_LS_Objekte";
		public const string LSRowLayer = "123_LSchnitt_KSOpt_LS_Texte";

		/// <summary>
		/// One drawer instance is shared by every static method that redraws or deletes section
		/// graphics.
		/// </summary>
		private static readonly LSDrawer drawer = new LSDrawer();

		public static void CheckLayers(Bricscad.ApplicationServices.Document doc)
        {
			CADLayerHelper.AddLayerIfDoesntExist(doc.Database, LSDataLayer);
			CADLayerHelper.AddLayerIfDoesntExist(doc.Database, LSRowLayer);
		}

		public static List<int> GetAllLS()
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				// When no section exists, an empty list is returned and GetLSects is never called.
				var result = ls.Dwg.DoesLSectExist() == 0 ? (new List<int>()) : ls.Dwg.GetLSects().ToList();
				return result;
			}
		}

		/// <summary>
		/// Side effect: the section at lsIndex stays active afterwards, replacing whatever the
		/// caller had active.
		/// </summary>
		public static bool DoesLSHaveSewageRow(COM123CADWrapper ls, short lsIndex)
		{
			ls.Sect.SetActiveLSect(lsIndex);
			var numberOfRows = ls.Sect.NumberOfSewageRows();
			var result = numberOfRows > 0;
			return result;
		}

		/// <summary>
		/// A row counts as present when GetSewageRow returns a non-empty string. Like the method
		/// above, this leaves lsIndex active.
		/// </summary>
		public static bool DoesLSHaveSewageRowForNetwork(COM123CADWrapper ls, short lsIndex, int networkId)
		{
			ls.Sect.SetActiveLSect(lsIndex);
			var s = ls.Sect.GetSewageRow(networkId);
			var result = !string.IsNullOrEmpty(s);
			return result;
		}

		/// <summary>
		/// Returns null when the drawing has no sections, or when none is selected and selectLS is
		/// false. With nothing selected and selectLS true, the first index from GetLSects is
		/// activated and returned. For example, sections {3, 7} give 3.
		/// </summary>
		public static int? GetCurrentLS(bool selectLS = true)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				if (ls.Dwg.DoesLSectExist() == 0)
				{
					return null;
				}

				short index;
				if (ls.Sect.IsLSSelected() == 0)
				{
					if (!selectLS)
					{
						return null;
					}

					index = (short)ls.Dwg.GetLSects().First();
					ls.Sect.SetActiveLSect(index);
				}
				else
				{
					index = ls.Sect.index;
				}

				return index;
			}
		}

		public static void ZoomLS(int lsIndex)
        {
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				ls.Sect.SetActiveLSect((short)lsIndex);
				ls.Sect.ZoomExtents();
			}
        }

		public static int GetLSCount(Bricscad.ApplicationServices.Document doc, SewageNetwork network)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				var lsIndexes = ls.Sect.GetAllNetworkLS(network.Id);
				// A null answer from the wrapper counts as zero sections.
				var result = lsIndexes != null ? lsIndexes.Count() : 0;
				return result;
			}
		}

		/// <summary>
		/// The overload below builds a complete list, so enumerating the result after this wrapper
		/// is disposed makes no further COM calls.
		/// </summary>
		public static IEnumerable<SingleLS> GetAllNetworkLS(Bricscad.ApplicationServices.Document doc, SewageNetwork network)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				var indexes = GetAllNetworkLS(doc, ls, network);
				return indexes;
			}
		}

		public static IEnumerable<SingleLS> GetAllNetworkLS(
			Bricscad.ApplicationServices.Document doc,
			COM123CADWrapper ls,
			SewageNetwork network)
		{
			List <SingleLS> result = new List<SingleLS> ();
			// The wrapper's list of section indexes for the network is only a candidate set. A
			// null list is treated as empty, and each candidate is checked again against the ids
			// that its own section reports.
			var lsIndexes = ls.Sect.GetAllNetworkLS(network.Id) ?? Enumerable.Empty<int>();
			foreach (var lsIndex in lsIndexes)
			{
				var lsIndexS = (short)lsIndex;
				// The id is cast to short because the per-section network id list and the row and
				// terrain lookups are compared and called with that short value.
				var networkId = (short)network.Id;
				ls.Sect.SetActiveLSect(lsIndexS);
				var networkIds = ls.Sect.GetAllNetworksIds();
				// Example: candidates {2, 5} where only section 5 lists network 7 give a single
				// SingleLS with Index 5.
				if (!networkIds.Contains(networkId))
				{
					continue;
				}

				var sewageRowName = ls.Sect.GetSewageRow(networkId);
				var terrainName  = ls.Sect.GetNetworkTerrain(networkId);

				var singleLS = new SingleLS(lsIndexS, terrainName, sewageRowName);

				result.Add(singleLS);
            }

			return result;
        }


		public static void RefreshLS(
			Bricscad.ApplicationServices.Document doc,
			SewageNetwork network)
		{
			CheckLayers(doc);

			// The shaft line goes first, so terrain vertices already match the current shafts when
			// the drawer redraws.
			RefreshShaftLine(doc, network);

			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				var indexes = GetAllNetworkLS(doc, ls, network);
				drawer.RefreshLS(doc, ls, network, indexes);
			}
		}

		public static void DeleteLS(
			Bricscad.ApplicationServices.Document doc,
			SewageNetwork network)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				var indexes = GetAllNetworkLS(doc, ls, network);
				// The drawer receives an array snapshot of the sections found for the network.
				drawer.DeleteLS(doc, ls, network, indexes.ToArray());
			}
		}

		public static void RefreshAllNetworksInLS(
			Bricscad.ApplicationServices.Document doc,
			DwgDataManager mgr,
			int lsIndex)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				ls.Sect.SetActiveLSect((short)lsIndex);
				var networkIds = ls.Sect.GetAllNetworksIds();
				// A network id with no matching network in mgr has its row deleted from this
				// section. Networks that exist but are not yet loaded are loaded on demand before
				// the redraw.
				foreach (var networkId in networkIds)
				{
					if (!mgr.DoesNetworkExist(networkId))
					{
						ls.Sect.DeleteSewageRow(networkId);
						continue;
					}

					if (!mgr.HasNetworkBeenLoaded(networkId))
					{
						mgr.LoadNetwork(networkId);
                    }

					var network = mgr.GetNetwork(networkId);

					var singleLSs = GetAllNetworkLS(doc, ls, network);
					// GetAllNetworkLS leaves the last section it visited active; the drawer restores
					// the one active on entry, so this section is made active again first.
					ls.Sect.SetActiveLSect((short)lsIndex);
					drawer.RefreshLS(doc, ls, network, singleLSs);
				}

				// The section is updated once, after all of its networks have been processed.
				ls.Sect.Update();
			}
		}
		/// <summary>
		/// Adds the network's terrain and sewage row to an existing section. It takes no document
		/// lock itself; AddNewLS calls it while holding one.
		/// </summary>
		private static void addToExistingLSInternal(
			Bricscad.ApplicationServices.Document doc,
			SewageNetwork network,
			int lsIndex,
			COM123CADWrapper ls)
		{
			var points = new List<Point3d>();

			foreach (var sh in network.GetMainPathShafts())
			{
				// Each vertex takes the shaft's CenterSMP position with the Z of its CenterDMP, in
				// main-path order. RefreshShaftLine and MoveShaft rely on this order when they
				// address vertices by shaft index.
				points.Add(sh.CenterSMP.GetOnZ(sh.CenterDMP.Z).ToCADPoint());
			}


			ObjectId netShaftPathId;
			using (var tr = doc.StartTransaction())
			{
				var netShaftPath = tr.CreateEntity<Teigha.DatabaseServices.Polyline3d>();
				netShaftPath.AddPoints(points.ToArray());

				netShaftPathId = netShaftPath.ObjectId;

				// The committed polyline is handed to the section side by its handle string, read
				// after the commit.
				tr.Commit();
			}

			ls.Sect.SetActiveLSect((short)lsIndex);

			var objectHandle = netShaftPathId.Handle.ToString();
			// The terrain name is derived from the network id, for example network 12 gives
			// "Sewage 12".
			var terrainName = "Sewage " + network.Id;
			var terrainHandle = ls.Sect.AddNewTerrainFromPolyline(objectHandle, terrainName, null);
			ls.SectTerrain.SetTerrain(terrainHandle);

			//Draw sewage row
			var rowHandle = ls.Sect.CreateSewageRow(network.Id, terrainHandle);
			ls.SectTableRow.SetTableRow(rowHandle);
			if (ls.SectTableRow.Draw == 0)
				ls.Sect.SetTableRowDraw(rowHandle, 1);

			ls.Sect.Update();
		}

		public static void AddToExistingLS(
			Bricscad.ApplicationServices.Document doc,
			SewageNetwork network,
			int lsIndex)
		{
			CheckLayers(doc);

			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				// Returns silently when there are no sections or lsIndex is not one of them.
				if (ls.Dwg.DoesLSectExist() == 0)
					return;

				var lsIndexes = ls.Dwg.GetLSects();
				if (!lsIndexes.Any(x => x == lsIndex))
					return;


				addToExistingLSInternal(doc, network, lsIndex, ls);
			}
		}

		public static int? AddNewLS(Bricscad.ApplicationServices.Document doc, SewageNetwork network)
		{
			CheckLayers(doc);

			//Prepare vertices for generating terrain
			int lsIndex = -1;
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				var points = new List<Point3d>();

				foreach (var sh in network.GetMainPathShafts())
                {
					points.Add(sh.CenterSMP.GetOnZ(sh.CenterDMP.Z).ToCADPoint());
				}

				var doclock = doc.LockDocument();
				using (doclock)
				{
					ObjectId netShaftPathId;
					using (var tr = doc.StartTransaction())
					{
						var netShaftPath = tr.CreateEntity<Teigha.DatabaseServices.Polyline3d>();
						netShaftPath.AddPoints(points.ToArray());

                        netShaftPathId = netShaftPath.ObjectId;

						tr.Commit();
					}

					// CreateLS takes this polyline's handle. addToExistingLSInternal then builds a
					// separate polyline from the same shafts for the terrain.
					lsIndex = ls.Sect.CreateLS(netShaftPathId.Handle.ToString());
					if (lsIndex >= 0)
					{
						addToExistingLSInternal(
							doc,
							network,
							lsIndex,
							ls);
					}
				}
			}

			// Runs after the wrapper above is disposed, whether or not a section was created.
			RefreshLS(doc, network);

			return lsIndex < 0 ? null : lsIndex;
		}

		public static void AssignToLS(
			Bricscad.ApplicationServices.Document doc,
			SewageNetwork network,
			int lsIndex)
		{
			throw new NotSupportedException("Adding sewage to existing LS is not supported!");
        }

		public static void RemoveFromLS(
			Bricscad.ApplicationServices.Document doc,
			SewageNetwork network,
			int lsIndex)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				if (ls.Dwg.DoesLSectExist() == 0)
					return;

				var indexes = ls.Dwg.GetLSects();
				// An unknown section index is ignored without error.
				if (!indexes.Any(x => x == lsIndex))
					return;

				var doclock = doc.LockDocument();
				using (doclock)
				{
					ls.Sect.SetActiveLSect((short)lsIndex);
					ls.Sect.DeleteSewageRow(network.Id);
					ls.Sect.Update();
				}
			}
		}

		public static void RemoveNetwork(Bricscad.ApplicationServices.Document doc, SewageNetwork network)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				if (ls.Dwg.DoesLSectExist() == 0)
					return;

				// A null or empty list of sections for the network ends the method before any lock
				// is taken.
				var indexes = ls.Sect.GetAllNetworkLS(network.Id);
				if (indexes == null || !indexes.Any())
					return;

				var doclock = doc.LockDocument();
				using (doclock)
				{
					foreach (var index in indexes)
					{
						ls.Sect.SetActiveLSect((short)index);
						ls.Sect.DeleteSewageRow(network.Id);
					}
				}

				// Called inside the using block, so RefreshLS opens its own wrapper while this one
				// is still open.
				RefreshLS(doc, network);
			}
		}

		public static string GetTerrain(SewageNetwork network)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				// No section is activated here before the lookup.
				var terrainName = ls.Sect.GetNetworkTerrain(network.Id);
				return terrainName;
			}
		}

		public static void RefreshShaftLine(Bricscad.ApplicationServices.Document doc, SewageNetwork network)
		{
			var shafts = network.GetMainPathShafts().ToList();

			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				var doclock = doc.LockDocument();
				using (doclock)
				{
					// -1 means nothing was selected on entry, so no section is restored at the
					// end.
					short oldLSIndex = -1;
					if (ls.Sect.IsLSSelected() != 0)
						oldLSIndex = ls.Sect.index;

					var allLSs = GetAllNetworkLS(doc, ls, network);

					foreach (var ls2 in allLSs)
					{
						var lsIndex = ls2.Index;
						var terrainName = ls2.TerrainName;

						ls.Sect.SetActiveLSect(lsIndex);

						var rowHandle = ls.Sect.GetSewageRow(network.Id);
						ls.SectTableRow.SetTableRow(rowHandle);
						// Sections whose row has its draw flag at 0 are skipped.
						if (ls.SectTableRow.Draw == 0)
						{
							continue;
						}

						ls.SectTerrain.SetTerrain(terrainName);

						// Vertex i is overwritten with shaft i, which relies on the terrain
						// vertices matching main-path order. For example, 3 shafts rewrite
						// vertices 0, 1 and 2.
						for (int i = 0; i < shafts.Count; i++)
						{
							var shaft = shafts[i];

							ls.SectTerrain.UpdateVertex3d((short)i, shaft.CenterSMP.X, shaft.CenterSMP.Y, shaft.CenterDMP.Z);
						}
					}

					if (oldLSIndex >= 0)
						ls.Sect.SetActiveLSect(oldLSIndex);
				}
			}
		}

		public static void MoveShaft(Bricscad.ApplicationServices.Document doc, SewageNetwork network, Shaft shaft)
		{
			var shafts = network.GetMainPathShafts().ToList();
			// A shaft that is not on the main path gives -1, so no section is touched, although
			// RefreshLS still runs below.
			var index = shafts.IndexOf(shaft);

			if (index >= 0)
			{
				using (var ls = LSCOMWrapper.CreateWrapper())
				{
					short oldLSIndex = -1;
					if (ls.Sect.IsLSSelected() != 0)
						oldLSIndex = ls.Sect.index;


					var doclock = doc.LockDocument();
					using (doclock)
					{
						var allLSs = GetAllNetworkLS(doc, ls, network);

						foreach (var ls2 in allLSs)
						{
							var lsIndex = ls2.Index;
							var terrainName = ls2.TerrainName;

							ls.Sect.SetActiveLSect(lsIndex);

							var rowHandle = ls.Sect.GetSewageRow(network.Id);
							ls.SectTableRow.SetTableRow(rowHandle);
							if (ls.SectTableRow.Draw == 0)
							{
								continue;
							}

							ls.SectTerrain.SetTerrain(terrainName);
							ls.SectTerrain.UpdateVertex3d((short)index, shaft.CenterSMP.X, shaft.CenterSMP.Y, shaft.CenterDMP.Z);
						}
					}

					if (oldLSIndex >= 0)
					{
						ls.Sect.SetActiveLSect(oldLSIndex);
					}
				}
			}

			RefreshLS(doc, network);
		}

		public static void AddTerrainPoint(
			Bricscad.ApplicationServices.Document doc,
			SewageNetwork sn,
			Shaft? previous,
			Shaft? next,
			Point3d point)
		{
			// At least one neighbour shaft must be given.
			if (previous == null && next == null)
				throw new NotSupportedException("Previous and next shafts, can't be both null!");

			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				short oldLSIndex = -1;
				if (ls.Sect.IsLSSelected() != 0)
					oldLSIndex = ls.Sect.index;

				var indexes = GetAllNetworkLS(doc, ls, sn);

				var doclock = doc.LockDocument();
				using (doclock)
				{
					foreach (var index in indexes)
					{
						var lsIndex = index.Index;
						var terrainName = index.TerrainName;

						ls.Sect.SetActiveLSect(lsIndex);
						ls.SectTerrain.SetTerrain(terrainName);

						var visStart = ls.Sect.VisibleStartStation;
						var visEnd = ls.Sect.VisibleEndStation;
						var end = ls.Sect.EndStation;

						var fullVis = false;
						// The section counts as fully visible when its visible span equals
						// EndStation within 0.0001. For example, visible 0..120 with EndStation
						// 120 is full.
						if (Math.Abs(visEnd - visStart - end) < 0.0001)
						{
							fullVis = true;
						}

						// How the station is chosen. With both neighbours, the previous shaft's
						// station plus 1 is averaged with the next shaft's station: 10 and 20 give
						// (11 + 20) / 2 = 15.5. With only a previous shaft, the station becomes 0.
						// With only a next shaft, it stays -1.
						var station = -1.0d;
						if (previous != null)
						{
							var cp = previous.CenterSMP;
							var cpCom = new Interop.C123YardXRXLib.C123COMPoint3d()
							{
								dX = cp.X,
								dY = cp.Y,
								dZ = cp.Z
							};
							var stationPrevious = ls.SectTerrain.GetStationAt3d(ref cpCom) + 1;
							var stationNext = 0d;

							if (next == null)
							{
								station++;
							}
							else
							{
								cp = next.CenterSMP;
								cpCom.dX = cp.X;
								cpCom.dY = cp.Y;
								cpCom.dZ = cp.Z;
								stationNext = ls.SectTerrain.GetStationAt3d(ref cpCom);
								station = (stationPrevious + stationNext) / 2;
							}
						}

						double newStation = ls.SectTerrain.InsertVertexStation(point.X, point.Y, point.Z, station);

						// A fully visible section is kept fully visible. The margin becomes
						// EndStation when the new vertex lies before the old visible end, and the
						// new station otherwise.
						if (fullVis)
						{
							if (newStation < visEnd)
							{
								visEnd = ls.Sect.EndStation;
							}
							else
							{
								visEnd = newStation;
							}

							ls.Sect.SetVisibilityMargins(0, visEnd);
							ls.Sect.Update();
						}
					}
				}

				if (oldLSIndex >= 0)
				{
					ls.Sect.SetActiveLSect(oldLSIndex);
				}
			}
		}

		public static void RemoveTerrainPoint(
			Bricscad.ApplicationServices.Document doc,
			SewageNetwork network,
			Point3d position)
        {
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				short oldLSIndex = -1;

				if (ls.Sect.IsLSSelected() != 0)
				{
					oldLSIndex = ls.Sect.index;
				}

				var indexes = GetAllNetworkLS(doc, ls, network);

				var doclock = doc.LockDocument();
				using (doclock)
				{
					foreach (var index in indexes)
					{
						var lsIndex = index.Index;
						var terrainName = index.TerrainName;

						ls.Sect.SetActiveLSect(lsIndex);
						ls.SectTerrain.SetTerrain(terrainName);

						var pt = new Interop.C123YardXRXLib.C123COMPoint3d()
						{
							dX = position.X,
							dY = position.Y,
							dZ = position.Z
						};
						// Vertices are matched by station, not by XYZ: the position is projected
						// to a station on the terrain.
						var station = ls.SectTerrain.GetStationAt3d(ref pt);

						// Only the first vertex whose station lies within 0.0001 is removed in
						// each section, and Update runs only when a vertex was removed.
						for (int i = 0; i < ls.SectTerrain.VertexCount; i++)
                        {
							Interop.C123YardXRXLib.C123COMTerrainVertex v = ls.SectTerrain.get_Vertex((short)i);
							if (Math.Abs(station - v.dStation) < 0.0001)
							{
								ls.SectTerrain.RemoveVertex((short)i);
								ls.Sect.Update();
								break;
							}
                        }
					}
				}

				if (oldLSIndex >= 0)
				{
					ls.Sect.SetActiveLSect(oldLSIndex);
				}
			}
		}

		public static void SetActiveAxis(int index)
		{
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				ls.RoadAxis.SetActive((short)index);
			}
		}

		/// <summary>
		/// Returns each input point with X and Y unchanged and Z taken from the axis associated
		/// with the section. The whole result is null if the section has no associated axis or no
		/// gradient, even when earlier points were already computed.
		/// </summary>
		public static Point3d[]? GetAxisZOnGradient(Bricscad.ApplicationServices.Document doc, int activeLSect, params Point3d[] pt)
        {
			List<Point3d> result = new List<Point3d>();
			using (var ls = LSCOMWrapper.CreateWrapper())
			{
				var doclock = doc.LockDocument();
				using (doclock)
				{
					foreach (var p in pt)
					{
						double DMP = 0;
						var point = new Interop.C123YardXRXLib.C123COMPoint3d()
						{
							dX = p.X,
							dY = p.Y,
							dZ = p.Z
						};

						ls.Sect.SetActiveLSect((short)activeLSect);
						var axisIndex = ls.Sect.AssociatedAxisIndex;
						if (axisIndex < 0)
                        {
							return null;
                        }
						ls.RoadAxis.SetActive((short)axisIndex);

						var description = ls.RoadAxis.Description;
						// The message is written once per input point.
						doc.Editor.WriteMessage($"Refreshing DMP using Axis: '{description} ({axisIndex})'");

						if (ls.Sect.HasGradient == 0)
						{
							return null;
						}

						var terrains = (string[])ls.Sect.GetTerrains();
						var terrain = "TERR_0";
						// At least one terrain is required, otherwise NotSupportedException is
						// thrown. The terrain then used is always the one named "TERR_0".
						if (terrains == null || !terrains.Any())
							throw new NotSupportedException();

						ls.SectTerrain.SetTerrain(terrain);

						var schach = ls.SectTerrain;
						var station = schach.GetStationAt3d(ref point);
						var height = ls.SectTerrain.GetHeightAtStation(station);

						var axisHeight = ls.RoadAxis.GetHeightFor(ref point);
						var sheight = axisHeight;

						result.Add(p.GetOnZ(sheight));
					}
				}
			}

			return result.ToArray();
        }

		/// <summary>
		/// One section containing a network, together with that network's terrain and sewage row
		/// names, as GetAllNetworkLS reads them.
		/// </summary>
		public class SingleLS
		{
			public short Index { get; set; }
			public string TerrainName { get; set; }
			public string SewageRowName { get; set; }

			public SingleLS(short index, string terrainName, string sewageRowName)
            {
				Index = index;
				TerrainName = terrainName;
				SewageRowName = sewageRowName;
            }
		}
	}
}
