/*
 * Returns the shared G105 reference table instance for use inside this assembly.
 */
namespace Isybau2015.ReferenceTables.Common
{
    internal class Status
    {
        public static IReferenceTable Get()
        {
            return ReferenceTables.G.G105.Instance;
        }
    }
}
