/*
 * Keeps an axis's stations in a list, with two lookup dictionaries: station ID to list position,
 * and station number to ID. Adding a station appends it and records its position. SortStations
 * orders the stations by station number and rewrites the positions. Level-line settings and
 * existence or name checks go through every station. The bounds methods fold the stations' own
 * minima and maxima.
 */
using System;
using System.Collections.Generic;
using Format066Holder;
using Profiler.Construction;
using Profiler.Enums;

namespace Profiler
{
	public class Axis
	{
		#region construction
		public Axis(int id)
		{
			this.MyId = id;
			this.stationIdAssigner = 0;

			this.stations = new List<Station>();
			this.stationsIndexes = new Dictionary<ID, int>();  // dictionary for all stations in the axis!
			this.stationsDistancesId = new Dictionary<int, ID>();
		}

		public Axis(int id, string name)
			: this(id)
		{
			this.Name = name;
		}

		#endregion

		#region export interface

		/// <summary>
		/// Takes the smallest X and Y separately, so the result need not be any one station's
		/// point. For example, minima (2,5) and (3,1) give (2,1). With no stations it returns
		/// (0,0).
		/// </summary>
		internal Point2D MinValues()
		{
			Point2D minValues = new Point2D(0.0, 0.0);
			bool first = false;
			foreach (Station s in stations)
			{
				Point2D sValues = s.MinValues();
				if (first == false)
				{
					first = true;
					minValues.X = sValues.X;
					minValues.Y = sValues.Y;
				}
				else
				{
					if (minValues.X > sValues.X) minValues.X = sValues.X;
					if (minValues.Y > sValues.Y) minValues.Y = sValues.Y;
				}
			}
			return minValues;
		}

		/// <summary>
		/// Mirrors MinValues with the largest X and Y per coordinate. It also returns (0,0) when
		/// there are no stations.
		/// </summary>
		internal Point2D MaxValues()
		{
			Point2D maxValues = new Point2D(0.0, 0.0);
			bool first = false;
			foreach (Station s in stations)
			{
				Point2D sValues = s.MaxValues();
				if (first == false)
				{
					first = true;
					maxValues.X = sValues.X;
					maxValues.Y = sValues.Y;
				}
				else
				{
					if (maxValues.X < sValues.X) maxValues.X = sValues.X;
					if (maxValues.Y < sValues.Y) maxValues.Y = sValues.Y;
				}
			}
			return maxValues;
		}

		#endregion

		#region main access functions

		public int MyId { get; private set; }
		public string Name { get; private set; }
		private int stationIdAssigner;
		private List<Station> stations;

		private Dictionary<ID, int> stationsIndexes;
		private Dictionary<int, ID> stationsDistancesId { get; set; } // station distance to station id


		public List<Station> GetAllStations()
		{
			return this.stations;
		}

		public int NumberOfStations
		{
			get
			{
				return (this.stations != null) ? this.stations.Count : 0;
			}
		}

		public Station GetStation(ID id)
		{
			// Throws a bare Exception for an unknown ID. Lookup uses ID.Equals, so axis, station
			// number, name and side must all match.
			if (!stationsIndexes.ContainsKey(id)) throw new Exception();
			return this.stations[stationsIndexes[id]];
		}

		public Station AddNewStation(int stationID)
		{
			// The ID gets an empty name and MIDDLE side, so GetStation finds the station only with
			// an ID built the same way.
			ID stationId = new ID(this.MyId, stationID, "", DisplaySide.MIDDLE);

			Station station = new Station(stationId, this);
			stations.Add(station);

			// save station station to indexes
			stationsDistancesId.Add(stationID, stationId);
			// The stored index is the position just appended. It stays valid until the list is
			// reordered. Dictionary.Add throws on a duplicate station number or ID.
			stationsIndexes.Add(stationId, stations.Count - 1);

			return station;
		}

		public void AddNewStation(Station s)
		{
			stations.Add(s);

			// save station station to indexes
			stationsDistancesId.Add(s.MyID.StationId, s.MyID);
			stationsIndexes.Add(s.MyID, stations.Count - 1);
		}

		public void SortStations()
		{
			// Orders stations by ascending station number through subtraction. List positions then
			// change, so every dictionary index must be rewritten afterwards, or GetStation would
			// return the wrong station.
			stations.Sort((s1, s2) => { return s1.MyID.StationId - s2.MyID.StationId; });
			// reindex
			for (int i = 0; i < stations.Count; i++) stationsIndexes[stations[i].MyID] = i;
		}

		public void SetCrownOfTheRoad(int level)
		{
			foreach (Station s in stations)
			{
				s.SetCrownOfTheRoad(level);
			}
		}

		public void SetGroundLevel(int level)
		{
			foreach (Station s in stations)
			{
				s.SetGroundLevel(level);
			}
		}
		public void SetHumusLine(int level)
		{
			foreach (Station s in stations)
			{
				s.SetHumusLine(level);
			}
		}

		/// <summary>
		/// Needs the level line in every station, so an axis with no stations returns true.
		/// </summary>
		public bool DoesLevellineExist(int level)
		{
			foreach (Station s in stations)
			{
				if (!s.DoesLevellineExists(level))
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// A name is allowed only if every station accepts it for that side. An empty axis allows
		/// any name.
		/// </summary>
		public bool IsNameAllowed(string name, DisplaySide side)
		{
			foreach (Station s in stations) if (!s.IsNameAllowed(name, side)) return false;
			return true;
		}
		#endregion
	}
}
