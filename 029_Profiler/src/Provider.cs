using System;
using System.Collections.Generic;
using System.Linq;
using Format066Holder;
using Profiler.Condition;
using Profiler.Construction;
using Profiler.Drawing;
using Profiler.Enums;
using Profiler.Select;
using Profiler.Settings;

namespace Profiler
{
	/// <summary>
	/// Lazily created singleton that owns all axes and their display flags, plus the special null
	/// and multiple axes.
	/// </summary>
	public class Provider
	{

		#region singleton

		private static Provider singleton;

		private Provider()
		{
			axisId = 0;
			// Axes keeps the visibility flag per axis, and AxesIds finds an axis by number; both
			// must be updated together.
			Axes = new Dictionary<Axis, bool>();
			AxesIds = new Dictionary<int, Axis>();
			IsContructionLoading = false;
			AxesSelectionChanged = true;
			Displayed = DisplayedOptions.LEVELLINES;
			CreateSpecialAxes();
		}

		/// <summary>
		/// Clears the instance only; static fields such as axisId, NullAxis and MultipleAxis keep
		/// their values until a new instance is built.
		/// </summary>
		internal static void Dispose()
		{
			singleton = null;
		}

		#endregion



		#region general access functinos

		public static Axis MultipleAxis;
		public static Axis NullAxis;
		public StationNull NullStation;
		public StationMultiple MultipleStation;

		private static int axisId;  // id assigner
		public static bool IsContructionLoading; // flag for initializing the project from data

		public static Provider Instance
		{
			get
			{
				if (singleton == null) singleton = new Provider();
				return singleton;
			}
		}

		public DisplayedOptions Displayed = DisplayedOptions.LEVELLINES;

		// new rep.with currently chanegd axes of stations and points
		private Dictionary<int, Axis> AxesIds;

		// old rep. with axes order handling
		private Dictionary<Axis, bool> Axes;

		/// <summary>
		/// number of all axes - either existing or not
		/// </summary>
		public virtual int AxesCount { get { return this.Axes.Count; } }


		/// <summary>
		/// Adds a new Axis to the drawing.
		/// </summary>
		/// <returns>The ID of the new Axis.</returns>
		public int CreateAxis()
		{
			int axisID = axisId;
			CreateAxis(axisID);
			return axisID;
		}

		/// <summary>
		/// Adds a new Axis to the drawing.
		/// </summary>
		/// <param name="id">The new axis ID.</param>
		public void CreateAxis(int id)
		{
			DoesAxisExists(id);
			CreateAxis(id, BasicObjectsNames.DefaultAxisName + id.ToString());
		}

		/// <summary>
		/// Adds a new Axis to the drawing.
		/// </summary>
		/// <param name="id">The new axis ID.</param>
		/// <param name="name">Name of the Axis.</param>
		public bool CreateAxis(int id, string name)
		{
			DoesAxisExists(id);
			Axis newAxis = new Axis(id, name);
			Axes.Add(newAxis, true);
			AxesIds.Add(id, newAxis);
			// Keeps axisId above every used id, e.g. creating id 7 while the counter is 2 sets it
			// to 8.
			if (id == axisId) axisId++;
			else if (id > axisId) axisId = id + 1;
			AxesSelectionChanged = true;
			return true;
		}


		/// <summary>
		/// The reserved ids -1 and -2 are never stored in AxesIds, so they stay out of the AllAxes
		/// and Displayed lists.
		/// </summary>
		private void CreateSpecialAxes()
		{
			MultipleAxis = new Axis(-1);
			NullAxis = new Axis(-2);
			NullStation = new StationNull();
			MultipleStation = new StationMultiple();
			NullAxis.AddNewStation(NullStation);
			MultipleAxis.AddNewStation(MultipleStation);
		}


		/// <summary>
		/// Returns the axis with the specified id.
		/// </summary>
		/// <param name="id">Axis id.</param>
		public Axis GetAxis(int id)
		{
			DoesAxisExists(id);
			if (id == -1) return MultipleAxis;
			else if (id == -2) return NullAxis;
			else return AxesIds[id];
		}


