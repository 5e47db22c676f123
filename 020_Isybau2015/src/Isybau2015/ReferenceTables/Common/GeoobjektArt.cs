/*
 * Returns the shared V101 reference table instance, so callers need not name the table directly.
 */
namespace Isybau2015.ReferenceTables.Common
{
    public class GeoobjektArt
    {
        public static IReferenceTable Get()
        {
            return ReferenceTables.V.V101.Instance;
        }
    }
}
