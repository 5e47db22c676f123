/*
 * Evaluates a named station filter: start from either all stations on displayed axes or an
 * explicit ID list, then narrow by each condition and each intersection-point test in turn, so
 * every test must pass. The subclass replaces that with a check of whether one intersection
 * point's computed position is alternative. Each pair's Tag is cast to DisplaySide, and both pair
 * lists must be non-null.
 */
using Profiler.Condition;
using Profiler.Construction;
using Profiler.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Profiler.Select
{
    public class SingleSelection
    {
        public List<ID> Stations { get; private set; }
        public List<StringBoolPair> Conditions { get; private set; }
        public List<StringBoolPair> IntersectionPoints { get; private set; }
        public string Name { get; private set; }
        public SingleSelection(string name, List<ID> stations, List<StringBoolPair> conditions, List<StringBoolPair> intersectionPoints)
        {
            this.Name = name;
            this.Conditions = conditions;
            this.Stations = stations;
            this.IntersectionPoints = intersectionPoints;
        }

        public virtual List<Station> CalculateStations()
        {
            List<Station> stations = null;
            List<Station> finalStations;
            // A null ID list means every station of every displayed axis; the first pass only
            // counts them to presize the list.
            if (Stations == null)
            {
                int count = 0;
                foreach (Axis a in Provider.Instance.GetDisplayedAxes())
                    count += a.NumberOfStations;
                stations = new List<Station>(count);
                foreach (Axis a in Provider.Instance.GetDisplayedAxes())
                {
                    foreach (Station s in a.GetAllStations())
                        stations.Add(s);
                }
            }
            else
            {
                stations = new List<Station>(Stations.Count);
                foreach (ID displayedID in Stations)
                    stations.Add(Provider.Instance.GetStation(displayedID));
            }
            finalStations = new List<Station>(stations.Count/2);
            if (Conditions.Count > 0)
            {
                foreach(var cond in Conditions)
                {
                    string conditionName = cond.TextValue;
                    DisplaySide side = (DisplaySide)cond.Tag;
                    // A station is kept only when the condition is valid there and its value
                    // equals the requested one; stations where it is not valid drop out even when
                    // false is requested.
                    foreach(Station s in stations)
                        if(Profiler.Condition.Conditions.Instance.ValidInStation(conditionName, side, s))
                            if (Profiler.Condition.Conditions.Instance.ConditionValue(conditionName, side, s) == cond.BoolValue)
                                finalStations.Add(s);
                    stations = finalStations;
                    // A new list is needed because stations now refers to the kept list, and the
                    // next filter must not append to the list it is enumerating.
                    finalStations = new List<Station>(stations.Count);
                }
                finalStations = new List<Station>(stations.Count / 2);
            }

            if (IntersectionPoints.Count > 0)
            {
                foreach (var intersPoint in IntersectionPoints)
                {
                    string intersectPointName = intersPoint.TextValue;
                    DisplaySide side = (DisplaySide)intersPoint.Tag;
                    // The test reads as (point found) == BoolValue, so false keeps stations
                    // lacking the point; with 10 stations, 4 of them having the point, true keeps
                    // 4 and false keeps 6.
                    foreach (Station s in stations)
                        if (s.GetPointForEdit(intersectPointName, side) != null == intersPoint.BoolValue)
                            finalStations.Add(s);
                    stations = finalStations;
                    finalStations = new List<Station>(stations.Count);
                }

            }

            return stations;
            
        }

        
    }

    internal class SingleSelectionAlternativePoints : SingleSelection
    {
        internal SingleSelectionAlternativePoints(string name, StringBoolPair intersectionPoint, bool isAlternativePoint)
        : base(name, null, new List<StringBoolPair>(), new List<StringBoolPair> { intersectionPoint})
        {
            IsAlternative = isAlternativePoint;
        }
        internal bool IsAlternative {get;private set;}
        public override List<Station> CalculateStations()
        {
            // Only the first intersection pair is used; Stations and Conditions are ignored, and
            // an empty list or unknown point throws.
            if (IntersectionPoints.Count == 0)
                throw new NullReferenceException();
            string intersectionPointName = IntersectionPoints[0].TextValue;
            DisplaySide side = (DisplaySide)IntersectionPoints[0].Tag;
            IntersectionPoint.IntersectionPointSingle p = 
                IntersectionPoint.IntersectionPoints.Instance.DoesIntersectionPointExist(intersectionPointName, side) ?
                IntersectionPoint.IntersectionPoints.Instance.GetIntersectionPoint(intersectionPointName, side)
                :
                null;
            if(p == null)
                throw new NullReferenceException();
            List<Station> selectedStations = new List<Station>();
            bool ipIsAlternative;
            foreach(Axis a in Provider.Instance.GetDisplayedAxes())
                foreach(Station s in a.GetAllStations())
                {
                    // Stations lacking the point are skipped, so they appear in neither the
                    // alternative nor the non-alternative selection.
                    if(!p.DoesIntersectionPointExistInStation(s))
                        continue;
                    // CalculatePosition reports through its out flag whether the position is
                    // alternative; only that flag is used here.
                    p.CalculatePosition(s, out ipIsAlternative);
                    if(ipIsAlternative == IsAlternative)
                        selectedStations.Add(s);
                }
            return selectedStations;
        }
    }
}
