using MyLog;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CadPlugin.Inventories.Damages
{
    using Common;
    using MyUtilities.Geometry;

    /// <summary>
    /// All the damages from one place
    /// </summary>
    public class DamageStation : IEnumerable<SingleDamage>
    {
        public readonly SewageObject ParentObject;

        /// <summary>
        /// Length from start to damage
        /// </summary>
        public double Distance { get; private set; }

        /// <summary>
        /// Position on the map - if pipe is a curve this is the point where to damage should be drawn
        /// </summary>
        public PositionVector Position { get; private set; }
        private List<SingleDamage> damages { get; set; }
        /// <summary>
        /// A station collects all damages found at one distance along the parent object. Damages
        /// are added after construction through AddDamage.
        /// </summary>
        public DamageStation(SewageObject obj, double distance, PositionVector v)
        {
            this.ParentObject = obj;
            this.Position = v;
            this.Distance = distance;

            this.damages = new List<SingleDamage>();
        }

        public void AddDamage(SingleDamage sd)
        {
            this.damages.Add(sd);
        }

        /** IEnumerable **/
        public IEnumerator<SingleDamage> GetEnumerator() { return this.damages.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

        /// <summary>
        /// Highest damageClass from its damages
        /// </summary>
        /// <returns></returns>
        public DamageClass GetHighestDamageClass()
        {
            // An empty station returns ClassNotSet. The comparison uses the enum's numeric order,
            // so the class with the largest value wins.
            DamageClass result = DamageClass.ClassNotSet;

            foreach (var single in damages)
                if (result < single.DamageClass)
                    result = single.DamageClass;

            return result;
        }

        /** WRITTEN DUE TO WARNINGS ABOUT UNUSED "==" OPERATION **/
        public override int GetHashCode()
        {
            // The distance is scaled to thousandths and truncated, for example 12.3456 gives
            // 12345.
            return (int)(Distance * 1000);
        }

        public override bool Equals(object obj)
        {
            // obj is typed as object here, so this line compares references, not distances.
            if (this == obj)
                return true;

            var other = obj as DamageStation;
            if (other == null)
                return false;
            // Uses the overloaded operator below, which compares distances.
            return this == other;
        }

        public static bool operator ==(DamageStation s1, DamageStation s2)
        {
            if (ReferenceEquals(s1, s2))
                return true;
            if (ReferenceEquals(s1, null) || ReferenceEquals(s2, null))
                return false;
            // Two stations are equal when their distances differ by less than 0.0001, whatever
            // their damages or parent object.
            return Math.Abs(s1.Distance - s2.Distance) < 0.0001;
        }

        public static bool operator !=(DamageStation s1, DamageStation s2)
        {
            return !(s1 == s2);
        }
    }

    /// <summary>
    /// A single damage record. Subclasses supply the code, clock positions and quantities as
    /// strings, and the drawing flags are set on each instance.
    /// </summary>
    public abstract class SingleDamage
    {
        /// <summary>
        /// For instance "BAB"
        /// </summary>
        public abstract string Code { get; }

        /// <summary>
        /// Start of the defect on the inner perimeter of the pipe [0-9]
        /// </summary>
        public abstract string Ch1 { get; }

        /// <summary>
        /// The end of the defect on the inner perimeter of the pipe [0-9]
        /// </summary>
        public abstract string Ch2 { get; }

        /// <summary>
        /// The quantity of the defect at the beginning of the defect
        /// </summary>
        public abstract string Q1 { get; }

        /// <summary>
        /// The quantity of the defect at the end of the defect
        /// </summary>
        public abstract string Q2 { get; }

        public DamageClass DamageClass { get; set; }

        /// <summary>
        /// To be drawn in form of a line
        /// </summary>
        public bool IsLineDamage { get; set; } = false;

        public double Length { get; set; } = 0;

        public bool IsDrawn { get; set; } = true;

        /// <summary>
        /// 0 - no rotation; 1 - 90 deg left; 2 - 90 deg right
        /// </summary>
        public int ClockPosition { get; set; } = 0;

        /// <summary>
        /// For example "BAB 3 9". The image lookup takes the first three characters of this text as
        /// the code.
        /// </summary>
        public string GetDisplayText() { return Code + " " + Ch1 + " " + Ch2; }
    }
}