		/// <summary>
		/// Returns a cached list until a visibility change sets AxesSelectionChanged; callers share
		/// the same list object.
		/// </summary>
		public virtual List<Axis> GetDisplayedAxes()
		{
			if (!AxesSelectionChanged) return OldSelection;
			AxesSelectionChanged = false;
			OldSelection = new List<Axis>();

			foreach (var aDictionaryEntry in Axes)
				if (aDictionaryEntry.Value)
					OldSelection.Add(aDictionaryEntry.Key);

			return OldSelection;
		}

		private bool AxesSelectionChanged = true;
		private List<Axis> OldSelection = null;

		public List<Axis> GetAllAxes()
		{
			return Axes.Keys.ToList();
		}

		// individual control for the "Jump to axis" list
		public virtual void SetAxisDisplayed(int id, bool visible)
		{
			DoesAxisExists(id);
			Axes[AxesIds[id]] = visible;
			AxesSelectionChanged = true;
		}

		public void SetAllAxesDisplayed(bool displayed)
		{
			foreach (Axis a in AxesIds.Values) Axes[a] = displayed;
			AxesSelectionChanged = true;
		}

		/// <summary>
		/// Checks if an axis is displayed.
		/// </summary>
		/// <param name="id">Axis id.</param>
		/// <returns>True if the axis is displayed, otherwise false.</returns>
		public bool IsAxisDisplayed(int id)
		{
			return Axes[AxesIds[id]];
		}

		/// <summary>
		/// Checks if an axis is displayed.
		/// </summary>
		/// <param name="axis">The axis.</param>
		/// <returns>True if the axis is displayed, otherwise false.</returns>
		public bool IsAxisDisplayed(Axis axis)
		{
			return Axes[axis];
		}

		public bool IsThereAtLeastOneLoadedStation()
		{
			foreach (Axis axis in Axes.Keys.ToList())
				if (axis.NumberOfStations > 0) return true;
			return false;
		}

		private bool DoesAxisExists(int id)
		{
			if (id == -1 || id == -2) return true;
			if (!this.AxesIds.ContainsKey(id)) return false;
			return true;
		}


		// names
		public bool IsNameReserved(string name)
		{
			return ForbiddenCharactersAndStrings.IsStringReserved(name);
		}

		public virtual bool IsNameAllowedInSelectedStations(string name, DisplaySide side)
		{
			// check forbidden
			if (!isNameAllowed(name, side)) return false;
			// check selected
			if (!Selection.SelectedStation.IsNameAllowed(name, side)) return false;
			return true;
		}

		public virtual bool IsNameAllowedInAllStations(string name, DisplaySide side)
		{
			// check forbidden
			if (!isNameAllowed(name, side)) return false;
			// check displayed
			foreach (Axis axis in Instance.GetDisplayedAxes())
				foreach (Station station in axis.GetAllStations())
					if (!station.IsNameAllowed(name, side)) return false;
			return true;
		}

		/// <summary>
		/// Trims before checking, so whitespace-only names are refused.
		/// </summary>
		private bool isNameAllowed(string name, DisplaySide side)
		{
			name = name.Trim();
			if (name == "") return false;
			if (ForbiddenCharactersAndStrings.IsStringForbidden(name)) return false;
			if (Conditions.Instance.DoesConditionExist(name, side)) return false;
			return true;
		}

		public bool IsConditionNameAllowed(string name, DisplaySide side)
		{
			name = name.Trim();
			if (name == "") return false;
			if (ForbiddenCharactersAndStrings.IsStringForbidden(name)) return false;
			return true;
		}

		public bool IsConditionNameDefault(string name)
		{
			if (BasicObjectsNames.CutAndFillCondition == name || BasicObjectsNames.CutAndFillConditionForP1 == name) return true;
			return false;
		}

		public bool IsIntersectionPointAllowed(string name, DisplaySide side)
		{
			name = name.Trim();
			if (name == "") return false;
			if (ForbiddenCharactersAndStrings.IsStringForbidden(name)) return false;
			if (IntersectionPoint.IntersectionPoints.Instance.DoesIntersectionPointExist(name, side)) return false;
			return true;
		}

