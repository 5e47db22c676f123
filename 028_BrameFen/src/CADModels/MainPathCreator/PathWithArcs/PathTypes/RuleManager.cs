using System;
using System.Collections.Generic;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes
{
    /// <summary>
    /// Provides flexible rule operation on points
    /// </summary>
    public class RuleManager
    {
        /// <summary>
        /// Rules storage for points
        /// </summary>
        private Dictionary<PointSelections.SupportedPoint, PathRules> rules =
            new Dictionary<PointSelections.SupportedPoint, PathRules>();
        
        /// <summary>
        /// Save point rule
        /// </summary>
        /// <param name="pt">Type of poin</param>
        /// <param name="rule">Rule for insert into point</param>
        public void AddRule(PointSelections.SupportedPoint pt, PathRules rule) =>
            rules[pt] = rule;
        /// <summary>
        /// Check if rule defoned for type of point and return rule check result on mask
        /// </summary>
        /// <param name="type">Type of poin</param>
        /// <param name="index">Walk mask position for check aviability</param>
        /// <param name="mask">An mask of points</param>
        public bool CheckRule(PointSelections.SupportedPoint type, int index, IEnumerable<PointSelections.SupportedPoint?> mask)
        {
            // Only one rule is kept per point type, so a later AddRule for the same type replaces
            // the earlier one.
            bool allowed = false;
            // A type with no stored rule is refused: the result stays false whatever the mask or
            // index hold.
            if (rules.ContainsKey(type))
                allowed = rules[type].IsAllowed(mask, index);
            return allowed;
        }
    }
}
