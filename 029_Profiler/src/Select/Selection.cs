/*
 * Keeps the program-wide station selection in static state: a mode (master, single or multiple), a
 * display name, and a history of named SingleSelection filters whose last entry drives the
 * multiple mode. SetStationsRange records a filter, evaluates it and tells the shared multiple
 * station to refresh, while SelectedStation maps the mode to the null, single or multiple station
 * object. Per-levelline flags for display and export are kept apart from that. The static
 * constructor reads the names and runs Initialize, and Dispose re-runs it to return to master mode
 * with empty history and flags.
 */
using Profiler.Condition;
using Profiler.Enums;
using Profiler.Construction;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Profiler.Select
{
    public class Selection
    {
        static Selection()
        {
            masterSelectionName = Settings.BasicObjectsNames.MasterSelectionName;
            singleSelectionName = Settings.BasicObjectsNames.SingleSelectionName;
            Initialize();

        }

        private static string masterSelectionName;
        private static string singleSelectionName;
        private static Station StationSingle;
        private static StationNull NullStation;
        private static StationMultiple MultipleStation;
        internal static List<SingleSelection> SelectionHistory;

        
        private static void Initialize()
        {
            // Display flags use an unordered dictionary; export flags use a sorted one so
            // GetAllLevellines returns levels in ascending order.
            SelectedLevellinesForDisplay = new Dictionary<int, bool>();
            SelectedLevellinesForExport = new SortedDictionary<int, bool>();
            StationSingle = null;
            MultipleStation = Provider.Instance.MultipleStation;
            NullStation = Provider.Instance.NullStation;
            SelectedType = SelectionOptions.MASTER;
            SelectionName = masterSelectionName;
            SelectionHistory = new List<SingleSelection>();
        }
        public static void Dispose()
        {
            Initialize();
        }
        #region Connected to calculation
        public static SelectionOptions SelectedType { get; private set; }
        public static string SelectionName { get; private set; }
        
        private static Dictionary<int, bool> SelectedLevellinesForDisplay { get; set; }
        private static SortedDictionary<int, bool> SelectedLevellinesForExport { get; set; }


        public static List<int> GetAllLevellines()
        {
            // Lists every level with an export entry, including those flagged false; entries added
            // as 30, 10, 20 come back as 10, 20, 30.
            return SelectedLevellinesForExport.Keys.ToList();
        }
        public static void ClearLevellinesSelection()
        {
            SelectedLevellinesForDisplay.Clear();
            SelectedLevellinesForExport.Clear();
        }

        public static void SetLevellineDisplayed(int level, bool displayed)
        {
            if (!SelectedLevellinesForDisplay.ContainsKey(level))
                SelectedLevellinesForDisplay.Add(level, displayed);
            else
                SelectedLevellinesForDisplay[level] = displayed;
        }
        public static void SetLevellineExported(int level, bool exported)
        {
            if (!SelectedLevellinesForExport.ContainsKey(level))
                SelectedLevellinesForExport.Add(level, exported);
            else
                SelectedLevellinesForExport[level] = exported;
        }
        /// <summary>
        /// Levels never set count as not displayed.
        /// </summary>
        public static bool IsLevellineDisplayed(int level)
        {
            if (SelectedLevellinesForDisplay.ContainsKey(level))
                return SelectedLevellinesForDisplay[level];
            return false;
        }
        public static bool IsLevellineExported(int level)
        {
            if (SelectedLevellinesForExport.ContainsKey(level))
                return SelectedLevellinesForExport[level];
            return false;
        }
        

        #endregion
        public static List<Station> SelectedStations { get; private set; }
        private static List<ID> SelectedStationsIds
        {
            get
            {
                // Multiple mode reads the IDs of the newest history entry; single and master modes
                // wrap the one current station's ID.
                if (SelectedType == SelectionOptions.MULTIPLE)
                    return SelectionHistory.Last().Stations;
                else if (SelectedType == SelectionOptions.SINGLE)
                    return new List<ID> { SelectedStation.MyID };
                else
                    return new List<ID> { NullStation.MyID };
            }
        }

        public static Station SelectedStation
        {
            get
            {
                switch (SelectedType)
                {
                    case SelectionOptions.MASTER:
                        return NullStation;
                    case SelectionOptions.MULTIPLE:
                        return MultipleStation;
                    case SelectionOptions.SINGLE:
                        return StationSingle;
                    default:
                        // The switch covers the three modes; any other enum value throws.
                        throw new Exception();
                }
            }
        }
       
        public static void SetMasterStation()
        {
            SelectedType = SelectionOptions.MASTER;
            SelectionName = masterSelectionName;
        }
        public static void SetSingleStation(ID stationID)
        {
            SelectedType = SelectionOptions.SINGLE;
            SelectionName = singleSelectionName;
            // Resolves the station through its axis, so the ID's AxisID must name an axis the
            // provider knows.
            StationSingle = Provider.Instance.GetAxis(stationID.AxisID).GetStation(stationID);
        }

        public static void SetStationsRange(SingleSelection range)
        {
            SelectedType = SelectionOptions.MULTIPLE;
            SelectionName = range.Name;
            // Adding first makes range the last history entry, so the next line evaluates exactly
            // this filter; ApplyNewSelection runs only after SelectedStations holds the new list.
            AddSelection(range);
            SelectedStations = SelectionHistory.Last().CalculateStations();
            MultipleStation.ApplyNewSelection();
        }

        /// <summary>
        /// Replaces any entry with the same name and appends the new one, so re-adding a name moves
        /// it to the end, where LastSelection and multiple mode read it. Only the first match is
        /// removed, which suffices while entries enter the history only through here.
        /// </summary>
        public static void AddSelection(SingleSelection range)
        {
            SingleSelection toRemove = null;
            foreach(SingleSelection ss in SelectionHistory)
            {
                if (ss.Name == range.Name)
                {
                    toRemove = ss;
                    break;
                }
            }
            if (toRemove != null)
                SelectionHistory.Remove(toRemove);
            SelectionHistory.Add(range);
        }

        /// <summary>
        /// Linear search by exact name; returns null when absent.
        /// </summary>
        public static SingleSelection GetSelection(string name)
        {
            foreach (SingleSelection ss in SelectionHistory)
                if (ss.Name == name)
                    return ss;
            return null;
        }

        public static SingleSelection LastSelection
        {
            get 
            {
                if (SelectionHistory.Count > 0)
                    return SelectionHistory.Last();
                else
                    return null;
            }
        }

        /// <summary>
        /// Removes only the first entry with that name; unknown names are ignored.
        /// </summary>
        public static void RemoveSelection(string name)
        {
            for (int i = 0; i < SelectionHistory.Count; i++)
                if (SelectionHistory[i].Name == name)
                {
                    SelectionHistory.RemoveAt(i);
                    return;
                }
        }


        /// <summary>
        /// Adds a level as displayed and exported only when it is unknown, so flags already set
        /// stay as they are.
        /// </summary>
        internal static void AddLevellineNumber(int level)
        {
            if (!SelectedLevellinesForDisplay.ContainsKey(level))
                SelectedLevellinesForDisplay.Add(level, true);
            if (!SelectedLevellinesForExport.ContainsKey(level))
                SelectedLevellinesForExport.Add(level, true);
        }

        /// <summary>
        /// Builds a one-condition filter over all displayed stations (null station list); condition
        /// "C" on a side named S with value true is named "C-S-True", so repeating the same triple
        /// replaces the earlier history entry.
        /// </summary>
        internal static SingleSelection CreateSingleSelectionForCondition(string conditionName, DisplaySide conditionSide, bool value)
        {
            string selectionName = conditionName + "-" + conditionSide.ToString()+"-"+value.ToString();
            return new SingleSelection(selectionName, null, new List<StringBoolPair> { new StringBoolPair(conditionName, value,conditionSide) }, new List<StringBoolPair>());
        }

        /// <summary>
        /// Same naming scheme, but the single pair goes into the intersection-point list, keeping
        /// stations where the point's presence equals value.
        /// </summary>
        internal static SingleSelection CreateSingleSelectionForIntersectionPoint(string intersectionName, DisplaySide intersectionSide, bool value)
        {
            return new SingleSelection(intersectionName+"-"+intersectionSide.ToString() + "-" + value.ToString(), null, new List<StringBoolPair>(), new List<StringBoolPair> { new StringBoolPair(intersectionName, value, intersectionSide) });
        }

        /// <summary>
        /// Names end in "-Alt" or "-NotAlt"; the pair's true flag is not read by the
        /// alternative-point evaluation, which uses only its name and side.
        /// </summary>
        internal static SingleSelectionAlternativePoints CreateSingleSelectionAlternativePoint(string intersectionName, DisplaySide intersectionSide, bool isAlternative)
        {
            return new SingleSelectionAlternativePoints(intersectionName + (isAlternative ? "-Alt" : "-NotAlt"), new StringBoolPair(intersectionName, true, intersectionSide), isAlternative);
        }
        /// <summary>
        /// Uses only the first two entries of each array, which must each hold at least two items;
        /// the conditions are applied in turn, so a station must satisfy both.
        /// </summary>
        internal static SingleSelection CreateSingleSelectionForConditions(string selectionName, string[] names, DisplaySide[] sides, bool[] values)
        {
            return new SingleSelection(selectionName, null, new List<StringBoolPair> { new StringBoolPair(names[0], values[0], sides[0]), new StringBoolPair(names[1], values[1], sides[1]) }, new List<StringBoolPair>());
        }
    }
}
