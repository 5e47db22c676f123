/*
 * Number, sub-part and optional position attached directly to a NAS_Gebaude; GetNumber uses it
 * first.
 */
using MyUtilities.Geometry;

namespace _draviTix.Models.NAS.Models.Core
{
    public class NAS_Gebaude_Nummer
    {
        public string Number { get; set; }
        public string NumberSubPart { get; set; }

        public Point3d? Position { get; set; }
    }
}
