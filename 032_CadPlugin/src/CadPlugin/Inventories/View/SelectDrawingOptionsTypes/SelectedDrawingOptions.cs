/*
 * Holds the dialog's choices as plain settable properties. They start at their type defaults
 * except where shown: one line, scale 500, and empty damage selections.
 */
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.Inventories.View.SelectDrawingOptionsTypes
{
    /// <summary>
    /// The choices of the "Draw to CAD" options dialog (MainForm).
    /// </summary>
    public class SelectedDrawingOptions
    {
        public DrawView DrawType { get; set; }
        public bool DrawSingleLine { get; set; } = true;
        public AdditionalPipeLinetype DrawAdditionalLines { get; set; }
        public ObjectColors ColorOfObjects { get; set; }
        public bool UseOnlyContinuousLinetype { get; set; }
        public DrawDamage DrawDamageSource { get; set; }
        public DamageDescriptionDisplayType DamageDisplayType { get; set; }
        public Scale TextScale { get; set; } = Scale._500;
        public bool DrawObjectWithHighestDamageClass { get; set; }
        public bool DrawOnlySanierung { get; set; }
        public bool DrawSanierungConcept { get; set; }
        public bool DrawSanierungProcedures { get; set; }
        /// <summary>
        /// Each options object gets its own selection, whose list the dialog edits in place rather
        /// than replacing.
        /// </summary>
        public DamageClassSelection ColorDamagesWithClasses { get; set; } = new DamageClassSelection();
        public DamageClassSelection DrawDamagesWithClasses { get; set; } = new DamageClassSelection();
    }

    /// <summary>
    /// All damage classes, or only the selected ones.
    /// </summary>
    public class DamageClassSelection
    {
        public List<DamageClass> Selected { get; } = new List<DamageClass>();

        /// <summary>
        /// With no class selected, every class is drawn or coloured.
        /// </summary>
        public bool DrawAll => Selected.Count == 0;

        /// <summary>
        /// Returns a copy, so later edits to Selected do not change a list the caller is
        /// enumerating.
        /// </summary>
        public IEnumerable<DamageClass> GetSelectedClasses() => Selected.ToList();
    }
}
