using System;
using System.Collections.Generic;

using Profiler.Construction;
using Profiler.Enums;
namespace Profiler.Condition
{
    /// <summary>
    /// Central class for managing and using comparing possibilities in the custom code.
    /// </summary>
    public class Conditions
    {
        #region SINGLETON
        private static Conditions singleton;
        #endregion
        #region Private Members
        /// <summary>
        /// Only LEFT and RIGHT maps exist, which is why MIDDLE is rejected or answered with false
        /// before any lookup.
        /// </summary>
        private Dictionary<DisplaySide, Dictionary<string, ConditionSingle>> conditions;
        /// <summary>
        /// Holds the same objects as conditions, in creation order. Add and Delete must change both
        /// so they stay in step.
        /// </summary>
        private List<IConditionData> conditionsByAdded;
        #endregion
        #region Public Methods
        public virtual bool DoesConditionExist(string name, DisplaySide side)
        {
            if (side == DisplaySide.MIDDLE) return false;
            return conditions[side].ContainsKey(name);
        }
        public virtual bool DoesConditionExist(string name, DisplaySide side, Station station)
        {
            if (side == DisplaySide.MIDDLE) return false;
            // Unlike the overload above, an unknown name throws here instead of returning false.
            if (conditions[side].ContainsKey(name))
                return conditions[side][name].UsedInStation(station);
            else throw new Exception();
        }
        public virtual ConditionSingle GetCondition(string name, DisplaySide side)
        {
            if(side == DisplaySide.MIDDLE) throw new SideNotSupportedException();
            return conditions[side][name];
        }
        #endregion
        #region Singleton
        public static Conditions Instance
        {
            get
            {
                // Lazy creation is not guarded by a lock. Dispose sets it back to null, so the
                // next access builds a new, empty instance.
                if (singleton == null)
                    singleton = new Conditions();
                return singleton;
            }
        }
        public static void Dispose()
        {
            singleton = null;
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Gets all ConditionSingle in a list.
        /// </summary>
        /// <returns></returns>
        internal List<IConditionData> GetConditions()
        {
            // The live list is returned, so callers see later changes and can change it
            // themselves.
            return conditionsByAdded;
        }
        public bool ValidInStation(string conditionName, DisplaySide side, Station station)
        {
            if (side == DisplaySide.MIDDLE) return false;
            if (conditions[side].ContainsKey(conditionName))
                return conditions[side][conditionName].ValidInStation(station);
            else return false;
        }
        public virtual bool ConditionValue(string conditionName, DisplaySide side, Station station)
        {
            if(side == DisplaySide.MIDDLE) throw new SideNotSupportedException();
            if (conditions[side].ContainsKey(conditionName))
                return conditions[side][conditionName].GetValue(station);
            throw new Exception();
        }
        #endregion
        #region Private Methods
        private Conditions()
        {
            conditionsByAdded = new List<IConditionData>();
            conditions = new Dictionary<DisplaySide, Dictionary<string, ConditionSingle>>();
            conditions.Add(DisplaySide.LEFT, new Dictionary<string, ConditionSingle>());
            conditions.Add(DisplaySide.RIGHT, new Dictionary<string, ConditionSingle>());
        }
        /// <summary>
        /// Adds a complete new condition to the list of existing conditions by the provided data set.
        /// </summary>
        public void AddCondition(ConditionData data)
        {
            if (data.Side == DisplaySide.MIDDLE) throw new SideNotSupportedException();
            //We dont need to check names here, as they are diffenrent objects.
            ConditionSingle current = new ConditionSingle(data.Name, data.Side ,data.Properties, data.Operation, data.FirstPoint, data.SecondPoint);
            // A duplicate name on the same side throws before conditionsByAdded is touched, so
            // both collections stay consistent.
            if (!conditions[data.Side].ContainsKey(data.Name))
                conditions[data.Side].Add(data.Name, current);
            else throw new Exception();
            conditionsByAdded.Add(current);
        }
        /// <summary>
        /// Changes the condition specified with the provided name in the depending station with the given data.
        /// </summary>
        internal void EditCondition(ConditionData data)
        {
            // Throws KeyNotFoundException if the side or the name is unknown. There is no
            // existence check as in DeleteCondition.
            conditions[data.Side][data.Name].EditCondition(data.Properties, data.Operation, data.FirstPoint, data.SecondPoint);
        }
        /// <summary>
        /// Deletes the condition with the specified name. All drawingPoints using this condition will be asigned a subcondition with value false!
        /// </summary>
        public void DeleteCondition(string name, DisplaySide side)
        {
            // An unknown name is ignored. A MIDDLE side throws, because that key does not exist.
            if (!conditions[side].ContainsKey(name)) return;
            conditionsByAdded.Remove(conditions[side][name]);
            conditions[side][name].Delete();
            conditions[side].Remove(name);
        }
        /// <summary>
        /// Removes all conditions that are using the specified DrawingPoint in the depending <see cref="Station"/>.
        /// </summary>
        /// <param name="name"></param>
        public void RemoveConditionWithPoint(string name, DisplaySide side, Station station)
        {
            if (side == DisplaySide.MIDDLE) return;
            // Only the station-specific use is deleted. The condition itself stays in both
            // collections.
            foreach (ConditionSingle current in conditions[side].Values)
            {
                if (current.IsPointUsed(name, side))
                    current.DeleteConditionInStation(station);
            }
        }
        #endregion
    }
}
