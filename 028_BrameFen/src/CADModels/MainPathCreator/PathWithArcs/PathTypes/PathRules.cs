/*
 * Decides whether the point at a given position in a sequence of optional supported points is
 * allowed by matching its neighbours against registered before/after patterns. PathRules files
 * each SingleRule under the points of its before pattern, and also under its after pattern for
 * two-way rules. IsAllowed looks up rules by the point just before the position and accepts on the
 * first rule that matches. The point at the position itself is never compared.
 */
using System.Collections.Generic;
using System.Linq;
using BrameFen.CADModels.MainPathCreator.PathWithArcs.PointSelections;

namespace BrameFen.CADModels.MainPathCreator.PathWithArcs.PathTypes;
public class SingleRule {
    public bool IsAllowed(int index, IEnumerable<SupportedPoint?> mask) {
        bool isLeft = CheckLeft(index, mask);
        if(isLeft) return true;
        if(!BothDirections) return false;
        return CheckRight(index, mask);
    }

    /// <summary>
    /// Compares first with the elements directly before index and second with those directly after
    /// it. For example, first=[A], second=[B], mask=[A,X,B] and index 1 give true. Returns false
    /// when either pattern would run past an end of the mask.
    /// </summary>
    bool Check(int index, IEnumerable<SupportedPoint?> mask, IEnumerable<SupportedPoint?> first, IEnumerable<SupportedPoint?> second) {
        int lenFirst = first.Count();
        int lenSecond = second.Count();
        if(index < lenFirst) return false;
        if(!(index + lenSecond < mask.Count())) return false;

        for(int i = 0; i < lenFirst; i++) {
            var a = first.ElementAt(i);
            var maskA = mask.ElementAt(index - lenFirst + i);
            if(a != maskA) return false;
        }
        for(int i = 0; i < lenSecond; i++) {
            var b = second.ElementAt(i);
            var maskB = mask.ElementAt(index + i + 1);
            if(b != maskB) return false;
        }
        return true;
    }
    bool CheckLeft(int index, IEnumerable<SupportedPoint?> mask) => Check(index, mask, Left, Right);
    /// <summary>
    /// Mirror check: reversed Right must precede index and reversed Left must follow it, so the
    /// rule Left=[A], Right=[B] also accepts mask [B,X,A] at index 1.
    /// </summary>
    bool CheckRight(int index, IEnumerable<SupportedPoint?> mask) {
        var reversedRight = Right.ToList();
        reversedRight.Reverse();

        var reversedLeft = Left.ToList();
        reversedLeft.Reverse();
        return Check(index, mask, reversedRight, reversedLeft);
    }

    public bool BothDirections { get; set; } = true;
    public List<SupportedPoint?> Left { get; set; }
    public List<SupportedPoint?> Right { get; set; }

}

public class PathRules {
    Dictionary<int, List<SingleRule>> rules = new();
    public void AddRule(SupportedPoint? previous, SupportedPoint? next, bool bothDirections = true) {
        AddRuleMulti([previous], [next], bothDirections);
    }
    public void AddRuleMulti(IEnumerable<SupportedPoint?> previous, IEnumerable<SupportedPoint?> next, bool bothDirections = true) {
        var rule = new SingleRule() {
            BothDirections = bothDirections,
            Left = previous.ToList(),
            Right = next.ToList()
        };

        // Duplicate points in previous file the same rule more than once, which only repeats its
        // check.
        foreach(var p in previous) {
            int hash = getHash(p);
            if(!rules.ContainsKey(hash)) rules.Add(hash, []);
            rules[hash].Add(rule);
        }

        if(bothDirections) {
            foreach(var p in next) {
                int hash = getHash(p);
                if(!rules.ContainsKey(hash)) rules.Add(hash, []);
                rules[hash].Add(rule);
            }
        }
    }
    public bool IsAllowed(IEnumerable<SupportedPoint?> mask, int index) {
        // index must be at least 1, since ElementAt throws for a negative index.
        var previous = mask.ElementAt(index - 1);
        int hash = getHash(previous);
        bool allowed = false;
        if(rules.ContainsKey(hash)) {
            foreach(var rule in rules[hash]) {
                if(rule.IsAllowed(index, mask)) { allowed = true; break; }
            }
        }
        return allowed;
    }

    /// <summary>
    /// Null maps to -1 and any other point to its numeric value.
    /// </summary>
    int getHash(SupportedPoint? p) {
        int hash = -1;
        if(p.HasValue) hash = (int)p.Value;
        return hash;
    }
}