		/// <summary>
		/// A negative level skips the existence check, so the crown can be cleared everywhere.
		/// </summary>
		public virtual void SetCrownOfTheRoad(int level)
		{
			// if not crown delete crown from that station
			if (level >= 0)
				if (!LevellineExistsEverywhere(level)) return;

			foreach (Axis axis in Axes.Keys)
				axis.SetCrownOfTheRoad(level);
		}

		public virtual void SetGroundLevel(int level)
		{
			if (!LevellineExistsEverywhere(level)) return;

			foreach (Axis axis in Axes.Keys)
				axis.SetGroundLevel(level);
		}
		public virtual void SetHumusLine(int level)
		{
			if (!LevellineExistsEverywhere(level)) return;

			foreach (Axis axis in Axes.Keys)
				axis.SetHumusLine(level);
		}

		/// <summary>
		/// Creates a humus line one level above the ground level, shifted down by the given offset.
		/// If the master is selected, the line is created in the null station only.
		/// </summary>
		/// <returns>The level number created, or -1 if the ground level does not exist in all stations.</returns>
		public int CreateHumusLine(double offset)
		{
			int baselevel = Level.Groundlevel;
			int level = baselevel + 1;

			//master is selected 
			if (Selection.SelectedType == SelectionOptions.MASTER)
			{
				// Any existing line at the target level is dropped first so AddNewLevelline starts
				// from empty.
				NullStation.StationLevel.RemoveLevelline(level);
				List<Point2D> masterPoints = null;
				List<Point2D> copiedMasterPoints = null;
				if ((masterPoints = NullStation.GetGroundlevelPoints()) != null)
				{
					copiedMasterPoints = new List<Point2D>(masterPoints.Count);
					foreach (Point2D point in masterPoints)
						copiedMasterPoints.Add(new Point2D(point.X, point.Y - offset));
				}
				// If the null station has no ground-level points, null is passed as the point
				// list.
				NullStation.AddNewLevelline(level, copiedMasterPoints, "Humus");
				NullStation.SetHumusLine(level);
			}
			else
			{
				// Checking before the loop ensures no station is changed when any station lacks
				// the ground level.
				if (!LevellineExistsEverywhere(baselevel)) return -1;
				foreach (KeyValuePair<Axis, bool> pair in Axes)
				{
					foreach (Station station in pair.Key.GetAllStations())
					{
						station.StationLevel.RemoveLevelline(level);
						List<Point2D> masterPoints = null;
						List<Point2D> copiedMasterPoints = null;
						if ((masterPoints = station.GetGroundlevelPoints()) != null)
						{
							copiedMasterPoints = new List<Point2D>(masterPoints.Count);
							foreach (Point2D point in masterPoints)
								copiedMasterPoints.Add(new Point2D(point.X, point.Y - offset));
						}
						station.AddNewLevelline(level, copiedMasterPoints, "Humus");
					}
				}
				SetHumusLine(level);
			}
			return level;
		}

		/// <summary>
		/// Also true when no axes exist, since the loop then never finds a missing level.
		/// </summary>
		private bool LevellineExistsEverywhere(int level)
		{
			foreach (KeyValuePair<int, Axis> keyValue in AxesIds)
			{
				Axis axis = keyValue.Value;
				if (!axis.DoesLevellineExist(level))
				{
					return false;
				}
			}
			return true;
		}

		private bool LevellineExistsInAnyStation(int level)
		{
			foreach (KeyValuePair<int, Axis> keyValue in AxesIds)
			{
				Axis axis = keyValue.Value;
				if (axis.DoesLevellineExist(level))
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		#region construction phase only functions

		internal void Initialize()
		{
		}

		/// <summary>
		/// Returns null for an unknown axis, but an unknown station on a known axis throws.
		/// </summary>
		internal Station GetStation(ID id)
		{
			if (this.AxesIds.ContainsKey(id.AxisID))
				return this.AxesIds[id.AxisID].GetStation(id);
			else
				return null;
		}

		#endregion
	}
}
