/*
 * Returns the shared G100 reference table instance, so callers need not name the table directly.
 */
namespace Isybau2015.ReferenceTables.Common
{
    public class Objektart
    {
        public static IReferenceTable Get()
        {
            return ReferenceTables.G.G100.Instance;
        }
    }
}
