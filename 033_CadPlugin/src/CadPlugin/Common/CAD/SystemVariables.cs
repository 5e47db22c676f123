using Bricscad.ApplicationServices;

namespace CadPlugin.Common.CAD
{
    /// <summary>
    /// Represents a system variable Osnap(OSMODE) in BricsCAD.
    /// </summary>
    ///
    public enum Osnap
    {
        /// <summary>
        /// No object snapping.
        /// </summary>
        None = 0,
        /// <summary>
        /// Endpoint of a line or arc.
        /// </summary>
        EndPoint = 0b1,
        /// <summary>
        /// Midpoint of a line or arc.
        /// </summary>
        MidPoint = 0b10,
        /// <summary>
        /// Center of a circle or arc.
        /// </summary>
        Center = 0b100,
        /// <summary>
        /// Point object.
        /// </summary>
        Node = 0b1000,
        /// <summary>
        /// Quadrant point of a circle or arc.
        /// </summary>
        Quadrant = 0b1_0000,
        /// <summary>
        /// Intersection of two objects.
        /// </summary>
        Intersection = 0b10_0000,
        /// <summary>
        /// Insertion point of block, shape, text, or attribute object.
        /// </summary>
        Insertion = 0b100_0000,
        /// <summary>
        /// Perpendicular to an object.
        /// </summary>
        Perpendicular = 0b1000_0000,
        /// <summary>
        /// Tangent to a circle or arc.
        /// </summary>
        Tangent = 0b1_0000_0000,
        /// <summary>
        /// Nearest point on an object.
        /// </summary>
        Nearest = 0b10_0000_0000,
        /// <summary>
        /// Geometric center of a closed polyline.
        /// </summary>
        GeometricCenter = 0b100_0000_0000,
        /// <summary>
        /// Apparent intersection point of two objects that do not physically intersect in 3D space, but that appear to intersect in the current view.
        /// </summary>
        ApparentIntersection = 0b1000_0000_0000,
        /// <summary>
        /// Extension of a line or arc.
        /// </summary>
        Extension = 0b1_0000_0000_0000,
        /// <summary>
        /// Parallel to a line.
        /// </summary>
        Parallel = 0b10_0000_0000_0000,
        /// <summary>
        /// The selected object snap modes are ignored for the duration of the SNAP command.Other settings are not affected.
        /// </summary>
        SuppressCurrentSettings = 0b100_0000_0000_0000
        
    }

    public class SystemVariables
    {
        /// <summary>
        /// Holds only what SaveCurrentOsnap last captured; before any save, restoring gives
        /// EndPoint alone.
        /// </summary>
        public static Osnap LastOsnap { get; private set; } = Osnap.EndPoint;

        /// <summary>
        /// Call SaveCurrentOsnap first, otherwise this applies the EndPoint default rather than the
        /// user's own setting.
        /// </summary>
        public static void ApplySavedOsnap() => SetOsnap(LastOsnap);
        public static void SaveCurrentOsnap() => LastOsnap = GetOsnap();

        public static void SetOsnap(Osnap os)
        {
            // OSMODE is stored as a 16-bit integer, so the flags are cast to short; every defined
            // flag fits below 0x8000.
            Application.SetSystemVariable("OSMODE", (short)os);
        }

        public static Osnap GetOsnap()
        {
            // OSMODE is read back as a short and then widened to int before masking.
            int os = (short)Application.GetSystemVariable("OSMODE");
            Osnap result = Osnap.None;

            // Keeps only bits that match a defined Osnap member, so unknown bits in OSMODE are
            // dropped; for example 0b1_0000_0000_0000_0101 yields EndPoint | Center | Extension.
            foreach (Osnap curOsnap in Enum.GetValues(typeof(Osnap)))
            {
                if ((curOsnap & (Osnap)os) != 0)
                    result |= curOsnap;

            }

            return result;
        }

        /// <summary>
        /// Thin passthroughs for other system variables; the value type must match what the
        /// variable expects.
        /// </summary>
        public static object GetSystemVariable(string name)
        {
            return Application.GetSystemVariable(name);
        }

        public static void SetSystemVariable(string name, object value)
        {
            Application.SetSystemVariable(name, value);
        }
    }
}
