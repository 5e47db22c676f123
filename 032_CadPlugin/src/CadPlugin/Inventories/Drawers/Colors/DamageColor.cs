/*
 * Supplies the color for a damage class. The base class passes every class through to the shared
 * ColorAssociations mapping. The filtered variants keep only chosen classes in their mapped color
 * and draw all others in a static gray. The pipe and shaft variants differ only in when they
 * assign that gray.
 */
using CadPlugin.Inventories.Colors;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;

namespace CadPlugin.Inventories.Drawers.Colors
{
    public class DamageColor: ColorBase
    {
        /// <summary>
        /// Virtual so that the filtered subclasses can replace the lookup.
        /// </summary>
        public virtual Teigha.Colors.Color GetDamageColor(DamageClass dg)
        {
            return ColorAssociations.GetDamageClassColor(dg);
        }
    }

    internal class PipeDamageColorSelectedClass : DamageColor
    {
        private HashSet<DamageClass> selectedClasses { get; set; }
        public static Teigha.Colors.Color NonSelectedClass { get; private set; }

        /// <summary>
        /// Copies the selection into a set, so duplicate classes collapse; a null sequence throws
        /// in the foreach. Every construction reassigns the static NonSelectedClass, which all
        /// instances of this class share.
        /// </summary>
        public PipeDamageColorSelectedClass(IEnumerable<DamageClass> selected)
        {
            selectedClasses = new HashSet<DamageClass>();
            foreach (var item in selected)
            {
                if(!selectedClasses.Contains(item))
                    selectedClasses.Add(item);
            }

            // Graycolor
            NonSelectedClass = Teigha.Colors.Color.FromColor(System.Drawing.Color.Gray);
        }

        /// <summary>
        /// A class missing from the set, including one whose mapped color would be
        /// DamageClassNotSet, gets NonSelectedClass.
        /// </summary>
        public override Teigha.Colors.Color GetDamageColor(DamageClass dg)
        {
            if (selectedClasses.Contains(dg))
                return ColorAssociations.GetDamageClassColor(dg);

            return NonSelectedClass;
        }
    }

    internal class ShaftDamageColorSelectedClass : DamageColor
    {
        private HashSet<DamageClass> selectedClasses { get; set; }
        public static Teigha.Colors.Color NonSelectedClass { get; private set; }

        /// <summary>
        /// Unlike the pipe variant, this creates the shared gray only in the first instance and
        /// keeps it for all later ones.
        /// </summary>
        public ShaftDamageColorSelectedClass(IEnumerable<DamageClass> selected)
        {
            selectedClasses = new HashSet<DamageClass>();
            foreach (var item in selected)
            {
                if (!selectedClasses.Contains(item))
                    selectedClasses.Add(item);
            }

            // Graycolor
            if (NonSelectedClass == null)
                NonSelectedClass = Teigha.Colors.Color.FromColor(System.Drawing.Color.Gray);
        }

        public override Teigha.Colors.Color GetDamageColor(DamageClass dg)
        {
            if (selectedClasses.Contains(dg))
                return ColorAssociations.GetDamageClassColor(dg);
            return NonSelectedClass;
        }
    }
}
